/*
 * Declares the operations callers use to work with a Documentum repository: login and sessions,
 * navigation, document content and check-in, review inbox items, groups and users. Because it
 * extends IDisposable, implementations hold resources that callers must dispose. Most methods take
 * a session id as their first argument. The members line up with the operations in
 * IDocumentumThunk, except that navigation returns DocumentumFileInfoDTO instead of
 * DocumentumFileInfo and GetVdocObjectId is not exposed.
 */
using System;
using System.ServiceModel;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.DocumentumSystemConnector.DocumentumRemotingLayer;
using Selnomex.Tara.DocumentumSystemConnector.DTO;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.DocumentumSystemConnector.Api
{
    public interface IDocumentumClient : IDisposable
    {
        // ---- Login related methods ----
        string LoginUser(string userName, string password, string domain, string userArg1);
        /// <summary>
        /// Takes the session id of an earlier login or impersonation.
        /// </summary>
        void Logout(string sessionId);
        bool IsValidLoginSession(string sessionId);
        /// <summary>
        /// Like LoginUser it returns a string without needing a session, but it authenticates with
        /// superuser credentials and names the repository and the target user.
        /// </summary>
        string ImpersonateUser(string superUser, string superUserPassword, string repoName, string username);

        // ---- Documentum navigation methods
        DocumentumFileInfoDTO[] ListCabinets(string sessionId);
        DocumentumFileInfoDTO[] ListChildren(string sessionId, string parentNodeValue);
        /// <summary>
        /// Returns one item where the List methods return arrays; requiredLabel is passed through
        /// with the object id.
        /// </summary>
        DocumentumFileInfoDTO GetFileInfo(string sessionId, string objectId, string requiredLabel);
        DocumentumFileInfoDTO[] ListFolders(string sessionId, string parentNodeValue);

        // ---- Documentum file related methods
        string CreateAuditTrailEntry(string sessionId, string objectId, string eventName, string eventSource, string string1, string string2, string string3, string string4, string string5, string userName);
        bool CancelCheckout(string sessionId, string objectId);
        /// <summary>
        /// checkinMode is an int and setCurrentIfNoLabel is a string, so callers must use values
        /// that match these types.
        /// </summary>
        string CheckinDocument(string sessionId, string extSource, string objectId, int checkinMode, FileContentDTO contents, string extraInfo, string checkInDescription, string setCurrentIfNoLabel);
        /// <summary>
        /// The eighteen arguments are positional with several adjacent strings and ints, so a
        /// swapped argument still compiles.
        /// </summary>
        void UpdateExternalInboxReviewItems(string sessionId, string extSource, int reviewId, string reviewTitle, string reviewStatus, DateTime dueDate, string reviewOwner, int workgroupId, string workgroup, string description, int[] participantSubjectIds, string[] participantFullNames, string[] participantRoles, string[] participantStatuses, string deletedReview, bool includeParticipants, int parentReviewId, string compoundReview);
        void DeleteExternalInboxReviewItems(string sessionId, string extSource, int reviewId);
        /// <summary>
        /// String and string are the same type, so renditionFormat takes an ordinary string.
        /// </summary>
        FileContentDTO GetFileContent(string sessionId, string extSource, string objectId, string docAction, String renditionFormat, string userToCheckPermissionsFor);
        /// <summary>
        /// The answer comes back as a string, not a bool as IsValidLoginSession and CancelCheckout
        /// return.
        /// </summary>
        string HasUserRequiredPermissionOnDocument(string sessionId, string objectId, string userName, int requiredPermission);
        void LockDocument(string sessionId, string objectId);
        bool RemoveNoteFromObject(string sessionId, string objectId, string objectName);
        void AddNoteToObject(string sessionId, string objectId, byte[] fileData, string contentType, string objectName);
        void QueueAutoRender(string sessionId, string objectId, string autoRendererName, string renditionEventName, string pdfRenditionRequestMessage);

        // ---- Documentum group/user related methods ----
        ExternalGroupDTO[] FindGroup(String sessionId, String extSource, String groupName);
        /// <summary>
        /// docbaseName selects the docbase, alongside the session and extSource.
        /// </summary>
        ExternalGroupMemberDTO[] GetDocumentumGroupMembers(string sessionId, string extSource, string grouprid, string docbaseName, bool traverseGroups);
        string GetGroupNameByExtRef(string sessionId, string extSource, string extRef);
        //----Docbase Connection Methods
        string[] GetDocbaseNames();
        /// <summary>
        /// The lookup matches fieldValue against the field named by fieldName.
        /// </summary>
        ExternalUserDTO[] FindUser(string sessionId, string docbaseName, string fieldName, string fieldValue, bool showInactiveUsers);
        /// <summary>
        /// Takes only a session id, with no docbase or user.
        /// </summary>
        string UserNameField(string sessionId);

    }
}
