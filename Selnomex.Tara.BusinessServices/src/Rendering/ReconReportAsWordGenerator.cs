/*
 * Builds a reconcile report for one reviewed document as a Word file and copies it into a caller's
 * stream. The two public entry points differ only in the short-report flag. They first build a
 * summary XML: review info, one element per participant plus commenters who are not participants,
 * metrics, and a description of the comment filters. A shared private path then fetches the raw
 * report from ReconReportGenerator and merges it with that summary. It runs two XSL passes to
 * produce docoutput.xml in a per-call temporary directory, then converts that file to docx or to
 * another Word format. Server versions at or above 4.2.0 with a Word source format take an
 * in-process OpenXML route; every other case goes through the file conversion manager. The
 * temporary directory and intermediate files are deleted in finally blocks, so the result must be
 * copied out before the private methods return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using static Selnomex.Tara.BSInterface.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;
using LoginContext = Selnomex.Tara.BSInterface.LoginContext;
using FileFormatDTO = Selnomex.Tara.BSInterface.DTOs.FileFormatDTO;
using IFileLogger = Selnomex.Tara.BSInterface.IFileLogger;
using DocumentFormat.OpenXml.Packaging;
using OpenXmlPowerTools;
using System.Xml.Xsl;
using Selnomex.Tara.BusinessServices.App_GlobalResources;


namespace Selnomex.Tara.BusinessServices.Rendering
{
    public class ReconReportAsWordGenerator
    {
        /// <summary>
        /// Supplies the compiled stylesheet for the main report pass, resolved from a full .xsl
        /// path in BuildWordXmlDocument.
        /// </summary>
        private readonly XslTransformFactory _xslTransformFactory;
        private readonly BSManager _bsMgr;
        private readonly ReconReportGenerator _reconReportGenerator;
        /// <summary>
        /// Shared by all instances; the debug helpers check IsDebugEnabled first so the
        /// pretty-printing cost is only paid when debug logging is on.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The XSL factory is created here rather than injected, so each generator instance has its
        /// own.
        /// </summary>
        public ReconReportAsWordGenerator(BSManager bsMgr, ReconReportGenerator reconReportGenerator)
        {
            _bsMgr = bsMgr;
            _reconReportGenerator = reconReportGenerator;
            _xslTransformFactory = new XslTransformFactory();
        }

        /// <summary>
        /// Drives a single report through all stages in a set order. It gets the raw report and
        /// writes docoutput.xml into a fresh temp directory, converts that file to the target Word
        /// format, and optionally copies the result into the combined-report folder. It then
        /// streams the final file to outputStream. Everything under tempDir is removed in the
        /// finally block, including on failure, so outputStream is the only place the result
        /// survives.
        /// </summary>
        private void GetReconReportAsWordDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, bool supportRichText, bool isShortReport, XmlElement summaryEl, XmlElement reportParamEl, Stream outputStream)
        {
            // A null transaction is passed, so the document is read outside any caller
            // transaction.
            var document = _bsMgr.ReviewManager.GetDocument((RdbTransaction) null, docMarkUpParamsDto.DocumentId);
            // GetTempFilename yields a unique path that is then used as a directory; every
            // intermediate file of this call lives under it.
            var tempDir = _bsMgr.GetTempFilename("docoutput", "dir");
            Directory.CreateDirectory(tempDir);
            // The file logger writes into tempDir, so it must be created after the directory
            // exists.
            var flog = GetFileLogger(docMarkUpParamsDto, tempDir, document);

            try
            {
                // Deconstructs the Tuple returned by GetRawReconReport into the report XML and the
                // paragraph id list later handed to the main XSL.
                var (rawReconReportDataXml, paragraphIdsToHighlight) = GetRawReconReport(loginContext, docMarkUpParamsDto, isShortReport);

                // Review-level configuration decides whether comment numbers are shown; the flag
                // is only passed on as an XSL parameter.
                bool showCommentNumber = _bsMgr.IsPermittedByConfiguration(loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.REVIEW, docMarkUpParamsDto.ReviewId, "CommentNumber");

                // Writes tempDir/docoutput.xml, which every later step reads, so this call must
                // finish before the debug dump and the conversion.
                GetReportAsWordXml(loginContext, docMarkUpParamsDto, supportRichText, summaryEl, reportParamEl, rawReconReportDataXml, document, tempDir, showCommentNumber, paragraphIdsToHighlight, flog);

                DebugLogDocOutputFile(tempDir);

                // Without a CustomSelection a default WordCustomSelection is used, so its
                // CleanDocument value still sets the removeHidden option.
                var cs = docMarkUpParamsDto.CustomSelection != null ? new WordCustomSelection(docMarkUpParamsDto.CustomSelection) : new WordCustomSelection();
                var opts = GenerateOptionsElement(cs, document);

                // Generate wordml/docx from xhtml
                var outputFile = ConvertOutputToWordFormat(document, tempDir, flog, opts);

                // A non-empty combined-report folder means this document is part of an
                // all-documents run; the returned path then replaces outputFile, so the caller
                // receives the file chosen by CreateCombinedReconReport.
                if (!string.IsNullOrEmpty(docMarkUpParamsDto.TemporaryDirectoryForAllReconcileReport))
                {
                    // Copy the converted file to the all reconcile report temp folder
                    outputFile = CreateCombinedReconReport(docMarkUpParamsDto, flog, document, tempDir, opts);
                }

                // The file is opened only after every conversion step has closed it; the copy has
                // to complete inside the try because the finally deletes tempDir.
                using (var fs = new FileStream(outputFile, FileMode.Open))
                {
                    Utils.CopyStream(fs, outputStream);
                }
                flog.Log("Time Stop Processing:" + DateTime.Now);
            }
            finally
            {
                Utils.DeleteDirectorySilent(tempDir);
            }
        }

        /// <summary>
        /// Dumps the intermediate docoutput.xml at debug level. Any exception while loading or
        /// pretty-printing is swallowed, so a malformed file only skips the log entry and does not
        /// abort the report.
        /// </summary>
        private static void DebugLogDocOutputFile(string tempDir)
        {
            if (!Log.IsDebugEnabled) return;
            
            try
            {
                var docoutput = new XmlDocument();
                docoutput.Load(tempDir + "/docoutput.xml");
                Log.Debug("GetReconReportAsWordDocumentContents - docoutput.xml:\r\n" + XmlUtils.PrettyPrint(docoutput));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns the store file name of the document's map file, or null when there is none.
        /// Word-family formats take the version from the request's ModificationCount, while PDF
        /// takes it from the stored document's own count. Any other format returns null, and
        /// BuildWordXmlDocument then adds no map1File parameter.
        /// </summary>
        private string LocateMapFile(DocMarkUpParamsDTO docMarkUpParamsDto, Document document)
        {
            int version;

            if (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX
                                                           || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM
                                                           || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
                version = docMarkUpParamsDto.ModificationCount;
            else if (document.FormatName == FileFormatList.FILE_FORMAT_PDF)
                version = document.ModificationCount;
            else
                return null;

            return _bsMgr.FileStore.GetFileName(docMarkUpParamsDto.DocumentId, "map", "1", version);
        }

        /// <summary>
        /// Runs the two XSL stages. CombineXmlData merges the inputs into a temp file,
        /// ConvertXhtmlToWordXml turns that into Word-oriented markup, and BuildWordXmlDocument
        /// writes docoutput.xml. The intermediate file paths are handed to the main stylesheet as
        /// parameters, so they are deleted only in the finally block after the transform has
        /// returned. If an early step throws, the still-null paths are handed to DeleteFileSilent.
        /// </summary>
        private void GetReportAsWordXml(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, bool supportRichText,
            XmlNode summaryEl, XmlNode reportParamEl, XmlNode rawReportData, Document document, string tempDir, bool showCommentNumber, string paragraphIdsToHighlight, IFileLogger flog)
        {
            string combinedXml = null;
            string xhtmlForWordDoc = null;

            try
            {
                combinedXml = CombineXmlData(summaryEl, reportParamEl, rawReportData);

                xhtmlForWordDoc = ConvertXhtmlToWordXml(docMarkUpParamsDto, combinedXml, document.FormatName, document.ServerVersion);

                // FileMode.Create truncates any docoutput.xml already present in tempDir.
                using (FileStream docOutputStream = new FileStream(tempDir + "/docoutput.xml", FileMode.Create))
                {
                    BuildWordXmlDocument(loginContext, docMarkUpParamsDto, supportRichText, document,
                                                 xhtmlForWordDoc, showCommentNumber, paragraphIdsToHighlight, flog, docOutputStream, tempDir);
                }
            }
            finally
            {
                Utils.DeleteFileSilent(combinedXml);
                Utils.DeleteFileSilent(xhtmlForWordDoc);
            }
        }

        /// <summary>
        /// Builds a document whose root is reconcile. It holds the raw report's children, then the
        /// imported summary and reportparam elements, and is saved to a new temp file whose path is
        /// returned; the caller owns and deletes that file. Only the inner XML of the raw report is
        /// copied, so attributes on its own root element are not carried over. ImportNode is needed
        /// because the summary elements belong to another XmlDocument.
        /// </summary>
        private string CombineXmlData(XmlNode summaryEl, XmlNode reportParamEl, XmlNode reconcileEl)
        {
            var xmlMarkUpDoc = new XmlDocument();
            var xmlMarkupEl = xmlMarkUpDoc.CreateElement("reconcile");
            if (reconcileEl != null)
            {
                xmlMarkupEl.InnerXml = reconcileEl.InnerXml;
            }
            xmlMarkUpDoc.AppendChild(xmlMarkupEl);

            var xmlMarkupDocRootEl = xmlMarkUpDoc.DocumentElement;
            xmlMarkupDocRootEl.AppendChild(xmlMarkUpDoc.ImportNode(summaryEl, true));
            xmlMarkupDocRootEl.AppendChild(xmlMarkUpDoc.ImportNode(reportParamEl, true));

            var filename = _bsMgr.GetTempFilename("Rmarkup2", "xml");
            // Whitespace is kept when saving so that text content of the markup is written
            // unchanged for the following transform.
            xmlMarkUpDoc.PreserveWhitespace = true;
            xmlMarkUpDoc.Save(filename);
            
            DebugLogReconcileMarkupDoc(xmlMarkUpDoc);
            return filename;
        }

        /// <summary>
        /// Logs the merged markup at debug level; as with the other debug helpers, exceptions are
        /// swallowed so logging can never fail the report.
        /// </summary>
        private static void DebugLogReconcileMarkupDoc(XmlNode reconcileMarkupDoc)
        {
            if (!Log.IsDebugEnabled) return;
            
            try
            {
                Log.Debug("GetReconReportAsWordDocumentContents step 1:\r\n" + XmlUtils.PrettyPrint(reconcileMarkupDoc));
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Creates the per-run file logger and writes a header block of document identity and every
        /// filter in the request. The null-conditional reads let a request without
        /// ListCommentParamsDTO log empty values instead of throwing. Arrays are joined with
        /// commas, so Status of ["A","C"] logs as "Status: A,C".
        /// </summary>
        private FileLogger GetFileLogger(DocMarkUpParamsDTO docMarkUpParamsDto, string tempDir, Document document)
        {
            var flog = new FileLogger(tempDir, docMarkUpParamsDto.DocumentId.ToString(), _bsMgr.AppDir + "/data/log");
            flog.Log("---------------------------------------------------------------------------");
            flog.Log("Document ID:" + docMarkUpParamsDto.DocumentId);
            flog.Log("Review ID:" + document.ReviewId);
            flog.Log("Document Name:" + document.FileName);
            flog.Log("Document ServerVersion:" + document.ServerVersion);
            flog.Log("Time Start Processing:" + DateTime.Now);
            flog.Log("Status: " + (docMarkUpParamsDto.ListCommentParamsDTO?.Status != null ? string.Join(",", docMarkUpParamsDto.ListCommentParamsDTO.Status) : ""));
            flog.Log("CommentTypes: " + (docMarkUpParamsDto.ListCommentParamsDTO?.CommentTypes != null ? string.Join(",", docMarkUpParamsDto.ListCommentParamsDTO.CommentTypes) : ""));
            flog.Log("ExcludeGeneralComments: " + docMarkUpParamsDto.ListCommentParamsDTO?.ExcludeGeneralComments);
            flog.Log("GeneralCommentsOnly: " + docMarkUpParamsDto.ListCommentParamsDTO?.GeneralCommentsOnly);
            flog.Log("CommentCategories: " + (docMarkUpParamsDto.ListCommentParamsDTO?.CommentCategories != null ? string.Join(",", docMarkUpParamsDto.ListCommentParamsDTO.CommentCategories) : ""));
            flog.Log("Participant made a comment(SubjectID): " + (docMarkUpParamsDto.ListCommentParamsDTO?.SubjectIds != null ? string.Join(",", docMarkUpParamsDto.ListCommentParamsDTO.SubjectIds) : ""));
            flog.Log("Participant participated in discussion(SubjectID): " + (docMarkUpParamsDto.ListCommentParamsDTO?.ReplySubjectIds != null ? string.Join(",", docMarkUpParamsDto.ListCommentParamsDTO.ReplySubjectIds) : ""));
            flog.Log("Date: " + docMarkUpParamsDto.ListCommentParamsDTO?.UpdateDate);
            flog.Log("ShowTrackChange: " + docMarkUpParamsDto.ListCommentParamsDTO?.ShowTrackChange);
            return flog;
        }

        /// <summary>
        /// Fills the report parameters from the request and the caller before asking
        /// ReconReportGenerator for the report. When the request carries no ListCommentParamsDTO a
        /// new one is created. For a short report the category, type and status filters are
        /// replaced with empty arrays regardless of what the request held. The generator is called
        /// with links off, unformatted output and the Word-document flag set, and its out value is
        /// returned with the XML.
        /// </summary>
        private Tuple<XmlElement, string> GetRawReconReport(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, bool isShortReport)
        {
            var reportParams = docMarkUpParamsDto.ListCommentParamsDTO ?? new ListCommentParamsDTO();
            reportParams.DocumentId = docMarkUpParamsDto.DocumentId;
            reportParams.ReviewId = docMarkUpParamsDto.ReviewId;
            reportParams.ModificationCount = docMarkUpParamsDto.ModificationCount;
            reportParams.LoginContextSubjectId = loginContext.SubjectId;
            if (isShortReport)
            {
                reportParams.CommentCategories = new string[0];
                reportParams.CommentTypes = new string[0];
                reportParams.Status = new string[0];
            }

            string paragraphIdsToHighlight;
            var rawReconReportDataXml = _reconReportGenerator.GetReconcileReport(loginContext, reportParams, showLinks: false, unformatted: true, isWordDocument: true, docMarkUpParamsDto.CustomTag, out paragraphIdsToHighlight);

            return new Tuple<XmlElement, string>(rawReconReportDataXml, paragraphIdsToHighlight);
        }

        /// <summary>
        /// Builds the conversionOptions element passed to the file conversion manager, with
        /// lower-case boolean strings. DOCM, DOTM and DOTX always get saveAsDocx="true" and no
        /// saveAsRtf attribute. Every other format sets both flags from its own type: an RTF source
        /// yields saveAsDocx="false" and saveAsRtf="true", and a DOCX source the reverse.
        /// </summary>
        private static XmlElement GenerateOptionsElement(WordCustomSelection wcs, Document document)
        {
            var opts = new XmlDocument().CreateElement("conversionOptions");
            opts.SetAttribute("removeHidden", wcs.CleanDocument.ToString().ToLower(CultureInfo.InvariantCulture));
            if (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
            {
                opts.SetAttribute("saveAsDocx", true.ToString().ToLower(CultureInfo.InvariantCulture));
            }
            else
            {
                opts.SetAttribute("saveAsDocx", (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX).ToString().ToLower(CultureInfo.InvariantCulture));
                opts.SetAttribute("saveAsRtf", (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF).ToString().ToLower(CultureInfo.InvariantCulture));
            }

            return opts;
        }

        /// <summary>
        /// Produces the copy that goes into the all-documents folder, which is created if missing.
        /// For 4.2.0+ Word formats the in-process docoutput.docx is used as is. Otherwise
        /// docoutput.xml is converted again with saveAsDocx forced on, overwriting the attribute on
        /// the shared options element. The copy is named ObjectId_FileNameWithoutExtension.docx,
        /// and File.Copy without the overwrite flag throws if that name already exists.
        /// </summary>
        private string CreateCombinedReconReport(DocMarkUpParamsDTO docMarkUpParamsDto, IFileLogger flog, Document document, string tempDir, XmlElement optionsEl)
        {
            flog.Log("Adding into All Reconcile Temp Folder:" + DateTime.Now);
            if (!Directory.Exists(docMarkUpParamsDto.TemporaryDirectoryForAllReconcileReport))
            {
                Directory.CreateDirectory(docMarkUpParamsDto.TemporaryDirectoryForAllReconcileReport);
            }

            string outputFile;
            // Unlike the other version checks in this class, this list has no
            // FILE_FORMAT_MSWORD_DOT, so DOT documents take the conversion branch here.
            if (Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0 && 
            (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM 
                || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX))
            {
                outputFile = tempDir + "/docoutput.docx";
            }
            else
            {
                Log.Debug("GetReconReportAsWordDocumentContents: about to run file conversion for all reconcile report");
                optionsEl.SetAttribute("saveAsDocx", true.ToString());
                var outputFiles = _bsMgr.FileConversionManager.PerformFileConversion(flog, "MSWord.Reconcile", tempDir, new[] { new FileParameter(null, "docoutput.xml"), }, optionsEl);
                Log.Debug("GetReconReportAsWordDocumentContents: file conversion completed for all reconcile report");
                // Only the first file returned by the conversion is used.
                outputFile = tempDir + "/" + outputFiles[0].FileName;
            }

            File.Copy(outputFile, docMarkUpParamsDto.TemporaryDirectoryForAllReconcileReport + "/" + document.ObjectId + "_" + Path.GetFileNameWithoutExtension(document.FileName) + ".docx");
            return outputFile;
        }

        /// <summary>
        /// Turns docoutput.xml into the final file and returns its path. For 4.2.0+ Word formats
        /// the flat XML is packed in process into docoutput.docx and post-processed. Any source
        /// format other than DOCX is then passed through the file conversion manager to reach its
        /// own format. All other cases convert docoutput.xml directly with the manager, and the
        /// first returned file is the result.
        /// </summary>
        private string ConvertOutputToWordFormat(Document document, string tempDir, IFileLogger flog, XmlElement optionsEl)
        {
            string outputFile;
            if (Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0 && 
            (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX 
            || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM 
            || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX))
            {
                // The adapter is initialised with the plain MSWORD format whatever the source
                // format, because only its ToWord helper is needed here.
                var format = _bsMgr.FileFormatManager.GetFormat(FileFormatList.FILE_FORMAT_MSWORD);
                var adapter = new MSWordAdapter();
                adapter.Init(_bsMgr, format);

                Log.Debug("GetReconReportAsWordDocumentContents-Conversion to docx-Begin");
                var docoutput = XDocument.Load(tempDir + "/docoutput.xml");
                // Move-tracking markup is cleaned in the loaded XDocument before packaging, so the
                // packed docx never contains the uncleaned form.
                adapter.ToWord.CleanUpMoveTrackChange(docoutput);
                var tool = new OpcTransformTool();

                outputFile = tempDir + "/docoutput.docx";
                // XmlToOpc writes the package to outputFile. The next three steps each reopen that
                // file, so they must run after this call and each must close it before the next.
                tool.XmlToOpc(docoutput, outputFile);
                CleanUpCustomisedStylesAndAttributes(outputFile);
                AddImageParts(tempDir);

                Log.Debug("GetReconReportAsWordDocumentContents-Conversion to docx-End");
                tool.DecodeUris(outputFile);

                // The first test already covers DOCM, DOT, DOTM and DOTX, so every format except
                // DOCX is converted again from the packed docx.
                if ((document.FormatName != FileFormatList.FILE_FORMAT_MSWORD_DOCX) || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT
                        || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
                {
                    Log.Debug("GetReconReportAsWordDocumentContents-Conversion to doc-Begin");
                    var outputFiles = _bsMgr.FileConversionManager.PerformFileConversion(flog, "MSWord.Reconcile", tempDir, new[] { new FileParameter(null, "docoutput.docx"), }, optionsEl);
                    Log.Debug("GetReconReportAsWordDocumentContents-Conversion to doc-End");
                    outputFile = tempDir + "/" + outputFiles[0].FileName;
                }
            }
            else
            {
                Log.Debug("GetReconReportAsWordDocumentContents: about to run file conversion");
                var outputFiles = _bsMgr.FileConversionManager.PerformFileConversion(flog, "MSWord.Reconcile", tempDir, new[] { new FileParameter(null, "docoutput.xml"), }, optionsEl);
                Log.Debug("GetReconReportAsWordDocumentContents: file conversion completed");
                outputFile = tempDir + "/" + outputFiles[0].FileName;
            }

            return outputFile;
        }

        /// <summary>
        /// Runs the main report stylesheet and writes its output to interStream, which is
        /// docoutput.xml. The stylesheet name depends on version and format, and can be changed by
        /// an event handler and then by the XSLT resource manager. Parameters carry review and
        /// document details, the markup file path, flags, and the optional map file, which is
        /// copied into tempDir/DocFiles first. Word-family documents feed their stored wordml file
        /// as input; other formats feed an empty reconDocument element, so the stylesheet works
        /// from its parameters alone.
        /// </summary>
        private void BuildWordXmlDocument(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto,
                                          bool supportRichText, Document document, string markupFilename,
                                          bool showCommentNumber, string paragraphIdsToHighlight, IFileLogger flog, Stream interStream, string tempDir)
        {
            var resourceManager = new XSLTResourceManager();
            var xslDirectory = _bsMgr.ConfigDir + "/XSL/";

            var review = _bsMgr.GetReview(loginContext, docMarkUpParamsDto.ReviewId);
            var reviewTypeName = _bsMgr.GetReviewTypeName(loginContext, review.ReviewTypeId);
            XslCompiledTransform xslTransform;
            // The XSL file is chosen here. For a 4.2.0+ Word format, handlers of
            // ProcessXslEventArgs may replace the default name ReconcileReportAsDocx. Then a
            // non-empty entry from the resource manager under that name takes precedence. For
            // example, with no handler change and no resource entry the path becomes
            // ConfigDir/XSL/ReconcileReportAsDocx.xsl.
            if ((Utils.CompareVersionStrings(document.ServerVersion, "4.2.0") >= 0) && 
            (document.FormatName == FileFormatList.FILE_FORMAT_MSWORD || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX 
            || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM
            || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX))
            {
                var eventArgs = new ProcessXslEventArgs { ReviewTypeName = reviewTypeName, CustomTag = docMarkUpParamsDto.CustomTag, XslName = "ReconcileReportAsDocx" };
                _bsMgr.RaiseEvent(eventArgs);
                var overriddenXslName = resourceManager.GetResource(eventArgs.XslName);
                // The variable named xslDirectory accumulates the full file path of the
                // stylesheet, not a directory.
                xslDirectory += !string.IsNullOrEmpty(overriddenXslName) ? overriddenXslName : eventArgs.XslName;
            }
            else
            {
                var overriddenXslName1 = resourceManager.GetResource("ReconcileReportAsWord");
                xslDirectory += !string.IsNullOrEmpty(overriddenXslName1) ? overriddenXslName1 : "ReconcileReportAsWord";
            }

            xslDirectory += ".xsl";
            xslTransform = _xslTransformFactory.GetXslTransform(xslDirectory);

            var xslArgumentList = new XsltArgumentList();
            var docTitle = BSResource.BSResource306 + document.Title + " (" + document.FileName + ")";
            var mapFilesDirTemp = tempDir + "/DocFiles";
            Directory.CreateDirectory(mapFilesDirTemp);

            var mapFile = LocateMapFile(docMarkUpParamsDto, document);
            if (mapFile != null)
            {
                // The map file is copied out of the store under its store name so the stylesheet
                // can read it from a local path.
                var localMapFile = mapFilesDirTemp + "/" + mapFile;
                _bsMgr.FileStore.CopyFileOut(document.ObjectId, mapFile, localMapFile);
                xslArgumentList.AddParam("map1File", "", localMapFile);
            }

            xslArgumentList.AddParam("reviewTitle", "", review.Title);
            // This is the path of the temp file from ConvertXhtmlToWordXml, which must still exist
            // while Transform runs.
            xslArgumentList.AddParam("markUpFilename", "", markupFilename);
            xslArgumentList.AddParam("docFormatName", "", document.FormatName);
            xslArgumentList.AddParam("docDocumentType", "", document.DocumentType);
            xslArgumentList.AddParam("docTitle", "", docTitle);
            xslArgumentList.AddParam("docId", "", docMarkUpParamsDto.DocumentId);
            xslArgumentList.AddParam("supportRichText", "", supportRichText);
            xslArgumentList.AddParam("showCommentNumber", "", showCommentNumber);
            // The highlight parameter is only added when there is something to highlight, so the
            // stylesheet's own default applies otherwise.
            if (!string.IsNullOrEmpty(paragraphIdsToHighlight))
            {
                xslArgumentList.AddParam("paragraphIdsToHighlight", "", paragraphIdsToHighlight);
            }

            // The stylesheet receives "True" for an all-documents run and an empty string
            // otherwise.
            var generateAllReport = !string.IsNullOrEmpty(docMarkUpParamsDto.TemporaryDirectoryForAllReconcileReport) ? "True" : string.Empty;
            xslArgumentList.AddParam("generateAllReport", "", generateAllReport);
            // HasDelegates is set by GetReconReportAsWord before this method is reached, so that
            // assignment must stay ahead of the call chain.
            xslArgumentList.AddParam("hasDelegates", "", docMarkUpParamsDto.HasDelegates.ToString());

            var managerOfResources = new XSLTResourceManager();
            // Extension objects are registered under fixed namespace URIs, which the stylesheet
            // must use to call them.
            xslArgumentList.AddExtensionObject("urn:rmgr", managerOfResources);

            var functions = new XsltFunctions(_bsMgr.FileStore, document.ObjectId);
            xslArgumentList.AddExtensionObject("urn:ext", functions);

            // Unlike the 4.2.0 test above, this check ignores the server version: every
            // Word-family format, old or new, is transformed over its stored wordml file.
            if ((document.FormatName == FileFormatList.FILE_FORMAT_MSWORD || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_RTF || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM
                                                            || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOT || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM || document.FormatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX)
               )
            {
                // The wordml revision is chosen by the request's ModificationCount, so it matches
                // the version the report describes.
                using (var docoutputstream = _bsMgr.FileStore.GetFile(docMarkUpParamsDto.DocumentId, "wordml",
                    "1", docMarkUpParamsDto.ModificationCount))
                {
                    flog.Log("File Size:" + docoutputstream.Length);
                    var xpathDocument = new XPathDocument(docoutputstream);
                    xslTransform.Transform(xpathDocument, xslArgumentList, interStream);
                }
            }
            else
            {
                   // For formats with no stored wordml, a single empty reconDocument element is
                   // the whole input document.
                   var inputDoc = new XmlDocument();
                   var documentEl = inputDoc.CreateElement("reconDocument");
                   inputDoc.AppendChild(documentEl);
                   xslTransform.Transform(inputDoc, xslArgumentList, interStream);
            }
        }

        /// <summary>
        /// Opens the packed docx for editing and strips customised styles and attributes. It works
        /// on the glossary's style parts when a glossary exists, and always on the main document
        /// part. Each changed part is written back with PutXDocument before the package is disposed
        /// and saved.
        /// </summary>
        internal void CleanUpCustomisedStylesAndAttributes(string filename)
        {
            using (var outputDoc = WordprocessingDocument.Open(filename, true))
            {
                // Tracks whether any glossary style part was rewritten, so the glossary itself is
                // written back only in that case.
                bool saveStylePart = false;
                var glossary = outputDoc.MainDocumentPart.GlossaryDocumentPart;
                // Documents without a glossary yield null here, and both glossary steps are
                // skipped.
                var styleDefinitionPart = glossary?.StyleDefinitionsPart;
                if (styleDefinitionPart != null)
                {
                    var xDocument = styleDefinitionPart.GetXDocument();
                    WordMarkupProcessor.RemoveCustomisedStyles(xDocument);
                    WordMarkupProcessor.RemoveCustomisedAttributes(xDocument);
                    styleDefinitionPart.PutXDocument();

                    saveStylePart = true;
                }

                var stylesWithEffectsPart = glossary?.StylesWithEffectsPart;
                if (stylesWithEffectsPart != null)
                {
                    var xDocument = stylesWithEffectsPart.GetXDocument();
                    WordMarkupProcessor.RemoveCustomisedStyles(xDocument);
                    WordMarkupProcessor.RemoveCustomisedAttributes(xDocument);
                    stylesWithEffectsPart.PutXDocument();

                    saveStylePart = true;
                }

                if (saveStylePart)
                {
                    // save only if any of the Style part is modified
                    glossary.PutXDocument();
                }

                // The main part is always cleaned and written back, even when no glossary exists.
                WordMarkupProcessor.RemoveCustomisedAttributes(outputDoc.MainDocumentPart.GetXDocument());
                outputDoc.MainDocumentPart.PutXDocument();
            }
        }

        /// <summary>
        /// Post-processes tempDir/docoutput.docx: removes every w:dest attribute from the main
        /// part, then attaches five fixed images from ConfigDir/Resources/Images under fixed
        /// relationship ids. The main part is only written back when attributes were actually
        /// removed. The image files must exist in the resources directory, because a missing file
        /// throws when it is opened.
        /// </summary>
        private void AddImageParts(string tempDir)
        {
            var resourcesDir = _bsMgr.ConfigDir + "/Resources/Images/";
            using (var outputDoc = WordprocessingDocument.Open(tempDir + "/docoutput.docx", true))
            {
                var mainPart = outputDoc.MainDocumentPart;
                var xDocument = mainPart.GetXDocument();

                // Remove unwanted 'dest' attributes from the converted docx
                if (xDocument.Descendants().Attributes(W.dest).Any())
                {
                    xDocument.Descendants().Attributes(W.dest).Remove();
                    mainPart.PutXDocument();
                }

                CheckBeforeAddImagePart(mainPart, resourcesDir + "object.gif", "rId9991", ImagePartType.Gif);
                CheckBeforeAddImagePart(mainPart, resourcesDir + "picturebox.gif", "rId9992", ImagePartType.Gif);
                CheckBeforeAddImagePart(mainPart, resourcesDir + "like_depressed.png", "rId9993", ImagePartType.Png);
                CheckBeforeAddImagePart(mainPart, resourcesDir + "dislike_depressed.png", "rId9994", ImagePartType.Png);
                CheckBeforeAddImagePart(mainPart, resourcesDir + "WordControl.png", "rId9995", ImagePartType.Png);
            }
        }

        /// <summary>
        /// Adds one image part from disk and renames its relationship to newRelationshipId. If a
        /// part with that id is already related to the main part, nothing is added, so repeated
        /// calls never create a second part with the same id.
        /// </summary>
        private void CheckBeforeAddImagePart(MainDocumentPart mainPart, string imageFullPath, string newRelationshipId, ImagePartType partType)
        {
            // Add the image only if the relationId part don't exist in xlink
            if (mainPart.Parts.Any(x => x.RelationshipId.Equals(newRelationshipId)))
                return;

            ImagePart imagePart = mainPart.AddImagePart(partType);
            using (FileStream stream = new FileStream(imageFullPath, FileMode.Open, FileAccess.Read))
            {
                imagePart.FeedData(stream);
            }

            // AddImagePart assigns a generated id; renaming it afterwards gives the part the fixed
            // id that the checks above test for.
            mainPart.ChangeIdOfPart(imagePart, newRelationshipId);
        }


        /// <summary>
        /// Full report: the comment filters from the request are kept and described in the report
        /// parameter block.
        /// </summary>
        public void GetReconReportAsWord(LoginContext loginContext, XmlNode commentSelection,
            int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, Stream outputStream)
        {
            GetReconReportAsWord(loginContext, commentSelection, reviewId, supportRichText, paramDto, false, outputStream);
        }

        /// <summary>
        /// Short report: the raw report is fetched with empty category, type and status filters,
        /// and the parameter block is emitted without attributes.
        /// </summary>
        public void GetShortReconReportAsWord(LoginContext loginContext, XmlNode commentSelection,
            int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, Stream outputStream)
        {
            GetReconReportAsWord(loginContext, commentSelection, reviewId, supportRichText, paramDto, true, outputStream);
        }

        /// <summary>
        /// Assembles the summary XML in one XmlDocument and then hands off to the document
        /// pipeline. It adds the parameter block, review info, participant flags, one participant
        /// element per listed participant, elements for non-participant commenters, and metrics. It
        /// also sets paramDto.HasDelegates, which the main stylesheet later receives, so that
        /// assignment must run before the final call.
        /// </summary>
        private void GetReconReportAsWord(LoginContext loginContext, XmlNode commentSelection,
            int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, bool isShortReport, Stream outputStream)
        {
            var review = _bsMgr.GetReview(loginContext, reviewId);
            var reviewTypeName = _bsMgr.GetReviewTypeName(loginContext, review.ReviewTypeId);
            var participants = _bsMgr.ListParticipants(loginContext, reviewId, true);

            var xmlSummaryDoc = new XmlDocument();
            
            var reportParamEl = BuildReportParamElement(loginContext, commentSelection, reviewId, isShortReport, xmlSummaryDoc);
            var summaryEl = BuildSummaryElement(xmlSummaryDoc, review, participants);

            var participantsEl = xmlSummaryDoc.CreateElement("participants");
            summaryEl.AppendChild(participantsEl);

            bool reviewTime = _bsMgr.IsPermittedByConfiguration(loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.REVIEW, reviewId, "ReviewTime");
            // Each review-level switch is stored as "Y" or "N" on the participants element.
            participantsEl.SetAttribute("ReviewTime", reviewTime ? "Y" : "N");

            bool capacityEnabled = _bsMgr.IsCapacityEnabled(loginContext, reviewId);
            participantsEl.SetAttribute("isCapacityEnabled", capacityEnabled ? "Y" : "N");

            bool opinionEnabled = _bsMgr.IsOpinionEnabled(loginContext, reviewId);
            participantsEl.SetAttribute("isOpinionEnabled", opinionEnabled ? "Y" : "N");

            // Null when the caller is not a participant; ShowSubteamNames then decides from the
            // rest of its inputs.
            var myParticipant = participants.FirstOrDefault(p => p.SubjectId == loginContext.SubjectId);
            var showSubteamNames = Utils.ShowSubteamNames(_bsMgr, loginContext, review, myParticipant);

            foreach (var dto in participants)
            {
                AppendParticipantElement(loginContext, reviewId, paramDto, showSubteamNames, dto, reviewTypeName, xmlSummaryDoc, participantsEl);
            }

            // Any participant with a non-zero DelegatedBy sets the flag; with no participants it
            // is false.
            paramDto.HasDelegates = participants.Any(o => o.DelegatedBy != 0);

            // Runs after the real participants have been appended, so these extra entries follow
            // them in the participants element.
            AddFakeParticipantInfo(loginContext, reviewId, paramDto, participants, xmlSummaryDoc, participantsEl);

            BuildReviewMetricsValuesElement(loginContext, reviewId, xmlSummaryDoc, summaryEl);

            GetReconReportAsWordDocumentContents(loginContext, paramDto, supportRichText, isShortReport, summaryEl, reportParamEl, outputStream);
        }

        /// <summary>
        /// Adds a reviewmetricsvalues element with one name/value child per metric, in the order
        /// returned. When the review has no metric values nothing is added, not even an empty
        /// container.
        /// </summary>
        private void BuildReviewMetricsValuesElement(LoginContext loginContext, int reviewId, XmlDocument xmlSummaryDoc, XmlElement summaryEl)
        {
            var metricsValues = _bsMgr.ListReviewMetricsValues(loginContext, reviewId);
            if (!metricsValues.Any())
            {
                return;
            }

            var reviewMetricsValuesEl = xmlSummaryDoc.CreateElement("reviewmetricsvalues");
            summaryEl.AppendChild(reviewMetricsValuesEl);
            foreach (var metricsValue in metricsValues)
            {
                var metricsValueEl = xmlSummaryDoc.CreateElement("metricsvalue");
                metricsValueEl.SetAttribute("name", metricsValue.Name);
                metricsValueEl.SetAttribute("value", metricsValue.MetricsValue);
                reviewMetricsValuesEl.AppendChild(metricsValueEl);
            }
        }

        /// <summary>
        /// Requests head-comment counts for this document and revision, grouped by subject. Every
        /// subject in the result that is not in the participant list gets a participant element
        /// with isParticipant="N", status "n/a", zero review time and its comment count. The lookup
        /// is by subject id through a HashSet, so each stat is checked once.
        /// </summary>
        private void AddFakeParticipantInfo(LoginContext loginContext, int reviewId, DocMarkUpParamsDTO paramDto, ParticipantDTO[] participants, XmlDocument xmlSummaryDoc, XmlNode participantsEl)
        {
            //Collect fake participant(pc may have been deleted online) stats
            var cParams = new CommentStatsParamsDTO();
            cParams.ListCommentParamsDTO = new ListCommentParamsDTO();
            cParams.GroupBySubjectId = true;
            cParams.GroupByDocumentId = true;
            cParams.ListCommentParamsDTO.ReviewId = reviewId;
            cParams.ListCommentParamsDTO.DocumentId = paramDto.DocumentId;
            cParams.ListCommentParamsDTO.HeadCommentsOnly = true;
            cParams.ListCommentParamsDTO.ModificationCount = paramDto.ModificationCount;
            
            var participantSubjectIds = new HashSet<int>(participants.Select(o => o.SubjectId));
            var stats = _bsMgr.GetCommentStats(loginContext, cParams);
            foreach (var stat in stats.Where(o => !participantSubjectIds.Contains(o.SubjectId)))
            {
                var subject = _bsMgr.GetSubject(loginContext, stat.SubjectId, false);
                var fakeParticipantEl = xmlSummaryDoc.CreateElement("participant");
                fakeParticipantEl.SetAttribute("name", subject.FullName);
                fakeParticipantEl.SetAttribute("status", "n/a");
                fakeParticipantEl.SetAttribute("role", "");
                fakeParticipantEl.SetAttribute("capacity", "");
                fakeParticipantEl.SetAttribute("opinion", "");
                fakeParticipantEl.SetAttribute("summary", "");
                fakeParticipantEl.SetAttribute("subjectId", stat.SubjectId.ToString());
                fakeParticipantEl.SetAttribute("isParticipant", "N");
                fakeParticipantEl.SetAttribute("reviewTime", "0");
                fakeParticipantEl.SetAttribute("numComments", stat.Count.ToString());
                participantsEl.AppendChild(fakeParticipantEl);
            }
        }

        /// <summary>
        /// Builds one participant element. The name optionally carries subteam names and a trailing
        /// sigma per sub-review, the status code becomes its description, and the manager-delegator
        /// role gets a suffix. The comment count is the first stat's Count, or 0 when the
        /// participant has no head comments on this document.
        /// </summary>
        private void AppendParticipantElement(LoginContext loginContext, int reviewId, DocMarkUpParamsDTO paramDto, bool showSubteamNames, ParticipantDTO dto, string reviewTypeName, XmlDocument xmlSummaryDoc, XmlNode participantsEl)
        {
            var fullName = showSubteamNames ? Utils.FormatFullNameAndSubteams(dto.SubjectDTO.FullName, dto.SubteamList) : dto.SubjectDTO.FullName;
            var status = _bsMgr.StatusCodes.GetStatusCodeDesc("P", dto.Status);

            var singleCParams = GetCommentStats(loginContext, reviewId, paramDto, dto, reviewTypeName);
            var numComments = singleCParams.Length != 0 ? singleCParams[0].Count : 0;

            var role = dto.Role;
            if (dto.ManagerDelegator)
            {
                role = role + " (" + DelegationResource.ManagerDelegatorIndicator + ")";
            }

            fullName = AppendFullNameFromSubReview(loginContext, reviewId, dto, fullName);

            var participantEl = SetParticipantElement(loginContext, dto, xmlSummaryDoc, fullName, status, role, numComments);
            participantsEl.AppendChild(participantEl);
        }

        /// <summary>
        /// Asks for the head-comment count of one participant on this document and revision,
        /// grouped by subject and document. Before the query, a SetParticipantParamEventArgs event
        /// lets handlers change the document-grouping flag and the document id. Their values are
        /// copied back, so a handler can widen or redirect the count.
        /// </summary>
        internal CommentStatsDTO[] GetCommentStats(LoginContext loginContext, int reviewId, DocMarkUpParamsDTO paramDto, ParticipantDTO dto, string reviewTypeName)
        {
            var cParams = new CommentStatsParamsDTO();
            cParams.ListCommentParamsDTO = new ListCommentParamsDTO();
            cParams.GroupBySubjectId = true;
            cParams.GroupByDocumentId = true;
            cParams.ListCommentParamsDTO.ReviewId = reviewId;
            cParams.ListCommentParamsDTO.DocumentId = paramDto.DocumentId;
            cParams.ListCommentParamsDTO.HeadCommentsOnly = true;
            cParams.ListCommentParamsDTO.SubjectIds = new[] { dto.SubjectId };
            cParams.ListCommentParamsDTO.ModificationCount = paramDto.ModificationCount;
       
            var setParticipantParamEventArgs = new SetParticipantParamEventArgs
            {
                ReviewTypeName = reviewTypeName,
                CustomTag = paramDto.CustomTag,
                GroupByDocumentId = cParams.GroupByDocumentId,
                DocumentId = cParams.ListCommentParamsDTO.DocumentId
            };

            _bsMgr.RaiseEvent(setParticipantParamEventArgs);
            cParams.GroupByDocumentId = setParticipantParamEventArgs.GroupByDocumentId;
            cParams.ListCommentParamsDTO.DocumentId = setParticipantParamEventArgs.DocumentId;

            return _bsMgr.GetCommentStats(loginContext, cParams);
        }

        /// <summary>
        /// Appends one " Σ" per sub-review the participant is in. For example, a count of 2 turns
        /// "Ann" into "Ann Σ Σ"; a count of 0 leaves the name unchanged.
        /// </summary>
        internal string AppendFullNameFromSubReview(LoginContext loginContext, int reviewId, ParticipantDTO dto, string fullName)
        {
            var count = _bsMgr.GetParticipantsSubReviewCountByReviewId(loginContext, dto.SubjectDTO.ObjectId, reviewId, false);
            if (count != 0)
            {
                var buffer = new StringBuilder();
                //We need to add the Uppercase Sigma symbol next to Subreview Participants
                for (var i = 0; i < count; i++)
                {
                    buffer.Append(HttpUtility.HtmlDecode(" &#931;"));
                }

                fullName = fullName + buffer;
            }

            return fullName;
        }

        /// <summary>
        /// Writes the participant attributes the stylesheet reads. updateDate is omitted when the
        /// participant's status is "N". delegatedByText is always present, holding an empty string
        /// when the participant was not delegated.
        /// </summary>
        internal XmlElement SetParticipantElement(LoginContext loginContext, ParticipantDTO dto, XmlDocument xmlSummaryDoc, string fullName, string status, string role, int numComments)
        {
            var participantEl = xmlSummaryDoc.CreateElement("participant");
            participantEl.SetAttribute("name", fullName);
            participantEl.SetAttribute("status", status);
            participantEl.SetAttribute("role", role);
            participantEl.SetAttribute("capacity", dto.Capacity);
            participantEl.SetAttribute("opinion", dto.Opinion);
            participantEl.SetAttribute("summary", dto.Summary);
            participantEl.SetAttribute("subjectId", dto.SubjectId.ToString());
            participantEl.SetAttribute("isParticipant", "Y");
            participantEl.SetAttribute("reviewTime", dto.ReviewTime.ToString());
            participantEl.SetAttribute("numComments", numComments.ToString());
            //Format updateDate
            if (dto.Status != "N")
            {
                participantEl.SetAttribute("updateDate", _bsMgr.FormatDateForDisplay(loginContext, dto.UpdateDate, true));
            }

            var delegatedByText = string.Empty;
            if (dto.DelegatedBy != 0)
            {
                delegatedByText = _bsMgr.GetDelegatedByText(loginContext, dto.DelegatedBy);
            }

            participantEl.SetAttribute("delegatedByText", delegatedByText);

            return participantEl;
        }

        /// <summary>
        /// Builds the summary element with one summaryInfo child. Dates are formatted only when the
        /// review status makes them meaningful: the start date is blank for statuses N, H and S,
        /// the closed date is filled only for C and T, and the completed date only for T.
        /// totalReviewTime sums ReviewTime over the listed participants only, not over the extra
        /// commenters added later.
        /// </summary>
        private XmlElement BuildSummaryElement(XmlDocument xmlSummaryDoc, ReviewDTO reviewDto, ParticipantDTO[] participants)
        {
            var summaryEl = xmlSummaryDoc.CreateElement("summary");
            //----Create element summaryInfo-------------------------------------------------------
            var summaryInfoEl = xmlSummaryDoc.CreateElement("summaryInfo");
            summaryInfoEl.SetAttribute("title", reviewDto.Title);
            summaryInfoEl.SetAttribute("reviewId", reviewDto.ObjectId.ToString());
            summaryInfoEl.SetAttribute("description", reviewDto.Description);
            summaryInfoEl.SetAttribute("startDate",
                (reviewDto.Status == "N" || reviewDto.Status == "H" ||
                 reviewDto.Status == "S") ? "" : _bsMgr.FormatDateForDisplay(reviewDto.StartDate, true));
            summaryInfoEl.SetAttribute("endDate", _bsMgr.FormatDateForDisplay(reviewDto.EndDate, true));
            summaryInfoEl.SetAttribute("closedOutDate",
                (reviewDto.Status == "C" || reviewDto.Status == "T")
                    ? _bsMgr.FormatDateForDisplay(reviewDto.CloseDate, true)
                    : "");
            summaryInfoEl.SetAttribute("completedDate",
                (reviewDto.Status == "T") ? _bsMgr.FormatDateForDisplay(reviewDto.CompleteDate, true) : "");
            summaryInfoEl.SetAttribute("status", _bsMgr.StatusCodes.GetStatusCodeDesc("R", reviewDto.Status));
            var reviewTime = participants.Sum(o => o.ReviewTime);
            summaryInfoEl.SetAttribute("totalReviewTime", reviewTime.ToString());

            summaryEl.AppendChild(summaryInfoEl);
            return summaryEl;
        }

        /// <summary>
        /// Turns the comment selection into a reportparam element with one reportparamInfo child.
        /// The lookups in GetReportParams always run, but for a short report their results are
        /// dropped and reportparamInfo is appended with no attributes.
        /// </summary>
        private XmlElement BuildReportParamElement(LoginContext loginContext, XmlNode commentSelection, int reviewId, bool isShortReport, XmlDocument xmlSummaryDoc)
        {
            GetReportParams(loginContext, reviewId, commentSelection, out string documentParam,
                out string statusParam,
                out string commentTypeParam, out string commentCategoryParam, out string participantParam,
                out string participantParamDesc,
                out string dateParam, out string showTrackChangeParam,
                out string reportParamVisible);

            var reportParamEl = xmlSummaryDoc.CreateElement("reportparam");
            var reportParamInfo = xmlSummaryDoc.CreateElement("reportparamInfo");
            if (!isShortReport)
            {
                reportParamInfo.SetAttribute("Document", documentParam);
                reportParamInfo.SetAttribute("Status", statusParam);
                reportParamInfo.SetAttribute("CommentType", commentTypeParam);
                reportParamInfo.SetAttribute("CommentCategory", commentCategoryParam);
                reportParamInfo.SetAttribute("Participant", participantParam);
                reportParamInfo.SetAttribute("ParticipantDesc", participantParamDesc);
                reportParamInfo.SetAttribute("Date", dateParam);
                reportParamInfo.SetAttribute("ShowTrackChanges", showTrackChangeParam);
                reportParamInfo.SetAttribute("reportParamVisible",  reportParamVisible);
            }
            reportParamEl.AppendChild(reportParamInfo);
            return reportParamEl;
        }

        /// <summary>
        /// Loads the merged markup and applies a conversion stylesheet into a new temp file, whose
        /// path is returned for the caller to delete. The same 4.2.0 and Word-format test as
        /// elsewhere selects xhtml2Word.xsl; any other case uses html2Word.xsl. On the xhtml2Word
        /// route the result is reloaded so the MSWord adapter can insert non-editable map content
        /// before it is saved back.
        /// </summary>
        private string ConvertXhtmlToWordXml(DocMarkUpParamsDTO docMarkUpParamsDto, string inputFile, string formatName, string serverVersion)
        {
            var xmlFinalDoc = new XmlDocument();
            xmlFinalDoc.PreserveWhitespace = true;
            xmlFinalDoc.Load(inputFile);

            if (Log.IsDebugEnabled)
            {
                try
                {
                    Log.Debug("RegenerateReconcileMarkup: before running html2word:\r\n" + XmlUtils.PrettyPrint(xmlFinalDoc));
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            var word2007 = (Utils.CompareVersionStrings(serverVersion, "4.2.0") >= 0) && (formatName == FileFormatList.FILE_FORMAT_MSWORD || formatName == FileFormatList.FILE_FORMAT_MSWORD_DOCX 
               || formatName == FileFormatList.FILE_FORMAT_MSWORD_RTF || formatName == FileFormatList.FILE_FORMAT_MSWORD_DOCM 
               || formatName == FileFormatList.FILE_FORMAT_MSWORD_DOT || formatName == FileFormatList.FILE_FORMAT_MSWORD_DOTM || formatName == FileFormatList.FILE_FORMAT_MSWORD_DOTX);

            string xhtml2WordTransformPath;
            if (word2007)
            {
                xhtml2WordTransformPath = _bsMgr.ConfigDir + "/XSL/xhtml2Word.xsl";
            }
            else
            {
                xhtml2WordTransformPath = _bsMgr.ConfigDir + "/XSL/html2Word.xsl";
            }

            var xslt = new XslCompiledTransform();
            // XsltSettings(true, false) enables the XSLT document() function and leaves embedded
            // script disabled; the URL resolver lets the stylesheet load external resources.
            xslt.Load(xhtml2WordTransformPath, new XsltSettings(true, false), new XmlUrlResolver());

            Log.Debug("starting transform " + xhtml2WordTransformPath);

            var convertedFile = _bsMgr.GetTempFilename("Rmarkup", "xml");
            xslt.Transform(inputFile, convertedFile);
            
            Log.Debug("transform " + xhtml2WordTransformPath + "completed");

            if (word2007)
            {
                var format = _bsMgr.FileFormatManager.GetFormat(FileFormatList.FILE_FORMAT_MSWORD);
                var adapter = new MSWordAdapter();
                adapter.Init(_bsMgr, format);
                var xDoc = new XmlDocument();
                xDoc.Load(convertedFile);
                adapter.ToWord.InsertMap3NonEditableContents(xDoc, docMarkUpParamsDto);
                xDoc.Save(convertedFile);
            }

            return convertedFile;
        }

        /// <summary>
        /// Produces the human-readable filter descriptions shown in the report. It reads the first
        /// attribute of each child under commentSelection/commentSelection, so the node passed in
        /// must be the parent of that element. A null selection leaves every output as an empty
        /// string. A default selection sets only reportParamVisible to "N" and leaves the rest
        /// empty.
        /// </summary>
        private void GetReportParams(LoginContext loginContext, int reviewId, XmlNode commentSelection,
            out string documentParam, out string statusParam, out string commentTypeParam,
            out string commentCategoryParam, out string participantParam, out string participantParamDesc, out string dateParam,
            out string showTrackChangeParam, out string reportParamVisible)
        {
            reportParamVisible = "";
            documentParam = "";
            statusParam = "";
            commentTypeParam = "";
            commentCategoryParam = "";
            participantParam = "";
            dateParam = "";
            showTrackChangeParam = "";
            participantParamDesc = "";

            if (commentSelection == null)
                return;

            if (commentSelection.SelectSingleNode("commentSelection/IsDefault").Attributes[0].Value == "True")
                reportParamVisible = "N";
            else
            {
                reportParamVisible = "Y";
                // When the flag is "True", the titles of the listed documents are joined with ";
                // "; otherwise all documents are meant and "ALL" is shown.
                if ((commentSelection.SelectSingleNode("commentSelection/DocumentIds").Attributes[0].Value == "True"))
                {
                    foreach (XmlNode dn in commentSelection.SelectSingleNode("commentSelection/DocumentIds").ChildNodes)
                    {
                        string docId = dn.Attributes[0].Value;
                        var docDto = _bsMgr.GetDocument(loginContext, int.Parse(docId), reviewId);
                        if (documentParam == "")
                            documentParam = docDto.Title;
                        else
                            documentParam = documentParam + "; " + docDto.Title;
                    }
                }
                else
                    documentParam = "ALL";

                // All four statuses selected collapses to "ALL". Otherwise the selected ones are
                // joined in a fixed order, for example Accepted and Merged only gives "Accepted;
                // Merged", and nothing selected gives an empty string.
                if (commentSelection.SelectSingleNode("commentSelection/StatusAccepted").Attributes[0].Value == "True"
                    && commentSelection.SelectSingleNode("commentSelection/StatusClosed").Attributes[0].Value == "True"
                    && commentSelection.SelectSingleNode("commentSelection/StatusMerged").Attributes[0].Value == "True"
                    && commentSelection.SelectSingleNode("commentSelection/StatusOpen").Attributes[0].Value == "True")
                    statusParam = "ALL";
                else
                {
                    statusParam = (commentSelection.SelectSingleNode("commentSelection/StatusAccepted").Attributes[0].Value == "True") ? "Accepted" : "";
                    statusParam = statusParam + ((commentSelection.SelectSingleNode("commentSelection/StatusClosed").Attributes[0].Value == "True") ? ((statusParam != "") ? "; Closed" : "Closed") : "");
                    statusParam = statusParam + ((commentSelection.SelectSingleNode("commentSelection/StatusMerged").Attributes[0].Value == "True") ? ((statusParam != "") ? "; Merged" : "Merged") : "");
                    statusParam = statusParam + ((commentSelection.SelectSingleNode("commentSelection/StatusOpen").Attributes[0].Value == "True") ? ((statusParam != "") ? "; Open" : "Open") : "");
                }

                // Same scheme as statuses: all three types give "ALL"; otherwise, for example,
                // General and Change give "General; Proposed Change".
                if (commentSelection.SelectSingleNode("commentSelection/TypeGeneral").Attributes[0].Value == "True"
                    && commentSelection.SelectSingleNode("commentSelection/TypeComment").Attributes[0].Value == "True"
                    && commentSelection.SelectSingleNode("commentSelection/TypeChange").Attributes[0].Value == "True")
                    commentTypeParam = "ALL";
                else
                {
                    commentTypeParam = (commentSelection.SelectSingleNode("commentSelection/TypeGeneral").Attributes[0].Value == "True") ? "General" : "";
                    commentTypeParam = commentTypeParam + ((commentSelection.SelectSingleNode("commentSelection/TypeComment").Attributes[0].Value == "True") ? ((commentTypeParam != "") ? "; Comment" : "Comment") : "");
                    commentTypeParam = commentTypeParam + ((commentSelection.SelectSingleNode("commentSelection/TypeChange").Attributes[0].Value == "True") ? ((commentTypeParam != "") ? "; Proposed Change" : "Proposed Change") : "");

                }

                // Listed categories are joined with "; ", and every blank category is shown once
                // as "blank". For example, the values A, blank, B, blank give "A; blank; B".
                if ((commentSelection.SelectSingleNode("commentSelection/CommentCategories").Attributes[0].Value == "True"))
                {
                    var comCategoryDescs = new StringBuilder();
                    foreach (XmlNode dn in commentSelection.SelectSingleNode("commentSelection/CommentCategories").ChildNodes)
                    {
                        string comCategoryValue = dn.Attributes[0].Value;
                        if (SharedUtils.IsBlankCategory(comCategoryValue))
                        {
                            if (!comCategoryDescs.ToString().Contains("blank"))
                            {
                                if (comCategoryDescs.ToString().Length > 0)
                                {
                                    comCategoryDescs.Append("; ");
                                }
                                comCategoryDescs.Append("blank");
                            }
                        }
                        else
                        {
                            if (comCategoryDescs.ToString().Length > 0)
                            {
                                comCategoryDescs.Append("; ");
                            }
                            comCategoryDescs.Append(comCategoryValue);
                        }
                    }
                    commentCategoryParam = comCategoryDescs.ToString();
                }
                else
                    commentCategoryParam = "ALL";

                // Selected participants are listed by full name, joined with "; ", in the order
                // given; otherwise "ALL".
                if ((commentSelection.SelectSingleNode("commentSelection/SubjectIds").Attributes[0].Value == "True"))
                {
                    foreach (XmlNode dn in commentSelection.SelectSingleNode("commentSelection/SubjectIds").ChildNodes)
                    {
                        string subjectId = dn.Attributes[0].Value;
                        var subjectDto = _bsMgr.GetSubject(loginContext, int.Parse(subjectId), false);
                        if (participantParam == "")
                            participantParam = subjectDto.FullName;
                        else
                            participantParam = participantParam + "; " + subjectDto.FullName;
                    }
                }
                else
                {
                    participantParam = "ALL";
                }
                
                if ((commentSelection.SelectSingleNode("commentSelection/IncludeReplies").Attributes[0].Value == "False"))
                {
                    participantParamDesc = "Made a comment";
                }
                else
                {
                    participantParamDesc = "Participated in discussion";
                }
                
                // DateTime.MinValue means no date filter and is shown as "-"; any other value is
                // formatted for the caller's display settings.
                if (Convert.ToDateTime(commentSelection.SelectSingleNode("commentSelection/UpdateDate").Attributes[0].Value) != DateTime.MinValue)
                    dateParam = _bsMgr.FormatDateForDisplay(loginContext, Convert.ToDateTime(commentSelection.SelectSingleNode("commentSelection/UpdateDate").Attributes[0].Value), true);
                else
                    dateParam = "-";

                if (commentSelection.SelectSingleNode("commentSelection/ShowTrackChange").Attributes[0].Value == "True")
                    showTrackChangeParam = "Yes";
                else
                    showTrackChangeParam = "No";
            }
        }
    }
}
