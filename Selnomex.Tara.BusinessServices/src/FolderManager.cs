/*
 * Lists, reads, saves and deletes folders for a workgroup. The LoginContext overloads call the
 * transaction overloads with a null transaction, and those returning data convert Folder objects
 * to FolderDTOs through BusinessObjectManager. Folders form a tree through each folder's FolderId,
 * which names its containing folder, with Folders.NO_FOLDER marking the top. Saving and deleting
 * first require CREATEREVIEW on the workgroup role or MANAGEFOLDER on the compose role.
 */
using System.Collections.Generic;
using System.Text;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System.Linq;

namespace Selnomex.Tara.BusinessServices {
	public class FolderManager {
		private BSManager _bsMgr;
		private BusinessObjectManager _businessObjectMgr;
		
		public FolderManager(BSManager bsMgr) {
			_bsMgr = bsMgr;
			_businessObjectMgr = bsMgr.BusinessObjectManager;
		}
		
		public FolderDTO[] ListFolders(LoginContext loginContext, int workgroupId, int folderId) {
			IList<Folder> folders = ListFolders((RdbTransaction)null, workgroupId, folderId);
			return BusinessObjectManager.BusinessObjectsToDtos<FolderDTO>(folders).ToArray();
		}
		
		public FolderDTO GetFolder(LoginContext loginContext, int folderId) {
			return (FolderDTO)GetFolder((RdbTransaction)null, folderId).GetDto();
		}

		public FolderDTO[] GetFolderPath(LoginContext loginContext, int folderId) {
			IList<Folder> folderPath = GetFolderPath((RdbTransaction)null, folderId);
			return BusinessObjectManager.BusinessObjectsToDtos<FolderDTO>(folderPath).ToArray();
		}

		/// <summary>
		/// Builds a filter such as "WorkgroupId=5 AND FolderId=3", which returns the folders
		/// directly inside folder 3 of workgroup 5. Both values are ints, so nothing else enters
		/// the filter text.
		/// </summary>
		public IList<Folder> ListFolders(RdbTransaction trans, int workgroupId, int folderId) {
			StringBuilder sb = new StringBuilder();
			sb.Append("WorkgroupId").Append("=").Append(workgroupId)
				.Append(" AND ").Append("FolderId").Append("=").Append(folderId);
			IList<DataAccess.DataRecord> records = _bsMgr.DataStore.GetRecordList(trans, "Folder",  sb.ToString());
			return _businessObjectMgr.RecordListToObjectList<Folder>(records);
		}
		
		public Folder GetFolder(RdbTransaction trans, int folderId) {
			return (Folder)_businessObjectMgr.GetBusinessObject(trans, typeof(Folder), folderId);
		}

		/// <summary>
		/// Walks upward from the given folder. If folder 7 sits in folder 4 and folder 4's FolderId
		/// is NO_FOLDER, the result is [7, 4]: it starts at the given folder and ends at the
		/// top-level one.
		/// </summary>
		public IList<Folder> GetFolderPath(RdbTransaction trans, int folderId) {
			List<Folder> result = new List<Folder>();
			while (true) {
				Folder f = GetFolder(trans, folderId);				
				result.Add(f);				
				folderId = f.FolderId;
				if (folderId == Folders.NO_FOLDER) {
					break;
				}
			}
			return result;
		}

		public int SaveFolder(LoginContext loginContext, FolderDTO dto) {
			// check permissions
			if (!(_bsMgr.HasRequiredPermission(loginContext, "Workgroup", loginContext.WorkgroupRole, "CREATEREVIEW")
				|| _bsMgr.HasRequiredPermission(loginContext, "Workgroup", loginContext.ComposeRole, "MANAGEFOLDER"))) {
					throw new TaraUserException(TaraUserExceptionCode.InsufficientPermission, 
						BSResource.BSResource153, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource154 + dto.Title);
			}
			Folder f;
			// An ObjectId of 0 creates a folder in the caller's workgroup under dto.FolderId. An
			// existing folder keeps its workgroup and parent, and only its title changes.
			if (dto.ObjectId == 0) {
				f = (Folder)_businessObjectMgr.CreateBusinessObject(typeof(Folder));
				f.WorkgroupId = loginContext.WorkgroupId;
				f.FolderId = dto.FolderId;
			}
			else {
				f = GetFolder((RdbTransaction)null, dto.ObjectId);
			}
			f.Title = dto.Title;
			f.UpdateInDb();
			return f.ObjectId;
		}

		/// <summary>
		/// Uses the same permission rule as SaveFolder; the folder is loaded and then deleted with
		/// the caller's context.
		/// </summary>
		public void DeleteFolder(LoginContext loginContext, int folderId) {
			// check permissions
			if (!(_bsMgr.HasRequiredPermission(loginContext, "Workgroup", loginContext.WorkgroupRole, "CREATEREVIEW") 
					|| _bsMgr.HasRequiredPermission(loginContext, "Workgroup", loginContext.ComposeRole, "MANAGEFOLDER"))) {
					throw new TaraUserException(TaraUserExceptionCode.InsufficientPermission, 
						BSResource.BSResource155, BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource156 + folderId);
			}
			GetFolder((RdbTransaction)null, folderId).DeleteFromDb(null, loginContext);
		}
	}

}
