namespace Selnomex.Tara.Common
{
    /// <summary>
    /// The IEncryptionHelper that hands on to Utils.SymEncrypt and Utils.SymDecrypt.
    /// </summary>
    public class EncryptionHelper : IEncryptionHelper
    {
        public string SymEncrypt(string value, string key)
        {
            return Utils.SymEncrypt(value, key);
        }

        public string SymDecrypt(string value, string key)
        {
            return Utils.SymDecrypt(value, key);
        }
    }
}
