/*
 * Represents a distribution list (title, owning workgroup and owning subject) whose values live in
 * the base property store under DistListDTO keys. Deleting a list first deletes each of its
 * DistEntry records and then the list row, all in one transaction. That transaction is either the
 * caller's or one opened locally and committed only after every delete succeeded.
 */
using System.Collections;
using System.Collections.Generic;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class DistList : BusinessObject
    {
        public DistList() : base()
        {

            _dtoType = typeof(DistListDTO);
            _recordType = DistListDTO.RECORD_TYPE;
        }
        
        public string Title
        {
            set { setProperty(DistListDTO.TITLE, value); }
            get { return getProperty(DistListDTO.TITLE); }
        }

        public int OwnerWorkgroupId
        {
            set { setProperty(DistListDTO.OWNER_WORKGROUP_ID, value); }
            get { return getIntProperty(DistListDTO.OWNER_WORKGROUP_ID); }
        }
        
        public int OwnerSubjectId
        {
            set { setProperty(DistListDTO.OWNER_SUBJECT_ID, value); }
            get { return getIntProperty(DistListDTO.OWNER_SUBJECT_ID); }
        }

        /// <summary>
        /// When trans is null a local transaction is opened, committed at the end and always closed
        /// in finally; a transaction passed in is neither committed nor closed here, so the caller
        /// keeps ownership.
        /// </summary>
        public override void DeleteFromDb(RdbTransaction trans, LoginContext loginContext)
        {
            RdbManager manager = _businessObjectMgr.BSManager.RdbManager;
            //create a transaction if none was given
            bool hasLocalTrans = (trans == null);

            try
            {
                if (hasLocalTrans)
                    trans = manager.GetTransaction(loginContext);

                // Entries are fetched and removed before the list row so no entry outlives its
                // list within this transaction.
                IList<DistEntry> entryList = _businessObjectMgr.ListDistEntries(loginContext, trans, ObjectId, true, ObjectType.WORKGROUP, 0, "");

                foreach(DistEntry distEntry in entryList)
                {
                    distEntry.DeleteFromDb(trans, loginContext);
                }
               
                // Commit is reached only when every entry delete and the base delete returned; an
                // exception skips it and finally just closes the local transaction.
                base.DeleteFromDb(trans, loginContext);
                if (hasLocalTrans)
                    manager.CommitTransaction(trans);
            }
            finally
            {
                if (hasLocalTrans)
                    manager.CloseTransaction(trans);
            }
        }
    }
}
