using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Selnomex.Tara.Saml2Authenticator;
using Xunit;

namespace Tara.Tests.Connectors.Saml2
{
    public class Saml2ResponseTests
    {
        // A throwaway test identity provider key and certificate (PKCS#12, password "test").
        private const string TestIdpPfx = "MIIGCQIBAzCCBc8GCSqGSIb3DQEHAaCCBcAEggW8MIIFuDCCArcGCSqGSIb3DQEHBqCCAqgwggKkAgEAMIICnQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQISo2xOe6cwz8CAggAgIICcCqvGHrYOtuExw2IRhuK6zdr+Nrsi0M7DlTgZayKEz2735ktCS1W8XJnRuJL1ePDksT3KGtgA7UW0YjWGXBVaZ/KnGBYn3lUm2xJz4jzLL1O+7v8MwRywbNeeyowgmgVcFvwE/o/BzuKYjDa/WITpO9Fo3G/nDVjZTo7i4GPf8bYiJlwNU6b+6VS83yAvU9/owDNyIrlL5Vq4o2YyohHvyzj8tsYm+s/kRqIcIBM2sgsGFfEhu+7Ka4CV+8ntzq+TVfnNcC+8f+NV+hyAey9rb5i63ZsWNYxK4+JJrDI+p9/klFAHSMNWTtUiO8AtT2uR6z2Xwaa0xRDjNKfxIo6xBXa/L41bva1PX/G1SL6ZOYxYReRA4kcGlS2gCl7V7ryumJi35fKROLSP0nog5luh/nU6IEL5UiL6gCFTcKu78Ay9YrhtvwA9cFTbObyKGd26rH/Juj5QOGQPzZSRdx09WCnh8Fm5w+el5IItMhsJYTvQersAflofywYZW5Uzt27nVoNceDKRjeAvxdNQJkOdU99EgCkJwk4hVKKjvQC1IMyxx+1bWO3lu3ZhKZFeZ/orHCtKELjJtljiEcakKZnH8FI3xZwGiTlXTRjsOuE+EX7QlsASoPOa4lYUAQa02esqFT0GK090dso3sTgyxXnAm2E3urO0ig6efKCWooBB4RQp1vKHmBSeEtx5oLx3Z10R1uZvgEI3fTEw+F2sC/EcvoE2wu/OZS0+i4XdhpOiSyVXTZhnjsIXzpfzUCrrfNShRTUWAngwK7AVpuZTTK1RKYeRzcCL9KepjjVIBWS+uKnr69Z3H4IeUeNRl/wG9NX0jCCAvkGCSqGSIb3DQEHAaCCAuoEggLmMIIC4jCCAt4GCyqGSIb3DQEMCgECoIICpjCCAqIwHAYKKoZIhvcNAQwBAzAOBAg+YeIjbawT3wICCAAEggKAtYxk+Ruf4+HGjlDqFF0GhpIV09Nl/iUtcIHPK4faJilmHw8QOCU8cMcFNmXwLGDGz4YozgKGLHeRfcyakBpROU/ZeLi7KlFbrEYE2uYfw0ZTnB01TL9I4MhF13tOrvDGa5p9VHYXVPvp1Yul8LacNBLc5AUGpOH+pFI0HTf8ZA3hrLp6GHZ9FQRwk4hR51OlOD9B4vHMXSFybxHaiyc2Cz135iHN6COboJ5g6mvBaa6O0E9sJj5agIjpy8x3DPK0K9l6tQppTSb8sYxfFqGi0WG5pzG0+Ee30HJZEzvuIB7zuMsWKsoITpiQ5RzSaOycn7wQW+/woJyLtVyAChNCxFHSK5TncDxx3BqUIX/lhkujLPa1j3PbWDPwSTsbaOguqjE37Sx+1RA7KxNxNp+MkeLZ0Gf4G0zHnqXMYQKM7BrZ1sKbpo1+9agR/MUHYIvYmcoZZMr8544PmRnBlJrLONQqqNGmzDM5GFjaDWRNmuXFbI39jKSF1av9/wn3CpMcDLy421BJAMyBjkrkZvE5/sFMCZoMHP2lPO0E+5Z19E7GFj2CiFuc9oBcPJrzee1o+Vu11oX92B49kahQSimSdJeDICyWeMSRTKTtOOdMlOxuhzID5cT6MdjeMuJrKd0kgSlK90gowYJz2dlNm8Kmc4bAAwSzxMI+O2B9atTF79HOaJF8PpmZYiAmzlUTEV3twh3CLBA/J9RFnDp87SgefbesuRuH+2yvCVWpJrRJ6pSKCBezt6mhpZFPBgZOY4SYdtwkY7bmHPWxzuzSIS50N3Pq/OtxP6WpmzB+LDAZRCtrRypHqq8oLoBHL/VYvUxcu6f+BO0NbkHQr8TYYj581DElMCMGCSqGSIb3DQEJFTEWBBTvpC98wtyyihWUX4gxUQKcFC88lzAxMCEwCQYFKw4DAhoFAAQUxOSWIRJ7bZ9zNmD7w1RqiIR2mMoECNe66xM4WiykAgIIAA==";

        /// <summary>
        /// The SAML 2.0 assertion namespace, used both in the XML and to find the Assertion
        /// element.
        /// </summary>
        private const string Assertion = "urn:oasis:names:tc:SAML:2.0:assertion";

