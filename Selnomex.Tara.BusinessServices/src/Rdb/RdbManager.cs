using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.Common;
using log4net;
using System.Data.OleDb;
using System.Reflection;
using System.Text;

namespace Selnomex.Tara.BusinessServices.Rdb
{
    public class RdbManager : IRdbManager
    {
        public const string RDB_TYPE_MSSQL = "mssql";
        public const string RDB_TYPE_ORACLE = "oracle";
        public const string RDB_TYPE_ODP = "odp.net";
        public const string RDB_TYPE_ACCESS = "access";

        public const RdbTransaction NullTransaction = null;

        private readonly string _dbType;
        private readonly string _connectString;
        private readonly IRdbAdapter _adapter;
        private readonly BSManager _bsMgr;

        public string DBType
        {
            get; set;
        }

        public delegate void EventHandler(object sender, EventArgs args);

        public event EventHandler DatabaseUpdated = delegate { };

        private int _openConnections = 0;
        private int _totalConnections = 0;

        /// <summary>
        /// This constructor leaves the adapter, the connect string and the manager null, so every
        /// method that uses them throws.
        /// </summary>
        public RdbManager() { }

        /// <summary>
        /// This subroutine initializes database info and the database
        /// adapter from config object cfg.
        /// </summary>
        public RdbManager(BSManager bsMgr) : this(bsMgr,
                    bsMgr.GetConfig("Tara.RDB.DatabaseType"),
                    bsMgr.GetConfig("Tara.RDB.ConnectString"))
        {
        }

        public RdbManager(BSManager bsMgr, string databaseType, string connectString)
        {
            _bsMgr = bsMgr;
            // Connect strings starting with "AQ" are taken as encrypted and are decrypted once
            // here. Any other string is used exactly as given.
            _connectString = connectString.StartsWith("AQ") ? Utils.SymDecrypt(connectString, "CONNECTION_STRING_KEY") : connectString;
            _dbType = databaseType;

            // The type match is exact and case-sensitive. An unknown type throws here, so _adapter
            // is never null after this constructor.
            if (_dbType.Equals(RDB_TYPE_MSSQL))
            {
                _adapter = new MsSqlAdapter();
            }
            else if (_dbType.Equals(RDB_TYPE_ORACLE))
            {
                _adapter = new OracleAdapter();
            }
            else if (_dbType.Equals(RDB_TYPE_ODP))
            {
                _adapter = new ODPAdapter();
            }
            else if (_dbType.Equals(RDB_TYPE_ACCESS))
            {
                _adapter = new AccessAdapter();
            }
            else
            {
                throw new TaraException(BSResource.BSResource39 + _dbType);
            }
        }

        private IDbConnection GetConnection()
        {
            // The counters only move when Open succeeds. Every GetConnection must be paired with
            // CloseConnection, or open stays too high.
            IDbConnection pSqlConn = _adapter.GetConnection(_connectString);
            pSqlConn.Open();
            _openConnections++;
            _totalConnections++;
            log.Debug("GetConnection: total=" + _totalConnections + "; open="
                    + _openConnections);
            return pSqlConn;
        }

        IDbCommand GetStoredProcedureCommand(string procedureName, IDbConnection connection, IDbTransaction transaction, List<RdbParameter> parameters)
        {
            IDbCommand command = this.GetCommand(procedureName, connection, transaction);
            command.CommandType = CommandType.StoredProcedure;

            foreach(RdbParameter parameter in parameters)
            {
                command.Parameters.Add(_adapter.GetParameter(parameter));
            }
            return command;
        }

        /// <summary>
        /// This method is responsible for dispatching onto subclass-specific SQLCommand generation.
        /// It also is responsible for raising BSManager.GetCommand.
        /// </summary>
        /// <param name="cmdText">The SQL command to get.  If changed, will be used going forward.</param>
        /// <param name="connection">The database connection, that must be open.</param>
        /// <param name="transaction">A possible transaction, this value may be null.</param>
        /// <returns>The new IDbCommand</returns>
        IDbCommand GetCommand(string cmdText, IDbConnection connection, IDbTransaction transaction)
        {
            SqlCommandEventArgs args = new SqlCommandEventArgs
            {
                Connection = connection,
                CommandText = cmdText,
                Transaction = transaction
            };
            // Event handlers may rewrite CommandText, and the rewritten text is what is logged and
            // executed.
            _bsMgr.RaiseEvent(args);
            cmdText = args.CommandText;
            log.Debug(_dbType + ":GetCommand " + cmdText);
            return _adapter.GetCommand(cmdText, connection, transaction);
        }

