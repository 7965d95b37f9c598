using System;
using System.Security;
using System.Security.Cryptography;
using System.Globalization;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Local user account. The Password property stores a salted hash, and Username is always kept
    /// in lower case.
    /// </summary>
    public class NativeUser : BusinessObject
    {
        public NativeUser() : base()
        {
            _recordType = "NativeUser";
        }

        public override void init(IBusinessObjectManager businessObjectMgr, DataAccess.DataRecord rec)
        {
            base.init(businessObjectMgr, rec);

            // The database may have null passwords, which are undesirable and produce NullReferenceExceptions
            // if they are encountered.  If the object is read with a null password, then set the password to
            // the default value
            if(getProperty("Password") == null)
            {
                setProperty("Password", UNSET_PASSWORD);
            }
        }


        /// <summary>
        /// Raw placeholder written by init in place of a null password. It is stored directly, not
        /// hashed.
        /// </summary>
        public const string UNSET_PASSWORD = "x";

        /// <summary>
        /// The getter returns the stored hash, never plain text. The setter takes plain text and
        /// hashes it with a salt created on every set. Assigning UNSET_PASSWORD through this
        /// property would store a hash, not the placeholder.
        /// </summary>
        public virtual string Password
        {
            get
            {
                return getProperty("Password");
            }
            set
            {
                String salt = Utils.CreateSalt();
                String passwordHash = Utils.CreatePasswordHash( salt, value);
                 setProperty("Password", passwordHash);
            }
        }

        /// <summary>
        /// There are cases where this value is sent in directly from the client.  
        /// For maximum combatibility with client-side comparison functions like 
        /// IsStringMatch(), it is retrieved from the database in all lower case
        /// </summary>
        public String Username
        {
            get
            {
				// Force all user names to lower case.  This fixes the case where a user account
				// is case insensitive (user a sees a user entry that they don't have permission to add because 
				// they have already added that account with a different case.
                return getProperty("Username").ToLower(CultureInfo.InvariantCulture);
            }
            set
            {
                setProperty("Username", value.ToLower(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// This date is used to expire the password after a given period of time. If the Date is null,
        /// the password will expire immediately and the user must change the password
        /// </summary>
        public DateTime PasswordChangeDate
        {
            get
            {
                return getDateTimeProperty("PasswordChangeDate");
            }
            set
            {
                setProperty("PasswordChangeDate", value);
            }
        }
    }
}
