using System.Text;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Extensions
{
    /// <summary>
    /// Encrypts ids handed to admin pages (AES-256 with a password and salt), as URL-safe Base64
    /// so the result can stand in a URL path.
    /// </summary>
    public static class EncryptStringExtension
    {
        public static string Encrypt(this string plainText, string password, string salt)
        {
            return CryptoAes256.Encrypt(plainText, password, Encoding.UTF8.GetBytes(salt))
                .Replace('+', '-').Replace('/', '_');
        }

        /// <summary>
        /// Needs the password and salt used to encrypt; others end in a CryptographicException.
        /// </summary>
        public static string Decrypt(this string encryptedText, string password, string salt)
        {
            return CryptoAes256.Decrypt(encryptedText.Replace('-', '+').Replace('_', '/'), password, Encoding.UTF8.GetBytes(salt));
        }
    }
}
