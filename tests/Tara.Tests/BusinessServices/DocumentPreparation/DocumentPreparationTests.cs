using System.IO;
using System.Text;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.FileConversion;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.TaraServiceIntf;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;
using Pdf = iTextSharp.text;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.BusinessServices.DocumentPreparation
{
    /// <summary>
    /// Document preparation as the queue's DocumentPreparer runs it for a document outside a
    /// review: saved through the review manager into the file store, then prepared by the default
    /// review flow's preparer, the adapter FileFormats.xml names for the document's format. (The
    /// queue's sysadmin login context reads the licence file, so none is made here.)
    /// </summary>
    public class DocumentPreparationTests
    {
        private readonly PreparationBSManager _bsMgr = new PreparationBSManager();

        /// <summary>
        /// A RuntimeBSManager with BSManager's culture manager (Excel formats cell values in its default
        /// culture) and file conversion manager on FileFormats.xml, its conversions run in this process
        /// (the switch BSManager.PerformFileConversionsInProcess sets) instead of through the Tara service.
        /// </summary>
        private class PreparationBSManager : RuntimeBSManager
        {
            private readonly CultureManager _cultureManager;
            private readonly FileConversionManager _fileConversionManager;

            public PreparationBSManager()
            {
                _cultureManager = new CultureManager(ConfigDir + "/cultures.xml");
                _fileConversionManager = new FileConversionManager(this) { PerformFileConversionsInProcess = true };
            }

            public override CultureManager CultureManager => _cultureManager;
            public override IFileConversionManager FileConversionManager => _fileConversionManager;
        }

        private int SaveAndPrepare(string fileName, byte[] data)
        {
            int documentId = Save(fileName, data);
            Prepare(documentId);
            return documentId;
        }

        private int Save(string fileName, byte[] data)
        {
            // The server version the document is stamped with picks its preparation (flat WordML from 4.2.0 on).
            var dto = new DocumentDTO { FileName = fileName, WorkgroupId = 1, DocumentType = "RD", ServerVersion = "7.2.0" };
            return _bsMgr.ReviewManager.SaveDocument(null, dto, false,
                new[] { new FileContentDTO { FileName = fileName, Data = data } });
        }

        private void Prepare(int documentId)
        {
            string tempDir = Path.Combine(RuntimeBSManager.DataTempDir, "doc" + documentId);
            Directory.CreateDirectory(tempDir);
            string formatName = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId).FormatName;
            _bsMgr.GetReviewFlow(null).GetReviewDocumentPreparer(formatName)
                .PrepareDocument(null, new FileLogger(tempDir, documentId + "_Log", tempDir), 0, documentId);
        }

        [Fact]
        public void PlainTextIsPreparedIntoAMapAndNumberedLines()
        {
            int documentId = SaveAndPrepare("notes.txt", Encoding.UTF8.GetBytes("First line\nSecond line\nThird line\n"));

            BSFileFormatAdapter adapter = _bsMgr.FileFormatManager.GetFileFormatAdapter("PlainText");
            Assert.Equal("text", adapter.GetTableOfContents(documentId, 0).Name);
            Assert.Equal("Second line", adapter.GetParagraphText(documentId, "2"));
        }
    
        /// <summary>A .docx of the given paragraphs, made as Word saves one.</summary>
        internal static byte[] MakeDocx(params string[] paragraphs)
        {
            using (var stream = new MemoryStream())
            {
                using (var package = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
                {
                    var body = new Body();
                    foreach (string text in paragraphs)
                    {
                        body.AppendChild(new Paragraph(new Run(new Text(text))));
                    }
                    // The closing section properties Word always writes; the document map closes each section there.
                    body.AppendChild(new SectionProperties());
                    package.AddMainDocumentPart().Document = new Document(body);
                }
                return stream.ToArray();
            }
        }

        [Fact]
        public void WordDocxIsPreparedIntoMapsAndHtmlParagraphs()
        {
            int documentId = SaveAndPrepare("spec.docx", MakeDocx("Alpha paragraph", "Beta paragraph"));

            string html;
            using (var reader = new StreamReader(_bsMgr.FileStore.GetFile(documentId, "html", "1", 0)))
            {
                html = reader.ReadToEnd();
            }
            // One tara:para per Word paragraph, numbered in document order, in the viewing HTML.
            Assert.Contains("<tara:para paragraphId=\"000002\">", html);
            Assert.Contains("<tara:text>Beta paragraph</tara:text>", html);
            Assert.True(_bsMgr.FileStore.FileExists(documentId, "wordml", "1", 0));
            Assert.True(_bsMgr.FileStore.FileExists(documentId, "html", "2", 0));
            Assert.Equal("Alpha paragraph", _bsMgr.FileFormatManager.GetFileFormatAdapter("MSWordDocx").GetParagraphText(documentId, "000001").Trim());
        }

        [Fact]
        public void AnOlderWordDocumentsEditingHtmlKeepsTheTextInsideASpanEncoded()
        {
            // The viewing HTML "1" of a document from before server version 4.2.0, one paragraph
            // whose span holds a bold run with the text "a < b".
            int documentId = Save("legacy.doc", Encoding.UTF8.GetBytes("legacy"));
            string html = "<html>\n<tara:paraContentStart paragraphId=\"000001\" />\n"
                + "<span style=\"color:red\"><b>a &lt; b</b></span>\n<tara:paraContentEnd />\n</html>\n";
            _bsMgr.FileStore.StoreFile(documentId, "html", "1", ".html", 0, new MemoryStream(Encoding.UTF8.GetBytes(html)));

            ((MSWordAdapter)_bsMgr.FileFormatManager.GetFileFormatAdapter("MSWord")).ToHtml.PrepareTinyMCEFormattedHTML_Pre_4_2(documentId, 0);

            Assert.Contains("<b>a &lt; b</b>", ReadStored(documentId, "html", "2"));
        }

        [Fact]
        public void FormatsAreFoundByDottedExtensionAndAWordDocxNeedsNoConversion()
        {
            FileFormatManager formats = _bsMgr.FileFormatManager;

            Assert.Equal("MSWordDocx", formats.GuessFormat(".DOCX", null).FormatName);
            Assert.Equal("PlainText", formats.GuessFormat(".txt", "application/octet-stream").FormatName);
            Assert.Equal("PDF", formats.GuessFormat(".bin", "application/pdf").FormatName);
            Assert.Equal("Default", formats.GuessFormat(".xyz", null).FormatName);
            // MSWordAdapter converts only what is not already a .docx, by this extension.
            Assert.Equal(".docx", formats.GetFormat("MSWordDocx").DefaultFileExtension);
        }

        [Fact]
        public void AWordDocumentThatFailsPreparationLeavesNoPreparedFiles()
        {
            int documentId = Save("broken.docx", Encoding.UTF8.GetBytes("not a Word package"));
            var error = Record.Exception(() => Prepare(documentId));

            Assert.NotNull(error);
            Assert.True(_bsMgr.FileStore.FileExists(documentId, DefaultAdapter.FILE_TYPE_ORIGINAL_FORMAT, "1", 0));
            Assert.False(_bsMgr.FileStore.FileExists(documentId, "wordml", "1", 0));
            Assert.False(_bsMgr.FileStore.FileExists(documentId, DefaultAdapter.FILE_TYPE_DOCUMENT_MAP, "1", 0));
        }

        private string ReadStored(int documentId, string fileType, string fileId)
        {
            using (var reader = new StreamReader(_bsMgr.FileStore.GetFile(documentId, fileType, fileId, 0)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>An .xlsx of one worksheet whose rows hold the given texts, with shared strings and a default style as Excel saves them.</summary>
        internal static byte[] MakeXlsx(params string[][] rows)
        {
            using (var stream = new MemoryStream())
            {
                using (var package = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
                {
                    var workbookPart = package.AddWorkbookPart();
                    var strings = new Spreadsheet.SharedStringTable();
                    var sheetData = new Spreadsheet.SheetData();
                    for (int r = 0; r < rows.Length; r++)
                    {
                        var row = new Spreadsheet.Row { RowIndex = (uint)(r + 1) };
                        for (int c = 0; c < rows[r].Length; c++)
                        {
                            strings.AppendChild(new Spreadsheet.SharedStringItem(new Spreadsheet.Text(rows[r][c])));
                            row.AppendChild(new Spreadsheet.Cell
                            {
                                CellReference = (char)('A' + c) + (r + 1).ToString(),
                                DataType = Spreadsheet.CellValues.SharedString,
                                CellValue = new Spreadsheet.CellValue((strings.ChildElements.Count - 1).ToString())
                            });
                        }
                        sheetData.AppendChild(row);
                    }
                    workbookPart.AddNewPart<SharedStringTablePart>().SharedStringTable = strings;
                    workbookPart.AddNewPart<WorkbookStylesPart>().Stylesheet = new Spreadsheet.Stylesheet(
                        new Spreadsheet.Fonts(new Spreadsheet.Font(new Spreadsheet.FontSize { Val = 11 }, new Spreadsheet.FontName { Val = "Calibri" })),
                        new Spreadsheet.Fills(new Spreadsheet.Fill(new Spreadsheet.PatternFill { PatternType = Spreadsheet.PatternValues.None })),
                        new Spreadsheet.Borders(new Spreadsheet.Border()),
                        new Spreadsheet.CellFormats(new Spreadsheet.CellFormat { FontId = 0, FillId = 0, BorderId = 0 }));
                    var worksheetPart = workbookPart.AddNewPart<WorksheetPart>("rId1");
                    worksheetPart.Worksheet = new Spreadsheet.Worksheet(sheetData);
                    workbookPart.Workbook = new Spreadsheet.Workbook(new Spreadsheet.Sheets(
                        new Spreadsheet.Sheet { Id = "rId1", SheetId = 1, Name = "Budget" }));
                }
                return stream.ToArray();
            }
        }

        [Fact]
        public void ExcelXlsxIsPreparedIntoACellMapAndHtmlTables()
        {
            int documentId = SaveAndPrepare("budget.xlsx", MakeXlsx(new[] { "Item", "Cost" }, new[] { "Paper", "Twelve" }));

            // One table per worksheet, one cell per td whose id is the cell's paragraph id (sheet;row;column).
            string html = ReadStored(documentId, "html", "1");
            Assert.Contains("<caption>Budget</caption>", html);
            Assert.Matches("<td id=\"S1;R2;C2\"[^>]*>\\s*Twelve\\s*</td>", html);
            Assert.Equal("Paper", _bsMgr.FileFormatManager.GetFileFormatAdapter("MSExcelXlsx").GetParagraphText(documentId, "S1;R2;C1"));
        }

        /// <summary>A PDF of the given pages, one line of text each.</summary>
        internal static byte[] MakePdf(params string[] pages)
        {
            using (var stream = new MemoryStream())
            {
                var document = new Pdf.Document(Pdf.PageSize.A4);
                iTextSharp.text.pdf.PdfWriter.GetInstance(document, stream);
                document.Open();
                for (int i = 0; i < pages.Length; i++)
                {
                    if (i > 0)
                    {
                        document.NewPage();
                    }
                    document.Add(new Pdf.Paragraph(pages[i]));
                }
                document.Close();
                return stream.ToArray();
            }
        }

        [Fact]
        public void PdfIsPreparedIntoPageImagesAndAPageMap()
        {
            int documentId = SaveAndPrepare("manual.pdf", MakePdf("Front page text", "Second page text"));

            // Without the review's AllowPdfReview "default" the PDF is reviewed as page images: one
            // page element per page (0-based ids, the image's size at FileFormats.xml's 96 dpi) and one image each.
            string map = ReadStored(documentId, DefaultAdapter.FILE_TYPE_DOCUMENT_MAP, "1");
            Assert.Contains("<page pageId=\"1\" width=\"794\" height=\"1123\" />", map);
            Assert.DoesNotContain("pageId=\"2\"", map);
            Assert.True(_bsMgr.FileStore.FileExists(documentId, DefaultAdapter.FILE_TYPE_EMBEDDED_IMAGE, "1", 0));
        }
    }
}
