/*
 * Wraps a WorkgroupMember record, the link between one SubjectId and one WorkgroupId with
 * workgroup and compose role strings. Deleting a member first removes the distribution lists and
 * entries for that subject in that workgroup, then the membership row, in one transaction.
 * Subject.DeleteFromDb and the Workgroup delete path reach this through their own transaction.
 * GetDto turns a null role into an empty string and embeds the subject's DTO when a Subject object
 * is attached.
 */
using System.Collections.Generic;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class WorkgroupMember : BusinessObject
    {
        /// <summary>
        /// Held in a plain field rather than the record, so it is set only through the Subject
        /// property and used only to embed a SubjectDTO in GetDto.
        /// </summary>
        private Subject _subject;
        //---------------------------------------------------------------------
        public WorkgroupMember( ) : base( )
        {
            _dtoType = typeof( WorkgroupMemberDTO );
            _recordType = "WorkgroupMember";
        }

        
        public string WorkgroupName
        {
            get
            {
                return getProperty( "WorkgroupName" );
            }
            set
            {
                setProperty( "WorkgroupName", value );
            }
        }

        //---------------------------------------------------------------------
        public int WorkgroupId
        {
            get
            {
                return getIntProperty( "WorkgroupId" );
            }
            set
            {
                setProperty( "WorkgroupId", value );
            }
        }

        //---------------------------------------------------------------------
        public string WorkgroupRole
        {
            get
            {
                // A null field reads as an empty string; ComposeRole below does the same.
                return getProperty( "WorkgroupRole") ?? "";
            }
            set
            {
                setProperty( "WorkgroupRole", value );
            }
        }
        //---------------------------------------------------------------------
        public string ComposeRole
        {
            get
            {
                return getProperty( "ComposeRole") ?? "";
            }
            set
            {
                setProperty( "ComposeRole", value );
            }
        }
        //---------------------------------------------------------------------
        public int SubjectId
        {
            get
            {
                return getIntProperty( "SubjectId" );
            }
            set
            {
                setProperty( "SubjectId", value );
            }
        }

        //---------------------------------------------------------------------
        public override void DeleteFromDb( RdbTransaction trans, LoginContext loginContext )
        {
           RdbManager  rdbManager  = _businessObjectMgr.BSManager.RdbManager;
            // Subject.DeleteFromDb passes its own transaction, so none is opened here in that
            // case; a null transaction makes this method open, commit and close its own.
            bool transStarted = ( trans == null );

            try
            {
                if ( transStarted )
                {
                    trans = rdbManager.GetTransaction( loginContext );
                }

                // Lists are chosen by this membership's workgroup and subject, then the subject's
                // entries in that workgroup; both are deleted before the membership row.
                IList<DistList> distLists = _businessObjectMgr.BSManager.DistListManager.ListDistLists(trans, WorkgroupId, SubjectId);

                foreach ( DistList distList in distLists )
                {
                    distList.DeleteFromDb(trans,loginContext);
                }

                IList<DistEntry> distEntries = _businessObjectMgr.BSManager.DistListManager.ListDistEntriesBySubject(trans, WorkgroupId, this.SubjectId);

                foreach (DistEntry distEntry in distEntries )
                {
                    distEntry.DeleteFromDb(trans, loginContext);
                }

                base.DeleteFromDb( trans, loginContext );
                if( transStarted )
                {
                    rdbManager.CommitTransaction( trans );
                }
            }
            finally
            {
                if( transStarted )
                {
                    rdbManager.CloseTransaction( trans );
                }
                
            }
        }

        public override object GetDto()
        {
            WorkgroupMemberDTO dto = (WorkgroupMemberDTO)base.GetDto();

            // The DTO gets an empty role when the field is null, matching the WorkgroupRole
            // getter.
            if (( dto.WorkgroupRole == null) )
            {
                dto.WorkgroupRole = "";
            }

            // SubjectDTO stays as the base left it unless a Subject object was attached.
            if (_subject!=null)
            {
                dto.SubjectDTO = (SubjectDTO) this._subject.GetDto();
            }
            return dto;
        }

        public Subject Subject
        {
            get
            {
                return _subject;
            }
            set
            {
                _subject = value;
            }
        }
    }
}
