/*
 * Creates a fresh temporary working directory for document output, named through
 * BSManager.GetTempFilename.
 */
using System.IO;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.BusinessServices.FileFormats
{
    public class AdapterHelper : IAdapterHelper
    {
        private readonly BSManager _bsMgr;

        public AdapterHelper(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        /// <summary>
        /// Takes a unique name from GetTempFilename with the "docoutput" and "dir" arguments,
        /// creates that folder on disk, and returns its path.
        /// </summary>
        public string CreateTemporaryWorkingDirectory()
        {
            string dir = _bsMgr.GetTempFilename("docoutput", "dir");
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
