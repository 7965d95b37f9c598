/*
 * Serializable license count for one type and level, with two derived totals.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class LicenseCountDTO
    {
        public string LicenseType;
        public string Level;
        public int LicenseCount;
        public int UserCount;
        public int SublicenseCount;
        public string Remarks;
        public int ActualCount
        {
            // Users plus sublicenses; for example, 8 users and 2 sublicenses give 10.
            get { return UserCount + SublicenseCount; }
        }
        public int BalanceCount
        {
            // Licenses left, negative when more are used than held; for example, 10 licenses with
            // an ActualCount of 12 give -2.
            get { return LicenseCount - ActualCount; }
        }
    }
}
