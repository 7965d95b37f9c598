// Stands in for Oracle's managed data provider (Oracle.ManagedDataAccess.Client.OracleConnection) and
// hands on to PostgreSQL through an Npgsql connection.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// An Oracle connection string (Data Source / User Id / Password) opened as a PostgreSQL connection;
    /// OracleSqlMapping.MapConnectionString gives the rule.
    /// </summary>
    public sealed class OracleConnection : DbConnection
    {
        private string _connectionString;
        private string _dataSource;

        internal NpgsqlConnection Npgsql { get; private set; }

        /// <summary>
        /// The transaction begun on this connection and not yet ended; every command on the connection
        /// runs in it, as the Oracle provider enlists them itself.
        /// </summary>
        internal OracleTransaction OpenTransaction { get; set; }

        public OracleConnection()
            : this("")
        {
        }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                Npgsql?.Dispose();
                _connectionString = value;
                _dataSource = OracleSqlMapping.Get(new DbConnectionStringBuilder { ConnectionString = value ?? "" }, "Data Source");
                Npgsql = new NpgsqlConnection(OracleSqlMapping.MapConnectionString(value));
            }
        }

        /// <summary>
        /// The Data Source as the Oracle connection string gives it.
        /// </summary>
        public override string DataSource
        {
            get { return _dataSource ?? ""; }
        }

        /// <summary>
        /// The PostgreSQL database the Data Source maps to.
        /// </summary>
        public override string Database
        {
            get { return Npgsql.Database; }
        }

        public override string ServerVersion
        {
            get { return Npgsql.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return Npgsql.State; }
        }

        public override void Open()
        {
            Npgsql.Open();
        }

        public override void Close()
        {
            // PostgreSQL rolls back whatever is still open when the connection goes back.
            OpenTransaction = null;
            Npgsql.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            Npgsql.ChangeDatabase(databaseName);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            OpenTransaction = new OracleTransaction(this, Npgsql.BeginTransaction(isolationLevel));
            return OpenTransaction;
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OpenTransaction = null;
                Npgsql.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
