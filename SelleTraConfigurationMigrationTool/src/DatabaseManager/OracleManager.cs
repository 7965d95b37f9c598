/*
 * Oracle manager built on System.Data.OracleClient whose RunScript matches OdpNetManager. The
 * script is wrapped in one BEGIN ... END; block with line feeds only and run on a fresh
 * connection. Failures are rethrown as a DatabaseConfigurationMigrationException that carries the
 * block.
 */
using System;
using System.Data.OracleClient;

namespace SelleTraConfigurationMigrationTool.DatabaseManager
{
    public class OracleManager : IDatabaseManager
    {
        public string ConnectionString { get; set; }

        public void RunScript(string script)
        {            
            string sqlStatements = string.Format("BEGIN\n {0}\n END;", script.Replace(Environment.NewLine, "\n"));

            try
            {
                using (OracleConnection connection = new OracleConnection(ConnectionString))
                using (OracleCommand command = new OracleCommand(sqlStatements, connection))
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                var exception = new DatabaseConfigurationMigrationException(Properties.Resources.DatabaseErrorOccured, ex);
                exception.SqlStatement = sqlStatements;
                throw exception;
            }

        }


        public string GetSelleTraServerVersion()
        {
            // No query is made, so callers always get null here, the same value the other managers
            // return when the version cannot be read.
            return null;
        }
    }
}
