/*
 * Embeds a file unchanged into a Word comments part as a package part whose content type comes
 * from the caller. AddNewPart creates the part under the comments part with the comment
 * relationship id. EmbedFileIntoPart then copies the file's bytes into it, with no zipping or
 * conversion.
 */
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    public class WordEmbeddedPackagePart : IWordEmbeddedPart
    {
        private readonly IFileLogger _fileLogger;
        private readonly MainDocumentPart _mainDocumentPart;
        private readonly string _commentRId;
        private readonly string _contentType;

        public WordEmbeddedPackagePart(IFileLogger fileLogger, MainDocumentPart mainDocumentPart, string commentRId, string contentType)
        {
            this._fileLogger = fileLogger;
            this._mainDocumentPart = mainDocumentPart;
            this._commentRId = commentRId;
            this._contentType = contentType;
        }

        public OpenXmlPart AddNewPart()
        {
            // Needs an existing comments part, since WordprocessingCommentsPart is null without
            // one.
            return this._mainDocumentPart.WordprocessingCommentsPart.AddNewPart<EmbeddedPackagePart>(this._contentType, this._commentRId);
        }

        public void EmbedFileIntoPart(OpenXmlPart embeddedPackagePart, string embeddedDocumentPath)
        {
            this._fileLogger?.Log($"EmbedFileIntoPart: [embeddedDocumentPath={embeddedDocumentPath}]");
            byte[] data;
            // The whole file is loaded into memory, then written to the part's stream. Disposing
            // the writer also closes that stream.
            using (var fs = File.OpenRead(embeddedDocumentPath))
            {
                data = new byte[fs.Length];
                fs.Read(data, 0, data.Length);
            }

            using (var bw = new BinaryWriter(embeddedPackagePart.GetStream()))
            {
                bw.Write(data);
            }
        }
    }
}
