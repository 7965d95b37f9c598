/*
 * Describes a styled node with colors, font, link target and occurrences, plus events for
 * occurrences being added or removed.
 */
using System.Drawing;

namespace Sylara.SyntaxHighlighting
{
	public interface INode
	{
		Color BackColor { get; set; }
		Font Font { get; set; }
		Color ForeColor { get; set; }
		string NavigateUrl { get; set; }
		OccurrenceCollection Occurrences { get; }
		event OccurrenceEventHandler OccurrenceAdded;
		event OccurrenceEventHandler OccurrenceRemoved;
	}
}
