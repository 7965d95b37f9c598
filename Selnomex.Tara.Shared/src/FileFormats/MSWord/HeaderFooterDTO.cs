using System;
using System.Collections;

namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// A header or footer of a section. HFPosition is "H" (header) or "F" (footer), HFType is "O"
    /// (odd), "E" (even) or "F" (first page); see WordUtils.
    /// </summary>
    [Serializable]
    public class HeaderFooterDTO
    {
        public string HFPosition;
        public string HFType;
        public string MinParagraphId;
        public string MaxParagraphId;
        public ArrayList ParagraphsId = new ArrayList();
    }
}
