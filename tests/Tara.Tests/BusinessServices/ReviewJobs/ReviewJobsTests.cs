/*
 * Exercises the business-services side of the review pages on a new ReviewJobsBSManager for each
 * test. Helpers write an owner, reviews, participants and uploaded documents through generic Save
 * calls and the review manager. Each test then calls one page's manager method and checks the
 * review's status, participant records, comments or mail queue. Upload has to come before
 * AddParticipant, and Prepare before StartReview, for a start to reach status "P". Every uploaded
 * document id is kept so Dispose can take that document's preparation off the queue, whether or
 * not Prepare ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.BusinessServices.ReviewJobs
{
    /// <summary>Runs alone: starting a review queues its documents' preparation, which another test's queue run would take.</summary>
    [CollectionDefinition(nameof(ReviewJobsTests), DisableParallelization = true)]
    public class ReviewJobsCollection
    {
    }

    /// <summary>
    /// The review jobs of the site (create, delegate, manage, close out, finish my
    /// review) from their business-services end: each page's BSInterface call made on the manager the
    /// facade hands it to. A new review and a new participant read the subject's licence, so the
    /// review and its first participants are written as those steps leave them.
    /// </summary>
    [Collection(nameof(ReviewJobsTests))]
    public class ReviewJobsTests : IDisposable
    {
        /// <summary>
        /// One manager per test instance, since xUnit builds a new instance for each test; every
        /// helper and most assertions go through it.
        /// </summary>
        private readonly ReviewJobsBSManager _bsMgr = new ReviewJobsBSManager();
        /// <summary>
        /// Filled only by Upload, and Dispose walks it, so a document saved any other way would
        /// stay on the preparation queue.
        /// </summary>
        private readonly List<int> _documentIds = new List<int>();
        private readonly int _ownerId;
        /// <summary>
        /// Context for the calls made as the review owner, built from the subject the constructor
        /// saves.
        /// </summary>
        private readonly MemberContext _owner;

        public ReviewJobsTests()
        {
            _ownerId = SaveSubject("Olga Owner");
            _owner = new MemberContext(_ownerId, "Author");
        }

        /// <summary>The uploads' preparations this test does itself, or leaves waiting, come off the queue.</summary>
        public void Dispose()
        {
            foreach (int documentId in _documentIds)
            {
                // Runs for every uploaded document, including the one the waiting review in A5
                // leaves unprepared.
                _bsMgr.TakePreparationOffQueue(documentId);
            }
        }

        /// <summary>
        /// Save takes alternating field names and values, and the ObjectId of the returned object
        /// is the new subject's id. Work and home workgroup are both 1.
        /// </summary>
        private int SaveSubject(string fullName) =>
            _bsMgr.Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", fullName, "UserType", "Standard", "Active", true).ObjectId;

        /// <summary>A review as the wizard's first step leaves it, with its default email options.</summary>
        private int SaveNewReview(string title)
        {
            // Duration is 7 * 86400 = 604800, seven days of 86400 seconds. Status "N" is the value
            // A5 expects to remain after a refused start.
            int reviewId = _bsMgr.Save("Review", "OwnerId", _ownerId, "WorkgroupId", 1, "FolderId", -1, "ParentReviewId", -1, "Title", title,
                "Duration", 7 * 86400, "Status", "N", "ReviewType", Reviews.REVIEWTYPE_REVIEW, "ReviewTypeId", 1, "ReviewFlow", "Standard",
                "CreateDate", DateTime.Now, "Deleted", 0).ObjectId;
            // The review is read back as its business object because CreateDefaultEmailOptions is
            // given the object, not the id.
            _bsMgr.SettingsManager.CreateDefaultEmailOptions(null, _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewId));
            return reviewId;
        }

        /// <summary>
        /// Every participant row gets ReviewZoneRole "Reviewer", the owner's row too; only role and
        /// status come from the caller.
        /// </summary>
        private int AddParticipant(int reviewId, int subjectId, string role, string status) =>
            _bsMgr.Save("Participant", "ReviewId", reviewId, "SubjectId", subjectId, "Role", role, "Status", status,
                "ReviewZoneRole", "Reviewer", "UpdateDate", DateTime.Now).ObjectId;

        /// <summary>
        /// DocumentUploadController's upload: the document and its review document saved by the owner. (Made before
        /// the participants are written: after the commit the upload runs each participant's get-document exit point
        /// through the validated facade.)
        /// </summary>
        private int Upload(int reviewId, string fileName, string text)
        {
            var dto = new DocumentDTO { FileName = fileName, ReviewId = reviewId, WorkgroupId = 1, DocumentType = "RD", ServerVersion = "7.2.0" };
            // Under the owner context, one document is saved with one file whose content is the
            // UTF-8 bytes of the given text.
            int documentId = _bsMgr.ReviewManager.SaveDocument(_owner, dto, new ReviewDocumentDTO { ReviewId = reviewId },
                new[] { new FileContentDTO { FileName = fileName, Data = Encoding.UTF8.GetBytes(text) } });
            _documentIds.Add(documentId);
            return documentId;
        }

        /// <summary>The queue's preparation of a document: prepared by the review flow's preparer, then marked converted.</summary>
        private void Prepare(int documentId)
        {
            // Each document gets its own folder under the runtime's data temp folder, named "doc"
            // plus its id, so document 42 logs to doc42.
            string tempDir = Path.Combine(RuntimeBSManager.DataTempDir, "doc" + documentId);
            // The folder must exist before FileLogger is pointed at it; CreateDirectory leaves an
            // existing folder as it is.
            Directory.CreateDirectory(tempDir);
            // The review flow's "PlainText" preparer does the work, logging under the document id
            // followed by "_Log".
            _bsMgr.GetReviewFlow(null).GetReviewDocumentPreparer("PlainText")
                .PrepareDocument(null, new FileLogger(tempDir, documentId + "_Log", tempDir), 0, documentId);
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
            // ConvertStatus "C" is written by hand once preparation returns; with it, StartReview
            // moves the review on to "P".
            document.ConvertStatus = "C";
            document.UpdateInDb(null);
        }

        /// <summary>WebUtils.StartReview, as ManageReview, EditReview and the wizard's last step call it.</summary>
        private void StartReview(int reviewId)
        {
            // Read and saved as a DTO under the owner context, so the checks and start steps of
            // SaveReview run as they do for the pages; a refusal surfaces as TaraUserException.
            ReviewDTO reviewDto = _bsMgr.ReviewManager.GetReview(_owner, reviewId);
            reviewDto.Status = "S";
            _bsMgr.ReviewManager.SaveReview(_owner, reviewDto);
        }

        /// <summary>The review's mail queue as EmailStatus.aspx lists it: the types queued for one recipient.</summary>
        private string[] QueuedMails(int reviewId, int recipientId) =>
            _bsMgr.BusinessObjectManager.ListReviewEmailQueue(reviewId).Where(e => e.RecipientId == recipientId).Select(e => e.EmailType).ToArray();

        /// <summary>
        /// Reads the status from the business object with no transaction and no member context.
        /// </summary>
        private string ReviewStatus(int reviewId) => _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewId).Status;

        [Fact]
        public void A5_UploadedDocumentSubteamsAndStartPutTheReviewInProgressAndInviteItsReviewers()
        {
            int reviewerId = SaveSubject("Rolf Reviewer");
            int reviewId = SaveNewReview("Policy review");
            int documentId = Upload(reviewId, "policy.txt", "Purpose\nScope\n");
            AddParticipant(reviewId, _ownerId, "Owner", StatusCodes.STATUS_PARTICIPANT_OWNER);
            int reviewerPartId = AddParticipant(reviewId, reviewerId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_NOT_STARTED);

            // One subteam, "Legal", names the reviewer only by its participant ObjectId; the
            // SubteamList assertion reads it back.
            _bsMgr.ReviewManager.SaveSubteams(_owner, reviewId, new[]
            {
                new SubteamDTO { ReviewId = reviewId, SubteamName = "Legal", Participants = new List<ParticipantDTO> { new ParticipantDTO { ObjectId = reviewerPartId } } }
            });
            // Prepared before the start, because without a converted document the start stops in
            // status "S", as the next test shows.
            Prepare(documentId);
            StartReview(reviewId);

            // Single also checks that exactly one review document is listed.
            Assert.Equal(documentId, _bsMgr.ReviewManager.ListReviewDocuments((RdbTransaction)null, reviewId, true, true).Single().DocumentId);
            Assert.Equal(new[] { "Legal" }, _bsMgr.ReviewManager.GetParticipant(_owner, reviewId, reviewerId, false).SubteamList);
            Assert.Equal("P", ReviewStatus(reviewId));
            // Only checks that an "Invitation" mail is queued for the reviewer, not the count or
            // other mail types.
            Assert.Contains("Invitation", QueuedMails(reviewId, reviewerId));
        }

        [Fact]
        public void A5_StartWaitsInStartingForAQueuedDocumentAndRefusesAFailedOne()
        {
            int waiting = SaveNewReview("Waiting review");
            // Left unprepared, so its document stays on the queue until Dispose takes it off.
            Upload(waiting, "queued.txt", "Queued\n");
            int failed = SaveNewReview("Failed review");
            // The failed review's document is marked "F" directly in the database, with no
            // preparation run.
            Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, Upload(failed, "failed.txt", "Failed\n"));
            document.ConvertStatus = "F";
            document.UpdateInDb(null);

            StartReview(waiting);

            // A queued document holds the review in "S", and nothing is queued for the owner yet.
            Assert.Equal("S", ReviewStatus(waiting));
            Assert.Empty(QueuedMails(waiting, _ownerId));
            Assert.Throws<TaraUserException>(() => StartReview(failed));
            // The refused start leaves the review at the "N" written when it was created.
            Assert.Equal("N", ReviewStatus(failed));
        }

        [Fact]
        public void A6_SimpleDelegationIsOneTransactionAndANewDelegateStopsAtTheLicenceCheck()
        {
            int reviewerId = SaveSubject("Dora Delegator");
            int delegateId = SaveSubject("Dan Delegate");
            int reviewId = SaveNewReview("Delegated review");
            AddParticipant(reviewId, _ownerId, "Owner", StatusCodes.STATUS_PARTICIPANT_OWNER);
            AddParticipant(reviewId, reviewerId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_IN_PROGRESS);

            // SimpleDelegate.aspx: the reviewer hands the task on; the delegate is a new participant, whose licence is read.
            var error = Assert.Throws<TaraUserException>(() =>
                _bsMgr.DelegationManager.ProcessSimpleDelegation(new MemberContext(reviewerId), reviewId, reviewerId, delegateId, "Please review"));

            // Json_Error is the code with which this stop at the licence check surfaces.
            Assert.Equal(TaraUserExceptionCode.Json_Error, error.ExceptionCode);
            // The delegator's role and status are unchanged and no delegate participant exists, so
            // no part of the delegation was kept.
            ParticipantDTO delegator = _bsMgr.ReviewManager.GetParticipant(_owner, reviewId, reviewerId, false);
            Assert.Equal("Reviewer", delegator.Role);
            Assert.Equal(StatusCodes.STATUS_PARTICIPANT_IN_PROGRESS, delegator.Status);
            Assert.Null(_bsMgr.ReviewManager.GetParticipant(_owner, reviewId, delegateId, false));
        }

        [Fact]
        public void A7_NotifyQueuesTheOwnersMailAndDeleteSendsTheReviewToTheRecycleBin()
        {
            int reviewerId = SaveSubject("Nina Notified");
            int reviewId = SaveNewReview("Managed review");
            AddParticipant(reviewId, _ownerId, "Owner", StatusCodes.STATUS_PARTICIPANT_OWNER);
            AddParticipant(reviewId, reviewerId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_NOT_STARTED);

            // ManageReview's notify panel, then its delete button.
            _bsMgr.QueueManager.SendReviewEmail(_owner, reviewId, new[] { reviewerId }, "Deadline", "Please finish by Friday");
            // Deleted after the notify, so the check below shows that the queued mail outlives the
            // delete.
            _bsMgr.ReviewManager.DeleteReview(_owner, reviewId);

            // Single fails if the notify queued zero or several "ReviewNotify" rows for this
            // review.
            EmailQueueEntry mail = _bsMgr.BusinessObjectManager.ListReviewEmailQueue(reviewId).Single(e => e.EmailType == "ReviewNotify");
            Assert.Equal(reviewerId, mail.RecipientId);
            // The sender is the owner whose context made the call.
            Assert.Equal(_ownerId, mail.SenderId);
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewId);
            Assert.NotNull(review);
            // The review still loads, with only its Deleted field set to 1.
            Assert.Equal(1, review.Deleted);
        }

        /// <summary>The review jobs' manager, keeping the transactions begun through it until their commit or rollback.</summary>
        private class TransactionWatchingBSManager : ReviewJobsBSManager
        {
            /// <summary>
            /// Holds each transaction from its begin event until its post-commit or rollback event;
            /// a non-empty set after a call means a transaction was left open.
            /// </summary>
            public readonly HashSet<RdbTransaction> Unfinished = new HashSet<RdbTransaction>();

            /// <summary>
            /// Only RdbTransactionEventArgs are inspected; every other event goes straight to the
            /// base.
            /// </summary>
            public override void RaiseEvent(TaraEventArgs eventArgs)
            {
                if (eventArgs is RdbTransactionEventArgs transactionEvent)
                {
                    if (transactionEvent.EventName == "BSManager.BeginTransaction")
                        Unfinished.Add(transactionEvent.RdbTransaction);
                    else if (transactionEvent.EventName == "BSManager.PostCommit" || transactionEvent.EventName == "BSManager.Rollback")
                        Unfinished.Remove(transactionEvent.RdbTransaction);
                }
                // The base still handles every event, so the watching changes nothing the manager
                // does.
                base.RaiseEvent(eventArgs);
            }
        }

        /// <summary>The owner signed in to the root workgroup, whose ParagraphLevelNotification setting the paragraph notice reads.</summary>
        private class NotifierContext : MemberContext, LoginContext
        {
            public NotifierContext(int subjectId) : base(subjectId, "Author") { }
            /// <summary>
            /// Explicit interface member: each read builds a new DTO with workgroup id 1.
            /// </summary>
            WorkgroupDTO LoginContext.WorkgroupDTO => new WorkgroupDTO { ObjectId = 1 };
        }

        [Fact]
        public void A7_NotifyRefusedByTheReviewsSettingRollsItsTransactionBack()
        {
            int reviewerId = SaveSubject("Quinn Quiet");
            int reviewId = SaveNewReview("Quiet review");
            AddParticipant(reviewId, _ownerId, "Owner", StatusCodes.STATUS_PARTICIPANT_OWNER);
            AddParticipant(reviewId, reviewerId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_NOT_STARTED);
            // A REVIEW-level UserEmailNotify row with IntParam1 0 is the review setting that
            // refuses the notify.
            _bsMgr.Save("Config", "RefObjectType", "REVIEW", "RefObjectId", reviewId, "EntryName", "UserEmailNotify", "IntParam1", 0, "AllowOverride", true);
            // A second manager, so that transactions begun by the sends are tracked; _bsMgr still
            // does the setup and the final queue check.
            var bsMgr = new TransactionWatchingBSManager();
            var owner = new NotifierContext(_ownerId);

            // ManageReview's notify panel and ShowNotifyParagraph, with user mails off on the review and paragraph
            // notices off in the root workgroup.
            var reviewError = Assert.Throws<TaraUserException>(() =>
                bsMgr.QueueManager.SendReviewEmail(owner, reviewId, new[] { reviewerId }, "Deadline", "Please finish by Friday"));
            // Checked right after each refusal, so any open transaction is tied to the call that
            // left it.
            Assert.Empty(bsMgr.Unfinished);
            var paragraphError = Assert.Throws<TaraUserException>(() =>
                bsMgr.QueueManager.SendParagraphEmail(owner, reviewId, 0, "1", new[] { reviewerId }, "Typo", "See this line"));
            Assert.Empty(bsMgr.Unfinished);

            Assert.Equal(TaraUserExceptionCode.ConfigurationNotPermitted, reviewError.ExceptionCode);
            Assert.Equal(TaraUserExceptionCode.ConfigurationNotPermitted, paragraphError.ExceptionCode);
            // Neither refused call left a mail queued for the reviewer.
            Assert.Empty(QueuedMails(reviewId, reviewerId));
        }

        [Fact]
        public void A8_ReconciliationMailsGoToEveryParticipantAndOnlyTheOwnerMaySendThem()
        {
            int reviewerId = SaveSubject("Rene Reconciler");
            int reviewId = SaveNewReview("Closed review");
            AddParticipant(reviewId, _ownerId, "Owner", StatusCodes.STATUS_PARTICIPANT_OWNER);
            AddParticipant(reviewId, reviewerId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_COMPLETED);

            // Closeout.aspx's "send reconciliation emails".
            _bsMgr.ReviewManager.SendReconciliationEmails(_owner, reviewId);

            // Both the completed reviewer and the owner get a "Reconcile" mail.
            Assert.Contains("Reconcile", QueuedMails(reviewId, reviewerId));
            Assert.Contains("Reconcile", QueuedMails(reviewId, _ownerId));
            // The same call under the reviewer's own context is refused.
            Assert.Throws<TaraUserException>(() => _bsMgr.ReviewManager.SendReconciliationEmails(new MemberContext(reviewerId), reviewId));
        }

        [Fact]
        public void A10_ACommentIsDeletedByItsWriterOrTheOwnerButNotByAnotherReviewer()
        {
            int writerId = SaveSubject("Willa Writer");
            int otherId = SaveSubject("Oskar Other");
            int reviewId = SaveNewReview("Commented review");
            AddParticipant(reviewId, _ownerId, "Owner", StatusCodes.STATUS_PARTICIPANT_OWNER);
            AddParticipant(reviewId, writerId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_IN_PROGRESS);
            AddParticipant(reviewId, otherId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_IN_PROGRESS);
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewId);
            // Status "P" is written directly, skipping StartReview and the upload and preparation
            // it would need.
            review.Status = "P";
            review.UpdateInDb(null);
            // Two open comments by the writer, on paragraphs "1" and "2" of document 0; the writer
            // deletes one and the owner deletes the other.
            int[] commentIds = new[] { "1", "2" }.Select(paragraphId => _bsMgr.Save("Comment", "ReviewId", reviewId, "DocumentId", 0, "ParagraphId", paragraphId,
                "ParentCommentId", 0, "SubjectId", writerId, "CommentType", "C", "Status", "O", "CommentText", "Typo", "CreateDate", DateTime.Now).ObjectId).ToArray();

            // The other reviewer's attempt fails with PERMISSION_DENIED, and the next assertion
            // shows the comment is still there.
            var error = Assert.Throws<TaraUserException>(() => _bsMgr.CommentManager.DeleteComment(new MemberContext(otherId), commentIds[0]));
            Assert.Equal(TaraUserExceptionCode.PERMISSION_DENIED, error.ExceptionCode);
            Assert.NotNull(_bsMgr.CommentManager.GetComment((RdbTransaction)null, commentIds[0]));
            _bsMgr.CommentManager.DeleteComment(new MemberContext(writerId), commentIds[0]);
            _bsMgr.CommentManager.DeleteComment(_owner, commentIds[1]);
            // After both permitted deletes, GetComment returns null for each id.
            Assert.All(commentIds, id => Assert.Null(_bsMgr.CommentManager.GetComment((RdbTransaction)null, id)));
        }

        [Fact]
        public void A14_FinishingMyReviewCompletesMeAndTheLastReviewerToFinishTellsTheOwner()
        {
            int firstId = SaveSubject("Fay First");
            int lastId = SaveSubject("Lee Last");
            int reviewId = SaveNewReview("Finished review");
            AddParticipant(reviewId, _ownerId, "Owner", StatusCodes.STATUS_PARTICIPANT_OWNER);
            AddParticipant(reviewId, firstId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_IN_PROGRESS);
            AddParticipant(reviewId, lastId, "Reviewer", StatusCodes.STATUS_PARTICIPANT_IN_PROGRESS);
            Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, reviewId);
            // Set to "P" directly, as in the comment test, with no start run.
            review.Status = "P";
            review.UpdateInDb(null);

            // EndReview.aspx: the participant's own record saved with the finished status.
            foreach (int subjectId in new[] { firstId, lastId })
            {
                var reviewer = new MemberContext(subjectId);
                ParticipantDTO participant = _bsMgr.ReviewManager.GetParticipant(reviewer, reviewId, subjectId, false);
                participant.Status = StatusCodes.STATUS_PARTICIPANT_COMPLETED;
                // Saved under the reviewer's own context, with only the status changed.
                _bsMgr.ReviewManager.SaveParticipant(reviewer, participant);
                // Traced through the loop: after the first save no "Finished" mail is queued for
                // the owner (expected false), and after the last save one is (expected true).
                Assert.Equal(subjectId == lastId, QueuedMails(reviewId, _ownerId).Contains("Finished"));
            }

            // The first reviewer's completed status survives the last reviewer's save.
            Assert.Equal(StatusCodes.STATUS_PARTICIPANT_COMPLETED, _bsMgr.ReviewManager.GetParticipant(_owner, reviewId, firstId, false).Status);
        }
    }
}
