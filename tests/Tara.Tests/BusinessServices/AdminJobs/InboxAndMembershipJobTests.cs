/*
 * Integration tests that run inbox and admin jobs against the database through AdminBSManager: the
 * review and template lists, workgroup membership and editing, a user search, and account lockout.
 * Each test saves its own subjects, workgroups and reviews through Save, with random names or tags
 * so that rows from other tests or earlier runs cannot match. It then calls the manager that
 * handles the job and checks the returned ids, the stored state read back, or the
 * TaraUserException code of a refused call. The lockout tests change a server-wide setting, so
 * they run in a collection that is never parallelised and always switch lockout back off in a
 * finally block.
 */
using System;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.SystemConnectors;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Tara.Tests.BusinessServices.ReviewJobs;
using Xunit;
using ObjectType = Selnomex.Tara.BSInterface.Configs.ObjectType;
using ReviewerContext = Tara.Tests.BusinessServices.ReviewJobs.ReconcileReportTests.ReviewerContext;

namespace Tara.Tests.BusinessServices.AdminJobs
{
    /// <summary>
    /// The inbox tabs: the lists Main/Inbox.aspx asks for (owner, recycle bin, participant, search,
    /// templates), through the review manager the facade hands them to.
    /// </summary>
    public class InboxJobTests
    {
        /// <summary>
        /// A fresh manager for each test, since xUnit builds a new instance of the class per test.
        /// Field initialisers run before the constructor body, so the ReviewManager built there
        /// already finds this manager set.
        /// </summary>
        private readonly AdminBSManager _bsMgr = new AdminBSManager();
        private readonly ReviewManager _reviews;
        /// <summary>
        /// An eight-character random tag put into every review title of this class. The search
        /// tab's title pattern then matches only reviews saved by this test run.
        /// </summary>
        private readonly string _tag = Guid.NewGuid().ToString("N").Substring(0, 8);

        public InboxJobTests()
        {
            // As BSManager makes it, after the authorization and workgroup managers: its template manager holds both.
            _reviews = new ReviewManager(_bsMgr);
        }

        /// <summary>
        /// Saves a top-level review (ParentReviewId -1) and returns its id. The title joins the
        /// tag, the status and the deleted flag; with deleted 1 it ends in "&lt;status&gt;1".
        /// endInDays sets the end date from now, which the participant tab's end-date sort orders
        /// by.
        /// </summary>
        private int SaveReview(int ownerId, int workgroupId, string status, int deleted = 0, string reviewType = Reviews.REVIEWTYPE_REVIEW,
            bool isPublic = false, int endInDays = 10) =>
            _bsMgr.Save("Review", "OwnerId", ownerId, "WorkgroupId", workgroupId, "FolderId", -1, "ParentReviewId", -1,
                "Title", "Inbox " + _tag + " " + status + deleted, "Status", status, "ReviewType", reviewType, "ReviewTypeId", 1,
                "ReviewFlow", "Standard", "IsPublic", isPublic, "EndDate", DateTime.Now.AddDays(endInDays), "CreateDate", DateTime.Now,
                "Deleted", deleted).ObjectId;

        /// <summary>
        /// A new non-task workgroup under root workgroup 1. The random name keeps repeated runs
        /// from clashing, since names under one parent must differ.
        /// </summary>
        private int SaveWorkgroup() =>
            _bsMgr.Save("Workgroup", "WorkgroupName", "Inbox " + Guid.NewGuid().ToString("N").Substring(0, 8), "LicenseId", 0,
                "IsTaskgroup", false, "ParentWorkgroupId", 1).ObjectId;

        /// <summary>
        /// Adds the subject to the review as a Reviewer with the given participant status, the
        /// field the participant tab's Status filter matches.
        /// </summary>
        private void AddParticipant(int reviewId, int subjectId, string status) =>
            _bsMgr.Save("Participant", "ReviewId", reviewId, "SubjectId", subjectId, "Role", "Reviewer", "Status", status, "UpdateDate", DateTime.Now);

