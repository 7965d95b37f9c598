using System.Collections.Generic;

namespace Sylara.SyntaxHighlighting
{
	/// <summary>
	/// Strings are immutable, so the highlighted text is available only through the return value.
	/// </summary>
	public interface IParser
	{
		/// <summary>
		/// Parse and highlight the source using scannerResult.
		/// </summary>
		string Parse(string source, IList<Occurrence> scannerResult);
	}
}
