/*
 * Parses a base64-encoded SAML 2.0 response and checks it against the identity-provider settings
 * held in SSOConfig. A caller must load the XML first through LoadXmlFromBase64 or LoadXml, which
 * set the document that every other method reads. IsValid runs its checks as a fixed chain:
 * signatures and their coverage of each assertion, then status code, then lifetime and audience,
 * then issuer. Each check is switched on by a config flag and is skipped once an earlier one has
 * failed. Failures are logged through LogError, and GetNameId reads the subject's name identifier
 * once the caller accepts the response.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using System.Web;
using System.Reflection;
using log4net;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.BSInterface;
using System.IdentityModel.Metadata;
using System.ServiceModel.Security;
using System.IdentityModel.Tokens;
using System.Security.Cryptography.Pkcs;
using Selnomex.Tara.SystemConnectorCommon.Config;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon.DTOs;

namespace Selnomex.Tara.Saml2Authenticator
{
    public class Response
    {
        /// <summary>
        /// The loaded response. It is null until LoadXml runs, and it is shared by all checks and
        /// by SignedXml in CheckSignedElement.
        /// </summary>
        private XmlDocument _xmlDoc;
        private readonly SSOConfig _ssoConfig;

        public Response(SSOConfig ssoConfig)
        {
            _ssoConfig = ssoConfig;
        }

        public void LoadXml(string xml)
        {
            // PreserveWhitespace keeps text exactly as it was signed, so digests over the
            // canonical form still match. A null XmlResolver keeps external entities and DTDs from
            // being fetched while parsing.
            _xmlDoc = new XmlDocument() { PreserveWhitespace = true, XmlResolver = null };
            _xmlDoc.LoadXml(xml);
        }

        public void LoadXmlFromBase64(string response)
        {
            var encoding = new UTF8Encoding();
            // The decoded bytes are read as UTF-8; text that is not valid base64 makes
            // Convert.FromBase64String throw FormatException.
            LoadXml(encoding.GetString(Convert.FromBase64String(response)));
        }

        public bool IsSigned()
        {
            XmlNamespaceManager xmlNsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNsmgr.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
            // Any ds:Signature anywhere in the document counts, whether or not it covers the
            // assertion; verifying it is left to IsValid.
            XmlNodeList nodeList = _xmlDoc.SelectNodes("//ds:Signature", xmlNsmgr);

            if (nodeList == null || nodeList.Count == 0)
            {
                return false;
            }

            return true;
        }

        public bool IsValid()
        {
            // status starts true, so a disabled check leaves it untouched; once a check sets it
            // false, every later check is skipped by its status guard.
            bool status = true;

            XmlNamespaceManager xmlNsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNsmgr.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
            xmlNsmgr.AddNamespace("saml2p", "urn:oasis:names:tc:SAML:2.0:protocol");
            xmlNsmgr.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            XmlNodeList nodeList = _xmlDoc.SelectNodes("//ds:Signature", xmlNsmgr);

            // An empty list does not stop here: with no signatures the loop below does nothing,
            // which is why Authenticate also requires IsSigned.
            if (nodeList == null)
            {
                return false;
            }

            if (_ssoConfig.ValidateSignature)
            {
                // Elements whose signature verified; they are used later to show that each
                // assertion lies inside one of them.
                var signedElements = new List<XmlNode>();

                foreach (XmlNode node in nodeList)
                {
                    // The signed element is taken to be the Signature's parent, as in an enveloped
                    // signature; a Signature without an element parent is skipped.
                    var signedElement = node.ParentNode as XmlElement;
                    if (signedElement == null)
                        continue;

                    // Registers the RSA-SHA256 description with CryptoConfig so that SignedXml can
                    // resolve that SignatureMethod URI; this repeats on each pass.
                    CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA256SignatureDescription),
                        "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");
                    status = CheckSignedElement((XmlElement)node, signedElement);

                    LogError(status, "SAML Token failed signature check using certificate : " + _ssoConfig.IdentityProviderCertificate.Subject);
                    if (!status)
                        break;

                    // Only parents whose signature verified are recorded, so an assertion outside
                    // all of them fails the coverage check below.
                    signedElements.Add(signedElement);
                }

                if (status)
                {
                    // Only assertions that are direct children of the Response root are checked.
                    // For example, a signed Response element covers all of them, while a signed
                    // assertion covers only itself.
                    XmlNodeList assertions = _xmlDoc.SelectNodes("/saml2p:Response/saml:Assertion", xmlNsmgr);
                    if (assertions != null)
                    {
                        foreach (XmlNode assertion in assertions)
                        {
                            status = IsCoveredBySignature(assertion, signedElements);
                            LogError(status, "SAML2 - Token assertion is not covered by a verified signature");
                            if (!status)
                                break;
                        }
                    }
                }
            }

            if (status && _ssoConfig.ValidateSamlStatus)
            {
                var statusNode = _xmlDoc.SelectSingleNode("/saml2p:Response/saml2p:Status/saml2p:StatusCode", xmlNsmgr);
                if (statusNode != null && statusNode.Attributes != null)
                {
                    // Only the top-level StatusCode is read and compared ignoring case; a response
                    // with no Status element leaves status unchanged.
                    status = string.Compare(statusNode.Attributes["Value"].Value,
                                "urn:oasis:names:tc:SAML:2.0:status:Success",
                                 StringComparison.OrdinalIgnoreCase) == 0;


                    LogError(status, "SAML2 - Token failed StatusCode check");
                }
            }

            // Token lifetime
            if (status && _ssoConfig.ValidateTokenLifetime)
            {
                var lifeTimeNode = _xmlDoc.SelectSingleNode("/saml2p:Response/saml:Assertion/saml:Conditions", xmlNsmgr);
                if (lifeTimeNode != null && lifeTimeNode.Attributes != null)
                {
                    // A missing NotBefore becomes DateTime.MinValue, so only the upper bound
                    // limits the window. Both bounds are converted to UTC to compare with UtcNow
                    // ticks.
                    DateTime notBefore = lifeTimeNode.Attributes["NotBefore"] == null ? DateTime.MinValue : DateTime.Parse(lifeTimeNode.Attributes["NotBefore"].Value).ToUniversalTime();
                    DateTime notOnOrAfter = DateTime.Parse(lifeTimeNode.Attributes["NotOnOrAfter"].Value).ToUniversalTime();

                    long nowTime = DateTime.UtcNow.Ticks;
                    // Both bounds are strict. For example, with NotOnOrAfter at 10:05:00Z, a
                    // request at exactly 10:05:00Z fails and one at 10:04:59Z passes.
                    status = notBefore.Ticks < nowTime && nowTime < notOnOrAfter.Ticks;

                    LogError(status, string.Format("SAML2 - Token failed lifetime check {0:f} < {1:f} < {2:f}",
                                                notBefore, new DateTime(nowTime, DateTimeKind.Utc), notOnOrAfter));

                    if (status && _ssoConfig.ValidateAudience)
                    {
                        // Audience is checked only inside the first Conditions element, and only
                        // after the lifetime check ran and passed.
                        var audienceNode = lifeTimeNode.SelectSingleNode("saml:AudienceRestriction/saml:Audience", xmlNsmgr);
                        if (audienceNode != null)
                        {
                            string audience = HttpUtility.UrlDecode(audienceNode.InnerText);

                            status = audience != null && HttpContext.Current.Request.Url.ToString().StartsWith(audience, StringComparison.InvariantCultureIgnoreCase);
                            LogError(status, "SAML2 - Token failed audience URI check (" + HttpContext.Current.Request.Url.ToString() + " <=> " + audience + ")");
                        }
                    }
                }
            }

            if (status && _ssoConfig.ValidateIssuer)
            {
                var issuerNode = _xmlDoc.SelectSingleNode("/saml2p:Response/saml:Assertion/saml:Issuer", xmlNsmgr);

                if (issuerNode != null)
                {
                    // An exact, case-sensitive comparison with the entityID read from the
                    // metadata; InnerText is not trimmed.
                    status = _ssoConfig.ResponseIssuer == issuerNode.InnerText;

                    LogError(status, "SAML2 - Token failed issuer check.  Expected "
                                            + _ssoConfig.ResponseIssuer + " but got " + issuerNode.InnerText);
                }
            }

            return status;
        }

        private bool CheckSignedElement(XmlElement signature, XmlElement signedElement)
        {
            var signedXml = new SignedXml(_xmlDoc);
            signedXml.LoadXml(signature);

            // Exactly one Reference is accepted, which ties the signature to the single element
            // that the checks below compare with its parent.
            if (signedXml.SignedInfo == null || signedXml.SignedInfo.References.Count != 1)
                return false;

            var reference = signedXml.SignedInfo.References[0] as Reference;
            if (reference == null || reference.Uri == null)
                return false;

            // An empty URI refers to the whole document, so the signature's parent must be the
            // root element.
            if (reference.Uri.Length == 0)
            {
                if (signedElement != _xmlDoc.DocumentElement)
                    return false;
            }
            else if (reference.Uri.StartsWith("#", StringComparison.Ordinal))
            {
                // A '#id' URI must resolve through SignedXml's ID lookup to the very element that
                // contains the signature. For example, '#_abc' must name the assertion that holds
                // this ds:Signature.
                if (signedXml.GetIdElement(_xmlDoc, reference.Uri.Substring(1)) != signedElement)
                    return false;
            }
            else
            {
                return false;
            }

            // Passing true checks the signature with the metadata certificate's key only and skips
            // certificate chain validation.
            return signedXml.CheckSignature(_ssoConfig.IdentityProviderCertificate, true);
        }

        private static bool IsCoveredBySignature(XmlNode node, List<XmlNode> signedElements)
        {
            // Walks from the node up through its ancestors, so a node counts as covered when it or
            // any ancestor is a verified element.
            for (XmlNode current = node; current != null; current = current.ParentNode)
            {
                if (signedElements.Contains(current))
                    return true;
            }
            return false;
        }

        static private readonly ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private void LogError(bool status, string message)
        {
            // Logs only on failure: the message at Info and the document object at Debug.
            if (!status)
            {
                log.Debug(_xmlDoc);

                log.Info(message);
            }
        }

        public string GetNameId()
        {
            XmlNamespaceManager xmlNsmgr = new XmlNamespaceManager(_xmlDoc.NameTable);
            xmlNsmgr.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
            xmlNsmgr.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            xmlNsmgr.AddNamespace("samlp", "urn:oasis:names:tc:SAML:2.0:protocol");
            // Reads the Subject NameID of the first top-level assertion and gives an empty string
            // when it is absent, which Login treats as a failed login.
            XmlNode nameNode = _xmlDoc.SelectSingleNode("/samlp:Response/saml:Assertion/saml:Subject/saml:NameID", xmlNsmgr);
            return nameNode == null ? string.Empty : nameNode.InnerText;
        }


    }
}
