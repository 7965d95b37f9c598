/*
 * Runs scripts against SQL Server as a sequence of batches split on GO inside one transaction, and
 * reads the schema version from T_SchemaInfo. Either every batch commits or, on the first failure,
 * the transaction is rolled back. The error is then rethrown as a
 * DatabaseConfigurationMigrationException naming the failing batch.
 */
using System;
using System.Data.SqlClient;

namespace SelleTraConfigurationMigrationTool.DatabaseManager
{
    public class SqlServerManager : IDatabaseManager
    {
        public string ConnectionString { get; set; }
        public void RunScript(string script)
        {
            // The appended newline lets a GO on the script's last line match a newline-terminated
            // separator, so it is split off instead of being sent as the tail of the final batch.
            string sqlStatement = script + Environment.NewLine;
            using (var connection = new SqlConnection(ConnectionString + ";Asynchronous Processing=true"))
            {
                // Stays empty if Open or BeginTransaction fails, so SqlStatement is then an empty
                // string.
                string currentStatement = "";
                SqlTransaction tran = null;
                try
                {
                    connection.Open();
                    tran = connection.BeginTransaction();

                    // Example: "A\r\nGO\r\nB" plus the newline splits into "A\r\n" and "B\r\n";
                    // RemoveEmptyEntries drops the empty piece left between consecutive GO lines.
                    var statements = sqlStatement.Split(new string[] { "GO\r\n", "GO" + Environment.NewLine, "GO ", "GO\t" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var statement in statements)
                    {
                        currentStatement = statement;
                        using (SqlCommand command = new SqlCommand(statement, connection, tran))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                    // Commit runs only after every batch has succeeded.
                    tran.Commit();
                }
                catch (Exception ex)
                {
                    //if it fails roll back so scripts cant be applied halfway
                    if (tran != null) tran.Rollback();

                    var exception = new DatabaseConfigurationMigrationException(Properties.Resources.DatabaseErrorOccured, ex);
                    exception.SqlStatement = currentStatement;
                    var sqlException = ex as SqlException;

                    if (sqlException != null)
                    {
                        // SqlException.LineNumber counts lines within the failing batch, not the
                        // whole script.
                        exception.LineNumber = sqlException.LineNumber;
                    }

                    throw exception;
                }
            }
        }
        public string GetSelleTraServerVersion()
        {
            string version = null;
            using (var connection = new SqlConnection(ConnectionString + ";Asynchronous Processing=true"))
            {
                try
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand("SELECT SchemaVersion FROM T_SchemaInfo", connection))
                    {
                        // Any failure is swallowed and gives null, including a missing table or no
                        // row, where ExecuteScalar returns null and ToString throws.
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
