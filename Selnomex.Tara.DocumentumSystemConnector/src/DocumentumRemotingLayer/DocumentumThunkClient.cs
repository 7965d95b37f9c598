/*
 * WCF client proxy for the IDocumentumThunk service contract. ClientBase builds the channel from
 * the endpoint configuration, or from the binding and address that the chosen constructor
 * supplies. Each method passes its arguments unchanged to the operation of the same name on
 * Channel and returns that operation's result. No method adds validation, retries or mapping, so
 * faults and communication errors from the channel reach the caller as they are thrown. Most
 * operations take a session identifier string as their first argument.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.DocumentumSystemConnector.DocumentumRemotingLayer
{
    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these one-line forwarding methods.
    /// </summary>
    [DebuggerStepThrough, GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class DocumentumThunkClient : ClientBase<IDocumentumThunk>, IDocumentumThunk
    {
        /// <summary>
        /// ClientBase takes the endpoint for this contract from the application configuration.
        /// </summary>
        public DocumentumThunkClient()
        {
        }

        /// <summary>
        /// Uses the client endpoint element with this name from configuration.
        /// </summary>
        public DocumentumThunkClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// Uses the named configuration endpoint, with its address replaced by the given URI
        /// string.
        /// </summary>
        public DocumentumThunkClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public DocumentumThunkClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Configures the client entirely in code, without reading an endpoint from the
        /// configuration file.
        /// </summary>
        public DocumentumThunkClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// If the channel is not open yet, the first call through Channel opens it.
        /// </summary>
        public string[] GetDocbaseNames()
        {
            return Channel.GetDocbaseNames();
        }

        /// <summary>
        /// Returns the string the service produces. The proxy does not store it or link it to later
        /// calls.
        /// </summary>
        public string LoginUser(string userName, string password, string domain, string userArg1)
        {
            return Channel.LoginUser(userName, password, domain, userArg1);
        }

        public bool IsValidLoginSession(string sessionId)
        {
            return Channel.IsValidLoginSession(sessionId);
        }

        public void Logout(string sessionId)
        {
            Channel.Logout(sessionId);
        }

        public string UserNameField(string sessionId)
        {
            return Channel.UserNameField(sessionId);
        }

        public ExternalUserDTO[] FindUser(string sessionId, string docbaseName, string fieldName, string fieldValue, bool showInactiveUsers)
        {
            return Channel.FindUser(sessionId, docbaseName, fieldName, fieldValue, showInactiveUsers);
        }

        public ExternalGroupMemberDTO[] GetDocumentumGroupMembers(string sessionId, string extSource, string grouprid, string docbaseName, bool traverseGroups)
        {
            return Channel.GetDocumentumGroupMembers(sessionId, extSource, grouprid, docbaseName, traverseGroups);
        }

        public string GetGroupNameByExtRef(string sessionId, string extSource, string extRef)
        {
            return Channel.GetGroupNameByExtRef(sessionId, extSource, extRef);
        }

        public ExternalGroupDTO[] FindGroup(string sessionId, string extSource, string groupName)
        {
            return Channel.FindGroup(sessionId, extSource, groupName);
        }

        /// <summary>
        /// Takes superuser credentials and a repository name instead of a session identifier.
        /// </summary>
        public string ImpersonateUser(string superUser, string superUserPassword, string repoName, string username)
        {
            return Channel.ImpersonateUser(superUser, superUserPassword, repoName, username);
        }

        public bool CancelCheckout(string sessionId, string objectId)
        {
            return Channel.CancelCheckout(sessionId, objectId);
        }

        /// <summary>
        /// Returns the proxy-side DocumentumFileInfo. DocumentumFileInfoDTO defines an explicit
        /// conversion that copies all fourteen fields from this type.
        /// </summary>
        public DocumentumFileInfo GetFileInfo(string sessionId, string objId, string requiredLabel)
        {
            return Channel.GetFileInfo(sessionId, objId, requiredLabel);
        }

        public string GetVdocObjectId(string sessionId, string objectId)
        {
            return Channel.GetVdocObjectId(sessionId, objectId);
        }
        /// <summary>
        /// Returns a FileContentDTO, which is the same type CheckinDocument accepts as contents.
        /// </summary>
        public FileContentDTO GetFileContent(string sessionId, string extSource, string objId, string docAction, string renditionFormat, string userToCheckPermissionsFor)
        {
            return Channel.GetFileContent(sessionId, extSource, objId, docAction, renditionFormat, userToCheckPermissionsFor);
        }

        public void QueueAutoRender(string sessionId, string objId, string autorendererName, string renditionEventName, string PDFRenditionRequestMessage)
        {
            Channel.QueueAutoRender(sessionId, objId, autorendererName, renditionEventName, PDFRenditionRequestMessage);
        }

        /// <summary>
        /// The parameters match the ObjectId, FileData, ContentType and ObjectName fields of
        /// NoteToObjectDTO.
        /// </summary>
        public void AddNoteToObject(string sessionId, string objId, byte[] fileData, string contentType, string objectName)
        {
            Channel.AddNoteToObject(sessionId, objId, fileData, contentType, objectName);
        }

        public bool RemoveNoteFromObject(string sessionId, string objId, string objectName)
        {
            return Channel.RemoveNoteFromObject(sessionId, objId, objectName);
        }

        /// <summary>
        /// The parameters mirror the fields of CheckinDocumentDTO. checkinMode is a non-nullable
        /// int here, but the DTO field is nullable, so a caller mapping from the DTO must supply a
        /// value.
        /// </summary>
        public string CheckinDocument(string sessionId, string extSource, string objId, int checkinMode, FileContentDTO contents, string extraInfo, string checkInDescription, string setCurrentIfNoLabel)
        {
            return Channel.CheckinDocument(sessionId, extSource, objId, checkinMode, contents, extraInfo, checkInDescription, setCurrentIfNoLabel);
        }

        public void LockDocument(string sessionId, string objId)
        {
            Channel.LockDocument(sessionId, objId);
        }
        /// <summary>
        /// The parameters correspond to the fields of ExternalInboxReviewDTO. Here reviewId,
        /// workgroupId, includeParticipants and parentReviewId are non-nullable, and dueDate is a
        /// plain DateTime instead of a nullable DateTimeOffset. Any nulls in the DTO must therefore
        /// be resolved before calling.
        /// </summary>
        public void UpdateExternalInboxReviewItems(
            string sessionId,
            string extSource,
            int reviewId,
            string reviewTitle,
            string reviewStatus,
            DateTime dueDate,
            string reviewOwner,
            int workgroupId,
            string workgroup,
            string description,
            int[] participantSubjectIds,
            string[] participantFullNames,
            string[] participantRoles,
            string[] participantStatuses,
            string deletedReview,
            bool includeParticipants,
            int parentReviewId,
            string compoundReview)
        {
            Channel.UpdateExternalInboxReviewItems(
                sessionId,
                extSource,
                reviewId,
                reviewTitle,
                reviewStatus,
                dueDate,
                reviewOwner,
                workgroupId,
                workgroup,
                description,
                participantSubjectIds,
                participantFullNames,
                participantRoles,
                participantStatuses,
                deletedReview,
                includeParticipants,
                parentReviewId,
                compoundReview);
        }

        public void DeleteExternalInboxReviewItems(string sessionId, string extSource, int reviewId)
        {
            Channel.DeleteExternalInboxReviewItems(sessionId, extSource, reviewId);
        }

        /// <summary>
        /// CheckUserDocumentPermissions passes a level from SysconUtils.DCTMObjectPerms cast to
        /// int. It treats a null or empty result as permission present and any other text as a
        /// user-facing validation message.
        /// </summary>
        public string HasUserRequiredPermissionOnDocument(string sessionId, string objId, string userName, int requiredPermission)
        {
            return Channel.HasUserRequiredPermissionOnDocument(sessionId, objId, userName, requiredPermission);
        }

        public DocumentumFileInfo[] ListCabinets(string sessionId)
        {
            return Channel.ListCabinets(sessionId);
        }

        public DocumentumFileInfo[] ListChildren(string sessionId, string parentNodeValue)
        {
            return Channel.ListChildren(sessionId, parentNodeValue);
        }

        public DocumentumFileInfo[] ListFolders(string sessionId, string parentNodeValue)
        {
            return Channel.ListFolders(sessionId, parentNodeValue);
        }

        /// <summary>
        /// The five free-form strings are forwarded by position, so their order must match the
        /// service contract.
        /// </summary>
        public string CreateAuditTrailEntry(string sessionId, string objectId, string eventName, string eventSource, string string1, string string2, string string3, string string4, string string5, string userName)
        {
            return Channel.CreateAuditTrailEntry(sessionId, objectId, eventName, eventSource, string1, string2, string3, string4, string5, userName);
        }
    }
}
