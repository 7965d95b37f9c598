using System;
using System.Threading;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.Globalization;

namespace Selnomex.Tara.BusinessServices.Rdb
{
    /// <summary>
    /// Provides database specific code for Microsoft Access.
    /// </summary>
    public class AccessAdapter : IRdbAdapter
    {
        private const string SELECTDISTINCT = "SELECT DISTINCT";


        public const string DATE_FORMAT_NO_TIME = "yyyy-MM-dd";    //NB not dd/MM/yyyy due to quotes and comparisons
        public const string DATE_FORMAT_WITH_TIME = "yyyy-MM-dd HH:mm:ss";

		#region IRdbAdapter Members

        /// <summary>
        /// Returns an IDbcConnection of the corresponding type for this database
        /// </summary>
        public IDbConnection GetConnection(string connectString)
        {
            return new OleDbConnection(connectString);
        }

        /// <summary>
        /// Returns an IDbCommand of the corresponding type for this database
        /// </summary>
        public IDbCommand GetCommand(string cmdText, IDbConnection connection, IDbTransaction transaction)
        {
            // Upper-casing with the invariant culture keeps the prefix test independent of the
            // server's locale.
            string upcText = cmdText.ToUpper(CultureInfo.InvariantCulture);
            // Only a command that begins exactly with "SELECT DISTINCT" is rewritten; leading
            // whitespace or a different spacing leaves it unchanged.
            if(upcText.StartsWith(SELECTDISTINCT) == true)
            {
				// OleDB doesn't support distinct with text fields using SELECT DISTINCT so we have to use the alternative
				cmdText = "SELECT DISTINCTROW" + cmdText.Substring(SELECTDISTINCT.Length);
            }

            // A null transaction means the command runs outside any transaction; otherwise the
            // transaction must belong to the same OleDb connection.
            if (transaction == null)
                return new OleDbCommand(cmdText, (OleDbConnection) connection);
            else
                return new OleDbCommand(cmdText, (OleDbConnection) connection, (OleDbTransaction) transaction);
        }

        /// <summary>
        /// Returns a DataAdapter of the corresponding type for this database
        /// </summary>
        public DataAdapter GetAdapter(string cmdText, IDbConnection connection)
        {
            return new OleDbDataAdapter(cmdText, (OleDbConnection) connection);
        }

        /// <summary>
        /// Returns an IDbParameter of the corresponding type for this database
        /// </summary>
        /// <param name="parameter">The parameter to be bound</param>
        /// <returns>An database specific IDbParameter</returns>
        public IDbDataParameter GetParameter(RdbParameter parameter)
        {
            IDbDataParameter param = new OleDbParameter();
            parameter.PopulateDbDataParameter(param);
            // The name set by PopulateDbDataParameter is recorded unchanged, because this adapter
            // adds no prefix.
            parameter.ActualParameterName = param.ParameterName;
            return param;
        }

        /// <summary>
        /// Executes the command and returns its IDataReader unchanged.
        /// </summary>
        public IDataReader ExecuteReader(IDbCommand command)
        {
            return command.ExecuteReader();
        }

        /// <summary>
        /// It is possible for reader to be a non-OleDbDataReader IDataReaderAdapter, which doesn't
        /// support A default enumerator, which is what is required to use foreach. 
        /// So this function abstracts away the difference.
        /// </summary>
        public bool ReaderHasRows(IDataReader rdr)
        {
            // The cast requires a raw OleDbDataReader, as returned by ExecuteReader here; any
            // wrapped reader throws InvalidCastException.
            return ((OleDbDataReader) rdr).HasRows;
        }

        /// <summary>
        /// Converts a C# date into an quoted expression that can be included in an SQL statement
        /// </summary>
        /// <param name="pDate">The date to be quoted</param>
        /// <param name="includeTime">If true, include the time.</param>
        /// <returns>The reformatted date</returns>
        public string AddQuotes(DateTime pDate, bool includeTime)
        {
            if (includeTime)
            {
                // Access date literals are delimited by '#'; for example 5 March 2021 14:07:09
                // becomes #2021-03-05 14:07:09#.
                return "#" + pDate.ToString(DATE_FORMAT_WITH_TIME, CultureInfo.InvariantCulture.DateTimeFormat) + "#";
            }
            else
            {
				// Without time, the same date becomes #2021-03-05#, which Access reads as
				// midnight.
				return "#" + pDate.ToString(DATE_FORMAT_NO_TIME, CultureInfo.InvariantCulture.DateTimeFormat) + "#";
            }
        }


