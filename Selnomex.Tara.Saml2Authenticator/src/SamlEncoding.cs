using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Web;

namespace Selnomex.Tara.Saml2Authenticator
{
    /// <summary>
    /// Encodings of the SAML 2.0 HTTP-Redirect binding: the message is DEFLATE-compressed (raw,
    /// without zlib header), base64 encoded and then URL encoded for the query string.
    /// </summary>
    public static class SamlEncoding
    {
        public static string DeflateBase64AndUrlEncode(string message)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress, true))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(message);
                    deflate.Write(bytes, 0, bytes.Length);
                }
                return HttpUtility.UrlEncode(Convert.ToBase64String(output.ToArray()));
            }
        }

        /// <summary>
        /// For identity providers that take the request uncompressed (DeflateSAMLRequest false).
        /// </summary>
        public static string Base64AndUrlEncode(string message)
        {
            return HttpUtility.UrlEncode(Convert.ToBase64String(Encoding.UTF8.GetBytes(message)));
        }
    }
}
