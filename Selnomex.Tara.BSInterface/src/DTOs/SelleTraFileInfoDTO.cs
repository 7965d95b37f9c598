/*
 * Plain file record with name, size, creation time and last update time; LogFileDTO is built from
 * it.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    public class SelleTraFileInfoDTO
    {
        public string Name;
        public long Size;
        public DateTime CreationTime;
        public DateTime LastUpdatedTime;
    }
}
