/*
 * Stores and reads generic setting rows, each keyed by a reference object type, a reference object
 * id and an entry name, with spare int, string, date and text parameters. Most reads go through
 * ListSettings, which builds a WHERE clause from the non-default fields of a SettingsDTO, checks
 * the row count against expected bounds and checks permission on every returned row. Helpers built
 * on it cover email options, password lockout entries, document compare links and per-participant
 * review activity. Writes either go through business objects (SaveSettings, with an optional
 * replace-all mode that deletes rows not resubmitted) or through direct SQL for navigation panel
 * settings and bulk deletes. Overloads without a transaction open their own, commit on success and
 * close it in finally.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices
{
	public class SettingsManager : ISettingsManager
	{
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private BSManager _bsMgr;
		private RdbManager _rdbMgr;
		private BusinessObjectManager _businessObjectMgr;
        /// <summary>
        /// Largest number of review activity rows kept per participant; once reached,
        /// UpdateReviewActivity overwrites the oldest row instead of adding one.
        /// </summary>
        private int _reviewActivityLength;
        /// <summary>
        /// Minutes: an activity reported within this many minutes of the newest stored one is not
        /// recorded.
        /// </summary>
        private int _reviewActivityTimeout;
        /// <summary>
        /// Static, so it is shared by every instance in the process and SaveNavigationPanelSettings
        /// calls are serialised across instances, not only within one.
        /// </summary>
        private static readonly object _locker = new object();

		/// <summary>
		/// Both activity limits are read from configuration once, here; a value that is not a whole
		/// number makes construction fail with an exception.
		/// </summary>
		public SettingsManager( BSManager bsMgr )
		{
			_bsMgr = bsMgr;
			_rdbMgr = _bsMgr.RdbManager;
			_businessObjectMgr = _bsMgr.BusinessObjectManager;

            // For performance optimisation
            _reviewActivityLength = int.Parse(_bsMgr.GetConfig("Tara.Settings.ReviewActivityLength"));
            _reviewActivityTimeout = int.Parse(_bsMgr.GetConfig("Tara.Settings.ReviewActivityTimeout"));
        }

        /// <summary>
        /// Leaves every dependency unset, so methods that use the managers or the data store need
        /// the other constructor.
        /// </summary>
        public SettingsManager()
        { }

        #region "DTO Methods"
    
        /// <summary>
        /// Returns null only when no row matches and returnNewIfNone is false; otherwise the DTO of
        /// either the stored row or an unsaved blank one.
        /// </summary>
        public SettingsDTO GetSettings(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone)
        {
            BusinessObjects.Settings bo = GetSettings(null, loginContext, refObjectType, refObjectId, entryName, returnNewIfNone);
            if (bo == null)
                return null;
            return (SettingsDTO) bo.GetDto();
        }
        
		/// <summary>
		/// ListSettings is asked for 0 to 1 rows, so two matching rows raise an exception instead
		/// of one being picked. The blank object returned when nothing matches has ObjectId 0 and
		/// is not written; the caller must save it.
		/// </summary>
		public BusinessObjects.Settings GetSettings( RdbTransaction trans, LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone )
		{
			SettingsDTO param = new SettingsDTO();

			param.RefObjectType = refObjectType;
			param.RefObjectId = refObjectId;
			param.EntryName = entryName;

			IList<BusinessObjects.Settings> list = this.ListSettings( trans, loginContext, param, 0, 1, null );

			if( list.Count == 1 )
				return list[ 0 ];

			if( returnNewIfNone )
			{
				BusinessObjects.Settings settings = ( BusinessObjects.Settings ) _bsMgr.BusinessObjectManager.MakeBlankBusinessObject( typeof( BusinessObjects.Settings ), 0 );

				settings.RefObjectType = refObjectType;
				settings.RefObjectId = refObjectId;
				settings.EntryName = entryName;

				return settings;
			}

			return null;
		}

		/// <summary>
		/// Permission is checked up front only when both type and id are given; after the lookup, a
		/// stored row (ObjectId not 0) is checked again against its own reference, since a lookup
		/// with a null type or id 0 can match rows of any object. A blank new object skips the
		/// second check.
		/// </summary>
		public SettingsDTO FindSetting( LoginContext loginContext, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone )
		{
			if( refObjectType != null && refObjectId != 0 )
				PermissionUtils.CheckSettingsPermission( _bsMgr, null, loginContext, refObjectType, refObjectId, false, null );
			BusinessObjects.Settings bo = FindSetting( ( RdbTransaction ) null, refObjectType, refObjectId, entryName, stringParam1, returnNewIfNone );
			if( bo == null )
				return null;
			if( bo.ObjectId != 0 )
				PermissionUtils.CheckSettingsPermission( _bsMgr, null, loginContext, bo.RefObjectType, bo.RefObjectId, false, null );
			return ( SettingsDTO ) bo.GetDto();
		}

		/// <summary>
		/// Same as GetSettings but also matches StringParam1, and passes no login context to
		/// ListSettings.
		/// </summary>
		public BusinessObjects.Settings FindSetting( RdbTransaction trans, string refObjectType, int refObjectId, string entryName, string stringParam1, bool returnNewIfNone )
		{
			SettingsDTO param = new SettingsDTO();

			param.RefObjectType = refObjectType;
			param.RefObjectId = refObjectId;
			param.EntryName = entryName;
			param.StringParam1 = stringParam1;

			IList<BusinessObjects.Settings> list = this.ListSettings( trans, null, param, 0, 1, null );

			if( list.Count == 1 )
				return list[ 0 ];

			if( returnNewIfNone )
			{
				BusinessObjects.Settings settings = ( BusinessObjects.Settings ) _bsMgr.BusinessObjectManager.MakeBlankBusinessObject( typeof( BusinessObjects.Settings ), 0 );

				settings.RefObjectType = refObjectType;
				settings.RefObjectId = refObjectId;
				settings.EntryName = entryName;
				settings.StringParam1 = stringParam1;

				return settings;
			}

			return null;
		}

        /// <summary>
        /// Every field of param that is set adds " AND column=value"; null strings, 0 ints and
        /// DateTime.MinValue mean "no filter", so a search for IntParam1 = 0 cannot be expressed.
        /// The same permissionCheckedTypes set is passed to every permission check in one call.
        /// </summary>
        public IList<BusinessObjects.Settings> ListSettings(RdbTransaction trans, LoginContext loginContext, SettingsDTO param, int minExpected, int maxExpected, DataAccess.OrderByElement[] orderBy)
        {
            HashSet<string> permissionCheckedTypes = new HashSet<string>();

            StringBuilder whereClause = new StringBuilder();

            if (param.RefObjectType != null && param.RefObjectId != 0)
            {
                PermissionUtils.CheckSettingsPermission(_bsMgr, trans, loginContext, param.RefObjectType,
                                                        param.RefObjectId, false, permissionCheckedTypes);
            }

            if (param.ObjectId != 0)
                whereClause.Append(" AND ").Append(Settings.OBJECT_ID).Append("=").Append(param.ObjectId);
            if (param.RefObjectType != null)
                whereClause.Append(" AND ").Append(Settings.REF_OBJECT_TYPE).Append("=").Append(
                    _rdbMgr.AddQuotes(param.RefObjectType));
            if (param.RefObjectId != 0)
                whereClause.Append(" AND ").Append(Settings.REF_OBJECT_ID).Append("=").Append(param.RefObjectId);
            if (param.EntryName != null)
                whereClause.Append(" AND ").Append(Settings.ENTRY_NAME).Append("=").Append(
                    _rdbMgr.AddQuotes(param.EntryName));
            if (param.StringParam1 != null)
                whereClause.Append(" AND ").Append(Settings.STRING_PARAM_1).Append("=").Append(
                    _rdbMgr.AddQuotes(param.StringParam1));
            if (param.StringParam2 != null)
                whereClause.Append(" AND ").Append(Settings.STRING_PARAM_2).Append("=").Append(
                    _rdbMgr.AddQuotes(param.StringParam2));
            if (param.IntParam1 != 0)
                whereClause.Append(" AND ").Append(Settings.INT_PARAM_1).Append("=").Append(param.IntParam1);
            if (param.IntParam2 != 0)
                whereClause.Append(" AND ").Append(Settings.INT_PARAM_2).Append("=").Append(param.IntParam2);
            if (param.DateParam1 != DateTime.MinValue)
                whereClause.Append(" AND ").Append(Settings.DATE_PARAM_1).Append("=").Append(_rdbMgr.AddQuotes(
                                                                                                 param.DateParam1,
                                                                                                 true));
            if (param.DateParam2 != DateTime.MinValue)
                whereClause.Append(" AND ").Append(Settings.DATE_PARAM_2).Append("=").Append(_rdbMgr.AddQuotes(
                                                                                                 param.DateParam2,
                                                                                                 true));
            if (param.TextParam1 != null)
                whereClause.Append(" AND ").Append(Settings.TEXT_PARAM_1).Append("=").Append(
                    _rdbMgr.AddQuotes(param.TextParam1));

            // If no field was set the builder is empty and ToString(5, -5) throws. After the
            // query, maxExpected of -1 means no upper bound; otherwise a count outside
            // minExpected..maxExpected throws TaraException, e.g. GetSettings passes 0..1, so two
            // matches throw.
            IList<DataRecord> ret = _bsMgr.DataStore.GetRecordList(trans, Settings.TABLE_NAME,
                                                                   whereClause.ToString(5, whereClause.Length - 5),
                                                                   orderBy);
                // skip over the first "AND ".
            if (ret.Count < minExpected || (ret.Count > maxExpected && maxExpected != -1))
                throw new TaraException(BSResource.BSResource258 + ret.Count + BSResource.BSResource259 +
                                        minExpected + BSResource.BSResource248 + maxExpected);

            IList<BusinessObjects.Settings> retList = _businessObjectMgr.RecordListToObjectList<BusinessObjects.Settings>(ret);

            // Each row is checked against its own reference, which covers queries that did not
            // name a single reference object.
            foreach (BusinessObjects.Settings bo in retList)
                PermissionUtils.CheckSettingsPermission(_bsMgr, trans, loginContext, bo.RefObjectType, bo.RefObjectId, false, permissionCheckedTypes);

            return retList;
        }

		/// <summary>
		/// IntParam1 descending: reminders written by CreateDefaultEmailOptions hold hours there,
		/// so longer reminder offsets come first.
		/// </summary>
		public IList<BusinessObjects.Settings> ListEmailOptions( RdbTransaction trans, LoginContext loginContext, int reviewId )
		{
			SettingsDTO param = new SettingsDTO();
			param.RefObjectType = Review.TABLE_NAME;
			param.RefObjectId = reviewId;
			param.EntryName = Settings.EMAIL_OPTIONS;

			return this.ListSettings( trans, loginContext, param, 0, -1, new DataAccess.OrderByElement[] { new OrderByElement( Settings.INT_PARAM_1, OrderByElement.Direction.DESCENDING ) } );
		}

		/// <summary>
		/// Newest lockout entry first, ordered by DateParam1 descending; no upper bound on the
		/// count.
		/// </summary>
		public virtual IList<BusinessObjects.Settings> ListPasswordLockoutEntry(RdbTransaction trans, LoginContext loginContext, int subjectId)
		{
			SettingsDTO param = new SettingsDTO();
            param.RefObjectType = Subject.TABLE_NAME;
			param.RefObjectId = subjectId;
			param.EntryName = Settings.PASSWORD_LOCKOUT;
            return this.ListSettings(trans, loginContext, param, 0, -1, new DataAccess.OrderByElement[] { new OrderByElement(Settings.DATE_PARAM_1, OrderByElement.Direction.DESCENDING) });
		}

        public SettingsDTO[] ListPasswordLockoutEntry(LoginContext loginContext, int subjectId)
        {
            return BusinessObjectManager.BusinessObjectsToDtos<SettingsDTO>(ListPasswordLockoutEntry(null, loginContext, subjectId)).ToArray();
        }

        /// <summary>
        /// Does nothing when emails cannot be sent for the review. Otherwise it writes, in the
        /// caller's transaction, a finished option, up to three reminder options, then the
        /// invitation and overdue options.
        /// </summary>
        public void CreateDefaultEmailOptions(RdbTransaction trans, Review review)
        {
            if (!_bsMgr.ConfigManager.CanSendEmailsForReview(trans, null, review.ObjectId))
                return;

            Settings setting = (Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Settings));
            setting.RefObjectType = Review.TABLE_NAME;
            setting.RefObjectId = review.ObjectId;
            setting.EntryName = Settings.EMAIL_OPTIONS;
            setting.StringParam1 = Settings.EMAIL_FINISHED;
            setting.UpdateInDb(trans);
            
            // Session level configuration
            ConfigDTO reminderConfig = _bsMgr.ConfigManager.GetConfiguration(trans, null,BSInterface.Configs.ObjectType.REVIEW, review.ObjectId,BSInterface.Configs.CONFIG_DEFAULT_REMINDER);
            string[] reminder = null;
            // The review-level reminder config is a comma-separated list of day counts; null or
            // empty leaves reminder null and no reminders are created.
            if (reminderConfig.StringParam1 != null && reminderConfig.StringParam1 != string.Empty) 
            {
                reminder = reminderConfig.StringParam1.Split(',');
            }
            
            // count starts at 1 and grows only when a reminder is written, so at most three are
            // created; later entries are still parsed but skipped, and entries that do not parse
            // as int are skipped without counting.
            int count = 1;
            if (reminder != null && reminder.Length > 0)
            {
                for(int i = 0; i < reminder.Length; i++) 
                {
                    int day;
                    Boolean isNumeric = int.TryParse(reminder[i], out day);
                    
                    if(count <= 3)
                    {
                        // int.TryParse accepts surrounding spaces, so "1, 3" works. A reminder is
                        // kept when the review ends more than day days from now, or when Duration
                        // exceeds day days converted to seconds. Example: "1,3,7" with EndDate
                        // five days ahead and a shorter Duration writes reminders for 1 and 3 days
                        // only.
                        if (isNumeric && (review.EndDate > DateTime.Now.AddDays(day) || review.Duration > TimeSpan.FromDays(day).TotalSeconds)) 
                        {                    
                             setting = (Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Settings));
                             setting.RefObjectType = Review.TABLE_NAME;
                             setting.RefObjectId = review.ObjectId;
                             setting.EntryName = Settings.EMAIL_OPTIONS;
                             setting.StringParam1 = Settings.EMAIL_REMINDER;
                             // Stored as hours: 3 days becomes 72.
                             setting.IntParam1 = day * 24;
                             setting.UpdateInDb(trans);
                             count++;
                        }
                    }
                 }
            }

            setting = (Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Settings));
            setting.RefObjectType = Review.TABLE_NAME;
            setting.RefObjectId = review.ObjectId;
            setting.EntryName = Settings.EMAIL_OPTIONS;
            setting.StringParam1 = Settings.EMAIL_INVITATION;
            setting.UpdateInDb(trans);

            setting = (Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Settings));
            setting.RefObjectType = Review.TABLE_NAME;
            setting.RefObjectId = review.ObjectId;
            setting.EntryName = Settings.EMAIL_OPTIONS;
            setting.StringParam1 = Settings.EMAIL_REVIEW_OVERDUE;
            setting.UpdateInDb(trans);

        }

        /// <summary>
        /// The caller chooses the expected count bounds, which ListSettings enforces.
        /// </summary>
        public virtual IList<BusinessObjects.Settings> ListDocumentLinkSettings(RdbTransaction trans, int documentId, string compareType, int minExpected, int maxExpected)
        {
            SettingsDTO param = new SettingsDTO();
            param.RefObjectType = Document.TABLE_NAME;
            param.RefObjectId = documentId;
            param.EntryName = Settings.COMPARE_LINK;
            param.StringParam1 = compareType;
            return this.ListSettings(trans, null, param, minExpected, maxExpected, null);
        }

        public virtual BusinessObjects.Settings GetDocumentLinkSettings(RdbTransaction trans, int documentId, string compareType)
        {
            // Asks for 0 to 1 rows, so two links of the same compare type raise an exception
            // rather than returning the first.
            IList<BusinessObjects.Settings> docCompareLinks = ListDocumentLinkSettings(trans, documentId, compareType, 0, 1);
            if (docCompareLinks.Count == 0)
            {
                return null;
            }
            return docCompareLinks[0];
        }

        public IList<BusinessObjects.Settings> ListReviewActivity(RdbTransaction trans, LoginContext loginContext, int participantId)
        {
            // Participant id 0 returns an empty list with no query and no permission check.
            if (participantId == 0)
                return new List<BusinessObjects.Settings>();

            SettingsDTO param = new SettingsDTO();

            param.RefObjectType = Participant.TABLE_NAME;
            param.RefObjectId = participantId;
            param.EntryName = Settings.REVIEW_ACTIVITY;

            // Ordered newest first by DateParam1, which UpdateReviewActivity relies on for its
            // index 0 and last-index lookups.
            return ListSettings(trans, loginContext, param, 0, -1, new DataAccess.OrderByElement[] { new OrderByElement(Settings.DATE_PARAM_1, OrderByElement.Direction.DESCENDING) });
        }

        public void DeleteSettings(RdbTransaction trans,string refObjectType, int refObjectId, string entryName, LoginContext loginContext)
        {
            // Write permission on the reference object is checked before anything is read; a null
            // entryName adds no filter, so every entry of that object is deleted.
            PermissionUtils.CheckSettingsPermission(_bsMgr, trans, loginContext, refObjectType,
                                                    refObjectId, true, null);

            SettingsDTO param = new SettingsDTO();
            param.RefObjectType = refObjectType;
            param.RefObjectId = refObjectId;
            param.EntryName = entryName;

            // Rows are loaded and deleted one at a time so each goes through DeleteFromDb within
            // the caller's transaction.
            IList < BusinessObjects.Settings > list = ListSettings(trans, loginContext, param, 0, -1, null);
            foreach( BusinessObjects.Settings item in list )
            {
                item.DeleteFromDb( trans, loginContext );
            }
        }

        #endregion

        #region "ISettingsManager Members"

        public virtual SettingsDTO[] ListSettings(LoginContext loginContext, SettingsDTO param, int minExpected, int maxExpected)
        {
            var ret = ListSettings(null, loginContext, param, minExpected, maxExpected, null);
            return BusinessObjectManager.BusinessObjectsToDtos<SettingsDTO>(ret).ToArray();
        }

        public virtual SettingsDTO[] ListSettings(RdbTransaction trans, LoginContext loginContext, SettingsDTO param, int minExpected, int maxExpected)
        {
            var ret = ListSettings(trans, loginContext, param, minExpected, maxExpected, null);
            return BusinessObjectManager.BusinessObjectsToDtos<SettingsDTO>(ret).ToArray();
        }

        // Do not run ListSettings, just insert or update Navigation Panel Settings if needed.
        public void SaveNavigationPanelSettings(LoginContext loginContext, SettingsDTO dto)
        {
            // Lock is held for the whole insert-or-update, so two calls in this process cannot
            // both reach the INSERT for the same subject.
            lock (_locker)
            {
                // Get a transaction
                RdbTransaction trans = _bsMgr.RdbManager.GetTransaction(loginContext);

                try
                {
                    int rows;

                    PermissionUtils.CheckSettingsPermission(_bsMgr, trans, loginContext, BusinessObjects.Subject.TABLE_NAME,
                                                            dto.RefObjectId, true, null);

                    // Get a new Object id
                    int objectId = NextSettingsObjectId();
                    string quotedtRefObjectType = _bsMgr.RdbManager.AddQuotes(BusinessObjects.Subject.TABLE_NAME);
                    string quotedtEntryName = _bsMgr.RdbManager.AddQuotes(BusinessObjects.Settings.NAVIGAION_PANEL);
                    string quotedStringParam1 = _bsMgr.RdbManager.AddQuotes(dto.StringParam1);

                    StringBuilder sqlInsert = new StringBuilder();
                    sqlInsert.Append(" INSERT INTO T_Settings (ObjectId, RefObjectType, RefObjectId, EntryName, StringParam1, IntParam1) ");
                    // INSERT ... SELECT writes a row only when the subject exists and has no
                    // navigation panel setting yet; the LEFT JOIN yields one row per setting
                    // referencing the subject id, and DISTINCT collapses them to one insert.
                    sqlInsert.Append(string.Format(" SELECT DISTINCT {0}, {1}, {2}, {3}, {4}, {5} ", objectId, quotedtRefObjectType, dto.RefObjectId, quotedtEntryName, quotedStringParam1, dto.IntParam1));
                    sqlInsert.Append(" FROM T_Subject subj LEFT JOIN T_Settings s1 ON s1.RefObjectId=subj.ObjectId ");
                    sqlInsert.Append(string.Format(" WHERE subj.ObjectId={0} AND NOT EXISTS ", dto.RefObjectId));
                    sqlInsert.Append(" (SELECT 1 FROM T_Settings s2 ");
                    sqlInsert.Append(string.Format(" WHERE s2.RefObjectType={0} AND s2.EntryName={1} AND s2.RefObjectId={2})", quotedtRefObjectType, quotedtEntryName, dto.RefObjectId));

                    log.Debug(string.Format("SaveNavigationPanelSettings - cmdInsert = {0}", sqlInsert));

                    // Insert
                    rows = _bsMgr.RdbManager.UpdateRows(trans, sqlInsert.ToString());

                    // Zero inserted rows means the setting already existed (or the subject is
                    // missing); the UPDATE then changes the existing row or matches nothing.
                    if (rows == 0)
                    {
                        // Update
                        string sqlUpdate = string.Format("UPDATE T_Settings SET StringParam1={0}, IntParam1={1} WHERE RefObjectType={2} AND EntryName={3} AND RefObjectId={4}"
                            , quotedStringParam1, dto.IntParam1, quotedtRefObjectType, quotedtEntryName, dto.RefObjectId);
                        log.Debug("SaveNavigationPanelSettings - cmdUpdate = " + sqlUpdate);

                        _bsMgr.RdbManager.UpdateRows(trans, sqlUpdate);
                    }

                    // Reached only when no step threw; finally closes the transaction either way.
                    _bsMgr.RdbManager.CommitTransaction(trans);
                }
                finally
                {
                    _bsMgr.RdbManager.CloseTransaction(trans);
                }
            }
        }

        public virtual void SaveSettings(LoginContext loginContext, SettingsDTO dto)
        {
            SaveSettings(loginContext, new SettingsDTO[] { dto }, false);
        }

        /// <summary>
        /// Opens its own transaction; the settings are locked before the save so both steps run in
        /// it, and the commit happens only when both succeed.
        /// </summary>
        public void SaveSettings(LoginContext loginContext, SettingsDTO[] dtos, bool replaceAll)
        {
            RdbTransaction trans = _bsMgr.RdbManager.GetTransaction(loginContext);
            try
            {
                // The no-op updates in LockSettings make the transaction hold locks on the
                // matching rows before they are read and changed.
                LockSettings(trans, dtos);
                SaveSettings(trans, loginContext, dtos, replaceAll);
                _bsMgr.RdbManager.CommitTransaction(trans);
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(trans);
            }
        }

        /// <summary>
        /// A business object is created only to take its freshly allocated id; the object itself is
        /// not saved here.
        /// </summary>
        private int NextSettingsObjectId()
        {
            BusinessObjects.Settings settings = (BusinessObjects.Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(BusinessObjects.Settings));
            return settings.ObjectId;
        }

        /// <summary>
        /// With replaceAll, the reference and entry of the first DTO select the existing rows, so
        /// every DTO is expected to share them, and an empty array fails on dtos[0]; without
        /// replaceAll an empty array does nothing.
        /// </summary>
        public virtual void SaveSettings( RdbTransaction trans, LoginContext loginContext, SettingsDTO[] dtos, bool replaceAll )
		{
            HashSet<string> permissionCheckedTypes = new HashSet<string>(); 

            Hashtable existSettingsList = null;
			if( replaceAll )
			{
				// Get all existing settings
				SettingsDTO param = new SettingsDTO();
				param.RefObjectType = dtos[ 0 ].RefObjectType;
				param.RefObjectId = dtos[ 0 ].RefObjectId;
				param.EntryName = dtos[ 0 ].EntryName;

                IList<BusinessObjects.Settings> existing = ListSettings(trans, null, param, 0, -1, null);
				existSettingsList = new Hashtable();
				foreach( BusinessObjects.Settings setBo in existing )
					existSettingsList[ setBo.ObjectId ] = setBo;
			}

			foreach( SettingsDTO dto in dtos )
			{
				BusinessObjects.Settings settings;

				// Only a new row (ObjectId 0) takes reference type, id and entry name from the
				// DTO; existing rows keep their stored reference fields.
				if( dto.ObjectId == 0 )
				{
					settings = ( BusinessObjects.Settings ) _bsMgr.BusinessObjectManager.CreateBusinessObject( typeof( BusinessObjects.Settings ) );

					settings.RefObjectType = dto.RefObjectType;
					settings.RefObjectId = dto.RefObjectId;
					settings.EntryName = dto.EntryName;
				}
				else
				{
					if( replaceAll )
					{
						// The matched row is taken out of the map, so whatever remains after the
						// loop was not resubmitted and gets deleted. An id that was not among the
						// existing rows yields null here.
						settings = ( BusinessObjects.Settings ) existSettingsList[ dto.ObjectId ];
						existSettingsList.Remove( dto.ObjectId );
					}
					else
					{
						settings = ( BusinessObjects.Settings ) _bsMgr.BusinessObjectManager.GetBusinessObject( trans, typeof( BusinessObjects.Settings ), dto.ObjectId );
					}
				}

				// Only the parameter fields are copied from the DTO; reference fields are left as
				// loaded.
				settings.IntParam1 = dto.IntParam1;
				settings.IntParam2 = dto.IntParam2;
				settings.StringParam1 = dto.StringParam1;
				settings.StringParam2 = dto.StringParam2;
				settings.DateParam1 = dto.DateParam1;
				settings.DateParam2 = dto.DateParam2;
				settings.TextParam1 = dto.TextParam1;

				// Write permission is checked on the row's reference after its fields are set and
				// before it is written.
				PermissionUtils.CheckSettingsPermission( _bsMgr, trans, loginContext, settings.RefObjectType, 
                    settings.RefObjectId, true, permissionCheckedTypes);
				settings.UpdateInDb( trans );
				// A new setting's id is handed back to the caller's DTO.
				dto.ObjectId = settings.ObjectId;
			}

			if( replaceAll )
			{
				// Each leftover existing row is permission-checked and deleted in the same
				// transaction.
				foreach( BusinessObjects.Settings deleteSet in existSettingsList.Values )
				{
					PermissionUtils.CheckSettingsPermission(_bsMgr, trans, loginContext, deleteSet.RefObjectType,
                        deleteSet.RefObjectId, true, permissionCheckedTypes);
                    deleteSet.DeleteFromDb( trans, loginContext );
				}
			}
		}

        public void DeleteSettings(LoginContext loginContext, int objectId)
        {
            // Load, check write permission on the row's reference, then delete, all without a
            // transaction.
            BusinessObjects.Settings settings = (BusinessObjects.Settings)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(BusinessObjects.Settings), objectId);
            PermissionUtils.CheckSettingsPermission(_bsMgr, null, loginContext, settings.RefObjectType, settings.RefObjectId, true, null);
            settings.DeleteFromDb(null, loginContext);
        }

        public int DeleteSettings(LoginContext loginContext, int[] objectId)
        {
            // Null or empty input returns 0 without touching the database; otherwise the result is
            // the number of rows the DELETE removed.
            if (objectId == null || objectId.Length == 0)
                return 0;
            foreach (int id in objectId)
            {
                BusinessObjects.Settings settings = (BusinessObjects.Settings)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(BusinessObjects.Settings), id);
                if (settings != null)
                    PermissionUtils.CheckSettingsPermission(_bsMgr, null, loginContext, settings.RefObjectType, settings.RefObjectId, true, null);
            }
            // All ids go into one statement, e.g. { 4, 9 } gives "... WHERE ObjectId IN (4,9)".
            string whereSql = "DELETE FROM T_Settings WHERE ObjectId IN (" + string.Join(",", objectId) + ")";
            return _rdbMgr.UpdateRows(null, whereSql);
        }

		private void LockSettings( RdbTransaction trans, SettingsDTO[] settingsDtos )
		{
			foreach( SettingsDTO dto in settingsDtos )
			{
				// SET col=col changes nothing; it only touches the rows matching each DTO's
				// reference and entry name, e.g. RefObjectId 12, type 'Review', entry 'X'.
				string whereSql = string.Format( "UPDATE T_{0} SET {1}={1} WHERE {1}={2} AND {3}={4} AND {5}={6}", Settings.TABLE_NAME,
						 Settings.REF_OBJECT_ID, dto.RefObjectId, Settings.REF_OBJECT_TYPE, _rdbMgr.AddQuotes( dto.RefObjectType ), Settings.ENTRY_NAME, _rdbMgr.AddQuotes( dto.EntryName ) );

				_rdbMgr.UpdateRows( trans, whereSql );
			}
		}

        public void DeleteSettings(LoginContext loginContext, string refObjectType, int refObjectId, string entryName)
        {
            // Own transaction: the rows are deleted together and committed only if every delete
            // succeeds.
            RdbTransaction trans = _bsMgr.RdbManager.GetTransaction(loginContext);
            try
            {
                DeleteSettings( trans, refObjectType, refObjectId, entryName, loginContext);
                _bsMgr.RdbManager.CommitTransaction(trans);
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(trans);
            }
        }

        #endregion

        #region "IReviewActivityManager Members"

        public SettingsDTO[] ListReviewActivity(LoginContext loginContext, int participantId)
        {
            return BusinessObjectManager.BusinessObjectsToDtos<SettingsDTO>(ListReviewActivity(null, loginContext, participantId)).ToArray();

        }

        public void UpdateReviewActivity(LoginContext loginContext, int participantId, int activityType, DateTime dateTime)
        {
            // Write permission on the participant is checked before the activity list is read.
            PermissionUtils.CheckSettingsPermission(_bsMgr, null, loginContext, Participant.TABLE_NAME, participantId,
                                                    true, null);

            IList<BusinessObjects.Settings> activityList = ListReviewActivity(null, loginContext, participantId);

            // The list is newest first, so index 0 is the latest activity. Example: timeout 5
            // minutes, last activity 10:00; a report at 10:04 is ignored, one at 10:06 is
            // recorded.
            if (activityList.Count > 0 && activityList[0].DateParam1.AddMinutes(_reviewActivityTimeout) > dateTime)
            {
                return;
            }

            BusinessObjects.Settings settings;

            // Below the length limit a new row is added; otherwise the last row, the oldest by
            // DateParam1, is overwritten and becomes the newest. Example: with length 3 and rows
            // at 9:00, 9:10 and 9:20, a 9:30 report replaces the 9:00 row.
            if (activityList.Count < _reviewActivityLength)
            {
                settings = (BusinessObjects.Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(
                    typeof(BusinessObjects.Settings));

                settings.RefObjectType = Participant.TABLE_NAME;
                settings.RefObjectId = participantId;
                settings.EntryName = Settings.REVIEW_ACTIVITY;
            }
            else
            {
                settings = activityList[activityList.Count - 1];                
            }

            settings.IntParam1 = activityType;
            settings.DateParam1 = dateTime;

            // Saved without a transaction, so the row is written at once on its own.
            settings.UpdateInDb();
        }

        #endregion

        public SettingsDTO[] ListEmailOptions(LoginContext loginContext, int reviewId)
        {
            return BusinessObjectManager.BusinessObjectsToDtos<SettingsDTO>(ListEmailOptions(null, loginContext, reviewId)).ToArray();
        }
    }
}
