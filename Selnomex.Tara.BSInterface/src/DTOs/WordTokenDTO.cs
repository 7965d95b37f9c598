/*
 * Plain pair of a token type string and the token text.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public class WordTokenDTO
    {
        public string TokenType;
        public string Token;
    }
}
