/*
 * Defines the object shape of an XML document describing Vault servers, vault types and per-server
 * settings, for reading and writing with XmlSerializer. The root VeevaVaultServerList holds the
 * server and vault type arrays. Each VeevaVaultServer carries connection details, domain admin
 * credentials, search criteria, UI labels and workflow names, document type mappings, check-in
 * options and request timeouts. Public members map to XML elements of the same name, and most
 * flag-like and count settings are held as strings.
 */
using System.Xml.Serialization;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    public class VeevaVaultServerList
    {
        /// <summary>
        /// Each array entry is written as a VeevaVaultServer element inside a Servers element.
        /// </summary>
        [XmlArrayItem("VeevaVaultServer", typeof(VeevaVaultServer))]
        public VeevaVaultServer[] Servers { get; set; }
        [XmlArrayItem("VaultType", typeof(VaultType))] 
        public VaultType[] VaultTypes { get; set; }
        
        /// <summary>
        /// Held as text rather than a bool, so any value read from the XML is kept exactly as
        /// written.
        /// </summary>
        public string IsFederated;
    }
    
    public class VeevaVaultServer
    {
        public string Name;
        public string VaultDNS;
        public string ClientId;
        public string Version;
        public string DisplayName;
        public string MapUsersSecurityPolicy;                 
        public DomainAdmin DomainAdmin;
        public SearchCriteria SearchCriteria;
        public VaultUISettings VaultUISettings;
        /// <summary>
        /// Arrays without XmlArrayItem use the default item element name taken from the element
        /// type, here VaultDocTypeMapping.
        /// </summary>
        public VaultDocTypeMapping[] VaultDocTypeMapping;

        /// <summary>
        /// An element marked xsi:nil reads back as null rather than as an empty string.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public string DefaultRole;

        [XmlArrayItem("CheckinOptions", typeof(Tara.BSInterface.DTOs.CheckinOptionDTO))]
        public Tara.BSInterface.DTOs.CheckinOptionDTO[] CheckinOptions;

        /// <summary>
        /// These initial values remain when the matching element is absent, because XmlSerializer
        /// sets only the members it finds.
        /// </summary>
        public int KeepAliveDelay = 0;         
        public string KeepAliveUrl = string.Empty;
        public string CommentSelection = "none";  
        public WebRequestTimeout WebRequestTimeout;
    }


    public class VaultType
    {
        public string Name;
        public SearchFilters[] SearchFilters;
    }

    public class DomainAdmin
    {
        public string UserName;
        public string Password;
    }

    public class SearchCriteria
    {
        public string ReturnBinders;
        public string VaultType;
    }

    public class VaultUISettings
    {
        public string MappedWorkgroup;
        public string DefaultReviewDesc;
        public string MaxParticipantsPerReview;
        public string AttachParticipantGroups;
        public string CancelFailedReviews;
        public string RoleReviewer;
        public string RoleAuthor;        
        public string RoleContributor;
        public string RoleSuperContributor;
        public string RoleAuthorContributor;
        public string RoleViewer;
        public string DocumentTaskReviewer;
        public string DocumentTaskAuthor;
        public string DocumentTaskContributor;
        public string DocumentTaskSuperContributor;
        public string DocumentTaskAuthorContributor;
        public string DocumentTaskViewer;
        public string ActionCancelPRLabel;
        public string ActionCreatePRLabel;
        public string ActionUndoCreatePRLabel;
        public string ActionInviteToPRLabel;
        public string ActionFinishPRLabel;
        public string ActionPrepareAdvancedReviewLabel;
        public string FieldType;
        public string FieldTitle;
        public string FieldDueDate;
        public string FieldNextAction;
        public string ParamDueDate;
        public string ParamDueDateAdvanced;
        public string ParamAuthors;
        public string ParamContributors;
        public string ParamReviewers;
        public string ParamSuperContributors;
        public string ParamAuthorContributors;
        public string ParamViewers;
        public string StateInitial;
        public string StateReadyForSelleTra;
        public string StateInCreateSelleTra;
        public string StateInSelleTra;
        public string HelpUrl;
        public string AddExternalParticipants;
        public string DefaultSendNotifyEmails;
        public string AttachReconReport;
        /// <summary>
        /// Each entry ties a lifecycle name to the Vault action names for that lifecycle, while the
        /// Action...Label fields above hold display labels.
        /// </summary>
        public WorkflowSetting[] WorkflowSettings;
    }
    
    public class VaultDocTypeMapping
    {
        public string DocType;
        public string Action;
        /// <summary>
        /// Each string is serialized as its own string element inside the array element.
        /// </summary>
        public string[] SelectableStatuses;
        public string[] SelectableDocumentTypes;
    }

    public class SearchFilters
    {
        public string Label;
        public string Catalog;
        public string SearchField;
        public string DisplayResults;
    }

    public class WorkflowSetting
    {
        public string Lifecycle;
        public string ActionCancelPRName;
        public string ActionCreatePRName;
        public string ActionUndoCreatePRName;
        public string ActionInviteToPRName;
        public string ActionFinishPRName;
    }

    public class WebRequestTimeout
    {
        /// <summary>
        /// A single integer setting; deserialization fails if the element text is not an integer.
        /// </summary>
        public int InviteToSelleTra;
    }
}
