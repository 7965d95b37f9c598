using System.Linq;

namespace Sylara.SyntaxHighlighting
{
	/// <summary>
	/// Base of the highlighters named in the file-format configuration. A highlighter adds its
	/// scanners to Scanners; Parse runs every enabled scanner over each line of the source and hands
	/// the occurrences found, in source order, to Parser.
	/// </summary>
	public abstract class HighlighterBase
	{
		protected HighlighterBase()
		{
			Scanners = new ScannerCollection();
		}

		public IParser Parser { get; set; }

		public ScannerCollection Scanners { get; }

		public string Parse(string source)
		{
			var occurrences = new OccurrenceCollection();
			var tokenizer = CreateTokenizer();
			var scanners = Scanners.Where(s => s.Enabled).Select(s => s.Create(tokenizer, occurrences)).ToList();

			foreach (var line in tokenizer.GetLines(source))
			{
				foreach (var scanner in scanners)
					scanner.ScanLine(source, line.Value, line.Key);
			}

			// The parser expects the occurrences sorted by start; OrderBy keeps the scanners' order
			// for equal starts.
			return Parser.Parse(source, occurrences.OrderBy(o => o.Start).ToList());
		}

		protected virtual TokenizerBase CreateTokenizer()
		{
			return new TokenizerBase();
		}
	}
}