        /// <summary>
        /// Converts a string into an quoted expression that can be included in an SQL statement
        /// </summary>
        /// <param name="s">The string to be quoted</param>
        /// <returns>The reformatted string</returns>
        public string AddQuotes(string s)
        {
			// A null string becomes the bare keyword NULL, not a quoted value.
			if (s == null)
                return "NULL";
            // Doubling single quotes keeps the value a single literal; for example O'Brien becomes
            // 'O''Brien'.
            return "'" + s.Replace("'", "''") + "'";
        }


        /// <summary>Perform date arithmetic on sql field strings</summary>
        /// <param name="s1">First operand</param>
        /// <param name="op">Either a "+|-" operator</param>
        /// <param name="s2">Second operand</param>
        ///<returns>s1+s2 where s1 and s2 are db specific sql dates.</returns>
        public string DoDateArithmetic(string s1, string op, string s2)
        {
            // Each operand is wrapped in its own parentheses so that compound expressions keep
            // their precedence around the operator.
            return " ( (" + s1 + " ) " + op + " ( " + s2 + ") ) ";
        }

        /// <summary>Subtract hours from sql field strings (not supported for Access)</summary>
        /// <param name="s1">First hour</param>
        /// <param name="s2">Second hour</param>
        ///<returns>An empty string.</returns>
        public string DoSubstractHours(string s1, string s2)
        {
            // Callers get an empty string here and must not splice it into SQL expecting an
            // expression.
            return "";        
        }

        /// <summary>Convert a sql integer expression to a string comparable to the one provided</summary>
        /// <param name="s">string representation of an integer</param>
        /// <returns>integer version of the string</returns>
        public string ConvertStringToInt(string s)
        {
            return " CLng(" + s + " ) ";
        }

        /// <summary>Convert a sql (Rich)Text expression to a string comparable to the one provided</summary>
        /// <param name="s">string representation of an integer</param>
        /// <returns>integer version of the string</returns>
        public string ConvertTextToVarChar(string s)
        {
            return " CStr(" + s + " ) ";
        }

    	/// <summary>
    	/// Generates a string comparison that is case insensitive
    	/// </summary>
    	/// <param name="s1">The left side of the comparison</param>
    	/// <param name="op">The comparison type. Currently this modules supports only =. != and LIKE</param>
    	/// <param name="s2">The right side of the comparison</param>
    	/// <returns>String representation as suitable SQL of the operator </returns>
    	public string MakeIgnoreCaseClause(string s1, string op, string s2)
        {
            return RdbManager.MakeIgnoreCaseClauseCISD(s1, op, s2);
        }

        /// <summary>
        /// Returns true if the database supports SELECT DISTINCT when used with ntext
        /// or text columns, otherwise return false
        /// </summary>
        public bool AllowDistinctWithTextFields()
        {
            return false;
        }

        /// <summary>Creates a parameter name to use for connection queries</summary>
        /// <param name="i">A unique number that identifiers the particular field</param>
        /// <remarks>For ADO.NET data access methods, it is necessary to use
        /// particular tags to mark parameters in a query that need to be bound
        /// in. Different database types have different conventions. For example,
        /// MsSql uses a '@' character, Oracle uses ':' and Microsoft Access
        /// uses none at all.</remarks>
        public string MakeParameterName(int i)
        {
			// This returns the same '@' form as the SQL Server adapter, despite the remarks above.
			return "@" + i;
        }


        /// <summary>
        /// Updates any database specific values for a parameter, particularly useful
        /// for fixing types for binary and text fields
        /// </summary>
        /// <param name="param">The parameter to be tweaked</param>
        public void TweakParameter(IDbDataParameter param)
        {
            return; // nothing to do!
        }


        /// <summary>
		/// Sleeps the shortest unit possible to achieve ensure uniqueness
        /// of timestamps. If the database supports timestamps natively, this step is not
        /// needed.
        /// </summary>
        /// <remarks>
        /// Access timestamps have no milliseconds, so we sleep for a whole second
        /// </remarks>
        public void DoShortestSleepToEnsureTimeStampUniqueness()
        {
            // A full second is needed because the stored timestamp cannot tell apart two writes
            // within the same second.
            Thread.Sleep(1000);
		}
		#endregion
    }
}
