/*
 * Copies the documents of one review into a new review in three passes. Clone first creates new
 * document and review-document records from the old review, collecting (old id, new id) pairs. It
 * then stores a file for each new document, either the original upload or a rendered final copy
 * with markup. Last, it hands each pair to the zone handler. Comments are copied only when both
 * IncludeComment and IncludeParticipant are set. A TaraUserException from any pass is rethrown as
 * CloneReviewIncomplete, carrying the new review id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats;
using log4net;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    /// <summary>
    /// Works on review documents only; comments and zones are handled by the two injected handlers,
    /// which receive the same id pairs.
    /// </summary>
    public class CloneReviewDocumentHandler : ICloneReviewDocumentHandler
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IRenderManager _renderManager;
        private readonly IFileFormatManager _fileFormatManager;
        private readonly IFileStore _fileStore;
        private readonly IReviewManager _reviewManager;
        /// <summary>
        /// Held as the concrete type because each document's records are written and committed in a
        /// transaction obtained from it.
        /// </summary>
        private readonly RdbManager _rdbManager;
        private readonly ICloneReviewCommentHandler _cloneReviewComment;
        private readonly ICloneReviewDocumentZoneHandler _cloneReviewDocumentZoneHandler;
        private readonly IZoneManager _zoneManager;

        /// <summary>
        /// Builds the comment and zone handlers itself from the managers and passes them to the
        /// second constructor, so both paths end with the same fields set.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public CloneReviewDocumentHandler(ICommentManager commentManager,
            IFileStore fileStore,
            IReviewManager reviewManager,
            IRenderManager renderManager,
            IZoneManager zoneManager,
            IFileFormatManager fileFormatManager,
            RdbManager rdbManager,
            IBusinessServiceRuntime runtime,
            IIoHelper ioHelper,
            IFileUtils fileUtils) : this(fileStore,
            reviewManager,
            renderManager,
            fileFormatManager,
            rdbManager,
            new CloneReviewCommentHandler(commentManager),
            new CloneReviewDocumentZoneHandler(zoneManager,
                reviewManager,
                renderManager,
                fileFormatManager,
                rdbManager,
                runtime,
                ioHelper,
                fileUtils),
            zoneManager)
        { }

        /// <summary>
        /// Takes the comment and zone handlers ready-made, letting callers supply their own
        /// implementations.
        /// </summary>
        public CloneReviewDocumentHandler(IFileStore fileStore,
            IReviewManager reviewManager,
            IRenderManager renderManager,
            IFileFormatManager fileFormatManager,
            RdbManager rdbManager,
            ICloneReviewCommentHandler cloneReviewComment,
            ICloneReviewDocumentZoneHandler cloneReviewDocumentZoneHandler,
            IZoneManager zoneManager)
        {
            _fileStore = fileStore;
            _reviewManager = reviewManager;
            _renderManager = renderManager;
            _fileFormatManager = fileFormatManager;
            _rdbManager = rdbManager;
            _cloneReviewComment = cloneReviewComment;
            _cloneReviewDocumentZoneHandler = cloneReviewDocumentZoneHandler;
            _zoneManager = zoneManager;
        }

        /// <summary>
        /// The passes depend on each other in order: files and zones both need the new document ids
        /// that only the data pass produces.
        /// </summary>
        public void Clone(LoginContext loginContext,
            int newReviewId,
            CloneReviewParamsDTO cloneReviewParamsDto)
        {
            try {
                Log.DebugFormat("Clone Review - Document Data [ReviewId: {0}][NewReviewId: {1}]",
                    cloneReviewParamsDto.ReviewId,
                    newReviewId);

                // Holds one pair per copied document; skipped documents have no pair, so the later
                // passes never see them.
                var cloneDocuments = CloneDocumentData(
                    loginContext,
                    newReviewId,
                    cloneReviewParamsDto.ReviewId
                );

                CloneDocumentFiles(loginContext,
                    newReviewId,
                    cloneDocuments,
                    cloneReviewParamsDto
                );

                // Runs after every new document has been given its file.
                CloneDocumentZones(loginContext,
                    newReviewId,
                    cloneDocuments,
                    cloneReviewParamsDto
                );
            }
            catch (TaraUserException) {
                // Only TaraUserException is caught, so other exception types pass through
                // unchanged. Records committed for earlier documents stay in place; the exception
                // only reports the review as incomplete.
                throw new TaraUserException(TaraUserExceptionCode.CloneReviewIncomplete,
                    "Clone review process is not complete",
                    $"Review ID = {newReviewId}");
            }
        }

        private void CloneDocumentZones(LoginContext loginContext,
            int newReviewId,
            IEnumerable<ValueTuple<int, int>> cloneDocuments,
            CloneReviewParamsDTO cloneReviewParamsDto)
        {
            // Each pair is handled independently; an exception from the zone handler stops the
            // loop at that document.
            foreach (var cloneDocumentMoniker in cloneDocuments) {
                var (oldDocumentId, newDocumentId) = cloneDocumentMoniker;

                _cloneReviewDocumentZoneHandler.Clone(
                    loginContext,
                    newReviewId,
                    oldDocumentId,
                    newDocumentId,
                    cloneReviewParamsDto
                );
            }
        }

        /// <summary>
        /// Lists the old review's documents and reuses each loaded object as the template for its
        /// copy. Fresh ids are allocated and the object is saved, so the saved rows carry the new
        /// ids. Returns the pairs in listing order, or an empty list when no document qualifies.
        /// Any TaraException becomes a CloneReviewIncomplete user exception.
        /// </summary>
        private IReadOnlyList<ValueTuple<int, int>> CloneDocumentData(LoginContext loginContext, int newReviewId, int oldReviewId)
        {
            try {
                var reviewDocuments = _reviewManager.ListReviewDocuments(null, oldReviewId, true, true);
                var cloneDocuments = new List<(int oldDocumentId, int newDocumentId)>();

                foreach (var reviewDocument in reviewDocuments) {
                    var documentDto = _reviewManager.GetDocument(loginContext, reviewDocument.DocumentId);

                    // Documents whose ConvertStatus is not "C" are left out of the clone entirely.
                    if (documentDto.ConvertStatus != "C") {
                        continue;
                    }

                    // A document with hidden zones in the old review is not copied either.
                    if (_zoneManager.HasHiddenZones(loginContext, oldReviewId, documentDto)) {
                        continue;
                    }

                    // Each document gets its own transaction, committed at the end of the
                    // iteration, so a failure on a later document leaves earlier copies saved.
                    using (var trans = _rdbManager.GetDisposableRdbTransaction(loginContext, null)) {
                        reviewDocument.AllocateNewObjectId();
                        reviewDocument.ReviewId = newReviewId;

                        var document = reviewDocument.Document;
                        // Captured before AllocateNewObjectId replaces it, since it is needed to
                        // find the old file, comments and zones.
                        var oldDocumentId = document.ObjectId;
                        
                        document.AllocateNewObjectId();
                        document.ReviewId = newReviewId;
                        // External reference fields are cleared on the copy rather than carried
                        // over from the source document.
                        document.ExtRef = null;
                        document.ExtSource = null;

                        // The document is saved before the review-document link, because the link
                        // at 168 needs the document's new ObjectId.
                        document.UpdateInDb(trans);

                        var newDocumentId = document.ObjectId;
                        
                        cloneDocuments.Add((oldDocumentId: oldDocumentId, newDocumentId: newDocumentId));

                        reviewDocument.DocumentId = document.ObjectId;
                        reviewDocument.UpdateInDb(trans);

                        _rdbManager.CommitTransaction(trans);
                    }
                }   

                return cloneDocuments;
            }
            catch (TaraException) {
                throw new TaraUserException(TaraUserExceptionCode.CloneReviewIncomplete,
                    "Clone review process is not complete",
                    $"Review ID = {newReviewId}");
            }
        }

        private void CloneDocumentFiles(LoginContext loginContext,
            int newReviewId,
            IEnumerable<ValueTuple<int, int>> cloneDocumentMonikers,
            CloneReviewParamsDTO cloneReviewParamsDto)
        {
            foreach (var cloneDocumentMoniker in cloneDocumentMonikers) {
                var (oldDocumentId, newDocumentId) = cloneDocumentMoniker;
                
                Log.DebugFormat("Clone Review - Document File [ReviewId: {0}][NewReviewId: {1}][OldDocumentId: {2}][NewDocumentId: {3}]",
                    cloneReviewParamsDto.ReviewId,
                    newReviewId,
                    oldDocumentId,
                    newDocumentId);

                CloneDocument(loginContext, newReviewId, oldDocumentId, newDocumentId, cloneReviewParamsDto);
            }
        }

        /// <summary>
        /// Metadata comes from the new document record, while the file content is read using the
        /// old document id. The result is saved through SaveDocument as the new document's file.
        /// </summary>
        private void CloneDocument(LoginContext loginContext, int newReviewId, int oldDocumentId, int newDocumentId,
            CloneReviewParamsDTO cloneReviewParamsDto)
        {
            var documentDto = _reviewManager.GetDocument(loginContext, newDocumentId);
            // Example: FinalCopy type with a PDF renders the old document with markup; any other
            // case copies the stored original bytes.
            var fileContentDto = new FileContentDTO {
                Data = IsDocumentDownloadRequired(cloneReviewParamsDto, documentDto)
                    ? GetFinalCopyDocumentContent(loginContext, oldDocumentId, cloneReviewParamsDto.ReviewId)
                    : GetOriginalCopyDocumentContent(oldDocumentId),
                FileName = documentDto.FileName
            };

            // Reset modification count
            documentDto.ModificationCount = 0;

            var reviewDocumentDto = _reviewManager.GetReviewDocument(loginContext, newReviewId, newDocumentId);
            _reviewManager.SaveDocument(loginContext, documentDto, reviewDocumentDto, new[] { fileContentDto });

            // Both flags must be true; IncludeComment alone does not copy comments.
            if (cloneReviewParamsDto.IncludeComment && cloneReviewParamsDto.IncludeParticipant) {
                _cloneReviewComment.Clone(loginContext, newReviewId, oldDocumentId, newDocumentId, cloneReviewParamsDto);
            }
        }

        /// <summary>
        /// Renders the old document within the old review into memory, using the document's current
        /// ModificationCount. Only comments of type "P" with status "A" are included.
        /// </summary>
        private byte[] GetFinalCopyDocumentContent(LoginContext loginContext, int documentId, int oldReviewId)
        {
            var documentDto = _reviewManager.GetDocument(loginContext, documentId);

            using (var stream = new MemoryStream()) {
                var docMarkUpParamsDto = new DocMarkUpParamsDTO {
                    ReviewId = oldReviewId,
                    DocumentId = documentId,
                    ModificationCount = documentDto.ModificationCount,
                    OrigFormat = true,
                    ShowMarkup = true,
                    FileType = "orig",
                    Vid = "",
                    ListCommentParamsDTO = new ListCommentParamsDTO {
                        CommentTypes = new[] {"P"},
                        Status = new[] {"A"}
                    }
                };

                // Adds PDF-specific selection settings; other formats keep the parameters above
                // unchanged.
                ConfigureGetDocumentContentParams(documentDto, docMarkUpParamsDto);

                _renderManager.GetDocumentContents(loginContext, docMarkUpParamsDto, stream);

                //Go to the beginning
                stream.Seek(0, SeekOrigin.Begin);
                return FileUtils.StreamToByteArray(stream);
            }
        }

        /// <summary>
        /// Reads the stored original upload for the old document id with fixed arguments, ignoring
        /// the clone type.
        /// </summary>
        private byte[] GetOriginalCopyDocumentContent(int documentId)
        {
            using (var stream = _fileStore.GetFile(documentId, "orig", "1", 0)) {
                return FileUtils.StreamToByteArray(stream);
            }
        }

        /// <summary>
        /// True only when all three hold: the clone type is FinalCopy, the DocumentType is not
        /// "FB", and the format is "PDF" or a Word-based format per the file format manager. Any
        /// other clone type always yields false.
        /// </summary>
        private bool IsDocumentDownloadRequired(CloneReviewParamsDTO cloneReviewParamsDto, DocumentDTO documentDto)
        {
            return cloneReviewParamsDto.CloneReviewType == CloneReviewType.FinalCopy &&
                   (documentDto.DocumentType != "FB" &&
                    ("PDF" == documentDto.FormatName || _fileFormatManager.IsMSWordBaseFileFormat(documentDto.FormatName)));
        }
        
        /// <summary>
        /// Returns early for every format name other than exactly "PDF".
        /// </summary>
        private static void ConfigureGetDocumentContentParams(DocumentDTO documentDto, DocMarkUpParamsDTO paramsDto)
        {
            if (documentDto.FormatName != "PDF") return;
            paramsDto.CustomSelection = CreatePdfCustomSelection();
        }

        /// <summary>
        /// Builds a CustomSelection element from a PdfCustomSelection that asks for accepted
        /// redactions only, with all redactions burned in. The element is owned by a throwaway
        /// XmlDocument and is never appended to it.
        /// </summary>
        private static XmlElement CreatePdfCustomSelection()
        {
            var doc = new XmlDocument();
            var customSelectionElement = doc.CreateElement("CustomSelection");

            var pdfCustomSelection = new PdfCustomSelection {
                IsAcceptedRedactionOnly = true,
                BurnAllRedaction = true
            };
            pdfCustomSelection.ToXml(customSelectionElement);
            return customSelectionElement;
        }
    }
}
