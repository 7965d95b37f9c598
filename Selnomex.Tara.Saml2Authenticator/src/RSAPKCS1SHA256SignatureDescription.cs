using System.Security.Cryptography;

namespace Selnomex.Tara.Saml2Authenticator
{
    /// <summary>
    /// Signature description for http://www.w3.org/2001/04/xmldsig-more#rsa-sha256, registered with
    /// CryptoConfig so SignedXml can check identity provider signatures made with RSA and SHA-256.
    /// </summary>
    public class RSAPKCS1SHA256SignatureDescription : SignatureDescription
    {
        public RSAPKCS1SHA256SignatureDescription()
        {
            // CryptoConfig creates these objects by type name when SignedXml asks for this
            // signature method.
            KeyAlgorithm = typeof(RSACryptoServiceProvider).FullName;
            DigestAlgorithm = typeof(SHA256Managed).FullName;
            FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
            DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
        }

        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(key);
            // RSAPKCS1 deformatters carry no default hash, so it must be set before a signature
            // can be verified.
            deformatter.SetHashAlgorithm("SHA256");
            return deformatter;
        }

        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            // Same hash as the deformatter, so signing and checking stay symmetric.
            RSAPKCS1SignatureFormatter formatter = new RSAPKCS1SignatureFormatter(key);
            formatter.SetHashAlgorithm("SHA256");
            return formatter;
        }
    }
}
