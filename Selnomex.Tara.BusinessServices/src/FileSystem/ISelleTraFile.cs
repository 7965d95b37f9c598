/*
 * Abstracts two file operations by path: reading a file's whole content as a byte array, and
 * deleting the file.
 */
namespace Selnomex.Tara.BusinessServices.FileSystem
{
    public interface ISelleTraFile
    {
        byte[] ReadAllBytes(string path);
        void Delete(string path);
    }
}
