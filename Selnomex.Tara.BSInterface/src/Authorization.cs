/*
 * Declares the authorization contract: a nested Methods interface of yes/no permission checks,
 * plus string constants naming permission types, flags and the system admin role. Every member
 * except ListPermissionSets takes the caller's LoginContext first. Several checks are overloaded,
 * adding review, document, participant, subject or workgroup ids to narrow the question.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    #region Authorization Service
    
    public class Authorization
    {
        public interface Methods
        {
            bool IsSysAdmin(LoginContext loginContext);
            PermissionSetDTO[] ListPermissionSets(String permissionType);
            bool HasParticipantRight(LoginContext loginContext,
                                     Int32 reviewId,
                                     Int32 subjectId,
                                     Int32 participantId,
                                     String requiredPermission);
            /// <summary>
            /// Here documentId sits second, right after reviewId, and subjectId and participantId
            /// each move down one place. Every id is Int32, so the compiler cannot catch ids passed
            /// in the wrong position.
            /// </summary>
            bool HasParticipantRight(LoginContext loginContext,
                                     Int32 reviewId,
                                     Int32 documentId,
                                     Int32 subjectId,
                                     Int32 participantId,
                                     String requiredPermission);
            bool CanEnterReview(LoginContext loginContext,
                                Int32 reviewId,
                                Int32 participantId);
            /// <summary>
            /// In CanEnterReview, documentId comes last, whereas in HasParticipantRight it follows
            /// reviewId.
            /// </summary>
            bool CanEnterReview(LoginContext loginContext,
                                Int32 reviewId,
                                Int32 participantId,
                                Int32 documentId);
            bool CanEnterReview(LoginContext loginContext,
                                ReviewDTO review);
            bool CanViewReviewData(LoginContext loginContext, Int32 reviewId);
            bool HasTakeControlOfReviewRight(LoginContext loginContext, Int32 reviewId);
            bool IsReviewOwner(LoginContext loginContextm, Int32 reviewId, Int32 subjectId);
            bool HasRequiredPermission(LoginContext loginContext, String PermissionType, String Role, String RequiredRight);
            /// <summary>
            /// The wider form puts SubjectId and WorkgroupdId ahead of the three Strings. Those
            /// trailing Strings are positional, so PermissionType, Role and RequiredRight must be
            /// passed in that order.
            /// </summary>
            bool HasRequiredPermission(LoginContext loginContext, Int32 SubjectId, Int32 WorkgroupdId, String PermissionType, String Role, String RequiredRight);
            bool IsWorkgroupMonitor(LoginContext loginContext);
            bool IsWorkgroupAdmin(LoginContext loginContext);
            bool IsWorkgroupAdmin(LoginContext loginContext, Int32 workgroupId);
            bool IsUserOwner(LoginContext loginContext, Int32 homeWorkgroupId);
            bool IsAuthorForWorkgroup(LoginContext loginContext, Int32 workgroupId);
            bool ManageTemplateForWorkgroup(LoginContext loginContext, Int32 workgroupId);
            ParticipantPermissionDTO GetParticipantPermission(LoginContext loginContext, Int32 reviewId);

            bool IsSysadminOrWorkgroupAdmin(LoginContext loginContext, int workgroupId);

        }

        /// <summary>
        /// The permission type values are mixed-case words, unlike the upper-case flag values
        /// below. String comparison with == is case-sensitive, so the case must match exactly.
        /// </summary>
        public const String PERMISSION_TYPE_REVIEW      = "Review";
        public const String PERMISSION_TYPE_REVIEW_ZONE = "ReviewZone";
        public const String PERMISSION_TYPE_WORKGROUP   = "Workgroup";
        public const String PERMISSION_TYPE_SYSTEM      = "System";

        public const String PERMISSION_FLAG_AUTHOR      = "AUTHOR";        
        public const String PERMISSION_FLAG_CONTRIBUTE  = "CONTRIBUTE";
        public const String PERMISSION_FLAG_DEFINEEDITZONE = "DEFINEEDITZONE";
        public const String PERMISSION_FLAG_COMMENT     = "COMMENT";
        public const String PERMISSION_FLAG_CHANGE      = "CHANGE";
        public const String PERMISSION_FLAG_REPLY       = "REPLY";
        public const String PERMISSION_FLAG_DOREVIEW    = "DOREVIEW";
        public const String PERMISSION_FLAG_CREATEREVIEW = "CREATEREVIEW";
        public const String PERMISSION_FLAG_WORKGROUPADMIN = "WORKGROUPADMIN";
        public const String PERMISSION_FLAG_MONITOR     = "MONITOR";
        /// <summary>
        /// SYSTEM_ROLE_ADMIN is named as a role, not a flag, even though it sits among the flags;
        /// its value SYSADMIN matches none of the PERMISSION_FLAG constants.
        /// </summary>
        public const String SYSTEM_ROLE_ADMIN           = "SYSADMIN";
        public const String PERMISSION_FLAG_GENERATEDOCUMENT = "GENERATEDOCUMENT";
        public const String PERMISSION_FLAG_MANAGECONTENT = "MANAGECONTENT";
        public const String PERMISSION_FLAG_MANAGETEMPLATE = "MANAGETEMPLATE";
        public const String PERMISSION_FLAG_MANAGEFOLDER = "MANAGEFOLDER";
        public const String PERMISSION_FLAG_DELEGATOR = "DELEGATOR";
    }
    #endregion
}
