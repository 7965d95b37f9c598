using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.FileConversion;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Reports;
using Tara.Tests.BusinessServices.Database;
using Tara.Tests.BusinessServices.DocumentJobs;
using Tara.Tests.BusinessServices.DocumentPreparation;
using Tara.Tests.BusinessServices.ReviewJobs;
using Xunit;

namespace Tara.Tests.BusinessServices.FileFormats
{
    /// <summary>
    /// The formats runtime/Config/Resources/FileFormats.xml declares under the names the code reads: guessed from an
    /// upload's extension or content type, prepared and viewed by the adapter each names.
    /// </summary>
    public class DeclaredFormatsTests
    {
        private static readonly Lazy<FileFormatManager> RuntimeFormats = new Lazy<FileFormatManager>(() => new RuntimeBSManager().FileFormatManager);

        /// <summary>
        /// The document jobs' manager with its conversions run in this process, as DocumentPreparationTests runs
        /// them, and the user type manager BSManager makes and its config manager in BSManager's own fields (the
        /// image views read the viewer's bookmark right and the tooltip delay through them).
        /// </summary>
        private class FormatsBSManager : DocumentJobsBSManager, IDisposable
        {
            private readonly FileConversionManager _fileConversionManager;

            public FormatsBSManager()
            {
                _fileConversionManager = new FileConversionManager(this) { PerformFileConversionsInProcess = true };
                FieldInfo userTypes = typeof(BSManager).GetField("_userTypeMgr", BindingFlags.NonPublic | BindingFlags.Instance);
                userTypes.SetValue(this, Activator.CreateInstance(userTypes.FieldType, this));
                typeof(BSManager).GetField("_configMgr", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, ConfigManager);
            }

            public override IFileConversionManager FileConversionManager => _fileConversionManager;

            /// <summary>Ends the Office server a conversion started, as the Tara service's end does.</summary>
            public void Dispose() => _fileConversionManager.Dispose();
        }