        public IReadOnlyCollection<NameValueDTO> GetDatabaseDetails()
        {
            // This connection is never opened. The values come from the connect string, which is
            // why no close and no counter update are needed.
            var connection = _adapter.GetConnection(_connectString);
            var details = new[] {
                    new NameValueDTO { Name = "Database Hostname", Value = ((DbConnection)connection).DataSource },
                    new NameValueDTO { Name = "Database Name", Value = connection.Database }
                };
            return Array.AsReadOnly(details);
        }

        public virtual DataAdapter GetDataAdapter(string cmdText, IDbConnection connection)
        {
            log.Debug(_dbType + ":GetDataAdapter" + cmdText);
            return _adapter.GetAdapter(cmdText, connection);
        }

        /// <summary>
        /// This method closes an existing connection and updates connection count statistics.
        /// </summary>
        /// <param name="pSqlConn">The connection to close</param>
        public virtual void CloseConnection(IDbConnection pSqlConn)
        {
            pSqlConn.Close();
            // The count drops even if the connection was already closed. Closing twice makes open
            // lower than the real number.
            _openConnections--;
            log.Debug("CloseConnection: total=" + _totalConnections + "; open=" + _openConnections);
        }

        /// <summary>
        /// This factory method opens and returns a new RDB transaction.
        ///
        /// Subclasses should override this method in order to use the correct transaction class.
        /// </summary>
        /// <returns>The new RDB Transaction.</returns>
        public virtual RdbTransaction GetTransaction()
        {
            return GetTransaction(null);
        }

        public virtual RdbTransaction GetTransaction(LoginContext loginContext)
        {
            // The connection opened here belongs to the transaction until CloseTransaction closes
            // it.
            IDbConnection sqlConn = GetConnection();
            RdbTransactionImpl impl = new RdbTransactionImpl
            {
                sqlConnection = sqlConn,
                sqlTransaction = sqlConn.BeginTransaction(),
                open = true
            };
            if (loginContext != null)
            {
                // Context items go to RdbPostCommit after a successful commit.
                impl.ContextData.Add(loginContext);
            }
            _bsMgr.RaiseEvent(new RdbTransactionEventArgs("BSManager.BeginTransaction") { RdbTransaction = impl });
            return impl;
        }

        public virtual IDisposableRdbTransaction GetDisposableRdbTransaction(LoginContext loginContext, RdbTransaction existingTransaction)
        {
            var rdbTransImpl = existingTransaction as RdbTransactionImpl;
            // When an existing transaction is passed in, the new wrapper shares its connection,
            // its transaction and its context list. It raises no begin event and never commits or
            // closes, so the outer owner still decides the outcome.
            bool freshTransaction = rdbTransImpl == null;

            IDbConnection sqlConn = freshTransaction ? GetConnection() : rdbTransImpl.sqlConnection;
            IDbTransaction sqlTrans = freshTransaction ? sqlConn.BeginTransaction() : rdbTransImpl.sqlTransaction;
            // A wrapper around a transaction that was already committed copies open = false, so
            // DoRdbUpdate through it throws.
            bool open = freshTransaction || rdbTransImpl.open;
            var impl = new DisposableRdbTransactionImpl(this, freshTransaction)
            {
                sqlConnection = sqlConn,
                sqlTransaction = sqlTrans,
                open = open
            };
            if (freshTransaction)
            {
                if (loginContext != null)
                {
                    impl.ContextData.Add(loginContext);
                }
                _bsMgr.RaiseEvent(new RdbTransactionEventArgs("BSManager.BeginTransaction") { RdbTransaction = impl });
            }
            else
            {
                // The list is shared, not copied, so context added through the inner wrapper is
                // seen by the outer transaction's post-commit.
                impl.SetContextData(rdbTransImpl.ContextData);
            }
            return impl;
        }

