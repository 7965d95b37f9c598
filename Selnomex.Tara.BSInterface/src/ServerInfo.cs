/*
 * Declares server-wide string keys and a Methods interface for server facts. The constants give
 * the schema version, three server modes, config entry names, the true and false entry values,
 * permit and deny actions, permission and principal names, password policies, two header marker
 * strings, the automatic culture value, and the inline editing key with its two values. The
 * interface reports the version and revision and checks a version string. It also lists and
 * guesses file formats, formats dates, reads config, feedback and culture settings, gives temp,
 * filestore and office service locations, reads database details, and reads or clears the system
 * cache.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    public class ServerInfo
    {
        /// <summary>
        /// Every value here is const and is copied into each calling assembly at build time, so a
        /// changed schema version or key reaches a caller only once that caller is rebuilt.
        /// </summary>
        public const string SERVER_SCHEMA_VERSION = "7.2.0";
        public const string SERVER_MODE_SUBSCRIPTION = "subscription";
        public const string SERVER_MODE_CORPORATE = "corporate";
        public const string SERVER_MODE_OEM = "oem";
        public const string ENTRY_NAME_HELP_URL = "HelpURL";
        public const string ENTRY_NAME_ROOT_URL = "RootUrl";
        /// <summary>
        /// Some entry names carry a dotted Tara. prefix and others are bare words, so each name
        /// must be used exactly as written.
        /// </summary>
        public const string ENTRY_NAME_OFFLINECLIENT_CALLBACK_URL = "Tara.OfflineClient.CallbackURL";
        public const string ENTRY_NAME_OFFLINECLIENT_NEXT_ID = "Tara.Offline.Client.NextId";
        public const string ENTRY_NAME_EMAIL_PASSWORD_LINK_EXPIRY = "Tara.Email.PasswordLinkExpiry";
        public const string ENTRY_NAME_COUNT_DOWN_TIMER_REFRESH_PERIOD = "Tara.Review.CountDownTimerRefreshPeriod";
        public const string ENTRY_NAME_ALLOW_CLASSIC_INTERFACE = "Tara.Review.AllowClassicInterface";
        public const string ENTRY_NAME_DEFAULT_SUBJECT_ENCODING = "DefaultSubjectEncoding";
        public const string ENTRY_NAME_TOOLTIPS_DELAY = "ToolTipsDelay";
        public const string ENTRY_NAME_TOOLBAR_DELAY = "ToolbarDelay";
        public const string ENTRY_NAME_TOOLBAR_EXPAND_DELAY = "ToolbarExpandDelay";
        public const string ENTRY_NAME_TOOLBAR_TIMEOUT_DELAY = "ToolbarTimeoutDelay";
        public const string ENTRY_NAME_HIGHLIGHT_TOOLTIPS_DELAY = "HighlightToolTipsDelay";
        public const string ENTRY_NAME_PARAGRAPH_LEVEL_NOTIFICATION = "ParagraphLevelNotification";
        public const string ENTRY_NAME_TEMP_DIRECTORY = "Tara.Temp.Dir";
        public const string ENTRY_NAME_FILESTORE_DATA_DIRECTORY = "Tara.Filestore.DataDir";
        /// <summary>
        /// These match the text that .NET's bool.ToString gives: True and False, each with a
        /// capital letter.
        /// </summary>
        public const string ENTRY_VALUE_TRUE = "True";
        public const string ENTRY_VALUE_FALSE = "False";
        public const string ACTION_PERMIT = "Permit";
        public const string ACTION_DENY = "Deny";
        public const string PERMISSION_ENTER_ANY_REVIEW = "ENTERANYREVIEW";
        public const string PERMISSION_PURGEDELETEDMAPPEDWORKGROUPS = "PURGEDELETEDMAPPEDWORKGROUPS";
        public const string PASSWORD_POLICY_NONE = "NONE";
        public const string PASSWORD_POLICY_STANDARD = "STANDARD";
        public const string PASSWORD_POLICY_REGEX = "REGEX";
        public const string PERMISSION_PARAGRAPH_LEVEL_NOTIFICATION = "PARAGRAPHLEVELNOTIFICATION";
        public const string PERMISSION_DEFAULT_PDF_IMAGE = "DEFAULTPDFIMAGE";
        public const string PRINCIPAL_SYSADMIN = "SYSADMIN";
        /// <summary>
        /// The value for the workgroup admin principal is ADMIN, not the word in the constant name.
        /// </summary>
        public const string PRINCIPAL_WORKGROUPADMIN = "ADMIN";
        public const string PRINCIPAL_SYSTEM = "SYSTEM";

        /// <summary>
        /// The start and end header markers are two different fixed strings, so a start marker is
        /// never taken for an end marker.
        /// </summary>
        public const string GUID_START_OF_HEADER = "71868f15-04e5-41cb-9a16-47d099414f34";
        public const string GUID_END_OF_HEADER = "387017c1-c733-4bbc-9535-56c606d38d97";

        public const string CULTURE_AUTO = "Auto";

        public const string INLINEEDITING = "InlineEditing";
        public const string INLINEEDITING_TOOLBARONLY = "ToolbarOnly";
        public const string INLINEEDITING_TOOLBAROFF = "ToolbarOff";

        public interface Methods
        {
            string GetServerVersion();
            string GetServerRevision();
            bool IsValidVersion(string version);
            FileFormatDTO[] ListFileFormats();
            FileFormatDTO GuessFileFormat(string fileExtension, string contentType);
            string FormatDateForDisplay(LoginContext loginContext, DateTime date, bool showTime);
            string ReviewDefaultReason(LoginContext loginContext, string reasonCode, int reviewId);
            ConfigEntryDTO[] GetServerConfig();
            FeedbackConfigDTO GetFeedbackConfig();
            bool GetFeedbackConfigForDocumentUploader(LoginContext loginContext, int reviewId);
            string GetTempFilename(string prefix, string fileExtension);
            bool IsInOfflineMode();
            CultureConfigDTO GetCultureConfig();
            CacheInfoDTO[] GetSystemCacheInformation(LoginContext loginContext);
            void ClearSystemCache(LoginContext loginContext);
            string GetTempDirectory(LoginContext loginContext);
            string GetFileStoreDataDirectory(LoginContext loginContext);
            string GetOfficeServiceUrl(LoginContext loginContext);
            IReadOnlyCollection<NameValueDTO> GetDatabaseDetails(LoginContext loginContext);
        }
    }
}
