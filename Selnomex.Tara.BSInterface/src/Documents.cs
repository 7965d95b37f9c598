/*
 * Defines the document contract: short string codes for document types, dropdown values, header
 * and footer slots, note kinds and tracked-change modes, plus the Methods interface for saving,
 * fetching, listing, deleting and rendering documents and their review links. Content, image and
 * recon-report exports write into a Stream the caller supplies. The table of contents, reconcile
 * report and audit report come back as XmlElement instead. Several calls have overloads that add
 * or swap a review id.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml;
using System.IO;

namespace Selnomex.Tara.BSInterface {
  //Documents
  public class Documents {
    /// <summary>
    /// Two-letter type codes, all distinct; the dropdown values below are a separate vocabulary, so
    /// a dropdown value such as "review" is not a type code.
    /// </summary>
    public const string TYPE_REVIEWDOCUMENT = "RD";
    public const string TYPE_TEMPLATEDOCUMENT = "TD";
    public const string TYPE_FEEDBACKDOCUMENT = "FB";
    public const string TYPE_CONTENTFRAGMENT = "CF";
    public const string TYPE_COMMENTATTACHMENT = "CA";

    public const string DROPDOWNLIST_DOCUMENT_TYPE_REVIEW = "review";
    public const string DROPDOWNLIST_DOCUMENT_TYPE_REFERENCE = "ref";
    public const string DROPDOWNLIST_DOCUMENT_TYPE_FEEDBACK = "FDBK";

    public const string ADVANCED_SETTINGS_COMPLEX_DOCUMENT = "X";

    public const int TOC_LEVEL_NONE = 0;
    public const int TOC_LEVEL_ALL = -1;

    // header and footer position
    public const string HF_POSITION_HEADER = "H";
    /// <summary>
    /// "F" is reused: it is the footer position here, the first-page type below and the footnote
    /// type, so a code means something only together with the group it came from.
    /// </summary>
    public const string HF_POSITION_FOOTER = "F";

    // header and footer type
    public const string HF_TYPE_ODD = "O";
    public const string HF_TYPE_EVEN = "E";
    public const string HF_TYPE_FIRST = "F";

    // footnote and endnote
    public const string FE_TYPE_FOOTNOTE = "F";
    public const string FE_TYPE_ENDNOTE = "E";
    /// <summary>
    /// The tracked-change modes share letters with other groups, such as "O" with the odd-page
    /// type, so they too are meaningful only within their own field.
    /// </summary>
    public const string TRACKED_CHANGE_MODE_NONE = "N";
    public const string TRACKED_CHANGE_MODE_OPEN = "O";
    public const string TRACKED_CHANGE_MODE_ACCEPTED = "A";

    public const string ICS_PDF_DOCUMENT = "ICSPDF";

    public interface Methods {
      //ReviewDocument
      bool SaveReviewDocSequence(LoginContext loginContext, int reviewId, DocumentSequenceDTO[] lstDocumentSequenceDTO);

      /// <summary>
      /// The two SaveDocument overloads differ in their third argument: a prepareDoc flag here, a
      /// ReviewDocumentDTO in the next. Both take file contents as an array and return an int.
      /// </summary>
      int SaveDocument(LoginContext loginContext, DocumentDTO documentDto, bool prepareDoc, FileContentDTO[] fileContents);

      int SaveDocument(LoginContext loginContext, DocumentDTO documentDto, ReviewDocumentDTO reviewDocumentDto, FileContentDTO[] fileContents);
      //CommentAttachment
      int SaveCommentAttachment(LoginContext loginContext, DocumentDTO documentDto, FileContentDTO[] fileContents);
      /// <summary>
      /// An attachment can be saved from a DTO with in-memory contents, or from a temporary file
      /// path plus its content type.
      /// </summary>
      int SaveCommentAttachment(LoginContext loginContext, string attachmentTempFile, string contentType);

      void DeleteDocument(LoginContext loginContext, int documentId);
      void DeleteReviewDocument(LoginContext loginContext, int reviewId, int documentId);

      ReviewDocumentDTO GetReviewDocument(LoginContext loginContext, int reviewId, int documentId);
      //ReviewDocument
      void RestoreDocument(LoginContext loginContext, int documentId);

      DocumentDTO GetDocument(LoginContext loginContext, int documentId);
      DocumentDTO GetDocument(LoginContext loginContext, int documentId, int reviewId);


      /// <summary>
      /// Returns nothing; the caller provides outputStream, and the content arrives only through
      /// it.
      /// </summary>
      void GetDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDTO, Stream outputStream);
      //ReviewDocument
      void GetReconReportAsExcel(LoginContext loginContext, int reviewId, Stream stream);

      void GetShortReconReportAsWord(LoginContext loginContext, XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, Stream ss);
      void GetReconReportAsWord(LoginContext loginContext, XmlNode commentSelection, int reviewId, bool supportRichText, DocMarkUpParamsDTO paramDto, Stream outputStream);

      //ReviewDocument
      ReviewDocumentDTO[] ListReviewDocuments(LoginContext loginContext, int reviewId, bool includeReferenceOnly, bool includeNonPrepared);

      ReviewDocumentDTO[] ListReviewDocumentsForDocument(LoginContext loginContext, int documentId);

      ReviewDocumentDTO[] ListReviewDocumentsForCloning(LoginContext loginContext, int reviewId);

      /// <summary>
      /// The first int means different things across these overloads: here it is a review id, while
      /// the two below take a workgroup id, optionally with a folder id.
      /// </summary>
      DocumentDTO[] ListDocuments(LoginContext loginContext, int reviewId, bool includeReferenceOnly, bool includeNonPrepared);
      DocumentDTO[] ListDocuments(LoginContext loginContext, int workgroupId, int folderId);
      DocumentDTO[] ListDocuments(LoginContext loginContext, int workgroupId);


      WordControlDTO[] ListWordControls(LoginContext loginContext, int reviewId, int documentId);

      DocumentDTO[] ListModernPdfDocuments(LoginContext loginContext, int reviewId);

      DocumentDTO[] ListRecycleBinDocuments(LoginContext loginContext, int workgroupId);
      DocumentDTO[] ListRecycleBinDocuments(LoginContext loginContext, int workgroupId, int folderId);

      XmlElement GetTableOfContents(LoginContext loginContext, int documentId, int reviewId);

      /// <summary>
      /// Returns a FileContentDTO and also writes to outputStream; modificationCount travels with
      /// documentId, as in the PDF map and offline image calls.
      /// </summary>
      FileContentDTO GetImageFromDocument(LoginContext loginContext, int documentId, int modificationCount, string imageId, Stream outputStream);

      string GetParagraphText(LoginContext loginContext, int documentId, string paragraphId);

      string GetHeaderText(LoginContext loginContext, int documentId, string paragraphId);

      string GetTitleText(LoginContext loginContext, int documentId, string paragraphId);

      //edit zone title
      string GetZoneTitleText(LoginContext loginContext, int documentId, string paragraphId);
      XmlElement GetReconcileReport(LoginContext loginContext, ListCommentParamsDTO param, bool showLinks, bool unformatted);
      int CreateDiffDocument(LoginContext loginContext, int oldDocumentId, int newDocumentId);
      bool isPdfDocumentWithMap(LoginContext loginContext, string formatName, int documentId, int modificationCount);

      /// <summary>
      /// Returns a non-generic IList, so callers must cast its items.
      /// </summary>
      System.Collections.IList ListOfflineDocumentImages(LoginContext loginContext, int documentId, int modificationCount);

      XmlElement GenerateAuditReport(LoginContext loginContext, int documentId, int reviewId, XmlElement options);

      string GetNBSPReplacementEntity(LoginContext loginContext, DocumentDTO documentDto);
      string GetNBSPReplacementEntity(LoginContext loginContext);

      void BuildAllReconcileReport(LoginContext loginContext, string tempDir, DocumentDTO[] documents);

      bool ChangeDocumentType(LoginContext loginContext, int reviewId, int documentId, string documentType);
      DocumentHtmlDTO GetDocumentContentsAsHtml(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams);

      bool PublishTemplateDocument(LoginContext loginContext, int documentId);

      bool UndoPublishTemplateDocument(LoginContext loginContext, int documentId);

      bool IsTemplateDocumentPublished(LoginContext loginContext, int documentId);
    }
  }
}
