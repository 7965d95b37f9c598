namespace Selnomex.Tara.BusinessServices.App_GlobalResources
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LicenseResource
    {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LicenseResource()
        {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Selnomex.Tara.BusinessServices.App_GlobalResources.LicenseResource", typeof(LicenseResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string ActualCount
        {
            get
            {
                return ResourceManager.GetString("ActualCount", resourceCulture);
            }
        }
        
        internal static string AdditionalData
        {
            get
            {
                return ResourceManager.GetString("AdditionalData", resourceCulture);
            }
        }
        
        internal static string AdminDeleteLic
        {
            get
            {
                return ResourceManager.GetString("AdminDeleteLic", resourceCulture);
            }
        }
        
        internal static string AdminEditLic
        {
            get
            {
                return ResourceManager.GetString("AdminEditLic", resourceCulture);
            }
        }
        
        internal static string AdminOrLicenseOwnerValidateLic
        {
            get
            {
                return ResourceManager.GetString("AdminOrLicenseOwnerValidateLic", resourceCulture);
            }
        }
        
        internal static string AdminRequestLic
        {
            get
            {
                return ResourceManager.GetString("AdminRequestLic", resourceCulture);
            }
        }
        
        internal static string AttemptedDeleteLic
        {
            get
            {
                return ResourceManager.GetString("AttemptedDeleteLic", resourceCulture);
            }
        }
        
        internal static string AttemptedSaveLic
        {
            get
            {
                return ResourceManager.GetString("AttemptedSaveLic", resourceCulture);
            }
        }
        
        internal static string ButFound
        {
            get
            {
                return ResourceManager.GetString("ButFound", resourceCulture);
            }
        }
        
        internal static string CannotListLic
        {
            get
            {
                return ResourceManager.GetString("CannotListLic", resourceCulture);
            }
        }
        
        internal static string CannotPerformAction
        {
            get
            {
                return ResourceManager.GetString("CannotPerformAction", resourceCulture);
            }
        }
        
        internal static string EndDate
        {
            get
            {
                return ResourceManager.GetString("EndDate", resourceCulture);
            }
        }
        
        internal static string InvalidPermissionCreateMasterLicense
        {
            get
            {
                return ResourceManager.GetString("InvalidPermissionCreateMasterLicense", resourceCulture);
            }
        }
        
        internal static string InvalidPermissionCreateSubLicense
        {
            get
            {
                return ResourceManager.GetString("InvalidPermissionCreateSubLicense", resourceCulture);
            }
        }
        
        internal static string IsNotSysadmin
        {
            get
            {
                return ResourceManager.GetString("IsNotSysadmin", resourceCulture);
            }
        }
        
        internal static string LicenseAndWorkgroupMismatch
        {
            get
            {
                return ResourceManager.GetString("LicenseAndWorkgroupMismatch", resourceCulture);
            }
        }
        
        internal static string LicenseCountExceeded
        {
            get
            {
                return ResourceManager.GetString("LicenseCountExceeded", resourceCulture);
            }
        }
        
        internal static string LicenseExpired
        {
            get
            {
                return ResourceManager.GetString("LicenseExpired", resourceCulture);
            }
        }
        
        internal static string LicenseHostNameNotMatched
        {
            get
            {
                return ResourceManager.GetString("LicenseHostNameNotMatched", resourceCulture);
            }
        }
        
        internal static string LicenseHostNameNotMatchedInfo
        {
            get
            {
                return ResourceManager.GetString("LicenseHostNameNotMatchedInfo", resourceCulture);
            }
        }
        
        internal static string LicenseId
        {
            get
            {
                return ResourceManager.GetString("LicenseId", resourceCulture);
            }
        }
        
        internal static string LicenseInvalidDueTo
        {
            get
            {
                return ResourceManager.GetString("LicenseInvalidDueTo", resourceCulture);
            }
        }
        
        internal static string LicenseLimitExceeded
        {
            get
            {
                return ResourceManager.GetString("LicenseLimitExceeded", resourceCulture);
            }
        }
        
        internal static string LicenseLimitExceededEmailMessage
        {
            get
            {
                return ResourceManager.GetString("LicenseLimitExceededEmailMessage", resourceCulture);
            }
        }
        
        internal static string LicenseNotExist
        {
            get
            {
                return ResourceManager.GetString("LicenseNotExist", resourceCulture);
            }
        }
        
        internal static string LicenseSignatureVerificationFailed
        {
            get
            {
                return ResourceManager.GetString("LicenseSignatureVerificationFailed", resourceCulture);
            }
        }
        
        internal static string LicenseThresholdReached
        {
            get
            {
                return ResourceManager.GetString("LicenseThresholdReached", resourceCulture);
            }
        }
        
        internal static string LicenseThresholdReachedEmailMessage
        {
            get
            {
                return ResourceManager.GetString("LicenseThresholdReachedEmailMessage", resourceCulture);
            }
        }
        
        internal static string LicenseUpgradeExpired
        {
            get
            {
                return ResourceManager.GetString("LicenseUpgradeExpired", resourceCulture);
            }
        }
        
        internal static string LicenseWorkgroupIDNotTally
        {
            get
            {
                return ResourceManager.GetString("LicenseWorkgroupIDNotTally", resourceCulture);
            }
        }
        
        internal static string LicenseWorkgroupIDNotTallyInfo
        {
            get
            {
                return ResourceManager.GetString("LicenseWorkgroupIDNotTallyInfo", resourceCulture);
            }
        }
        
        internal static string ParentLicenseArchiveNotSupported
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseArchiveNotSupported", resourceCulture);
            }
        }
        
        internal static string ParentLicenseDifferentEvaluation
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseDifferentEvaluation", resourceCulture);
            }
        }
        
        internal static string ParentLicenseDifferentPleaseComposeLicense
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseDifferentPleaseComposeLicense", resourceCulture);
            }
        }
        
        internal static string ParentLicenseDifferentSelleTraLicense
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseDifferentSelleTraLicense", resourceCulture);
            }
        }
        
        internal static string ParentLicenseEndDateEarlier
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseEndDateEarlier", resourceCulture);
            }
        }
        
        internal static string ParentLicenseInvalid
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseInvalid", resourceCulture);
            }
        }
        
        internal static string ParentLicenseIsNull
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseIsNull", resourceCulture);
            }
        }
        
        internal static string ParentLicenseManagerialDelegationNotSupported
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseManagerialDelegationNotSupported", resourceCulture);
            }
        }
        
        internal static string ParentLicenseSimpleDelegationNotSupported
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseSimpleDelegationNotSupported", resourceCulture);
            }
        }
        
        internal static string ParentLicenseTabletNotSupported
        {
            get
            {
                return ResourceManager.GetString("ParentLicenseTabletNotSupported", resourceCulture);
            }
        }
        
        internal static string PleaseContactJalroro
        {
            get
            {
                return ResourceManager.GetString("PleaseContactJalroro", resourceCulture);
            }
        }
        
        internal static string RequireComposeLic
        {
            get
            {
                return ResourceManager.GetString("RequireComposeLic", resourceCulture);
            }
        }
        
        internal static string RequireEnhancedLic
        {
            get
            {
                return ResourceManager.GetString("RequireEnhancedLic", resourceCulture);
            }
        }
        
        internal static string RequirePowerLic
        {
            get
            {
                return ResourceManager.GetString("RequirePowerLic", resourceCulture);
            }
        }
        
        internal static string RequireStandardLic
        {
            get
            {
                return ResourceManager.GetString("RequireStandardLic", resourceCulture);
            }
        }
        
        internal static string ReviewExistsInThisWorkgroupInfo
        {
            get
            {
                return ResourceManager.GetString("ReviewExistsInThisWorkgroupInfo", resourceCulture);
            }
        }
        
        internal static string ReviewExistsInThisWorkgroupMessage
        {
            get
            {
                return ResourceManager.GetString("ReviewExistsInThisWorkgroupMessage", resourceCulture);
            }
        }
        
        internal static string Role
        {
            get
            {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        internal static string RootLicenseAndRootWorkgroupMismatch
        {
            get
            {
                return ResourceManager.GetString("RootLicenseAndRootWorkgroupMismatch", resourceCulture);
            }
        }
        
        internal static string ServerHostNameMisMatch
        {
            get
            {
                return ResourceManager.GetString("ServerHostNameMisMatch", resourceCulture);
            }
        }
        
        internal static string ServerLicKeyInvalid
        {
            get
            {
                return ResourceManager.GetString("ServerLicKeyInvalid", resourceCulture);
            }
        }
        
        internal static string SignatureNotVerified
        {
            get
            {
                return ResourceManager.GetString("SignatureNotVerified", resourceCulture);
            }
        }
        
        internal static string SubjectId
        {
            get
            {
                return ResourceManager.GetString("SubjectId", resourceCulture);
            }
        }
        
        internal static string SubLicenseExistsInThisWorkgroupInfo
        {
            get
            {
                return ResourceManager.GetString("SubLicenseExistsInThisWorkgroupInfo", resourceCulture);
            }
        }
        
        internal static string SubLicenseExistsInThisWorkgroupMessage
        {
            get
            {
                return ResourceManager.GetString("SubLicenseExistsInThisWorkgroupMessage", resourceCulture);
            }
        }
        
        internal static string SubWorkgroupExistsInThisWorkgroupInfo
        {
            get
            {
                return ResourceManager.GetString("SubWorkgroupExistsInThisWorkgroupInfo", resourceCulture);
            }
        }
        
        internal static string SubWorkgroupExistsInThisWorkgroupMessage
        {
            get
            {
                return ResourceManager.GetString("SubWorkgroupExistsInThisWorkgroupMessage", resourceCulture);
            }
        }
        
        internal static string TotalCount
        {
            get
            {
                return ResourceManager.GetString("TotalCount", resourceCulture);
            }
        }
        
        internal static string UnknownError
        {
            get
            {
                return ResourceManager.GetString("UnknownError", resourceCulture);
            }
        }
        
        internal static string UnrecognisedServerMode
        {
            get
            {
                return ResourceManager.GetString("UnrecognisedServerMode", resourceCulture);
            }
        }
        
        internal static string UpgradeExpired
        {
            get
            {
                return ResourceManager.GetString("UpgradeExpired", resourceCulture);
            }
        }
        
        internal static string Users
        {
            get
            {
                return ResourceManager.GetString("Users", resourceCulture);
            }
        }
        
        internal static string UserWithHomeWorkgroupExistsInThisWorkgroupInfo
        {
            get
            {
                return ResourceManager.GetString("UserWithHomeWorkgroupExistsInThisWorkgroupInfo", resourceCulture);
            }
        }
        
        internal static string UserWithHomeWorkgroupExistsInThisWorkgroupMessage
        {
            get
            {
                return ResourceManager.GetString("UserWithHomeWorkgroupExistsInThisWorkgroupMessage", resourceCulture);
            }
        }
        
        internal static string WorkgroupLicExpired
        {
            get
            {
                return ResourceManager.GetString("WorkgroupLicExpired", resourceCulture);
            }
        }
    }
}
