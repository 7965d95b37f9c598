using log4net;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// Static helpers for cleaning, formatting, signing and reading XML; the class holds no state
    /// apart from the logger.
    /// </summary>
    public class XmlUtils
    {
        /// <summary>
        /// Walks the node tree depth first; only text, CDATA and comment values are rewritten, and
        /// attribute values are reached through the attribute nodes' own text children.
        /// </summary>
        public static void FilterInvalidChars(XmlNode n)
        {
            if (n.NodeType == XmlNodeType.Text || n.NodeType == XmlNodeType.CDATA || n.NodeType == XmlNodeType.Comment)
            {
                n.Value = FilterInvalidChars(n.Value);
            }
            else
            {
                foreach (XmlNode childNode in n.ChildNodes)
                {
                    FilterInvalidChars(childNode);
                }

                // Nodes such as the document itself or processing instructions have no attribute
                // collection, so the walk ends here for them.
                if (n.Attributes == null)
                {
                    return;
                }

                foreach (XmlNode node in n.Attributes)
                {
                    FilterInvalidChars(node);
                }
            }
        }

        /// <summary>
        /// Takes a string and returns the same string but with any invalid XML chars replaced by spaces.
        /// </summary>
        /// <param name="s">The string to process.</param>
        /// <returns>The input string with any invalid XML chars replaced by spaces.</returns>
        public static string FilterInvalidChars(string s)
        {
            if (s == null)
            {
                return null;
            }

            // Check if the input string contains invalid chars.
            var invalidCharFound = false;
            // The first scan only looks for a bad char, so clean strings come back as the same
            // instance with no allocation.
            foreach (var c in s)
            {
                invalidCharFound = !IsValidXmlChar(c);
                if (invalidCharFound)
                {
                    break;
                }
            }

            // If the input string does not contain any invalid chars just return the same string.
            if (!invalidCharFound)
            {
                return s;
            }

            // Otherwise the input string contains invalid chars, so we need to build a string that has any
            // invalid chars replaced by spaces.
            var sb = new StringBuilder(s);

            for (var i = 0; i < sb.Length; i++)
            {
                var c = sb[i];
                if (!IsValidXmlChar(c))
                {
                    sb[i] = ' ';
                }
            }

            return sb.ToString();
        }

        public static bool IsValidXmlChar(char c)
        {
            // Each UTF-16 unit is tested alone, so both halves of a surrogate pair (D800 to DFFF)
            // are treated as invalid and each becomes a space, as do FFFE and FFFF.
            return c == '\r' || c == '\n' || c == '\t' || (c >= ' ' && c <= '\uD7FF') || (c >= '\uE000' && c <= '\uFFFD');
        }

        public static string PrettyPrint(XmlNode xmlNode)
        {
            using (var ms = new MemoryStream())
            {
                // Writes UTF-16 with a byte order mark, so the StreamReader below picks the
                // encoding from the mark when reading back.
                PrettyPrint(xmlNode, ms, Encoding.Unicode);
                // The writer leaves the position at the end, so it must be rewound before reading.
                ms.Position = 0;

                using (var sw = new StreamReader(ms))
                    return sw.ReadToEnd();
            }
        }

        public static void PrettyPrint(XmlNode xmlNode, Stream s, Encoding encoding)
        {
            // Disposing the XmlTextWriter would close the caller's stream; the wrapper keeps it
            // open for the caller.
            using (var nonClosingStream = new NonClosingStream(s))
            {
                using (var xmlTextWriter = new XmlTextWriter(nonClosingStream, encoding))
                {
                    xmlTextWriter.Formatting = Formatting.Indented;
                    xmlNode.WriteTo(xmlTextWriter);
                    xmlTextWriter.Flush();
                }
            }
        }

        public static string PrettyPrint(string xml)
        {
            var doc = new XmlDocument();
            // Throws XmlException on malformed input; there is no catch here.
            doc.LoadXml(xml);
            return PrettyPrint(doc);
        }

        /// <summary>
        /// Returns false instead of throwing on any failure, including a bad key string, and logs
        /// the cause at Info level.
        /// </summary>
        public static bool VerifySignature(XmlDocument doc, string publicKey)
        {
            try
            {
                // Create new RSACryptoServiceProvider instance
                var rsaKey = new RSACryptoServiceProvider();

                // Set public key for signature verification
                rsaKey.FromXmlString(publicKey);

                // Create SignedXml object and pass it the XML document
                var signedXml = new SignedXml(doc);

                // Get the node associated with the Signature object
                var nodeList = doc.DocumentElement?.GetElementsByTagName("Signature");

                // Save the Signature node
                var sig = (XmlElement)nodeList?[0];

                // Remove the Signature node from the XmlDocument
                sig?.ParentNode?.RemoveChild(sig);
                // The Signature element has to be detached before checking because the enveloped
                // reference covers the whole document, and the digest was computed before the
                // element was appended. Note this removes the signature from the caller's
                // document.
                if (sig != null)
                {
                    // With no Signature element, nothing is loaded and CheckSignature throws,
                    // which the catch turns into false.
                    signedXml.LoadXml(sig);
                }

                // Check signature
                return signedXml.CheckSignature(rsaKey);
            }
            catch (Exception ex)
            {
                Log.Info("Failed to verify XML signature", ex);
                return false;
            }
        }

        /// <summary>
        /// Produces an enveloped signature over the whole document; the signature is appended to
        /// the root element, and nothing is added when there is no root element.
        /// </summary>
        public static void GenerateSignature(XmlDocument doc, string privateKey)
        {
            // Create a new RSA key from the given private key.
            var rsaKey = new RSACryptoServiceProvider();
            rsaKey.FromXmlString(privateKey);

            // Create a SignedXml object for the document.
            var signedXml = new SignedXml(doc);

            // Add the key to the SignedXml document.
            signedXml.SigningKey = rsaKey;

            // Create a reference to be signed.
            var reference = new Reference("");

            // Add the reference to the SignedXml object.
            signedXml.AddReference(reference);

            // Compute the signature.
            signedXml.ComputeSignature();

            // Get the XML representation of the signature and save it to an XML element.
            var xmlDigitalSignature = signedXml.GetXml();

            // Append the element to the XML document.
            doc.DocumentElement?.AppendChild(doc.ImportNode(xmlDigitalSignature, true));
        }

        /// <summary>
        /// Returns the inner text of the first node whose parent has an attribute value containing
        /// "application/vnd"; later matches are ignored once a non-empty value is found. Returns
        /// null for a null list or when nothing matches.
        /// </summary>
        public static string GetOleBinaryData(XmlNodeList binaryDataXmlNodesList)
        {
            string binaryData = null;
            if (binaryDataXmlNodesList != null)
            {
                foreach (XmlNode binDataXmlNode in binaryDataXmlNodesList)
                {
                    // The emptiness test inside Any means a match with empty text does not lock in
                    // the result, so a later match can still replace it.
                    if (binDataXmlNode.ParentNode?.Attributes != null && binDataXmlNode.ParentNode.Attributes.Cast<XmlAttribute>().Any(attr => string.IsNullOrEmpty(binaryData) && attr.Value.Contains("application/vnd")))
                    {
                        binaryData = binDataXmlNode.InnerText;
                    }
                }

                return binaryData;
            }

            return null;
        }

        public static System.Xml.Linq.XElement ConvertToXElement(XmlElement xmlElement)
        {
            if (xmlElement == null)
            {
                return null;
            }
             
            // Reparses the serialised markup, so the result is detached from the source
            // XmlDocument.
            return System.Xml.Linq.XElement.Parse(xmlElement.OuterXml);
        }

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
