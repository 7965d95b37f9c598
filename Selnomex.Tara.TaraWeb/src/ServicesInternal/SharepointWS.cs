/*
 * Offers SharePoint-facing web methods that fetch a document's contents as Base64, change a
 * document's external reference, and upload a Base64 file into a review. Every method first
 * resolves the login context and uses GetBsInterface for reads and saves. Any failure is rethrown
 * through HandleException as a SOAP fault. SharePointDocument is the upload payload, and its
 * Content holds the file bytes in Base64.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using Selnomex.Tara.BSInterface.DTOs;
using System.IO;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using System.Reflection;
using log4net;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.ServicesInternal
{
    [WebService(Namespace = "http://selnomex.com/tara/sharepointws")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class SharepointWS : InternalAbstractWS
    {
        public class SharePointDocument
        {
            public string Name { get; set; }
            public string Title { get; set; }
            public string ContentType { get; set; }
            public string ReferenceDoc { get; set; }
            public string ExtRef { get; set; }
            public int TocLevel { get; set; }
            public string Content { get; set; }
        }

        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        //constructor
        public SharepointWS()
        {
            _appMgr = AppManager.GetInstance(Application);
        }

        /// <summary>
        /// Get the document content as a Base64 string
        /// </summary>
        [WebMethod(EnableSession = false)]
        public string GetDocumentContent(string loginContextId, int documentId)
        {
            try
            {
                var loginContext = FindLoginContext(loginContextId);

                var document = GetBsInterface().GetDocument(loginContext, documentId);

                // Requests the document in its original format with markup shown and no paragraph
                // ids, at its current modification count, with default comment-list parameters.
                DocMarkUpParamsDTO docMarkupParamsDTO = new DocMarkUpParamsDTO();
                docMarkupParamsDTO.ReviewId = document.ReviewId;
                docMarkupParamsDTO.DocumentId = documentId;
                docMarkupParamsDTO.OrigFormat = true;
                docMarkupParamsDTO.ShowMarkup = true;
                docMarkupParamsDTO.IncludeParagraphIds = false;
                docMarkupParamsDTO.ModificationCount = document.ModificationCount;
                docMarkupParamsDTO.ListCommentParamsDTO = new ListCommentParamsDTO();

                // The whole file is buffered in memory and then encoded, so the returned Base64
                // string is about four thirds of the file size.
                var docStream = new MemoryStream();
                GetBsInterface().GetDocumentContents(loginContext, docMarkupParamsDTO, docStream);

                return Convert.ToBase64String(docStream.ToArray());
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Updating only the document external reference, for now.
        /// </summary>
        [WebMethod(EnableSession = false)]
        public int UpdateDocumentExtRef(string loginContextId, int documentId, string newExtRef)
        {
            try
            {
                var loginContext = FindLoginContext(loginContextId);
                // Read-modify-write: the document is loaded and only ExtRef changes. It is saved
                // without review-document data or file content, and the save's int result is
                // returned.
                var document = GetBsInterface().GetDocument(loginContext, documentId);

                document.ExtRef = newExtRef;
                return GetBsInterface().SaveDocument(loginContext, document, null, null);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        
        /// <summary>
        /// This method will add attachment to a review, namely to the review's root folder.
        /// </summary>
        [WebMethod(EnableSession = false)]
        public int UploadDocument(
            string loginContextId,
            int reviewId,
            SharePointDocument spDocument)
        {
            try
            {
                var loginContext = FindLoginContext(loginContextId);

                // The review supplies the workgroup that the new document is filed under.
                var review = GetBsInterface().GetReview(loginContext, reviewId);

                var document = new DocumentDTO();
                document.WorkgroupId = review.WorkgroupId;
                document.ReviewId = reviewId;

                document.FileName = spDocument.Name;
                document.ExtRef = spDocument.ExtRef;
                document.FolderId = Folders.NO_FOLDER;
                document.ExtSource = loginContext.SubjectExtSourceDTO.ExtSource;
                // A null or empty content type is guessed from the file name's extension; for
                // example, "a.pdf" maps to "application/pdf".
                document.ContentType = String.IsNullOrEmpty(spDocument.ContentType) ? System.Web.MimeMapping.GetMimeMapping(spDocument.Name) : spDocument.ContentType;
                // The title falls back to the SharePoint title, then to the file name.
                document.Title = document.Title ?? spDocument.Title ?? spDocument.Name;
                document.TocLevel = spDocument.TocLevel;
                // Only "FDBK" makes a feedback document "FB"; any other value, including "ref" or
                // null, gives "RD".
                document.DocumentType = spDocument.ReferenceDoc == "FDBK" ? "FB" : "RD";

                var reviewDoc = new ReviewDocumentDTO();
                // True only for exactly "ref", so a "FDBK" upload is never reference-only.
                reviewDoc.ReferenceOnly = (spDocument.ReferenceDoc == "ref");

                var fileData = new FileContentDTO();
                // Malformed Base64 throws FormatException here, which HandleException reports as a
                // server fault; a null Content also throws.
                fileData.Data = Convert.FromBase64String(spDocument.Content);
                fileData.FileName = document.FileName;

                // Saves the document, its review link and the single file in one call; the
                // returned int comes from SaveDocument.
                return GetBsInterface().SaveDocument(loginContext, document, reviewDoc, new FileContentDTO[] { fileData});
            }
            catch (System.Exception ex)
            {
                throw HandleException(ex);
            }
        }
    }
}
