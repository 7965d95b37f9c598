using System;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.SystemConnectors;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;
using Tara.Tests.BusinessServices.EmailQueue;
using Xunit;

namespace Tara.Tests.BusinessServices.AdminJobs
{
    /// <summary>
    /// Reset password: the link's token is checked as ResetPassword.aspx does on load
    /// (VerifyPasswordResetToken) and then sets the new password (ChangePassword).
    /// </summary>
    public class PasswordResetJobTests
    {
        /// <summary>
        /// The facade whose data store, login connector and authentication manager all steps below
        /// share.
        /// </summary>
        private readonly EmailQueueBSManager _bsMgr = new EmailQueueBSManager(0);

        private SelleTraConnector Connector => (SelleTraConnector)_bsMgr.GetSystemConnector("SelleTra");

        /// <summary>A native user signed in through SelleTra with the given password, and a reset token for it.</summary>
        private string SaveNativeUserAndMakeToken(string userName, string password)
        {
            DataRecord subject = _bsMgr.DataStore.CreateRecord("Subject");
            foreach (var (name, value) in new (string, object)[] { ("WorkgroupId", 1), ("HomeWorkgroupId", 1), ("FullName", "Reset User"),
                ("MailAddress", userName + "@localhost"), ("MailAddressL", userName + "@localhost"), ("UserType", "Standard"), ("Active", true) })
            {
                subject.SetProperty(name, value);
            }
            // Saved before the external source because that record needs the subject's ObjectId.
            _bsMgr.DataStore.UpdateInDb(null, subject);
            DataRecord extSource = _bsMgr.DataStore.CreateRecord("SubjectExtSource");
            foreach (var (name, value) in new (string, object)[] { ("SubjectId", subject.ObjectId), ("SubjectRef", userName), ("SubjectRefL", userName),
                ("ExtRef", userName), ("ExtSource", NativeUserManager.NATIVE_EXT_SOURCE), ("Active", true) })
            {
                extSource.SetProperty(name, value);
            }
            _bsMgr.DataStore.UpdateInDb(null, extSource);
            var nativeUser = (NativeUser)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(NativeUser));
            nativeUser.Username = userName;
            nativeUser.Password = password;
            nativeUser.PasswordChangeDate = DateTime.Now;
            nativeUser.UpdateInDb(null);
            // Asked for only after the native user holds the old password, so the token is tied to
            // that password.
            return Connector.GetLoginToken(new SubjectDTO { ObjectId = subject.ObjectId },
                new SubjectExtSourceDTO { SubjectRef = userName, ExtSource = NativeUserManager.NATIVE_EXT_SOURCE }, TimeSpan.FromHours(1));
        }

        private bool CanLogin(string userName, string password) =>
            Connector.Login(new SubjectExtSourceDTO { SubjectRef = userName, ExtSource = NativeUserManager.NATIVE_EXT_SOURCE }, password, null, null, out _);

        [Fact]
        public void ResetTokenSetsTheNewPasswordOnceAndIsRefusedAfterwards()
        {
            // A fresh name per run, so repeated runs never find an existing user of the same name.
            string userName = "reset" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string token = SaveNativeUserAndMakeToken(userName, "OldPass123");

            // Checked first, as the reset page does when it opens, before the password is changed.
            Assert.True(_bsMgr.AuthenticationManager.VerifyPasswordResetToken(token));
            new NativeUserManager(_bsMgr).ChangePassword(token, "NewPass456");

            Assert.True(CanLogin(userName, "NewPass456"));
            // The old password must stop working as soon as the new one is set.
            Assert.False(CanLogin(userName, "OldPass123"));
            // The token carries the old password's hash, so the link cannot be used twice.
            Assert.False(_bsMgr.AuthenticationManager.VerifyPasswordResetToken(token));
            var error = Assert.Throws<TaraUserException>(() => new NativeUserManager(_bsMgr).ChangePassword(token, "Third789x"));
            Assert.Equal(TaraUserExceptionCode.INVALID_LOGIN_TOKEN, error.ExceptionCode);
        }

        [Fact]
        public void ForgedTokenIsNeitherVerifiedNorAcceptedForAPasswordChange()
        {
            string token = SaveNativeUserAndMakeToken("forged" + Guid.NewGuid().ToString("N").Substring(0, 8), "OldPass123");
            // Replaces the last four characters, choosing "BBBB" when the token already ends in
            // "AAAA", so the forged token always differs from the real one.
            string forged = token.Substring(0, token.Length - 4) + (token.EndsWith("AAAA") ? "BBBB" : "AAAA");

            Assert.False(_bsMgr.AuthenticationManager.VerifyPasswordResetToken(forged));
            Assert.Throws<TaraUserException>(() => new NativeUserManager(_bsMgr).ChangePassword(forged, "NewPass456"));
        }
    }
}
