/*
 * Counts and strips the four Unicode directional control characters in diff/merge output that
 * carries <selectionStart ... <selectionEnd tags. This lets a selection offset computed on the
 * marked text be shifted to fit the text once the markers are gone. ApplyOffsetForWord lowers the
 * offset's length by the markers inside the tagged span and its start by the markers before the
 * start tag. ApplyCleanUpForWord removes every marker from a string. The class also reports a
 * paragraph's direction from a dir attribute on a leading div, and can render the markers as
 * visible entities. Both regexes are static and shared by all instances.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using HtmlAgilityPack;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.XmlDiff;

namespace Selnomex.Tara.BusinessServices.Bidirectional
{
    public class BidirectionalMarkerModifier
    {
        #region Constants

        /// <summary>
        /// The four directional controls: left-to-right mark (U+200E), right-to-left mark (U+200F),
        /// left-to-right embedding (U+202A) and right-to-left embedding (U+202B).
        /// </summary>
        public const string LeftToRightMark = "\u200E";
        public const string RightToLeftMark = "\u200F";
        public const string LeftToRightEmbedding = "\u202A";
        public const string RightToLeftEmbedding = "\u202B";
        #endregion
        #region Members

        /// <summary>
        /// A character class of exactly these four code points; replacing matches with an empty
        /// string removes every marker, and the length difference before and after is the marker
        /// count.
        /// </summary>
        private static readonly Regex CleanUpBidiRegex = HtmlUtils.GenerateRegex("[" + LeftToRightMark + RightToLeftMark + LeftToRightEmbedding + RightToLeftEmbedding + "]", true, true, true);
        /// <summary>
        /// Lazy match from the first "&lt;selectionStart" to the nearest "&lt;selectionEnd" after
        /// it, across newlines; the rest of the end tag is not part of the match.
        /// </summary>
        private static readonly Regex PartialSelectionRegex = HtmlUtils.GenerateRegex("<selectionStart([\\s\\S]*?)<selectionEnd", true, true, true);

        #endregion

        #region Public Methods

        public void ApplyOffsetForWord(string diffMergeResult, HtmlUtils.TagOffset newOffset)
        {
            newOffset.Length -= GetOffsetLength(diffMergeResult);
            newOffset.Start -= GetOffsetStart(diffMergeResult);
        }

        /// <summary>
        /// Counts markers only inside the first tagged span; returns 0 when there is no span.
        /// </summary>
        private int GetOffsetLength(string diffMergeResult)
        {
            Match match = PartialSelectionRegex.Match(diffMergeResult);
            if (!match.Success) return 0;

            string selectedText = match.Value;
            string cleanText = CleanUpBidiRegex.Replace(selectedText, "");

            return selectedText.Length - cleanText.Length;
        }

        private int GetOffsetStart(string diffMergeResult)
        {
            string textUntilSelectionStart = diffMergeResult;
            int indexOfSelection = diffMergeResult.ToLower().IndexOf("<selectionstart", System.StringComparison.Ordinal);
            // An index of -1 leaves the whole string, so with no tag every marker in the text
            // counts toward the start.
            if (indexOfSelection >= 0)
            {
                textUntilSelectionStart = textUntilSelectionStart.Substring(0, indexOfSelection);
            }
            
            string cleanText = CleanUpBidiRegex.Replace(textUntilSelectionStart, "");

            return textUntilSelectionStart.Length - cleanText.Length;
        }

        public string ApplyCleanUpForWord(string strXml)
        {
            return CleanUpBidiRegex.Replace(strXml, "");
        }
        public enum Directionality
        {
            Default = 0,
            LeftToRight = 1,
            RightToLeft = 2
        }

        /// <summary>
        /// Null input gives Default without parsing. Only the parsed node's first child is checked:
        /// it must be a div with at least one attribute, and its dir value, compared
        /// case-insensitively, must be exactly ltr or rtl; any other element, value or a missing
        /// dir gives Default.
        /// </summary>
        public Directionality GetContentDirectionalityOnBidi(string paragraphText)
        {
            if (paragraphText == null)
            {
                return Directionality.Default;
            }

            XmlNode document = MergeModule.StringToXmlNode(paragraphText, true);

            if (document.FirstChild?.Name.ToLowerInvariant().Equals("div") == true &&
                document.FirstChild.Attributes?.Count > 0)
            {
                if (document.FirstChild.Attributes.Cast<XmlAttribute>().Any(att => 
                    att.Name.ToLowerInvariant().Equals("dir") && att.Value.ToLowerInvariant().Equals("ltr")))
                {
                    return Directionality.LeftToRight;
                }

                if (document.FirstChild.Attributes.Cast<XmlAttribute>().Any(att => 
                    att.Name.ToLowerInvariant().Equals("dir") && att.Value.ToLowerInvariant().Equals("rtl")))
                {
                    return Directionality.RightToLeft;
                }
            }

            return Directionality.Default;
        }
        #endregion

        #region Utils

        /// <summary>
        /// The two marks become the named entities &amp;lrm; and &amp;rlm;, and the two embeddings
        /// become hex character references; the input must not be null.
        /// </summary>
        public string ConvertToVisibleMarkers(string str)
        {
            return str.Replace(LeftToRightMark, "&lrm;").Replace(RightToLeftMark, "&rlm;")
                .Replace(LeftToRightEmbedding, "&#x202a;").Replace(RightToLeftEmbedding, "&#x202b;");
        }
        #endregion
    }
}
