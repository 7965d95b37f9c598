using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// Contracts and constants for connectors to external document stores. External sources are
    /// written as connector name, then ':', then the source name.
    /// </summary>
    public class SystemConnector
    {
        public const string DEFAULTCONNECTOR = "SelleTra";
        /// <summary>
        /// Gives "SelleTra:NativeUser", the source for users held in the system itself.
        /// </summary>
        public const string NATIVEEXTSOURCE = DEFAULTCONNECTOR + ":NativeUser";
        public const char EXTSOURCESEPARATOR = ':';
        /// <summary>
        /// Matches EXTSOURCESEPARATOR. Changing either one breaks splitting of stored values.
        /// </summary>
        public const char TOKENSEPARATORCHAR = ':';

        public interface Methods
        {
            SystemConnectorDTO GetSystemConnectorDTO(string sysconname);

            //List all system connectors
            SystemConnectorDTO[] ListSystemConnectors();

            //What's left over from DescribeSource
            bool IsLockedWorkgroup(string extSource, string extRef);

            //pretty print iSheriff url to show name of workspace instead of id
            string PrettyPrintExtSource(string extSource, string extRef);
            string DisplayIcons(string objectType, string textToDisplay, string extSource, string extRef, string ownerExtRef);
            string DisplayIcons(string objectType, string textToDisplay, SubjectExtSourceDTO[] extSources, string ownerExtRef);

            //Find external users match email, username, and fullname
            ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers);

            //Find only one user matching email, username, and fullname. Throws exception if no match is found. Used by external adapters to retrieve user details by extRef. 
            ExternalUserDTO GetExternalUser(LoginContext loginContext, string extSource, string extRef);

            /// <summary>
            /// The session returned here must be passed back to LogoutSysadminFromExternalSystem
            /// for the same extSource.
            /// </summary>
            AbstractExternalSessionData LoginSysadminIntoExternalSystem(LoginContext loginContext, string extSource);

            void LogoutSysadminFromExternalSystem(LoginContext loginContext, string extSource, AbstractExternalSessionData externalSession);

            //This do not check out the files. 
            //The expectation is that we have already called checkout via the external plugin first. 
            //This is used by the external system to serve the file to us. 
            FileContentDTO GetContent(LoginContext loginContext, string extSource, string extRef);

            string GetExternalFileSelectionPopupURL(LoginContext loginContext, string extSource);

            string GetDocTypeMapping(LoginContext loginContext, string extSource, string docType, string fileName);

            //check in the file to be sent back to external system
            string CheckinDocument(LoginContext loginContext, string extSource, string extRef, int checkinMode, FileContentDTO contents, string extraInfo, int reviewid, int documentid);

            /// <summary>
            /// Along with UsesSuperUserForCheckout, this tells whether the document is checked out
            /// before checkin.
            /// </summary>
            bool IsDocumentCheckedOut(LoginContext loginContext, string extSource, string extRef);

            //code to return connector specific checkin actions. Used predominantly by Autonomy
            CheckinOptionDTO[] GetCheckinActions(LoginContext loginContext, string extSource);

            //If we can't checkout a file using the current user, we may need to use the super user to see if it is checked out. 
            bool UsesSuperUserForCheckout(LoginContext loginContext, string extSource);

            // Get the URL to use when the checkin dialog is launched for this connector
            string GetExternalCheckinUrl(LoginContext loginContext, string extSource);

            /// <summary>
            /// Returns strings for each sync. With queueSync set, the work may be queued instead of
            /// run at once.
            /// </summary>
            string[] SyncWorkgroups(LoginContext loginContext, string extSource, int[] workgroupids, bool syncAllUsersFromExtSource, bool queueSync);

            //Get Ad Hoc Workgroup available on Adapter
            ExternalGroupDTO[] FindExternalGroups(LoginContext loginContext, string extSource, string groupName);

            //Find only one user matching email, username, and fullname. Throws exception if no match is found. 
            ExternalGroupDTO GetExternalGroupFromExtRef(LoginContext loginContext, string extSource, string extRef);

            //This function is used in two cases
            //1. If extRefs is null, return a list of groups and their members
            //2. If extRefs is not null, return only the list of members in the specified group
            SyncDataDTO ListExternalGroupMembers(LoginContext loginContext, string extSource, string[] extRefs);

            //pretty formatting of group name 
            string FormatExternalGroupNameForDisplay(LoginContext loginContext, string groupName, string extSource);

            //Used to work out how to open the review link
            bool EmbedReviewPane(LoginContext loginContext, string extSource);
            /// <summary>
            /// Read with EmbedReviewPane, this decides whether the embed choice can be changed per
            /// review.
            /// </summary>
            bool EmbedReviewCanBeOverridden(LoginContext loginContext, string extSource);

            //This bit of nastyness is to be used to address the Autonomy RP 3.1 issue
            void AddAnnotation(LoginContext loginContext, string extSource, string extRef, int documentid);

            //required to remove the annotation
            void RemoveAnnotation(LoginContext loginContext, string extSource, string extRef, int documentid);

            //List Document Audit Trail custom list of values
            string[] ListMeanings(LoginContext loginContext, string extSource, bool isReviewOwner);

            //Get Audit Trail mode
            SystemConnector.AuditTrailObjectMode GetAuditTrailObjectMode(LoginContext loginContext, string extSource);

            //Create External Audit Trail entries for Document
            SettingsDTO[] CreateAuditEntriesForDocument(LoginContext loginContext, string extSource, ReviewDTO review, ParticipantDTO[] participants, SettingsDTO[] meanings, DocumentDTO document);

            /// <summary>
            /// Keeps the caller's external session from timing out during long work.
            /// </summary>
            void KeepAliveExternalSession(LoginContext loginContext);

        }

        /// <summary>
        /// Checkin modes passed as checkinMode to CheckinDocument. The values 0 to 8 are stored or
        /// sent as-is, so don't renumber them.
        /// </summary>
        public const int NEXT_MAJOR = 0;
        public const int NEXT_MINOR = 1;
        public const int SAME_VERSION = 2;
        public const int BRANCH_VERSION = 3;
        public const int CANCEL_CHECKOUT = 4;
        public const int LEAVE_LOCKED = 5;
        public const int DISPLAY_ONLY = 6;
        public const int RECON_REPORT = 7;
        public const int CANCEL_STORED_LOCKS = 8;

        /// <summary>
        /// 32 and 33 lie outside the 0 to 8 range, which keeps them apart from the basic checkin
        /// modes.
        /// </summary>
        public const int RELOCK_DOCUMENT_AFTER_CHECKIN = 32;
        public const int RELOCK_DOCUMENT_AFTER_CHECKIN_MINOR_VERSION = 33;

        /// <summary>
        /// The three places a local upload can go: local only, connector only, or both.
        /// </summary>
        public const string LOCALFILEUPLOAD_LOCAL = "local";
        public const string LOCALFILEUPLOAD_SYSCON = "syscon";
        public const string LOCALFILEUPLOAD_BOTH = "both";

        /// <summary>
        /// Value returned by GetAuditTrailObjectMode. NONE is 0, the default for an unset value.
        /// </summary>
        public enum AuditTrailObjectMode
        {
            NONE,
            CHECKOUTMAINDOCUMENT,
            CHECKINREVIEWEDDOCUMENT
        }

        public const string SYSCON_DOCUMENT = "document";
        public const string SYSCON_WORKGROUP = "workgroup";
        public const string SYSCON_WORKGROUPMEMBER = "member";

    }
}
