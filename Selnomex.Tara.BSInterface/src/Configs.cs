/*
 * Gathers the shared vocabulary for configuration entries and declares the contract a
 * configuration service implements. String constants give the entry names that settings are keyed
 * by. The numeric constants give value bounds and the int encoding of true and false. The enums
 * fix the data type, the input control, the owner object type and the reason codes. The nested
 * Methods interface is how callers read, write, copy and delete entries for a review, subject,
 * workgroup, review type or user type, and how they ask derived questions such as email
 * permission, comment lists and upload formats. Configs declares no instance fields, so no Configs
 * object carries state.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
	public class Configs
	{
		#region Constant
		/// <summary>
		/// The integer pair spans -99999 to 99999, five digits of magnitude on each side of zero.
		/// </summary>
		public const int INT_MINIMUM_VALUE 		= -99999;
		public const int INT_MAXIMUM_VALUE 		=  99999;

		/// <summary>
		/// The TEXT bounds run from 0 to 128, far tighter than the TEXTFIELD pair below, which
		/// shares the zero minimum but reaches 99999.
		/// </summary>
		public const int TEXT_MINIMUM_VALUE 	= 0;
		public const int TEXT_MAXIMUM_VALUE		= 128;

		public const int TEXTFIELD_MINIMUM_VALUE = 0;
		public const int TEXTFIELD_MAXIMUM_VALUE = 99999;

		/// <summary>
		/// Integer encoding of boolean values, 1 for true and 0 for false; any other int matches
		/// neither constant.
		/// </summary>
		public const int TRUE_INT_VALUE		= 1;
		public const int FALSE_INT_VALUE	= 0;			

		/// <summary>
		/// Explicit values pin each member's number, so reordering members leaves the underlying
		/// ints unchanged; casting an int outside 0 to 3 still compiles and yields an unnamed
		/// value.
		/// </summary>
		public enum DataType
		{	INT			= 0,
			STRING		= 1,
			TEXT		= 2,
			DATE		= 3
		};

		/// <summary>
		/// This enum uses the same explicit numbering style as DataType, 0 to 4. The numbers
		/// overlap DataType's, so an int alone does not tell which enum it came from.
		/// </summary>
		public enum ControlType
		{	DROPDOWN	= 0,
			TEXTBOX		= 1,
			TEXTFIELD	= 2,
			RADIO		= 3,
			CHECKBOX	= 4			
		};

		/// <summary>
		/// Entry names are const strings, so each value is copied into every assembly that uses it
		/// at compile time. Changing a value needs those assemblies rebuilt, or code compiled
		/// against the old value keeps sending the old string.
		/// </summary>
		public const string CONFIG_ALLOW_BOOKMARK						= "AllowBookmark";
		public const string CONFIG_ALLOW_FEEDBACK						= "AllowFeedback";
		public const string CONFIG_ALLOW_DOWNLOAD						= "AllowDownload";
		public const string CONFIG_INLINE_EDITING						= "InlineEditing";
		public const string CONFIG_ALLOW_OFFLINE						= "AllowOffline";
		public const string CONFIG_ALLOW_PDF_REVIEW						= "AllowPdfReview";
		public const string CONFIG_ALLOW_CLONE_REVIEW					= "AllowCloneReview";
		public const string CONFIG_ALLOW_ARCHIVING						= "AllowArchiving";
		public const string CONFIG_ALLOW_AGREE_DISAGREE					= "AllowAgreeDisagree";
		public const string CONFIG_ALLOW_REVIEW_COUNTDOWN_TIMER			= "AllowReviewCountDownTimer";
		public const string CONFIG_ALLOW_ADD_DOCUMENT_AFTER_START 		= "AllowAddDocumentAfterStart";

		public const string CONFIG_AUTO_DELETE_DAYS						= "AutoDeleteDays";

		/// <summary>
		/// Constant names follow two styles, CONFIG_ upper case and Config Pascal case; only the
		/// string value matters at run time.
		/// </summary>
		public const string ConfigCapacity								= "Capacity";
		public const string ConfigCapacitySetBy							= "CapacitySetBy";
		public const string CONFIG_COMMENT_ATTACHMENT					= "CommentAttachment";
		public const string CONFIG_COMMENT_HISTORY						= "CommentHistory";
		public const string CONFIG_COMMENT_NUMBER						= "CommentNumber";
		public const string CONFIG_DEFAULT_REVIEW_DURATION				= "DefaultReviewDuration";
		public const string CONFIG_DEFAULT_INDEPENDENT					= "DefaultIndependent";

		public const string CONFIG_ALLOW_PROPOSED_CHANGE				= "AllowProposedChange";
		public const string CONFIG_DELETE_COMMENTS						= "DeleteComments";
		public const string CONFIG_HIDE_REVIEW_NAVIGATOR_FOR_PDF		= "HideReviewNavigatorForPDF";
		public const string ConfigOpinion = "Opinion";
		public const string CONFIG_OWNER_DEFAULT_ROLE					= "OwnerDefaultRole";
		public const string CONFIG_DEFAULT_WATCH						= "DefaultWatch";
		public const string CONFIG_PARAGRAPH_LEVEL_NOTIFICATION			= "ParagraphLevelNotification";
		public const string CONFIG_ENTER_ANY_REVIEW						= "EnterAnyReview";
		public const string CONFIG_REMOVE_EXTRA_AUTONUMLGL_TEXT			= "RemoveExtraAutonumlglText";
		public const string CONFIG_REOPEN_COMMENT						= "ReOpenComment";

		public const string CONFIG_AUTO_REFRESH							= "AutoRefresh";
		
		public const string CONFIG_QUICK_ACCEPT							= "QuickAccept";

		public const string CONFIG_REOPEN_REVIEW						= "ReOpenReview";
		public const string CONFIG_REVIEW_FAILED_DOCUMENT				= "ReviewFailedDocument";
		public const string CONFIG_REVIEW_TIME							= "ReviewTime";
		public const string CONFIG_REVIEW_MANDATORY_CATEGORIZATION		= "MandatoryCategorization";
		/// <summary>
		/// Here the string differs from the constant's name ("PdfReviewConfig", not
		/// "ReviewPdfReview"), as it does for several other entries such as
		/// CONFIG_ALLOW_LOCAL_FILE_UPLOAD and CONFIG_DAILY_DIGEST; search by value when tracing an
		/// entry.
		/// </summary>
		public const string CONFIG_REVIEW_PDFREVIEW						= "PdfReviewConfig";
		public const string CONFIG_REVIEW_IMPORTPDFANNOTATIONS			= "ImportPdfAnnotations";

		public const string CONFIG_USER_EMAIL_NOTIFY					= "UserEmailNotify";
		public const string CONFIG_FORCE_PARTICIPANT_STATUS				= "ForceParticipantStatus";
		public const string CONFIG_PARTICIPANT_DEFAULT_ROLE				= "ParticipantDefaultRole";

		public const string CONFIG_SEND_SYSTEM_EMAILS					= "SendSystemEmails";

		public const string CONFIG_RECYCLE_PURGE_DAYS					= "RecyclePurgeDays";

		public const string CONFIG_ADD_NEW_USER							= "AddNewUser";
		public const string CONFIG_EDIT_ALL_USERS						= "EditAllUsers";
		public const string CONFIG_USER_PREFERENCES						= "UserPreferences";

		/// <summary>
		/// The value "CancelCheckOutOnTransfer" drops both the ALLOW_ prefix and the word order of
		/// the constant's name.
		/// </summary>
		public const string CONFIG_ALLOW_CANCEL_DOCUMENT_CHECKOUT_ON_TRANSFER	= "CancelCheckOutOnTransfer";
		public const string CONFIG_CHECK_IN_AVAILABLE							= "CheckInAvailable";
		public const string CONFIG_CHECKIN_WHEN_REVIEW_OPEN						= "CheckInWhenReviewOpen";

		public const string CONFIG_AUTO_COMPLETE_DAYS							= "AutoCompleteDays";
		public const string CONFIG_AUTO_DELETE_REMINDER							= "AutoDeleteReminder";

		public const string CONFIG_ALLOW_LOCAL_FILE_UPLOAD						= "LocalFileUpload";
		public const string CONFIG_ALLOW_UNLOCKED_WORKGROUPS					= "UnlockedWorkgroups";

		public const string CONFIG_ALLOW_EXTSOURCE_DOC_TYPE_CHANGE				= "AllowExtSourceDocTypeChange";

		public const string CONFIG_PASSWORD_POLICY								= "PasswordPolicy";

		public const string CONFIG_PASSWORD_MAXIMUM_PASSWORD_AGE				= "MaximumPasswordAge";
		public const string CONFIG_PASSWORD_EXPIRY_REMINDER						= "PasswordExpiryReminder";
		public const string CONFIG_PASSWORD_HISTORY								= "PasswordHistory";
		public const string CONFIG_PASSWORD_RULES_DESCRIPTION					= "PasswordRulesDescription";
		public const string CONFIG_PASSWORD_ATTEMPTS_BEFORE_LOCKOUT				= "PasswordAttemptsBeforeLockout";
		public const string CONFIG_PASSWORD_LOCKOUT_DURATION					= "PasswordLockoutDuration";

		public const string CONFIG_NEVER_SEND_WELCOME_EMAIL_FOR_SYSCON			= "NeverSendWelcomeEmailForSyscon";
		public const string CONFIG_SYSADMIN_CHANGE_PASSWORD						= "SysAdminChangePassword";
		public const string CONFIG_ADMIN_CHANGE_PASSWORD						= "AdminChangePassword";
		public const string CONFIG_NO_TRANSFER_IF_CHECKOUT						= "NoTransferIfCheckout";
		public const string CONFIG_COMMENT_LOCATION								= "CommentLocation";
		public const string CONFIG_COMMENT_WINDOW_SIZE							= "CommentWindowSize";
		public const string CONFIG_REVIEW_DEFAULT_NAVIGATION					= "ReviewDefaultNavigation";
		public const string CONFIG_REVIEW_DEFAULT_TRACK							= "DefaultTrack";
		public const string CONFIG_HIGHLIGHT_PARAGRAPH							= "HighlightParagraph";
		public const string CONFIG_SHOW_PAGE_BORDERS							= "ShowPageBorders";
		public const string CONFIG_DELETE_PARTICIPANT_WITH_COMMENTS				= "DeleteParticipantWithComments";

		public const string CONFIG_COMMENT_CATEGORY								= "CommentCategory";
		public const string CONFIG_COMMENT_SUB_CATEGORY_DELIMITER				= "CommentSubCategoryDelimiter";
		public const string CONFIG_ACCEPT_COMMENT_REASONS						= "AcceptCommentReasons";
		public const string CONFIG_CLOSE_COMMENT_REASONS						= "CloseCommentReasons";

		public const string CONFIG_QUEUE_PURGE_TIME								= "QueuePurgeTime";
		public const string CONFIG_FROM_SYSTEM_SUFFIXES							= "FromSystemSuffixes";
		public const string CONFIG_DOC_PREPARATION_TIMEOUT						= "DocPreparationTimeout";

		public const string CONFIG_REVIEW_TEMPLATE								= "ReviewTemplate";
		public const string CONFIG_DEFAULT_REVIEW_TYPE							= "DefaultReviewType";

		public const string CONFIG_ALLOW_PASSWORD								= "AllowPassword";
		public const string CONFIG_DENY_PASSWORD								= "DenyPassword";

		/// <summary>
		/// Address entries say "MailAddress" in their values while their constant names say EMAIL.
		/// </summary>
		public const string CONFIG_SUPPORT_EMAIL								= "SupportMailAddress";
		public const string CONFIG_SYSTEM_EMAIL									= "SystemMailAddress";
		public const string CONFIG_ABUSE_EMAIL									= "AbuseMailAddress";

		public const string CONFIG_EMBED_REVIEW									= "EmbedReview";

		public const string CONFIG_SEND_PASSWORD_EMAILS							= "SendPasswordEmails";

		public const string CONFIG_CREATE_REVIEW_ONLY_IN_TASKGROUPS				= "CreateReviewOnlyInTaskgroups";
		public const string CONFIG_TASKGROUPS_FOR_REVIEW						= "TaskgroupsForReview";

		public const string CONFIG_DEFAULT_REMINDER								= "DefaultReminder";

		public const string CONFIG_ALLOW_SUB_REVIEWS							= "AllowSubReviews";
		public const string CONFIG_AUTO_UPDATE_CHANGES_FROM_MASTER_REVIEW		= "AutoUpdateChangesFromMasterReview";
		public const string CONFIG_SHOW_SUBREVIEW_COMMENT_ORIGINALLY_BY			= "ShowSubreviewCommentOriginallyBy";
		public const string CONFIG_AUTO_DELETE									= "AutoDelete";
		public const string CONFIG_TRANSFER_COMMENTS							= "TransferComments";

		public const string CONFIG_AUTO_PROGRESS_REVIEWERS_COMPLETE				= "AutoProgressReviewersComplete";

		public const string CONFIG_AUTO_PROGRESS_DUE_DATE						= "AutoProgressDueDate";

		public const string CONFIG_PROTECT_DOWNLOADED_DOCUMENT					= "ProtectDownloadedDocument";

		public const string CONFIG_TAKE_CONTROL_OF_REVIEW						= "TakeControlOfReview";

		public const string CONFIG_SUB_REVIEW_OWNER_READ_ONLY_IN_MASTER_REVIEW	= "SubReviewOwnerReadOnlyInMasterReview";

		public const string CONFIG_PUBLISH_REPLY_TO_SUB_REVIEW_COMMENT			= "PublishReplyToSubReviewComment";

		public const string CONFIG_REVIEW_DEFAULT_VIEW							= "DefaultView";

		public const string CONFIG_DAILY_DIGEST									= "Digest";

		public const string CONFIG_DEFAULT_REASON_ACCEPT						= "DefaultReasonAccept";
		public const string CONFIG_DEFAULT_REASON_CLOSE							= "DefaultReasonClose";

		public const string CONFIG_DEFAULT_REASON_WITHDRAW						= "DefaultReasonWithdraw";
		public const string CONFIG_DEFAULT_REASON_REVISE						= "DefaultReasonRevise";
		public const string CONFIG_DEFAULT_REASON_MERGE							= "DefaultReasonMerge";
		public const string CONFIG_DEFAULT_REASON_MERGE_CHANGES					= "DefaultReasonMergeChanges";

		public const string CONFIG_NBSP_REPLACEMENT_ENTITY						= "NBSPReplacementEntity";
		public const string CONFIG_HOME_WORKGROUP_ROOT							= "HomeWorkgroupRoot";
		
		public const string CONFIG_CONTROL_SET_GROUP							= "ControlSetGroup";

		public const string CONFIG_DISABLE_CONFIGURATIONS						= "DisableConfigurationsForWorkgroupAdmin";

		public const string CONFIG_LICENSE_EXPIRY_WARNING						= "LicenseExpiryWarning";

		public const string CONFIG_ENABLE_USER_IMPORT                    = "EnableUserImport";
		// Use email as username
		public const string CONFIG_USE_EMAIL_AS_USER_NAME						= "UseEmailAsUserName";

		public const string CONFIG_ENABLE_LOGIN_AS								= "EnableLoginAs";
		
		public const string CONFIG_DISABLE_REVIEW_TYPES							= "DisableReviewTypes";

		public const string CONFIG_CLASSIC_INTERFACE							= "ClassicInterface";

		public const string CONFIG_REVIEW_DISPLAY_HEADERFOOTER					= "DisplayHeaderFooter";

		/// <summary>
		/// The constant name adds EXTRA_PROCESSING_, which the value
		/// "DisabledPasswordAgeForUserTypeHomeworkgroup" does not contain.
		/// </summary>
		public const string CONFIG_EXTRA_PROCESSING_DISABLED_PASSWORD_AGE_FOR_USERTYPE_HOMEWORKGROUP			= "DisabledPasswordAgeForUserTypeHomeworkgroup";
		public const string CONFIG_ENABLE_FILE_FORMATS_FOR_UPLOAD				= "EnableFileFormatsForUpload";
		public const string ConfigOpenSpaceLocationTag = "OpenSpaceLocationTag";
		/// <summary>
		/// Unlike its neighbour ConfigOpenSpaceLocationTag, this value keeps the "Config" prefix
		/// inside the string itself, so the entry name is "ConfigOpenSpaceLocationTagSource".
		/// </summary>
		public const string ConfigOpenSpaceLocationTagSource                 = "ConfigOpenSpaceLocationTagSource";
		public const string ConfigDisableReviewEdit = "DisableReviewEdit";
		public const string ConfigDisallowDelegate = "DisallowDelegate";

		public  const string ConfigImportWordComment = "ImportWordComment";

		public const string CONFIG_REVIEW_METRICS = "ReviewMetrics";
		public const string CONFIG_DEFAULT_COMMENT_SELECTOR_OPTIONS = "DefaultCommentSelectorOptions";
		public const string CONFIG_USE_ADVANCED_WORD_PREP = "UseAdvancedWordPrep";
		#endregion
		/// <summary>
		/// Owner kinds a configuration entry can belong to. GetListOfConfiguration,
		/// CopyListOfConfiguration, GetConfiguration and IsPermittedByConfiguration take this enum,
		/// while two GetSingleConfiguration overloads take the owner kind as a plain string
		/// instead.
		/// </summary>
		public enum ObjectType
		{
			REVIEW			= 0,
			SUBJECT			= 1,
			WORKGROUP		= 2,
			REVIEWTYPE		= 3,
			USERTYPE		= 4
		};

		/// <summary>
		/// No explicit numbers here, so C# assigns A = 0, C = 1, W = 2, R = 3, M = 4 and MC = 5.
		/// Inserting a member before MC shifts every later value, and ToString() yields the short
		/// code, such as "MC". The six codes run in the same order as the six
		/// CONFIG_DEFAULT_REASON_ entries.
		/// </summary>
		public enum ReasonCode
		{
			A,	//Accept
			C,	//Close
			W,	//Withdraw
			R,	//Revise
			M,	//Merge
			MC	//MergeChanges
		};

		/// <summary>
		/// The dotted value "Beta.AddParagraph" is the only entry name here with a separator, and
		/// this constant and the next sit outside the Constant region.
		/// </summary>
		public const string CONFIG_BETA_ADD_PARAGRAPH = "Beta.AddParagraph";
		public const string CONFIG_ENABLE_RESTORE_INSTRUCTIONAL_TEXT = "EnableRestoreInstructionalText";
		/// <summary>
		/// The contract for the configuration service is nested, so it is referred to as
		/// Configs.Methods. Every member except the four root-workgroup queries takes a
		/// LoginContext first.
		/// </summary>
		public interface Methods
		{
			/// <summary>
			/// The three GetConfigKeysFor calls are scoped differently: workgroup and user type
			/// need only the login context, while review type also needs its id.
			/// </summary>
			List<ConfigCategory> GetConfigCategory(LoginContext loginContext);
			ConfigObjectTypes GetConfigKeysForWorkgroup(LoginContext loginContext);
			ConfigObjectTypes GetConfigKeysForUserType(LoginContext loginContext);
			ConfigObjectTypes GetConfigKeysForReviewType(LoginContext loginContext, int reviewTypeId);

			/// <summary>
			/// Three overloads: lookup by the entry's own objectId, by owner kind string plus owner
			/// id plus entry name, and the same with a returnNewIfNone flag added. entryName is a
			/// plain string, so any of the key constants above can be passed.
			/// </summary>
			ConfigDTO GetSingleConfiguration(LoginContext loginContext, int objectId);
			ConfigDTO GetSingleConfiguration(LoginContext loginContext, string refObjectType, int refObjectId, string entryName);
			ConfigDTO GetSingleConfiguration(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone);
			ConfigDTO[] GetListOfConfiguration(LoginContext loginContext, ObjectType objectType, int refObjectId);
			/// <summary>
			/// SetSingleConfiguration returns a ConfigDTO, unlike the bool-returning copy and
			/// delete calls.
			/// </summary>
			ConfigDTO SetSingleConfiguration(LoginContext loginContext, ConfigDTO configurationDTO);
			bool      CopyListOfConfiguration(LoginContext loginContext, ObjectType objectType, int sourceRefObjectId, int targetRefObjectId);
			/// <summary>
			/// DeleteSingleConfiguration takes the same objectId as the first
			/// GetSingleConfiguration overload, not an owner and an entry name.
			/// </summary>
			bool	  DeleteSingleConfiguration(LoginContext loginContext, int objectId);
			/// <summary>
			/// GetConfiguration mirrors the string-keyed GetSingleConfiguration but takes the owner
			/// kind as ObjectType. IsPermittedByConfiguration takes the same four arguments and
			/// returns bool.
			/// </summary>
			ConfigDTO GetConfiguration(LoginContext loginContext, ObjectType refObjectType, int refObjectId, string entryName);
			bool	  IsPermittedByConfiguration(LoginContext loginContext, ObjectType refObjectType, int refObjectId, string entryName);

			/// <summary>
			/// In the email checks, review, user (by subjectId) and workgroup each take an id,
			/// while the root-workgroup variants take no arguments at all, not even a LoginContext.
			/// </summary>
			int 	GetAutoRefreshRate(LoginContext loginContext);
			bool 	CanSendEmailsForReview(LoginContext loginContext, int reviewId);
			bool 	CanSendEmailsForUser(LoginContext loginContext, int subjectId);
			bool	CanSendEmailsForWorkgroup(LoginContext loginContext, int workgroupId);
			bool	CanSendEmailsForRootWorkgroup();
			bool	CanSendPasswordEmailsForRootWorkgroup();
			string	SupportMailAddressForRootWorkgroup();
			string	SystemMailAddressForRootWorkgroup();

			/// <summary>
			/// These five list getters share one shape, review id in and string array out. Their
			/// names match the CommentCategory, Capacity, Opinion, AcceptCommentReasons and
			/// CloseCommentReasons entries declared above.
			/// </summary>
			string[] GetCommentCategory(LoginContext loginContext, int reviewId);
			string[] GetCapacity(LoginContext loginContext, int reviewId);
			string[] GetOpinion(LoginContext loginContext, int reviewId);
			string[] GetAcceptCommentReasons(LoginContext loginContext, int reviewId);
			string[] GetCloseCommentReasons(LoginContext loginContext, int reviewId);
			/// <summary>
			/// This is the only list-area member scoped to a workgroup id rather than a review id.
			/// </summary>
			bool IsReviewMetricsPermitInWorkgroup(LoginContext loginContext, int workgroupId);

			/// <summary>
			/// The upload pair matches the EnableFileFormatsForUpload entry. The check takes a file
			/// name as given rather than a separate extension.
			/// </summary>
			string[] GetEnableFileFormatsForUpload(LoginContext loginContext);
			bool IsFileFormatEnabledForUpload(LoginContext loginContext, string fileName);
		}
	}
}