        /// <summary>
        /// This method commits a transaction and triggers the post-commit code. The transaction must still be closed by
        /// CloseTransaction(), but that method does not trigger the post-commit code when the transaction has been
        /// committed.
        /// </summary>
        /// <param name="trans">The non-null RdbTransaction obtained by GetTransaction().</param>
        public virtual void CommitTransaction(RdbTransaction trans)
        {
            RdbTransactionImpl impl = (RdbTransactionImpl)trans;
            CheckTransactionOpen(impl, "commit");
            _bsMgr.RaiseEvent(new RdbTransactionEventArgs("BSManager.PreCommit") { RdbTransaction = impl });
            impl.sqlTransaction.Commit();
            // Clearing open here is what stops CloseTransaction from rolling back a committed
            // transaction. It also makes a second commit fail in CheckTransactionOpen.
            impl.open = false;
            _bsMgr.RaiseEvent(new RdbTransactionEventArgs("BSManager.PostCommit") { RdbTransaction = impl });
            // Post-commit work runs only after the commit has succeeded and open is false, so a
            // throw from it leaves the transaction committed. CloseTransaction will then skip the
            // rollback and only close the connection.
            _bsMgr.RdbPostCommit(impl.ContextData);
        }

        /// <summary>
        /// This subroutine should be invoked after all work with the transaction is done, either after
        /// a successful CommitTransaction() or to roll back the existing RDB Transaction.
        /// </summary>
        /// <param name="trans">The non-null RDB Transaction obtained by GetTransaction().</param>
        public virtual void CloseTransaction(RdbTransaction trans)
        {
            // A null transaction is ignored, so callers can always close in a finally block even
            // when GetTransaction threw.
            if (trans != null)
            {
                RdbTransactionImpl impl = (RdbTransactionImpl)trans;
                // An open transaction at close time means nobody committed it, so closing rolls it
                // back and announces the rollback. A committed one only has its connection closed.
                if (impl.open)
                {
                    impl.sqlTransaction.Rollback();
                    _bsMgr.RaiseEvent(new RdbTransactionEventArgs("BSManager.Rollback") { RdbTransaction = impl });
                }
                CloseConnection(impl.sqlConnection);
            }
        }

        /// <summary>
        /// This subroutine checks whether the transaction is open. If not, an exception is thrown.
        /// </summary>
        /// <param name="impl">The transaction to check.</param>
        /// <param name="action">The action (for use in the error message).</param>
        private void CheckTransactionOpen(RdbTransactionImpl impl, string action)
        {
            if (!impl.open)
            {
                // The action name is inserted into the error message between the two resource
                // strings.
                throw new TaraException(BSResource.BSResource40 + action + BSResource.BSResource41);
            }
        }

        /// <summary>
        /// This method checks whether rows exist in db for the given condition.
        /// </summary>
        public bool RowExists(RdbTransaction trans, string fromClause, string whereClause)
        {
            // DISTINCT on a constant returns at most one row, so only existence matters. The
            // clauses are pasted in as raw SQL, so callers must quote values themselves.
            RdbSelect sqlSel = GetSelect(trans, "SELECT DISTINCT 'x' FROM " + fromClause + " WHERE " + whereClause);
            try
            {
                // The finally block closes the reader even when the result is true. When no
                // transaction is given, it closes the connection too.
                return ReaderHasRows(sqlSel.Reader);
            }
            finally
            {
                CloseSelect(sqlSel);
            }
        }

        /// <summary>
        /// This method obtains the results of a query,
        /// using a transaction and a defined table format.
        /// It is the responsibility of the caller to call
        /// <tt>RdbManager.CloseSelect</tt> as soon as they are
        /// done with the result.
        /// </summary>
        /// <param name="cmdText">The query to execute.</param>
        /// <returns>An RdbSelect object, which can be NULL is there are no results.</returns>
        public RdbSelect GetSelect(string cmdText)
        {
            return GetSelect(null, cmdText);
        }

        public RdbSelect GetSelect(RdbTransaction trans, string cmdText)
        {
            // If the command or the reader fails, the finally block releases whatever was opened
            // so far. On success the caller owns the result and must call CloseSelect.
            bool successful = false;
            RdbSelectImpl result = new RdbSelectImpl();
            try
            {
                if (trans == null)
                {
                    result.sqlConnection = GetConnection();
                }
                else
                {
                    result.sqlConnection = ((RdbTransactionImpl)trans).sqlConnection;
                    result.sqlTransaction = ((RdbTransactionImpl)trans).sqlTransaction;
                }
                result.sqlCommand = GetCommand(cmdText, result.sqlConnection, result.sqlTransaction);
                result.sqlReader = _adapter.ExecuteReader(result.sqlCommand);
                successful = true;
                return result;
            }
            finally
            {
                if (!successful)
                {
                    CloseSelect(result);
                }
            }
        }

