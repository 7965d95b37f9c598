/*
 * Produces a downloadable PDF for one document. It picks the comments to include, then has a
 * preprocessor write the source file to a working input path, burning redactions in when
 * requested. It then adds the comments as PDF annotations and copies the result to the caller's
 * stream. All intermediate files live in a temporary working directory created on each call, which
 * is deleted after a successful copy. Collaborators come from injected factories, and the short
 * constructor wires in the defaults. If the main step fails, the file log is saved and the
 * exception rethrown.
 */
using System;
using System.IO;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public class PdfDownload : IPdfDownload
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly BSManager _bsMgr;
        private readonly IPdfDownloadHelper _pdfDownloadHelper;
        /// <summary>
        /// These are factories rather than instances because three of the four need values that
        /// exist only inside GetPdfDocumentContents: the file logger, the working directory or the
        /// custom selection XML.
        /// </summary>
        private readonly Func<BSManager, IPdfDownloadCommentSelector> _pdfDownloadCommentSelectorFactory;
        private readonly Func<UserManager, IPdfDownloadHelper, IFileLogger, IPdfMarkupBurnerFactory, string, IPdfDownloadPreprocessor> _preprocessorFactory;
        private readonly Func<Func<RedactionCategory>, IPdfAnnotationBurner> _pdfAnnotationBurnerFactory;
        private readonly Func<System.Xml.XmlElement, IPdfCustomSelection> _pdfCustomSelectionFactory;

        /// <summary>
        /// Wires in the default implementations. The longer constructor takes every collaborator,
        /// so callers can substitute any of them.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public PdfDownload(BSManager bsMgr, IPdfAdapterHelper helper)
            : this(
                  bsMgr,
                  new PdfDownloadHelper(bsMgr, helper, Log),
                  PdfDownloadCommentSelectorFactory(),
                  PreprocessorFactoryFactory(),
                  PdfAnnotationBurnerFactory(),
                  PdfCustomSelectionFactory())
        {
        }

        public PdfDownload(
            BSManager bsMgr,
            IPdfDownloadHelper pdfDownloadHelper,
            Func<BSManager, IPdfDownloadCommentSelector> pdfDownloadCommentSelectorFactory,
            Func<UserManager, IPdfDownloadHelper, IFileLogger, IPdfMarkupBurnerFactory, string, IPdfDownloadPreprocessor> preprocessorFactory,
            Func<Func<RedactionCategory>, IPdfAnnotationBurner> pdfAnnotationBurnerFactory,
            Func<System.Xml.XmlElement, IPdfCustomSelection> pdfCustomSelectionFactory)
        {
            _bsMgr = bsMgr;
            _pdfDownloadHelper = pdfDownloadHelper;
            _pdfDownloadCommentSelectorFactory = pdfDownloadCommentSelectorFactory;
            _preprocessorFactory = preprocessorFactory;
            _pdfAnnotationBurnerFactory = pdfAnnotationBurnerFactory;
            _pdfCustomSelectionFactory = pdfCustomSelectionFactory;
        }

        /// <summary>
        /// Each of these static helpers returns a delegate that builds the default implementation
        /// for one injected factory.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static Func<System.Xml.XmlElement, IPdfCustomSelection> PdfCustomSelectionFactory()
        {
            return (xml) => new PdfCustomSelection(xml);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static Func<Func<RedactionCategory>, IPdfAnnotationBurner> PdfAnnotationBurnerFactory()
        {
            return (redactionCategory) => new PdfAnnotationBurner(redactionCategory);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static Func<UserManager, IPdfDownloadHelper, IFileLogger, IPdfMarkupBurnerFactory, string, IPdfDownloadPreprocessor> PreprocessorFactoryFactory()
        {
            return (userManager, pdfDownloadHelper, flog, burnerFactory, workingDirectory) => new PdfDownloadPreprocessor(userManager, pdfDownloadHelper, flog, burnerFactory, workingDirectory);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private static Func<BSManager, IPdfDownloadCommentSelector> PdfDownloadCommentSelectorFactory()
        {
            return bsManager => new PdfDownloadCommentSelector(bsManager);
        }

        /// <summary>
        /// Creating the temp directory, looking up the document and selecting comments all run
        /// before the try block. A failure there propagates without the file log being saved.
        /// </summary>
        public void GetPdfDocumentContents(LoginContext loginContext, int[] callerSubjectIds, DocMarkUpParamsDTO docMarkUpParamsDto,
            Stream outputStream)
        {
            var tempDirectory = _pdfDownloadHelper.Adapter.CreateTemporaryWorkingDirectory();
            var reviewId = docMarkUpParamsDto.ReviewId;
            var documentId = docMarkUpParamsDto.DocumentId;
            // The document record is used only to name the copy placed in the zip directory.
            var document = _pdfDownloadHelper.PdfAdapter.GetDocument(null, documentId);

            // Within this method, the file log is persisted only by SaveLog in the failure path.
            var flog = new FileLogger(tempDirectory, documentId.ToString(), _bsMgr.AppDir + "/data/log");
            flog.Log("---------------------------------------------------------------------------");
            flog.Log("Document ID:" + documentId);
            flog.Log("Review ID:" + reviewId);
            flog.Log("Time Start Processing:" + DateTime.Now);

            flog.Log("Getting comments based on PDF custom selector");
            var pdfDownloadCommentSelector = _pdfDownloadCommentSelectorFactory.Invoke(_bsMgr);
            // The same comment objects go first to the preprocessor, which rewrites their texts in
            // place, and then to the annotation step. The annotations therefore carry the
            // processed texts.
            var comments = pdfDownloadCommentSelector.GetDownloadComments(loginContext, callerSubjectIds, docMarkUpParamsDto);

            try
            {
                flog.Log("Preparing file paths");
                var preprocessor = _preprocessorFactory.Invoke(
                    _bsMgr.UserManager, 
                    _pdfDownloadHelper,
                    flog,
                    new PdfMarkupBurnerFactory(Path.Combine(_bsMgr.ConfigDir, "RedactionCategory.xml")),
                    tempDirectory);
                // The preprocessor writes its result to this path: either the burned PDF or an
                // unchanged copy of the source.
                var inputFilePath = _pdfDownloadHelper.PdfAdapter.GetInputFilePath(tempDirectory, documentId);

                // The source stream is disposed as soon as preprocessing finishes, before
                // annotation starts.
                using (var sourceFile = _pdfDownloadHelper.PdfAdapter.GetSourceFile(docMarkUpParamsDto, documentId))
                {
                    preprocessor.Process(comments, docMarkUpParamsDto, sourceFile, inputFilePath);
                }

                flog.Log("Adding annotations to PDF document");
                // Returns either a new output file or, when annotations are skipped, the input
                // path itself. Every later step uses whichever path comes back.
                var assembleFilePath = this.AddCommentsAsAnnotations(inputFilePath, tempDirectory, docMarkUpParamsDto, comments, flog);

                flog.Log(string.Format("Time Stop Processing: {0:yyyy-MM-dd HH:mm:ss}", (DateTime.Now)));

                flog.Log("Copying stream to output stream");
                // The caller's stream is written before the optional zip copy and before the temp
                // directory is deleted.
                _pdfDownloadHelper.Io.CopyFileToStream(assembleFilePath, outputStream);

                this.CopyToZipTemporaryDirectory(flog, docMarkUpParamsDto, assembleFilePath, document);

                flog.Log("Deleting temporary directory");
                // Deletion happens only on success. On failure the directory stays in place and
                // its path is logged.
                _pdfDownloadHelper.Io.DeleteDirectorySilent(tempDirectory);
            }
            catch (Exception ex)
            {
                // If the working directory no longer exists, the exception is rethrown without
                // logging or saving the file log.
                if (!_pdfDownloadHelper.Io.DirectoryExists(tempDirectory))
                {
                    throw;
                }
                flog.Log("Temp Directory: " + tempDirectory);
                flog.Log("Exception: " + ex);
                flog.SaveLog("download");
                throw;
            }
        }

        private string AddCommentsAsAnnotations(string inputFilePath, string tempDirectory, DocMarkUpParamsDTO docMarkUpParamsDto, ParagraphCommentDetailsDTO[] comments, IFileLogger flog)
        {
            flog.Log("Adding annotations to PDF document");
            var pdfCustomSelection = _pdfCustomSelectionFactory(docMarkUpParamsDto.CustomSelection);
            // Annotation is skipped only when both flags are set. In that case the input file
            // becomes the final result with no annotations added.
            if (pdfCustomSelection.IsAcceptedRedactionOnly && pdfCustomSelection.BurnAllRedaction)
            {
                flog.Log("Skip adding annotation as this is for burn redaction only");
                return inputFilePath;
            }

            // The redaction category configuration is passed as a delegate, so
            // RedactionCategory.xml is read only if the burner invokes it.
            var burner = _pdfAnnotationBurnerFactory(() => LoadRedactionCategoryConfiguration(flog));
            try
            {
                var outputFilePath = _pdfDownloadHelper.PdfAdapter.GetOutputFilePath(tempDirectory);
                burner.AddCommentsToDocument(inputFilePath, outputFilePath, comments, pdfCustomSelection);
                return outputFilePath;
            }
            catch (Exception ex)
            {
                // Callers see a generic Exception with this message, and the original error is
                // kept as its InnerException.
                throw new Exception("Generate PDF with annotation failed.", ex);
            }
        }

        private void CopyToZipTemporaryDirectory(IFileLogger flog, DocMarkUpParamsDTO docMarkUpParamsDto, string outputFilePath, BusinessObjects.Document document)
        {
            // A null or empty zip directory means no zip copy is made.
            if (string.IsNullOrEmpty(docMarkUpParamsDto.TemporaryDirectoryForZip)) return;

            flog.Log("Adding output file into zip file:" + DateTime.Now);
            if (!_pdfDownloadHelper.Io.DirectoryExists(docMarkUpParamsDto.TemporaryDirectoryForZip))
            {
                _pdfDownloadHelper.Io.CreateDirectory(docMarkUpParamsDto.TemporaryDirectoryForZip);
            }
            // The copy is named ObjectId, an underscore, then the original file name. For example,
            // ObjectId 42 with FileName report.pdf becomes <dir>/42_report.pdf.
            _pdfDownloadHelper.Io.CopyFile(outputFilePath, docMarkUpParamsDto.TemporaryDirectoryForZip + "/" + document.ObjectId + "_" + document.FileName);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private RedactionCategory LoadRedactionCategoryConfiguration(IFileLogger fileLog)
        {
            // This is the same configuration path that GetPdfDocumentContents gives the markup
            // burner factory.
            string redactionCategoryConfigurationFilePath = Path.Combine(_bsMgr.ConfigDir, "RedactionCategory.xml");
            return RedactionCategory.Load(redactionCategoryConfigurationFilePath, new IoHelper(), fileLog);
        }
    }
}
