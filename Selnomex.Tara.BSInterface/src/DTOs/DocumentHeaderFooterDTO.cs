/*
 * Holds the rendered content of one header or footer in a document section, both as a list of
 * paragraphs and as a single HTML string.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{    
    [Serializable]
    public class DocumentHeaderFooterDTO
    {
        public string HFPosition;
        public string HFType;
        public ParagraphHtmlDTO[] ParagraphContents;
        public string HtmlContent;

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public int SectionId { get; private set; }

        /// <summary>
        /// Built from the section, position and type. For example, section 3 with "Header" and
        /// "First" gives "Section_3_Header_First". A null part formats as empty, which gives
        /// "Section_3__First".
        /// </summary>
        public string KeyId
        {
            get
            {
                return
                    string.Format(
                        "Section_{0}_{1}_{2}",
                        SectionId,
                        HFPosition, 
                        HFType);
            }
        }

        public DocumentHeaderFooterDTO(int sectionId)
        {
            SectionId = sectionId;
        }
    }
}
