using System.IO;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Preparation.Transformation
{
    /// <summary>
    /// Converts a docx to HTML and writes the result to a stream.
    /// </summary>
    public interface IDocx2Html
    {
        /// <summary>Transforms the specified output stream.</summary>
        /// <param name="outputStream">The output stream.</param>
        void Transform(Stream outputStream);

        /// <summary>
        /// Compiles the transform.
        /// </summary>
        /// <param name="outputStream">The output stream.</param>
        /// <exception cref="IOException">
        /// <paramref name="outputStream"/> does not support writing.
        /// </exception>
        void CompiledTransform(Stream outputStream);
    }
}
