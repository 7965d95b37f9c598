using System;
using System.Text;
using System.Globalization;
using System.Data.Common;
using System.Data;
using System.Threading;

using Oracle.ManagedDataAccess.Client;
using System.Xml.Linq;

namespace Selnomex.Tara.BusinessServices.Rdb
{
    /// <summary>
    /// Provides database specific Oracle code for Oracle Data Access Components (ODAC).
    /// This uses the managed provider since Oracle will not be supporting their .NET ODBC provider in the future
    /// </summary>
    /// <remarks>
    /// Oracle is different from most databases in returning the sequence before it is needed, producing nice
    /// numeric gaps in the database
    /// </remarks>
	public class ODPAdapter : IRdbAdapter
	{
		#region IRdbAdapter Members
        public const string DATE_FORMAT_NO_TIME = "yyyy-MM-dd";
        /// <summary>
        /// The three fractional digits in this .NET format must line up with FF in the Oracle
        /// format below, or TO_TIMESTAMP will fail.
        /// </summary>
        public const string DATE_FORMAT_WITH_TIME = "yyyy-MM-dd HH:mm:ss.fff";

        public const string ORA_DATE_FORMAT_NO_TIME = "YYYY-MM-DD";  
        /// <summary>
        /// HH24 matches the 24-hour HH in DATE_FORMAT_WITH_TIME.
        /// </summary>
        public const string ORA_DATE_FORMAT_WITH_TIME = "YYYY-MM-DD HH24:MI:SS.FF";

        const string SP_GETCONFIG = "SP_GetConfig";
        const string SP_GETCONFIG_WITH_PACKAGENAME = "PR_STOREDPROC.SP_GetConfig";
       
