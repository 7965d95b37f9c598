using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// One section of a Word document map. ParagraphsId holds every paragraph id of the section
    /// in document order, headers, footers, footnotes and text boxes included; Paragraphs and
    /// TextBoxes are only filled when the map was read with all paragraphs.
    /// </summary>
    [Serializable]
    public class SectionDTO
    {
        public string SectionId;
        public bool FirstHFDifferent;
        public string MinParagraphId;
        public string MaxParagraphId;
        public ArrayList ParagraphsId = new ArrayList();
        public TocEntryDTO[] TocEntries = new TocEntryDTO[0];
        public HeaderFooterDTO[] HeaderFooters = new HeaderFooterDTO[0];
        public FootnoteEndnoteDTO[] FootnoteEndnotes = new FootnoteEndnoteDTO[0];
        public ParagraphDTO[] Paragraphs;
        public TextBoxDTO[] TextBoxes;
    }
}
