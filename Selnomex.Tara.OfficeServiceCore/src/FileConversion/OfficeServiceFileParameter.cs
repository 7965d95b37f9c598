using System;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
    /// <summary>
    /// A file in a conversion request or result: an id, a name relative to the working folder and
    /// optional contents.
    /// </summary>
    [Serializable]
    public class OfficeServiceFileParameter
    {
        public string FileId;
        public string FileName;
        public byte[] FileData;

        public OfficeServiceFileParameter(string fileId, string fileName)
        {
            FileId = fileId;
            FileName = fileName;
        }

        public OfficeServiceFileParameter(string fileId, string fileName, byte[] fileData)
        {
            FileId = fileId;
            FileName = fileName;
            FileData = fileData;
        }
    }
}
