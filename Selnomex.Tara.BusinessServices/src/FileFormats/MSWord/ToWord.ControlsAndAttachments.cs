using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using OpenXmlPowerTools;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToWord
    {
        private const string SdtShowingPlcHdrForPostProcessRemoval = "SdtShowingPlcHdrForPostProcessRemoval";

        /// <summary>
        /// The extension, with its dot, of the format's default file name, e.g. ".rtf" for
        /// MSWordRtf; the conversion service names its output this way.
        /// </summary>
        private string GetFileExtensionByFormatName(string formatName)
        {
            return _bsMgr.FileFormatManager.GetFileExtension(formatName, null);
        }

        /// <summary>
        /// A plain-text content control is one whose properties hold w:text. The control may be
        /// a typed SdtElement or a raw w:sdt, so the check goes by element names.
        /// </summary>
        private static bool IsPlainTextControl(OpenXmlElement wordControl)
        {
            var properties = wordControl.ChildElements.FirstOrDefault(e => e.LocalName == "sdtPr");
            return properties != null
                   && properties.ChildElements.Any(e => e.LocalName == "text" && e.NamespaceUri == W.w.NamespaceName);
        }

        /// <summary>
        /// The marker the markup step leaves in a content control (a w:customXml named
        /// SdtShowingPlcHdrForPostProcessRemoval) whose placeholder and colour are to be removed.
        /// </summary>
        private static bool ContainSdtShowingPlcHdrForPostProcessRemoval(OpenXmlUnknownElement element)
        {
            return element.LocalName == W.customXml.LocalName
                   && element.ExtendedAttributes.Any(a => a.Value == SdtShowingPlcHdrForPostProcessRemoval);
        }

        /// <summary>
        /// Comment ranges may not start or end inside a plain-text content control; such controls
        /// are highlighted as a whole, so the range marks left inside them are removed.
        /// </summary>
        internal void RemoveCommentRangeInPlainTextControl(IFileLogger flog, string documentPath)
        {
            using (var wordprocessingDocument = WordprocessingDocument.Open(documentPath, true))
            {
                try
                {
                    var plainTextControls = wordprocessingDocument.MainDocumentPart.Document.Body
                        .Descendants<SdtElement>()
                        .Where(IsPlainTextControl);
                    foreach (var sdtElement in plainTextControls)
                    {
                        var rangeMarks = sdtElement.Descendants()
                            .Where(e => e is CommentRangeStart || e is CommentRangeEnd)
                            .ToArray();
                        foreach (var mark in rangeMarks)
                        {
                            mark.Remove();
                        }
                    }
                    wordprocessingDocument.MainDocumentPart.Document.Save();
                }
                catch
                {
                    flog.Log("Error occurred when trying to remove comment ranges in plain text controls");
                    throw;
                }
            }
        }

        /// <summary>
        /// Embeds the comments' attachments into the downloaded file; EmbedAttachments decides which
        /// formats and comments qualify.
        /// </summary>
        private void EmbedAttachment(IFileLogger flog, DocMarkUpParamsDTO docMarkUpParamsDTO, string documentPath, string tempDir, string formatName)
        {
            var embedAttachments = new EmbedAttachments(_bsMgr.CommentManager, _bsMgr.ReviewManager, _bsMgr.FileFormatManager,
                _bsMgr.FileConversionManager, flog, _bsMgr.FileStore, tempDir);
            embedAttachments.EmbedCommentAttachments(documentPath, docMarkUpParamsDTO, formatName);
        }
    }
}
