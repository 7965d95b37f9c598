/*
 * Wraps a SubjectExtSource record, which ties a subject by SubjectId to an external login source
 * through ExtSource, ExtRef and SubjectRef. Every SubjectRef assignment also stores a lowercase
 * copy in SubjectRefL. Deleting a row whose source is the native one first deletes the matching
 * native-user record, found by SubjectRef, and then the row itself, all in the caller's
 * transaction.
 */
using System;
using System.Globalization;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.DataAccess;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class SubjectExtSource : BusinessObject
    {
        //---------------------------------------------------------------------
        public SubjectExtSource( ) : base( )
        {
            _dtoType = typeof( SubjectExtSourceDTO );
            _recordType = "SubjectExtSource";
        }

        //---------------------------------------------------------------------
        public virtual string SubjectRef
        {
            get 
            {
                return getProperty( "SubjectRef" );
            }
            set
            {
                // Keeps SubjectRefL in step with each assignment; a null value throws on ToLower
                // after SubjectRef is already written.
                setProperty("SubjectRef", value);
                // keep it lowercase
                setProperty("SubjectRefL", value.ToLower(CultureInfo.InvariantCulture));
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
        public override void DeleteFromDb(Selnomex.Tara.BusinessServices.Rdb.RdbTransaction trans, LoginContext loginContext)
        {
            // This is an ordinal, case-sensitive comparison, unlike the case-insensitive lookup in
            // Subject.GetFirstSubjectExtSource. The native user is deleted before this row, using
            // the transaction passed in.
            if ( this.ExtSource.Equals( "SelleTra:NativeUser" ) )
            {
                BusinessObjects.NativeUser nativeUser = this._businessObjectMgr.BSManager.NativeUserManager.GetNativeUser(this.SubjectRef);
                nativeUser.DeleteFromDb(trans, loginContext);
            }

            base.DeleteFromDb( trans, loginContext );
        }

        //---------------------------------------------------------------------
        public string SubjectRefL
        {
            get
            {
                // No setter; in this class only the SubjectRef setter writes it.
                return getProperty("SubjectRefL"); //SetUsingReflection
            }            
        }

        //---------------------------------------------------------------------
        public string ExtRef
        {
            get 
            {
                return getProperty( "ExtRef" );
            }
            set
            {
                setProperty( "ExtRef", value );
            }
        }

        //---------------------------------------------------------------------
        public virtual string ExtSource
        {
            get
            {
                return getProperty("ExtSource");
            }
            set 
            {
                setProperty( "ExtSource", value );
            }
        }

        //---------------------------------------------------------------------
        public bool Active
        {
            get
            {
                return getBoolProperty("Active");
            }
            set 
            {
                setProperty( "Active", value );
            }
        }
    }
}
