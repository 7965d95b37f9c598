// Stands in for Oracle's managed data provider (Oracle.ManagedDataAccess.Client.OracleParameter and
// OracleDbType) and hands the value on to PostgreSQL as an Npgsql parameter.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;
using NpgsqlTypes;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// The Oracle types the project binds.
    /// </summary>
    public enum OracleDbType
    {
        Int32,
        Single,
        NVarchar2,
        NClob,
        RefCursor
    }

    public sealed class OracleParameter : DbParameter
    {
        private DbType _dbType = DbType.String;
        private OracleDbType? _oracleDbType;

        public OracleParameter()
        {
            Direction = ParameterDirection.Input;
        }

        /// <summary>
        /// Setting DbType picks the matching Oracle type, as the Oracle provider does.
        /// </summary>
        public override DbType DbType
        {
            get { return _dbType; }
            set
            {
                _dbType = value;
                _oracleDbType = null;
            }
        }

        /// <summary>
        /// Setting the Oracle type also sets DbType; when only DbType was set, the Oracle type follows it.
        /// </summary>
        public OracleDbType OracleDbType
        {
            get { return _oracleDbType ?? FromDbType(_dbType); }
            set
            {
                _dbType = value == OracleDbType.Int32 ? DbType.Int32
                        : value == OracleDbType.Single ? DbType.Single
                        : value == OracleDbType.RefCursor ? DbType.Object
                        : DbType.String;
                _oracleDbType = value;
            }
        }

        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }

        internal bool IsRefCursor
        {
            get { return _oracleDbType == OracleDbType.RefCursor; }
        }

        /// <summary>
        /// The name without Oracle's leading ':'.
        /// </summary>
        internal string BindName
        {
            get { return (ParameterName ?? "").TrimStart(':'); }
        }

        /// <summary>
        /// The value as an Npgsql input parameter: the character types (NVarchar2, NClob) go as text, Int32
        /// as integer, Single as real, with the value converted the way the Oracle provider converts it
        /// (an enum gives its name, true gives 1); any other DbType goes on as it is.
        /// </summary>
        internal NpgsqlParameter ToNpgsql(string name)
        {
            var parameter = new NpgsqlParameter { ParameterName = name, Direction = ParameterDirection.Input };
            object value = Value ?? DBNull.Value;
            OracleDbType? type = _oracleDbType ?? (IsMapped(_dbType) ? FromDbType(_dbType) : (OracleDbType?)null);
            if (type == null)
            {
                parameter.DbType = _dbType;
                parameter.Value = value;
                return parameter;
            }
            bool isNull = value is DBNull;
            switch (type.Value)
            {
                case OracleDbType.Int32:
                    parameter.NpgsqlDbType = NpgsqlDbType.Integer;
                    parameter.Value = isNull ? value : Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    break;
                case OracleDbType.Single:
                    parameter.NpgsqlDbType = NpgsqlDbType.Real;
                    parameter.Value = isNull ? value : Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    break;
                case OracleDbType.NVarchar2:
                case OracleDbType.NClob:
                    parameter.NpgsqlDbType = NpgsqlDbType.Text;
                    parameter.Value = isNull ? value : Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    throw new NotSupportedException("A " + type.Value + " parameter is not sent to PostgreSQL: " + ParameterName);
            }
            return parameter;
        }

        private static bool IsMapped(DbType dbType)
        {
            return dbType == DbType.String || dbType == DbType.AnsiString || dbType == DbType.Int32 || dbType == DbType.Single;
        }

        private static OracleDbType FromDbType(DbType dbType)
        {
            switch (dbType)
            {
                case DbType.String:
                case DbType.AnsiString:
                    return OracleDbType.NVarchar2;
                case DbType.Int32:
                    return OracleDbType.Int32;
                case DbType.Single:
                    return OracleDbType.Single;
                default:
                    throw new NotSupportedException("No Oracle type for DbType " + dbType + " in this stand-in.");
            }
        }
    }
}