        /// <summary>
        /// One new member owns an in-progress, a closed and a deleted top-level review plus an
        /// in-progress sub-review, and each filter below must pick out exactly one of them.
        /// </summary>
        [Fact]
        public void OwnerTabListsTheOwnersTopLevelReviewsOfTheCheckedStatusesAndTheRecycleBinOnlyTheDeletedOnes()
        {
            ReviewerContext owner = _bsMgr.SaveMember(1, "Author");
            int inProgress = SaveReview(owner.SubjectId, 1, StatusCodes.STATUS_REVIEW_IN_PROGRESS);
            int closed = SaveReview(owner.SubjectId, 1, StatusCodes.STATUS_REVIEW_CLOSED);
            int deleted = SaveReview(owner.SubjectId, 1, StatusCodes.STATUS_REVIEW_IN_PROGRESS, deleted: 1);
            // A sub-review of inProgress with the same owner and status. ParentReviewId -1 in the
            // filter must keep it out, or the owner tab would list two ids.
            _bsMgr.Save("Review", "OwnerId", owner.SubjectId, "WorkgroupId", 1, "ParentReviewId", inProgress, "Title", "Sub-review",
                "Status", StatusCodes.STATUS_REVIEW_IN_PROGRESS, "ReviewType", Reviews.REVIEWTYPE_REVIEW, "EndDate", DateTime.Now.AddDays(5), "Deleted", 0);
            // Inbox.ListOwnerReviews: "in progress" checked, current workgroup.
            var ownerTab = new ListReviewDTO { ParentReviewId = -1, ReviewType = Reviews.REVIEWTYPE_REVIEW, WorkgroupId = owner.WorkgroupId,
                OwnerId = owner.SubjectId, Status = new[] { StatusCodes.STATUS_REVIEW_IN_PROGRESS, StatusCodes.STATUS_REVIEW_OVERDUE },
                IncludeOwnerDto = true, IncludeDocumentFormatName = true };

            // The deleted review is in progress too, but without IncludeDeletedReviews it must not
            // appear, so only inProgress comes back.
            ReviewDTO[] listed = _reviews.ListReviews(owner, ownerTab);

            Assert.Equal(new[] { inProgress }, listed.Select(r => r.ObjectId));
            // IncludeOwnerDto fills in the owner; SaveMember names the subject after its role,
            // hence "Author Member".
            Assert.Equal("Author Member", listed[0].OwnerSubjectDTO.FullName);
            // The same filter with only the closed status must swap the result to the closed
            // review and drop inProgress.
            ownerTab.Status = new[] { StatusCodes.STATUS_REVIEW_CLOSED };
            Assert.Equal(new[] { closed }, _reviews.ListReviews(owner, ownerTab).Select(r => r.ObjectId));
            // The recycle bin (recycleBinMode): deleted reviews only, whatever their status.
            var recycleBin = new ListReviewDTO { ParentReviewId = -1, ReviewType = Reviews.REVIEWTYPE_REVIEW, WorkgroupId = owner.WorkgroupId,
                OwnerId = owner.SubjectId, DeletedReviewsOnly = true, IncludeDeletedReviews = true, IncludeOwnerDto = true, IncludeDocumentFormatName = true };
            // Of the three reviews that match owner, workgroup and type, only the one with the
            // deleted flag set comes back.
            Assert.Equal(new[] { deleted }, _reviews.ListReviews(owner, recycleBin).Select(r => r.ObjectId));
        }

