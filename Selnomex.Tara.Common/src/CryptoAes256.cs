using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// AES-256 encryption of strings with a password. The key is derived from the password and
    /// salt (PBKDF2); each encryption uses a new random IV, written before the cipher text, and
    /// the result is Base64. Decrypt needs the same password and salt.
    /// </summary>
    public static class CryptoAes256
    {
        private const int KeySizeBytes = 32;
        private const int IvSizeBytes = 16;
        private const int KeyDerivationIterations = 10000;

        public static string Encrypt(string plainText, string password, byte[] salt)
        {
            using (var aes = CreateAes(password, salt))
            {
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                using (var output = new MemoryStream())
                {
                    var plainBytes = Encoding.UTF8.GetBytes(plainText);
                    var cipherBytes = encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    output.Write(cipherBytes, 0, cipherBytes.Length);
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        /// <summary>
        /// A password or salt other than the ones used to encrypt normally ends in a
        /// CryptographicException (bad padding); text that is not Base64 gives a FormatException.
        /// </summary>
        public static string Decrypt(string encryptedText, string password, byte[] salt)
        {
            var data = Convert.FromBase64String(encryptedText);
            if (data.Length <= IvSizeBytes)
            {
                throw new CryptographicException("Encrypted text is too short to hold an IV and cipher text");
            }

            using (var aes = CreateAes(password, salt))
            {
                var iv = new byte[IvSizeBytes];
                Array.Copy(data, iv, IvSizeBytes);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    var plainBytes = decryptor.TransformFinalBlock(data, IvSizeBytes, data.Length - IvSizeBytes);
                    return Encoding.UTF8.GetString(plainBytes);
                }
            }
        }

        private static Aes CreateAes(string password, byte[] salt)
        {
            var aes = Aes.Create();
            aes.KeySize = KeySizeBytes * 8;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (var keyDerivation = new Rfc2898DeriveBytes(password, salt, KeyDerivationIterations))
            {
                aes.Key = keyDerivation.GetBytes(KeySizeBytes);
            }

            return aes;
        }
    }
}
