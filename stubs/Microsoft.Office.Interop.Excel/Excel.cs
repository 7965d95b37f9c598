// Stand-in for Microsoft.Office.Interop.Excel (Excel COM interop): Application, Workbooks, Workbook
// and the enumerations MSExcelConverter uses. Like Excel's COM server process, a LibreOffice process
// (soffice.bin) runs from the Application's creation to Quit. A workbook stands for its file; SaveAs
// hands the conversion on to that process (the other Excel XML formats are an .xlsx under another
// content type, through DocumentFormat.OpenXml).
using System;
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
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
        xlOpenXMLAddIn,
        xlAddIn8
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
        private readonly LibreOfficeServer _office;

        public Application()
        {
            _office = new LibreOfficeServer();
            Workbooks = new Workbooks(_office);
        }

        public bool DisplayAlerts { get; set; }
        public MsoFeatureInstall FeatureInstall { get; set; }
        public bool Visible { get; set; }
        public bool ScreenUpdating { get; set; }
        public bool EnableEvents { get; set; }
        public MsoAutomationSecurity AutomationSecurity { get; set; }
        public Workbooks Workbooks { get; }

        /// <summary>Ends the LibreOffice process.</summary>
        public void Quit()
        {
            _office.Quit();
        }
    }

    public class Workbooks
    {
        private readonly LibreOfficeServer _office;

        internal Workbooks(LibreOfficeServer office)
        {
            _office = office;
        }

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
            return new Workbook(Filename, _office);
        }
    }

    public class Workbook
    {
        private readonly LibreOfficeServer _office;
        private string _path;

        internal Workbook(string path, LibreOfficeServer office)
        {
            _path = path;
            _office = office;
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
            var format = (XlFileFormat)FileFormat;
            var type = XmlDocumentType(format);
            if (type == null)
            {
                _office.Convert(_path, target, "spreadsheet", UnoconvFormat(format));
            }
            else
            {
                if (ExternalTools.IsPackage(_path))
                {
                    File.Copy(_path, target, true);
                }
                else
                {
                    _office.Convert(_path, target, "spreadsheet", "xlsx");
                }
                using (var package = SpreadsheetDocument.Open(target, true))
                {
                    package.ChangeDocumentType(type.Value);
                }
            }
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

        /// <summary>unoconv's name of the spreadsheet format LibreOffice writes for format.</summary>
        private static string UnoconvFormat(XlFileFormat format)
        {
            switch (format)
            {
                case XlFileFormat.xlOpenXMLWorkbook: return "xlsx";
                case XlFileFormat.xlExcel8: return "xls";
                case XlFileFormat.xlTemplate: return "xlt";
                default: throw new NotSupportedException("LibreOffice has no export filter for " + format + ".");
            }
        }

        /// <summary>The package type of the Excel XML formats other than the plain workbook, else null.</summary>
        private static SpreadsheetDocumentType? XmlDocumentType(XlFileFormat format)
        {
            switch (format)
            {
                case XlFileFormat.xlOpenXMLWorkbookMacroEnabled: return SpreadsheetDocumentType.MacroEnabledWorkbook;
                case XlFileFormat.xlOpenXMLTemplate: return SpreadsheetDocumentType.Template;
                case XlFileFormat.xlOpenXMLTemplateMacroEnabled: return SpreadsheetDocumentType.MacroEnabledTemplate;
                default: return null;
            }
        }
    }
}
