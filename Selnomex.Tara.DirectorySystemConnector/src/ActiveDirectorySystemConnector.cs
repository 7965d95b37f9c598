using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System;
using System.DirectoryServices;
using System.Security.Principal;

namespace Selnomex.Tara.DirectorySystemConnector
{
    /// <summary>
    /// Active Directory connector; adds Windows single sign-on and email-to-account lookup on top
    /// of the shared directory service behaviour.
    /// </summary>
    public class ActiveDirectorySystemConnector : AbstractDirectoryService,
        SystemConnectorCommon.Interfaces.ISingleSignOn,
        SystemConnectorCommon.Interfaces.IExternalUserEmailLookup
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public static readonly string Adconnectorname = "ActiveDirectory";
        private const string Useraccountcontrol = "UserAccountControl";
        /// <summary>
        /// Bit 2 of userAccountControl marks the account disabled; other bits are ignored by
        /// IsActiveSubject.
        /// </summary>
        private const int Accountdisable = 2;
        private const string Userprincipalname = "userprincipalname";
        private const string OBJECTCLASS = "objectclass";

        public override void init(BSInterface.BSInterface bsMgr, String configDir, String tempDir, Connector config)
        {
            // Base initialisation runs first, then the per-directory settings file is loaded from
            // configDir.
            base.init(bsMgr, configDir, tempDir, config);
            // initialise storage for per-extsource configuration
            InitDs(System.IO.Path.Combine(configDir, ConfigFileName));
        }

        public override SystemConnectorDTO DTO 
        {
            get 
            {
                _sysconDTO.ConnectorName = Adconnectorname;
                _sysconDTO.RequiresUserArg1 = false;
                _sysconDTO.RequiresUserArg2 = false;
                _sysconDTO.CanChangeUserPassword = false;

                // Specify the specific LoginSources (Active Directory Servers) defined in the configuration
                _sysconDTO.LoginSources = SysconUtils.CreateLoginSource(LdapServers);

                // State that NT impersonation is required (access to the machine etc)
                _sysconDTO.RequiresNTImpersonation = true;
                // The icon name is built from the connector name, e.g. "ActiveDirectory" gives
                // "ActiveDirectorytree.gif" under ImagePath.
                _sysconDTO.IconPath = _sysconDTO.IconPath = (ImagePath + CONNECTORNAME + "tree.gif");
                return _sysconDTO;
            }
        }

        protected override string CONNECTORNAME 
        {
            get { return Adconnectorname; }
        }


        protected override string DisplayName
        {
            get { return "Active Directory"; }
        }


        protected override string MarkupLoginName(SubjectExtSourceDTO subject)
        {
            // Returns null when the subject cannot be found or has no userPrincipalName, so
            // callers must handle a missing login name.
            SearchResult oneObject = GetSingleObject(subject.ExtSource, subject.ExtRef);
            if (oneObject == null)
            {
                Log.Warn("Unable to login user " + subject.ObjectId + " as they cannot be located in the directory");
                return null;
            }

            DirectoryEntry objDE = oneObject.GetDirectoryEntry();
            if (objDE.Properties[Userprincipalname] == null || objDE.Properties[Userprincipalname].Count == 0)
            {
                Log.Warn("Unable to login user " + subject.ObjectId + " as they cannot be located in the directory");
                return null;
            }

            // Only the first userPrincipalName value is used.
            return (String)objDE.Properties[Userprincipalname][0];
        }


        /// <summary>
        /// Adds the required properties for User Objects - obtained from the xml schema
        /// </summary>
        /// <param name="searcher"></param>
        /// <param name="extSource"></param>
        public override void AddDefaultUserProperties(DirectorySearcher searcher, String extSource)
        {
            DirectoryServer server = GetDirectoryServer(extSource);

            // Note that we don't specify the name attribute - this always needs to be localised - otherwise we get problems where there are multiple user objects types defined differently
            foreach (UserObject userObject in server.Schema.UserObjects)
            {
                searcher.PropertiesToLoad.Add(userObject.MailAttribute);
                searcher.PropertiesToLoad.Add(userObject.NameAttribute);
                searcher.PropertiesToLoad.Add(userObject.UIDAttribute);
                searcher.PropertiesToLoad.Add(GetIdentityPropertyName);
                searcher.PropertiesToLoad.Add(Useraccountcontrol);
                searcher.PropertiesToLoad.Add(Userprincipalname);
                searcher.PropertiesToLoad.Add(OBJECTCLASS);
            }
        }

        /// <summary>
        /// Adds the required properties for Group Objects - obtained from the xml schema
        /// </summary>
        /// <param name="searcher"></param>
        /// <param name="extSource"></param>
        public void AddDefaultGroupProperties(DirectorySearcher searcher, String extSource)
        {
            DirectoryServer server = GetDirectoryServer(extSource);

            foreach (GroupObject groupObject in server.Schema.GroupObjects)
            {
                searcher.PropertiesToLoad.Add(groupObject.NameAttribute);
                searcher.PropertiesToLoad.Add(GetIdentityPropertyName);
            }
        }

        protected override string GetIdentityPropertyName
        {
            get { return "objectguid"; }
        }

        /// <summary>
        /// The raw objectGUID bytes are turned into the hyphenated "D" form, e.g. 32 hex digits in
        /// 8-4-4-4-12 groups.
        /// </summary>
        protected override string ProcessIdentityPropertyValue(object value)
        {
            Guid guid = new Guid((byte[])value);
            return guid.ToString("D");
        }


