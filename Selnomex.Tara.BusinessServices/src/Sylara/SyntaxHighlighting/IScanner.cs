/*
 * Defines a scanner that can be chained through Child; Create builds one over a tokenizer and
 * result collection, and its state can be saved, loaded or reset.
 */
namespace Sylara.SyntaxHighlighting
{
	public interface IScanner
	{
		IScanner Child { get; set; }
		IScanner Create(TokenizerBase tokenizer, OccurrenceCollection scannerResult);
		ScannerCollection Dependencies { get; }
		bool Enabled { get; set; }
		string ID { get; }
		void LoadState(object o);
		object SaveState(object container);
		void Scan(string token);
		void ScanLine(string source, string line, int offSet);
		void Reset();
	}
}
