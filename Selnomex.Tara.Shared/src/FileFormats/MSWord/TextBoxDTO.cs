using System;
using System.Collections;

namespace Selnomex.Tara.Shared.FileFormats.MSWord
{
    /// <summary>
    /// A text box. ParagraphId is the body paragraph that holds the text box picture;
    /// ParagraphsId are the paragraphs inside it.
    /// </summary>
    [Serializable]
    public class TextBoxDTO
    {
        public string ParagraphId;
        public string MinParagraphId;
        public string MaxParagraphId;
        public ArrayList ParagraphsId = new ArrayList();
    }
}