        /// <summary>
        /// An extRef containing "=" is treated as a DN and appended to the server prefix; anything
        /// else is treated as a GUID and wrapped as &lt;GUID=...&gt;.
        /// </summary>
        protected override string FormObjectPath(DirectoryEntry de, String extRef)
        {
            Log.Debug("FormObjectPath " + extRef);
            // there can be special character that need escaping in the AD paths so escape them 
            String escapedExtRef = extRef.Replace("/", "\\/");
            // if the extRef is a DN then we don't need to do anything else to form the right path
            String path = (extRef.Contains("="))
                ? String.Format("{0}{1}", GetLdapServer(de.Path), escapedExtRef)
                : String.Format("{0}<GUID={1}>", GetLdapServer(de.Path), escapedExtRef);

            Log.Debug("  returned " + path);
            return path;
        }




        /**
         * Map a subject in the Foreign Security Principal entries to a user in this domain
         */
        protected override ExternalUserDTO MapAsForeignPrincipal(SearchResult result)
        {

            // Returns null for anything that is not a foreign security principal, cannot be
            // translated, or does not match exactly one user; any exception also gives null.
            bool isFSP = false;
            try
            {
                ResultPropertyCollection properties = result.Properties;

                // check that this really is a foreignSecurityPrincipal object
                foreach (String objectClass in properties[OBJECTCLASS])
                {
                    Log.Debug("Checking objectClass <" + objectClass + ">");
                    if (objectClass == "foreignSecurityPrincipal")
                    {
                        Log.Debug("Object is a foreignSecurityPrinicpal");
                        isFSP = true;
                        break;
                    }
                }
                if (!isFSP)
                {
                    Log.Debug("Object is not a foreignSecurityPrinicpal");
                    return null;
                }

                String subjectSID = (String)properties["name"][0];
                Log.Debug("foreignSecurityPrinicpal name is " + subjectSID);

                SecurityIdentifier windowsSID = new SecurityIdentifier(subjectSID);
		
                // Translating the SID to an NT account name needs the foreign domain to be
                // reachable; a failure is caught below and logged at debug level.
                var name = windowsSID.Translate(typeof(System.Security.Principal.NTAccount));
                String samAccountName = name.Value;
                Log.Debug("foreignSecurityPrinicpal samAccountName is " + samAccountName);

                // this field will be of the form DOMAIN\\xxx so split it and find the login source
                String[] tokens = Utils.SplitSubjectRef(samAccountName);
                // The domain part is upper-cased to form the external source key, so configured
                // server names must match in upper case.
                String newExtSource = ExtSourceObj.MakeString(CONNECTORNAME, tokens[0].ToUpper());

                DirectoryServer server = GetDirectoryServer(newExtSource);
                if (server == null)
                {
                    Log.Debug("Unable to find loginSource " + newExtSource + " as it isn't configured");
                    return null;
                }

                // Only the first configured user object type supplies the UID attribute for the
                // lookup.
                String findFilter = String.Format("({0}={1})", server.Schema.UserObjects[0].UIDAttribute, tokens[1]);
                DirectoryEntry de = GetContext(newExtSource);
                ExternalUserDTO[] users = ExecuteUserQuery(de, findFilter, newExtSource, SearchScope.Subtree, true);
                // Zero or several matches are both treated as not found.
                if (users.Length != 1) {
                    Log.Warn(String.Format("Account {0} not found correctly {1} found", samAccountName, users.Length));
                    return null;
                }

                return users[0];
            }
            catch (Exception ex)
            {
                Log.Debug("foreignSecurityPrinicpal check failed ", ex);
                return null;
            }
        }

        public override string ConfigFileName
        {
            get { return "ActiveDirectoryLogin.xml"; }
        }

        /// <summary>
        /// Active Directory has a userAccountControl attribute within the user object that can indicate
        /// when a user is disabled
        /// </summary>
        protected override bool IsActiveSubject(SearchResult result)
        {
            // Assumes every user result carries userAccountControl as an int; a missing value
            // throws here.
            int userAccountControl = (int)result.Properties[Useraccountcontrol][0];
            Log.Debug("Check to see if user is active " + userAccountControl);
            // Example: 514 (512 | 2) is disabled, 512 is active.
            bool disabled = ((userAccountControl & Accountdisable) != 0);
            return !disabled;
        }

        protected override AuthenticationTypes GetAuthenticationType(bool hasUserName)
        {
            // seems using FastBind works both for normal as well as FSP usernames
            return AuthenticationTypes.FastBind;
        }


        public SystemConnectorCommon.DTOs.UserLoginDetails Authenticate(System.Web.HttpContextBase context, SystemConnectorCommon.LoginMethod loginMethod)
        {
            return SystemConnectorCommon.NTLMAuthenticator.PerformAuthentication(context, loginMethod);
        }

        /// <summary>
        /// Get the account (SAM) name form the incomming email address
        /// </summary>
        public string GetUserAccountFromEmail(LoginContext loginContext, String extSource, String emailAddress)
        {
            DirectoryServer server = GetDirectoryServer(extSource);

            // An empty string, not null, signals that no user matched the email address.
            ExternalUserDTO[] users = FindExternalUsers(loginContext, extSource, emailAddress, null, null, true);
            if (users == null || users.Length == 0)
            {
                return "";
            }

            // AD Domain needed to prefix username
            return server.Name.ToUpper() + "\\" + users[0].SubjectRef;
        }

    }
}
