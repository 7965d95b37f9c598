/*
 * Declares the review contracts: IReviewManager for participants, reviews and their documents, PDF
 * page access, ownership change, capacity and opinion checks, and clone and template permissions,
 * and IReviewValidator for the title check. The caller is identified either by a LoginContext or
 * by a bare subject id. Transactional members that return records give business objects such as
 * Participant, Review and Document, while the other overloads that return records give DTOs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.SystemConnector;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import.Extractors;
using Selnomex.Tara.BusinessServices.Cache.DataCache;
using Jalroro.Zalverio.Common.Pdf;
using HtmlAgilityPack;
using System.Web.Script.Serialization;
using System.Web.Hosting;

namespace Selnomex.Tara.BusinessServices
{
    public interface IReviewManager
    {
        ParticipantDTO[] ListParticipants(int subjectId, int reviewId, bool includeSubjectDto);
        ParticipantDTO[] ListParticipants(int subjectId, int reviewId, bool includeSubjectDto, bool includeSubjectExtSourceDto);
        /// <summary>
        /// Parameter order here is reviewId then callerSubjectId, the reverse of the DTO overloads
        /// above. Both are int, so swapped arguments still compile.
        /// </summary>
        IList<Participant> ListParticipants(RdbTransaction trans, int reviewId, int callerSubjectId, bool includeSubject);
        ParticipantDTO[] ListAllParticipants(int reviewId, bool includeSubjectDto);
        ParticipantDTO[] ListPermissibleParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto);
        ParticipantDTO[] ListPermissibleParticipants(int subjectId, int reviewId, bool includeSubjectDto);
        /// <summary>
        /// Returns only subject ids, yet still takes includeSubjectDto like the DTO overloads.
        /// </summary>
        int[] ListPermissibleParticipantSubjectIds(LoginContext loginContext, int reviewId, bool includeSubjectDto);
        Participant GetParticipant(RdbTransaction trans, int participantId);
        /// <summary>
        /// This overload and the participantId overload further down differ by one int.
        /// LoginContext, int, bool binds to participantId, and LoginContext, int, int, bool binds
        /// to reviewId and subjectId.
        /// </summary>
        ParticipantDTO GetParticipant(LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto);
        /// <summary>
        /// Only the transactional save takes reviewBeingTransfered; the LoginContext overload does
        /// not expose it.
        /// </summary>
        int SaveParticipant(RdbTransaction trans, LoginContext loginContext, ParticipantDTO dto, bool reviewBeingTransfered);
        int SaveParticipant(LoginContext loginContext, ParticipantDTO dto);
        /// <summary>
        /// Takes both a subjectId and a participantId, with the right name passed as a string.
        /// </summary>
        bool HasParticipantRight(LoginContext loginContext, int reviewId, int subjectId, int participantId, string requiredRight);
        IEnumerable<int> ListPermissibleMentionSubjectIds(int subjectId, int reviewId);
        ReviewDTO GetReview(LoginContext loginContext, int reviewId);
        Review GetReview(RdbTransaction trans, int reviewId);
        ReviewDocument GetReviewDocument(RdbTransaction trans, int reviewId, int documentId);
        int GetPdfTotalPages(int documentId);
        /// <summary>
        /// Page text comes back as a Stream for one document and page number; GetPdfTotalPages
        /// gives the page count for the same document id.
        /// </summary>
        Stream GetPageTextJsonStream(int documentId, int pageNumber);
        bool IsReviewOwner(int reviewId, int subjectId);
        Document GetDocument(RdbTransaction trans, int documentId);
        DocumentDTO GetDocument(LoginContext loginContext, int documentId);
        bool IsCapacityEnabledForParticipant(LoginContext loginContext, int reviewId, ParticipantDTO targetParticipant);
        ConfigDTO GetCapacitySetBy(LoginContext loginContext, int reviewId);
        bool IsCapacityEnabled(LoginContext loginContext, int reviewId);
        bool AllowCapacitySetBy(LoginContext loginContext, int reviewId, ParticipantDTO editParticipant);
        bool IsOpinionEnabled(LoginContext loginContext, int reviewId);
        /// <summary>
        /// The filter type comes from the Word import extractors namespace, and the review is
        /// passed as a DTO rather than an id.
        /// </summary>
        void CopyNativeCommentOnReviewInProgress(LoginContext loginContext, ReviewDTO review, int documentId, WordExtractFilter extractFilter);
        string ChangeReviewOwner(LoginContext loginContext, int reviewId, int newOwnerId);
        /// <summary>
        /// newOwner is passed by ref, so the implementation can replace the caller's ParticipantDTO
        /// reference. Here trans comes fourth rather than first.
        /// </summary>
        void ReviewDemoteAndPromoteOwner(LoginContext loginContext, int reviewId, int newOwnerId, RdbTransaction trans, Participant currentOwner, ref ParticipantDTO newOwner);
        bool IsReviewTitleUnique(LoginContext loginContext, int reviewId, string title);
        bool AllowDoCloneReview(LoginContext loginContext, int reviewId);
        bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId);
        /// <summary>
        /// The same two flags appear on ListDocuments below, which returns DocumentDTO values
        /// instead of ReviewDocument records.
        /// </summary>
        IList<ReviewDocument> ListReviewDocuments(RdbTransaction trans, int reviewId, bool includeReferenceOnly, bool includeNonPrepared);
        /// <summary>
        /// Takes the document, review-document and file-content DTOs in one call and returns an
        /// int.
        /// </summary>
        int SaveDocument(LoginContext loginContext, DocumentDTO dto, ReviewDocumentDTO reviewDocumentDto, FileContentDTO[] fileContents);
        ReviewDocumentDTO GetReviewDocument(LoginContext loginContext, int reviewId, int documentId);
        void DeleteReview(LoginContext loginContext, int reviewId);
        ParticipantDTO GetParticipant(LoginContext loginContext, int participantId, bool includeReviewDto);
        ReviewDocumentDTO[] ListReviewDocumentsForDocument(LoginContext loginContext, int documentId);
        DocumentDTO[] ListDocuments(LoginContext loginContext, int reviewId, bool includeReferenceOnly, bool includeNonPrepared);
        bool IsModernUISupportedDocumentServerVersion(DocumentDTO documentDto);
        bool IsReviewWithObsoleteDocumentServerVersion(LoginContext loginContext, int reviewId);
        /// <summary>
        /// Can the user view the following data for the current review?
        /// Linking Document, Related Documents, Navigation, Comments, Filter by comments, search documents, Conference
        /// </summary>
        /// <param name="loginContext">The user to receive the permission</param>
        /// <param name="review">The review</param>
        /// <returns>true if viewing the data is allowed, false otherwise</returns>
        bool CanViewTemplateData(LoginContext loginContext, Review review);

        /// <summary>
        /// Can the user view the following data for the current review?
        /// Linking Document, Related Documents, Navigation, Comments, Filter by comments, search documents, Conference, CR Locations, Enable User Capacity
        /// </summary>
        /// <param name="loginContext">The user to receive the permission</param>
        /// <param name="reviewId">The review</param>
        /// <returns>true if viewing the data is allowed, false otherwise</returns>
        bool CanViewTemplateData(LoginContext loginContext, int reviewId);

        bool CanEnterTemplate(LoginContext loginContext, Review review);
        /// <summary>
        /// The second overload adds a documentId to the same review check.
        /// </summary>
        bool CanEnterTemplate(LoginContext loginContext, Review review, int documentId);
        /// <summary>
        /// Takes only strings, with no LoginContext, transaction or id.
        /// </summary>
        string TransformTitle(string title, string prefix, string suffix);
    }

    /// <summary>
    /// Participant and Subject Validator
    /// </summary>
    public interface IReviewValidator
    {
        /// <summary>
        /// Checks for duplicate review title
        /// </summary>
        /// <returns>True if valid</returns>
        bool ValidateTitle();
    }
}
