/*
 * Reports one cache's name, settings and usage to a caller, with every value, including sizes and
 * counts, passed as a string.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class CacheInfoDTO
    {
        public string CacheName { get; set; }
        public string PhysicalMemoryLimitPercentage { get; set; }
        public string SlidingExpiration { get; set; }
        public string EstimatedMemoryUsage { get; set; }
        public string CachedItems { get; set; }
    }
}
