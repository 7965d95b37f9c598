/*
 * Wraps a Workgroup record and adds a cascading delete that runs in one transaction. The delete
 * first handles the people in the workgroup in one of two modes. License removal clears subjects'
 * current workgroup and their memberships. The plain mode deletes the workgroup's reviews, moves
 * subjects to a given home workgroup and makes sure they are members there. After either mode, the
 * delete removes distribution entries and lists, memberships and review types owned by the
 * workgroup, its license file when that file is recorded against this workgroup, and its review
 * metrics. The workgroup's own row is deleted last. The remaining members are plain field
 * accessors through getProperty and setProperty.
 */
using System.Collections.Generic;
using System.Text;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

using Selnomex.Tara.BusinessServices.Rdb;
using System.Collections;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class Workgroup : BusinessObject
    {
        //---------------------------------------------------------------------
        public Workgroup( ) : base( )
        {
            _dtoType = typeof( WorkgroupDTO );
            _recordType = "Workgroup";
        }


        //---------------------------------------------------------------------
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
        public string DescriptionNote
        {
            get
            {
                return getProperty( "DescriptionNote" );
            }
            set
            {
                setProperty( "DescriptionNote", value );
            }
        }

        //----------------------------------------------------------------------
        public int LicenseId
        {
            get
            {
                return getIntProperty( "LicenseId" );
            }
            set
            {
                setProperty( "LicenseId", value );
            }
        }
        //---------------------------------------------------------------------
        public override void DeleteFromDb( RdbTransaction trans, LoginContext loginContext )
        {
            // The parameterless delete takes the license-removal path; the ids 0 and 1 it passes
            // are not read on that path.
            DeleteFromDb(trans, loginContext, 0, 1, true);
        }   

        //---------------------------------------------------------------------
        public void DeleteFromDb(RdbTransaction trans, LoginContext loginContext, int revertToWorkgroup, int revertToHomeWorkgroup, bool isLicenseRemoval)
        {
            // Same ownership rule as Subject.DeleteFromDb: a null transaction is opened, committed
            // and closed here, while a given one is only used.
            bool transStarted = (trans == null);

            RdbManager rdbManager = _businessObjectMgr.BSManager.RdbManager;

            try
            {
                if ( transStarted )
                {
                    trans = rdbManager.GetTransaction( loginContext );
                }

                // Both branches delete the workgroup's root reviews; they differ in what happens
                // to subjects and their memberships.
                if ( isLicenseRemoval )
                {
                    DeleteWorkgroupAndLicense(trans, loginContext);

                }
                else
                {
                    DeleteWorkgroup(trans, loginContext, revertToHomeWorkgroup, revertToWorkgroup);
                }

                // Entries are deleted before the lists that hold them, then the memberships owned
                // by this workgroup.
                _businessObjectMgr.BSManager.DistListManager.DeleteDistListEntryByOwnerWorkgroupId(trans, this.ObjectId);
                _businessObjectMgr.BSManager.DistListManager.DeleteDistListByOwnerWorkgroupId(trans, ObjectId);
                _businessObjectMgr.BSManager.WorkgroupManager.DeleteWorkgroupMemberByOwnerWorkgroupId(trans, loginContext,this.ObjectId);
               
                // Each review type of this workgroup is deleted through its own DeleteFromDb, in
                // this transaction.
                IList<ReviewType> reviewTypes = _businessObjectMgr.BSManager.ReviewTypeManager.GetListOfReviewType(trans, this.ObjectId);
                foreach ( ReviewType reviewType in reviewTypes )
                {
                    reviewType.DeleteFromDb(trans, loginContext);
                }

                LicenseFileDTO license = _businessObjectMgr.BSManager.LicenseFileManager.GetLicenseFileDto(trans, LicenseId);
                // The license file is removed only when it is recorded against this workgroup; a
                // null lookup, or a file tied to another workgroup, is left alone.
                if ( license != null && license.WorkgroupId == this.ObjectId)
                {
                    _businessObjectMgr.BSManager.LicenseFileManager.DeleteLicenseFile(trans, LicenseId);
                }

                _businessObjectMgr.BSManager.DeleteReviewMetricsByWorkgroupId(trans, loginContext, ObjectId);
                // The workgroup's own row goes last, after every row above that refers to it.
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

        //---------------------------------------------------------------------------
        private void DeleteWorkgroup( RdbTransaction trans, LoginContext loginContext, int revertToHomeWorkgroup, 
            int revertToWorkgroup )
        {
            // Reviews are deleted before any subject is moved.
            DeleteReviews( trans, loginContext );

            UpdateWorkgroupId( trans, revertToHomeWorkgroup );

            IList<Subject> subjectList = _businessObjectMgr.BSManager.WorkgroupManager.GetListOfSubjectsByHomeWorkgroupId(
                trans, this.ObjectId );

            foreach ( Subject subject in subjectList )
            {
                // Each subject homed here is saved with the new home and then made a "Reviewer"
                // member of it unless a membership already exists; a member object that is not in
                // the database counts as missing.
                subject.HomeWorkgroupId = revertToHomeWorkgroup;
                subject.UpdateInDb( trans );

                WorkgroupMember member = _businessObjectMgr.BSManager.WorkgroupManager.GetWorkgroupMember(trans, subject.ObjectId, 
                    revertToHomeWorkgroup);

                if ( member == null || ! member.ExistsInDb )
                {
                    WorkgroupMemberDTO workgroupMemberDto = new WorkgroupMemberDTO
                                                                {
                                                                    SubjectId = subject.ObjectId,
                                                                    WorkgroupId = revertToHomeWorkgroup,
                                                                    WorkgroupRole = "Reviewer"
                                                                };
                    _businessObjectMgr.BSManager.WorkgroupManager.SaveWorkgroupMember( trans, this, workgroupMemberDto,
                                                                                       loginContext );
                }
            }
        }

        //--------------------------------------------------------------------------
        private void UpdateWorkgroupId( RdbTransaction trans, int revertToWorkgroupId )
        {
            // Set everyone who has the deleted workgroup as their current workgroup to the revertToWorkgroupId
            RdbManager rdbManager = _businessObjectMgr.BSManager.RdbManager;

            System.Text.StringBuilder updateBuilder = new StringBuilder();

            // Example: reverting to 5 from workgroup 12 gives "UPDATE T_Subject SET WorkgroupId =
            // 5 WHERE WorkgroupId = 12", a single statement covering every affected subject.
            updateBuilder.Append("UPDATE T_").Append( "Subject" ).Append(" SET ").Append("WorkgroupId").Append(" = ").Append(
                revertToWorkgroupId.ToString() ).Append(" WHERE ").Append("WorkgroupId")
                .Append(" = ").Append(this.ObjectId.ToString());

            rdbManager.UpdateRows(trans, updateBuilder.ToString());
        }

        //--------------------------------------------------------------------------
        private void DeleteWorkgroupAndLicense( RdbTransaction trans, LoginContext loginContext )
        {
            // Before reviews and memberships are removed, one update sets WorkgroupId to 0 for
            // every subject whose current workgroup is this one.
            UpdateWorkgroupId( trans, 0 );

            DeleteReviews(trans, loginContext);

            IList<Subject> subjectList = _businessObjectMgr.BSManager.WorkgroupManager.GetListOfSubjectsByHomeWorkgroupId(
                trans, this.ObjectId );

            
            foreach ( Subject subject in subjectList )
            {
                subject.HomeWorkgroupId = 1; // workgroup 0 workaround
                subject.UpdateInDb( trans );

                // Memberships in every workgroup returned for the subject are deleted, not only
                // the one in this workgroup; a null list leaves the subject's memberships as they
                // are.
                IList workgroups = this._businessObjectMgr.BSManager.WorkgroupManager.ListWorkgroupsForSubject(
                    trans, loginContext, subject.ObjectId, null, true, true, true, null);

                if (workgroups != null)
                {
                    foreach (Workgroup workgroup in workgroups)
                    {
                        WorkgroupMember member = this._businessObjectMgr.BSManager.WorkgroupManager.GetWorkgroupMember(
                            trans, subject.ObjectId, workgroup.ObjectId);

                        _businessObjectMgr.BSManager.WorkgroupManager.DeleteWorkgroupMember(trans, loginContext,
                                                                                            member.ObjectId);

                        // When the subject's current workgroup is the one it just left, the
                        // subject is saved again with WorkgroupId 0.
                        if (subject.WorkgroupId == member.WorkgroupId)
                        {
                            subject.WorkgroupId = 0; // workgroup 0 workaround
                            subject.UpdateInDb(trans);
                        }
                    }
                }
            }
        }

        //--------------------------------------------------------------------------
        private void DeleteReviews( RdbTransaction trans, LoginContext loginContext )
        {
            // Get a list of all the reviews in this workgroup.
            ListReviewDTO options = new ListReviewDTO();
            options.WorkgroupId = this.ObjectId;
            options.ParentReviewId = Review.NO_PARENT; // root reviews.
            options.IncludeDeletedReviews = true; // List ALL the reviews, whether flagged as deleted or not. We want to wipe them all out

            IList <Review> reviews = _businessObjectMgr.BSManager.ReviewManager.ListReviews(trans, 0, options);

            // Each root review is deleted through its own DeleteFromDb in the shared transaction.
            foreach (Review review in reviews )
            {
                 review.DeleteFromDb(trans, loginContext);
            }
        }

        //--------------------------------------------------------------------------
        public string ExtRef
        {
            get
            {
                // Stored as given, with no lowercase copy, unlike SubjectExtSource.SubjectRef.
                return getProperty( "ExtRef" );
            }
            set
            {
                setProperty( "ExtRef", value );
            }
        }

        //--------------------------------------------------------------------------
        public string ExtSource
        {
            get
            {
                return getProperty( "ExtSource" );
            }
            set
            {
                setProperty( "ExtSource", value );
            }
        }

        //--------------------------------------------------------------------------
        public bool IsTaskgroup
        {
            get
            {
                // Read as booleans with getBoolProperty; DeleteFromDb does not read IsTaskgroup,
                // IsPublic or IsAllMonitor.
                return getBoolProperty("IsTaskgroup");
            }
            set
            {
                setProperty("IsTaskgroup", value);
            }
        }

        //--------------------------------------------------------------------------
        public bool IsPublic
        {
            get
            {
                return getBoolProperty("IsPublic");
            }
            set
            {
                setProperty("IsPublic", value);
            }
        }

        //-----------------------------------------------------------------
        public bool IsAllMonitor
        {
            get
            {
                return getBoolProperty("IsAllMonitor");
            }
            set
            {
                setProperty("IsAllMonitor", value);
            }
        }

        //--------------------------------------------------------------------------
        public int ParentWorkgroupId
        {
            get
            {
                // Stored as a plain id; DeleteFromDb does not read it.
                return getIntProperty("ParentWorkgroupId");
            }
            set
            {
                setProperty("ParentWorkgroupId", value);
            }
        }
    }
}
