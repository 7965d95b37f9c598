using System.Collections.Generic;

namespace Sylara.SyntaxHighlighting
{
	/// <summary>
	/// Splits a source into its lines for the scanners. Each line is given with the index of its
	/// first character in the source; "\r\n", "\n" and "\r" all end a line and are not part of it.
	/// </summary>
	public class TokenizerBase
	{
		public virtual IEnumerable<KeyValuePair<int, string>> GetLines(string source)
		{
			int start = 0;
			for (int i = 0; i < source.Length; i++)
			{
				char ch = source[i];
				if (ch != '\r' && ch != '\n')
					continue;

				yield return new KeyValuePair<int, string>(start, source.Substring(start, i - start));
				if (ch == '\r' && i + 1 < source.Length && source[i + 1] == '\n')
					i++;
				start = i + 1;
			}
			yield return new KeyValuePair<int, string>(start, source.Substring(start));
		}
	}
}
