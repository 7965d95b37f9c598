/*
 * Shortens text to a window of pieces around a highlighted substring, adding an ellipsis on each
 * side that is cut. Blank input, or input without the highlight, comes back unchanged. Pieces come
 * from XmlWordBreaker and are joined with no added separators.
 */
using System;
using System.Text;
using Selnomex.Tara.Shared.XmlDiff;

namespace Selnomex.Tara.Shared
{
    public class Truncation
    {
        public static Truncation Default { get; } = new Truncation();

        public int MaximumWordsBeforeTruncation { get; set;} = 3;
        public int MinimunWordsForTruncation { get; set;} = 2;
        public string Ellipsis { get; set; } = "...";
        
        public string Truncate(string input, string highlightText)
        {
            if (!string.IsNullOrWhiteSpace(input) && !string.IsNullOrWhiteSpace(highlightText) &&
                input.IndexOf(highlightText, StringComparison.Ordinal) >= 0)
            {
                // The highlight is swapped for a random GUID so that the piece holding it can be
                // found by a unique marker, and the original text is restored on output.
                string delimiter = Guid.NewGuid().ToString();
                string truncateInput = input.Trim().Replace(highlightText, delimiter);
                string[] splited = XmlWordBreaker.BreakString(truncateInput);

                if (splited.Length < 2)
                    return input;

                int index = -1;
                // Because the loop never breaks, index ends on the last piece that holds the
                // marker.
                for (int i = 0; i < splited.Length; i++)
                {
                    if (splited[i].IndexOf(delimiter, StringComparison.Ordinal) >= 0)
                        index = i;
                }

                StringBuilder sb = new StringBuilder(string.Empty);
                int begin = 0, end;
                // With the defaults of 3 and 2, a match at piece 7 of 20 starts with an ellipsis
                // and piece 4. A match at piece 4 starts at piece 0 with no ellipsis.
                if (index >= MaximumWordsBeforeTruncation + MinimunWordsForTruncation)
                {
                    begin = index - MaximumWordsBeforeTruncation;
                    sb.Append(Ellipsis);
                }

                for (int i = begin; i < index; i++)
                    sb.Append(splited[i].Replace(delimiter, highlightText));
                    
                string match = splited[index].Replace(delimiter, highlightText);
                sb.Append(match);

                begin = index + 1;
                end = splited.Length;
                // For piece 7 of 20, 20 - 12 > 0, so end becomes 11 and pieces 8 to 10 follow.
                // Because 20 > 11, a closing ellipsis is added.
                if (splited.Length - (index + MaximumWordsBeforeTruncation + MinimunWordsForTruncation) > 0)
                    end = index + MaximumWordsBeforeTruncation + 1;
                for (int i = begin; i < end; i++)
                    sb.Append(splited[i]);

                if (splited.Length > end)
                {
                    sb.Append(Ellipsis);
                }
                
                return sb.ToString();
            }
            return input;
        }
    }
}
