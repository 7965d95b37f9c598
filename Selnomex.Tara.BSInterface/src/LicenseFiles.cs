/*
 * Defines the licensing vocabulary and contract. It holds string codes for license types, levels,
 * features, parameter keys, blacklist reasons and details, server modes and permission messages,
 * plus a few numeric defaults. The Methods interface reads, saves, validates and checks license
 * files, with master licenses and sublicenses handled by separate calls. Feature checks come in
 * scopes such as root, current user, given subject, workgroup, review or license id. The ForRoot
 * checks, ServerMode, IsSubscriptionMode and IsSysAdminLoginOnly take no LoginContext; every other
 * method takes one as its first argument.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface.App_GlobalResources;

namespace Selnomex.Tara.BSInterface {
  // LicenseFiles

  public class LicenseFiles {
    public const string LICENSE_TYPE_ACTIVE = "Active";
    public const string LICENSE_TYPE_NAMED = "Named";

    public const string LICENSE_LEVEL_STANDARD = "Standard";
    public const string LICENSE_LEVEL_ENHANCED = "Enhanced";
    public const string LICENSE_LEVEL_POWER = "Power";
    public const string LICENSE_LEVEL_COMPOSE = "Compose";

    /// <summary>
    /// Each feature here has a matching BLACKLIST_DETAILS_PARENT_*_NOT_SUPPORTED message below, one
    /// per feature.
    /// </summary>
    public const string LICENSE_FEATURE_TABLET = "Tablet";
    public const string LICENSE_FEATURE_SIMPLE_DELEGATION = "SimpleDelegation";
    public const string LICENSE_FEATURE_MANAGERIAL_DELEGATION = "ManagerialDelegation";
    public const string LICENSE_FEATURE_ARCHIVE = "Archive";

    /// <summary>
    /// ROOT_LICENSE_ID and NULL_LICENSE_ID are distinct ints, 1 and 0, so a zero id never equals
    /// the root id.
    /// </summary>
    public const int ROOT_LICENSE_ID = 1;
    public const int NULL_LICENSE_ID = 0;
    public const string ROOT_LICENSE_FILE_NAME = "license.xml";

    /// <summary>
    /// The key text is PascalCase: PARAM_END_DATE is "EndDate" and PARAM_HOSTNAME is "HostName", so
    /// the constant name does not always give the casing.
    /// </summary>
    public const string PARAM_SERVER_MODE = "ServerMode";
    public const string PARAM_HOSTNAME = "HostName";
    public const string PARAM_UPGRADE_EXPIRY_DATE = "UpgradeExpiryDate";
    public const string PARAM_CUSTOMER_NAME = "CustomerName";
    public const string PARAM_END_DATE = "EndDate";
    public const string PARAM_EVALUATION = "Evaluation";
    public const string PARAM_EVALUATION_MESSAGE = "EvaluationMessage";
    public const string PARAM_CREATE_USER_NAME = "CreateUserName";
    public const string PARAM_CREATE_DATE = "CreateDate";
    public const string PARAM_WORKGROUP_ID = "WorkgroupId";
    public const string PARAM_EXPIRY_PURGE_PERIOD = "ExpiryPurgePeriod";
    public const string PARAM_SYSADMIN_LOGIN_ONLY = "SysadminLoginOnly";

    /// <summary>
    /// Twelve reason codes, each a PascalCase string distinct from the others.
    /// </summary>
    public const string BLACKLIST_REASON_LICENSE_KEY_INVALID = "LicenseKeyInvalid";
    public const string BLACKLIST_REASON_LICENSE_EXPIRED = "LicenseExpired";
    public const string BLACKLIST_REASON_LICENSE_UPGRADE_EXPIRED = "LicenseUpgradeExpired";
    public const string BLACKLIST_REASON_LICENSE_HOST_MISMATCH = "LicenseHostMismatch";
    public const string BLACKLIST_REASON_LICENSE_COUNT_EXCEEDED = "LicenseCountExceeded";
    public const string BLACKLIST_REASON_LICENSE_COUNT_THRESHOLD_EXCEEDED = "LicenseCountThresholdExceeded";
    public const string BLACKLIST_REASON_LICENSE_PARENT_INVALID = "LicenseParentInvalid";
    public const string BLACKLIST_REASON_LICENSE_CHILD_INVALID = "LicenseChildInvalid";
    public const string BLACKLIST_REASON_LICENSE_PARENT_NOT_FOUND = "LicenseParentNotFound";
    public const string BLACKLIST_REASON_LICENSE_GRACE_PERIOD_EXPIRED = "LicenseGracePeriodExpired";
    public const string BLACKLIST_REASON_LICENSE_ALL_COUNT_ZERO = "LicenseAllCountZero";
    /// <summary>
    /// The value is "LicenseNotExist", not a form of the name LICENSE_NULL, so code matching on the
    /// text must use "LicenseNotExist".
    /// </summary>
    public const string BLACKLIST_REASON_LICENSE_NULL = "LicenseNotExist";

    /// <summary>
    /// These details are English sentences written as literals rather than BSIResource lookups, so
    /// they do not change with the resource strings.
    /// </summary>
    public const string BLACKLIST_DETAILS_PARENT_NULL = "Parent is null";
    public const string BLACKLIST_DETAILS_PARENT_INVALID = "Parent is invalid";
    public const string BLACKLIST_DETAILS_PARENT_TABLET_NOT_SUPPORTED = "Tablet feature not supported in parent";
    public const string BLACKLIST_DETAILS_PARENT_SIMPLE_DELEGATION_NOT_SUPPORTED = "Simple Delegation feature not supported in parent";
    public const string BLACKLIST_DETAILS_PARENT_MANAGERIAL_DELEGATION_NOT_SUPPORTED = "Managerial Delegation feature not supported in parent";
    public const string BLACKLIST_DETAILS_PARENT_ARCHIVE_NOT_SUPPORTED = "Archive feature not supported in parent";
    public const string BLACKLIST_DETAILS_PARENT_END_DATE_EARLIER = "Parent end date is earlier";
    public const string BLACKLIST_DETAILS_PARENT_EVALUATION_MISMATCH = "Parent is evaluation mode is different";
    public const string BLACKLIST_DETAILS_PARENT_SELLETRA_LICENSE_TYPE_MISMATCH = "Parent SelleTra license type is different";
    public const string BLACKLIST_DETAILS_PARENT_PLEASE_COMPOSE_LICENSE_TYPE_MISMATCH = "Parent Please Compose license type is different";

    public const string BLACKLIST_DETAILS_SIGNATURE_NOT_VERIFIED = "Failed to verify XML signature";
    public const string BLACKLIST_DETAILS_VERSION_NOT_SUPPORTED = "License version not supported";
    public const string BLACKLIST_DETAILS_ROOT_WORKGROUP_MISMATCH = "Root workgroup not matched to root license id";
    public const string BLACKLIST_DETAILS_ROOT_LICENSE_MISMATCH = "Root license id not matched to root workgroup";
    public const string BLACKLIST_DETAILS_INVALID_WORKGROUP_ID_MISMATCH = "Workgroup id not matched to id specified in xml";

    /// <summary>
    /// Server modes are lowercase, unlike the PascalCase license types and levels; ServerMode()
    /// returns a string and IsSubscriptionMode() returns a bool.
    /// </summary>
    public const string SERVER_MODE_SUBSCRIPTION = "subscription";
    public const string SERVER_MODE_CORPORATE = "corporate";
    public const string SERVER_MODE_OEM = "oem";

    /// <summary>
    /// A sentinel of -1, held as an int, whereas the two count defaults below are doubles.
    /// </summary>
    public const int DISABLE_EXPIRY_PURGE = -1;

    /// <summary>
    /// The value 0.1 is a fraction and needs the double type; the reminder period, 30, is whole but
    /// shares that type.
    /// </summary>
    public const double DEFAULT_LICENSE_COUNT_THRESHOLD = 0.1;
    public const double DEFAULT_LICENSE_COUNT_THRESHOLD_REMINDER_PERIOD = 30;

    /// <summary>
    /// Each INVALID_PERMISSION message has a counterpart below, PERMISSION_TO_CREATE_*, whose text
    /// is the same without the word "Invalid" and with a capital P.
    /// </summary>
    public const string INVALID_PERMISSION_TO_CREATE_MASTER_LICENSE = "Invalid permission to create master license";
    public const string INVALID_PERMISSION_TO_CREATE_SUB_LICENSE = "Invalid permission to create sub license";


    /// <summary>
    /// Held as a string rather than a number.
    /// </summary>
    public const string CURRENT_LICENSE_VERSION = "7.2";

    public const string PERMISSION_TO_CREATE_MASTER_LICENSE = "Permission to create master license";
    public const string PERMISSION_TO_CREATE_SUB_LICENSE = "Permission to create sub license";
    public interface Methods {
      LicenseFileDTO GetLicenseFile (LoginContext loginContext, int licenseId);
      LicenseFileDTO GetLicenseFileForSubject (LoginContext loginContext, int subjectId);
      List<LicenseFileDTO> GetLicenseFiles (LoginContext loginContext, int[] licenseFileIds);
      LicenseFileDTO GetMasterLicenseFileForSublicense (LoginContext loginContext, int sublicenseId);
      LicenseFileDTO GetRootLicenseFile(LoginContext loginContext);
      int SaveSublicenseFile(LoginContext loginContext, LicenseFileDTO licenseFileDto);
      /// <summary>
      /// Unlike SaveSublicenseFile, which takes a DTO, the master license is saved from raw XML for
      /// a workgroup, together with an existingObjectId.
      /// </summary>
      int SaveMasterLicenseFileXml(LoginContext loginContext, int workgroupId, string licenseDetailsXml, int existingObjectId);
      void DeleteLicenseFile(LoginContext loginContext, int licenseFileId);
      List<LicenseFileDTO> GetAllLicenseFiles(LoginContext loginContext);
      List<LicenseFileDTO> GetAllMasterLicenseFiles (LoginContext loginContext);
      List<LicenseFileDTO> GetAllSublicenseFiles (LoginContext loginContext, int masterLicenseFileId);
      List<LicenseCountDTO> GetAllSuballocations (LoginContext loginContext, int parentLicenseFileId);
      List<LicenseCountDTO> GetLicenseFileConsumptionCounts (LoginContext loginContext, int licenseFileId);
      /// <summary>
      /// Both take the raw license XML string: one builds a LicenseFileDTO from it, the other only
      /// reports a bool.
      /// </summary>
      LicenseFileDTO ExtractLicenseFileFromXml(LoginContext loginContext, string licenseDetailXml);
      bool IsSignatureVerified(LoginContext loginContext, string licenseDetailsXml);
      
      /// <summary>
      /// Expiry is checked on a DTO the caller already holds, while the grace-period, blacklist and
      /// remarks calls look the file up by id.
      /// </summary>
      bool HasLicenseExpired(LoginContext loginContext, LicenseFileDTO licenseFile);
      bool IsLicenseFileInGracePeriod(LoginContext loginContext, int licenseFileId);
      bool IsLicenseFileInBlacklist(LoginContext loginContext, int licenseFileId);
      string GetLicenseFileBlacklistRemarks(LoginContext loginContext, int licenseFileId);

      bool HasSelleTraContributorLicense(LoginContext loginContext, int licenseFileId);


      //error msgs
      string GetLicenseEvaluationMessage(LoginContext loginContext, int licenseFileId);
      string GetLicenseEvaluationMessageForRoot();
      string GetLicenseDisplayText(LoginContext loginContext);

      // license framework for feature checks (roles and license)
      bool IsPleaseComposeLicensedForRoot();
      bool IsPleaseComposeLicensedForCurrentUser(LoginContext loginContext);
      bool IsPleaseComposeLicensedForUser(LoginContext loginContext, int subjectId);
      bool IsPleaseComposeLicensedForWorkgroup(LoginContext loginContext, int workgroupId);

      bool IsSelleTraLicensedForRoot();
      bool IsSelleTraLicensedForCurrentUser(LoginContext loginContext);
      bool IsSelleTraLicensedForUser(LoginContext loginContext, int subjectId);
      bool IsSelleTraLicensedForWorkgroup(LoginContext loginContext, int workgroupId);

      /// <summary>
      /// Feature checks do not cover every scope. Simple delegation has only the current user;
      /// managerial delegation adds user and workgroup; archive is per review; flight mode is per
      /// current user or license id; tablet is per current user or root.
      /// </summary>
      bool IsSimpleDelegationFeatureLicensedForCurrentUser(LoginContext loginContext);

      bool IsManagerialDelegationFeatureLicensedForCurrentUser(LoginContext loginContext);
      bool IsManagerialDelegationFeatureLicensedForUser(LoginContext loginContext, int subjectId);
      bool IsManagerialDelegationFeatureLicensedForWorkgroup(LoginContext loginContext, int workgroupId);

      bool IsArchiveFeatureLicensedForReview(LoginContext loginContext, int reviewId);

      bool IsFlightModeFeatureLicensedForCurrentUser(LoginContext loginContext);
      bool IsFlightModeFeatureLicensed(LoginContext loginContext, int licenseId);

      bool IsTabletFeatureLicensedForCurrentUser(LoginContext loginContext);
      bool IsTabletFeatureLicensedForRoot();

      bool IsSubscriptionMode();
      bool IsSysAdminLoginOnly();
      string ServerMode();

      /// <summary>
      /// The admin and create checks below take an explicit workgroupId; this one takes only the
      /// context.
      /// </summary>
      bool IsMasterLicenseAdminForCurrentWorkgroup(LoginContext loginContext);

      bool IsMasterLicenseAdminForWorkgroup(LoginContext loginContext, int workgroupId);

      bool CanCreateSubLicense(LoginContext loginContext, int workgroupId);

      bool CanCreateMasterLicense(LoginContext loginContext, int workgroupId);
      bool CanViewLicenseReport(LoginContext loginContext, int workgroupId);
      string GetLicenseManagerStatus(LoginContext loginContext);

      /// <summary>
      /// Returns a List&lt;SubjectDTO&gt; built from the given unfiltered list and licenseId.
      /// </summary>
      List<SubjectDTO> FilterByMasterOrTopLevelSublicense(LoginContext loginContext, int licenseId, List<SubjectDTO> unfilteredSubjects);
    }
  }
}
