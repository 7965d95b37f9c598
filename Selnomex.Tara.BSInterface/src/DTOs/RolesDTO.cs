/*
 * Records about review types, subjects' external-source links, subteams, user types and feature
 * flags, plus two classes for synchronisation results and one for runtime permissions.
 * SyncDataDTO, SyncDataExternalUserDTO and UserTypeRuntimePermissionDTO lack [Serializable], while
 * the rest carry it. All are plain data except UserTypeRuntimePermissionDTO; SubteamDTO uses
 * auto-properties and the others use public fields. UserTypeRuntimePermissionDTO sets every
 * permission flag to a fixed default in its constructor, so a new object already holds those
 * defaults and only changed flags need setting.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ReviewTypeDTO
    {
        public int ObjectId;
        public int ParentReviewTypeId;
        public int WorkgroupId;
        public string ReviewTypeName;
        public string ReviewTypeDescription;
        public string ReviewFlow;
        public bool IsReviewTypeEnabled;
    }

    [Serializable]
    public class SubjectExtSourceDTO
    {
        public int ObjectId;
        public int SubjectId;
        public string SubjectRef;
        public string ExtRef;
        public string ExtSource;
        public bool Active;
    }

    [Serializable]
    public class SubteamDTO
    {
        public int ReviewId { get; set; }

        public string SubteamName { get; set; }

        /// <summary>
        /// Not initialised; it is null until assigned, so code that reads it on a new SubteamDTO
        /// must allow for null.
        /// </summary>
        public List<ParticipantDTO> Participants { get; set; }
    }

    public class SyncDataExternalUserDTO
    {
        public string FullName;
        public string MailAddress;
        public string Role;
    }

    public class SyncDataDTO
    {
        public string[] SyncFailures;
        public SyncDataExternalUserDTO[] Users;
    }
    
    [Serializable]
    public class UserTypeDTO
    {
        public int ObjectId;
        public string Title;
        public string DisabledFeatureFlags;
        public string HelpURL;
    }

    [Serializable]
    public class UserTypeFlagDTO
    {
        public string FeatureFlagCode;
        public string Description;
        public string Tooltip;
    }

    public class UserTypeRuntimePermissionDTO
    {
        /// <summary>
        /// The constructor sets each flag true except RT_NAV_MINIMISED and CMP_SIMPLIFY, which
        /// start false; it takes no input, so every new object gets the same defaults.
        /// </summary>
        public bool GL_USE_BOOKMARK;
        public bool GL_COMMENT_SELECTION;
        public bool GL_RECON_REPORT;
        public bool CP_SET_STATUS;
        public bool CP_DOWNLOAD_COPY;
        public bool CP_NOTIFY;
        public bool CP_SIMPLE_DELEGATE;
        public bool CP_SUMMARY_COMMENT;
        public bool CP_WATCH;
        public bool RT_NAVIGATION_PANE;
        public bool RT_NAV_MINIMISED;
        public bool RT_GENERAL_COMMENT;
        public bool RT_REVIEW_PROPERTIES;
        public bool RT_VIEW_ORIGINAL_DOCUMENT;
        public bool RT_PAGE_LAYOUT;
        public bool RT_TRACK_CHANGES;
        public bool RT_USER_SETTING;
        public bool CMP_NOTIFY;
        public bool CMP_SIMPLIFY;
        public bool CMP_TINYMCE_BUTTON;
        public bool US_CHANGE_OWN_USER_TYPE;
        /// <summary>
        /// Left null by the constructor, unlike the bool flags.
        /// </summary>
        public string Help_Url;

        /// <summary>
        /// All_Allow_Declaration
        /// </summary>
        public UserTypeRuntimePermissionDTO()
        {
            // GlobalButton
            GL_USE_BOOKMARK = true;
            GL_COMMENT_SELECTION = true;
            GL_RECON_REPORT = true;
            // CommentPaneButton
            CP_SET_STATUS = true;
            CP_DOWNLOAD_COPY = true;
            CP_NOTIFY = true;
            CP_SIMPLE_DELEGATE = true; //Review run time setting
            CP_SUMMARY_COMMENT = true; //Review run time setting
            CP_WATCH = true; //Review run time setting
            // RunTimeSetting
            RT_NAVIGATION_PANE = true;
            // One of only two flags whose default is false.
            RT_NAV_MINIMISED = false;
            RT_GENERAL_COMMENT = true;
            RT_REVIEW_PROPERTIES = true;
            RT_VIEW_ORIGINAL_DOCUMENT = true;
            RT_PAGE_LAYOUT = true;
            RT_TRACK_CHANGES = true;
            RT_USER_SETTING = true;
            // ComposeButton
            CMP_NOTIFY = true;
            // The other flag whose default is false.
            CMP_SIMPLIFY = false;
            CMP_TINYMCE_BUTTON = true;

            US_CHANGE_OWN_USER_TYPE = true; 
        }
    }   
}
