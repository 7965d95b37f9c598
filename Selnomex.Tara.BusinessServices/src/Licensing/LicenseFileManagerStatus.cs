/*
 * Holds the state of license checking: the time of the last check plus int-keyed maps of
 * grace-period start dates, threshold-exceeded licenses and blacklisted license files, which
 * ToString renders as a multi-line report. LicenseFileError describes a single license problem and
 * formats itself as one line of ". "-terminated fields. LicenseParameter and UserLimit are plain
 * records whose public fields serialize as XML attributes.
 */
using Selnomex.Tara.BSInterface.DTOs;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selnomex.Tara.BusinessServices.Licensing
{
    public class LicenseFileManagerStatus
    {
        public DateTime LastLicenseCheck { get; set; }

        public Dictionary<int, DateTime> GracePeriodStartDates { get; set; }
        public Dictionary<int, LicenseFileError> ThresholdExceededLicenses { get; set; }
        public Dictionary<int, LicenseFileError> LicenseFileBlacklist { get; set; }

        public override string ToString ()
        {
            var sb = new System.Text.StringBuilder ();
            // StringBuilder.Append(DateTime) formats the date using the current culture.
            sb.Append ("LastLicenseCheck:").Append (LastLicenseCheck).Append (". ").Append (Environment.NewLine);

            sb.Append (Environment.NewLine);

            // A null or empty map leaves out its header and entries, but the blank separator lines
            // around it are still written.
            if (LicenseFileBlacklist != null && LicenseFileBlacklist.Count > 0)
            {
                sb.Append ("LicenseFileBlacklist:").Append (Environment.NewLine);
                foreach (KeyValuePair<Int32, LicenseFileError> entry in LicenseFileBlacklist)
                {
                    // Each entry is written on one line, using LicenseFileError.ToString.
                    sb.Append (String.Format ("Id: {0}, LicenseFileError: {1}", entry.Key, entry.Value.ToString ())).Append (Environment.NewLine);
                }
            }

            sb.Append (Environment.NewLine);

            if (ThresholdExceededLicenses != null && ThresholdExceededLicenses.Count > 0)
            {
                sb.Append ("ThresholdExceededLicenses:").Append (Environment.NewLine);
                foreach (KeyValuePair<Int32, LicenseFileError> entry in ThresholdExceededLicenses)
                {
                    sb.Append (String.Format ("Id: {0}, LicenseFileError: {1}", entry.Key, entry.Value.ToString ())).Append (Environment.NewLine);
                }
            }

            sb.Append (Environment.NewLine);

            if (GracePeriodStartDates != null && GracePeriodStartDates.Count > 0)
            {
                sb.Append ("GracePeriodStartDates:").Append (Environment.NewLine);
                foreach (KeyValuePair<Int32, DateTime> entry in GracePeriodStartDates)
                {
                    // Unlike the other sections, each grace-period line ends with an extra ". ".
                    sb.Append (String.Format ("Id: {0}, GracePeriodStartDate: {1}", entry.Key, entry.Value.ToString ())).Append (". ").Append (Environment.NewLine);
                }
            }

            return sb.ToString ();
        }
    }

    public class LicenseFileError
    {
        public bool HasError { get; set; }
        public bool HasWarning { get; set; }
        public string Reason { get; set; }
        public string Details { get; set; }

        public LicenseFileDTO LicenseFile { get; set; }
        public LicenseFileDTO ParentLicenseFile { get; set; }
        public LicenseCountDTO LicenseCount { get; set; }
        public string AdditionalData { get; set; }

        /// <summary>
        /// An ObjectId or WorkgroupId of 0 is treated as unset and omitted, null or empty strings
        /// are skipped, and HasError and HasWarning are always written.
        /// </summary>
        public override string ToString ()
        {
            var sb = new System.Text.StringBuilder ();
            if (LicenseFile != null)
            {
                if (LicenseFile.ObjectId != 0)
                {
                    sb.Append ("LicenseFileId: ").Append (LicenseFile.ObjectId).Append (". ");
                }

                if (LicenseFile.WorkgroupId != 0)
                {
                    sb.Append ("WorkgroupId: ").Append (LicenseFile.WorkgroupId).Append (". ");
                }
            }

            sb.Append ("HasError: ").Append (HasError).Append (". ");
            sb.Append ("HasWarning: ").Append (HasWarning).Append (". ");
            if (!string.IsNullOrEmpty (Reason))
            {
                sb.Append ("Reason: ").Append (Reason).Append (". ");
            }

            if (!string.IsNullOrEmpty (Details))
            {
                sb.Append ("Details: ").Append (Details).Append (". ");
            }

            if (!string.IsNullOrEmpty (AdditionalData))
            {
                sb.Append ("AdditionalData: ").Append (AdditionalData).Append (". ");
            }

            // Of the parent license file, only its id is printed, and only when it is non-zero.
            if (ParentLicenseFile != null && ParentLicenseFile.ObjectId != 0)
            {
                sb.Append ("ParentLicenseFileId: ").Append (ParentLicenseFile.ObjectId).Append (". ");
            }

            if (LicenseCount != null)
            {
                // LicenseCount shows the limit next to the actual count, e.g. "LicenseCount: 10,
                // ActualCount: 12".
                sb.Append (String.Format ("LicenseCount: Type: {0}, Level: {1}, LicenseCount: {2}, ActualCount: {3}. ",
                    LicenseCount.LicenseType, LicenseCount.Level, LicenseCount.LicenseCount, LicenseCount.ActualCount));
            }

            return sb.ToString ();
        }
    }

    public class LicenseParameter
    {
        /// <summary>
        /// With XmlAttribute these fields are read and written as attributes of the element, not as
        /// child elements.
        /// </summary>
        [XmlAttribute] public string ParameterName;
        [XmlAttribute] public string ParameterValue;
    }

    public class UserLimit
    {
        [XmlAttribute] public string LicenseType;
        [XmlAttribute] public string Level;
        /// <summary>
        /// When deserialized, the LimitValue attribute must parse as an int.
        /// </summary>
        [XmlAttribute] public int LimitValue;
    }
}
