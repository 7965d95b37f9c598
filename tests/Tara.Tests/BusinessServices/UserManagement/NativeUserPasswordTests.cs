/*
 * Checks that stored password hashes match only the exact password, whether salted or plain MD5,
 * and which passwords the standard policy accepts.
 */
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;
using Xunit;

namespace Tara.Tests.BusinessServices.UserManagement
{
    public class NativeUserPasswordTests
    {
        [Fact]
        public void StoredHashesMatchOnlyTheirOwnPasswordInSaltedAndOldMd5Form()
        {
            // The salt is new on every run, so a match has to be worked out from the stored string
            // alone; the second check shows that letter case counts.
            string salted = Utils.CreatePasswordHash(Utils.CreateSalt(), "Secret123");
            Assert.True(NativeUserManager.PasswordMatches(salted, "Secret123"));
            Assert.False(NativeUserManager.PasswordMatches(salted, "secret123"));
            Assert.True(NativeUserManager.PasswordMatches(Utils.MD5HashString("old"), "old"));
            // The placeholder of an account without a password never matches.
            Assert.False(NativeUserManager.PasswordMatches(NativeUser.UNSET_PASSWORD, "x"));
        }

        /// <summary>
        /// Seven characters fail on length, while eight letters or eight digits fail because they
        /// lack the other kind of character.
        /// </summary>
        [Theory]
        [InlineData("abcdefg1", true)]
        [InlineData("abcdef1", false)]
        [InlineData("abcdefgh", false)]
        [InlineData("12345678", false)]
        public void StandardPolicyAsksForEightCharactersWithLettersAndDigits(string password, bool accepted)
        {
            Assert.Equal(accepted, NativeUserManager.MeetsStandardPolicy(password));
        }
    }
}
