/*
 * Wraps a Subject record, a user, whose fields are read and written by name through the base
 * class's getProperty and setProperty. It adds a cascading delete that runs in one transaction.
 * That delete removes the subject's workgroup memberships, refuses to go on while reviews,
 * comments or participant rows still refer to the subject, clears its queue entries and login
 * sources, and then deletes its own row. Login sources are held in memory in SubjectExtSources;
 * GetDto copies them into the DTO, and the lookups find one by source name.
 */
using System;
using System.Collections.Generic;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;

using System.Globalization;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class Subject : BusinessObject
    {
        public const string TABLE_NAME = "Subject";

        public string _connectorName;

        //---------------------------------------------------------------------
        public Subject( ) : base( )
        {
            // The base class builds DTOs of this type and addresses records by this name; GetDto's
            // cast to SubjectDTO depends on it.
            _dtoType = typeof( SubjectDTO );
            _recordType = "Subject";
        }

        //---------------------------------------------------------------------
        public static Subject FromDataRecord( IBusinessObjectManager businessObjectManager, DataRecord record )
        {
            Subject instance = new Subject();
            instance.init( businessObjectManager, record );

            return instance;
        }

        //---------------------------------------------------------------------
        public override void DeleteFromDb( RdbTransaction trans, LoginContext loginContext )
        {
            // Transaction ownership: if the caller passes null, this method opens, commits and
            // closes its own transaction; otherwise it uses the caller's and leaves commit and
            // close to the caller.
            bool transStarted = ( trans == null );

            RdbManager rdbManager = _businessObjectMgr.BSManager.RdbManager;

            try
            {
                if( transStarted )
                {
                    trans = rdbManager.GetTransaction( loginContext );
                }

                // A plain numeric filter; for example, ObjectId 42 gives "subjectid=42".
                string where = "subjectid=" + ObjectId;

                IList <DataRecord > records = _businessObjectMgr.BSManager.DataStore.GetRecordList( trans, "WorkgroupMember", where );
               

                // Memberships are deleted through WorkgroupMember.DeleteFromDb, so each one also
                // removes its distribution lists and entries in this transaction.
                foreach( DataRecord record in records )
                {
                    WorkgroupMember workgroupMember = new WorkgroupMember();
                    workgroupMember.init( _businessObjectMgr.BSManager.BusinessObjectManager, record );

                    workgroupMember.DeleteFromDb( trans, loginContext );
                }

                // The first row found throws and stops the delete before queue entries, login
                // sources or the subject row are touched. When this method opened the transaction,
                // the commit is skipped, even though the memberships above were already deleted in
                // it.
                CheckIfSubjectExists( trans, "Review", "OwnerId", BSResource.BSResource15 );
                CheckIfSubjectExists( trans, "Comment", "SubjectId", BSResource.BSResource16);
                CheckIfSubjectExists( trans, "Participant", "SubjectId", BSResource.BSResource17);

                // Queue entries for this subject are removed inside the same transaction.
                this._businessObjectMgr.BSManager.QueueManager.DeleteSubject(trans, this.ObjectId);

                where = "subjectid=" + ObjectId;

                records = _businessObjectMgr.BSManager.DataStore.GetRecordList( trans, "SubjectExtSource", where );

                // A login source whose source is the native one also deletes its native-user
                // record; see SubjectExtSource.DeleteFromDb.
                foreach ( DataRecord record in records )
                {
                    SubjectExtSource sourceExt = new SubjectExtSource();
                    sourceExt.init( _businessObjectMgr.BSManager.BusinessObjectManager, record );

                    sourceExt.DeleteFromDb( trans, loginContext );
                }
                // The subject's own row goes last, after every dependent row above.
                base.DeleteFromDb( trans, loginContext );

                // The commit is reached only when no earlier step threw.
                if( transStarted )
                {
                    rdbManager.CommitTransaction( trans );
                }
            }
            finally
            {
                // Runs on success and on failure, but closes only a transaction this method
                // opened.
                if( transStarted )
                {
                    rdbManager.CloseTransaction( trans );
                }
            }
        }

        //----------------------------------------------------------------------
        protected void CheckIfSubjectExists( RdbTransaction trans, string recordType, string fieldName, string errorMessage)
        {
            // Example: recordType "Comment", fieldName "SubjectId" and ObjectId 42 check table
            // T_Comment with "SubjectId=42"; any match throws a BusinessRulesViolation whose
            // detail text names the table and column.
            if ( _businessObjectMgr.BSManager.RdbManager.RowExists( trans, "T_" + recordType,fieldName + "=" + ObjectId ))
            {   
                throw new TaraUserException( TaraUserExceptionCode.BusinessRulesViolation, BSResource.BSResource19 + errorMessage, 
                    BSResource.BSResource20 + ObjectId.ToString( ) + BSResource.BSResource21 + " T_" + recordType + "." + fieldName);
            }
        }

        //---------------------------------------------------------------------
        public SubjectExtSource[] SubjectExtSources 
        {
            // A plain auto-property, not a record field; GetDto and the lookups below treat null
            // and an empty array alike as having no sources.
            get;
            set;
        }

        //---------------------------------------------------------------------
        public int WorkgroupId
        {
            get
            {
                // The current workgroup, separate from HomeWorkgroupId; deleting a Workgroup can
                // rewrite both.
                return getIntProperty( "WorkgroupId" );
            }
            set
            {
                setProperty( "WorkgroupId", value );
            }
        }
        //---------------------------------------------------------------------
        public string MailAddress
        {
            get
            {
                return getProperty( "MailAddress" );
            }
            set
            {
                // Writes two fields, the address as given and an invariant-culture lowercase copy;
                // a null value throws on ToLower after the first field is already written.
                setProperty( "MailAddress", value );
              
                //MailAddressL, keep it lowercase
                setProperty("MailAddressL", value.ToLower(CultureInfo.InvariantCulture));
            }
        }

        //---------------------------------------------------------------------
        public string MailAddressL
        {
            get
            {
                // Read-only here; in this class only the MailAddress setter writes it.
                return getProperty("MailAddressL");//SetUsingReflection
            }            
        }

        //---------------------------------------------------------------------
        public DateTime LastLoginDate
        {
            get
            {
                return getDateTimeProperty( "LastLoginDate" );
            }
            set
            {
                setProperty( "LastLoginDate", value );
            }
        }

        //---------------------------------------------------------------------
        public string FullName
        {
            get
            {
                return getProperty( "FullName" );
            }
            set
            {
                setProperty( "FullName", value );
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

        //---------------------------------------------------------------------

        public bool LicenseAgreed
        {
            get
            {
                return getBoolProperty( "LicenseAgreed" );
            }
            set
            {
                setProperty( "LicenseAgreed", value );
            }
        }

        //---------------------------------------------------------------------
        public string CultureName
        {
            get
            {
                return getProperty( "CultureName" );
            }

            set
            {
                setProperty( "CultureName", value );
            }
        }


        //---------------------------------------------------------------------
        public string SystemRole
        {
            get
            {
                return getProperty( "SystemRole" );
            }
            set
            {
                setProperty( "SystemRole", value );
            }
        }

        //---------------------------------------------------------------------
        public string UserType
        {
            get
            {
                return getProperty( "UserType" );
            }
            set
            {
                setProperty( "UserType", value);
            }
        }

        //---------------------------------------------------------------------
        public bool Active
        {
            get
            {
                return getBoolProperty( "Active" );
            }
            set
            {
                setProperty( "Active", value );
            }
        }
        
        public override object GetDto()
        {
            // The LoginSources of the base DTO are replaced only when SubjectExtSources is
            // non-null; an empty array yields an empty LoginSources.
            SubjectDTO dto = (SubjectDTO) base.GetDto();

            if (this.SubjectExtSources != null)
            {
                dto.LoginSources =  BusinessObjectManager.BusinessObjectsToDtos<SubjectExtSourceDTO>(this.SubjectExtSources).ToArray();
            }

            return dto;
        }

        //---------------------------------------------------------------------
        public int HomeWorkgroupId
        {
            get
            {
                return getIntProperty("HomeWorkgroupId");
            }
            set
            {
                setProperty("HomeWorkgroupId", value);
            }
        }

        

        public SubjectExtSource GetFirstSubjectExtSource(string extSource)
        {
            // Null or empty sources return null without scanning.
            if (!HasAnyExtSources)
            {
                return null;
            }

            // Compares case-insensitively with the invariant culture; among duplicates the first
            // in array order wins, and no match gives null.
            return this.SubjectExtSources.FirstOrDefault(subjectExtSource => string.Compare(subjectExtSource.ExtSource, extSource, true, CultureInfo.InvariantCulture) == 0);
        }


        public SubjectExtSource NativeExtSource
        {
            get
            {
                // Looks up the native login by this fixed source name; null when the subject has
                // no such source.
                return GetFirstSubjectExtSource("SelleTra:NativeUser");
            }
        }

        public bool HasAnyExtSources
        {
            get
            {
                return this.SubjectExtSources != null && this.SubjectExtSources.Length != 0;
            }
        }

    }
}
