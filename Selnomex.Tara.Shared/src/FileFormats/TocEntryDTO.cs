using System;

namespace Selnomex.Tara.Shared.FileFormats
{
    /// <summary>
    /// One heading of a document's table of contents: the paragraph it stands on, its number and
    /// text as shown, and its outline level.
    /// </summary>
    [Serializable]
    public class TocEntryDTO
    {
        public string ParagraphId;
        public string HeadingNumber;
        public string HeadingText;
        public int TocLevel;
    }
}