        public void CloseSelect(RdbSelect select)
        {
            if (select != null)
            {
                RdbSelectImpl impl = (RdbSelectImpl)select;
                if (impl.sqlReader != null)
                {
                    impl.sqlReader.Close();
                    // Clearing the fields makes a second CloseSelect on the same object a no-op.
                    impl.sqlReader = null;
                }
                // A select inside a transaction leaves the connection open, since the transaction
                // owns it. Only a select that opened its own connection closes it.
                if (impl.sqlTransaction == null && impl.sqlConnection != null)
                {
                    CloseConnection(impl.sqlConnection);
                    impl.sqlConnection = null;
                }
            }
        }

        public RdbSelect ExecuteReaderProcedure(string procedureName, List<RdbParameter> parameters)
        {
            return this.ExecuteReaderProcedure(null, procedureName, parameters);
        }

        public RdbSelect ExecuteReaderProcedure(RdbTransaction trans, string procedureName, List<RdbParameter> parameters)
        {
            bool successful = false;
            RdbSelectImpl result = new RdbSelectImpl();
            try
            {
                if (trans == null)
                {
                    result.sqlConnection = GetConnection();
                }
                else
                {
                    result.sqlConnection = ((RdbTransactionImpl)trans).sqlConnection;
                    result.sqlTransaction = ((RdbTransactionImpl)trans).sqlTransaction;
                }
                result.sqlCommand = this.GetStoredProcedureCommand(procedureName, result.sqlConnection, result.sqlTransaction, parameters);
                result.sqlReader = _adapter.ExecuteReader(result.sqlCommand);
                successful = true;
                return result;
            }
            finally
            {
                if (!successful)
                {
                    this.CloseSelect(result);
                }
            }
        }


        public void ExecuteNonQueryProcedure(string procedureName, List<RdbParameter> parameters)
        {
            this.ExecuteNonQueryProcedure(null, procedureName, parameters);
        }

        public void ExecuteNonQueryProcedure(RdbTransaction trans, string procedureName, List<RdbParameter> parameters)
        {
            IDbConnection connection = null;
            IDbTransaction transaction = null;
            try
            {
                if (trans == null)
                {
                    connection = GetConnection();
                }
                else
                {
                    connection = ((RdbTransactionImpl)trans).sqlConnection;
                    transaction = ((RdbTransactionImpl)trans).sqlTransaction;
                }
                var command = this.GetStoredProcedureCommand(procedureName, connection, transaction, parameters);
                command.ExecuteNonQuery();
                // Output values are copied back into the caller's RdbParameter objects. They are
                // looked up by ActualParameterName, so a parameter registered under a different
                // name is quietly skipped.
                foreach (var param in parameters)
                {
                    if (param.Direction == ParameterDirection.InputOutput || param.Direction == ParameterDirection.Output ||
                        param.Direction == ParameterDirection.ReturnValue)
                    {
                        var p = command.Parameters[param.ActualParameterName] as IDbDataParameter;
                        if (p != null)
                        {
                            param.Value = p.Value;
                        }
                    }
                }
            }
            finally
            {
                // Only a connection opened here is closed. A caller's transaction keeps its
                // connection.
                if (transaction == null && connection != null)
                {
                    CloseConnection(connection);
                }
            }
        }


        /// <summary>
        /// The column read is always column 0. Any type other than int or DateTime is read as a
        /// string, and NULLs become 0, DateTime.MinValue or null.
        /// </summary>
        private ArrayList SelectSingleObjectColumn(RdbTransaction trans, string command, Type type)
        {
            RdbSelect rdbSelect = GetSelect(trans, command);
            try
            {
                ArrayList outputs = new ArrayList();
                while (rdbSelect.Reader.Read())
                {
                    if (type == typeof(int))
                    {
                        outputs.Add(FetchIntValue(rdbSelect.Reader, 0));
                    }
                    else if (type == typeof(DateTime))
                    {
                        outputs.Add(FetchDateTimeValue(rdbSelect.Reader, 0));
                    }
                    else
                    {
                        outputs.Add(FetchStringValue(rdbSelect.Reader, 0));
                    }
                }
                return outputs;
            }
            finally
            {
                CloseSelect(rdbSelect);
            }
        }

