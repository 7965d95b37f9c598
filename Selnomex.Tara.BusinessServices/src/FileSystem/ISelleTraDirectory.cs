/*
 * Declares a directory abstraction that returns file information DTOs for the entries under a path
 * that match a search pattern.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileSystem
{
    public interface ISelleTraDirectory
    {
        IEnumerable<SelleTraFileInfoDTO> GetFileInfos(string path, string searchPattern);
    }
}
