using System.Collections.Generic;

namespace Sylara.SyntaxHighlighting
{
	/// <summary>
	/// The occurrences scanners add while a source is scanned, handed to the parser as a list.
	/// </summary>
	public class OccurrenceCollection : List<Occurrence>
	{
	}
}
