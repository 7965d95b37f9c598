using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.BusinessServices.Rdb
{
    public interface RdbSelect
    {
        IDataReader Reader { get; }
    }

    /// <summary>
    /// ContextData is shared mutable state, so do not use one transaction from more than one
    /// thread.
    /// </summary>
    public interface RdbTransaction : Selnomex.Tara.Common.IRdbTransaction
    {
        /// <summary>
        /// ContextData is an arbitrary list of objects representing the context for the transaction.
        /// This allows BusinessApplication objects to pass implicit data in a way that the subsequently called
        /// methods can read (RdbManagers will ignore it). Note that it is NOT THREAD SAFE. In our
        /// environment this is probably OK since threads terminate when contexts terminate. It's not clean
        /// API design, but the alternative would require substantial restructuring for the sake of
        /// Just-In-Case thread safety.
        /// </summary>
        IList<Object> ContextData { get; }
    }

    /// <summary>
    /// Disposing without a call to Commit leaves the work uncommitted.
    /// </summary>
    public interface IDisposableRdbTransaction : RdbTransaction, Selnomex.Tara.Common.IRdbTransaction, IDisposable
    {
        void Commit();
    }

    public interface IRdbManager
    {
        /// <summary>
        /// DB type: Msaccess, Sql, Oracle, SQL2000, WebMsaccess
        /// </summary>
        string DBType { get; set; }

        event RdbManager.EventHandler DatabaseUpdated;

        string AddQuotes(bool b);

        string AddQuotes(DateTime pDate, bool includeTime);

        string AddQuotes(string s);

        bool AllowDistinctWithTextFields();

        void CloseConnection(IDbConnection pSqlConn);

        void CloseSelect(RdbSelect select);

        void CloseTransaction(RdbTransaction trans);

        void CommitTransaction(RdbTransaction trans);

        string ConvertStringToInt(string s);

        string ConvertTextToVarChar(string s);

        void CopyTableTo(string select, RdbManager accessDb);

        string DoDateArithmetic(string s1, string op, string s2);

        void DoShortestSleepToEnsureTimeStampUniqueness();

        string DoSubstractHours(string s1, string s2);

        void ExecuteNonQueryProcedure(RdbTransaction trans, string procedureName, List<RdbParameter> parameters);

        void ExecuteNonQueryProcedure(string procedureName, List<RdbParameter> parameters);

        RdbSelect ExecuteReaderProcedure(RdbTransaction trans, string procedureName, List<RdbParameter> parameters);

        RdbSelect ExecuteReaderProcedure(string procedureName, List<RdbParameter> parameters);

        bool FetchBoolValue(IDataReader pReader, int i);

        bool FetchBoolValue(IDataReader pReader, string columnName);

        DateTime FetchDateTimeValue(IDataReader pReader, int i);

        DateTime FetchDateTimeValue(IDataReader pReader, string columnName);

        int FetchIntValue(IDataReader pReader, int i);

        int FetchIntValue(IDataReader pReader, string columnName);

        string FetchStringValue(IDataReader pReader, int i);

        string FetchStringValue(IDataReader pReader, string columnName);

        DataAdapter GetDataAdapter(string cmdText, IDbConnection connection);

        IDisposableRdbTransaction GetDisposableRdbTransaction(LoginContext loginContext, RdbTransaction existingTransaction);

        RdbSelect GetSelect(RdbTransaction trans, string cmdText);

        RdbSelect GetSelect(string cmdText);

        RdbTransaction GetTransaction();

        RdbTransaction GetTransaction(LoginContext loginContext);

        string MakeIgnoreCaseClause(string s1, string op, string s2);

        /// <summary>
        /// Builds an IN clause from the list. Note how the string overload quotes its values.
        /// </summary>
        string MakeInClause(IList<int> ints);

        string MakeInClause(IList<string> strings);

        string MakeParameterName(int i);

        bool ReaderHasRows(IDataReader rdr);

        bool RowExists(RdbTransaction trans, string fromClause, string whereClause);

        string[] SelectSingleColumn(RdbTransaction trans, string command);

        DateTime[] SelectSingleDateTimeColumn(RdbTransaction trans, string command);

        int[] SelectSingleIntColumn(RdbTransaction trans, string command);

        /// <summary>
        /// Returns the number of rows the command affected.
        /// </summary>
        int UpdateRows(RdbTransaction trans, string command);

        int UpdateRows(RdbTransaction trans, string command, List<string> parameterValues);

        /// <summary>
        /// Intended for commands that affect one row.
        /// </summary>
        void UpdateSingleRow(RdbTransaction trans, string command);

        void UpdateSingleRow(RdbTransaction trans, string command, List<string> parameterValues);
    }
}
