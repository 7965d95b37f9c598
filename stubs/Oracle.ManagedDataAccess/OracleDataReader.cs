// Stands in for Oracle's managed data provider (Oracle.ManagedDataAccess.Client.OracleDataReader) and
// reads the rows PostgreSQL hands back through an Npgsql reader.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// Numbers come back as Oracle gives its NUMBER columns: PostgreSQL smallint, integer, bigint and
    /// numeric columns read as decimal (GetValue, GetFieldType), and the typed getters convert from that.
    /// Everything else is read as Npgsql reads it.
    /// </summary>
    public sealed class OracleDataReader : DbDataReader
    {
        private readonly NpgsqlDataReader _reader;
        private readonly NpgsqlCommand _command;

        internal OracleDataReader(NpgsqlDataReader reader, NpgsqlCommand command)
        {
            _reader = reader;
            _command = command;
        }

        public override int Depth
        {
            get { return _reader.Depth; }
        }

        public override int FieldCount
        {
            get { return _reader.FieldCount; }
        }

        public override bool HasRows
        {
            get { return _reader.HasRows; }
        }

        public override bool IsClosed
        {
            get { return _reader.IsClosed; }
        }

        public override int RecordsAffected
        {
            get { return _reader.RecordsAffected; }
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public override bool Read()
        {
            return _reader.Read();
        }

        public override bool NextResult()
        {
            return _reader.NextResult();
        }

        public override void Close()
        {
            _reader.Close();
            _command.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        public override DataTable GetSchemaTable()
        {
            // The schema table comes from Npgsql as it stands, so its rows describe the PostgreSQL
            // columns and their types. It does not get the decimal mapping that GetFieldType and
            // GetValue apply, unlike Oracle's reader, whose schema table describes its own Oracle
            // columns.
            return _reader.GetSchemaTable();
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }

        public override string GetName(int ordinal)
        {
            return _reader.GetName(ordinal);
        }

        /// <summary>
        /// Exact name first, then ignoring case, so the project's mixed-case names find PostgreSQL's
        /// lower-case columns.
        /// </summary>
        public override int GetOrdinal(string name)
        {
            return _reader.GetOrdinal(name);
        }

        public override string GetDataTypeName(int ordinal)
        {
            // This gives PostgreSQL's type names, such as integer or text, where Oracle's reader
            // gives Oracle type names.
            return _reader.GetDataTypeName(ordinal);
        }

        public override Type GetFieldType(int ordinal)
        {
            return IsNumber(ordinal) ? typeof(decimal) : _reader.GetFieldType(ordinal);
        }

        public override object GetValue(int ordinal)
        {
            object value = _reader.GetValue(ordinal);
            return value is DBNull || !IsNumber(ordinal) ? value : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool IsDBNull(int ordinal)
        {
            return _reader.IsDBNull(ordinal);
        }

        public override bool GetBoolean(int ordinal)
        {
            return Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override byte GetByte(int ordinal)
        {
            return Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override short GetInt16(int ordinal)
        {
            return Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override int GetInt32(int ordinal)
        {
            return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override long GetInt64(int ordinal)
        {
            return Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override double GetDouble(int ordinal)
        {
            return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override float GetFloat(int ordinal)
        {
            return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        }

        public override string GetString(int ordinal)
        {
            return _reader.GetString(ordinal);
        }

        public override char GetChar(int ordinal)
        {
            return _reader.GetChar(ordinal);
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return _reader.GetDateTime(ordinal);
        }

        public override Guid GetGuid(int ordinal)
        {
            return _reader.GetGuid(ordinal);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        }

        private bool IsNumber(int ordinal)
        {
            Type type = _reader.GetFieldType(ordinal);
            return type == typeof(short) || type == typeof(int) || type == typeof(long) || type == typeof(decimal);
        }
    }
}