        /// <summary>
        /// The user takes part in four reviews: inProgress (not started), closed (completed),
        /// deleted (not started), and one in a workgroup the user is not a member of.
        /// </summary>
        [Fact]
        public void ParticipantAndSearchTabsListTheUsersRowsByStatusOnlyInWorkgroupsTheUserBelongsTo()
        {
            ReviewerContext user = _bsMgr.SaveMember(1, "Reviewer");
            int ownerId = _bsMgr.SaveMember(1, "Author").SubjectId;
            int inProgress = SaveReview(ownerId, 1, StatusCodes.STATUS_REVIEW_IN_PROGRESS, endInDays: 3);
            int closed = SaveReview(ownerId, 1, StatusCodes.STATUS_REVIEW_CLOSED, endInDays: 6);
            int deleted = SaveReview(ownerId, 1, StatusCodes.STATUS_REVIEW_IN_PROGRESS, deleted: 1);
            // A review in a fresh workgroup where the user is a participant but not a member. It
            // must stay out of every list below, even the one that spans all workgroups.
            int elsewhere = SaveReview(ownerId, SaveWorkgroup(), StatusCodes.STATUS_REVIEW_IN_PROGRESS);
            AddParticipant(inProgress, user.SubjectId, StatusCodes.STATUS_PARTICIPANT_NOT_STARTED);
            // The owner's own participant row on inProgress must not show up, because rows are
            // listed by the user's subject id.
            AddParticipant(inProgress, ownerId, StatusCodes.STATUS_PARTICIPANT_IN_PROGRESS);
            AddParticipant(closed, user.SubjectId, StatusCodes.STATUS_PARTICIPANT_COMPLETED);
            AddParticipant(deleted, user.SubjectId, StatusCodes.STATUS_PARTICIPANT_NOT_STARTED);
            AddParticipant(elsewhere, user.SubjectId, StatusCodes.STATUS_PARTICIPANT_NOT_STARTED);
            // Inbox.ListParticipantReviews: all workgroups, "not started" checked, closed reviews unchecked.
            var participantTab = new ListParticipantParamsDTO { SubjectId = user.SubjectId,
                ReviewStatus = new[] { StatusCodes.STATUS_REVIEW_IN_PROGRESS, StatusCodes.STATUS_REVIEW_OVERDUE },
                Status = new[] { StatusCodes.STATUS_PARTICIPANT_NOT_STARTED }, IncludeReviewDto = true, IncludeOwnerDto = true,
                IncludeDocumentFormatName = true, ReviewType = Reviews.REVIEWTYPE_REVIEW, SortBy = Participants.SORT_BY_END_DATE };

            // Only inProgress qualifies. The closed review fails both status filters, the deleted
            // one is not asked for, and elsewhere lies outside the user's workgroups.
            ParticipantDTO[] rows = _reviews.ListParticipantsBySubject(user, participantTab);

            Assert.Equal(new[] { inProgress }, rows.Select(p => p.ReviewId));
            // IncludeReviewDto and IncludeOwnerDto nest the review and its owner inside each
            // participant row.
            Assert.Equal("Author Member", rows[0].ReviewDTO.OwnerSubjectDTO.FullName);
            // Widening both filters brings in the closed review with its completed row. The
            // asserted order (inProgress, then closed) follows the end-date sort: 3 days comes
            // before 6.
            participantTab.ReviewStatus = new[] { StatusCodes.STATUS_REVIEW_IN_PROGRESS, StatusCodes.STATUS_REVIEW_OVERDUE,
                StatusCodes.STATUS_REVIEW_CLOSED, StatusCodes.STATUS_REVIEW_COMPLETED };
            participantTab.Status = new[] { StatusCodes.STATUS_PARTICIPANT_NOT_STARTED, StatusCodes.STATUS_PARTICIPANT_COMPLETED };
            Assert.Equal(new[] { inProgress, closed }, _reviews.ListParticipantsBySubject(user, participantTab).Select(p => p.ReviewId));
            // Inbox.SearchParticipantReviews: the title pattern ignores case, deleted reviews asked for, current workgroup.
            var search = new ListParticipantParamsDTO { ReviewTitle = "%" + _tag.ToUpperInvariant() + "%", WorkgroupId = user.WorkgroupId,
                SubjectId = user.SubjectId, IncludeReviewDto = true, IncludeOwnerDto = true, IncludeDocumentFormatName = true,
                IncludeDeletedReviews = true, ReviewType = Reviews.REVIEWTYPE_REVIEW, SortBy = Participants.SORT_BY_END_DATE };
            // The tag is upper-cased in the pattern, so a match needs case to be ignored. With
            // deleted reviews asked for, the deleted one joins; elsewhere stays out because it is
            // not in the user's current workgroup. Both sides are sorted so that the check does
            // not depend on row order.
            Assert.Equal(new[] { inProgress, closed, deleted }.OrderBy(id => id),
                _reviews.ListParticipantsBySubject(user, search).Select(p => p.ReviewId).OrderBy(id => id));
        }

