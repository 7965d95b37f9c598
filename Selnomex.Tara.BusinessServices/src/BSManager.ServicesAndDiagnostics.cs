/*
 * Exposes service-level operations of the business services facade: offline data packages, control
 * set repository lookups, date formatting, login validation helpers, event forwarding, sysadmin
 * self tests, cache and diagnostics access, log files, review metrics and paragraphs. Most public
 * methods that take a LoginContext first run ValidateLoginContext. It rejects null, foreign or
 * invalid contexts and, when asked, checks the license blacklist. Admin-only methods then also
 * check sysadmin rights. The work itself is handed to manager fields such as _offlineClientMgr,
 * _reviewMetricsManager, _eventMgr and _logFileManager, or to static managers, so this part keeps
 * no state of its own beyond the logger. The control set methods reread ControlSetRepository.xml
 * from the configuration directory on every call.
 */
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;
using static Selnomex.Tara.BSInterface.StatusCodes;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Cache;
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraServiceIntf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace Selnomex.Tara.BusinessServices
{
    public partial class BSManager : BSInterface.BSInterface
    {
        /// <summary>
        /// One logger, named after the declaring type, shared by every BSManager instance.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Concrete methods for BSInterface

        /// <summary>
        /// Runs the licensed login check, then lets _offlineClientMgr build the package for
        /// reviewId.
        /// </summary>
        public OfflineDataPackageDTO PrepareOfflineDataPackage(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);

            return _offlineClientMgr.PrepareOfflineDataPackage(loginContext, reviewId);
        }

        /// <summary>
        /// The download and delete calls address a package by guid, and the chunk call also by
        /// index and total count. The login context is checked here but not passed on to the
        /// manager.
        /// </summary>
        public byte[] DownloadOfflineDataPackagePart(LoginContext loginContext, int indexOfChunk, int totalNumberOfChunk, string guid)
        {
            ValidateLoginContext(loginContext, true);

            return _offlineClientMgr.DownloadOfflineDataPackagePart(indexOfChunk, totalNumberOfChunk, guid);
        }

        public void DeleteOfflineDataPackage(LoginContext loginContext, string guid)
        {
            ValidateLoginContext(loginContext, true);

            _offlineClientMgr.DeleteOfflineDataPackage(guid);
        }

        public byte[] GetOfflineClientWeb(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);

            // Returns raw bytes from _offlineClientMgr for the caller's context, after the
            // licensed login check.
            return _offlineClientMgr.GetOfflineClientWeb(loginContext);
        }

        // BSInterface.BSInterface methods
        public string GetControlSetRepositoryFilePath(LoginContext loginContext)
        {
            // Ignores loginContext and validates nothing. With ConfigDir "C:/cfg" the result is
            // "C:/cfg/ControlSetRepository.xml", always joined with a forward slash.
            return String.Format("{0}/{1}", ConfigDir, "ControlSetRepository.xml");
        }

        public string GetControlSetGroupName(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            var fileName = GetControlSetRepositoryFilePath(loginContext);

            // Returns the workgroup's configured group name only when the repository file exists
            // and holds a controlSetGroup element with exactly that name attribute. Every other
            // case gives an empty string.
            if (File.Exists(fileName))
            {
                var doc = new XmlDocument();
                doc.Load(fileName);

                // The group name is StringParam1 of the workgroup's ControlSetGroup configuration
                // entry. A missing entry or an empty value ends the lookup.
                var configDTO = GetConfiguration(loginContext, ObjectType.WORKGROUP, workgroupId, "ControlSetGroup");
                if (configDTO != null && !String.IsNullOrEmpty(configDTO.StringParam1))
                {
                    // The name goes into the XPath literal as it is, so the match is exact and
                    // case-sensitive.
                    var controlSetGroupNode = doc.SelectSingleNode(String.Format("//controlSetGroup[@name='{0}']",
                        configDTO.StringParam1));
                    if (controlSetGroupNode != null)
                    {
                        return configDTO.StringParam1;
                    }
                }
            }

            return String.Empty;
        }

        public string GetControlSetGroupXML(LoginContext loginContext, string controlSetGroupName, string locationName)
        {
            ValidateLoginContext(loginContext, true);

            var fileName = GetControlSetRepositoryFilePath(loginContext);

            if (File.Exists(fileName))
            {
                var doc = new XmlDocument();
                doc.Load(fileName);

                // Selects the controlSet elements whose location attribute matches, under a
                // controlSetGroup of the given name that lies anywhere below the root element.
                var nodeList = doc.SelectNodes(String.Format("*//controlSetGroup[@name='{0}']/controlSet[@location='{1}']",
                    controlSetGroupName, locationName));

                if (nodeList != null)
                {
                    // Builds a detached wrapper element that carries both name and location, so
                    // the caller gets one group restricted to one location.
                    var newNode = doc.CreateNode(XmlNodeType.Element, "controlSetGroup", String.Empty);
                    var nameAttribute = doc.CreateAttribute("name");
                    nameAttribute.Value = controlSetGroupName;
                    var locationAttribute = doc.CreateAttribute("location");
                    locationAttribute.Value = locationName;

                    newNode.Attributes.Append(nameAttribute);
                    newNode.Attributes.Append(locationAttribute);

                    // The matches are copied into a list first. AppendChild moves each node out of
                    // its original parent, which would disturb a live node list during
                    // enumeration.
                    foreach (XmlNode xmlNode in nodeList.Cast<XmlNode>().ToList())
                    {
                        newNode.AppendChild(xmlNode);
                    }

                    // With no matching controlSet the result is an empty wrapper, e.g.
                    // <controlSetGroup name="G" location="L" />. Only a missing file yields an
                    // empty string.
                    return newNode.OuterXml;
                }
            }

            return String.Empty;
        }
        // BSInterface.BSInterface methods

        public StatusCodeDTO[] ListStatusCodes()
        {
            // Needs no login context. The business objects from _businessObjectMgr are converted
            // to StatusCodeDTO.
            return BusinessObjectManager.BusinessObjectsToDtos<StatusCodeDTO>(_businessObjectMgr.ListStatusCodes()).ToArray();
        }

        public virtual string FormatDateForDisplay(LoginContext loginContext, DateTime date, bool showTime)
        {
            // Validation passes true for partialLoginOK; the formatting itself is done by the
            // context-free overload below.
            ValidateLoginContext(loginContext, false, true);
            return FormatDateForDisplay(date, showTime);
        }

        public string FormatDateForDisplay(DateTime date, bool showTime)
        {
            // DateTime.MinValue is treated as no date and gives an empty string rather than a
            // formatted value.
            if (date == DateTime.MinValue)
            {
                return "";
            }
            // The patterns come from the current thread's culture, so the same date can print
            // differently for different callers.
            var culture = GetCulture();
            if (showTime)
            {
                // The date and time patterns are joined by one space. For example, "dd.MM.yyyy"
                // and "HH:mm" give the pattern "dd.MM.yyyy HH:mm".
                return date.ToString(culture.DisplayDateFormat + " " + culture.DisplayTimeFormat);
            }
            else
            {
                return date.ToString(culture.DisplayDateFormat);
            }
        }

        /// <summary>
        /// Checks run in order: a null context, then a context that is not a LoginContextImpl, then
        /// one whose ContextValid is false. Each failure throws a security TaraUserException with
        /// its own resource message.
        /// </summary>
        private void ValidateLoginContext(LoginContext loginContext, bool checkLicense, bool partialLoginOK)
        {
            if (loginContext == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.SecurityException, BSResource.LOGIN_CONTEXT_IS_NULL);
            }

            if (!(loginContext is LoginContextImpl))
            {
                throw new TaraUserException(TaraUserExceptionCode.SecurityException, BSResource.BSResource101);
            }

            if (!loginContext.ContextValid)
            {
                throw new TaraUserException(TaraUserExceptionCode.SecurityException, BSResource.BSResource102);
            }

            if (checkLicense)
            {
                // The license blacklist is checked only when checkLicense is true, the system is
                // not in offline mode and the user is not sysadmin.
                if (!IsInOfflineMode() && !_authorizationManager.IsSysAdmin(loginContext))
                {
                    LicenseFileManager.CheckLicenseBlacklist(null, loginContext.LicenseFileDTO.ObjectId, true, false, false);
                }
            }
        }

        private void ValidateLoginContext(LoginContext loginContext, bool checkLicense)
        {
            // Shorthand that passes false for partialLoginOK.
            ValidateLoginContext(loginContext, checkLicense, false);
        }

        private void ValidateReviewNotCompleted(int reviewId)
        {
            // Reads the review without a transaction. A status of "T" makes the caller stop with
            // DataIsOutdatedError.
            var review = _reviewMgr.GetReview((RdbTransaction)null, reviewId);
            if (review.Status == "T")
            {
                throw new TaraUserException(TaraUserExceptionCode.ReviewGeneric, BSResource.DataIsOutdatedError);
            }
        }

        private void ValidateZoneCanBeEdited(int zoneId)
        {
            var zone = ZoneManager.GetZone(null, zoneId);
            // A missing zone is handled like one in any status other than New or OK: both throw
            // DataIsOutdatedError.
            if (zone == null || (zone.ZoneStatus != ZoneStatus.New && zone.ZoneStatus != ZoneStatus.OK))
            {
                throw new TaraUserException(TaraUserExceptionCode.ReviewGeneric, BSResource.DataIsOutdatedError);
            }
        }

        #endregion Concrete methods for BSInterface

        #region Services Management

        public void ApplicationShutdown()
        {
            // Logging comes before disposal, so the shutdown is recorded even if a Dispose call
            // throws. Each of the two objects is disposed only if it is not null.
            log.Debug("ApplicationShutdown");
            
            ((IDisposable)SelfHostedWebInstance)?.Dispose();

            _fileConversionMgr?.Dispose();
        }

        public bool ShuttingDown
        {
            get;
            set;
        }

        protected bool IsRunningWithImpersonation()
        {
            // The process user name is compared case-insensitively with the invariant culture.
            // Only NETWORK SERVICE and ASPNET count as not impersonating; any other name is logged
            // and returns true.
            if (String.Compare(Environment.UserName, "NETWORK SERVICE", true, CultureInfo.InvariantCulture) == 0
                 || String.Compare(Environment.UserName, "ASPNET", true, CultureInfo.InvariantCulture) == 0)
            {
                return false;
            }
            else
            {
                log.Info("Executing code as the user " + Environment.UserName);
                return true;
            }
        }

        public virtual CultureDTO GetCulture()
        {
            // Looks up the culture by the current thread's culture name, e.g. "de-DE", so the
            // result follows whichever thread handles the call.
            return _cultureManager.GetCulture(Thread.CurrentThread.CurrentCulture.Name);
        }

        public string GetBSResource(String name)
        {
            // ResourceManager.GetString uses the current UI culture and returns null for an
            // unknown name.
            return BSResource.ResourceManager.GetString(name);
        }

        #endregion Services Management

        #region Event Calls Handling

        /// <summary>
        /// add specific instance event to event manager for calling and catching event
        /// </summary>
        public void AddEventSource(object eventSource)
        {
            _eventMgr.AddEventSource(eventSource);
        }

        public void RaiseEvent(object Sender, TaraEventArgs EventArgs)
        {
            // Forwards with an explicit sender. The single-argument overload below always uses
            // this BSManager as the sender.
            _eventMgr.RaiseEvent(Sender, EventArgs);
        }

        public virtual void RaiseEvent(TaraEventArgs EventArgs)
        {
            _eventMgr.RaiseEvent(this, EventArgs);
        }

        public void SetHandler(string EventName, MulticastDelegate handler)
        {
            _eventMgr.SetHandler(EventName, handler);
        }

        public MulticastDelegate GetHandler(string EventName)
        {
            return _eventMgr.GetHandler(EventName);
        }

        private void RaiseEvents(IList<object> contextData)
        {
            // Only items that are TaraEventArgs are raised, in list order, and other objects in
            // contextData are ignored. Each one goes through the virtual RaiseEvent, so a subclass
            // override sees all of them.
            foreach (var arg in contextData.OfType<TaraEventArgs>())
            {
                RaiseEvent(arg);
            }
        }

        #endregion Event Calls Handling

        /// <summary>
        /// Dispatches on testId by checking each branch in turn. An unknown id, the
        /// process-document test and the option 4 test all end with null.
        /// </summary>
        public object SelfTest(LoginContext loginContext, Guid testId, object param)
        {
            #region Pre-requisite

            string remotingUrl = GetConfig("Tara.Service.RemotingUrl");
            ValidateLoginContext(loginContext, true);

            // Self tests need a valid, licensed login and sysadmin rights. Anyone else gets a
            // plain TaraException.
            if (!IsSysAdmin(loginContext))
            {
                throw new TaraException("you must be sysadmin to run self tests");
            }

            #endregion Pre-requisite

            #region Return Opened Test Document

            if (testId == SelfTestTypes.TEST_TYPE_GET_TEST_DOCUMENT)
            {
                string fileType = (string)param;
                // param must be a file extension string. For example, "pdf" opens
                // ConfigDir/resources/selftest/sample_pdf.pdf.
                string sampleFilePath = ConfigDir + "/resources/selftest/sample_" + fileType + "." + fileType;

                // The stream is returned open for reading, and the caller owns it and must dispose
                // it.
                return new FileStream(sampleFilePath, FileMode.Open, FileAccess.Read);
            }

            #endregion Return Opened Test Document

            #region Try Process Document in Tara.Service 

            if (testId == SelfTestTypes.TEST_TYPE_PROCESS_DOCUMENT)
            {
                string fileType = (string)param;
                string fileName = "sample_" + fileType + "." + fileType;
                string sampleFile = ConfigDir + "/resources/selftest/" + fileName;
                // A fresh temp directory receives a copy of the sample, so the remote service
                // works on the copy and not on the file in the config directory.
                string tempDir = GetTempFilename("selfTest", "dir");

                #region Prepare temp directory for FileConversion

                Directory.CreateDirectory(tempDir);
                string tempFile = tempDir + "/" + fileName;
                File.Copy(sampleFile, tempFile);

                #endregion Prepare temp directory for FileConversion

                // Gets a .NET Remoting proxy for TaraService at the configured URL. The call's
                // result is not kept, and this branch then falls through to return null.
                TaraService remoteSvcAsset = (TaraService)Activator.GetObject(typeof(TaraService), remotingUrl);
                remoteSvcAsset.SelfTest_ProcessDocument(tempDir, fileName);
            }

            #endregion Try Process Document in Tara.Service 

            #region Try Measuring Performance of Database

            if (testId == SelfTestTypes.TEST_TYPE_DATABASE_PERFORMANCE)
            {
                // Times two ways of reading one config entry, 1000 times each. An empty param
                // string falls back to the AllowDownload entry.
                DateTime timeStart = DateTime.Now;
                Random rnd = new Random();
                string configEntryName = (String.IsNullOrEmpty(param.ToString()))? "AllowDownload" : param.ToString();

                #region Randomly Get Workgroup

                // The workgroups visible to the caller are the pool for random picks in both
                // loops.
                WorkgroupDTO[] workgroups = ListWorkgroupsVisibleForSubject(loginContext);

                #endregion Randomly Get Workgroup

                for (int i = 0; i < 1000; i++)
                {
                    #region Randomly call GetConfig with 1000 times

                    #region Randomly Get Reference Object Type and ID
                    
                    // Each round picks a random workgroup, lists its reviews and targets a random
                    // review if there is one. Otherwise it uses the workgroup type with
                    // referenceId left at 1.
                    int wgIndex = rnd.Next(0, workgroups.Length);
                    int workgroupId = workgroups[wgIndex].ObjectId;

                    ListReviewDTO criteria = new ListReviewDTO();
                    criteria.WorkgroupId = workgroupId;

                    ReviewDTO[] reviews = ListReviews(loginContext, criteria);
                    ObjectType referenceType;
                    int referenceId = 1;

                    if (reviews.Any())
                    {
                        referenceType = ObjectType.REVIEW;
                        int rvIndex = rnd.Next(0, reviews.Length);
                        referenceId = reviews[rvIndex].ObjectId;
                    }
                    else
                    {
                        referenceType = ObjectType.WORKGROUP;
                    }
                    #endregion Randomly Get Reference Object Type and ID
                    
                    // The returned DTO is discarded; only the elapsed time counts. ListReviews
                    // also runs in every round of both loops, so both timings include it.
                    ConfigDTO dto = GetConfiguration(loginContext, referenceType, referenceId, configEntryName);

                    #endregion Randomly call GetConfig with 1000 times
                }
                // Wall-clock time for the first loop, taken from DateTime.Now. The clock then
                // restarts for the direct-select loop.
                TimeSpan timeSpanViaProcedure = DateTime.Now.Subtract(timeStart);
                timeStart = DateTime.Now;

                for (int i = 0; i < 1000; i++)
                {
                    #region Select Config Entry straight from Database with 1000 times

                    #region Randomly Get Reference Object Type and ID
                    
                    int wgIndex = rnd.Next(0, workgroups.Length);
                    int workgroupId = workgroups[wgIndex].ObjectId;

                    ListReviewDTO criteria = new ListReviewDTO();
                    criteria.WorkgroupId = workgroupId;

                    ReviewDTO[] reviews = ListReviews(loginContext, criteria);
                    ObjectType referenceType;
                    int referenceId = 1;

                    if (reviews.Any())
                    {
                        referenceType = ObjectType.REVIEW;
                        int rvIndex = rnd.Next(0, reviews.Length);
                        referenceId = reviews[rvIndex].ObjectId;
                    }
                    else
                    {
                        referenceType = ObjectType.WORKGROUP;
                    }
                    #endregion Randomly Get Reference Object Type and ID

                    // ObjectType is formatted by name. Single quotes in the entry name are doubled
                    // so it stays one SQL string literal, e.g. O'Key becomes 'O''Key'.
                    string query = String.Format("SELECT * FROM T_CONFIG WHERE RefObjectType = '{0}' AND RefObjectId = {1} AND EntryName = '{2}'",
                        referenceType, referenceId, configEntryName.Replace("'", "''"));

                    // The select is opened and closed straight away, and its rows are never read
                    // here.
                    RdbSelect sel = RdbManager.GetSelect(null, query);
                    RdbManager.CloseSelect(sel);

                    #endregion Select Config Entry straight from Database with 1000 times
                }

                TimeSpan timeSpanDirectToDB = DateTime.Now.Subtract(timeStart);

                // The result is text with <br> separators that gives the entry name and both
                // TimeSpan values.
                return String.Format("Configuration: {0}<br>"
                    + "Time Span for calling StoredProcedure (1000 times): {1}<br>"
                    + "Time Span for direct Select from database (1000 times): {2}<br>"
                    + "End.",
                    configEntryName, timeSpanViaProcedure.ToString(), timeSpanDirectToDB.ToString());
            }

            #endregion Try Measuring Performance of Database

            #region Try Option 4 Test

            if (testId == SelfTestTypes.TEST_TYPE_4)
            {
            }

            #endregion Try Option 4 Test

            return null;
        }

        #region Cache Management

        public CacheInfoDTO[] GetSystemCacheInformation(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);

            // Sysadmin-only, after the usual licensed login check. Non-admins get a TaraException.
            if (IsSysAdmin(loginContext))
            {
                return BaseCacheManager.GetAllCacheInformation().ToArray();
            }
            else
            {
                throw new TaraException("System cache is only accessible by sysadmin.");
            }
        }

        public void ClearSystemCache(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);

            if (IsSysAdmin(loginContext))
            {
                // Clears the caches known to BaseCacheManager and needs the same rights as reading
                // cache information.
                BaseCacheManager.ClearAllCache();
            }
            else
            {
                throw new TaraException("System cache is only accessible by sysadmin.");
            }
        }

        #endregion Cache Management

        #region Diagnostic Related Methods

        public string GetTempDirectory(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            if (!IsSysAdmin(loginContext))
            {
                throw new TaraException("Temporary directory is only accessible by sysadmin.");
            }

            // The config path goes through ResolvePathInConfig and then Path.GetFullPath, which
            // turns any relative result into an absolute one against the process's current
            // directory.
            return Path.GetFullPath(ResolvePathInConfig(GetConfig("Tara.Temp.Dir")));
        }

        public string GetFileStoreDataDirectory(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            if (!IsSysAdmin(loginContext))
            {
                throw new TaraException("File store data directory is only accessible by sysadmin.");
            }

            return Path.GetFullPath(ResolvePathInConfig(GetConfig("Tara.Filestore.DataDir")));
        }

        public string GetOfficeServiceUrl(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            if (!IsSysAdmin(loginContext))
            {
                throw new TaraException("Office Service Url is only accessible by sysadmin.");
            }

            // Returned straight from _fileConversionMgr after the sysadmin check.
            return _fileConversionMgr.OfficeServiceUrl;
        }

        public IReadOnlyCollection<NameValueDTO> GetDatabaseDetails(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            if (!IsSysAdmin(loginContext))
            {
                throw new TaraException("Database details is only accessible by sysadmin.");
            }

            // The name/value pairs describing the database come from _rdbManager.
            return _rdbManager.GetDatabaseDetails();
        }

        private void InitializeDocumentCacheManager()
        {
            var physicalMemoryLimitPercentageString = _configMgr.GetConfig("Tara.Cache.Document.PhysicalMemoryLimitPercentage");
            // Both config values are parsed into nullable types and handed to
            // DocumentCacheManager.Init as they come back. Being a byte, the percentage cannot
            // exceed 255.
            byte? physicalMemoryLimitPercentage = Selnomex.Tara.Common.Utils.ParseByte(physicalMemoryLimitPercentageString);

            var cacheSlidingExpirationString = _configMgr.GetConfig("Tara.Cache.Document.SlidingExpiration");
            TimeSpan? slidingExpiration = Selnomex.Tara.Common.Utils.ParseTimeSpan(cacheSlidingExpirationString);

            DocumentCacheManager.Init(physicalMemoryLimitPercentage, slidingExpiration);
        }

        #endregion Diagnostic Related Methods

        #region LogFileManager Methods

        public LogFileDTO[] ListLogFiles(LoginContext loginContext, LogFileType logFileType)
        {
            ValidateLoginContext(loginContext, true);
            // Log file access needs a licensed login and then ValidateIsSysAdmin, both before
            // _logFileManager is touched.
            ValidateIsSysAdmin(loginContext);
            return _logFileManager.ListLogFiles(logFileType);
        }

        public byte[] GetLogFileContent(LoginContext loginContext, string filename)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsSysAdmin(loginContext);
            return _logFileManager.GetLogFileContent(filename);
        }

        public void DeleteLogFile(LoginContext loginContext, string filename)
        {
            ValidateLoginContext(loginContext, true);
            ValidateIsSysAdmin(loginContext);
            _logFileManager.DeleteLogFile(filename);
        }

        #endregion LogFileManager Methods

        #region ReviewMetrics

        public IReadOnlyList<ReviewMetricsDTO> ListReviewMetrics(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            // ToArray copies the results, so the caller gets a fixed array rather than a lazy
            // sequence.
            return _reviewMetricsManager.ListReviewMetrics(workgroupId).ToArray();
        }

        public ReviewMetricsDTO GetReviewMetrics(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMetricsManager.GetReviewMetrics(loginContext, objectId);
        }

        public int SaveReviewMetrics(LoginContext loginContext, ReviewMetricsDTO reviewMetricsDto)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMetricsManager.SaveReviewMetrics(loginContext, reviewMetricsDto);
        }

        public void DeleteReviewMetrics(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true);
            _reviewMetricsManager.DeleteReviewMetrics(loginContext, objectId);
        }

        public void DeleteReviewMetricsByWorkgroupId(RdbTransaction trans, LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            // Runs inside the caller's transaction. loginContext is validated but not passed on to
            // the manager.
            _reviewMetricsManager.DeleteReviewMetricsByWorkgroupId(trans, workgroupId);
        }

        //---------------- ReviewMetricsValues --------------

        public void SaveReviewMetricsSnapshot(LoginContext loginContext, int workgroupId, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            _reviewMetricsManager.SaveReviewMetricsSnapshot(loginContext, workgroupId, reviewId);
        }

        public IReadOnlyList<ReviewMetricsValueDTO> ListReviewMetricsValues(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMetricsManager.ListReviewMetricsValues(loginContext, reviewId).ToArray();
        }

        public void SaveReviewMetricsValues(LoginContext loginContext, IReadOnlyList<ReviewMetricsValueDTO> reviewMetricsValues)
        {
            ValidateLoginContext(loginContext, true);

            // Each distinct review id is checked once, so ids 5, 5, 7 check reviews 5 and 7. Null
            // entries and null ids are skipped. A failing check throws before anything is saved.
            foreach (var reviewId in reviewMetricsValues.Select(v => v?.ReviewId).Distinct())
            {
                if (reviewId != null && !IsReviewOwner(loginContext, reviewId.Value, loginContext.SubjectId))
                {
                    // The detail message puts the subject id and the review id together for the
                    // rejected owner check.
                    throw new TaraUserException(TaraUserExceptionCode.InsufficientPrivilege, "User Not Review Owner", BSResource.BSResource108 + loginContext.SubjectId + "reviewId:" + reviewId.Value);
                }
            }
            _reviewMetricsManager.SaveReviewMetricsValues(reviewMetricsValues);
        }

        public bool HasEmptyMandatoryReviewMetrics(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            // Checks only that the login is valid; the review is not checked for ownership here.
            return _reviewMetricsManager.HasEmptyMandatoryReviewMetrics(reviewId);
        }

        public string GetEncryptedPassword(LoginContext loginContext, string password)
        {
            ValidateLoginContext(loginContext, true);
            // Encryption is delegated to _authenticationMgr along with the caller's context.
            return _authenticationMgr.GetEncryptedPassword(loginContext, password);
        }
        #endregion ReviewMetrics

        #region ParagraphManager
        public IList<ParagraphDTO> GetAllParagraphsForReviewDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            // The paragraph calls validate the login and then pass to the static ParagraphManager.
            // This one does not pass the login context on.
            return ParagraphManager.GetAllParagraphsForReviewDocument(reviewId, documentId);
        }

        public ParagraphDTO GetParagraph(LoginContext loginContext, int paragraphObjectId)
        {
            ValidateLoginContext(loginContext, true);
            return ParagraphManager.GetParagraph(loginContext, paragraphObjectId);
        }

        public ParagraphDTO GetParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            return ParagraphManager.GetParagraph(loginContext, reviewId, documentId, paragraphId);
        }

        public bool HasParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            // A null transaction is passed to ParagraphManager.
            return ParagraphManager.HasParagraph(loginContext, null, reviewId, documentId, paragraphId);
        }

        public void AddParagraph(LoginContext loginContext, ParagraphDTO dto, bool isAddBefore)
        {
            ValidateLoginContext(loginContext, true);
            ParagraphManager.AddParagraph(loginContext, dto, isAddBefore);
        }

        public void DeleteParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true);
            ParagraphManager.DeleteParagraph(loginContext, reviewId, documentId, paragraphId);
        }
        #endregion

        /// <summary>
        /// A FileLogger built with null base arguments whose Log and SaveLog overrides do nothing,
        /// so calls through it write and save nothing.
        /// </summary>
        private class NullLogger : FileLogger
        {
            public NullLogger() : base(null, null, null)
            {
            }

            public override void Log(string msg)
            {
            }

            public override void SaveLog()
            {
            }
        }
    }
}
