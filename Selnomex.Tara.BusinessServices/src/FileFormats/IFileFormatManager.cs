using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats
{
    /// <summary>
    /// Resolves format metadata, adapters and preparers by format name.
    /// </summary>
    public interface IFileFormatManager
    {
        /// <summary>
        /// Returns the narrower preparer interface. GetFileFormatAdapter returns the full adapter.
        /// </summary>
        IReviewDocumentPreparer GetReviewDocumentPreparer(string formatName);

        FileFormatDTO GetFormat(string formatName);

        /// <summary>Determines whether [is MS word base file format] [the specified file format name].</summary>
        /// <param name="fileFormatName">Name of the file format.</param>
        /// <returns><c>true</c> if [is MS word base file format] [the specified file format name]; otherwise, <c>false</c>.</returns>
        bool IsMSWordBaseFileFormat(string fileFormatName);

        /// <summary>
        /// Full adapter for the named format.
        /// </summary>
        BSFileFormatAdapter GetFileFormatAdapter(string formatName);
    }
}
