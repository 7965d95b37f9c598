/*
 * Seals a login token into a URL-safe string and opens it again. MakeTokenString joins subject,
 * UTC expiry ticks and password hash, encrypts them with AES under a fresh IV, appends an
 * HMAC-SHA256 over IV and ciphertext, and encodes the result as unpadded base64url. ParseToken
 * reverses this. It first clears all fields, then checks the MAC before decrypting, and sets the
 * parsed flag only when every step succeeds. IsValid reads that flag together with the expiry.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using log4net;

namespace Selnomex.Tara.BusinessServices.SystemConnectors
{
    /// <summary>
    /// Login token of a native user (remember-me and password reset links). It carries the subject,
    /// the password hash it was made with and its expiry, encrypted and signed with the configured
    /// Tara.Authentication.LoginTokenKey, so it can be neither read nor altered without the key.
    /// The string form is URL safe.
    /// </summary>
    public class SelleTraLoginToken
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const char FIELD_SEPARATOR = '|';
        /// <summary>
        /// The size of an HMAC-SHA256 output in bytes.
        /// </summary>
        private const int MAC_LENGTH = 32;

        private readonly byte[] _cipherKey;
        private readonly byte[] _macKey;
        /// <summary>
        /// Stays false after MakeTokenString. Only a complete, successful ParseToken sets it.
        /// </summary>
        private bool _parsed;

        public SelleTraLoginToken(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("The login token key is not configured.", "key");
            }
            // Both keys come from the one configured key, but different prefixes keep the
            // encryption key and the MAC key distinct. Each 32-byte hash also serves as an AES-256
            // key.
            using (var sha = SHA256.Create())
            {
                _cipherKey = sha.ComputeHash(Encoding.UTF8.GetBytes("cipher:" + key));
                _macKey = sha.ComputeHash(Encoding.UTF8.GetBytes("mac:" + key));
            }
        }

        public int SubjectId { get; set; }

        public string PasswordHash { get; set; }

        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// True when the last parsed token string was genuine and has not expired yet.
        /// </summary>
        public bool IsValid
        {
            get { return _parsed && ExpiryDate > DateTime.Now; }
        }

        public string MakeTokenString()
        {
            // The hash goes last because Split with a count of 3 leaves any '|' inside it intact.
            // Example: subject 42 gives "42|<ticks>|<hash>".
            string payload = SubjectId.ToString(CultureInfo.InvariantCulture) + FIELD_SEPARATOR
                + ExpiryDate.ToUniversalTime().Ticks.ToString(CultureInfo.InvariantCulture) + FIELD_SEPARATOR
                + PasswordHash;
            using (var aes = Aes.Create())
            {
                aes.Key = _cipherKey;
                // A new random IV for each token means equal payloads still produce different
                // strings.
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(payload);
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
                var body = new MemoryStream();
                body.Write(aes.IV, 0, aes.IV.Length);
                body.Write(cipher, 0, cipher.Length);
                byte[] bodyBytes = body.ToArray();
                // Layout: 16-byte IV, ciphertext, then the 32-byte MAC over both.
                byte[] mac = ComputeMac(bodyBytes);
                byte[] all = new byte[bodyBytes.Length + mac.Length];
                Buffer.BlockCopy(bodyBytes, 0, all, 0, bodyBytes.Length);
                Buffer.BlockCopy(mac, 0, all, bodyBytes.Length, mac.Length);
                // Example: 80 bytes encode to 108 base64 characters ending in one '='. After
                // trimming, the string is 107 characters.
                return Convert.ToBase64String(all).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            }
        }

        /// <summary>
        /// Reads a token string made by MakeTokenString with the same key. A string that is
        /// malformed, altered or made with another key leaves the token invalid.
        /// </summary>
        public void ParseToken(string tokenStr)
        {
            // Clearing first means a failed parse leaves no values from an earlier token.
            _parsed = false;
            SubjectId = 0;
            PasswordHash = null;
            ExpiryDate = DateTime.MinValue;
            try
            {
                string b64 = (tokenStr ?? "").Replace('-', '+').Replace('_', '/');
                // Restores the trimmed padding. Example: 107 characters gives (4-3)%4 = 1 '=',
                // making 108. A length already divisible by 4 gets none.
                b64 = b64.PadRight(b64.Length + (4 - b64.Length % 4) % 4, '=');
                byte[] all = Convert.FromBase64String(b64);
                const int ivLength = 16;
                // IV, at least one AES block and the MAC make 64 bytes. Anything shorter cannot be
                // a token.
                if (all.Length < ivLength + 16 + MAC_LENGTH)
                {
                    return;
                }
                int bodyLength = all.Length - MAC_LENGTH;
                byte[] body = new byte[bodyLength];
                Buffer.BlockCopy(all, 0, body, 0, bodyLength);
                byte[] expectedMac = ComputeMac(body);
                // Every byte is compared, without stopping at the first difference.
                int diff = 0;
                for (int i = 0; i < MAC_LENGTH; i++)
                {
                    diff |= expectedMac[i] ^ all[bodyLength + i];
                }
                // The MAC is checked before decryption, so an altered body is never decrypted.
                if (diff != 0)
                {
                    Log.Debug("Login token signature does not match.");
                    return;
                }
                string payload;
                using (var aes = Aes.Create())
                {
                    aes.Key = _cipherKey;
                    byte[] iv = new byte[ivLength];
                    Buffer.BlockCopy(body, 0, iv, 0, ivLength);
                    aes.IV = iv;
                    using (ICryptoTransform decryptor = aes.CreateDecryptor())
                    {
                        payload = Encoding.UTF8.GetString(decryptor.TransformFinalBlock(body, ivLength, bodyLength - ivLength));
                    }
                }
                string[] fields = payload.Split(new[] { FIELD_SEPARATOR }, 3);
                SubjectId = int.Parse(fields[0], CultureInfo.InvariantCulture);
                // Ticks were written in UTC. Converting them to local time matches the
                // DateTime.Now comparison in IsValid.
                ExpiryDate = new DateTime(long.Parse(fields[1], CultureInfo.InvariantCulture), DateTimeKind.Utc).ToLocalTime();
                PasswordHash = fields[2];
                _parsed = true;
            }
            catch (Exception ex)
            {
                // Bad base64, bad padding or unparsable fields all end here with _parsed still
                // false.
                Log.Debug("Login token could not be read.", ex);
            }
        }

        private byte[] ComputeMac(byte[] data)
        {
            using (var hmac = new HMACSHA256(_macKey))
            {
                return hmac.ComputeHash(data);
            }
        }
    }
}
