/*
 * Integration tests for the jobs of a root-workgroup member and of workgroup administrators:
 * personal and workgroup config entries, deleting workgroup configs, distribution lists, review
 * metrics and review types. Each test saves fresh subjects or workgroups through AdminBSManager
 * and calls the manager that owns the job, either through the facade or built directly on it. It
 * then checks the values read back or the TaraUserException code of a refused call. Subject 1
 * stands in as the system administrator where one is needed.
 */
using System;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Common;
using Xunit;
using ObjectType = Selnomex.Tara.BSInterface.Configs.ObjectType;
using ReviewerContext = Tara.Tests.BusinessServices.ReviewJobs.ReconcileReportTests.ReviewerContext;

namespace Tara.Tests.BusinessServices.AdminJobs
{
    /// <summary>
    /// Jobs of a user in the root workgroup and of its administrator: personal settings,
    /// distribution lists and review types, through the managers the facade hands them to.
    /// </summary>
    public class WorkgroupAdminJobTests
    {
        /// <summary>
        /// A fresh manager per test, since xUnit builds a new instance of the class for each test.
        /// </summary>
        private readonly AdminBSManager _bsMgr = new AdminBSManager();

        /// <summary>A member of the root workgroup with the given workgroup role.</summary>
        private ReviewerContext SaveMember(string workgroupRole)
        {
            // Unlike AdminBSManager.SaveMember, this one always makes the member part of root
            // workgroup 1 and stores WorkgroupName "Root" on the membership row.
            int subjectId = _bsMgr.Save("Subject", "WorkgroupId", 1, "HomeWorkgroupId", 1, "FullName", workgroupRole + " Member",
                "UserType", "Standard", "Active", true).ObjectId;
            _bsMgr.Save("WorkgroupMember", "SubjectId", subjectId, "WorkgroupId", 1, "WorkgroupName", "Root", "WorkgroupRole", workgroupRole);
            return new ReviewerContext(subjectId);
        }

        [Fact]
        public void PersonalSettingSavedFromTheInheritedRootEntryOverridesItForThatUserOnly()
        {
            ReviewerContext user = SaveMember("Reviewer");
            ReviewerContext other = SaveMember("Reviewer");
            // The user has no entry of their own yet, so reading AutoRefresh at SUBJECT level
            // returns the root entry, marked as inherited.
            ConfigDTO inherited = _bsMgr.ConfigManager.GetConfiguration(null, user, ObjectType.SUBJECT, user.SubjectId, "AutoRefresh");
            int rootValue = inherited.IntParam1;
            Assert.True(inherited.IsInherited);

            // Saving the inherited DTO with a new value, for example root 60 becoming 75, must
            // create the user's own entry rather than change the root one.
            inherited.IntParam1 = rootValue + 15;
            _bsMgr.ConfigManager.SetSingleConfiguration(user, inherited);

            ConfigDTO own = _bsMgr.ConfigManager.GetConfiguration(null, user, ObjectType.SUBJECT, user.SubjectId, "AutoRefresh");
            Assert.Equal(rootValue + 15, own.IntParam1);
            // RefObjectType shows that the entry read back now belongs to the subject.
            Assert.Equal("SUBJECT", own.RefObjectType);
            // Another user and the root workgroup still read the unchanged root value.
            Assert.Equal(rootValue, _bsMgr.ConfigManager.GetConfiguration(null, other, ObjectType.SUBJECT, other.SubjectId, "AutoRefresh").IntParam1);
            Assert.Equal(rootValue, _bsMgr.ConfigManager.GetConfiguration(null, user, ObjectType.WORKGROUP, 1, "AutoRefresh").IntParam1);
        }

        [Fact]
        public void WorkgroupSettingIsRefusedToAUserWhoIsNotItsAdministrator()
        {
            ReviewerContext user = SaveMember("Reviewer");
            // A Reviewer may read the root workgroup's entry, but saving it back, even unchanged,
            // is refused.
            ConfigDTO root = _bsMgr.ConfigManager.GetConfiguration(null, user, ObjectType.WORKGROUP, 1, "AutoRefresh");

            var error = Assert.Throws<TaraUserException>(() => _bsMgr.ConfigManager.SetSingleConfiguration(user, root));

            Assert.Equal(TaraUserExceptionCode.YouDoNotHavePermission, error.ExceptionCode);
        }

