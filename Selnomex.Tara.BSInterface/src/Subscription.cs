/*
 * Declares a single operation that changes an email address given a token.
 */
namespace Selnomex.Tara.BSInterface
{
    public class Subscription
    {
        public interface Methods
        {
            /// <returns>StatusMessage</returns>
            string ChangeEmailAddress(string token);
        }
    }
}
