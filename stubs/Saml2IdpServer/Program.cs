// Stands in for a SAML 2.0 identity provider as the SAML2 authenticator uses it. It signs with
// the RSA key and self-signed certificate of seed/signing.pfx (made once with openssl, password
// "Saml2IdpServer"), so its metadata (EntityDescriptor / IDPSSODescriptor with the signing
// certificate and the HTTP-Redirect sign-on and logout addresses), which it writes at start to the
// file given, stays the same from one start to the next: on port 8716 it is the committed
// runtime/Config/Saml2IdpMetadata.xml that the authenticator reads. /sso takes the HTTP-Redirect
// AuthnRequest, signs the user in (login form, then a session cookie) and answers with a form that
// posts the SAMLResponse, its assertion signed RSA-SHA256, to the AssertionConsumerServiceURL; /slo
// takes the LogoutRequest and ends the user's sessions.
// Usage: mono Saml2IdpServer.exe <port> <metadataFile> [users.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Web;
using System.Xml;
using Newtonsoft.Json;
using StubHttp;

namespace Saml2IdpServer
{
    public class IdpUser
    {
        public string userName;
        public string password;
        public string nameId;
    }

    public class Program
    {
        private const string Protocol = "urn:oasis:names:tc:SAML:2.0:protocol";
        private const string Assertion = "urn:oasis:names:tc:SAML:2.0:assertion";
        private const string Metadata = "urn:oasis:names:tc:SAML:2.0:metadata";
        private const string RedirectBinding = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";
        private const string SessionCookie = "IdpSession";

        private static string _baseUrl;
        private static List<IdpUser> _users;
        private static RSA _key;
        private static X509Certificate2 _certificate;
        private static readonly Dictionary<string, IdpUser> Sessions = new Dictionary<string, IdpUser>();

        private static string EntityId { get { return _baseUrl + "/idp"; } }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: Saml2IdpServer.exe <port> <metadataFile> [users.json]");
                Environment.Exit(2);
            }
            _baseUrl = "http://127.0.0.1:" + args[0];
            string usersFile = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed", "users.json");
            _users = JsonConvert.DeserializeObject<List<IdpUser>>(File.ReadAllText(usersFile));

