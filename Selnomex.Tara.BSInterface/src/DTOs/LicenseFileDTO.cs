/*
 * Serializable license file holding counts, features and name/value parameters, with typed readers
 * layered over the parameter array. GetLicenseFeature and GetLicenseParameter do a
 * case-insensitive first-match search. The Int, String and Bool readers convert the found value
 * with fallbacks, and named properties such as WorkgroupId, HostNames and EndDate each wrap one
 * parameter name. Setters change only the value of a parameter that already exists. IsMaster and
 * IsRoot depend on ids alone, the two license-type properties pick an entry from LicenseCounts by
 * Level, and ToString prints a multi-line summary built from these properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class LicenseFileDTO
    {
        public int ObjectId;
        public int ParentLicenseFileId;
        public DateTime UpdateDate;
        /// <summary>
        /// LicenseCounts, LicenseFeatures and LicenseParameters must be non-null before the lookups
        /// below run, because Any and FirstOrDefault throw ArgumentNullException on a null array.
        /// </summary>
        public LicenseCountDTO[] LicenseCounts;
        public LicenseFeatureDTO[] LicenseFeatures;
        public LicenseParameterDTO[] LicenseParameters;
        public string LicenseDetailsXml;
        public string Version;         

        /// <summary>
        /// Marks a missing or empty parameter in GetLicenseParameterInt; WorkgroupId turns it into
        /// 1.
        /// </summary>
        private const int DEFAULT_INT_VALUE = -1;

        public LicenseFeatureDTO GetLicenseFeature(string featureName)
        {
            // A null or empty name skips the search and returns null; otherwise the first feature
            // whose name matches ignoring case wins, so a later duplicate is never seen.
            LicenseFeatureDTO featureDTO = null;
            if (!String.IsNullOrEmpty(featureName))
            {
                featureDTO = LicenseFeatures.FirstOrDefault(x => String.Equals(x.FeatureName, featureName, StringComparison.OrdinalIgnoreCase));
            }
            return featureDTO;
        }

        public bool IsFeatureEnabled(string featureName)
        {
            // Boolean.TryParse accepts "true" or "false" in any case, with surrounding whitespace,
            // so "True" enables the feature while "1", "yes" or a missing feature give false.
            bool result = false;
            LicenseFeatureDTO featureDTO = GetLicenseFeature(featureName);
            if (featureDTO != null && !String.IsNullOrEmpty(featureDTO.FeatureParams))
            {
                Boolean.TryParse(featureDTO.FeatureParams, out result);
            }

            return result;
        }

        public LicenseParameterDTO GetLicenseParameter(string parameterName)
        {
            // Same first-match, case-insensitive search as GetLicenseFeature, run over
            // LicenseParameters.
            LicenseParameterDTO paramDTO = null;
            if (!String.IsNullOrEmpty(parameterName))
            {
                paramDTO = LicenseParameters.FirstOrDefault(x => String.Equals(x.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
            }
            return paramDTO;
        }

        public void SetLicenseParameterValue(string parameterName, object parameterValue)
        {
            LicenseParameterDTO paramDTO = GetLicenseParameter(parameterName);

            // An unknown name is ignored, so this never adds a parameter; the value is stored as
            // its ToString text, so 7 becomes "7".
            if (paramDTO != null)
            {
                paramDTO.ParameterValue = parameterValue.ToString();
            }
        }

        /// <summary>
        /// Retrieves integer value of the parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name</param>
        /// <returns>Integer value of the parameter. If not found or value is not an integer, returns -1</returns>
        public int GetLicenseParameterInt(string parameterName)
        {
            int result = DEFAULT_INT_VALUE;
            LicenseParameterDTO paramDTO = GetLicenseParameter(parameterName);
            // A missing parameter or an empty value keeps -1; for example, a file with no
            // ExpiryPurgePeriod entry reads as -1.
            if (paramDTO != null && !String.IsNullOrEmpty(paramDTO.ParameterValue))
            {
                Int32.TryParse(paramDTO.ParameterValue, out result);
            }

            return result;
        }

        /// <summary>
        /// Retrieves string value of the parameter
        /// </summary>
        /// <param name="parameterName">Parameter name</param>
        /// <returns>string value of the parameter. If not found, returns empty string</returns>
        public string GetLicenseParameterString(string parameterName)
        {
            string result = "";
            LicenseParameterDTO paramDTO = GetLicenseParameter(parameterName);
            // A found parameter's value is returned as stored, so it may be null, even though a
            // missing parameter gives an empty string.
            if (paramDTO != null)
            {
                result = paramDTO.ParameterValue;
            }

            return result;
        }

        /// <summary>
        /// Retrieves boolean value of the parameter.
        /// </summary>
        /// <param name="parameterName">Parameter name</param>
        /// <returns>Boolean value of the parameter. Returns false if not found</returns>
        public bool GetLicenseParameterBool(string parameterName)
        {
            bool result = false;
            LicenseParameterDTO paramDTO = GetLicenseParameter(parameterName);
            // Parsed the same way as in IsFeatureEnabled: "TRUE" gives true, while "1" or an
            // unknown name gives false.
            if (paramDTO != null && !String.IsNullOrEmpty(paramDTO.ParameterValue))
            {
                Boolean.TryParse(paramDTO.ParameterValue, out result);
            }

            return result;
        }

        /// <summary>
        /// Server Mode
        /// </summary>
        public string ServerMode
        {
            get
            {
                return GetLicenseParameterString("ServerMode");
            }
        }

        /// <summary>
        /// WorkgorupId
        /// Default value is 1
        /// </summary>
        public int WorkgroupId
        {
            get
            {
                // -1 stands for missing or empty and is mapped to 1: no WorkgroupId gives 1, "7"
                // gives 7, and a stored "-1" also gives 1.
                int result = GetLicenseParameterInt("WorkgroupId");
                if (result == DEFAULT_INT_VALUE)
                {
                    result = 1;
                }
                return result;
            }
            set
            {
                // Changes only an existing WorkgroupId parameter; on a file without one the write
                // is dropped and the getter still returns 1.
                SetLicenseParameterValue("WorkgroupId", value);
            }
        }

        /// <summary>
        /// Host Names
        /// </summary>
        public List<string> HostNames
        {
            get
            {
                // A new list is built on every read, so changing it does not change the stored
                // parameter.
                List<string> hostNames = new List<string>();
                string hostNameString = GetLicenseParameterString("HostName");

                if (!String.IsNullOrEmpty(hostNameString))
                {
                    // Splits on commas, drops empty pieces, then trims, so "hostA, hostB,," gives
                    // hostA and hostB; a piece of only spaces is not empty when split, so it
                    // survives as an empty string.
                    hostNames.AddRange(Array.ConvertAll<string, string>(
                        hostNameString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries),
                        p => p.Trim()));
                }
                return hostNames;
            }
        }

        /// <summary>
        /// License Term End Date
        /// </summary>
        public string EndDate
        {
            get
            {
                return GetLicenseParameterString("EndDate");
            }
            set
            {
                // Like the WorkgroupId setter, this updates only an existing EndDate parameter;
                // the date stays a plain string and is never parsed here.
                SetLicenseParameterValue("EndDate", value);
            }
        }

        /// <summary>
        /// End date for upgrade
        /// </summary>
        public string UpgradeExpiryDate
        {
            get
            {
                return GetLicenseParameterString("UpgradeExpiryDate");
            }
        }

        /// <summary>
        /// Is Evaluation
        /// </summary>
        public bool IsEvaluation
        {
            get
            {
                return GetLicenseParameterBool("Evaluation");
            }
        }

        /// <summary>
        /// Evaluation Message
        /// </summary>
        public string EvaluationMessage
        {
            get
            {
                return GetLicenseParameterString("EvaluationMessage");
            }
        }

        /// <summary>
        /// Customer name
        /// </summary>
        public string CustomerName
        {
            get
            {
                return GetLicenseParameterString("CustomerName");
            }
        }

        /// <summary>
        /// Expiry Purge Period
        /// </summary>
        public int ExpiryPurgePeriod
        {
            get
            {
                return GetLicenseParameterInt("ExpiryPurgePeriod");
            }
        }

        /// <summary>
        /// Is sysadmin login-only system
        /// </summary>
        public bool IsSysAdminOnly
        {
            get
            {
                return GetLicenseParameterBool("SysadminLoginOnly");
            }
        }
        /// <summary>
        /// Is Master license
        /// </summary>
        public bool IsMaster
        {
            get
            {
                // Decided only by ParentLicenseFileId being 0, independent of any parameter.
                return this.ParentLicenseFileId == 0;
            }
        }

        /// <summary>
        /// Is Root license
        /// </summary>
        public bool IsRoot
        {
            get
            {
                // True only for the file whose ObjectId is 1, whatever its parent.
                return this.ObjectId == 1;
            }
        }

        /// <summary>
        /// Returns the license type for the Enhanced, Power or Standard level.
        /// </summary>
        public string SelleTraLicenseType
        {
            get
            {
                string result = "";
                // Any throws if LicenseCounts is null; an empty array gives an empty string.
                if (LicenseCounts.Any())
                {
                    // Takes the first entry in array order whose Level is any of the three, using
                    // case-sensitive equality, so [Standard, Power] yields the Standard entry's
                    // LicenseType.
                    LicenseCountDTO licenseCountDTO = LicenseCounts.FirstOrDefault(x => (x.Level == "Enhanced") ||
                        (x.Level == "Power") || (x.Level == "Standard"));
                    if (licenseCountDTO != null)
                    {
                        result = licenseCountDTO.LicenseType;
                    }
                }
                return result;
            }
        }
         
        public string PleaseComposeLicenseType
        {
            get
            {
                string result = "";
                if (LicenseCounts.Any())
                {
                    // Same search as SelleTraLicenseType but for Level "Compose" only; no match
                    // gives an empty string.
                    LicenseCountDTO licenseCountDTO = LicenseCounts.FirstOrDefault(x => x.Level == "Compose");
                    if (licenseCountDTO != null)
                    {
                        result = licenseCountDTO.LicenseType;
                    }
                }
                return result;
            }
        }

        public override string ToString()
        {
            // Reads each derived property, so the summary shows WorkgroupId 1 and
            // ExpiryPurgePeriod -1 when those parameters are missing; LicenseFeatures is
            // null-checked before listing, but the parameter-backed lines still need
            // LicenseParameters to be non-null.
            StringBuilder sb = new StringBuilder();
            sb.Append("LicenseFileId: ").Append(ObjectId).Append(". ").Append(Environment.NewLine);
            sb.Append("ParentLicenseFileId: ").Append(ParentLicenseFileId).Append(". ").Append(Environment.NewLine);
            sb.Append("WorkgroupId: ").Append(WorkgroupId).Append(". ").Append(Environment.NewLine);
            sb.Append("ServerMode: ").Append(ServerMode).Append(". ").Append(Environment.NewLine);
            sb.Append("HostNames: ").Append(String.Join(",", HostNames)).Append(". ").Append(Environment.NewLine);
            sb.Append("EndDate: ").Append(EndDate).Append(". ").Append(Environment.NewLine);
            sb.Append("UpgradeExpiryDate: ").Append(UpgradeExpiryDate).Append(". ").Append(Environment.NewLine);
            sb.Append("IsEvaluation: ").Append(IsEvaluation).Append(". ").Append(Environment.NewLine);
            sb.Append("EvaluationMessage: ").Append(EvaluationMessage).Append(". ").Append(Environment.NewLine);
            sb.Append("CustomerName: ").Append(CustomerName).Append(". ").Append(Environment.NewLine);
            sb.Append("ExpiryPurgePeriod: ").Append(ExpiryPurgePeriod).Append(". ").Append(Environment.NewLine);
            if (LicenseFeatures != null)
            {
                foreach (LicenseFeatureDTO featureDTO in LicenseFeatures)
                {
                    sb.Append(String.Format("LicenseFeature: Name: {0}, Param: {1}. ", featureDTO.FeatureName, featureDTO.FeatureParams)).Append(Environment.NewLine);
                }
            }

            return sb.ToString();
        }
    }
    
    /// <summary>
    /// GetLicenseParameter matches ParameterName ignoring case; ParameterValue stays text and is
    /// converted only by the typed readers.
    /// </summary>
    [Serializable]
    public class LicenseParameterDTO
    {
        public string ParameterName;
        public string ParameterValue;
    }
}
