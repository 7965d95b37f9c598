using log4net;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Common;
using System;
using System.Reflection;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    /// <summary>
    /// Represents the status of an external user when PR is doing a matching exercise.
    /// We have already attempted to match the user to an existing PR subject, either through the extref, subjectref or email address.
    /// The sync exercise then uses this data to determine whether members of an external group should
    /// map onto an existing PR subject, or a member should be created on a new subject.
    /// </summary>
    internal class MatchedUser
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public enum MatchedUserStatus
        {
            // user exists in the tara sycon and we matched a pre-existing tara subject to it sucessfully by extref
            MatchedExtRef,

            // user exists the tara sycon and we matched a pre-existing tara subject to it by subject ref
            MatchedSubjectRef,

            // user exists in the tara sycon and we matched a pre-existing tara subject to it sucessfully by email address
            MatchedEmailAddress,

            // user did not exist in the sycon, but we found an existing link using extref. 
            NotInSysconButMatchedExtRef,

            // user did not exist in the sycon, and we could not find an existing link using extref
            NotInSysconAndDidntMatchExtRef,

            // user exists in the tara sycon but there is no pre-existing tara subject found using either extref, subject ref or email address
            NotInPr,

            // integration failed but prior to that there existing link for the user using extref
            SysconFailedButMatchedExtRef,

            // integration failed and there was no existing link for the user using extref
            SysconFailedAndDidntMatchExtRef,

            // data query failed
            MatchFailed
        }

        public enum MatchedUserAction
        {
            DeleteOrDisable = 0,
            InsertOrUpdate = 1,
            None = 2
        }
        
        public ExternalUser ExternalUser { get; }

        public MatchedUserStatus Status { get; }

        /// <summary>
        /// Reason why sycon or match failed for this user
        /// </summary>
        public Exception Error { get; }

        /// <summary>
        /// The matched PR subject, if any
        /// </summary>
        public Subject Subject { get; }

        /// <summary>
        /// The existing external source link of the matched subject, if any
        /// </summary>
        public SubjectExtSource SubjectExtSource { get; }

        public MatchedUserAction Action { get; }
        private MatchedUser(ExternalUser externalUser, MatchedUserStatus status, Exception error,
            Subject subject, SubjectExtSource subjectExtSource)
        {
            ExternalUser = externalUser;
            Status = status;
            Error = error;
            Subject = subject;
            SubjectExtSource = subjectExtSource;
            
            // The action is derived only from the status, so every status must appear here or
            // construction throws.
            switch (status)
            {
                // A failed read leaves the membership untouched, even when an ext-ref link exists,
                // so a transient failure cannot disable anyone.
                case MatchedUserStatus.SysconFailedButMatchedExtRef:
                case MatchedUserStatus.SysconFailedAndDidntMatchExtRef:
                case MatchedUserStatus.MatchFailed:
                    Action = MatchedUserAction.None;
                    break;
                // A user missing from the syscon is removed or disabled, whether or not a link was
                // found.
                case MatchedUserStatus.NotInSysconButMatchedExtRef:
                case MatchedUserStatus.NotInSysconAndDidntMatchExtRef:
                    Action = MatchedUserAction.DeleteOrDisable;
                    break;
                case MatchedUserStatus.NotInPr:
                    Action = MatchedUserAction.InsertOrUpdate;
                    break;
                case MatchedUserStatus.MatchedExtRef:
                case MatchedUserStatus.MatchedSubjectRef:
                case MatchedUserStatus.MatchedEmailAddress:
                    // Active.Value throws if Active is null, so matched users must have Active
                    // set. An inactive external user is disabled rather than updated.
                    Action = ExternalUser.Active.Value ? MatchedUserAction.InsertOrUpdate : MatchedUserAction.DeleteOrDisable;
                    break;
                default:
                    throw new TaraException($"matchedUser constructor - Status = {Status}");
            }

            if (Log.IsDebugEnabled) Log.Debug($"new MatchedUser key={ExternalUser.Key} status={status} Action={Action} subject={Subject?.ObjectId} SubjectExtSource={SubjectExtSource?.ObjectId} Error={Error}");
        }

        public static MatchedUser ConstructMatchedExtRef(ExternalUser externalUser, Subject subject,
            SubjectExtSource subjectExtSource)
        {
            // The same ext-ref match gives three statuses depending on whether the syscon read
            // succeeded, failed or found no such user.
            switch (externalUser.Status)
            {
                case ExternalUser.SysconStatus.Ok:
                    return new MatchedUser(externalUser, MatchedUserStatus.MatchedExtRef, externalUser.Error, subject,
                        subjectExtSource);
                case ExternalUser.SysconStatus.Failed:
                    return new MatchedUser(externalUser, MatchedUserStatus.SysconFailedButMatchedExtRef, externalUser.Error, subject,
                        subjectExtSource);
                case ExternalUser.SysconStatus.DoesNotExist:
                    return new MatchedUser(externalUser, MatchedUserStatus.NotInSysconButMatchedExtRef, externalUser.Error, subject,
                        subjectExtSource);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static MatchedUser ConstructMatchedSubjectRef(ExternalUser externalUser, Subject subject,
            SubjectExtSource subjectExtSource)
        {
            return new MatchedUser(externalUser, MatchedUserStatus.MatchedSubjectRef, null, subject, subjectExtSource);
        }

        public static MatchedUser ConstructMatchedEmailAddress(ExternalUser externalUser, Subject subject)
        {

            return new MatchedUser(externalUser, MatchedUserStatus.MatchedEmailAddress, null, subject, null);
        }

        public static MatchedUser ConstructNotMatched(ExternalUser externalUser)
        {
            return new MatchedUser(externalUser, MatchedUserStatus.NotInPr, null, null, null);
        }
        public static MatchedUser ConstructSysconFailed(ExternalUser externalUser, Exception error)
        {
            // Any status other than Failed, including Ok, is recorded as NotInSyscon, which leads
            // to DeleteOrDisable.
            var status = externalUser.Status ==  ExternalUser.SysconStatus.Failed ?
                MatchedUserStatus.SysconFailedAndDidntMatchExtRef : MatchedUserStatus.NotInSysconAndDidntMatchExtRef;
                
            return new MatchedUser(externalUser, status, error, null, null);
        }
        public static MatchedUser ConstructMatchFailed(ExternalUser externalUser, Exception error)
        {
            return new MatchedUser(externalUser, MatchedUserStatus.MatchFailed, error, null, null);
        }

        /// <summary>
        /// Returns whether the subject's external source link has changes that need to be applied
        /// </summary>
        public bool ChangesInSubjectExtSource
        {
            get
            {
                // A missing link, or a link found only by ext ref while the syscon read did not
                // succeed, always counts as changed. Otherwise the active flag, ext ref ignoring
                // case, and the lower-cased subject ref are compared.
                return SubjectExtSource == null ||
                       (Status == MatchedUserStatus.NotInSysconButMatchedExtRef || Status == MatchedUserStatus.SysconFailedButMatchedExtRef ||
                        SubjectExtSource.Active != ExternalUser.Active.Value ||
                        !string.Equals(SubjectExtSource.ExtRef, ExternalUser.Key.ExtRef, StringComparison.InvariantCultureIgnoreCase) ||
                        SubjectExtSource.SubjectRefL != ExternalUser.SubjectRef.ToLowerInvariant());
            }
        }

        /// <summary>
        /// Returns whether the subject has changes that need to be applied
        /// </summary>
        public bool ChangesInSubject => Subject == null ||
                                        Subject.FullName != ExternalUser.FullName ||
                                        Subject.MailAddressL != ExternalUser.MailAddress.ToLowerInvariant();

        public bool AnyChanges => ChangesInSubject || ChangesInSubjectExtSource;

        public override string ToString()
        {
            return
                $"user={ExternalUser.Key}, status={Status}, changes={ChangesInSubject},{ChangesInSubjectExtSource}";
        }
    }
}
