/*
 * Builds the view model for importing annotations into a review. It reads the review's
 * mandatory-categorization and category-delimiter settings, its comment categories and its modern
 * PDF documents. It turns the categories into select-list items and an HTML multi-level tree. When
 * constructed with import results, it also fills success, substitution and failure counts, a
 * report of problem entries, and a Success status. The three-argument constructor leaves the
 * results null and the target id 0, so that model carries no import outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.CommentCategory;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ImportAnnotationModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ImportCommentModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.ManageReview
{
    public class AnnotationImportHelper
    {
        private readonly BSInterface.BSInterface _bsManager;
        private readonly BSInterface.LoginContext _loginContext;
        private readonly int _reviewId;
        private readonly int _targetDocumentId;
        /// <summary>
        /// Null when built through the three-argument constructor; that null is what skips the
        /// whole import-outcome section.
        /// </summary>
        private readonly IEnumerable<PdfCommentImportDetailedResult> _result;

        public AnnotationImportHelper(BSInterface.BSInterface bsManager, BSInterface.LoginContext loginContext, int reviewId)
        {
            _bsManager = bsManager;
            _loginContext = loginContext;
            _reviewId = reviewId;
        }

        public AnnotationImportHelper(BSInterface.BSInterface bsManager, BSInterface.LoginContext loginContext, int reviewId, IEnumerable<PdfCommentImportDetailedResult> result, int targetDocumentId)
        {
            _bsManager = bsManager;
            _loginContext = loginContext;
            _reviewId = reviewId;
            _result = result;
            _targetDocumentId = targetDocumentId;
        }
        public virtual ImportAnnotationModel CreateImportAnnotationModel()
        {
            var isMandatoryCategorization = _bsManager.Configs.GetConfiguration(_loginContext, Configs.ObjectType.REVIEW, _reviewId, "MandatoryCategorization").IsIntParam1True;
            var commentCategoryDelimiterConfig = _bsManager.Configs.GetConfiguration(_loginContext, Configs.ObjectType.REVIEW, _reviewId, "CommentSubCategoryDelimiter");
            var commentCategories = _bsManager.Configs.GetCommentCategory(_loginContext, _reviewId);
            // Passed by ref because the prepared category array replaces the fetched one, and the
            // multi-level parser below then works on the prepared list.
            var commentCategoriesItems = GetCommentCategoriesAsSelectListItems(ref commentCategories, isMandatoryCategorization);

            var model = new ImportAnnotationModel
            {
                ReviewId = _reviewId,
                Documents = CreateDocumentModel(),
                CommentCategories = commentCategoriesItems,
                IsMandatoryCategorization = isMandatoryCategorization,
                DefaultCommentCategoryValue =  GetDefaultCommentCategoryValue(isMandatoryCategorization, commentCategoriesItems),
                MultiLevelCommentCategories = new CommentCategoryParser(commentCategoryDelimiterConfig.StringParam1).ParseAsHtml(commentCategories),
                CommentSubCategoryDelimiter = commentCategoryDelimiterConfig.StringParam1
            };

            if (_result != null)
            {
                // The counts are independent: a successful but substituted entry is counted in
                // both SuccessfulImportCount and SubstitutedImportCount.
                model.SuccessfulImportCount= _result?.Count(r=>r.Success) ?? 0;
                model.SubstitutedImportCount = _result?.Count(r=>r.IsSubstituted) ?? 0;
                model.FailedImportCount = _result?.Count(r => !r.Success) ?? 0;
                model.ImportReport = GetResultsForReport(_result);
                // Status is set only when results exist; otherwise it keeps the model's default.
                model.Status = Status.Success;
            }

            // Runs after Documents is filled, because the title is looked up in that list.
            model.TargetedDocumentTitle = GetTargetedDocumentTitle(model);
            
            return model;
        }

        /// <summary>
        /// Keeps only entries that failed or were substituted, so clean successes are not listed in
        /// the report.
        /// </summary>
        private IEnumerable<PdfCommentImportDetailedResult> GetResultsForReport(IEnumerable<PdfCommentImportDetailedResult> result)
        {
           return result.Where(r => !r.Success || r.IsSubstituted).ToArray();
        }

        private string GetTargetedDocumentTitle(ImportAnnotationModel model)
        {
            // With no match, for example the target id 0 from the short constructor against real
            // document ids, an empty title is returned.
            var doc = model.Documents.FirstOrDefault(d => d.DocumentId == _targetDocumentId);

            if (doc != null)
                return doc.Title;

            return String.Empty;
        }

        private List<DocumentModel> CreateDocumentModel()
        {
            // Only the modern PDF documents of the review are offered as import targets.
            var docs = _bsManager.Documents.ListModernPdfDocuments(_loginContext, _reviewId);
            var model = docs.Select(d => new DocumentModel
            {
                DocumentId = d.ObjectId,
                Title = d.Title
            }).ToList();

            return model;
        }
        private IEnumerable<SelectListItem> GetCommentCategoriesAsSelectListItems(ref string[] commentCategories, bool isMandatoryCategorization)
        {
            commentCategories = Shared.Shared.PrepCommentCategories(isMandatoryCategorization, commentCategories);

            // A "<Blank>" entry keeps its visible text but posts an empty value.
            return commentCategories.Select(s => new SelectListItem
            {
                Value = s == "<Blank>" ? string.Empty : s,
                Text = s
            }).ToList();
        }

        private string GetDefaultCommentCategoryValue(bool isMandatoryCategorization, IEnumerable<SelectListItem> commentCategoriesItems)
        {
            // When categorization is mandatory, no default is preselected so the user must choose;
            // otherwise the first item's value is used, and First throws InvalidOperationException
            // if the prepared list is empty.
            return isMandatoryCategorization? string.Empty : commentCategoriesItems.First().Value;
        }


    }
}
