using System.IO;
using System.Text;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.TaraServiceIntf;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.BusinessServices.Jobs
{
    /// <summary>
    /// Document preparation as the queue's DocumentPreparer runs it for a document outside a
    /// review: saved through the review manager into the file store, then prepared by the default
    /// review flow's preparer, the adapter FileFormats.xml names for the document's format. (The
    /// queue's sysadmin login context reads the licence file, so none is made here.)
    /// </summary>
    public class DocumentPreparationTests
    {
        private readonly RuntimeBSManager _bsMgr = new RuntimeBSManager();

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
            int documentId = _bsMgr.ReviewManager.SaveDocument(null, dto, false,
                new[] { new FileContentDTO { FileName = fileName, Data = data } });
            return documentId;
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
    }
}
