/*
 * Holds a highlighter's scanners; HighlighterBase.Parse runs only the enabled ones.
 */
using System.Collections.Generic;

namespace Sylara.SyntaxHighlighting
{
	public class ScannerCollection : List<IScanner>
	{
	}
}
