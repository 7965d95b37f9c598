using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ReviewTypes;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices
{
    public class ReviewTypeManager
    {
        private RdbManager _rdbMgr;
        private ConfigManager _configMgr;
        private BSManager _bsMgr = null;

        public ReviewTypeManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
            _rdbMgr = _bsMgr.RdbManager;
            _configMgr = _bsMgr.ConfigManager;
        }

        #region tranasaction based internal methods
        /// <summary>
        /// Loads one review type by its object id through the shared business-object loader, using
        /// the given transaction or null; the other methods pass null when they have no open
        /// transaction.
        /// </summary>
        internal ReviewType GetReviewType(RdbTransaction trans, int objectId)
        {
            return (ReviewType)_bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(ReviewType), objectId);
        }

        /// <summary>
        /// Matches only the exact name within one workgroup, so the same name in another workgroup
        /// does not count. The name goes through AddQuotes before it is put into the filter text;
        /// any matching row gives true.
        /// </summary>
        private bool IsReviewTypeNameExists(RdbTransaction trans, string reviewTypeName, int workgroupId)
        {
           var filter = $" WorkgroupId = {workgroupId} AND ReviewTypeName = {_rdbMgr.AddQuotes(reviewTypeName)} ";

            IList<ReviewType> reviewTypeList =
                _bsMgr.BusinessObjectManager.GetObjectList<ReviewType>(trans, "ReviewType",null, null, filter, null);
            return reviewTypeList.Count > 0;
        }

        /// <summary>
        /// Returns every review type of the workgroup, parents and children alike, as a flat list;
        /// only DeleteListOfReviewType uses it.
        /// </summary>
        private IList<ReviewType> GetTreeOfReviewType(RdbTransaction trans, int workgroupId)
        {
            return _bsMgr.BusinessObjectManager.GetObjectList<ReviewType>(trans, "ReviewType",
                null,
                null, "WorkgroupId = " + workgroupId, null);
        }

        /// <summary>
        /// Lists review types which are not children
        /// </summary>
        public IList<ReviewType> GetListOfReviewType(RdbTransaction trans, int workgroupId)
        {
            // Keeps a type only when its parent id is not the id of a type in this same workgroup.
            // Example: workgroup 5 holds type 10 with parent 0 and type 11 with parent 10; the
            // subquery yields {10, 11}, so 10 passes and 11 drops out.
            var filter = string.Concat("WorkgroupId = ", workgroupId,
                " AND ParentReviewTypeId NOT IN (SELECT ObjectId FROM T_ReviewType WHERE WorkgroupId = ",
                workgroupId, ")");
            
            return _bsMgr.BusinessObjectManager.GetObjectList<ReviewType>(trans, "ReviewType",
                null,
                null, filter, null);
        }
        
        /// <summary>
        /// Lists all review types of a workgroup
        /// </summary>
        public IList<ReviewType> GetAllListOfReviewType(RdbTransaction trans, int workgroupId, bool isEnabledOnly = false)
        {
            // The enabled filter compares with 1 because SetReviewType stores IsEnabled as the
            // integer form of the DTO's boolean.
            var filter = $"WorkgroupId = {workgroupId}";
            if(isEnabledOnly)
            {
                filter += " AND IsEnabled = 1";
            }
               
            return _bsMgr.BusinessObjectManager.GetObjectList<ReviewType>(trans, "ReviewType",
                null, null, filter, null);
        }

        /// <summary>
        /// Direct children only, limited to the given workgroup; grandchildren are not followed.
        /// </summary>
        private IList<ReviewType> GetListOfChildReviewType(RdbTransaction trans, int reviewTypeId,
            int workgroupId)
        {
            var filter = string.Concat("WorkgroupId = ", workgroupId, " AND ParentReviewTypeId = ", reviewTypeId);
            return
                _bsMgr.BusinessObjectManager.GetObjectList<ReviewType>(trans, "ReviewType",
                    null,
                    null, filter, null);
        }

        /// <summary>
        /// Unlike the overload above, this matches children in any workgroup, so
        /// HasAssociatedChildReviewType also counts children that belong to other workgroups.
        /// </summary>
        private IList<ReviewType> GetListOfChildReviewType(RdbTransaction trans, int reviewTypeId)
        {
            var filter = string.Concat("ParentReviewTypeId = ", reviewTypeId);
            return _bsMgr.BusinessObjectManager.GetObjectList<ReviewType>(trans, "ReviewType",
                null,
                null, filter, null);
        }

        /// <summary>
        /// Ids in the system list are refused with an exception before anything is loaded. A
        /// failure inside DeleteFromDb turns into a false result instead of an exception; the
        /// outcome of the transaction is left to the caller.
        /// </summary>
        private bool DeleteReviewType(RdbTransaction trans, Selnomex.Tara.BSInterface.LoginContext loginContext,int objectId)
        {
            if (BSInterface.ReviewTypes.Constants.SystemReviewTypeIds.Contains(objectId))
            {
                throw new TaraException(ReviewTypeResource.ReviewTypeCannotBeDeleted);
            }

            var objReviewType = GetReviewType(trans, objectId);
            try
            {
                objReviewType.DeleteFromDb(trans, loginContext);
            }
            catch (Exception )
            {
                return false;
            }
            return true;
        }
        #endregion
        
        public string GetReviewTypeName(int objectId)
        {
            // Ids of zero or less return null without a database lookup.
            if (objectId <= 0) return null;

            var reviewType = GetReviewType(null, objectId);
            return reviewType.ReviewTypeName;
        }

        public string GetReviewFlowByReviewType(int objectId)
        {
            if (objectId <= 0) return null;
            
            var reviewType = GetReviewType(null, objectId);
            return reviewType.ReviewFlow;
        }
        
        #region transactionless service methods as in business services interface
        public ReviewTypeDTO GetReviewType(Selnomex.Tara.BSInterface.LoginContext loginContext, int objectId,
            int workgroupId)
        {
            // Ids of zero or less return null before any permission check or lookup.
            if (objectId <= 0) return null;

            //objectId is needed to derive workgroup id: the review type's own, unless it is the given workgroup or one of
            //its ancestors, whose review types the given workgroup uses.
            var listDao = GetReviewType(null, objectId);
            // Example: the type belongs to workgroup 3 and the caller passes 7. If 7 exists and 3
            // is among its ancestors, 7 is kept; if 7 does not exist, is zero or less, or has no
            // such ancestor, the check below runs against 3. If the type is not found, the given
            // id is kept.
            if (listDao != null && listDao.WorkgroupId != workgroupId && (workgroupId <= 0
                || _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId) == null
                || !_bsMgr.WorkgroupManager.GetWorkgroupAncestors(loginContext, workgroupId, true).Any(w => w.ObjectId == listDao.WorkgroupId)))
            {
                workgroupId = listDao.WorkgroupId;
            }
            
            // Access is granted to system admins, to admins of the chosen workgroup, or to members
            // whose role in it carries the AUTHOR permission; everyone else gets an
            // authentication-failed exception.
            var workgroupMemberDto = _bsMgr.GetWorkgroupMember(loginContext, loginContext.SubjectId, workgroupId);
            var hasPermission = false;
            if(workgroupMemberDto != null)
            {
                hasPermission = _bsMgr.HasRequiredPermission(loginContext, "Workgroup", workgroupMemberDto.WorkgroupRole, "AUTHOR");
            }
            
            if(!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) && !hasPermission)
            {
                throw new TaraUserException(TaraUserExceptionCode.AuthenticationFailed,
                    BSResource.BSResource241,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource242 + workgroupId);
            }

            // The type is loaded a second time after the check, and a missing type gives null
            // instead of a DTO.
            var reviewType = GetReviewType(null, objectId);
            if (reviewType == null) return null;
            return (ReviewTypeDTO) reviewType.GetDto();
        }

        public bool IsReviewTypeNameExists(Selnomex.Tara.BSInterface.LoginContext loginContext, string reviewTypeName, int workgroupId)
        {
            // Only system admins and admins of the given workgroup may ask; the query itself runs
            // without a transaction.
            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId))
                throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions,
                       BSResource.BSResource284,
                       BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285);

            return IsReviewTypeNameExists((RdbTransaction)null, reviewTypeName, workgroupId);
        }

        public ReviewTypeDTO[] GetListOfReviewType(Selnomex.Tara.BSInterface.LoginContext loginContext, int workgroupId)
        {
            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId))
                throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions,
                       BSResource.BSResource284,
                       BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285+
                       "object ID = "+workgroupId);

            // Converts the top-level types found for the workgroup into DTOs, keeping their order.
            var reviewList = GetListOfReviewType((RdbTransaction)null, workgroupId);
            return BusinessObjects.BusinessObjectManager.BusinessObjectsToDtos<ReviewTypeDTO>(reviewList).ToArray();
        }

        public ReviewTypeDTO[] GetListOfChildReviewType(Selnomex.Tara.BSInterface.LoginContext loginContext, int reviewTypeId)
        {
            var workgroupId = 0;
            // The review type's own workgroup decides the admin check. If the type cannot be
            // found, workgroupId stays 0 and that value is both checked and used as the filter.
            ReviewTypeDTO reviewTypeDto = _bsMgr.GetReviewType(loginContext, reviewTypeId);
            if (reviewTypeDto != null)
            {
                workgroupId = reviewTypeDto.WorkgroupId;
            }

            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId))
                throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions,
                       BSResource.BSResource284,
                       BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285+ "object ID = " + reviewTypeId);

            var reviewList = GetListOfChildReviewType(null, reviewTypeId, workgroupId);
            return BusinessObjects.BusinessObjectManager.BusinessObjectsToDtos<ReviewTypeDTO>(reviewList).ToArray();
        }
        
        public ReviewTypeDTO SetReviewType(Selnomex.Tara.BSInterface.LoginContext loginContext, ReviewTypeDTO reviewTypeDTO)
        {
            // Permission is checked against the workgroup named in the incoming DTO, before any
            // transaction is opened.
            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, reviewTypeDTO.WorkgroupId))
                throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions,
                       BSResource.BSResource284,
                       BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + "object ID = " + reviewTypeDTO.ObjectId);

            RdbTransaction trans = null;
            try
            {
                trans = _rdbMgr.GetTransaction(loginContext);

                ReviewType reviewTypeDao;
                // An object id of 0 means a new review type; any other id loads the existing row
                // inside the transaction.
                if (reviewTypeDTO.ObjectId == 0)
                {
                    reviewTypeDao =
                        (ReviewType) _bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(ReviewType));
                }
                else
                {
                    reviewTypeDao = GetReviewType(trans, reviewTypeDTO.ObjectId);
                }

                reviewTypeDao.ReviewTypeName = reviewTypeDTO.ReviewTypeName;
                reviewTypeDao.ParentReviewTypeId = reviewTypeDTO.ParentReviewTypeId;
                reviewTypeDao.ReviewTypeDescription = reviewTypeDTO.ReviewTypeDescription;
                reviewTypeDao.ReviewFlow = reviewTypeDTO.ReviewFlow; 
                // The boolean flag is stored as 1 or 0, which is the value the IsEnabled = 1
                // filter in GetAllListOfReviewType expects.
                reviewTypeDao.IsEnabled = Convert.ToInt32(reviewTypeDTO.IsReviewTypeEnabled);

                // A workgroup id of 0 leaves the stored workgroup unchanged, so an update can
                // leave it out.
                if(reviewTypeDTO.WorkgroupId != 0)
                {
                    reviewTypeDao.WorkgroupId = reviewTypeDTO.WorkgroupId;
                }

                reviewTypeDao.UpdateInDb();
                // Copying the id back gives callers the id that the save assigned to a new review
                // type.
                reviewTypeDTO.ObjectId = reviewTypeDao.ObjectId;

                // Configuration overrides need the saved object id, so they run after the save and
                // inside the same transaction as the commit.
                _configMgr.OverrideReviewTypeConfigurations(trans, loginContext, reviewTypeDao.ObjectId);

                _bsMgr.RdbManager.CommitTransaction(trans);

                return reviewTypeDTO;
            }
            finally
            {
                // The transaction is closed whether or not the commit was reached; exceptions
                // still propagate to the caller.
                if(trans != null)
                    _rdbMgr.CloseTransaction(trans);
            }
        }

        public bool HasAssociatedChildReviewType(Selnomex.Tara.BSInterface.LoginContext loginContext, int reviewTypeId)
        {
            var workgroupId = 0;
            // The type's workgroup only drives the admin check; if the type is missing, the check
            // runs against workgroup 0.
            ReviewTypeDTO reviewTypeDto = _bsMgr.GetReviewType(loginContext, reviewTypeId);
            if (reviewTypeDto != null)
            {
                workgroupId = reviewTypeDto.WorkgroupId;
            }

            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId))
                throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions,
                       BSResource.BSResource284,
                       BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + "object ID = " + reviewTypeId);

            // Counts children in every workgroup, not just the parent's; one child is enough to
            // return true.
            var reviewList = GetListOfChildReviewType((RdbTransaction)null, reviewTypeId);
            var listOfReviewTypeDto = BusinessObjects.BusinessObjectManager.BusinessObjectsToDtos<ReviewTypeDTO>(reviewList);
            return listOfReviewTypeDto.Any();
        }

        public bool DeleteReviewType(Selnomex.Tara.BSInterface.LoginContext loginContext,int objectId)
        {
            // A missing review type skips the workgroup-admin part of the check, so only the later
            // steps decide the outcome.
            ReviewTypeDTO dto = _bsMgr.GetReviewType(loginContext, objectId);
            if (!_bsMgr.AuthorizationManager.IsSysAdmin(loginContext) && dto != null && !_bsMgr.IsWorkgroupAdmin(loginContext, dto.WorkgroupId))
            {
                throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions,
                       BSResource.BSResource284,
                       BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + "object ID = " + objectId);
            }

            // Guards run in order: children first, then existing reviews that use the type; either
            // one stops the delete before a transaction is opened.
            if (_bsMgr.HasAssociatedChildReviewType(loginContext, objectId))
            {
                throw new TaraException(ReviewTypeResource.ReviewTypeCannotBeDeleted +
                                        "\n" + ReviewTypeResource.ReviewTypeContainChildReviewType + "\nReview Type ID = " + objectId);
            }

            if(_bsMgr.ReviewManager.GetReviewByReviewType(loginContext, objectId))
            {
                throw new TaraException(ReviewTypeResource.ReviewTypeCannotBeDeleted +
                                        "\n" + ReviewTypeResource.ReviewTypeAssociatedWithReview + "\nReview Type ID = " + objectId);
            }

            var trans = _rdbMgr.GetTransaction(loginContext);
            bool success;

            try
            {
                // Any exception here, including the system-id refusal from the private overload,
                // is replaced by the generic failed-to-delete message.
                success = DeleteReviewType(trans, loginContext, objectId);
                _rdbMgr.CommitTransaction(trans);
            }
            catch(Exception )
            {
                throw new TaraException(ReviewTypeResource.FailedToDeleteReviewType);
            }
            finally
            {
                // The transaction is always closed, whether or not the commit ran.
                _rdbMgr.CloseTransaction(trans);
            }

            return success;
        }

        /// <summary>
        /// Works inside the caller's transaction and neither commits nor closes it, so the caller
        /// owns the outcome. Only system admins pass, and no child or review checks are made before
        /// each type is deleted.
        /// </summary>
        public bool DeleteListOfReviewType(RdbTransaction trans, Selnomex.Tara.BSInterface.LoginContext loginContext,int workgroupId)
        {
            if (!_bsMgr.AuthorizationManager.IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.InsufficientPermissions,
                       BSResource.BSResource284,
                       BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource285 + "object ID = " + workgroupId);
            }
            
            try
            {
                var success = false;
                var reviewList = GetTreeOfReviewType(trans, workgroupId);
                // A workgroup with no review types counts as success without deleting anything.
                if(reviewList.Count == 0)
                    return true;

                foreach (var reviewType in reviewList)
                {
                    success = DeleteReviewType(trans, loginContext,reviewType.ObjectId);
                }
                return success;
            }
            catch(Exception )
            {
                // Every exception, including a refused system type, surfaces as the same
                // cannot-be-deleted message.
                throw new TaraException(ReviewTypeResource.ReviewTypeCannotBeDeleted);
            }
        }

        /// <summary>
        /// Builds the chain root first by walking parent ids up to a parent of zero or less.
        /// Example: type 12 with parent 8, whose parent is 0, gives [8, 12].
        /// </summary>
        public ReviewTypeDTO[] GetReviewTypeAncestors(Selnomex.Tara.BSInterface.LoginContext loginContext, int reviewTypeId)
        {
            var listOfReviewType = new List<ReviewTypeDTO>();

            var reviewType = GetReviewType(null, reviewTypeId);
            listOfReviewType.Add((ReviewTypeDTO) reviewType.GetDto());
            while(reviewType.ParentReviewTypeId > 0)
            {
                reviewType = GetReviewType(null, reviewType.ParentReviewTypeId);
                // Inserting at index 0 puts each parent in front of its child, so the requested
                // type ends up last.
                listOfReviewType.Insert(0,(ReviewTypeDTO) reviewType.GetDto());
            }

            return listOfReviewType.ToArray();
        }

        public ReviewTypeDTO[] ListAllReviewTypes( Selnomex.Tara.BSInterface.LoginContext loginContext, int workgroupId, bool isEnabledOnly = false )
        {    
            // Lists the workgroup's own types at every level of the tree, optionally only the
            // enabled ones; no permission check is made here.
            IList<ReviewType> reviewTypeList = GetAllListOfReviewType( null, workgroupId, isEnabledOnly);
            return BusinessObjectManager.BusinessObjectsToDtos<ReviewTypeDTO>(reviewTypeList).ToArray();
        }
        #endregion

        public ReviewTypeDTO[] ListAllAncestorReviewTypes( Selnomex.Tara.BSInterface.LoginContext loginContext, int workgroupId, bool isEnabledOnly = false )
        {
            // A member needs a role with the AUTHOR permission. A non-member is let in when the
            // workgroup is a task group; system and workgroup admins pass either way.
            var workgroupMemberDto = _bsMgr.GetWorkgroupMember(loginContext, loginContext.SubjectId, workgroupId);
            var hasPermission = false;
            var workgroupDto = _bsMgr.GetWorkgroup(loginContext, workgroupId);
            if (workgroupMemberDto != null)
            {
                hasPermission = _bsMgr.HasRequiredPermission(loginContext, "Workgroup", workgroupMemberDto.WorkgroupRole, "AUTHOR");
            }
            else if (workgroupDto != null && workgroupDto.IsTaskgroup)
            {
                hasPermission = true;
            }

            if (!_bsMgr.IsSysAdmin(loginContext) && !_bsMgr.IsWorkgroupAdmin(loginContext, workgroupId) && !hasPermission)
            {
                throw new TaraUserException(TaraUserExceptionCode.AuthenticationFailed,
                    BSResource.BSResource241,
                    BSResource.BSResource52 + loginContext.SubjectId + BSResource.BSResource242 + workgroupId);
            }

            var reviewTypeList = new List<ReviewTypeDTO>();
            // Types are appended one workgroup at a time in the order the ancestor list is
            // returned, so the result is grouped by workgroup, with each group in
            // ListAllReviewTypes order.
            var listOfWorkgroupAncestor = _bsMgr.WorkgroupManager.GetWorkgroupAncestors(loginContext, workgroupId, true);
            foreach(var dto in listOfWorkgroupAncestor)
            {
                var listReviewTypeOfWorkgroup =  ListAllReviewTypes( loginContext, dto.ObjectId, isEnabledOnly ).ToList();

                foreach(var reviewType in listReviewTypeOfWorkgroup)
                {
                    reviewTypeList.Add(reviewType);
                }
            }

            return reviewTypeList.ToArray();
        }
    }
}
