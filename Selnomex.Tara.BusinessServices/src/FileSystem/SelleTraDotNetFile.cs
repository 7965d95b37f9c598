/*
 * Passes straight through to System.IO.File to read a whole file into bytes or to delete it.
 */
using System.IO;

namespace Selnomex.Tara.BusinessServices.FileSystem
{
    public class SelleTraDotNetFile : ISelleTraFile
    {
        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public void Delete(string path)
        {
            File.Delete(path);
        }
    }
}
