// Stands in for Oracle's managed data provider (Oracle.ManagedDataAccess.Client.OracleTransaction) and
// hands on to a PostgreSQL transaction through Npgsql.
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection _connection;

        internal NpgsqlTransaction Npgsql { get; }

        internal OracleTransaction(OracleConnection connection, NpgsqlTransaction transaction)
        {
            _connection = connection;
            Npgsql = transaction;
        }

        public new OracleConnection Connection
        {
            get { return _connection; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
        }

        public override IsolationLevel IsolationLevel
        {
            get { return Npgsql.IsolationLevel; }
        }

        public override void Commit()
        {
            Npgsql.Commit();
            Ended();
        }

        public override void Rollback()
        {
            Npgsql.Rollback();
            Ended();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Npgsql rolls back a transaction disposed before it was committed.
                Npgsql.Dispose();
                Ended();
            }
            base.Dispose(disposing);
        }

        private void Ended()
        {
            if (_connection.OpenTransaction == this)
                _connection.OpenTransaction = null;
        }
    }
}
