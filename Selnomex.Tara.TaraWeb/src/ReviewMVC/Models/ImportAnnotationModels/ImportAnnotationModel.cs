/*
 * Holds the state of the annotation import screen for one review: the documents to pick from,
 * comment category settings for classifying imported comments, the outcome counters, and the
 * detailed per-item report.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ImportCommentModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ImportAnnotationModels
{
    public class ImportAnnotationModel
    {
        public int ReviewId { get; set; }

        public List<DocumentModel> Documents { get; set; }

        public string MultiLevelCommentCategories { get; set; }

        public string CommentSubCategoryDelimiter { get; set; }

        public bool IsMandatoryCategorization { get; set; }

        public string DefaultCommentCategoryValue { get; set; }

        public IEnumerable<SelectListItem> CommentCategories { get; set; }

        public Status Status { get; set; }

        public string TargetedDocumentTitle { get; set; }

        public int SuccessfulImportCount { get; set; }

        public int SubstitutedImportCount { get; set; }

        public int FailedImportCount { get; set; }

        /// <summary>
        /// True only when ImportReport is non-null and has at least one entry; the null-conditional
        /// yields null for a missing report, and comparing with true turns that into false.
        /// </summary>
        public bool ToShowReportTable => ImportReport?.Any() == true;

        public IEnumerable<PdfCommentImportDetailedResult> ImportReport { get; set; }
    }
}
