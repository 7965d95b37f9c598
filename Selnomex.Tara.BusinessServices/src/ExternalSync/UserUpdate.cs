/*
 * Applies the results of matching external users against stored subjects. Each MatchedUser's
 * status decides whether a subject and its external-source row are inserted, updated, deleted or
 * left alone. ProcessUserDeleteAndDeactivate handles entries whose action is DeleteOrDisable, and
 * ProcessUserInsertAndUpdate handles the rest. Writes run in one transaction per user, or per
 * group of new users sharing an email address, and exceptions become SyncFailure values so the
 * remaining users still run. The insert pass also returns the new subject ids, keyed by external
 * user key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Selnomex.Tara.BusinessServices.ExternalSync.MatchedUser;
using IDBSubject = Selnomex.Tara.BSInterface.DTOs.SubjectDTO;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using log4net;
using System.Reflection;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;

namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    class UserUpdate
    {
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly UserManager _userManager;
        private readonly LoginContext _loginContext;
        private readonly RdbManager _rdbManager;
        private readonly string _defaultUserType;
        private readonly ICollection<MatchedUser> _matchedUsers;
        private readonly IReadOnlyDictionary<ExternalUserKey, int> _homeWorkgroupIds;
        private readonly HashSet<ExternalUserKey> _neverSendEmailUsers;
        private readonly ISet<int> _subjectExtRefsMatchedBySubjectRef;

        public UserUpdate(UserManager userManager, LoginContext loginContext, RdbManager rdbManager, string defaultUserType, ICollection<MatchedUser> matchedUsers, IReadOnlyDictionary<ExternalUserKey, int> homeWorkgroupIds, HashSet<ExternalUserKey> neverSendEmailUsers)
        {
            _userManager = userManager;
            _loginContext = loginContext;
            _rdbManager = rdbManager;
            _defaultUserType = defaultUserType;
            _matchedUsers = matchedUsers;
            _homeWorkgroupIds = homeWorkgroupIds;
            _neverSendEmailUsers = neverSendEmailUsers;

            // Ids of external-source rows that some entry matched through SubjectRef; the
            // NotInSysconButMatchedExtRef case checks this set so a row still claimed that way is
            // not deleted.
            _subjectExtRefsMatchedBySubjectRef = new HashSet<int>(_matchedUsers.Where(o => o.Status == MatchedUserStatus.MatchedSubjectRef).Select(o => o.SubjectExtSource.ObjectId));
        }

        /// <summary>
        /// Outcome for one user. Error carries a SyncFailure, InsertedSubject carries the new
        /// subject id and the external key, and Other covers every remaining result, including no
        /// change; each public constructor sets only the fields for its status.
        /// </summary>
        private class UpdatedUser
        {
            public enum UpdatedUserStatus { Error, InsertedSubject, Other };
            public UpdatedUserStatus Status { get; }
            public int? SubjectId { get; }
            public ExternalUserKey? ExternalUserKey { get; }
            public SyncFailure SyncFailure { get; }
            private UpdatedUser(UpdatedUserStatus status, int? subjectId, ExternalUserKey? externalUserKey, SyncFailure syncFailure)
            {
                Status = status;
                SubjectId = subjectId;
                ExternalUserKey = externalUserKey;
                SyncFailure = syncFailure;

                // Only errors and inserts are logged, so unchanged users do not fill the debug
                // log.
                if (Status != UpdatedUserStatus.Other)
                    Log.Debug($"new UpdatedUser status={Status} SubjectId = {SubjectId} Key={ExternalUserKey} Error = {SyncFailure?.Error}");
            }

            public UpdatedUser(int subjectId, ExternalUserKey externalUserKey) : this(UpdatedUserStatus.InsertedSubject, subjectId, externalUserKey, null) { }
            public UpdatedUser() : this(UpdatedUserStatus.Other, null, null, null) { }
            public UpdatedUser(SyncFailure syncFailure) : this(UpdatedUserStatus.Error, null, null, syncFailure) { }
        }

        private UpdatedUser UpdateUser(MatchedUser matchedUser)
        {
            Log.Debug($"UpdateUser {matchedUser}");

            // Read and match failures become SyncFailure values with different actions before any
            // transaction is opened, whether or not the ext ref matched.
            if (matchedUser.Status == MatchedUserStatus.SysconFailedAndDidntMatchExtRef ||
            matchedUser.Status == MatchedUserStatus.SysconFailedButMatchedExtRef)
                return new UpdatedUser(new SyncFailure(SyncFailure.SyncAction.ReadUser, matchedUser.ExternalUser.Key, matchedUser.Error));


            if (matchedUser.Status == MatchedUserStatus.MatchFailed)
                return new UpdatedUser(new SyncFailure(SyncFailure.SyncAction.MatchUser, matchedUser.ExternalUser.Key, matchedUser.Error));

            // With nothing to write, no transaction is opened and the result is Other.
            if (!matchedUser.AnyChanges)
                return new UpdatedUser();

            // The commit happens only after TryToUpdateUser returns; any exception skips it, is
            // logged and becomes an UpdateUser failure, and CloseTransaction runs in every case.
            var trans = _rdbManager.GetTransaction();
            try
            {
                var ret = TryToUpdateUser(matchedUser, trans);

                _rdbManager.CommitTransaction(trans);

                return ret;
            }
            catch (Exception e)
            {
                Log.Error($"Error syncing user {matchedUser.ExternalUser.Key}", e);
                return new UpdatedUser(new SyncFailure(SyncFailure.SyncAction.UpdateUser, matchedUser.ExternalUser.Key, e));
            }
            finally
            {
                _rdbManager.CloseTransaction(trans);
            }
        }

        private UpdatedUser TryToUpdateUser(MatchedUser matchedUser, RdbTransaction trans)
        {
            switch (matchedUser.Status)
            {
                case MatchedUserStatus.NotInPr:
                    // Every NotInPr key needs a home workgroup entry; a missing key throws from
                    // the indexer inside the transaction and is reported as a failure.
                    var subjectId = InsertSubject(matchedUser, trans, _homeWorkgroupIds[matchedUser.ExternalUser.Key]);
                    InsertSubjectExtSource(matchedUser, subjectId, trans);
                    return new UpdatedUser(subjectId, matchedUser.ExternalUser.Key);

                // The existing subject found by email is refreshed and then linked to the external
                // key through a new external-source row.
                case MatchedUserStatus.MatchedEmailAddress:
                    UpdateSubject(matchedUser, trans);
                    InsertSubjectExtSource(matchedUser, matchedUser.Subject.ObjectId, trans);
                    return new UpdatedUser();

                case MatchedUserStatus.NotInSysconAndDidntMatchExtRef:
                    // Nothing is written for this status, although UpdateUser still opens and
                    // commits a transaction because AnyChanges was true.
                    return new UpdatedUser();

                case MatchedUserStatus.NotInSysconButMatchedExtRef:
                    // delete SubjectExtSource unless it's matched by subject ref too
                    if (!_subjectExtRefsMatchedBySubjectRef.Contains(matchedUser.SubjectExtSource.ObjectId))
                        DeleteSubjectExtSource(matchedUser, trans);
                    return new UpdatedUser();

                case MatchedUserStatus.MatchedExtRef:
                case MatchedUserStatus.MatchedSubjectRef:
                    // Both ref-match statuses share this path; each step returns early when its
                    // own change flag is false.
                    UpdateSubject(matchedUser, trans);
                    UpdateSubjectExtSource(matchedUser, trans);
                    return new UpdatedUser();

                // An unexpected status throws inside the transaction, so UpdateUser catches it and
                // records a failure rather than stopping the run.
                default: throw new TaraException($"matchedUser.Status = {matchedUser.Status}");
            }
        }

        private void UpdateSubjectExtSource(MatchedUser matchedUser, RdbTransaction trans)
        {
            Log.Debug($"UpdateSubjectExtSource {matchedUser} changes={matchedUser.ChangesInSubjectExtSource}"); 
            // Skipped when only subject fields changed.
            if (!matchedUser.ChangesInSubjectExtSource)
                return;

            var subjectExtSource = _userManager.GetSubjectExtSource(trans, matchedUser.SubjectExtSource.ObjectId);
            var subjectExtSourceDTO = (SubjectExtSourceDTO)subjectExtSource.GetDto();
            subjectExtSourceDTO.ExtRef = matchedUser.ExternalUser.Key.ExtRef;
            subjectExtSourceDTO.Active = matchedUser.ExternalUser.Active.Value;
            subjectExtSourceDTO.SubjectRef = matchedUser.ExternalUser.SubjectRef;

            Log.Info($"Updating SubjectExtSource subject id {subjectExtSource.SubjectId} user {matchedUser.ExternalUser.Key}");
            // The subject id is taken from the stored row rather than from matchedUser; the last
            // argument is true here, while InsertSubjectExtSource passes the never-send-email
            // flag.
            _userManager.SaveSubjectExtSource(trans, _loginContext, subjectExtSource.SubjectId, subjectExtSourceDTO, null, true);
        }

        private void DeleteSubjectExtSource(MatchedUser matchedUser, RdbTransaction trans)
        {
            Log.Info($"Deleting SubjectExtSource subject id={matchedUser.Subject.ObjectId} user={matchedUser.ExternalUser.Key}, SubjectExtSourceId={matchedUser.SubjectExtSource.ObjectId}");
            _userManager.DeleteSubjectExtSource(trans, _loginContext, matchedUser.SubjectExtSource.ObjectId);
        }

        private void InsertSubjectExtSource(MatchedUser matchedUser, int subjectId, RdbTransaction trans)
        {
            var subjectExtSourceDTO = new SubjectExtSourceDTO
            {
                Active = matchedUser.ExternalUser.Active.Value,
                ExtSource = matchedUser.ExternalUser.Key.ExtSource,
                ExtRef = matchedUser.ExternalUser.Key.ExtRef,
                SubjectId = subjectId,
                SubjectRef = matchedUser.ExternalUser.SubjectRef
            };

            Log.Info($"Inserting SubjectExtSource subject id={subjectId} user={matchedUser.ExternalUser.Key} SubjectRef={matchedUser.ExternalUser.SubjectRef}");
            // The final argument is true only for keys listed in _neverSendEmailUsers.
            _userManager.SaveSubjectExtSource(trans, _loginContext, subjectId, subjectExtSourceDTO, null, _neverSendEmailUsers.Contains(matchedUser.ExternalUser.Key));
        }

        private void UpdateSubject(MatchedUser matchedUser, RdbTransaction trans)
        {
            Log.Debug($"UpdateSubject {matchedUser} changes={matchedUser.ChangesInSubject}");

            if (!matchedUser.ChangesInSubject)
                return;

            var externalUser = matchedUser.ExternalUser;
            // The subject is reloaded inside the transaction, and only FullName and MailAddress
            // are set on its DTO before saving.
            var subject = _userManager.GetSubject(trans, matchedUser.Subject.ObjectId, false);
            var subjectDTO = (IDBSubject)subject.GetDto();
            subjectDTO.FullName = externalUser.FullName;
            subjectDTO.MailAddress = externalUser.MailAddress;

            Log.Info($"Updating Subject id={subject.ObjectId} user={matchedUser.ExternalUser.Key}");
            _userManager.SaveSubject(_loginContext, subjectDTO, trans);
        }

        private int InsertSubject(MatchedUser matchedUser, RdbTransaction trans, int homeWorkgroupId)
        {
            // New subjects take the configured default user type and the home workgroup supplied
            // by the caller.
            var subject = new IDBSubject
            {
                HomeWorkgroupId = homeWorkgroupId,
                UserType = _defaultUserType,
                FullName = matchedUser.ExternalUser.FullName,
                MailAddress = matchedUser.ExternalUser.MailAddress,
            };

            Log.Info($"Inserting Subject user={matchedUser.ExternalUser.Key}");
            // Callers use the value SaveSubject returns as the new subject's id when creating
            // external-source rows.
            return _userManager.SaveSubject(_loginContext, subject, trans);
        }

        public ICollection<SyncFailure> ProcessUserDeleteAndDeactivate()
        {
            Log.Debug("ProcessUserDeleteAndDeactivate");

            // Each UpdateUser call, with its own transaction, runs while ToList enumerates the
            // query; only the failures are kept.
            var matchedUsersToDelete = _matchedUsers.Where(o => o.Action == MatchedUserAction.DeleteOrDisable);
            return matchedUsersToDelete.Select(UpdateUser).Where(o => o.Status == UpdatedUser.UpdatedUserStatus.Error).Select(o => o.SyncFailure).ToList();
        }

        private ICollection<IGrouping<string, MatchedUser>> FindDuplicateEmailsWithNoSubject()
        {
            Log.Debug("FindDuplicateEmailsWithNoSubject");

            // Groups NotInPr users with a non-empty email by that address and keeps only groups of
            // two or more. For example, three new keys sharing one address form one group and
            // become one subject, while a single key stays on the normal path.
            return _matchedUsers.Where(o => o.Status == MatchedUserStatus.NotInPr && !string.IsNullOrEmpty(o.ExternalUser.MailAddress)).GroupBy(o => o.ExternalUser.MailAddress).Where(o => o.Count() > 1).ToList();
        }

        private ICollection<UpdatedUser> InsertDuplicateEmailNewUser(ICollection<MatchedUser> matchedUsersByEmail)
        {
            Log.Debug("InsertDuplicateEmailNewUser");

            // The first entry supplies the name, email and home workgroup for the one subject
            // shared by the whole group.
            var matchedUser = matchedUsersByEmail.First();

            // One transaction covers the subject and every row in the group, so any exception
            // skips the commit for all of them and yields a single failure naming the first key.
            var trans = _rdbManager.GetTransaction();
            try
            {
                int subjectId = InsertSubject(matchedUser, trans, _homeWorkgroupIds[matchedUser.ExternalUser.Key]);

                foreach (var o in matchedUsersByEmail)
                    InsertSubjectExtSource(o, subjectId, trans);

                _rdbManager.CommitTransaction(trans);

                // Every key in the group is reported as an InsertedSubject with the same subject
                // id.
                return matchedUsersByEmail.Select(o => new UpdatedUser(subjectId, o.ExternalUser.Key)).ToList();
            }
            catch (Exception e)
            {
                Log.Error($"Error syncing new user with multiple extrefs, one of which was {matchedUser.ExternalUser.Key}", e);
                return new[] { new UpdatedUser(new SyncFailure(SyncFailure.SyncAction.UpdateUser, matchedUser.ExternalUser.Key, e)) };
            }
            finally
            {
                _rdbManager.CloseTransaction(trans);
            }
        }

        public UserInsertAndUpdateResult ProcessUserInsertAndUpdate()
        {
            Log.Debug("ProcessUserInsertAndUpdate");

            var duplicateEmailGroups = FindDuplicateEmailsWithNoSubject().ToList();
            // The grouped entries are removed here so UpdateUser does not also insert a separate
            // subject for each of them.
            var matchedUsersWithoutDuplicateEmail = _matchedUsers.Except(duplicateEmailGroups.SelectMany(o => o));

            // Deferred: the group inserts run only when updatedUsersTotal enumerates this query,
            // which is after the individual updates have completed.
            var newUsers = duplicateEmailGroups.Select(o => InsertDuplicateEmailNewUser(o.ToList())).SelectMany(o => o);

            // DeleteOrDisable entries are left for ProcessUserDeleteAndDeactivate.
            var updatedUsers = matchedUsersWithoutDuplicateEmail.Where(o => o.Action != MatchedUserAction.DeleteOrDisable).Select(UpdateUser).ToList();

            var updatedUsersTotal = updatedUsers.Concat(newUsers).ToList();

            var failures = updatedUsersTotal.Where(o => o.Status == UpdatedUser.UpdatedUserStatus.Error).Select(o => o.SyncFailure).ToList();
            // InsertedSubject results always carry both the key and the subject id, so both .Value
            // reads have values.
            var subjects = updatedUsersTotal.Where(o => o.Status == UpdatedUser.UpdatedUserStatus.InsertedSubject).ToDictionary(o => o.ExternalUserKey.Value, o => o.SubjectId.Value);

            return new UserInsertAndUpdateResult(subjects, failures);
        }
    }
}
