/*
 * Serves review documents and review participants to callers. The LoginContext overloads load the
 * review, check the caller's rights by review type, and then pass a null transaction to the
 * overloads that take an RdbTransaction. They convert the business objects they get back into DTO
 * arrays. Participant visibility rests on subteams, written as ';'-separated strings.
 * ListPermissibleParticipants returns null when no subteam restriction applies, and its callers
 * read null as "every participant of the review". ListWordControls reuses the review-level
 * ListDocuments so that its rights checks run before any Word structure is examined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using CDTOs = Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using BO = Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord.Providers;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.FileFormats.MSExcel;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.WordControls;
using Selnomex.Tara.BusinessServices.FileFormats.PDF;
using Selnomex.Tara.BusinessServices.Managers;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using System.IO.Compression;

namespace Selnomex.Tara.BusinessServices
{
    public partial class ReviewManager : IReviewManager
    {
        /// <summary>
        /// Access depends on review type. A "Template" review passes if the caller can enter the
        /// template or can view its data. Any other review passes if the caller holds the DOREVIEW
        /// participant right or can take control of the review. The caller's choice of
        /// reference-only and non-prepared documents goes unchanged to the transaction overload.
        /// </summary>
        public virtual ReviewDocumentDTO[] ListReviewDocuments(LoginContext loginContext, int reviewId,
            bool includeReferenceOnly, bool includeNonPrepared)
        {
            // The cast picks the RdbTransaction overload of GetReview, so this lookup does no
            // rights check of its own; the checks below do that work.
            var review = GetReview((RdbTransaction)null, reviewId);

            // A review that cannot be found is reported to the user as outdated data, not as a
            // missing record.
            if (review == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, App_GlobalResources.BSResource.DataIsOutdatedError);
            }

            // The review type is matched exactly and case-sensitively against "Template"; any
            // other value takes the participant-right path.
            if (review.ReviewType == "Template")
            {
                // The two template rights are alternatives. The exception is thrown only when the
                // caller has neither.
                if (!CanEnterTemplate(loginContext, review))
                {
                    if (!CanViewTemplateData(loginContext, review))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.NoPermissionToListDocumentsForThisManual,
                            App_GlobalResources.BSResource.BSResource221,
                            App_GlobalResources.BSResource.BSResource222 + loginContext.SubjectId +
                            App_GlobalResources.BSResource.BSResource223 + reviewId);
                    }
                }
            }
            else
            {
                // The caller's own subject is checked for DOREVIEW first. The take-control right
                // is tried only when that fails, and the exception follows only if both fail.
                if (!HasParticipantRight(loginContext, reviewId, loginContext.SubjectId, 0, "DOREVIEW"))
                {
                    if (!HasTakeControlOfReviewRight(loginContext, reviewId))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.NoPermissionToListDocumentsForThisManual,
                            App_GlobalResources.BSResource.BSResource221,
                            App_GlobalResources.BSResource.BSResource222 + loginContext.SubjectId +
                            App_GlobalResources.BSResource.BSResource223 + reviewId);
                    }
                }
            }

            // The business objects are converted to DTOs and copied into an array, so the caller
            // gets a snapshot and not a lazy sequence.
            return BusinessObjectManager.BusinessObjectsToDtos<ReviewDocumentDTO>(ListReviewDocuments((RdbTransaction)null, reviewId, includeReferenceOnly, includeNonPrepared))
                .ToArray();
        }

        public ReviewDocumentDTO[] ListReviewDocumentsForDocument(LoginContext loginContext, int documentId)
        {
            // No review is loaded and no right is checked here; the lookup goes straight to the
            // transaction overload, keyed by document id.
            IList<ReviewDocument> reviewDocs = ListReviewDocumentsForDocument((RdbTransaction)null, documentId);
            return BusinessObjectManager.BusinessObjectsToDtos<ReviewDocumentDTO>(reviewDocs).ToArray();
        }

        /// <summary>
        /// Wrapper method to return the list of review documents for cloning of a specific review
        /// </summary>
        /// <param name="loginContext">User's login context</param>
        /// <param name="reviewId">Id of a specific review</param>
        /// <returns>List of review documents for cloning of a specific review</returns>
        public ReviewDocumentDTO[] ListReviewDocumentsForCloning(LoginContext loginContext, int reviewId)
        {
            // This flag is set by the first participant found whose review role carries the
            // CONTRIBUTE flag.
            bool hasOwnership = false;

            //This data is not outdated but for all review to clone use case, it only uses the 'who', not the content
            ParticipantDTO[] participants = _bsMgr.ListParticipants(loginContext, reviewId, false);

            //check if the user has contributor/owner
            foreach (ParticipantDTO participant in participants)
            {
                // Null or empty roles are skipped, so GetReviewRole is never asked to resolve a
                // blank role name.
                if (participant.Role != null && participant.Role != "")
                {
                    // The loop checks every participant of the review, not only the caller. A
                    // single CONTRIBUTE role anywhere makes the method return null.
                    if (_bsMgr.PermissionSets.GetReviewRole(participant.Role).ContainsFlag("CONTRIBUTE"))
                    {
                        hasOwnership = true;
                        break;
                    }
                }
            }

            if (hasOwnership)
            {
                // Null is the only "nothing to clone" answer here; the method never returns an
                // empty array.
                return null;
            }
            else
            {
                List<ReviewDocument> reviewDocList = new List<ReviewDocument>();

                // Reference-only and non-prepared documents are left out of the query itself. The
                // loop below filters the rest.
                IList<ReviewDocument> reviewDocs = ListReviewDocuments((RdbTransaction)null, reviewId, false, false);

                //get all review documents for cloning
                foreach (ReviewDocument reviewDoc in reviewDocs)
                {
                    //check if the version of documents is >= 5.1.0
                    bool isLowerDocVersion = Common.Utils.CompareVersionStrings(reviewDoc.Document.ServerVersion, "5.1.0") < 0;
                    // One document below 5.1.0 rejects the whole review, even if other documents
                    // qualify. For example, a ServerVersion of "5.0.9" compares negative, and the
                    // method returns null at once.
                    if (isLowerDocVersion)
                    {
                        return null;
                    }

                    //check if document formater - word doc, rtc, docm, dot, dotm, dotx, else - no
                    bool isWordFormat =
                        (reviewDoc.Document.FormatName == "MSWord" ||
                        reviewDoc.Document.FormatName == "MSWordDocx" ||
                        reviewDoc.Document.FormatName == "MSWordRtf" ||
                        reviewDoc.Document.FormatName == "MSWordDocm" ||
                        reviewDoc.Document.FormatName == "MSWordDot" ||
                        reviewDoc.Document.FormatName == "MSWordDotm" ||
                        reviewDoc.Document.FormatName == "MSWordDotx");

                    //if 1 and 2 is true, then add in document to review document list if not RDP and not deleted doc
                    if (isWordFormat && reviewDoc.Document.DocumentType == "RD" && reviewDoc.Document.ConvertStatus == "C" && reviewDoc.ReferenceOnly == false && reviewDoc.Document.Deleted == 0)
                    {
                        // A document is added only when all five tests hold: a Word format name,
                        // type "RD", ConvertStatus "C", not reference-only, and Deleted equal to
                        // 0.
                        reviewDocList.Add(reviewDoc);
                    }
                }

                // Finding no qualifying documents also yields null, the same result as the
                // ownership and version cases.
                if (reviewDocList.Count == 0)
                    return null;

                return BusinessObjectManager.BusinessObjectsToDtos<ReviewDocumentDTO>(reviewDocList).ToArray();
            }
        }

        /// <summary>
        /// These checks mirror ListReviewDocuments with one difference. A template review needs
        /// CanViewTemplateData, called with the review id, and entering the template is not an
        /// alternative.
        /// </summary>
        public virtual DocumentDTO[] ListDocuments(LoginContext loginContext, int reviewId,
            bool includeReferenceOnly, bool includeNonPrepared)
        {
            Review review = GetReview((RdbTransaction)null, reviewId);

            if (review.ReviewType == "Template")
            {
                if (!CanViewTemplateData(loginContext, reviewId))
                {
                    throw new TaraUserException(TaraUserExceptionCode.NoPermissionToListDocumentsForThisTemplate,
                        App_GlobalResources.BSResource.SubjectNoPermissionToListDocumentsForThisTemplate,
                        App_GlobalResources.BSResource.BSResource222 + loginContext.SubjectId +
                        App_GlobalResources.BSResource.BSResource223 + reviewId);
                }
            }
            else
            {
                if (!HasParticipantRight(loginContext, reviewId, loginContext.SubjectId, 0, "DOREVIEW"))
                {
                    if (!HasTakeControlOfReviewRight(loginContext, reviewId))
                    {
                        throw new TaraUserException(TaraUserExceptionCode.NoPermissionToListDocumentsForThisManual,
                        App_GlobalResources.BSResource.BSResource221,
                        App_GlobalResources.BSResource.BSResource222 + loginContext.SubjectId +
                        App_GlobalResources.BSResource.BSResource223 + reviewId);
                    }
                }
            }

            // This call reaches the RdbTransaction overload with the caller's inclusion flags, and
            // its result is converted to a DTO array.
            var documents = ListDocuments((RdbTransaction)null, reviewId, includeReferenceOnly, includeNonPrepared);
            return BusinessObjectManager.BusinessObjectsToDtos<DocumentDTO>(documents).ToArray();
        }

        /// <summary>
        /// This method computes all of the structured document's WordControls from the 'Changed' spans'
        /// rsid of the renditions' .doc file, and returns it back as a WordControlDTO.
        /// </summary>
        /// <param name="loginContext">According session ID and versionToken in loginContext.</param>
        /// <param name="reviewId">Review ID</param>
        /// <param name="documentId">Document ID</param>
        /// <returns>The array of WordControlDTO.</returns>
        public virtual WordControlDTO[] ListWordControls(LoginContext loginContext, int reviewId, int documentId)
        {
            // Passing the LoginContext selects the overload that takes the caller into account; a
            // null result becomes an InvalidOperationException, not a user exception.
            var review = GetReview(loginContext, reviewId); // verify permission
            if (review == null)
            {
                throw new InvalidOperationException("Review does not exist.");
            }

            // always did `ListDocuments` to ensure ListingDocument security, need to get `ModificationCount` as well
            var document = ListDocuments(loginContext, reviewId, true, true)
                           .FirstOrDefault(x => x.ObjectId == documentId);

            // A document id that is not part of this review ends the call here, before any Word
            // parsing.
            if (document == null)
            {
                throw new InvalidOperationException("Document does not exist.");
            }

            // Each of these two conditions repeats the rule applied inside ListDocuments: template
            // reviews need template view rights, and other reviews need DOREVIEW or take-control.
            if (review.ReviewType == "Template" && !CanViewTemplateData(loginContext, reviewId))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoPermissionToListDocumentsForThisTemplate,
                                            App_GlobalResources.BSResource.SubjectNoPermissionToListDocumentsForThisTemplate,
                                            App_GlobalResources.BSResource.BSResource222 +
                                            loginContext.SubjectId + App_GlobalResources.BSResource.BSResource223 + reviewId);
            }

            if (review.ReviewType != "Template" && !HasParticipantRight(loginContext, reviewId, loginContext.SubjectId, 0, "DOREVIEW") && !HasTakeControlOfReviewRight(loginContext, reviewId))
            {
                throw new TaraUserException(TaraUserExceptionCode.NoPermissionToListDocumentsForThisManual,
                                            App_GlobalResources.BSResource.BSResource221,
                                            App_GlobalResources.BSResource.BSResource222 + loginContext.SubjectId +
                                            App_GlobalResources.BSResource.BSResource223 + reviewId);
            }

            // The adapter is always initialised with the "MSWord" format record, whatever the
            // document's own FormatName is. The structure provider and change tracker are then
            // built on that adapter.
            var fileFormat = new MSWordAdapter();
            var fileFormatDto = _bsMgr.FileFormatManager.GetFormat("MSWord");
            fileFormat.Init(_bsMgr, fileFormatDto: fileFormatDto);
            var provider = new WordDocumentStructureProvider(fileFormat);
            var detector = new WordControlChangeTracker(loginContext, _bsMgr.CommentManager, provider, _bsMgr.FileStore, log);

            // The review id, document id and the document's ModificationCount from the DTO are
            // handed to the tracker. The tracker also receives the login context, comment manager,
            // file store and logger.
            var allChanges = detector.GetChanges(reviewId, documentId, document.ModificationCount);

            return allChanges.ToArray();
        }



        /// <summary>
        /// WebService method to list documents in a workgroup
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="workgroupId">ID for the workgroup</param>
        /// <returns></returns>
        public DocumentDTO[] ListDocuments(LoginContext loginContext, int workgroupId)
        {
            // Lists the workgroup's documents with a null transaction; no rights are checked in
            // this overload.
            var documents = _businessObjectMgr.ListDocuments(null, workgroupId);
            return BusinessObjectManager.BusinessObjectsToDtos<DocumentDTO>(documents).ToArray();
        }

        /// <summary>
        /// WebService method to list documents in a workgroup's folder
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="workgroupId">ID for the workgroup</param>
        /// <param name="folderId">ID for the workgroup folder</param>
        /// <returns></returns>
        public DocumentDTO[] ListDocuments(LoginContext loginContext, int workgroupId, int folderId)
        {
            // Same as the workgroup listing, narrowed to one folder of that workgroup.
            IList<Document> documents = _businessObjectMgr.ListDocuments(null, workgroupId, folderId);
            return BusinessObjectManager.BusinessObjectsToDtos<DocumentDTO>(documents).ToArray();
        }

        public DocumentDTO[] ListModernPdfDocuments(LoginContext loginContext, int reviewId)
        {
            // Uses the review-level ListDocuments, so its rights checks apply and reference-only
            // and non-prepared documents are excluded.
            var docs = this.ListDocuments(loginContext, reviewId, false, false);

            // Only documents of type "RD" that IsModernPdfDocument accepts are kept. Other types
            // are rejected without calling IsModernPdfDocument.
            return docs.Where(d => d.DocumentType == "RD" && this.IsModernPdfDocument(d)).ToArray();
        }

        /// <summary>
        /// Webservice method to list documents in a workgroup's recycle bin
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="workgroupId">ID for the workgroup</param>
        /// <returns></returns>
        public DocumentDTO[] ListRecycleBinDocuments(LoginContext loginContext, int workgroupId)
        {
            // The recycle-bin listing follows the same pattern as ListDocuments: a null
            // transaction and a DTO array.
            IList<Document> documents = _businessObjectMgr.ListRecycleBinDocuments(null, workgroupId);
            return BusinessObjectManager.BusinessObjectsToDtos<DocumentDTO>(documents).ToArray();
        }

        /// <summary>
        /// WebService method to list documents in a workgroup's folder
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="workgroupId">ID for the workgroup</param>
        /// <param name="folderId">ID for the workgroup folder</param>
        /// <returns></returns>
        public DocumentDTO[] ListRecycleBinDocuments(LoginContext loginContext, int workgroupId, int folderId)
        {
            // Recycle-bin documents for one folder of the workgroup.
            IList<Document> documents = _businessObjectMgr.ListRecycleBinDocuments(null, workgroupId, folderId);
            return BusinessObjectManager.BusinessObjectsToDtos<DocumentDTO>(documents).ToArray();
        }

        /// <summary>
        /// Webservice method to get a specific participant
        /// Returns null if no participant was found
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="participantId">ID for the participant</param>
        /// <param name="includeReviewDto">Include review DTO</param>
        /// <returns>Participant DTO or null when no participant is found</returns>
        public ParticipantDTO GetParticipant(LoginContext loginContext, int participantId, bool includeReviewDto)
        {
            // The participant is read by its own id with no transaction. Whatever comes back,
            // found or not, goes to FormParticipantDTO.
            Participant participant = GetParticipant(null, participantId);
            return FormParticipantDTO(loginContext, participant, includeReviewDto);
        }

        public virtual Participant GetParticipant(RdbTransaction trans, int participantId)
        {
            // The generic business-object lookup is cast to Participant, so the id must belong to
            // a Participant record.
            return (Participant)_businessObjectMgr.GetBusinessObject(trans, typeof(Participant), participantId);
        }

        /// <summary>
        /// Webservice method to get a specific participant by subject and review
        /// Returns null if no participant was found
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="reviewId">ID for the review</param>
        /// <param name="subjectId">ID for the participant's subject</param>
        /// <param name="includeReviewDto">Include review DTO</param>
        /// <returns>Participant DTO or null when no participant is found</returns>
        public virtual ParticipantDTO GetParticipant(LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto)
        {
            // The participant is found by the pair of review id and subject id, not by its own id.
            Participant participant = ParticipantMgr.GetParticipant(null, reviewId, subjectId);
            return FormParticipantDTO(loginContext, participant, includeReviewDto);
        }

        /// <summary>
        /// Finds which participants may see a comment from the commenter's subteams. Participant
        /// data is read inside the given transaction, and the filtering itself is done by the
        /// static overload.
        /// </summary>
        public IEnumerable<Participant> ListParticipantWhoCanView(RdbTransaction trans, Comment comment, Review review, bool includeSubjectDto)
        {
            var commenter = ParticipantMgr.GetParticipant(trans, review.ObjectId, comment.SubjectId);

            // Subteams stay null when the commenter is not a participant of the review or has a
            // blank subteam string. Null then turns off subteam matching in the filter.
            var subteams = (commenter != null && !string.IsNullOrWhiteSpace(commenter.Subteams))
                               ? commenter.Subteams.Split(';')
                               : null;

            // Every participant of the review is loaded and materialised, so the filter below runs
            // over an in-memory list.
            var participants = ListParticipants(trans, review.ObjectId, 0, includeSubjectDto).Cast<Participant>().ToList();

            return ListParticipantWhoCanView(comment.SubjectId, subteams, participants, review);
        }

        /// <summary>
        /// filters the participants dependending on team/independent condition of participant
        /// </summary>
        /// <returns>Participant list</returns>
        public static IEnumerable<Participant> ListParticipantWhoCanView(int subjectId,
                                                                         IEnumerable<string> subteams, IEnumerable<Participant> participants,
                                                                         Review review)
        {
            // Because && binds tighter than ||, a participant is kept if any of three things
            // holds: it is the commenter, its Subteams string is blank, or the review is not
            // independent, the commenter has subteams, and the two share at least one entry
            // ignoring case. Example: commenter "A;B" and participant "b;C" share "b", so that
            // participant is kept in a non-independent review. Entries are not trimmed, so "A; B"
            // yields " B".
            participants = participants.Where(p => p.SubjectId == subjectId || string.IsNullOrWhiteSpace(p.Subteams) ||
                                                   !review.Independent && subteams != null &&
                                                   p.Subteams.Split(';').Intersect(subteams, StringComparer.InvariantCultureIgnoreCase)
                                                       .Any());

            // The result is a deferred Where, so the split and intersect run again each time the
            // caller enumerates it.
            return participants;
        }

        public ParticipantDTO[] ListPermissibleParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto)
        {
            // Forwards the caller's own subject id.
            return ListPermissibleParticipants(loginContext.SubjectId, reviewId, includeSubjectDto);
        }

        public ParticipantDTO[] ListPermissibleParticipants(int subjectId, int reviewId, bool includeSubjectDto)
        {
            var participant = ParticipantMgr.GetParticipant(null, reviewId, subjectId);
            var review = GetReview((RdbTransaction)null, reviewId);

            var permitedParticipants = ListPermissibleParticipants(participant, review, includeSubjectDto);

            // A null result means no restriction and is passed back as null, not converted to an
            // empty array.
            return permitedParticipants == null ? null : BusinessObjectManager.BusinessObjectsToDtos<ParticipantDTO>(permitedParticipants).ToArray();
        }

        public IEnumerable<Participant> ListPermissibleParticipants(Participant participant, Review review, bool includeSubjectDto)
        {
            IEnumerable<Participant> permitedParticipants = null;
            // When no subteam restriction applies, the method returns null. Callers such as
            // ListParticipants and ListPermissibleMentionSubjectIds then fall back to the full
            // participant list.
            if (PermissionUtils.RestrictParticipantsBySubteam(_bsMgr, participant, review))
            {
                if (review.Independent)
                {
                    // Only this branch loads the subject separately; the other branch passes
                    // includeSubjectDto to ListParticipants instead.
                    if (includeSubjectDto)
                    {
                        participant.Subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, participant.SubjectId, false);
                    }
                    // In an independent review, a restricted participant may see only itself.
                    permitedParticipants = new List<Participant>(new[] { participant });
                }
                else
                {
                    permitedParticipants = ListParticipants(null, review.ObjectId, 0, includeSubjectDto).Cast<Participant>().ToList();
                    string[] currentSubTeams = string.IsNullOrWhiteSpace(participant.Subteams)
                                                   ? null
                                                   : participant.Subteams.Split(';');

                    // A participant is kept only if both sides have non-blank subteams and share
                    // at least one entry, ignoring case. A current participant with no subteams
                    // therefore gets an empty sequence, not null. The participant appears in its
                    // own result only when it has subteams.
                    permitedParticipants = permitedParticipants.Where(p =>
                     !string.IsNullOrWhiteSpace(p.Subteams) && currentSubTeams != null &&
                     p.Subteams.Split(';')
                         .Intersect(currentSubTeams, StringComparer.InvariantCultureIgnoreCase)
                         .Any());
                }
            }

            return permitedParticipants;
        }

        public int[] ListPermissibleParticipantSubjectIds(LoginContext loginContext, int reviewId,
                                                                  bool includeSubjectDto)
        {
            var participant = ParticipantMgr.GetParticipant(null, reviewId, loginContext.SubjectId);
            var review = GetReview((RdbTransaction)null, reviewId);

            var permittedParticipantSubjectIds = ListPermissibleParticipantSubjectIds(participant, review, includeSubjectDto);

            // The null-conditional keeps "unrestricted" as null instead of an empty array.
            return permittedParticipantSubjectIds?.ToArray();
        }

        public IEnumerable<int> ListPermissibleParticipantSubjectIds(Participant participant, Review review, bool includeSubjectDto)
        {
            IEnumerable<int> permittedSubjectIds = null;
            IEnumerable<Participant> permittedParticipants = ListPermissibleParticipants(participant, review, includeSubjectDto);

            if (permittedParticipants != null)
            {
                // -1 is appended after the permitted subject ids, so a restricted result always
                // has at least one element. Subjects 7 and 9 give 7, 9, -1.
                permittedSubjectIds = permittedParticipants.Select(p => p.SubjectId).Concat(new[] { -1 });
            }

            return permittedSubjectIds;
        }

        public IEnumerable<int> ListPermissibleMentionSubjectIds(int subjectId, int reviewId)
        {
            var review = GetReview((RdbTransaction)null, reviewId);
            var currentparticipant = ParticipantMgr.GetParticipant(null, reviewId, subjectId);
            // When ListPermissibleParticipants returns null, meaning no restriction, the ids come
            // from ListAllParticipants. Subject DTOs are not requested on either path.
            return ListPermissibleParticipants(currentparticipant, review, false)?.Select(p => p.SubjectId) ??
                                 ListAllParticipants(reviewId,false).Select(p => p.SubjectId);
        }

        public virtual List<Participant> ListParticipants(Review review, Participant participant, bool includeSubjectDto)
        {
            // A null result means unrestricted, so the method reloads every participant of the
            // review. Either way the caller gets a non-null List.
            var permitedParticipants = ListPermissibleParticipants(participant, review, includeSubjectDto);

            if (permitedParticipants == null)
            {
                var participants = ListParticipants(null, review.ObjectId, 0, includeSubjectDto);
                permitedParticipants = participants.Cast<Participant>();
            }

            return permitedParticipants.ToList();
        }

        public virtual ParticipantDTO[] ListParticipants(int subjectId, int reviewId, bool includeSubjectDto)
        {
            // The review and the subject's participant record are loaded with a null transaction.
            // The filtering is then delegated to the list-building overload above.
            var review = GetReview((RdbTransaction)null, reviewId);

            var participant = ParticipantMgr.GetParticipant(null, reviewId, subjectId);

            List<Participant> permitedParticipants = ListParticipants(review, participant, includeSubjectDto);

            return BusinessObjectManager.BusinessObjectsToDtos<ParticipantDTO>(permitedParticipants).ToArray();
        }

        public virtual ParticipantDTO[] ListParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto)
        {
            // Forwards the caller's subject id, so the list is filtered by the caller's own
            // subteams.
            return ListParticipants(loginContext.SubjectId,reviewId,includeSubjectDto);
        }
    }
}