        // ********************************************************************************
        // Database client implementation functions
        // ********************************************************************************
        #region Database client specific implementation functions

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
		/// <remarks>
		/// The managed provider enlists commands in the connection's transaction itself.
		/// </remarks>
		public IDbCommand GetCommand(string cmdText, IDbConnection connection, IDbTransaction transaction)
		{
			// The transaction argument is ignored; the command relies on the provider to enlist in
			// the connection's open transaction.
			return new OracleCommand(cmdText, (OracleConnection) connection);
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
        /// Returns an IDataReaderAdapter that wraps IDataReaders, and corrects any differences between 
        /// our expectations of the database (which are mainly based on MS SQL Server and Oracle)
        /// and the actual database.
        /// </summary>
        public IDataReader ExecuteReader(IDbCommand command)
        {
            // HACK to work around Oracle's strict requirements on the current schema
            // regardless of connection schema setting
            if (command.CommandType == CommandType.StoredProcedure
                && command.CommandText == SP_GETCONFIG)
            {
                // The command text is changed on the caller's command object, so a second run of
                // the same command no longer matches and does not add another cursor parameter.
                command.CommandText = SP_GETCONFIG_WITH_PACKAGENAME;
                // The result set comes back through this ref cursor output parameter, which is
                // what makes ExecuteReader return rows for the procedure.
                command.Parameters.Add(new OracleParameter
                                       {
                                           ParameterName = "cv_1",
                                           OracleDbType = OracleDbType.RefCursor,
                                           Direction = ParameterDirection.Output
                                       });
            }

            // Every reader is wrapped so that GetInt32 can handle Oracle's decimal results;
            // ReaderHasRows below depends on that wrapping.
            return new ODPDataReader((OracleDataReader) command.ExecuteReader());
        }
        
        /// <summary>
        /// It is possible for reader to be a non-OracleDataReader IDataReaderAdapter, which doesn't
        /// support A default enumerator, which is what is required to use foreach. 
        /// So this function abstracts away the difference.
        /// </summary>
        public bool ReaderHasRows(IDataReader rdr)
        {
            // Only readers from this adapter's ExecuteReader pass this cast; a raw
            // OracleDataReader throws.
            return ((ODPDataReader)rdr).HasRows;
        }

        #endregion

        // ********************************************************************************
        // Code for fixing up IDATAReader problems
        // ********************************************************************************
        /// <summary>
        /// Wrapper for an IDataReader whose function is to correct the data types if necessary, to support
        /// a common database agnostic 
        /// </summary>
        public class ODPDataReader : IDataReader
	    {
            #region Wrapped IDataReader
            private readonly OracleDataReader _rdr;

            #region IDataReader Members
            public ODPDataReader(OracleDataReader rdr)
            {
                _rdr = rdr;
            }


            public int RecordsAffected
            {
                get { return _rdr.RecordsAffected; }
            }

            #endregion

            #region IDataReader Members

            public bool IsClosed
            {
                get { return _rdr.IsClosed; }
            }

            public bool NextResult()
            {
                return _rdr.NextResult();
            }

            public void Close()
            {
                _rdr.Close();
            }

            public bool Read()
            {
                return _rdr.Read();
            }

            public int Depth
            {
                get { return _rdr.Depth; }
            }

            public DataTable GetSchemaTable()
            {
                return _rdr.GetSchemaTable();
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
                _rdr.Dispose();
            }

            #endregion

            #region IDataRecord Members


            // Ensure Oracle NUMBER(10) types become ints
            public int GetInt32(int i)
            {
                // Oracle integer columns arrive as decimal, so a direct GetInt32 on the provider
                // may fail; for example 42m becomes 42.
                object value = _rdr.GetValue(i);
                if (value is decimal)
                    return decimal.ToInt32((decimal)value);
                // Any other type must already be a boxed int; a DBNull or long value throws
                // InvalidCastException here.
                return (int)value;
            }

            public object this[string name]
            {
                get { return _rdr[name]; }
            }

            object IDataRecord.this[int i]
            {
                get { return _rdr[i]; }
            }

            public object GetValue(int i)
            {
                return _rdr.GetValue(i);
            }

            public bool IsDBNull(int i)
            {
                return _rdr.IsDBNull(i);
            }

            public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
            {
                return _rdr.GetBytes(i, fieldOffset, buffer, bufferoffset, length);
            }

            public byte GetByte(int i)
            {
                return _rdr.GetByte(i);
            }

            public Type GetFieldType(int i)
            {
                return _rdr.GetFieldType(i);
            }

            public decimal GetDecimal(int i)
            {
                return _rdr.GetDecimal(i);
            }

            public int GetValues(object[] values)
            {
                return _rdr.GetValues(values);
            }

            public string GetName(int i)
            {
                return _rdr.GetName(i);
            }

            public int FieldCount
            {
                get { return _rdr.FieldCount; }
            }

            public long GetInt64(int i)
            {
                return _rdr.GetInt64(i);
            }

            public double GetDouble(int i)
            {
                return _rdr.GetDouble(i);
            }

            public bool GetBoolean(int i)
            {
                return _rdr.GetBoolean(i);
            }

            public Guid GetGuid(int i)
            {
                return _rdr.GetGuid(i);
            }

            public DateTime GetDateTime(int i)
            {
                return _rdr.GetDateTime(i);
            }

            public int GetOrdinal(string name)
            {
                return _rdr.GetOrdinal(name);
            }

            public string GetDataTypeName(int i)
            {
                return _rdr.GetDataTypeName(i);
            }

            public float GetFloat(int i)
            {
                return _rdr.GetFloat(i);
            }

            public IDataReader GetData(int i)
            {
                return _rdr.GetData(i);
            }

            public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
            {
                return _rdr.GetChars(i, fieldoffset, buffer, bufferoffset, length);
            }

            public string GetString(int i)
            {
                return _rdr.GetString(i);
            }

            public char GetChar(int i)
            {
                return _rdr.GetChar(i);
            }

            public short GetInt16(int i)
            {
                return _rdr.GetInt16(i);
            }

            #endregion

            #region IRdbReader Members

            public bool HasRows
            {
                get { return _rdr.HasRows; }
            }

            #endregion
            #endregion 
        }
		#endregion


        #region Wrapped IRdbAdapter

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
                return "TO_TIMESTAMP(" + AddQuotes(pDate.ToString(DATE_FORMAT_WITH_TIME, CultureInfo.InvariantCulture.DateTimeFormat))
                     + ", " + AddQuotes(ORA_DATE_FORMAT_WITH_TIME) + ")";
            }
            else
            {
                // The date-only form gives TO_TIMESTAMP(N'2021-03-05', N'YYYY-MM-DD'), which is
                // midnight.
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
            // Only text whose first character is '<' is parsed, so ordinary strings skip the cost
            // of an XML parse.
            if (!string.IsNullOrEmpty(s) && s.Substring(0, 1) == "<")
            {
                //may be xml data - lets see if we can parse it with Linq
                try
                {
                    // The parse result is discarded; only success or an XmlException matters.
                    var _ = XDocument.Parse(s);
                    //cool - it's some form of xml, so lets not store it as plain text
                    return "TO_CLOB('" + s.Replace("'", "''") + "')";
                }
                catch (System.Xml.XmlException)
                {
                    //nope not valid xml, treat it as plain text
                }
            }
            // Text that is not XML, or that only starts with '<', falls through to a plain Unicode
            // literal with doubled quotes.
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
            // NUMTODSINTERVAL turns the hour count into an interval, for example 3 becomes 3 hours
            // subtracted from s1.
            return " " + s1 + " - NUMTODSINTERVAL(" + s2 + ", 'HOUR') ";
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
 			// 4000 is the length limit of an Oracle varchar column, so longer text is cut or
 			// rejected by the CAST.
 			return " CAST(" + s + " AS varchar(4000)) ";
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
            // Both sides are lowered, for example name = 'Ab' becomes LOWER(name) = LOWER('Ab').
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
			// The ':' prefix is Oracle's bind variable marker, for example 3 gives :3.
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
            ((OracleParameter)param).OracleDbType = OracleDbType.NClob;
        }

        /// <summary>
        /// Sleeps one millisecond to keep timestamps unique.
        /// </summary>
        public void DoShortestSleepToEnsureTimeStampUniqueness()
        {
            // One millisecond is enough because the timestamp format above keeps milliseconds.
            Thread.Sleep(1);
        }
        #endregion

    }
}
