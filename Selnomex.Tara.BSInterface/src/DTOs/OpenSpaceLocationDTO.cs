/*
 * Connection settings for a document storage location: address, credentials, domain, folder, a
 * SharePoint Online switch and a Word protection key.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public class OpenSpaceLocationDTO
    {        
        public string URL;
        public string UserName;
        public string Password;
        public string Domain;
        public string Folder;
        public bool IsSharePointOnline;
        public string WordProtectionPasswordEncryptionKey;
    }
}