        public string[] SelectSingleColumn(RdbTransaction trans, string command)
        {
            return (string[])SelectSingleObjectColumn(trans, command, typeof(string)).ToArray(typeof(string));
        }

        public int[] SelectSingleIntColumn(RdbTransaction trans, string command)
        {
            return (int[])SelectSingleObjectColumn(trans, command, typeof(int)).ToArray(typeof(int));
        }

        /// <summary>
        /// This method returns a single DB column of DateTime's.
        /// </summary>
        public DateTime[] SelectSingleDateTimeColumn(RdbTransaction trans, string command)
        {
            return (DateTime[])SelectSingleObjectColumn(trans, command, typeof(DateTime)).ToArray(typeof(DateTime));
        }

        public void UpdateSingleRow(RdbTransaction trans, string command, List<string> parameterValues)
        {
            DoRdbUpdate(trans, command, parameterValues, true);
        }

        public void UpdateSingleRow(RdbTransaction trans, string command)
        {
            DoRdbUpdate(trans, command, null, true);
        }

        public int UpdateRows(RdbTransaction trans, string command, List<string> parameterValues)
        {
            return DoRdbUpdate(trans, command, parameterValues, false);
        }

        public virtual int UpdateRows(RdbTransaction trans, string command)
        {
            return DoRdbUpdate(trans, command, null, false);
        }

        protected int DoRdbUpdate(RdbTransaction trans, string command, List<string> parameterValues, bool singleRow)
        {
            log.Debug("DoRdbUpdate: " + command);
            // The cast throws InvalidCastException for an RdbTransaction that did not come from
            // this manager.
            RdbTransactionImpl tr = (RdbTransactionImpl)trans;
            IDbTransaction sqlTrans = null;
            if (tr != null)
            {
                CheckTransactionOpen(tr, "DoRdbUpdate");
                sqlTrans = tr.sqlTransaction;
            }
            IDbConnection sqlConn;
            if (sqlTrans == null)
            {
                sqlConn = GetConnection();
            }
            else
            {
                // When a transaction is used, its own connection is taken, so the command runs on
                // the connection the transaction was begun on.
                sqlConn = sqlTrans.Connection;
            }
            try
            {
                IDbCommand sqlCmd = GetCommand(command, sqlConn, sqlTrans);
                int count;
                if (parameterValues != null)
                {
                    // Parameter numbering starts at 1, so the first value gets
                    // MakeParameterName(1). The values must match the placeholders in order, and
                    // all of them are bound as strings.
                    int i = 0;
                    foreach (string s in parameterValues)
                    {
                        i++;
                        IDbDataParameter param = sqlCmd.CreateParameter();
                        param.ParameterName = MakeParameterName(i);
                        param.DbType = DbType.String;
                        param.Direction = ParameterDirection.Input;
                        param.Value = s;
                        _adapter.TweakParameter(param);
                        sqlCmd.Parameters.Add(param);
                        log.Debug(param.ParameterName + "=" + param.Value);
                    }
                }
                count = sqlCmd.ExecuteNonQuery();
                // The update event fires before the single-row check, so listeners are told even
                // when the call then throws.
                DatabaseUpdated(this, null);
                // A single-row update that touches 0 or 2 rows throws after executing. Without a
                // transaction, that change has already been applied.
                if (singleRow && count != 1)
                {
                    throw new TaraException(BSResource.BSResource42 + count + BSResource.BSResource43 + command);
                }
                return count;
            }
            finally
            {
                // Only a connection opened here is closed. A connection that belongs to a
                // transaction stays open for later work.
                if (sqlTrans == null)
                {
                    CloseConnection(sqlConn);
                }
            }
        }

        public bool ReaderHasRows(IDataReader rdr)
        {
            return _adapter.ReaderHasRows(rdr);
        }

        public bool AllowDistinctWithTextFields()
        {
            return _adapter.AllowDistinctWithTextFields();
        }

        public string MakeParameterName(int i)
        {
            return _adapter.MakeParameterName(i);
        }

