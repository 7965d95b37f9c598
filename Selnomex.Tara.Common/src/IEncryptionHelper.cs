/*
 * Declares symmetric encryption and decryption of strings with a caller-supplied key.
 */
namespace Selnomex.Tara.Common
{
    public interface IEncryptionHelper
    {
        string SymEncrypt(string value, string key);
        string SymDecrypt(string value, string key);
    }
}
