using System;
using System.Collections;
using System.Linq;
using System.Xml;
using Selnomex.Tara.Common;
using System.IO;
using System.Reflection;
using log4net;
using System.Security.Cryptography.X509Certificates;
using System.IdentityModel.Metadata;
using System.ServiceModel.Security;
using System.IdentityModel.Tokens;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.Saml2Authenticator
{
    public class SSOConfig
    {
        private readonly XmlNode _customData;

        static private readonly ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string Saml2RedirectBinding = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";

        public SSOConfig(XmlNode customData, string configDir)
        {
            _customData = customData;

            RequestIssuer = Utils.ParseOptionalString(GetExtraParameter("Tara.TaraSSO.SAML2.RequestIssuer"), "").Trim();
            PostLogoutUrl = Utils.ParseOptionalString(GetExtraParameter("Tara.TaraSSO.SAML2.PostLogoutUrl"), "").Trim();

            ValidateSignature = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateSignature"), true);
            ValidateTokenLifetime = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateTokenLifetime"),false);
            ValidateSamlStatus = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateSamlStatus"), false);
            ValidateAudience = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateAudience"), false);
            ValidateIssuer = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateIssuer"), false);

            Hashtable configTable = Utils.LoadConfig(Path.Combine(configDir, "Config.xml"));

            var siteParameters = configTable["Tara.Email.RootUrl"] + "/";
            var uri = new Uri(siteParameters);
            AssertionConsumerServiceUrl = new Uri(uri, "Public/LoginPage.aspx").ToString();
                                                  

            var node = customData.SelectSingleNode("/Saml2MetadataFile");
            string path = node.InnerText;
            path = Path.Combine(configDir, path);

            if (!File.Exists(path))
            {
               throw new FileNotFoundException();
            }
            ProcessSamlMetadata(path);
              
            RequiresSamlRequest = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.RequiresSAMLRequest"), true);
            DeflateSamlRequest = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.DeflateSAMLRequest"), true);
            AdditionalAuthNElements = Utils.ParseOptionalString(GetExtraParameter("Tara.TaraSSO.SAML2.AdditionalAuthNElements"), "");

        }

        private void ProcessSamlMetadata(string samlMetadataPath)
        {
            using (FileStream fs = new FileStream(samlMetadataPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                MetadataSerializer metadataSerializer = new MetadataSerializer
                {
                    CertificateValidationMode = X509CertificateValidationMode.None
                };
                EntityDescriptor metadata = metadataSerializer.ReadMetadata(fs) as EntityDescriptor;

                if (metadata == null)
                    return;

                ResponseIssuer = metadata.EntityId.Id;
                foreach (var role in metadata.RoleDescriptors)
                {
                    if (!(role is IdentityProviderSingleSignOnDescriptor))
                        continue;

                    IdentityProviderSingleSignOnDescriptor idpDescriptor =
                        (IdentityProviderSingleSignOnDescriptor)role;

                    if (idpDescriptor.SingleSignOnServices != null && idpDescriptor.SingleSignOnServices.Count > 0)
                    {
                        foreach (var ssos in idpDescriptor.SingleSignOnServices)
                        {
                            if (ssos.Binding.ToString() == Saml2RedirectBinding)
                                IdentityProviderLoginUrl = ssos.Location.ToString();
                        }
                    }
                    if (idpDescriptor.SingleLogoutServices != null && idpDescriptor.SingleLogoutServices.Count > 0)
                    {
                        foreach (var sls in idpDescriptor.SingleLogoutServices)
                        {
                            if (sls.Binding.ToString() == Saml2RedirectBinding)
                                IdentityProviderLogoutUrl = sls.Location.ToString();
                        }
                    }

                    if (idpDescriptor.Keys == null || !(idpDescriptor.Keys.Count > 0))
                        continue;

                    var keyDescriptor = idpDescriptor.Keys.FirstOrDefault(k => k.Use == KeyType.Signing)
                                   ?? idpDescriptor.Keys.First();

                    var securityIdentifier = keyDescriptor.KeyInfo.First();
                    if (!(securityIdentifier is X509RawDataKeyIdentifierClause))
                        continue;

                    var cert = new X509Certificate2();
                    cert.Import(((X509RawDataKeyIdentifierClause)securityIdentifier).GetX509RawData());
                    IdentityProviderCertificate = cert;
                }
            }
        }

        private string GetExtraParameter(string param)
        {
            var node = _customData.SelectSingleNode(string.Format("/ExtraSamlParameters/add[@key='{0}']/@value", param));
            if (node == null)
            {
                node = _customData.SelectSingleNode(string.Format("/ExtraSamlParameters/{0}", param));
            }
            return node != null ? node.InnerText : string.Empty;
        }

        public string AssertionConsumerServiceUrl { get; private set; }

        public bool RequiresSamlRequest { get; private set; }

        public bool DeflateSamlRequest { get; private set; }

        public string AdditionalAuthNElements { get; private set; }

        public string ResponseIssuer { get; private set; }

        public string RequestIssuer { get; private set; }

        public string PostLogoutUrl { get; private set; }

        public string IdentityProviderLoginUrl { get; private set; } // this gets populated from the metadata file

        public X509Certificate2 IdentityProviderCertificate { get; private set; } // this gets populated from the metadata file

        public string IdentityProviderLogoutUrl { get; private set; }  // this gets populated from the metadata file

        public bool ValidateSignature { get; private set; }

        public bool ValidateTokenLifetime { get; private set; }

        public bool ValidateSamlStatus { get; private set; }

        public bool ValidateAudience { get; private set; }

        public bool ValidateIssuer { get; private set; }
    }
}