        [Fact]
        public void WorkgroupConfigsAreRefusedToTheAdministratorOfAnotherWorkgroup()
        {
            // Two workgroups under root with random names, so repeated runs cannot clash.
            int[] workgroups = Enumerable.Range(0, 2).Select(i => _bsMgr.Save("Workgroup", "WorkgroupName", "Configs " + Guid.NewGuid().ToString("N").Substring(0, 6),
                "LicenseId", 0, "IsTaskgroup", false, "ParentWorkgroupId", 1).ObjectId).ToArray();
            // otherAdmin is a Reviewer of root but an Admin of workgroups[0]; rootAdmin is an
            // Admin of the root workgroup.
            ReviewerContext otherAdmin = SaveMember("Reviewer");
            _bsMgr.Save("WorkgroupMember", "SubjectId", otherAdmin.SubjectId, "WorkgroupId", workgroups[0], "WorkgroupRole", "Admin");
            ReviewerContext rootAdmin = SaveMember("Admin");

            // Deleting the configs of the workgroup it administers returns true for otherAdmin.
            Assert.True(_bsMgr.ConfigManager.DeleteListOfConfiguration(otherAdmin, null, ObjectType.WORKGROUP, workgroups[0]));
            // For workgroups[1], both callers are refused with RequiredInformation, the root
            // workgroup's Admin included.
            foreach (ReviewerContext admin in new[] { otherAdmin, rootAdmin })
            {
                Assert.Equal(TaraUserExceptionCode.RequiredInformation, Assert.Throws<TaraUserException>(() =>
                    _bsMgr.ConfigManager.DeleteListOfConfiguration(admin, null, ObjectType.WORKGROUP, workgroups[1])).ExceptionCode);
            }
        }

        [Fact]
        public void UserSeesOnlyTheirOwnDistributionListsAndCannotAskForAnothers()
        {
            ReviewerContext user = SaveMember("Author");
            ReviewerContext other = SaveMember("Author");
            // Two lists in the root workgroup, one per owner; only the first belongs to the user.
            int own = _bsMgr.Save("DistList", "OwnerWorkgroupId", 1, "OwnerSubjectId", user.SubjectId, "Title", "My team").ObjectId;
            _bsMgr.Save("DistList", "OwnerWorkgroupId", 1, "OwnerSubjectId", other.SubjectId, "Title", "Their team");
            var manager = new DistListManager(_bsMgr);

            DistListDTO[] lists = manager.ListDistLists(user, 1, user.SubjectId);

            Assert.Equal(new[] { own }, lists.Select(l => l.ObjectId));
            Assert.Equal("My team", lists[0].Title);
            // Asking for another subject's lists with the user's own context throws
            // NotCurrentSubject.
            var error = Assert.Throws<TaraUserException>(() => manager.ListDistLists(user, 1, other.SubjectId));
            Assert.Equal(TaraUserExceptionCode.NotCurrentSubject, error.ExceptionCode);
        }

        [Fact]
        public void ReviewMetricsSavedForAWorkgroupAreListedInSequenceWithTheirDefinitions()
        {
            int workgroupId = _bsMgr.Save("Workgroup", "WorkgroupName", "Metrics " + Guid.NewGuid().ToString("N").Substring(0, 6),
                "LicenseId", 0, "IsTaskgroup", false, "ParentWorkgroupId", 1).ObjectId;
            ReviewerContext admin = new ReviewerContext(1);
            var manager = new ReviewMetricsManager(_bsMgr.BusinessObjectManager, _bsMgr.RdbManager, _bsMgr.ConfigManager,
                _bsMgr.WorkgroupManager, _bsMgr.SettingsManager, _bsMgr.ReviewManager);

            // Pages is saved with Sequence 2 before Risk with Sequence 1, so the listing order
            // must come from Sequence and not from the save order.
            manager.SaveReviewMetrics(admin, new ReviewMetricsDTO { WorkgroupId = workgroupId, Name = "Pages", Sequence = 2,
                Type = ReviewMetricsType.Integer, Definition = new IntegerDefinition { MinValue = 1, MaxValue = 500 } });
            var risk = new ReviewMetricsDTO { WorkgroupId = workgroupId, Name = "Risk", Sequence = 1, IsMandatory = true,
                Type = ReviewMetricsType.Selection, Definition = new SelectionsDefinition { Selections = new[] { "Low", "High" } } };
            manager.SaveReviewMetrics(admin, risk);
            risk.Description = "Risk of the change";
            // The second save of risk must update the same metric, since the listing holds exactly
            // two entries and shows the new description.
            manager.SaveReviewMetrics(admin, risk);

            ReviewMetricsDTO[] listed = manager.ListReviewMetrics(workgroupId).ToArray();
            Assert.Equal(new[] { "Risk", "Pages" }, listed.Select(m => m.Name));
            Assert.Equal("Risk of the change", listed[0].Description);
            Assert.True(listed[0].IsMandatory);
            // The selection choices and the integer bounds both come back in the typed definitions
            // they were saved with.
            Assert.Equal(new[] { "Low", "High" }, ((SelectionsDefinition)listed[0].Definition).Selections);
            Assert.Equal(500, ((IntegerDefinition)listed[1].Definition).MaxValue);
        }

        [Fact]
        public void ReviewTypeIsRefusedToAUserWhoIsNotTheWorkgroupsAdministrator()
        {
            ReviewerContext reviewer = SaveMember("Reviewer");

            // A Reviewer of the root workgroup tries to set a review type in workgroup 1 and is
            // refused with InsufficientPermissions.
            var error = Assert.Throws<TaraUserException>(() => new ReviewTypeManager(_bsMgr).SetReviewType(reviewer,
                new ReviewTypeDTO { ReviewTypeName = "Refused", ReviewFlow = "Standard", WorkgroupId = 1 }));

            Assert.Equal(TaraUserExceptionCode.InsufficientPermissions, error.ExceptionCode);
        }
    }
}
