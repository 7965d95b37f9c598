/*
 * Describes one login option: its name, external source, login address and authenticator.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public class LoginMethodDTO
    {
        public string Name { get; set; }
        public string ExtSource { get; set; }
        public string LoginUrl { get; set; }
        public string Authenticator { get; set; }
    }
}
