/*
 * Embeds a file into a Word document's comments part as an OLE object part. AddNewPart creates the
 * empty part under the comments part, using the comment relationship id, and EmbedFileIntoPart
 * fills it. Before the bytes are copied, the file may be zipped if the document's format wraps
 * files as zip. Unless the format skips OLE conversion, it is also run through the
 * "MSWord.AddOleObject" conversion, whose outputs are written next to it. If a base64 ".bin" file
 * then sits beside the path, its decoded bytes become the part data. Otherwise the file's own
 * bytes are used.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileConversion;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    public class WordEmbeddedObjectPart : IWordEmbeddedPart
    {
        /// <summary>
        /// Content type given to every OLE object part this class creates.
        /// </summary>
        private const string DefaultOleObjectContentType = "application/vnd.openxmlformats-officedocument.oleObject";
        private readonly string _commentRId;
        private readonly IFileFormatManager _fileFormatManager;
        private readonly IFileConversionManager _fileConversionManager;
        private readonly IFileLogger _fileLogger;
        private readonly Document _document;
        private readonly MainDocumentPart _mainDocumentPart;

        public WordEmbeddedObjectPart(IFileFormatManager fileFormatManager, IFileConversionManager fileConversionManager, IFileLogger fileLogger, MainDocumentPart mainDocumentPart, string commentRId, Document document)
        {
            this._fileFormatManager = fileFormatManager;
            this._fileConversionManager = fileConversionManager;
            this._fileLogger = fileLogger;
            this._mainDocumentPart = mainDocumentPart;
            this._commentRId = commentRId;
            this._document = document;
        }

        public OpenXmlPart AddNewPart()
        {
            // WordprocessingCommentsPart is null when the document has no comments part, so that
            // part must be added before this is called.
            return this._mainDocumentPart.WordprocessingCommentsPart.AddNewPart<EmbeddedObjectPart>(DefaultOleObjectContentType, this._commentRId);
        }

        /// <summary>
        /// Returns the path to embed, zipped or not. Conversion only writes files into the same
        /// directory and does not change the returned path. Any failure is logged and then
        /// rethrown.
        /// </summary>
        private string ConvertFileToOleObject(string embeddedDocumentPath)
        {
            var refinedEmbeddedDocumentPath = this.RefineEmbeddedDocumentPath(embeddedDocumentPath);

            try
            {
                var skipOleConversion = this._fileFormatManager.GetFormat(this._document.FormatName).SkipOleConversion;
                if (!skipOleConversion)
                {
                    var embeddedDocumentFileInfo = new FileInfo(refinedEmbeddedDocumentPath);

                    // Only the file name goes in the parameter; its directory is passed on its own
                    // to PerformFileConversion.
                    var fileToBeConverted = new FileParameter(null, Path.GetFileName(refinedEmbeddedDocumentPath));
                    // An empty conversionOptions element, so no options are passed.
                    var conversionOptions = new XmlDocument().CreateElement("conversionOptions");
                    var convertedFiles = this._fileConversionManager.PerformFileConversion(this._fileLogger, "MSWord.AddOleObject", embeddedDocumentFileInfo.DirectoryName, new[] { fileToBeConverted }, conversionOptions);
                    ByteArrayToFileForOfficeService(convertedFiles, embeddedDocumentFileInfo);
                }
            }
            catch (Exception ex)
            {
                this._fileLogger?.Log("Exception: Fail to convert file to OleObject - " + ex);
                throw;
            }

            return refinedEmbeddedDocumentPath;
        }

        [ExcludeFromCodeCoverage]
        private static void ByteArrayToFileForOfficeService(FileParameter[] outputFiles, FileInfo embeddedDocumentFileInfo)
        {
            foreach (var file in outputFiles.Where(file => file.FileData != null))
            {
                FileUtils.ByteArrayToFile(file.FileData, embeddedDocumentFileInfo.DirectoryName + "/" + Path.GetFileName(file.FileName));
            }
        }

        /// <summary>
        /// Expects a part made by AddNewPart. Conversion runs first so that any ".bin" file it
        /// writes can be found by the check below.
        /// </summary>
        public void EmbedFileIntoPart(OpenXmlPart embeddedObjectPart, string embeddedDocumentPath)
        {
            var refinedEmbeddedDocumentPath = this.ConvertFileToOleObject(embeddedDocumentPath);
            this._fileLogger?.Log($"EmbedFileIntoPart: [embeddedDocumentPath={embeddedDocumentPath}, refinedEmbeddedDocumentPath={refinedEmbeddedDocumentPath}]");

            // The sibling name is the full path plus ".bin", for example "C:\t\a.zip" is checked
            // as "C:\t\a.zip.bin". Its text is read as base64, not as raw bytes.
            if (File.Exists(refinedEmbeddedDocumentPath + ".bin"))
            {
                using (Stream bin = new MemoryStream(Convert.FromBase64String(File.ReadAllText(refinedEmbeddedDocumentPath + ".bin"))))
                {
                    embeddedObjectPart.FeedData(bin);
                }
            }
            else
            {
                byte[] data;
                // With no ".bin" file, the whole file is read into memory and written unchanged to
                // the part stream.
                using (var fs = File.OpenRead(refinedEmbeddedDocumentPath))
                {
                    data = new byte[fs.Length];
                    fs.Read(data, 0, data.Length);
                }

                using (var bw = new BinaryWriter(embeddedObjectPart.GetStream()))
                {
                    bw.Write(data);
                }
            }
        }

        /// <summary>
        /// Returns the path unchanged when the format does not wrap files as zip, or when the
        /// extension is already ".zip" in any letter case. Otherwise it builds a zip of the same
        /// name, for example "C:\t\report.docx" becomes "C:\t\report.zip". Update mode opens an
        /// existing archive of that name or creates a new one. The file is then added as an entry
        /// named after the document title.
        /// </summary>
        private string RefineEmbeddedDocumentPath(string embeddedDocumentPath)
        {
            if (!this._fileFormatManager.GetFormat(this._document.FormatName).WrappedAsZipFile
                || Path.GetExtension(embeddedDocumentPath)?.ToLower(CultureInfo.InvariantCulture) == ".zip")
            {
                return embeddedDocumentPath;
            }

            var output = Path.GetDirectoryName(embeddedDocumentPath) + "\\" + Path.GetFileNameWithoutExtension(embeddedDocumentPath) + ".zip";
            using (var archive = ZipFile.Open(output, ZipArchiveMode.Update))
            {
                archive.CreateEntryFromFile(embeddedDocumentPath, this._document.Title, CompressionLevel.Fastest);
            }

            return output;
        }
    }
}
