using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.DocumentumSystemConnector.DocumentumRemotingLayer
{
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	[ServiceContract(ConfigurationName = "DocumentumRemotingLayer.IDocumentumThunk")]
	public interface IDocumentumThunk
	{
		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/GetDocbaseNames", ReplyAction = "http://tempuri.org/IDocumentumThunk/GetDocbaseNamesResponse")]
		string[] GetDocbaseNames();

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/LoginUser", ReplyAction = "http://tempuri.org/IDocumentumThunk/LoginUserResponse")]
		string LoginUser(string userName, string password, string domain, string userArg1);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/IsValidLoginSession", ReplyAction = "http://tempuri.org/IDocumentumThunk/IsValidLoginSessionResponse")]
		bool IsValidLoginSession(string sessionId);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/Logout", ReplyAction = "http://tempuri.org/IDocumentumThunk/LogoutResponse")]
		void Logout(string sessionId);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/UserNameField", ReplyAction = "http://tempuri.org/IDocumentumThunk/UserNameFieldResponse")]
		string UserNameField(string sessionId);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/FindUser", ReplyAction = "http://tempuri.org/IDocumentumThunk/FindUserResponse")]
		ExternalUserDTO[] FindUser(string sessionId, string docbaseName, string fieldName, string fieldValue, bool showInactiveUsers);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/GetDocumentumGroupMembers", ReplyAction = "http://tempuri.org/IDocumentumThunk/GetDocumentumGroupMembersResponse")]
		ExternalGroupMemberDTO[] GetDocumentumGroupMembers(string sessionId, string extSource, string grouprid, string docbaseName, bool traverseGroups);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/GetGroupNameByExtRef", ReplyAction = "http://tempuri.org/IDocumentumThunk/GetGroupNameByExtRefResponse")]
		string GetGroupNameByExtRef(string sessionId, string extSource, string extRef);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/FindGroup", ReplyAction = "http://tempuri.org/IDocumentumThunk/FindGroupResponse")]
		ExternalGroupDTO[] FindGroup(string sessionId, string extSource, string groupName);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/ImpersonateUser", ReplyAction = "http://tempuri.org/IDocumentumThunk/ImpersonateUserResponse")]
		string ImpersonateUser(string superUser, string superUserPassword, string repoName, string username);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/CancelCheckout", ReplyAction = "http://tempuri.org/IDocumentumThunk/CancelCheckoutResponse")]
		bool CancelCheckout(string sessionId, string objectId);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/GetFileInfo", ReplyAction = "http://tempuri.org/IDocumentumThunk/GetFileInfoResponse")]
		DocumentumFileInfo GetFileInfo(string sessionId, string objId, string requiredLabel);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/GetVdocObjectId", ReplyAction = "http://tempuri.org/IDocumentumThunk/GetVdocObjectIdResponse")]
		string GetVdocObjectId(string sessionId, string objectId);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/GetFileContent", ReplyAction = "http://tempuri.org/IDocumentumThunk/GetFileContentResponse")]
		FileContentDTO GetFileContent(string sessionId, string extSource, string objId, string docAction, string renditionFormat, string userToCheckPermissionsFor);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/QueueAutoRender", ReplyAction = "http://tempuri.org/IDocumentumThunk/QueueAutoRenderResponse")]
		void QueueAutoRender(string sessionId, string objId, string autorendererName, string renditionEventName, string PDFRenditionRequestMessage);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/AddNoteToObject", ReplyAction = "http://tempuri.org/IDocumentumThunk/AddNoteToObjectResponse")]
		void AddNoteToObject(string sessionId, string objId, byte[] fileData, string contentType, string objectName);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/RemoveNoteFromObject", ReplyAction = "http://tempuri.org/IDocumentumThunk/RemoveNoteFromObjectResponse")]
		bool RemoveNoteFromObject(string sessionId, string objId, string objectName);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/CheckinDocument", ReplyAction = "http://tempuri.org/IDocumentumThunk/CheckinDocumentResponse")]
		string CheckinDocument(string sessionId, string extSource, string objId, int checkinMode, FileContentDTO contents, string extraInfo, string checkInDescription, string setCurrentIfNoLabel);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/LockDocument", ReplyAction = "http://tempuri.org/IDocumentumThunk/LockDocumentResponse")]
		void LockDocument(string sessionId, string objId);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/UpdateExternalInboxReviewItems", ReplyAction = "http://tempuri.org/IDocumentumThunk/UpdateExternalInboxReviewItemsResponse")]
		void UpdateExternalInboxReviewItems(string sessionId, string extSource, int reviewId, string reviewTitle, string reviewStatus, DateTime dueDate, string reviewOwner, int workgroupId, string workgroup, string description, int[] participantSubjectIds, string[] participantFullNames, string[] participantRoles, string[] participantStatuses, string deletedReview, bool includeParticipants, int parentReviewId, string compoundReview);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/DeleteExternalInboxReviewItems", ReplyAction = "http://tempuri.org/IDocumentumThunk/DeleteExternalInboxReviewItemsResponse")]
		void DeleteExternalInboxReviewItems(string sessionId, string extSource, int reviewId);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/HasUserRequiredPermissionOnDocument", ReplyAction = "http://tempuri.org/IDocumentumThunk/HasUserRequiredPermissionOnDocumentResponse")]
		string HasUserRequiredPermissionOnDocument(string sessionId, string objId, string userName, int requiredPermission);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/ListCabinets", ReplyAction = "http://tempuri.org/IDocumentumThunk/ListCabinetsResponse")]
		DocumentumFileInfo[] ListCabinets(string sessionId);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/ListChildren", ReplyAction = "http://tempuri.org/IDocumentumThunk/ListChildrenResponse")]
		DocumentumFileInfo[] ListChildren(string sessionId, string parentNodeValue);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/ListFolders", ReplyAction = "http://tempuri.org/IDocumentumThunk/ListFoldersResponse")]
		DocumentumFileInfo[] ListFolders(string sessionId, string parentNodeValue);

		[OperationContract(Action = "http://tempuri.org/IDocumentumThunk/CreateAuditTrailEntry", ReplyAction = "http://tempuri.org/IDocumentumThunk/CreateAuditTrailEntryResponse")]
		string CreateAuditTrailEntry(string sessionId, string objectId, string eventName, string eventSource, string string1, string string2, string string3, string string4, string string5, string userName);
	}
}
