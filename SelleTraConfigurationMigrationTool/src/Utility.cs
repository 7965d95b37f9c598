/*
 * Static helpers used by the migration: reading text from disk or from embedded resources, quoting
 * text for SQL, null-free attribute reads on XmlNode, picking a value converter by name, and
 * decrypting protected connection strings.
 */
using System;
using System.Reflection;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using SelleTraConfigurationMigrationTool.Converter;

namespace SelleTraConfigurationMigrationTool
{
	public static class Utility
	{
		public static string GetResourceTextFile(Assembly assembly, string filename)
		{
			var result = string.Empty;

			// Resource names are prefixed with the namespace and Resources folder. A missing
			// resource yields a null stream, which the StreamReader constructor rejects with
			// ArgumentNullException.
			using (var stream = assembly.GetManifestResourceStream("SelleTraConfigurationMigrationTool.Resources." + filename))
			using (var sr = new StreamReader(stream))
			{
				result = sr.ReadToEnd();
			}
			return result;
		}

		/// <summary>
		/// Returns an empty string rather than throwing when the name is empty or the file does not
		/// exist.
		/// </summary>
		public static string GetTextFile(string filename)
		{
			string result = string.Empty;
			if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
			{
				result = File.ReadAllText(filename);
			}
			return result;
		}

		/// <summary>
		/// Doubles each single quote, so it's becomes it''s; a null input throws, which is why the
		/// insert builder passes ?? "".
		/// </summary>
		public static string EscapeSingleQuotes(string input)
		{
			return input.Replace("'", "''");
		}

		public static string EncloseForLogTitle(string input)
		{
			var output = new StringBuilder();
			output.Append("---");
			output.Append(input);
			output.Append("---");
			return output.ToString();
		}

		/// <summary>
		/// Adds only the missing quote on each side: abc becomes 'abc', 'abc becomes 'abc', and
		/// null or empty becomes ''. Inner quotes are not escaped.
		/// </summary>
		public static string EnsureEnclosedWithSingleQuotes(string input)
		{
			var output = "''";
			if (!String.IsNullOrEmpty(input))
			{
				output = input;
				if (!output.StartsWith("'")) 
				{
					output = "'" + output;
				}
				if (!output.EndsWith("'")) 
				{
					output += "'";
				}
			}
			return output;
		}

		/// <summary>
		/// Never returns null: a node without attributes, such as a text node, or without the named
		/// attribute gives an empty string.
		/// </summary>
		public static string SafeAttribute(this XmlNode node, string attributeName)
		{
			var result = "";
			if (node.Attributes != null)
			{
				var attribute = node.Attributes[attributeName];
				if (attribute != null)
				{
					result = attribute.InnerText;
				}
			}
			return result;
		}

		/// <summary>
		/// Matching is exact and case-sensitive; null, empty and unknown names all get
		/// StringToStringConverter, so a converter is always returned.
		/// </summary>
		public static IConverter GetConverter(string converterType)
		{
			IConverter converter = null;
			switch (converterType)
			{
				case "htmlentitydecimal":
					converter = new HtmlEntityDecimalConverter();
					break;

				case "booltoint":
					converter = new BoolToIntConverter();
					break;

				case "stringtoint":
					converter = new StringToIntConverter();
					break;

				case "stringtostring":
				default:
					converter = new StringToStringConverter();
					break;

			}
			return converter;
		}

		/// <summary>
		/// Base64-decodes the value and unprotects it with Windows DPAPI at machine scope, using
		/// the UTF-16 bytes of key as extra entropy, then reads the result as UTF-16. Data
		/// protected on another machine or with different entropy fails with a
		/// CryptographicException, and invalid Base64 fails with a FormatException.
		/// </summary>
		public static string SymDecrypt(string value, string key)
		{
			return Encoding.Unicode.GetString(ProtectedData.Unprotect(
				System.Convert.FromBase64String(value), key == null
					? null
					: Encoding.Unicode.GetBytes(key), DataProtectionScope.LocalMachine));
		}
	}

}
