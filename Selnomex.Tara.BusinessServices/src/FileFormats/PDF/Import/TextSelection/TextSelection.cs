using System;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection
{
    /// <summary>
    /// A run of characters of one page's text, from StartIndex to EndIndex inclusive. An end
    /// before the start is an empty selection.
    /// </summary>
    public class TextSelection
    {
        public TextSelection(int startIndex, int endIndex)
        {
            StartIndex = startIndex;
            EndIndex = endIndex;
        }

        public int StartIndex { get; }

        public int EndIndex { get; }

        public int TextLength => Math.Max(0, EndIndex - StartIndex + 1);

        /// <summary>
        /// The selected characters of the page text, cut short where the selection runs past its
        /// end.
        /// </summary>
        public string GetText(string pageText)
        {
            if (string.IsNullOrEmpty(pageText) || TextLength == 0 || StartIndex >= pageText.Length)
            {
                return string.Empty;
            }
            var start = Math.Max(0, StartIndex);
            return pageText.Substring(start, Math.Min(EndIndex + 1, pageText.Length) - start);
        }
    }
}