        /// <summary>
        /// If String s is not null then quote it. This method will escape any existing escape
        /// sequences with additional slashes (""). CR/LF's will be replaced by spaces.
        /// </summary>
        public virtual string AddQuotes(string s)
        {
            return _adapter.AddQuotes(s);
        }

        public string AddQuotes(DateTime pDate, bool includeTime)
        {
            // DateTime.MinValue is this class's marker for a missing date, the same value
            // FetchDateTimeValue returns for NULL, so it is written as SQL NULL.
            if (pDate == DateTime.MinValue)
            {
                return "NULL";
            }
            else
                return _adapter.AddQuotes(pDate, includeTime);
        }

        /// <summary>
        /// This subroutine converts a boolean value into a db commit-ready value, i.e 1 or 0.
        /// If the boolean value is false or NULL, 0 will be returned. If the boolean value is
        /// true, 1 will be returned.
        /// </summary>
        public string AddQuotes(bool b)
        {
            return b ? "1" : "0";
        }

        /// <summary>
        /// This method changes a portion of a query for handling date arithmetic
        /// operations. It is used for making portable queries that add durations
        /// to dates, and compare date + duration against other date. Parameter
        /// op makes an appropriate date operation string based on the db type, or
        /// throws an exception where no such operation is available.
        /// </summary>
        public string DoDateArithmetic(string s1, string op, string s2)
        {
            return _adapter.DoDateArithmetic(s1, op, s2);
        }

        /// <summary>
        /// This method changes a portion of a query for handling date
        ///  arithmetic operations. It combines s1 and s2 using whatever operation is appropriate for this RDB,
        /// to subtract s2 hours from s1.
        /// </summary>
        public string DoSubstractHours(String s1, String s2)
        {
            return _adapter.DoSubstractHours(s1, s2);
        }

        /// <summary>
        /// This method just performs the shortest delay possible in the current environment.
        /// </summary>
        public void DoShortestSleepToEnsureTimeStampUniqueness()
        {
            _adapter.DoShortestSleepToEnsureTimeStampUniqueness();
        }

        public string ConvertStringToInt(String s)
        {
            return _adapter.ConvertStringToInt(s);
        }

        public String ConvertTextToVarChar(String s)
        {
            return _adapter.ConvertTextToVarChar(s);
        }


        public string MakeInClause(IList<string> strings)
        {
            if (strings == null || strings.Count == 0)
            {
                // An empty or null list gives "(null)". IN (null) matches no rows, so the query
                // stays valid SQL without needing a special case.
                return "(null)";
            }
            else
            {
                StringBuilder result = new StringBuilder();

                result.Append("(");
                foreach (string s in strings)
                {
                    // Each string is quoted by the adapter so it can be embedded in SQL.
                    result.Append(AddQuotes(s)).Append(",");
                }
                // This drops the trailing comma. For example, [1,2] builds "(1,2," and becomes
                // "(1,2)".
                result.Length = result.Length - 1;
                result.Append(")");

                return result.ToString();
            }
        }

        public string MakeInClause(IList<int> ints)
        {
            if (ints == null || ints.Count == 0)
            {
                return "(null)";
            }
            else
            {
                StringBuilder result = new StringBuilder();

                result.Append("(");
                foreach (int i in ints)
                {
                    result.Append(i).Append(",");
                }
                result.Length = result.Length - 1;
                result.Append(")");

                return result.ToString();
            }
        }

        /// <summary>
        /// These methods fetch one value from the result set of a query. They avoid NPE's
        /// for null fields in the RSLT.
        /// </summary>
        public Int32 FetchIntValue(IDataReader pReader, int i)
        {
            if (pReader.IsDBNull(i))
            {
                // NULL reads as 0, so callers cannot tell a NULL from a stored zero.
                return 0;
            } else
                return pReader.GetInt32(i);
        }

        /// <summary>
        /// These methods fetch one value from the result set of a query. They avoid NPE's
        /// for null fields in the RSLT.
        /// </summary>
        public Int32 FetchIntValue(IDataReader pReader, String columnName)
        {
            return pReader[columnName] == System.DBNull.Value ? 0 : Convert.ToInt32(pReader[columnName]);
        }

