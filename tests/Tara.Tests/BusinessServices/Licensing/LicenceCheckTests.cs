/*
 * Checks that LicenseFileManager refuses licence XML that is unsigned or signed by a freshly
 * generated RSA key, with both reported as LicenseKeyInvalid. It also checks that the constructor
 * with licence checking on throws when the config directory has no license.xml.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using Selnomex.Tara.BusinessServices.Licensing;
using Tara.Tests.BusinessServices.EmailQueue;
using Xunit;

namespace Tara.Tests.BusinessServices.Licensing
{
    /// <summary>
    /// The licence check stays in force: no licence file, and licence XML whose signature does not
    /// verify against the key in the code, are refused by LicenseFileManager.
    /// </summary>
    public class LicenceCheckTests
    {
        private const string LicenceXml = "<LicenseDetails LicenseVersion=\"1\"><UserLimits /><Features /></LicenseDetails>";
        private readonly EmailQueueBSManager _bsMgr = new EmailQueueBSManager(0);

        /// <summary>The licence XML signed (enveloped) with a key made here, not the product's.</summary>
        private static string SignedWithAnotherKey()
        {
            var doc = new XmlDocument();
            doc.LoadXml(LicenceXml);
            // A new key is made on each call, so the signature is well-formed but made by a key
            // other than the one the manager verifies against.
            using (var key = new RSACryptoServiceProvider(1024))
            {
                var signedXml = new SignedXml(doc) { SigningKey = key };
                // The empty URI plus the enveloped transform makes the signature cover the whole
                // document except the Signature element, which is appended afterwards.
                var reference = new Reference("");
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signedXml.AddReference(reference);
                signedXml.ComputeSignature();
                doc.DocumentElement.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
            }
            return doc.OuterXml;
        }

        [Fact]
        public void UnsignedAndForeignSignedLicenceXmlIsRefusedAsLicenseKeyInvalid()
        {
            var manager = new LicenseFileManager(_bsMgr);

            // The first input has no signature at all and the second a valid signature by the
            // wrong key, and both must fail identically.
            foreach (string xml in new[] { LicenceXml, SignedWithAnotherKey() })
            {
                LicenseFileError error = manager.GetSignatureVerifiedError(xml);
                Assert.True(error.HasError);
                Assert.Equal("LicenseKeyInvalid", error.Reason);
                Assert.False(manager.IsSignatureVerified(xml));
            }
        }

        [Fact]
        public void OnlineStartOfTheManagerRefusesAMissingLicenceFile()
        {
            // This is a precondition: if a license.xml is placed there, the throw below no longer
            // tests the missing-file path.
            Assert.False(File.Exists(_bsMgr.ConfigDir + "/license.xml"));

            Assert.Throws<FileNotFoundException>(() => new LicenseFileManager(_bsMgr, autoCopyRootLicense: true, checkLicense: true));
        }
    }
}
