using System;
using System.Globalization;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Threading;

namespace Selnomex.Tara.BusinessServices.Rdb
{
    /// <summary>
    /// Provides database specific code for Microsoft SQL Server.
    /// </summary>
    public class MsSqlAdapter : IRdbAdapter
    {
		#region IRdbAdapter Members
		public const string DATE_FORMAT_NO_TIME = "yyyy-MM-dd";    //NB not dd/MM/yyyy due to quotes and comparisons
        /// <summary>
        /// The literal "T" separator and milliseconds give values such as 2021-03-05T14:07:09.123,
        /// which SQL Server parses the same way under any language setting.
        /// </summary>
        public const string DATE_FORMAT_WITH_TIME = @"yyyy-MM-dd\THH:mm:ss.fff";

		/// <summary>
		/// Returns an IDbcConnection of the corresponding type for this database
		/// </summary>
		public IDbConnection GetConnection(string connectString)
		{
			return new SqlConnection(connectString);
		}

		/// <summary>
		/// Returns an IDbCommand of the corresponding type for this database
		/// </summary>
		public IDbCommand GetCommand(string cmdText, IDbConnection connection, IDbTransaction transaction)
		{
			if (transaction == null)
				return new SqlCommand(cmdText, (SqlConnection) connection);
			else
				return new SqlCommand(cmdText, (SqlConnection) connection, (SqlTransaction) transaction);
		}

		/// <summary>
		/// Returns a DataAdapter of the corresponding type for this database
		/// </summary>
		public DataAdapter GetAdapter(string cmdText, IDbConnection connection)
		{
			return new SqlDataAdapter(cmdText, (SqlConnection) connection);
		}

        /// <summary>
        /// Returns an IDbParameter of the corresponding type for this database
        /// </summary>
        /// <param name="parameter">The parameter to be bound</param>
        /// <returns>An database specific IDbParameter</returns>
        public IDbDataParameter GetParameter(RdbParameter parameter)
        {
            IDbDataParameter param = new SqlParameter();
            parameter.PopulateDbDataParameter(param);
            // add a @ prefix to the parametername
            param.ParameterName = "@" + param.ParameterName;
            // The prefixed name is recorded so that callers look up output values by the name
            // actually bound.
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
        /// It is possible for reader to be a non-SqlDataReader IDataReaderAdapter, which doesn't
        /// support A default enumerator, which is what is required to use foreach. 
        /// So this function abstracts away the difference.
        /// </summary>
        public bool ReaderHasRows(IDataReader rdr)
        {
            // The cast requires the raw SqlDataReader returned by ExecuteReader.
            return ((SqlDataReader) rdr).HasRows;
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
                // The date is passed through the string AddQuotes, so it becomes an N'...'
                // literal, for example N'2021-03-05T14:07:09.123'.
                return AddQuotes(pDate.ToString(DATE_FORMAT_WITH_TIME, CultureInfo.InvariantCulture.DateTimeFormat));
            }
            else
            {
                return AddQuotes(pDate.ToString(DATE_FORMAT_NO_TIME, CultureInfo.InvariantCulture.DateTimeFormat));
            }
        }
        

        /// <summary>
        /// Converts a string into an quoted expression that can be included in an SQL statement
        /// </summary>
        /// <param name="s">The string to be quoted</param>
        /// <returns>The reformatted string</returns>
        public string AddQuotes(string s)
        {
			if (s == null)
                return "NULL";
            // The N prefix makes the literal Unicode, so non-Latin characters survive; quotes are
            // doubled as for Access.
            return "N'" + s.Replace("'", "''") + "'";
        }


        /// <summary>Perform date arithmetic on sql field strings</summary>
        /// <param name="s1">First operand</param>
        /// <param name="op">Either a "+|-" operator</param>
        /// <param name="s2">Second operand</param>
        ///<returns>s1+s2 where s1 and s2 are db specific sql dates.</returns>
        public string DoDateArithmetic(string s1, string op, string s2)
        {
            return " ( (" + s1 + " ) " + op + " ( " + s2 + ") ) ";
        }


        /// <summary>Subtract hours from sql field strings</summary>
        /// <param name="s1">The date expression</param>
        /// <param name="s2">The number of hours</param>
        ///<returns>s1 minus s2 hours.</returns>
        public string DoSubstractHours(string s1, string s2)
        {
            // The hours are negated inside DATEADD; s2 must be a plain number or expression,
            // because "-" is prefixed directly to it.
            return @" DATEADD(HH, -" + s2 + ", " + s1 + ") ";
        }


        /// <summary>Convert a sql integer expression to a string comparable to the one provided</summary>
        /// <param name="s">string representation of an integer</param>
        /// <returns>integer version of the string</returns>
        public string ConvertStringToInt(string s)
        {
            return " CAST(" + s + " AS INT) ";
        }

        /// <summary>Convert a sql (Rich)Text expression to a string comparable to the one provided</summary>
        /// <param name="s">string representation of an integer</param>
        /// <returns>integer version of the string</returns>
        public string ConvertTextToVarChar(string s)
        {
            // note the 8000 is a deliberate limit to fudge distinct queries working against a non ntext field
            return " CAST(" + s + " AS varchar(8000)) ";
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
        /// MsSql has a millisecond resolution, so a one millisecond sleep suffices
        /// </summary>
        public void DoShortestSleepToEnsureTimeStampUniqueness()
        {
            // 1 millisecond is the finest MSSQL respects
            Thread.Sleep(1);
        }
		#endregion
	}
}