        /// <summary>
        /// The user is an Author in one new workgroup and a Reviewer in another. Another member
        /// owns three of the four templates, and the user owns one.
        /// </summary>
        [Fact]
        public void TemplatesTabListsOwnTemplatesAndPublicOnesOfWorkgroupsWhereTheUserAuthors()
        {
            ReviewerContext user = _bsMgr.SaveMember(1, "Reviewer");
            int otherId = _bsMgr.SaveMember(1, "Author").SubjectId;
            int authorWorkgroup = SaveWorkgroup();
            int reviewerWorkgroup = SaveWorkgroup();
            _bsMgr.Save("WorkgroupMember", "SubjectId", user.SubjectId, "WorkgroupId", authorWorkgroup, "WorkgroupRole", "Author");
            _bsMgr.Save("WorkgroupMember", "SubjectId", user.SubjectId, "WorkgroupId", reviewerWorkgroup, "WorkgroupRole", "Reviewer");
            int own = SaveReview(user.SubjectId, reviewerWorkgroup, "N", reviewType: Reviews.REVIEWTYPE_TEMPLATE);
            int publicOne = SaveReview(otherId, authorWorkgroup, "N", reviewType: Reviews.REVIEWTYPE_TEMPLATE, isPublic: true);
            int privateOne = SaveReview(otherId, authorWorkgroup, "N", reviewType: Reviews.REVIEWTYPE_TEMPLATE);
            int publicWhereReviewer = SaveReview(otherId, reviewerWorkgroup, "N", reviewType: Reviews.REVIEWTYPE_TEMPLATE, isPublic: true);
            // Only these ids are compared, because the all-workgroups list can also hold templates
            // saved by other tests.
            var ours = new[] { own, publicOne, privateOne, publicWhereReviewer };

            // Inbox.ListTemplates: "all workgroups" checked, then the current workgroup only.
            ReviewDTO[] all = _reviews.ListTemplates(user, new ListReviewDTO { WorkgroupId = 0 });
            // WorkgroupId 0 asks across all workgroups; a real id narrows the list to that
            // workgroup.
            ReviewDTO[] inAuthorWorkgroup = _reviews.ListTemplates(user, new ListReviewDTO { WorkgroupId = authorWorkgroup });

            // own is listed because the user owns it, and publicOne because it is public where the
            // user is an Author. privateOne is private, and publicWhereReviewer is public only
            // where the user is merely a Reviewer.
            Assert.Equal(new[] { own, publicOne }.OrderBy(id => id), all.Select(t => t.ObjectId).Where(ours.Contains).OrderBy(id => id));
            // Narrowed to the author workgroup, only publicOne remains, since own lives in the
            // reviewer workgroup.
            Assert.Equal(new[] { publicOne }, inAuthorWorkgroup.Select(t => t.ObjectId).Where(ours.Contains));
            // The template's owner is filled in here without the filter asking for it.
            Assert.Equal("Author Member", inAuthorWorkgroup.Single(t => t.ObjectId == publicOne).OwnerSubjectDTO.FullName);
        }

        [Fact]
        public void RecycledReviewIsNotRestoredForAReviewerWithoutTheOwnersRights()
        {
            int ownerId = _bsMgr.SaveMember(1, "Author").SubjectId;
            int reviewerId = _bsMgr.SaveMember(1, "Reviewer").SubjectId;
            int recycled = SaveReview(ownerId, 1, StatusCodes.STATUS_REVIEW_IN_PROGRESS, deleted: 1);
            AddParticipant(recycled, reviewerId, StatusCodes.STATUS_REVIEW_IN_PROGRESS);

            // The reviewer takes part in the review but does not own it, so restoring it from the
            // recycle bin must throw InsufficientAccessRights.
            Assert.Equal(TaraUserExceptionCode.InsufficientAccessRights, Assert.Throws<TaraUserException>(() =>
                _bsMgr.ReviewManager.RestoreReview(new MemberContext(reviewerId, "Reviewer"), recycled)).ExceptionCode);
            // The refused restore must leave the review's deleted flag at 1.
            Assert.Equal(1, _bsMgr.ReviewManager.GetReview((RdbTransaction)null, recycled).Deleted);
        }
    }

