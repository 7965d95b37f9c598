/*
 * Picks how a file is embedded in a Word comment, based on the document's format settings. The
 * content type is worked out once, at construction, from the file path's extension. SelectStrategy
 * returns a package part when the format's IsEmbeddedPackage flag is set. Otherwise it returns an
 * OLE object part, which may zip and convert the file. Both get the same relationship id and
 * logger.
 */
using System.Web;
using DocumentFormat.OpenXml.Packaging;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileConversion;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    public class WordEmbeddedPartStrategies : IWordEmbeddedPartStrategies
    {
        private readonly FileFormatManager _fileFormatManager;
        private readonly Document _document;
        private readonly MainDocumentPart _mainDocumentPart;
        private readonly string _commentRId;
        private readonly string _contentType;
        private readonly IFileConversionManager _fileConversionManager;
        private readonly IFileLogger _fileLogger;

        public WordEmbeddedPartStrategies(FileFormatManager fileFormatManager, IFileConversionManager fileConversionManager, IFileLogger fileLogger, Document document, MainDocumentPart mainDocumentPart, string commentRId, string filePath) 
        {
            this._fileFormatManager = fileFormatManager;
            this._document = document;
            this._mainDocumentPart = mainDocumentPart;
            this._commentRId = commentRId;
            // MimeMapping goes by extension only, for example ".pdf" gives "application/pdf". Only
            // the package strategy uses this value.
            this._contentType = MimeMapping.GetMimeMapping(filePath);
            this._fileConversionManager = fileConversionManager;
            this._fileLogger = fileLogger;
        }

        public IWordEmbeddedPart SelectStrategy()
        {
            // The format is looked up by the document's FormatName on each call, so the choice
            // follows the current format settings.
            var isPackage = this._fileFormatManager.GetFormat(this._document.FormatName).IsEmbeddedPackage;
            return isPackage ? new WordEmbeddedPackagePart(this._fileLogger, this._mainDocumentPart, this._commentRId, this._contentType)
                            : (IWordEmbeddedPart)new WordEmbeddedObjectPart(this._fileFormatManager, this._fileConversionManager, this._fileLogger, this._mainDocumentPart, this._commentRId, this._document);
        }
    }
}
