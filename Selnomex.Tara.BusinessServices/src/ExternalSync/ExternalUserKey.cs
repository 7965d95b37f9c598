/*
 * Identifies an external user by source and external ref, with equality that ignores letter case
 * only in the ref.
 */
using System;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    struct ExternalUserKey
    {
        internal string ExtRef { get; }
        internal string ExtSource { get;  }

        internal ExternalUserKey(string extSource, string extRef) 
        {
            ExtSource = extSource;
            ExtRef = extRef;
        }
        

        public override string ToString()
        {
            return $"{this.ExtSource}/{this.ExtRef}";
        }
        
        public bool Equals(ExternalUserKey other)
        {
            // ExtSource compares case-sensitively but ExtRef does not, so ldap/JDoe equals
            // ldap/jdoe while LDAP/jdoe does not.
            return string.Equals(ExtSource, other.ExtSource) && string.Equals(ExtRef, other.ExtRef, StringComparison.InvariantCultureIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is ExternalUserKey && Equals((ExternalUserKey)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // ExtRef is lower-cased before hashing so that refs differing only in case hash
                // alike, matching Equals. A default key with both parts null hashes to 0.
                return ((this.ExtSource != null ? this.ExtSource.GetHashCode() : 0) * 397) ^ (this.ExtRef?.ToLowerInvariant().GetHashCode() ?? 0);
            }
        }
        
    }
}
