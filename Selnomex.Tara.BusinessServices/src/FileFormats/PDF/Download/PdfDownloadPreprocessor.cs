/*
 * Prepares the PDF that comments are later annotated onto. It rewrites mention markup in comment
 * texts to plain text and encodes comment and paragraph texts with PdfLanguageEncoder. When
 * burning is requested and redaction annotations can be built from the comments, it burns them
 * into the document; otherwise it copies the source stream unchanged to the output path. Comment
 * objects are modified in place, so later consumers see the rewritten texts. A failed burn is
 * retried once after converting the PDF with PdfContentNormalizer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileConversion;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners;
using Selnomex.Tara.BusinessServices.Mention;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public class PdfDownloadPreprocessor : IPdfDownloadPreprocessor
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly IUserManager _userManager;
        private readonly IIoHelper _ioHelper;
        private readonly IPdfMarkupBurnerFactory _burnerFactory;
        private readonly IFileLogger _fileLog;
        private readonly IRedactionAnnotationFactory _redactionAnnotationFactory;
        private readonly string _workingDirectory;

        public PdfDownloadPreprocessor(IUserManager userManager, IPdfDownloadHelper pdfDownloadHelper, IFileLogger flog, IPdfMarkupBurnerFactory burnerFactory, IRedactionAnnotationFactory redactionAnnotationFactory, string workingDirectory)
        {
            _userManager = userManager;
            _ioHelper = pdfDownloadHelper.Io;
            _fileLog = flog;
            _burnerFactory = burnerFactory;
            _redactionAnnotationFactory = redactionAnnotationFactory;
            _workingDirectory = workingDirectory;
        }

        /// <summary>
        /// Uses the default RedactionAnnotationFactory.
        /// </summary>
        public PdfDownloadPreprocessor(IUserManager userManager, IPdfDownloadHelper pdfDownloadHelper, IFileLogger flog, IPdfMarkupBurnerFactory burnerFactory, string workingDirectory)
            : this(userManager, pdfDownloadHelper, flog, burnerFactory, new RedactionAnnotationFactory(), workingDirectory)
        {
        }

        /// <summary>
        /// Exceptions from any step, including JSON parsing while redactions are enumerated, are
        /// logged to the file log and rethrown.
        /// </summary>
        public void Process(IReadOnlyCollection<ParagraphCommentDetailsDTO> comments, DocMarkUpParamsDTO docMarkUpParamsDto, Stream sourceFile, string outputFilePath)
        {
            try
            {
                var isBurnRedaction = docMarkUpParamsDto.GetIsBurnRedaction();
                _fileLog.Log("PDF Redaction Burn : " + isBurnRedaction);

                _fileLog.Log("Total comments : " + comments.Count ?? "");
                // Mentions are rendered before encoding, so the rendered names are encoded along
                // with the rest of the text.
                ReplaceMentionText(comments);
                EncodeCommentData(comments);

                // When burning is off, the empty list sends control to the plain-copy branch
                // below.
                var redactions = isBurnRedaction ? GetRedactionAnnotations(comments).ToList() : new List<IRedactionAnnotation>();

                // Burning is on but no comment produced an annotation, so the source is copied
                // unchanged, the same as when burning is off.
                if (redactions.Any())
                {
                    _fileLog.Log("Total redactions : " + redactions.Count);
                    BurnRedactionAnnotations(redactions, sourceFile, outputFilePath);
                }
                else
                {
                    _fileLog.Log("Not burning redactions or no redaction to be burned.");
                    _ioHelper.CopyFile(sourceFile, outputFilePath);
                }
            }
            catch (Exception ex)
            {
                _fileLog.Log("Failed to burn redaction. " + ex);
                throw;
            }
        }

        private void ReplaceMentionText(IReadOnlyCollection<ParagraphCommentDetailsDTO> comments)
        {
            var mentionRenderer = new MentionRenderer<ParagraphCommentDetailsDTO>(new ParagraphCommentDetailsDtoMentionParser(), new PlainTextMentionFormatter());
            // Analyze receives a lookup that resolves subject IDs through the user manager.
            // RenderText then replaces the mentions in each nested comment.
            mentionRenderer.Analyze(comments, x => _userManager.ListSubjectsByIds(x));
            foreach (var comment in comments.SelectMany(c => c.Comments).SelectMany(x => x))
            {
                comment.CommentText = mentionRenderer.RenderText(comment.CommentText);
            }
        }

        private static void EncodeCommentData(IEnumerable<ParagraphCommentDetailsDTO> comments)
        {
            // Each thread holds groups of comments, so two SelectMany calls reach every individual
            // comment. Null texts are left as they are.
            foreach (var comment in comments.SelectMany(commentThread => commentThread.Comments.SelectMany(innerComment => innerComment)))
            {
                if (comment.CommentText != null)
                {
                    comment.CommentText = PdfLanguageEncoder.Encode(comment.CommentText);
                }
                if (comment.ParagraphText != null)
                {
                    comment.ParagraphText = PdfLanguageEncoder.Encode(comment.ParagraphText);
                }
            }
        }

        private IEnumerable<IRedactionAnnotation> GetRedactionAnnotations(IEnumerable<ParagraphCommentDetailsDTO> comments)
        {
            // Only the first comment of each group is considered, and only if it is top-level
            // (ParentCommentId 0), its ParagraphId is not "-1", and it has CommentData.
            var pdfComments = comments
                .SelectMany(p => p.Comments.Select(c => new { Para = p, Comment = c.First() }))
                .Where(c => c.Comment.ParentCommentId == 0 && c.Comment.ParagraphId != "-1" && c.Comment.CommentData != null)
                .Select(c =>
                {
                    var jsonData = c.Comment.CommentData;
                    // CommentData holds JSON and is deserialized into ModernPdfCommentData for the
                    // factory. Comments for which the factory returns null are dropped below.
                    var commentData = JsonConvert.DeserializeObject<ModernPdfCommentData>(jsonData);
                    return _redactionAnnotationFactory.CreateRedactionAnnotation(commentData, c.Para);
                })
                .Where(x => x != null);

            // The query is lazy. It runs when Process calls ToList.
            return pdfComments;
        }

        private void BurnRedactionAnnotations(IEnumerable<IRedactionAnnotation> redactionAnnotations, Stream sourceFile, string outputFilePath, bool isPdfNormalizedBeforeBurn = false)
        {
            // The burner reads this working copy and writes to outputFilePath, so the source and
            // destination of the burn are separate files.
            var originalPdfFilePath = _workingDirectory + "/original.pdf";
            _fileLog.Log("Copying source PDF to '" + originalPdfFilePath + "' as working copy.");
            _ioHelper.CopyFile(sourceFile, originalPdfFilePath);

            _fileLog.Log("Burning the redactions from working copy '" + originalPdfFilePath + "' to output file '" + outputFilePath + "'.");
            var settings = new PdfMarkupBurnerSetting
            {
                PdfFilePath = originalPdfFilePath
                , OutputFilePath = outputFilePath
            };
            var burner = _burnerFactory.CreateBurner(settings, _fileLog);
            try
            {
                burner.Burn(redactionAnnotations);
            }
            catch (Exception)
            {
                if (isPdfNormalizedBeforeBurn) { throw; }
                PdfContentNormalizer.Convert(_fileLog, originalPdfFilePath, outputFilePath);
                BurnRedactionAnnotations(redactionAnnotations, outputFilePath, true);
                // The document ID is taken from the first annotation's first comment for the
                // log4net message. The null-conditional steps yield null instead of throwing when
                // a link is missing.
                var documentId = redactionAnnotations.FirstOrDefault()?.CommentDTO?.Comments[0]?[0]?.DocumentId;
                Log.Info($"Pdf file (Document ID: {documentId}) is converted before download.");
            }
        }

        /// <summary>
        /// Opens outputFilePath read-only with ReadWrite sharing and passes its stream as the
        /// source. The main overload copies it over original.pdf and then burns back into
        /// outputFilePath.
        /// </summary>
        private void BurnRedactionAnnotations(IEnumerable<IRedactionAnnotation> redactionAnnotations, string outputFilePath, bool isPdfNormalizedBeforeBurn = false)
        {
            _fileLog.Log("Burning the redactions to output file '" + outputFilePath + "'.");
            using (var pdfData = new FileStream(outputFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var stream = new StreamReader(pdfData, System.Text.Encoding.Default))
                {
                    BurnRedactionAnnotations(redactionAnnotations, stream.BaseStream,outputFilePath, isPdfNormalizedBeforeBurn);
                }
            }
        }
    }
}
