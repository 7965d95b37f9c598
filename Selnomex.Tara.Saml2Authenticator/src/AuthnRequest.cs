using System;
using System.Reflection;
using System.Text;
using System.Web;
using log4net;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.Saml2Authenticator
{
    /// <summary>
    /// A SAML 2.0 AuthnRequest for the HTTP-Redirect binding, built from the SSO configuration.
    /// LoginUrl is the identity provider's sign-on address with the request attached as the
    /// SAMLRequest query argument (or the bare address when the provider needs no request).
    /// </summary>
    public class AuthnRequest
    {
        /// <summary>
        /// Logger named after the declaring type, so log4net configuration can target this class
        /// alone.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string SamlAuthnRequest = "<samlp:AuthnRequest xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\" " +
            "xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\" ID=\"{0}\" Version=\"2.0\" IssueInstant=\"{1}\" " +
            "Destination=\"{2}\" ProtocolBinding=\"urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST\" " +
            "AssertionConsumerServiceURL=\"{3}\"><saml:Issuer>{4}</saml:Issuer>{5}</samlp:AuthnRequest>";

        private readonly SSOConfig _ssoConfig;

        public AuthnRequest(SSOConfig ssoConfig)
        {
            _ssoConfig = ssoConfig;
            // xs:ID values may not start with a digit and hex GUID text may, so the leading
            // underscore keeps the ID valid.
            Id = "_" + new CryptoRandom().GetGuid().ToString("N");
            IssueInstant = DateTime.UtcNow;
        }

        public string Id { get; private set; }

        public DateTime IssueInstant { get; private set; }

        /// <summary>
        /// The request XML; AdditionalAuthNElements from the configuration go in after the Issuer.
        /// </summary>
        public string GetXml()
        {
            return string.Format(SamlAuthnRequest,
                Id,
                IssueInstant.ToString("yyyy-MM-ddTHH:mm:ssZ"),
                HttpUtility.HtmlAttributeEncode(_ssoConfig.IdentityProviderLoginUrl),
                HttpUtility.HtmlAttributeEncode(_ssoConfig.AssertionConsumerServiceUrl),
                HttpUtility.HtmlEncode(_ssoConfig.RequestIssuer),
                _ssoConfig.AdditionalAuthNElements);
        }

        public string LoginUrl
        {
            get
            {
                string loginUrl = _ssoConfig.IdentityProviderLoginUrl;
                if (string.IsNullOrEmpty(loginUrl))
                {
                    // Reached when the metadata had no HTTP-Redirect SingleSignOnService, or no
                    // EntityDescriptor root.
                    throw new TaraException("SAML2 - the metadata file names no HTTP-Redirect single sign-on service");
                }
                if (!_ssoConfig.RequiresSamlRequest)
                {
                    return loginUrl;
                }

                string xml = GetXml();
                Log.Debug("SAML2 AuthnRequest " + xml);
                // The HTTP-Redirect binding expects DEFLATE before Base64; the plain form is for
                // providers configured to take it.
                string encoded = _ssoConfig.DeflateSamlRequest
                    ? SamlEncoding.DeflateBase64AndUrlEncode(xml)
                    : SamlEncoding.Base64AndUrlEncode(xml);

                StringBuilder sb = new StringBuilder(loginUrl);
                // Keeps any query string already in the metadata address, joining with & instead
                // of a second ?.
                sb.Append(loginUrl.Contains("?") ? "&" : "?");
                sb.Append("SAMLRequest=").Append(encoded);
                return sb.ToString();
            }
        }
    }
}