        public bool FetchBoolValue(IDataReader pReader, int i)
        {
            if (pReader.IsDBNull(i))
            {
                return false;
            }
            else if (pReader.GetFieldType(pReader.GetOrdinal(pReader.GetName(i))) == typeof(bool))
            {
                return FetchBoolValue(pReader, pReader.GetName(i));
            }
            else
                return pReader.GetInt32(i) != 0;
        }

        public bool FetchBoolValue(IDataReader pReader, String columnName)
        {
            return pReader[columnName] != System.DBNull.Value && Convert.ToBoolean(pReader[columnName]);
        }

        public string FetchStringValue(IDataReader pReader, int i)
        {
            if (pReader.IsDBNull(i))
            {
                return null;
            }
            else
            {
                string dbVal = pReader.GetString(i);
                // Empty strings are folded into null, the same as a database NULL.
                return string.IsNullOrEmpty(dbVal) ? null : dbVal;
            }
        }

        public String FetchStringValue(IDataReader pReader, String columnName)
        {
            if (pReader[columnName] == System.DBNull.Value)
            {
                return null;
            }
            else
            {
                string dbVal = Convert.ToString(pReader[columnName]);
                return string.IsNullOrEmpty(dbVal) ? null : dbVal;
            }
        }

        public DateTime FetchDateTimeValue(IDataReader pReader, int i)
        {
            if (pReader.IsDBNull(i))
            {
                return DateTime.MinValue;
            } else
                return pReader.GetDateTime(i);
        }

        public DateTime FetchDateTimeValue(IDataReader pReader, String columnName)
        {
            return pReader[columnName] == System.DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(pReader[columnName]);
        }

        /// <summary>
        /// This method changes a portion of a query for handling string case
        /// operations. It is used to perform case insensitive comparisons of
        /// strings. Parameter op makes an appropriate case insensitive string
        /// comparison based on the db type, or throws an exception where no
        /// such operation is available.
        /// </summary>
        public string MakeIgnoreCaseClause(string s1, string op, string s2)
        {
            return _adapter.MakeIgnoreCaseClause(s1, op, s2);
        }

        /// <summary>
        /// These methods are used to wrap database-specific non-standard SQL expression.
        /// Parameter op makes an appropriate date operation string based on the db type, etc.
        /// or throws exception.
        /// </summary>
        internal static string MakeIgnoreCaseClauseCISD(string s1, string op, string s2)
        {
            StringBuilder buffer = new StringBuilder();
            // The operands are joined unchanged with spaces around them. For example, ("a", "=",
            // "b") gives " a = b ".
            buffer.Append(" ").Append(s1).Append(" ").Append(op).Append(" ").Append(s2).Append(" ");
            return buffer.ToString();
        }

        // Copies a table based on a given select statement.
        public void CopyTableTo(String select, RdbManager accessDb)
        {
            IDbConnection sqlConn1 = null;
            IDbConnection sqlConn2 = null;
            try
            {
                sqlConn1 = GetConnection();

                log.Debug("Starting copy of table using " + select);
                DataAdapter dataAdapter = GetDataAdapter(select, sqlConn1);
                DataSet dataSet = new DataSet();
                // Without AcceptChangesDuringFill, the filled rows stay in the Added state. Update
                // then sees every row as a change and inserts them all into the Access table.
                dataAdapter.AcceptChangesDuringFill = false;
                dataAdapter.Fill(dataSet);

                sqlConn2 = accessDb.GetConnection();
                OleDbDataAdapter accessAdapter = (OleDbDataAdapter)accessDb.GetDataAdapter(select, sqlConn2);
                // The command builder creates the insert from this select, so the target table
                // must have the columns the select returns.
                accessAdapter.SelectCommand = (OleDbCommand)accessDb.GetCommand(select, sqlConn2, null);
                OleDbCommandBuilder cb = new OleDbCommandBuilder(accessAdapter);
                log.Debug(cb.GetInsertCommand().CommandText);
                accessAdapter.RowUpdating += OnRowUpdating;
                DataSet dataSet1 = new DataSet();
                log.Debug("Checking change status");
                // Merge keeps the Added row state, so dataSet1 still holds pending inserts.
                dataSet1.Merge(dataSet);
                bool hasChanges = dataSet1.HasChanges();
                log.Debug(hasChanges);
                hasChanges = dataSet1.HasChanges();
                log.Debug(hasChanges);
                int rows = accessAdapter.Update(dataSet1);
                log.Debug("Copied " + rows + " rows for select " + select);
            }
            finally
            {
                // These connections are closed directly rather than through CloseConnection, so
                // the open counters are not lowered for them.
                if (sqlConn1 != null)
                    sqlConn1.Close();
                if (sqlConn2 != null)
                    sqlConn2.Close();
            }
        }

