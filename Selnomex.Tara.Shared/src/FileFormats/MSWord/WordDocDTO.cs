using System;

namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// The whole Word document as read from its map: the sections in document order and whether
    /// even pages have their own headers and footers.
    /// </summary>
    [Serializable]
    public class WordDocDTO
    {
        public bool EvenHFDifferent;
        public SectionDTO[] Sections = new SectionDTO[0];
    }
}