        [Fact]
        public void SignedAssertionIsAcceptedAndGivesTheNameId()
        {
            Response response = new Response(Config());
            response.LoadXmlFromBase64(SignedResponse(xml => xml));

            // IsSigned only reports that a signature is present. IsValid is what checks it, as the
            // next test shows.
            Assert.True(response.IsSigned());
            Assert.True(response.IsValid());
            Assert.Equal("alice@example.local", response.GetNameId());
        }

        [Fact]
        public void AssertionChangedAfterSigningIsRefused()
        {
            Response response = new Response(Config());
            // The change is applied to the text after signing, so the digest of _a1 no longer
            // matches while the Signature element stays intact.
            response.LoadXmlFromBase64(SignedResponse(xml => xml.Replace("alice@example.local", "mallory@example.local")));

            Assert.True(response.IsSigned());
            Assert.False(response.IsValid());
        }

        /// <summary>
        /// An SSOConfig read the way the authenticator reads it: metadata of the test identity
        /// provider and Config.xml in a config folder, issuer and status checks on.
        /// </summary>
        private static SSOConfig Config()
        {
            X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(TestIdpPfx), "test");
            // The authenticator reads Config.xml and the metadata file from this folder. The
            // metadata file name must match Saml2MetadataFile below.
            string dir = Path.Combine(Path.GetTempPath(), "saml2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "Config.xml"),
                "<Configuration><Email><add key=\"Tara.Email.RootUrl\" value=\"http://127.0.0.1:8080\" /></Email></Configuration>");
            // Only RawData, the public certificate, goes into the metadata. The entityID matches
            // the Issuer in the response because issuer validation is switched on.
            File.WriteAllText(Path.Combine(dir, "idp.xml"),
                "<md:EntityDescriptor xmlns:md=\"urn:oasis:names:tc:SAML:2.0:metadata\" entityID=\"http://idp.test/\"><md:IDPSSODescriptor protocolSupportEnumeration=\"urn:oasis:names:tc:SAML:2.0:protocol\">" +
                "<md:KeyDescriptor use=\"signing\"><ds:KeyInfo xmlns:ds=\"http://www.w3.org/2000/09/xmldsig#\"><ds:X509Data><ds:X509Certificate>" +
                Convert.ToBase64String(certificate.RawData) + "</ds:X509Certificate></ds:X509Data></ds:KeyInfo></md:KeyDescriptor>" +
                "<md:SingleSignOnService Binding=\"urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect\" Location=\"http://idp.test/sso\"/></md:IDPSSODescriptor></md:EntityDescriptor>");
            XmlDocument customData = new XmlDocument();
            customData.LoadXml("<CustomData><Saml2><Saml2MetadataFile>idp.xml</Saml2MetadataFile><ExtraSamlParameters>" +
                               "<add key=\"Tara.TaraSSO.SAML2.ValidateIssuer\" value=\"true\"/><add key=\"Tara.TaraSSO.SAML2.ValidateSamlStatus\" value=\"true\"/>" +
                               "</ExtraSamlParameters></Saml2></CustomData>");
            // The plug-in gets the element inside CustomData detached from its document, as XmlSerializer hands it over.
            return new SSOConfig(customData.DocumentElement.FirstChild.CloneNode(true), dir);
        }

        /// <summary>
        /// A Response whose assertion is signed (enveloped, RSA-SHA256) with the test key; change
        /// alters the signed XML text before it is encoded.
        /// </summary>
        private static string SignedResponse(Func<string, string> change)
        {
            X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(TestIdpPfx), "test", X509KeyStorageFlags.Exportable);
            // Whitespace is kept exactly as signed. Any change to it would alter the canonical
            // form and break the digest.
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml("<samlp:Response xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\" xmlns:saml=\"" + Assertion + "\" ID=\"_r1\" Version=\"2.0\">" +
                        "<saml:Issuer>http://idp.test/</saml:Issuer><samlp:Status><samlp:StatusCode Value=\"urn:oasis:names:tc:SAML:2.0:status:Success\"/></samlp:Status>" +
                        "<saml:Assertion ID=\"_a1\" Version=\"2.0\"><saml:Issuer>http://idp.test/</saml:Issuer>" +
                        "<saml:Subject><saml:NameID>alice@example.local</saml:NameID></saml:Subject></saml:Assertion></samlp:Response>");
            // With a namespace given, the local name "Assertion" matches saml:Assertion whatever
            // prefix is used.
            XmlElement assertion = (XmlElement)doc.GetElementsByTagName("Assertion", Assertion)[0];
            SignedXml signedXml = new SignedXml(doc) { SigningKey = (RSA)certificate.PrivateKey };
            // Exclusive canonicalization leaves out namespaces declared on outer elements unless
            // they are used, so the assertion's signature does not depend on the enclosing
            // Response.
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            // "#_a1" signs only the assertion, found by its ID attribute, and not the whole
            // Response.
            Reference reference = new Reference("#_a1") { DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256" };
            // The enveloped transform drops the Signature from the digest. This is needed because
            // the Signature is placed inside the very element it signs.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(reference);
            signedXml.ComputeSignature();
            // The Signature goes right after the assertion's Issuer, where the SAML schema places
            // it.
            assertion.InsertAfter(doc.ImportNode(signedXml.GetXml(), true), assertion.FirstChild);
            // change works on the final text, so whatever it alters after signing is what IsValid
            // must detect.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(change(doc.OuterXml)));
        }
    }
}
