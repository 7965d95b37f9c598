using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Cross-module utilities to do with permissions that have no clear owner.
    /// 
    /// These are necessary to break circular references between modules.
    /// </summary>
    public class PermissionUtils
    {
        /// <summary>
        /// Settings permission checks. Called by GetObjectSetting and SetObjectSetting
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="refObjectType"></param>
        /// <param name="refObjectId"></param>        
        /// <param name="makingChange"> When true, always require workgroup admin access to the relevant object when changing settings</param>
        public static void CheckSettingsPermission(BSManager bsMgr, RdbTransaction trans, LoginContext loginContext,
            string refObjectType, int refObjectId, bool makingChange, HashSet<string> settingsCache = null)
        {
            if (loginContext == null)    return;
            if (bsMgr.IsSysAdmin(loginContext)) return;
            if (bsMgr.IsWorkgroupMonitor(loginContext)) return;
            if (bsMgr.IsWorkgroupAdmin(loginContext)) return;

            // don't check more than once per request for same object + config type
            if (settingsCache != null && settingsCache.Contains(refObjectType + "." + refObjectId))
            {
                return;
            }

            switch (refObjectType)
            {
                case "Review":
                    CheckReviewSettingsPermission(bsMgr, trans, loginContext, refObjectId, makingChange);
                    break;

                case "Document":
                    CheckDocumentSettingsPermission(bsMgr, trans, loginContext, refObjectId, makingChange);
                    break;

                case "Participant":
                    CheckParticipantSettingsPermission(bsMgr, trans, loginContext, refObjectId, makingChange);
                    break;

                case "Subject":
                    CheckSubjectSettingsPermission(bsMgr, trans, loginContext, refObjectId, makingChange);
                    break;

                case "WorkgroupMember":
                    CheckWorkgroupMemberSettingsPermission(bsMgr, trans, loginContext, refObjectId, makingChange);
                    break;

                case "System":
                    // No permission checks for system settings
                    break;

                case "Comment":
                    // No permission checks for comment settings
                    break;

                default:
                    throw new TaraUserException(TaraUserExceptionCode.InvalidAttribute, App_GlobalResources.BSResource.BSResource269 + refObjectType, App_GlobalResources.BSResource.BSResource270 + loginContext.SubjectId);
            }

            if (settingsCache != null)
            {
                settingsCache.Add(refObjectType + "." + refObjectId);
            }
        }

        public static void CheckReviewSettingsPermission(BSManager bsMgr, RdbTransaction trans, LoginContext loginContext, 
            int reviewId, bool makingChange)
        {
            Review review = bsMgr.ReviewManager.GetReview(trans, reviewId);

            // Require review owner when changing settings
            if (makingChange && review.OwnerId != loginContext.SubjectId)
            {
                throw new TaraUserException(TaraUserExceptionCode.LackPermission, App_GlobalResources.BSResource.BSResource260, 
                    App_GlobalResources.BSResource.BSResource261 + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource262 + reviewId);
            }
            
            // Check that the user can enter the review or view the review data.
            if (!bsMgr.CanEnterReview(loginContext, review, 0) && !bsMgr.CanViewReviewData(loginContext, review))
            {
                throw new TaraUserException(TaraUserExceptionCode.LackPermission,
                    App_GlobalResources.BSResource.BSResource260, 
                    App_GlobalResources.BSResource.BSResource261 + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource262 + reviewId);
            }
        }

        public static void CheckWorkgroupMemberSettingsPermission(BSManager bsMgr, RdbTransaction trans, LoginContext loginContext, 
            int workgroupMemberId, bool makingChange)
        {
            WorkgroupMember workgroupMember = bsMgr.WorkgroupManager.GetWorkgroupMember(trans, workgroupMemberId);
            
            if (workgroupMember.SubjectId != loginContext.SubjectId)
            {
                throw new TaraUserException(TaraUserExceptionCode.InvalidAttribute, App_GlobalResources.BSResource.BSResource269 + "WorkgroupMember", App_GlobalResources.BSResource.BSResource270 + loginContext.SubjectId);
            }
        }

        public static void CheckDocumentSettingsPermission(BSManager bsMgr, RdbTransaction trans, LoginContext loginContext, 
            int documentId, bool makingChange)
        {
            Document document = bsMgr.ReviewManager.GetDocument(trans, documentId);
            if (document.ReviewId != -1 && document.ReviewId != 0)
            {
                // Require review owner when changing settings
                if (makingChange)
                {
                    Review review = bsMgr.ReviewManager.GetReview(trans, document.ReviewId);
                    if (review.OwnerId == loginContext.SubjectId)    return;
                    throw new TaraUserException(TaraUserExceptionCode.LackPermission,
                        App_GlobalResources.BSResource.BSResource260,
                        App_GlobalResources.BSResource.BSResource261 + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource262 + document.ReviewId);
                }
                // Check that the user can enter at least one review for the document.
                foreach (ReviewDocument reviewDocument in bsMgr.ReviewManager.ListReviewDocumentsForDocument(trans, documentId))
                {
                    if (bsMgr.CanEnterReview(loginContext, reviewDocument.Review, 0))
                    {
                        return;
                    }
                }

                throw new TaraUserException(TaraUserExceptionCode.LackPermission,
                    App_GlobalResources.BSResource.BSResource260,
                    App_GlobalResources.BSResource.BSResource261 + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource262 + document.ReviewId);
            }
        }

        public static void CheckParticipantSettingsPermission(BSManager bsMgr, RdbTransaction trans, LoginContext loginContext, 
            int participantId, bool makingChange)
        {
            ParticipantDTO participant = bsMgr.ParticipantManager.GetParticipant(trans, participantId);
            
            // Always grant "own" access to yourself
            if (participant.SubjectId == loginContext.SubjectId) return;            

            Review review = bsMgr.ReviewManager.GetReview(trans, participant.ReviewId);
            // Require review owner when changing permissions
            if (makingChange && review.OwnerId != loginContext.SubjectId)
            {
                throw new TaraUserException(TaraUserExceptionCode.LackPermission,
                    App_GlobalResources.BSResource.BSResource263, 
                    App_GlobalResources.BSResource.BSResource264 + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource265 + participantId);
            }

            // nothing else prevents changing common review owner permissions
        }

        public static void CheckSubjectSettingsPermission(BSManager bsMgr, RdbTransaction trans, LoginContext loginContext, 
            int subjectId, bool makingChange)
        {
            // Access own subject settings
            if (subjectId == loginContext.SubjectId) return;

            WorkgroupDTO[] visibleWorkgroups = bsMgr.WorkgroupManager.ListWorkgroupsForSubject(trans, loginContext, loginContext.SubjectId, 
                "WORKGROUPADMIN", false, true, true, null);

            // Require workgroup admin when changing permissions
                        
            if (makingChange && !visibleWorkgroups.Any())
            {
                throw new TaraUserException(TaraUserExceptionCode.RequiredInformation,
                        App_GlobalResources.BSResource.BSResource266,
                        App_GlobalResources.BSResource.BSResource267 + loginContext.SubjectId + App_GlobalResources.BSResource.BSResource268 + subjectId);
            }
        }

        /// <summary>
        /// Config permission checks. Called by GetConfig and SetConfig
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="refObjectType"></param>
        /// <param name="refObjectId"></param>        
        /// <param name="makingChange"> When true, always require workgroup admin access to the relevant object when changing settings</param>
        public static void CheckConfigPermission(BSManager bsMgr, RdbTransaction trans, LoginContext loginContext,
           ObjectType refObjectType, int refObjectId, bool makingChange, HashSet<string> settingsCache = null)
        {
            if (loginContext == null) return;
            if (bsMgr.IsSysAdmin(loginContext)) return;
            if (bsMgr.IsWorkgroupMonitor(loginContext)) return;
            // The admin of the current workgroup passes, for another workgroup's configs only as its admin (below).
            if (bsMgr.IsWorkgroupAdmin(loginContext) && (refObjectType != ObjectType.WORKGROUP || refObjectId == loginContext.WorkgroupId)) return;

            // don't check more than once per request for same object + config type
            if (settingsCache != null && settingsCache.Contains(refObjectType + "." + refObjectId))
            {
                return;
            }

            switch (refObjectType)
            {
                case ObjectType.WORKGROUP:
                    CheckWorkgroupConfigsPermission(bsMgr, trans, loginContext, refObjectId, makingChange);
                    break;

                case ObjectType.REVIEW:
                    CheckReviewSettingsPermission(bsMgr, trans, loginContext, refObjectId, makingChange);
                    break;

                case ObjectType.SUBJECT:
                    CheckSubjectSettingsPermission(bsMgr, trans, loginContext, refObjectId, makingChange);
                    break;

            }

            if (settingsCache != null)
            {
                settingsCache.Add(refObjectType + "." + refObjectId);
            }
        }

        public static void CheckWorkgroupConfigsPermission(BSManager bsMgr, RdbTransaction trans, LoginContext loginContext,
            int workgroupId, bool makingChange)
        {
            if (makingChange)
            {
                WorkgroupDTO[] assignedWorkgroups = bsMgr.WorkgroupManager.ListWorkgroupsForSubject(trans, loginContext, loginContext.SubjectId,
                    "WORKGROUPADMIN", false, true, true, null);
                if (!assignedWorkgroups.Any(w => w.ObjectId == workgroupId))
                {
                    throw new TaraUserException(TaraUserExceptionCode.RequiredInformation, App_GlobalResources.BSResource.OnlyAdminCanAccessWorkgroupConfigs,
                       App_GlobalResources.BSResource.CheckWorkgroupConfigsPermission + loginContext.WorkgroupId + App_GlobalResources.BSResource.CannotAccessConfigsForWorkgroup + workgroupId);
                }
            }
        }

        /// <summary>
        /// Restricts participant visibility within in subteams.
        /// Subteams are defined within participant page setting,
        /// Meaning isIndependentReview() is equivalent to the '1st choice radio button'
        /// 
        /// Restrictions apply only to participants whom
        ///   - have any subteams assigned and;
        ///   - are neither the review owner nor a review author
        /// This level of blanket access is equivalent to a 2nd level of administration
        /// </summary>
        /// <param name="bsMgr"></param>
        /// <param name="participant"></param>
        /// <param name="review"></param>
        /// <returns></returns>
        public static bool RestrictParticipantsBySubteam(BSManager bsMgr, Participant participant, Review review)
        {
            // eg. testManager "subteam-filtered participants"

            var isParticipant = participant != null;

            var isOwner = isParticipant && review.OwnerId == participant.SubjectId;
            var isAuthor = isParticipant && bsMgr.AuthorizationManager.HasRequiredPermission("Review", participant.Role, "AUTHOR");
            
            var isIndependentReview = review.Independent;
            var hasSubteams = isParticipant && !string.IsNullOrWhiteSpace(participant.Subteams);

            return RestrictParticipantsBySubteam(isParticipant, isOwner, isAuthor, isIndependentReview, hasSubteams);
        }

        public static bool RestrictParticipantsBySubteam(bool isParticipant, bool isOwner, bool isAuthor, bool isIndependentReview, bool hasSubteams)
        {
            return isParticipant && (isIndependentReview || hasSubteams) && !isOwner && !isAuthor;
        }
    }
}
