/*
 * Represents one user as returned by an external source, together with the outcome of that lookup.
 * The private constructor is reachable only through three factory methods: Ok fills in mail
 * address, name, subject ref and active flag, DoesNotExist carries only the key, and Failed
 * carries the key and the exception. Every instance is logged at debug level when it is created.
 */
using System;
using log4net;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    class ExternalUser
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        

        public ExternalUserKey Key { get; }

        public SysconStatus Status { get; }

        public Exception Error { get; }

        public string MailAddress { get; }

        public string FullName { get; }

        public string SubjectRef { get; }

        /// <summary>
        /// Nullable because only the Ok factory sets it; the other two outcomes leave it null.
        /// </summary>
        public bool? Active { get; }

        private ExternalUser(ExternalUserKey key, SysconStatus status, Exception error, string mailAddress, string fullName, string subjectRef, bool? active)
        {
            Key = key;
            Status = status;
            Error = error;
            MailAddress = mailAddress;
            FullName = fullName;
            SubjectRef = subjectRef;
            Active = active;

            // The message includes ToString, so Error appears in the debug output as the
            // exception's text.
            Log.Debug($"new ExternalUser {this}");
        }

        public override string ToString()
        {
            return $"Key: {this.Key}, Status: {this.Status}, MailAddress: {this.MailAddress}, FullName: {this.FullName}, SubjectRef: {this.SubjectRef}, Active: {this.Active}, Error: {this.Error}";
        }

        public static ExternalUser ConstructOk(ExternalUserKey key, String mailAddress, String fullName, String subjectRef, bool active)
        {
            return new ExternalUser(key, SysconStatus.Ok, null, mailAddress, fullName, subjectRef, active);
        }

        public static ExternalUser ConstructDoesNotExist(ExternalUserKey key)
        {
            return new ExternalUser(key, SysconStatus.DoesNotExist, null, null, null, null, null);
        }

        public static ExternalUser ConstructFailed(ExternalUserKey key, Exception error)
        {
            return new ExternalUser(key, SysconStatus.Failed, error, null, null, null, null);
        }

        public enum SysconStatus
        {
            Ok,
            DoesNotExist,
            Failed
        }
    }
}
