/*
 * Groups one section's header and footer models under its id; the constructor starts HeaderFooters
 * as an empty list, never null.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class DocumentSectionModel
    {
        public int SectionId { get; set; }
        public bool IsFirstHeaderFooterEnabled { get; set; }
        public List<HeaderFooterModel> HeaderFooters { get; set; }
        public DocumentSectionModel()
        {
            HeaderFooters = new List<HeaderFooterModel>();
        }
    }
}
