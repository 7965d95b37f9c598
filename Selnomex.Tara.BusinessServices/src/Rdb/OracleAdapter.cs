using System;
using System.Globalization;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Threading;
using System.Xml.Linq;

namespace Selnomex.Tara.BusinessServices.Rdb
{
	/// <summary>
	/// Provides database specific code for Oracle using System.Data.OracleClient.
	/// </summary>
	/// <remarks>
	/// Oracle is different from most databases in returning the sequence before it is needed, producing nice
	/// numeric gaps in the database
	/// </remarks>
	public class OracleAdapter : IRdbAdapter
	{
		#region IRdbAdapter Members
		public const string DATE_FORMAT_NO_TIME = "yyyy-MM-dd";
		/// <summary>
		/// The milliseconds here must stay aligned with FF in the Oracle format below.
		/// </summary>
		public const string DATE_FORMAT_WITH_TIME = "yyyy-MM-dd HH:mm:ss.fff";

		public const string ORA_DATE_FORMAT_NO_TIME = "YYYY-MM-DD";  
		public const string ORA_DATE_FORMAT_WITH_TIME = "YYYY-MM-DD HH24:MI:SS.FF";

        const string SP_GETCONFIG = "SP_GetConfig";
        const string SP_GETCONFIG_WITH_PACKAGENAME = "PR_STOREDPROC.SP_GetConfig";

		/// <summary>
		/// Returns an IDbcConnection of the corresponding type for this database
		/// </summary>
		public IDbConnection GetConnection(string connectString)
		{
			return new OracleConnection(connectString);
		}

		/// <summary>
		/// Returns an IDbCommand of the corresponding type for this database
		/// </summary>
		public IDbCommand GetCommand(string cmdText, IDbConnection connection, IDbTransaction transaction)
		{
			// Unlike the managed driver, this provider requires the transaction to be passed
			// explicitly.
			if (transaction == null)
				return new OracleCommand(cmdText, (OracleConnection) connection);
			else
				return new OracleCommand(cmdText, (OracleConnection) connection, (OracleTransaction) transaction);
		}

		/// <summary>
		/// Returns a DataAdapter of the corresponding type for this database
		/// </summary>
		public DataAdapter GetAdapter(string cmdText, IDbConnection connection)
		{
			return new OracleDataAdapter(cmdText, (OracleConnection) connection);
		}

        /// <summary>
        /// Returns an IDbParameter of the corresponding type for this database
        /// </summary>
        /// <param name="parameter">The parameter to be bound</param>
        /// <returns>An database specific IDbParameter</returns>
        public IDbDataParameter GetParameter(RdbParameter parameter)
        {
            IDbDataParameter param = new OracleParameter();
            parameter.PopulateDbDataParameter(param);
            parameter.ActualParameterName = param.ParameterName;
            return param;
        }
        
        /// <summary>
        /// Executes the command and returns its IDataReader.
        /// </summary>
        public IDataReader ExecuteReader(IDbCommand command)
        {
            // HACK to work around Oracle's strict requirements on the current schema
            // regardless of connection schema setting
            if (command.CommandType == CommandType.StoredProcedure
                && command.CommandText == SP_GETCONFIG)
            {
                // The rewrite changes the caller's command, so running it again does not add a
                // second cursor parameter.
                command.CommandText = SP_GETCONFIG_WITH_PACKAGENAME;
                // The rows are returned through this cursor output parameter.
                command.Parameters.Add(new OracleParameter
                                       {
                                           ParameterName = "cv_1",
                                           OracleType = OracleType.Cursor,
                                           Direction = ParameterDirection.Output
                                       });
            }
            // The reader is not wrapped here, so GetInt32 on NUMBER columns gets no decimal
            // conversion.
            return command.ExecuteReader();
        }

        /// <summary>
        /// It is possible for reader to be a non-OracleDataReader IDataReaderAdapter, which doesn't
        /// support A default enumerator, which is what is required to use foreach. 
        /// So this function abstracts away the difference.
        /// </summary>
        public bool ReaderHasRows(IDataReader rdr)
        {
            // The cast requires the raw OracleDataReader returned by ExecuteReader.
            return ((OracleDataReader) rdr).HasRows;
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
				// For example, 5 March 2021 14:07:09.123 becomes TO_TIMESTAMP(N'2021-03-05
				// 14:07:09.123', N'YYYY-MM-DD HH24:MI:SS.FF').
				return "TO_TIMESTAMP(" +AddQuotes(pDate.ToString(DATE_FORMAT_WITH_TIME, CultureInfo.InvariantCulture.DateTimeFormat))
					+", " + AddQuotes(ORA_DATE_FORMAT_WITH_TIME) + ")";
            }
            else
            {
				return "TO_TIMESTAMP(" + AddQuotes(pDate.ToString(DATE_FORMAT_NO_TIME, CultureInfo.InvariantCulture.DateTimeFormat))
					+ ", " + AddQuotes(ORA_DATE_FORMAT_NO_TIME) + ")";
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
			// Only text that begins with '<' is tried as XML.
			if (!string.IsNullOrEmpty(s) && s.Substring(0, 1) == "<")
			{
				//may be xml data - lets see if we can parse it with Linq
				try
				{
					// The parse only tests whether the text is well formed; the result is not
					// used.
					var _ = XDocument.Parse(s);
					//cool - it's some form of xml, so lets not store it as plain text
					return "TO_CLOB('" + s.Replace("'", "''") + "')";
				}
				catch (System.Xml.XmlException)
				{
					//nope not valid xml, treat it as plain text
				}
			}
			// Non-XML text becomes a Unicode literal with its single quotes doubled.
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
			// s2 is converted to an hour interval and subtracted, for example 3 gives s1 - 3
			// hours.
			return " " + s1 +" - NUMTODSINTERVAL("+ s2 +", 'HOUR') ";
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
            // varchar2(4000) is the Oracle column limit, so longer text cannot survive the CAST.
            return " CAST(" + s + " AS varchar2(4000)) ";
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
            StringBuilder sb = new StringBuilder();
            sb.Append(" LOWER(").Append(s1).Append(") ").Append(op).Append(" LOWER(")
                .Append(s2).Append(") ");

            return sb.ToString();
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
			// The ':' prefix marks an Oracle bind variable.
			return ":" + i;
      }


        /// <summary>
        /// Updates any database specific values for a parameter, particularly useful
        /// for fixing types for binary and text fields
        /// </summary>
        /// <param name="param">The parameter to be tweaked</param>
        public void TweakParameter(IDbDataParameter param)
        {
            // make sure the parameter parameter matches nclob
            // note that nclob must be used for all parameters that are used to set sqlext's extension field
            // (varchar will give error "bind data is greater than maximum allowed" when trying to set this extension field to a value over 4000 bytes, ntext allows it)
            OracleParameter param2 = (OracleParameter) param;
            // The type is set before the value check, so every parameter passed in is bound as
            // NClob.
            param2.OracleType = OracleType.NClob;
            // Oracle has problems with setting an empty string on a CLOB field, apparently.
            // we can translate it to non-empty by setting be to OracleLob.Null.
            if (((string)param2.Value) == "")
                param2.Value = OracleLob.Null;
        }

        /// <summary>
        /// Sleeps one millisecond to keep timestamps unique.
        /// </summary>
        public void DoShortestSleepToEnsureTimeStampUniqueness()
        {
            // One millisecond is enough because the timestamps keep milliseconds.
            Thread.Sleep(1);
        }
        #endregion
    }
}
