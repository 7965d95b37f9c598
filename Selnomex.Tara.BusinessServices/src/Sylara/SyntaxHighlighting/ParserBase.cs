using System.Collections.Generic;

namespace Sylara.SyntaxHighlighting
{
	/// <summary>
	/// Base of the parsers that turn a source and its scanner occurrences into highlighted output.
	/// </summary>
	public abstract class ParserBase : IParser
	{
		public abstract string Parse(string source, IList<Occurrence> scannerResult);

		/// <summary>
		/// Formats a single token in the style of its node.
		/// </summary>
		protected abstract string ParseToken(string token, INode node);
	}
}
