using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// The caller's session: current, home and master-license workgroups, the identity, and the
    /// permissions. Most members are read-only.
    /// </summary>
    public interface LoginContext
    {
        int WorkgroupId { get; }
        WorkgroupDTO WorkgroupDTO { get; }
        string WorkgroupRole { get; }
        string ComposeRole { get; }
        int HomeWorkgroupId { get; }
        WorkgroupDTO HomeWorkgroupDTO { get; } // moved from Subject.HomeWorkgroupDTO
        string HomeWorkgroupRole { get; }
        int MasterLicenseWorkgroupId { get; }
        WorkgroupDTO MasterLicenseWorkgroupDTO { get; } // This is the current Workgroup (ex. Master Workgroup) which contains Master License
        string MasterLicenseWorkgroupRole { get; }
        int SubjectId { get; }
        SubjectDTO SubjectDTO { get; } // Current logged in Subject
        SubjectExtSourceDTO SubjectExtSourceDTO { get; } // SubjectExtSource of Subject current login used (external only).
        LicenseFileDTO LicenseFileDTO { get; } // For main or local license
        LicenseFileDTO MasterLicenseFileDTO {get;} // For master license
        string AuthenticatingSystemConnector { get; }
        /// <summary>
        /// Settable so that the external session data can be attached after login.
        /// </summary>
        AbstractExternalSessionData ExternalSession { get; set; }
        string UserArg1 { get; }
        string UserArg2 { get; }

        //user's ip address
        string ContextId { get; }
        bool ContextValid { get; }
        string AuthenticationType { get; }
        /// <summary>
        /// Settable, so the flags can be replaced during the session.
        /// </summary>
        HashSet<string> PermissionFlags { get; set; }
        UserTypeRuntimePermissionDTO UserTypeRuntimePermission { get; }
        //related to sync download no license
        object OfflineWebReviewDTOs { get; set; }
        object OfflineWebReviewIds { get; set; }
        object OfflineWebCacheTime { get; set; }
    }
}
