/*
 * Tests the Excel report helpers: styles and borders from ExtSpreadSheetStyleAccessor, equality of
 * DocumentParagraphKey, and the ExtWorksheetAccessor calls that add, remove and write sheets and
 * convert Word runs. Each test that touches a workbook builds an in-memory package first, with a
 * workbook part whose Workbook holds a Sheets element. Only then does it call the accessors, and
 * it reads the result straight back from the same package.
 */
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXmlPowerTools;
using Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport;
using Xunit;
using Color = System.Drawing.Color;

namespace Tara.Tests.BusinessServices.FileFormats
{
    public class ExcelReportStyleTests
    {
        [Fact]
        public void AddStyle_GivesCellFormatIndexesAfterTheDefault_AndSharesNamedStylesAndTextFormat()
        {
            using (var stream = new MemoryStream())
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                document.AddWorkbookPart().Workbook = new Workbook(new Sheets());

                // The first two calls repeat the same name and the "@" text format, and the third
                // uses a new name with no number format.
                uint first = AddStyle(document, "Report Content", "@");
                uint second = AddStyle(document, "Report Content", "@");
                uint third = AddStyle(document, "Report Title", null);

                // Every call returns a new cell format index, even when the name repeats, and the
                // first index is 1, after the default format at 0.
                Assert.Equal(new uint[] { 1, 2, 3 }, new[] { first, second, third });
                var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;
                // The two calls with "Report Content" and "@" still leave three cell styles in
                // total, but only one numbering format: the "@" format is stored once and reused.
                Assert.Equal(3, stylesheet.CellStyles.Elements<CellStyle>().Count());
                Assert.Single(stylesheet.NumberingFormats.Elements<NumberingFormat>());
                var formats = stylesheet.CellFormats.Elements<CellFormat>().ToList();
                // Custom numbering formats take ids from 164 up, because ids below that are the
                // spreadsheet standard's built-in formats. A null format keeps id 0, which is
                // General.
                Assert.Equal(164U, formats[1].NumberFormatId.Value);
                Assert.Equal(0U, formats[3].NumberFormatId.Value);
            }
        }

        [Fact]
        public void CreateBorder_StylesOnlyTheNamedSides()
        {
            // TopBottom asks for the style on the top and bottom edges only.
            var border = ExtSpreadSheetStyleAccessor.CreateBorder(Color.Black, ExcelBorderTypes.TopBottom, BorderStyleValues.Thin);

            Assert.Equal(BorderStyleValues.Thin, border.TopBorder.Style.Value);
            Assert.Equal(BorderStyleValues.Thin, border.BottomBorder.Style.Value);
            // A null Style means the attribute is absent, so the left and right edges keep no line
            // style.
            Assert.Null(border.LeftBorder.Style);
            Assert.Null(border.RightBorder.Style);
        }

        [Fact]
        public void DocumentParagraphKey_GroupsByDocumentAndParagraph()
        {
            // Two keys are equal, one differs by document, and one has a null paragraph. Distinct
            // giving 3 shows that equality compares both parts and accepts a null paragraph.
            var keys = new[]
            {
                new DocumentParagraphKey<int, string>(1, "5"),
                new DocumentParagraphKey<int, string>(1, "5"),
                new DocumentParagraphKey<int, string>(2, "5"),
                new DocumentParagraphKey<int, string>(1, null)
            };

            Assert.Equal(3, keys.Distinct().Count());
        }

