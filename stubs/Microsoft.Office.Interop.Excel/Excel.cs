// Stand-in for Microsoft.Office.Interop.Excel (Excel COM interop): Application, Workbooks, Workbook
// and the enumerations MSExcelConverter uses. A workbook stands for its file; SaveAs hands the
// conversion on to LibreOffice headless.
using System;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>File formats of Workbook.SaveAs (and Workbooks.Open's Format, not used here).</summary>
    public enum XlFileFormat
    {
        xlWK1,
        xlTemplate,
        xlExcel8,
        xlExcel12,
        xlOpenXMLWorkbook,
        xlOpenXMLWorkbookMacroEnabled,
        xlOpenXMLTemplate,
        xlOpenXMLTemplateMacroEnabled,
        xlOpenXMLAddIn
    }

    public enum XlPlatform
    {
        xlWindows
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange
    }

    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks();
        }

        public bool DisplayAlerts { get; set; }
        public MsoFeatureInstall FeatureInstall { get; set; }
        public bool Visible { get; set; }
        public bool ScreenUpdating { get; set; }
        public bool EnableEvents { get; set; }
        public MsoAutomationSecurity AutomationSecurity { get; set; }
        public Workbooks Workbooks { get; }

        /// <summary>No process stays behind a workbook, so there is nothing left to end.</summary>
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        /// <summary>
        /// Opens Filename. Passwords are not supported: an encrypted workbook fails in SaveAs, as it
        /// does in Excel when the given password is wrong. The other options only steer Excel.
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            if (!File.Exists(Filename))
            {
                throw new FileNotFoundException("Workbook not found.", Filename);
            }
            return new Workbook(Filename);
        }
    }

    public class Workbook
    {
        private string _path;

        internal Workbook(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Writes the workbook to Filename in FileFormat; the workbook then stands for that file.
        /// Formats LibreOffice cannot write (add-ins, binary .xlsb) fail.
        /// </summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            var target = (string)Filename;
            ExternalTools.ConvertWithLibreOffice(_path, target,
                Path.GetExtension(target).TrimStart('.') + ":" + ExportFilter((XlFileFormat)FileFormat));
            _path = target;
        }

        /// <summary>With SaveChanges true and another Filename, the workbook is written there in its own format.</summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            var target = Filename as string;
            if (SaveChanges is bool save && save && target != null
                && !string.Equals(Path.GetFullPath(target), Path.GetFullPath(_path), StringComparison.Ordinal))
            {
                File.Copy(_path, target, true);
            }
        }

        private static string ExportFilter(XlFileFormat format)
        {
            switch (format)
            {
                case XlFileFormat.xlOpenXMLWorkbook: return "Calc MS Excel 2007 XML";
                case XlFileFormat.xlOpenXMLWorkbookMacroEnabled: return "Calc MS Excel 2007 VBA XML";
                case XlFileFormat.xlOpenXMLTemplate:
                case XlFileFormat.xlOpenXMLTemplateMacroEnabled: return "Calc MS Excel 2007 XML Template";
                case XlFileFormat.xlExcel8: return "MS Excel 97";
                case XlFileFormat.xlTemplate: return "MS Excel 97 Vorlage/Template";
                default: throw new NotSupportedException("LibreOffice has no export filter for " + format + ".");
            }
        }
    }
}
