/*
 * Loads, validates, saves and polices license records kept as business objects. Reads go through
 * an expiring in-memory DTO cache and a pinned root record; saves either verify and store a signed
 * master XML or rebuild unsigned XML for a sublicense. Consumption is derived from SQL over
 * workgroup membership and review participation: roles become permission flags, flags become
 * levels, and levels are compared with allocated counts. A periodic check, serialized by
 * lock(this) and an in-progress flag, rebuilds the shared blacklist, warning list and grace-period
 * start dates that the Check and IsLicenseFileInBlacklist entry points then read.
 */
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Selnomex.Tara.BusinessServices.Licensing
{
    /// <summary>
    /// All state lives in instance fields, so the blacklist, warnings, grace dates and DTO cache
    /// last only as long as the instance that owns them and are seen by every caller sharing it.
    /// </summary>
    public class LicenseFileManager : ILicenseFileManager
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// RSA public key in .NET XML key format; GetSignatureVerifiedError passes it to
        /// XmlUtils.VerifySignature to check the signature embedded in a master license's XML.
        /// </summary>
        private const string _publicKey = "<RSAKeyValue><Modulus>sKm6WGSIJ2jSSCHrDK5DhKzDDdkeVe976QGTXxrxh4f5AtinY7MgAtsqtmlisGo+WBjuYIVOifa/RuE0LESPCMdRDEivOuHC1l9byAn5CgzVu79/5j+RyeWYiYX+ga35dbti50EgZGM5oRxtNNbnCCZj0lGVdk+87Y+R1feawWM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Filled the first time GetLicenseFile loads id 1 and not reset anywhere in this class, so
        /// every later read of id 1 returns this same object, whatever transaction is passed.
        /// </summary>
        private BusinessObjects.LicenseFile _rootLicenseFile;

        BSManager _bsMgr;

        /// <summary>
        /// Starting at MinValue makes the interval test in CheckAllLicensePeriodic pass on the very
        /// first call, even without forceCheck.
        /// </summary>
        private DateTime _lastLicenseCheck = DateTime.MinValue;
        /// <summary>
        /// One hour between unforced runs of CheckAllLicensePeriodic.
        /// </summary>
        private readonly TimeSpan _licenseCheckInterval = new TimeSpan(1, 0, 0);
        /// <summary>
        /// Seven days: a license over its counts keeps working until its recorded grace start date
        /// plus this span has passed.
        /// </summary>
        private readonly TimeSpan _gracePeriod = new TimeSpan(7, 0, 0, 0);
        /// <summary>
        /// Thirty minutes: GetCachedDto rebuilds a cached DTO once its stored time plus this span
        /// is earlier than now.
        /// </summary>
        private readonly TimeSpan _cachePeriod = new TimeSpan(0, 30, 0);

        /// <summary>
        /// lock(this) is reentrant, so this flag is what makes a nested call on the same thread
        /// return at once; a call from another thread blocks on the lock and finds the flag cleared
        /// by the time it gets in.
        /// </summary>
        private bool _licenseCheckInProgress = false;
        /// <summary>
        /// License id to the moment its grace period began; entries are added and removed by
        /// ProcessGracePeriod and pruned by UpdateLicenseGracePeriod.
        /// </summary>
        private Dictionary<int, DateTime> _gracePeriodStartDates = new Dictionary<int, DateTime>();
        /// <summary>
        /// License id to a warning-level error (count within 10% of its limit); maintained by
        /// GetAllLicenseBlacklist through UpdateWarningList and read by ProcessLicenseThresholdList
        /// to send notices.
        /// </summary>
        private Dictionary<int, LicenseFileError> _thresholdExceededLicenses = new Dictionary<int, LicenseFileError>();
        /// <summary>
        /// License id to the error that makes it unusable; CheckLicenseBlacklist throws from these
        /// entries and GetLicenseFileBlacklistRemarks turns them into text.
        /// </summary>
        private Dictionary<int, LicenseFileError> _licenseFileBlacklist = new Dictionary<int, LicenseFileError>();
        /// <summary>
        /// Besides holding DTOs by license id, this dictionary is the lock object that guards both
        /// cache dictionaries.
        /// </summary>
        private Dictionary<int, LicenseFileDTO> _licenseFileDtoCache = new Dictionary<int, LicenseFileDTO>();
        /// <summary>
        /// Time each cached DTO was stored; kept in step with the DTO cache, since RemoveCachedDto
        /// removes from both together.
        /// </summary>
        private Dictionary<int, DateTime> _licenseFileDtoCacheTime = new Dictionary<int, DateTime>();

        /// <summary>
        /// Maps a count's LicenseType to the permission type passed to the authorization manager; a
        /// LicenseType other than these two keys makes every lookup of it throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> _permissionTypeLookup = new Dictionary<string, string>
        {
            { "Active", "Review" },
            { "Named", "Workgroup" }
        };

        /// <summary>
        /// Maps the permission flag that decides a subject's level to the level name used in
        /// license counts.
        /// </summary>
        private Dictionary<string, string> _licenseLevelLookup = new Dictionary<string, string>
        {
            { "DOREVIEW", "Standard" },
            { "CONTRIBUTE", "Enhanced" },
            { "AUTHOR", "Power" },
            { "GENERATEDOCUMENT", "Compose"}
        };

        /// <summary>
        /// Exact version strings GetSupportedVersionError accepts; GetErrorMessage lists them when
        /// a version is rejected.
        /// </summary>
        public List<string> SupportedLicenseVersions = new List<string>
        {
            "7.2"
        };

        /// <summary>
        /// Ranks used only by CompareLicenseLevel; Standard &lt; Enhanced &lt; Power, and Compose
        /// is ranked lowest even though it is counted on its own, not as part of that ladder.
        /// </summary>
        Dictionary<string, int> licenseLevelValue = new Dictionary<string, int>()
        {
            { "Standard", 2 },
            { "Enhanced", 3 },
            { "Power", 4 },
            { "Compose", 1 }
        };

        /// <summary>
        /// Stores the manager only; no loading or checking happens here.
        /// </summary>
        public LicenseFileManager(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        /// <summary>
        /// In offline mode neither step runs. Otherwise the root file is copied into the database
        /// first, so the forced check that follows validates the freshly stored root.
        /// </summary>
        public LicenseFileManager(BSManager bsMgr, bool autoCopyRootLicense, bool checkLicense) : this(bsMgr)
        {
            if (!_bsMgr.IsInOfflineMode())
            {
                if (autoCopyRootLicense)
                {
                    // The path is joined with a forward slash onto ConfigDir.
                    string licenseLocation = _bsMgr.ConfigDir + "/license.xml";

                    // Saves the file as license object 1 for workgroup 1; SaveMasterLicenseFileXml
                    // rejects any other pairing involving either id.
                    TransferLicenseFileToDatabase(licenseLocation, 1);
                }

                if (checkLicense)
                {
                    // Forced check without grace periods or threshold notices; a null transaction
                    // lets the DTOs read here enter the cache.
                    CheckAllLicensePeriodic(null, false, true, false);
                }
            }
        }

        /// <summary>
        /// The status holds references to the live dictionaries, not copies, so a caller sees later
        /// changes and any change the caller makes reaches this manager.
        /// </summary>
        public LicenseFileManagerStatus GetStatus()
        {
            LicenseFileManagerStatus status = new LicenseFileManagerStatus();
            status.GracePeriodStartDates = _gracePeriodStartDates;
            status.LastLicenseCheck = _lastLicenseCheck;
            status.LicenseFileBlacklist = _licenseFileBlacklist;
            status.ThresholdExceededLicenses = _thresholdExceededLicenses;

            return status;
        }

        /// <summary>
        /// Id 1 is served from _rootLicenseFile once loaded; other ids always go to the business
        /// object manager. The result may be null, and GetLicenseFileDto checks for that.
        /// </summary>
        public BusinessObjects.LicenseFile GetLicenseFile(RdbTransaction transaction, int licenseFileId)
        {
            if (licenseFileId == 1)
            {
                if (_rootLicenseFile != null)
                {
                    return _rootLicenseFile;
                }
            }

            BusinessObjects.LicenseFile licenseFile = (BusinessObjects.LicenseFile) _bsMgr.BusinessObjectManager.GetBusinessObject(transaction, typeof(BusinessObjects.LicenseFile), licenseFileId);

            // If the load of id 1 returned null, null is stored and the next call for id 1 loads
            // again, because only a non-null value short-circuits above.
            if (licenseFileId == 1)
            {
                _rootLicenseFile = licenseFile;
            }

            return licenseFile;
        }

        public BusinessObjects.LicenseFile GetRootLicenseFile(RdbTransaction transaction)
        {
            return GetLicenseFile(transaction, 1);
        }

        /// <summary>
        /// True only between the start of a grace period and its removal by ProcessGracePeriod,
        /// UpdateLicenseGracePeriod or deletion.
        /// </summary>
        public bool IsLicenseFileInGracePeriod(int licenseFileId)
        {
            return _gracePeriodStartDates.ContainsKey(licenseFileId);
        }

        /// <summary>
        /// Uses its own transaction. If loading the file or the save throws, the commit is skipped,
        /// the finally block still closes the transaction, and the exception reaches the
        /// constructor.
        /// </summary>
        private void TransferLicenseFileToDatabase(string fileLocation, int objectId)
        {
            RdbTransaction tran = _bsMgr.RdbManager.GetTransaction();
            XmlDocument licenseXmlDoc = new XmlDocument();
            try
            {
                licenseXmlDoc.Load(fileLocation);
                // OuterXml re-serializes the loaded document; SaveMasterLicenseFileXml then checks
                // its signature, so the stored text must still verify.
                SaveMasterLicenseFileXml(tran, 1, licenseXmlDoc.OuterXml, 1);

                _bsMgr.RdbManager.CommitTransaction(tran);
                log.Info("LicenseFileManager: TransferLicenseFileToDatabase: Save Root License Success");
            }
            finally
            {
                _bsMgr.RdbManager.CloseTransaction(tran);
            }
        }

        /// <summary>
        /// Follows ParentLicenseFileId upward until a record with parent 0. For example, 7 with
        /// parent 3, 3 with parent 1 and 1 with parent 0 returns the DTO of 1. This relies on every
        /// id in the chain resolving to a DTO and on the chain ending at 0.
        /// </summary>
        public LicenseFileDTO GetMasterLicenseFileDtoForSublicense(RdbTransaction transaction, int sublicenseFileId)
        {
            LicenseFileDTO licFileDto;
            LicenseFileDTO currLicenseFileDto = GetLicenseFileDto(transaction, sublicenseFileId);

            if (currLicenseFileDto.ParentLicenseFileId != 0)
            {
                licFileDto = GetMasterLicenseFileDtoForSublicense(transaction, currLicenseFileDto.ParentLicenseFileId);
            }
            else // Current is master
            {
                licFileDto = currLicenseFileDto;
            }

            return licFileDto;
        }

        /// <summary>
        /// Like GetMasterLicenseFileDtoForSublicense, but it also stops at a record whose parent is
        /// 1. For the chain 7 to 3 to 1 it returns 3; for the root itself (parent 0) it returns the
        /// root.
        /// </summary>
        public LicenseFileDTO GetMasterLicenseFileDtoOrTopLevelSublicenseFileDtoForSublicense(RdbTransaction transaction, int sublicenseFileId)
        {
            LicenseFileDTO licFileDto;
            LicenseFileDTO currLicenseFileDto = GetLicenseFileDto(transaction, sublicenseFileId);

            if (currLicenseFileDto.ParentLicenseFileId != 0 && currLicenseFileDto.ParentLicenseFileId != 1)
            {
                licFileDto = GetMasterLicenseFileDtoOrTopLevelSublicenseFileDtoForSublicense(transaction, currLicenseFileDto.ParentLicenseFileId);
            }
            else // Current is master or top-level sublicense
            {
                licFileDto = currLicenseFileDto;
            }

            return licFileDto;
        }

        /// <summary>
        /// Under the cache lock, evicts an entry older than _cachePeriod, then either returns the
        /// cached DTO or builds one with GetDto. When doNotCache is true (callers pass it when a
        /// transaction is given), a cached DTO is still returned if present, but a newly built one
        /// is not stored. Example: stored at minute 0 and read at minute 31, 0 plus 30 is earlier
        /// than 31, so the DTO is rebuilt.
        /// </summary>
        private LicenseFileDTO GetCachedDto(BusinessObjects.LicenseFile licenseFile, bool doNotCache)
        {
            LicenseFileDTO licenseFileDto = null;
            lock (_licenseFileDtoCache)
            {
                if (_licenseFileDtoCache.ContainsKey(licenseFile.ObjectId) &&
                    (_licenseFileDtoCacheTime[licenseFile.ObjectId].Add(_cachePeriod) < DateTime.Now))
                {
                    // RemoveCachedDto takes the same lock, which the current thread already holds,
                    // so the nested lock does not block.
                    RemoveCachedDto(licenseFile.ObjectId);
                }

                if (!_licenseFileDtoCache.ContainsKey(licenseFile.ObjectId))
                {
                    if (!_licenseFileDtoCache.ContainsKey(licenseFile.ObjectId)) // check again after obtain lock
                    {
                        licenseFileDto = (LicenseFileDTO)licenseFile.GetDto();

                        if (!doNotCache)
                        {
                            _licenseFileDtoCache[licenseFile.ObjectId] = licenseFileDto;
                            _licenseFileDtoCacheTime[licenseFile.ObjectId] = DateTime.Now;
                        }
                    }
                }
                else
                {
                    licenseFileDto = _licenseFileDtoCache[licenseFile.ObjectId];
                }
            }

            return licenseFileDto;
        }

        /// <summary>
        /// Removes from both dictionaries under one lock so a DTO never stays without its
        /// timestamp, which GetCachedDto indexes unguarded.
        /// </summary>
        private void RemoveCachedDto(int licenseFileId)
        {
            lock (_licenseFileDtoCache)
            {
                if (_licenseFileDtoCache.ContainsKey(licenseFileId))
                {
                    _licenseFileDtoCache.Remove(licenseFileId);
                    _licenseFileDtoCacheTime.Remove(licenseFileId);
                }
            }
        }

        /// <summary>
        /// Returns null when no business object exists for the id; callers such as
        /// CheckHasLicenseCountExceeded then fail on the null.
        /// </summary>
        public LicenseFileDTO GetLicenseFileDto(RdbTransaction transaction, int licenseFileId)
        {
            LicenseFileDTO licenseFileDto = null;

            BusinessObjects.LicenseFile licenseFile = GetLicenseFile(transaction, licenseFileId);

            if ((licenseFile != null))
            {
                licenseFileDto = GetCachedDto(licenseFile, transaction != null);
            }

            return licenseFileDto;
        }

        /// <summary>
        /// Parses XML into a DTO through a blank in-memory object with id 0; nothing is saved,
        /// cached or signature-checked.
        /// </summary>
        public LicenseFileDTO ExtractLicenseFileFromXml(string licenseDetailXml)
        {
            BusinessObjects.LicenseFile tempLicenseFile = (BusinessObjects.LicenseFile)_bsMgr.BusinessObjectManager.MakeBlankBusinessObject(typeof(BusinessObjects.LicenseFile), 0);

            tempLicenseFile.LicenseDetailsXml = licenseDetailXml;

            return (LicenseFileDTO)tempLicenseFile.GetDto();
        }

        /// <summary>
        /// Goes through GetRootLicenseFile, so the pinned root object is the source; the root
        /// record must exist, because GetCachedDto reads its ObjectId.
        /// </summary>
        public LicenseFileDTO GetRootLicenseFileDto(RdbTransaction transaction)
        {
            return GetCachedDto(GetRootLicenseFile(transaction), transaction != null);
        }

        /// <summary>
        /// Direct children only: the filter matches ParentLicenseFileId equal to the given id, so
        /// grandchildren are not returned.
        /// </summary>
        public List<BusinessObjects.LicenseFile> GetAllSublicenseFiles(RdbTransaction transaction, int masterLicenseFileId)
        {
            StringBuilder sb = new StringBuilder();

            // The id is an int, so the text appended to the where clause is always numeric.
            sb.Append("ParentLicenseFileId").Append(" = ").Append(masterLicenseFileId);

            return GetAllLicenseFilesUsingWhere(transaction, sb.ToString());
        }

        public List<BusinessObjects.LicenseFile> GetLicenseFiles(RdbTransaction transaction, int[] licenseFileIds)
        {
            StringBuilder sb = new StringBuilder();
            // The IN list text comes from the RdbManager helper.
            sb.Append("ObjectId").Append(" in ").Append(_bsMgr.RdbManager.MakeInClause(licenseFileIds));

            return GetAllLicenseFilesUsingWhere(transaction, sb.ToString());
        }

        public List<LicenseFileDTO> GetLicenseFileDtos(RdbTransaction transaction, int[] licenseFileIds)
        {
            return ObjectListToDtoList(GetLicenseFiles(transaction, licenseFileIds), transaction != null);
        }

        /// <summary>
        /// With getOnlyPurgeableLicenses false, every license whose end date has passed is
        /// returned. Otherwise a license's ExpiryPurgePeriod days are added as a delay: period 30
        /// with an end date 10 days ago gives a cutoff 30 days ago, so it is excluded; an end date
        /// 40 days ago is included.
        /// </summary>
        public List<LicenseFileDTO> GetExpiredLicenseFileDtos(RdbTransaction transaction, bool getOnlyPurgeableLicenses)
        {
            List<LicenseFileDTO> purgeableLicenses = new List<LicenseFileDTO>();
            List<LicenseFileDTO> allLicenses = GetAllLicenseFileDtos(transaction);

            foreach (LicenseFileDTO licenseDto in allLicenses)
            {
                // A ParseDateInternal result of MinValue is treated as having no end date, and
                // such licenses are never returned.
                DateTime endDate = SharedUtils.ParseDateInternal(licenseDto.EndDate);

                if (endDate != DateTime.MinValue) // has an end date
                {
                    int expiryPurgePeriod = licenseDto.ExpiryPurgePeriod; // -1 means purge is not applicable, 0 means always purge
                    if (!getOnlyPurgeableLicenses)
                    {
                        expiryPurgePeriod = 0;
                    }

                    if (expiryPurgePeriod > -1)
                    {
                        // Moving now back by the period and comparing it with the end date is the
                        // same as asking whether end date plus period is already past.
                        DateTime currentDate = DateTime.Now.AddDays(Convert.ToDouble(-expiryPurgePeriod));

                        if (endDate < currentDate)
                        {
                            purgeableLicenses.Add(licenseDto);
                        }
                    }
                }
            }

            return purgeableLicenses;
        }

        public List<BusinessObjects.LicenseFile> GetAllLicenseFiles(RdbTransaction transaction)
        {
            return GetAllLicenseFilesUsingWhere(transaction, null);
        }

        /// <summary>
        /// Masters are records whose parent column is 0 or NULL.
        /// </summary>
        public List<BusinessObjects.LicenseFile> GetAllMasterLicenseFiles(RdbTransaction transaction)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("ParentLicenseFileId").Append(" = ").Append(0);
            sb.Append(" OR ").Append("ParentLicenseFileId").Append(" IS NULL");

            return GetAllLicenseFilesUsingWhere(transaction, sb.ToString());
        }

        /// <summary>
        /// A null where clause returns every record. Objects are built straight from records with
        /// init, so this path neither reads nor fills the pinned root object.
        /// </summary>
        private List<BusinessObjects.LicenseFile> GetAllLicenseFilesUsingWhere(RdbTransaction transaction, string whereClause)
        {
            List<BusinessObjects.LicenseFile> licenseFiles = new List<BusinessObjects.LicenseFile>();

            IList<DataRecord> recordList = _bsMgr.DataStore.GetRecordList(transaction, "LicenseFile", whereClause);

            foreach (DataRecord rec in recordList)
            {
                BusinessObjects.LicenseFile bObject = new BusinessObjects.LicenseFile();
                bObject.init(_bsMgr.BusinessObjectManager, rec);
                licenseFiles.Add(bObject);
            }

            return licenseFiles;
        }

        /// <summary>
        /// Sums the allocations of direct sublicenses per level. The result always has the four
        /// level entries, each a new DTO, and it carries the last LicenseType seen for that level.
        /// </summary>
        public List<LicenseCountDTO> GetAllSuballocations(RdbTransaction transaction, int parentLicenseFileId)
        {
            List<LicenseFileDTO> allSublicenseDtos = GetAllSublicenseFileDtos(transaction, parentLicenseFileId);
            Dictionary<string, LicenseCountDTO> consolidatedLicenseCountDtoDictionary = GetConsolidatedByLevelLicenseFileAllocations(allSublicenseDtos);
            List<LicenseCountDTO> suballocation = new List<LicenseCountDTO>();

            foreach (KeyValuePair<string, LicenseCountDTO> licenseCountDtoItem in consolidatedLicenseCountDtoDictionary)
            {
                LicenseCountDTO licenseCountDto = licenseCountDtoItem.Value;
                suballocation.Add(new LicenseCountDTO() { Level = licenseCountDtoItem.Key, LicenseType = licenseCountDto.LicenseType, LicenseCount = licenseCountDto.LicenseCount });
            }

            return suballocation;
        }

        /// <summary>
        /// Starts with zeroed entries for the four levels. Negative counts add nothing, and a Level
        /// outside the four throws KeyNotFoundException. Example: child A with Power 5 and child B
        /// with Power -1 give Power 5.
        /// </summary>
        private Dictionary<string, LicenseCountDTO> GetConsolidatedByLevelLicenseFileAllocations(List<LicenseFileDTO> licenses)
        {
            Dictionary<string, LicenseCountDTO> licenseCountDictionary = new Dictionary<string, LicenseCountDTO>();

            licenseCountDictionary["Standard"] = new LicenseCountDTO() { Level = "Standard" };
            licenseCountDictionary["Enhanced"] = new LicenseCountDTO() { Level = "Enhanced" };
            licenseCountDictionary["Power"] = new LicenseCountDTO() { Level = "Power" };
            licenseCountDictionary["Compose"] = new LicenseCountDTO() { Level = "Compose" };

            foreach (LicenseFileDTO license in licenses)
            {
                foreach (LicenseCountDTO licenseCount in license.LicenseCounts)
                {
                    licenseCountDictionary[licenseCount.Level].LicenseType = licenseCount.LicenseType;
                    licenseCountDictionary[licenseCount.Level].LicenseCount += ZeroIfNegative(licenseCount.LicenseCount);
                }
            }

            return licenseCountDictionary;
        }

        private int ZeroIfNegative(int input)
        {
            return input < 0 ? 0 : input;
        }

        /// <summary>
        /// Convenience overload that throws away the per-subject outputs.
        /// </summary>
        public List<LicenseCountDTO> GetLicenseFileConsumptionCounts(RdbTransaction transaction, int licenseFileId)
        {
            Dictionary<int, string> subjectIdLicenseLevel;
            List<int> subjectHasComposeLicense;
            return GetLicenseFileConsumptionCounts(transaction, licenseFileId, out subjectIdLicenseLevel, out subjectHasComposeLicense);
        }

        /// <summary>
        /// Merges two views of one license: its allocated counts, and what is consumed (users
        /// counted from roles plus allocations handed to sublicenses). Each allocated level takes
        /// its user and sublicense counts from the consumed map and is then removed from it;
        /// consumed levels left over with ActualCount above 0 are appended with an allocation of 0.
        /// The outs report each subject's counted level and who holds Compose.
        /// </summary>
        public List<LicenseCountDTO> GetLicenseFileConsumptionCounts(RdbTransaction transaction, int licenseFileId, out Dictionary<int, string> subjectIdLicenseLevel, out List<int> subjectHasComposeLicense)
        {
            LicenseFileDTO licenseFileDto = GetLicenseFileDto(transaction, licenseFileId); // license counts that the license file is allocated
            Dictionary<string, LicenseCountDTO> licenseCountDictionary = GetConsumedLicenseCounts(transaction, licenseFileDto, out subjectIdLicenseLevel, out subjectHasComposeLicense); // user that is consuming the license count
            var allocatedCounts = new List<LicenseCountDTO>();

            foreach (LicenseCountDTO licenseCount in licenseFileDto.LicenseCounts)
            {
                var consumptionCount = new LicenseCountDTO()
                {
                    Level = licenseCount.Level,
                    LicenseType = licenseCount.LicenseType,
                };
                consumptionCount.LicenseCount = licenseCount.LicenseCount;
                // Every allocated level is in the consumed map, because GetConsumedLicenseCounts
                // builds its map from these same count rows.
                consumptionCount.UserCount = licenseCountDictionary[consumptionCount.Level].UserCount;
                consumptionCount.SublicenseCount = licenseCountDictionary[consumptionCount.Level].SublicenseCount;
                // Removing the level is what lets the next loop find only consumed levels the
                // license does not allocate.
                licenseCountDictionary.Remove(consumptionCount.Level);

                allocatedCounts.Add(consumptionCount);
            }

            // Add licenses that have been consumed but not allocated to the license
            if (licenseCountDictionary.Any())
            {
                foreach (KeyValuePair<string, LicenseCountDTO> licenseCountDictionaryItem in licenseCountDictionary)
                {
                    LicenseCountDTO consumedLicenseCount = licenseCountDictionaryItem.Value;

                    if (consumedLicenseCount.ActualCount > 0)
                    {
                        var additionalLicenseCount = new LicenseCountDTO()
                        {
                            Level = consumedLicenseCount.Level,
                            LicenseType = consumedLicenseCount.LicenseType,
                        };
                        additionalLicenseCount.LicenseCount = 0;
                        additionalLicenseCount.UserCount = consumedLicenseCount.UserCount;
                        additionalLicenseCount.SublicenseCount = consumedLicenseCount.SublicenseCount;

                        allocatedCounts.Add(additionalLicenseCount); // Add license counts that is not allocated to the license
                    }
                }
            }

            // Add remarks
            foreach (LicenseCountDTO licenseCount in allocatedCounts)
            {
                // Remarks are set on the returned DTOs after both loops, so appended rows get them
                // too.
                licenseCount.Remarks = GetLicenseCountRemarks(licenseCount);
            }

            if (log.IsDebugEnabled && allocatedCounts.Count > 0)
            {
                foreach (LicenseCountDTO licenseCount in allocatedCounts)
                {
                    log.Debug(string.Format("LicenseFileManager: GetLicenseFileConsumptionCounts: License Id: {0}, License Level: {1}, License counts: {2}, User counts {3}, Sublicense counts {4}, Actual counts {5}", licenseFileId, licenseCount.Level, licenseCount.LicenseCount, licenseCount.UserCount, licenseCount.SublicenseCount, licenseCount.ActualCount));
                }
            }

            return allocatedCounts;
        }

        /// <summary>
        /// Remarks are non-empty only when BalanceCount is negative; its absolute value is put into
        /// the resource text for that level. Example: Enhanced with BalanceCount -3 formats "3"
        /// into the Enhanced message. Other levels give an empty string.
        /// </summary>
        private string GetLicenseCountRemarks(LicenseCountDTO licenseCountDto)
        {
            string remarks = "";

            if (licenseCountDto.BalanceCount < 0)
            {
                if (licenseCountDto.Level == "Standard")
                {
                    remarks = string.Format(LicenseResource.RequireStandardLic, Math.Abs(licenseCountDto.BalanceCount).ToString());
                }
                else if (licenseCountDto.Level == "Enhanced")
                {
                    remarks = string.Format(LicenseResource.RequireEnhancedLic, Math.Abs(licenseCountDto.BalanceCount).ToString());
                }
                else if (licenseCountDto.Level == "Power")
                {
                    remarks = string.Format(LicenseResource.RequirePowerLic, Math.Abs(licenseCountDto.BalanceCount).ToString());
                }
                else if (licenseCountDto.Level == "Compose")
                {
                    remarks = string.Format(LicenseResource.RequireComposeLic, Math.Abs(licenseCountDto.BalanceCount).ToString());
                }
            }

            return remarks;
        }

        /// <summary>
        /// Throws when any level is over its limit at threshold 0. CreateException returns null for
        /// reasons it does not map, hence the null check before logging and throwing.
        /// </summary>
        public void CheckHasLicenseCountExceeded(RdbTransaction transaction, int licenseFileId)
        {
            LicenseFileDTO licenseFileDto = GetLicenseFileDto(transaction, licenseFileId);
            LicenseFileError licenseFileError = GetLicenseCountExceededError(transaction, licenseFileDto);

            if (licenseFileError.HasError)
            {
                TaraException te = CreateException(licenseFileError);

                if (te != null)
                {
                    log.Error("LicenseFileManager: CheckHasLicenseCountExceeded failed. ", te);
                    throw te;
                }
            }
        }

        /// <summary>
        /// Runs every rule in GetLicenseIntegrityIntactError, in its order, for one license and
        /// throws on the first failure.
        /// </summary>
        public void CheckIsLicenseIntegrityIntact(RdbTransaction transaction, int licenseFileId)
        {
            LicenseFileDTO licenseFileDto = GetLicenseFileDto(transaction, licenseFileId);
            LicenseFileError licenseFileError = GetLicenseIntegrityIntactError(transaction, licenseFileDto);

            if (licenseFileError.HasError)
            {
                throw CreateException(licenseFileError);
            }
        }

        /// <summary>
        /// Checks the license against its direct parent only, using the feature, end-date,
        /// evaluation and license-type rules of IsParentChildLicenseRelationshipIntegrityIntact.
        /// </summary>
        public void CheckIsParentChildLicenseRelationshipIntegrityIntact(RdbTransaction transaction, int licenseFileId)
        {
            LicenseFileDTO licenseFileDto = GetLicenseFileDto(transaction, licenseFileId);
            LicenseFileDTO parentLicenseFileDto = GetLicenseFileDto(transaction, licenseFileDto.ParentLicenseFileId);
            LicenseFileError licenseFileError = IsParentChildLicenseRelationshipIntegrityIntact(parentLicenseFileDto, licenseFileDto);

            if (licenseFileError.HasError)
            {
                throw CreateException(licenseFileError);
            }
        }

        /// <summary>
        /// Delegates with no review type, so the template exemption never applies.
        /// </summary>
        public void CheckCanUserConsumeLicense(RdbTransaction transaction, int licenseFileId, int subjectId, string role)
        {
            CheckCanUserConsumeLicense(transaction, licenseFileId, subjectId, role, null);
        }

        /// <summary>
        /// Throws only when the predicted counts, with this subject and role added, go over a
        /// limit.
        /// </summary>
        public void CheckCanUserConsumeLicense(RdbTransaction transaction, int licenseFileId, int subjectId, string role, string reviewType)
        {
            LicenseFileDTO licenseFileDto = GetLicenseFileDto(transaction, licenseFileId);
            LicenseFileError licenseFileError = GetCanUserConsumeLicenseError(transaction, licenseFileDto, subjectId, role, reviewType);

            if (licenseFileError.HasError)
            {
                TaraException te = CreateException(licenseFileError);

                if (te != null)
                {
                    log.Error("LicenseFileManager: CheckCanUserConsumeLicense failed. ", te);
                    throw te;
                }
            }
        }

        /// <summary>
        /// Predicts the counts if the subject took the role. It starts from the current consumption
        /// and adjusts UserCount on the returned rows in place. A subject moving up leaves their
        /// old level's row and joins the new level's row; a subject already at the same or a higher
        /// level changes nothing. Example: counted at Standard and given a role with AUTHOR,
        /// Standard loses 1 and Power gains 1; counted at Power and given a role at Standard level,
        /// 4 - 2 &gt; 0, so nothing changes. A subject id of 0 or an empty role skips the check.
        /// </summary>
        private LicenseFileError GetCanUserConsumeLicenseError(RdbTransaction transaction, LicenseFileDTO licenseFile, int subjectId, string role, string reviewType)
        {
            if (reviewType == "Template")
            {
                return new LicenseFileError(); // Templates do not consume license
            }

            LicenseFileError licenseFileError = new LicenseFileError();

            if (subjectId != 0 && !string.IsNullOrEmpty(role))
            {
                //  Get current license consumption
                Dictionary<int, string> subjectIdLicenseLevel;
                List<int> subjectHasComposeLicense;
                List<LicenseCountDTO> licenseCountDtos = GetLicenseFileConsumptionCounts(transaction, licenseFile.ObjectId, out subjectIdLicenseLevel, out subjectHasComposeLicense);

                // Get consumption required by user and their role
                Dictionary<string, HashSet<string>> permissionTypePermissionFlags = new Dictionary<string, HashSet<string>>();
                foreach (LicenseCountDTO licenseCountDto in licenseCountDtos)
                {
                    // Throws KeyNotFoundException if a row's LicenseType is not in
                    // _permissionTypeLookup.
                    string permissionType = _permissionTypeLookup[licenseCountDto.LicenseType];

                    HashSet<string> permissionFlags;
                    // Permission sets are fetched once per permission type for this call; rows
                    // that share a type reuse the flags.
                    if (!permissionTypePermissionFlags.TryGetValue(permissionType, out permissionFlags))
                    {
                        var permissionSet = _bsMgr.AuthorizationManager.GetPermissionSet(permissionType, role);

                        if (permissionSet != null)
                        {
                            // With no permission set the flags stay null, so the row gets no level
                            // and no Compose change.
                            permissionFlags = permissionSet.Flags;
                        }

                        permissionTypePermissionFlags.Add(permissionType, permissionFlags);
                    }

                    //  workgroup roles - author and compose
                    string subjectConsumedLicenseLevel = GetCorrespondingLicenseLevel(permissionFlags);
                    bool subjectConsumedComposeLicense = HasCorrespondingComposeLicenseLevel(permissionFlags);

                    if (!string.IsNullOrEmpty(subjectConsumedLicenseLevel))
                    {
                        string currentSubjectLicenseLevel = "";
                        if (subjectIdLicenseLevel.ContainsKey(subjectId))
                        {
                            currentSubjectLicenseLevel = subjectIdLicenseLevel[subjectId];
                        }

                        // "Subject exist in current list of license consumption" and "Subject esixt in license consumption list but with a lower value"
                        if (string.Equals(licenseCountDto.Level, currentSubjectLicenseLevel, StringComparison.OrdinalIgnoreCase))
                        {
                            // An empty current level never equals a row's Level, so
                            // CompareLicenseLevel is not reached with an empty string here, which
                            // would throw.
                            if (CompareLicenseLevel(currentSubjectLicenseLevel, subjectConsumedLicenseLevel) < 0)
                            {
                                licenseCountDto.UserCount--;
                            }
                        }

                        // When subject is not in the list of license consumption or when subject is in the list but with a lower license level
                        if (string.Equals(licenseCountDto.Level, subjectConsumedLicenseLevel, StringComparison.OrdinalIgnoreCase))
                        {
                            // A subject not yet counted adds one user to the row of the new level.
                            if (!subjectIdLicenseLevel.ContainsKey(subjectId))
                            {
                                licenseCountDto.UserCount++;
                            }
                            else
                            {
                                if (CompareLicenseLevel(currentSubjectLicenseLevel, subjectConsumedLicenseLevel) < 0)
                                {
                                    licenseCountDto.UserCount++;
                                }
                            }
                        }
                    }

                    // Compose is counted apart from the level ladder: the role's GENERATEDOCUMENT
                    // adds one Compose user unless the subject already holds Compose.
                    if (subjectConsumedComposeLicense && string.Equals(licenseCountDto.Level, "Compose", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!subjectHasComposeLicense.Contains(subjectId))
                        {
                            licenseCountDto.UserCount++;
                        }
                    }
                }

                //  Check license sufficiency
                licenseFileError = GetLicenseCountExceededError(licenseFile, licenseCountDtos);
            }

            // Appends the context to whatever AdditionalData the error already had. Example: an
            // error with data "X" for subject 5 and role R ends as "X, SubjectId: 5, Role: R".
            if (licenseFileError.HasError)
            {
                StringBuilder sb = new StringBuilder();

                if (!String.IsNullOrEmpty(licenseFileError.AdditionalData))
                {
                    sb.Append(licenseFileError.AdditionalData);
                    sb.Append(", ");
                }

                if (subjectId != 0)
                {
                    sb.Append("SubjectId: ").Append(subjectId).Append(", ");
                }

                if (!string.IsNullOrEmpty(role))
                {
                    sb.Append("Role: ").Append(role);
                }

                licenseFileError.AdditionalData = sb.ToString();
            }

            return licenseFileError;
        }

        /// <summary>
        /// Builds the consumed side of each level. For every LicenseType in the license's counts it
        /// runs one query for the active subjects whose home workgroup uses this license, merges
        /// their role flags per subject, and tallies each subject once at their highest level, plus
        /// Compose when the flags grant it. The per-type tallies are then keyed by Level following
        /// the license's count rows, the outs are filled, and sublicense allocations are added as
        /// SublicenseCount. The inner dictionaries below are keyed by LicenseType, despite the
        /// wording of the comments beside them.
        /// </summary>
        private Dictionary<string, LicenseCountDTO> GetConsumedLicenseCounts(RdbTransaction transaction, LicenseFileDTO licenseFileDto, out Dictionary<int, string> subjectIdLicenseLevel, out List<int> subjectHasComposeLicense)
        {
            subjectIdLicenseLevel = new Dictionary<int, string>();
            subjectHasComposeLicense = new List<int>();
            // license count dictionary = <permission type, <level, license count>>
            // permission type: workgroup or named
            Dictionary<string, Dictionary<string, LicenseCountDTO>> licenseCountDictionary = new Dictionary<string, Dictionary<string, LicenseCountDTO>>();

            // license count dictionary: <workplace or named permission type, <subjectId, permission falgs for that subject>>
            Dictionary<string, Dictionary<int, HashSet<string>>> workgroupOrNamedPermissionFlags = new Dictionary<string, Dictionary<int, HashSet<string>>>();

            // licenseCountDictionary: <permission type (workgroup or named), <license level, list of subject ids>>
            Dictionary<string, Dictionary<string, List<int>>> subjectIdsLicenseLevelsDictionary = new Dictionary<string, Dictionary<string, List<int>>>();

            // subjectHasComposeLicense <permission type (workgroup or named), subject ids>>
            Dictionary<string, List<int>> subjectIdsHasComposeLicenseDictionary = new Dictionary<string, List<int>>();

            // For each counts defined in license file, create, for each, an instance ot the LicenseCountDTO and put it in the license count dictionary instance
            foreach (LicenseCountDTO licenseCount in licenseFileDto.LicenseCounts)
            {
                string permissionType = _permissionTypeLookup[licenseCount.LicenseType];

                // One four-level map per LicenseType, so two count rows with the same type share
                // the same DTOs.
                if (!licenseCountDictionary.ContainsKey(licenseCount.LicenseType))
                {
                    Dictionary<string, LicenseCountDTO> licenseLevelCountDictionary = new Dictionary<string, LicenseCountDTO>();
                    licenseLevelCountDictionary["Standard"] = new LicenseCountDTO() { Level = "Standard", LicenseType = licenseCount.LicenseType };
                    licenseLevelCountDictionary["Enhanced"] = new LicenseCountDTO() { Level = "Enhanced", LicenseType = licenseCount.LicenseType };
                    licenseLevelCountDictionary["Power"] = new LicenseCountDTO() { Level = "Power", LicenseType = licenseCount.LicenseType };
                    licenseLevelCountDictionary["Compose"] = new LicenseCountDTO() { Level = "Compose", LicenseType = licenseCount.LicenseType };
                    licenseCountDictionary.Add(licenseCount.LicenseType, licenseLevelCountDictionary);
                }

                // For each (workgroup or named), make one instance of dictionary <subjectId and permission flags set>, then for each result from the below query, add the permissions to the dictionary instance.
                if (!workgroupOrNamedPermissionFlags.ContainsKey(licenseCount.LicenseType))
                {
                    StringBuilder sb = new StringBuilder();

                    if (permissionType == "Workgroup")
                    {
                        // Workgroup path: the third column is the literal 0, so a ManagerDelegator
                        // bonus never applies, and the fourth is the member's compose role. Task
                        // groups are excluded.
                        sb.Append("SELECT DISTINCT wm.SubjectId, wm.WorkgroupRole, 0, wm.ComposeRole")
                        .Append(" FROM T_WorkgroupMember wm, T_Workgroup w, T_Subject s")
                        .Append(" WHERE w.LicenseId = ").Append(licenseFileDto.ObjectId)
                        .Append(" AND w.ObjectId = s.HomeWorkgroupId")
                        .Append(" AND s.ObjectId = wm.SubjectId")
                        .Append(" AND s.Active = 1")
                        .Append(" AND w.IsTaskgroup = 0");
                    }
                    else // named permission
                    {
                        // Named path: participants of reviews that are not deleted, not of status
                        // T and not templates. The third column is ManagerDelegator, and the
                        // fourth is an empty string, so no compose role is read. DISTINCT merges
                        // the repeats produced by the joins.
                        sb.Append("SELECT DISTINCT p.SubjectId, p.Role, p.ManagerDelegator, ''")
                        .Append(" FROM T_Participant p, T_Review r, T_Workgroup w, T_Subject s, T_WorkgroupMember wgm")
                        .Append(" WHERE w.licenseId = ").Append(licenseFileDto.ObjectId)
                        .Append(" AND w.ObjectId = s.HomeWorkgroupId")
                        .Append(" AND s.ObjectId = p.SubjectId")
                        .Append(" AND s.ObjectId = wgm.SubjectId")
                        .Append(" AND s.Active = 1")
                        .Append(" AND p.ReviewId = r.ObjectId")
                        .Append(" AND r.Status <> ").Append(_bsMgr.RdbManager.AddQuotes("T"))
                        .Append(" AND r.Deleted <> 1")
                        .Append(" AND r.ReviewType <> ").Append(_bsMgr.RdbManager.AddQuotes("Template"));
                    }

                    RdbSelect select = _bsMgr.RdbManager.GetSelect(transaction, sb.ToString());
                    Dictionary<int, HashSet<string>> subjectIdPermissionFlags = new Dictionary<int, HashSet<string>>();

                    try
                    {
                        // The finally block below closes the select even when reading or a
                        // permission lookup throws.
                        while (select.Reader.Read())
                        {
                            int subjectId = select.Reader.GetInt32(0);
                            string role = _bsMgr.RdbManager.FetchStringValue(select.Reader, 1);
                            int managerDelegator = select.Reader.GetInt32(2);
                            string composeRole = _bsMgr.RdbManager.FetchStringValue(select.Reader, 3);

                            // A ManagerDelegator value of 1 adds CONTRIBUTE directly, so the
                            // subject is counted at Enhanced or above.
                            if (managerDelegator == 1)
                            {
                                AddPermissionFlagToSubject(subjectIdPermissionFlags, subjectId, new HashSet<string> { "CONTRIBUTE" });
                            }

                            // Roles are resolved under the mapped permission type (Review or
                            // Workgroup), not the LicenseType.
                            AddRolePermissionFlagsToSubject(subjectIdPermissionFlags, permissionType, subjectId, role);

                            // The compose role is resolved under the same permission type, and its
                            // flags are merged into the subject's set.
                            if (!String.IsNullOrEmpty(composeRole))
                            {
                                AddRolePermissionFlagsToSubject(subjectIdPermissionFlags, permissionType, subjectId, composeRole);
                            }
                        }
                    }
                    finally
                    {
                        _bsMgr.RdbManager.CloseSelect(select);
                    }

                    workgroupOrNamedPermissionFlags.Add(licenseCount.LicenseType, subjectIdPermissionFlags);
                }
            }

            // The key is a LicenseType, so it indexes licenseCountDictionary directly.
            foreach (KeyValuePair<string, Dictionary<int, HashSet<string>>> licenseCountDictionaryItem in workgroupOrNamedPermissionFlags)
            {
                string permissionType = licenseCountDictionaryItem.Key;
                Dictionary<int, HashSet<string>> subjectIdPermissionFlags = licenseCountDictionaryItem.Value;
                Dictionary<string, LicenseCountDTO> licenseLevelLicenseCountDictionary = licenseCountDictionary[permissionType];

                Dictionary<string, List<int>> permissionTypeSubjectIdsLicenseLevelsDictionary;
                List<int> permissionTypeSubjectIdsHaveComposeLicense;
                // Fills this type's level counts in place and returns which subjects were counted
                // at which level and who holds Compose.
                TallyLicenseCountFromPermissionFlagsList(subjectIdPermissionFlags, licenseLevelLicenseCountDictionary, out permissionTypeSubjectIdsLicenseLevelsDictionary, out permissionTypeSubjectIdsHaveComposeLicense);

                subjectIdsLicenseLevelsDictionary[permissionType] = permissionTypeSubjectIdsLicenseLevelsDictionary;
                subjectIdsHasComposeLicenseDictionary[permissionType] = permissionTypeSubjectIdsHaveComposeLicense;
            }

            // Merge both license counts
            Dictionary<string, LicenseCountDTO> consolidatedLicenseCountDictionary = new Dictionary<string, LicenseCountDTO>();

            // Consolidates by Level using the count row's own LicenseType. Two rows with the same
            // Level make Add throw ArgumentException.
            foreach (LicenseCountDTO licenseCount in licenseFileDto.LicenseCounts)
            {
                consolidatedLicenseCountDictionary.Add(licenseCount.Level, licenseCountDictionary[licenseCount.LicenseType][licenseCount.Level]);

                Dictionary<string, List<int>> levelLicenseCounts;
                if (subjectIdsLicenseLevelsDictionary.TryGetValue(licenseCount.LicenseType, out levelLicenseCounts))
                {
                    List<int> subjectIds;
                    if (levelLicenseCounts.TryGetValue(licenseCount.Level, out subjectIds))
                    {
                        foreach (var subjectId in subjectIds)
                        {
                            // Add throws ArgumentException if a subject has already been recorded
                            // at a level through another LicenseType's row.
                            subjectIdLicenseLevel.Add(subjectId, licenseCount.Level);
                        }
                    }
                }

                // The Compose holders come from the LicenseType of the Compose row. With no
                // Compose row, the out list stays the empty list created at the top.
                if (licenseCount.Level=="Compose")
                {
                    subjectHasComposeLicense = subjectIdsHasComposeLicenseDictionary[licenseCount.LicenseType];
                }
            }

            // Tally all sublicenses
            List<LicenseCountDTO> suballocation = GetAllSuballocations(transaction, licenseFileDto.ObjectId);
            foreach (var subLicenseCount in suballocation)
            {
                consolidatedLicenseCountDictionary[subLicenseCount.Level].SublicenseCount += ZeroIfNegative(subLicenseCount.LicenseCount);
            }

            return consolidatedLicenseCountDictionary;
        }

        /// <summary>
        /// Counts each subject once per LicenseType: one UserCount at their highest level, and
        /// separately one Compose user if GENERATEDOCUMENT is present. Example: flags {DOREVIEW,
        /// AUTHOR, GENERATEDOCUMENT} add 1 to Power and 1 to Compose, list the subject under Power
        /// and add them to the Compose holders. A subject whose flags give no level and no Compose
        /// is not counted.
        /// </summary>
        private void TallyLicenseCountFromPermissionFlagsList(
            Dictionary<int, HashSet<string>> subjectPermissionFlagsDictionary,
            Dictionary<string, LicenseCountDTO> licenseCounts,
            out Dictionary<string, List<int>> licenseLevelSubjectIds,
            out List<int> subjectHasComposeLicense)
        {
            licenseLevelSubjectIds = new Dictionary<string, List<int>>();
            subjectHasComposeLicense = new List<int>();
            foreach (KeyValuePair<int, HashSet<string>> subjectIdFlagsKVP in subjectPermissionFlagsDictionary)
            {
                int subjectId = subjectIdFlagsKVP.Key;
                HashSet<string> permissionFlags = subjectIdFlagsKVP.Value;

                // The set mutated here is the subject's own copy made in
                // AddPermissionFlagToSubject, not a permission set's Flags.
                if (permissionFlags.Contains("DELEGATOR"))
                {
                    permissionFlags.UnionWith(new HashSet<string> { "CONTRIBUTE" }); // if the user is a delegator, then his level is Enhanced
                }

                string consumedLicenseLevel = GetCorrespondingLicenseLevel(permissionFlags);

                if (!string.IsNullOrEmpty(consumedLicenseLevel) && licenseCounts.ContainsKey(consumedLicenseLevel))
                {
                    licenseCounts[consumedLicenseLevel].UserCount++;

                    if (!licenseLevelSubjectIds.ContainsKey(consumedLicenseLevel))
                    {
                        licenseLevelSubjectIds[consumedLicenseLevel] = new List<int>();
                    }

                    licenseLevelSubjectIds[consumedLicenseLevel].Add(subjectId);
                }

                // Compose license
                bool consumedComposeLicense = HasCorrespondingComposeLicenseLevel(permissionFlags);

                if(consumedComposeLicense)
                {
                    // licenseCounts always has a Compose entry, because each per-type map is
                    // created with all four levels.
                    licenseCounts["Compose"].UserCount++;

                    subjectHasComposeLicense.Add(subjectId);
                }
            }
        }

        /// <summary>
        /// Positive when x ranks above y; for example, Power against Standard gives 4 - 2 = 2. A
        /// name outside licenseLevelValue throws KeyNotFoundException.
        /// </summary>
        private int CompareLicenseLevel(string x, string y)
        {
            return licenseLevelValue[x] - licenseLevelValue[y];
        }

        /// <summary>
        /// Highest flag wins: AUTHOR gives Power, then CONTRIBUTE gives Enhanced, then DOREVIEW
        /// gives Standard. GENERATEDOCUMENT plays no part here. Null flags, or none of these three,
        /// give null. A DELEGATOR flag adds CONTRIBUTE to the caller's set in place.
        /// </summary>
        private string GetCorrespondingLicenseLevel(HashSet<string> permissionFlags)
        {
            string consumedLicenseLevel = null;

            if (permissionFlags != null)
            {
                if (permissionFlags.Contains("DELEGATOR")) // if the user is a delegator, then his level is Enhanced
                {
                    permissionFlags.UnionWith(new HashSet<string> { "CONTRIBUTE" });
                }

                if (permissionFlags.Contains("AUTHOR"))
                {
                    consumedLicenseLevel = _licenseLevelLookup["AUTHOR"];
                }
                else if (permissionFlags.Contains("CONTRIBUTE"))
                {
                    consumedLicenseLevel = _licenseLevelLookup["CONTRIBUTE"];
                }
                else if (permissionFlags.Contains("DOREVIEW"))
                {
                    consumedLicenseLevel = _licenseLevelLookup["DOREVIEW"];
                }
            }

            return consumedLicenseLevel;
        }

        /// <summary>
        /// True only for a non-null set containing GENERATEDOCUMENT.
        /// </summary>
        private bool HasCorrespondingComposeLicenseLevel(HashSet<string> permissionFlags)
        {
            bool consumedLicenseLevel = false;

            if (permissionFlags != null)
            {
                consumedLicenseLevel = permissionFlags.Contains("GENERATEDOCUMENT");
            }

            return consumedLicenseLevel;
        }

        /// <summary>
        /// An empty role is skipped. Otherwise the role must resolve to a permission set, because
        /// its Flags are read without a null check.
        /// </summary>
        private void AddRolePermissionFlagsToSubject(Dictionary<int, HashSet<string>> subjectPermissionFlags, string permissionType, int subjectId, string role)
        {
            if (!String.IsNullOrEmpty(role))
            {
                HashSet<string> permissionFlags = _bsMgr.AuthorizationManager.GetPermissionSet(permissionType, role).Flags;
                AddPermissionFlagToSubject(subjectPermissionFlags, subjectId, permissionFlags);
            }
        }

        /// <summary>
        /// An empty flag set creates no entry, so a subject whose roles grant nothing is never
        /// tallied. A new subject gets a copy of the flags, so later UnionWith calls change only
        /// that copy.
        /// </summary>
        private void AddPermissionFlagToSubject(Dictionary<int, HashSet<string>> subjectPermissionFlags, int subjectId, HashSet<string> permissionFlags)
        {
            if (permissionFlags.Count > 0)
            {
                if (subjectPermissionFlags.ContainsKey(subjectId))
                {
                    subjectPermissionFlags[subjectId].UnionWith(permissionFlags);
                }
                else
                {
                    subjectPermissionFlags[subjectId] = new HashSet<string>(permissionFlags);
                }
            }
        }

        /// <summary>
        /// Direct sublicenses only, each turned into a DTO through the cache.
        /// </summary>
        public List<LicenseFileDTO> GetAllSublicenseFileDtos(RdbTransaction transaction, int masterLicenseFileId)
        {
            return ObjectListToDtoList(GetAllSublicenseFiles(transaction, masterLicenseFileId), transaction != null);
        }

        /// <summary>
        /// Each DTO comes from GetCachedDto, so the list may mix cached and freshly built DTOs.
        /// </summary>
        private List<LicenseFileDTO> ObjectListToDtoList(IList<BusinessObjects.LicenseFile> objectList, bool doNotCache)
        {
            List<LicenseFileDTO> dtoList = new List<LicenseFileDTO>();
            foreach (BusinessObjects.LicenseFile licenseFile in objectList)
            {
                dtoList.Add(GetCachedDto(licenseFile, doNotCache));
            }

            return dtoList;
        }

        public List<LicenseFileDTO> GetAllLicenseFileDtos(RdbTransaction transaction)
        {
            return ObjectListToDtoList(GetAllLicenseFiles(transaction), transaction != null);
        }

        public List<LicenseFileDTO> GetAllMasterLicenseFileDtos(RdbTransaction transaction)
        {
            return ObjectListToDtoList(GetAllMasterLicenseFiles(transaction), transaction != null);
        }

        /// <summary>
        /// Id 0 creates a new business object. A non-zero id that loads nothing gives a blank
        /// object carrying that id, so a later UpdateInDb writes under the requested id.
        /// </summary>
        private BusinessObjects.LicenseFile GetExistingLicenseFileOrCreateNew(RdbTransaction transaction, int existingObjectId)
        {
            BusinessObjects.LicenseFile licenseFile = null;

            if (existingObjectId != 0)
            {
                licenseFile = GetLicenseFile(transaction, existingObjectId);
            }

            if(licenseFile == null)
            {
                if (existingObjectId == 0)
                {
                    licenseFile = (BusinessObjects.LicenseFile)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(BusinessObjects.LicenseFile));
                }
                else
                {
                    licenseFile = (BusinessObjects.LicenseFile) _bsMgr.BusinessObjectManager.MakeBlankBusinessObject(typeof(BusinessObjects.LicenseFile), existingObjectId);
                }
            }

            return licenseFile;
        }

        /// <summary>
        /// Validates before writing: the signature first, then whether a master may be created
        /// under this workgroup, then the rule that workgroup 1 and license 1 only go together,
        /// then that the XML names this workgroup. Only after all pass does it write, evict the
        /// cache, repoint descendant workgroups that still used the old license, and clamp direct
        /// sublicense end dates. Any failed check throws from CreateException.
        /// </summary>
        public int SaveMasterLicenseFileXml(RdbTransaction transaction, int workgroupId, string licenseDetailsXml, int existingObjectId)
        {
            // Get license from workgroup
            Workgroup workgroup = _bsMgr.WorkgroupManager.GetWorkgroup(transaction, workgroupId);
            // Captured before the save so the descendant loop below can find workgroups still
            // pointing at the old license.
            int originalWorkgroupLicenseFileId = workgroup.LicenseId;

            BusinessObjects.LicenseFile licenseFile = GetExistingLicenseFileOrCreateNew(transaction, existingObjectId);
            if (licenseFile != null)
            {
                // Set as master license.
                licenseFile.ParentLicenseFileId = 0;

                // Set the update time
                licenseFile.UpdateTime = DateTime.Now;

                // Verify license signature
                LicenseFileError licenseFileError = GetSignatureVerifiedError(licenseDetailsXml);
                
                if (licenseFileError.HasError)
                {
                    throw CreateException(licenseFileError);
                }

                // Check if a master license can be created for the workgroup
                if (!CanCreateMasterLicense(transaction, workgroupId))
                {
                    licenseFileError = new LicenseFileError();
                    licenseFileError.HasError = true;
                    licenseFileError.Reason = "Invalid permission to create master license";
                    licenseFileError.Details = "Permission to create master license";
                    licenseFileError.AdditionalData = string.Format("WorkgroupId: {0}, LicenseFileId: {1}", workgroupId, licenseFile.ObjectId);

                    throw CreateException(licenseFileError);
                }

                // Check if workgroup id root license
                if (workgroupId == 1 && licenseFile.ObjectId != 1)
                {
                    licenseFileError = new LicenseFileError();
                    licenseFileError.HasError = true;
                    licenseFileError.Reason = "LicenseKeyInvalid";
                    licenseFileError.Details = "Root workgroup not matched to root license id";
                    licenseFileError.AdditionalData = string.Format("WorkgroupId: {0}, LicenseFileId: {1}", workgroupId, licenseFile.ObjectId);

                    throw CreateException(licenseFileError);
                }

                if (workgroupId != 1 && licenseFile.ObjectId == 1)
                {
                    licenseFileError = new LicenseFileError();
                    licenseFileError.HasError = true;
                    licenseFileError.Reason = "LicenseKeyInvalid";
                    licenseFileError.Details = "Root license id not matched to root workgroup";
                    licenseFileError.AdditionalData = string.Format("WorkgroupId: {0}, LicenseFileId: {1}", workgroupId, licenseFile.ObjectId);

                    throw CreateException(licenseFileError);
                }

                // Set the XML
                licenseFile.LicenseDetailsXml = licenseDetailsXml;
                LicenseFileDTO licenseFileDto = (LicenseFileDTO)licenseFile.GetDto();

                // Check if workgroup id matches with that of xml
                if (licenseFileDto.WorkgroupId != workgroupId)
                {
                    licenseFileError = new LicenseFileError();
                    licenseFileError.HasError = true;
                    licenseFileError.Reason = "LicenseKeyInvalid";
                    licenseFileError.Details = "Workgroup id not matched to id specified in xml";
                    licenseFileError.AdditionalData = string.Format("Passed-In WorkgroupId: {0}, LicenseFile WorkgroupId: {1}", workgroupId, licenseFileDto.WorkgroupId);

                    throw CreateException(licenseFileError);
                }

                licenseFile.UpdateInDb(transaction);
                RemoveCachedDto(licenseFile.ObjectId);

                int newLicenseFileId = licenseFile.ObjectId;

                // By this point the XML's workgroup equals workgroupId, so these are that
                // workgroup's descendants.
                WorkgroupDTO[] workgroups = _bsMgr.WorkgroupManager.GetWorkgroupDescendents(transaction, licenseFileDto.WorkgroupId);
                foreach (WorkgroupDTO workgroupDTO in workgroups)
                {
                    // Only workgroups still on the original license are moved. Example: original 5
                    // and new 9 move descendants on 5 to 9, while those on other licenses keep
                    // them.
                    if (workgroupDTO.LicenseId == originalWorkgroupLicenseFileId)
                    {
                        Workgroup workgroupToUpdate = _bsMgr.WorkgroupManager.GetWorkgroup(transaction, workgroupDTO.ObjectId);
                        workgroupToUpdate.LicenseId = newLicenseFileId;
                        workgroupToUpdate.UpdateInDb(transaction);
                        RemoveCachedDto(licenseFile.ObjectId);
                    }
                }

                // Sync sublicense EndDate to master license
                List<BusinessObjects.LicenseFile> subLicenses = GetAllSublicenseFiles(transaction, licenseFile.ObjectId);
                foreach(BusinessObjects.LicenseFile subLicense in subLicenses)
                {
                    LicenseFileDTO subLicenseFileDto = GetLicenseFileDto(transaction, subLicense.ObjectId);
                    // Three cases: a master without an end date changes nothing; a sublicense
                    // without an end date takes the master's; a sublicense ending after the master
                    // is clamped to the master's date. A sublicense ending earlier keeps its own
                    // date.
                    if(SharedUtils.ParseDateInternal(licenseFileDto.EndDate) == DateTime.MinValue)
                    {
                        // master license is non expiry, no need check and sync.
                    }
                    else if(SharedUtils.ParseDateInternal(licenseFileDto.EndDate) != DateTime.MinValue && SharedUtils.ParseDateInternal(subLicenseFileDto.EndDate) == DateTime.MinValue)
                    {
                        subLicenseFileDto.EndDate = licenseFileDto.EndDate;

                        // SaveSublicenseFile regenerates the sublicense's XML from this DTO and
                        // evicts its cached copy.
                        SaveSublicenseFile(transaction, subLicenseFileDto);
                    }
                    else if(DateTime.Compare(SharedUtils.ParseDateInternal(subLicenseFileDto.EndDate), SharedUtils.ParseDateInternal(licenseFileDto.EndDate)) > 0)
                    {
                        subLicenseFileDto.EndDate = licenseFileDto.EndDate;

                        SaveSublicenseFile(transaction, subLicenseFileDto);
                    }
                }
            }

            return licenseFile.ObjectId;
        }

        /// <summary>
        /// Stores a sublicense from DTO fields: the parent id is copied, and the XML is regenerated
        /// unsigned from the parameters, features, counts and version. No signature, permission or
        /// parent-child check is made here.
        /// </summary>
        public int SaveSublicenseFile(RdbTransaction transaction, LicenseFileDTO licenseFileDto)
        {
            BusinessObjects.LicenseFile licenseFile = GetExistingLicenseFileOrCreateNew(transaction, licenseFileDto.ObjectId);

            if (licenseFile != null)
            {
                licenseFile.ParentLicenseFileId = licenseFileDto.ParentLicenseFileId;
                licenseFile.LicenseDetailsXml = GetUnsignedLicenseDetailsXml(licenseFileDto);
                licenseFile.UpdateTime = DateTime.Now;

                licenseFile.UpdateInDb(transaction);
                RemoveCachedDto(licenseFile.ObjectId);
            }

            return licenseFile.ObjectId;
        }

        /// <summary>
        /// Deletes the record, evicts its DTO and drops it from the grace, warning and blacklist
        /// maps. Children and workgroups that refer to the id are left unchanged; the tree check
        /// then reports such children with "Parent is null", because the parent is missing from the
        /// list.
        /// </summary>
        public void DeleteLicenseFile(RdbTransaction transaction, int licenseFileId)
        {
            BusinessObjects.LicenseFile licenseFile = GetLicenseFile(transaction, licenseFileId);

            licenseFile.DeleteFromDb(transaction, null);
            RemoveCachedDto(licenseFile.ObjectId);
            RemoveFromInternalLists(licenseFile.ObjectId);

            log.Info(string.Format("LicenseFileManager: DeleteLicenseFile: LicenseFile id {0} deleted", licenseFileId));
        }

        /// <summary>
        /// Dictionary.Remove on a missing key returns false without throwing, so ids absent from
        /// any map are fine.
        /// </summary>
        private void RemoveFromInternalLists(int licenseFileId)
        {
            _gracePeriodStartDates.Remove(licenseFileId);
            _thresholdExceededLicenses.Remove(licenseFileId);
            _licenseFileBlacklist.Remove(licenseFileId);
        }

        /// <summary>
        /// Serializes a LicenseDetails object into an XmlDocument with a UTF-8 declaration, removes
        /// the root element's attributes and optionally sets LicenseVersion. No signature is added;
        /// the integrity checks verify signatures only for masters.
        /// </summary>
        private string GetUnsignedLicenseDetailsXml(LicenseFileDTO licenseFileDto)
        {
            LicenseDetails licenseDetails = new LicenseDetails();
            licenseDetails.Parameters = GetLicenseParameterList(licenseFileDto.LicenseParameters);
            licenseDetails.Features = GetLicenseFeatureList(licenseFileDto.LicenseFeatures);
            licenseDetails.UserLimits = GetLicenseUserLimitList(licenseFileDto.LicenseCounts);

            XmlDocument licDoc = new XmlDocument();

            licDoc.AppendChild(licDoc.CreateXmlDeclaration("1.0", "UTF-8", null));

            XmlSerializer ser = new XmlSerializer(typeof(LicenseDetails));
            // The writer must be disposed before DocumentElement is read, since the navigator
            // writer commits its content when closed.
            using (var writer = licDoc.CreateNavigator().AppendChild())
            {
                ser.Serialize(writer, licenseDetails);
            }

            // XmlSerializer writes xmlns:xsi and xmlns:xsd on the root by default; this removes
            // them and any other root attributes before the version is set.
            licDoc.DocumentElement.RemoveAllAttributes();

            if (!string.IsNullOrEmpty(licenseFileDto.Version))
            {
                licDoc.DocumentElement.SetAttribute("LicenseVersion", licenseFileDto.Version);
            }

            return licDoc.OuterXml;
        }

        /// <summary>
        /// One-to-one copy of name and value; a null array throws.
        /// </summary>
        List<LicenseParameter> GetLicenseParameterList(LicenseParameterDTO[] LicenseParameterDtos)
        {
            List<LicenseParameter> ret = new List<LicenseParameter>();

            foreach (LicenseParameterDTO licenseParameterDto in LicenseParameterDtos)
            {
                ret.Add(new LicenseParameter { ParameterName = licenseParameterDto.ParameterName, ParameterValue = licenseParameterDto.ParameterValue });
            }

            return ret;
        }

        /// <summary>
        /// One-to-one copy of feature name and parameters; a null array throws.
        /// </summary>
        List<Feature> GetLicenseFeatureList(LicenseFeatureDTO[] LicenseFeatureDtos)
        {
            List<Feature> ret = new List<Feature>();

            foreach (LicenseFeatureDTO licenseFeatureDto in LicenseFeatureDtos)
            {
                ret.Add(new Feature { FeatureName = licenseFeatureDto.FeatureName, FeatureParams = licenseFeatureDto.FeatureParams });
            }

            return ret;
        }

        /// <summary>
        /// Copies each count row as a limit, negative values included.
        /// </summary>
        List<UserLimit> GetLicenseUserLimitList(LicenseCountDTO[] LicenseCountDtos)
        {
            List<UserLimit> ret = new List<UserLimit>();

            foreach (LicenseCountDTO licenseCountDto in LicenseCountDtos)
            {
                ret.Add(new UserLimit { Level = licenseCountDto.Level, LicenseType = licenseCountDto.LicenseType, LimitValue = licenseCountDto.LicenseCount });
            }

            return ret;
        }

        /// <summary>
        /// Builds a one-line debug summary of the grace dates, warning list and blacklist, with
        /// "None" for any empty map.
        /// </summary>
        private string CurrentState()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("LicenseFileManager: Current State: ");
            if (_gracePeriodStartDates != null && _gracePeriodStartDates.Count > 0)
            {
                sb.Append("Grace period start dates: ");
                foreach (var licenseIdDateKVP in _gracePeriodStartDates)
                {
                    sb.Append(string.Format("LicenseId: {0}, Date: {1}", licenseIdDateKVP.Key, licenseIdDateKVP.Value.ToString())); ;
                }
            }
            else
            {
                sb.Append("Grace period start dates: None");
            }

            if (_thresholdExceededLicenses != null && _thresholdExceededLicenses.Count > 0)
            {
                sb.Append("Threshold exceeded licenses: ");
                foreach (var licenseIdDateKVP in _thresholdExceededLicenses)
                {
                    sb.Append(string.Format("LicenseId: {0}, LicenseFileError: {1}", licenseIdDateKVP.Key, licenseIdDateKVP.Value.ToString())); ;
                }
            }
            else
            {
                sb.Append("Threshold exceeded licenses: None");
            }

            if (_licenseFileBlacklist != null && _licenseFileBlacklist.Count > 0)
            {
                sb.Append("Blacklisted licenses: ");
                foreach (var licenseIdDateKVP in _licenseFileBlacklist)
                {
                    sb.Append(string.Format("LicenseId: {0}, LicenseFileError: {1}", licenseIdDateKVP.Key, licenseIdDateKVP.Value.ToString())); ;
                }
            }
            else
            {
                sb.Append("Blacklisted licenses: None");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Unforced calls run at most once per hour; for example, a call 59 minutes after the last
        /// completed check returns at once, and one after 61 minutes runs. The run rebuilds the
        /// blacklist (grace handling included), optionally sends threshold notices, and prunes
        /// grace dates. _lastLicenseCheck advances only when every step returns, so a throw such as
        /// a blacklisted root means the next call checks again.
        /// </summary>
        public void CheckAllLicensePeriodic(RdbTransaction transaction, bool allowGracePeriod, bool forceCheck, bool processLicenseThresholdExceeded)
        {
            DateTime now = DateTime.Now;

            // The interval is tested before taking the lock, so a thread that waited on the lock
            // runs its own pass after the first one finishes.
            if (_lastLicenseCheck.Add(_licenseCheckInterval) < now || forceCheck )
            {
                lock (this)
                {
                    if (_licenseCheckInProgress)
                    {
                        return; // this is to allow other threads to go by without locking up the whole thread
                    }

                    _licenseCheckInProgress = true; // needed for reentrant threads to go by

                    try
                    {
                        // all grace period checks are done in here.
                        UpdateAllLicenseBlacklist(transaction, allowGracePeriod);

                        if (processLicenseThresholdExceeded)
                        {
                            ProcessLicenseThresholdList(_thresholdExceededLicenses);
                        }
                                              
                        UpdateLicenseGracePeriod(transaction);

                        _lastLicenseCheck = now;
                        log.Debug(CurrentState());
                    }
                    finally
                    {
                        _licenseCheckInProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// Iterates over a snapshot, because ProcessInvalidParentLicense adds entries to the same
        /// dictionary.
        /// </summary>
        private void ProcessInvalidParentLicenseList(Dictionary<int, LicenseFileError> licenseFileBlacklist, List<LicenseFileDTO> allLicenseFiles)
        {
            foreach (KeyValuePair<int, LicenseFileError> licenseFileIdErrorKVP in licenseFileBlacklist.ToList())
            {
                ProcessInvalidParentLicense(licenseFileIdErrorKVP.Value.LicenseFile, licenseFileIdErrorKVP.Value, allLicenseFiles, licenseFileBlacklist);
            }
        }

        /// <summary>
        /// Marks every descendant of a blacklisted license as LicenseParentInvalid, recursing
        /// depth-first. Each descendant's error names its direct parent but carries the original
        /// source error. Example: if 2 expired, child 5 and grandchild 8 are both blacklisted
        /// citing 2's error, with 8's parent recorded as 5.
        /// </summary>
        private void ProcessInvalidParentLicense(LicenseFileDTO parentLicenseFile, LicenseFileError parentLicenseFileError, List<LicenseFileDTO> allLicenseFiles, Dictionary<int, LicenseFileError> licenseFileBlacklist)
        {
            List<LicenseFileDTO> foundLicenseFiles = allLicenseFiles.FindAll(x => x.ParentLicenseFileId == parentLicenseFile.ObjectId);

            foreach (LicenseFileDTO foundLicenseFile in foundLicenseFiles)
            {
                LicenseFileError licenseFileError = CreateInvalidParentLicenseFileError(parentLicenseFileError, foundLicenseFile, parentLicenseFile);

                UpdateBlacklist(licenseFileBlacklist, foundLicenseFile.ObjectId, licenseFileError);

                ProcessInvalidParentLicense(foundLicenseFile, parentLicenseFileError, allLicenseFiles, licenseFileBlacklist);
            }
        }

        /// <summary>
        /// The source error goes into AdditionalData as text; the child and its direct parent are
        /// stored on the new error.
        /// </summary>
        private LicenseFileError CreateInvalidParentLicenseFileError(LicenseFileError parentLicenseFileError, LicenseFileDTO childLicense, LicenseFileDTO parentLicenseFile)
        {
            LicenseFileError invalidParentLicenseFileError = new LicenseFileError();
            invalidParentLicenseFileError.HasError = true;
            invalidParentLicenseFileError.Reason = "LicenseParentInvalid";
            invalidParentLicenseFileError.Details = "Parent is invalid";

            invalidParentLicenseFileError.AdditionalData = "Source LicenseFileError: " + parentLicenseFileError.ToString();
            invalidParentLicenseFileError.LicenseFile = childLicense;
            invalidParentLicenseFileError.ParentLicenseFile = parentLicenseFile;

            return invalidParentLicenseFileError;
        }

        /// <summary>
        /// ProcessGracePeriod may clear an error object in place. The second pass re-applies
        /// UpdateBlacklist so cleared entries leave the new map; doing that during the first loop
        /// would change the dictionary while it is being enumerated and throw.
        /// </summary>
        private void ProcessGracePeriodList(Dictionary<int, LicenseFileError> licenseFileBlacklist, Dictionary<int, LicenseFileError> originalLicenseFileBlacklist, Dictionary<int, DateTime> gracePeriodStartDates)
        {
            Dictionary<int, LicenseFileError> tempDictionary = new Dictionary<int, LicenseFileError>();
            foreach (KeyValuePair<int, LicenseFileError> licenseErrorKVP in licenseFileBlacklist)
            {
                ProcessGracePeriod(licenseErrorKVP.Key, licenseErrorKVP.Value, gracePeriodStartDates, originalLicenseFileBlacklist);
                tempDictionary.Add(licenseErrorKVP.Key, licenseErrorKVP.Value);
            }

            foreach (KeyValuePair<int, LicenseFileError> licenseErrorKVP in tempDictionary)
            {
                UpdateBlacklist(licenseFileBlacklist, licenseErrorKVP.Key, licenseErrorKVP.Value);
            }
        }

        /// <summary>
        /// Only LicenseCountExceeded takes part in grace. First occurrence: record now, clear the
        /// error and email the admins. Later occurrences: after 7 days the reason becomes
        /// LicenseGracePeriodExpired, and before that the error is cleared. Any other outcome drops
        /// the grace date. Example: started 8 days ago, so start plus 7 days is past and the
        /// license stays blacklisted as expired.
        /// </summary>
        private void ProcessGracePeriod(int objectId, LicenseFileError licenseFileError, Dictionary<int, DateTime> gracePeriodStartDates, Dictionary<int, LicenseFileError> blackList)
        {
            // check if we started grace period previously and if the error reason is licensecountexceeded, if so, do no update license error
            if (blackList.ContainsKey(objectId) && blackList[objectId].Reason == "LicenseCountExceeded") { return; }
            
            if (licenseFileError.HasError && licenseFileError.Reason == "LicenseCountExceeded")
            {
                if (!gracePeriodStartDates.ContainsKey(objectId))
                {
                    // License count exceeded, start grace period
                    try
                    {
                        // The error is cleared and the date recorded before emailing, so a failure
                        // in sending still leaves the grace period running.
                        licenseFileError.HasError = false;
                        licenseFileError.Reason = "";
                        gracePeriodStartDates.Add(objectId, DateTime.Now);
                        log.Warn(string.Format("LicenseFileManager: ProcessGracePeriod: License grace period started, id: {0}", objectId));

                        // The host name is lowercased with the invariant culture for the message
                        // text.
                        string hostName = System.Net.Dns.GetHostName().ToLower(CultureInfo.InvariantCulture);
                        List<string> emails = GetLicenseAdminOrSysAdminEmail(licenseFileError.LicenseFile.WorkgroupId);

                        foreach (string e in emails)
                        {
                            // Each message is formatted in the recipient's culture; an unknown
                            // address gives an empty culture name.
                            using (Selnomex.Tara.Common.CultureSwitch.SetThreadCulture(GetSubjectCulture(e), _bsMgr.CultureManager.CultureConfig))
                            {
                                // The end shown is the stored start date plus the 7-day grace
                                // span.
                                string gracePeriodEndDisplayDateTime = _bsMgr.FormatDateForDisplay(gracePeriodStartDates[objectId].Add(_gracePeriod), true);
                                StringBuilder emailContent = new StringBuilder(string.Format(LicenseResource.LicenseLimitExceededEmailMessage, licenseFileError.LicenseFile.ObjectId, hostName, licenseFileError.LicenseCount.Level, licenseFileError.LicenseCount.LicenseCount, licenseFileError.LicenseCount.ActualCount, gracePeriodEndDisplayDateTime));

                                _bsMgr.EmailManager.SendGeneralEmail("SelleTra", "SystemError", null, null, e, LicenseResource.LicenseLimitExceeded, emailContent.ToString(), "");
                            }
                        }

                        if (log.IsInfoEnabled) log.Info(string.Format("LicenseFileManager: ProcessGracePeriod: Email sent to {0} for licenseId {1}", string.Join(",", emails), objectId));
                    }
                    catch (Exception ex)
                    {
                        // Mail errors are logged and swallowed, so the periodic check carries on.
                        log.Error(string.Format("LicenseFileManager: ProcessGracePeriod: Send email for license in grace period failed for licenseId {0}.", objectId), ex);
                    }
                }
                else
                {
                    if (gracePeriodStartDates[objectId].Add(_gracePeriod) < DateTime.Now)
                    {
                        // Grace period over
                        licenseFileError.Reason = "LicenseGracePeriodExpired";
                        log.Warn(string.Format("LicenseFileManager: ProcessGracePeriod: License grace period expired, id: {0}", objectId));
                    }
                    else
                    {
                        licenseFileError.HasError = false;
                        licenseFileError.Reason = "";
                    }
                }
            }
            else
            {
                // A grace date is dropped whenever the license is not over its counts or fails for
                // another reason.
                gracePeriodStartDates.Remove(objectId);
                log.Debug(string.Format("LicenseFileManager: License removed from grace period, id: {0}", objectId));
            }
        }

        /// <summary>
        /// Empty when the address is empty, no subject has it, or the subject has no culture name.
        /// </summary>
        private string GetSubjectCulture(string email)
        {
            var cultureName = "";

            if (!string.IsNullOrEmpty(email))
            {
                Subject s = _bsMgr.UserManager.GetSubjectByEmail(null, email, false);

                if (s != null)
                {
                    cultureName = s.CultureName != null ? s.CultureName : string.Empty;
                }
            }

            return cultureName;
        }

        /// <summary>
        /// At most one notice per license every 30 days, tracked in the settings row's DateParam1.
        /// Example: a last send 31 days ago triggers a send and stamps now. The stamp is saved only
        /// if sending did not throw; failures are logged and the loop moves on.
        /// </summary>
        private void ProcessLicenseThresholdList(Dictionary<int, LicenseFileError> thresholdExceededLicenseDictionary)
        {
            for (int i = 0; i < thresholdExceededLicenseDictionary.Count; i++)
            {
                // ElementAt walks the dictionary by position, so entries must not be added or
                // removed during the loop.
                KeyValuePair<int, LicenseFileError> licenseErrorKVP = thresholdExceededLicenseDictionary.ElementAt(i);

                SettingsDTO settings = _bsMgr.SettingsManager.GetSettings((LoginContext)null, "LicenseFile", licenseErrorKVP.Key, "LicenseThresholdEmailSent", true);
              
                if ((settings.DateParam1.AddDays(30) < DateTime.Now))
                {
                    try
                    {
                        ProcessLicenseThresholdExceeded(licenseErrorKVP.Key, licenseErrorKVP.Value);
                        settings.DateParam1 = System.DateTime.Now;

                        _bsMgr.SettingsManager.SaveSettings((LoginContext)null, settings);
                    }
                    catch (Exception ex)
                    {
                        log.Error(string.Format("LicenseFileManager: Send email for license threshold exceeded failed for licenseId {0}.", licenseErrorKVP.Key), ex);
                    }                    
                }
            }          
        }

        private void ProcessLicenseThresholdExceeded(int objectId, LicenseFileError licenseFileError)
        {
            // Sends only for a warning whose reason is LicenseCountThresholdExceeded; otherwise it
            // does nothing, and the caller still stamps the send date.
            if (licenseFileError.HasWarning && licenseFileError.Reason == "LicenseCountThresholdExceeded")
            {
                string hostName = System.Net.Dns.GetHostName().ToLower(CultureInfo.InvariantCulture);
                List<string> emails = GetLicenseAdminOrSysAdminEmail(licenseFileError.LicenseFile.WorkgroupId);
                Workgroup wg = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, licenseFileError.LicenseFile.WorkgroupId);
                // A missing workgroup leaves the name null in the message.
                string wgName = wg?.WorkgroupName;

                foreach (string e in emails)
                {                  
                    using (Selnomex.Tara.Common.CultureSwitch.SetThreadCulture(GetSubjectCulture(e), _bsMgr.CultureManager.CultureConfig))
                    {
                        StringBuilder emailContent = new StringBuilder(string.Format(LicenseResource.LicenseThresholdReachedEmailMessage, licenseFileError.LicenseFile.ObjectId, hostName, licenseFileError.LicenseCount.Level, licenseFileError.LicenseCount.LicenseCount, licenseFileError.LicenseCount.ActualCount, wgName));

                        _bsMgr.EmailManager.SendGeneralEmail("SelleTra", "SystemError", null, null, e, LicenseResource.LicenseThresholdReached, emailContent.ToString(), "");
                    }
                }

                if (log.IsInfoEnabled) { log.Info(string.Format("LicenseFileManager: ProcessLicenseThresholdExceeded: Email sent to {0} for licenseId {1}", string.Join(",", emails), objectId)); }
            }
        }

        /// <summary>
        /// Recipients are the Admin members of the license's workgroup; when there are none, every
        /// subject with the SYSADMIN system role. Addresses are not filtered.
        /// </summary>
        private List<string> GetLicenseAdminOrSysAdminEmail(int licenseWorkgroupId)
        {
            List<string> emails = new List<string>();
            LoginContext sysadminLoginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
            WorkgroupMemberDTO[] workgroupMembers = _bsMgr.ListWorkgroupMembers(sysadminLoginContext, licenseWorkgroupId, 0, "Workgroup", "Admin", false);

            if (workgroupMembers.Count() == 0)
            {
                IList<SubjectDTO> sysadminSubjects = _bsMgr.WorkgroupManager.GetListOfSubjectsBySystemRole(sysadminLoginContext, "SYSADMIN");

                foreach (SubjectDTO sysadmin in sysadminSubjects)
                {
                    emails.Add(sysadmin.MailAddress);
                }
            }
            else
            {
                foreach (WorkgroupMemberDTO workgroupMember in workgroupMembers)
                {
                    emails.Add(workgroupMember.SubjectDTO.MailAddress);
                }
            }

            return emails;
        }

        /// <summary>
        /// Throws only for LicenseExpired, meaning a real end date at or before now.
        /// </summary>
        public void CheckLicenseExpiry(LicenseFileDTO licenseFileDto)
        {
            LicenseFileError licenseFileError = GetLicenseExpiredError(licenseFileDto);

            if (licenseFileError.HasError)
            {
                throw CreateException(licenseFileError);
            }
        }

        /// <summary>
        /// Always gives the periodic check a chance to run first (with threshold notices). If the
        /// license is blacklisted and a recheck is asked for, it re-evaluates just this license
        /// under the lock and asks again once with both force flags off, so the recursion goes a
        /// single level deep.
        /// </summary>
        public bool IsLicenseFileInBlacklist(RdbTransaction transaction, int licenseFileId, bool allowGracePeriod, bool forceRecheckIfBlacklisted, bool forceCheck)
        {
            CheckAllLicensePeriodic(transaction, allowGracePeriod, forceCheck, true);

            if (_licenseFileBlacklist.ContainsKey(licenseFileId))
            {
                if (forceRecheckIfBlacklisted)
                {
                    lock (this)
                    {
                        UpdateLicenseBlacklist(transaction, licenseFileId, allowGracePeriod);
                    }

                    return IsLicenseFileInBlacklist(transaction, licenseFileId, allowGracePeriod, false, false); ;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Empty when the license is not blacklisted or its reason has no message.
        /// </summary>
        public string GetLicenseFileBlacklistRemarks(int licenseFileId)
        {
            string message = "";
            LicenseFileError licenseFileError;
            
            if (_licenseFileBlacklist.TryGetValue(licenseFileId, out licenseFileError))
            {
                message = GetErrorMessage(licenseFileError);
            }

            return message;
        }

        /// <summary>
        /// Throws the exception built from the stored error when IsLicenseFileInBlacklist reports
        /// the license.
        /// </summary>
        public virtual void CheckLicenseBlacklist(RdbTransaction transaction, int licenseFileId, bool allowGracePeriod, bool forceRecheckIfBlacklisted, bool forceCheck)
        {
            if (IsLicenseFileInBlacklist(transaction, licenseFileId, allowGracePeriod, forceRecheckIfBlacklisted, forceCheck))
            {
                var ex = CreateException(_licenseFileBlacklist[licenseFileId]);
                throw ex;
            }
        }

        /// <summary>
        /// Runs at the end of each blacklist update: a blacklisted root (id 1) throws for any
        /// reason except LicenseAllCountZero. The throw happens after the blacklist has already
        /// been written, so those changes stay.
        /// </summary>
        private void ProcessRootLicenseInBlackList(RdbTransaction transaction, Dictionary<int, LicenseFileError> licenseFileBlacklist)
        {
            if (licenseFileBlacklist.ContainsKey(1))
            {
                LicenseFileError rootLicenseError = licenseFileBlacklist[1];

                // allocated count zero is not considered invalid - in this case we allow root license to go through
                if (rootLicenseError.Reason != "LicenseAllCountZero")
                {
                    LicenseFileDTO rootLicenseFileDto = GetRootLicenseFileDto(transaction);
                    TaraException te = CreateException(rootLicenseError);

                    if (te != null)
                    {
                        throw te;
                    }
                }
            }
        }

        /// <summary>
        /// Re-evaluates one license: its own checks, optional grace handling and the tree check;
        /// then, if it is still clean and has a parent, re-evaluates the parent recursively and
        /// inherits LicenseParentInvalid if the parent ends up blacklisted. Example: 5 with parent
        /// 2 passes, 2 fails on re-evaluation, and 5 is blacklisted citing 2's error.
        /// </summary>
        private void UpdateLicenseBlacklist(RdbTransaction transaction, int licenseFileId, bool allowGracePeriod)
        {
            LicenseFileDTO licenseFileDto = GetLicenseFileDto(transaction, licenseFileId);
            LicenseFileError licenseFileError = GetLicenseIntegrityIntactError(transaction, licenseFileDto);

            if (allowGracePeriod)
            {
                // Grace handling compares with the current live blacklist entry for the id before
                // it is replaced below.
                ProcessGracePeriod(licenseFileId, licenseFileError, _gracePeriodStartDates, _licenseFileBlacklist);
            }

            if (!licenseFileError.HasError)
            {
                // The tree check needs every license, so all DTOs are loaded for each license on
                // the parent chain.
                List<LicenseFileDTO> allLicenseFiles = GetAllLicenseFileDtos(transaction);
                licenseFileError = GetLicenseTreeIntegrityIntactError(licenseFileDto, allLicenseFiles);
            }

            if (!licenseFileError.HasError && licenseFileDto.ParentLicenseFileId > 0)
            {
                UpdateLicenseBlacklist(transaction, licenseFileDto.ParentLicenseFileId, allowGracePeriod);

                if (_licenseFileBlacklist.Keys.Contains(licenseFileDto.ParentLicenseFileId))
                {
                    licenseFileError = CreateInvalidParentLicenseFileError(_licenseFileBlacklist[licenseFileDto.ParentLicenseFileId], licenseFileDto, _licenseFileBlacklist[licenseFileDto.ParentLicenseFileId].LicenseFile);
                }
            }

            UpdateBlacklist(_licenseFileBlacklist, licenseFileId, licenseFileError);

            ProcessRootLicenseInBlackList(transaction, _licenseFileBlacklist);
        }

        /// <summary>
        /// Id 0 (an unsaved object) is ignored. Only an error with HasError is stored; a null error
        /// or a warning removes the entry.
        /// </summary>
        private void UpdateBlacklist(Dictionary<int, LicenseFileError> blacklist, int licenseFileId, LicenseFileError licenseFileError)
        {
            if (licenseFileId == 0)
            {
                return;
            }

            if (licenseFileError != null && licenseFileError.HasError)
            {
                blacklist[licenseFileId] = licenseFileError;
                log.Warn(string.Format("LicenseFileManager: License added to blacklist: LicenseFileError: {0}", licenseFileError.ToString()));
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    if (blacklist.ContainsKey(licenseFileId))
                    {
                        log.Debug(string.Format("LicenseFileManager: License removed from blacklist: Id: {0}, Old error: {1}", licenseFileId, blacklist[licenseFileId].Reason));
                    }
                }

                blacklist.Remove(licenseFileId);
            }
        }

        /// <summary>
        /// Mirror of UpdateBlacklist for warnings: HasWarning stores the error, anything else
        /// removes it, and id 0 is ignored.
        /// </summary>
        private void UpdateWarningList(Dictionary<int, LicenseFileError> warningList, int licenseFileId, LicenseFileError licenseFileError)
        {
            if (licenseFileId == 0)
            {
                return;
            }

            if (licenseFileError != null && licenseFileError.HasWarning)
            {
                warningList[licenseFileId] = licenseFileError;
                log.Warn(string.Format("LicenseFileManager: License added to threshold list: LicenseFileError: {0}", licenseFileError.ToString()));
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    if (warningList.ContainsKey(licenseFileId))
                    {
                        log.Debug(string.Format("LicenseFileManager: License removed from threshold: Id: {0}, Old error: {1}", licenseFileId, warningList[licenseFileId].Reason));
                    }
                }

                warningList.Remove(licenseFileId);
            }
        }

        /// <summary>
        /// Builds a fresh error map for all licenses (refreshing the warning list on the way),
        /// optionally applies grace against the previous live blacklist, copies each remaining
        /// entry into the live blacklist, spreads parent errors to descendants and finally enforces
        /// the root rule.
        /// </summary>
        private void UpdateAllLicenseBlacklist(RdbTransaction transaction, bool allowGracePeriod)
        {
            List<LicenseFileDTO> allLicenseFiles = GetAllLicenseFileDtos(transaction);
            Dictionary<int, LicenseFileError> newLicenseBlackList = GetAllLicenseBlacklist(transaction, allLicenseFiles, _thresholdExceededLicenses);

            if (allowGracePeriod)
            {
                ProcessGracePeriodList(newLicenseBlackList, _licenseFileBlacklist, _gracePeriodStartDates);
            }

            foreach (KeyValuePair<int, LicenseFileError> licenseObjectIdErrorKVP in newLicenseBlackList)
            {
                UpdateBlacklist(_licenseFileBlacklist, licenseObjectIdErrorKVP.Key, licenseObjectIdErrorKVP.Value);
            }

            ProcessInvalidParentLicenseList(_licenseFileBlacklist, allLicenseFiles);

            ProcessRootLicenseInBlackList(transaction, _licenseFileBlacklist);
        }

        private void UpdateLicenseGracePeriod(RdbTransaction transaction)
        {
            // this should be called after we have updated grace period for each licensefile
            foreach (int licenseId in _gracePeriodStartDates.Keys.ToList())
            {
                LicenseFileDTO licenseFileDto = GetLicenseFileDto(transaction, licenseId);
                LicenseFileError licenseFileError = GetLicenseCountExceededError(transaction, licenseFileDto);

                // The grace date is dropped once the license is no longer over its counts at
                // threshold 0.
                if (!licenseFileError.HasError)
                {
                    _gracePeriodStartDates.Remove(licenseId);
                }
            }
        }

        /// <summary>
        /// Ordered checks, first failure wins, each producing a new error object: null means
        /// LicenseNotExist; a root checks its upgrade date; a master checks signature, host and
        /// version; every license checks expiry; then counts. A count over its limit at threshold 0
        /// is an error; within 10% of the limit it is only a warning, so the license stays usable.
        /// </summary>
        public LicenseFileError GetLicenseIntegrityIntactError(RdbTransaction transaction, LicenseFileDTO licenseFile)
        {
            LicenseFileError licenseFileError = new LicenseFileError();
            LicenseFileDTO licenseFileDto = licenseFile;

            if (licenseFileDto == null)
            {
                licenseFileError.HasError = true;
                licenseFileError.Reason = "LicenseNotExist";
            }
            else
            {
                if (licenseFileDto.IsRoot)
                {
                    licenseFileError = GetUseCurrentServerVersionError(licenseFileDto);
                }

                if (!licenseFileError.HasError && licenseFileDto.IsMaster)
                {
                    licenseFileError = GetSignatureVerifiedError(licenseFileDto.LicenseDetailsXml);

                    if (licenseFileError.HasError) // Set license file only when xml is tampered
                    {
                        licenseFileError.LicenseFile = licenseFileDto;
                    }

                    if (!licenseFileError.HasError)
                    {
                        licenseFileError = GetMatchCurrentHostError(licenseFileDto);
                    }

                    if (!licenseFileError.HasError)
                    {
                        licenseFileError = GetSupportedVersionError(licenseFileDto);
                    }
                }

                if (!licenseFileError.HasError)
                {
                    licenseFileError = GetLicenseExpiredError(licenseFileDto);
                }

                if (!licenseFileError.HasError)
                {
                    // Counts are read through the given transaction, so DTOs loaded here are not
                    // cached when a transaction is passed.
                    List<LicenseCountDTO> licenseCountDtos = GetLicenseFileConsumptionCounts(transaction, licenseFileDto.ObjectId);
                    LicenseCountDTO exceededLicenseCount;
                    if (HasLicenseCountExceededThreshold(licenseCountDtos, 0, out exceededLicenseCount))
                    {
                        licenseFileError.HasError = true;
                        licenseFileError.Reason = "LicenseCountExceeded";
                        licenseFileError.LicenseFile = licenseFileDto;
                        licenseFileError.LicenseCount = exceededLicenseCount;
                    }
                    else if (HasLicenseCountExceededThreshold(licenseCountDtos, 0.1, out exceededLicenseCount))
                    {
                        licenseFileError.HasWarning = true;
                        licenseFileError.Reason = "LicenseCountThresholdExceeded";
                        licenseFileError.LicenseFile = licenseFileDto;
                        licenseFileError.LicenseCount = exceededLicenseCount;
                    }
                }
            }

            if (log.IsWarnEnabled)
            {
                if (licenseFileError.HasError)
                {
                    log.Warn(string.Format("LicenseFileManager: GetLicenseIntegrityIntactError: License error found: LicenseFileError {0}", licenseFileError.ToString()));
                }
            }

            return licenseFileError;
        }

        /// <summary>
        /// Fills and returns a new map of errors, one pass per license. Licenses whose own checks
        /// pass have their warning entry refreshed and are then tree-checked against the given
        /// list; a license with its own error keeps whatever warning entry it had.
        /// </summary>
        public Dictionary<int, LicenseFileError> GetAllLicenseBlacklist(RdbTransaction transaction, List<LicenseFileDTO> allLicenseFiles, Dictionary<int, LicenseFileError> licenseWarningList)
        {
            Dictionary<int, LicenseFileError> licenseFileBlacklist = new Dictionary<int, LicenseFileError>();
            LicenseFileError licenseFileError;

            foreach (LicenseFileDTO licenseFile in allLicenseFiles)
            {
                licenseFileError = GetLicenseIntegrityIntactError(transaction, licenseFile);

                if (!licenseFileError.HasError)
                {
                    UpdateWarningList(licenseWarningList, licenseFile.ObjectId, licenseFileError);

                    licenseFileError = GetLicenseTreeIntegrityIntactError(licenseFile, allLicenseFiles);
                }

                UpdateBlacklist(licenseFileBlacklist, licenseFile.ObjectId, licenseFileError);
            }

            return licenseFileBlacklist;
        }

        /// <summary>
        /// Builds the user-facing text from Reason and, for two reasons, Details; an unrecognized
        /// Reason gives an empty string, and unrecognized Details fall back to the unknown-error
        /// text.
        /// </summary>
        private string GetErrorMessage(LicenseFileError licenseFileError)
        {
            StringBuilder sb = new StringBuilder("");

            if (licenseFileError.HasError && !string.IsNullOrEmpty(licenseFileError.Reason))
            {
                switch (licenseFileError.Reason)
                {
                    case "LicenseKeyInvalid":
                        string innerExceptionMsg = LicenseResource.UnknownError;

                        if (!String.IsNullOrEmpty(licenseFileError.Details))
                        {
                            switch (licenseFileError.Details)
                            {
                                case "Failed to verify XML signature":
                                    innerExceptionMsg = LicenseResource.SignatureNotVerified;
                                    break;
                                case "License version not supported":
                                    // Joins the supported versions with ", " and adds a trailing
                                    // space; with one entry, "7.2" gives "7.2 ". Aggregate needs
                                    // at least one element.
                                    string versions = SupportedLicenseVersions.Aggregate((i, j) => i + ", " + j) + " ";
                                    innerExceptionMsg = string.Format(Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource13, versions, licenseFileError.LicenseFile.Version);
                                    break;
                                case "Root workgroup not matched to root license id":
                                case "Root license id not matched to root workgroup":
                                    innerExceptionMsg = LicenseResource.RootLicenseAndRootWorkgroupMismatch;
                                    break;
                                case "Workgroup id not matched to id specified in xml":
                                    innerExceptionMsg = LicenseResource.LicenseAndWorkgroupMismatch;
                                    break;
                            }
                        }

                        sb.Append(string.Format(LicenseResource.LicenseInvalidDueTo, innerExceptionMsg));
                        sb.Append(". ");
                        break;
                    case "LicenseExpired":
                        DateTime endDate = SharedUtils.ParseDateInternal(licenseFileError.LicenseFile.EndDate);
                        sb.Append(string.Format(LicenseResource.LicenseExpired, endDate));
                        sb.Append(". ");
                        sb.Append(LicenseResource.PleaseContactJalroro);
                        sb.Append(". ");
                        break;
                    case "LicenseUpgradeExpired":
                        DateTime upgradeExpiryDate = SharedUtils.ParseDateInternal(licenseFileError.LicenseFile.UpgradeExpiryDate);
                        sb.Append(string.Format(LicenseResource.LicenseUpgradeExpired, upgradeExpiryDate));
                        sb.Append(". ");
                        sb.Append(LicenseResource.PleaseContactJalroro);
                        sb.Append(". ");
                        break;
                    case "LicenseHostMismatch":
                        // This reason is only set when HostNames has entries, so Aggregate has
                        // something to join.
                        string hostNames = licenseFileError.LicenseFile.HostNames.Aggregate((i, j) => i + ", " + j) + " ";
                        string actualHostName = System.Net.Dns.GetHostName();
                        sb.Append(LicenseResource.ServerHostNameMisMatch).Append(hostNames).Append(LicenseResource.ButFound).Append(actualHostName);
                        break;
                    case "LicenseParentInvalid":
                        string parentLicenseExceptionMsg = LicenseResource.ParentLicenseInvalid;
                        sb.Append(string.Format(LicenseResource.LicenseInvalidDueTo, parentLicenseExceptionMsg));
                        sb.Append(". ");
                        break;
                    case "LicenseChildInvalid":
                        string childLicenseExceptionMsg = LicenseResource.UnknownError;

                        if (!String.IsNullOrEmpty(licenseFileError.Details))
                        {
                            switch (licenseFileError.Details)
                            {
                                case "Parent is null":
                                    childLicenseExceptionMsg = LicenseResource.ParentLicenseIsNull;
                                    break;
                                case "Tablet feature not supported in parent":
                                    int tabletFeatureParentLicenseId = licenseFileError.ParentLicenseFile.ObjectId;
                                    childLicenseExceptionMsg = string.Format(LicenseResource.ParentLicenseTabletNotSupported, tabletFeatureParentLicenseId);
                                    break;
                                case "Simple Delegation feature not supported in parent":
                                    int simpleDelegationParentLicenseId = licenseFileError.ParentLicenseFile.ObjectId;
                                    childLicenseExceptionMsg = string.Format(LicenseResource.ParentLicenseSimpleDelegationNotSupported, simpleDelegationParentLicenseId);
                                    break;
                                case "Managerial Delegation feature not supported in parent":
                                    int managerialDelegationParentLicenseId = licenseFileError.ParentLicenseFile.ObjectId;
                                    childLicenseExceptionMsg = string.Format(LicenseResource.ParentLicenseManagerialDelegationNotSupported, managerialDelegationParentLicenseId);
                                    break;
                                case "Archive feature not supported in parent":
                                    int archiveFeatureParentLicenseId = licenseFileError.ParentLicenseFile.ObjectId;
                                    childLicenseExceptionMsg = string.Format(LicenseResource.ParentLicenseArchiveNotSupported, archiveFeatureParentLicenseId);
                                    break;
                                case "Parent end date is earlier":
                                    int parentEndDateLicenseId = licenseFileError.ParentLicenseFile.ObjectId;
                                    DateTime parentEndDate = SharedUtils.ParseDateInternal(licenseFileError.ParentLicenseFile.EndDate);
                                    DateTime childEndDate = SharedUtils.ParseDateInternal(licenseFileError.LicenseFile.EndDate);
                                    childLicenseExceptionMsg = string.Format(LicenseResource.ParentLicenseEndDateEarlier, parentEndDateLicenseId, parentEndDate, childEndDate);
                                    break;
                                case "Parent is evaluation mode is different":
                                    int evaluationParentLicenseId = licenseFileError.ParentLicenseFile.ObjectId;
                                    childLicenseExceptionMsg = LicenseResource.ParentLicenseDifferentEvaluation;
                                    break;
                                case "Parent SelleTra license type is different":
                                    int prLicenseTypeDiffParentLicenseId = licenseFileError.ParentLicenseFile.ObjectId;
                                    childLicenseExceptionMsg = LicenseResource.ParentLicenseDifferentSelleTraLicense;
                                    break;
                                case "Parent Please Compose license type is different":
                                    int pcLicenseTypeDiffParentLicenseId = licenseFileError.ParentLicenseFile.ObjectId;
                                    childLicenseExceptionMsg = LicenseResource.ParentLicenseDifferentPleaseComposeLicense;
                                    break;
                            }
                        }

                        sb.Append(string.Format(LicenseResource.LicenseInvalidDueTo, childLicenseExceptionMsg));
                        sb.Append(". ");
                        break;
                    case "LicenseGracePeriodExpired":
                        // The count data exists here, because this reason only replaces
                        // LicenseCountExceeded, which carries it.
                        sb.Append(string.Format(LicenseResource.LicenseCountExceeded, licenseFileError.LicenseFile.ObjectId, licenseFileError.LicenseCount.Level, licenseFileError.LicenseCount.LicenseCount, licenseFileError.LicenseCount.ActualCount));
                        break;
                    case "LicenseAllCountZero":
                        // Joins three resource fragments around two fixed literal words.
                        sb.Append(Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource312).Append(" SelleTra ").Append(Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource315).Append(" PleaseCompose ").Append(Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource.BSResource314);
                        break;
                    case "LicenseNotExist":
                        sb.Append(Selnomex.Tara.BusinessServices.App_GlobalResources.LicenseResource.LicenseNotExist);
                        break;
                    case "LicenseCountExceeded":
                        sb.Append(Selnomex.Tara.BusinessServices.App_GlobalResources.LicenseResource.CannotPerformAction).Append(licenseFileError.LicenseCount.LicenseType).Append(" ").Append(licenseFileError.LicenseCount.Level).Append(Selnomex.Tara.BusinessServices.App_GlobalResources.LicenseResource.Users);
                        break;
                    // These reason strings are the full sentences that SaveMasterLicenseFileXml
                    // stores as Reason.
                    case "Invalid permission to create master license":
                        sb.Append(Selnomex.Tara.BusinessServices.App_GlobalResources.LicenseResource.InvalidPermissionCreateMasterLicense);
                        break;
                    case "Invalid permission to create sub license":
                        sb.Append(Selnomex.Tara.BusinessServices.App_GlobalResources.LicenseResource.InvalidPermissionCreateSubLicense);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Maps a Reason to a user exception code, with the message from GetErrorMessage and the
        /// error's ToString as detail. It returns null when there is no error or the reason is not
        /// listed, which is why some callers test for null.
        /// </summary>
        public TaraException CreateException(LicenseFileError licenseFileError)
        {
            TaraException exception = null;

            if (licenseFileError.HasError && !string.IsNullOrEmpty(licenseFileError.Reason))
            {
                switch (licenseFileError.Reason)
                {
                    case "LicenseKeyInvalid":
                        exception = new TaraUserException(TaraUserExceptionCode.InvalidLicenseKey, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "LicenseExpired":
                        exception = new TaraUserException(TaraUserExceptionCode.LicenseKeyExpired, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "LicenseUpgradeExpired":
                        exception = new TaraUserException(TaraUserExceptionCode.LicenseUpgradeKeyExpired, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "LicenseHostMismatch":
                        exception = new TaraUserException(TaraUserExceptionCode.MisMatchedNetbios, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "LicenseParentInvalid":
                        exception = new TaraUserException(TaraUserExceptionCode.InvalidParentLicense, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "LicenseChildInvalid":
                        exception = new TaraUserException(TaraUserExceptionCode.InvalidChildLicense, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    // An expired grace period and an exceeded count share the same code.
                    case "LicenseGracePeriodExpired":
                        exception = new TaraUserException(TaraUserExceptionCode.OperationNotPermitted, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "LicenseAllCountZero":
                        exception = new TaraUserException(TaraUserExceptionCode.LicenseKeyNoSelleTraLicenseAllocated, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "LicenseNotExist":
                        exception = new TaraUserException(TaraUserExceptionCode.NoLicense, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "LicenseCountExceeded":
                        exception = new TaraUserException(TaraUserExceptionCode.OperationNotPermitted, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    case "Invalid permission to create master license":
                        exception = new TaraUserException(TaraUserExceptionCode.NoPermissionToCreateMasterLicense, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                    // Both permission reasons map to the same code.
                    case "Invalid permission to create sub license":
                        exception = new TaraUserException(TaraUserExceptionCode.NoPermissionToCreateMasterLicense, GetErrorMessage(licenseFileError), licenseFileError.ToString());
                        break;
                }
            }

            return exception;
        }
        

        /// <summary>
        /// Masters always pass. A sublicense's parent is looked up only in the given list, so a
        /// parent missing from it produces "Parent is null".
        /// </summary>
        public LicenseFileError GetLicenseTreeIntegrityIntactError(LicenseFileDTO targetLicenseFile, List<LicenseFileDTO> allLicenseFiles)
        {
            LicenseFileError licenseFileError = new LicenseFileError();

            if (!targetLicenseFile.IsMaster)
            {
                LicenseFileDTO parentLicenseFileDto = allLicenseFiles.FirstOrDefault(x => x.ObjectId == targetLicenseFile.ParentLicenseFileId);
                licenseFileError = IsParentChildLicenseRelationshipIntegrityIntact(parentLicenseFileDto, targetLicenseFile);
            }

            if (log.IsWarnEnabled)
            {
                if (licenseFileError.HasError)
                {
                    log.Warn(string.Format("LicenseFileManager: GetLicenseTreeIntegrityIntactError: License error found: LicenseFileError {0}", licenseFileError.ToString()));
                }
            }

            return licenseFileError;
        }

        /// <summary>
        /// Once an error is set, later calls change nothing, and their lambdas are not even
        /// evaluated, so only the first failing rule is reported.
        /// </summary>
        private void CheckAndUpdateLicenseFileError(LicenseFileError licenseFileError, Func<bool> errorCondition, string reason, string details, Func<string> additionalDataFunc)
        {
            if (!licenseFileError.HasError)
            {
                if (errorCondition())
                {
                    licenseFileError.HasError = true;
                    licenseFileError.Reason = reason;
                    licenseFileError.Details = details;

                    if (additionalDataFunc != null)
                    {
                        licenseFileError.AdditionalData = additionalDataFunc();
                    }
                }
            }
        }

        /// <summary>
        /// Rules in order: the child may not enable Tablet, SimpleDelegation, ManagerialDelegation
        /// or Archive unless the parent does; a parent with an end date may not end before the
        /// child; an evaluation parent requires an evaluation child with the same message, compared
        /// case-insensitively; both license types must match.
        /// </summary>
        private LicenseFileError IsParentChildLicenseRelationshipIntegrityIntact(LicenseFileDTO parent, LicenseFileDTO child)
        {
            LicenseFileError licenseFileError = new LicenseFileError();

            if (parent == null)
            {
                licenseFileError.HasError = true;
                licenseFileError.Reason = "LicenseChildInvalid";
                licenseFileError.Details = "Parent is null";
                licenseFileError.LicenseFile = child;
                licenseFileError.ParentLicenseFile = null;
            }
            else
            {
                CheckAndUpdateLicenseFileError(licenseFileError, () => !parent.IsFeatureEnabled("Tablet") && child.IsFeatureEnabled("Tablet"),
                    "LicenseChildInvalid", "Tablet feature not supported in parent", null);
                CheckAndUpdateLicenseFileError(licenseFileError, () => !parent.IsFeatureEnabled("SimpleDelegation") && child.IsFeatureEnabled("SimpleDelegation"),
                    "LicenseChildInvalid", "Simple Delegation feature not supported in parent", null);
                CheckAndUpdateLicenseFileError(licenseFileError, () => !parent.IsFeatureEnabled("ManagerialDelegation") && child.IsFeatureEnabled("ManagerialDelegation"),
                    "LicenseChildInvalid", "Managerial Delegation feature not supported in parent", null);
                CheckAndUpdateLicenseFileError(licenseFileError, () => !parent.IsFeatureEnabled("Archive") && child.IsFeatureEnabled("Archive"),
                    "LicenseChildInvalid", "Archive feature not supported in parent", null);
                // A parent without an end date never fails this rule. Example: a parent ending in
                // 10 days with a child ending in 20 fails; a child without an end date parses to
                // MinValue and passes.
                CheckAndUpdateLicenseFileError(licenseFileError, () =>
                {
                    DateTime parentEndDate = SharedUtils.ParseDateInternal(parent.EndDate);
                    DateTime childEndDate = SharedUtils.ParseDateInternal(child.EndDate);
                    return parentEndDate != DateTime.MinValue && parentEndDate < childEndDate;
                }, "LicenseChildInvalid", "Parent end date is earlier", () =>
                {
                    DateTime parentEndDate = SharedUtils.ParseDateInternal(parent.EndDate);
                    DateTime childEndDate = SharedUtils.ParseDateInternal(child.EndDate);
                    return string.Format("Parent license end date: {0}, Child license end date: {1} ", parentEndDate, childEndDate);
                });

                // A non-evaluation parent puts no evaluation rule on the child.
                if (parent.IsEvaluation)
                {
                    CheckAndUpdateLicenseFileError(licenseFileError, () => !child.IsEvaluation, "LicenseChildInvalid", "Parent is evaluation mode is different", () => string.Format("Parent is evaluation: {0}, Child is evaluation: {1} ", parent.IsEvaluation.ToString(), child.IsEvaluation.ToString()));
                    CheckAndUpdateLicenseFileError(licenseFileError, () => !string.Equals(child.EvaluationMessage, parent.EvaluationMessage, StringComparison.OrdinalIgnoreCase), "LicenseChildInvalid", "Parent is evaluation mode is different", () => string.Format("Parent evaluation message: {0}, Child evaluation message: {1} ", parent.EvaluationMessage, child.EvaluationMessage));
                }

                CheckAndUpdateLicenseFileError(licenseFileError, () => parent.SelleTraLicenseType != child.SelleTraLicenseType, "LicenseChildInvalid", "Parent SelleTra license type is different", null);
                CheckAndUpdateLicenseFileError(licenseFileError, () => parent.PleaseComposeLicenseType != child.PleaseComposeLicenseType, "LicenseChildInvalid", "Parent Please Compose license type is different", null);
            }

            // The child and parent are attached to every failure, including "Parent is null",
            // where the parent is null.
            if (licenseFileError.HasError)
            {
                licenseFileError.LicenseFile = child;
                licenseFileError.ParentLicenseFile = parent;
            }

            return licenseFileError;
        }

        /// <summary>
        /// True when the embedded signature verifies against _publicKey; malformed XML throws
        /// instead.
        /// </summary>
        public bool IsSignatureVerified(string licenseDetailsXml)
        {
            return !GetSignatureVerifiedError(licenseDetailsXml).HasError;
        }

        /// <summary>
        /// LoadXml throws XmlException for malformed or empty text before any error object is
        /// returned. A failed verification is reported as LicenseKeyInvalid.
        /// </summary>
        public LicenseFileError GetSignatureVerifiedError(string licenseDetailsXml)
        {
            LicenseFileError licenseFileError = new LicenseFileError();
            XmlDocument licenseXmlDocument = new XmlDocument();
            licenseXmlDocument.LoadXml(licenseDetailsXml);

            licenseFileError.HasError = !XmlUtils.VerifySignature(licenseXmlDocument, _publicKey);

            if (licenseFileError.HasError)
            {
                licenseFileError.Reason = "LicenseKeyInvalid";
                licenseFileError.Details = "Failed to verify XML signature";
            }

            return licenseFileError;
        }

        /// <summary>
        /// An empty version is accepted; any other version must exactly match an entry of
        /// SupportedLicenseVersions, so "7.2" passes and "7.20" fails.
        /// </summary>
        public LicenseFileError GetSupportedVersionError(LicenseFileDTO licenseFile)
        {
            LicenseFileError licenseFileError = new LicenseFileError();
            licenseFileError.HasError = !String.IsNullOrEmpty(licenseFile.Version) && !SupportedLicenseVersions.Contains(licenseFile.Version);

            if (licenseFileError.HasError)
            {
                licenseFileError.Reason = "LicenseKeyInvalid";
                licenseFileError.Details = "License version not supported";
                licenseFileError.LicenseFile = licenseFile;
            }

            return licenseFileError;
        }

        /// <summary>
        /// True when GetLicenseExpiredError reports an error.
        /// </summary>
        public bool HasLicenseExpired(LicenseFileDTO licenseFile)
        {
            return GetLicenseExpiredError(licenseFile).HasError;
        }

        /// <summary>
        /// Reads the current consumption through the transaction, then applies the threshold-0
        /// test.
        /// </summary>
        public LicenseFileError GetLicenseCountExceededError(RdbTransaction transaction, LicenseFileDTO licenseFile)
        {
            List<LicenseCountDTO> licenseCountDtos = GetLicenseFileConsumptionCounts(transaction, licenseFile.ObjectId);
            return GetLicenseCountExceededError(licenseFile, licenseCountDtos);
        }

        /// <summary>
        /// On failure, the error carries the first level found exceeded, in the order Compose,
        /// Power, Enhanced, Standard.
        /// </summary>
        public LicenseFileError GetLicenseCountExceededError(LicenseFileDTO licenseFile, List<LicenseCountDTO> licenseCountDtos)
        {
            LicenseFileError licenseFileError = new LicenseFileError();
            LicenseCountDTO exceededLicenseCount;

            licenseFileError.HasError = HasLicenseCountExceededThreshold(licenseCountDtos, 0, out exceededLicenseCount);

            if (licenseFileError.HasError)
            {
                licenseFileError.Reason = "LicenseCountExceeded";
                licenseFileError.LicenseFile = licenseFile;
                licenseFileError.LicenseCount = exceededLicenseCount;
            }

            return licenseFileError;
        }

        /// <summary>
        /// MinValue means no expiry. An end date equal to now already counts as expired because of
        /// the &lt;= test.
        /// </summary>
        public LicenseFileError GetLicenseExpiredError(LicenseFileDTO licenseFile)
        {
            LicenseFileError licenseFileError = new LicenseFileError();

            DateTime endDate = SharedUtils.ParseDateInternal(licenseFile.EndDate);
            licenseFileError.HasError = !endDate.Equals(DateTime.MinValue) && endDate <= DateTime.Now;

            if (licenseFileError.HasError)
            {
                licenseFileError.Reason = "LicenseExpired";
                licenseFileError.LicenseFile = licenseFile;
                licenseFileError.AdditionalData = string.Format("EndDate: {0} ", endDate.ToString());
            }

            return licenseFileError;
        }

        /// <summary>
        /// The error starts set, so a root with an empty upgrade date fails. A non-empty date fails
        /// only when it parses to a real date earlier than the server's release date; a value that
        /// parses to MinValue passes.
        /// </summary>
        public LicenseFileError GetUseCurrentServerVersionError(LicenseFileDTO licenseFile)
        {
            LicenseFileError licenseFileError = new LicenseFileError();
            licenseFileError.HasError = true;

            string upgradeExpiryDate = licenseFile.UpgradeExpiryDate;
            if (!string.IsNullOrEmpty(upgradeExpiryDate))
            {
                DateTime upgradeKeyExpiry = SharedUtils.ParseDateInternal(upgradeExpiryDate);
                licenseFileError.HasError = !upgradeKeyExpiry.Equals(DateTime.MinValue) && upgradeKeyExpiry < _bsMgr.SERVER_RELEASE_DATE;
            }

            if (licenseFileError.HasError)
            {
                licenseFileError.Reason = "LicenseUpgradeExpired";
                licenseFileError.LicenseFile = licenseFile;
            }

            return licenseFileError;
        }

        /// <summary>
        /// True when the current host is allowed by the license's host list.
        /// </summary>
        public bool MatchCurrentHost(LicenseFileDTO licenseFile)
        {
            bool match = !GetMatchCurrentHostError(licenseFile).HasError;

            return match;
        }

        /// <summary>
        /// A null or empty host list allows any host. Otherwise "*" or a case-insensitive match
        /// with Dns.GetHostName is required.
        /// </summary>
        public LicenseFileError GetMatchCurrentHostError(LicenseFileDTO licenseFile)
        {
            LicenseFileError licenseFileError = new LicenseFileError();
            List<string> hostNames = licenseFile.HostNames;
            string hostName = System.Net.Dns.GetHostName();

            if (hostNames != null && hostNames.Count > 0)
            {
                string match = hostNames.FirstOrDefault(x => x == "*" || String.Equals(hostName, x, StringComparison.OrdinalIgnoreCase));
                licenseFileError.HasError = String.IsNullOrEmpty(match);
            }

            if (licenseFileError.HasError)
            {
                licenseFileError.Reason = "LicenseHostMismatch";
                licenseFileError.LicenseFile = licenseFile;
                string hostNamesDesc = hostNames.Aggregate((i, j) => i + ", " + j) + " ";
                licenseFileError.AdditionalData = string.Format("License HostName(s): {0}, Actual Host Name: {1} ", hostNamesDesc, hostName);
            }

            return licenseFileError;
        }

        /// <summary>
        /// Thresholds outside (0, 1) become 0. The tests are cumulative down the ladder: Power
        /// alone, then Enhanced plus Power, then all three, so spare higher seats cover a lower
        /// shortfall; Compose is tested alone. Example at threshold 0: Power BalanceCount 2 and
        /// Enhanced BalanceCount -1 give a sum of 1, which is not below 0, so nothing is exceeded.
        /// The first failing test decides which level is reported.
        /// </summary>
        public bool HasLicenseCountExceededThreshold(List<LicenseCountDTO> licenseCountDtos, double threshold, out LicenseCountDTO exceededLicenseCount)
        {
            double maxThreshold = 0;

            if ((threshold > 0) && (threshold < 1))
            {
                maxThreshold = threshold;
            }

            exceededLicenseCount = null;

            bool exceeded = false;

            // Levels missing from the list use default DTOs, so they still take part in the sums.
            LicenseCountDTO standardLicenseCount = new LicenseCountDTO();
            LicenseCountDTO enhancedLicenseCount = new LicenseCountDTO();
            LicenseCountDTO powerLicenseCount = new LicenseCountDTO();
            LicenseCountDTO composeLicenseCount = new LicenseCountDTO();

            foreach (LicenseCountDTO licenseCount in licenseCountDtos)
            {
                switch (licenseCount.Level)
                {
                    case "Standard":
                        standardLicenseCount = licenseCount;
                        break;
                    case "Enhanced":
                        enhancedLicenseCount = licenseCount;
                        break;
                    case "Power":
                        powerLicenseCount = licenseCount;
                        break;
                    case "Compose":
                        composeLicenseCount = licenseCount;
                        break;
                }
            }

            if (composeLicenseCount.BalanceCount < ZeroIfNegative(composeLicenseCount.LicenseCount) * maxThreshold)
            {
                exceeded = true;
                exceededLicenseCount = composeLicenseCount;
            }
            else if (powerLicenseCount.BalanceCount < ZeroIfNegative(powerLicenseCount.LicenseCount) * maxThreshold)
            {
                exceeded = true;
                exceededLicenseCount = powerLicenseCount;
            }
            else if ((enhancedLicenseCount.BalanceCount + powerLicenseCount.BalanceCount) < (ZeroIfNegative(enhancedLicenseCount.LicenseCount) + ZeroIfNegative(powerLicenseCount.LicenseCount)) * maxThreshold)
            {
                exceeded = true;
                exceededLicenseCount = enhancedLicenseCount;
            }
            else if ((standardLicenseCount.BalanceCount + enhancedLicenseCount.BalanceCount + powerLicenseCount.BalanceCount) < (ZeroIfNegative(standardLicenseCount.LicenseCount) + ZeroIfNegative(enhancedLicenseCount.LicenseCount) + ZeroIfNegative(powerLicenseCount.LicenseCount)) * maxThreshold)
            {
                exceeded = true;
                exceededLicenseCount = standardLicenseCount;
            }

            return exceeded;
        }

        /// <summary>
        /// True when the Compose level has a positive allocation.
        /// </summary>
        public bool HasPleaseComposeLicense(LicenseFileDTO licenseFile)
        {
            List<string> licenseLevels = new List<string> { "Compose" };
            
            return HasLicenseLevel(licenseFile, licenseLevels);
        }

        /// <summary>
        /// True when any of Standard, Enhanced or Power has a positive allocation.
        /// </summary>
        public bool HasSelleTraLicense(LicenseFileDTO licenseFile)
        {
            List<string> licenseLevels = new List<string> { "Enhanced", "Power", "Standard" };

            return HasLicenseLevel(licenseFile, licenseLevels);
        }

        /// <summary>
        /// Fails with LicenseAllCountZero only when none of the four levels has an allocation above
        /// 0; negative or zero counts do not count.
        /// </summary>
        public LicenseFileError GetZeroLicenseCountError(LicenseFileDTO licenseFile)
        {
            List<string> licenseLevels = new List<string> { "Enhanced", "Power", "Standard", "Compose" };
            LicenseFileError licenseFileError = new LicenseFileError();

            if (!HasLicenseLevel(licenseFile, licenseLevels))
            {
                licenseFileError.HasError = true;
                licenseFileError.Reason = "LicenseAllCountZero";
                licenseFileError.LicenseFile = licenseFile;
            }

            return licenseFileError;
        }

        /// <summary>
        /// Offline mode answers false without reading any license.
        /// </summary>
        public bool HasSelleTraContributorLicense(RdbTransaction transaction, int licenseFileId)
        {
            if (_bsMgr.IsInOfflineMode())
            {
                return false;
            }
            else
            {
                LicenseFileDTO licFileDto = GetLicenseFileDto(transaction, licenseFileId);

                return HasSelleTraContributorLicense(licFileDto);
            }
        }

        /// <summary>
        /// True when Enhanced or Power has a positive allocation.
        /// </summary>
        public bool HasSelleTraContributorLicense(LicenseFileDTO licenseFile)
        {
            List<string> licenseLevels = new List<string> { "Enhanced", "Power" };

            return HasLicenseLevel(licenseFile, licenseLevels);
        }

        public bool IsFeatureEnabled(RdbTransaction transaction, int licenseFileId, string featureName)
        {
            LicenseFileDTO licenseFileDto = GetLicenseFileDto(transaction, licenseFileId);

            return IsFeatureEnabled(licenseFileDto, featureName);
        }

        /// <summary>
        /// A null DTO gives false.
        /// </summary>
        public bool IsFeatureEnabled(LicenseFileDTO licenseFileDto, string featureName)
        {
            bool isEnabled = false;

            if (licenseFileDto != null)
            {
                isEnabled = licenseFileDto.IsFeatureEnabled(featureName);
            }

            return isEnabled;
        }


        /// <summary>
        /// True as soon as one listed level has a count above 0; a null license or an empty level
        /// list gives false.
        /// </summary>
        private bool HasLicenseLevel(LicenseFileDTO licenseFile, List<string> licenseLevels)
        {
            bool ret = false;

            if (licenseFile != null && licenseLevels != null && licenseLevels.Count > 0)
            {
                foreach (LicenseCountDTO licCount in licenseFile.LicenseCounts)
                {
                    if (licenseLevels.Contains(licCount.Level))
                    {
                        if ((licCount.LicenseCount) > 0)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// A sublicense may be created only under certain conditions. The workgroup must not own a
        /// master license. No ancestor below the top may own a sublicense; the starting workgroup
        /// itself is excluded from that test, and the top workgroup, whose ParentWorkgroupId is 0,
        /// is not examined. No descendant, at any depth, may own its license. Ownership means the
        /// license's WorkgroupId equals the workgroup's id. The walk up relies on the parent chain
        /// reaching 0.
        /// </summary>
        public bool CanCreateSubLicense(LoginContext loginContext, int workgroupId)
        {
            int curWorkgroupId = workgroupId;
            WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(loginContext, curWorkgroupId);
            LicenseFileDTO licFile = _bsMgr.GetLicenseFile(loginContext, workgroup.LicenseId);

            // Licensefile workgroup check is needed for backward compatibility, for sub-license under workgroup of master license with GroupId = 1
            if(licFile.WorkgroupId == workgroupId && licFile.ParentLicenseFileId == 0)
            {
                return false;
            }

            // Check the workgroup and all ascenders, find 1) 1st level master license workgroup id 2) max workgroup id in the list 3) no license or license parentid is greater than 0 in any workgroup
            while (true)
            {
                var group = _bsMgr.GetWorkgroup(loginContext, curWorkgroupId);

                if (group.ParentWorkgroupId == 0)
                {
                    break;
                }
                else
                {
                    // check licensefile to see parent 
                    LicenseFileDTO licFile2 = _bsMgr.GetLicenseFile(loginContext, group.LicenseId);

                    if(licFile2 != null)
                    {
                        if (licFile2.WorkgroupId == curWorkgroupId)
                        {
                            // Excluding the starting workgroup lets an existing sublicense owner
                            // receive another sublicense under it.
                            if (licFile2.ParentLicenseFileId != 0 && curWorkgroupId != workgroupId)
                            {
                                return false;
                            }
                        }
                    }
                    
                    curWorkgroupId = group.ParentWorkgroupId;
                }
            }

            // Check all descendent workgroup is first level sublicense.
            List<WorkgroupDTO> descendentWorkgroupDto = _bsMgr.WorkgroupManager.GetWorkgroupDescendents(loginContext, workgroupId).ToList();

            // The nested check returns true on the first descendant that owns its license, so the
            // answer here is the negation.
            var allDescendentsDoNotContainFirstLevelLicense = !CheckIfDescendentWorkgroupContainsFirstLevelOfLicense(loginContext, descendentWorkgroupDto);

            return allDescendentsDoNotContainFirstLevelLicense;
        }

        /// <summary>
        /// Walks from the workgroup upward and returns false if any workgroup on the way, the
        /// starting one included, uses a license with a non-zero parent; the top workgroup is not
        /// examined. Example: 12 under 4 under 1 checks the licenses of 12 and 4 only. Loads go
        /// through GetLicenseFile, so id 1 comes from the pinned root object.
        /// </summary>
        public bool CanCreateMasterLicense(RdbTransaction tran, int workgroupId)
        {
            int curWorkgroupId = workgroupId;

            // Check the workgroup and all ascenders, find 1) 1st level master license workgroup id 2) max workgroup id in the list 3) no license or license parentid is greater than 0 in any workgroup
            while (true)
            {
                var group = _bsMgr.WorkgroupManager.GetWorkgroup(tran, curWorkgroupId);

                if (group.ParentWorkgroupId == 0)
                {
                    break;
                }
                else
                {
                    BusinessObjects.LicenseFile licFile = GetLicenseFile(tran, group.LicenseId);

                    if (licFile != null)
                    {
                        if (licFile.ParentLicenseFileId != 0)
                        {
                            return false;
                        }
                    }

                    curWorkgroupId = group.ParentWorkgroupId;
                }
            }

            return true;
        }

        /// <summary>
        /// The login context is not used; the check runs with a null transaction.
        /// </summary>
        public bool CanCreateMasterLicense(LoginContext loginContext, int workgroupId)
        {
            return CanCreateMasterLicense((RdbTransaction)null, workgroupId);
        }

        /// <summary>
        /// Returns true on the first workgroup whose license names that workgroup as owner;
        /// otherwise it repeats the check on that workgroup's descendants. Null entries are
        /// skipped.
        /// </summary>
        bool CheckIfDescendentWorkgroupContainsFirstLevelOfLicense(LoginContext loginContext, List<WorkgroupDTO> workgroupDtos)
        {
            int workgroupId;

            foreach (WorkgroupDTO workgroup in workgroupDtos)
            {
                if (workgroup != null)
                {
                    workgroupId = workgroup.ObjectId;

                    // Check workgroup licensefile
                    LicenseFileDTO licFile2 = _bsMgr.GetLicenseFile(loginContext, workgroup.LicenseId);

                    if (licFile2 != null)
                    {
                        if (licFile2.WorkgroupId == workgroupId)
                        {
                            return true;
                        }
                    }

                    // Find descendent
                    List<WorkgroupDTO> subWorkgi = _bsMgr.WorkgroupManager.GetWorkgroupDescendents(loginContext, workgroup.ObjectId).ToList();

                    if (subWorkgi.Any() && CheckIfDescendentWorkgroupContainsFirstLevelOfLicense(loginContext, subWorkgi))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