    /// <summary>
    /// A user's workgroups (Admin/UserWorkgroups) and a workgroup's details (Admin/EditWorkgroup),
    /// through the workgroup manager the facade hands them to. Subject 1 is the seeded system administrator.
    /// </summary>
    public class WorkgroupMembershipJobTests
    {
        private readonly AdminBSManager _bsMgr = new AdminBSManager();
        private readonly ReviewerContext _sysAdmin = new ReviewerContext(1);

        /// <summary>
        /// A workgroup under the given parent. isTaskgroup marks a taskgroup, the kind in which a
        /// role change affects the member's reviews below.
        /// </summary>
        private int SaveWorkgroup(int parentId, bool isTaskgroup = false) =>
            _bsMgr.Save("Workgroup", "WorkgroupName", "Group " + Guid.NewGuid().ToString("N").Substring(0, 8), "LicenseId", 0,
                "IsTaskgroup", isTaskgroup, "ParentWorkgroupId", parentId).ObjectId;

        /// <summary>
        /// An in-progress top-level review owned by ownerId in the given workgroup, ending ten days
        /// from now.
        /// </summary>
        private int SaveReview(int ownerId, int workgroupId) =>
            _bsMgr.Save("Review", "OwnerId", ownerId, "WorkgroupId", workgroupId, "ParentReviewId", -1, "Title", "Member review",
                "Status", StatusCodes.STATUS_REVIEW_IN_PROGRESS, "ReviewType", Reviews.REVIEWTYPE_REVIEW, "ReviewFlow", "Standard",
                "EndDate", DateTime.Now.AddDays(10), "Deleted", 0).ObjectId;

        [Fact]
        public void RoleChangedInATaskgroupIsSavedAndCompletesTheMembersReviewsThereOnceItNoLongerCreatesReviews()
        {
            int taskgroup = SaveWorkgroup(1, isTaskgroup: true);
            int memberId = _bsMgr.SaveMember(1, "Author").SubjectId;
            // The member joins the taskgroup as an Author and owns one review there and one in the
            // root workgroup, which acts as a control.
            _bsMgr.Save("WorkgroupMember", "SubjectId", memberId, "WorkgroupId", taskgroup, "WorkgroupRole", "Author");
            int inTaskgroup = SaveReview(memberId, taskgroup);
            int inRoot = SaveReview(memberId, 1);
            // UserWorkgroups.cmd_Save_Click: the member's row as read, with the role picked.
            WorkgroupMemberDTO member = _bsMgr.WorkgroupManager.GetWorkgroupMember(_sysAdmin, memberId, taskgroup);
            member.WorkgroupRole = "Reviewer";

            Assert.Equal(member.ObjectId, _bsMgr.WorkgroupManager.SaveWorkgroupMember(_sysAdmin, member));

            // The new role is stored for that subject in that taskgroup.
            Assert.Equal("Reviewer", _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject(memberId, taskgroup));
            // Now that the member is only a Reviewer, the review in the taskgroup is completed.
            // The root review lies outside the taskgroup, so it stays in progress.
            Assert.Equal(StatusCodes.STATUS_REVIEW_COMPLETED, _bsMgr.ReviewManager.GetReview((RdbTransaction)null, inTaskgroup).Status);
            Assert.Equal(StatusCodes.STATUS_REVIEW_IN_PROGRESS, _bsMgr.ReviewManager.GetReview((RdbTransaction)null, inRoot).Status);
        }

