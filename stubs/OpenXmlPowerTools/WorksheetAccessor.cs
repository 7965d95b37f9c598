// Stand-in for OpenXmlPowerTools.WorksheetAccessor: finding a worksheet of a workbook and converting
// between column numbers and cell-reference letters.
using System;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace OpenXmlPowerTools
{
    public class WorksheetAccessor
    {
        /// <summary>The worksheet named <paramref name="worksheetName"/>; null when there is none.</summary>
        public static WorksheetPart Get(SpreadsheetDocument document, string worksheetName)
        {
            var sheet = document.WorkbookPart.Workbook.Descendants<Sheet>().FirstOrDefault(s => s.Name == worksheetName);
            return sheet == null ? null : (WorksheetPart)document.WorkbookPart.GetPartById(sheet.Id);
        }

        /// <summary>The worksheet at 0-based <paramref name="index"/> in the workbook's sheet list.</summary>
        public static WorksheetPart Get(SpreadsheetDocument document, int index)
        {
            var sheet = document.WorkbookPart.Workbook.Descendants<Sheet>().ElementAt(index);
            return (WorksheetPart)document.WorkbookPart.GetPartById(sheet.Id);
        }

        /// <summary>Column letters of a 1-based column number: 1 is "A", 27 is "AA".</summary>
        public static string GetColumnId(int columnNumber)
        {
            if (columnNumber < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(columnNumber));
            }
            var letters = "";
            for (var n = columnNumber; n > 0; n = (n - 1) / 26)
            {
                letters = (char)('A' + (n - 1) % 26) + letters;
            }
            return letters;
        }

        /// <summary>1-based column number of a cell reference of row <paramref name="rowIndex"/>: "C7" gives 3.</summary>
        public static int GetColumnNumberFromCellReference(string cellReference, int rowIndex)
        {
            var letters = cellReference.Substring(0, cellReference.Length - rowIndex.ToString().Length);
            return letters.Aggregate(0, (number, letter) => number * 26 + char.ToUpperInvariant(letter) - 'A' + 1);
        }
    }
}
