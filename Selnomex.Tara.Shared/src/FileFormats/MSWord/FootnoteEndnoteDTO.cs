using System;
using System.Collections;

namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// A footnote or endnote. ParagraphId is the body paragraph that holds its reference mark,
    /// FEType is "F" (footnote) or "E" (endnote); ParagraphsId are the note's own paragraphs.
    /// </summary>
    [Serializable]
    public class FootnoteEndnoteDTO
    {
        public string FEType;
        public string ParagraphId;
        public string MinParagraphId;
        public string MaxParagraphId;
        public ArrayList ParagraphsId = new ArrayList();
    }
}
