// Stands in for Oracle's managed data provider (Oracle.ManagedDataAccess.Client.OracleDataAdapter): fills
// data sets from an OracleCommand, which hands on to PostgreSQL.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection)
        {
            SelectCommand = new OracleCommand(selectCommandText, selectConnection);
        }
    }
}