        [Theory]
        [InlineData("MSWord", ".doc", "application/msword")]
        [InlineData("MSWordRtf", ".rtf", "application/rtf")]
        [InlineData("MSWordDot", ".dot", null)]
        [InlineData("MSExcel", ".xls", "application/vnd.ms-excel")]
        [InlineData("MSExcelXlsb", ".xlsb", "application/vnd.ms-excel.sheet.binary.macroEnabled.12")]
        [InlineData("PNG", ".png", "image/png")]
        [InlineData("JPEG", ".jpg", "image/jpeg")]
        [InlineData("GIF", ".gif", "image/gif")]
        [InlineData("Bitmap", ".bmp", "image/bmp")]
        [InlineData("Fortran90", ".f90", null)]
        [InlineData("MSWordDocx", ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document")]
        [InlineData("PlainText", ".txt", "text/plain")]
        // No adapter runs PowerPoint's preparation: a .pptx stays a stored original.
        [InlineData("Default", ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation")]
        public void AnUploadIsGuessedAsTheFormatItsExtensionOrItsContentTypeAloneNames(string formatName, string extension, string contentType)
        {
            Assert.Equal(formatName, RuntimeFormats.Value.GuessFormat(extension, null).FormatName);
            // None where the content type is the family's first format's (a .dot is sent as application/msword).
            if (contentType != null)
            {
                Assert.Equal(formatName, RuntimeFormats.Value.GuessFormat(".bin", contentType).FormatName);
            }
        }

        /// <summary>The file LibreOffice saves from the given one, in the format of <paramref name="extension"/>.</summary>
        private static byte[] SaveAs(string fileName, byte[] data, string extension)
        {
            string dir = Path.Combine(RuntimeBSManager.DataTempDir, "saveas-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, fileName), data);
            using (Process soffice = Process.Start(new ProcessStartInfo("soffice",
                $"-env:UserInstallation=file://{dir}/profile --headless --convert-to {extension.TrimStart('.')} --outdir \"{dir}\" \"{Path.Combine(dir, fileName)}\"") { UseShellExecute = false }))
            {
                soffice.WaitForExit();
            }
            byte[] saved = File.ReadAllBytes(Path.Combine(dir, Path.GetFileNameWithoutExtension(fileName) + extension));
            Directory.Delete(dir, true);
            return saved;
        }

        private static string ReadStored(RuntimeBSManager bsMgr, int documentId, string fileType, string fileId)
        {
            using (var reader = new StreamReader(bsMgr.FileStore.GetFile(documentId, fileType, fileId, 0)))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void WordDocAndRtfAndExcelXlsArePreparedIntoTheirParagraphsAndCells()
        {
            using (var bsMgr = new FormatsBSManager())
            {
                byte[] doc = SaveAs("spec.docx", DocumentPreparationTests.MakeDocx("Alpha paragraph", "Beta paragraph"), ".doc");
                byte[] rtf = Encoding.ASCII.GetBytes(@"{\rtf1\ansi{\fonttbl\f0 Arial;}\f0\pard Gamma paragraph\par\pard Delta paragraph\par}");
                byte[] xls = SaveAs("budget.xlsx", DocumentPreparationTests.MakeXlsx(new[] { "Item", "Cost" }, new[] { "Paper", "Twelve" }), ".xls");

                int docId = bsMgr.MakeReview("spec.doc", doc).DocumentId;
                int rtfId = bsMgr.MakeReview("notes.rtf", rtf).DocumentId;
                int xlsId = bsMgr.MakeReview("budget.xls", xls).DocumentId;

                // Converted to .docx and prepared as one: one paragraph each in the viewing HTML, its text in the map.
                Assert.Contains("<tara:text>Beta paragraph</tara:text>", ReadStored(bsMgr, docId, "html", "1"));
                Assert.Equal("Alpha paragraph", bsMgr.FileFormatManager.GetFileFormatAdapter("MSWord").GetParagraphText(docId, "000001").Trim());
                Assert.Contains("<tara:text>Delta paragraph</tara:text>", ReadStored(bsMgr, rtfId, "html", "1"));
                Assert.Equal("Gamma paragraph", bsMgr.FileFormatManager.GetFileFormatAdapter("MSWordRtf").GetParagraphText(rtfId, "000001").Trim());
                // Converted to .xlsx: one table per worksheet, each cell's td named by its paragraph id (sheet;row;column).
                string sheet = Regex.Match(ReadStored(bsMgr, xlsId, "html", "1"), "<td id=\"(S\\d+);R2;C2\"[^>]*>\\s*Twelve\\s*</td>").Groups[1].Value;
                Assert.Equal("Paper", bsMgr.FileFormatManager.GetFileFormatAdapter("MSExcel").GetParagraphText(xlsId, sheet + ";R2;C1"));
            }
        }

        private static byte[] MakeImage(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static string View(FormatsBSManager bsMgr, int reviewerId, DocMarkUpParamsDTO markUp)
        {
            using (var stream = new MemoryStream())
            {
                bsMgr.RenderManager.GetDocumentContents(new ReconcileReportTests.ReviewerContext(reviewerId), markUp, stream);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        [Fact]
        public void APngUploadIsStoredAsOneImageAndViewedWithItsCommentMarks()
        {
            var bsMgr = new FormatsBSManager();
            byte[] png = MakeImage(40, 30);
            var (reviewerId, reviewId, documentId) = bsMgr.MakeReview("screen.png", png);
            var comment = bsMgr.Save("Comment", "DocumentId", documentId, "ReviewId", reviewId, "ParagraphId", "Y12;X20", "SubjectId", reviewerId,
                "Status", "O", "CommentType", "C", "CommentText", "Blurred", "OriginalText", "", "ParagraphText", "",
                "CommentNumber", 1, "CommentSequence", 1, "CreateDate", DateTime.Now, "UpdateDate", DateTime.Now);
            comment.SetProperty("ThreadCommentId", comment.ObjectId);
            bsMgr.DataStore.UpdateInDb(null, comment);

            Assert.Equal("PNG", bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId).FormatName);
            // ImageAddComments.xsl: the image as ViewDocImage.aspx serves it, the comment count at its point.
            string html = View(bsMgr, reviewerId, new DocMarkUpParamsDTO { DocumentId = documentId, ReviewId = reviewId, ShowMarkup = true, ListCommentParamsDTO = new ListCommentParamsDTO() });
            Assert.Contains("src=\"ViewDocImage.aspx?documentid=" + documentId + "&amp;image=1\"", html);
            Assert.Contains("style=\"position:absolute;left:20px;top:12px;\"><span class=\"comments\" commentType=\"C\">1</span>", html);
            using (var stream = new MemoryStream())
            {
                Assert.Equal(".png", bsMgr.FileFormatManager.GetFileFormatAdapter("PNG").GetImageFromDocument(documentId, "1", 0, stream).FileExtension);
                Assert.Equal(png, stream.ToArray());
            }
        }

        [Fact]
        public void AZipOfImagesIsStoredAsOneImageListWithItsMap()
        {
            var bsMgr = new FormatsBSManager();
            // As DocumentUploadController.UploadZipDocument hands on the images at the root of shots.zip: the zip's name,
            // the first image's format's content type, the format ImageList, one file content per image.
            FileFormatDTO png = bsMgr.FileFormatManager.GuessFormat(".png", null);
            Assert.True(png.IsImage);
            int documentId = bsMgr.ReviewManager.SaveDocument(null,
                new DocumentDTO { FileName = "shots.zip", ContentType = png.DefaultContentType, FormatName = "ImageList", WorkgroupId = 1, DocumentType = "RD", ServerVersion = "7.2.0" },
                false, new[] { new FileContentDTO { FileName = "front.png", Data = MakeImage(40, 30) }, new FileContentDTO { FileName = "back.png", Data = MakeImage(20, 10) } });

            Assert.True(bsMgr.FileStore.FileExists(documentId, DefaultAdapter.FILE_TYPE_ORIGINAL_FORMAT, "2", 0));
            string map = ReadStored(bsMgr, documentId, DefaultAdapter.FILE_TYPE_DOCUMENT_MAP, "1");
            Assert.Contains("<image imageId=\"1\" title=\"front.png\" width=\"40\" height=\"30\" />", map);
            Assert.Contains("<image imageId=\"2\" title=\"back.png\" width=\"20\" height=\"10\" />", map);
            // Outside a review, the second image as the review view shows it.
            string html = View(bsMgr, 1, new DocMarkUpParamsDTO { DocumentId = documentId, ReviewId = -1, SectionId = "2" });
            Assert.Contains("src=\"ViewDocImage.aspx?documentid=" + documentId + "&amp;image=2\" title=\"back.png\" width=\"20\" height=\"10\"", html);
            Assert.DoesNotContain("image=1", html);
        }

        /// <summary>A BSManager on the runtime's format manager (its constructor for tests that takes one), as the site's AppManager reads the formats.</summary>
        private class FormatListBSManager : BSManager
        {
            public FormatListBSManager(FileFormatManager fileFormatManager) : base(fileFormatManager) { }
        }

        private class SiteAppManager : AppManager
        {
            public SiteAppManager(Selnomex.Tara.BSInterface.BSInterface bsInterface) : base(bsInterface, "http://tara.example/site") { }
        }

        private class ReportPage : ReviewerReconcileReport
        {
            public ReportPage(AppManager appMgr) { _appMgr = appMgr; }

            public int DocType(string formatName) =>
                (int)typeof(ReviewerReconcileReport).GetMethod("SetDocType", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, new object[] { formatName });
        }

        [Fact]
        public void TheReconciliationReportTypesEachDocumentAsPdfWordOrNeither()
        {
            var appMgr = new SiteAppManager(new FormatListBSManager(RuntimeFormats.Value));
            Assert.DoesNotContain(null, appMgr.FileFormatList.MsWordSupportedFormats);

            var page = new ReportPage(appMgr);
            Assert.Equal(0, page.DocType("PDF"));
            Assert.Equal(1, page.DocType("MSWordDotm"));
            Assert.Equal(-1, page.DocType(RuntimeFormats.Value.GuessFormat(".txt", null).FormatName));
        }
    }
}
