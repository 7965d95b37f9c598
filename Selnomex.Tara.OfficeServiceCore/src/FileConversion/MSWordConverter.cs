using System;
using System.Collections.Generic;
using System.Diagnostics;

using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using log4net;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;

using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore.Properties;

using static Selnomex.Tara.Common.Utils;
using static Selnomex.Tara.Common.XmlUtils;
using CmsUtils = Selnomex.Tara.Common.XmlUtils;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
    public partial class MSWordConverter : AbstractOfficeOLEConverter
    {
        public const string ConversionTypePrepare = "MSWord.Prepare";
        public const string ConversionTypeDiff = "MSWord.Diff";
        public const string ConversionTypeReconcile = "MSWord.Reconcile";
        public const string ConversionTypeUpdateFieldcodes = "MSWord.UpdateFieldCode";
        public const string ConversionTypeWord2Pdf = "MSWord.PDF";
        public const string ConversionTypeDocumentProtection = "MSWord.DocumentProtection";
        public const string ConversionTypeRemoveDocumentProtection = "MSWord.RemoveDocumentProtection";
        public const string ConversionTypeAddOleObject = "MSWord.AddOleObject";

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private object _missing = Missing.Value;
        private object _objFalse = false;
        private object _objTrue = true;
        private object _dummyPassword = "ZZZZZZ";
        private Application _wordApp;
        private object _alwaysRepair;

        private enum WordVersion
        {
            Word2003,
            Word2007
        }

        private WordVersion _wordVersion;
        private WdSaveFormat _wdFormatXmlDocument;

        public override void Init(OfficeServiceConversionManager conversionManager, XmlNode customProperties)
        {
            Log.Debug("Init");
            base.Init(conversionManager, customProperties);

            // read config
            foreach (XmlNode chld in customProperties.ChildNodes)
            {
                if (chld.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                var chldE = (XmlElement)chld;

                if (chldE.Name.Equals("oleServer"))
                {
                    // Passed as the repair flag on every open; defaults to false when the
                    // attribute is absent.
                    _alwaysRepair = ParseOptionalBool(chldE.GetAttribute("alwaysRepair"), false);
                }
            }
        }

        protected override object OleServerObject
        {
            get => _wordApp;
            set => _wordApp = (Application)value;
        }

        protected override void CreateServerApp()
        {
            // Must run before the application is created so the registry value is already in place
            // when it starts.
            AllowOnlineTemplates();

            _wordApp = new Application
            {
                DisplayAlerts = WdAlertLevel.wdAlertsNone,
                FeatureInstall = MsoFeatureInstall.msoFeatureInstallNone,
                AutomationSecurity = MsoAutomationSecurity.msoAutomationSecurityForceDisable,
                Visible = false
            };


            // Version is parsed with the invariant culture because it reads like "12.0"; 12 and
            // above is treated as the newer XML format, and 100 is used as the XML document save
            // format for older versions.
            var ver = double.Parse(_wordApp.Version, CultureInfo.InvariantCulture);
            _wordVersion = (ver >= 12) ? WordVersion.Word2007 : WordVersion.Word2003;
            _wdFormatXmlDocument = ver >= 12 ? WdSaveFormat.wdFormatXMLDocument : (WdSaveFormat)100;
        }

        protected override void DestroyServerApp()
        {
            ((_Application)_wordApp).Quit(ref _objFalse, ref _missing, ref _missing);
        }


        protected override OfficeServiceFileParameter[] InvokeServerApp(
            string conversionType,
            string workingDir,
            OfficeServiceFileParameter[] inputFiles,
            XmlElement conversionOptions
        )
        {
            // Resolved before the switch, so an input name that escapes the working directory is
            // rejected for every conversion type, including unknown ones. An empty input array
            // throws here.
            var inputFile = ResolveInWorkingDir(workingDir, inputFiles[0].FileName);

            switch (conversionType)
            {
                case ConversionTypePrepare:
                    return PrepareDocument(workingDir, inputFiles, conversionOptions);
                case ConversionTypeDiff:
                    return GenerateCompareDocument(workingDir, inputFiles, conversionOptions);
                case ConversionTypeReconcile:
                    return GenerateReconcileDocument(workingDir, inputFiles, conversionOptions);
                case ConversionTypeUpdateFieldcodes:
                    return UpdateFieldCodes(workingDir, inputFiles, conversionOptions);
                case ConversionTypeWord2Pdf:
                    return WordToPdf(workingDir, inputFiles, conversionOptions);
                case ConversionTypeDocumentProtection:
                    return AddDocumentRestriction(conversionOptions, inputFile);
                case ConversionTypeRemoveDocumentProtection:
                    return RemoveDocumentRestriction(conversionOptions, inputFile);
                case ConversionTypeAddOleObject:
                    return AddOleObject(inputFile);
                default:
                    throw new TaraException(string.Format(
                        Resources.FileConversion_UnknownConversionType,
                        GetType().Name,
                        conversionType
                    ));
            }
        }

        private OfficeServiceFileParameter[] PrepareDocument(
            string workingDir,
            IReadOnlyList<OfficeServiceFileParameter> inputFiles,
            XmlElement conversionOptions
        )
        {
            var saveAsHtml = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsHtml"), false);
            var saveAsDocx = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsDocx"), false);
            var inputFile = ResolveInWorkingDir(workingDir, inputFiles[0].FileName);
            var doc = OpenDoc(inputFile, _objFalse);
            if (saveAsHtml)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".html", WdSaveFormat.wdFormatFilteredHTML, true);
            }

            if (saveAsDocx)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".docx", WdSaveFormat.wdFormatXMLDocument, false);
            }
            return SaveAsDocument(doc, workingDir, inputFiles, ".xml", WdSaveFormat.wdFormatXML, false);
        }


        private OfficeServiceFileParameter[] GenerateReconcileDocument(
            string workingDir,
            IReadOnlyList<OfficeServiceFileParameter> inputFiles,
            XmlElement conversionOptions
        )
        {
            var removeHidden = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("removeHidden"), false);
            var saveAsHtml = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsHtml"), false);
            var saveAsDocx = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsDocx"), false);
            var saveAsRtf = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsRtf"), false);
            var saveAsDot = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsDot"), false);
            var saveAsDotm = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsDotm"), false);
            var saveAsDotx = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsDotx"), false);
            var saveAsDocm = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsDocm"), false);
            var saveAsXml = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsXml"), false);

            var inputFile = ResolveInWorkingDir(workingDir, inputFiles[0].FileName);
            var doc = OpenDoc(inputFile, _objFalse);

            try
            {
                if (removeHidden)
                {
                    StripHiddenText(doc);
                }
            }
            catch
            {
                // SaveAsDocument closes the document; when the work before it fails, it is closed here.
                ((_Document)doc).Close(ref _objFalse, ref _missing, ref _objFalse);
                throw;
            }

            // When several flags are set, the first match in this order wins; with none set the
            // result is the legacy .doc format.
            if (saveAsDocx)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".docx", _wdFormatXmlDocument, saveAsHtml);
            }
            if (saveAsRtf)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".rtf", WdSaveFormat.wdFormatRTF, saveAsHtml);
            }
            if (saveAsDot)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".dot", WdSaveFormat.wdFormatTemplate, saveAsHtml);
            }
            if (saveAsDocm)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".docm", WdSaveFormat.wdFormatXMLDocumentMacroEnabled, saveAsHtml);
            }
            if (saveAsDotx)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".dotx", WdSaveFormat.wdFormatXMLTemplate, saveAsHtml);
            }
            if (saveAsDotm)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".dotm", WdSaveFormat.wdFormatXMLTemplateMacroEnabled, saveAsHtml);
            }
            if (saveAsXml)
            {
                return SaveAsDocument(doc, workingDir, inputFiles, ".xml", WdSaveFormat.wdFormatXML, saveAsHtml);
            }
            // Save as Doc format
            return SaveAsDocument(doc, workingDir, inputFiles, ".doc", WdSaveFormat.wdFormatDocument, saveAsHtml);
        }

        private OfficeServiceFileParameter[] UpdateFieldCodes(
            string workingDir,
            IReadOnlyList<OfficeServiceFileParameter> inputFiles,
            XmlElement conversionOptions
        )
        {
            var removeHidden = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("removeHidden"), false);
            var saveAsHtml = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsHtml"), false);

            var inputFile = ResolveInWorkingDir(workingDir, inputFiles[0].FileName);
            var doc = OpenDoc(inputFile, _objFalse);

            try
            {
                if (removeHidden)
                {
                    StripHiddenText(doc);
                }

                foreach (Field dfield in doc.Fields)
                {
                    dfield.Update();
                }

                foreach (TableOfContents toc in doc.TablesOfContents)
                {
                    toc.Update();
                }

                foreach (TableOfFigures figureTable in doc.TablesOfFigures)
                {
                    figureTable.Update();
                }

                // Deletes only bookmarks whose names contain the review-zone marker; all fields,
                // tables of contents and tables of figures are updated before this. The bookmarks
                // are copied first: deleting from the live collection while walking it skips the next.
                foreach (Bookmark book in doc.Bookmarks.Cast<Bookmark>().ToList())
                {
                    if (book.Name.Contains("T_Edit_ReviewZone_"))
                    {
                        book.Delete();
                    }
                }
            }
            catch
            {
                // SaveAsDocument closes the document; when the work before it fails, it is closed here.
                ((_Document)doc).Close(ref _objFalse, ref _missing, ref _objFalse);
                throw;
            }

            return SaveAsDocument(doc, workingDir, inputFiles, ".docx", WdSaveFormat.wdFormatXMLDocument, saveAsHtml);
        }

        private OfficeServiceFileParameter[] WordToPdf(
            string workingDir,
            IReadOnlyList<OfficeServiceFileParameter> inputFiles,
            XmlElement conversionOptions
        )
        {
            var saveAsHtml = conversionOptions != null && ParseOptionalBool(conversionOptions.GetAttribute("saveAsHtml"), false);
            var inputFile = ResolveInWorkingDir(workingDir, inputFiles[0].FileName);
            var doc = OpenDoc(inputFile, _objFalse);
            return SaveAsDocument(doc, workingDir, inputFiles, ".pdf", WdSaveFormat.wdFormatPDF, saveAsHtml);
        }

        /// <summary>
        /// The output name appends the new extension to the full input name, e.g. "a.doc" becomes
        /// "a.doc.pdf". The document is always closed without saving, also when the save fails, so
        /// callers must not use it afterwards.
        /// </summary>
        private OfficeServiceFileParameter[] SaveAsDocument(
            _Document doc,
            string workingDir,
            IReadOnlyList<OfficeServiceFileParameter> inputFiles,
            string newExtension,
            object saveFormat,
            bool saveAsHtml
        )
        {
            var resultFile = new OfficeServiceFileParameter(null, inputFiles[0].FileName + newExtension);
            try
            {
                var fileName = ResolveInWorkingDir(workingDir, resultFile.FileName);
                object objFilename = fileName;

                // Repaginate unless the document is protected or is being saved as HTML
                if (doc.ProtectionType == WdProtectionType.wdNoProtection && !saveAsHtml)
                {
                    doc.Repaginate();
                }

                doc.WebOptions.AllowPNG = true;

                doc.SaveAs(ref objFilename, ref saveFormat, ref _missing,
                    ref _missing, ref _objFalse, ref _missing, ref _missing, ref _missing,
                    ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing, ref _missing);
            }
            finally
            {
                // Closed without saving changes, also when the save fails; a successful SaveAs
                // call already wrote the result file.
                doc.Close(ref _objFalse, ref _missing, ref _objFalse);
            }

            return new[] { resultFile };
        }

        /// <summary>
        /// Fails when the document already has protection or style enforcement, so an existing
        /// password is never overwritten. With only formatting restriction requested the protection
        /// type is none, which only turns on the style lock.
        /// </summary>
        private OfficeServiceFileParameter[] AddDocumentRestriction(XmlElement conversionOptions, string inputFile)
        {
            var pwd = conversionOptions?.GetAttribute("password");
            if (string.IsNullOrEmpty(pwd))
            {
                Log.Error("OpenSpace - Password is NULL.");
                throw new TaraException("OpenSpace - Password is NULL.");
            }

            var restrictTrackedChangesOnly =
                ParseOptionalBool(conversionOptions.GetAttribute("restrictTrackedChangesOnly"), false);
            var restrictWordFormatting = ParseOptionalBool(conversionOptions.GetAttribute("restrictWordFormatting"), false);

            var doc = OpenDoc(inputFile, _objFalse);
            try
            {
                if (doc.ProtectionType != WdProtectionType.wdNoProtection || doc.EnforceStyle)
                {
                    var msg = "OpenSpace - document: " + inputFile + " was protected.";
                    Log.Error(msg);
                    throw new TaraException(msg);
                }

                object noReset = _objFalse;
                object password = pwd;
                object useIrm = _objFalse;
                object enforceStyleLock = restrictWordFormatting ? _objTrue : _objFalse;
                ((_Document)doc).Protect(
                    restrictTrackedChangesOnly ? WdProtectionType.wdAllowOnlyRevisions : WdProtectionType.wdNoProtection,
                    ref noReset, ref password, ref useIrm, ref enforceStyleLock);

                Log.Debug($"OpenSpace Add Document Protection TrackedChanges:{restrictTrackedChangesOnly}, restrict WordFormatting:{restrictWordFormatting}.");

                // Saved in place: the result names the input file itself.
                doc.Save();
            }
            finally
            {
                ((_Document)doc).Close(ref _objFalse, ref _missing, ref _objFalse);
                Log.Debug("OpenSpace close document.");
            }

            return new[] { new OfficeServiceFileParameter(null, inputFile) };
        }

        private OfficeServiceFileParameter[] RemoveDocumentRestriction(XmlElement conversionOptions, string inputFile)
        {
            var pwd = conversionOptions?.GetAttribute("password");
            if (string.IsNullOrEmpty(pwd))
            {
                Log.Error("OpenSpace - Password is NULL.");
                throw new TaraException("OpenSpace - Password is NULL.");
            }

            var doc = OpenDoc(inputFile, _objFalse);

            try
            {
                // Counts as protected when either a protection type or style enforcement is set;
                // with neither, the file is returned unchanged.
                if (doc.ProtectionType == WdProtectionType.wdNoProtection && !doc.EnforceStyle)
                {
                    Log.Debug("OpenSpace - document not protected, skip unprotect.");

                    return new[] { new OfficeServiceFileParameter(null, inputFile) };
                }

                object password = pwd;
                ((_Document)doc).Unprotect(ref password);
                Log.Debug("OpenSpace - document unprotected.");

                // Style enforcement is cleared separately after Unprotect.
                doc.EnforceStyle = false;

                doc.Save();
            }
            finally
            {
                ((_Document)doc).Close(ref _objFalse, ref _missing, ref _objFalse);
                Log.Debug("OpenSpace close document.");
            }

            return new[] { new OfficeServiceFileParameter(null, inputFile) };
        }

        /// <summary>
        /// Embeds the file as an icon in a new blank document, then pulls the object's package
        /// binary data out of the range XML. If there is none, or any step fails (logged as a
        /// warning only), the original file path is returned instead of the ".bin" file.
        /// </summary>
        private OfficeServiceFileParameter[] AddOleObject(string embeddedFile)
        {
            if (!File.Exists(embeddedFile))
            {
                Log.Error("Embedded file does not exists.");
                throw new TaraException("Embedded file does not exists.");
            }

            var result = embeddedFile;
            var doc = _wordApp.Documents.Add(ref _missing, ref _missing, ref _missing, ref _missing);
            try
            {
                object linkToFile = _missing;
                object displayAsIcon = "File";
                object fileName = embeddedFile;

                var fi = new FileInfo(embeddedFile);
                object iconLabel = fi.Name;

                Log.Debug("start doc.InlineShapes.AddOLEObject");
                doc.InlineShapes.AddOLEObject(
                    ref displayAsIcon, ref fileName,
                    ref _objFalse, ref _objTrue,
                    ref linkToFile, ref _missing,
                    ref iconLabel, ref _missing);
                Log.Debug("end doc.InlineShapes.AddOLEObject");

                var wordOpenXml = ((_Document)doc).Range(ref _missing, ref _missing).WordOpenXML;
                if (!string.IsNullOrEmpty(wordOpenXml))
                {
                    Log.Debug("wordOpenXml is not empty");

                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(wordOpenXml);
                    var nodelist = xmlDoc.GetElementsByTagName("pkg:binaryData");

                    var oleObjectBinaryData = GetOleBinaryData(nodelist);

                    if (!string.IsNullOrEmpty(oleObjectBinaryData))
                    {
                        Log.Debug("oleObjectBinaryData is not empty");

                        result = embeddedFile + ".bin";
                        // The binary data is written as the text taken from the package XML, not
                        // decoded.
                        File.WriteAllText(result, oleObjectBinaryData);
                        Log.Debug($"oleObjectBinaryData been writed to {result}");
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warn("could not add OleObject", e);
            }
            finally
            {
                ((_Document)doc).Close(ref _objFalse, ref _missing, ref _objFalse);

                Log.Debug("close document.");
            }

            return new[] { new OfficeServiceFileParameter(null, result) };
        }

        /// <summary>
        /// Only acts when the 2003 install key exists. Sets AutoTTPPrompted for the current user
        /// once and leaves an existing value untouched. Failures are logged and never stop startup.
        /// </summary>
        private static void AllowOnlineTemplates()
        {
            Log.Debug("checking for online template reg key setting");
            bool found;
            try
            {
                var subkey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\11.0\Word\InstallRoot");
                found = subkey != null;
            }
            catch (Exception)
            {
                found = false;
            }
            Log.Debug("office 2003 found = " + found);
            if (!found)
            {
                return;
            }
            try
            {
                var key = @"Software\Microsoft\Office\11.0\Common\General";
                var subkey = Registry.CurrentUser.CreateSubKey(key);
                if (subkey == null)
                {
                    Log.Warn($"open registry key returned null: {key}");
                    return;
                }
                var value = subkey.GetValue("AutoTTPPrompted");
                if (value != null)
                {
                    Log.Debug("value AutoTTPPrompted already exists");
                    return;
                }

                subkey.SetValue("AutoTTPPrompted", 1, RegistryValueKind.DWord);
                Log.Debug("value AutoTTPPrompted value set");
            }
            catch (Exception e)
            {
                Log.Warn("could not open registry", e);
            }
        }

        /// <summary>
        /// Rejects a file name that resolves outside the working directory, e.g. "../x.doc" or an
        /// absolute path; the comparison ignores case and the trailing separator on the base stops
        /// "work2" from passing as "work". The unnormalized path is what gets returned.
        /// </summary>
        private static string ResolveInWorkingDir(string workingDir, string fileName)
        {
            var path = workingDir + "/" + fileName;
            var basePath = Path.GetFullPath(workingDir + "/")
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new TaraException("File name is outside of the working directory: " + fileName);
            }
            return path;
        }

        /// <summary>
        /// Every call passes the same dummy password for open and write passwords, so a
        /// password-protected file fails to open rather than stopping on a prompt. Conversions are
        /// not visible and format confirmation is off.
        /// </summary>
        private Document OpenDoc(string filename, object objReadOnly)
        {
            object filenameObject = filename;
            return _wordApp.Documents.Open(ref filenameObject,
                ref _objFalse, ref objReadOnly,
                ref _objFalse, ref _dummyPassword, ref _dummyPassword,
                ref _objTrue, ref _dummyPassword, ref _dummyPassword, ref _missing, ref _missing,
                ref _objFalse, ref _alwaysRepair, ref _missing, ref _objTrue, ref _missing
            );
        }

        /// <summary>
        /// Deletes all content marked *hidden* from the document.
        /// </summary>
        /// <param name="doc">The document from which to strip hidden text</param>
        private void StripHiddenText(_Document doc)
        {
            doc.ActiveWindow.View.ShowHiddenText = true;

            foreach (Range sr in doc.StoryRanges)
            {
                for (Range findRange = sr; findRange != null; findRange = findRange.NextStoryRange)
                {
                    findRange.Find.ClearFormatting();
                    findRange.Find.Font.Hidden = 1;

                    object wrapArg = WdFindWrap.wdFindContinue;
                    object replaceArg = WdReplace.wdReplaceAll;
                    // The empty string serves as both search text and replacement, so every hidden
                    // run is replaced with nothing.
                    object findTextArg = "";
                    findRange.Find.Execute(ref findTextArg, ref _missing,
                        ref _missing, ref _missing, ref _missing, ref _missing,
                        ref _objTrue, ref wrapArg, ref _objTrue, ref findTextArg,
                        ref replaceArg, ref _missing, ref _missing, ref _missing, ref _missing);
                }
            }
        }
    }
}
