/*
 * Represents one header or footer of a section, keyed by section id, position and type, with its
 * contents and paragraph HTML.
 */
using System;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class HeaderFooterModel
    {
        public int SectionId { get; private set; }
        public string HFPosition { get; set; }
        public string HFType { get; set; }
        public string KeyId {
            get
            {
                // For SectionId 3, HFPosition "H" and HFType "X" this gives "Section_3_H_X"; null
                // parts render as empty text.
                return String.Format("Section_{0}_{1}_{2}", SectionId, HFPosition, HFType);
            }
        }
        public bool IsHeader {
            get {
                return HFPosition == "H";

            }
        }
        public bool IsFooter
        {
            get
            {
                return HFPosition == "F";

            }
        }
        public bool IsInherit { get; set; }
        public string ParentKeyId { get; set; }
        public string Contents { get; set; }
        public ParagraphHtmlDTO[] ParagraphContent { get; set; }

        public HeaderFooterModel(DocumentSectionModel documentSectionModel)
        {
            // The id is copied once here, so later SectionId changes on the section are not seen;
            // a null section throws.
            SectionId = documentSectionModel.SectionId;
        }
    }
}
