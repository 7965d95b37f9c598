/*
 * Declares a pass that reads a source stream together with its comments and markup parameters, and
 * writes the result to a file path.
 */
using System.Collections.Generic;
using System.IO;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public interface IPdfDownloadPreprocessor
    {
        void Process(IReadOnlyCollection<ParagraphCommentDetailsDTO> comments, DocMarkUpParamsDTO docMarkUpParamsDto, Stream sourceFile, string outputFilePath);
    }
}
