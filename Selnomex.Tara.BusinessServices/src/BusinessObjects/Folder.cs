/*
 * Folder is a workgroup folder record whose deletion is guarded. DeleteFromDb refuses with a
 * user-facing exception while the folder still holds reviews, documents or child folders, checking
 * them in that order inside the caller's transaction. Only when all three are empty does it hand
 * over to the base delete.
 */
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class Folder : BusinessObject
    {

        public Folder()
        {
            _dtoType = typeof(FolderDTO);
            _recordType = "Folder";
        }

        public override void DeleteFromDb(RdbTransaction trans, LoginContext loginContext)
        {
            ListReviewDTO lrc = new ListReviewDTO();
            lrc.WorkgroupId = WorkgroupId;
            lrc.FolderId = ObjectId;
            // Each check runs on the same transaction as the later delete, so the emptiness tests
            // and the removal see the same state. The first non-empty kind found decides which
            // error code is thrown, and the remaining kinds are not checked.
            if (_businessObjectMgr.BSManager.ReviewManager.ListReviews(trans, 0, lrc).Count != 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.HASREVIEW, 
                    BSResource.BSResource6, null);
            }

            if (_businessObjectMgr.ListDocuments(trans, WorkgroupId, ObjectId).Count != 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.HASDOCUMENT,
                    BSResource.BSResource7, null);
            }

            if (_businessObjectMgr.BSManager.FolderManager.ListFolders(trans, WorkgroupId, ObjectId).Count != 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.HASFOLDER,
                    BSResource.BSResource8, null);
            }

            base.DeleteFromDb(trans, loginContext);
        }


        public int WorkgroupId
        {
            get { return getIntProperty("WorkgroupId");}
            set { setProperty("WorkgroupId", value);}
        }

        public int FolderId
        {
            get { return getIntProperty("FolderId");}
            set { setProperty("FolderId", value);}
        }

        public string Title
        {
            get { return getProperty("Title");}
            set { setProperty("Title", value);}
        }

    }
}
