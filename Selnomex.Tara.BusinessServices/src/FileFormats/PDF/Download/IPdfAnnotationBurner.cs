/*
 * Declares adding comments to a PDF by reading one file name and writing another, with a custom
 * selection passed alongside.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public interface IPdfAnnotationBurner
    {
        void AddCommentsToDocument(string inputFilename, string outputFilename, ParagraphCommentDetailsDTO[] comments, IPdfCustomSelection customSelection);
    }
}
