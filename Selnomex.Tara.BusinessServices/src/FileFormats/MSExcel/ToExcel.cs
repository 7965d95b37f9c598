/*
 * Produces the downloadable copy of a reviewed Excel document, with the review results written
 * into the workbook. GetExcelDocumentContents copies the stored original into a temporary folder,
 * has legacy formats converted to an Open XML workbook, and calls AddMarkup. AddMarkup gathers the
 * paragraph comments and turns each into a paragraph element of an XML markup document through
 * AddMarkupForParagraph and RenderParagraph. ProcessMarkupFile saves that document, and
 * ProcessWorkbook then walks each worksheet: it rewrites cells from accepted changes, strikes
 * through dependent formula cells and attaches cell comments built by RenderComment. Finally
 * legacy formats are converted back, and the file is copied to the output stream and optionally to
 * a zip staging folder.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using BusinessObjects;
    using Common;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using Selnomex.Tara.BSInterface;
    using Selnomex.Tara.BSInterface.DTOs;
    using Rdb;
    using Shared;
    using Shared.FileFormats.MSExcel;
    using Shared.XmlDiff;
    using TaraServiceIntf;
    using Comment = Selnomex.Tara.BusinessServices.BusinessObjects.Comment;

    /// <summary>
    /// Keeps only the three readonly collaborators below; everything a single download needs, such
    /// as the temporary directory, the markup file and the opened workbook, lives in the locals and
    /// parameters of one call.
    /// </summary>
    public class ToExcel
    {
        /// <summary>Get an instance of the logger</summary>
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Supplies temporary file names, the file conversion manager, the comment, user and
        /// culture managers, and the file store.
        /// </summary>
        private readonly BSManager _bsMgr;
        /// <summary>
        /// Used to look up the stored original's file name and to copy that file out into the
        /// temporary directory.
        /// </summary>
        private readonly FileStorage.FileStore _fileStore;
        /// <summary>
        /// Used only to read the worksheet table of contents that feeds the document map in
        /// AddMarkup.
        /// </summary>
        private readonly MSExcelAdapter _msExcelAdapter;

        public ToExcel(MSExcelAdapter msExcelAdapter, BSManager bsMgr)
        {
            this._msExcelAdapter = msExcelAdapter;
            this._bsMgr = bsMgr;
            // Read once here, so the instance keeps the file store the manager held at
            // construction time.
            this._fileStore = this._bsMgr.FileStore;
        }

        /// <summary>
        /// This function perform file conversion when download
        /// </summary>
        /// <param name="document"></param>
        /// <param name="review"></param>
        /// <param name="callerSubjectIds"></param>
        /// <param name="docMarkUpParamsDto"></param>
        /// <param name="outputStream"></param>
        public void GetExcelDocumentContents(Document document, Review review, int[] callerSubjectIds,
                                                DocMarkUpParamsDTO docMarkUpParamsDto, Stream outputStream)
        {
            // Every intermediate file of this download lives in this directory. It is removed at
            // the end of the success path, while on failure it is kept and its path is written to
            // the log.
            var tempDir = this._bsMgr.GetTempFilename("docoutput", "dir");
            Directory.CreateDirectory(tempDir);

            // Per-download log keyed by the document id and given the application's data/log
            // folder; the catch block saves it with the 'download' label.
            var flog = new FileLogger(tempDir, docMarkUpParamsDto.DocumentId.ToString(),
                                      this._bsMgr.AppDir + "/data/log");

            flog.Log("---------------------------------------------------------------------------");
            flog.Log("Document ID:" + docMarkUpParamsDto.DocumentId);
            flog.Log("Review ID:" + document.ReviewId);
            flog.Log("Review Name:" + review.Title);
            flog.Log("Document Name:" + document.FileName);

            try
            {
                flog.Log("Time Start AddMarkup Processing:" + DateTime.Now);
                // Looks up the stored name of the original ('orig', '1') for the requested
                // modification count; its extension decides both conversions below.
                var fileName = this._fileStore.GetFileName(docMarkUpParamsDto.DocumentId, "orig",
                                                            "1", docMarkUpParamsDto.ModificationCount);
                var fileExtensionInLowerCase = GetFileExtension(fileName);

                // For .xls, .xla, .xlt and .xlsb this returns the path of a converted workbook;
                // for any other extension it returns the plain copy.
                var excelFile = this.CopyOriginalFileFromFileStore(docMarkUpParamsDto, fileExtensionInLowerCase,
                                                                    flog, fileName, tempDir);

                // A null CustomSelection gives the default selection settings.
                var excelCustomSelection = docMarkUpParamsDto.CustomSelection != null
                                                ? new ExcelCustomSelection(docMarkUpParamsDto.CustomSelection)
                                                : new ExcelCustomSelection();

                // Edits excelFile in place and returns nothing, so the same path serves as the
                // result below.
                this.AddMarkup(document, callerSubjectIds, excelFile, docMarkUpParamsDto, excelCustomSelection);
                flog.Log("Time Stop AddMarkup Processing:" + DateTime.Now);

                string outputFile;
                // Only these three legacy extensions are converted back. For example, FormatName
                // 'MSExcelXlsb' yields saveAsXlsb='true' and the other two 'false', because
                // bool.ToString gives 'True' or 'False', which is then lowercased.
                if (fileExtensionInLowerCase == ".xls"
                    || fileExtensionInLowerCase == ".xlt"
                    || fileExtensionInLowerCase == ".xlsb")
                {
                    // The element comes from a throwaway XmlDocument and is never attached to it;
                    // it only carries attributes to the converter.
                    var conversionOptions = new XmlDocument().CreateElement("conversionOptions");
                    conversionOptions.SetAttribute("saveAsXlsx",
                                                   (document.FormatName == "MSExcelXlsx").ToString()
                                                                            .ToLower(CultureInfo.InvariantCulture));

                    conversionOptions.SetAttribute("saveAsXlsb",
                                                   (document.FormatName == "MSExcelXlsb").ToString()
                                                                            .ToLower(CultureInfo.InvariantCulture));

                    conversionOptions.SetAttribute("saveAsXlt",
                                                   (document.FormatName == "MSExcelXlt").ToString()
                                                                            .ToLower(CultureInfo.InvariantCulture));
                    flog.Log("MsExcelAdapter.SaveAsXls Document-Take the xlsx format direct");
                    // The reconcile step runs in tempDir on the marked-up file, and the first
                    // returned parameter names the file it wrote.
                    var outputFileParams =
                        this._bsMgr.FileConversionManager.PerformFileConversion(flog,
                                                                    "MSExcel.Reconcile",
                                                                    tempDir,
                                                                    new[] { new FileParameter(null, Path.GetFileName(excelFile)) },
                                                                    conversionOptions);
                    outputFile = tempDir + "/" + outputFileParams[0].FileName;

                    flog.Log("MsExcelAdapter.PrepareDocument-Converting xlsx to xls file-End");
                }
                else
                {
                    // Open XML formats are streamed exactly as marked up, with no reconversion.
                    outputFile = excelFile;
                }
                    
                // Optional side copy for a multi-document zip, named object id, underscore and
                // original file name: 17 and 'Budget.xlsx' give '17_Budget.xlsx'. File.Copy
                // without overwrite throws if that name already exists, and the exception is then
                // handled by the catch below.
                if (!string.IsNullOrEmpty(docMarkUpParamsDto.TemporaryDirectoryForZip))
                {
                    flog.Log("Adding into Zip File:" + DateTime.Now);
                    if (!Directory.Exists(docMarkUpParamsDto.TemporaryDirectoryForZip))
                    {
                        Directory.CreateDirectory(docMarkUpParamsDto.TemporaryDirectoryForZip);
                    }

                    File.Copy(outputFile,
                                docMarkUpParamsDto.TemporaryDirectoryForZip + "/" + document.ObjectId + "_"
                                + document.FileName);
                }
                // The output is read only after all conversions, so the caller receives the file
                // in its final format.
                using (var fileStream = new FileStream(outputFile, FileMode.Open))
                {
                    Utils.CopyStream(fileStream, outputStream);
                }

                flog.Log("Time Stop Processing:" + DateTime.Now);
                Utils.DeleteDirectorySilent(tempDir);
            }
            catch (Exception exp)
            {
                // On this path the temporary directory is not deleted, so its path is logged for
                // inspection before the exception is rethrown unchanged.
                flog.Log("Temp Directory:" + tempDir);
                flog.Log("Exception:" + exp);
                flog.SaveLog("download");
                throw;
            }
        }

        private string CopyOriginalFileFromFileStore(DocMarkUpParamsDTO docMarkUpParamsDto, string fileExtension, IFileLogger flog,
                                                        string docFilename, string tempDir)
        {
            // Document id 42 with extension '.xls' gives '{tempDir}/42.orig.xls'.
            var excelFile = $"{tempDir}/{docMarkUpParamsDto.DocumentId}.orig{fileExtension}";
            this._fileStore.CopyFileOut(docMarkUpParamsDto.DocumentId, docFilename, excelFile);

            // These are binary formats that the Open XML SDK cannot open. .xla is prepared here
            // but is not in the reconcile list in GetExcelDocumentContents.
            var excelFileExtensions = new[]
                                            {
                                                ".xls",
                                                ".xla",
                                                ".xlt",
                                                ".xlsb"
                                            };

            // The extension arrives lowercased from GetFileExtension, so an original named '.XLS'
            // still matches.
            if (!excelFileExtensions.Contains(fileExtension))
            {
                flog.Log("MsExcelAdapter.PrepareDocument-Take the xlsx format direct");
                return excelFile;
            }

            flog.Log("MsExcelAdapter.PrepareDocument-Converting Excel to xlsx file-Begin");

            // The prepare step receives an empty conversionOptions element, that is, no options.
            var prepareDocumentsParams = new XmlDocument().CreateElement("conversionOptions");

            // The first returned parameter names the converted file that the converter wrote into
            // tempDir.
            var outputFileParams =
                this._bsMgr.FileConversionManager.PerformFileConversion(flog,
                                                            "MSExcel.Prepare",
                                                            tempDir,
                                                            new[] { new FileParameter(null, Path.GetFileName(excelFile)) },
                                                            prepareDocumentsParams);
            flog.Log("MsExcelAdapter.PrepareDocument-Converting Excel to xlsx file-End");
            return tempDir + "/" + outputFileParams[0].FileName;
        }

        private static string GetFileExtension(string docFilename)
        {
            // Path.GetExtension keeps the dot, so 'Report.XLSX' gives '.xlsx'. It returns an empty
            // string for a name without an extension and null only for a null name, which the ?.
            // passes through.
            return Path.GetExtension(docFilename)?.ToLower(CultureInfo.InvariantCulture).Trim();
        }

        /// <summary>
        /// Builds a markup XML with comments, subjects and reconcileSubjects children, plus an
        /// optional copy of the custom selection, then hands it to ProcessMarkupFile. Only
        /// comments/paragraph is read back later; the subject lists travel only inside the saved
        /// file. When ShowMarkup is false the markup and the formula reference list stay empty, yet
        /// the workbook is still opened, saved and flagged for recalculation.
        /// </summary>
        private void AddMarkup(Document document, int[] callerSubjectIds, string excelFile, DocMarkUpParamsDTO docMarkUpParamsDto,
                                ExcelCustomSelection ecs)
        {
            // The check uses the local copy's extension. CopyOriginalFileFromFileStore does not
            // convert .csv, so such a download is streamed back without markup.
            if (Path.GetExtension(excelFile).ToLower() == ".csv")
                return; //can't deal with OLE files, and CSV files must be saved as an older excel type for this task.

            // Accepted dates and numbers are parsed with the settings of the manager's default
            // culture.
            var userCulture = this._bsMgr.CultureManager.DefaultCulture.CultureName;
            var cultureInfo = ExcelUtils.GetCurrentCultureSettings(userCulture);

            // Only its map loading and its paragraph text lookup are used in this class.
            var mapGenerator = new MapGenerator(this._bsMgr, null, null, null);
            var xmlMarkupDocument = new XmlDocument();
            var rootNode = xmlMarkupDocument.CreateElement("markup");
            xmlMarkupDocument.AppendChild(rootNode);
            var commentsNode = xmlMarkupDocument.CreateElement("comments");
            rootNode.AppendChild(commentsNode);
            var subjectsNode = xmlMarkupDocument.CreateElement("subjects");
            rootNode.AppendChild(subjectsNode);
            var reconcileSubjectsNode = xmlMarkupDocument.CreateElement("reconcileSubjects");
            rootNode.AppendChild(reconcileSubjectsNode);

            if (docMarkUpParamsDto.CustomSelection != null)
            {
                // A deep ImportNode is needed because the selection node belongs to another
                // XmlDocument and cannot be appended directly.
                rootNode.AppendChild(xmlMarkupDocument.ImportNode(docMarkUpParamsDto.CustomSelection, true));
            }

            // The document map fills this with formula cells and the master paragraph each depends
            // on; UpdateStrikethroughToReferenceCell filters it by master paragraph id.
            var lstExcelFormulaReferenceCell = new List<ExcelUtils.ExcelFormulaReferenceCell>();

            if (docMarkUpParamsDto.ShowMarkup)
            {
                // When the caller supplies a DTO, that same object is reused, and its document id,
                // subjects and modification count are overwritten with the values below.
                var listCommentParamsDto = docMarkUpParamsDto.ListCommentParamsDTO ?? new ListCommentParamsDTO();

                listCommentParamsDto.DocumentId = docMarkUpParamsDto.DocumentId;
                listCommentParamsDto.IncludeSubjectDto = true;
                listCommentParamsDto.ModificationCount = docMarkUpParamsDto.ModificationCount;
                listCommentParamsDto.SubjectIds = callerSubjectIds;
                listCommentParamsDto.IncludeOriginalTextForComments = false;
                // Open tracked changes are requested only when accepted changes are not shown as
                // tracked.
                listCommentParamsDto.ShowOpenTrackChanges = !ecs.AcceptedAsTracked;

                var paragraphs = this._bsMgr.CommentManager.
                                    GetParagraphCommentDetailsAsList(listCommentParamsDto, null, null);

                // Need to get all paragraphs from from the XML mapping document,
                // embedded within the document.
                var worksheetParts = this._msExcelAdapter.GetTableOfContents( 
                    docMarkUpParamsDto.DocumentId, docMarkUpParamsDto.ModificationCount);

                // Get Document Map
                var documentMap = new ExcelDocumentMap(worksheetParts, true);
                // Fills the list, or replaces it through ref, with the formula dependencies that
                // the strike-through logic reads later.
                documentMap.SetAllExcelFormulaReferenceCell(ref lstExcelFormulaReferenceCell);

                IList<string> arrExcParagraphId = new List<string>();

                // Matching is exact on each comma-separated piece, spaces included: 'p1, p2' gives
                // ' p2', which does not match 'p2'.
                if (!string.IsNullOrEmpty(ecs.ExcludeParagraphIds))
                {
                    arrExcParagraphId = ecs.ExcludeParagraphIds.Split(',');
                }

                foreach (var paragraph in paragraphs)
                {
                    Log.Debug("processing paragraph " + paragraph.ParagraphId);

                    XmlNode xmlDiffNod;
                    var excludeParagraph = arrExcParagraphId.Contains(paragraph.ParagraphId);
                    // Every paragraph gets a paragraph element under comments; exclusion only
                    // routes its threads to plain comments instead of changes.
                    this.AddMarkupForParagraph(paragraph, commentsNode, documentMap, ecs, excludeParagraph, out xmlDiffNod);
                }

                var subjects = this._bsMgr.CommentManager.GetAllSubjects(paragraphs);
                foreach (Subject currentSub in subjects.Values)
                {
                    // GetAsXml creates the element in xmlMarkupDocument so it can be appended
                    // directly; the Initials attribute is derived from the full name.
                    var subjectNode = currentSub.GetAsXml(xmlMarkupDocument, "subject");
                    subjectNode.SetAttribute("Initials", SharedUtils.GetInitials(currentSub.FullName));
                    subjectsNode.AppendChild(subjectNode);
                }

                var reconcileSubjects = this._bsMgr.CommentManager.GetAllReconcileSubjects(paragraphs);
                // add those subjects as well, to the reconcile subjects
                foreach (Subject currentSub in reconcileSubjects.Values)
                {
                    var subjectNode = currentSub.GetAsXml(xmlMarkupDocument, "reconcileSubject");
                    subjectNode.SetAttribute("Initials", SharedUtils.GetInitials(currentSub.FullName));
                    reconcileSubjectsNode.AppendChild(subjectNode);
                }
            }

            this.ProcessMarkupFile(document, callerSubjectIds, excelFile, xmlMarkupDocument, mapGenerator, lstExcelFormulaReferenceCell, cultureInfo);
        }

        /// <summary>
        /// Persists the markup to a temporary XML file, loads the document's XML map once and opens
        /// the workbook through ProcessWorkbook. The finally block removes the markup file whether
        /// processing succeeds or throws.
        /// </summary>
        private void ProcessMarkupFile(Document document, IReadOnlyList<int> callerSubjectIds, string excelFile, XmlDocument markupDoc, MapGenerator mapGenerator,
                                        List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell, CultureInfo cultureInfo)
        {
            string markupFilename = null;

            try
            {
                markupFilename = this._bsMgr.GetTempFilename("markup", "xml");
                // Written to disk because ProcessWorkbook re-reads the paragraph list from this
                // file for each sheet.
                markupDoc.Save(markupFilename);

                // The guard avoids building OuterXml, which serializes the whole markup, when
                // debug logging is off.
                if (Log.IsDebugEnabled)
                {
                    Log.Debug(markupDoc.OuterXml);
                }

                
                // The map is keyed by the document entity's object id and modification count, not
                // by the DTO's values.
                var xmlMapDocument = mapGenerator.GetXmlDocumentReady(document.ObjectId, document.ModificationCount);
                // The xdf prefix must be registered for every XPath below that names xdf:change.
                var nsmgr = new XmlNamespaceManager(new NameTable());
                nsmgr.AddNamespace("xdf", "http://xml_diff.example.com");

                // Markup-compatibility processing on all parts resolves alternate content to what
                // the Office 2007 format version understands while the package is read.
                var opnSet = new OpenSettings
                {
                    MarkupCompatibilityProcessSettings = new MarkupCompatibilityProcessSettings(
                        MarkupCompatibilityProcessMode.ProcessAllParts,
                        FileFormatVersions.Office2007)
                };

                this.ProcessWorkbook(document, callerSubjectIds, excelFile, mapGenerator, lstExcelFormulaReferenceCell, cultureInfo,
                                     opnSet, markupFilename, xmlMapDocument, nsmgr);
                Log.Debug("ProcessMarkupFile " + excelFile + " completed");
            }
            finally
            {
                Utils.DeleteFileSilent(markupFilename);
            }
        }

        /// <summary>
        /// Opens the workbook for editing and walks its sheet entries in order, applying the markup
        /// to each worksheet and then saving the workbook.
        /// </summary>
        private void ProcessWorkbook(Document document, IReadOnlyList<int> callerSubjectIds, string excelFile, MapGenerator mapGenerator, List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell, CultureInfo cultureInfo, OpenSettings opnSet, string markupFilename, XmlDocument xmlMapDocument, XmlNamespaceManager nsmgr)
        {
            using (
                SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Open(excelFile, true, opnSet))
            {
                var sheets = spreadsheetDocument.WorkbookPart.Workbook.Descendants<Sheet>();

                var workbookPart = spreadsheetDocument.WorkbookPart;

                foreach (var sheet in sheets)
                {
                    // Paragraph ids are matched against this relationship id in
                    // ProcessMarkupXmlNodes.
                    var sheetName = (string)sheet.Name;
                    var sheetRelationId = (string)sheet.Id;
                    WorksheetPart worksheetPart;

                    if (!string.IsNullOrEmpty(sheetName))
                    {
                        var sheetEl = workbookPart.Workbook.Descendants<Sheet>().SingleOrDefault(s => (string)s.Name == sheetName);
                        // The relationship type of the part a sheet points to separates worksheets
                        // from chart sheets and other kinds, which are skipped.
                        var relationshipType = workbookPart.GetPartById((string)sheetEl.Id).RelationshipType;
                        if (ExcelUtils.GetSheetType(relationshipType) != ExcelUtils.ExcelSheetType.WORKSHEET)
                        {
                            continue;
                        }

                        worksheetPart = (WorksheetPart)workbookPart.GetPartById((string)sheetEl.Id);
                    }
                    else
                    {
                        // A sheet entry without a name falls back to the first worksheet part.
                        worksheetPart = workbookPart.WorksheetParts.FirstOrDefault();
                    }

                    // The markup file is queried afresh for each sheet, and ProcessMarkupXmlNodes
                    // then keeps only the paragraphs of this sheet.
                    var textNodeList = SharedUtils.SelectNodeList(markupFilename,
                                              "/markup/comments/paragraph");

                    var comments = new List<ExcelUtils.ExcelComment>();
                    // The returned map document replaces the local one, so text lookups for later
                    // paragraphs and sheets reuse whatever was loaded.
                    xmlMapDocument = ProcessMarkupXmlNodes(document, textNodeList, sheetRelationId, nsmgr, mapGenerator,
                                                           xmlMapDocument, worksheetPart, workbookPart,
                                                           lstExcelFormulaReferenceCell, cultureInfo, ref comments);

                    // The caller is the comment author only when exactly one subject id is given;
                    // otherwise subject 0 is looked up, and a null result labels the comments
                    // 'Sysadmin'.
                    var userId = 0;

                    if (callerSubjectIds != null && callerSubjectIds.Count == 1)
                        userId = callerSubjectIds[0];

                    var currentUser = this._bsMgr.UserManager.GetSubject((RdbTransaction)null, userId, false);

                    // The comments part is written only when this sheet produced at least one
                    // comment.
                    if (comments.Count > 0)
                    {
                        var objectComment = new Download.ExcelWorksheetComment(worksheetPart, comments,
                                                                                currentUser?.FullName ?? "Sysadmin");
                        objectComment.Insert();
                        worksheetPart.WorksheetCommentsPart.Comments.Save();
                    }

                    // Each worksheet is saved, even one with no changes.
                    worksheetPart.Worksheet.Save();
                }

                //Set for forced re-calculation
                if (workbookPart.Workbook.CalculationProperties != null)
                {
                    workbookPart.Workbook.CalculationProperties.ForceFullCalculation = true;
                }

                workbookPart.Workbook.Save();
                spreadsheetDocument.Close();
            }
        }

        /// <summary>
        /// Picks, out of all paragraph elements, those that belong to the current sheet and passes
        /// the map document through ProcessSingleNodes for each one.
        /// </summary>
        private XmlDocument ProcessMarkupXmlNodes(Document document, IEnumerable xNodeList, string sheetId, XmlNamespaceManager nsmgr,
                                                  MapGenerator mapGenerator, XmlDocument xmlMapDocument,
                                                  WorksheetPart worksheetPart, WorkbookPart workbookPart,
                                                  List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell,
                                                  CultureInfo cultureInfo, ref List<ExcelUtils.ExcelComment> comments)
        {
            foreach (XmlNode xNod in xNodeList)
            {
                if (xNod.NodeType == XmlNodeType.Element)
                {
                    // The attributes are read without null checks; RenderParagraph writes all
                    // three on every paragraph element.
                    var paraId = xNod.Attributes["paragraphId"].Value;
                    var ownerParaId = xNod.Attributes["ownerParagraphId"].Value;
                    var paraType = xNod.Attributes["paragraphType"].Value;
                    var arrParaId = paraId.Split(';');

                    var currSheetId = ExcelUtils.GetSheetRelationshipIdFromParagraphId(paraId);

                    // A paragraph is kept only when its id has at least three ';'-separated parts,
                    // its type is 'N', it is its own owner, and the sheet relationship id taken
                    // from the id equals this sheet's. For paragraphs written by
                    // AddMarkupForParagraph the type and owner checks hold, because it passes 'N'
                    // and the paragraph id as owner.
                    if (arrParaId.Length >= 3 && paraType.Equals("N") && paraId == ownerParaId && currSheetId == sheetId.Trim())
                    {
                        xmlMapDocument = ProcessSingleNodes(document, nsmgr, mapGenerator, xmlMapDocument,
                                                            worksheetPart, workbookPart, lstExcelFormulaReferenceCell,
                                                            cultureInfo, ref comments, xNod, paraId);
                    }
                }
            }
            return xmlMapDocument;
        }
        
        /// <summary>
        /// Decides whether the cell behind one paragraph gets a new value and which text that is,
        /// writes it, then collects the paragraph's comments for the sheet's comment part.
        /// </summary>
        private XmlDocument ProcessSingleNodes(Document document, XmlNamespaceManager nsmgr, MapGenerator mapGenerator,
                                                XmlDocument xmlMapDocument, WorksheetPart worksheetPart,
                                                WorkbookPart workbookPart,
                                                List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell,
                                                CultureInfo cultureInfo, ref List<ExcelUtils.ExcelComment> comments, XmlNode xNod, string paraId)
        {
            var allowReplaceCellValue = false;
            var isParagraphBeingDeleted = false;
            var isAnyOpenChanges = false;
            var txtAcceptedChanges = string.Empty;

            // RenderParagraph sets deleted='1' when the diff has no children; such paragraphs
            // clear their cell.
            var xNodePcsLogNodeCheckDeleted = xNod.SelectSingleNode("contents");

            if ((xNodePcsLogNodeCheckDeleted?.Attributes["deleted"]) != null
                && xNodePcsLogNodeCheckDeleted.Attributes["deleted"].Value == "1")
            {
                allowReplaceCellValue = true;
                isParagraphBeingDeleted = true;
            }

            var xNodePcsLog =  xNod.SelectSingleNode("contents/mergeText/xmldiff");
            // SelectSingleNode returns the first comment of the first change thread in document
            // order, and only that comment's Status decides whether open changes exist.
            var xNodePcsLogForChecking = xNod.SelectSingleNode("contents/mergeText/xmldiff/xdf:change/thread/comment", nsmgr);

            if ((xNodePcsLogForChecking?.Attributes["Status"]) != null
                && xNodePcsLogForChecking.Attributes["Status"].Value == "O")
            {
                isAnyOpenChanges = true;
            }

            // For example, an xmldiff with a first thread comment of status 'R' makes the
            // concatenated text of the whole diff the new cell value.
            if (xNodePcsLog != null && !isAnyOpenChanges)
                {
                    allowReplaceCellValue = true;
                    txtAcceptedChanges = xNodePcsLog.InnerText;
                }
            else
            {
                // Here xNodePcsLog becomes the first thread comment, and
                // ReplaceExcelCellWithNewValue later tests that node for null.
                xNodePcsLog = xNod.SelectSingleNode("contents/mergeText/xmldiff/xdf:change/thread/comment",nsmgr);


                if ((xNodePcsLog?.Attributes["PreviousText"]) != null)
                {
                    txtAcceptedChanges = xNodePcsLog.Attributes["PreviousText"].Value;
                    // The map is passed by ref, so any reload performed here is kept and returned
                    // to the caller.
                    var txtCurrent = mapGenerator.GetParagraphText(document.ObjectId, document.ModificationCount, paraId, ref xmlMapDocument);
                    // The cell is rewritten to PreviousText only when it differs from the current
                    // map text; equal texts leave the cell as it is.
                    if (txtAcceptedChanges != txtCurrent)
                    {
                        allowReplaceCellValue = true;
                    }
                }
            }

            // The cell reference is derived from the same paragraph id that also yields the sheet
            // relationship id.
            var cellRef = ExcelUtils.GetCellReferenceNameFromParagraphId(paraId);

            if (allowReplaceCellValue && worksheetPart != null)
            {
                this.ReplaceExcelCellWithNewValue(document, worksheetPart, cellRef, xNodePcsLog, txtAcceptedChanges, comments,
                                                  workbookPart, lstExcelFormulaReferenceCell, paraId, cultureInfo, isParagraphBeingDeleted, isAnyOpenChanges);
            }

            uint comment = 0;

            // RenderParagraph copies a change's thread onto every xdf:change with that id. The
            // not(preceding-sibling) filter keeps only the first sibling for each id, so each
            // thread is rendered once.
            var nodList = xNod.SelectNodes("contents/mergeText/xmldiff/xdf:change[not(@id = preceding-sibling::xdf:change/@id)]/thread/comment", nsmgr);

            this.RenderComment(nodList, cellRef, ref comments, ref comment);

            // Next come the paragraph's own plain threads, which sit directly under the paragraph
            // element.
            nodList = xNod.SelectNodes("thread/comment");

            this.RenderComment(nodList, cellRef, ref comments, ref comment);
            return xmlMapDocument;
        }

        /// <summary>
        /// There are three outcomes. A non-blank replacement text updates an existing cell or
        /// creates one; a deleted paragraph clears its cell; anything else leaves the cell
        /// untouched. For a deleted paragraph, RenderParagraph omits mergeText, so pcsNode is null
        /// and the text is empty, and ProcessDeleteCell runs.
        /// </summary>
        private void ReplaceExcelCellWithNewValue(Document document, WorksheetPart worksheetPart, string cellRef, XmlNode pcsNode,
                                                    string txtAcceptedChanges, List<ExcelUtils.ExcelComment> comments,
                                                    WorkbookPart workbookPart, List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell, 
                                                    string paraId, CultureInfo cultureInfo,
                                                    bool isParagraphBeingDeleted, bool isAnyOpenChanges)
        {
            // Reset Replace existing excel value with new value (accepted changes)
            var cell = ExcelUtils.GetCell(worksheetPart.Worksheet, cellRef, ExcelUtils.GetRowIndex(cellRef));

            // Whitespace-only text counts as blank, so nothing is written.
            if (pcsNode != null && txtAcceptedChanges.Trim() != string.Empty)
            {
                if (cell != null)
                {
                    this.ProcessExistingCell(document, cell, txtAcceptedChanges, comments, cellRef, workbookPart,
                                             worksheetPart, lstExcelFormulaReferenceCell, paraId, cultureInfo);
                }
                else
                {
                    ProcessNewCell(txtAcceptedChanges, cellRef, worksheetPart, workbookPart);
                }
            }
            else if (isParagraphBeingDeleted)
            {
                this.ProcessDeleteCell(cell, isAnyOpenChanges, workbookPart, worksheetPart, lstExcelFormulaReferenceCell, paraId);
            }

            // Save the worksheet.
            worksheetPart.Worksheet.Save();
        }

        /// <summary>
        /// A missing cell needs nothing. A formula cell gets the formula '0', and the cells
        /// recorded against this paragraph in the formula reference list are struck through unless
        /// open changes remain. Any other cell gets an empty value, and both cases end with the
        /// string data type.
        /// </summary>
        private void ProcessDeleteCell(Cell cell, bool isAnyOpenChanges, WorkbookPart workbookPart,
                                       WorksheetPart worksheetPart, List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell, string paraId)
        {
            if (cell == null) return;

            if (ExcelUtils.IsCellFormula(cell))
            {
                cell = ExcelUtils.SetCellFormula(cell, "0");

                if (!isAnyOpenChanges)
                {
                    this.UpdateStrikethroughToReferenceCell(workbookPart, worksheetPart, lstExcelFormulaReferenceCell, paraId);
                }
            }
            else
            {
                cell.CellValue = new CellValue(string.Empty);
            }
            cell.DataType = new EnumValue<CellValues>(CellValues.String);
        }

        /// <summary>
        /// Writes the accepted text according to the cell's current kind: formula, date, number or
        /// plain text. When the text cannot be stored as that kind, the cell keeps its value and
        /// gets a strike-through font, and the text goes into a proposed-change comment.
        /// </summary>
        private void ProcessExistingCell(Document document, Cell cell, string txtAcceptedChanges, ICollection<ExcelUtils.ExcelComment> comments, string cellRef,
                                         WorkbookPart workbookPart, WorksheetPart worksheetPart,
                                         List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell, string paraId,
                                         CultureInfo cultureInfo)
        {
            if (ExcelUtils.IsCellFormula(cell))
            {
                // For the format names listed here the text is written as the new formula; any
                // other format name only gets the text as a proposed-change comment. In both cases
                // the dependent cells are struck through below.
                if ( document.FormatName == "MSExcelXlsx" ||
                     document.FormatName == "MSExcelXlsm" ||
                     document.FormatName == "MSExcelXltm" ||
                     document.FormatName == "MSExcelXltx" ||
                     document.FormatName == "MSExcelXlam" ||
                     document.FormatName == "MSExcelXlsb" ||
                     document.FormatName == "MSExcelXlt")
                {
                    cell = ExcelUtils.SetCellFormula(cell, txtAcceptedChanges);
                }
                else
                {
                    comments.Add(new ExcelUtils.ExcelComment
                    {
                        CellName = cellRef,
                        ProposedChangesLabelText = App_GlobalResources.BSResource.BSResource302,
                        ProposedChangesText = txtAcceptedChanges
                    });
                }

                this.UpdateStrikethroughToReferenceCell(workbookPart, worksheetPart, lstExcelFormulaReferenceCell, paraId);
            }
            else if (ExcelUtils.IsCellDateTime(cell, workbookPart))
            {
                // Validity is judged with the culture settings prepared in AddMarkup.
                var isValidDate = ExcelUtils.IsValidDateTime(txtAcceptedChanges, cultureInfo);
                if (isValidDate)
                {
                    cell = ExcelUtils.SetCellDateTime(cell, txtAcceptedChanges, cultureInfo);
                }
                else
                {
                    comments.Add(new ExcelUtils.ExcelComment
                    {
                        CellName = cellRef,
                        ProposedChangesLabelText = App_GlobalResources.BSResource.BSResource303,
                        ProposedChangesText = txtAcceptedChanges
                    });
                    ExcelUtils.SetFontStrikeThrough(workbookPart, worksheetPart.Worksheet, cell);
                }
            }
            else if (ExcelUtils.IsCellNumber(cell, workbookPart, txtAcceptedChanges))
            {
                // IsCellNumber also receives the text, but this separate IsNumber check decides
                // between writing the value and adding a comment.
                var isNumber = Common.Utils.IsNumber(txtAcceptedChanges);
                if (isNumber)
                {
                    cell = ExcelUtils.SetCellNumber(cell, txtAcceptedChanges, cultureInfo);
                }
                else
                {
                    comments.Add(new ExcelUtils.ExcelComment
                    {
                        CellName = cellRef,
                        ProposedChangesLabelText = App_GlobalResources.BSResource.BSResource303,
                        ProposedChangesText = txtAcceptedChanges
                    });
                    ExcelUtils.SetFontStrikeThrough(workbookPart, worksheetPart.Worksheet, cell);
                }
            }
            else
            {
                // Any other cell takes the text as a plain string value, replacing whatever type
                // it had.
                cell.CellValue = new CellValue(txtAcceptedChanges);
                cell.DataType = new EnumValue<CellValues>(CellValues.String);
            }
        }

        /// <summary>
        /// Adds a string cell for a reference that has no cell yet. The cell inherits the row's
        /// style when the row has one, enables wrap when the text contains a line feed, and goes
        /// into the existing row or into a new row.
        /// </summary>
        private static void ProcessNewCell(string txtAcceptedChanges, string cellRef, WorksheetPart worksheetPart,
                                           WorkbookPart workbookPart)
        {
            var newCell = CreateNewCell(txtAcceptedChanges, cellRef);
            var currentRow = GetCurrentRow(cellRef, worksheetPart);

            SetCellStyle(currentRow, newCell);
            SetCellWrapText(txtAcceptedChanges, worksheetPart, workbookPart, newCell);

            if (currentRow != null)
            {
                InsertNewCell(cellRef, worksheetPart, currentRow, newCell);
            }
            else
            {
                CreateNewRow(cellRef, worksheetPart, newCell);
            }
        }

        private static void SetCellWrapText(string txtAcceptedChanges, WorksheetPart worksheetPart, WorkbookPart workbookPart, Cell newCell)
        {
            // A text with '\r\n' also matches, since it contains '\n'.
            if (txtAcceptedChanges.Contains("\n"))
            {
                ExcelUtils.SetCellWrapText(workbookPart, worksheetPart.Worksheet, newCell);
            }
        }

        private static void SetCellStyle(Row currentRow, Cell newCell)
        {
            // A null row, or a row without a StyleIndex, leaves the new cell with the default
            // style.
            if (currentRow?.StyleIndex != null)
            {
                newCell.StyleIndex = currentRow.StyleIndex;
            }
        }

        private static Cell CreateNewCell(string txtAcceptedChanges, string cellRef)
        {
            var cellValue = new CellValue
            {
                Text = txtAcceptedChanges
            };

            var newCell = new Cell
            {
                CellReference = cellRef,
                CellValue = cellValue,
                DataType = new EnumValue<CellValues>(CellValues.String)
            };
            return newCell;
        }

        private static Row GetCurrentRow(string cellRef, WorksheetPart worksheetPart)
        {
            return ExcelUtils.GetRow(worksheetPart.Worksheet, ExcelUtils.GetRowIndex(cellRef));
        }

        private static void InsertNewCell(string cellRef, WorksheetPart worksheetPart, Row currentRow, Cell newCell)
        {
            // ExcelUtils computes the position from the worksheet and the reference, and InsertAt
            // places the cell at that child index of the row.
            var cellIndex = ExcelUtils.GetCurrentCellNewIndex(worksheetPart.Worksheet, cellRef);
            currentRow.InsertAt(newCell, cellIndex);
        }



        private static void CreateNewRow(string cellRef, WorksheetPart worksheetPart, Cell newCell)
        {
            var newRow = new Row
            {
                Spans = new ListValue<StringValue>
                {
                    InnerText = "1:1"
                },
                RowIndex = ExcelUtils.GetRowIndex(cellRef)
            };

            newRow.Append(newCell);

            // Rows in SheetData must stay in ascending RowIndex order, so the new row follows the
            // row returned by GetPreviousRow, or goes first when none is returned.
            var previousRow = ExcelUtils.GetPreviousRow(worksheetPart.Worksheet, ExcelUtils.GetRowIndex(cellRef));
            var sheetData = worksheetPart.Worksheet.GetFirstChild<SheetData>();

            if (previousRow != null)
                sheetData.InsertAfter(newRow, previousRow);
            else
                sheetData.InsertAt(newRow, 0);
        }

        /// <summary>
        /// Strikes through every formula cell recorded as depending on the given master paragraph.
        /// Each dependent's cell name is taken from its own paragraph id and looked up on the
        /// current worksheet only.
        /// </summary>
        public void UpdateStrikethroughToReferenceCell(WorkbookPart workbookPart, WorksheetPart worksheetPart,
                                                        List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell, string masterParagraphId)
        {
            var filterFormulaCells = lstExcelFormulaReferenceCell.Where(c => c.MasterCellParagraphId == masterParagraphId);

            if (filterFormulaCells.Any())
            {
                foreach (var objRef in filterFormulaCells)
                {
                    var refCellName = ExcelUtils.GetCellReferenceNameFromParagraphId(objRef.CurrentCellParagraphId);
                    var cellRef = ExcelUtils.GetCell(worksheetPart.Worksheet, refCellName,
                                                        ExcelUtils.GetRowIndex(refCellName));
                    ExcelUtils.SetFontStrikeThrough(workbookPart, worksheetPart.Worksheet, cellRef);
                }
            }
        }

        /// <summary>Add the markup for current paragraph</summary>
        /// <param name="paragraph">    The paragraph.</param>
        /// <param name="rootEl">       Root element of XML.</param>
        /// <param name="documentMap">  The document map.</param>
        /// <param name="ecs">          The Microsoft Excel custom selection.</param>
        /// <param name="excludeParagraph"> Indicates whether the paragraph is being excluded. </param>
        /// <param name="xmlDiffNod">   [out] The first parameter to markup for paragraph.</param>
        protected internal void AddMarkupForParagraph(CommentManager.ParagraphCommentDetails paragraph, XmlElement rootEl, ExcelDocumentMap documentMap,
                                                        ExcelCustomSelection ecs, bool excludeParagraph, out XmlNode xmlDiffNod)
        {
            // Threads and changes are split first; the paragraph text is rewritten only when there
            // are mergeable changes or accepted untracked changes.
            var paragraphThreads = new List<List<Comment>>();
            var changes = new List<List<Comment>>();
            var paragraphId = paragraph.ParagraphId;
            var paragraphType = "N";
            var untrackedAcceptedChanges = false;

            // untrackedAcceptedChanges becomes true when a 'C' head with status 'A' is seen while
            // accepted changes are not shown as tracked.
            this.GetParagraphThreadsAndChange(paragraph, paragraphThreads, changes, ecs, excludeParagraph, out untrackedAcceptedChanges);

            var rewriteParagraphText = untrackedAcceptedChanges || changes.Count > 0;

            // Accepted-as-tracked takes the stored diff of the first change's head as is, or null
            // when there are no changes; otherwise the changes are merged onto the original text.
            if (ecs.AcceptedAsTracked)
            {
                xmlDiffNod = ProcessAcceptedAsTracked(changes);
            }
            else
            {
                xmlDiffNod = ProcessOpenAsTracked(changes, paragraph, paragraphThreads, rewriteParagraphText);
            }

            // The same id is passed as paragraph and owner, with type 'N'; ProcessMarkupXmlNodes
            // later tests exactly these values.
            this.RenderParagraph(paragraphId, paragraphId, rootEl, changes, paragraphThreads, rewriteParagraphText,
                            paragraphType, xmlDiffNod);
        }

        /// <summary>
        /// Writes a paragraph element holding its plain threads. When the text is rewritten it adds
        /// a contents element: either mergeText with the diff, or deleted='1' when the diff is
        /// empty. Each change's thread is then attached to the xdf:change nodes carrying its id.
        /// </summary>
        private void RenderParagraph(string paragraphId, string ownerParagraphId, XmlElement rootEl, List<List<Comment>> changes, List<List<Comment>> paragraphThreads, bool rewriteParagraphText, string paragraphType, XmlNode xmlDiffNod)
        {
            var doc = rootEl.OwnerDocument;
            var nsmgr = new XmlNamespaceManager(doc.NameTable);
            nsmgr.AddNamespace("xdf", "http://xml_diff.example.com");
            XmlElement paragraphEl = doc.CreateElement("paragraph");
            rootEl.AppendChild(paragraphEl);
            paragraphEl.SetAttribute("paragraphId", paragraphId);
            paragraphEl.SetAttribute("ownerParagraphId", ownerParagraphId);
            paragraphEl.SetAttribute("paragraphType", paragraphType);
            foreach (List<Comment> thread in paragraphThreads) {
                AppendCommentThread(paragraphEl, thread, false);
            }

            if (rewriteParagraphText)
            {
                var contentsEl = doc.CreateElement("contents");
                paragraphEl.AppendChild(contentsEl);
                // The diff is reparsed with whitespace preserved and then imported, so spaces in
                // cell text survive into the markup file.
                var diffXmlDoc = new XmlDocument();
                diffXmlDoc.PreserveWhitespace = true;
                diffXmlDoc.LoadXml(xmlDiffNod.OuterXml);
                var diffXmlNode = doc.ImportNode(diffXmlDoc.DocumentElement, true);
                var isParagraphDeleted = false;
                XmlElement mergeEl = doc.CreateElement("mergeText");
                // An element serves as the diff itself, while a document, as ProcessOpenAsTracked
                // returns, must hold an xmldiff element under its root. The later
                // contents/mergeText/xmldiff lookups find only a node named xmldiff.
                if (xmlDiffNod.NodeType == XmlNodeType.Element)
                {
                    mergeEl.AppendChild(diffXmlNode);
                    if (!diffXmlNode.HasChildNodes)
                        isParagraphDeleted = true;
                }
                else
                {
                    var appendedChild = (XmlElement)diffXmlNode.SelectSingleNode("xmldiff");
                    mergeEl.AppendChild(appendedChild);
                    if (!appendedChild.HasChildNodes)
                        isParagraphDeleted = true;
                }
                // A deleted paragraph gets no mergeText, so ProcessSingleNodes finds no diff and
                // clears the cell.
                if (isParagraphDeleted)
                {
                    var deletedAttr = doc.CreateAttribute("deleted");
                    deletedAttr.Value = "1";
                    contentsEl.Attributes.Append(deletedAttr);
                }
                else
                {
                    contentsEl.AppendChild(mergeEl);
                }
                // note we add these comments regardless of our settings to show them.
                foreach (List<Comment> change in changes) {
                    // change[0] is the head comment; threads are matched to xdf:change nodes whose
                    // id equals its object id, the same id handed to MergeChanges.
                    var latestCmt = change[0];
                    var nodeList = mergeEl.SelectNodes(".//xdf:change[@id='" + latestCmt.ObjectId + "']", nsmgr);
                    foreach (XmlNode xn in nodeList) {
                        AppendCommentThread((XmlElement) xn, change, false);
                    }
                }
            }
        }

        /// <summary>
        /// Turns comment elements into Excel cell comments for one cell and counts those of type
        /// 'C' and 'P'; other types are skipped. Labels combine the subject's full name, resource
        /// texts and the update date as written in the XML. For example, two 'C' comments plus one
        /// 'P' with a known subject and non-empty text add four entries and raise the counter by
        /// three.
        /// </summary>
        public void RenderComment(XmlNodeList cmtNodeList, string cellReference,
                                    ref List<ExcelUtils.ExcelComment> comments, ref uint commentCounter)
        {
            foreach (XmlNode xn in cmtNodeList)
            {
                var type = xn.Attributes["CommentType"].Value;
                // int.Parse throws on a missing or non-numeric SubjectId, and all four attributes
                // must be present.
                var subjectId = int.Parse(xn.Attributes["SubjectId"].Value);
                var dateUpdated = xn.Attributes["UpdateDate"].Value;
                var statusId = xn.Attributes["Status"].Value;

                var s = this._bsMgr.UserManager.GetSubject((RdbTransaction)null, subjectId, false);

                var cmtUser = "";

                if (type.Equals("C"))
                {
                    // An unknown subject leaves the label empty, but the comment is still added.
                    if (s != null)
                    {
                        // Status 'A' selects one label resource; every other status selects
                        // another.
                        if (statusId == "A")
                        {
                            cmtUser = s.FullName +
                                      App_GlobalResources.BSResource.BSResource304 + dateUpdated + " \r\n" +
                                      App_GlobalResources.BSResource.BSResource307;
                        }
                        else  //W, O, M, R
                        {
                            cmtUser = s.FullName +
                                      App_GlobalResources.BSResource.BSResource304 + dateUpdated + " \r\n" +
                                      App_GlobalResources.BSResource.BSResource305;
                        }
                    }
                    comments.Add(new ExcelUtils.ExcelComment
                    {
                        CellName = cellReference,
                        CommentLabelText = cmtUser,
                        CommentText = xn.Attributes["CommentText"].Value
                    });
                    commentCounter += 1;
                }
                else if (type.Equals("P"))
                {
                    var txtParagraph = xn.Attributes["ParagraphText"].Value;

                    // Without a known subject no proposal entry is written and cmtUser stays
                    // empty, which steers the branch below.
                    if (s != null)
                    {
                        cmtUser = s.FullName +
                                  App_GlobalResources.BSResource.BSResource304 + dateUpdated + " \r\n" +
                                  App_GlobalResources.BSResource.BSResource303;

                        comments.Add(new ExcelUtils.ExcelComment
                        {
                            CellName = cellReference,
                            ProposedChangesLabelText = cmtUser,
                            ProposedChangesText = txtParagraph
                        });
                    }

                    // A non-empty CommentText is shown as an entry of its own beside the proposal.
                    if (Common.Utils.ParseOptionalString(xn.Attributes["CommentText"].Value, "") != "")
                    {
                        // When the proposal entry already named the author, the text gets a short
                        // label. Otherwise the full label is built, and a null subject adds no
                        // name to it, because concatenating null adds no text.
                        if (cmtUser != string.Empty)
                        {
                            comments.Add(new ExcelUtils.ExcelComment
                            {
                                CellName = cellReference,
                                CommentLabelText = App_GlobalResources.BSResource.BSResource305,
                                CommentText = xn.Attributes["CommentText"].Value
                            });
                        }
                        else
                        {
                            comments.Add(new ExcelUtils.ExcelComment
                            {
                                CellName = cellReference,
                                CommentLabelText = s?.FullName +
                                          App_GlobalResources.BSResource.BSResource304 + dateUpdated + " \r\n" +
                                          App_GlobalResources.BSResource.BSResource305,
                                CommentText = xn.Attributes["CommentText"].Value
                            });
                        }
                    }
                    else
                    {
                        // Without comment text, an entry carrying only the label is added, and
                        // that label may be empty.
                        comments.Add(new ExcelUtils.ExcelComment
                        {
                            CellName = cellReference,
                            CommentLabelText = cmtUser
                        });
                    }

                    commentCounter += 1;
                }
            }
        }

        /// <summary>
        /// Routes each thread by its head comment into plain threads, mergeable changes or neither.
        /// With CommentsOnly off and the paragraph not excluded, a 'P' head reaches changes only
        /// with status 'R' or 'W'; any 'M' head and other non-'C' heads become threads. A 'C' head
        /// becomes a thread only when status 'A' meets AlwaysIncludeComments or status 'O' meets
        /// AcceptedAsTracked; otherwise it is dropped.
        /// </summary>
        private void GetParagraphThreadsAndChange(CommentManager.ParagraphCommentDetails paragraph, ICollection<List<Comment>> paragraphThreads,
                                                    ICollection<List<Comment>> changes, ExcelCustomSelection ecs,
                                                    bool excludeParagraph, out bool untrackedAcceptedChanges)
        {
            untrackedAcceptedChanges = false;
            {
                foreach (var change in paragraph.Comments)
                {
                    var head = change[0];
                    if ((ecs.CommentsOnly || (!head.CommentType.Equals("C") && !head.Status.Equals("R") && !head.Status.Equals("W"))) || head.Status.Equals("M") || excludeParagraph)
                    {
                        paragraphThreads.Add(change);
                    }
                    else if (head.Status.Equals("A") && !ecs.AcceptedAsTracked)
                    {
                        // processing accepted-as-tracked changes is dodgy, so avoid
                        untrackedAcceptedChanges = true;
                        // The flag is raised even when the thread itself is not shown.
                        if (ecs.AlwaysIncludeComments) 
                        {
                            paragraphThreads.Add(change);
                        }
                    }
                    else if (head.Status.Equals("O") && ecs.AcceptedAsTracked)
                    {
                        paragraphThreads.Add(change);
                    }
                    else
                    {
                        if (head.CommentType.Equals("P"))
                        {
                            changes.Add(change);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the same routing and merge as a download but renders nothing. The merge result is
        /// discarded, so the effects that remain are the conflicting head ids recorded on the
        /// paragraph and the failed changes added to the local thread list.
        /// </summary>
        public void GetConflict(CommentManager.ParagraphCommentDetails paragraph, XmlElement rootEl, ExcelCustomSelection ecs)
        {
            var paragraphThreads = new List<List<Comment>>();
            var changes = new List<List<Comment>>();
            bool untrackedAcceptedChanges;

            this.GetParagraphThreadsAndChange(paragraph, paragraphThreads, changes, ecs, false, out untrackedAcceptedChanges);
            ProcessOpenAsTracked(changes, paragraph, paragraphThreads, false);
        }

        /// <summary>
        /// Appends a thread element with lowercase conflicted and trivial flags, then each
        /// comment's XML with an ISO 8601 creation date. A thread is trivial when it holds exactly
        /// one comment and that comment's text is null or empty.
        /// </summary>
        private void AppendCommentThread(XmlNode parent, IReadOnlyList<Comment> thread, bool conflicted)
        {
            var threadEl = parent.OwnerDocument.CreateElement("thread");
            parent.AppendChild(threadEl);
            threadEl.SetAttribute("conflicted", conflicted.ToString().ToLower(CultureInfo.InvariantCulture));
            var trivial = thread.Count == 1 && string.IsNullOrEmpty(thread[0].CommentText);
            threadEl.SetAttribute("trivial", trivial.ToString().ToLower(CultureInfo.InvariantCulture));
            foreach (var cmt in thread)
            {
                var commentEl = cmt.GetAsXml(parent.OwnerDocument, "comment");
                commentEl.SetAttribute("CreateDateISO8601", Common.Utils.FormatDateISO8601(cmt.CreateDate));
                threadEl.AppendChild(commentEl);
            }
        }

        /// <summary>Process the accepted as tracked described by changes</summary>
        /// <param name="changes">  The changes.</param>
        /// <returns>An XmlNode.</returns>
        private static XmlNode ProcessAcceptedAsTracked(IReadOnlyList<List<Comment>> changes)
        {
            // Only the diff of the first change's head is taken; the remaining changes do not
            // affect the result.
            return changes.Count != 0 ? changes[0][0].XmlDiff : null;
        }

        /// <summary>
        /// Merges each change's proposed text onto the original paragraph text in turn, in one
        /// MergeModule, so later changes merge onto earlier results. A change whose merge returns
        /// non-zero is recorded as conflicting and rendered as a plain thread instead. The result
        /// is the last successful merge; when none succeeded it is the current paragraph text if
        /// the flag is set, and null otherwise.
        /// </summary>
        private static XmlNode ProcessOpenAsTracked(List<List<Comment>> changes, CommentManager.ParagraphCommentDetails paragraph, ICollection<List<Comment>> paragraphThreads, bool untrackedAcceptedChanges)
        {
            XmlDocument xmlMergedText = null;
            var xmlOriginalText = MergeModule.StringToXmlNode(paragraph.OriginalText, false);
            var mm = new MergeModule(xmlOriginalText);
            var arrSubjId = new ArrayList();
            foreach (var change in changes)
            {
                var head = change[0];
                // Build subject array list for storing subject id which step by step assigned for every comment
                string[] arrSub = { head.ObjectId.ToString(), head.SubjectId.ToString() };
                // The list grows with every change, failed ones included, and the whole list is
                // applied after each success. If changes 5, 6 and 7 arrive and 6 fails, the call
                // after 7 receives the pairs for 5, 6 and 7.
                arrSubjId.Add(arrSub);

                // Add comment back
                int mergeResult = MergeModule.MergeChanges(mm, head.ParagraphText, head.ObjectId, false);

                if (mergeResult != 0)
                {
                    // Merge failed - get back as open change
                    paragraph.AddConflictingHeadCommentId(head.ObjectId);
                    paragraphThreads.Add(change);
                }
                else
                {
                    xmlMergedText = (XmlDocument)mm.Result;
                    MergeModule.AppendSubjectIdToChangeNode(xmlMergedText, arrSubjId, true);
                }
            }
            if (xmlMergedText == null && untrackedAcceptedChanges)
            {
                return MergeModule.StringToXmlNode(paragraph.CurrentText, false);
            }
            else 
                return xmlMergedText;
        }
    }
}
