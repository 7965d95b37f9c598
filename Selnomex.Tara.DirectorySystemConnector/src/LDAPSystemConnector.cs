/*
 * Supplies the plain-LDAP answers to the AbstractDirectoryService hooks for servers configured in
 * LDAPLogin.xml. init must run base.init before InitDs loads that file. Subjects are identified by
 * their adspath value passed through StripAdsPath, and object paths are the escaped reference
 * appended to the server prefix of the context entry. Foreign security principals are not mapped,
 * every search result counts as active, and the login name is the stored reference unchanged.
 */
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System;
using System.DirectoryServices;
using System.IO;

namespace Selnomex.Tara.DirectorySystemConnector
{
    public class LDAPSystemConnector : AbstractDirectoryService
    {
        private const string Ldapconnectorname = "LDAP";

        public override void init(BSInterface.BSInterface bsMgr, String configDir, String tempDir, Connector config)
        {
            base.init(bsMgr, configDir, tempDir, config);
            // initialise storage for per-extsource configuration
            InitDs(Path.Combine(configDir, "LDAPLogin.xml"));
        }

        public override SystemConnectorDTO DTO 
        {
            get 
            {
                // Each read overwrites these fields on _sysconDTO and returns that same object.
                _sysconDTO.ConnectorName = Ldapconnectorname;
                _sysconDTO.RequiresUserArg1 = false;
                _sysconDTO.RequiresUserArg2 = false;
                _sysconDTO.CanChangeUserPassword = false;

                // Specify the specific LoginSources (Ldap Servers) defined in the configuration
                _sysconDTO.LoginSources = SysconUtils.CreateLoginSource(LdapServers);

                // State that no NT impersonation is required such as native machine users
                _sysconDTO.RequiresNTImpersonation = false;
                _sysconDTO.IconPath = (ImagePath + CONNECTORNAME + "tree.gif");
                // Unlike the Active Directory connector, this one sets UsesExternalGroups.
                _sysconDTO.UsesExternalGroups = true;
                return _sysconDTO;
            }
        }

        protected override string CONNECTORNAME 
        {
            get { return Ldapconnectorname; }
        }


        protected override string DisplayName
        {
            get { return "LDAP Directory"; }
        }

        protected override string GetIdentityPropertyName
        {
            get { return "adspath"; }
        }

        protected override string ProcessIdentityPropertyValue(object value)
        {
            // The value is cast to String, so a non-string identity value throws
            // InvalidCastException.
            return StripAdsPath((String)value);
        }

        protected override string FormObjectPath(DirectoryEntry de, String extRef)
        {
            // there can be special character that need escaping in the AD paths so escape them 
            String escapedExtRef = extRef.Replace("/", "\\/");
            // A reference with no = in it is still appended as it is, with no GUID binding form.
            return GetLdapServer(de.Path) + escapedExtRef;
        }

        /**
         * Not implemented for LDAP
         */
        protected override ExternalUserDTO MapAsForeignPrincipal(SearchResult result)
        {
            return null;
        }

        public override string ConfigFileName
        {
            get { return "LDAPLogin.xml"; }
        }


        protected override AuthenticationTypes GetAuthenticationType(bool hasUserName)
        {
            // hasUserName is ignored, so FastBind is used in every case.
            return AuthenticationTypes.FastBind;
        }

        protected override string MarkupLoginName(Selnomex.Tara.BSInterface.DTOs.SubjectExtSourceDTO subject)
        {
            // No directory lookup is made, so even a subject absent from the directory gets a
            // name.
            return subject.ExtRef;
        }

        protected override bool IsActiveSubject(SearchResult result)
        {
            return true; // not really relevant for ordinary LDAP records
        }
    }
}
