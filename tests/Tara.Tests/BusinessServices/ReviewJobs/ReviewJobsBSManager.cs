using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.SystemConnectorCommon;

namespace Tara.Tests.BusinessServices.ReviewJobs
{
    /// <summary>
    /// A ReportBSManager with the review jobs' own managers (delegation, feedback), each built by its
    /// own constructor. The facade reads these jobs make go straight to their managers, as
    /// ReportBSManager's do (no login context is validated, so the licence check is neither run nor passed).
    /// </summary>
    internal class ReviewJobsBSManager : ReportBSManager
    {
        public ReviewJobsBSManager()
        {
            _delegationManager = new DelegationManager(this);
            _workgroupManager = new WorkgroupManager(this, RdbManager, BusinessObjectManager, DataStore);
        }

        private readonly DelegationManager _delegationManager;
        private readonly WorkgroupManager _workgroupManager;

        public override DelegationManager DelegationManager => _delegationManager;
        public override WorkgroupManager WorkgroupManager => _workgroupManager;

        public override ReviewDTO GetReview(LoginContext loginContext, int reviewId) => ReviewManager.GetReview(loginContext, reviewId);
        public override ParticipantDTO GetParticipant(LoginContext loginContext, int reviewId, int subjectId, bool includeReviewDto) =>
            ReviewManager.GetParticipant(loginContext, reviewId, subjectId, includeReviewDto);
        /// <summary>The system role is the subject's (the facade reads the subject the login context holds).</summary>
        public override bool IsSysAdmin(LoginContext loginContext) => AuthorizationManager.IsSysAdmin(UserManager.GetSubject((Selnomex.Tara.BusinessServices.Rdb.RdbTransaction)null, loginContext.SubjectId, false));
        /// <summary>The context's workgroup role judged for MONITOR, as for a member holding that role.</summary>
        public override bool IsWorkgroupMonitor(LoginContext loginContext) => AuthorizationManager.HasRequiredPermission("Workgroup", loginContext.WorkgroupRole, "MONITOR");
        public override bool IsWorkgroupAdmin(LoginContext loginContext) => AuthorizationManager.IsWorkgroupAdmin(loginContext, loginContext.WorkgroupRole);
        public override bool CanEnterReview(LoginContext loginContext, Review review, int participantId) =>
            review.ReviewType == "Template" ? ReviewManager.CanEnterTemplate(loginContext, review)
                : ReviewManager.HasParticipantRight(loginContext, review, loginContext.SubjectId, participantId, "DOREVIEW");
        public override bool CanViewReviewData(LoginContext loginContext, Review review) =>
            review.ReviewType == "Template" ? ReviewManager.CanViewTemplateData(loginContext, review) : ReviewManager.HasTakeControlOfReviewRight(loginContext, review);
        /// <summary>As the base method, over the fixture's one connector (SelleTra) instead of the connector manager's list.</summary>
        public override bool IsExternalInboxEnabledForAnySyscon() =>
            new[] { GetSystemConnector("SelleTra").DTO }.Where(c => !c.IsNativeConnector)
                .SelectMany(c => c.LoginSources.Select(s => ExtSourceObj.MakeString(c.ConnectorName, s.Value))).Any(IsNotifyExternalInboxEnabled);
        public override SubjectDTO GetSubject(LoginContext loginContext, int subjectId, bool populateSubjectExtSources) =>
            UserManager.GetSubject(loginContext, subjectId, populateSubjectExtSources);
    }

    /// <summary>
    /// A signed-in owner or reviewer: ReconcileReportTests' context with a workgroup role and the
    /// login source the inbox notices read.
    /// </summary>
    internal class MemberContext : ReconcileReportTests.ReviewerContext, LoginContext
    {
        public MemberContext(int subjectId, string workgroupRole = "Reviewer") : base(subjectId)
        {
            WorkgroupRole = workgroupRole;
        }

        public new string WorkgroupRole { get; }
        public new SubjectExtSourceDTO SubjectExtSourceDTO => new SubjectExtSourceDTO { ExtSource = "SelleTra:NativeUser", SubjectId = SubjectId };
        public new string AuthenticatingSystemConnector => "SelleTra";
    }
}
