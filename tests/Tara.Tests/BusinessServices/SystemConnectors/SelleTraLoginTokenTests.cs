/*
 * Round-trips SelleTra login tokens: a string is made from a subject id, password hash and expiry
 * under a key, then parsed by a second token object holding a key. The tests check that a matching
 * key, unexpired date and unaltered string give a valid token with the same fields, and that other
 * inputs are refused.
 */
using System;
using Selnomex.Tara.BusinessServices.SystemConnectors;
using Xunit;

namespace Tara.Tests.BusinessServices.SystemConnectors
{
    public class SelleTraLoginTokenTests
    {
        /// <summary>
        /// Every token here carries subject 42 and the same hash, so only the key and expiry vary
        /// between cases.
        /// </summary>
        private static string MakeToken(string key, DateTime expiry)
        {
            var token = new SelleTraLoginToken(key);
            token.SubjectId = 42;
            token.PasswordHash = "ab12cd34|hash";
            token.ExpiryDate = expiry;
            return token.MakeTokenString();
        }

        [Fact]
        public void TokenMadeWithTheKeyGivesBackSubjectAndPasswordHash()
        {
            string tokenStr = MakeToken("key-1", DateTime.Now.AddHours(1));
            var parsed = new SelleTraLoginToken("key-1");
            parsed.ParseToken(tokenStr);
            Assert.True(parsed.IsValid);
            Assert.Equal(42, parsed.SubjectId);
            Assert.Equal("ab12cd34|hash", parsed.PasswordHash);
            // Reset links carry the token in a URL.
            Assert.Equal(Uri.EscapeDataString(tokenStr), tokenStr);
        }

        [Fact]
        public void ExpiredAlteredOrForeignTokensAreInvalid()
        {
            var parsed = new SelleTraLoginToken("key-1");
            parsed.ParseToken(MakeToken("key-1", DateTime.Now.AddMinutes(-1)));
            Assert.False(parsed.IsValid);

            // Made under key-2 but parsed by the key-1 instance.
            parsed.ParseToken(MakeToken("key-2", DateTime.Now.AddHours(1)));
            Assert.False(parsed.IsValid);

            string tokenStr = MakeToken("key-1", DateTime.Now.AddHours(1));
            // Swaps the second-to-last character for 'A', or 'B' when it already is 'A', so the
            // string always differs while keeping its length and last character.
            char last = tokenStr[tokenStr.Length - 2];
            parsed.ParseToken(tokenStr.Substring(0, tokenStr.Length - 2) + (last == 'A' ? 'B' : 'A') + tokenStr[tokenStr.Length - 1]);
            Assert.False(parsed.IsValid);

            parsed.ParseToken("not a token");
            Assert.False(parsed.IsValid);
        }
    }
}
