/*
 * Declares the zone service: permission checks, reading, listing, saving, deleting and completing
 * zones, and managing their roles, versions, checkouts and read-only or allow-comments settings.
 * Zones travel as EditDTO objects, and most members that act on one zone identify it by an edit
 * id. Every member except HasHiddenZones takes an RdbTransaction first, so each call works inside
 * the transaction the caller passes in.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.Zones
{
	public interface IZoneManager
	{
        #region Functions for Zone

		PermissionSet GetDefaultZonePermissionSet(RdbTransaction currenTransaction, int subjectId, int reviewId);
		/// <summary>
		/// defaultPermissionSet has the type that GetDefaultZonePermissionSet returns, and the
		/// result holds one PermissionSet per string key for the given document and modification
		/// count.
		/// </summary>
		Dictionary<string, PermissionSet> GetParagraphZonePermissionSets(RdbTransaction currenTransaction, int subjectId, int reviewId, int documentId, int modificationCount, PermissionSet defaultPermissionSet);
		bool HasDeletedZones(RdbTransaction currentTransaction, int reviewId, int documentId, IEnumerable<int> currentZoneIds);
		/// <summary>
		/// The only Allow check that also takes an isMonitor flag.
		/// </summary>
		bool AllowShowZone(RdbTransaction currentTransaction, int subjectId, int reviewId, int documentId, bool isMonitor);
		bool AllowDoZone(RdbTransaction currentTransaction, int subjectId, int reviewId, int documentId);
		bool AllowZoneActions(RdbTransaction currentTransaction, int subjectId, int reviewId, int documentId);
		bool AllowZoneByReviewAndDocument(RdbTransaction currentTransaction, int subjectId, int reviewId, int documentId);

        EditDTO GetZone(RdbTransaction currentTransaction, int editId);
        XElement GetZoneAsXml(RdbTransaction currentTransaction, int editId, string elementName);
        /// <summary>
        /// Filters by review, document, modification count, subject and update date, whereas
        /// ListZones takes a single ListEditDTO parameter object.
        /// </summary>
        IEnumerable<EditDTO> GetZones(RdbTransaction currentTransaction, int reviewId, int documentId, int modificationCount, int subjectId, System.DateTime updateDate);
        IList<EditDTO> ListZones(RdbTransaction currentTransaction, ListEditDTO param);

		int SaveZone(RdbTransaction currentTransaction, EditDTO editDto);
        /// <summary>
        /// Unlike SaveZone, this also takes the subject id of the allocator for the roles it saves.
        /// </summary>
        int SaveZoneAndRoles(RdbTransaction currentTransaction, EditDTO zone, int allocatorSubjectId);
        void DeleteZone(RdbTransaction currentTransaction, int editId);
		/// <summary>
		/// Takes the same ListEditDTO parameter type as ListZones and RemoveReviewZones.
		/// </summary>
		void DeleteZones(RdbTransaction currentTransaction, ListEditDTO listEditParams);
		void CompleteZone(RdbTransaction currentTransaction, int editId, int callerSubjectId);

		#endregion


		#region Functions for Zone Role

		IList<EditRoleDTO> ListEditRoles(RdbTransaction currentTransaction, ListEditRoleDTO listEditVersionParams);
		IList<ExtendedEditRoleDTO> ListExtendedEditRoles(RdbTransaction currentTransaction, ListExtendedEditRoleDTO listExtendedEditRoleParams);

		EditRoleDTO GetEditRole(RdbTransaction currentTransaction, int editRoleId);
		/// <summary>
		/// Finds a role by edit id and subject id together, instead of by its own role id.
		/// </summary>
		EditRoleDTO GetEditRoleByEditIdAndSubjectId(RdbTransaction currentTransaction, int editId, int subjectId);

		int SaveEditRole(RdbTransaction currentTransaction, EditRoleDTO editRoleDto);

		void DeleteEditRoles(RdbTransaction currentTransaction, ListEditRoleDTO listEditRoleParams);

		#endregion


		#region Functions for Zone Version

		EditVersionDTO GetEditVersion(RdbTransaction currentTransaction, int editVersionId);
		/// <summary>
		/// Keyed by edit id, not by version id as GetEditVersion is.
		/// </summary>
		EditVersionDTO GetLastEditVersion(RdbTransaction currentTransaction, int editId);
		IList<EditVersionDTO> ListEditVersions(RdbTransaction currentTransaction, ListEditVersionDTO listEditVersionParams);

		int SaveEditVersion(RdbTransaction currentTransaction, EditVersionDTO editVersionDto);

		void DeleteEditVersionAndQueue(RdbTransaction currentTransaction, int editVersionId);

		#endregion


		#region --- Internal - For Editing ---

		EditDTO GetEditZone(RdbTransaction currentTransaction, int editId);
		int SaveEditZone(RdbTransaction currentTransaction, EditDTO editDto);
		void RemoveEditZone(RdbTransaction currentTransaction, int editId);
		/// <summary>
		/// Receives a whole set of subject ids at once, plus the allocator's subject id.
		/// </summary>
		void UpdateEditZoneRoles(RdbTransaction currentTransaction, int editId, IEnumerable<int> subjectIds, int allocatorSubjectId);

		#endregion


		#region --- Internal - For Reviewing --- 

		int SaveReviewZone(RdbTransaction currentTransaction, EditDTO editDto);
		void RemoveReviewZone(RdbTransaction currentTransaction, int editId);
		void RemoveReviewZones(RdbTransaction currentTransaction, ListEditDTO listEditParams);
		/// <summary>
		/// Copies an array of zones for one review and subject, with a copyForSubReview flag.
		/// </summary>
		void CopyReviewZones(RdbTransaction currentTransaction, int reviewId, int subjectId, EditDTO[] editsDto, bool copyForSubReview);
		bool IsAllocatedToEditZone(RdbTransaction currentTransaction, int reviewId, int subjectId);

		#endregion


		#region --- Checkouts For Editing ---

		/// <summary>
		/// CheckOutEditZone and IsCheckOutUser pair the edit id with a subject id, while
		/// UncheckOutEditZone, ResetEditZone and IsZoneCheckedOut take only the edit id.
		/// </summary>
		void CheckOutEditZone(RdbTransaction currentTransaction, int editId, int subjectId);
		void UncheckOutEditZone(RdbTransaction currentTransaction, int editId);
		void ResetEditZone(RdbTransaction currentTransaction, int editId);
		bool IsCheckOutUser(RdbTransaction currentTransaction, int editId, int subjectId);
		bool IsZoneCheckedOut(RdbTransaction currentTransaction, int editId);
		bool IsExclusiveContributor(RdbTransaction currentTransaction, int editId, int subjectId);

		#endregion


		#region --- ReadOnly and Allow Comments --- 

		void SaveZoneAsReadOnly(RdbTransaction currentTransaction, int editId, int callerSubjectId);
		void SaveZoneAsAllowComments(RdbTransaction currentTransaction, int editId, int callerSubjectId);

		#endregion

		/// <summary>
		/// Takes a LoginContext and a whole DocumentDTO rather than a transaction and a document
		/// id.
		/// </summary>
		bool HasHiddenZones(LoginContext loginContext, int reviewId, DocumentDTO document);
    }
}
