using System;

namespace Sylara.SyntaxHighlighting
{
	/// <summary>
	/// Carries what a scanner matched: the kind of match and the matched text.
	/// </summary>
	public class MatchEventArgs : EventArgs
	{
		public MatchEventArgs(MatchType type, string value)
		{
			Type = type;
			Value = value;
		}

		public MatchType Type { get; }
		public string Value { get; }
	}
}
