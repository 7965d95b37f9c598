/*
 * Declares the trusted-client contract: lookup, listing, saving and deleting clients by id, and
 * validating or enabling access per service reference.
 */
namespace Selnomex.Tara.BSInterface
{
    using Selnomex.Tara.BSInterface.DTOs;

    public class TrustedClients
    {
        public interface Methods
        {
            TrustedClientDTO GetTrustedClient(LoginContext loginContext, int trustedClientId);

            void ValidateTrustedClient(LoginContext loginContext, string serviceRef);
            
            /// <summary>
            /// Unlike the overload above, this one takes an access key and an IP address instead of
            /// a LoginContext; both overloads return void.
            /// </summary>
            void ValidateTrustedClient(string accessKey, string ipAddress, string serviceRef);
            
            void EnableTrustedClient(string accessKey, LoginContext loginContext, string ipAddress, string serviceRef);

            TrustedClientDTO[] ListTrustedClients(LoginContext loginContext);

            int SaveTrustedClient(LoginContext loginContext, TrustedClientDTO dto);

            void DeleteTrustedClient(LoginContext loginContext, int trustedClientId);

            //To change the string input in web page to AccessKey of each service ref
            TrustedClientDTO GetPredefinedAccessKey(LoginContext loginContext, string code);
        }
    }
}
