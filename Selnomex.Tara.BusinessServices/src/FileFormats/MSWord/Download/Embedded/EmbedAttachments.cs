/*
 * Embeds the files attached to review comments into a downloaded Word document, placing each one
 * inside its matching Word comment. EmbedCommentAttachments first loads the comments that have an
 * attachment document id. It returns early for the listed legacy Word formats and for packages
 * with no comments part. For each matched comment it then appends an embedded-object paragraph, a
 * part that holds the file and an icon image part. Two relationship ids, created per comment, tie
 * the object to those two parts. The file copy comes from an IEmbeddedAttachment made by an
 * injected factory, and a strategy object decides the kind of embedded part.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileConversion;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    public class EmbedAttachments
    {
        private readonly CommentManager _commentManager;
        private readonly ReviewManager _reviewManager;
        private readonly FileFormatManager _fileFormatManager;
        private readonly IFileConversionManager _fileConversionManager;
        private readonly IFileLogger _fileLogger;
        /// <summary>
        /// Maps an attachment document id to the object that names and copies its file; the first
        /// constructor builds an EmbeddedAttachment over the file store and temp directory, and
        /// other callers can supply a different factory.
        /// </summary>
        private readonly System.Func<int, IEmbeddedAttachment> _embeddedAttachmentFactory;

        [ExcludeFromCodeCoverage]
        public EmbedAttachments(CommentManager commentManager, ReviewManager reviewManager, FileFormatManager fileFormatManager, IFileConversionManager fileConversionManager, IFileLogger fileLogger, FileStore fileStore, string tempDirectory)
            : this(commentManager, reviewManager, fileFormatManager, fileConversionManager, fileLogger, attachDocumentId => new EmbeddedAttachment(fileStore, tempDirectory, attachDocumentId))
        {
        }

        /// <summary>
        /// Matched by exact, case-sensitive string equality against the docFormatName argument; for
        /// these formats the method returns without opening the file.
        /// </summary>
        private readonly string[] _nonSupportedEmbedAttachmentFileFormat = new[] {"MSWord", "MSWordRtf", "MSWordDot"};

        public EmbedAttachments(CommentManager commentManager, ReviewManager reviewManager, FileFormatManager fileFormatManager, IFileConversionManager fileConversionManager, IFileLogger fileLogger, System.Func<int, IEmbeddedAttachment> embeddedAttachmentFactory)
        {
            _commentManager = commentManager;
            _reviewManager = reviewManager;
            _fileFormatManager = fileFormatManager;
            _fileConversionManager = fileConversionManager;
            _fileLogger = fileLogger;
            _embeddedAttachmentFactory = embeddedAttachmentFactory;
        }

        public void EmbedCommentAttachments(string fileName, DocMarkUpParamsDTO docMarkupParamsDto, string docFormatName)
        {
            // The comment query runs before the format check and before the package is opened, so
            // a document without attachments is never touched on disk.
            var commentsWithAttachment = GetCommentsWithAttachment(docMarkupParamsDto.DocumentId);
            if (!commentsWithAttachment.Any())
                return;

            if (_nonSupportedEmbedAttachmentFileFormat.Contains(docFormatName))
                return;

            // Opened for editing; the changes reach the file through the Save calls made here and
            // in the loop, and disposing closes the package.
            using (var wordprocessingDocument = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(fileName, true))
            {
                var mainDocumentPart = wordprocessingDocument.MainDocumentPart;

                // Without a comments part there is no Word comment to hold an attachment, so
                // nothing is written.
                if (mainDocumentPart.GetPartsCountOfType<DocumentFormat.OpenXml.Packaging.WordprocessingCommentsPart>() <= 0)
                    return;

                var excludeParagraphIds = GetExcludeParagraphIds(docMarkupParamsDto);

                // Comments in paragraphs that the custom selection excludes are skipped inside
                // this call.
                EmbedCommentAttachmentsIntoDocumentPart(mainDocumentPart, commentsWithAttachment, excludeParagraphIds);
                wordprocessingDocument.MainDocumentPart.Document.Save();
            }
        }

        private void EmbedCommentAttachmentsIntoDocumentPart(DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart, IEnumerable<Comment> commentsWithAttachment, string[] excludeParagraphIds)
        {
            var wordprocessingCommentsPart = mainDocumentPart.WordprocessingCommentsPart;
            // A lazy sequence, so every FirstOrDefault below walks the comment elements again from
            // the start.
            var comments = wordprocessingCommentsPart.Comments.ChildElements.Cast<DocumentFormat.OpenXml.Wordprocessing.Comment>();

            foreach (var commentWithAttachment in commentsWithAttachment)
            {
                // Word comment ids are parsed as integers and matched to the stored comment's
                // ObjectId; a non-numeric id throws FormatException. Comments missing from the
                // Word file are skipped.
                var commentInWord = comments.FirstOrDefault(x => int.Parse(x.Id) == commentWithAttachment.ObjectId);

                if (commentInWord == null)
                {
                    continue;
                }

                if (excludeParagraphIds.Contains(commentWithAttachment.ParagraphId))
                {
                    continue;
                }

                // Both ids are made before any part is generated because the embed object refers
                // to them: commentRId must reach the file part and shapeRId the icon image part.
                var commentRId = OpenXmlUtils.GetNewRelationshipId();
                var shapeRId = OpenXmlUtils.GetNewRelationshipId();

                // The attached document's record supplies the format name used to pick the
                // embedding strategy and the icon.
                var document = _reviewManager.GetDocument((RdbTransaction)null, commentWithAttachment.AttachDocumentId);
                var embeddedAttachment = _embeddedAttachmentFactory(commentWithAttachment.AttachDocumentId);
                _fileLogger?.Log($"EmbedCommentAttachment: [originalAttachmentFileName={embeddedAttachment.FileName}]");

                GenerateEmbedObject(commentRId, shapeRId, commentInWord);
                GenerateEmbeddedPart(mainDocumentPart, document, embeddedAttachment, commentRId);
                GenerateIconPart(mainDocumentPart, shapeRId, embeddedAttachment.FileExtension, document.FormatName);

                // The comments part is saved after each attachment, so the earlier attachments are
                // already written if a later one throws.
                wordprocessingCommentsPart.Comments.Save();
                _fileLogger?.Log("EmbedCommentAttachment: wordprocessingCommentsPart.Comments.Save() success");
            }
        }

        /// <summary>
        /// Returns an empty array when there is no custom selection, so the Contains check in the
        /// loop is then always false.
        /// </summary>
        private static string[] GetExcludeParagraphIds(DocMarkUpParamsDTO docMarkupParamsDto)
        {
            var paragraphIds = new string[0];
            if (docMarkupParamsDto.CustomSelection == null)
                return paragraphIds;

            var customSelection = new Shared.FileFormats.MSWord.WordCustomSelection(docMarkupParamsDto.CustomSelection);
            paragraphIds = customSelection.GetExcludeParagraphIds();

            return paragraphIds;
        }

        /// <summary>
        /// The object goes into a new paragraph at the end of the Word comment, after its existing
        /// text.
        /// </summary>
        private void GenerateEmbedObject(string commentRId, string shapeRId, DocumentFormat.OpenXml.OpenXmlElement commentInWord)
        {
            var paragraph = new DocumentFormat.OpenXml.Wordprocessing.Paragraph();
            var embedObject = new EmbedObject(commentRId, shapeRId);
            paragraph.AppendChild(embedObject.Get());

            commentInWord.AppendChild(paragraph);
            _fileLogger?.Log($"GenerateEmbedObject: [commentRId={commentRId}, shapeRId={shapeRId}]");
        }

        private void GenerateEmbeddedPart(DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart,
            Document document, IEmbeddedAttachment embeddedAttachment, string commentRId)
        {
            // The attachment is copied to a temporary path first because the strategy is given a
            // file path rather than a stream.
            var attachmentFilePath = embeddedAttachment.CopyAttachmentToTemporaryDirectory();

            var wordEmbeddedPartStrategies = new WordEmbeddedPartStrategies(_fileFormatManager, _fileConversionManager, _fileLogger,
                                        document, mainDocumentPart, commentRId, attachmentFilePath);

            IWordEmbeddedPart strategy = wordEmbeddedPartStrategies.SelectStrategy();

            var embeddedPart = strategy.AddNewPart();
            strategy.EmbedFileIntoPart(embeddedPart, attachmentFilePath);
            _fileLogger?.Log($"GenerateEmbeddedPart: [commentRId={commentRId}, originalAttachmentFileName={embeddedAttachment.FileName}, temporaryAttachmentFilePath={attachmentFilePath}]");
        }

        private void GenerateIconPart(DocumentFormat.OpenXml.Packaging.MainDocumentPart mainDocumentPart, string shapeRId, string fileExtension, string formatName)
        {
            var wordEmbeddedIconPart = new WordEmbeddedIconPart(_fileFormatManager, _fileLogger, mainDocumentPart, shapeRId, formatName);
            var imagePart = wordEmbeddedIconPart.AddNewPart();
            wordEmbeddedIconPart.EmbedIconIntoPart(imagePart, fileExtension);
            _fileLogger?.Log($"GenerateEmbeddedPart: [shapeRId={shapeRId}, fileExtension={fileExtension}, formatName={formatName}]");
        }

        /// <summary>
        /// Asks for the document's comments with only DocumentId set; an AttachDocumentId of zero
        /// or less counts as no attachment.
        /// </summary>
        private IList<Comment> GetCommentsWithAttachment(int documentId)
        {
            var listCommentParamsDto = new ListCommentParamsDTO
            {
                DocumentId = documentId
            };

            var commentsWithAttachment = _commentManager.ListComments((RdbTransaction)null, listCommentParamsDto)
                                            .Where(x => x.AttachDocumentId > 0)
                                            .ToList();
            return commentsWithAttachment;
        }
    }
}