        /// <summary>
        /// This handler logs each row's command and values before insert. NULL columns appear as
        /// "(NULL)".
        /// </summary>
        private void OnRowUpdating(object sender, OleDbRowUpdatingEventArgs args)
        {
            log.Debug("Command: " + args.Command.CommandText);
            log.Debug(args.Row.ToString());
            foreach (object x in args.Row.ItemArray)
            {
                if (x == System.DBNull.Value)
                {
                    log.Debug("(NULL),");
                }
                else
                {
                    log.Debug(x.ToString() + ",");
                }
            }
            log.Debug("");
        }


        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// This class is the RDB-specific concrete implementation of RdbSelect. This class is used internally; clients
        /// will obtain RdbSelect objects from RdbManager.
        /// </summary>
        private class RdbSelectImpl : RdbSelect
        {
            public IDbConnection sqlConnection;
            public IDataReader sqlReader;
            public IDbCommand sqlCommand;
            public IDbTransaction sqlTransaction;

            public IDataReader Reader
            {
                get { return sqlReader; }
            }
        }

        private class RdbTransactionImpl : RdbTransaction
        {
            // Whether this transaction can be used now.
            public bool open = false;
            // The underlying SQLTransaction.
            public IDbTransaction sqlTransaction;
            // The underlying SQLConnection, used to close the connection at the end of the transaction.
            public IDbConnection sqlConnection;
            public IList<object> _contextData = new List<object>();

            public IList<object> ContextData
            {
                get { return _contextData; }
            }
        }

        private class DisposableRdbTransactionImpl : RdbTransactionImpl, IDisposableRdbTransaction
        {
            protected readonly RdbManager _rdbMgr;
            protected readonly bool _handleCommitAndClose;

            public DisposableRdbTransactionImpl(RdbManager rdbMgr, bool handleCommitAndClose)
            {
                _rdbMgr = rdbMgr;
                _handleCommitAndClose = handleCommitAndClose;
            }

            public void SetContextData(IList<object> contextData)
            {
                // This replaces the list made at construction with the shared one from the outer
                // transaction.
                _contextData = contextData;
            }

            public void Commit()
            {
                // Commit on a wrapper around an existing transaction does nothing. The real commit
                // is left to whoever created that transaction.
                if (_handleCommitAndClose)
                {
                    _rdbMgr.CommitTransaction(this);
                }
            }

            private bool disposed = false;

            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            protected virtual void Dispose(bool disposing)
            {
                // Repeated Dispose calls are no-ops, so the transaction is closed at most once.
                if (disposed)
                    return;

                // During finalization nothing is closed, because the manager and the connection
                // may already be finalized. A transaction that was never disposed keeps its
                // connection counted as open.
                if (disposing)
                {
                    // Only the wrapper that opened the transaction closes it. Disposing without
                    // Commit therefore rolls back, while a nested wrapper leaves the shared
                    // connection alone.
                    if (_handleCommitAndClose)
                    {
                        _rdbMgr.CloseTransaction(this);
                    }
                }

                disposed = true;
            }

            ~DisposableRdbTransactionImpl()
            {
                Dispose(false);
            }
            #endregion
        }
    }

    public class RdbParameter
    {
        public DbType DbType { get; set; }
        public ParameterDirection Direction { get; set; }
        public string ParameterName { get; set; }
        public string ActualParameterName { get; set; }
        public object Value { get; set; }
        public int Size { get; set; }

        /// <summary>
        /// ActualParameterName is not copied. It is used only to find the parameter after
        /// execution.
        /// </summary>
        public void PopulateDbDataParameter(IDbDataParameter dbDataParameter)
        {
            dbDataParameter.DbType = this.DbType;
            dbDataParameter.Direction = this.Direction;
            dbDataParameter.ParameterName = this.ParameterName;
            dbDataParameter.Value = this.Value;
            dbDataParameter.Size = this.Size;
        }
    }


}
