/*
 * Pairs a column name with its value kind, and the kind selects how a value is read from a reader
 * and how it is written into SQL.
 */
namespace Selnomex.Tara.BusinessServices.DataAccess
{
    internal struct FieldInfo
    {
        public string FieldName;
        public FieldTypes FieldType;

        public FieldInfo(string pFieldName, FieldTypes pFieldType)
        {
            FieldName = pFieldName;
            FieldType = pFieldType;
        }

        public enum FieldTypes
        {
            STRING,
            INT,
            BOOL,
            DATE,
            DATETIME,
            TEXT
        }
    }
}