            _certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed", "signing.pfx"), "Saml2IdpServer");
            _key = (RSA)_certificate.PrivateKey;
            File.WriteAllText(args[1], MetadataXml());
            Console.WriteLine("SAML 2.0 IdP stand-in on " + _baseUrl + ", metadata written to " + args[1]);
            MiniHttp.Serve(int.Parse(args[0]), Handle);
        }

        private static MiniResponse Handle(MiniRequest request)
        {
            if (request.Path == "/sso" && request.Method == "GET")
            {
                IdpUser user = SessionUser(request);
                string samlRequest = request.Query["SAMLRequest"];
                if (string.IsNullOrEmpty(samlRequest))
                {
                    return Html(400, "<p>The request carries no SAMLRequest.</p>");
                }
                return user == null
                    ? LoginForm(samlRequest, request.Query["RelayState"], null)
                    : PostResponse(user, samlRequest, request.Query["RelayState"], null);
            }
            if (request.Path == "/sso" && request.Method == "POST")
            {
                var form = request.Form();
                IdpUser user = _users.FirstOrDefault(u => u.userName == form["username"] && u.password == form["password"]);
                if (user == null)
                {
                    return LoginForm(form["SAMLRequest"], form["RelayState"], "Unknown user name or wrong password.");
                }
                string session = Guid.NewGuid().ToString("N");
                Sessions[session] = user;
                return PostResponse(user, form["SAMLRequest"], form["RelayState"], session);
            }
            if (request.Path == "/slo" && request.Method == "GET")
            {
                return Logout(request);
            }
            if (request.Path == "/metadata" && request.Method == "GET")
            {
                return MiniResponse.Text(200, "application/samlmetadata+xml", MetadataXml());
            }
            return Html(404, "<p>Unknown address.</p>");
        }

        #region Sign-on

        private static IdpUser SessionUser(MiniRequest request)
        {
            string cookies = request.Headers["Cookie"] ?? "";
            foreach (string cookie in cookies.Split(';'))
            {
                string[] pair = cookie.Trim().Split(new[] { '=' }, 2);
                IdpUser user;
                if (pair.Length == 2 && pair[0] == SessionCookie && Sessions.TryGetValue(pair[1], out user))
                {
                    return user;
                }
            }
            return null;
        }

        private static MiniResponse LoginForm(string samlRequest, string relayState, string error)
        {
            return Html(200,
                "<h3>Sign in to the identity provider</h3>" +
                (error == null ? "" : "<p style=\"color:red\">" + HttpUtility.HtmlEncode(error) + "</p>") +
                "<form method=\"post\" action=\"/sso\">" +
                "<p>User name <input name=\"username\"/></p><p>Password <input name=\"password\" type=\"password\"/></p>" +
                Hidden("SAMLRequest", samlRequest) + Hidden("RelayState", relayState) +
                "<input type=\"submit\" value=\"Sign in\"/></form>");
        }

        /// <summary>
        /// The page that posts the signed SAMLResponse (and the RelayState) to the service
        /// provider's assertion consumer service as soon as it loads.
        /// </summary>
        private static MiniResponse PostResponse(IdpUser user, string samlRequest, string relayState, string newSession)
        {
            XmlDocument authnRequest = Decode(samlRequest);
            XmlElement root = authnRequest.DocumentElement;
            if (root == null || root.LocalName != "AuthnRequest" || root.NamespaceURI != Protocol)
            {
                return Html(400, "<p>The SAMLRequest is no AuthnRequest.</p>");
            }
            string acs = root.GetAttribute("AssertionConsumerServiceURL");
            XmlNode issuer = root.SelectSingleNode("*[local-name()='Issuer']");
            string response = SignedResponse(user, root.GetAttribute("ID"), acs, issuer == null ? "" : issuer.InnerText);

            MiniResponse page = Html(200,
                "<form method=\"post\" action=\"" + HttpUtility.HtmlAttributeEncode(acs) + "\">" +
                Hidden("SAMLResponse", Convert.ToBase64String(Encoding.UTF8.GetBytes(response))) +
                (string.IsNullOrEmpty(relayState) ? "" : Hidden("RelayState", relayState)) +
                "<noscript><input type=\"submit\" value=\"Continue\"/></noscript></form>" +
                "<script>document.forms[0].submit();</script>");
            if (newSession != null)
            {
                page.Headers["Set-Cookie"] = SessionCookie + "=" + newSession + "; Path=/; HttpOnly";
            }
            return page;
        }

        /// <summary>
        /// A Response with one bearer assertion for the user, the assertion signed (enveloped,
        /// exclusive c14n, RSA-SHA256 over SHA-256 digests) with the IdP key and its certificate.
        /// </summary>
        public static string SignedResponse(IdpUser user, string inResponseTo, string acs, string audience)
        {
            DateTime now = DateTime.UtcNow;
            string assertionId = "_" + Guid.NewGuid().ToString("N");
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            XmlElement response = doc.CreateElement("samlp", "Response", Protocol);
            doc.AppendChild(response);
            response.SetAttribute("xmlns:saml", Assertion);
            response.SetAttribute("ID", "_" + Guid.NewGuid().ToString("N"));
            response.SetAttribute("Version", "2.0");
            response.SetAttribute("IssueInstant", Time(now));
            response.SetAttribute("Destination", acs);
            response.SetAttribute("InResponseTo", inResponseTo);
            Add(response, "saml", "Issuer", Assertion, EntityId);
            Add(Add(response, "samlp", "Status", Protocol, null), "samlp", "StatusCode", Protocol, null)
                .SetAttribute("Value", "urn:oasis:names:tc:SAML:2.0:status:Success");

            XmlElement assertion = Add(response, "saml", "Assertion", Assertion, null);
            assertion.SetAttribute("ID", assertionId);
            assertion.SetAttribute("Version", "2.0");
            assertion.SetAttribute("IssueInstant", Time(now));
            XmlElement assertionIssuer = Add(assertion, "saml", "Issuer", Assertion, EntityId);
            XmlElement subject = Add(assertion, "saml", "Subject", Assertion, null);
            Add(subject, "saml", "NameID", Assertion, user.nameId)
                .SetAttribute("Format", "urn:oasis:names:tc:SAML:1.1:nameid-format:unspecified");
            XmlElement confirmation = Add(subject, "saml", "SubjectConfirmation", Assertion, null);
            confirmation.SetAttribute("Method", "urn:oasis:names:tc:SAML:2.0:cm:bearer");
            XmlElement confirmationData = Add(confirmation, "saml", "SubjectConfirmationData", Assertion, null);
            confirmationData.SetAttribute("InResponseTo", inResponseTo);
            confirmationData.SetAttribute("NotOnOrAfter", Time(now.AddMinutes(5)));
            confirmationData.SetAttribute("Recipient", acs);
            XmlElement conditions = Add(assertion, "saml", "Conditions", Assertion, null);
            conditions.SetAttribute("NotBefore", Time(now.AddMinutes(-1)));
            conditions.SetAttribute("NotOnOrAfter", Time(now.AddMinutes(5)));
            Add(Add(conditions, "saml", "AudienceRestriction", Assertion, null), "saml", "Audience", Assertion, audience);
            XmlElement authn = Add(assertion, "saml", "AuthnStatement", Assertion, null);
            authn.SetAttribute("AuthnInstant", Time(now));
            authn.SetAttribute("SessionIndex", assertionId);
            Add(Add(authn, "saml", "AuthnContext", Assertion, null), "saml", "AuthnContextClassRef", Assertion,
                "urn:oasis:names:tc:SAML:2.0:ac:classes:PasswordProtectedTransport");

            SignedXml signedXml = new SignedXml(doc) { SigningKey = _key };
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            Reference reference = new Reference("#" + assertionId) { DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256" };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(reference);
            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new KeyInfoX509Data(_certificate));
            signedXml.KeyInfo = keyInfo;
            signedXml.ComputeSignature();
            assertion.InsertAfter(doc.ImportNode(signedXml.GetXml(), true), assertionIssuer);
            return doc.OuterXml;
        }

        #endregion

        #region Logout

        /// <summary>
        /// Ends every session of the LogoutRequest's NameID (and the browser's own session).
        /// </summary>
        private static MiniResponse Logout(MiniRequest request)
        {
            string samlRequest = request.Query["SAMLRequest"];
            XmlElement root = string.IsNullOrEmpty(samlRequest) ? null : Decode(samlRequest).DocumentElement;
            if (root == null || root.LocalName != "LogoutRequest" || root.NamespaceURI != Protocol)
            {
                return Html(400, "<p>The request carries no LogoutRequest.</p>");
            }
            XmlNode nameId = root.SelectSingleNode("*[local-name()='NameID']");
            string name = nameId == null ? "" : nameId.InnerText;
            IdpUser browserUser = SessionUser(request);
            List<string> ended = Sessions
                .Where(s => s.Value == browserUser || s.Value.userName == name || s.Value.nameId == name)
                .Select(s => s.Key).ToList();
            ended.ForEach(s => Sessions.Remove(s));
            // This answers a LogoutRequest with a plain HTML page, whereas the SAML 2.0 Single
            // Logout profile has the identity provider reply with a LogoutResponse sent back to
            // the party that asked.
            MiniResponse page = Html(200, "<p>Signed out" + (name.Length > 0 ? " " + HttpUtility.HtmlEncode(name) : "") +
                                          " (" + ended.Count + " session(s) ended).</p>");
            page.Headers["Set-Cookie"] = SessionCookie + "=; Path=/; Expires=Thu, 01 Jan 1970 00:00:00 GMT";
            return page;
        }

        #endregion

        #region XML helpers

        private static string MetadataXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement entity = doc.CreateElement("md", "EntityDescriptor", Metadata);
            doc.AppendChild(entity);
            entity.SetAttribute("entityID", EntityId);
            XmlElement idp = Add(entity, "md", "IDPSSODescriptor", Metadata, null);
            idp.SetAttribute("protocolSupportEnumeration", Protocol);
            XmlElement key = Add(idp, "md", "KeyDescriptor", Metadata, null);
            key.SetAttribute("use", "signing");
            const string Dsig = "http://www.w3.org/2000/09/xmldsig#";
            Add(Add(Add(key, "ds", "KeyInfo", Dsig, null), "ds", "X509Data", Dsig, null), "ds", "X509Certificate", Dsig,
                Convert.ToBase64String(_certificate.RawData));
            XmlElement logout = Add(idp, "md", "SingleLogoutService", Metadata, null);
            logout.SetAttribute("Binding", RedirectBinding);
            logout.SetAttribute("Location", _baseUrl + "/slo");
            Add(idp, "md", "NameIDFormat", Metadata, "urn:oasis:names:tc:SAML:1.1:nameid-format:unspecified");
            XmlElement sso = Add(idp, "md", "SingleSignOnService", Metadata, null);
            sso.SetAttribute("Binding", RedirectBinding);
            sso.SetAttribute("Location", _baseUrl + "/sso");
            return doc.OuterXml;
        }

        /// <summary>
        /// A SAMLRequest of the HTTP-Redirect binding: base64 of the raw DEFLATE of the XML, or of
        /// the plain XML when the sender does not compress.
        /// </summary>
        private static XmlDocument Decode(string samlRequest)
        {
            byte[] bytes = Convert.FromBase64String(samlRequest);
            string xml = null;
            try
            {
                using (DeflateStream inflate = new DeflateStream(new MemoryStream(bytes), CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(inflate, Encoding.UTF8))
                {
                    xml = reader.ReadToEnd();
                }
            }
            catch (InvalidDataException)
            {
            }
            if (xml == null || !xml.TrimStart().StartsWith("<"))
            {
                xml = Encoding.UTF8.GetString(bytes);
            }
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            return doc;
        }

        private static XmlElement Add(XmlElement parent, string prefix, string name, string ns, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(prefix, name, ns);
            if (text != null)
            {
                element.InnerText = text;
            }
            parent.AppendChild(element);
            return element;
        }

        private static string Time(DateTime time)
        {
            return time.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
        }

        private static string Hidden(string name, string value)
        {
            return "<input type=\"hidden\" name=\"" + name + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value ?? "") + "\"/>";
        }

        private static MiniResponse Html(int status, string body)
        {
            return MiniResponse.Text(status, "text/html; charset=utf-8",
                "<!DOCTYPE html><html><head><title>Identity provider</title></head><body>" + body + "</body></html>");
        }

        #endregion
    }
}
