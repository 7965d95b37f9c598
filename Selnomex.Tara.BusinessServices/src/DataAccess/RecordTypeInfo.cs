/*
 * Holds a record type's name, whether it has text fields, and its field metadata keyed by name.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.DataAccess
{
    internal struct RecordTypeInfo
    {
        public string Name;
        public bool HasTextFields;
        public Dictionary<string, FieldInfo> FieldTypes;
    }
}
