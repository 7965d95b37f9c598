/*
 * Exception for a failed migration step that carries the SQL statement, the script version and
 * type, and the line number. All three values survive serialization and appear in ToString when
 * they are set.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace SelleTraConfigurationMigrationTool
{
	[Serializable]
	public class DatabaseConfigurationMigrationException : Exception
	{
		/// <summary>
		/// Zero means no line is known; ToString prints the line only when it is above zero.
		/// </summary>
		private int lineNumber = 0;
		private string sqlStatement;

		public string SqlStatement {
			get 
			{
				return sqlStatement;
			} 
			set 
			{ 
				sqlStatement = value;
			}
		}
		public int LineNumber
		{
			get
			{
				return lineNumber;
			}
			set
			{
				lineNumber = value;
			}
		}

		private string scriptVersionAndType;
		public string ScriptVersionAndType 
		{
			get
			{
				return scriptVersionAndType;
			}
			set
			{
				scriptVersionAndType = value;
			}
		}

		public DatabaseConfigurationMigrationException()
			: base()
		{
		}

		public DatabaseConfigurationMigrationException(string message)
			: base(message)
		{
		}

		public DatabaseConfigurationMigrationException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Reads back the three values that GetObjectData stores under the same key names, so
		/// renaming a key in one place breaks the round trip.
		/// </summary>
		protected DatabaseConfigurationMigrationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (info != null)
			{
				sqlStatement = info.GetString("sqlStatement");
				scriptVersionAndType = info.GetString("scriptVersionAndType");
				LineNumber = info.GetInt32("lineNumber");
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		override public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data is written first, so the message, stack trace and inner exception are
			// kept alongside the custom values.
			base.GetObjectData(info, context);
			
			if (info != null)
			{
				info.AddValue("sqlStatement", sqlStatement);
				info.AddValue("scriptVersionAndType", scriptVersionAndType);
				info.AddValue("lineNumber", LineNumber);
			}
		}

		/// <summary>
		/// Starts from the base text and adds one line for each value that is set, so an exception
		/// with only a message looks like a plain exception plus a trailing blank line.
		/// </summary>
		override public String ToString()
		{
			var message = new StringBuilder(base.ToString());
			message.AppendLine();
			if (!String.IsNullOrEmpty(scriptVersionAndType))
			{
				message.AppendLine($"ScriptVersionAndType: {scriptVersionAndType} ");
			}
			if (LineNumber > 0)
			{
				message.AppendLine($"LineNumber: {LineNumber} ");
			}
			if (!String.IsNullOrEmpty(sqlStatement))
			{
				message.AppendLine($"SqlStatement: {sqlStatement} ");
			}
			return message.ToString();
		}
	}
}
