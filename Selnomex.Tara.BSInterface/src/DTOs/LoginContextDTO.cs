namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Serializable snapshot of a LoginContext. The offline fields are typed object, so their shape
    /// is set by whoever fills them.
    /// </summary>
    public class LoginContextDTO
    {
        public WorkgroupDTO WorkgroupDTO;
        public string WorkgroupRole;
        public string ComposeRole;
        public WorkgroupDTO HomeWorkgroupDTO;
        public string HomeWorkgroupRole;
        public WorkgroupDTO MasterLicenseWorkgroupDTO; // This is the current Workgroup (ex. Master Workgroup) which contains Master License
        public string MasterLicenseWorkgroupRole;
        public SubjectDTO SubjectDTO;
        public SubjectExtSourceDTO SubjectExtSource; // SubjectExtSource of Subject current login used (external only).
        public LicenseFileDTO LicenseFileDTO;   // For main or local license
        public LicenseFileDTO MasterLicenseFileDTO; // For master license
        public string AuthenticatingSystemConnector;
        public string ContextId;
        public string AuthenticationType;
        public string CultureName;
        public UserTypeRuntimePermissionDTO UserTypePermission;
        /// <summary>
        /// These three fields mirror the settable offline members of LoginContext.
        /// </summary>
        public object OfflineWebReviewDTOs;
        public object OfflineWebReviewIds;
        public object OfflineWebCacheTime;
    }
}
