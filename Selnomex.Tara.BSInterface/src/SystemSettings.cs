/*
 * Holds the object-type strings, entry-name strings and a few fixed values that identify stored
 * settings, plus the contract for reading and writing those settings. In that contract a setting
 * is addressed by an object type string, an int object id and an entry name, as GetSettings and
 * one DeleteSettings overload take them. The OBJECT_TYPE_* and ENTRY_NAME_* strings are of the
 * kinds those type and entry-name parameters take.
 */
using System;

namespace Selnomex.Tara.BSInterface
{
    using Selnomex.Tara.BSInterface.DTOs;

    public class SystemSettings
    {
        /// <summary>
        /// This negative sentinel is named for the maxExpected bound of ListSettings; no real count
        /// of settings can be -1.
        /// </summary>
        public const int MAX_EXPECTED_ANY = -1;

        //System Alert
        public const string OBJECT_TYPE_LICENSE_FILE = "LicenseFile";
        public const string OBJECT_TYPE_REVIEW = "Review";
        public const string OBJECT_TYPE_COMMENT = "Comment";
        /// <summary>
        /// This is an int, unlike the string constants around it, so it fits the int object id slot
        /// rather than a type or an entry name.
        /// </summary>
        public const int OBJECT_REF_ALERT = 9999;
        public const string OBJECT_TYPE_SYSTEM = "System";
        public const string ENTRY_NAME_SYSTEM_ALERT = "AlertMessage";
        public const string ENTRY_NAME_LICENSE_THRESHOLD_EMAIL_SENT = "LicenseThresholdEmailSent";

        //Review Offline
        public const string ENTRY_NAME_REVIEW_OFFLINE = "OfflineOptions";
        public const string ENTRY_NAME_EMAIL_OPTIONS = "EmailOptions";
        public const string ENTRY_NAME_TRANSFER_COMMENTS = "TransferComments";

        //Participant
        public const string OBJECT_TYPE_PARTICIPANT = "Participant";
        public const string ENTRY_NAME_WATCH = "Watch";
        public const string ENTRY_NAME_REVIEW_ACTIVITY = "ReviewActivity";

        //Document
        public const string OBJECT_TYPE_DOCUMENT = "Document";
        public const string ENTRY_NAME_COMPARE_LINK = "CompareLink";
        public const string COMPARE_NEW = "New";
        public const string COMPARE_OLD = "Old";
        public const string COMPARE_DIFF = "Diff";

        //Subject
        public const string OBJECT_TYPE_SUBJECT = "Subject";
        public const string ENTRY_NAME_FOLDER_SAVED_ID = "SavedFolderId";

        //WorkgroupMember
        public const string OBJECT_TYPE_WORKGROUPMEMBER = "WorkgroupMember";

        public const string ENTRY_NAME_INBOX_SELECTION = "InboxSelection";
        public const string ENTRY_NAME_REVIEW_DEFAULT_NAVIGATION = "DefaultNavigation";

        /// <summary>
        /// These are integer levels, from 0 for none up to 2 for all.
        /// </summary>
        public const int WATCH_NONE = 0;
        public const int WATCH_PARAGRAPHS = 1;
        public const int WATCH_ALL = 2;

        /// <summary>
        /// Activity values start at 1, so 0 matches neither named activity; UpdateReviewActivity
        /// takes its activityType as an int of the same kind.
        /// </summary>
        public const int REVIEW_ACTIVITY_ENTERED = 1;
        public const int REVIEW_ACTIVITY_RECONCILE = 2;

        public const string ENTRY_NAME_INLINE_EDITING = "InlineEditing";

        public const string ENTRY_NAME_REVIEW_REVIEWZONE_DEFAULT_ROLE = "ReviewZoneDefaultRole";

