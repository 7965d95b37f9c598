using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using Selnomex.Tara.Shared.FileFormats.MSExcel;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Xunit;
using Spreadsheet = DocumentFormat.OpenXml.Spreadsheet;

namespace Tara.Tests.Shared
{
    /// <summary>
    /// The Word document map (navigation, zones, download paragraph types), the Word download
    /// options and Excel cell formatting.
    /// </summary>
    public class SharedDocumentMapTests
    {
        private const string WordMap =
            "<document evenHFDifferent='false'>" +
            "<paragraph paragraphId='1' containsObjects='false'><heading paragraphId='1' headingNumber='1' headingLevel='1'><t><t>Intro</t></t></heading></paragraph>" +
            "<paragraph paragraphId='2' containsObjects='false'><footnoteEndnote feType='endnote'><paragraph paragraphId='2.f1' containsObjects='false'/></footnoteEndnote></paragraph>" +
            "<paragraph paragraphId='3' containsObjects='false' isPlainTextControl='true'/>" +
            "<section sectionId='1' firstHFDifferent='false'><headerFooter hfPosition='hdr' hfType='odd'><paragraph paragraphId='H1' containsObjects='false'/></headerFooter></section>" +
            "<paragraph paragraphId='4' containsObjects='false'/>" +
            "<section sectionId='2' firstHFDifferent='true'/>" +
            "</document>";

        private static WordDocumentMap ReadWordMap()
        {
            var doc = new XmlDocument();
            doc.LoadXml(WordMap);
            return new WordDocumentMap(doc.DocumentElement, true);
        }

        [Fact]
        public void WordDocumentMap_FindsSectionsPartsAndNotes()
        {
            var map = ReadWordMap();

            Assert.Equal(new[] { "1", "2" }, map.ListSectionIds());
            Assert.Equal("2", map.GetSectionId("4"));
            Assert.Equal("HO", map.GetDocumentPart("H1"));
            Assert.Null(map.GetDocumentPart("3"));
            Assert.Equal("E", map.FindFE("2.f1").FEType);
            Assert.Equal("2", map.FindFE("2.f1").ParagraphId);
            Assert.True(map.FindParagraph("3").IsPlainTextControl);
            Assert.Equal("Intro", map.WordDocDTO.Sections[0].TocEntries.Single().HeadingText);
            Assert.Equal(new[] { "2", "2.f1", "3" }, map.GetParagraphInRange("2", "3"));
            Assert.Empty(map.GetParagraphInRange("3", "2"));
        }

        [Fact]
        public void WordDocumentMap_AddAndDeleteParagraph_GiveChangedCopies()
        {
            var map = ReadWordMap();

            var added = map.AddParagraph("3.n1", "3", 1);
            Assert.Equal(new[] { "3", "3.n1", "H1" }, added.GetParagraphInRange("3", "H1"));
            Assert.True(added.FindParagraph("3.n1").IsNewParagraph);
            Assert.False(map.ParagraphIdIsValid("3.n1"));

            var before = added.AddParagraph("3.n0", "3", -1);
            Assert.Equal(new[] { "2.f1", "3.n0", "3" }, before.GetParagraphInRange("2.f1", "3"));

            var deleted = added.DeleteParagraph("3");
            Assert.False(deleted.ParagraphIdIsValid("3"));
            Assert.True(added.ParagraphIdIsValid("3"));
        }

        [Fact]
        public void WordCustomSelection_SurvivesXml_AndSplitsExcludedIds()
        {
            var el = new XmlDocument().CreateElement("CustomSelection");
            new WordCustomSelection
            {
                AcceptedAsTracked = true,
                CleanComments = true,
                CommentAuthor = "Reviewer",
                CommentDate = new DateTime(2024, 3, 5, 14, 7, 9),
                ExcludeParagraphIds = "1.2, 3;4  5"
            }.ToXml(el);

            var read = new WordCustomSelection(el);
            Assert.True(read.AcceptedAsTracked);
            Assert.True(read.CleanComments);
            Assert.False(read.CommentsOnly);
            Assert.Equal("Reviewer", read.CommentAuthor);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 7, 9), read.CommentDate);
            Assert.Equal(new[] { "1.2", "3", "4", "5" }, read.GetExcludeParagraphIds());
            Assert.Equal(DateTime.MinValue, new WordCustomSelection(new XmlDocument().CreateElement("e")).CommentDate);
        }

        [Theory]
        [InlineData("1234.567", "#,##0.00", "1,234.57")]
        [InlineData("0.256", "0.0%", "25.6%")]
        [InlineData("-5", "0.00;(0.00)", "(5.00)")]
        [InlineData("12345", "0.00E+00", "1.23E+04")]
        [InlineData("1.5", "# ?/?", "1 1/2")]
        [InlineData("44197.5", "d-mmm-yy h:mm AM/PM", "1-Jan-21 12:00 PM")]
        [InlineData("0.5", "[h]:mm:ss", "12:00:00")]
        [InlineData("<b>", "0.00", "&lt;b&gt;")]
        public void ExcelFormatConverter_FormatsLikeExcel(string value, string formatCode, string expected)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            try
            {
                Assert.Equal(expected, ExcelFormatConverter.FormatValue(value, formatCode));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ExcelFormatConverter_BuiltInIdsUseTheirFormatCodes()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            try
            {
                Assert.Equal("01-01-21", ExcelFormatConverter.FormatValue("44197", 14));
                Assert.Equal("50.00%", ExcelFormatConverter.FormatValue("0.5", 10));
                Assert.Equal("0.5", ExcelFormatConverter.FormatValue("0.5", 200));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ExtractValue_GivesTheTextOfInlineStringCellsWithoutACellValue()
        {
            foreach (bool styled in new[] { false, true })
            {
                var cell = new Spreadsheet.Cell(new Spreadsheet.InlineString(new Spreadsheet.Text("Total")))
                {
                    CellReference = "B3",
                    DataType = Spreadsheet.CellValues.InlineString
                };
                if (styled)
                    cell.StyleIndex = 0U;
                var map = new XmlDocument();
                XmlAttribute formula = map.CreateAttribute("formula"), dateTime = map.CreateAttribute("datetime"),
                    number = map.CreateAttribute("number"), hidden = map.CreateAttribute("hidden");
                bool isFormula = false, isDateTime = false, isNumber = false, isHidden = false;
                var formulaType = ExcelUtils.ExcelFormulaType.NONE;
                string formulaValue = string.Empty, referenceCell = string.Empty, masterCell = string.Empty;
                var references = new List<ExcelUtils.ExcelFormulaReferenceCell>();
                var hiddenColumns = new List<ExcelUtils.ExcelHiddenColumn>();
                var hiddenRows = new List<ExcelUtils.ExcelHiddenRow>();

                string value = ExcelUtils.ExtractValue("en-US", cell, null, null, ref formula, ref isFormula, ref formulaType,
                    ref formulaValue, ref references, ref referenceCell, ref masterCell, ref dateTime, ref isDateTime,
                    ref number, ref isNumber, ref hidden, ref hiddenColumns, ref hiddenRows, ref isHidden);

                Assert.Equal("Total", value);
            }
        }
    }
}
