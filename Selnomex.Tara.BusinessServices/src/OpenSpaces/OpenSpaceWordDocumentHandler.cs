/*
 * Adds and removes Word document protection for open spaces, and each call stages the input stream
 * as a randomly named file in the file logger's directory. Adding protection, and removing it from
 * formats other than .docx, hands that file to the file conversion manager with an options element
 * that carries the password and restriction flags, then returns the bytes of its first output
 * file. Removing protection from .docx is done in-process with the Open XML SDK by deleting
 * settings elements from the staged copy. Each step logs to log4net and, when one is given, to the
 * per-request file logger.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.FileConversion;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.OpenSpaces
{
    public class OpenSpaceWordDocumentHandler : IOpenSpaceDocumentHandler
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(OpenSpaceWordDocumentHandler));

        private readonly IFileConversionManager _fileConversionManager;
        private readonly IOpcTransformTool _opcTransformTool;
        private readonly IIoHelper _ioHelper;

        public OpenSpaceWordDocumentHandler(IFileConversionManager fileConversionManager, IOpcTransformTool opcTransformTool, IIoHelper ioHelper)
        {
            _fileConversionManager = fileConversionManager;
            _opcTransformTool = opcTransformTool;
            _ioHelper = ioHelper;
        }

        /// <summary>
        /// Uses the default OPC transform tool and IO helper; the other constructor lets these be
        /// replaced.
        /// </summary>
        public OpenSpaceWordDocumentHandler(IFileConversionManager fileConversionManager) : this(fileConversionManager, new OpcTransformTool(), new IoHelper())
        {
        }

        public byte[] AddDocumentRestriction(IFileLogger fileLogger, Stream documentStream, string format, OpenSpaceDocumentProtectionSettings settings, string password)
        {
            // Adding protection goes through the conversion service whatever the format.
            return AddDocumentProtectionByOfficeInterop(fileLogger, documentStream, settings, password);
        }

        public byte[] RemoveDocumentRestriction(IFileLogger fileLogger, Stream documentStream, string format, OpenSpaceDocumentProtectionSettings settings, string password = null)
        {
            // With neither restriction set, the stream is returned as its bytes with no conversion
            // or file staging.
            if (!settings.IsRestrictedToTrackChangesOnly && !settings.IsFormattingRestricted)
            {
                DebugLog(fileLogger, "Skip non-restricted document");
                return FileUtils.StreamToByteArray(documentStream);
            }

            // Only the exact format string "MSWordDocx" takes the in-process path; every other
            // format string needs the conversion service and the password.
            return format == "MSWordDocx"
                ? RemoveDocumentProtectionByOpenXml(fileLogger, documentStream, settings)
                : RemoveDocumentProtectionByOfficeInterop(fileLogger, documentStream, password);
        }

        private byte[] AddDocumentProtectionByOfficeInterop(IFileLogger fileLogger, Stream documentStream, OpenSpaceDocumentProtectionSettings settings, string password)
        {
            DebugLog(fileLogger, $"[IsFormattingRestricted={settings.IsFormattingRestricted}, IsRestrictedToTrackChangesOnly={settings.IsRestrictedToTrackChangesOnly}, WorkingDir={fileLogger.DirectoryName}]");

            var tempFolder = fileLogger.DirectoryName;
            var inputFileName = $"{Guid.NewGuid()}.tmp";
            var inputFilePath = Path.Combine(tempFolder, inputFileName);
            _ioHelper.WriteAllBytes(inputFilePath, documentStream);
            // The file parameter holds only the bare file name, which is resolved against
            // tempFolder passed alongside it.
            var filesParameter = new[] { new FileParameter(null, inputFileName) };

            var output = new XmlDocument().CreateElement("conversionOptions");
            // The restriction flags are written as the literal strings "true" or "false" for the
            // conversion options.
            output.SetAttribute("password", password);
            output.SetAttribute("restrictTrackedChangesOnly", settings.IsRestrictedToTrackChangesOnly ? "true" : "false");
            output.SetAttribute("restrictWordFormatting", settings.IsFormattingRestricted ? "true" : "false");

            return PerformFileConversion(fileLogger, "MSWord.DocumentProtection", tempFolder, filesParameter, output);
        }

        private byte[] RemoveDocumentProtectionByOpenXml(IFileLogger fileLogger, Stream documentStream, OpenSpaceDocumentProtectionSettings settings)
        {
            DebugLog(fileLogger, $"[IsFormattingRestricted={settings.IsFormattingRestricted}, IsRestrictedToTrackChangesOnly={settings.IsRestrictedToTrackChangesOnly}, WorkingDir={fileLogger.DirectoryName}]");

            // We need to make a copy of the documentStream, because file cannot be written to whilst being opened (Word).
            var originalFilePath = Path.Combine(fileLogger.DirectoryName, $"{Guid.NewGuid()}.ori");

            try
            {
                _ioHelper.WriteAllBytes(originalFilePath, documentStream);

                // The using block disposes the package before the file is read back, so the saved
                // settings are on disk when it is reopened.
                using (var document = OpenWordDocument(fileLogger, originalFilePath))
                {
                    var settingsKids = document.MainDocumentPart.DocumentSettingsPart.Settings;
                    // Removes the first documentProtection element among the settings children, if
                    // there is one; a document without it passes through.
                    settingsKids.FirstOrDefault(x => x.LocalName == "documentProtection")?.Remove();

                    if (settings.IsRestrictedToTrackChangesOnly)
                    {
                        // Revision tracking is switched off only when the track-changes-only
                        // restriction was in force.
                        settingsKids.FirstOrDefault(x => x.LocalName == "trackRevisions")?.Remove();
                    }

                    settingsKids.Save();
                }

                // Reads the modified copy, not the caller's stream, so the result holds the
                // removed settings.
                using (var updatedFileStream = _ioHelper.OpenFile(originalFilePath, FileMode.Open))
                {
                    return FileUtils.StreamToByteArray(updatedFileStream);
                }
            }
            finally
            {
                // Deletes the staged copy on success and on failure alike.
                _ioHelper.DeleteFileSilent(originalFilePath);
            }
        }

        private WordprocessingDocument OpenWordDocument(IFileLogger fileLogger, string filePath)
        {
            try
            {
                return WordprocessingDocument.Open(filePath, true);
            }
            catch (OpenXmlPackageException ex) when (ex.Message.Contains("Invalid Hyperlink"))
            {
                DebugLog(fileLogger, "Malformed hyperlink(s) found in Word document, trying to fix it...");
                _opcTransformTool.EncodeUris(filePath);
                InfoLog(fileLogger, "Malformed hyperlink(s) fixed in Word document");

                return WordprocessingDocument.Open(filePath, true);
            }
        }

        private byte[] RemoveDocumentProtectionByOfficeInterop(IFileLogger fileLogger, Stream documentStream, string password)
        {
            DebugLog(fileLogger, "[WorkingDir=" + fileLogger.DirectoryName + "]");

            var tempFolder = fileLogger.DirectoryName;
            var inputFilePath = Path.Combine(tempFolder, $"{Guid.NewGuid()}.tmp");
            _ioHelper.WriteAllBytes(inputFilePath, documentStream);
            var filesParameter = new[] { new FileParameter(null, Path.GetFileName(inputFilePath)) };

            var options = new XmlDocument().CreateElement("conversionOptions");
            options.SetAttribute("password", password);
            return PerformFileConversion(fileLogger, "MSWord.RemoveDocumentProtection", tempFolder, filesParameter, options);
        }

        private byte[] PerformFileConversion(IFileLogger fileLogger, string conversionType, string tempFolder, FileParameter[] filesParameter, XmlElement convertionOptions)
        {
            var output = _fileConversionManager.PerformFileConversion(fileLogger, conversionType, tempFolder, filesParameter, convertionOptions);
            // A null result or an empty output list both count as failure below.
            var outputFile = output != null ? output.FirstOrDefault() : null;

            if (outputFile == null)
            {
                ErrorLog(fileLogger, "Error when performing '" + conversionType + "', output file is null.");
                throw new InvalidOperationException("Error when performing '" + conversionType + "', output file is null.");
            }

            DebugLog(fileLogger, "File conversion '" + conversionType + "' successful");

            // Prefers in-memory output bytes and reads the output file from disk only when none
            // were returned.
            return outputFile.FileData ?? File.ReadAllBytes(outputFile.FileName);
        }

        private static void DebugLog(IFileLogger flog, string message, [CallerMemberName] string caller = null)
        {
            // The caller's member name is filled in by the compiler, giving messages such as
            // "RemoveDocumentRestriction: Skip non-restricted document".
            var totalMessage = caller + ": " + message;
            Log.Debug(totalMessage);
            // The file logger is optional, while log4net always receives the message.
            if (flog == null) return;

            flog.Log(totalMessage);
        }

        private static void InfoLog(IFileLogger flog, string message, [CallerMemberName] string caller = null)
        {
            var totalMessage = caller + ": " + message;
            Log.Info(totalMessage);
            if (flog == null) return;

            flog.Log(totalMessage);
        }

        private static void ErrorLog(IFileLogger flog, string message, [CallerMemberName] string caller = null)
        {
            var totalMessage = caller + ": " + message;
            Log.Error(totalMessage);
            if (flog == null) return;

            flog.Log(totalMessage);
        }
    }
}
