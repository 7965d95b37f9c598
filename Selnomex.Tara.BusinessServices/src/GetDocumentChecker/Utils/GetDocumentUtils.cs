/*
 * Boolean rules shared by the document checkers, in which a review id of zero or less counts as
 * absent.
 */
namespace Selnomex.Tara.BusinessServices.GetDocumentChecker.Utils
{
    public class GetDocumentUtils
    {
        public static bool NoReviewId(int reviewId)
        {
            return reviewId <= 0;
        }

        public static bool HasValidDocumentParticipantPermission(int reviewId, bool canEnterReview)
        {
            return !NoReviewId(reviewId) && canEnterReview;
        }

        public static bool HasValidGetDocumentSpecialRolePermission(bool IsSysAdmin, bool IsWorkgroupMonitor, bool IsReviewOwner, bool IsReviewStarted, bool canEnterReview, bool isTemplate)
        {
            // True unless the review is unstarted and the caller holds a sysadmin or monitor role
            // without owning it. Entry rights on a template override that denial.
            return !(!IsReviewStarted && IsOrganicWorkgroupMonitorOrSysAdmin(IsSysAdmin, IsWorkgroupMonitor, IsReviewOwner)) || (canEnterReview && isTemplate);
        }

        public static bool IsOrganicWorkgroupMonitorOrSysAdmin(bool IsSysAdmin, bool IsWorkgroupMonitor, bool IsReviewOwner)
        {
            return (IsWorkgroupMonitor || IsSysAdmin) && !IsReviewOwner;
        }
    }
}
