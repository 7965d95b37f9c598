using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.SystemConnectors;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using static Selnomex.Tara.BSInterface.Configs;

namespace Selnomex.Tara.BusinessServices.UserManagement
{
    /// <summary>
    /// Accounts of the built-in SelleTra:NativeUser source: the NativeUser records with their
    /// password hashes, the password history, the password policy and the token driven reset and
    /// e-mail change. Stored passwords are salted hashes whose first eight characters are the
    /// salt; older records hold a plain MD5 hash.
    /// </summary>
    public class NativeUserManager
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public const string NATIVE_EXT_SOURCE = "SelleTra:NativeUser";
        /// <summary>
        /// A pending e-mail change is a Settings entry of the subject: StringParam1 holds the token,
        /// StringParam2 the new address and DateParam1 the expiry.
        /// </summary>
        public const string ENTRY_CHANGE_EMAIL_ADDRESS = "ChangeEmailAddress";
        /// <summary>
        /// The standard policy asks for this many characters, with at least one letter and one digit.
        /// </summary>
        public const int STANDARD_POLICY_MIN_LENGTH = 8;

        private readonly BSManager _bsMgr;

        public NativeUserManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        /// <summary>
        /// User names are stored in lower case, so the lookup ignores case. Null when there is none.
        /// </summary>
        public virtual NativeUser GetNativeUser(string subjectRef)
        {
            if (subjectRef == null)
            {
                return null;
            }
            DataRecord rec = _bsMgr.DataStore.GetRecord(null, "NativeUser", "Username", subjectRef.ToLowerInvariant());
            if (rec == null)
            {
                return null;
            }
            NativeUser nativeUser = new NativeUser();
            nativeUser.init(_bsMgr.BusinessObjectManager, rec);
            return nativeUser;
        }

        public bool UserNameExists(LoginContext loginContext, string username)
        {
            return GetNativeUser(username) != null;
        }

        /// <summary>
        /// A login token carries the password hash it was made with, so a changed password makes
        /// every earlier token invalid.
        /// </summary>
        public bool TokenPasswordIsCorrect(string userName, SelleTraLoginToken token)
        {
            NativeUser nativeUser = GetNativeUser(userName);
            return nativeUser != null && nativeUser.Password == token.PasswordHash;
        }

        /// <summary>
        /// True when password is the one hashed into storedHash, in the salted or the old MD5 form.
        /// </summary>
        public static bool PasswordMatches(string storedHash, string password)
        {
            if (storedHash == null || storedHash == NativeUser.UNSET_PASSWORD)
            {
                return false;
            }
            string salt = storedHash.Length > 9 ? storedHash.Substring(0, 8) : "";
            return storedHash == Utils.CreatePasswordHash(salt, password) || storedHash == Utils.MD5HashString(password);
        }

        /// <summary>
        /// The rules text configured for the user the reset token names; empty when none is set.
        /// </summary>
        public string GetPasswordRules(string token)
        {
            Subject subject = GetSubjectFromResetToken(token);
            ConfigDTO rules = _bsMgr.ConfigManager.GetConfiguration(null, ObjectType.SUBJECT, subject.ObjectId, CONFIG_PASSWORD_RULES_DESCRIPTION);
            return rules == null ? "" : (rules.TextParam1 ?? rules.StringParam1 ?? "");
        }

        /// <summary>
        /// Queues the password reset e-mail for the native user with this address. An unknown
        /// address, or one without a native login, is only logged, so the caller cannot probe
        /// which addresses exist.
        /// </summary>
        public void SendPasswordEmail(string emailAddress)
        {
            Subject subject = _bsMgr.UserManager.GetSubjectByEmail((RdbTransaction)null, emailAddress, true);
            if (subject == null || subject.NativeExtSource == null)
            {
                Log.Info("SendPasswordEmail: no native user with e-mail address " + emailAddress);
                return;
            }
            if (!_bsMgr.ConfigManager.CanSendPasswordEmailsForRootWorkgroup(null))
            {
                Log.Info("SendPasswordEmail: password e-mails are turned off");
                return;
            }
            _bsMgr.QueueManager.QueueSendAdminEmail(null, subject.ObjectId, subject.ObjectId, EmailQueues.EMAIL_TYPE_PASSWORD_RESET, subject.ObjectId, null, null);
        }

