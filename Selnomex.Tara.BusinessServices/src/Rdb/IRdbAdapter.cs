/*
 * Declares the database-specific pieces the Rdb layer relies on: creating connections, commands,
 * adapters and parameters, reading results, and producing SQL fragments whose syntax differs
 * between engines.
 */
using System.Data;
using System;

namespace Selnomex.Tara.BusinessServices.Rdb
{
    /// <summary>
    /// This is the place to fix all the differences between MS Access and SQL Server
    /// </summary>
    public interface IRdbAdapter
    {
        IDbConnection GetConnection(string connectString);

        /// <summary>
        /// Binds the command to both a connection and a transaction, so statements run inside the
        /// caller's transaction.
        /// </summary>
        IDbCommand GetCommand(string cmdText, IDbConnection connection, IDbTransaction transaction);

        System.Data.Common.DataAdapter GetAdapter(string cmdText, IDbConnection connection);

        IDbDataParameter GetParameter(RdbParameter parameter);

        bool ReaderHasRows(IDataReader rdr);

        /// <summary>
        /// Returns the value as a quoted literal ready to embed in SQL text. The DateTime overload
        /// adds the time of day only when includeTime is true.
        /// </summary>
        string AddQuotes(string s);

        string AddQuotes(DateTime pDate, bool includeTime);

        IDataReader ExecuteReader(IDbCommand command);

        /// <summary>
        /// This method and those below it up to MakeIgnoreCaseClause return SQL expression text
        /// rather than values, for callers to splice into a command string.
        /// </summary>
        string DoDateArithmetic(string s1, string op, string s2);

        string DoSubstractHours(string s1, string s2);

        string ConvertStringToInt(string s);

        string ConvertTextToVarChar(string s);

        string MakeIgnoreCaseClause(string s1, string op, string s2);

        /// <summary>
        /// Tells whether the engine accepts DISTINCT over queries that include text fields.
        /// </summary>
        bool AllowDistinctWithTextFields();

        /// <summary>
        /// Builds the placeholder name for parameter index i in the engine's own syntax.
        /// </summary>
        string MakeParameterName(int i);

        void TweakParameter(IDbDataParameter param);

        void DoShortestSleepToEnsureTimeStampUniqueness();
    }
}
