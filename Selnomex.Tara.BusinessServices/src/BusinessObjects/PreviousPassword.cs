/*
 * Stores one earlier password of a subject, with its SubjectId and UpdateDate, as named fields in
 * the base property store.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System;
using System.Security.Cryptography;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class PreviousPassword : BusinessObject
    {
        public PreviousPassword()
            : base()
        {
            _recordType = "PreviousPassword";
        }

        public override void init(IBusinessObjectManager businessObjectMgr, DataAccess.DataRecord rec)
        {
            // Only delegates to the base class, so a null stored password stays null here.
            base.init(businessObjectMgr, rec);
        }


        public int SubjectId
        {
            get
            {
                return getIntProperty("SubjectId");
            }
            set
            {
                setProperty("SubjectId", value);
            }
        }

        public virtual String Password
        {
            get
            {
                return getProperty("Password");
            }
            set
            {
                // Stores the value exactly as given. Unlike NativeUser.Password, no salt or hash
                // is applied in this setter.
                this.setProperty("Password", value);
            }
        }

        public DateTime UpdateDate
        {
            get
            {
                return getDateTimeProperty("UpdateDate");
            }
            set
            {
                setProperty("UpdateDate", value);
            }
        }

    }
}
