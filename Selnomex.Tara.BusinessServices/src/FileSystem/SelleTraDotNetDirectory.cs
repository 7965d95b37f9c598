/*
 * Lists the files in a directory that match a search pattern and maps each one to a DTO holding
 * its bare name, byte length, and UTC creation and last-write times.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileSystem
{
    public class SelleTraDotNetDirectory : ISelleTraDirectory
    {
        public IEnumerable<SelleTraFileInfoDTO> GetFileInfos(string path, string searchPattern)
        {
            // Enumeration and mapping are deferred, so each FileInfo is built only as the caller
            // walks the result.
            return Directory.EnumerateFiles(path, searchPattern).Select(Hydrate);
        }

        private static SelleTraFileInfoDTO Hydrate(string filename)
        {
            return Map(new FileInfo(filename));
        }

        private static SelleTraFileInfoDTO Map(FileInfo fileInfo)
        {
            return new SelleTraFileInfoDTO
            {
                Name = fileInfo.Name,
                Size = fileInfo.Length,
                CreationTime = fileInfo.CreationTimeUtc,
                LastUpdatedTime = fileInfo.LastWriteTimeUtc
            };
        }
    }
}
