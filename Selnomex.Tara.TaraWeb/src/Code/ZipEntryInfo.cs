/*
 * Groups a document name, its file format, an image-list flag and its file contents. The
 * constructor starts the contents empty so callers can add to it at once.
 */
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;


namespace Selnomex.Tara.TaraWeb.Code
{
    public class ZipEntryInfo
    {

        public FileFormatDTO FileFormat;
        public string DocumentName;
        public bool IsImageList;
        public List<FileContentDTO> FileContents;

        public ZipEntryInfo()
        {
            FileContents = new List<FileContentDTO>();
        }
    }
}