        [Fact]
        public void Add_RenamesATakenSheetName_WhenSheetsIsNotTheWorkbooksFirstChild()
        {
            using (var stream = new MemoryStream())
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                // BookViews comes before Sheets here, so the accessor has to find Sheets even when
                // it is not the first child.
                document.AddWorkbookPart().Workbook = new Workbook(new BookViews(new WorkbookView()), new Sheets());

                string first = ExtWorksheetAccessor.Add(document, "Data");
                // "data" differs from "Data" only by case. The expected rename to "data1" shows
                // that sheet names clash regardless of case.
                string second = ExtWorksheetAccessor.Add(document, "data");

                Assert.Equal("Data", first);
                Assert.Equal("data1", second);
            }
        }

        [Fact]
        public void SetCellInlineString_OverARange_WritesTheRunsIntoEveryCell()
        {
            using (var stream = new MemoryStream())
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                document.AddWorkbookPart().Workbook = new Workbook(new Sheets());
                string sheet = ExtWorksheetAccessor.Add(document, "Report");

                // The range here covers row 1, columns 1 and 2. Both cells are read back below.
                ExtWorksheetAccessor.SetCellInlineString(document, sheet, 1, 1, 1, 2, new[] { ExtWorksheetAccessor.CreateRun("Total") }, null);

                var worksheetPart = ExtWorksheetAccessor.Get(document, sheet);
                Assert.Equal("Total", ExtWorksheetAccessor.GetCell(worksheetPart, 1, 1).InlineString.InnerText);
                Assert.Equal("Total", ExtWorksheetAccessor.GetCell(worksheetPart, 1, 2).InlineString.InnerText);
            }
        }

        [Fact]
        public void SetCellValue_StoresOnlyInvariantNumberTextAsANumberCell()
        {
            using (var stream = new MemoryStream())
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                document.AddWorkbookPart().Workbook = new Workbook(new Sheets());
                string sheet = ExtWorksheetAccessor.Add(document, "Report");

                // "1,234" holds a group separator that an invariant-culture number parse rejects,
                // so it stays an inline string, while "2.5" becomes a number value.
                ExtWorksheetAccessor.SetCellValue(document, sheet, 1, 1, "1,234", null);
                ExtWorksheetAccessor.SetCellValue(document, sheet, 1, 2, "2.5", null);

                var worksheetPart = ExtWorksheetAccessor.Get(document, sheet);
                // The ?. lets a cell of the wrong kind fail the assertion instead of throwing.
                Assert.Equal("1,234", ExtWorksheetAccessor.GetCell(worksheetPart, 1, 1).InlineString?.InnerText);
                Assert.Equal("2.5", ExtWorksheetAccessor.GetCell(worksheetPart, 1, 2).CellValue?.Text);
            }
        }

        [Fact]
        public void Convert_KeepsAWordBoldWithoutAValue()
        {
            // A Bold element with no Val attribute means bold is on in WordprocessingML, so the
            // conversion must keep it.
            var word = new DocumentFormat.OpenXml.Wordprocessing.Run(
                new DocumentFormat.OpenXml.Wordprocessing.RunProperties(new DocumentFormat.OpenXml.Wordprocessing.Bold()),
                new DocumentFormat.OpenXml.Wordprocessing.Text("x"));

            var run = Assert.Single(ExtWorksheetAccessor.Convert(word));

            // Bold here is the spreadsheet Bold, through the file's using of
            // DocumentFormat.OpenXml.Spreadsheet.
            Assert.NotNull(run.RunProperties.GetFirstChild<Bold>());
        }

        [Fact]
        public void Remove_DropsTheSheetEntry_ReportsAMissingName_AndLeavesSheetIdsUnique()
        {
            using (var stream = new MemoryStream())
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                document.AddWorkbookPart().Workbook = new Workbook(new Sheets());
                ExtWorksheetAccessor.Add(document, "First");
                ExtWorksheetAccessor.Add(document, "Second");

                // Removing First leaves Second with SheetId 2 and a sheet count of 1. A new id
                // taken as count plus one would repeat 2, so Third has to get an id that differs.
                Assert.True(ExtWorksheetAccessor.Remove(document, "First"));
                Assert.False(ExtWorksheetAccessor.Remove(document, "Missing"));
                ExtWorksheetAccessor.Add(document, "Third");

                var sheets = document.WorkbookPart.Workbook.Descendants<Sheet>().ToList();
                Assert.Equal(new[] { "Second", "Third" }, sheets.Select(s => s.Name.Value));
                Assert.Equal(2, sheets.Select(s => s.SheetId.Value).Distinct().Count());
            }
        }

        /// <summary>
        /// Every style built here shares the same Verdana 8 black font, empty fill, missing border
        /// and left, centred alignment. Only the name and the number format vary.
        /// </summary>
        private static uint AddStyle(SpreadsheetDocument document, string name, string numberFormat)
        {
            return ExtSpreadSheetStyleAccessor.AddStyle(document, name,
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 8.0, Color.Black, new OpenXmlElement[0]),
                ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(Color.Black, ExcelBorderTypes.None, BorderStyleValues.None),
                numberFormat,
                ExtSpreadSheetStyleAccessor.CreateAlignment(HorizontalAlignmentValues.Left, VerticalAlignmentValues.Center, false));
        }
    }
}
