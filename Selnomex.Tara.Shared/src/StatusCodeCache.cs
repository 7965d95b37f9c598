/*
 * Caches the status code DTOs passed in. It keeps the array to list codes by type in their
 * original order, and a hashtable keyed "StatusType.Status" for direct lookup. The constructor
 * also sets each DTO's LanguageCode to "SC_" plus its ObjectId, which GetStatusCodeDesc then uses
 * as a resource key. GetStatusCodeDescWithDates joins a code's Description with a bracketed suffix
 * built from date strings the caller has already formatted.
 */
using System.Collections;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.Shared
{
    public class StatusCodeCache
    {
        private StatusCodeDTO[] _statusCodes;
        private Hashtable _statusCodesTable;

        public StatusCodeCache(StatusCodeDTO[] toCache)
        {
            this._statusCodes = toCache;
            // A null array throws here on Length.
            this._statusCodesTable = new Hashtable(this._statusCodes.Length);
            foreach (var statusCode in this._statusCodes)
            {
                // This changes the caller's DTO objects in place, not copies.
                statusCode.LanguageCode = "SC_" + statusCode.ObjectId;
                // For example, StatusType "REVIEW" and Status "P" are stored under "REVIEW.P". If
                // two DTOs share a key, the later one replaces the earlier.
                this._statusCodesTable[statusCode.StatusType + "." + statusCode.Status] = statusCode;
            }
        }

        public ArrayList ListStatusCodes(string statusType)
        {
            var thisStatusCodes = new ArrayList();
            foreach (var statusCode in this._statusCodes)
            {
                // Comparison is exact and case-sensitive.
                if (statusCode.StatusType.Equals(statusType))
                    thisStatusCodes.Add(statusCode);
            }
            return thisStatusCodes;
        }

        public string[] AllStatusCodes(string statusType, IEnumerable<string> onesToExclude)
        {
            var result = new List<string>();
            // Copying into a list lets Contains run against any enumerable. A null argument makes
            // the List constructor throw.
            var excludes = new List<string>(onesToExclude);
            foreach (StatusCodeDTO statusCode in this.ListStatusCodes(statusType))
            {
                if (!excludes.Contains(statusCode.Status))
                {
                    result.Add(statusCode.Status);
                }
            }
            return result.ToArray();
        }

        public StatusCodeDTO GetStatusCode(string statusType, string status)
        {
            // An unknown key makes the Hashtable return null, so this returns null rather than
            // throwing.
            return (StatusCodeDTO)this._statusCodesTable[statusType + "." + status];
        }

        public string GetStatusCodeDesc(string statusType, string status)
        {
            // For an unknown code, GetStatusCode returns null and reading LanguageCode then
            // throws.
            return App_GlobalResources.Shared.ResourceManager.GetString(this.GetStatusCode(statusType, status).LanguageCode, App_GlobalResources.Shared.Culture);
        }

        public string GetStatusCodeDescWithDates(string statusTypeReview, ReviewDTO reviewDto, DateParameters dates)
        {
            // This uses the DTO's Description field, not the resource lookup used by
            // GetStatusCodeDesc.
            var desc = this.GetStatusCode(statusTypeReview, reviewDto.Status).Description;
            string prefix = string.Empty;

            // Statuses not listed here get an empty suffix, so only the Description is returned.
            switch (reviewDto.Status)
            {
                case "N":
                case "H":
                case "S":
                    // DateTime.MinValue marks a review with no end date. In that case the stored
                    // Duration, in seconds, is shown in days: 172800 gives 2.
                    if (reviewDto.EndDate != System.DateTime.MinValue)
                    {
                        prefix = " (" + App_GlobalResources.Shared.DueText + " " + dates.DueDate + " )";
                    }
                    else if (reviewDto.Duration != 0)
                    {
                        prefix = " (" + App_GlobalResources.Shared.DurationText +
                                 System.TimeSpan.FromSeconds(reviewDto.Duration).TotalDays + App_GlobalResources.Shared.DaysText + ")";
                    }
                    break;
                case "P":
                    // The "P" and "O" branches build the same text and differ only in the CSS
                    // class used when HTML is supported.
                    prefix = " (" + (dates.SupportsHtml ? "<span class=\"fieldlabel\">" : "") +
                             App_GlobalResources.Shared.DueText +  dates.DueDate + (dates.SupportsHtml ? "</span>" : "")
                             + "; " + App_GlobalResources.Shared.StartedText + dates.StartDate + ")";
                    break;
                case "O":
                    prefix = " (" + (dates.SupportsHtml ? "<span class=\"errorlabelgrid\">" : "") +
                         App_GlobalResources.Shared.DueText + dates.DueDate + (dates.SupportsHtml ? "</span>" : "")
                         + "; " + App_GlobalResources.Shared.StartedText + dates.StartDate + ")";
                    break;
                case "C":
                    prefix = " (" + dates.CloseDate + ")";
                    break;
                case "T":
                    prefix = " (" + dates.CompleteDate + ")";
                    break;
            }

            return desc + prefix;
        }

        /// <summary>
        /// Holds display strings that the caller formats in advance; this class only joins them and
        /// never parses them.
        /// </summary>
        public class DateParameters
        {
            public string DueDate;
            public string StartDate;
            public string CloseDate;
            public string CompleteDate;

            public bool SupportsHtml;
        }
    }
}
