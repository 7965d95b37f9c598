using System.Collections.Generic;
using System.IO;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.FileFormats
{
    /// <summary>
    /// Per-format document adapter covering storage, preparation, paragraph text, downloads and
    /// comparison files.
    /// </summary>
    public interface BSFileFormatAdapter : IReviewDocumentPreparer
    {
        /// <summary>
        /// The Initialisor sets up the format details
        /// </summary>
        void Init(BSManager bsMgr, FileFormatDTO fileFormatDto);

        /// <summary>
        /// Store the source document(s) to the file store.
        /// </summary>
        void SaveDocumentToFilestore(int documentId, int modificationCount, FileContentDTO[] fileContents);

        /// <summary>
        /// Caches the UID: Paragraph ID maps of the document using the word server
        /// </summary>
        void PrepareDocument(LoginContext loginContext, IFileLogger flog, int documentId);

        /// <summary>
        /// Removes files stored for a document. It takes the Document object, not an id.
        /// </summary>
        void CleanUpDocumentFiles(Document document);

        /// <summary>
        /// Return the source text that can be used during feedback.
        /// This is the text that makes up the area of feedback.
        /// There is one area of feedback per paragraph.
        /// </summary>
        string GetParagraphText(int documentId, string paragraphId);

        /// <summary>
        /// Returns an XmlDocument that is prepared for traversal of Paragraph IDs.
        /// </summary>
        XmlDocument GetXmlDocumentReady(int documentId, int modificationCount);

        /// <summary>
        /// The ref XmlDocument lets callers reuse one document from GetXmlDocumentReady over many
        /// paragraph lookups.
        /// </summary>
        string GetParagraphText(int documentId, string paragraphId, ref XmlDocument xmlDocument);

        /// <summary>
        /// This function uses Paragraph ID Of, and looks for the element with the matching Paragraph ID
        /// Within the document. An xml element then becomes the source text for the comment.
        /// The XML document is then passed to the OfficeServer which transforms the ml into HTML.
        /// </summary>
        string GetParagraphText(int documentId, int modificationCount, string paragraphId, string serverVersion);

        /// <summary>
        /// This function extracts all the paragraphs in the given list and return a dictionary of
        /// pragraph IDs and HTML pairs
        /// </summary>
        Dictionary<string, string> GetParagraphText(int documentId, string[] paragraphIds);

        /// <summary>
        /// Overloads without a modification count pick the version themselves; the others name it.
        /// </summary>
        string GetHeaderText(int documentId, string paragraphId);

        string GetHeaderText(int documentId, int modificationCount, string paragraphId);

        string GetTitleText(int documentId, string paragraphId);

        string GetTitleText(int documentId, int modificationCount, string paragraphId);

        /// <summary>
        /// When returnSection is true the range covers the section rather than just the paragraph.
        /// </summary>
        EditDTO GetSmartEditRange(int documentId, int modificationCount, string paragraphId, bool returnSection);

        /// <summary>
        /// Validates whether a smart edit range for Words is locatable within a document
        /// </summary>
        bool ValidateSmartEditRange(int documentId, EditDTO edit, EditDTO[] editsDto);

        CellDTO GetExcelResultText(int documentId, int modificationCount, string paragraphId);

        /// <summary>
        /// Returns the paragraph ids from startId to endId.
        /// </summary>
        string[] GetExistingRange(int documentId, string startId, string endId);

        XmlElement GetTableOfContents(int documentId, int modificationCount);

        /// <summary>
        /// Writes image bytes to outputStream and returns the content description.
        /// </summary>
        FileContentDTO GetImageFromDocument(int documentId, string imageId, int modificationCount, Stream outputStream);

        /// <summary>
        /// Writes the marked-up document to outputStream. callerSubjectIds limits whose comments
        /// are included.
        /// </summary>
        void GetDocumentContents(
            LoginContext loginContext,
            DocMarkUpParamsDTO docMarkUpParamsDTO,
            int[] callerSubjectIds,
            Stream outputStream);


        /// <summary>
        /// Generates the document file(s) for AutoSave which create additional files in DM for comparison.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="docMarkUpParamsDto">The document mark up parameters dto.</param>
        /// <param name="callerSubjectIds">The caller subject ids.</param>
        /// <param name="zones">The zones.</param>
        /// <param name="outputStream">The output stream.</param>
        void GetDocumentContentsWithZoneMarkers(
            LoginContext loginContext,
            DocMarkUpParamsDTO docMarkUpParamsDto,
            int[] callerSubjectIds,
            IReadOnlyList<EditDTO> zones,
            Stream outputStream);

        
        /// <summary>
        /// Lists the files needed for the given document version.
        /// </summary>
        FileMoniker[] ListDocumentFilesRequiredForOlc(
            int documentid,
            int modificationCount,
            LoginContext loginContext);

        /// <summary>
        /// Adds extra elements under rootEl, so the caller owns and then serialises that element.
        /// </summary>
        void AppendExtraReconcileInfo(int documentId, int modificationCount, XmlElement rootEl);

        string[] ListConfigFilesRequiredForOlc();

        void BuildComparisonDocument(IFileLogger flog, int documentId);

        /// <summary>
        /// For display only; stored ids remain unchanged.
        /// </summary>
        string FormatParagraphIdForDisplay(string paragraphId, bool convertToImageParagraphId);

        /// <summary>
        /// Returns a string that orders paragraph ids.
        /// </summary>
        string GetParagraphOrder(string paragraphId);

        /// <summary>
        /// Processes a named document inside tempDir as a self test.
        /// </summary>
        void SelfTest_ProcessDocument(string tempDir, string documentName);

        DocumentHtmlDTO GetDocumentContentsAsHtml(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams);

        /// <summary>
        /// Builds a link to one comment within a review document.
        /// </summary>
        string GetNavigateToCommentUrl(int reviewId, int documentId, string paragraphId, int commentId);
    }
}
