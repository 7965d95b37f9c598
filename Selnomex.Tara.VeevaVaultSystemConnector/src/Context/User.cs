/*
 * Holds a vault user's identity and settings, normalising two values in the constructor: first and
 * last names are joined into a full name, and the locale's underscores become hyphens.
 */
namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class User
    {
        private int _Id;
        /// <summary>
        /// Stored by reference as passed, not copied.
        /// </summary>
        private int[] _VaultMembership;
        private string _Name = null;
        private string _EMail = null;
        private string _FederatedId = null;
        private string _FullName = null;
        /// <summary>
        /// Defaults to inactive, but the constructor always assigns it.
        /// </summary>
        private bool _Active = false;
        private string _UserLocale = null;

        public User(int id, string username, string firstname, string lastname, string email, string federatedid, bool active, int[] vaultmembership,string userlocale)
        {
            _Id = id;
            _Name = username;
            // Trim drops the joining space when one part is empty, so firstname "A" with lastname
            // "" gives "A"; null parts concatenate as empty text.
            _FullName = (firstname + " " + lastname).Trim();
            _EMail = email;
            _FederatedId = federatedid;
            _Active = active;
            _VaultMembership = vaultmembership;
            // userlocale must not be null because Replace is called on it; for example, "en_US"
            // becomes "en-US".
            _UserLocale = userlocale.Replace("_","-");
        }

        public int id
        {
            get
            {
                return _Id;
            }
        }

        public string username
        {
            get
            {
                return _Name;
            }
        }

        public string fullname
        {
            get
            {
                return _FullName;
            }
        }

        public string email
        {
            get
            {
                return _EMail;
            }
        }

        public string federatedid
        {
            get
            {
                return _FederatedId;
            }
        }

        public bool active
        {
            get
            {
                return _Active;
            }
        }

        public int[] vaultmembership
        {
            get
            {
                return _VaultMembership;
            }
        }

        public string userlocale
        {
            get
            {
                return _UserLocale;
            }
        }

    }
}
