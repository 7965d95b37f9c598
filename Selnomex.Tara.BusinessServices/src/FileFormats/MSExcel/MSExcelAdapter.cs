/*
 * Adapts Excel workbooks to the document review pipeline. Preparation copies the stored original
 * into a working folder and converts legacy formats through the conversion manager when needed.
 * ToHtml then renders HTML plus a cell map named after the document id. Reads of cell text,
 * worksheet names and map XML go to a MapGenerator that parses the stored map. Contents requests
 * go to ToExcel for marked-up workbooks, or to ToHtml for HTML and XML output. Init must run
 * before any other member, since it builds the file store reference and the helpers every other
 * method uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats.MSExcel;
using Selnomex.Tara.TaraServiceIntf;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel
{
    /// <summary>
    /// Holds one MapGenerator, Images, ToHtml and ToExcel per adapter instance; ToHtml and ToExcel
    /// are handed the adapter itself, so they can call back into it.
    /// </summary>
    public class MSExcelAdapter : DefaultAdapter
    {
        /// <summary>
        /// Used by ListDocumentFilesRequiredForOlc for debug tracing of which files were found.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region FileType
        /// <summary>
        /// File type key under which the ExcelML form of a document is stored and listed for
        /// download.
        /// </summary>
        public const string FILE_TYPE_INTERNAL_ExcelML = "excelml";
        /// <summary>
        /// File type key for the HTML rendering; preparation asks ToHtml for a target named
        /// &lt;documentId&gt;.html.1.html.
        /// </summary>
        public const string FILE_TYPE_PRERENDERED_HTML = "html";

        /// <summary>
        /// Templates for the files offered for offline download: HTML and map for ids "1" and "2",
        /// plus the ExcelML and original files for id "1". The document id 0 here is replaced by
        /// the real id on each call to ListDocumentFilesRequiredForOlc.
        /// </summary>
        protected readonly FileMoniker[] _filesToDownload = new FileMoniker[]{
                            new FileMoniker(0, FILE_TYPE_PRERENDERED_HTML, "1"),
                            new FileMoniker(0, FILE_TYPE_DOCUMENT_MAP, "1"),
                            new FileMoniker(0, FILE_TYPE_INTERNAL_ExcelML, "1"),
                            new FileMoniker(0, FILE_TYPE_ORIGINAL_FORMAT, "1"),
                            new FileMoniker(0, FILE_TYPE_PRERENDERED_HTML, "2"),
                            new FileMoniker(0, FILE_TYPE_DOCUMENT_MAP, "2"),
                          };
        #endregion

        #region Member Variables
        protected FileStore _fileStore;
        protected string _addParagraphIdsTemplate;
        protected MapGenerator _mapGenerator;

        protected Images _images;
        protected ToHtml _toHtml;
        protected ToExcel _toExcel;
        #endregion

        public override void Init(BSManager bsMgr, FileFormatDTO fileFormatDto)
        {
            // The lines below read _bsMgr without assigning it here, so the base Init has to run
            // first.
            base.Init(bsMgr, fileFormatDto);

            //Use an empty default image instead of the domain checkbox png.
            Size defaultImageSize = new Size(0, 0);
            int thumbnailMaxWidth = 0;

            if (fileFormatDto.CustomProperties != null)
            {
                foreach (XmlElement custProps in fileFormatDto.CustomProperties)
                {
                    foreach (XmlNode childNode in custProps.ChildNodes)
                    {
                        if (childNode.NodeType != XmlNodeType.Element) continue;
                    }
                }
            }

            _fileStore = _bsMgr.FileStore;
            // MapGenerator keeps only the manager and its file store, so nothing else is supplied.
            _mapGenerator = new MapGenerator(_bsMgr, null, null, null);
            _images = new Images(_bsMgr,  defaultImageSize, thumbnailMaxWidth, null);
            _toHtml = new ToHtml(this, _bsMgr);
            _toExcel = new ToExcel(this, _bsMgr);
        }

        /// <summary>
        /// Writes the stored original, taken at the document's current modification count, to
        /// &lt;tempDir&gt;/&lt;objectId&gt;&lt;ext&gt;. Either that file or the converted output is
        /// then passed to ToHtml.ExcelMLHTMLTable with targets &lt;documentId&gt;.html.1.html and
        /// &lt;documentId&gt;.map.1.xml. The working folder is flog.DirectoryName and is removed on
        /// success; on failure the log is saved and the exception rethrown.
        /// </summary>
        public override void PrepareDocument(LoginContext loginContext, IFileLogger flog, int documentId)
        {
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            bool success = false;
            bool alreadyAddedHtmlToDocFileStore = false;
            string tempDir = flog.DirectoryName;

            string origFileName = document.ObjectId + _fileFormatDto.DefaultFileExtension;
            // Set back to null after closing, so the finally block's CloseStreamSilent only has
            // work to do when GetFile threw while copying.
            Stream origFileStream = null;
            XmlElement convertOptions = new XmlDocument().CreateElement("conversionOptions");
            try
            {
                // FileMode.Create overwrites any file of the same name left in the working folder.
                origFileStream = new FileStream(tempDir + "/" + origFileName, FileMode.Create);

                flog.Log("MsExcelAdapter.PrepareDocument-GetFile-Begin");
                _fileStore.GetFile(documentId, FILE_TYPE_ORIGINAL_FORMAT, "1", document.ModificationCount, origFileStream);
                flog.Log("MsExcelAdapter.PrepareDocument-File Size:" + origFileStream.Length.ToString());
                flog.Log("MsExcelAdapter.PrepareDocument-GetFile-End");
                // Closing flushes the copy to disk before anything else reads that path.
                origFileStream.Close();
                origFileStream = null;
                // Formats that go through conversion first. The check lowercases and trims the
                // format's default extension, so ".XLS " matches ".xls".
                string oleFormat = ".xls^.xla^.xlt^.xlsb^.csv";
                if (oleFormat.Split('^').Contains(_fileFormatDto.DefaultFileExtension.ToLower(System.Globalization.CultureInfo.InvariantCulture).Trim()))
                {
                    flog.Log("MsExcelAdapter.PrepareDocument-Convert Excel to xlsx file-Begin");
                    // Convert formats .xls to .xlsx 
                    FileParameter[] outputFileArr = _bsMgr.FileConversionManager.PerformFileConversion(
                        flog, "MSExcel.Prepare", tempDir,
                       new FileParameter[] { new FileParameter(null, origFileName) }, convertOptions);

                    flog.Log("MsExcelAdapter.PrepareDocument-Convert Excel to xlsx file-End");

                    flog.Log("MsExcelAdapter.PrepareDocument-Execute ExcelMLHTMLTable-Begin");
                    // Only outputFileArr[0] is rendered, so the conversion's first output file is
                    // the one that becomes HTML and map.
                    _toHtml.ExcelMLHTMLTable(documentId,
                        tempDir + "/" + outputFileArr[0].FileName, // 1. Source file
                        string.Format(@"{0}.html.1.html", documentId), // 2. Target file name
                        string.Format(@"{0}.map.1.xml", documentId) //3. Mapping file name
                        );
                    flog.Log("MsExcelAdapter.PrepareDocument-Execute ExcelMLHTMLTable-End");
                }
                else
                {
                    //No Formate conversion require            
                        flog.Log("MsExcelAdapter.PrepareDocument-Take the xlsx format direct");
                        flog.Log("MsExcelAdapter.PrepareDocument-Execute ExcelMLHTMLTable-Begin");
                        // Extensions not in the list are rendered as stored, under the original
                        // file name.
                        _toHtml.ExcelMLHTMLTable(documentId,
                        tempDir + "/" + origFileName, // 1. Source file
                        string.Format(@"{0}.html.1.html", documentId), // 2. Target file name
                        string.Format(@"{0}.map.1.xml", documentId) //3. Mapping file name
                        );
                    flog.Log("MsExcelAdapter.PrepareDocument-Execute ExcelMLHTMLTable-End");
                }
                alreadyAddedHtmlToDocFileStore = true;

                success = true;

                // The working folder is deleted quietly; if it still exists afterwards, the
                // conversion manager is asked to remove it.
                Utils.DeleteDirectorySilent(tempDir);
                if (Directory.Exists(tempDir))
                {
                    _bsMgr.FileConversionManager.DeleteWorkingDir("MSWord.Prepare", tempDir);
                }
            }
            catch (Exception e)
            {
                flog.Log("MsExcelAdapter.PrepareDocument-Fail");
                if (!string.IsNullOrEmpty(tempDir))
                {
                    flog.Log("Temp Directory:" + tempDir);
                }
                flog.Log("Exception:" + e);

                // A bare throw keeps the original stack trace for the caller after the failure has
                // been logged.
                throw;
            }
            finally
            {
                // success is set only after rendering finishes, so any earlier exception saves the
                // log for diagnosis.
                if (!success)
                {
                    flog.SaveLog();
                    if (alreadyAddedHtmlToDocFileStore)
                    {
                        // Not yet successful, remove new HTML file from FileStore (done at the end of PerformConversion)
                        try
                        {
                            _fileStore.DeleteFile(document.ObjectId, FILE_TYPE_DOCUMENT_MAP, "1", document.ModificationCount);
                        }
                        catch (Exception) { /* IGNORE */ }
                    }
                }
                else
                {
                    flog.Log("MsExcelAdapter.PrepareDocument-Complete");
                }
                Utils.CloseStreamSilent(origFileStream);
            }
        }

        /// <summary>
        /// Chooses the producer from the DTO flags. Original format with markup or paragraph ids
        /// loads the document and review and goes to ToExcel. Original format with neither streams
        /// the stored file through the base. Otherwise, XmlMode false renders HTML and XmlMode true
        /// goes to UpdateParagraph.
        /// </summary>
        public override void GetDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDTO, int[] callerSubjectIds,
            Stream outputStream)
        {
            if (docMarkUpParamsDTO.OrigFormat)
            {
                if (docMarkUpParamsDTO.ShowMarkup || docMarkUpParamsDTO.IncludeParagraphIds)
                {
                    var document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, docMarkUpParamsDTO.DocumentId);
                    var review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, docMarkUpParamsDTO.ReviewId);

                    _toExcel.GetExcelDocumentContents(document, review, callerSubjectIds, docMarkUpParamsDTO, outputStream);
                }
                else
                {
                    // No markup required, so just copy document
                    base.GetDocumentContents(loginContext, docMarkUpParamsDTO, callerSubjectIds, outputStream);
                }
            }
            else
            {
                                
                if (docMarkUpParamsDTO.XmlMode == false)
                    _toHtml.GetExcelDocAsHtml(docMarkUpParamsDTO, callerSubjectIds, outputStream);
                else
                {
                    _toHtml.UpdateParagraph(docMarkUpParamsDTO, callerSubjectIds, outputStream);
                }
            }
        }

        /// <summary>
        /// Exposes the ToExcel helper built in Init; it is null until Init has run.
        /// </summary>
        public ToExcel ToExcel
        {
            get
            {
                return _toExcel;
            }
        }


        /// <summary>
        /// This method is used to get the XmlDocument.
        /// The implementation is only to facilitate access for xml (specific xml documents for each format)
        /// </summary>
        public override XmlDocument GetXmlDocumentReady(int documentId, int modificationCount)
        {
            return _mapGenerator.GetXmlDocumentReady(documentId, modificationCount);
        }

        /// <summary>
        /// Loads the document only for its current modification count; the null XmlDocument makes
        /// MapGenerator load and parse the map on every call.
        /// </summary>
        public override string GetParagraphText(int documentId, string paragraphId)
        {
            XmlDocument xml = null;
            var document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            return _mapGenerator.GetParagraphText(documentId, document.ModificationCount, paragraphId, ref xml);
        }

        /// <summary>
        /// If xmlDocument is null on entry it is filled with the parsed map, so a caller that keeps
        /// the variable avoids reparsing on later calls for the same document.
        /// </summary>
        public override string GetParagraphText(int documentId, string paragraphId, ref XmlDocument xmlDocument)
        {
            var document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            return _mapGenerator.GetParagraphText(documentId, document.ModificationCount, paragraphId, ref xmlDocument);
        }

        /// <summary>
        /// Reads the map at the given modification count rather than the document's current one.
        /// </summary>
        public override string GetParagraphText(int documentId, int modificationCount, string paragraphId, string serverVersion)
        {
            XmlDocument xml = null;
            return _mapGenerator.GetParagraphText(documentId, modificationCount, paragraphId, ref xml);
        }

        /// <summary>
        /// Fetches many cells with one map parse; ids whose cell is not in the map come back as
        /// empty strings.
        /// </summary>
        public override Dictionary<string, string> GetParagraphText(int documentId, string[] paragraphIds)
        {
            var document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            return _mapGenerator.GetHTMLParagraphText(documentId, paragraphIds, document.ModificationCount);
        }

        /// <summary>
        /// To get the view table for XMLExportDocument
        /// </summary>       
        public Dictionary<string, MapGenerator.Map1Worksheet> GetAllMap1Worksheets(int documentId, int modificationCount)
        {
            return _mapGenerator.GetAllMap1Worksheets(documentId, modificationCount);
        }

        /// <summary>
        /// Passes an empty worksheet mapping, so a parsable id yields a label with an empty sheet
        /// name and a leading space, as in " (Cell ...)".
        /// </summary>
        public override string FormatParagraphIdForDisplay(string paragraphId, bool convertToImageParagraphId)
        {
            return FormatParagraphIdForDisplay(paragraphId, new Dictionary<string, MapGenerator.Map1Worksheet>());            
        }

        /// <summary>
        /// Builds "&lt;sheet name&gt; (Cell &lt;column letters&gt;&lt;row&gt;)", with the sheet
        /// name looked up by sheet id in worksheetNameMapping and left empty if absent. Ids that
        /// GetAddress rejects, or any exception while building the label, fall back to the base
        /// format.
        /// </summary>
        public string FormatParagraphIdForDisplay(string paragraphId, Dictionary<string, MapGenerator.Map1Worksheet> worksheetNameMapping)
        {
            try
            {
                string sheetID;
                string column;
                int colIndex;
                string row;
                int rowIndex;
                if (GetAddress(paragraphId, out sheetID, out column, out colIndex, out row, out rowIndex))
                {                    
                    //Reviewers and Media Team provided feedback that the difference report regarding Excel does not reconcile and the cell number is confusing them. They have requested to change it to cell number eg. B5.   
                    string worksheetName = string.Empty;
                    if (worksheetNameMapping.ContainsKey(sheetID))
                        worksheetName = worksheetNameMapping[sheetID].WorksheetName;
                    return string.Format("{0} (Cell {1}{2})", worksheetName, column, row); 
                }
            }
            catch
            {                
                // no change on repch, pass on to base
            }

            // default to base behaviour
            return base.FormatParagraphIdForDisplay(paragraphId, false);
        }

        /// <summary>
        /// Returns a key that sorts cells correctly as plain strings: sheet id, then row, then
        /// column, each index padded to ten digits. For "S1;R5;C12" the key is "S1, 0000000005,
        /// 0000000012", which sorts before row 10's "0000000010" although "5" &gt; "1" unpadded.
        /// Ids that do not parse use the base order.
        /// </summary>
        public override string GetParagraphOrder(string paragraphId)
        {
            try
            {                
                string sheetID, row, column;
                int colIndex;
                int rowIndex;
                if (GetAddress(paragraphId, out sheetID, out column, out colIndex, out row, out rowIndex))
                    return string.Format("{0}, {1:D10}, {2:D10}", sheetID, rowIndex, colIndex);     // will pad the ints with leading zeroes to make it sorted properly as string
            }
            catch
            {                
                // no change on repch, pass on to base
            }

            return base.GetParagraphOrder(paragraphId);
        }

        /// <summary>
        /// Splits on ';' and needs at least three parts; parts after the third are ignored. Every
        /// 'R' in the second part and every 'C' in the third are removed before parsing as
        /// integers. For "S1;R5;C2", row is "5", rowIndex 5, colIndex 2, and columnName comes from
        /// WorksheetAccessor.GetColumnId(2).
        /// </summary>
        private bool GetAddress(string paragraphId, out string sheetID, out string columnName, out int colIndex, out string row, out int rowIndex)
        {
            string[] idAttribute = paragraphId.Split(';');
            if (idAttribute.Length >= 3)
            {
                sheetID = idAttribute[0];
                row = idAttribute[1].Replace("R", string.Empty);  //"R" on Rows / row 
                string column = idAttribute[2].Replace("C", string.Empty);  //"C" for Columns / colId
                if (int.TryParse(column, out colIndex) && int.TryParse(row, out rowIndex))
                {
                    columnName = OpenXmlPowerTools.WorksheetAccessor.GetColumnId(colIndex);
                    return true;
                }                
            }
            // On any failure all outputs are null or int.MinValue and false is returned.
            sheetID = null;
            columnName = null;
            colIndex = int.MinValue;
            row = null;
            rowIndex = int.MinValue;
            return false;
        }

        public override CellDTO GetExcelResultText(int documentId, int modificationCount, string paragraphId)
        {
            return _mapGenerator.GetExcelResultText(documentId, modificationCount, paragraphId);
        }

        /// <summary>
        /// Keeps only the templates whose file name the store can resolve at modification count 0.
        /// A lookup that throws is logged at debug level and that entry is left out, so the result
        /// holds between zero and six entries.
        /// </summary>
        public override FileMoniker[] ListDocumentFilesRequiredForOlc(int documentId)
        {
            var list = new List<FileMoniker>();
            foreach (var template in _filesToDownload)
            {
                var item = new FileMoniker(documentId, template.FileType, template.FileId);
                try
                {
                    // Each call builds its own monikers from the _filesToDownload entries, so the
                    // returned monikers are not shared between calls.
                    _bsMgr.FileStore.GetFileName(item.DocumentId, item.FileType, item.FileId, 0);
                    list.Add(item);
                    log.Debug("Added file to download list " + item.DocumentId + "," + item.FileId + "," + item.FileType);
                }
                catch (Exception ex) { log.Debug("Unable to find file to add to download list" + item.DocumentId + "," + item.FileId + "," + item.FileType, ex); }
            }
            return list.ToArray();
        }
    }
}
