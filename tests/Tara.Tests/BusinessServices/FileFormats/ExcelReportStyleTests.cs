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
    /// <summary>
    /// Cell styles, borders and grouping keys used when writing Excel reports.
    /// </summary>
    public class ExcelReportStyleTests
    {
        [Fact]
        public void AddStyle_GivesCellFormatIndexesAfterTheDefault_AndSharesNamedStylesAndTextFormat()
        {
            using (var stream = new MemoryStream())
            using (var document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
            {
                // A bare workbook with no styles part of its own; the asserts read the stylesheet
                // that AddStyle created.
                document.AddWorkbookPart().Workbook = new Workbook(new Sheets());

                uint first = AddStyle(document, "Report Content", "@");
                uint second = AddStyle(document, "Report Content", "@");
                uint third = AddStyle(document, "Report Title", null);

                // Format 0 is the default, so indexes start at 1. Repeating a name still adds a
                // new cell format.
                Assert.Equal(new uint[] { 1, 2, 3 }, new[] { first, second, third });
                var stylesheet = document.WorkbookPart.WorkbookStylesPart.Stylesheet;
                // The two "Report Content" calls share one named style.
                Assert.Equal(3, stylesheet.CellStyles.Elements<CellStyle>().Count());
                // The "@" text format is added once, even though it was asked for twice.
                Assert.Single(stylesheet.NumberingFormats.Elements<NumberingFormat>());
                var formats = stylesheet.CellFormats.Elements<CellFormat>().ToList();
                // Custom number formats are numbered from 164, after the built-in ids.
                Assert.Equal(164U, formats[1].NumberFormatId.Value);
                // A null number format leaves id 0, the built-in general format.
                Assert.Equal(0U, formats[3].NumberFormatId.Value);
            }
        }

        [Fact]
        public void CreateBorder_StylesOnlyTheNamedSides()
        {
            var border = ExtSpreadSheetStyleAccessor.CreateBorder(Color.Black, ExcelBorderTypes.TopBottom, BorderStyleValues.Thin);

            Assert.Equal(BorderStyleValues.Thin, border.TopBorder.Style.Value);
            Assert.Equal(BorderStyleValues.Thin, border.BottomBorder.Style.Value);
            // The unnamed sides are still present, but carry no style.
            Assert.Null(border.LeftBorder.Style);
            Assert.Null(border.RightBorder.Style);
        }

        [Fact]
        public void DocumentParagraphKey_GroupsByDocumentAndParagraph()
        {
            var keys = new[]
            {
                new DocumentParagraphKey<int, string>(1, "5"),
                new DocumentParagraphKey<int, string>(1, "5"),
                new DocumentParagraphKey<int, string>(2, "5"),
                new DocumentParagraphKey<int, string>(1, null)
            };

            // Keys compare by value: the two (1, "5") keys collapse and a null paragraph is a
            // value of its own, so 4 keys give 3.
            Assert.Equal(3, keys.Distinct().Count());
        }

        /// <summary>
        /// Font, fill, border and alignment are the same on every call, so only the name and number
        /// format vary.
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
