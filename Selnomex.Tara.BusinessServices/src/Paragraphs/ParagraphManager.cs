/*
 * Reads and writes Paragraph records of a review document through the data store and the business
 * object manager, and inserts or deletes paragraphs while keeping sibling positions in order. Each
 * public overload without a transaction opens one, calls the overload that takes a transaction,
 * commits, and closes it in a finally block. Adding and deleting load the siblings under one
 * parent into a ParagraphTracker, which renumbers them and calls back into SaveParagraphToDb for
 * each changed entry. For MS Word formats, a missing paragraph id or missing HTML is derived from
 * the parent paragraph through cached document structures keyed by modification count.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.Paragraphs
{
    public class ParagraphManager : IParagraphManager
    {
        private readonly BusinessObjectManager _businessObjectManager;
        private readonly ReviewManager _reviewManager;
        private readonly RdbManager _rdbManager;
        private readonly DataStore _dataStore;
        private readonly FileStore _fileStore;

        /// <summary>
        /// All collaborators come from the shared BSManager, so this manager uses the same data
        /// store and file store as the other managers.
        /// </summary>
        public ParagraphManager(BSManager bsManager)
        {
            _businessObjectManager = bsManager.BusinessObjectManager;
            _reviewManager = bsManager.ReviewManager;
            _rdbManager = bsManager.RdbManager;
            _dataStore = bsManager.DataStore;
            _fileStore = bsManager.FileStore;
        }

        public IList<ParagraphDTO> GetAllParagraphsForReviewDocument(int reviewId, int documentId)
        {
            // Passes a null transaction to the overload below.
            var objects = GetAllParagraphsForReviewDocument(null, reviewId, documentId);
            return BusinessObjectManager.BusinessObjectsToDtos<ParagraphDTO>(objects);
        }

        public IList<Paragraph> GetAllParagraphsForReviewDocument(RdbTransaction trans, int reviewId, int documentId)
        {
            // The integer ids are interpolated directly into the filter text. String ids in the
            // later queries go through EscapeLiteral.
            var selectCriteria = $"ReviewId = {reviewId} and DocumentId = {documentId}";
            var paragraphs = _dataStore.GetRecordList(trans, "Paragraph", selectCriteria);
            return _businessObjectManager.RecordListToObjectList<Paragraph>(paragraphs);
        }

        public ParagraphDTO GetParagraph(LoginContext loginContext, int paragraphObjectId)
        {
            var paragraph = GetParagraph((RdbTransaction)null, paragraphObjectId);
            // Returns null when no paragraph has that object id, because of the null-conditional
            // call.
            return (ParagraphDTO)paragraph?.GetDto();
        }

        public Paragraph GetParagraph(RdbTransaction trans, int paragraphObjectId)
        {
            return (Paragraph)_businessObjectManager.GetBusinessObject(trans, typeof(Paragraph), paragraphObjectId);
        }

        public ParagraphDTO GetParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            var paragraph = GetParagraph((RdbTransaction)null, reviewId, documentId, paragraphId);
            return (ParagraphDTO)paragraph?.GetDto();
        }

        public Paragraph GetParagraph(RdbTransaction trans, int reviewId, int documentId, string paragraphId)
        {
            // With EscapeLiteral, an id such as O'Neil becomes 'O''Neil' in the filter.
            var selectCriteria = $"ReviewId = {reviewId} and DocumentId = {documentId} and ParagraphId = '{EscapeLiteral(paragraphId)}'";
            return (Paragraph)_businessObjectManager.GetBusinessObject(trans, typeof(Paragraph), selectCriteria);
        }

        public bool HasParagraph(LoginContext loginContext, RdbTransaction trans, int reviewId, int documentId,
            string paragraphId)
        {
            var selectCriteria = $"ReviewId = {reviewId} and DocumentId = {documentId} and ParagraphId = '{EscapeLiteral(paragraphId)}'";
            // Counts the matching rows and returns true for one or more.
            return _businessObjectManager.GetCount(trans, typeof(Paragraph), selectCriteria) > 0;
        }

        public int SaveParagraphToDb(LoginContext loginContext, ParagraphDTO dto)
        {
            RdbTransaction trans = _rdbManager.GetTransaction(loginContext);
            // Commit is reached only if the save did not throw. Either way the transaction is
            // closed in finally.
            try
            {
                int id = SaveParagraphToDb(loginContext, trans, dto);
                _rdbManager.CommitTransaction(trans);
                return id;
            }
            finally
            {
                _rdbManager.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// The review document and the document are both checked first, so an unknown id fails with
        /// a TaraUserException before anything is written.
        /// </summary>
        public int SaveParagraphToDb(LoginContext loginContext, RdbTransaction trans, ParagraphDTO dto)
        {
            int reviewId = dto.ReviewId;
            int documentId = dto.DocumentId;

            // Ensure review is valid
            ReviewDocument review = _reviewManager.GetReviewDocument(trans, reviewId, documentId);
            if (review == null)
            {
                throw new TaraUserException(
                    TaraUserExceptionCode.BUSINESS_OBJECT_NOT_FOUND,
                    $"The review with id {reviewId} was not found");
            }

            // Ensure document is valid
            Document document = _reviewManager.GetDocument(trans, documentId);
            if (document == null)
            {
                throw new TaraUserException(
                    TaraUserExceptionCode.DOCUMENT_NOT_FOUND,
                    $"The document with id {documentId} was not found");
            }

            Paragraph paragraph;
            var utcDateTimeNow = DateTime.UtcNow; // This way we can re-use the same in both create/update dates below.

            // An ObjectId of 0 marks a paragraph that is not yet stored. Only then are the number,
            // subject and create date set. An existing record keeps its own values for these.
            if (dto.ObjectId == 0)
            {
                paragraph = _businessObjectManager.CreateBusinessObject<Paragraph>();

                // The paragraph number comes from the data store for this document and is also
                // used to build a Word paragraph id below.
                paragraph.ParagraphNumber = _dataStore.LastParagraphNumber(trans, documentId);
                paragraph.SubjectId = loginContext.SubjectId;
                paragraph.CreateDate = utcDateTimeNow;
            }
            else
            {
                paragraph = GetParagraph(trans, dto.ObjectId);
            }

            paragraph.DocumentId = documentId;
            paragraph.ReviewId = reviewId;
            paragraph.ParentParagraphId = dto.ParentParagraphId;
            paragraph.UpdateDate = utcDateTimeNow;

            paragraph.ParagraphViewHtml = dto.ParagraphViewHtml;
            paragraph.ParagraphEditHtml = dto.ParagraphEditHtml;

            paragraph.Position = dto.Position;
            paragraph.ParagraphType = dto.ParagraphType;
            paragraph.SourceParagraphId = dto.SourceParagraphId;
            // Copies the document's modification count, the same value used below to choose the
            // cached structure.
            paragraph.ModificationCount = document.ModificationCount;

            // For Word formats a blank id is built from the parent id and the number. For example,
            // parent "S1.P3" and number 7 give "S1.P3.P7". In all other cases the dto id is used
            // as given, even when it is empty.
            if (string.IsNullOrEmpty(dto.ParagraphId) && FileFormatList.IsMsWordSupportedFormatName(document.FormatName))
            {
                paragraph.ParagraphId = $"{paragraph.ParentParagraphId}.P{paragraph.ParagraphNumber}";
            }
            else
            {
                paragraph.ParagraphId = dto.ParagraphId;
            }

            // Blank view HTML for Word formats is made by cloning the parent's node under the new
            // id. So the parent id must be present in the cached document structure.
            if (string.IsNullOrEmpty(dto.ParagraphViewHtml) && FileFormatList.IsMsWordSupportedFormatName(document.FormatName))
            {
                paragraph.ParagraphViewHtml = GetBaseViewHtmlForNewParagraph(
                    reviewId,
                    documentId,
                    document.ModificationCount,
                    paragraph.ParentParagraphId,
                    paragraph.ParagraphId);
            }
            else
            {
                paragraph.ParagraphViewHtml = dto.ParagraphViewHtml;
            }

            if (string.IsNullOrEmpty(dto.ParagraphEditHtml) && FileFormatList.IsMsWordSupportedFormatName(document.FormatName))
            {
                paragraph.ParagraphEditHtml = GetBaseEditHtmlForNewParagraph(
                    reviewId,
                    documentId,
                    document.ModificationCount,
                    paragraph.ParentParagraphId,
                    paragraph.ParagraphId);
            }
            else
            {
                paragraph.ParagraphEditHtml = dto.ParagraphEditHtml;
            }
            
            // The ObjectId is read after UpdateInDb, so for a new paragraph the caller gets the id
            // it holds once saved. ParagraphTracker.Commit relies on this.
            paragraph.UpdateInDb(trans);
            return paragraph.ObjectId;
        }

        public IList<Paragraph> GetAllParagraphsForParentParagraph(
            RdbTransaction trans,
            int reviewId,
            int documentId,
            string parentParagraphId)
        {
            var selectCriteria =
                $"ReviewId = {reviewId} and DocumentId = {documentId} and ParentParagraphId = '{EscapeLiteral(parentParagraphId)}'";
            // Sorted by Position ascending. ParagraphTracker sorts by Position again when it is
            // built.
            var orderByFields = new[] { new OrderByElement("Position", OrderByElement.Direction.ASCENDING) };
            var paragraphs = _dataStore.GetRecordList(trans, "Paragraph", selectCriteria, orderByFields);
            return _businessObjectManager.RecordListToObjectList<Paragraph>(paragraphs);
        }

        public IList<ParagraphDTO> GetAllParagraphsForParentParagraph(
            LoginContext loginContext,
            RdbTransaction trans,
            int reviewId,
            int documentId,
            string parentParagraphId)
        {
            var paragraphs = GetAllParagraphsForParentParagraph(trans, reviewId, documentId, parentParagraphId);
            return BusinessObjectManager.BusinessObjectsToDtos<ParagraphDTO>(paragraphs);
        }

        public void AddParagraph(LoginContext loginContext, ParagraphDTO dto, bool isAddBefore)
        {
            var transaction = _rdbManager.GetTransaction(loginContext);
            try
            {
                AddParagraph(loginContext, transaction, dto, isAddBefore);
                _rdbManager.CommitTransaction(transaction);
            }
            finally
            {
                _rdbManager.CloseTransaction(transaction);
            }
        }

        public void AddParagraph(LoginContext loginContext, RdbTransaction trans, ParagraphDTO dto, bool isAddBefore)
        {
            // On input, dto.ParentParagraphId names an anchor. If a paragraph with that id exists,
            // its own parent becomes the real parent and the new paragraph is placed next to the
            // anchor. Otherwise the id itself is taken as the parent.
            var proposedNewParagraphId = dto.ParentParagraphId;
            Paragraph proposedParentParagraph = GetParagraph(trans, dto.ReviewId, dto.DocumentId, dto.ParentParagraphId);
            // If the anchor exists but has a null ParentParagraphId, the fallback gives back the
            // dto id, so the parent-relative branch below is taken.
            var parentParagraphId = proposedParentParagraph?.ParentParagraphId ?? dto.ParentParagraphId;
       
            var currentSiblings = GetAllParagraphsForParentParagraph(loginContext, trans, dto.ReviewId, dto.DocumentId, parentParagraphId);
            var tracker = new ParagraphTracker(this, currentSiblings);
            // The dto is changed in place, so both its parent and source ids hold the resolved
            // parent when the tracker saves it.
            dto.ParentParagraphId = parentParagraphId;
            dto.SourceParagraphId = parentParagraphId;
            // Example: the dto names "S1.P2", and that paragraph's parent is "S1". The siblings of
            // "S1" are loaded, and the new paragraph goes before or after S1.P2.
            if (parentParagraphId != proposedNewParagraphId)
            {
                tracker.AddRelativelyToChildParagraph(proposedNewParagraphId, dto, isAddBefore);
            }
            else
            {
                tracker.AddRelativelyToParentParagraph(dto, isAddBefore);
            }
            
            // Saves the new paragraph and every sibling whose position changed, all within trans.
            tracker.Commit(trans, loginContext);
        }

        public void DeleteParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            var transaction = _rdbManager.GetTransaction(loginContext);
            try
            {
                DeleteParagraph(loginContext, transaction, reviewId, documentId, paragraphId);
                _rdbManager.CommitTransaction(transaction);
            }
            finally
            {
                _rdbManager.CloseTransaction(transaction);
            }
        }

        public void DeleteParagraph(LoginContext loginContext, RdbTransaction trans, int reviewId, int documentId, string paragraphId)
        {
            // The paragraph is loaded first only to learn its parent. The siblings are read before
            // the delete, so the list still holds it for the tracker to remove.
            var paragraph = GetParagraph(trans, reviewId, documentId, paragraphId);
            var siblings = GetAllParagraphsForParentParagraph(loginContext, trans, reviewId, documentId, paragraph.ParentParagraphId);
            var tracker = new ParagraphTracker(this, siblings);

            // The row is deleted before the tracker renumbers the remaining siblings. Commit then
            // saves only those whose position moved.
            paragraph.DeleteFromDb(trans, loginContext);
            tracker.DeleteParagraphFromTracker(paragraphId);
            tracker.Commit(trans, loginContext);
        }
        
        private string GetBaseViewHtmlForNewParagraph(int reviewId, int documentId, int modificationCount, string parentParagraphId, string newParagraphId)
        {
            // The structure is cached per review, document and modification count. The lambda
            // builds it from the stored html file for that count and overlays the paragraphs
            // already in the database.
            var documentStructure = DocumentCacheManager.Instance.GetDocumentStructure<WordDocumentStructure>(reviewId, documentId, modificationCount, () =>
            {
                var result = new WordDocumentStructure();
                using (var stream = _fileStore.GetFile(documentId, "html", "1", modificationCount))
                {
                    result.Init(stream, "/");
                }

                // This uses the overload without a transaction, so it reads outside the caller's
                // transaction.
                var currentParagraphs = GetAllParagraphsForReviewDocument(reviewId, documentId);
                result = result.AddAllParagraphs(currentParagraphs);
                return result;
            });

            // The parent is found by paragraph id, and a clone of it under the new id supplies the
            // base view HTML.
            var parentParagraph = documentStructure.IndexedParagraphNodesByParagraphId[parentParagraphId];
            var clonedParagraph = parentParagraph.CloneAsNewParagraph(newParagraphId);
            return clonedParagraph.GetBaseViewHtml();
        }

        private string GetBaseEditHtmlForNewParagraph(int reviewId, int documentId, int modificationCount, string parentParagraphId, string newParagraphId)
        {
            // Works the same way as the view HTML method, but uses the paragraph-contents
            // structure and a different stored html file.
            var documentStructure = DocumentCacheManager.Instance.GetParagraphContentsStructure<WordParagraphContentsStructure>(reviewId, documentId, modificationCount, () =>
            {
                var result = new WordParagraphContentsStructure();
                using (var stream = _fileStore.GetFile(documentId, "html", "2", modificationCount))
                {
                    result.Init(stream);
                }

                var currentParagraphs = GetAllParagraphsForReviewDocument(reviewId, documentId);
                result = result.AddAllParagraphContents(currentParagraphs);
                return result;
            });

            var parentParagraph = documentStructure.IndexedParagraphContentNodesByParagraphId[parentParagraphId];
            var clonedParagraph = parentParagraph.CloneAsNewParagraphContent(newParagraphId);
            return clonedParagraph.GetBaseEditHtml();
        }

        /// <summary>
        /// Doubles each single quote for use inside a quoted SQL literal. Null stays null, and
        /// interpolating null yields an empty literal.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
