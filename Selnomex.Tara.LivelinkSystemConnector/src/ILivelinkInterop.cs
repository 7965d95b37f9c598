/*
 * Declares the operations the connector performs against a Livelink server: user and workgroup
 * lookup, document and version retrieval, reservation and version creation, and browsing of the
 * node tree. Every member takes the target LivelinkServer, and all but LoginUser also take an
 * AbstractLivelinkInteropSession. A session from LoginUser or ImpersonateUser is therefore needed
 * before any other call. Content is not returned; it is written into a BinaryWriter that the
 * caller supplies and keeps.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.LivelinkSystemConnector
{
	public interface ILivelinkInterop
	{
		//user and workgroup management
		AbstractLivelinkInteropSession LoginUser(LivelinkServer server, string username, string password);
		ExternalUserDTO GetUser(LivelinkServer server, string extRef, AbstractLivelinkInteropSession session);
		ExternalUserDTO[] GetAllUsers(LivelinkServer server, AbstractLivelinkInteropSession session);
		/// <summary>
		/// Derives a session for the named user from an existing session passed as sysadminSession,
		/// so callers can act as another user without that user's password.
		/// </summary>
		AbstractLivelinkInteropSession ImpersonateUser(LivelinkServer server, AbstractLivelinkInteropSession sysadminSession, string userName);
		ExternalGroupDTO GetWorkgroupByReference(LivelinkServer server, AbstractLivelinkInteropSession session, string extRef);
		ExternalGroupDTO[] GetAllWorkgroups(LivelinkServer server, AbstractLivelinkInteropSession session);
        ExternalGroupMemberDTO[] GetWorkgroupMembers(LivelinkServer server, AbstractLivelinkInteropSession session, string extRef);

		//basic document operations
        FileContentDTO GetFileInfo(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, int versionId);
		void GetVersionContent(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, int versionId, System.IO.BinaryWriter bw);
        /// <summary>
        /// Writes the rendition bytes to bw, and contents is passed by reference so an
        /// implementation can fill in or replace the caller's file metadata.
        /// </summary>
        void GetRenditionContent(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, int versionId, System.IO.BinaryWriter bw, string renditionFormat, ref FileContentDTO contents);

		//document editing
		void ReserveDocument(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, string lockingUserExtRef);
        bool CancelReserve(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, string extRef, bool throwExceptionOnFail);
		long CreateVersion(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, string userSubjectRef, string filePath, string extRef, string title);
		void AddVersionComment(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, string commitComment, string extRef, string title);

		//packager imports
		LivelinkDocument[] GetRootNodes(LivelinkServer server, AbstractLivelinkInteropSession session);
		LivelinkDocument[] ListChildren(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId);

		//detailed processing
		LivelinkDocument GetDocumentInfo(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId);
		LivelinkDocument GetVersion(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, int versionId);
		System.Collections.SortedList GetDocumentVersionList(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId);
        LivelinkRendition[] GetRenditionsForDocument(LivelinkServer server, AbstractLivelinkInteropSession session, int volumeId, int objectId, int versionId);

		//misc
		void RefreshToken(LivelinkServer server, ref AbstractLivelinkInteropSession session);
	}
}
