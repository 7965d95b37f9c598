using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.OfficeServiceCore;
using Selnomex.Tara.OfficeServiceCore.FileConversion;
using Selnomex.Tara.OfficeServiceCore.Properties;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using Application = Microsoft.Office.Interop.Excel.Application;
using log4net;

namespace Selnomex.Tara.OfficeServiceCore.FileConversion
{
    /// <summary>
    /// Excel converter: "Prepare" saves as .xlsx; "Reconcile" saves in the format picked by the
    /// conversion options.
    /// </summary>
    public class MSExcelConverter : AbstractOfficeOLEConverter
    {
        public const string ConversionTypePrepare = "MSExcel.Prepare";
        public const string ConversionTypeReconcile = "MSExcel.Reconcile";

        private Application _excelApp;

        private readonly static ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly object _missing = Missing.Value;

        private readonly object _objFalse = false;

        private readonly object _objTrue = true;

        /// <summary>
        /// Passed as both the open and write passwords on open and save.
        /// </summary>
        private readonly object _dummyPassword = "";

        protected override object OleServerObject
        {
            get
            {
                return this._excelApp;
            }
            set
            {
                this._excelApp = (Application)value;
            }
        }

        public MSExcelConverter()
        {
        }

        private OfficeServiceFileParameter[] GenerateReconcileDocument(string workingDir, IReadOnlyList<OfficeServiceFileParameter> inputFiles, XmlElement conversionOptions)
        {
            bool saveAsXlsx = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlsx"), false));
            bool saveAsXlsm = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlsm"), false));
            bool saveAsXltx = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXltx"), false));
            bool saveAsXltm = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXltm"), false));
            bool saveAsXla = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXla"), false));
            bool saveAsXlam = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlam"), false));
            bool saveAsXlsb = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlsb"), false));
            bool saveAsXlt = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlt"), false));
            // The options are checked in this fixed order and the first true one wins; with none
            // set, or no options, the output is .xls.
            if (saveAsXlsx)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlsx", XlFileFormat.xlOpenXMLWorkbook);
            }
            if (saveAsXlsm)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlsm", XlFileFormat.xlOpenXMLWorkbookMacroEnabled);
            }
            if (saveAsXltx)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xltx", XlFileFormat.xlOpenXMLTemplate);
            }
            if (saveAsXltm)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xltm", XlFileFormat.xlOpenXMLTemplateMacroEnabled);
            }
            if (saveAsXla)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xla", XlFileFormat.xlAddIn8);
            }
            if (saveAsXlam)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlam", XlFileFormat.xlOpenXMLAddIn);
            }
            // The .xlsb extension is written with the xlExcel12 format.
            if (saveAsXlsb)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlsb", XlFileFormat.xlExcel12);
            }
            if (saveAsXlt)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlt", XlFileFormat.xlTemplate);
            }
            return this.SaveAsExcel(workingDir, inputFiles, ".xls", XlFileFormat.xlExcel8);
        }

        public override void Init(OfficeServiceConversionManager conversionManager, XmlNode customProperties)
        {
            MSExcelConverter.Log.Debug("Init");
            base.Init(conversionManager, customProperties);
        }

        protected override void CreateServerApp()
        {
            MSExcelConverter.AllowOnlineTemplates();
            // Excel.Application (CLSID 00024500-0000-0000-C000-000000000046); creating it through COM
            // starts a new Excel process for StartServerApp to detect.
            Application excelApp = new Application();
            // Keeps the hidden server from blocking on dialogs, installs, events or macros that no
            // one can answer.
            excelApp.DisplayAlerts = false;
            excelApp.FeatureInstall = Microsoft.Office.Core.MsoFeatureInstall.msoFeatureInstallNone;
            excelApp.Visible = false;
            excelApp.ScreenUpdating = false;
            excelApp.EnableEvents = false;
            excelApp.AutomationSecurity = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityForceDisable;
            this._excelApp = excelApp;
        }

        protected override void DestroyServerApp()
        {
            this._excelApp.Quit();
        }

        protected override OfficeServiceFileParameter[] InvokeServerApp(string conversionType, string workingDir, OfficeServiceFileParameter[] inputFiles, XmlElement conversionOptions)
        {
            if (conversionType == MSExcelConverter.ConversionTypePrepare)
            {
                return this.PrepareDocument(workingDir, inputFiles);
            }
            if (conversionType == MSExcelConverter.ConversionTypeReconcile)
            {
                return this.GenerateReconcileDocument(workingDir, inputFiles, conversionOptions);
            }
            throw new TaraException(string.Format(Resources.FileConversion_UnknownConversionType, base.GetType().Name, conversionType));
        }

        private OfficeServiceFileParameter[] PrepareDocument(string workingDir, IReadOnlyList<OfficeServiceFileParameter> inputFiles)
        {
            return this.SaveAsExcel(workingDir, inputFiles, ".xlsx", XlFileFormat.xlOpenXMLWorkbook);
        }

        private OfficeServiceFileParameter[] SaveAsExcel(string workingDir, IReadOnlyList<OfficeServiceFileParameter> inputFiles, string newExtension, object saveFormat)
        {
            // Only the first input file is converted; the others are ignored.
            string inputPath = MSExcelConverter.PathInWorkingDir(workingDir, inputFiles[0].FileName);
            Microsoft.Office.Interop.Excel.Workbook workbook = this.OpenWorkbook(inputPath, this._objTrue);
            // The new extension is appended to the full input name, so "a.xls" becomes
            // "a.xls.xlsx".
            var outputFile = new OfficeServiceFileParameter(null, string.Concat(inputFiles[0].FileName, newExtension));
            string outputPath = MSExcelConverter.PathInWorkingDir(workingDir, outputFile.FileName);
            workbook.SaveAs(outputPath, saveFormat, this._dummyPassword, this._dummyPassword, this._missing, this._missing, XlSaveAsAccessMode.xlNoChange, this._missing, this._missing, this._missing, this._missing, this._missing);
            // Runs finalizers of released COM wrappers before the workbook is closed.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            workbook.Close(this._objTrue, outputPath, this._objFalse);
            // Quits Excel after every save and clears the field, so the next conversion starts a
            // new server; the base class then sees no server to close.
            this._excelApp.Quit();
            this._excelApp = null;
            return new OfficeServiceFileParameter[] { outputFile };
        }

        /// <summary>
        /// Rejects names that resolve outside the working directory, such as ones containing "..",
        /// and names that resolve to the directory itself.
        /// </summary>
        private static string PathInWorkingDir(string workingDir, string fileName)
        {
            string path = string.Concat(workingDir, "/", fileName);
            string baseDir = System.IO.Path.GetFullPath(string.Concat(workingDir, "/")).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string fullPath = System.IO.Path.GetFullPath(path);
            // The compare ignores case, matching Windows paths, and baseDir ends in a separator so
            // a sibling folder like "work2" does not match "work".
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || fullPath.Length == baseDir.Length)
            {
                throw new TaraException(string.Concat("file name is outside the working directory: ", fileName));
            }
            return path;
        }

        /// <summary>
        /// Applies only when Office 11.0 is installed: it sets AutoTTPPrompted once for the current
        /// user, so that prompt about online templates does not come up.
        /// </summary>
        private static void AllowOnlineTemplates()
        {
            MSExcelConverter.Log.Debug("checking for online template reg key setting");
            bool office2003Found;
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\11.0\\Excel\\InstallRoot");
                office2003Found = registryKey != null;
            }
            catch (Exception)
            {
                office2003Found = false;
            }
            MSExcelConverter.Log.Debug(string.Concat("office 2003 found = ", office2003Found.ToString()));
            if (!office2003Found)
            {
                return;
            }
            try
            {
                string keyPath = "Software\\Microsoft\\Office\\11.0\\Common\\General";
                RegistryKey generalKey = Registry.CurrentUser.CreateSubKey(keyPath);
                if (generalKey == null)
                {
                    MSExcelConverter.Log.Warn(string.Concat("open registry key returned null: ", keyPath));
                }
                else if (generalKey.GetValue("AutoTTPPrompted") == null)
                {
                    generalKey.SetValue("AutoTTPPrompted", 1, RegistryValueKind.DWord);
                    MSExcelConverter.Log.Debug("value AutoTTPPrompted value set");
                }
                else
                {
                    MSExcelConverter.Log.Debug("value AutoTTPPrompted already exists");
                    return;
                }
            }
            catch (Exception exception)
            {
                MSExcelConverter.Log.Warn("could not open registry", exception);
            }
        }

        private Microsoft.Office.Interop.Excel.Workbook OpenWorkbook(string filename, object objReadOnly)
        {
            // Opened with update links off, the given read-only flag, the dummy passwords, and
            // add-ins and MRU disabled.
            return this._excelApp.Workbooks.Open(filename, this._objFalse, objReadOnly, XlFileFormat.xlWK1, this._dummyPassword, this._dummyPassword, this._objTrue, XlPlatform.xlWindows, string.Empty, this._objFalse, this._objFalse, 0, this._objTrue, this._objFalse, this._objFalse);
        }
    }
}
