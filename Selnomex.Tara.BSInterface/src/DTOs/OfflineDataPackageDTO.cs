/*
 * Locates a review's offline data package by review id, guid and file path, together with its
 * chunk count.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    public class OfflineDataPackageDTO
    {
        public int ReviewId;
        public string Guid;
        public string FilePath;
        public int TotalNumberOfChunk;
    }
}