        //Search
        public const string ENTRY_NAME_SEARCH_SETTINGS = "SearchSettings";
        public const string ENTRY_NAME_SEARCH_SETTINGS_INCLUDE_COMMENT_OPEN_CHANGES = "IncludeCommentOpenChanges";
        public const string ENTRY_NAME_SEARCH_SETTINGS_CASE_SENSITIVE = "CaseSensitive";
        public const string ENTRY_NAME_SEARCH_SETTINGS_ACCENT_SENSITIVE = "AccentSensitive";
        public const string ENTRY_NAME_SEARCH_SETTINGS_REGULAR_EXPRESSION = "RegularExpression";

        public const string ENTRY_NAME_PASSWORD_EXPIRY_REMINDER_SENT = "PasswordExpiryReminderSent";

        public const string ENTRY_NAME_NAVIGATION_PANEL = "NavigationPanel";

        public const string ENTRY_PASSWORD_LOCKOUT = "PasswordLockout";
        public const string ENTRY_NAME_EXTERNAL_SYSTEM = "ExternalSystem";
        public const string ENTRY_NAME_EXTERNAL_NOTIFY_EMAILS_SENT = "ExternalNotifyEmailsSent";

        public const string ENTRY_NAME_PARTICIPANT_MEANING = "ParticipantMeaning";

        public const string ENTRY_NAME_SUCCESSFUL_REVIEW_ARCHIVE = "SuccessfulReviewArchive";
        public const string ENTRY_NAME_UNSUCCESSFUL_REVIEW_PURGING = "UnsuccessfulReviewPurging";

        public const string EntryNameOpenSpaceDocumentProtection = "OpenSpaceDocumentProtection";
        public const string ENTRY_NAME_REVIEW_HAS_REVIEW_METRICS_SNAPSHOT = "ReviewHasReviewMetricsSnapshot";
        
        /// <summary>
        /// This differs from ENTRY_NAME_REVIEW_DEFAULT_NAVIGATION only by its "PA_" prefix, so the
        /// two are separate entry names, and a value saved under one is a different key from the
        /// other.
        /// </summary>
        public const string PA_ENTRY_NAME_REVIEW_DEFAULT_NAVIGATION = "PA_DefaultNavigation";

        public const string QUICKACCEPT_ON = "On";
        public const string QUICKACCEPT_OFF = "Off";
        /// <summary>
        /// The accept-only value contains a space, so any string comparison against it must include
        /// the space exactly.
        /// </summary>
        public const string QUICKACCEPT_ACCEPTONLY = "Accept Only";

        public const string NAVIGATION_PANEL_PINNED = "pinned";
        public const string NAVIGATION_PANEL_HIDE = "hide";

        public interface Methods
        {
            SettingsDTO[] ListSettings(LoginContext loginContext, SettingsDTO param, int minExpected, int maxExpected);

            /// <summary>
            /// With returnNewIfNone, the caller chooses whether a missing setting for the type, id
            /// and entry-name address yields a new SettingsDTO; otherwise the result on a miss is
            /// left to the implementation.
            /// </summary>
            SettingsDTO GetSettings(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone);

            /// <summary>
            /// Takes the same address as GetSettings, narrowed further by stringParam1.
            /// </summary>
            SettingsDTO FindSetting(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone);

            void SaveSettings(LoginContext loginContext, SettingsDTO dto);

            void SaveSettings(LoginContext loginContext, SettingsDTO[] dtos, bool replaceAll);

            /// <summary>
            /// There are three DeleteSettings overloads: one takes a single object id and returns
            /// nothing, one takes an array of ids and returns a count, and one takes the type, id
            /// and entry-name address.
            /// </summary>
            void DeleteSettings(LoginContext loginContext, int objectId);

            //delete settings return count
            int DeleteSettings(LoginContext loginContext, int[] objectId);

            void DeleteSettings(LoginContext loginContext, string refObjectType, int refObjectId, string entryName);

            SettingsDTO[] ListReviewActivity(LoginContext loginContext, int participantId);

            void UpdateReviewActivity(LoginContext loginContext, int participantId, int activityType, DateTime dateTime);

            SettingsDTO[] ListEmailOptions(LoginContext loginContext, int reviewId);
            
            void SaveNavigationPanelSettings(LoginContext loginContext, SettingsDTO dto);
        }
    }
}
