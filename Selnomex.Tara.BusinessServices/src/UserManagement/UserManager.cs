/*
 * Manages user accounts (subjects) and their login sources (ext sources), plus the native username
 * and password records behind the native connector, using the business object manager, data store
 * and database manager reached through BSManager. The LoginContext save wrappers open, commit and
 * close a transaction around overloads that take an RdbTransaction, while most read paths pass a
 * null transaction down instead. Saving a subject or login source first checks the caller's
 * system-admin, workgroup-admin and ownership rights. It then keeps the subject's Active flag in
 * line with whether any of its login sources is active, and rechecks named-license counts when
 * activity or the home workgroup changes. Other methods build SQL where clauses for searches,
 * collect users whose passwords are due to expire, and compute account lockout state from stored
 * PasswordLockout settings entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.UserManagement
{
    public class UserManager : IUserManager
    {
        public const int SYSADMIN_SUBJECT_ID = 1;

        /// <summary>
        /// If the PasswordExpiryReminder config parameter is enabled, this class is used
        /// to return the information required to generate password expiration alerts for system users.
        /// </summary>
        public class PasswordExpirationResult
        {
            /// <summary>
            /// Used to retrieve an email address, name,
            /// and language for the user
            /// </summary>
            public int SubjectId { get; set; }

            /// <summary>
            /// Used to check whether we are processing
            /// a SYSADMIN user.
            /// </summary>
            public string SystemRole { get; set; }

            /// <summary>
            /// This value is used to set the PasswordExpiryReminder
            /// Setting system entry. It will be checked on the next run
            /// of this scheduled tasks, to check whether to send the reminder
            /// or not, based on the PasswordExpiryReminder config interval
            /// </summary>
            public DateTime PasswordExpiryReminderDate { get; set; }
        }

        /// <summary>
        /// A distinct combination of user type and home workgroup, with the first
        /// subject that has this combination.
        /// </summary>
        public class DistinctUserTypeHomeWorkgroup
        {
            /// <summary>
            /// The user type.
            /// </summary>
            public string UserType { get; set; }
            /// <summary>
            /// Home workgroup id.
            /// </summary>
            public int HomeWorkgroupId { get; set; }
            /// <summary>
            /// The first subject id with the relevant user type and home workgroup id.
            /// Required to retrieve the Config object using BSManager.ConfigManager.GetConfiguration.
            /// </summary>
            public int FirstSubjectId { get; set; }
        }

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private BSManager _bsMgr;
        /// <summary>
        /// Only FindSubjects reads this field; every other query in this class goes through
        /// _bsMgr.RdbManager instead.
        /// </summary>
        private RdbManager _rdbMgr;
        public UserManager(BSManager bsMgr, RdbManager rdbManager)
        {
            _bsMgr = bsMgr;
            _rdbMgr = rdbManager;
        }

        /// <summary>
        /// Leaves _bsMgr and _rdbMgr null, so on such an instance any member that reaches them
        /// throws; pure helpers such as IsMasterReviewSubject, IsLockedOutAttemptThresholdExceeded
        /// and GetLockoutDuration still work.
        /// </summary>
        public UserManager() { }

        public SubjectDTO GetSubjectByEmail(LoginContext loginContext, String emailAddress)
        {
            // The login context plays no part in the lookup; the null transaction reads outside
            // any transaction, and false leaves SubjectExtSources unpopulated before the DTO is
            // made.
            Subject subject = GetSubjectByEmail(null, emailAddress, false);
            return subject == null ? null : (SubjectDTO)subject.GetDto();
        }

        /**
          * Given the subjectRef and extSource, find the matching Subject.
          */
        public SubjectDTO GetSubjectBySubjectRef(LoginContext loginContext, String subjectRef, String extSource, bool populateSubjectExtSources)
        {

            // The cast selects the RdbTransaction overload, because a bare null would also fit the
            // LoginContext overload with the same parameter count.
            Subject subject = GetSubjectBySubjectRef((RdbTransaction) null, subjectRef, extSource, populateSubjectExtSources);

            return subject == null ? null : (SubjectDTO)subject.GetDto();
        }

        /**
          * Given the subjectExtSourceId, find the matching Subject.
          */
        public SubjectDTO GetSubjectBySubjectExtSourceId(LoginContext loginContext, int subjectExtSourceId)
        {
            // Two lookups: the login source by id, then its subject by SubjectId with login
            // sources loaded. A missing login source returns null without the second query.
            SubjectExtSource sub = GetSubjectExtSource(null, subjectExtSourceId);
            return sub == null ? null : GetSubject(loginContext, sub.SubjectId, true);
        }

        /**
          * Given the subject id, find the matching Subject.
          * The Subject may have multiple logins.
          */
        public SubjectDTO GetSubject(LoginContext loginContext, int subjectId, bool populateSubjectExtSources)
        {
            Subject subject = GetSubject((RdbTransaction) null, subjectId, populateSubjectExtSources);
            if(subject == null)
            {
                return null;
            }
            else
            {
                return (SubjectDTO)subject.GetDto();                
            }            
        }

        /// <summary>
        /// Loads the subject by id through the business object manager. When populate is requested
        /// and the subject exists, a second query fills SubjectExtSources from T_SubjectExtSource
        /// by subject id; a null transaction is passed straight through to both.
        /// </summary>
        public virtual Subject GetSubject(RdbTransaction trans, int subjectId, bool populateSubjectExtSources)
        {
            Subject subject = (Subject)_bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(Subject), subjectId);
            if (subject != null && populateSubjectExtSources) 
            {
                subject.SubjectExtSources = ListSubjectExtSources(trans, subjectId);
            }
            return subject;
        }

        /**
         * Given the subjectExtSource id, find the matching SubjectExtSource
         * object.
         */
        public virtual SubjectExtSource GetSubjectExtSource(RdbTransaction trans, int subjectExtSourceId)
        {
            return (SubjectExtSource)_bsMgr.BusinessObjectManager.GetBusinessObject(trans, typeof(SubjectExtSource), subjectExtSourceId);
        }

        /*
         * Given an username and extSource value, return the
         * first matching SubjectExtSource against the T_SubjectExtSource table
         * Return null if not found.
         */

        public virtual SubjectExtSource GetSubjectExtSourceBySubjectRef(RdbTransaction trans, string username , string extSource)
        {
            StringBuilder sb = new StringBuilder();
            // SubjectRefL is compared with the username lowered by the invariant culture, so the
            // lookup ignores case: 'Admin' and 'ADMIN' both find a row stored as 'admin'.
            // ExtSource is compared as given, without lowering. A null username throws before any
            // query.
            sb.Append("SubjectRefL").Append("=").Append(_bsMgr.RdbManager.AddQuotes(username.ToLower(CultureInfo.InvariantCulture)))
                .Append(" AND ").Append("ExtSource").Append("=").Append(_bsMgr.RdbManager.AddQuotes(extSource));
            return GetSubjectExtSourceByField(trans, sb);
        }

        /*
         * Given an extRef and extSource value, return the
         * first matching SubjectExtSource against the T_SubjectExtSource table
         * Return null if not found.
         */

        public virtual SubjectExtSource GetSubjectExtSourceByExtRef(RdbTransaction trans, string extRef, string extSource)
        {
            StringBuilder sb = new StringBuilder();
            // Unlike the username lookup, ExtRef is not lowered before comparison.
            sb.Append("ExtRef").Append("=").Append( _bsMgr.RdbManager.AddQuotes(extRef))
                .Append(" AND ").Append("ExtSource").Append("=").Append(_bsMgr.RdbManager.AddQuotes(extSource));
            return GetSubjectExtSourceByField(trans, sb);
        }

        /**
         * Get the list of Subjects for the given ExtRefs set.
         * @param extRefs The external Refs to match against.
         * @param extSource The extSource to match against in the case of multiple extSources per user
         */
        public virtual IEnumerable<SubjectDTO> ListSubjectByExtRef(string[] extRefs, string extSource)
        {
            // An empty array returns at once, which also keeps an empty IN () list out of the SQL.
            if (extRefs.Length == 0)
            {
                return new SubjectDTO[0];
            }

            // Subjects are selected through a subquery on T_SubjectExtSource, so a subject appears
            // once even when several of its login sources match the given ExtRefs.
            string extRefClause = "ObjectId IN " +
                "(SELECT SubjectId FROM T_SubjectExtSource WHERE ExtRef IN (" +
                extRefs.Select(x => _bsMgr.RdbManager.AddQuotes(x)).Join(",") + ") AND ExtSource=" +
                _bsMgr.RdbManager.AddQuotes(extSource) + ")";
            // ToArray materialises the DTOs so the same array serves both the id list and the
            // final projection below.
            var subjects = _bsMgr.DataStore.GetRecordList(null, "Subject", extRefClause)
                .Select(rec =>
                {
                    Subject ret = new Subject();
                    ret.init(_bsMgr.BusinessObjectManager, rec);
                    return ret;
                }).Select(x => (SubjectDTO) x.GetDto())
            .ToArray();
            // Login sources for all found subjects come from one query; they include every source
            // of each subject, not only those matching extSource.
            var subjectExtSources = ListSubjectExtSourceBySubjectIds(subjects.Select(x => x.ObjectId).Distinct().ToArray()).ToArray();
            // Each DTO gets LoginSources filtered by its ObjectId, and a subject with no rows gets
            // an empty array. The DTOs already in the subjects array are modified in place.
            return subjects.Select(subject =>
            {
                subject.LoginSources = subjectExtSources.Where(y => y.SubjectId == subject.ObjectId).ToArray();
                return subject;
            }).ToArray();
        }

        public virtual IEnumerable<SubjectExtSourceDTO> ListSubjectExtSourceBySubjectIds(params int[] subjectIds)
        {
            // With no ids the data store is not queried, which avoids an empty IN () clause.
            if (!subjectIds.Any())
            {
                return Enumerable.Empty<SubjectExtSourceDTO>();
            }
            // Ids are joined as plain integers: 3, 7 and 9 give SubjectId in (3,7,9).
            string subExtSourceClause = string.Format("SubjectId in ({0})", subjectIds.Join(","));
            // GetRecordList runs now, but the conversion to DTOs is deferred until the caller
            // enumerates the result, and it repeats on each enumeration.
            return _bsMgr.DataStore.GetRecordList(null, "SubjectExtSource",
                subExtSourceClause).Select(rec =>
                {
                    SubjectExtSource ret = new SubjectExtSource();
                    ret.init(_bsMgr.BusinessObjectManager, rec);
                    return ret;
                }).Select(x => (SubjectExtSourceDTO)x.GetDto());
        }

        /// <summary>
        /// Grouping by user type and home workgroup yields one row per combination, with
        /// MIN(ObjectId) as its representative subject. For example, subjects 5 and 9 both of type
        /// 'Editor' in workgroup 2 give one row with FirstSubjectId 5.
        /// GetUsersWithPasswordExpiration uses that id to resolve configuration for the whole
        /// group.
        /// </summary>
        public DistinctUserTypeHomeWorkgroup[] GetDistinctUserTypesAndHomeWorkgroups(RdbTransaction trans)
        {
            log.Debug("GetDistinctUserTypesAndHomeWorkgroups - START");

            StringBuilder query = new StringBuilder();

            query.AppendFormat("SELECT {0}, {1}, MIN({2}) FirstSubjectId ", "UserType", "HomeWorkgroupId", "ObjectId");
            query.AppendFormat("FROM T_{0} ", "Subject");
            query.AppendFormat("GROUP BY {0}, {1} ", "UserType", "HomeWorkgroupId");

            var results = new List<DistinctUserTypeHomeWorkgroup>();

            var sel = _bsMgr.RdbManager.GetSelect(trans, query.ToString());
            try
            {
                while (sel.Reader.Read())
                {
                    DistinctUserTypeHomeWorkgroup distinctUserTypeHomeWorkgroup = new DistinctUserTypeHomeWorkgroup();
                    // UserType goes through FetchStringValue, while the two id columns are read
                    // directly with GetInt32.
                    distinctUserTypeHomeWorkgroup.UserType = _bsMgr.RdbManager.FetchStringValue(sel.Reader, 0);
                    distinctUserTypeHomeWorkgroup.HomeWorkgroupId = sel.Reader.GetInt32(1);
                    distinctUserTypeHomeWorkgroup.FirstSubjectId = sel.Reader.GetInt32(2);
                    results.Add(distinctUserTypeHomeWorkgroup);

                    log.Debug(string.Format(" GetDistinctUserTypesAndHomeWorkgroups DistinctUserTypeHomeWorkgroup : UserType = {0}, HomeWorkgroupId = {1}, FirstSubjectId = {2}",
                        distinctUserTypeHomeWorkgroup.UserType, distinctUserTypeHomeWorkgroup.HomeWorkgroupId, distinctUserTypeHomeWorkgroup.FirstSubjectId));
                }
            }
            finally
            {
                // The select is closed in the finally block even when reading a row throws.
                _bsMgr.RdbManager.CloseSelect(sel);
            }

            log.Debug("GetDistinctUserTypesAndHomeWorkgroups - END. Results count : " + results.Count);

            return results.ToArray();
        }

        /// <summary>
        /// Get the user information required to build password expiry, or password expiry reminder email notifications, to be sent to users.
        /// </summary>
        /// <param name="includeReminderPeriod">Check whether we are retrieving that users that would expire on the passwordChangeDate date,
        ///                                     or the day plus reminder period.</param>
        public virtual IList GetUsersWithPasswordExpiration(RdbTransaction trans,
            DistinctUserTypeHomeWorkgroup distinctUserTypeHomeWorkgroup, bool findSingleUser, bool includeReminderPeriod)
        {
            // Records whether this call opened the transaction, so the outer finally closes only a
            // transaction it owns; a transaction supplied by the caller is left open.
            bool bCreatedTransaction = false;
            try
            {
                log.Debug(string.Format(" GetUsersWithPasswordExpiration : HomeWorkgroupId = {0}, UserType = {1}, FirstSubjectId = {2}, findSingleUser = {3}, includeReminderPeriod = {4}",
                    distinctUserTypeHomeWorkgroup.HomeWorkgroupId, distinctUserTypeHomeWorkgroup.UserType,
                    distinctUserTypeHomeWorkgroup.FirstSubjectId, findSingleUser, includeReminderPeriod));

                // A null transaction is replaced by a fresh one. That transaction is closed but
                // never committed here, since the method only reads.
                if (trans == null)
                {
                    trans = _bsMgr.RdbManager.GetTransaction();
                    bCreatedTransaction = true;
                }

                // Holds PasswordExpirationResult objects in a non-generic list; every early return
                // below hands back this list empty.
                IList results = new ArrayList();

                //Exclude users without a user type defined.
                if (string.IsNullOrWhiteSpace(distinctUserTypeHomeWorkgroup.UserType))
                {
                    log.Debug(" GetUsersWithPasswordExpiration results : Blank UserType");
                    return results;
                }

                //Retrieve the home workgroup configuration value for the first subject matching the user type and id
                ConfigDTO passwordChangeDateConfig = _bsMgr.ConfigManager.GetConfiguration(trans, null,
                    ObjectType.SUBJECT, distinctUserTypeHomeWorkgroup.FirstSubjectId, "MaximumPasswordAge");

                // A missing configuration counts as 0, which the check below treats as the feature
                // being off.
                int maximumPasswordAge = passwordChangeDateConfig != null ? passwordChangeDateConfig.IntParam1 : 0;

                ConfigDTO passwordExpiryReminderConfig = _bsMgr.ConfigManager.GetConfiguration(trans, null,
                    ObjectType.SUBJECT, distinctUserTypeHomeWorkgroup.FirstSubjectId, "PasswordExpiryReminder");

                // Same rule for the reminder period: no configuration means 0 days.
                int passwordExpiryReminderDays = passwordExpiryReminderConfig != null ? passwordExpiryReminderConfig.IntParam1 : 0;

                //Check for features that are disabled.
                if (maximumPasswordAge == 0 || (passwordExpiryReminderDays == 0 && includeReminderPeriod))
                {
                    // Reached when there is no maximum password age, or when a reminder run is
                    // asked for but the reminder period is 0; a plain expiry run ignores the
                    // reminder setting.
                    log.Debug(string.Format(" GetUsersWithPasswordExpiration results : Feature(s) disabled. maximumPasswordAge = {0}, passwordExpiryReminderDays = {1}", maximumPasswordAge, passwordExpiryReminderDays));
                    return results;
                }

                //Check the passwordChangeDate against now - maximumPasswordAge
                //taking into account the passwordExpiryReminder refinement.
                DateTime passwordChangeDate = DateTime.Now.AddDays(-maximumPasswordAge);

                // Worked example: with a maximum age of 90 days and a reminder period of 7, the
                // reminder cutoff is now minus 83 days. A password changed 85 days ago is picked
                // up by the reminder run, since it expires in 5 days. The plain expiry run, whose
                // cutoff is now minus 90 days, does not pick it up.
                if (includeReminderPeriod)
                {
                    //+ive, as we expect to see values in the future if include reminder period is true.
                    passwordChangeDate = passwordChangeDate.AddDays(passwordExpiryReminderDays);
                }

                //Join twice on subjectId, the first time to filter down by subject type/home workgroup combo, and the second time to filter the homeWorkgroupId by the subject.
                //and the NativeUser table for further filtering to use the username, as retrieved on the SubjectExtSource table and the password change date stored against the Native User
                StringBuilder query = new StringBuilder();

                // The third column is the stored change date plus the maximum age, computed by the
                // database and read back as a DateTime into PasswordExpiryReminderDate. The age is
                // formatted straight into the SQL as an integer.
                query.AppendFormat("SELECT s.{0}, s.{1}, (nu.{2} + {3}) as PasswordExpiryReminderDate ", "ObjectId", "SystemRole", "PasswordChangeDate", maximumPasswordAge);
                // Comma joins whose join conditions are the WHERE terms below. Every row needs a
                // subject, one of its login sources, and a native user whose lowered Username
                // equals that source's SubjectRefL.
                query.AppendFormat("FROM T_{0} s, T_{1} ses, T_{2} nu WHERE ", "Subject", "SubjectExtSource", "NativeUser");

                if (findSingleUser)
                {
                    // With findSingleUser only the representative subject's login sources qualify,
                    // so only that subject's rows can be returned.
                    query.AppendFormat("(ses.{0} = {1}) AND ", "SubjectId", distinctUserTypeHomeWorkgroup.FirstSubjectId);
                }

                // User type is compared in lower case on both sides, so 'Editor' in the group
                // matches 'EDITOR' stored on a subject.
                query.AppendFormat("(LOWER(s.{0}) = {1}) ", "UserType", _bsMgr.RdbManager.AddQuotes(distinctUserTypeHomeWorkgroup.UserType.ToLower(CultureInfo.InvariantCulture)));
                query.AppendFormat("AND (s.{0} = {1}) ", "HomeWorkgroupId", distinctUserTypeHomeWorkgroup.HomeWorkgroupId);
                query.AppendFormat("AND (ses.{0} = LOWER(nu.{1})) ", "SubjectRefL", "Username");
                query.AppendFormat("AND (ses.{0} = s.{1}) ", "SubjectId", "ObjectId");

                if (includeReminderPeriod)
                {
                    // Only the reminder run excludes inactive subjects; the plain expiry run
                    // returns inactive ones too.
                    query.AppendFormat("AND (s.{0} = 1) ", "Active");
                }

                // The comparison is strict, so a password changed exactly at the cutoff is not
                // selected. Native users saved without a password get MaxDatabaseDateTime as their
                // change date in SaveSubjectExtSource, so they never pass this filter.
                query.AppendFormat("AND (nu.{0} < {1}) ", "PasswordChangeDate", _bsMgr.RdbManager.AddQuotes(passwordChangeDate, true));


                var sel = _bsMgr.RdbManager.GetSelect(trans, query.ToString());
                try
                {
                    while (sel.Reader.Read())
                    {
                        var systemRole = _bsMgr.RdbManager.FetchStringValue(sel.Reader, 1);
                        //Don't send expiration notification to SysAdmin users
                        var isSysAdmin = systemRole != null && systemRole.Equals("SYSADMIN");
                        // Filtering is on the SystemRole text, compared case-sensitively with
                        // 'SYSADMIN', and a null role counts as not sysadmin. The query has no
                        // DISTINCT, so a subject joined to several matching login source rows
                        // appears once per row.
                        if (!isSysAdmin)
                        {
                            PasswordExpirationResult passwordExpirationResult = new PasswordExpirationResult();
                            passwordExpirationResult.SubjectId = sel.Reader.GetInt32(0);
                            passwordExpirationResult.SystemRole = systemRole;
                            passwordExpirationResult.PasswordExpiryReminderDate = sel.Reader.GetDateTime(2);

                            results.Add(passwordExpirationResult);

                            log.Debug(string.Format(" GetUsersWithPasswordExpiration PasswordExpirationResult : SubjectId = {0}, SystemRole = {1}, PasswordExpiryReminderDate = {2}",
                                passwordExpirationResult.SubjectId, passwordExpirationResult.SystemRole, passwordExpirationResult.PasswordExpiryReminderDate));
                        }
                    }
                }
                finally
                {
                    _bsMgr.RdbManager.CloseSelect(sel);
                }

                log.Debug(" GetUsersWithPasswordExpiration results count : " + results.Count);

                return results;
            }
            finally
            {
                if (bCreatedTransaction)
                {
                    _bsMgr.RdbManager.CloseTransaction(trans);
                }
            }

        }

        /// <summary>
        /// Commits only when the inner save returns normally and always closes the transaction, so
        /// an exception skips the commit.
        /// </summary>
        public int SaveSubject(LoginContext loginContext, SubjectDTO dto)
        {
            int retVal;
            RdbTransaction trans = _bsMgr.RdbManager.GetTransaction(loginContext);
            try
            {
                retVal = SaveSubject(loginContext, dto, trans);
                _bsMgr.RdbManager.CommitTransaction(trans);
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(trans);
            }
            return retVal;
        }

        /*
         * Deletes the subject but preserves all audit history around that subject object.
         */
        public void DeleteSubject(LoginContext loginContext, int subjectId)
        {
            // The subject is loaded before the permission check. The caller passes if they are a
            // system admin, own the subject's home workgroup, or hold WORKGROUPADMIN in any
            // workgroup while EditAllUsers is on at the root workgroup. The single & on two bools
            // gives the same result as &&.
            Subject s = GetSubject((RdbTransaction) null, subjectId, false);

            bool editAllUsersConfigOn = _bsMgr.ConfigManager.IsPermittedByConfiguration(
                    null, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EditAllUsers");

            WorkgroupDTO[] wgs = _bsMgr.WorkgroupManager.ListWorkgroupsForSubject(null, loginContext, loginContext.SubjectId,
                    "WORKGROUPADMIN", false, true, true, null);
            bool isAWorkgroupAdmin = wgs.Any();

            if (!_bsMgr.AuthorizationManager.IsSysAdmin(loginContext)
                    && !_bsMgr.IsUserOwner(loginContext, s.HomeWorkgroupId)
                    && !(isAWorkgroupAdmin & editAllUsersConfigOn))
            {
                throw new TaraUserException(TaraUserExceptionCode.NotAuthorized, BSResource.BSResource54, BSResource.BSResource52 + loginContext.SubjectId +
                        BSResource.BSResource55 + subjectId);
            }


            // The delete runs with no transaction, separate from the reads above.
            s.DeleteFromDb(null, loginContext);
        }

        /// <summary>
        /// Transaction wrapper: commits only when the inner overload returns normally and always
        /// closes the transaction.
        /// </summary>
        public virtual int SaveSubjectExtSource(LoginContext loginContext, int subjectid, SubjectExtSourceDTO subjectExtSourceDto, string password, bool neverSendEmail)
        {
            int retVal;
            RdbTransaction trans = _bsMgr.RdbManager.GetTransaction(loginContext);
            try
            {
                retVal   = SaveSubjectExtSource(trans, loginContext, subjectid, subjectExtSourceDto, password, neverSendEmail);
                _bsMgr.RdbManager.CommitTransaction(trans);
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(trans);
            }
            return retVal;
        }

        //does not delete objects that preserve audit history but removes the subject extsource record and removes the native user
        public void DeleteSubjectExtSource(LoginContext loginContext, int subjectExtSourceId)
        {
            // Passes no transaction to the inner overload, so its reads, any subject deactivation
            // and the delete each run without a shared transaction from here.
            DeleteSubjectExtSource(null, loginContext, subjectExtSourceId);
        }

        /// <summary>
        /// If the subjectId is -1 then this is asking for the master review subject
        /// We use this as the subject even if there is more than one review subject - review level assign security
        /// </summary>
        public bool IsMasterReviewSubject(int subjectId)
        {
            return subjectId == -1;
        }

        /*
         * Given an emailAddress, find the matching Subject.
         */
        public virtual Subject GetSubjectByEmail(RdbTransaction trans, String emailAddress, bool populateSubjectExtSources)
        {
            StringBuilder sb = new StringBuilder();
            // MailAddressL is compared with the address lowered by the invariant culture, so case
            // does not matter; a null emailAddress throws before any query.
            sb.Append("MailAddressL").Append("=").Append( _bsMgr.RdbManager.AddQuotes(emailAddress.ToLower(CultureInfo.InvariantCulture)));

            Subject subject = GetSubjectByField(trans, sb);
            if (subject != null && populateSubjectExtSources)  {
                subject.SubjectExtSources = ListSubjectExtSources(trans, subject.ObjectId);
            }       
            return subject;
         }

        public virtual int SaveSubject(LoginContext loginContext, SubjectDTO dto, RdbTransaction trans)
        {
            // An ObjectId of 0 marks a subject that is not yet stored.
            bool isNew = dto.ObjectId == 0;
            SubjectExtSourceDTO subExtSourceDTO = null;

            // The caller counts as a workgroup admin if they hold WORKGROUPADMIN in any workgroup
            // at all, not only the subject's.
            WorkgroupDTO[] wgs = _bsMgr.WorkgroupManager.ListWorkgroupsForSubject(trans, loginContext, loginContext.SubjectId,
                    "WORKGROUPADMIN", false, true, true, null);
            bool isAWorkgroupAdmin           = wgs.Any();
            bool isSysAdmin                  = _bsMgr.AuthorizationManager.IsSysAdmin(loginContext);
            bool isUpdatingOwnUser           = loginContext.SubjectId == dto.ObjectId;
            // Read without the transaction, unlike UseEmailAsUserName further down.
            bool editAllUsersConfigOn        = _bsMgr.ConfigManager.IsPermittedByConfiguration(
                null, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EditAllUsers");

            bool isSubscriptionMode = _bsMgr.IsSubscriptionMode();
            // New subjects need only some workgroup admin role. Existing ones need sysadmin rights
            // or ownership of the subject's stored home workgroup.
            bool isPermitted = isNew ? isAWorkgroupAdmin :
                                        isSysAdmin || _bsMgr.IsUserOwner(loginContext, GetSubject(trans, dto.ObjectId, false).HomeWorkgroupId);
            // For existing subjects, isPermitted has already loaded the stored subject to read its
            // home workgroup. Ownership is therefore judged by where the user lives now, not by
            // the workgroup the DTO asks for.
            Subject existingSub;

            // if new dto, check security on saving a new subject
            if (isNew)
            {
                // the above permission code is for a workgroup admin not necessarily in the same workgroup
                if (!(isSysAdmin || isAWorkgroupAdmin))
                {
                    // Creating a subject requires system admin or any workgroup admin role.
                    throw new TaraUserException(TaraUserExceptionCode.NotAuthorized, BSResource.BSResource58, BSResource.BSResource52 + loginContext.SubjectId);
                }

                // Creation is refused when any subject already has this e-mail address, compared
                // without regard to case through GetSubjectByEmail.
                Subject duplicateSubject = GetSubjectByEmail(trans, dto.MailAddress, false);
                if (duplicateSubject != null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.SubjectExists, BSResource.BSResource59, BSResource.BSResource60 + duplicateSubject.ObjectId);
                }
                existingSub = null;
            }
            else
            {
                // An existing subject may be edited by itself, by a system admin, by a workgroup
                // admin while EditAllUsers is on, or by an owner of its home workgroup. Later
                // steps narrow which fields each of these may change.
                if (!(isUpdatingOwnUser || isSysAdmin || (isAWorkgroupAdmin & editAllUsersConfigOn)
                        || isPermitted))
                {
                    throw new TaraUserException(TaraUserExceptionCode.NotAuthorized, BSResource.BSResource61, BSResource.BSResource52 + loginContext.SubjectId +
                        BSResource.BSResource62 + dto.ObjectId);
                }
            }

            if (isNew)
            {
                // New subjects start from a fresh business object; existing ones are reloaded with
                // their login sources.
                existingSub = (Subject)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Subject));
            }
            else
            {
                existingSub = GetSubject(trans, dto.ObjectId, true);
            }
            // In UseEmailAsUserName mode, a DTO that carries exactly one login source has that
            // source's SubjectRef and ExtRef overwritten with the e-mail address. That source is
            // saved at the end only if it already has an ObjectId.
            bool emailOnlyMode = _bsMgr.ConfigManager.IsPermittedByConfiguration(trans, loginContext,
                ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "UseEmailAsUserName");
            if (emailOnlyMode)
            {
                // need to ensure that the content of the usr ext sources are applied
                if (dto.LoginSources != null && dto.LoginSources.Length == 1)
                {
                    subExtSourceDTO = dto.LoginSources[0];
                    subExtSourceDTO.SubjectRef = dto.MailAddress;
                    subExtSourceDTO.ExtRef = dto.MailAddress;
                }
            }
            if (isNew || !existingSub.MailAddress.ToLower(CultureInfo.InvariantCulture).Equals(dto.MailAddress.ToLower(CultureInfo.InvariantCulture)))
            {
                Subject duplicateSubject = GetSubjectByEmail(trans, dto.MailAddress, false);
                if (duplicateSubject != null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.SubjectExists, BSResource.BSResource65, BSResource.BSResource66 + dto.MailAddress);
                }
            }

            bool userLicenseChanged = false;
            // A home workgroup different from the stored one flags a license recount and requires
            // the target workgroup to exist. This includes a new subject whenever the freshly
            // created object's value differs from the DTO's.
            if (existingSub.HomeWorkgroupId != dto.HomeWorkgroupId)
            {
                userLicenseChanged = true;
                WorkgroupDTO homeWorkgroup = _bsMgr.WorkgroupManager.GetWorkgroup(loginContext, dto.HomeWorkgroupId);
                if (homeWorkgroup == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.SubjectWorkgroupNotFound, BSResource.BSResource330,
                            BSResource.BSResource70 + dto.FullName + BSResource.BSResource71 + dto.HomeWorkgroupId);
                }
            }

            // check belongs to workgroup
            if (!isNew && dto.WorkgroupId != existingSub.WorkgroupId && dto.WorkgroupId != 0)
            {
                
                // A changed, non-zero WorkgroupId must be one the subject already belongs to. A
                // value of 0 skips the check, and new subjects are not checked here.
                if (!_bsMgr.WorkgroupManager.SubjectInWorkgroup(trans, dto.ObjectId, dto.WorkgroupId))
                {
                    throw new TaraUserException(TaraUserExceptionCode.SubjectNotInWorkgroup,
                            BSResource.BSResource69, BSResource.BSResource70 + dto.FullName +
                            BSResource.BSResource71 + dto.WorkgroupId);
                }
            }

            // check EULA acceptance has NOT changed from true to false - editing of own user profile
            if (!isNew && !existingSub.LicenseAgreed == dto.LicenseAgreed)
            {
                // Reached only when the stored and requested LicenseAgreed differ. Withdrawing
                // agreement is always refused, and granting it is refused unless users edit their
                // own profile, so an admin cannot accept the EULA for another user.
                if(existingSub.LicenseAgreed)
                {
                    throw new TaraUserException(TaraUserExceptionCode.AlreadyAgreedLicense, BSResource.BSResource72, null);
                }
                else if(!isUpdatingOwnUser)
                {
                    throw new TaraUserException(TaraUserExceptionCode.AlreadyAgreedLicense, BSResource.BSResource73, null);
                }
                existingSub.LicenseAgreed = dto.LicenseAgreed;
            }

            //only allow changes on usertype past this point
            //workgroup admins can edit profiles even if they are not assigned to the same workgroup as the user
            if ((isSysAdmin || (isAWorkgroupAdmin & editAllUsersConfigOn) || _bsMgr.IsUserAbleToChangeUserType(loginContext)) || isPermitted || isNew)
            {
                // UserType is also accepted from callers allowed by IsUserAbleToChangeUserType, a
                // group the other field guards below do not include.
                existingSub.UserType = dto.UserType;
            }

            //some properties can only be edited by a user permitted to edit all users or the user themselves
            bool isSubjectActiveStatus = false;
            // New subjects take all identity fields from the DTO. For existing subjects, home
            // workgroup, name, e-mail and Active change only for system admins, workgroup admins
            // with EditAllUsers, or home workgroup owners, while WorkgroupId is copied for any
            // permitted editor.
            if (isNew)
            {
                existingSub.HomeWorkgroupId = dto.HomeWorkgroupId;
                existingSub.WorkgroupId = dto.WorkgroupId;
                existingSub.MailAddress = dto.MailAddress;
                existingSub.FullName = dto.FullName;
                existingSub.LicenseAgreed = false; // all new users must agree to the EULA
            }
            else
            {
                if ((isSysAdmin || (isAWorkgroupAdmin & editAllUsersConfigOn)) || isPermitted)
                {
                    existingSub.HomeWorkgroupId = dto.HomeWorkgroupId;
                }
                existingSub.WorkgroupId = dto.WorkgroupId;

                if ((isSysAdmin || (isAWorkgroupAdmin & editAllUsersConfigOn)) || isPermitted)
                {
                    existingSub.FullName = dto.FullName;
                }
                if ((isSysAdmin || (isAWorkgroupAdmin & editAllUsersConfigOn)) || isPermitted)
                {
                    existingSub.MailAddress = dto.MailAddress;

                    // Complete all ad-hoc reviewers' reviews if that user is being deactivated
                    if (existingSub.Active && !dto.Active)
                    {
                        // Deactivation asks the review manager to complete all reviews for the
                        // user within the same transaction, before the flag changes.
                        _bsMgr.ReviewManager.CompleteAllReviewsForUser(trans, existingSub, 0, loginContext);
                    }
                    else if (!existingSub.Active && dto.Active)
                    {
                        // Reactivation sets isSubjectActiveStatus, so the named-license count is
                        // rechecked after the update.
                        isSubjectActiveStatus = true;
                    }

                    existingSub.Active = dto.Active;
                }
            }
            // Whatever was set above, Active is recomputed here. New subjects are saved inactive,
            // and existing ones stay active only when the DTO asks for it and at least one stored
            // login source is active. For example, Active=true with every login source inactive
            // saves the subject as inactive.
            existingSub.Active = !isNew && (dto.Active && IsSubjectActive(trans, existingSub.ObjectId));

            // Culture and description are taken from the DTO for every permitted editor, including
            // users editing themselves.
            existingSub.CultureName      = dto.CultureName;
            existingSub.DescriptionNote  = dto.DescriptionNote;
            // SystemRole uses the same guard as the identity fields, so editing one's own profile
            // does not by itself allow changing one's role.
            if (isNew || (isSysAdmin || (isAWorkgroupAdmin & editAllUsersConfigOn)) || isPermitted)
            {
                existingSub.SystemRole   = dto.SystemRole;
            }

            // The database is written only when some property actually changed, and the license
            // recount is tied to that write.
            if (existingSub.Dirty)
            {
                existingSub.UpdateInDb(trans);

                if (isSubjectActiveStatus || userLicenseChanged)
                {
                    Workgroup hwg = _bsMgr.WorkgroupManager.GetWorkgroup(trans, existingSub.HomeWorkgroupId);
                    LicenseFileDTO lfDto = _bsMgr.LicenseFileManager.GetLicenseFileDto(trans, hwg.LicenseId);
                    // A recount is needed only when either product license type is 'Named'; other
                    // license types skip it.
                    if (lfDto.SelleTraLicenseType == "Named" ||
                        lfDto.PleaseComposeLicenseType == "Named")
                    {
                        _bsMgr.LicenseFileManager.CheckHasLicenseCountExceeded(trans, hwg.LicenseId);
                    }
                }
            }
            // Only an already stored login source from the email-only branch is saved here, with
            // an empty password and no e-mail sent; new login sources in the DTO are not created
            // by this method.
            if (subExtSourceDTO != null && subExtSourceDTO.ObjectId != 0)
            {
                SaveSubjectExtSource(trans, loginContext, existingSub.ObjectId, subExtSourceDTO, "", true);
            }

            return existingSub.ObjectId;
        }

        public virtual int SaveSubjectExtSource(RdbTransaction trans, LoginContext loginContext, int subjectId, SubjectExtSourceDTO dto, string password, bool neverSendEmail)
        {


            // A null password becomes empty, so the Length checks below mean "no password given".
            if (password == null) {
                password = "";
            }
            // The DTO is modified: its SubjectId is forced to the target subject.
            dto.SubjectId = subjectId;
            bool isNew = dto.ObjectId == 0;

            WorkgroupDTO[] wgs = _bsMgr.WorkgroupManager.ListWorkgroupsForSubject(trans, loginContext, loginContext.SubjectId,
                     "WORKGROUPADMIN", false, true, true, null);
            bool isAWorkgroupAdmin    = wgs.Any();
            bool isSysAdmin           = _bsMgr.AuthorizationManager.IsSysAdmin(loginContext);
            bool editAllUsersConfigOn = _bsMgr.ConfigManager.IsPermittedByConfiguration(
                    null, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EditAllUsers");
            bool emailOnlyMode        = _bsMgr.ConfigManager.IsPermittedByConfiguration(
                    trans, loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "UseEmailAsUserName");
            // The ext source name must map to a configured system connector. Its IsNativeConnector
            // flag decides whether a NativeUser row is managed alongside the login source.
            SystemConnectorDTO extSrcCfg = _bsMgr.GetSystemConnectorDTO(dto.ExtSource);
            if(extSrcCfg == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.NoAssociatedConnector, BSResource.BSResource76, dto.SubjectRef ?? "");
            }

            // The parent subject is loaded first. Here isPermitted means system admin or owner of
            // the parent's home workgroup, and isSysAdminSubject refers to the subject being
            // edited, not to the caller.
            Subject parentSubject = GetSubject(trans, dto.SubjectId, true);
            bool isPermitted = isSysAdmin || _bsMgr.IsUserOwner(loginContext, parentSubject.HomeWorkgroupId);
            bool isSysAdminSubject = _bsMgr.AuthorizationManager.IsSysAdmin(parentSubject);

            // Password rules are checked against the parent's home workgroup before anything is
            // written; an empty password is passed in as well.
            _bsMgr.NativeUserManager.ValidatePassword(loginContext, dto, parentSubject.HomeWorkgroupId, password);
            NativeUser nativeUser = null;
            // Set only when a new password is stored; it later triggers removal of the subject's
            // lockout entries.
            bool previouslyForcedEmailTransformation = false;
            //save previous password
            PreviousPassword prevPassword = null;
            bool userLicenseChanged = false;
            
            // In email-only mode the login name becomes the parent subject's e-mail address,
            // overriding whatever the DTO held.
            if (emailOnlyMode)
            {
                dto.SubjectRef = parentSubject.MailAddress;
            }
            SubjectExtSource subExtSource;
            if (isNew)
            {
                subExtSource = (SubjectExtSource)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(SubjectExtSource));
            } else //edit the existing subExtSource
            {
                subExtSource = GetSubjectExtSource(trans, dto.ObjectId);
            }

            if (emailOnlyMode)
            {
                dto.SubjectRef = parentSubject.MailAddress;
            }
            // Runs after the e-mail substitution, so conflicts are checked against the login name
            // that will actually be saved.
            CheckForConflictWithExistingSubjectExtSource(trans, dto, subExtSource);

            // save required properties for a new subExtSource
            if (isNew)
            {
                subExtSource.ExtSource = dto.ExtSource;
                subExtSource.ExtRef = dto.ExtRef;
                subExtSource.SubjectRef = dto.SubjectRef;
                subExtSource.Active = dto.Active;
                subExtSource.SubjectId = subjectId;

                // A new native login source gets a new NativeUser whose Username equals
                // SubjectRef.
                if (extSrcCfg.IsNativeConnector)
                {
                    nativeUser = (NativeUser)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(NativeUser));
                    nativeUser.Username = dto.SubjectRef;
                    //only set password if one was given
                    if (password.Length > 0)
                    {
                        nativeUser.Password = password;
                        nativeUser.PasswordChangeDate = DateTime.Now;
                        previouslyForcedEmailTransformation = true;
                    }
                    else //Don't force password change on existing users for sites not using the PasswordExpiry Config parameter.
                    {
                        // MaxDatabaseDateTime keeps this user out of the expiry query, whose
                        // filter requires PasswordChangeDate to be before a cutoff.
                        nativeUser.PasswordChangeDate = Common.Utils.MaxDatabaseDateTime;
                    }
                }
            }
            else //update ext sources existing users
            {
                if (extSrcCfg.IsNativeConnector)
                {
                    // The existing native user is found by the login name currently stored, before
                    // any rename below.
                    SubjectExtSource ses = GetSubjectExtSource(trans, dto.ObjectId);
                    nativeUser = _bsMgr.NativeUserManager.GetNativeUser(ses.SubjectRef);
                    //only set password if one was given
                    if (password.Length > 0 && (isSysAdmin || (isAWorkgroupAdmin && editAllUsersConfigOn) || isPermitted
                            || loginContext.SubjectId == subjectId))
                    {
                        //Create a new password object, as we have just obtained a new one.
                        prevPassword = (PreviousPassword)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(PreviousPassword));
                        // The outgoing password and its change date are captured into a
                        // PreviousPassword object; it is stored later, and only under the
                        // conditions checked there.
                        prevPassword.SubjectId = subjectId;
                        prevPassword.Password = nativeUser.Password;
                        prevPassword.UpdateDate = nativeUser.PasswordChangeDate;

                        //Save the Password into the native User object.
                        nativeUser.Password = password;
                        nativeUser.PasswordChangeDate = DateTime.Now;
                        previouslyForcedEmailTransformation = true;
                        // Asks the native user manager to check for and remove the subject's
                        // password-expiry settings entry once a new password is set.
                        _bsMgr.NativeUserManager.CheckAndRemovePasswordExpirySettingEntry(trans, subjectId);
                    }
                }

                // Only admins and home workgroup owners may change the activity, login name or
                // ExtRef of an existing login source. A user changing their own password reaches
                // the password step above but not this block.
                if (isSysAdmin || (isAWorkgroupAdmin && editAllUsersConfigOn) || isPermitted)
                {
                    // IsSubjectActive reads the stored login sources, so the old status here is
                    // whether any source was active before this save.
                    bool oldConnectorActiveStatus = IsSubjectActive(trans, parentSubject.ObjectId);
                    if (oldConnectorActiveStatus && !dto.Active)
                    {
                        _bsMgr.ReviewManager.CompleteAllReviewsForUser(trans, parentSubject, 0, loginContext);
                    }
                    else if (!oldConnectorActiveStatus && dto.Active)
                    {
                        userLicenseChanged = true;
                    }
                    subExtSource.Active = dto.Active;
                    // Renaming a native login source renames its NativeUser too, keeping Username
                    // and SubjectRefL matched for lookups such as the expiry query.
                    if (!subExtSource.SubjectRef.Equals(dto.SubjectRef))
                    {
                        if (extSrcCfg.IsNativeConnector)
                        {
                            nativeUser.Username = dto.SubjectRef;
                        }
                        subExtSource.SubjectRef = dto.SubjectRef;
                    }
                    // The ExtRef of a native login source is never changed on edit.
                    if (!extSrcCfg.IsNativeConnector)
                    {
                        subExtSource.ExtRef = dto.ExtRef;
                    }
                }
            }


            // Runs only when the login source changed. The parent's Active flag follows this
            // source when no other source of the parent is active. With sources A (active) and B,
            // deactivating B leaves the subject alone. With only B, deactivating it makes the
            // subject inactive, and activating it makes the subject active and flags a license
            // recount.
            if (subExtSource.Dirty)
            {
                // The parent is reloaded with its stored login sources. The one being saved is
                // excluded by ObjectId below; for a new source that id is 0, which matches none.
                Subject parent = GetSubject(trans, subExtSource.SubjectId, true);

                // test if any active connectors for parent subject
                bool otherActiveConnectors = false;
                if (parent.SubjectExtSources != null)
                {
                    otherActiveConnectors = parent.SubjectExtSources
                            .Where(t => t.ObjectId != dto.ObjectId)
                            .Any(s => s.Active);
                }
                if (!otherActiveConnectors)
                {
                    if (subExtSource.Active)
                    {
                        parent.Active = true;
                        parent.UpdateInDb(trans);
                        userLicenseChanged = true;
                    }
                    else
                    {
                        parent.Active = false;
                        parent.UpdateInDb(trans);
                    }
                }
                // The login source is written after its parent subject.
                subExtSource.UpdateInDb(trans);
                if (userLicenseChanged)
                {
                    Workgroup hwg = _bsMgr.WorkgroupManager.GetWorkgroup(trans, parent.HomeWorkgroupId);
                    LicenseFileDTO lfDto = _bsMgr.LicenseFileManager.GetLicenseFileDto(trans, hwg.LicenseId);
                    if (lfDto.SelleTraLicenseType == "Named"
                        || lfDto.PleaseComposeLicenseType == "Named")
                    {
                        _bsMgr.LicenseFileManager.CheckHasLicenseCountExceeded(trans, hwg.LicenseId);                    
                    }
                }
            }

            //if a new user is being created, send an email notification
            if (isNew && !neverSendEmail)
            {
                // New-user mail is queued in the same transaction, passing the caller's and the
                // parent subject's ids.
                _bsMgr.QueueManager.QueueSendNewUserEmail(trans, loginContext.SubjectId, parentSubject.ObjectId);
            }

            if (extSrcCfg.IsNativeConnector)
            {
                // NativeUser is dirty when it was just created, renamed or given a new password.
                if (nativeUser.Dirty)
                {
                    //update if new (from above) or old password does not have default 'x'
                    bool hasValidPassword = prevPassword != null && prevPassword.Password != "x";
                    // The old password joins the history only when a password change captured it,
                    // it is not the placeholder 'x', and the subject being edited is not a system
                    // admin.
                    if (hasValidPassword && !isSysAdminSubject)
                    {
                        prevPassword.UpdateInDb(trans);
                        log.Debug(string.Format("SaveSubjectExtSource : Previous password objectId {0} saved for subjectId: {1}",
                            prevPassword.ObjectId, prevPassword.SubjectId));
                    }

                    // PasswordHistory is read per subject; when configured, its IntParam1 is
                    // passed to TrimPreviousPasswords after the new history entry is saved.
                    ConfigDTO passwordHistoryConfig = _bsMgr.ConfigManager.GetConfiguration(trans, null, ObjectType.SUBJECT, subjectId, "PasswordHistory");
                    if (passwordHistoryConfig == null)
                    {
                        log.Debug(string.Format("SaveSubjectExtSource : passwordHistoryConfig {0} for subjectId {1}", "null", subjectId));
                    }
                    else
                    {
                        log.Debug(string.Format("SaveSubjectExtSource : passwordHistoryConfig {0}", passwordHistoryConfig.ToString()));
                        _bsMgr.NativeUserManager.TrimPreviousPasswords(trans, subjectId, passwordHistoryConfig.IntParam1);
                    }
                    // The native user is written after the password history has been saved and
                    // trimmed.
                    nativeUser.UpdateInDb(trans);
                    //Remove password lockout settings entries if the password was changed.
                    if (previouslyForcedEmailTransformation)
                    {
                        // A password change removes the subject's PasswordLockout entries, which
                        // resets the failed-attempt count used by the lockout checks.
                        RemovePasswordLockoutEntries(trans, parentSubject.ObjectId);
                    }
                }
            }
            return subExtSource.ObjectId;
        }

        private void CheckForConflictWithExistingSubjectExtSource(RdbTransaction trans, SubjectExtSourceDTO dto, SubjectExtSource subjectExtSource)
        {
            // An edit that keeps both the login name and ExtRef, ignoring case, needs no conflict
            // check.
            if (dto.ObjectId != 0 && string.Equals(subjectExtSource.SubjectRef, dto.SubjectRef, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(subjectExtSource.ExtRef, dto.ExtRef, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            //check if another extsrc exists (for different subject) with the same username as the new
            var otherSubjectExtSrcUsername = GetSubjectExtSourceBySubjectRef(trans, dto.SubjectRef, dto.ExtSource);
            // A match with the same ObjectId is the source itself. Any other row with the same
            // lowered login name and ext source is a conflict, such as a second native source
            // named 'ann' when 'Ann' exists.
            if (otherSubjectExtSrcUsername != null && otherSubjectExtSrcUsername.ObjectId != dto.ObjectId)
            {
                throw new TaraUserException(TaraUserExceptionCode.SubjectExtSourceExists, BSResource.BSResource67,
                        BSResource.BSResource68 + dto.SubjectRef);
            }

            //check if any other extsrc exists with the same extsrc reference
            if (string.IsNullOrEmpty(dto.ExtRef))
            {
                // Empty ExtRef values are never checked for uniqueness.
                return;
            }
            var otherSubjectExtSrcRef = GetSubjectExtSourceByExtRef(trans, dto.ExtRef, dto.ExtSource);
            if (otherSubjectExtSrcRef != null && otherSubjectExtSrcRef.ObjectId != dto.ObjectId)
            {
                throw new TaraUserException(TaraUserExceptionCode.ExtSourceRefExists, BSResource.ExtIdentifierExists,
                        BSResource.ExternalIdentifier + dto.ExtRef);
            }
        }

        public virtual void DeleteSubjectExtSource(RdbTransaction trans, LoginContext loginContext, int subjectExtSourceId)
        {
            // The login source and its subject are loaded within the given transaction, which may
            // be null.
            SubjectExtSource ses = GetSubjectExtSource(trans, subjectExtSourceId);
            Subject subj = GetSubject(trans, ses.SubjectId, true);

            bool hasActiveExtSrcs=false;
            // Visits every other login source of the subject and OR-accumulates their Active
            // flags.
            foreach (SubjectExtSource subjExtSrc in subj.SubjectExtSources)
            {
                //if i don't have any active ext srcs
                if (subjExtSrc.ObjectId != subjectExtSourceId)
                {
                    hasActiveExtSrcs |= subjExtSrc.Active;
                } 
            }
            if (!hasActiveExtSrcs)
            {
                // When the deleted source was the last active one, the user's reviews are
                // completed and the subject is saved inactive through SaveSubject, so the caller's
                // edit permissions are checked there.
                _bsMgr.ReviewManager.CompleteAllReviewsForUser(trans, subj, 0, loginContext); 
                //i dont have and active ext srcs; deactivate user
                subj.Active = false;
                SaveSubject(loginContext, (SubjectDTO)subj.GetDto(), trans);
            }

            // The row is deleted after any deactivation of the subject.
            ses.DeleteFromDb(trans, loginContext);
        }

        /**
         * Returns all subjects that match any (including no) combination
         * of criteria given.
         * @param mailAddress String
         * @param userName The username for native users.
         * @param fullName First or Last name (inclusive) of single or multiple users
         * @return A list of all users.
         */
        public IList<SubjectDTO> FindSubjects(LoginContext loginContext, String emailAddress, String userName,
                                         String fullName, bool showInactiveUsers)
        {
            // Starting with 1=1 lets every later filter begin with AND.
            var wherePart = new StringBuilder();
            wherePart.Append(" 1=1 ");
            if (!showInactiveUsers)
            {
                wherePart.Append(" AND s.Active=1 ");
            }

            // The criteria given are ORed inside one parenthesised group: e-mail '*@example.com'
            // and name 'Ann*' give AND ( mail LIKE '%@example.com' OR fullname LIKE 'Ann%' ). With
            // no criteria, every subject is returned, active ones only unless showInactiveUsers is
            // set.
            bool parameterized = (userName != null || fullName != null || emailAddress != null);
            if (parameterized)
            {
                wherePart.Append(" AND (");
            }
            if (emailAddress != null)
            {
                // Each clause gets a leading OR only when an earlier clause was appended.
                wherePart.Append(" ")
                    .Append(_bsMgr.RdbManager.MakeIgnoreCaseClause("s.mailaddress", "LIKE", AddLikeOperators(emailAddress)));
            }
            // Filters apply to joined rows, so a subject found only by username carries just the
            // login sources whose SubjectRef matched.
            if (userName != null)
            {
                wherePart.Append(emailAddress != null ? " OR " : " ")
                    .Append(_bsMgr.RdbManager.MakeIgnoreCaseClause("se.subjectref", "LIKE", AddLikeOperators(userName)));
            }
            if (fullName != null)
            {
                wherePart.Append(emailAddress != null || userName != null ? " OR " : " ")
                    .Append(_bsMgr.RdbManager.MakeIgnoreCaseClause("s.fullname", "LIKE", AddLikeOperators(fullName)));
            }
            if (parameterized)
            {
                wherePart.Append(") ");
            }

            var results = new StringBuilder();
            // The eleven selected columns are read by position below, so their order must stay
            // matched with indexes 0 to 10.
            results.Append(
                            "SELECT DISTINCT s.ObjectId, s.FullName, s.MailAddress, s.Active, "
                                + "se.ObjectId AS SeObjectId, se.SubjectRef, se.SubjectRefL, se.ExtRef, se.ExtSource, se.Active AS SeActive, se.SubjectId "
                    + "FROM T_Subject s LEFT OUTER JOIN T_SubjectExtSource se ON s.objectid=se.subjectid WHERE "
                    ).Append(wherePart
                    ).Append("ORDER BY s.fullname");
            var sel = _rdbMgr.GetSelect(results.ToString());
            try
            {
                var rawResults = new List<object[]>();
                while (sel.Reader.Read())
                {
                    // GetValues copies the row into an array sized to the select list.
                    var row = new object[11];
                    sel.Reader.GetValues(row);
                    rawResults.Add(row);
                }
                // Rows are grouped by subject id, giving one Subject per id with name, e-mail and
                // Active taken from its first row. Groups keep the order in which they first
                // appear, which follows ORDER BY fullname.
                return BusinessObjectManager.BusinessObjectsToDtos<SubjectDTO>(rawResults.GroupBy(x=> AsInt(x, 0)).Select(g =>
                {
                    var sub = new DataRecord("Subject", g.Key);
                    sub.SetProperty("FullName", AsString(g.First(), 1));
                    sub.SetProperty("MailAddress", AsString(g.First(), 2));
                    sub.SetProperty("Active", AsBool(g.First(), 3));
                    var newSubject = new Subject();
                    newSubject.init(_bsMgr.BusinessObjectManager, sub);
                    // A subject without login sources comes back from the outer join with nulls in
                    // the se columns. Those rows are skipped, leaving an empty array.
                    newSubject.SubjectExtSources = g.Where(x => x[4] != DBNull.Value).Select(x =>
                        {

                            var subjExtSrc = new DataRecord("SubjectExtSource", AsInt(x, 4));
                            var subjectExtSrc = new SubjectExtSource();
                            subjectExtSrc.init(_bsMgr.BusinessObjectManager, subjExtSrc);
                            subjectExtSrc.setProperty("SubjectRef", AsString(x, 5));
                            subjectExtSrc.setProperty("SubjectRefL", AsString(x, 6));
                            subjectExtSrc.setProperty("ExtRef", AsString(x, 7));
                            subjectExtSrc.setProperty("ExtSource", AsString(x, 8));
                            subjectExtSrc.setProperty("Active", AsBool(x, 9));
                            subjectExtSrc.setProperty("SubjectId", AsInt(x, 10));
                            return subjectExtSrc;
                        }).ToArray();
                    return newSubject;
                }));
            }
            finally
            {
                _rdbMgr.CloseSelect(sel);
            }
        }

        /// <summary>
        /// Returns every login source of one connector name, compared as given after quoting.
        /// </summary>
        public virtual SubjectExtSource[] ListSubjectExtSources(RdbTransaction trans, string extSource)
        {
            log.Debug("ListSubjectExtSources "+extSource);
            List<SubjectExtSource> subjExtSources = new List<SubjectExtSource>();
            StringBuilder sb = new StringBuilder();
            sb.Append(" ExtSource=").Append(_bsMgr.RdbManager.AddQuotes(extSource));
            IList<DataRecord> list = _bsMgr.DataStore.GetRecordList(trans, "SubjectExtSource", sb.ToString());

            foreach (DataRecord rec in list)
            {
                SubjectExtSource ret = new SubjectExtSource();
                ret.init(_bsMgr.BusinessObjectManager, rec);
                subjExtSources.Add(ret);
            }
            return subjExtSources.ToArray();
        }


        /**
        * From a subject, find the SubjectExtSource matching the given extSource,
        * or else the first active one. Returns null if the subject has no ext sources.
        */
        public SubjectExtSource GetSubjectExtSourceBestMatch(Subject subject, string extSource)
        {
            // The first source whose ExtSource equals the requested name, ignoring case, wins even
            // if inactive; otherwise the first active source is returned, or null.
            if (!subject.HasAnyExtSources)
            {
                return null;
            }
            //return the subject extsrc that matches the ext source searched for
            foreach (SubjectExtSource sub in subject.SubjectExtSources)
            {
                if (string.Compare(sub.ExtSource, extSource, true, CultureInfo.InvariantCulture) == 0)
                {
                    return sub;
                }
            }
            //otherwise return first active subject using predicate lambda function
            return subject.SubjectExtSources.FirstOrDefault(subjExtSource => subjExtSource.Active);
        }

        /**
        * Find the Subject to the supplied subjectRef and extSource.
        * Returns null if not found.
        */
        public virtual Subject GetSubjectBySubjectRef(RdbTransaction trans, String subjectRef, String extSource, bool populateSubjectExtSources)
        { 
            // Two-step lookup: the login source by lowered name, then its subject.
            SubjectExtSource subjExtSource = GetSubjectExtSourceBySubjectRef(trans, subjectRef, extSource);
            if (subjExtSource == null)
            {
                return null;
            }

            Subject subject = GetSubject(trans, subjExtSource.SubjectId, populateSubjectExtSources);
            if (subject == null)
            {
                return null;
            }

            return subject;
        }

        /// <summary>
        /// Get the ext source to use for a subject: its only ext source, otherwise the first
        /// active one that matches a review document, otherwise the native user ext source.
        /// Without documents, the first ext source that is not the native user one is used.
        /// </summary>
        public virtual string GetSubjectExtSourceBestMatchUsingDocuments(RdbTransaction trans, int subjectId, IList<Document> reviewDocuments)
        {
            Subject subject = GetSubject(trans, subjectId, true);
            if (subject == null)
            {
                log.Warn($"No account (subject) found for subjectd with id of {subjectId}");
                return null;
            }

            if (!subject.HasAnyExtSources)
            {
                log.Warn("User with email address " + subject.MailAddress + " has no valid authentication sources");
                return null;
            }

            //above condition guarantees at least 1 extsource exist
            if (subject.SubjectExtSources.Length == 1)
            {
                // A single login source is returned without checking whether it is active.
                log.Debug($"Returned extsource {subject.SubjectExtSources[0].ExtSource} for subject {subject.ObjectId}");
                return subject.SubjectExtSources[0].ExtSource;
            }

            if (reviewDocuments == null || reviewDocuments.Count == 0)
            {
                // Without documents, the native user source is the fallback only when no
                // non-native source exists; the subject's source order decides which non-native
                // one is returned.
                foreach (SubjectExtSource subjectExtSrc in subject.SubjectExtSources)
                {
                    if (string.Compare(subjectExtSrc.ExtSource,"SelleTra:NativeUser",true, CultureInfo.InvariantCulture) != 0)
                    {
                        //return first extsrc
                        log.Debug($"Returned extsource {subjectExtSrc.ExtSource} for subject {subject.ObjectId} as there were no documents in the list (or review)");
                        return subjectExtSrc.ExtSource;
                    }
                }
               
                log.Debug($"Returned extsource {"SelleTra:NativeUser"} for subject {subject.ObjectId} as there were no documents in the list (or review) and NO MATCHES");
                return "SelleTra:NativeUser";
            }

            // The outer loop runs over the subject's sources, so when several match, the subject's
            // source order decides rather than document order. Inactive sources never match.
            foreach (SubjectExtSource subjectExtSrc in subject.SubjectExtSources)
            {
                foreach (Document doc in reviewDocuments)
                {
                    if (string.Compare(subjectExtSrc.ExtSource, doc.ExtSource, true, CultureInfo.InvariantCulture) == 0 
                            && subjectExtSrc.Active)
                    {
                        log.Debug($"Returned extsource {subjectExtSrc.ExtSource} for subject {subject.ObjectId} as we had an extsource match for docid {doc.ObjectId} with an extsource of {doc.ExtSource}");
                        return subjectExtSrc.ExtSource;
                    }
                }
            }
            //No active extSource of the user matches the documents, return NativeUser.
            log.Debug($"Returned extsource {"SelleTra:NativeUser"} for subject {subject.ObjectId} as there were documents in the review but none of them had the extsource of the user attached");
            return "SelleTra:NativeUser";
        }

        public bool IsSubjectActive(RdbTransaction trans, int subjectid)
        {
            // Active here means at least one login source is active, whatever the subject's own
            // Active column holds.
            Subject s = GetSubject(trans, subjectid, true);
            if (!s.HasAnyExtSources)
            {
                return false;
            }
            return s.SubjectExtSources.Any(subjectExtSource => subjectExtSource.Active );
        }

        public SubjectExtSource[] ListSubjectExtSources(RdbTransaction trans, int subjectid)
        {
            List<SubjectExtSource> subjExtSources = new List<SubjectExtSource>();
            // The id is appended as an integer, so no quoting is needed.
            string whereClause = "subjectid=" + subjectid;
            IList<DataRecord> list = _bsMgr.DataStore.GetRecordList(trans, "SubjectExtSource", whereClause);

            foreach (DataRecord rec in list)
            {
                SubjectExtSource ret = new SubjectExtSource();
                ret.init(_bsMgr.BusinessObjectManager, rec);
                subjExtSources.Add(ret);
            }

            return subjExtSources.ToArray();
        }

        public virtual bool IsAccountLockoutEnabled(RdbTransaction transaction)
        {
            ConfigDTO thresholdConfig = _bsMgr.ConfigManager.GetConfiguration(transaction, ObjectType.WORKGROUP,
                Workgroups.ROOT_WORKGROUP_ID, "PasswordAttemptsBeforeLockout");
            var attempts  = thresholdConfig.IntParam1;
            ConfigDTO durationConfig = _bsMgr.ConfigManager.GetConfiguration(transaction, ObjectType.WORKGROUP,
                 Workgroups.ROOT_WORKGROUP_ID, "PasswordLockoutDuration");
            var timePeriod = durationConfig.IntParam1;
 
            // Lockout is on only when both the attempt threshold and the base duration are
            // non-zero.
            return attempts != 0 && timePeriod != 0;
        }

        public virtual bool IsAccountLockedOut(RdbTransaction transaction, int subjectId)
        {
            bool isLockedOutThresholdExceeded;
            bool isDurationExpired;
            DateTime deadline;
            GetLockedOutDetails(transaction, subjectId, out isLockedOutThresholdExceeded, out isDurationExpired, out deadline);
            // Locked out when the attempt count sits on a multiple of the threshold and the latest
            // attempt's lockout window has not yet passed.
            return isLockedOutThresholdExceeded && !isDurationExpired;
        }

        /// <summary>
        /// Returns the deadline for the account lockout, or DateTime.MinValue
        /// </summary>
        public DateTime GetAccountLockoutDeadLine(RdbTransaction transaction, int subjectId)
        {
            bool isLockedOutThresholdExceeded;
            bool isDurationExpired;
            DateTime deadline;
            GetLockedOutDetails(transaction, subjectId, out isLockedOutThresholdExceeded, out isDurationExpired, out deadline);
            // Returns DateTime.MinValue when the id is not positive or there are no lockout
            // entries.
            return deadline;
        }

        public void GetLockedOutDetails(RdbTransaction transaction, int subjectId, out bool isLockedOutThresholdExceeded, out bool isDurationExpired, out DateTime deadline)
        {
            isLockedOutThresholdExceeded = false;
            isDurationExpired = false;
            deadline = DateTime.MinValue;
            // Ids of 0 or below keep the defaults: not over the threshold, not expired, and a
            // MinValue deadline.
            if (subjectId > 0)
            {
                ConfigDTO thresholdConfig = _bsMgr.ConfigManager.GetConfiguration(transaction, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "PasswordAttemptsBeforeLockout");
                var attempts = thresholdConfig.IntParam1;
                IList<Settings> list = _bsMgr.SettingsManager.ListPasswordLockoutEntry(transaction, null, subjectId);
                // Each stored PasswordLockout settings entry counts as one failed attempt.
                var numberOfAttempts = list.Count;
                ConfigDTO durationConfig = _bsMgr.ConfigManager.GetConfiguration(transaction, ObjectType.WORKGROUP,
                   Workgroups.ROOT_WORKGROUP_ID, "PasswordLockoutDuration");
                var timePeriod = durationConfig.IntParam1;
                double lockoutDuration = GetLockoutDuration(timePeriod, numberOfAttempts, attempts);
                isLockedOutThresholdExceeded = IsLockedOutAttemptThresholdExceeded(numberOfAttempts, attempts);
                if (list.Count > 0)
                {
                    // The first entry is taken as the most recent attempt, so the order returned
                    // by ListPasswordLockoutEntry matters. The deadline is its DateParam1 plus the
                    // lockout duration in seconds.
                    Settings mostRecentAttempt = list[0];
                    deadline = mostRecentAttempt.DateParam1.AddSeconds(lockoutDuration);
                    isDurationExpired = DateTime.Now > deadline;
                }
            }
        }

        public bool IsLockedOutAttemptThresholdExceeded(int attempts, int threshold)
        {
            // Lockout triggers on each exact multiple of the threshold. With a threshold of 3,
            // counts of 3, 6 and 9 lock the account while 4 or 5 do not, so the next failure after
            // a lockout window ends starts a new step.
            return attempts > 0 && attempts % threshold == 0;
        }

        public double GetLockoutDuration(int baseDuration, int attempts, int threshold)
        {
            // The base duration doubles with each full threshold reached, using integer division.
            // With base 60 and threshold 3, the result is 60 at 3 attempts, still 60 at 4 or 5
            // (4/3 = 1), and 120 at 6. Below the threshold the exponent is -1, which halves the
            // base.
            return baseDuration * Math.Pow(2, attempts / threshold - 1);
        }

        public void AddPasswordLockoutEntry(int subjectId)
        {
            if (subjectId > 0)
            {
                //add a password attempt record.
                SettingsDTO dto = new SettingsDTO();
                dto.RefObjectType = "Subject";
                dto.RefObjectId = subjectId;
                dto.EntryName = "PasswordLockout";
                dto.DateParam1 = DateTime.Now;

                // Saved without a transaction; each call adds one entry timestamped now, raising
                // the attempt count by one.
                _bsMgr.SettingsManager.SaveSettings(null, dto);
            }
        }

        public void RemovePasswordLockoutEntries(RdbTransaction transaction, int subjectId)
        {
            if (subjectId > 0)
            {
                // Deletes every PasswordLockout entry for the subject, which brings the attempt
                // count back to zero.
                _bsMgr.SettingsManager.DeleteSettings(transaction, "Subject", subjectId,
                        "PasswordLockout", null);
            }
        }

        public virtual IEnumerable<SubjectDTO> ListSubjectsByIds(params int[] ids)
        {
            if (ids.Length == 0)
            {
                return Enumerable.Empty<SubjectDTO>();
            }

            // The returned DTOs carry only FullName, ObjectId and MailAddress.
            string whereClause = "ObjectId in (" + String.Join(",", ids) + ")";

            return _bsMgr.DataStore.GetRecordList(null, "Subject",
                    whereClause).OfType<DataRecord>()
                    .Select(rec =>
                        {
                            Subject ret = new Subject();
                            ret.init(_bsMgr.BusinessObjectManager, rec);
                            return ret;
                        })
                    .Select(x => new SubjectDTO
                    {
                        FullName = x.FullName,
                        ObjectId = x.ObjectId,
                        MailAddress = x.MailAddress
                    });
        }

        public virtual IEnumerable<SubjectDTO> ListSubjectsByExtSource(LoginContext loginContext, string extSource, string email,
            string userName, string fullName, string externalId)
        {
            if (string.IsNullOrEmpty(extSource))
            {
                return Enumerable.Empty<SubjectDTO>();
            }

            // Single quotes are doubled by hand here instead of going through AddQuotes. The
            // subquery keeps subjects with a login source of this connector, optionally narrowed
            // by a lowered login-name substring and an exact ExtRef.
            string whereClause = "ObjectId in (SELECT SubjectId FROM T_SubjectExtSource WHERE ExtSource='" + extSource.Replace("'", "''") + "'";
            if (!string.IsNullOrWhiteSpace(userName))
            {
                whereClause += " AND SubjectRefL LIKE '%" + userName.ToLowerInvariant().Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrWhiteSpace(externalId))
            {
                whereClause += " AND ExtRef = '" + externalId.Replace("'", "''") + "'";
            }
            whereClause += ")";
            if (!string.IsNullOrWhiteSpace(email))
            {
                whereClause += " AND MailAddress LIKE '%" + email.Replace("'", "''") + "%'";
            }
            if (!string.IsNullOrWhiteSpace(fullName))
            {
                whereClause += " AND FullName LIKE '%" + fullName.Replace("'", "''") + "%'";
            }

            return _bsMgr.DataStore.GetRecordList(null, "Subject",
                    whereClause).OfType<DataRecord>()
                    .Select(rec =>
                    {
                        Subject ret = new Subject();
                        ret.init(_bsMgr.BusinessObjectManager, rec);
                        // Each subject's login sources are loaded with their own query as the
                        // sequence is enumerated.
                        ret.SubjectExtSources = ListSubjectExtSources(null, ret.ObjectId);
                        return ret;
                    })
                    .Select(x => (SubjectDTO)x.GetDto());
        } 

        #region private methods
        private Subject GetSubjectByField(RdbTransaction trans, StringBuilder sb)
        {
            // GetRecord yields one record for the where clause, or null when none matches.
            DataRecord rec = _bsMgr.DataStore.GetRecord(trans, "Subject", sb.ToString());
            if (rec == null)
            {
                return null;
            }
            Subject subject = new Subject();
            subject.init(_bsMgr.BusinessObjectManager, rec);
            return subject;
        }

        private SubjectExtSource GetSubjectExtSourceByField(RdbTransaction trans, StringBuilder sb)
        {
            DataRecord rec = _bsMgr.DataStore.GetRecord(trans, "SubjectExtSource", sb.ToString());
            if (rec == null)
            {
                return null;
            }
            SubjectExtSource subExtSource = new SubjectExtSource();
            subExtSource.init(_bsMgr.BusinessObjectManager, rec);
            return subExtSource;
        }

        private string AddLikeOperators(string emailAddress)
        {
            // Only '*' is turned into '%' and no wildcards are added, so a term without '*' must
            // match the whole column value.
            return _bsMgr.RdbManager.AddQuotes(emailAddress.Replace('*', '%'));
        }

        internal static int AsInt(IReadOnlyList<object> row, int index)
        {
            // Convert.ToInt32 accepts whichever numeric type the reader returns for the column.
            return Convert.ToInt32(row[index]);
        }

        internal static string AsString(IReadOnlyList<object> row, int index)
        {
            // DBNull becomes null; any other value must already be a string, or the cast throws.
            return row[index] == DBNull.Value ? null : (string)row[index];
        }

        internal static bool AsBool(IReadOnlyList<object> row, int index)
        {
            return row[index] == DBNull.Value || Convert.ToBoolean(row[index]);
        }
        #endregion
    }
}
