using System.IO;
using System.Linq;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// Static helpers for file names and for moving whole files between disk, streams and byte
    /// arrays.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// The characters Windows does not allow in a file name. They are listed here rather than
        /// taken from Path.GetInvalidFileNameChars, so names made on another platform stay valid
        /// on Windows too.
        /// </summary>
        private static readonly char[] InvalidFileNameChars =
            Path.GetInvalidFileNameChars().Concat("<>:\"/\\|?*").Concat(Enumerable.Range(0, 32).Select(i => (char)i)).Distinct().ToArray();

        /// <summary>
        /// Replaces every character that is not allowed in a file name with an underscore, so a
        /// title such as "Q1: plan/draft" becomes "Q1_ plan_draft". Null and empty names are
        /// returned as they are.
        /// </summary>
        public static string SanitizeFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }

            var chars = fileName.ToCharArray();
            for (var i = 0; i < chars.Length; i++)
            {
                if (InvalidFileNameChars.Contains(chars[i]))
                {
                    chars[i] = '_';
                }
            }

            return new string(chars);
        }

        /// <summary>
        /// Shortens a file name to at most maxLength characters, cutting the part before the
        /// extension so the extension is kept: "long-report.docx" with 10 gives "long-.docx".
        /// When the extension alone is too long, the name is simply cut.
        /// </summary>
        public static string TruncateFileName(string fileName, int maxLength)
        {
            if (fileName == null || fileName.Length <= maxLength)
            {
                return fileName;
            }

            var extension = Path.GetExtension(fileName);
            if (extension.Length >= maxLength)
            {
                return fileName.Substring(0, maxLength);
            }

            return fileName.Substring(0, maxLength - extension.Length) + extension;
        }

        /// <summary>
        /// A seekable stream is read from its start; any other stream (a zip entry or an upload,
        /// for example) is read from where it stands to its end.
        /// </summary>
        public static byte[] StreamToByteArray(Stream stream)
        {
            if (stream == null || stream.CanSeek)
            {
                return Utils.StreamToByteArray(stream);
            }

            using (var memoryStream = new MemoryStream())
            {
                Utils.CopyStream(stream, memoryStream);
                return memoryStream.ToArray();
            }
        }

        public static byte[] FileToByteArray(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Creates the file, or overwrites it when it exists.
        /// </summary>
        public static void ByteArrayToFile(byte[] data, string fileName)
        {
            File.WriteAllBytes(fileName, data);
        }
    }
}
