using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Services.Protocols;
using System.Xml;
using log4net;

namespace Selnomex.Tara.Common
{
	public class Utils
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private Utils()
		{
		}

		/// <summary>
		/// Standard date time format for java scripts and other similar languages ISO 8601
		/// </summary>
		public static string DATE_FORMAT_ISO_8601 = "yyyy-MM-dd'T'HH:mm:sszzz";

		public static readonly DateTime MaxDatabaseDateTime = DateTime.MaxValue.AddTicks(-(DateTime.MaxValue.Ticks % TimeSpan.TicksPerSecond));
		
		const int BUFFER_SIZE = 32768;
		public static void CopyStream(Stream input, Stream output)
		{
			byte[] buffer = new byte[BUFFER_SIZE];
			int bytesRead;
			while( (bytesRead = input.Read(buffer, 0, BUFFER_SIZE)) > 0)
			{
				output.Write(buffer, 0, bytesRead);
			}
			output.Flush();
		}

		public static byte[] StreamToByteArray(Stream stream)
		{
			if (stream == null)
				return null;

			stream.Position = 0;

			using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream))
				return binaryReader.ReadBytes((int)stream.Length);
		}

		public static void DeleteFileSilent(string fileName)
		{
			if (fileName != null)
			{
				int attempt = 1;
				while (attempt <= 3)
				{
					try
					{
						File.Delete(fileName);
						return;
					}
					catch (FileNotFoundException)
					{
						return;
					}
					catch (IOException ex)
					{
						log.Debug("Could not delete directory " + fileName, ex);
						log.Debug(String.Format("Attempt delete directory {0} #{1}.", fileName, attempt));
						Thread.Sleep(500); // Sleep a bit
					}
					catch (Exception ex)
					{
						log.Warn("Could not delete file " + fileName, ex);
					}
					attempt++;

				}
				log.Debug("Could not delete directory " + fileName);
			}
		}

		public static void DeleteDirectorySilent(string dirName)
		{
			if (dirName == null || Directory.Exists(dirName) == false)
				return;

			int attempt = 1;
			while (attempt <= 3)
			{
				try
				{
					Directory.Delete(dirName, true);
					return;
				}
				catch (DirectoryNotFoundException)
				{
					return;
				}
				catch (IOException ex)
				{
					log.Debug("Could not delete directory " + dirName, ex);
					log.Debug(String.Format("Attempt delete directory {0} #{1}.", dirName, attempt));
					Thread.Sleep(500); // Sleep a bit
				}
				catch (Exception ex)
				{
					log.Debug("Could not delete directory " + dirName, ex);
				}
				attempt++;
			}
			log.Debug("Could not delete directory " + dirName);
		}

		/// <summary>
		/// Removes all files and subdirectories from a specified directory
		/// </summary>
		/// <param name="dirName">The directory to clean</param>
		/// <param name="thingsToKeep">Optional relative paths to sub-things to keep</param>
		public static void EmptyDirectory(string dirName, IEnumerable<string> thingsToKeep)
		{
			if (dirName == null)
				return;

			try
			{
				// full path will also trim away any trailing / or \ characters, which we need
				dirName = new FileInfo(dirName).FullName;
				var fullPathsToKeep = new HashSet<string>();
				if (thingsToKeep != null)
				{
					foreach (string thing in thingsToKeep)
					{
						// This parses to get the full path, removes "../" and so on
						// so we can get consistent string comparisons.

						string fullPathToKeep = new FileInfo(dirName + "/" + thing).FullName;

						// We standardize on lower case paths. This should be okay on Windows.
						fullPathsToKeep.Add(fullPathToKeep.ToLower(CultureInfo.InvariantCulture));
					}
				}

				foreach (var file in Directory.GetFiles(dirName))
				{
					if (fullPathsToKeep.Contains(file.ToLower(CultureInfo.InvariantCulture)) == false)
						DeleteFileSilent(file);
				}

				foreach (string dirToDelete in Directory.GetDirectories(dirName))
				{
					if (fullPathsToKeep.Contains(dirToDelete.ToLower(CultureInfo.InvariantCulture)) == false)
						DeleteDirectorySilent(dirToDelete);
				}
			}
			catch (Exception ex)
			{
				log.Debug("Could not empty directory " + dirName, ex);
			}
		}

		public static void CloseStreamSilent(Stream stream)
		{
			if (stream != null)
			{
				try
				{
					stream.Close();
				}
				catch (Exception ex)
				{
					log.Warn("Could not close stream", ex);
				}
			}
		}

		public static void CloseWriterSilent(TextWriter writer)
		{
			if (writer != null)
			{
				try
				{
					writer.Close();
				}
				catch (Exception ex)
				{
					log.Warn("Could not close writer", ex);
				}
			}
		}

		public static void CloseReaderSilent(TextReader reader)
		{
			if (reader != null)
			{
				try
				{
					reader.Close();
				}
				catch (Exception ex)
				{
					log.Warn("Could not close reader", ex);
				}
			}
		}

		public static int FindFirstDifference(String s1, String s2)
		{
			int minLen = 0;
			int maxLen = Math.Min(s1.Length, s2.Length);
			while(true)
			{
				if ((minLen == maxLen) || (s1[minLen] != s2[minLen]))
					return minLen;
				++minLen;
			}
		}

		public static int FindLastDifference(String s1, String s2)
		{
			return FindFirstDifference(ReverseString(s1), ReverseString(s2));
		}

		public static string ReverseString(String str)
		{
			char[] arr = str.ToCharArray();
			Array.Reverse(arr);
			return new string(arr);
		}
	
		public static String[] SplitString(String s, params char[] separator)
		{
			if (s == null) return new string[0];
          
			ArrayList arrayList = new ArrayList(s.Split(separator));
			while (arrayList.Contains("")) 
				arrayList.Remove("");
			for (int i = 0; i < arrayList.Count; i++)
			{
				arrayList[i] = arrayList[i].ToString().Trim();
			}
			return (String[]) arrayList.ToArray( typeof (string) );
		}
	
		public static String MD5HashString(String tohash)
		{
			StringBuilder sb = new StringBuilder();
			byte[] a = System.Text.Encoding.Unicode.GetBytes(tohash);
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] hashbytes = md5.ComputeHash(a);
			for (int c=0; c<hashbytes.GetLength(0); c++)
				sb.Append(Convert.ToString(hashbytes[c], 16));
			return sb.ToString();
		}

		public static String CreateSalt()
		{
			RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
			byte[] rndBytes = new byte[6];
			rng.GetBytes(rndBytes);                       
			return Convert.ToBase64String(rndBytes);
		}

		public static string SHA256HashString(string tohash)
		{
			StringBuilder sb = new StringBuilder();
			byte[] a = System.Text.Encoding.Unicode.GetBytes(tohash);
			SHA256 sha256 = new SHA256Managed();
			byte[] hashbytes = sha256.ComputeHash(a);
			for (int c=0; c<hashbytes.GetLength(0); c++)
				sb.Append(Convert.ToString(hashbytes[c], 16));
			return sb.ToString();
		}

		public static String CreatePasswordHash(String salt, String password)
		{
			string saltyPassword = Utils.SHA256HashString(salt + password);
			return salt + saltyPassword;
		}

		public static string GetInnermostMessage(Exception ex)
		{
			if (ex.InnerException == null)
				return ex.Message;
			else
				return Utils.GetInnermostMessage(ex.InnerException);
		}

		public static bool StringIsEmpty(String s)
		{
			return (s == null || s.Length == 0);
		}

		public static bool StringsAreEqual(string s1, string s2,
			bool fussyAboutNulls)
		{
			if (s1 == null && s2 == null)
				return true;
			else if (s1 == null)
				return s2.Length == 0 && !fussyAboutNulls;
			else if (s2 == null)
				return s1.Length == 0 && !fussyAboutNulls;
			else
				return s1.Equals(s2);
		}
		public static string GetTempFilename(string dir, string prefix,
			string fileExtension)
		{
			Tuple<string, string> result = GetTempFilenameGuid(dir, prefix, fileExtension);
			return result.Item2;
		}

		// returns Guid string version and filename in a Tuple
		public static Tuple<string, string> GetTempFilenameGuid(string dir, string prefix,
			string fileExtension)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(dir).Append("/");
			if (prefix != null)
				sb.Append(prefix).Append("_");
			var g = Guid.NewGuid();
			sb.Append(g);
			if (fileExtension != null)
				sb.Append(".").Append(fileExtension);

			return new Tuple<string, string>(g.ToString(), sb.ToString());
		}

		/// <summary>
		/// Encrypts a value with a given key.
		/// This function uses Windows Data Protect API to 
		/// encrypt data. The data can only be decoded on
		/// the same machine and this is the only security measure
		/// in use. The key is optional.
		/// </summary>
		/// <param name="value">string value to encrypt</param>
		/// <param name="key">Optional key</param>
		/// <returns></returns>
		public static string SymEncrypt(string value, string key)
		{
			// Key used to store in the User's profile
			byte[] bKey;

			if (key == null)
				bKey = null;
			else
				bKey = Encoding.Unicode.GetBytes(key);

			return Convert.ToBase64String(
				System.Security.Cryptography.ProtectedData.Protect(Encoding.Unicode.GetBytes(value),
				bKey,
				DataProtectionScope.LocalMachine));
		}

		/// <summary>
		/// Decrypts a value with a given key.
		/// Decodes the base64-encoded input value and
		/// returns the result as a string.
		/// This function uses Windows Data Protect API to 
		/// decrypt data. The data can only be decoded on
		/// the same machine and this is the only security measure
		/// in use. The key is optional.
		/// </summary>
		/// <param name="value">string value to decrypt</param>
		/// <param name="key">Optional key</param>
		/// <returns></returns>
		public static string SymDecrypt(string value, string key)
		{
			// Key used to store in the User's profile
			byte[] bKey;

			if (key == null)
				bKey = null;
			else
				bKey = Encoding.Unicode.GetBytes(key);

			return Encoding.Unicode.GetString(
				System.Security.Cryptography.ProtectedData.Unprotect(Convert.FromBase64String(value),
				bKey,
				DataProtectionScope.LocalMachine));
		}

	    /// <summary>
		/// Returns the bool in defaultValue if s, the string to parse, is empty, or the value of
		/// s parsed as a bool.  The parsing is case insensitive.
		/// </summary>
		/// <param name="s">String to parse as bool</param>
		/// <param name="defaultValue">Default value to return if s is empty</param>
		public static bool ParseOptionalBool(Object s, bool defaultValue)
		{
			if (String.IsNullOrEmpty((string)s))
				return defaultValue;
			else
				return bool.Parse((string)s);
		}

		/// <summary>
		/// Returns s, or defaultValue if s is empty.
		/// </summary>
		/// <param name="s">String to return</param>
		/// <param name="defaultValue">Default value to return if s is empty</param>
		public static string ParseOptionalString(Object s, string defaultValue)
		{
			if (String.IsNullOrEmpty((string)s))
				return defaultValue;
			else
				return (string)s;
		}
		/// <summary>
		/// Returns the integer in defaultValue if s, the string to parse, is empty, or the value of
		/// s parsed as an integer.  Any exceptions thrown by the Parse method are
		/// allowed to pass up the stack.
		/// </summary>
		/// <param name="s">String to parse as int</param>
		/// <param name="defaultValue">Default value to return if s is empty</param>
		public static int ParseOptionalInt(Object s, int defaultValue)
		{
			if (String.IsNullOrEmpty((string)s))
				return defaultValue;
			else if (IsNumeric((string)s))
			{
				return int.Parse((string)s);
			}

			return defaultValue;
		}

		/// <summary>
		/// Returns the double in defaultValue if s, the string to parse, is empty, or the value of
		/// s parsed as an double.  Any exceptions thrown by the Parse method are
		/// allowed to pass up the stack.
		/// </summary>
		/// <param name="s">String to parse as double</param>
		/// <param name="defaultValue">Default value to return if s is empty</param>
		public static double ParseOptionalDouble(Object s, double defaultValue)
		{
			if (String.IsNullOrEmpty((string)s))
				return defaultValue;
			else
				return IsNumeric((string)s) ? double.Parse((string)s) : defaultValue;
		}

		/// <summary>
		/// Returns the float in defaultValue if s, the string to parse, is empty, or the value of
		/// s parsed as an float.  Any exceptions thrown by the Parse method are
		/// allowed to pass up the stack.
		/// </summary>
		/// <param name="s">String to parse as float</param>
		/// <param name="defaultValue">Default value to return if s is empty</param>
		public static float ParseOptionalFloat(Object s, float defaultValue)
		{
			if (String.IsNullOrEmpty((string)s))
				return defaultValue;
			else
				return IsFloat((string)s) ? float.Parse((string)s) : defaultValue;
		}

		/// <summary>
		/// Returns true if the string can be parsed as a float.  We use the InvariantInfo
		/// NumberFormatInfo instead using the current locale.  This means that the decimal 
		/// seperator is . and not ,.
		/// </summary>
		/// <param name="numberString">The string to test for number-ness</param>
		/// <returns></returns>
		public static bool IsFloat(string numberString)
		{
			float num;
			return float.TryParse(numberString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out num);
		}
		/// <summary>
		/// Returns true if the string can be parsed as a double.  We use the InvariantInfo
		/// NumberFormatInfo instead using the current locale.  This means that the decimal 
		/// seperator is . and not ,.
		/// </summary>
		/// <param name="numberString">The string to test for number-ness</param>
		/// <returns></returns>
		public static bool IsNumeric(string numberString)
		{
			double num;
			return double.TryParse(numberString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out num);
		}

		/// <summary>
		/// Returns true if the string can be parsed as an Int32.  We use the InvariantInfo
		/// NumberFormatInfo instead using the current locale.  This means that the decimal 
		/// seperator is . and not ,.
		/// Unlike the IsNumeric method, this method will return false if the number
		/// would not fit in a 32-bit signed integer.
		/// </summary>
		/// <param name="numberString">The string to test for number-ness</param>
		/// <returns></returns>
		public static bool IsNumeric32Based(string numberString)
		{
			int num;
			return int.TryParse(numberString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out num);
		}

		/// <summary>
		/// Returns true if the string represents a valid number,
		/// using the singleton instance of InvariantInfo.
		/// The number can be an integer, a floating point number,
		/// a number in exponent format e.g 1e3, it can have preceding '-' or '+'
		/// sign, or trailing '-' or '+'.
		/// It does not support the currency symbol
		/// </summary>
		/// <param name="numberString"></param>
		/// <returns>True if the string is a number, else false</returns>
		public static bool IsNumber(string numberString)
		{
			double num;
			return double.TryParse(numberString, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
				NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, 
				NumberFormatInfo.InvariantInfo, out num);
		}

		public static bool IsContainsOnlyTime(string date, CultureInfo CultureInfo)
		{
			DateTime result;

			for (int i = 0; i < CultureInfo.DateTimeFormat.GetAllDateTimePatterns('t').Length; i++)
			{
				if (DateTime.TryParseExact(date, CultureInfo.DateTimeFormat.GetAllDateTimePatterns('t')[i], CultureInfo, DateTimeStyles.None, out result)) return true;
			}

			for (int i = 0; i < CultureInfo.DateTimeFormat.GetAllDateTimePatterns('T').Length; i++)
			{
				if (DateTime.TryParseExact(date, CultureInfo.DateTimeFormat.GetAllDateTimePatterns('T')[i], CultureInfo, DateTimeStyles.None, out result)) return true;
			}

			return false;
		}

		/// <summary>
		/// Given a DateTime object, returns the string representation of
		/// that time in ISO 8601 Format
		/// </summary>
		/// <param name="date">the DateTime object to convert to string</param>
		/// <returns></returns>
		public static string FormatDateISO8601(DateTime date)
		{
			if (date == DateTime.MinValue)
				return "";
			else
				return date.ToString(Utils.DATE_FORMAT_ISO_8601);
		}
		/// <summary>
		/// Given a string in ISO 8601 format, returns the corresponding DateTime
		/// object. If the string is empty, the function returns defaultValue.
		/// It will throw a FormatException if the value of s is not in valid ISO
		/// 8601 format
		/// </summary>
		/// <param name="s">the ISO 8601 format string</param>
		/// <param name="defaultValue">the default DateTime value</param>
		/// <returns></returns>
		public static DateTime ParseDateISO8601(string s, DateTime defaultValue)
		{
			if (String.IsNullOrEmpty(s))
				return defaultValue;
			else
				return DateTime.ParseExact(s, Utils.DATE_FORMAT_ISO_8601, null);
		}
		/// <summary>
		/// Adds zeroes to a value so that the resulting string representation
		/// has the same number of characters as the maxVal
		/// </summary>
        /// <param name="val">the value to pad</param>
        /// <param name="maxVal">The maximum expected value for val</param>
		public static string AddLeadingZeroes(int val, int maxVal)
		{
			int numZeroes = maxVal.ToString().Length;
			string zeroString = "0000000000".Substring(0, numZeroes);
			return val.ToString(zeroString);
		}

        public static string QuoteForJavascript(string s, EncodeContentType contentType)
        {
            if (s == null)
                return "null";

            s = s.Replace("\\", "\\\\"); // a backslash is an escape character, so we need to escape it!
            s = s.Replace("'", "\\'");
            s = s.Replace("\r", "\\r");
            s = s.Replace("\n", "\\n");

            if (contentType == EncodeContentType.CDATA)
            {
                s = s.Replace("</", "<' + '/"); // close other open tags
            }
            else if (contentType == EncodeContentType.PCDATA)
            {
                s = HttpUtility.HtmlEncode(s);
            }
            else // EncodeContentType.None
            {
                // do nothing
            }

            s = "'" + s + "'";
            return s;
        }

		public static string QuoteForJavascript(string s)
		{
			if (s == null)
				return "null";

			s = s.Replace("\\", "\\\\"); // a backslash is an escape character, so we need to escape it!
			s = s.Replace("'", "\\'");
			s = s.Replace("\r", "\\r");
			s = s.Replace("\n", "\\n");
			s = s.Replace("\"", "&quot;");
			s = s.Replace("</script>", "<&frasl;script>");
			return s;
		}

		/// <summary>
		/// This function quotes a boolean value as a lower-case string,
		/// in order to produce a javascript boolean value. Note that
		/// "True" and "False" are not boolean literal values in
		/// Javascript. "true" and "false" are the correct boolean literals
		/// in javascript.
		/// </summary>
		/// <param name="b"></param>
		/// <returns></returns>
		public static string QuoteForJavascript(bool b)
		{
			return b.ToString().ToLower(CultureInfo.InvariantCulture);
		}

		public enum EncodeContentType
		{
			/// <summary>
			/// No encoding required. Use this if a string is to be known to
			/// only contain the alphabet, numbers and some punctuation. Inputing
			/// any control characters or special regex characters into this mode is forbidden.
			/// Use the HTMLencode function directly to encode manually.
			/// </summary>
			None = 0, 
			/// <summary>
			/// Parseable Character Data - Encodes special XHTML entities in the string
			/// to prevent code injection. e.g " becomes &quot; and so on.
			/// See HttpUtility.HTMLEncode and http://www.w3.org/TR/REC-xml-names/
			/// </summary>
			PCDATA = 1,

			/// <summary>
			/// Character DATA - Same as PCDATA mode, but adds additional encoding to prevent breaking
			/// out of CDATA regions</summary>
			CDATA = 2
		}

		public static bool StringInArray(string[] source, string search)
		{
			foreach( string content in source)
			{
				if (String.Compare(content, search, true, CultureInfo.InvariantCulture) == 0)
					return true;
			}

			return false;
		}
		/// <summary>
		/// Thread safe writing to the Windows EventLog
		/// </summary>
		/// <param name="eventLog"></param>
		/// <param name="message"></param>
		/// <param name="type"></param>
		public static void WriteEventLog(
			EventLog eventLog, 
			string message,
			EventLogEntryType type
			)
		{
			lock(eventLog)
			{
				try
				{
					eventLog.WriteEntry(message, type);
				}
				catch (Exception ex)
				{
					// The message could not be written to the event log,
					// so we log the exception instead.
					try
					{
						eventLog.WriteEntry("Failed to write event log: "+ex.ToString(), EventLogEntryType.Error);
					}
					catch
					{
						// do nothing
					}
				}
			}
		}

		/// Extract the seriliazed TaraUserException
		/// from a SoapException.
		/// 
		/// In the context of the soap server, the serverside
		/// SoapException mechanism doesn't fully implemented,
		/// so we don't get the serialized detail that we generate
		/// there. However, a soap message is still a soap message,
		/// so the raw Xml of the message still contains the details.
		/// This method pulls the XML out from theSoapException fault.Detail
		/// object. It then creates a TaraUserException or a generic
		/// Exception and returns it, or returns null if it can't
		/// find the Xml.
		public static Exception UnwrapSoapException(SoapException sex)
		{
			try
			{
				foreach (XmlNode child in sex.Detail.ChildNodes)
				{
					if (child.NodeType != XmlNodeType.Element)
						continue;

					if (child.Name.Equals("TaraUserException"))
					{
						string s1 = child.Attributes["ExceptionCodeMnemonic"].Value;
						TaraUserExceptionCode c;

						if (!Enum.TryParse(s1, out c))
						{
							return new Exception("TaraUserException: Unable to parse " + s1
								+ " - UserMessage: " + child.Attributes["UserMessage"].Value + " - " + child.InnerText);
						}
						
						return new TaraUserException(c, 
							child.Attributes["UserMessage"].Value, child.InnerText);
					}
					else if (child.Name.Equals("Exception"))
					{
						return new Exception(child.Attributes["Class"].Value +
							" (ErrorId=" + child.Attributes["ErrorId"].Value + "): " + child.InnerText);
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}
	
		/// <summary>
		/// Loads all the configuration items at the <appSettings> section.
		/// Pass the full path to the configuration file
		/// The function returns a key-value hashtable 
		/// e.g. config["pendingbox"]
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static Hashtable LoadConfig(string filename)
		{
			Hashtable config = new Hashtable();
			string filePath = filename; 

			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(filePath);

			foreach (XmlNode root in doc.ChildNodes)
			{
				if (root.NodeType != XmlNodeType.Element)
					continue;

				foreach (XmlNode configuration in root.ChildNodes)
				{
					if (configuration.NodeType != XmlNodeType.Element)
						continue;

					foreach (XmlNode execution in configuration.ChildNodes)
					{
						if (execution.NodeType != XmlNodeType.Element)
							continue;

						string key = execution.Attributes["key"].Value;
						string value = execution.Attributes["value"].Value;

						config[key] = value;
					}
				}
			}

			return config;
		}

		public static void SaveConfig(String filename, 
			Hashtable configItems)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("configuration",
				"http://tempuri.org/Config.xsd");
			XmlElement configuration = doc.CreateElement("appSettings");

			foreach(string key in configItems.Keys)
			{
				XmlElement setting = doc.CreateElement("add");
				setting.SetAttribute("key", key);
				setting.SetAttribute("value", (string)configItems[key]);
				configuration.AppendChild(setting);
			}

			root.AppendChild(configuration);
			doc.AppendChild(root);

			XmlTextWriter writer
				= new XmlTextWriter(filename, null);

			writer.Formatting = Formatting.Indented;
			doc.WriteContentTo(writer);
			writer.Close();
		}

		/// <summary>
		/// Compares two strings representing Tara version numbers, 
		/// and returns 0 if they are identical, -1 if v2 is newer
		/// than or equal to v1, and 1 if v1 is newer than v2
		/// </summary>
		/// <param name="v1"></param>
		/// <param name="v2"></param>
		/// <returns></returns>
		public static int CompareVersionStrings(string v1, string v2)
		{
			if (v1 == v2)
				return 0;

			int[] v1no = ExtractVersionNo(v1);
			int[] v2no = ExtractVersionNo(v2);

			Debug.Assert(v1no.Length == 3);
			Debug.Assert(v2no.Length == 3);

			if (v2no[0] > v1no[0])
				return -1;

			if ((v2no[0] == v1no[0]) && (v2no[1] > v1no[1]))
				return -1;

			if ((v2no[0] == v1no[0]) && (v2no[1] == v1no[1])
				&& (v2no[2] >= v1no[2]))
				return -1;

			return 1;
		}

		private static int[] ExtractVersionNo(string versionString)
		{
			int[] versionNoParts = new int[3];

			string[] versionNoStringParts = versionString.Split('.');

			if (versionNoStringParts.Length != 3)
				return null;

			for (int i = 0; i <versionNoStringParts.Length; i++)
			{
				versionNoParts[i] = int.Parse(versionNoStringParts[i]);
			}

			return versionNoParts;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static double? BreakWordParagraphIdIntoDouble(string paragraphId)
		{
			if (paragraphId == "-1")
				return null;

			if (paragraphId.Contains("V"))
			{
				//breaking up paragraphId ignoring the trailing V.
				var intParagraphEndIndex
					= paragraphId.IndexOf("V");
				string paragraphIdWithoutV = paragraphId.Remove(intParagraphEndIndex - 1);

				if (IsNumber(paragraphIdWithoutV))
				{
					return Convert.ToDouble(paragraphIdWithoutV);
				}
				return null;
			}

			if (paragraphId.Contains("."))
			{
				//if paragraphId contains PIP, its tokenized and assigns value
				//before . as numeric, this will solve the peculiarity of paragraphid applicable
				//to word
				var intParagraphEndIndex
					= paragraphId.IndexOf(".");
				string subParagraph = paragraphId.Remove(intParagraphEndIndex);

				if (IsNumeric(subParagraph))
				{
					return Convert.ToDouble(subParagraph);
				}
				return null;
			}

			if (IsNumeric(paragraphId))
			{
				return Convert.ToInt32(paragraphId);
			}

			return null;
		}

		public static string[] SplitSubjectRef(string subjectref)
		{
			if (subjectref.Contains("#")) // RTF style
			{
				// (remove subjectref\version)
				var split = subjectref.Split('|').Skip(1).Take(2).ToArray();
				if (split.Length == 2)
				{
					return split; // subjectid, version
				}
				else if (split.Length == 1)
				{
					return SplitSubjectRef(split[0]);
				}
				else
				{
					return new string[] { subjectref };
				}
			}

			// Docx style
			return subjectref.Split(':', '\\');
		}

		/// <summary>
		/// Remove all possible HTML entities in the object name. 
		/// This is done to prevent exceptions in JavaScript, while displaying the object name
		/// </summary>
		/// <param name="objectName"></param>
		/// <returns></returns>
		public static string RemoveHtmlEntities(string objectName)
		{
			if (String.IsNullOrWhiteSpace(objectName))
			{
				return objectName;
			}

			return objectName.Replace('<', ' ').Replace('>', ' ').Replace('&', ' ');
		}

		/// <summary>
		/// Checks wether the currently executing application is 64 bits.
		/// Note that this will always return false for 32 bits applications
		/// even when executing on a 64 bits system.
		/// </summary>
		/// <returns></returns>
		public static bool Is64BitApp()
		{
			return IntPtr.Size == 8;
		}

		/// <summary>
		/// For a given thread's culture, lists the hierarchy of
		/// culture/supplanting culture.
		/// For example, if the thread's culture is English United States,
		/// the list would be:
		/// [ "", "en", "en-US" ]
		/// 
		/// The last entry in the list is always the thread culture.
		/// </summary>
		/// <returns></returns>
		public static List<string> ListCultureAncestry()
		{
			var list = new List<string>();
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

			// Iterate to the top of the parent/child tree
			while (true)
			{
				list.Insert(0, culture.Name);
				if (culture == CultureInfo.InvariantCulture)
				{
					break;
				}
				culture = culture.Parent;
			}

			return list;
		}

		public const string LOCATION_FORMAT_FOR_PARTIAL_SELECTION = "Start:{0}, Length:{1}";
		public const string LOCATION_REGEX_FOR_PARTIAL_SELECTION = @"Start:(?<SelectionStartIndex>\d+), Length:(?<SelectionLength>\d+)";
		public static readonly Regex LocationRegexForPartialSelection = new Regex(
			LOCATION_REGEX_FOR_PARTIAL_SELECTION,
			(RegexOptions.IgnoreCase | RegexOptions.Compiled)
		);
		
		/// <summary>
		/// Composes the URI fragment that represents the location of a partial selection.
		/// If isPartialSelection is true, the resulting string is in the format:
		/// 
		/// Start:{selectionStartIndex}, Length:{selectionLength}
		/// 
		/// If isPartialSelection is false, the return value is null.
		/// </summary>
		/// <param name="isPartialSelection"></param>
		/// <param name="selectionStartIndex"></param>
		/// <param name="selectionLength"></param>
		/// <returns></returns>
		public static string CreateLocationFromPartialSelection(
			bool isPartialSelection, 
			int selectionStartIndex, 
			int selectionLength)
		{
			string result = null;
			if (isPartialSelection)
			{
				result = string.Format(
					LOCATION_FORMAT_FOR_PARTIAL_SELECTION, 
					selectionStartIndex, 
					selectionLength
				);
			}
			return result;
		}
		
		/// <summary>
		/// Extracts the partial selection information from a location parameter
		/// if it looks like it's in the format that CreateLocationFromPartialSelection()
		/// places in the Location parameters. selectionStartIndex and selectionLength 
		/// are output variables. If the location was correctly in partial selection format,
		/// the function returns true, and sets the output variables to their corresponding
		/// values. Otherwise, the function returns false, and sets both values to 0.
		/// </summary>
		/// <param name="location"></param>
		/// <param name="selectionStartIndex"></param>
		/// <param name="selectionLength"></param>
		/// <returns></returns>
		public static bool TryParsePartialSelectionFromLocation(
			string location, 
			out int selectionStartIndex, 
			out int selectionLength)
		{
			bool result = false; 

			selectionStartIndex = 0;
			selectionLength = 0;

			if (!string.IsNullOrEmpty(location))
			{
				var regex = LocationRegexForPartialSelection;
				var match = regex.Match(location);
				var selectionStartIndexMatch = match.Groups["SelectionStartIndex"].Value;
				var selectionLengthMatch = match.Groups["SelectionLength"].Value;
				
				// Both groups MUST be parseable as integers. 
				// No partial success. If a group does not match, assume the whole
				// location is not a partial selection.
				bool selectionStartIndexSuccessfullyParsed = int.TryParse(selectionStartIndexMatch, out selectionStartIndex);
				bool selectionLengthSuccessfullyParsed = int.TryParse(selectionLengthMatch, out selectionLength);
				
				result = (selectionStartIndexSuccessfullyParsed && selectionLengthSuccessfullyParsed);
			}

			return result;
		}

		private const string FULL_NAME_WITH_SUBTEAMS_FORMAT = "{0} [{1}]";
		public static string FormatFullNameAndSubteams(
			string fullName, 
			IEnumerable<string> subteams)
		{
			string result = fullName;
			if (!string.IsNullOrWhiteSpace(fullName)
				&& subteams != null
				&& subteams.Any())
			{
				result = string.Format(
					FULL_NAME_WITH_SUBTEAMS_FORMAT, 
					fullName, 
					string.Join("; ", subteams)
				);
			}
			return result;
		}

		public static bool ShowSubteamNames(Selnomex.Tara.BSInterface.BSInterface bsMgr, Selnomex.Tara.BSInterface.LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.ReviewDTO reviewDto, Selnomex.Tara.BSInterface.DTOs.ParticipantDTO participantDto)
		{
			return (reviewDto.Independent == false) && (!((participantDto != null) && (reviewDto.OwnerId != loginContext.SubjectId) && !bsMgr.HasRequiredPermission(loginContext, "Review", participantDto.Role, "AUTHOR")) || (participantDto.SubteamList.Count == 0));
		}

		public static IEnumerable<T> RestrictList<T>(
			IEnumerable<T> originalList, 
			IEnumerable<T> permissibleList
			)
		{
			var result = originalList;
			if (originalList == null)
			{
				result = permissibleList;
			}
			else
			{
				if (permissibleList != null)
				{
					result = originalList.Where(s => permissibleList.Contains(s));
				}
			}
			return result;
		}

		public static IDictionary<TKey, TValue> RestrictDictionaryByKey<TKey, TValue>(
			IDictionary<TKey, TValue> originalDictionary, 
			IEnumerable<TKey> permissibleList)
        {

			if(ReferenceEquals(permissibleList, null) || !permissibleList.Any())
			 return originalDictionary;
			
			return originalDictionary!=null? originalDictionary.Where(kvp => permissibleList.Contains(kvp.Key))
				.ToDictionary(kvp => kvp.Key, kvp => kvp.Value) :null;
		}

        public static void RemovedUnusedFiles(string executionPath, string appDir)
        {
            string[] filesToDelete = { "aspnetmime.dll", "aspnetmime.xml", "aspnetemail.dll", "aspnetemail.xml" };
            string[] taraSecretFilesToDelete = { @"config\resources\aspnetemail.xml.lic", @"config\resources\aspnetmime.xml.lic" };

            DeleteFiles(appDir, taraSecretFilesToDelete);
            DeleteFiles(executionPath, filesToDelete);

            DeleteFiles(Path.Combine(appDir, @"..\Taraweb\bin"), filesToDelete);
        }

        private static void DeleteFiles(string executionPath, string[] filesToDelete)
        {
            foreach (var file in filesToDelete)
            {
                string fileToDeletePath = Path.Combine(executionPath, file);
                if (File.Exists(fileToDeletePath))
                {
                    DeleteFileSilent(fileToDeletePath);
                }
            }
        }

		public static byte? ParseByte(string strValue)
		{
			byte num;
			if (byte.TryParse(strValue, out num))
			{
				return new byte?(num);
			}

			return null;
		}

		public static TimeSpan? ParseTimeSpan(string strValue)
        {
			TimeSpan res;
			if (TimeSpan.TryParse(strValue, out res))
			{
				return new TimeSpan?(res);
			}

			return null;
        }

		/// <summary>
		/// From an Enumerable of array of type T, gets the specified property of the type T and returns an enumerable of this property's type
		/// </summary>
		/// <typeparam name="T">Type in the array</typeparam>
		/// <typeparam name="TResult">Type of the object's property</typeparam>
		/// <param name="input">Enumerable of Arrays of T</param>
		/// <param name="getProperty">function returning the specified property of type T</param>
		/// <returns>Enumerable<TResult></returns>
		public static IEnumerable<TResult> FlattenProperty<T, TResult>(IEnumerable<IEnumerable<T>[]> input, Func<T, TResult> getProperty)
		{
			return input.SelectMany(m => m).SelectMany(n => n).Select(getProperty);
		}

		/// <summary>
		/// Truncates the text data to maxLength, and adds an optional ellipsis string.
		/// This function is used by the cookie management system when truncating
		/// cookies that exceed 4096 bytes in lenthg.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="maxLength"></param>
		/// <param name="ellipsis"></param>
		/// <returns></returns>
		public static string TruncateTextWithEllipsis(string text, int maxLength, string ellipsis = "...")
		{
			if (text.Length > maxLength)
			{
				return text.Substring(0, maxLength) + ellipsis;
			}
			return text;
		}
	}
}
