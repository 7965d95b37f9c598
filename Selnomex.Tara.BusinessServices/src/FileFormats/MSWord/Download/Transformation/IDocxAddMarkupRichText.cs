using System.IO;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Transformation
{
    /// <summary>
    /// Master document add mark-ups.
    /// </summary>
    public interface IDocxAddMarkupRichText
    {
        /// <summary>
        /// Transforms Mw Word Master document by adding mark-ups.
        /// </summary>
        /// <param name="outputStream">
        /// The output stream.
        /// </param>
        void Transform(Stream outputStream);
    }
}
