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
            bool flag = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlsx"), false));
            bool flag1 = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlsm"), false));
            bool flag2 = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXltx"), false));
            bool flag3 = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXltm"), false));
            bool flag4 = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXla"), false));
            bool flag5 = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlam"), false));
            bool flag6 = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlsb"), false));
            bool flag7 = (conversionOptions == null ? false : Utils.ParseOptionalBool(conversionOptions.GetAttribute("saveAsXlt"), false));
            // The options are checked in this fixed order and the first true one wins; with none
            // set, or no options, the output is .xls.
            if (flag)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlsx", XlFileFormat.xlOpenXMLWorkbook);
            }
            if (flag1)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlsm", XlFileFormat.xlOpenXMLWorkbookMacroEnabled);
            }
            if (flag2)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xltx", XlFileFormat.xlOpenXMLTemplate);
            }
            if (flag3)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xltm", XlFileFormat.xlOpenXMLTemplateMacroEnabled);
            }
            if (flag4)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xla", XlFileFormat.xlAddIn8);
            }
            if (flag5)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlam", XlFileFormat.xlOpenXMLAddIn);
            }
            // The .xlsb extension is written with the xlExcel12 format.
            if (flag6)
            {
                return this.SaveAsExcel(workingDir, inputFiles, ".xlsb", XlFileFormat.xlExcel12);
            }
            if (flag7)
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
            string str = conversionType;
            if (str == MSExcelConverter.ConversionTypePrepare)
            {
                return this.PrepareDocument(workingDir, inputFiles);
            }
            if (str == MSExcelConverter.ConversionTypeReconcile)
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
            string str = MSExcelConverter.PathInWorkingDir(workingDir, inputFiles[0].FileName);
            Microsoft.Office.Interop.Excel.Workbook workbook = this.OpenWorkbook(str, this._objTrue);
            // The new extension is appended to the full input name, so "a.xls" becomes
            // "a.xls.xlsx".
            var outputFiles = new OfficeServiceFileParameter(null, string.Concat(inputFiles[0].FileName, newExtension));
            string str1 = MSExcelConverter.PathInWorkingDir(workingDir, outputFiles.FileName);
            object obj = str1;
            workbook.SaveAs(obj, saveFormat, this._dummyPassword, this._dummyPassword, this._missing, this._missing, XlSaveAsAccessMode.xlNoChange, this._missing, this._missing, this._missing, this._missing, this._missing);
            // Runs finalizers of released COM wrappers before the workbook is closed.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            workbook.Close(this._objTrue, obj, this._objFalse);
            // Quits Excel after every save and clears the field, so the next conversion starts a
            // new server; the base class then sees no server to close.
            this._excelApp.Quit();
            this._excelApp = null;
            return new OfficeServiceFileParameter[] { outputFiles };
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
            bool flag;
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Office\\11.0\\Excel\\InstallRoot");
                flag = registryKey != null;
            }
            catch (Exception)
            {
                flag = false;
            }
            MSExcelConverter.Log.Debug(string.Concat("office 2003 found = ", flag.ToString()));
            if (!flag)
            {
                return;
            }
            try
            {
                string str = "Software\\Microsoft\\Office\\11.0\\Common\\General";
                RegistryKey registryKey1 = Registry.CurrentUser.CreateSubKey(str);
                if (registryKey1 == null)
                {
                    MSExcelConverter.Log.Warn(string.Concat("open registry key returned null: ", str));
                }
                else if (registryKey1.GetValue("AutoTTPPrompted") == null)
                {
                    registryKey1.SetValue("AutoTTPPrompted", 1, RegistryValueKind.DWord);
                    MSExcelConverter.Log.Debug("value AutoTTPPrompted value set");
                }
                else
                {
                    MSExcelConverter.Log.Debug("value AutoTTPPrompted already exists");
                    return;
                }
            }
            catch (Exception exception1)
            {
                MSExcelConverter.Log.Warn("could not open registry", exception1);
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