        /// <summary>
        /// Applies the pending e-mail change the token names and returns the new address.
        /// </summary>
        public string ChangeEmailAddress(string token)
        {
            RdbTransaction trans = null;
            try
            {
                trans = _bsMgr.RdbManager.GetTransaction();
                Settings entry = Utils.StringIsEmpty(token) ? null : _bsMgr.SettingsManager.ListSettings(trans, null,
                    new SettingsDTO { EntryName = ENTRY_CHANGE_EMAIL_ADDRESS, StringParam1 = token }, 0, -1, null).FirstOrDefault();
                if (entry == null || entry.DateParam1 < DateTime.Now)
                {
                    throw new TaraUserException(TaraUserExceptionCode.INVALID_CHANGE_EMAIL_TOKEN, "The e-mail change link is not valid or has expired", token);
                }
                Subject subject = _bsMgr.UserManager.GetSubject(trans, entry.RefObjectId, false);
                subject.MailAddress = entry.StringParam2;
                subject.UpdateInDb(trans);
                entry.DeleteFromDb(trans, null);
                _bsMgr.RdbManager.CommitTransaction(trans);
                Log.Info("ChangeEmailAddress: subject " + subject.ObjectId + " changed e-mail address");
                return subject.MailAddress;
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Sets a new password for the user the reset token names, after the policy and history
        /// checks. The old hash goes into the history, which is then trimmed to the configured size.
        /// </summary>
        public void ChangePassword(string token, string newPassword)
        {
            Subject subject = GetSubjectFromResetToken(token);
            SubjectExtSource nativeExtSource = subject.NativeExtSource;
            ValidatePassword(null, (SubjectExtSourceDTO)nativeExtSource.GetDto(), subject.HomeWorkgroupId, newPassword);
            if (Utils.StringIsEmpty(newPassword))
            {
                throw new TaraUserException(TaraUserExceptionCode.INVALID_PASSWORD, "Please specify a password", "");
            }

            RdbTransaction trans = null;
            try
            {
                trans = _bsMgr.RdbManager.GetTransaction();
                NativeUser nativeUser = GetNativeUser(nativeExtSource.SubjectRef);
                if (nativeUser.Password != NativeUser.UNSET_PASSWORD)
                {
                    PreviousPassword prev = (PreviousPassword)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(PreviousPassword));
                    prev.SubjectId = subject.ObjectId;
                    prev.Password = nativeUser.Password;
                    prev.UpdateDate = nativeUser.PasswordChangeDate;
                    prev.UpdateInDb(trans);
                }
                nativeUser.Password = newPassword;
                nativeUser.PasswordChangeDate = DateTime.Now;
                nativeUser.UpdateInDb(trans);

                ConfigDTO history = _bsMgr.ConfigManager.GetConfiguration(trans, ObjectType.SUBJECT, subject.ObjectId, CONFIG_PASSWORD_HISTORY);
                TrimPreviousPasswords(trans, subject.ObjectId, history == null ? 0 : history.IntParam1);
                CheckAndRemovePasswordExpirySettingEntry(trans, subject.ObjectId);
                _bsMgr.UserManager.RemovePasswordLockoutEntries(trans, subject.ObjectId);
                _bsMgr.RdbManager.CommitTransaction(trans);
                Log.Info("ChangePassword: password changed for subject " + subject.ObjectId);
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// Checks a new password of a native login against the password policy of the workgroup
        /// and the user's password history. An empty password passes: callers leave the stored
        /// password unchanged then. Logins of other sources are not checked.
        /// </summary>
        public void ValidatePassword(LoginContext loginContext, SubjectExtSourceDTO dto, int workgroupId, string password)
        {
            if (Utils.StringIsEmpty(password) || dto == null ||
                !string.Equals(dto.ExtSource, NATIVE_EXT_SOURCE, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            ConfigDTO policy = _bsMgr.ConfigManager.GetConfiguration(null, ObjectType.WORKGROUP, workgroupId, CONFIG_PASSWORD_POLICY);
            if (policy != null && policy.IntParam1 != 0 && !MeetsStandardPolicy(password))
            {
                throw new TaraUserException(TaraUserExceptionCode.INVALID_PASSWORD, GetRulesText(workgroupId), dto.SubjectRef ?? "");
            }

            if (dto.SubjectId == 0)
            {
                return;
            }
            ConfigDTO history = _bsMgr.ConfigManager.GetConfiguration(null, ObjectType.SUBJECT, dto.SubjectId, CONFIG_PASSWORD_HISTORY);
            int historySize = history == null ? 0 : history.IntParam1;
            if (historySize <= 0)
            {
                return;
            }
            NativeUser current = GetNativeUser(dto.SubjectRef);
            bool reused = (current != null && PasswordMatches(current.Password, password)) ||
                ListPreviousPasswords(null, dto.SubjectId).Take(historySize).Any(p => PasswordMatches(p.Password, password));
            if (reused)
            {
                throw new TaraUserException(TaraUserExceptionCode.INVALID_PASSWORD,
                    "The password must differ from the last " + historySize + " passwords", dto.SubjectRef ?? "");
            }
        }

        /// <summary>
        /// At least STANDARD_POLICY_MIN_LENGTH characters with at least one letter and one digit.
        /// </summary>
        public static bool MeetsStandardPolicy(string password)
        {
            return password.Length >= STANDARD_POLICY_MIN_LENGTH && password.Any(char.IsLetter) && password.Any(char.IsDigit);
        }

        private string GetRulesText(int workgroupId)
        {
            ConfigDTO rules = _bsMgr.ConfigManager.GetConfiguration(null, ObjectType.WORKGROUP, workgroupId, CONFIG_PASSWORD_RULES_DESCRIPTION);
            string text = rules == null ? null : (rules.TextParam1 ?? rules.StringParam1);
            return Utils.StringIsEmpty(text)
                ? "The password must have at least " + STANDARD_POLICY_MIN_LENGTH + " characters, with letters and digits"
                : text;
        }

        /// <summary>
        /// Sets the password change date of every native user whose subject has this user type
        /// and home workgroup, so password expiry counts from that date.
        /// </summary>
        public void ResetPasswordChangeDateByUserTypeAndHomeWorkgroup(RdbTransaction trans, string userType, int homeWorkgroupId, DateTime passwordChangeDate)
        {
            string whereClause = "nu.Username = LOWER(ses.SubjectRef) AND ses.ExtSource = " + _bsMgr.RdbManager.AddQuotes(NATIVE_EXT_SOURCE) +
                " AND ses.SubjectId = s.ObjectId AND s.HomeWorkgroupId = " + homeWorkgroupId +
                " AND s.UserType = " + _bsMgr.RdbManager.AddQuotes(userType);
            IList<DataRecord> records = _bsMgr.DataStore.GetRecordList(trans, "NativeUser", "nu", "T_SubjectExtSource ses,T_Subject s", whereClause, null);
            foreach (NativeUser nativeUser in _bsMgr.BusinessObjectManager.RecordListToObjectList<NativeUser>(records))
            {
                nativeUser.PasswordChangeDate = passwordChangeDate;
                nativeUser.UpdateInDb(trans);
            }
            Log.Debug("ResetPasswordChangeDateByUserTypeAndHomeWorkgroup: " + records.Count + " users of type " + userType + " in workgroup " + homeWorkgroupId);
        }

        /// <summary>
        /// Drops the "expiry reminder sent" mark of the subject, so a new reminder goes out when
        /// the new password nears expiry.
        /// </summary>
        public void CheckAndRemovePasswordExpirySettingEntry(RdbTransaction trans, int subjectId)
        {
            string whereClause = "RefObjectType = " + _bsMgr.RdbManager.AddQuotes("Subject") + " AND RefObjectId = " + subjectId +
                " AND EntryName = " + _bsMgr.RdbManager.AddQuotes(SystemSettings.ENTRY_NAME_PASSWORD_EXPIRY_REMINDER_SENT);
            IList<DataRecord> records = _bsMgr.DataStore.GetRecordList(trans, "Settings", whereClause);
            foreach (Settings entry in _bsMgr.BusinessObjectManager.RecordListToObjectList<Settings>(records))
            {
                entry.DeleteFromDb(trans, null);
            }
        }

        /// <summary>
        /// Keeps the newest historySize entries of the password history and deletes the rest.
        /// </summary>
        public void TrimPreviousPasswords(RdbTransaction trans, int subjectId, int historySize)
        {
            foreach (PreviousPassword old in ListPreviousPasswords(trans, subjectId).Skip(Math.Max(historySize, 0)))
            {
                old.DeleteFromDb(trans, null);
            }
        }

        /// <summary>
        /// Newest first.
        /// </summary>
        private IList<PreviousPassword> ListPreviousPasswords(RdbTransaction trans, int subjectId)
        {
            IList<DataRecord> records = _bsMgr.DataStore.GetRecordList(trans, "PreviousPassword", "SubjectId=" + subjectId,
                new OrderByElement[] { new OrderByElement("UpdateDate", OrderByElement.Direction.DESCENDING), new OrderByElement("ObjectId", OrderByElement.Direction.DESCENDING) });
            return _bsMgr.BusinessObjectManager.RecordListToObjectList<PreviousPassword>(records);
        }

        /// <summary>
        /// The subject a password reset token was made for, checked by the native connector.
        /// </summary>
        private Subject GetSubjectFromResetToken(string token)
        {
            IRememberMe connector = (IRememberMe)_bsMgr.GetSystemConnector(SelleTraConnector.SELLETRACONNECTOR);
            string username = connector.VerifyPasswordResetToken(token) ? connector.GetUsernameFromToken(token) : null;
            Subject subject = username == null ? null
                : _bsMgr.UserManager.GetSubjectBySubjectRef((RdbTransaction)null, username, NATIVE_EXT_SOURCE, true);
            if (subject == null || subject.NativeExtSource == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.INVALID_LOGIN_TOKEN, "The password link is not valid or has expired", "");
            }
            return subject;
        }
    }
}
