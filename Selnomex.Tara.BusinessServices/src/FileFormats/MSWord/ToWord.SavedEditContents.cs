/*
 * Produces Word output for saved edits and tidies WordprocessingML for the enclosing ToWord class.
 * Two helpers read a numbering level's format, from w:numFmt or its mc:Fallback copy, and turn a
 * displayed list start label into a numeric start value for that format. Move-tracking cleanup
 * removes range markers whose w:id has no counterpart, then removes empty w:moveFrom and w:moveTo
 * wrappers. The saved-edit methods copy a stored edit file into a fresh temp directory, optionally
 * run the "MSWord.Reconcile" conversion there, and stream the result to the caller. The last two
 * methods both delegate to InternalGetWordDocumentContents and differ only in the zones they pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Diagnostics;
using System.Windows.Forms;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraServiceIntf;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.BusinessServices.FileStorage;
using OpenXmlPowerTools;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToWord
    {
        /// <summary>
        /// Returns the w:val of the level's w:numFmt child, or, when that child is absent, the
        /// w:val of the w:numFmt inside mc:AlternateContent/mc:Fallback; any missing element or
        /// attribute yields "" rather than null.
        /// </summary>
        private string GetLevelNumFormat(XElement lvlElement)
        {
            if (lvlElement.Element(W.numFmt) != null)
            {
                string numFmt = (string)lvlElement.Element(W.numFmt).Attribute(W.val);
                if (numFmt == null)
                    numFmt = "";
                return numFmt;
            }

            // <w:numFmt> has changed into <mc:AlternateContent> containing <mc:Fallback>
            // that contains MS Word 2003 equivalent of this attribute
            string fmt = (string)lvlElement.Element(OpenXmlPowerTools.MC.AlternateContent)?.Element(OpenXmlPowerTools.MC.Fallback)?.Element(W.numFmt)?.Attribute(W.val) ?? "";
            return fmt;
        }

        /// <summary>
        /// Normalizes a start label such as "B.", "iv)" or "003" into a numeric string, using the
        /// branch chosen by numFmt; formats not listed fall through and the label is returned
        /// unchanged.
        /// </summary>
        internal string GetNewStartVal(string numFmt, string newStartVal, OpcTransformTool opcTransformTool)
        {
            // format 'upperLetter', 'lowerLetter'
            if (numFmt == "upperLetter" || numFmt == "lowerLetter")
            {
                // Keeps only the letters and parses them as a name of AlphabetDigit, e.g. "B."
                // gives "B", which becomes that member's integer value; a label with no letters or
                // an unknown name gives "1".
                string alphaStartVal = new string(newStartVal.Where(char.IsLetter).ToArray());
                OpcTransformTool.AlphabetDigit result;
                newStartVal =
                            Enum.TryParse(alphaStartVal, out result) ? ((int)result).ToString() : "1";
            }
            //format 'upperRoman', 'lowerRoman'
            else if (numFmt == "upperRoman" || numFmt == "lowerRoman")
            {
                // Letters only are passed on, so "iv)" becomes "iv" before conversion by
                // RomanToNumber.
                string romanStartVal = new string(newStartVal.Where(char.IsLetter).ToArray());
                newStartVal = opcTransformTool.RomanToNumber(romanStartVal).ToString();
            }
            // numbers
            else if (numFmt == "decimal" || numFmt == "decimalZero" || numFmt == "ordinal" || numFmt == "chineseCountingThousand" || numFmt == "chineseCounting" ||
                               numFmt == "chineseLegalSimplified" || numFmt == "ideographTraditional")
            {
                // Digits are kept and leading zeros trimmed, e.g. "007." becomes "7"; a label with
                // no digits, or exactly "0", becomes "1".
                newStartVal = newStartVal.Any(Char.IsDigit) == true && newStartVal != "0" ?
                            new string(newStartVal.Where(char.IsDigit).ToArray()).TrimStart('0') : "1";
            }

            // cardinalText
            else if (numFmt == "cardinalText")
            {
                // The label is lowercased with the invariant culture before lookup, so "Three" and
                // "three" are converted the same way.
                newStartVal = opcTransformTool.CardinalTextToNumber(newStartVal.ToLower(CultureInfo.InvariantCulture)).ToString();
            }
            // format 'ordinalText'
            // <w:numStart> default value is 1 when the specified attribute is not present.
            else if (numFmt == "ordinalText" || String.IsNullOrWhiteSpace(numFmt))
            {
                // An ordinalText format or a missing format always restarts at 1, matching the
                // w:numStart default noted above.
                newStartVal = "1";
            }
            return newStartVal;
        }

        /// <summary>
        /// Pairing is by w:id value only, not by document order, so an end marker that precedes its
        /// start marker with the same id is kept; elements without a w:id are ignored and never
        /// removed.
        /// </summary>
        private void CleanUpMarkersNotInPair(XDocument xDoc, XName startMarkerName, XName endMarkerName)
        {
            // Both lookups are built before anything is removed, so removing markers of one kind
            // cannot change which ids count as paired.
            var startMarkers = xDoc.Descendants(startMarkerName)
                .Select(e => new { IdAttr = e.Attribute(W.id), Element = e })
                .Where(e => e.IdAttr != null)
                .GroupBy(e => e.IdAttr.Value, e => e.Element)
                .ToDictionary(g => g.Key);

            var endMarkers = xDoc.Descendants(endMarkerName)
                .Select(e => new { IdAttr = e.Attribute(W.id), Element = e })
                .Where(e => e.IdAttr != null)
                .GroupBy(e => e.IdAttr.Value, e => e.Element)
                .ToDictionary(g => g.Key);

            // Example: start ids {1, 2} and end ids {1} remove every start marker with id 2; all
            // markers sharing an unmatched id go together.
            foreach (var item in startMarkers)
            {
                if (!endMarkers.ContainsKey(item.Key))
                    foreach (var marker in item.Value.ToArray())
                        marker.Remove();
            }
            foreach (var item in endMarkers)
            {
                if (!startMarkers.ContainsKey(item.Key))
                    foreach (var marker in item.Value.ToArray())
                        marker.Remove();
            }
        }

        /// <summary>
        /// Fix for OpenXMLPower tools error generating invalid word file. OpenXMLPowerTools.HtmlToWordConvertor.ParseRunNode method (on line 4248) produces following wordml code 
        /// &lt;moveFromRangeEnd w:id="1" /&gt;
        /// &lt;moveFromRange w:id="1" /&gt;
        /// This method is used to remove invalid wordml code causing generated word file to  reconcile error
        /// </summary>
        /// <param name="xdoc"></param>
        public void CleanUpMoveTrackChange(XDocument xdoc)
        {
            // Range markers are cleaned first; the empty-wrapper pass that follows checks only for
            // child elements, so a wrapper holding nothing but text is also removed.
            CleanUpMarkersNotInPair(xdoc, W.moveFromRangeStart, W.moveFromRangeEnd);
            CleanUpMarkersNotInPair(xdoc, W.moveToRangeStart, W.moveToRangeEnd);
            // remove empty moveFrom elements
            xdoc.Descendants(W.moveFrom)
                .Where(b => !b.HasElements)
                .Remove();

            // remove empty moveTo elements
            xdoc.Descendants(W.moveTo)
                .Where(b => !b.HasElements)
                .Remove();
        }

        /// <summary>
        /// Copies the stored XML edit into a temp directory, converts it with "MSWord.Reconcile" to
        /// the requested format, and writes the first conversion result to outputStream.
        /// </summary>
        public void GetSavedEditDocumentContents(DocMarkUpParamsDTO docMarkUpParamsDTO, string fileFormat, Stream outputStream)
        {
            Stream fsFile = null;
            Stream osFile = null;

            ZoneFileStoreAccess zoneFileStoreAccess = new ZoneFileStoreAccess(_fileStore);
            string editSavedFileName = zoneFileStoreAccess.GetWordMlFileName(docMarkUpParamsDTO.DocumentId, docMarkUpParamsDTO.EditVersion, docMarkUpParamsDTO.EditId, ".xml");

            // A separate temp directory per call gives the conversion its own working folder; it
            // is deleted in the finally block whether or not the call succeeds.
            string tempDir = _bsMgr.GetTempFilename("edit_saved", "dir");
            Directory.CreateDirectory(tempDir);

            FileLogger fileLogger = new FileLogger(tempDir, docMarkUpParamsDTO.DocumentId.ToString(), _bsMgr.AppDir + "/data/log");
            fileLogger.Log("---------------------------------------------------------------------------");
            fileLogger.Log("Document ID:" + docMarkUpParamsDTO.DocumentId.ToString());
            fileLogger.Log("Review ID:" + docMarkUpParamsDTO.ReviewId.ToString());
            fileLogger.Log("Edit ID:" + docMarkUpParamsDTO.EditId.ToString());
            fileLogger.Log("Time Start Processing:" + DateTime.Now.ToString());

            try
            {
                fsFile = new FileStream(editSavedFileName, FileMode.Open, FileAccess.Read);
                // The conversion is given tempDir plus a file name, so the stored file must be
                // copied in under the name passed to it.
                osFile = new FileStream(tempDir + "/edit_saved.xml", FileMode.Create);
                Utils.CopyStream(fsFile, osFile);
                // Streams are set to null after closing so that the finally block only receives
                // streams an exception left open.
                fsFile.Close(); fsFile = null;
                osFile.Close(); osFile = null;

                XmlElement conversionOptions = new XmlDocument().CreateElement("conversionOptions");
                // Each flag is "true" only for its exact format name; e.g. "MSWordRtf" sets
                // saveAsRtf="true" and every other flag "false", and an unlisted name leaves all
                // six "false".
                conversionOptions.SetAttribute("saveAsDocx", (fileFormat == "MSWordDocx").ToString().ToLower(CultureInfo.InvariantCulture));
                conversionOptions.SetAttribute("saveAsRtf", (fileFormat == "MSWordRtf").ToString().ToLower(CultureInfo.InvariantCulture));
                conversionOptions.SetAttribute("saveAsDocm", (fileFormat == "MSWordDocm").ToString().ToLower(CultureInfo.InvariantCulture));
                conversionOptions.SetAttribute("saveAsDotm", (fileFormat == "MSWordDotm").ToString().ToLower(CultureInfo.InvariantCulture));
                conversionOptions.SetAttribute("saveAsDot", (fileFormat == "MSWordDot").ToString().ToLower(CultureInfo.InvariantCulture));
                conversionOptions.SetAttribute("saveAsDotx", (fileFormat == "MSWordDotx").ToString().ToLower(CultureInfo.InvariantCulture));

                log.Debug("about to run file conversion");
                FileParameter[] results = _bsMgr.FileConversionManager.PerformFileConversion(fileLogger, "MSWord.Reconcile", tempDir, new FileParameter[] { new FileParameter(null, "edit_saved.xml") }, conversionOptions);
                log.Debug("file conversion completed");

                // Only the first returned file parameter is read; its name is resolved inside
                // tempDir.
                fsFile = new FileStream(tempDir + "/" + results[0].FileName, FileMode.Open);
                Utils.CopyStream(fsFile, outputStream);
                fsFile.Close(); fsFile = null;

                fileLogger.Log("Time Stop Processing:" + DateTime.Now.ToString());
            }
            finally
            {
                Utils.CloseStreamSilent(fsFile);
                Utils.CloseStreamSilent(osFile);

                Utils.DeleteDirectorySilent(tempDir);
            }
        }

        /// <summary>
        /// Like GetSavedEditDocumentContents but starts from the stored .docx; a docx request is
        /// streamed back without conversion, and any failure keeps the temp directory and saves a
        /// log.
        /// </summary>
        public void GetDocxSavedEditDocumentContents(DocMarkUpParamsDTO docMarkUpParamsDTO, string fileFormat, Stream outputStream)
        {
            Stream fsFile = null;
            Stream osFile = null;

            ZoneFileStoreAccess zoneFileStoreAccess = new ZoneFileStoreAccess(_fileStore);
            string editSavedFileName = zoneFileStoreAccess.GetWordMlFileName(docMarkUpParamsDTO.DocumentId, docMarkUpParamsDTO.EditVersion, docMarkUpParamsDTO.EditId, ".docx");

            string tempDir = _bsMgr.GetTempFilename("edit_saved", "dir");
            Directory.CreateDirectory(tempDir);

            FileLogger fileLogger = new FileLogger(tempDir, docMarkUpParamsDTO.DocumentId.ToString(), _bsMgr.AppDir + "/data/log");
            fileLogger.Log("---------------------------------------------------------------------------");
            fileLogger.Log("Document ID:" + docMarkUpParamsDTO.DocumentId.ToString());
            fileLogger.Log("Review ID:" + docMarkUpParamsDTO.ReviewId.ToString());
            fileLogger.Log("Edit ID:" + docMarkUpParamsDTO.EditId.ToString());
            fileLogger.Log("Time Start Processing:" + DateTime.Now.ToString());

            try
            {
                var savedDocPath = tempDir + "/edit_saved.docx";

                fsFile = new FileStream(editSavedFileName, FileMode.Open, FileAccess.Read);
                osFile = new FileStream(savedDocPath, FileMode.Create);
                Utils.CopyStream(fsFile, osFile);
                fsFile.Close(); fsFile = null;
                osFile.Close(); osFile = null;

                XmlElement conversionOptions = new XmlDocument().CreateElement("conversionOptions");

                // Because of the leading inequality, this block runs for every fileFormat other
                // than "MSWordDocx", including unlisted names.
                if (fileFormat != "MSWordDocx" || fileFormat == "MSWordDocm" || fileFormat == "MSWordDot"
                    || fileFormat == "MSWordDotm" || fileFormat == "MSWordDotx")
                {
                    conversionOptions.SetAttribute("saveAsDocx", (fileFormat == "MSWordDocx").ToString().ToLower(CultureInfo.InvariantCulture));
                    conversionOptions.SetAttribute("saveAsRtf", (fileFormat == "MSWordRtf").ToString().ToLower(CultureInfo.InvariantCulture));
                    conversionOptions.SetAttribute("saveAsDocm", (fileFormat == "MSWordDocm").ToString().ToLower(CultureInfo.InvariantCulture));
                    conversionOptions.SetAttribute("saveAsDotm", (fileFormat == "MSWordDotm").ToString().ToLower(CultureInfo.InvariantCulture));
                    conversionOptions.SetAttribute("saveAsDot", (fileFormat == "MSWordDot").ToString().ToLower(CultureInfo.InvariantCulture));
                    conversionOptions.SetAttribute("saveAsDotx", (fileFormat == "MSWordDotx").ToString().ToLower(CultureInfo.InvariantCulture));

                    log.Debug("ToWord.GetDocxSavedEditDocumentContents-Conversion to original format-Begin");
                    FileParameter[] results = _bsMgr.FileConversionManager.PerformFileConversion(fileLogger, "MSWord.Reconcile", tempDir, new FileParameter[] { new FileParameter(null, "edit_saved.docx") }, conversionOptions);
                    log.Debug("ToWord.GetDocxSavedEditDocumentContents-Conversion to original format-End");

                    // The conversion results are not read here; the output path is built by
                    // appending the format's extension to the copied file name.
                    savedDocPath += GetFileExtensionByFormatName(fileFormat);
                }

                // For "MSWordDocx" this is the copied file itself.
                fsFile = new FileStream(savedDocPath, FileMode.Open);
                Utils.CopyStream(fsFile, outputStream);
                fsFile.Close(); fsFile = null;

                fileLogger.Log("Time Stop Processing:" + DateTime.Now.ToString());

                // Deletion happens only on success; on an exception the directory stays and its
                // path is logged below.
                Utils.DeleteDirectorySilent(tempDir);
            }
            catch (Exception ex)
            {
                // Records the temp path and exception, then calls SaveLog("download") before
                // rethrowing the original exception.
                if (!string.IsNullOrEmpty(tempDir))
                {
                    fileLogger.Log("Temp Directory:" + tempDir);
                    fileLogger.Log("Exception:" + ex);
                    fileLogger.SaveLog("download");
                }
                throw;
            }
            finally
            {
                // Unlike GetSavedEditDocumentContents, this finally block only closes streams and
                // leaves the temp directory alone.
                Utils.CloseStreamSilent(fsFile);
                Utils.CloseStreamSilent(osFile);
            }
        }

        /// <summary>
        /// Passes null for zones, which is the only difference from
        /// GetWordDocumentContentsWithZoneMarkers.
        /// </summary>
        public void GetWordDocumentContents(Document document, Review review, int[] callerSubjectIds, DocMarkUpParamsDTO docMarkUpParamsDTO, Stream outputStream)
        {
            InternalGetWordDocumentContents(document, review, callerSubjectIds, docMarkUpParamsDTO, null, outputStream);
        }

        /// <summary>
        /// Forwards the caller's zone list unchanged to the shared implementation.
        /// </summary>
        public void GetWordDocumentContentsWithZoneMarkers(Document document, Review review, int[] callerSubjectIds, DocMarkUpParamsDTO docMarkUpParamsDto, IReadOnlyList<EditDTO> zones, Stream outputStream)
        {
            InternalGetWordDocumentContents(document, review, callerSubjectIds, docMarkUpParamsDto, zones, outputStream);
        }

    }
}