        [Fact]
        public void CachedMembershipListsAWorkgroupForAPermissionOnlyWhereTheMembersRoleGrantsIt()
        {
            // The member belongs only to the new workgroup, as a Reviewer. The cached fetcher is
            // built for that workgroup with the manager's permission sets.
            int workgroup = SaveWorkgroup(1);
            ReviewerContext reviewer = _bsMgr.SaveMember(workgroup, "Reviewer");
            var fetcher = new Selnomex.Tara.BusinessServices.Cache.DataCache.SubjectWorkgroupMemberFetcherWithCache(_bsMgr.PermissionSets, _bsMgr, workgroup);

            // With no permission named, the member's one workgroup is listed.
            Assert.Equal(new[] { workgroup }, fetcher.ListWorkgroupsWhereSubjectHasPermission(reviewer, null, reviewer.SubjectId, null).Select(w => w.ObjectId));
            // The Reviewer role grants COMMENT, so the workgroup is still listed.
            Assert.Equal(new[] { workgroup }, fetcher.ListWorkgroupsWhereSubjectHasPermission(reviewer, null, reviewer.SubjectId, "COMMENT").Select(w => w.ObjectId));
            // The Reviewer role does not grant WORKGROUPADMIN, so the list is empty.
            Assert.Empty(fetcher.ListWorkgroupsWhereSubjectHasPermission(reviewer, null, reviewer.SubjectId, "WORKGROUPADMIN"));
        }

        [Fact]
        public void MembershipIsRefusedWithoutASubjectToANonAdministratorAndForAMemberOfAnotherWorkgroup()
        {
            // reviewer is only a Reviewer of the root workgroup. newcomer belongs to a fresh
            // workgroup and is then added to a taskgroup as an Author.
            ReviewerContext reviewer = _bsMgr.SaveMember(1, "Reviewer");
            int newcomer = _bsMgr.SaveMember(SaveWorkgroup(1), "Author").SubjectId;
            int taskgroup = SaveWorkgroup(1, isTaskgroup: true);
            int otherTaskgroup = SaveWorkgroup(1, isTaskgroup: true);
            _bsMgr.Save("WorkgroupMember", "SubjectId", newcomer, "WorkgroupId", taskgroup, "WorkgroupRole", "Author");
            WorkgroupMemberDTO member = _bsMgr.WorkgroupManager.GetWorkgroupMember(_sysAdmin, newcomer, taskgroup);

            // A DTO with no SubjectId is refused with SubjectNotFound, even for the system
            // administrator.
            Assert.Equal(TaraUserExceptionCode.SubjectNotFound, Assert.Throws<TaraUserException>(() =>
                _bsMgr.WorkgroupManager.SaveWorkgroupMember(_sysAdmin, new WorkgroupMemberDTO { WorkgroupId = 1, WorkgroupRole = "Author" })).ExceptionCode);
            // A Reviewer of the root workgroup may not add members there, so the call throws
            // NoAppropriatePermissionOnWorkgroup.
            Assert.Equal(TaraUserExceptionCode.NoAppropriatePermissionOnWorkgroup, Assert.Throws<TaraUserException>(() =>
                _bsMgr.WorkgroupManager.SaveWorkgroupMember(reviewer, new WorkgroupMemberDTO { SubjectId = newcomer, WorkgroupId = 1, WorkgroupRole = "Author" })).ExceptionCode);
            // The stored row is pointed at a different taskgroup. Its ObjectId no longer belongs
            // to that workgroup, so the save throws ObjectIdDidNotMatchWorkgroup.
            member.WorkgroupId = otherTaskgroup;
            Assert.Equal(TaraUserExceptionCode.ObjectIdDidNotMatchWorkgroup, Assert.Throws<TaraUserException>(() =>
                _bsMgr.WorkgroupManager.SaveWorkgroupMember(_sysAdmin, member)).ExceptionCode);
            // None of the refused saves changed the newcomer's role in the taskgroup.
            Assert.Equal("Author", _bsMgr.WorkgroupManager.GetWorkgroupRoleForSubject(newcomer, taskgroup));
        }

