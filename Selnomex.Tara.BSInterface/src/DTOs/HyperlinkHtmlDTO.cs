/*
 * Describes one hyperlink found in rendered HTML: its id, its target, the paragraph that holds it,
 * and its kind.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class HyperlinkHtmlDTO
    {
        /// <summary>
        /// Others is the catch-all kind for links that are not one of the named kinds.
        /// </summary>
        public enum HyperlinkTypes
        {
            TOC,
            WordNative,
            EndNote,
            FootNote,
            Bookmark,
            Others
        }

        public string UniqueId;
        public string HyperlinkUrl;//hyperlink href url
        public string ParagraphId;//associated paragraph id
        public HyperlinkTypes HyperlinkType;
    }
}
