/*
 * Describes a document in the review: ids, names, format flags, modification count and navigation
 * entries. FileFormatName and IsPDFFormat are stored separately, and ActiveDocumentModel's PDF
 * check reads only FileFormatName.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class DocumentModel
    {
        public int DocumentId { get; set; }
        public string DocumentName { get; set; }
        public string FileFormatName { get; set; }
        public bool IsReferenceDocument { get; set; }
        public bool IsFeedbackDocument { get; set; }
        public bool IsPDFFormat { get; set; }
        public string FileName { get; set; }
        public string PccGuid { get; set; }
        public int ModificationCount { get; set; }
        public IList<NavigationModel> Navigations { get; set; }
    }
}