        [Fact]
        public void WorkgroupEditedByTheSysAdminIsRenamedAndMovedUnderAnotherWorkgroup()
        {
            int edited = SaveWorkgroup(1);
            int newParent = SaveWorkgroup(1);
            // EditWorkgroup.SaveWorkgroup: the stored workgroup with the form's fields.
            WorkgroupDTO dto = _bsMgr.WorkgroupManager.GetWorkgroup(_sysAdmin, edited);
            // The workgroup id goes into the new name so that the name cannot clash with other
            // workgroups under newParent.
            dto.WorkgroupName = "Renamed " + edited;
            dto.DescriptionNote = "Moved";
            dto.ParentWorkgroupId = newParent;

            // SaveWorkgroup returns the id of the saved workgroup; an edit keeps the same id.
            Assert.Equal(edited, _bsMgr.WorkgroupManager.SaveWorkgroup(_sysAdmin, dto));

            // Read back from storage so that the name, the note and the new parent are checked as
            // saved, not as held in the DTO.
            WorkgroupDTO saved = _bsMgr.WorkgroupManager.GetWorkgroup(_sysAdmin, edited);
            Assert.Equal(new[] { "Renamed " + edited, "Moved" }, new[] { saved.WorkgroupName, saved.DescriptionNote });
            Assert.Equal(newParent, saved.ParentWorkgroupId);
        }

        [Fact]
        public void WorkgroupMovesAreTheSysAdminsOnlyNeverUnderItsOwnChildAndNewNamesAreUniqueUnderTheParent()
        {
            // edited sits under root and child sits under edited, so moving edited under child
            // would form a cycle.
            int edited = SaveWorkgroup(1);
            int child = SaveWorkgroup(edited);
            ReviewerContext rootAdmin = _bsMgr.SaveMember(1, "Admin");
            WorkgroupDTO dto = _bsMgr.WorkgroupManager.GetWorkgroup(_sysAdmin, edited);
            dto.ParentWorkgroupId = child;

            // The system administrator is refused here too: a cycle is rejected whoever asks.
            Assert.Equal(TaraUserExceptionCode.WorkgroupCannotMoveToItsChildWorkgroup,
                Assert.Throws<TaraUserException>(() => _bsMgr.WorkgroupManager.SaveWorkgroup(_sysAdmin, dto)).ExceptionCode);
            // A valid new parent, but rootAdmin is only an Admin of the root workgroup, not the
            // system administrator, so the move is refused.
            dto.ParentWorkgroupId = SaveWorkgroup(1);
            Assert.Equal(TaraUserExceptionCode.OnlySysadminCanMoveWorkgroup,
                Assert.Throws<TaraUserException>(() => _bsMgr.WorkgroupManager.SaveWorkgroup(rootAdmin, dto)).ExceptionCode);
            // A new workgroup under root whose name differs from edited's only by a leading space
            // and letter case must still be refused as a duplicate.
            var sameName = new WorkgroupDTO { WorkgroupName = " " + dto.WorkgroupName.ToUpperInvariant(), ParentWorkgroupId = 1 };
            Assert.Equal(TaraUserExceptionCode.DuplicateWorkgroupName,
                Assert.Throws<TaraUserException>(() => _bsMgr.WorkgroupManager.SaveWorkgroup(_sysAdmin, sameName)).ExceptionCode);
            // After all three refusals, edited still sits directly under the root workgroup.
            Assert.Equal(1, _bsMgr.WorkgroupManager.GetWorkgroup(_sysAdmin, edited).ParentWorkgroupId);
        }

        [Fact]
        public void UserSearchWithOnlyAFullNameFindsTheUser()
        {
            // The random suffix makes the full name unique, so Single finds exactly this subject.
            // The subject is saved without any workgroup membership row.
            string fullName = "Findable " + Guid.NewGuid().ToString("N").Substring(0, 8);
            int subjectId = _bsMgr.Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", fullName,
                "UserType", "Standard", "Active", true).ObjectId;

