/*
 * Runs migration scripts against Oracle through the managed ODP.NET provider and reads the schema
 * version. RunScript sends the whole script as one anonymous PL/SQL block over a connection that
 * it opens and disposes on each call. It rethrows any failure as a
 * DatabaseConfigurationMigrationException. ConnectionString must be set before either method is
 * called.
 */
using System;
using Oracle.ManagedDataAccess.Client;

namespace SelleTraConfigurationMigrationTool.DatabaseManager
{
    public class OdpNetManager : IDatabaseManager
    {
        public string ConnectionString { get; set; }
        public void RunScript(string script)
        {            
            // Replacing Environment.NewLine with "\n" leaves only line feeds on Windows, so
            // "a;\r\nb;" becomes "BEGIN\n a;\nb;\n END;", which runs as a single command.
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
                // The whole block, not a single statement, is attached as SqlStatement, and the
                // original error becomes the inner exception.
                var exception = new DatabaseConfigurationMigrationException(Properties.Resources.DatabaseErrorOccured, ex);
                exception.SqlStatement = sqlStatements;
                throw exception;
            }

        }


        /// <summary>
        /// Reads T_SchemaInfo as SqlServerManager does; returns null on any failure, including a
        /// missing table or an empty result.
        /// </summary>
        public string GetSelleTraServerVersion()
        {
            string version = null;
            using (OracleConnection connection = new OracleConnection(ConnectionString))
            {
                try
                {
                    connection.Open();
                    using (OracleCommand command = new OracleCommand(Constant.VERSION_SELECT_SQL, connection))
                    {
                        // ExecuteScalar returns the first column of the first row; version is
                        // assigned only after ToString succeeds, so it stays null when the call
                        // throws.
                        version = command.ExecuteScalar().ToString();
                    }
                }
                catch (Exception)
                {

                }
            }
            return version;
        }
    }
}
