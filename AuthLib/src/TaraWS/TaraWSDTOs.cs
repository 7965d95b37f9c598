using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace AuthLib.TaraWS
{
    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class SubjectDTO
    {
        public int ObjectId { get; set; }
        public int WorkgroupId { get; set; }
        public string FullName { get; set; }
        public string MailAddress { get; set; }
        public string SystemRole { get; set; }
        public string DescriptionNote { get; set; }
        public bool LicenseAgreed { get; set; }
        public string CultureName { get; set; }
        public DateTime LastLoginDate { get; set; }
        public string UserType { get; set; }
        public SubjectExtSourceDTO[] LoginSources { get; set; }
        public bool Active { get; set; }
        public int HomeWorkgroupId { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class SubjectExtSourceDTO
    {
        public int ObjectId { get; set; }
        public int SubjectId { get; set; }
        public string SubjectRef { get; set; }
        public string ExtRef { get; set; }
        public string ExtSource { get; set; }
        public bool Active { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class WorkgroupDTO
    {
        public string WorkgroupName { get; set; }
        public string DescriptionNote { get; set; }
        public int ObjectId { get; set; }
        public int LicenseId { get; set; }
        public string ExtSource { get; set; }
        public string ExtRef { get; set; }
        public bool IsTaskgroup { get; set; }
        public bool IsPublic { get; set; }
        public bool IsAllMonitor { get; set; }
        public int ParentWorkgroupId { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class LoginContextDTO
    {
        public WorkgroupDTO WorkgroupDTO { get; set; }
        public string WorkgroupRole { get; set; }
        public string ComposeRole { get; set; }
        public WorkgroupDTO HomeWorkgroupDTO { get; set; }
        public string HomeWorkgroupRole { get; set; }
        public WorkgroupDTO MasterLicenseWorkgroupDTO { get; set; }
        public string MasterLicenseWorkgroupRole { get; set; }
        public SubjectDTO SubjectDTO { get; set; }
        public SubjectExtSourceDTO SubjectExtSource { get; set; }
        public LicenseFileDTO LicenseFileDTO { get; set; }
        public LicenseFileDTO MasterLicenseFileDTO { get; set; }
        public string AuthenticatingSystemConnector { get; set; }
        public string ContextId { get; set; }
        public string AuthenticationType { get; set; }
        public string CultureName { get; set; }
        public UserTypeRuntimePermissionDTO UserTypePermission { get; set; }
        public object OfflineWebReviewDTOs { get; set; }
        public object OfflineWebReviewIds { get; set; }
        public object OfflineWebCacheTime { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class LicenseFileDTO
    {
        public int ObjectId { get; set; }
        public int ParentLicenseFileId { get; set; }
        public DateTime UpdateDate { get; set; }
        public LicenseCountDTO[] LicenseCounts { get; set; }
        public LicenseFeatureDTO[] LicenseFeatures { get; set; }
        public LicenseParameterDTO[] LicenseParameters { get; set; }
        public string LicenseDetailsXml { get; set; }
        public string Version { get; set; }
        public int WorkgroupId { get; set; }
        public string[] HostNames { get; set; }
        public string EndDate { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class LicenseFeatureDTO
    {
        public string FeatureName { get; set; }
        public string FeatureParams { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class LicenseParameterDTO
    {
        public string ParameterName { get; set; }
        public string ParameterValue { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class LicenseCountDTO
    {
        public string LicenseType { get; set; }
        public string Level { get; set; }
        public int LicenseCount { get; set; }
        public int UserCount { get; set; }
        public int SublicenseCount { get; set; }
        public string Remarks { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class UserTypeRuntimePermissionDTO
    {
        public bool GL_USE_BOOKMARK { get; set; }
        public bool GL_COMMENT_SELECTION { get; set; }
        public bool GL_RECON_REPORT { get; set; }
        public bool CP_SET_STATUS { get; set; }
        public bool CP_DOWNLOAD_COPY { get; set; }
        public bool CP_NOTIFY { get; set; }
        public bool CP_SIMPLE_DELEGATE { get; set; }
        public bool CP_SUMMARY_COMMENT { get; set; }
        public bool CP_WATCH { get; set; }
        public bool RT_NAVIGATION_PANE { get; set; }
        public bool RT_NAV_MINIMISED { get; set; }
        public bool RT_GENERAL_COMMENT { get; set; }
        public bool RT_REVIEW_PROPERTIES { get; set; }
        public bool RT_VIEW_ORIGINAL_DOCUMENT { get; set; }
        public bool RT_PAGE_LAYOUT { get; set; }
        public bool RT_TRACK_CHANGES { get; set; }
        public bool RT_USER_SETTING { get; set; }
        public bool CMP_NOTIFY { get; set; }
        public bool CMP_SIMPLIFY { get; set; }
        public bool CMP_TINYMCE_BUTTON { get; set; }
        public bool US_CHANGE_OWN_USER_TYPE { get; set; }
        public string Help_Url { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class TrustedClientDTO
    {
        public int ObjectId { get; set; }
        public string Title { get; set; }
        public string AccessKey { get; set; }
        public string ServiceRef { get; set; }
        public string IPAddress { get; set; }
        public string Netmask { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public abstract class AbstractExternalSessionData
    {
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ExternalUserDTO
    {
        public string MailAddress { get; set; }
        public string FullName { get; set; }
        public string ExtSource { get; set; }
        public string SubjectRef { get; set; }
        public string ExtRef { get; set; }
        public bool Active { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ExternalGroupDTO
    {
        public string Name { get; set; }
        public string WorkgroupExtRef { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class SyncDataDTO
    {
        public string[] SyncFailures { get; set; }
        public SyncDataExternalUserDTO[] Users { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class SyncDataExternalUserDTO
    {
        public string FullName { get; set; }
        public string MailAddress { get; set; }
        public string Role { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class SystemConnectorDTO
    {
        public string ConnectorName { get; set; }
        public string SAML2LoginUrl { get; set; }
        public NameValueDTO[] LoginSources { get; set; }
        public bool SupportsImpersonation { get; set; }
        public bool IsNativeConnector { get; set; }
        public bool CanChangeUserPassword { get; set; }
        public bool HasExternalContent { get; set; }
        public bool UsesExternalUsers { get; set; }
        public bool UsesExternalGroups { get; set; }
        public bool UsesExternalSessions { get; set; }
        public bool HasExitPoints { get; set; }
        public LoginArgumentDTO UserArg1 { get; set; }
        public LoginArgumentDTO UserArg2 { get; set; }
        public bool RequiresUserArg1 { get; set; }
        public bool RequiresUserArg2 { get; set; }
        public bool RequiresNTImpersonation { get; set; }
        public string IconPath { get; set; }
        public bool SupportsExternalInbox { get; set; }
        public bool ChangeOwnerNoUnlock { get; set; }
        public bool SupportsExternalAnnotations { get; set; }
        public bool SupportsDisableEmails { get; set; }
        public string ConnectorDisplayName { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class LoginMethodDTO
    {
        public string Name { get; set; }
        public string ExtSource { get; set; }
        public string LoginUrl { get; set; }
        public string Authenticator { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class LoginArgumentDTO
    {
        public string ArgumentName { get; set; }
        public bool RenderAsList { get; set; }
        public string[] Values { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class SettingsDTO
    {
        public int ObjectId { get; set; }
        public string RefObjectType { get; set; }
        public int RefObjectId { get; set; }
        public string EntryName { get; set; }
        public string StringParam1 { get; set; }
        public string StringParam2 { get; set; }
        public int IntParam1 { get; set; }
        public int IntParam2 { get; set; }
        public DateTime DateParam1 { get; set; }
        public DateTime DateParam2 { get; set; }
        public string TextParam1 { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ConfigDTO
    {
        public int ObjectId { get; set; }
        public string RefObjectType { get; set; }
        public int RefObjectId { get; set; }
        public string EntryName { get; set; }
        public string StringParam1 { get; set; }
        public string StringParam2 { get; set; }
        public int IntParam1 { get; set; }
        public int IntParam2 { get; set; }
        public DateTime DateParam1 { get; set; }
        public DateTime DateParam2 { get; set; }
        public string TextParam1 { get; set; }
        public string Lineage { get; set; }
        public bool AllowOverride { get; set; }
        public string RequestedRefObjectType { get; set; }
        public int RequestedRefObjectId { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ConfigEntryDTO
    {
        public string EntryName { get; set; }
        public string EntryValue { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class CultureConfigDTO
    {
        public string DefaultCultureName { get; set; }
        public bool UseDefaultForNewUsers { get; set; }
        public bool EnforceDefaultCulture { get; set; }
        public CultureDTO[] Cultures { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class CultureDTO
    {
        public string CultureName { get; set; }
        public string LoginPageTitle { get; set; }
        public string DisplayDateFormat { get; set; }
        public string DisplayTimeFormat { get; set; }
        public string DisplayCultureName { get; set; }
        public string DefaultLogInTo { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ReviewDTO
    {
        public int ObjectId { get; set; }
        public int OwnerId { get; set; }
        public SubjectDTO OwnerSubjectDTO { get; set; }
        public int WorkgroupId { get; set; }
        public int FolderId { get; set; }
        public int ParentReviewId { get; set; }
        public int LastCommentNumber { get; set; }
        public bool IsCompound { get; set; }
        public int SubReviewParentId { get; set; }
        public int Duration { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime CloseDate { get; set; }
        public DateTime CompleteDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public string Status { get; set; }
        public bool Independent { get; set; }
        public bool IsPublic { get; set; }
        public DateTime CreateDate { get; set; }
        public string ReviewType { get; set; }
        public string DocumentFormatName { get; set; }
        public int StatusSequence { get; set; }
        public int Deleted { get; set; }
        public int ReviewTypeId { get; set; }
        public string ReviewFlow { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ListReviewDTO
    {
        public int WorkgroupId { get; set; }
        public int FolderId { get; set; }
        public string[] Status { get; set; }
        public string Title { get; set; }
        public int OwnerId { get; set; }
        public bool IncludeOwnerDto { get; set; }
        public bool IncludeDocumentFormatName { get; set; }
        public int SortBy { get; set; }
        public bool SortDescending { get; set; }
        public string ReviewType { get; set; }
        public int ParentReviewId { get; set; }
        public bool IncludeDeletedReviews { get; set; }
        public bool DeletedReviewsOnly { get; set; }
        public bool IsTaskgroup { get; set; }
        public int SubReviewParentId { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ReviewDocumentDTO
    {
        public int ObjectId { get; set; }
        public int ReviewId { get; set; }
        public ReviewDTO ReviewDTO { get; set; }
        public int DocumentId { get; set; }
        public DocumentDTO DocumentDTO { get; set; }
        public bool ReferenceOnly { get; set; }
        public bool IsClone { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class DocumentDTO
    {
        public int ObjectId { get; set; }
        public int ReviewId { get; set; }
        public int WorkgroupId { get; set; }
        public int FolderId { get; set; }
        public string FileName { get; set; }
        public string FormatName { get; set; }
        public string ContentType { get; set; }
        public int TocLevel { get; set; }
        public int DocSequence { get; set; }
        public string Title { get; set; }
        public DateTime CreateDate { get; set; }
        public string ConvertStatus { get; set; }
        public string ExtRef { get; set; }
        public string ExtSource { get; set; }
        public string ServerVersion { get; set; }
        public int ModificationCount { get; set; }
        public bool ReferenceOnly { get; set; }
        public bool IsClone { get; set; }
        public string DocumentType { get; set; }
        public bool AlwaysCreateReview { get; set; }
        public string Tags { get; set; }
        public int Deleted { get; set; }
        public string PublishStatus { get; set; }
        public string AdvancedSetting { get; set; }
        public bool PreparationFailedDueToTimeout { get; set; }
        public string PccGuid { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class DocumentSequenceDTO
    {
        public int DocumentId { get; set; }
        public int DocSequence { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class FolderDTO
    {
        public int ObjectId { get; set; }
        public int WorkgroupId { get; set; }
        public int FolderId { get; set; }
        public string Title { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class FileContentDTO
    {
        public string ContentType { get; set; }
        public string FileExtension { get; set; }
        public string FileName { get; set; }
        [XmlElement(DataType = "base64Binary")] public byte[] Data { get; set; }
        public string ExtRef { get; set; }
        public string Title { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class FileFormatDTO
    {
        public string FormatName { get; set; }
        public string DefaultFileExtension { get; set; }
        public string[] FileExtensions { get; set; }
        public string[] DefaultFormatFileExtensions { get; set; }
        public string DefaultContentType { get; set; }
        public string[] ContentTypes { get; set; }
        public string[] DefaultFormatContentTypes { get; set; }
        public bool SupportsDocumentMap { get; set; }
        public bool SupportsHeadings { get; set; }
        public bool SupportsParagraphIds { get; set; }
        public bool NumericParagraphIds { get; set; }
        public bool ReviewDownloadUseDirect { get; set; }
        public bool ReviewDownloadBlankTarget { get; set; }
        public bool ReviewDownloadUseAttachment { get; set; }
        public bool ReviewDownloadIsHtml { get; set; }
        public bool OtherDownloadUseDirect { get; set; }
        public bool OtherDownloadBlankTarget { get; set; }
        public bool OtherDownloadUseAttachment { get; set; }
        public bool OtherDownloadIsHtml { get; set; }
        public bool BrowserPlugin { get; set; }
        public bool CanGetParagraphText { get; set; }
        public bool ImplementsReconcileDownload { get; set; }
        public bool ImplementsOfflineDownload { get; set; }
        public bool ImplementsCompare { get; set; }
        public bool RequiresPreparation { get; set; }
        public bool IsImage { get; set; }
        public string BSAdapterClass { get; set; }
        public string WebAdapterClass { get; set; }
        public FileFormatViewModeDTO[] ViewModes { get; set; }
        public string ReconcileReportTemplate { get; set; }
        public string ExtraJavascript { get; set; }
        public string CommentSelector { get; set; }
        public System.Xml.XmlElement[] CustomProperties { get; set; }
        public bool SupportsRichTextEditing { get; set; }
        public bool SupportsCollaborativeEditing { get; set; }
        public bool SupportsFeedback { get; set; }
        public bool IsEmbeddedPackage { get; set; }
        public bool SkipOleConversion { get; set; }
        public bool WrappedAsZipFile { get; set; }
        public bool UseDefaultIcon { get; set; }
        public string IconFileName { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class FileFormatViewModeDTO
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Frameset { get; set; }
        public string Description { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ParticipantDTO
    {
        public int ObjectId { get; set; }
        public int ReviewId { get; set; }
        public int SubjectId { get; set; }
        public string Role { get; set; }
        public string Status { get; set; }
        public string Description { get; set; }
        public string Summary { get; set; }
        public DateTime UpdateDate { get; set; }
        public ReviewDTO ReviewDTO { get; set; }
        public SubjectDTO SubjectDTO { get; set; }
        public int ReviewTime { get; set; }
        public bool Watch { get; set; }
        public int StatusSequence { get; set; }
        public string ReviewZoneRole { get; set; }
        public int DelegatedBy { get; set; }
        public bool ManagerDelegator { get; set; }
        public string[] SubteamList { get; set; }
        public string Capacity { get; set; }
        public string Opinion { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ListParticipantParamsDTO
    {
        public int SubjectId { get; set; }
        public int WorkgroupId { get; set; }
        public string[] Status { get; set; }
        public string[] ReviewStatus { get; set; }
        public bool IncludeReviewDto { get; set; }
        public bool IncludeOwnerDto { get; set; }
        public bool IncludeDocumentFormatName { get; set; }
        public int SortBy { get; set; }
        public bool SortDescending { get; set; }
        public string ReviewType { get; set; }
        public bool ExcludeReviewsWhereOwner { get; set; }
        public bool IncludeDeletedReviews { get; set; }
        public bool DeletedReviewsOnly { get; set; }
        public string ReviewTitle { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class DistListDTO
    {
        public int ObjectId { get; set; }
        public int OwnerWorkgroupId { get; set; }
        public int OwnerSubjectId { get; set; }
        public string Title { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class DistEntryDTO
    {
        public int ObjectId { get; set; }
        public int DistListId { get; set; }
        public int SubjectId { get; set; }
        public string Role { get; set; }
        public bool ManagerDelegator { get; set; }
        public SubjectDTO SubjectDTO { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class EditDTO
    {
        public int ObjectId { get; set; }
        public int ReviewId { get; set; }
        public int DocumentId { get; set; }
        public int SubjectId { get; set; }
        public SubjectDTO SubjectDTO { get; set; }
        public string StartParagraphId { get; set; }
        public string EndParagraphId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string subSectionStartParagraphId { get; set; }
        public string subSectionEndParagraphId { get; set; }
        public string DefaultRoleForZone { get; set; }
        public bool IsEditInWordEnabled { get; set; }
        public string EditInWordStatus { get; set; }
        public ZoneStatus ZoneStatus { get; set; }
        public EditVersionDTO[] EditVersionDTOs { get; set; }
        public string DisplayEditInWordStatus { get; set; }
        public EditRoleDTO[] EditRoleDTOs { get; set; }
        public EditRoleDTO EditInWordDownloadedBy { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public string[] ParagraphIds { get; set; }
        public string DisplayStartParagraphId { get; set; }
        public string DisplayEndParagraphId { get; set; }
        public string DisplayContributors { get; set; }
        public string ZoneRangeType { get; set; }
        public string OriginalTitle { get; set; }
        public string OriginalDescription { get; set; }
        public string OriginalEndParagraphId { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class EditRoleDTO
    {
        public int ObjectId { get; set; }
        public int EditId { get; set; }
        public int SubjectId { get; set; }
        public string ReviewZoneRole { get; set; }
        public bool IsContributor { get; set; }
        public bool CheckOut { get; set; }
        public string SubjectName { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class EditVersionDTO
    {
        public int ObjectId { get; set; }
        public int EditId { get; set; }
        public int Version { get; set; }
        public DateTime UpdateDate { get; set; }
        public int ModificationCount { get; set; }
        public string Status { get; set; }
        public int ReplaceDocumentId { get; set; }
        public int UploadedBySubjectId { get; set; }
        public int LastUpdatedBySubjectId { get; set; }
        public int UploadedByDelegateeSubjectId { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ListEditVersionDTO
    {
        public int ObjectId { get; set; }
        public int EditId { get; set; }
        public int Version { get; set; }
        public string Status { get; set; }
        public bool Descending { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class EditHistoryDTO
    {
        public int ReviewID { get; set; }
        public int DocumentID { get; set; }
        public int EditId { get; set; }
        public int EditVersionId { get; set; }
        public string Title { get; set; }
        public int Version { get; set; }
        public DateTime UpdateDate { get; set; }
        public int ModificationCount { get; set; }
        public string Status { get; set; }
        public SubjectDTO SubjectDTO { get; set; }
        public SubjectDTO LastUpdatedBySubjectDTO { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class CellDTO
    {
        public string CellValue { get; set; }
        [XmlElement(IsNullable = true)] public bool? IsHidden { get; set; }
        [XmlElement(IsNullable = true)] public bool? IsFormula { get; set; }
        public string FormulaValue { get; set; }
        [XmlElement(IsNullable = true)] public FormulaType? FormulaType { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class CheckinOptionDTO
    {
        public int CheckinMode { get; set; }
        public string Description { get; set; }
        public string ExtraInfoPopup { get; set; }
        public string VersionLabel { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class BookmarkDTO
    {
        public int ObjectId { get; set; }
        public int DocumentId { get; set; }
        public int ReviewId { get; set; }
        public string ParagraphId { get; set; }
        public int SubjectId { get; set; }
        public SubjectDTO SubjectDTO { get; set; }
        public string Title { get; set; }
        public string BookmarkText { get; set; }
        public int PublicView { get; set; }
        public DateTime UpdateDate { get; set; }
        public string BookmarkIcon { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ListBookmarkParamsDTO
    {
        public int ReviewId { get; set; }
        public int DocumentId { get; set; }
        public string ParagraphId { get; set; }
        public bool IncludeSubjectDto { get; set; }
        public int[] SubjectIds { get; set; }
        public int PublicView { get; set; }
        public bool GeneralBookmarksOnly { get; set; }
        public bool AllBookmark { get; set; }
        public bool IndependentReviewOrSubteams { get; set; }
        public bool IndependentReviewOrSubteamsOwner { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class EmailQueueEntryDTO
    {
        public int ObjectId { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Status { get; set; }
        public string ServiceId { get; set; }
        public int ReviewId { get; set; }
        public int DocumentId { get; set; }
        public int SenderId { get; set; }
        public int ParticipantId { get; set; }
        public int RecipientId { get; set; }
        public int ReminderDays { get; set; }
        public string EmailType { get; set; }
        public string EmailCategory { get; set; }
        public string TextParam1 { get; set; }
        public string OutputText { get; set; }
        public SubjectDTO Sender { get; set; }
        public SubjectDTO Recipient { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class FeedbackConfigDTO
    {
        public bool IsFeebackEnabled { get; set; }
        public FeedbackDTO Feedback { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class FeedbackDTO
    {
        public FeedbackTypeDTO[] ListOfFeedbackTypeDTO { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class FeedbackOptionDTO
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class FeedbackTypeDTO
    {
        public string Name { get; set; }
        public string Inherits { get; set; }
        public string BsAdapter { get; set; }
        public string WebAdapter { get; set; }
        public string AjaxRefreshHandler { get; set; }
        public string WordRenderXSL { get; set; }
        public string ReconReportRenderXSL { get; set; }
        public string TriggerStyle { get; set; }
        public string Style { get; set; }
        public string TableStyle { get; set; }
        public string ParagraphStyle { get; set; }
        public bool AllowReply { get; set; }
        public int MaxLength { get; set; }
        public bool EnableLike { get; set; }
        public FeedbackTypeList GroupType { get; set; }
        public FeedbackOptionDTO[] Ratings { get; set; }
        public string WordMLOutputStyle { get; set; }
        public string WordMLNumberingOutputStyle { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class PermissionSetDTO
    {
        public int ObjectId { get; set; }
        public string PermissionType { get; set; }
        public string Title { get; set; }
        public string PermissionFlags { get; set; }
        public string Product { get; set; }
        public bool Internal { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class ReportParamsDTO
    {
        public NameValueDTO Param1 { get; set; }
        public NameValueDTO Param2 { get; set; }
        public NameValueDTO Param3 { get; set; }
        public NameValueDTO Param4 { get; set; }
        public object[] Param5 { get; set; }
        public bool isTaskgroup { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class StatusCodeDTO
    {
        public int ObjectId { get; set; }
        public string LanguageCode { get; set; }
        public string StatusType { get; set; }
        public string Status { get; set; }
        public string BasicStatus { get; set; }
        public string Description { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public class NameValueDTO
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    [GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [XmlType(Namespace = "http://selnomex.com/tara/taraws")]
    public enum ZoneStatus
    {
        CannotGetStatus,
        Generating,
        Failed,
        Published,
        PublishedReadOnly,
        DownloadedForEditing,
        NotStarted,
        Completed,
        New,
        OK,
        Available,
        Pending,
        Awaiting,
        Locked,
        LockedByMonitor,
        InLock,
        ReadOnly,
        SharedForEditing,
        PendingForward,
        PendingForwardBack,
        Released,
        Returned,
        CancelDigestMismatchReset,
    }
}
