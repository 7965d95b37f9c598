/*
 * Holds one encrypted password text, set by the constructor and read-only afterwards.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    public class EncryptedPasswordModel
    {
        public EncryptedPasswordModel(string encryptedPassword)
        {
            EncryptedPassword = encryptedPassword;
        }

        public string EncryptedPassword { get; }
    }
}
