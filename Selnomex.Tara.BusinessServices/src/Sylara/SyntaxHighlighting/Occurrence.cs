namespace Sylara.SyntaxHighlighting
{
	/// <summary>
	/// A span of the source found by a scanner: Start is the index of its first character, Length
	/// its number of characters, and Node the style it is shown with.
	/// </summary>
	public class Occurrence
	{
		public Occurrence(int start, int length, INode node)
		{
			Start = start;
			Length = length;
			Node = node;
		}

		public int Start { get; }
		public int Length { get; }
		public INode Node { get; }
	}
}
