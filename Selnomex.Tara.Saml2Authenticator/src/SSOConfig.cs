/*
 * Builds the SAML single sign-on settings for one authenticator from three sources: its custom XML
 * data, the site's Config.xml and the identity provider's metadata file. The constructor does all
 * the loading. It reads flags and strings through GetExtraParameter, derives the assertion
 * consumer address from the root URL, then has ProcessSamlMetadata fill in the identity-provider
 * addresses, issuer and certificate. Every property has a private setter, so values are fixed once
 * construction ends. A missing metadata file throws FileNotFoundException before the last three
 * settings are read.
 */
using System;
using System.Collections;
using System.Xml;
using Selnomex.Tara.Common;
using System.IO;
using System.Reflection;
using log4net;
using System.Security.Cryptography.X509Certificates;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.Saml2Authenticator
{
    public class SSOConfig
    {
        /// <summary>
        /// The authenticator's custom XML; every extra parameter is looked up in it by an absolute
        /// path.
        /// </summary>
        private readonly XmlNode _customData;

        static private readonly ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string Saml2RedirectBinding = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";

        public SSOConfig(XmlNode customData, string configDir)
        {
            _customData = customData;

            RequestIssuer = Utils.ParseOptionalString(GetExtraParameter("Tara.TaraSSO.SAML2.RequestIssuer"), "").Trim();
            PostLogoutUrl = Utils.ParseOptionalString(GetExtraParameter("Tara.TaraSSO.SAML2.PostLogoutUrl"), "").Trim();

            ValidateSignature = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateSignature"), true);
            ValidateTokenLifetime = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateTokenLifetime"),true);
            ValidateSamlStatus = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateSamlStatus"), false);
            ValidateAudience = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateAudience"), false);
            ValidateIssuer = Utils.ParseOptionalBool(GetExtraParameter("Tara.TaraSSO.SAML2.ValidateIssuer"), false);

            Hashtable configTable = Utils.LoadConfig(Path.Combine(configDir, "Config.xml"));

            var rootUrl = Convert.ToString(configTable["Tara.Email.RootUrl"]).TrimEnd('/') + "/";
            var uri = new Uri(rootUrl);
            AssertionConsumerServiceUrl = new Uri(uri, "Public/LoginPage.aspx").ToString();
                                                  

            // The metadata file name is read from a root Saml2MetadataFile element and resolved
            // against configDir.
            var node = customData.SelectSingleNode("/Saml2MetadataFile");
            string path = node.InnerText;
            // Path.Combine returns the second path as it is when that path is absolute.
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

        /// <summary>
        /// Reads the identity provider's entity id, HTTP-Redirect sign-on and logout addresses and
        /// signing certificate (the first key when none is marked for signing) from its SAML 2.0
        /// metadata. The metadata is read as XML, as Mono has no System.IdentityModel.Metadata.
        /// </summary>
        private void ProcessSamlMetadata(string samlMetadataPath)
        {
            // A null XmlResolver keeps external entities and DTDs from being fetched.
            XmlDocument metadata = new XmlDocument { XmlResolver = null };
            metadata.Load(samlMetadataPath);
            XmlNamespaceManager ns = new XmlNamespaceManager(metadata.NameTable);
            ns.AddNamespace("md", "urn:oasis:names:tc:SAML:2.0:metadata");
            ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");

            XmlElement entity = metadata.SelectSingleNode("/md:EntityDescriptor", ns) as XmlElement;
            // A document whose root is not md:EntityDescriptor leaves the issuer, addresses and
            // certificate null without any error.
            if (entity == null)
                return;

            ResponseIssuer = entity.GetAttribute("entityID");
            // Each IDPSSODescriptor is visited in document order, so when there are several
            // descriptors or several matching services, the last match wins.
            foreach (XmlNode idpDescriptor in entity.SelectNodes("md:IDPSSODescriptor", ns))
            {
                foreach (XmlElement ssos in idpDescriptor.SelectNodes("md:SingleSignOnService", ns))
                {
                    if (ssos.GetAttribute("Binding") == Saml2RedirectBinding)
                        IdentityProviderLoginUrl = ssos.GetAttribute("Location");
                }
                foreach (XmlElement sls in idpDescriptor.SelectNodes("md:SingleLogoutService", ns))
                {
                    if (sls.GetAttribute("Binding") == Saml2RedirectBinding)
                        IdentityProviderLogoutUrl = sls.GetAttribute("Location");
                }

                // Prefers a key marked for signing; otherwise takes the first KeyDescriptor of any
                // use.
                XmlNode certificate = idpDescriptor.SelectSingleNode("md:KeyDescriptor[@use='signing']/ds:KeyInfo/ds:X509Data/ds:X509Certificate", ns)
                                      ?? idpDescriptor.SelectSingleNode("md:KeyDescriptor/ds:KeyInfo/ds:X509Data/ds:X509Certificate", ns);
                // A descriptor without a certificate keeps any certificate set by an earlier
                // descriptor.
                if (certificate == null)
                    continue;

                // The base64 DER text is trimmed before decoding; FromBase64String itself skips
                // whitespace inside the text.
                IdentityProviderCertificate = new X509Certificate2(Convert.FromBase64String(certificate.InnerText.Trim()));
            }
        }

        private string GetExtraParameter(string param)
        {
            // First looks for an add element keyed by the name and reads its value attribute, then
            // for an element named after the parameter. For example,
            // Tara.TaraSSO.SAML2.ValidateIssuer is looked up as add key/value and then as
            // /ExtraSamlParameters/Tara.TaraSSO.SAML2.ValidateIssuer.
            var node = _customData.SelectSingleNode(string.Format("/ExtraSamlParameters/add[@key='{0}']/@value", param));
            if (node == null)
            {
                node = _customData.SelectSingleNode(string.Format("/ExtraSamlParameters/{0}", param));
            }
            // An absent parameter gives an empty string rather than null.
            return node != null ? node.InnerText : string.Empty;
        }

        /// <summary>
        /// Absolute URL of Public/LoginPage.aspx under the configured root URL.
        /// </summary>
        public string AssertionConsumerServiceUrl { get; private set; }

        public bool RequiresSamlRequest { get; private set; }

        public bool DeflateSamlRequest { get; private set; }

        public string AdditionalAuthNElements { get; private set; }

        /// <summary>
        /// The metadata entityID, compared with the assertion Issuer when ValidateIssuer is set.
        /// </summary>
        public string ResponseIssuer { get; private set; }

        /// <summary>
        /// Used as both Issuer and SPNameQualifier in logout requests.
        /// </summary>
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