            // AddUser.aspx's search with only the name given.
            Assert.Equal(subjectId, _bsMgr.UserManager.FindSubjects(_sysAdmin, null, null, fullName, false).Single().ObjectId);
        }
    }

    /// <summary>Runs alone: the lockout settings are server-wide and every SelleTra sign-in reads them.</summary>
    [CollectionDefinition(nameof(AccountLockoutJobTests), DisableParallelization = true)]
    public class AccountLockoutCollection
    {
    }

    /// <summary>
    /// Lockout: the root workgroup's PasswordAttemptsBeforeLockout and PasswordLockoutDuration set as the
    /// admin client sets them, then native sign-ins through the SelleTra connector.
    /// </summary>
    [Collection(nameof(AccountLockoutJobTests))]
    public class AccountLockoutJobTests
    {
        private readonly AdminBSManager _bsMgr = new AdminBSManager();
        private readonly ReviewerContext _sysAdmin = new ReviewerContext(1);

        /// <summary>
        /// Looks the connector up by name and casts it; the cast throws if the manager returns a
        /// connector of another type.
        /// </summary>
        private SelleTraConnector Connector => (SelleTraConnector)_bsMgr.GetSystemConnector("SelleTra");

        /// <summary>
        /// Writes both root-workgroup entries as the system administrator: read the stored entry,
        /// set IntParam1, save it back.
        /// </summary>
        private void SetLockout(int attempts, int seconds)
        {
            // Both entries go through the same read, change and save path; the first is the
            // attempt count and the second the lockout duration in seconds.
            foreach (var (entryName, value) in new[] { ("PasswordAttemptsBeforeLockout", attempts), ("PasswordLockoutDuration", seconds) })
            {
                ConfigDTO config = _bsMgr.ConfigManager.GetConfiguration(null, _sysAdmin, ObjectType.WORKGROUP, 1, entryName);
                config.IntParam1 = value;
                _bsMgr.ConfigManager.SetSingleConfiguration(_sysAdmin, config);
            }
        }

        /// <summary>
        /// A native sign-in by user name. The out value is discarded, because only the boolean
        /// result is checked.
        /// </summary>
        private bool CanLogin(string userName, string password) =>
            Connector.Login(new SubjectExtSourceDTO { SubjectRef = userName, ExtSource = NativeUserManager.NATIVE_EXT_SOURCE }, password, null, null, out _);

        [Fact]
        public void AccountIsLockedAfterTheSetNumberOfWrongPasswordsEvenForTheRightOne()
        {
            // A random user name, so earlier runs or parallel tests cannot add failed attempts to
            // this account.
            string userName = "lockout" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int subjectId = _bsMgr.SaveMember(1, "Reviewer").SubjectId;
            // Links the new subject to the native user name. SubjectRef, SubjectRefL and ExtRef
            // all carry the same value.
            _bsMgr.Save("SubjectExtSource", "SubjectId", subjectId, "SubjectRef", userName, "SubjectRefL", userName, "ExtRef", userName,
                "ExtSource", NativeUserManager.NATIVE_EXT_SOURCE, "Active", true);
            // The native user row that holds the password is created as a business object and
            // written with UpdateInDb.
            var nativeUser = (Selnomex.Tara.BusinessServices.BusinessObjects.NativeUser)_bsMgr.BusinessObjectManager.CreateBusinessObject(
                typeof(Selnomex.Tara.BusinessServices.BusinessObjects.NativeUser));
            nativeUser.Username = userName;
            nativeUser.Password = "Right123x";
            nativeUser.PasswordChangeDate = DateTime.Now;
            nativeUser.UpdateInDb(null);
            // Lockout is switched on only after the account exists: three wrong attempts lock it
            // for 300 seconds.
            SetLockout(3, 300);
            // The finally block switches lockout off even when an assert fails, because every
            // other sign-in shares these server-wide settings.
            try
            {
                // Two wrong attempts stay under the limit of 3, so the right password still signs
                // in.
                Assert.False(CanLogin(userName, "Wrong1"));
                Assert.False(CanLogin(userName, "Wrong2"));
                Assert.True(CanLogin(userName, "Right123x"));
                // A right password clears the count, so three more wrong ones in a row lock the account.
                for (int i = 0; i < 3; i++)
                {
                    Assert.False(CanLogin(userName, "Wrong" + i));
                }

                // After three wrong attempts in a row, even the right password fails, and the
                // password status reports PASSWORD_NOT_AVAILABLE.
                Assert.False(CanLogin(userName, "Right123x"));
                Assert.Equal(PasswordStatuses.PASSWORD_NOT_AVAILABLE, Connector.CheckPasswordStatus(userName));
            }
            finally
            {
                // Zero attempts and zero seconds switch lockout off again, for the check after the
                // try block and for other tests.
                SetLockout(0, 0);
            }
            // With lockout off again (the seeded setting), the same account signs in.
            Assert.True(CanLogin(userName, "Right123x"));
        }
    }
}
