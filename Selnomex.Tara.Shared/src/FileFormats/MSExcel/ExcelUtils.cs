/*
 * Reads Open XML spreadsheet parts and turns worksheet cells into display strings and HTML table
 * cells, with a few writers that change cell values, styles and VML comment drawings. For each
 * sheet, callers build the merge list and the hidden row and column lists once with the
 * PrePopulate methods, then pass them into per-cell calls such as ExtractValue, GetColSpan,
 * GetRowSpan and IsCellHidden. ExtractValue also grows a list of shared-formula links as cells are
 * visited, so the order in which cells are visited matters. GetHTMLFormatCell and GetRowStyle
 * register CSS declaration strings in a dictionary owned by the caller, which hands out class ids
 * x1, x2 and so on. Cells are named by paragraph ids of the form S…;R…;C…, which are built and
 * decoded here.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Globalization;
using Selnomex.Tara.Common;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Web;
using System.Linq;

namespace Selnomex.Tara.Shared.FileFormats.MSExcel
{
    /// <summary>
    /// Has only static members plus nested data classes and enums, and keeps no fields of its own.
    /// Each call therefore gets all its context through parameters, including the lists and
    /// dictionaries owned by the caller that carry state from one call to the next.
    /// </summary>
    public class ExcelUtils
    {
        #region VML Comment Section

        /// <summary>
        /// Returns true as soon as any node in the list has an id attribute exactly equal to
        /// shapeId, compared case-sensitively. Nodes without an id are skipped, and an empty list
        /// gives false.
        /// </summary>
        public static bool GetVMLShapeType(XmlNodeList xmlNodeList, string shapeId)
        {
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                if (xmlNode.Attributes["id"] != null)
                {
                    if (xmlNode.Attributes["id"].Value == shapeId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Makes sure a VML drawing contains a shapetype element with id _x0000_t202. The element
        /// is added only when it is absent. The same document instance that was passed in is
        /// changed in place and returned, so the caller's reference already holds the result.
        /// </summary>
        public static XmlDocument ValidateVMLFileOnCommentShape(XmlDocument xmlDocument)
        {
            // The v prefix is registered on a manager built from the document's own name table.
            // Without it, the XPath below cannot resolve v:shapetype.
            XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
            xmlNamespaceManager.AddNamespace("v", "urn:schemas-microsoft-com:vml");

            // Only shapetype elements that are direct children of the root xml element are
            // examined. One nested deeper is not seen, so a second copy gets appended.
            if (xmlDocument.SelectNodes("/xml/v:shapetype", xmlNamespaceManager).Count > 0)
            {

                if (GetVMLShapeType(xmlDocument.SelectNodes("/xml/v:shapetype", xmlNamespaceManager), "_x0000_t202"))
                {
                    return xmlDocument;
                }
            }

            // The template is parsed as a document of its own, so the o and x prefixes used in its
            // attributes are declared before the nodes are imported into the target.
            XmlDocument xmlDocumentRawXml = new XmlDocument();
            string rawXml = "<xml xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\" xmlns:x=\"urn:schemas-microsoft-com:office:excel\"><v:shapetype id=\"_x0000_t202\" coordsize=\"21600,21600\" o:spt=\"202\" path=\"m,l,21600r21600,l21600,xe\"><v:stroke joinstyle=\"miter\"/><v:path gradientshapeok=\"t\" o:connecttype=\"rect\"/></v:shapetype></xml>";
            xmlDocumentRawXml.LoadXml(rawXml);

            // ImportNode with deep set to true copies the template's wrapper element and all its
            // descendants into the target's ownership. Taking FirstChild of that copy keeps only
            // the v:shapetype element, so the wrapper itself is never inserted.
            XmlNode xmlNode = xmlDocument.ImportNode(xmlDocumentRawXml.FirstChild, true).FirstChild;

            // The shape type goes after any existing children of the document's first node. That
            // node has to be the root xml element, or a later call will not find the shape type
            // with the /xml/v:shapetype path.
            xmlDocument.FirstChild.AppendChild(xmlNode);

            return xmlDocument;
        }

        /// <summary>
        /// Tests whether a v:shape directly under the root has ClientData whose Row and Column
        /// children equal the given numbers. The values are compared exactly as written in the
        /// drawing, so the caller must pass the same indexing that the drawing uses.
        /// </summary>
        public static bool CheckIfVMLShapeExists(XmlDocument xmlDocument, int row, int column)
        {
            XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
            xmlNamespaceManager.AddNamespace("v", "urn:schemas-microsoft-com:vml");
            xmlNamespaceManager.AddNamespace("x", "urn:schemas-microsoft-com:office:excel");

            // row and column are ints placed into the XPath text, so the predicate compares them
            // as numbers. For example, row 4 and column 2 give the filter [x:Row = 4 and x:Column
            // = 2].
            if (xmlDocument.SelectNodes("/xml/v:shape/x:ClientData[x:Row = " + row + " and x:Column = " + column + "]", xmlNamespaceManager).Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Estimates the height of a comment box by counting lines for each entry. A section's body
        /// length is wrapped at 30 characters per line, and its label adds one line, or two when
        /// the label contains a CRLF. The line total is multiplied by 18. Example: a 45-character
        /// proposed text under a one-line label gives ceil(45/30)+1 = 3 lines, and a 10-character
        /// comment under a label containing CRLF gives 1+2 = 3 lines. That is 6 lines, which
        /// returns 108.
        /// </summary>
        public static int GetCommentHeightSize(List<ExcelComment> lstExcelComment)
        {
            int WORKSHEET_CELL_HEIGHT_POINT = 18;
            int CommentHeightSizeInPixel = 0;
            int TotalLine = 0;

            foreach (ExcelComment TaraCommentData in lstExcelComment)
            {
                // A section counts only when its label is non-empty. Its body is measured even
                // when empty, so an empty body under a label still adds one or two label lines.
                if (TaraCommentData.ProposedChangesLabelText != string.Empty)
                {
                    int NumberOfLines;
                    int ProposedChangesLength = TaraCommentData.ProposedChangesText.Length;

                    // Only the label is checked for CRLF. Line breaks inside the body text are not
                    // counted; only its character length matters.
                    if(TaraCommentData.ProposedChangesLabelText.Contains("\r\n"))
                        NumberOfLines = GetCommentNumberOfLine(ProposedChangesLength, 30) + 2;
                    else
                        NumberOfLines = GetCommentNumberOfLine(ProposedChangesLength, 30) + 1;


                    TotalLine = TotalLine + NumberOfLines;
                }


                if (TaraCommentData.CommentLabelText != string.Empty)
                {
                    int NumberOfLines;
                    int CommentTextLength = TaraCommentData.CommentText.Length;
                   
                    if(TaraCommentData.CommentLabelText.Contains("\r\n"))
                        NumberOfLines = GetCommentNumberOfLine(CommentTextLength, 30) + 2;
                    else
                        NumberOfLines = GetCommentNumberOfLine(CommentTextLength, 30) + 1;


                    TotalLine = TotalLine + NumberOfLines;
                }
            }

            // The value returned is the line count times the fixed 18, with no font or zoom taken
            // into account.
            CommentHeightSizeInPixel = TotalLine * WORKSHEET_CELL_HEIGHT_POINT;

            return CommentHeightSizeInPixel;

        }


        /// <summary>
        /// Divides in double and rounds up, so any partial line counts as a whole line: 30
        /// characters at 30 per line gives 1, 31 gives 2, and 0 gives 0. A MaxCharacterPerLine of 0
        /// produces an infinite or NaN quotient, which Convert.ToInt32 does not accept and throws
        /// on.
        /// </summary>
        public static int GetCommentNumberOfLine(int LengthOfComment, int MaxCharacterPerLine)
        {
            return Convert.ToInt32(Math.Ceiling(Convert.ToDouble(LengthOfComment) / MaxCharacterPerLine));
        }


        /// <summary>
        /// Finds the column in which a comment box of the given pixel width ends. Starting from the
        /// pixel position of the current column, it adds the width of each next column from
        /// GetColumnWidth while the running edge stays inside the box's right edge, advancing
        /// currentColumnIndex each time. The out value is how far the box reaches past the last
        /// column boundary it crossed.
        /// </summary>
        public static void GetCommentRightColumnPosition(Worksheet worksheet, int commentWidthSizeInPixel,
            int commentCellPositionWidthPixel, ref int currentColumnIndex, out int offsetCommentColumnPixel)
        {
            offsetCommentColumnPixel = 0;
            int CurrentColumnIndexPixel = commentCellPositionWidthPixel;
            // A fixed 15 pixels is added to the comment width before the walk, so the box edge is
            // always at least 15 pixels right of the start.
            int ExcelCellWidthOffsetPixel = 15;
            int StaticCommentWidthSizeInPixel = commentWidthSizeInPixel + ExcelCellWidthOffsetPixel;
            int RightColumnPositionInPixel = CurrentColumnIndexPixel + StaticCommentWidthSizeInPixel;
            bool IsStopLoop = false;

            // Example with 64-pixel default columns, a start of 100 and a width of 150: the edge
            // is 100 + 165 = 265. The walk accepts 164 and 228, advancing the index twice, then
            // stops because 292 exceeds 265. The offset left is 265 - 228 = 37.
            while (CurrentColumnIndexPixel <= RightColumnPositionInPixel && !IsStopLoop)
            {
                int NewCurrentColumnIndexPixel = CurrentColumnIndexPixel + GetColumnWidth(worksheet, currentColumnIndex + 1);

                if (NewCurrentColumnIndexPixel <= RightColumnPositionInPixel)
                {
                    CurrentColumnIndexPixel = NewCurrentColumnIndexPixel;
                    currentColumnIndex = currentColumnIndex + 1;
                }
                else
                {
                    IsStopLoop = true;
                }

                // The offset is recomputed on every pass, including the pass that stops the loop,
                // so it always measures from the last accepted boundary.
                offsetCommentColumnPixel = RightColumnPositionInPixel - CurrentColumnIndexPixel;
            }
        }

        /// <summary>
        /// Row counterpart of GetCommentRightColumnPosition. It walks down from currentRowIndex,
        /// adding GetRowHeight for each next row while the running total stays within the box's
        /// bottom edge (height plus 15 pixels), advancing the ref index each time. It reports the
        /// leftover pixels below the last crossed row boundary in offsetCommentColumnPixel.
        /// </summary>
        public static void GetCommentBottomRowPosition(Worksheet worksheet, int commentHeightSizeInPixel, int commentCellPositionHeightPixel, ref int currentRowIndex, out int offsetCommentColumnPixel)
        {
            offsetCommentColumnPixel = 0;
            int CurrentRowIndexPixel = commentCellPositionHeightPixel;
            int ExcelCellHeightOffsetPixel = 15;

            int StaticCommentHeightSizeInPixel = commentHeightSizeInPixel + ExcelCellHeightOffsetPixel;

            int BottomRowPositionInPixel = CurrentRowIndexPixel + StaticCommentHeightSizeInPixel;
            bool IsStopLoop = false;

            // Example with 20-pixel default rows, a start of 0 and a height of 72: the edge is 87.
            // The walk accepts 20, 40, 60 and 80, stops at 100, and leaves an offset of 87 - 80 =
            // 7 with the row index advanced by four.
            while (CurrentRowIndexPixel <= BottomRowPositionInPixel && !IsStopLoop)
            {
                int NewCurrentRowIndexPixel = CurrentRowIndexPixel + GetRowHeight(worksheet, currentRowIndex + 1);

                if (NewCurrentRowIndexPixel <= BottomRowPositionInPixel)
                {
                    CurrentRowIndexPixel = NewCurrentRowIndexPixel;
                    currentRowIndex = currentRowIndex + 1;
                }
                else
                {
                    IsStopLoop = true;
                }

                offsetCommentColumnPixel = BottomRowPositionInPixel - CurrentRowIndexPixel;
            }
        }

        /// <summary>
        /// Returns the first comment whose reference string equals cellReference. It returns null
        /// when the worksheet part, its comments part, the comments root or the comment list is
        /// missing, or when no comment matches. The match is an exact string comparison, so "a1"
        /// does not find a comment stored under "A1".
        /// </summary>
        public static Comment GetExistingComment(WorksheetPart worksheetPart, string cellReference)
        {
            if (worksheetPart == null)
                return null;

            if (worksheetPart.WorksheetCommentsPart == null)
                return null;

            if (worksheetPart.WorksheetCommentsPart.Comments == null)
                return null;

            if (worksheetPart.WorksheetCommentsPart.Comments.CommentList == null)
                return null;

            var commentCells = from c in worksheetPart.WorksheetCommentsPart.Comments.CommentList.Elements<Comment>()
                               where c.Reference == cellReference
                               select c;
            int CommentCellCounter = commentCells.Count<Comment>();

            if (CommentCellCounter > 0)
            {
                return commentCells.First<Comment>();
            }
            else
            {
                return null;
            }

        }



        /// <summary>
        /// Builds one rich-text run for a comment body: 8-point Tahoma, indexed colour 81 and
        /// charset 1, with bold added first when requested. The text always starts with a CRLF, so
        /// several runs appended in a row each start on a new line.
        /// </summary>
        public static Run CreateExcelRun(string CommentText, bool IsBold, bool IsPreserveSpace)
        {
            Run Run = new Run();
            RunProperties RunProperties = new RunProperties();
            FontSize FontSize = new FontSize() { Val = 8 };
            Color Color = new Color() { Indexed = 81 };
            RunFont RunFont = new RunFont() { Val = "Tahoma" };
            RunPropertyCharSet RunPropertyCharSet = new RunPropertyCharSet() { Val = 1 };
            if (IsBold)
            {
                Bold Bold = new Bold();
                RunProperties.Append(Bold);
            }
            RunProperties.Append(FontSize);
            RunProperties.Append(Color);
            RunProperties.Append(RunFont);
            RunProperties.Append(RunPropertyCharSet);

            Text Text = new Text();

            // xml:space="preserve" marks the text's whitespace, including the leading CRLF added
            // below, as significant under the XML whitespace rules.
            if (IsPreserveSpace)
            {
                OpenXmlAttribute opAttr = new OpenXmlAttribute();
                opAttr.NamespaceUri = "http://www.w3.org/XML/1998/namespace";
                opAttr.LocalName = "space";
                opAttr.Value = "preserve";
                Text.SetAttribute(opAttr);
            }
            // The line break is prepended whether or not space is preserved. A caller passing
            // IsPreserveSpace false still gets it in the element text.
            Text.Text = "\r\n" + CommentText;

            // Properties are appended before the text, so the run lists its rPr child ahead of its
            // t child.
            Run.Append(RunProperties);
            Run.Append(Text);

            return Run;
        }
        #endregion


        /// <summary>
        /// Turns a paragraph id into a label such as "(Cell B5)". Any string that does not split
        /// into exactly three ';' parts comes back unchanged. Example: "S01;R0005;C002" decodes to
        /// row 5 and column 2, which gives "(Cell B5)".
        /// </summary>
        public static string FormatParagraphIdForDisplay(string paragraphId)
        {
            string cellReferenceNameFromParagraphId = GetCellReferenceNameFromParagraphId(paragraphId);
            if (cellReferenceNameFromParagraphId != string.Empty)
            {
                return "(Cell " + cellReferenceNameFromParagraphId + ")";
            }
            else
            {
                return paragraphId;
            }
        }

        /// <summary>
        /// Returns the first ';' segment as written, with its S prefix and padding, for example
        /// "S01" from "S01;R0005;C002". It returns an empty string unless there are exactly three
        /// segments.
        /// </summary>
        public static string GetSheetIdFromParagraphId(string paragraphId)
        {
            Array arrayParagraphId = paragraphId.Split(';');

            if (arrayParagraphId.Length == 3)
            {
                if (arrayParagraphId.GetValue(0) != null)
                {
                    return arrayParagraphId.GetValue(0).ToString();
                }
            }

            return string.Empty;
        }



        /// <summary>
        /// Get Worksheet Row Height
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="RowIndex"></param>
        /// <returns></returns>
        public static int GetRowHeight(Worksheet worksheet, int RowIndex)
        {
            // Only a row element with customHeight true and an explicit height counts. Any other
            // row, or a row index with no element in SheetData, gets the 20-pixel default.
            // Example: 15 points times 1.33333 is 19.99995, which rounds to 20.0 and then to 20
            // pixels.
            IEnumerable<Row> rows = worksheet.GetFirstChild<SheetData>().
                  Elements<Row>().Where(r => r.RowIndex == RowIndex && r.CustomHeight != null && r.CustomHeight && r.Height != null);


            int RowCounter = rows.Count();

            if (RowCounter > 0)
            {
                // This filter repeats the conditions of the query above, so First always succeeds
                // and takes the first qualifying row in document order.
                Double HeightInPoint = rows.Where(r => r.CustomHeight && r.Height.HasValue).First().Height.Value;
                return GetHeightPixelFromHeightPoint(HeightInPoint);
            }
            else
            {
                return ExcelUtils.GetDefaultCellHeightInPixel();
            }
        }

        /// <summary>
        /// Convert Worksheetheight Point into Pixel Point
        /// </summary>
        /// <param name="HeightInPoint"></param>
        /// <returns></returns>
        public static int GetHeightPixelFromHeightPoint(Double HeightInPoint)
        {
            // Multiplies points by about 4/3, the ratio of 96 pixels to 72 points. Math.Round to
            // two decimals runs first, then Convert.ToInt32 rounds half to even. Example: 12.75
            // points gives 16.9999575, then 17.00, then 17.
            return Convert.ToInt32(Math.Round(HeightInPoint * 1.33333,2));
        }

        /// <summary>
        /// Get Default Cell Height In Pixel
        /// </summary>
        /// <returns></returns>
        public static int GetDefaultCellHeightInPixel()
        {
            // GetRowHeight returns this for every row without a custom height, so
            // GetCommentBottomRowPosition moves 20 pixels per such row.
            return 20;
        }


        /// <summary>
        /// Takes the first run of digits in the reference, so "AB12" gives 12 and "$C$7" gives 7. A
        /// string with no digits leaves the match empty, and uint.Parse then throws a
        /// FormatException.
        /// </summary>
        public static uint GetRowIndex(string cellName)
        {
            Regex regex = new Regex(@"\d+");
            Match match = regex.Match(cellName);

            return uint.Parse(match.Value);
        }

        /// <summary>
        /// Returns the first row element in SheetData whose r value equals rowIndex, or null when
        /// there is none. The same query is run twice, once to count and once to fetch.
        /// </summary>
        public static Row GetRow(Worksheet worksheet, uint rowIndex)
        {
            IEnumerable<Row> rows = worksheet.GetFirstChild<SheetData>().
                Elements<Row>().Where(r => r.RowIndex == rowIndex);

            int RowCounter = rows.Count();
            if (RowCounter > 0)
                return worksheet.GetFirstChild<SheetData>().
                Elements<Row>().Where(r => r.RowIndex == rowIndex).First();
            else
                return null;
        }

        /// <summary>
        /// Get Previous Worksheet Row
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public static Row GetPreviousRow(Worksheet worksheet, uint rowIndex)
        {
            // Returns the last row, in document order, whose index is below rowIndex, or null.
            // Rows can be sparse, so for rows stored in ascending order this is the nearest
            // existing row above, which need not be rowIndex - 1.
            IEnumerable<Row> rows = worksheet.GetFirstChild<SheetData>().
                Elements<Row>().Where(r => r.RowIndex < rowIndex);

            int RowCounter = rows.Count();
            if (RowCounter > 0)
            {
                return rows.Last();
            }
            else
                return null;
        }





        /// <summary>
        /// Finds the merge whose top-left cell name equals this cell's reference and returns its
        /// row count, or 0 when the cell does not start a merge. Covered cells other than the
        /// top-left also get 0, because only CellName is compared. The list comes from
        /// PrePopulateMergeCells.
        /// </summary>
        public static int GetRowSpan(ref List<ExcelMergeCell> lstExcelMergeCell, Cell cell)
        {
            int intRowSpan = 0;

            IEnumerable<ExcelMergeCell> lstExcelMergeCell2 = lstExcelMergeCell.Where(m => m.CellName == cell.CellReference);

            if (lstExcelMergeCell2.Count() > 0)
            {
               intRowSpan = lstExcelMergeCell2.First().Rowspan;
            }

            return intRowSpan;
        }

        /// <summary>
        /// Get Cell Row Style
        /// </summary>
        /// <param name="row"></param>
        /// <param name="dictCellStyle"></param>
        /// <returns></returns>
        public static string GetRowStyle(SpreadsheetDocument spreadSheet, Row row, Dictionary<string, string> dictCellStyle)
        {
            // Only the row's fill is turned into CSS. The declaration text is used as a key in the
            // same dictionary that GetHTMLFormatCell fills, so class ids stay unique across rows
            // and cells as long as entries are only added.
            string strBackgroundColor = string.Empty;

            // A row with no s attribute gets no class attribute at all.
            if (row.StyleIndex == null)
                return string.Empty;

            // The stylesheet is fetched for GetBackgroundColor, which reads its fills and its
            // custom colour list.
            Stylesheet styleSheet = GetExcelStylesheet(spreadSheet);
            CellFormat oCellFormat = GetCellFormat(spreadSheet.WorkbookPart, row);

            if (oCellFormat.FillId != null)
            {
                strBackgroundColor = GetBackgroundColor(spreadSheet, ref styleSheet, Convert.ToInt32(oCellFormat.FillId.Value));
            }

            if (strBackgroundColor != string.Empty)
            {
                string strCellStyleId = null;

                dictCellStyle.TryGetValue(strBackgroundColor, out strCellStyleId);
                // A missing key and a key stored with an empty id are both treated as new. A new
                // id is "x" plus the dictionary count plus one: with three entries already present
                // the next id is x4.
                if (strCellStyleId == null || strCellStyleId == string.Empty)
                {
                    string strNewCellStyleId = "x" + (dictCellStyle.Count + 1).ToString();
                    dictCellStyle.Add(strBackgroundColor, strNewCellStyleId);

                    // The attribute text starts with a space so the caller can append it directly
                    // after a tag name inside an opening tag.
                    return " class=\"" + strNewCellStyleId + "\"";
                }
                else
                {
                    return " class=\"" + strCellStyleId + "\"";
                }

            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Get Column Width
        /// </summary>
        /// <param name="worksheet"></param>
        /// <param name="ColumnIndex"></param>
        /// <returns></returns>
        public static int GetColumnWidth(Worksheet worksheet, int ColumnIndex)
        {

            // Without a cols element, or with one that has no col children, every column gets the
            // 64-pixel default.
            if (worksheet.GetFirstChild<Columns>() == null)
                return GetDefaultCellWidthInPixel();

            if (worksheet.GetFirstChild<Columns>().Elements<Column>().Count() ==0)
                return GetDefaultCellWidthInPixel();

            // A col element covers Min..Max, so one entry can size many columns. Only entries with
            // customWidth true are used, and the first match in document order wins. Example: min
            // 2, max 4 and width 10 give 70 pixels for columns 2, 3 and 4.
            IEnumerable<Column> columns = worksheet.GetFirstChild<Columns>().
                Elements<Column>()
                .Where(c => c.Min <= ColumnIndex && c.Max >= ColumnIndex && c.CustomWidth != null && c.CustomWidth);

            int ColumnCounter = columns.Count();

            if (ColumnCounter > 0)
            {
                Double WidthInPoint = columns.First().Width.Value;
                return GetColumnPixelFromColumnPoint(WidthInPoint);
            }
            else
            {
                return ExcelUtils.GetDefaultCellWidthInPixel();
            }
        }

        /// <summary>
        /// Convert Worksheet Column width Point into Pixel Point
        /// </summary>
        /// <param name="WidthInPoint"></param>
        /// <returns></returns>
        public static int GetColumnPixelFromColumnPoint(Double WidthInPoint)
        {
            // Multiplies the column width value by 7 and rounds: 8.43 gives 59.01, then 59 pixels.
            return Convert.ToInt32(Math.Round(WidthInPoint * 7.0, 2));
        }

        /// <summary>
        /// Get Default Cell Width In Pixel
        /// </summary>
        /// <returns></returns>
        public static int GetDefaultCellWidthInPixel()
        {


            // GetColumnWidth returns this for any column without a custom width, and
            // GetCommentRightColumnPosition steps by it.
            return 64;
        }

        /// <summary>
        ///  Get Excel Column Index Via Cell Reference
        /// </summary>
        /// <param name="cellName"></param>
        /// <returns></returns>
        public static int GetColumnIndexViaCellReference(string cellName)
        {
            // Returns the one-based column number. GetColNameToNum is zero-based, so one is added
            // back: "AB3" gives letters AB, which is 28, and "A1" gives 1.
            string ColumnName = GetColumnName(cellName);
            return GetColNameToNum(ColumnName) + 1;
        }

        /// <summary>
        /// Get Column Index Via Paragraph ID
        /// </summary>
        /// <param name="cellName"></param>
        /// <returns></returns>
        public static int GetColumnIndexViaParagraphId(string cellName)
        {
            // Returns the number in the first run of digits anywhere in the input: "C002" gives 2.
            // For a full id such as "S01;R0005;C002" the first digits belong to the sheet segment,
            // which gives 1. Input without digits makes int.Parse throw a FormatException.
            Regex regex = new Regex(@"\d+");
            Match match = regex.Match(cellName);

            return int.Parse(match.Value);
        }

        /// <summary>
        /// Convert Column Alphabet To Number
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        public static int colNameToNum(string colName)
        {
            // Decodes the letters in base 26 with A = 1 and Z = 26, after upper-casing with the
            // invariant culture (65 is the code of 'A'). "C" is 3, "AA" is 1*26+1 = 27, and "AB"
            // is 28. An empty string gives 0. Characters outside A to Z are not rejected; each
            // simply adds its offset from 'A'.
            int value = 0;
            string s = colName.ToUpper(CultureInfo.InvariantCulture);
            for (int i = 0; i < s.Length; i++)
                value = value * 26 + (s.ToCharArray()[i] - 65 + 1);
            return value;
        }

        /// <summary>
        /// Convert Column Name To Number
        /// </summary>
        /// <param name="colName"></param>
        /// <returns></returns>
        public static int GetColNameToNum(string colName)
        {
            // Same decoding as colNameToNum, shifted to zero-based for any positive result: "A" is
            // 0 and "AA" is 26. An empty name stays 0, the same value as "A".
            int value = 0;
            string s = colName.ToUpper(CultureInfo.InvariantCulture);
            for (int i = 0; i < s.Length; i++)
                value = value * 26 + (s.ToCharArray()[i] - 65 + 1);
            if (value > 0)
                value--;
            return value;
        }

        /// <summary>
        /// Convert from Column Number To Name
        /// </summary>
        /// <param name="columnNumber"></param>
        /// <returns></returns>
        public static string colNumToName(int columnNumber)
        {
            // Inverse of colNameToNum for one-based numbers, building letters from right to left.
            // Example 28: (28-1)%26 = 1 gives B and leaves (28-2)/26 = 1; then (1-1)%26 = 0 gives
            // A and leaves 0, so the result is "AB". Zero or negative input gives an empty string.
            var columnNumber1 = columnNumber;
            var columnString = string.Empty;

            while (columnNumber1 > 0)
            {
                // Subtracting one before the modulo makes the digits run 1 to 26 instead of 0 to
                // 25. That is why 26 gives "Z" rather than a carry: (25)%26 = 25 and (26-26)/26 =
                // 0.
                var currentLetterNumber = (columnNumber1 - 1) % 26;
                var currentLetter = Convert.ToChar(65 + currentLetterNumber).ToString();
                columnString = currentLetter + columnString;
                columnNumber1 = (columnNumber1 - (currentLetterNumber + 1)) / 26;
            }
            return columnString;
        }

        /// <summary>
        /// Get Maximum Cell Column Span
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="row"></param>
        /// <param name="Ctr"></param>
        /// <param name="stringTablePart"></param>
        /// <param name="workbookPart"></param>
        /// <param name="maxColCount"></param>
        /// <returns></returns>
        public static int GetMaxCellColSpan(Cell cell, Row row, int Ctr, SharedStringTablePart stringTablePart, WorkbookPart workbookPart, int maxColCount, string CellValue)
        {
            // Works out how many columns to the right a long text may spread over. Ctr is the
            // cell's one-based column. The answer is 0 if the cell is a number or a date, has a
            // fill or a border, or is not left aligned according to IsCellContainLeftAlignment.
            // Otherwise the row is scanned for the next stored cell. The method relies on
            // IsCellNumber, IsCellDateTime, the fill and border tests and the alignment test, in
            // that order.
            int strCellCounter = 1;

            //Do not perform text wrapping if the cell contains number or datetime
            if (IsCellNumber(cell, workbookPart, CellValue) || IsCellDateTime(cell, workbookPart))
                return 0;

            if (IsCellContainsFillColor(workbookPart, cell))
                return 0;

            if (IsCellContainBorder(workbookPart, cell))
                return 0;

            if (!IsCellContainLeftAlignment(workbookPart, cell, CellValue))
                return 0;

            // The first cell in document order whose column lies in Ctr+1..maxColCount ends the
            // span at the distance to it. With none, the span runs to maxColCount. Example: Ctr 2
            // (column B) with the next stored cell in E returns 5-2 = 3; with no stored cell in
            // C..F and maxColCount 6, it returns 6-2 = 4. Cells left of Ctr are ignored, and the
            // cell at Ctr itself does not end the scan.
            foreach (Cell c in row.ChildElements)
            {
                string strExcelCell = GetColumnName(c.CellReference);

                int intColNameToNum = colNameToNum(strExcelCell);

                if (intColNameToNum >= Ctr && intColNameToNum <= maxColCount)
                {
                    if (intColNameToNum != Ctr)
                    {
                        return intColNameToNum - Ctr;
                    }

                    strCellCounter++;

                }

            }

            return maxColCount - Ctr;
        }

        /// <summary>
        /// Get Column Name Via Cell Reference
        /// </summary>
        /// <param name="cellName"></param>
        /// <returns></returns>
        public static string GetColumnName(string cellName)
        {
            // Returns the first run of ASCII letters: "AB12" gives "AB" and "$C$7" gives "C". A
            // reference without letters gives an empty string, which the column decoders read as
            // 0.
            Regex regex = new Regex("[A-Za-z]+");
            Match match = regex.Match(cellName);

            return match.Value;
        }



        /// <summary>
        /// Get Cell Column Span
        /// </summary>
        /// <param name="cellValue"></param>
        /// <param name="c"></param>
        /// <param name="row"></param>
        /// <param name="IndexCounter"></param>
        /// <param name="stringTablePart"></param>
        /// <param name="workbookPart"></param>
        /// <param name="lstExcelMergeCell"></param>
        /// <param name="MaxColCount"></param>
        /// <returns></returns>
        public static int GetColSpan(string cellValue, Cell c, Row row, int IndexCounter, SharedStringTablePart stringTablePart, WorkbookPart workbookPart, ref List<ExcelMergeCell> lstExcelMergeCell,int MaxColCount)
        {
            // Combines two widths. A text longer than 10 characters after trimming may overflow
            // through GetMaxCellColSpan, and a merge starting at this cell supplies its column
            // count. The larger of the two is returned, and 0 means no colspan. Example: a
            // 25-character label whose next stored cell is three columns right yields 3 when
            // styling allows; if the cell also starts the merge B2:F2, the merge's 5 wins.
            int ExcelColSpan = 0;

            // Values of 10 characters or fewer, or null, never overflow, whatever their styling or
            // neighbours.
            if (cellValue != null && cellValue.Trim().Length > 10)
            {
                ExcelColSpan = GetMaxCellColSpan(c, row, IndexCounter, stringTablePart, workbookPart, MaxColCount, cellValue);
            }


            //Process Merge Cell
            IEnumerable<ExcelMergeCell> lstExcelMergeCell2 = lstExcelMergeCell.Where(m => m.CellName == c.CellReference);

            // Only the first merge whose top-left name matches is used.
            if (lstExcelMergeCell2.Count() > 0)
            {
                if (lstExcelMergeCell2.First().Colspan > ExcelColSpan)
                {
                    ExcelColSpan = lstExcelMergeCell2.First().Colspan;
                }
            }

            return ExcelColSpan;
        }

        /// <summary>
        /// Extract Value
        /// </summary>
        /// <param name="CultureName"></param>
        /// <param name="cell"></param>
        /// <param name="stringTablePart"></param>
        /// <param name="wPart"></param>
        /// <param name="attrIsFormula"></param>
        /// <param name="IsCellFormula"></param>
        /// <param name="excelFormulaType"></param>
        /// <param name="formulaValue"></param>
        /// <param name="lstExcelFormulaReferenceCell"></param>
        /// <param name="FormulaReferenceCell"></param>
        /// <param name="FormulaMasterCell"></param>
        /// <param name="attrIsDateTime"></param>
        /// <param name="IsCellDateTime"></param>
        /// <param name="attrIsNumber"></param>
        /// <param name="IsCellNumber"></param>
        /// <param name="attrIsCellHidden"></param>
        /// <param name="lstExcelHiddenColumn"></param>
        /// <param name="lstExcelHiddenRow"></param>
        /// <param name="IsCellHidden1"></param>
        /// <returns></returns>
        public static string ExtractValue(string CultureName, Cell cell, SharedStringTablePart stringTablePart, WorkbookPart wPart, ref System.Xml.XmlAttribute attrIsFormula,
            ref bool IsCellFormula, ref ExcelFormulaType excelFormulaType, ref string formulaValue, ref List<ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell,ref string FormulaReferenceCell,
            ref string FormulaMasterCell, ref System.Xml.XmlAttribute attrIsDateTime, ref bool IsCellDateTime, ref System.Xml.XmlAttribute attrIsNumber, ref bool IsCellNumber, ref System.Xml.XmlAttribute attrIsCellHidden, ref List<ExcelHiddenColumn> lstExcelHiddenColumn, ref List<ExcelHiddenRow> lstExcelHiddenRow, ref bool IsCellHidden1)
        {

            // Works out a cell's display string and reports what kind of cell it is through the
            // ref arguments: the formula text and type, plus the date/time, number and hidden
            // flags. Each flag is also written as "Y" to its XML attribute. The steps run in
            // order: raw value, formula analysis, hidden check, then formatting chosen by data
            // type and number format id. A cell element with no children returns null and leaves
            // every argument unchanged.
            if (cell.ChildElements.Count == 0)
                return null;

            // The schema puts f before v in a cell, so when there are two or more children the
            // second one holds the cached value; a single child is taken as the value. Example:
            // <f>A1*2</f><v>8</v> yields "8".
            string value = cell.ElementAt(0).InnerText;

            if (cell.ChildElements.Count >= 2)
            {
                value = cell.ElementAt(1).InnerText;
            }
            
            // Cleared on every call because it is set below only for shared-formula masters.
            // FormulaMasterCell is not cleared here and changes only when a formula is found.
            FormulaReferenceCell = string.Empty;

            //CHECK IF CELL HAS FORMULA OR FORMULA TYPE
            if (cell.CellFormula != null)
            {
                // Formula text wins. An f element with empty text but a type attribute, as in a
                // shared-formula dependent that carries only t and si, still counts, and
                // formulaValue then holds the type name, such as "shared", instead of a formula.
                if (cell.CellFormula.InnerText.Trim() != string.Empty)
                {
                    attrIsFormula.Value = "Y";
                    formulaValue = cell.CellFormula.InnerText; //Excel Formula
                    IsCellFormula = true;
                }
                else if (cell.CellFormula.FormulaType != null && cell.CellFormula.FormulaType.InnerText != "")
                {
                    attrIsFormula.Value = "Y";
                    formulaValue = cell.CellFormula.FormulaType.InnerText; //Excel Formula
                    IsCellFormula = true;
                }


                // IsCellFormula is not reset in this method. A true left by the caller from an
                // earlier cell also sends this cell into the analysis below, provided the cell has
                // an f element.
                if (IsCellFormula == true)
                {

                    // Must run before GetFormulaMasterCell. A shared-formula master records the
                    // other cells of its range in lstExcelFormulaReferenceCell and becomes MASTER,
                    // and cells visited later find themselves in that list. Because the list only
                    // grows as cells are visited, a dependent cell visited before its master is
                    // not recognized.
                    FormulaReferenceCell = ExtractFormulaReferenceCell(ref lstExcelFormulaReferenceCell,ref excelFormulaType, cell);
                    FormulaMasterCell = GetFormulaMasterCell(ref lstExcelFormulaReferenceCell,ref excelFormulaType, cell);

                    // For a REFERENCE cell the tooltip text describes the master instead of
                    // showing the type name: a dependent of B2 gets "The formula in this cell is a
                    // reference to cell (B2)".
                    if (excelFormulaType == ExcelFormulaType.REFERENCE)
                    {
                        if (FormulaMasterCell != null)
                        {
                            formulaValue = "The formula in this cell is a reference to cell (" + FormulaMasterCell + ")";
                        }
                    }

                    // Sets STANDALONE only when no earlier step chose a type. excelFormulaType is
                    // a ref that this method never resets to NONE, so unless the caller resets it
                    // for each cell, a previous cell's type carries over.
                    IsFormulaStandaloneCell(ref excelFormulaType, cell);
                }

            }

            //FOR HIDDEN COLUMN/ROW
            if (IsCellHidden(cell, ref lstExcelHiddenColumn, ref lstExcelHiddenRow))
            {
                // The hidden flag is set independently of the value. This method still computes
                // the value; the renderers replace it with the hidden marker.
                IsCellHidden1 = true;
                attrIsCellHidden.Value = "Y";
            }

            //GET THE CELL VALUE
            if (cell.DataType != null && cell.DataType == CellValues.SharedString)
                value = HttpUtility.HtmlEncode(stringTablePart.SharedStringTable.ChildElements[int.Parse(value)].InnerText);
            //CHECK IF CELL HAS BOOLEAN DATA TYPE
            else if (cell.DataType != null && cell.DataType == CellValues.Boolean)
            {
                // Shared-string cells, handled just above, store an index into the shared string
                // table: value "3" selects the fourth si entry, whose inner text is HTML-encoded.
                // A boolean cell stores 0 or 1; Convert.ToBoolean is true for any non-zero int,
                // and the result is upper-cased to "TRUE" or "FALSE".
                value = HttpUtility.HtmlEncode(Convert.ToBoolean(Convert.ToInt32(cell.CellValue.Text)).ToString().ToUpper(CultureInfo.InvariantCulture)); //Boolean Data Type can only be 0 or 1. 0=False , 1=True
            }
            //CHECK IF CELL HAS DATETIME OR NUMBER DATA TYPE
            else if (cell.StyleIndex != null && cell.CellValue != null)
            {
                // Styled branch. The cell's number format id chooses between built-in date ids,
                // built-in number ids, id 0 and 49 as General, and custom formats looked up in
                // numFmts.
                string strValue = string.Empty;

                if (cell.StyleIndex != null)
                {
                    // The xf is read straight from cellXfs at StyleIndex, without the step to the
                    // entry below that GetCellFormat applies, so the index has to exist.
                    CellFormat cf = ((DocumentFormat.OpenXml.Spreadsheet.Stylesheet)(wPart.WorkbookStylesPart.Stylesheet))
                        .CellFormats.ChildElements[int.Parse(cell.StyleIndex.InnerText)]
                        as DocumentFormat.OpenXml.Spreadsheet.CellFormat;

                    // Built-in date ids mark a date only when the stored text is numeric.
                    // Otherwise the raw text is shown encoded and no date flag is set.
                    if (IsStandardDateTimeNumberFormatId(Convert.ToInt32(cf.NumberFormatId.Value)) == true)
                    {
                        if (Common.Utils.IsNumber(cell.CellValue.Text))
                        {
                            CultureInfo culInfo = GetCurrentCultureSettings(CultureName);

                            IsCellDateTime = true;
                            attrIsDateTime.Value = "Y";
                            // The stored value is a serial day number. JulianToDateTime turns it
                            // into a DateTime and handles the 1900 leap-day convention: serial 1
                            // becomes 1 January 1900.
                            DateTime JulianDate = JulianToDateTime(Convert.ToDouble(cell.CellValue.Text));

                            //Do Not Format Value for General Type
                            if (cf.NumberFormatId == null || cf.NumberFormatId == 14)
                            {
                                // Id 14 uses the culture's own short date pattern, so the same
                                // serial shows with a different day, month and year order
                                // depending on CultureName. Other date ids go through
                                // ExcelFormatConverter with the id.
                                value = HttpUtility.HtmlEncode(JulianDate.ToString(culInfo.DateTimeFormat.ShortDatePattern));
                            }
                            else
                            {
                                // The number is parsed to double and printed back with ToString,
                                // which uses the current culture, so the converter receives that
                                // text rather than the stored text.
                                value = ExcelFormatConverter.FormatValue(Convert.ToDouble(cell.CellValue.Text).ToString(), Convert.ToInt32(cf.NumberFormatId.Value));
                            }
                        }
                        else
                        {
                            value = HttpUtility.HtmlEncode(cell.CellValue.Text);
                        }
                    }
                    else if (IsStandardNumberNumberFormatId(Convert.ToInt32(cf.NumberFormatId.Value)))
                    {

                        // Built-in number ids format only numeric text. Non-numeric text in such a
                        // cell is shown encoded as stored, and the number flag stays unset.
                        if (Common.Utils.IsNumber(cell.CellValue.Text))
                        {
                            IsCellNumber = true;
                            attrIsNumber.Value = "Y";

                            value = ExcelFormatConverter.FormatValue(
                                Convert.ToDouble(cell.CellValue.Text).ToString(),
                                Convert.ToInt32(cf.NumberFormatId.Value));
                        }
                        else
                        {
                            value = HttpUtility.HtmlEncode(cell.CellValue.Text);
                        }


                    }
                    else if (Convert.ToInt32(cf.NumberFormatId.Value) == 0 || Convert.ToInt32(cf.NumberFormatId.Value) == 49)
                    {
                        // Ids 0 and 49 are both formatted as "General". Numeric text still sets
                        // the number flag, and the stored text is passed to the converter as is,
                        // without the double round trip.
                        if (Common.Utils.IsNumber(cell.CellValue.Text))
                        {
                            IsCellNumber = true;
                            attrIsNumber.Value = "Y";
                        }

                        value = ExcelFormatConverter.FormatValue(
                               cell.CellValue.Text,
                               "General");
                    }
                    else
                    {
                        // Any other id is a custom format. Its formatCode is found by matching the
                        // numFmtId attribute as text. A missing stylesheet, a missing numFmts
                        // element or no matching entry all fall back to the encoded raw text.
                        if (wPart.WorkbookStylesPart.Stylesheet != null)
                        {
                            if (wPart.WorkbookStylesPart.Stylesheet.NumberingFormats != null)
                            {
                                var result = wPart.WorkbookStylesPart.Stylesheet.NumberingFormats.ChildElements
                                .Where(x => x.GetAttribute("numFmtId", null).Value == cf.NumberFormatId.ToString());

                                if (result.Count() > 0)
                                {
                                    CultureInfo culInfo = GetCurrentCultureSettings(CultureName);

                                    string formatCode = result.First().GetAttribute("formatCode", null).Value;

                                    // For custom date codes the date flags are set before the
                                    // numeric test. A non-numeric value under a date code is
                                    // therefore still flagged as a date, unlike under the built-in
                                    // date ids above.
                                    if(IsFormatCodeContainsDateTimeFormat(formatCode))
                                    {
                                        IsCellDateTime = true;
                                        attrIsDateTime.Value = "Y";

                                        if (Common.Utils.IsNumber(cell.CellValue.Text))
                                        {                                           
                                            value = ExcelFormatConverter.FormatValue(Convert.ToDouble(cell.CellValue.Text).ToString(),
                                            formatCode);        
                                        }
                                        else
                                        {
                                            value = HttpUtility.HtmlEncode(cell.CellValue.Text);
                                        }

                                        
                                    }
                                    else if (Common.Utils.IsNumber(cell.CellValue.Text))
                                    {
                                        // A custom code without date letters formats a numeric
                                        // value with that code and marks the cell as a number.
                                        // Non-numeric text stays as encoded raw text.
                                        IsCellNumber = true;
                                        attrIsNumber.Value = "Y";

                                        value = ExcelFormatConverter.FormatValue(Convert.ToDouble(cell.CellValue.Text).ToString(),
                                            formatCode);

                                    }
                                    else
                                    {
                                        value = HttpUtility.HtmlEncode(cell.CellValue.Text);
                                    }



                                }
                                else
                                {
                                    value = HttpUtility.HtmlEncode(cell.CellValue.Text);
                                }
                            }
                            else
                            {
                                value = HttpUtility.HtmlEncode(cell.CellValue.Text);
                            }
                        }
                        else
                        {
                            value = HttpUtility.HtmlEncode(cell.CellValue.Text);
                        }


                    }
                }
                else
                {
                    if (Common.Utils.IsNumber(cell.CellValue.Text))
                    {
                        IsCellNumber = true;
                        attrIsNumber.Value = "Y";
                        value = HttpUtility.HtmlEncode(Convert.ToDouble(cell.CellValue.Text).ToString());
                    }
                    else
                    {
                        value = HttpUtility.HtmlEncode(cell.CellValue.Text);
                    }
                }

            }
            else
            {
                // A cell without a style but with a value element is formatted as General. A cell
                // that gets here without a value element, such as an inline string, keeps the raw
                // inner text read at the start.
                if (cell.StyleIndex == null && cell.CellValue != null)
                {
                    if (Common.Utils.IsNumber(cell.CellValue.Text))
                    {
                        IsCellNumber = true;
                        attrIsNumber.Value = "Y";
                    }

                    value = ExcelFormatConverter.FormatValue(
                                cell.CellValue.Text,
                                "General");
                }
            }

            return value;
        }



        /// <summary>
        /// Runs only the first steps of ExtractValue. It takes the raw value (the second child when
        /// there are two or more) and resolves shared-string indexes to HTML-encoded text. It
        /// applies no number, date or boolean formatting. A null cell or one without children gives
        /// null.
        /// </summary>
        public static string GetCellBasicValue(Cell cell, WorkbookPart workbookPart)
        {
            if (cell == null)
                return null;

            if (cell.ChildElements.Count == 0)
                return null;

            string value = cell.ElementAt(0).InnerText;

            if (cell.ChildElements.Count >= 2)
            {
                value = cell.ElementAt(1).InnerText;
            }

            if (cell.DataType != null && cell.DataType == CellValues.SharedString)
            {
                // When the workbook has no shared string table, the index itself is returned as
                // the value.
                if (workbookPart.SharedStringTablePart != null)
                {
                    value = HttpUtility.HtmlEncode(workbookPart.SharedStringTablePart.SharedStringTable.ChildElements[int.Parse(value)].InnerText);
                }
            }

            return value;

        }

        /// <summary>
        /// Writes new formula text into an existing f element and turns on its calculate flag (the
        /// ca attribute). The cell's data type becomes String. A cell without an f element is
        /// returned unchanged.
        /// </summary>
        public static Cell SetCellFormula(Cell cell, string formula)
        {
            if (cell.CellFormula != null)
            {
                cell.CellFormula.Text = formula;
                cell.CellFormula.CalculateCell = true;

                //Remove Shared Formula flag if no reference name
                if (cell.CellFormula.Reference == null && cell.CellFormula.FormulaType != null)
                {
                    // A shared entry without a ref is a dependent whose formula comes from its
                    // master. Now that it has its own text, removing t and si makes it an ordinary
                    // formula. A master keeps its shared flags because it has a ref.
                    if (cell.CellFormula.FormulaType.Value == CellFormulaValues.Shared)
                    {
                        cell.CellFormula.FormulaType = null;
                        cell.CellFormula.SharedIndex = null;
                    }
                }
                cell.DataType = new EnumValue<CellValues>(CellValues.String);
            }

            return cell;
        }

        /// <summary>
        /// Parses the text with the given culture and stores it as a serial number in the existing
        /// v element. A cell without a value element is returned unchanged.
        /// </summary>
        public static Cell SetCellDateTime(Cell cell, string dateTimeinString, CultureInfo CultureInfo)
        {
            bool IsWithoutDate = Common.Utils.IsContainsOnlyTime(dateTimeinString, CultureInfo);

            // When IsContainsOnlyTime reports a time-only string, the date 1899-12-31 is put in
            // front of it. DateTimeToJulian maps that day to 0, so only the time fraction remains:
            // "06:00" becomes OLE date 1.25, minus 1, which is 0.25.
            if (IsWithoutDate)
            {
                DateTime DefaultDateTime = new DateTime(1899, 12, 31);
                dateTimeinString = DefaultDateTime.ToString(CultureInfo.DateTimeFormat.ShortDatePattern) + " " + dateTimeinString;
            }

            // DateTime.Parse throws a FormatException for text the culture cannot read. Parsing
            // happens before the write, so the cell is left untouched in that case.
            DateTime dt = DateTime.Parse(dateTimeinString, CultureInfo);
            double julianDt = DateTimeToJulian(dt);

            if (cell.CellValue != null)
            {
                cell.CellValue.Text = julianDt.ToString();
            }

            return cell;
        }


        /// <summary>
        /// Parses the number with the supplied culture, so "1.234,5" under a culture with a comma
        /// decimal separator and dot grouping becomes 1234.5. The result goes into the existing v
        /// element. A parse failure throws before anything is written, and a cell with no value
        /// element is returned unchanged.
        /// </summary>
        public static Cell SetCellNumber(Cell cell, string numberInString, CultureInfo CultureInfo)
        {

            double value = Double.Parse(numberInString, CultureInfo);

            if (cell.CellValue != null)
            {
                cell.CellValue.Text = value.ToString();
            }

            return cell;
        }


        /// <summary>
        /// Replace Line Breaks And Fill Empty Cell Value For HTML
        /// </summary>
        /// <param name="cellValue"></param>
        /// <returns></returns>
        public static string FormatCellValueForHTML(string cellValue)
        {

            // Null and empty both become the non-breaking space entity, so the cell is never
            // empty. Otherwise each "\n" becomes "<br>", and a "\r\n" pair keeps its "\r" before
            // the tag. No encoding is done here; values from ExtractValue's encoded paths arrive
            // already escaped.
            if (cellValue != null)
            {
                if (cellValue != string.Empty)
                {
                    cellValue = cellValue.Replace("\n", "<br>");

                    return cellValue;
                }
                else
                {
                    cellValue = "&nbsp;";
                }
            }
            else
            {
                cellValue = "&nbsp;";
            }

            return cellValue;
        }

        /// <summary>
        /// Check If Cell Is Boolean
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public static bool IsCellBoolean(Cell cell)
        {
            // True only for a cell whose t attribute is b. A null cell gives false.
            if (cell == null)
                return false;

            if (cell.DataType != null && cell.DataType == CellValues.Boolean)
                return true;

            return false;
        }

        /// <summary>
        /// Check If Cell Is Formula
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        public static bool IsCellFormula(Cell cell)
        {
            // Same test that ExtractValue uses to flag formulas: non-blank formula text, or an
            // empty f element that still has a non-blank type such as shared. The cell itself must
            // not be null.
            if (cell.CellFormula != null)
            {
                if (cell.CellFormula.InnerText.Trim() != string.Empty)
                {
                    return true;
                }
                else if (cell.CellFormula.FormulaType != null)
                {
                    if (cell.CellFormula.FormulaType.InnerText.Trim() != string.Empty)
                    {
                        return true;
                    }
                }                
            }

            return false;
        }

        /// <summary>
        /// Decides whether a cell is a date without formatting it, following the same rules as
        /// ExtractValue. Built-in date ids need a numeric value. Built-in number ids and id 49 are
        /// never dates. Any other id, including 0, is looked up in numFmts and counts as a date
        /// when its code has date letters and the value is numeric. No value element or no format
        /// record gives false.
        /// </summary>
        public static bool IsCellDateTime(Cell cell, WorkbookPart workbookPart)
        {
            if (cell == null)
                return false;

            if (cell.CellValue == null)
                return false;

            // GetCellBasicValue resolves shared strings, so a shared-string cell is judged on its
            // text, not on its table index.
            string value = GetCellBasicValue(cell, workbookPart);

            CellFormat cf = GetCellFormat(workbookPart, cell);
            if (cf != null)
            {
                 // Reading NumberFormatId.Value requires the format to carry a numFmtId.
                 if (IsStandardDateTimeNumberFormatId(Convert.ToInt32(cf.NumberFormatId.Value)) == true)
                {
                    if (Common.Utils.IsNumber(value))
                    {
                        return true;
                    }
                    
                }
                else if (IsStandardNumberNumberFormatId(Convert.ToInt32(cf.NumberFormatId.Value)))
                {                  
                    return false;
                }
                else if (Convert.ToInt32(cf.NumberFormatId.Value) == 49)
                {                  
                    return false;
                }
                else
                {
                    if (workbookPart.WorkbookStylesPart.Stylesheet != null)
                    {
                        if (workbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats != null)
                        {
                            // GetFormatCode returns an empty string when the id has no numFmt
                            // entry, which ends the check as false.
                            string formatCode = GetFormatCode(workbookPart, Convert.ToInt32(cf.NumberFormatId.Value));

                      

                            if (formatCode != string.Empty)
                            {
                                if (IsFormatCodeContainsDateTimeFormat(formatCode))
                                {                                                                      
                                    if (Common.Utils.IsNumber(value))
                                    {
                                        return true;
                                    }
                                }

                            }


                        }
                    }
                }
            }


            return false;
        }



        /// <summary>
        /// Decides whether a cell is a number. Date formats, built-in or custom, and id 49 always
        /// give false. Built-in number ids decide on whether the stored value is numeric. Where the
        /// format gives no answer, the decision falls to CellValueText: no format record, id 0, a
        /// custom id with no numFmts entry, or a custom non-date code with a non-numeric value.
        /// Example: an unstyled cell with CellValueText "42" is a number.
        /// </summary>
        public static bool IsCellNumber(Cell cell, WorkbookPart workbookPart, string CellValueText)
        {
            if (cell == null)
                return false;

            if (cell.CellValue == null)
                return false;

            // The stored value, with shared strings resolved, is used for the format-based tests.
            // CellValueText is used only for the final fallback.
            string value = GetCellBasicValue(cell, workbookPart);

            CellFormat cf = GetCellFormat(workbookPart, cell);
            if (cf != null)
            {
                if (IsStandardDateTimeNumberFormatId(Convert.ToInt32(cf.NumberFormatId.Value)))
                {                   
                    return false;
                }

                else if (IsStandardNumberNumberFormatId(Convert.ToInt32(cf.NumberFormatId.Value)))
                {
                    if (Common.Utils.IsNumber(value))
                        return true;
                    else
                        return false;
                }
                else if (Convert.ToInt32(cf.NumberFormatId.Value) == 49)
                {
                    return false;
                }
                else
                {
                    if (workbookPart.WorkbookStylesPart.Stylesheet != null)
                    {
                        if (workbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats != null)
                        {
                            string formatCode = GetFormatCode(workbookPart, Convert.ToInt32(cf.NumberFormatId.Value));

                            if (formatCode != string.Empty)
                            {
                                if (IsFormatCodeContainsDateTimeFormat(formatCode))
                                {
                                    return false;
                                }
                                else if (Common.Utils.IsNumber(value))
                                {
                                    return true;
                                }

                            }


                        }
                    }
                }
            }

            // This fallback also covers a missing stylesheet or numFmts element. A cell without a
            // value element has already returned false above.
            if (Selnomex.Tara.Common.Utils.IsNumber(CellValueText))
            {
                return true;
            }
            else
            {
                return false;
            }




        }

        /// <summary>
        /// Splits the reference into a one-based column and row, for example "C5" into 3 and 5,
        /// then checks both against the prebuilt hidden lists.
        /// </summary>
        public static bool IsCellHidden(Cell cell, ref List<ExcelHiddenColumn> lstExcelHiddenColumn, ref List<ExcelHiddenRow> lstExcelHiddenRow)
        {         
            int ColumnIndex = GetColumnIndexViaCellReference(cell.CellReference);
            int RowIndex = Convert.ToInt32(GetRowIndex(cell.CellReference));

            if (IsCellHidden(ColumnIndex, RowIndex, ref lstExcelHiddenColumn, ref lstExcelHiddenRow))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// A position is hidden when its column or its row appears in the lists from
        /// PrePopulateHiddenColumns and PrePopulateHiddenRows. Either list may be null, which
        /// counts as nothing hidden there. Each call scans both lists from the start.
        /// </summary>
        public static bool IsCellHidden(int ColumnIndex, int RowIndex, ref List<ExcelHiddenColumn> lstExcelHiddenColumn, ref List<ExcelHiddenRow> lstExcelHiddenRow)
        {

            if (lstExcelHiddenColumn != null)
            {

                if (lstExcelHiddenColumn.Where(c => c.Column == ColumnIndex).Count() > 0)
                {
                    return true;
                }
            }


            if (lstExcelHiddenRow != null)
            {
                if (lstExcelHiddenRow.Where(c => c.Row == RowIndex).Count() > 0)
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Finds the row through GetRow, then the first cell whose whole reference equals
        /// columnRefName ignoring case, so "b3" finds "B3". A missing row or cell gives null.
        /// </summary>
        public static Cell GetCell(Worksheet worksheet,
                string columnRefName, uint rowIndex)
        {
            Row row = GetRow(worksheet, rowIndex);

            if (row == null)
                return null;

            IEnumerable<Cell> cells = row.Elements<Cell>().Where(c => string.Compare
                    (c.CellReference.Value, columnRefName, true, CultureInfo.InvariantCulture) == 0);

            int CellCounter = cells.Count();
            if (CellCounter > 0)
            {
                return row.Elements<Cell>().Where(c => string.Compare
                    (c.CellReference.Value, columnRefName, true, CultureInfo.InvariantCulture) == 0).First();

            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the child position at which a cell named CellName would be inserted so the row
        /// stays ordered by column. This is the position of the first existing cell with a higher
        /// column, or the cell count when no cell is higher. Example: a row holding A1, B1 and D1
        /// with CellName "C1" yields 2, the slot of D1. The row for CellName must exist.
        /// </summary>
        public static int GetCurrentCellNewIndex(Worksheet worksheet, string CellName)
        {
            Row row = GetRow(worksheet, GetRowIndex(CellName));
            var CurrentNewCellColumnIndex = GetColumnIndexViaCellReference(CellName);
            var cells = row.Elements<Cell>();

            var CellsGreaterColumnIndexList = cells.Where(a => GetColumnIndexViaCellReference(a.CellReference.Value) > CurrentNewCellColumnIndex).OrderBy(a => GetColumnIndexViaCellReference(a.CellReference.Value));

            // The lowest higher column is found by sorting, but its position is then found by
            // walking the cells in document order. The two agree only when the row is already in
            // column order.
            if (CellsGreaterColumnIndexList.Count() > 0)
            {
                string intCellReferenceName = CellsGreaterColumnIndexList.First().CellReference.Value;

                //Find the index of the cell..
                int i = 0;
                foreach (var y in cells)
                {
                    if (y.CellReference.Value == intCellReferenceName)
                    {
                        break;
                    }
                    ++i;
                }

                return i;
            }
            else
            {
                return cells.Count();
            }
        }


        /// <summary>
        /// Extract Formula Reference Cell.
        /// </summary>
        /// <param name="lstExcelFormulaReferenceCell"></param>
        /// <param name="excelFormulaType"></param>
        /// <param name="cell"></param>
        /// <returns></returns>
        public static string ExtractFormulaReferenceCell(ref List<ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell, ref ExcelFormulaType excelFormulaType, Cell cell) {

            // Only a shared-formula cell with a ref attribute, the master, produces output. Every
            // other cell in its range is recorded with this cell as master, the names are returned
            // joined by commas, and the type becomes MASTER. Example: B2 with ref "B2:B4" records
            // B3 and B4 and returns "B3,B4".
            string currentCell = cell.CellReference.Value;

            if (cell.CellFormula.FormulaType != null)
            {
                if (cell.CellFormula.FormulaType == CellFormulaValues.Shared)
                {
                    if (cell.CellFormula.Reference != null)
                    {
                        string rangeReference = cell.CellFormula.Reference.Value;
                        string[] rangeReferenceArray = rangeReference.Split(':');

                        // A ref that is not exactly two names joined by ':', such as a single
                        // cell, returns an empty string and records nothing.
                        if (rangeReferenceArray.Length != 2)
                        {
                            return string.Empty;
                        }

                        string firstCell = rangeReferenceArray[0];
                        string lastCell = rangeReferenceArray[1];

                        int ColFirst = Convert.ToInt32(GetColumnIndexViaCellReference(firstCell));
                        int RowFirst = Convert.ToInt32(GetRowIndex(firstCell));

                        int ColLast = Convert.ToInt32(GetColumnIndexViaCellReference(lastCell));
                        int RowLast = Convert.ToInt32(GetRowIndex(lastCell));


                        string cellRef = string.Empty;

                        // Columns are the outer loop, so a ref "A1:B2" on A1 lists A2, B1 and B2
                        // in that order.
                        for (int Col = ColFirst; Col <= ColLast; Col++)
                        {
                            for (int Row = RowFirst; Row <= RowLast; Row++)
                            {

                                string ColumnRef = colNumToName(Col);
                                string RowRef = Row.ToString();

                                string strCell = ColumnRef + RowRef;

                                // The current cell is skipped by exact string match against the
                                // built name, so it must be written in the same upper-case form
                                // without '$' that colNumToName and the row number produce.
                                if (currentCell != strCell)
                                {
                                    if (cellRef != string.Empty)
                                        cellRef = cellRef + "," + strCell;
                                    else
                                        cellRef = strCell;

                                    ExcelFormulaReferenceCell oExcelFormulaReferenceCell = new ExcelFormulaReferenceCell();
                                    oExcelFormulaReferenceCell.CurrentCellName = strCell;
                                    oExcelFormulaReferenceCell.MasterCellName = currentCell;

                                    lstExcelFormulaReferenceCell.Add(oExcelFormulaReferenceCell);
                                }

                            }

                        }

                        // If the range holds only this cell, nothing is recorded and the type
                        // stays as it was.
                        if (cellRef != string.Empty)
                        {
                            excelFormulaType = ExcelFormulaType.MASTER;
                        }

                        return cellRef;
                    }
                }
            }

            return string.Empty;


        }

        /// <summary>
        /// Looks this cell up among the dependents recorded by masters visited earlier. On a match
        /// it sets REFERENCE and returns the first recorded master name; otherwise it returns an
        /// empty string and leaves the type untouched. Entries are not removed here, so a cell
        /// listed by several masters gets the earliest one.
        /// </summary>
        public static string GetFormulaMasterCell(ref List<ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell, ref ExcelFormulaType excelFormulaType, Cell cell)
        {
            if (cell.CellReference == null)
                return string.Empty;

            IEnumerable<ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell2 = lstExcelFormulaReferenceCell.Where(c => c.CurrentCellName == cell.CellReference.Value);

            if (lstExcelFormulaReferenceCell2.Count() > 0)
            {
                excelFormulaType = ExcelFormulaType.REFERENCE;
                return lstExcelFormulaReferenceCell2.First().MasterCellName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Marks a formula STANDALONE when no other type has been set, it has no ref or an empty
        /// one, and its text is non-empty. A shared dependent with empty text, and a master with a
        /// ref that no earlier step classified, both stay NONE.
        /// </summary>
        public static void IsFormulaStandaloneCell(ref ExcelFormulaType excelFormulaType, Cell cell) {

            if (excelFormulaType == ExcelFormulaType.NONE)
            {
                if (cell.CellFormula.Reference == null || cell.CellFormula.Reference.Value == string.Empty)
                {
                    if (cell.CellFormula.InnerText != null)
                    {
                        if (cell.CellFormula.InnerText != string.Empty)
                        {
                            excelFormulaType = ExcelFormulaType.STANDALONE;
                        }
                    }
                }


            }


        }

        /// <summary>
        /// Returns the live stylesheet object, so changes made through it change the document. The
        /// workbook must have a styles part.
        /// </summary>
        public static Stylesheet GetExcelStylesheet(SpreadsheetDocument spreadSheet)
        {
            return spreadSheet.WorkbookPart.WorkbookStylesPart.Stylesheet;
        }

        /// <summary>
        /// May return null for a workbook without a shared string table. ExtractValue indexes the
        /// table without checking for that.
        /// </summary>
        public static SharedStringTablePart GetExcelSharedStringTablePart(SpreadsheetDocument spreadSheet)
        {
            return spreadSheet.WorkbookPart.SharedStringTablePart;
        }

        /// <summary>
        /// Resolves the cell's s attribute to an xf entry in cellXfs. If the index is not below the
        /// count attribute, the entry one below is tried instead; failing that, null. Example with
        /// count 5: s = 3 gives entry 3, s = 5 gives entry 4 and s = 6 gives null. A cell without a
        /// style index, or a count of 0, gives null.
        /// </summary>
        public static CellFormat GetCellFormat(WorkbookPart workbookPart, Cell cell)
        {
            CellFormats cellFormats = workbookPart.WorkbookStylesPart.Stylesheet.CellFormats;
            CellFormat cellFormat = null;

            if (cell.StyleIndex != null)
            {
                if (cellFormats.Count != 0)
                {
                    // The bounds test reads the count attribute of cellXfs, while ElementAt walks
                    // the actual children, so the attribute has to match the number of children
                    // for the lookup to land on the intended entry.
                    if (cellFormats.Count > cell.StyleIndex)
                    {
                        cellFormat = (CellFormat)cellFormats.ElementAt(Convert.ToInt32(cell.StyleIndex.Value));
                    }
                    else
                    {
                        if (cellFormats.Count > (Convert.ToInt32(cell.StyleIndex.Value) - 1))
                        {
                            cellFormat = (CellFormat)cellFormats.ElementAt(Convert.ToInt32(cell.StyleIndex.Value) - 1);
                        }
                    }
                }
            }

            return cellFormat;
        }

        /// <summary>
        /// Same lookup and step to the entry below as the cell overload, applied to the row's s
        /// attribute. GetRowStyle uses it.
        /// </summary>
        public static CellFormat GetCellFormat(WorkbookPart workbookPart, Row row)
        {
            CellFormats cellFormats = workbookPart.WorkbookStylesPart.Stylesheet.CellFormats;
            CellFormat cellFormat = null;



            if (row.StyleIndex != null)
            {
                if (cellFormats.Count != 0)
                {
                    if (cellFormats.Count > row.StyleIndex)
                    {
                        cellFormat = (CellFormat)cellFormats.ElementAt(Convert.ToInt32(row.StyleIndex.Value));
                    }
                    else
                    {
                        if (cellFormats.Count > Convert.ToInt32(row.StyleIndex.Value) - 1)
                        {
                            cellFormat = (CellFormat)cellFormats.ElementAt(Convert.ToInt32(row.StyleIndex.Value) - 1);
                        }
                    }
                }
            }



            return cellFormat;
        }

        /// <summary>
        /// Returns the fonts child at the format's fontId position. GetHTMLFormatCell reads family,
        /// size, colour, weight and decoration from it.
        /// </summary>
        public static Font GetCellFont(Stylesheet styleSheet, CellFormat cellFormat)
        {
            Fonts fonts = styleSheet.Fonts;
            return (Font)fonts.ChildElements[int.Parse(cellFormat.FontId.ToString())];
        }

        /// <summary>
        /// Returns the mergeCells element only when it exists and has at least one child, so
        /// callers can test for a single null to mean no merges.
        /// </summary>
        public static MergeCells GetMergeCells(WorksheetPart worksheetPart)
        {
            if (worksheetPart.Worksheet.GetFirstChild<MergeCells>() == null)
                return null;

            if (worksheetPart.Worksheet.GetFirstChild<MergeCells>().Count() == 0)
                return null;

            return worksheetPart.Worksheet.GetFirstChild<MergeCells>();
        }

        /// <summary>
        /// Pre Populate Merge Cells
        /// </summary>
        /// <param name="worksheetPart"></param>
        /// <returns></returns>
        public static List<ExcelMergeCell> PrePopulateMergeCells(WorksheetPart worksheetPart)
        {

            // Expands each mergeCell range once per sheet into an ExcelMergeCell record. Each
            // record holds the top-left name, the range, the two spans and three comma-wrapped
            // lists of covered cells. Ranges without exactly one ':' are skipped.
            List<ExcelMergeCell> lstExcelMergeCell = new List<ExcelMergeCell>();

            MergeCells mergeCells = GetMergeCells(worksheetPart);

            if (mergeCells != null)
            {
                foreach (MergeCell o in mergeCells)
                {

                    if (o.Reference != null)
                    {
                        if (o.Reference.Value != string.Empty)
                        {

                            bool IsValidCellName = true;

                            string rangeReference = o.Reference.Value;
                            string[] rangeReferenceArray = rangeReference.Split(':');

                            if (rangeReferenceArray.Length != 2)
                            {
                                IsValidCellName = false;
                            }

                            if (IsValidCellName)
                            {
                                var oExcelMergeCell = new ExcelMergeCell();
                                string firstCell = rangeReferenceArray[0];
                                string lastCell = rangeReferenceArray[1];

                                int ColFirst = Convert.ToInt32(GetColumnIndexViaCellReference(firstCell));
                                int RowFirst = Convert.ToInt32(GetRowIndex(firstCell));

                                int ColLast = Convert.ToInt32(GetColumnIndexViaCellReference(lastCell));
                                int RowLast = Convert.ToInt32(GetRowIndex(lastCell));

                                // Spans are inclusive: "B2:D3" gives colspan 3 and rowspan 2.
                                int IntColSpan = (ColLast - ColFirst) + 1;
                                int IntRowSpan = (RowLast - RowFirst) + 1;

                                string firstCellReferenceName = string.Empty;
                                string firstRowCellReferenceName = string.Empty;
                                string firstColumnCellReferenceName = string.Empty;

                                // Trace for A1:B2, visiting A1, A2, B1, B2: A1 is skipped as the
                                // top-left. A2 lies in the first column and goes to the row-span
                                // list. B1 lies in the first row and goes to the column-span list.
                                // B2 is interior and goes to both. All three go to the full list.
                                for (int Col = ColFirst; Col <= ColLast; Col++)
                                {
                                    for (int Row = RowFirst; Row <= RowLast; Row++)
                                    {

                                        string ColumnRef = colNumToName(Col);
                                        string RowRef = Row.ToString();

                                        string CurrentCell = ColumnRef + RowRef;

                                        if (firstCell != CurrentCell)
                                        {

                                            if (firstCellReferenceName != string.Empty)
                                                firstCellReferenceName = firstCellReferenceName + "," + CurrentCell;
                                            else
                                                firstCellReferenceName = CurrentCell;

                                            if (Row == RowFirst)
                                            {
                                                if (firstColumnCellReferenceName != string.Empty)
                                                    firstColumnCellReferenceName = firstColumnCellReferenceName + "," + CurrentCell;
                                                else
                                                    firstColumnCellReferenceName = CurrentCell;
                                            }

                                            if (Col == ColFirst)
                                            {
                                                if (firstRowCellReferenceName != string.Empty)
                                                    firstRowCellReferenceName = firstRowCellReferenceName + "," + CurrentCell;
                                                else
                                                    firstRowCellReferenceName = CurrentCell;

                                            }

                                            // Interior cells, those off both the first row and the
                                            // first column, are added to the row-span and
                                            // column-span lists alike.
                                            if ((Row != RowFirst) && (Col != ColFirst))
                                            {
                                                if (firstColumnCellReferenceName != string.Empty)
                                                    firstColumnCellReferenceName = firstColumnCellReferenceName + "," + CurrentCell;
                                                else
                                                    firstColumnCellReferenceName = CurrentCell;

                                                if (firstRowCellReferenceName != string.Empty)
                                                    firstRowCellReferenceName = firstRowCellReferenceName + "," + CurrentCell;
                                                else
                                                    firstRowCellReferenceName = CurrentCell;
                                            }



                                        }



                                    }
                                }
                                oExcelMergeCell.CellName = firstCell;
                                oExcelMergeCell.CellReference = rangeReference;
                                // Leading and trailing commas let a search for ",B1," match whole
                                // names only, never part of ",B10,". A merge whose lists are all
                                // empty stores ",,".
                                oExcelMergeCell.CellReferenceName = "," + firstCellReferenceName + ",";
                                oExcelMergeCell.RowspanCellReferenceName = "," + firstRowCellReferenceName + ",";
                                oExcelMergeCell.ColspanCellReferenceName = "," + firstColumnCellReferenceName + ",";
                                oExcelMergeCell.Colspan = IntColSpan;
                                oExcelMergeCell.Rowspan = IntRowSpan;
                                lstExcelMergeCell.Add(oExcelMergeCell);
                            }
                        }

                    }
                }
            }



            return lstExcelMergeCell;
        }

        /// <summary>
        /// Pre Populate Hidden Columns
        /// </summary>
        /// <param name="worksheetPart"></param>
        /// <returns></returns>
        public static List<ExcelHiddenColumn> PrePopulateHiddenColumns(WorksheetPart worksheetPart)
        {
            // Turns each hidden col element's Min..Max range into one entry per column: min 2 and
            // max 4 give 2, 3 and 4. Returns null rather than an empty list when the worksheet or
            // its cols element is missing; IsCellHidden accepts that null.
            if (worksheetPart.Worksheet == null)
                return null;

            if (worksheetPart.Worksheet.GetFirstChild<Columns>() == null)
                return null;

            if (worksheetPart.Worksheet.GetFirstChild<Columns>().Elements<Column>() == null)
                return null;

            List<ExcelHiddenColumn> lstExcelHiddenColumn = new List<ExcelHiddenColumn>();

            IEnumerable<Column> columns = worksheetPart.Worksheet.GetFirstChild<Columns>().
               Elements<Column>()
               .Where(c => c.Hidden != null && c.Hidden);

            int RowCounter = columns.Count();

            if (RowCounter > 0)
            {
                foreach (Column o in columns)
                {
                    int Max = Convert.ToInt32(o.Max.Value);
                    int Min = Convert.ToInt32(o.Min.Value);

                    // A range with Max below Min adds nothing.
                    if (Max >= Min)
                    {
                        for (int i = Min; i <= Max; i++)
                        {
                            ExcelHiddenColumn oExcelHiddenColumn = new ExcelHiddenColumn();

                            oExcelHiddenColumn.Column = i;

                            lstExcelHiddenColumn.Add(oExcelHiddenColumn);
                        }
                    }
                }
            }

            return lstExcelHiddenColumn;
        }

        /// <summary>
        /// Pre Populate Hidden Rows
        /// </summary>
        /// <param name="worksheetPart"></param>
        /// <returns></returns>
        public static List<ExcelHiddenRow> PrePopulateHiddenRows(WorksheetPart worksheetPart)
        {
            // Adds one entry per row element whose hidden attribute is true, holding its r value.
            // The result is never null and is empty when no row is hidden.
            List<ExcelHiddenRow> lstExcelHiddenRow = new List<ExcelHiddenRow>();


            IEnumerable<Row> rows = worksheetPart.Worksheet.GetFirstChild<SheetData>().
               Elements<Row>().Where(r => r.Hidden != null && r.Hidden);


            int RowCounter = rows.Count();

            if (RowCounter > 0)
            {
                foreach (Row oRow in rows)
                {
                    var oExcelHiddenRow = new ExcelHiddenRow();

                    oExcelHiddenRow.Row = Convert.ToInt32(oRow.RowIndex.Value);

                    lstExcelHiddenRow.Add(oExcelHiddenRow);
                }
            }

            return lstExcelHiddenRow;
        }

        /// <summary>
        /// Get Worksheet Show GridLine
        /// </summary>
        /// <param name="worksheetPart"></param>
        /// <returns></returns>
        public static bool GetWorksheetShowGridLine(WorksheetPart worksheetPart)
        {
            // Reads showGridLines from the first sheetView only. A missing worksheet, sheetViews,
            // view or attribute all mean true, which is the attribute's default.
            if (worksheetPart.Worksheet == null)
                return true;

            if (worksheetPart.Worksheet.GetFirstChild<SheetViews>() == null)
                return true;

            if (worksheetPart.Worksheet.GetFirstChild<SheetViews>().Elements<SheetView>() == null)
                return true;

            IEnumerable<SheetView> sheetViews = worksheetPart.Worksheet.GetFirstChild<SheetViews>().
               Elements<SheetView>();

            int SheetViewCounter = sheetViews.Count();
            if (SheetViewCounter > 0)
            {
                if (sheetViews.First() != null)
                {
                    if (sheetViews.First().ShowGridLines != null)
                    {
                        return sheetViews.First().ShowGridLines.Value;
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Both hidden and veryHidden count as hidden. A sheet without a state attribute is
        /// visible.
        /// </summary>
        public static bool IsSheetHidden(Sheet sheet)
        {
            if (sheet.State != null)
            {
                if (sheet.State == SheetStateValues.Hidden || sheet.State == SheetStateValues.VeryHidden)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides the sheet type by a substring of the relationship type URI. A chartsheet URI
        /// does not contain "worksheet", so it is not caught by the first test. Any other type is
        /// UNKNOWN.
        /// </summary>
        public static ExcelSheetType GetSheetType(string RelationshipType)
        {
            if (RelationshipType.Contains("worksheet"))
            {
                return ExcelSheetType.WORKSHEET;
            }
            else if (RelationshipType.Contains("chartsheet"))
            {
                return ExcelSheetType.CHARTSHEET;
            }


            return ExcelSheetType.UNKNOWN;
        }


        /// <summary>
        /// Compares two sheet section ids by their numbers after every "S" is removed: "S002" and
        /// "S2" both give 2 and match. A null SectionId1 matches anything without looking at
        /// SectionId2, and "1" is compared as the number 1. Ids that still contain other non-digit
        /// text make Convert.ToInt32 throw a FormatException.
        /// </summary>
        public static bool IsCurrentSheetMatch(string SectionId1, string SectionId2)
        {
            if (SectionId1 == null || SectionId1 == "1")
            {
                if (SectionId1 == "1")
                {
                    string c2 = Convert.ToInt32(SectionId2.Replace("S", string.Empty)).ToString();
                    if (c2.Equals(SectionId1))
                    {
                        return true;
                    }
                    else 
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }

            }
            else
            {
                string c1 = Convert.ToInt32(SectionId1.Replace("S", string.Empty)).ToString();
                string c2 = Convert.ToInt32(SectionId2.Replace("S", string.Empty)).ToString();

                if (c2.Equals(c1))
                {
                    return true;
                }
                else
                    return false;

            }




        }

        /// <summary>
        /// Says whether text is left aligned, explicitly or by default. An unstyled cell is left
        /// unless it is a number or a date. A styled cell with applied alignment and an explicit
        /// horizontal value is left only for Left. Any other styled cell is left unless CellValue
        /// is numeric. GetMaxCellColSpan lets text overflow only when this is true.
        /// </summary>
        public static bool IsCellContainLeftAlignment(WorkbookPart workbookPart, Cell cell, string CellValue)
        {
            if (cell.StyleIndex == null)
            {
                if(IsCellNumber(cell, workbookPart, CellValue))
                {
                    return false;
                }
                else if(IsCellDateTime(cell, workbookPart))
                {
                    return false;
                }
                else
                {
                    return true;
                }
                
            }
                

            // A style index that GetCellFormat cannot resolve falls through to the numeric test at
            // the end.
            CellFormat oCellFormat = GetCellFormat(workbookPart, cell);

            if (oCellFormat != null)
            {
                if (oCellFormat.ApplyAlignment != null)
                {
                    if (oCellFormat.ApplyAlignment == true)
                    {
                        if (oCellFormat.Alignment != null)
                        {
                            if (oCellFormat.Alignment.Horizontal != null)
                            {
                                if (oCellFormat.Alignment.Horizontal == HorizontalAlignmentValues.Left)
                                {
                                    return true;
                                }
                                else
                                    return false;
                            }
                        }
                    }
                }

            }

            if (Utils.IsNumber(CellValue))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Get Cell Horizontal Alignment
        /// </summary>
        /// <param name="cellFormat"></param>
        /// <param name="IsAppliedHorizontalAlignment"></param>
        /// <returns></returns>
        public static string GetCellHorizontalAlignment(CellFormat cellFormat,ref bool IsAppliedHorizontalAlignment)
        {

            // Maps an applied horizontal alignment to a CSS text-align declaration and sets the
            // ref flag only when a declaration is produced. General, fill and other values return
            // empty and leave the flag alone, so GetHTMLFormatCell uses its default based on the
            // value type.
            if (cellFormat == null)
                return string.Empty;

            //Check if alignment has or applied to the cell
            if (cellFormat.ApplyAlignment == null)
                return string.Empty;

            // applyAlignment must be present and true. Alignment settings under a format with
            // applyAlignment false or absent are ignored.
            if (cellFormat.ApplyAlignment == false)
                return string.Empty;

            //Check if alignment object exist
            if (cellFormat.Alignment == null)
                return string.Empty;

            DocumentFormat.OpenXml.Spreadsheet.Alignment cellAlignment = cellFormat.Alignment;

            if (cellAlignment.Horizontal == null)
                return string.Empty;


            if (cellAlignment.Horizontal == HorizontalAlignmentValues.Left)
            {
                IsAppliedHorizontalAlignment = true;
                return "text-align:left;";    
            }
            else if (cellAlignment.Horizontal == HorizontalAlignmentValues.Center)
            {
                IsAppliedHorizontalAlignment = true;
                return "text-align:center;";
            }
            else if (cellAlignment.Horizontal == HorizontalAlignmentValues.Right)
            {
                IsAppliedHorizontalAlignment = true;
                return "text-align:right;";
            }
            else if (cellAlignment.Horizontal == HorizontalAlignmentValues.Justify)
            {
                IsAppliedHorizontalAlignment = true;
                return "text-align:justify;";
            }
            else
                return string.Empty;



        }

        /// <summary>
        /// Same pattern for vertical alignment: top, center and bottom map to CSS top, middle and
        /// bottom, and justify is written as bottom too. Any other or unset value gives empty with
        /// the flag untouched.
        /// </summary>
        public static string GetCellVerticalAlignment(CellFormat cellFormat,ref bool IsAppliedVerticalAlignment)
        {

            if (cellFormat == null)
                return string.Empty;

            //Check if alignment has or applied to the cell
            if (cellFormat.ApplyAlignment == null)
                return string.Empty;

            if (cellFormat.ApplyAlignment == false)
                return string.Empty;

            //Check if alignment object exist
            if (cellFormat.Alignment == null)
                return string.Empty;

            DocumentFormat.OpenXml.Spreadsheet.Alignment cellAlignment = cellFormat.Alignment;

            if (cellAlignment.Vertical == null)
                return string.Empty;


            if (cellAlignment.Vertical == VerticalAlignmentValues.Top)
            {
                IsAppliedVerticalAlignment = true;                
                return "vertical-align:top;";
            }
            else if (cellAlignment.Vertical == VerticalAlignmentValues.Center)
            {
                IsAppliedVerticalAlignment = true;
                return "vertical-align:middle;";
            }
            else if (cellAlignment.Vertical == VerticalAlignmentValues.Bottom)
            {
                IsAppliedVerticalAlignment = true;                
                return "vertical-align:bottom;";
            }
            else if (cellAlignment.Vertical == VerticalAlignmentValues.Justify)
            {
                IsAppliedVerticalAlignment = true;                
                return "vertical-align:bottom;";
            }
      
            return string.Empty;



        }

        /// <summary>
        /// Get Cell Indentation
        /// </summary>
        /// <param name="cellFormat"></param>
        /// <returns></returns>
        public static string GetCellIndentation(CellFormat cellFormat)
        {

            // Turns an indent level into 20 pixels of padding per level on the side given by the
            // horizontal alignment: indent 2 with left alignment gives "padding-left:40px;".
            // Indents under other alignments, or without applied alignment, produce nothing.
            if (cellFormat == null)
                return string.Empty;

            //Check if alignment has or applied to the cell
            if (cellFormat.ApplyAlignment == null)
                return string.Empty;

            if (cellFormat.ApplyAlignment == false)
                return string.Empty;

            DocumentFormat.OpenXml.Spreadsheet.Alignment cellAlignment = cellFormat.Alignment;

            if (cellAlignment == null)
                return string.Empty;

            if (cellAlignment.Indent == null)
                return string.Empty;


            if (cellAlignment.Horizontal == HorizontalAlignmentValues.Left)
            {
                return RenderCellPaddingLeft(Convert.ToInt32(cellAlignment.Indent.Value));
            }
            else if (cellAlignment.Horizontal == HorizontalAlignmentValues.Right)
            {
                return RenderCellPaddingRight(Convert.ToInt32(cellAlignment.Indent.Value));
            }


            return string.Empty;



        }

        /// <summary>
        /// True when the cell's format points at any border entry other than index 0. The entry's
        /// contents are not examined, so a non-zero entry with no visible lines still counts.
        /// Unstyled cells give false.
        /// </summary>
        public static bool IsCellContainBorder(WorkbookPart workbookPart, Cell cell)
        {

            if (cell.StyleIndex != null)
            {
                CellFormat oCellFormat = GetCellFormat(workbookPart, cell);
                if (oCellFormat != null)
                {
                    if (oCellFormat.BorderId != null)
                    {
                        if (oCellFormat.BorderId != 0)
                        {
                            return true;
                        }
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// Get Border Width Format
        /// </summary>
        /// <param name="borderStyle"></param>
        /// <returns></returns>
        public static string GetBorderWidthFormat(BorderStyleValues borderStyle)
        {
            // CSS widths for spreadsheet border styles: thin, hair and medium dash-dot are 1px,
            // medium is 2px, double and thick are 3px, and anything else is 1px.
            string strBorderStyle = null;

            switch (borderStyle)
            {
                case BorderStyleValues.Thin:
                    strBorderStyle = "1px";
                    break;
                case BorderStyleValues.Hair:
                    strBorderStyle = "1px";
                    break;
                case BorderStyleValues.Medium:
                    strBorderStyle = "2px";
                    break;
                case BorderStyleValues.Double:
                    strBorderStyle = "3px";
                    break;
                case BorderStyleValues.Thick:
                    strBorderStyle = "3px";
                    break;
                case BorderStyleValues.MediumDashDot:
                    strBorderStyle = "1px";
                    break;
                default:
                    strBorderStyle = "1px";
                    break;
            }

            return strBorderStyle;

        }

        /// <summary>
        /// Get Border Style Format
        /// </summary>
        /// <param name="borderStyle"></param>
        /// <returns></returns>
        public static string GetBorderStyleFormat(BorderStyleValues borderStyle)
        {
            // CSS line styles: thin, hair, medium and thick are solid; dotted, double and none map
            // directly. CSS has no dash-dot line, so every dash-dot variant, slant dash-dot and
            // medium dashed become dashed. Any other style is solid.
            string strBorderStyle = null;

            switch (borderStyle)
            {
                case BorderStyleValues.Thin:
                    strBorderStyle = "solid";
                    break;
                case BorderStyleValues.Hair:
                    strBorderStyle = "solid";
                    break;
                case BorderStyleValues.Dashed:
                    strBorderStyle = "dashed";
                    break;
                case BorderStyleValues.Medium:
                    strBorderStyle = "solid";
                    break;
                case BorderStyleValues.Dotted:
                    strBorderStyle = "dotted";
                    break;
                case BorderStyleValues.None:
                    strBorderStyle = "none";
                    break;
                case BorderStyleValues.Double:
                    strBorderStyle = "double";
                    break;
                case BorderStyleValues.Thick:
                    strBorderStyle = "solid";
                    break;
                case BorderStyleValues.DashDot:
                    strBorderStyle = "dashed";
                    break;
                case BorderStyleValues.DashDotDot:
                    strBorderStyle = "dashed";
                    break;
                case BorderStyleValues.MediumDashDot:
                    strBorderStyle = "dashed";
                    break;
                case BorderStyleValues.MediumDashDotDot:
                    strBorderStyle = "dashed";
                    break;
                case BorderStyleValues.MediumDashed:
                    strBorderStyle = "dashed";
                    break;
                case BorderStyleValues.SlantDashDot:
                    strBorderStyle = "dashed";
                    break;
                default:
                    strBorderStyle = "solid";
                    break;
            }

            return strBorderStyle;

        }

        /// <summary>
        /// True when the cell's format points at a fill other than entry 0. As with the border
        /// test, the fill's pattern is not examined. Cells without a resolvable format give false.
        /// </summary>
        public static bool IsCellContainsFillColor(WorkbookPart workbookPart, Cell cell)
        {


            CellFormat oCellFormat = GetCellFormat(workbookPart, cell);
            if (oCellFormat != null)
            {
                if (oCellFormat.FillId != null)
                {
                    if (oCellFormat.FillId != 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Get Background Color In Hex Code
        /// </summary>
        /// <param name="styleSheet"></param>
        /// <param name="FillId"></param>
        /// <returns></returns>
        public static string GetBackgroundColor(SpreadsheetDocument spreadSheet, ref Stylesheet styleSheet, int FillId)
        {
            // Returns a background-color declaration for fill FillId, or an empty string when its
            // pattern is none. The foreground colour is tried as RGB, then as a standard indexed
            // colour, then as a theme colour with an optional tint.
            string strCellFillColor = string.Empty;

            Fills fills = styleSheet.Fills;
            // FillId is a position in the fills list.
            Fill fill = (Fill)fills.ChildElements[FillId];

            Colors colors = styleSheet.Colors;

            if (((PatternValues)(fill.PatternFill.PatternType)) != PatternValues.None)
            {
                //Rgb Color Type
                //Format: AARRGGBB
                if (fill.PatternFill.ForegroundColor.Rgb != null)
                {
                    // RGB values are stored as AARRGGBB, so dropping two characters removes the
                    // alpha byte: "FF112233" becomes "#112233".
                    strCellFillColor = " background-color: #" + fill.PatternFill.ForegroundColor.Rgb.Value.Substring(2) + ";";
                }
                //Indexed Color Type
                else if (fill.PatternFill.ForegroundColor.Indexed != null)
                {
                    // Entries in the standard table also carry two leading characters, which are
                    // removed the same way.
                    string strColorIndex = GetStandardColorByIndex(fill.PatternFill.ForegroundColor.Indexed.Value);

                    strCellFillColor = " background-color: #" + strColorIndex.Substring(2) + ";";
                }
                //Theme Color Type
                else if (fill.PatternFill.ForegroundColor != null && fill.PatternFill.ForegroundColor.Theme != null)
                {
                    // Theme colours come back from GetHexColorFromThemeColorScheme already
                    // starting with "#", so none is added here. A tint makes the colour lighter or
                    // darker through HexColorWithTint.
                    int ColorIndex = Convert.ToInt32(fill.PatternFill.ForegroundColor.Theme.Value);

                    if (fill.PatternFill.ForegroundColor.Tint != null)
                    {
                        string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);


                        double Tint = fill.PatternFill.ForegroundColor.Tint.Value;
                        string strHexColor = HexColorWithTint(strHexColorThemeColor, Tint);
                        strCellFillColor = "background-color: " + strHexColor + ";";

                    }
                    else
                    {
                        string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                        strCellFillColor = "background-color: " + strHexColorThemeColor + ";";
                    }

                }

                //Check For Indexed Color
                if (colors != null && strCellFillColor == string.Empty)
                {
                    // Reached only when the branches above left the string empty. It reads the
                    // stylesheet's own indexedColors list at the foreground's indexed position.
                    DocumentFormat.OpenXml.Spreadsheet.RgbColor RGBColor = (DocumentFormat.OpenXml.Spreadsheet.RgbColor)colors.IndexedColors.ChildElements[int.Parse(((UInt32)(fill.PatternFill.ForegroundColor.Indexed)).ToString())];

                    strCellFillColor = " background-color: #" + RGBColor.Rgb.Value.Substring(2) + ";";
                }

            }

            return strCellFillColor;
        }

        /// <summary>
        /// A strike through style applied to the cell
        /// </summary>
        /// <param name="workbookPart"></param>
        /// <param name="worksheet"></param>
        /// <param name="cell"></param>
        public static void SetFontStrikeThrough(WorkbookPart workbookPart, Worksheet worksheet, Cell cell)
        {           
            // Strikes through the cell's text by appending new style records rather than editing
            // shared ones, so other cells using the same format keep their look. The new records
            // always go at the end of the fonts and cellXfs lists, and the workbook root is saved
            // at the end.
            Stylesheet stylesheet = workbookPart.WorkbookStylesPart.Stylesheet;
            CellFormats cellFormats = workbookPart.WorkbookStylesPart.Stylesheet.CellFormats;
            Fonts fonts = stylesheet.Fonts;

            if (cell.StyleIndex != null)
            {
                int ExistingCellStyleIndex = Convert.ToInt32(cell.StyleIndex.Value);
                CellFormat oCellFormat = null;

                // Same resolution as GetCellFormat, including the step to the entry below an
                // out-of-range index.
                if (cellFormats.Count != 0)
                {
                    if (cellFormats.Count > ExistingCellStyleIndex)
                    {
                        oCellFormat = (CellFormat)cellFormats.ElementAt(ExistingCellStyleIndex);
                    }
                    else
                    {
                        if (cellFormats.Count > (ExistingCellStyleIndex - 1))
                        {
                            oCellFormat = (CellFormat)cellFormats.ElementAt(ExistingCellStyleIndex - 1);
                        }
                    }
                }

                if (oCellFormat != null)
                {


                    // The font is cloned so the struck copy can be appended without changing the
                    // font that other formats still use.
                    Font font = (Font)fonts.ChildElements[int.Parse(oCellFormat.FontId.ToString())];
                    Font newFont = (Font)font.Clone();

                    // A font that already has a strike element leaves everything unchanged, so
                    // repeated calls on the same cell add nothing.
                    if (newFont.Strike == null)
                    {
                        // The fonts and cellXfs collections are cloned, extended and assigned back
                        // as whole elements. Example: with 3 fonts and 10 formats, the struck font
                        // becomes index 3, the new format points at it, and the cell gets s="10".
                        Fonts newFonts = (Fonts)fonts.Clone();
                        CellFormat newCellFormat = (CellFormat)oCellFormat.Clone();
                        CellFormats newCellFormats = (CellFormats)cellFormats.Clone();
                        Strike strike = new Strike();
                        newFont.Strike = strike;

                        newFonts.Append(newFont);
                        workbookPart.WorkbookStylesPart.Stylesheet.Fonts = newFonts;

                        // Counted after the extended fonts element is assigned, so Count() - 1 is
                        // the position of the appended font.
                        newCellFormat.FontId = System.Convert.ToUInt32(workbookPart.WorkbookStylesPart.Stylesheet.Fonts.Count() - 1);

                        newCellFormats.Append(newCellFormat);
                        workbookPart.WorkbookStylesPart.Stylesheet.CellFormats = newCellFormats;

                        // An attribute with local name s and no namespace is the cell's style
                        // index, so SetAttribute replaces any existing value.
                        OpenXmlAttribute attStyle = new OpenXmlAttribute();

                        attStyle.LocalName = "s";
                        attStyle.Value = (newCellFormats.Count() - 1).ToString();

                        cell.SetAttribute(attStyle);
                        workbookPart.Workbook.Save();                 

                    }
                }
            }

            else
            {

                // An unstyled cell gets a font that holds only a strike element and a format that
                // sets only that fontId, appended in the same way as above.
                Font newFont = new Font();
                Fonts newFonts = (Fonts)fonts.Clone();
                CellFormat newCellFormat = new CellFormat();
                CellFormats newCellFormats = (CellFormats)cellFormats.Clone();
                Strike strike = new Strike();
                newFont.Strike = strike;

                newFonts.Append(newFont);
                workbookPart.WorkbookStylesPart.Stylesheet.Fonts = newFonts;

                newCellFormat.FontId = System.Convert.ToUInt32(workbookPart.WorkbookStylesPart.Stylesheet.Fonts.Count() - 1);

                newCellFormats.Append(newCellFormat);
                workbookPart.WorkbookStylesPart.Stylesheet.CellFormats = newCellFormats;

                OpenXmlAttribute attStyle = new OpenXmlAttribute();

                attStyle.LocalName = "s";
                attStyle.Value = (newCellFormats.Count() - 1).ToString();

                cell.SetAttribute(attStyle);
                workbookPart.Workbook.Save();              
            }
        }

        /// <summary>
        /// Set the Text Wrapping property of the cell with wrap styling
        /// </summary>
        /// <param name="workbookPart"></param>
        /// <param name="worksheet"></param>
        /// <param name="cell"></param>
        public static void SetCellWrapText(WorkbookPart workbookPart, Worksheet worksheet, Cell cell)
        {
            // Turns on wrapText by appending a copy of the cell's current format, or a new empty
            // one when it has none, with wrapText set. The cell's s attribute is pointed at the
            // appended entry and the workbook root is saved. The original format is left
            // untouched. Each call appends one more format, even when the cell already wraps.
            CellFormats cellFormats = workbookPart.WorkbookStylesPart.Stylesheet.CellFormats;

            CellFormat oCellFormat = GetCellFormat(workbookPart, cell);
            
            CellFormats oCellFormats = (CellFormats)cellFormats.Clone();

            CellFormat oCloneCellFormat;

            if (oCellFormat == null)
                oCloneCellFormat = new CellFormat();
            else           
                oCloneCellFormat = (CellFormat)oCellFormat.Clone();

            Alignment oAlignment;

            // The alignment belongs to the clone, so setting WrapText on it does not alter the
            // shared format.
            if (oCloneCellFormat.Alignment == null)
                oAlignment = new Alignment();
            else
                oAlignment = oCloneCellFormat.Alignment;

            oAlignment.WrapText = true;
            oCloneCellFormat.Alignment = oAlignment;

           
            oCellFormats.Append(oCloneCellFormat);

            workbookPart.WorkbookStylesPart.Stylesheet.CellFormats = oCellFormats;

            OpenXmlAttribute attStyle = new OpenXmlAttribute();

            attStyle.LocalName = "s";
            // Counted on the extended collection, so the value is the position of the format just
            // appended.
            attStyle.Value = (oCellFormats.Count() - 1).ToString();

            cell.SetAttribute(attStyle);
            workbookPart.Workbook.Save();                          
        }

        /// <summary>
        /// Get HTML Format Cell
        /// </summary>
        /// <param name="spreadSheet"></param>
        /// <param name="sheetId"></param>
        /// <param name="cell"></param>
        /// <param name="displayValue"></param>
        /// <param name="paragraphId"></param>
        /// <param name="ColSpan"></param>
        /// <param name="RowSpan"></param>
        /// <param name="formulaCell"></param>
        /// <param name="formulaValue"></param>
        /// <param name="IsCellHidden"></param>
        /// <param name="IsShowGridlines"></param>
        /// <param name="dictCellStyle"></param>
        /// <returns></returns>
        public static string GetHTMLFormatCell( SpreadsheetDocument spreadSheet, string sheetId, Cell cell, string displayValue, string paragraphId,
            ref int ColSpan, int RowSpan, bool formulaCell, string formulaValue, bool IsCellHidden, bool IsShowGridlines, Dictionary<string, string> dictCellStyle)
        {
            // Renders one cell as a td element holding the display value: the id is the paragraph
            // id, the class comes from RenderDataCellClass with a [tara-css] placeholder, then
            // come optional colspan and rowspan and a title attribute. All CSS for the cell is
            // gathered into one declaration string, which is the dictCellStyle key; its class id
            // replaces the placeholder, so cells styled alike share one class.
            StringBuilder strBuilderCellHTML = new StringBuilder();
            StringBuilder stringBuilderText = new StringBuilder();
            StringBuilder strBuilderCellJS = new StringBuilder();

            Stylesheet styleSheet = GetExcelStylesheet(spreadSheet);

            // A cell element with no attributes at all, not even r or s, comes back as the bare
            // display value without a td, because both builders stay empty.
            if (cell.HasAttributes)
            {

                // Any exception in the steps below switches to GetHTMLFormatDefaultCell.
                try
                {
                    // GetCellFormat may return null. The resulting exception on its first use is
                    // caught below, and the default renderer takes over.
                    CellFormat cellFormat = GetCellFormat(spreadSheet.WorkbookPart, cell);
                    Font cellFont = GetCellFont(styleSheet, cellFormat);

                    bool IsApplyCellAlignment = false;
                    bool IsApplyVerticalCellAlignment = false;

                    strBuilderCellHTML.Append("\n<td").Append(" id=\"").Append(paragraphId).Append("\" ").
                            Append(RenderDataCellClass(IsShowGridlines,IsCellHidden,true));

                    // Colspan is written for any positive value. Rowspan needs more than 1, since
                    // a span of 1 has no effect in HTML.
                    if (ColSpan > 0)
                    {
                        strBuilderCellHTML.Append(" colspan=\"").Append(ColSpan.ToString()).Append("\"");
                    }


                    if (RowSpan > 1)
                    {
                        strBuilderCellHTML.Append(" rowspan=\"").Append(RowSpan.ToString()).Append("\"");
                    }


                    if (cellFormat.ApplyAlignment != null)
                    {
                        stringBuilderText.Append(GetCellHorizontalAlignment(cellFormat,ref IsApplyCellAlignment));
                    }

                    // When the format sets no horizontal alignment, the default follows the value
                    // type: booleans are centred, numbers and dates go right, and everything else
                    // goes left.
                    if (IsApplyCellAlignment == false)
                    {
                        //Center Align
                        if (IsCellBoolean(cell))
                            stringBuilderText.Append("text-align:center;");
                        //Right Align
                        else if (IsCellNumber(cell, spreadSheet.WorkbookPart, displayValue))
                            stringBuilderText.Append("text-align:right;");
                        //Right Align
                        else if (IsCellDateTime(cell, spreadSheet.WorkbookPart))
                            stringBuilderText.Append("text-align:right;");
                        //Left Align
                        else
                            stringBuilderText.Append("text-align:left;");
                    }

                    // Vertical alignment and indentation are examined only when applyAlignment is
                    // present on the format.
                    if (cellFormat.ApplyAlignment != null)
                    {
                        stringBuilderText.Append(GetCellVerticalAlignment(cellFormat, ref IsApplyVerticalCellAlignment));
                    }

                    if (cellFormat.ApplyAlignment != null)
                    {
                        string strCellIndentation = GetCellIndentation(cellFormat);
                        stringBuilderText.Append(strCellIndentation);
                    }


                    // Every side is handled the same way and needs both a style and a colour
                    // element. The colour is taken as RGB without its alpha byte, as a standard
                    // indexed colour, or as a tinted or plain theme colour. If none applies, the
                    // workbook's own indexed palette is tried, and black is the last resort.
                    if (cellFormat.BorderId != null)
                    {
                        Borders borders = styleSheet.Borders;
                        // borderId is a position in the borders list.
                        Border border = (Border)borders.ChildElements[int.Parse(cellFormat.BorderId.ToString())];

                        if (border.LeftBorder != null && border.LeftBorder.Style != null && border.LeftBorder.Color != null)
                        {
                            string strLeftBorderStyle = string.Empty;


                            if (border.LeftBorder.Color.Rgb != null)
                            {

                                strLeftBorderStyle = "border-left: " + GetBorderStyleFormat(border.LeftBorder.Style) + " " + GetBorderWidthFormat(border.LeftBorder.Style) + " #" + border.LeftBorder.Color.Rgb.Value.Substring(2) + ";";

                            }
                            else if (border.LeftBorder.Color.Indexed != null)
                            {
                                string strColorIndex = GetStandardColorByIndex(border.LeftBorder.Color.Indexed.Value);
                                strLeftBorderStyle = "border-left: " + GetBorderStyleFormat(border.LeftBorder.Style) + " " + GetBorderWidthFormat(border.LeftBorder.Style) + " #" + strColorIndex.Substring(2) + ";";
                            }
                            else if (border.LeftBorder.Color.Theme != null)
                            {
                                int ColorIndex = Convert.ToInt32(border.LeftBorder.Color.Theme.Value);

                                if (border.LeftBorder.Color.Tint != null)
                                {
                                    string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                    double Tint = border.LeftBorder.Color.Tint.Value;
                                    string strHexColor = HexColorWithTint(strHexColorThemeColor, Tint);
                                    strLeftBorderStyle = "border-left: " + GetBorderStyleFormat(border.LeftBorder.Style) + " " + GetBorderWidthFormat(border.LeftBorder.Style) + " " + strHexColor + ";";
                                }
                                else
                                {
                                    string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                    strLeftBorderStyle = "border-left: " + GetBorderStyleFormat(border.LeftBorder.Style) + " " + GetBorderWidthFormat(border.LeftBorder.Style) + " " + strHexColorThemeColor + ";";
                                }

                            }

                            if (strLeftBorderStyle == string.Empty)
                            {
                                Colors colors = styleSheet.Colors;

                                if (colors != null)
                                {
                                    DocumentFormat.OpenXml.Spreadsheet.RgbColor RGBColor = (DocumentFormat.OpenXml.Spreadsheet.RgbColor)colors.IndexedColors.ChildElements[int.Parse(((UInt32)(border.LeftBorder.Color.Indexed - 1)).ToString())];

                                    strLeftBorderStyle = "border-left: " + GetBorderStyleFormat(border.LeftBorder.Style) + " " + GetBorderWidthFormat(border.LeftBorder.Style) + " #" + RGBColor.Rgb.Value.Substring(2) + ";";
                                }

                            }

                            // Black is the final fallback, so any side that has both a style and a
                            // colour always produces a declaration.
                            if (strLeftBorderStyle == string.Empty)
                            {
                                strLeftBorderStyle = "border-left: " + GetBorderStyleFormat(border.LeftBorder.Style) + " " + GetBorderWidthFormat(border.LeftBorder.Style) + " #000000;";
                            }

                            if (strLeftBorderStyle != string.Empty)
                                stringBuilderText.Append(strLeftBorderStyle);
                        }

                        if (border.RightBorder != null && border.RightBorder.Style != null && border.RightBorder.Color != null)
                        {
                            string strRightBorderStyle = string.Empty;


                            if (border.RightBorder.Color.Rgb != null)
                            {

                                strRightBorderStyle = "border-right: " + GetBorderStyleFormat(border.RightBorder.Style) + " " + GetBorderWidthFormat(border.RightBorder.Style) + " #" + border.RightBorder.Color.Rgb.Value.Substring(2) + ";";

                            }
                            else if (border.RightBorder.Color.Indexed != null)
                            {
                                string strColorIndex = GetStandardColorByIndex(border.RightBorder.Color.Indexed.Value);
                                strRightBorderStyle = "border-right: " + GetBorderStyleFormat(border.RightBorder.Style) + " " + GetBorderWidthFormat(border.RightBorder.Style) + " #" + strColorIndex.Substring(2) + ";";
                            }
                            else if (border.RightBorder.Color.Theme != null)
                            {
                                int ColorIndex = Convert.ToInt32(border.RightBorder.Color.Theme.Value);

                                if (border.RightBorder.Color.Tint != null)
                                {
                                    string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                    double Tint = border.RightBorder.Color.Tint.Value;
                                    string strHexColor = HexColorWithTint(strHexColorThemeColor, Tint);
                                    strRightBorderStyle = "border-right: " + GetBorderStyleFormat(border.RightBorder.Style) + " " + GetBorderWidthFormat(border.RightBorder.Style) + " " + strHexColor + ";";
                                }
                                else
                                {
                                    string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                    strRightBorderStyle = "border-right: " + GetBorderStyleFormat(border.RightBorder.Style) + " " + GetBorderWidthFormat(border.RightBorder.Style) + " " + strHexColorThemeColor + ";";
                                }

                            }

                            if (strRightBorderStyle == string.Empty)
                            {
                                Colors colors = styleSheet.Colors;

                                if (colors != null)
                                {
                                    DocumentFormat.OpenXml.Spreadsheet.RgbColor RGBColor = (DocumentFormat.OpenXml.Spreadsheet.RgbColor)colors.IndexedColors.ChildElements[int.Parse(((UInt32)(border.RightBorder.Color.Indexed - 1)).ToString())];

                                    strRightBorderStyle = "border-right: " + GetBorderStyleFormat(border.RightBorder.Style) + " " + GetBorderWidthFormat(border.RightBorder.Style) + " #" + RGBColor.Rgb.Value.Substring(2) + ";";
                                }

                            }

                            if (strRightBorderStyle == string.Empty)
                            {
                                strRightBorderStyle = "border-right: " + GetBorderStyleFormat(border.RightBorder.Style) + " " + GetBorderWidthFormat(border.RightBorder.Style) + " #000000;";
                            }

                            if (strRightBorderStyle != string.Empty)
                                stringBuilderText.Append(strRightBorderStyle);
                        }

                        if (border.TopBorder != null && border.TopBorder.Style != null && border.TopBorder.Color != null)
                        {
                            string strTopBorderStyle = string.Empty;


                            if (border.TopBorder.Color.Rgb != null)
                            {

                                strTopBorderStyle = "border-top: " + GetBorderStyleFormat(border.TopBorder.Style) + " " + GetBorderWidthFormat(border.TopBorder.Style) + " #" + border.TopBorder.Color.Rgb.Value.Substring(2) + ";";

                            }
                            else if (border.TopBorder.Color.Indexed != null)
                            {
                                string strColorIndex = GetStandardColorByIndex(border.TopBorder.Color.Indexed.Value);
                                strTopBorderStyle = "border-top: " + GetBorderStyleFormat(border.TopBorder.Style) + " " + GetBorderWidthFormat(border.TopBorder.Style) + " #" + strColorIndex.Substring(2) + ";";
                            }
                            else if (border.TopBorder.Color.Theme != null)
                            {
                                int ColorIndex = Convert.ToInt32(border.TopBorder.Color.Theme.Value);

                                if (border.TopBorder.Color.Tint != null)
                                {
                                    string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                    double Tint = border.TopBorder.Color.Tint.Value;
                                    string strHexColor = HexColorWithTint(strHexColorThemeColor, Tint);
                                    strTopBorderStyle = "border-top: " + GetBorderStyleFormat(border.TopBorder.Style) + " " + GetBorderWidthFormat(border.TopBorder.Style) + " " + strHexColor + ";";
                                }
                                else
                                {
                                    string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                    strTopBorderStyle = "border-top: " + GetBorderStyleFormat(border.TopBorder.Style) + " " + GetBorderWidthFormat(border.TopBorder.Style) + " " + strHexColorThemeColor + ";";
                                }

                            }

                            if (strTopBorderStyle == string.Empty)
                            {
                                Colors colors = styleSheet.Colors;

                                if (colors != null)
                                {
                                    DocumentFormat.OpenXml.Spreadsheet.RgbColor RGBColor = (DocumentFormat.OpenXml.Spreadsheet.RgbColor)colors.IndexedColors.ChildElements[int.Parse(((UInt32)(border.TopBorder.Color.Indexed - 1)).ToString())];

                                    strTopBorderStyle = "border-top: " + GetBorderStyleFormat(border.TopBorder.Style) + " " + GetBorderWidthFormat(border.TopBorder.Style) + " #" + RGBColor.Rgb.Value.Substring(2) + ";";
                                }

                            }

                            if (strTopBorderStyle == string.Empty)
                            {
                                strTopBorderStyle = "border-top: " + GetBorderStyleFormat(border.TopBorder.Style) + " " + GetBorderWidthFormat(border.TopBorder.Style) + " #000000;";
                            }

                            if (strTopBorderStyle != string.Empty)
                                stringBuilderText.Append(strTopBorderStyle);
                        }

                        if (border.BottomBorder != null && border.BottomBorder.Style != null && border.BottomBorder.Color != null)
                        {
                            string strBottomBorderStyle = string.Empty;


                            if (border.BottomBorder.Color.Rgb != null)
                            {

                                strBottomBorderStyle = "border-bottom: " + GetBorderStyleFormat(border.BottomBorder.Style) + " " + GetBorderWidthFormat(border.BottomBorder.Style) + " #" + border.BottomBorder.Color.Rgb.Value.Substring(2) + ";";

                            }
                            else if (border.BottomBorder.Color.Indexed != null)
                            {
                                string strColorIndex = GetStandardColorByIndex(border.BottomBorder.Color.Indexed.Value);
                                strBottomBorderStyle = "border-bottom: " + GetBorderStyleFormat(border.BottomBorder.Style) + " " + GetBorderWidthFormat(border.BottomBorder.Style) + " #" + strColorIndex.Substring(2) + ";";
                            }
                            else if (border.BottomBorder.Color.Theme != null)
                            {
                                int ColorIndex = Convert.ToInt32(border.BottomBorder.Color.Theme.Value);

                                if (border.BottomBorder.Color.Tint != null)
                                {
                                    string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                    double Tint = border.BottomBorder.Color.Tint.Value;
                                    string strHexColor = HexColorWithTint(strHexColorThemeColor, Tint);
                                    strBottomBorderStyle = "border-bottom: " + GetBorderStyleFormat(border.BottomBorder.Style) + " " + GetBorderWidthFormat(border.BottomBorder.Style) + " " + strHexColor + ";";
                                }
                                else
                                {
                                    string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                    strBottomBorderStyle = "border-bottom: " + GetBorderStyleFormat(border.BottomBorder.Style) + " " + GetBorderWidthFormat(border.BottomBorder.Style) + " " + strHexColorThemeColor + ";";
                                }

                            }

                            if (strBottomBorderStyle == string.Empty)
                            {
                                Colors colors = styleSheet.Colors;

                                if (colors != null)
                                {
                                    DocumentFormat.OpenXml.Spreadsheet.RgbColor RGBColor = (DocumentFormat.OpenXml.Spreadsheet.RgbColor)colors.IndexedColors.ChildElements[int.Parse(((UInt32)(border.BottomBorder.Color.Indexed - 1)).ToString())];

                                    strBottomBorderStyle = "border-bottom: " + GetBorderStyleFormat(border.BottomBorder.Style) + " " + GetBorderWidthFormat(border.BottomBorder.Style) + " #" + RGBColor.Rgb.Value.Substring(2) + ";";
                                }

                            }

                            if (strBottomBorderStyle == string.Empty)
                            {
                                strBottomBorderStyle = "border-bottom: " + GetBorderStyleFormat(border.BottomBorder.Style) + " " + GetBorderWidthFormat(border.BottomBorder.Style) + " #000000;";
                            }

                            if (strBottomBorderStyle != string.Empty)
                                stringBuilderText.Append(strBottomBorderStyle);
                        }
                    }


                    // Family and size come from the cell's own font entry. The family name is
                    // HTML-encoded because it ends up inside a style attribute.
                    stringBuilderText.Append("font-family:").Append(HttpUtility.HtmlEncode((string)cellFont.FontName.Val)).Append(";");
                    stringBuilderText.Append("font-size:").Append(cellFont.FontSize.Val.InnerText).Append("pt").Append(";");

                    // The font colour follows the same RGB, standard index and theme order as the
                    // fill. A colour element with none of the three writes nothing.
                    if (cellFont.Color != null)
                    {
                        string strFontColor = string.Empty;

                        //Rgb Color Type
                        //Format: AARRGGBB
                        if (cellFont.Color.Rgb != null)
                        {
                            strFontColor = "color: #" + cellFont.Color.Rgb.Value.Substring(2) + ";";
                        }
                        //Indexed Color Type
                        else if (cellFont.Color.Indexed != null)
                        {
                            string strColorIndex = GetStandardColorByIndex(cellFont.Color.Indexed);
                            strFontColor = "color: #" + strColorIndex.Substring(2) + ";";
                        }
                        //Theme Color Type
                        else if (cellFont.Color.Theme != null)
                        {
                            int ColorIndex = Convert.ToInt32(cellFont.Color.Theme.Value);

                            if (cellFont.Color.Tint != null)
                            {
                                string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                double Tint = cellFont.Color.Tint.Value;
                                string strHexColor = HexColorWithTint(strHexColorThemeColor, Tint);
                                strFontColor = "color: " + strHexColor + ";";
                            }
                            else
                            {
                                string strHexColorThemeColor = GetHexColorFromThemeColorScheme(spreadSheet, ColorIndex);
                                strFontColor = "color: " + strHexColorThemeColor + ";";
                            }

                        }

                        if (strFontColor != string.Empty)
                        {
                            stringBuilderText.Append(strFontColor);
                        }

                    }


                    // The fill declaration comes from GetBackgroundColor and is left out when the
                    // pattern is none.
                    if (cellFormat.FillId != null)
                    {
                        string strBackgroundColor = GetBackgroundColor(spreadSheet, ref styleSheet, Convert.ToInt32(cellFormat.FillId.Value));
                        if (strBackgroundColor != string.Empty)
                            stringBuilderText.Append(strBackgroundColor);
                    }

                    if (cellFont.Color != null)
                    {
                        if (cellFont.Color.Theme != null)
                        {
                            ThemePart themePart = spreadSheet.WorkbookPart.ThemePart;
                            DocumentFormat.OpenXml.Drawing.ThemeElements themeElements = themePart.Theme.ThemeElements;
                            DocumentFormat.OpenXml.Drawing.ColorScheme colorScheme = (DocumentFormat.OpenXml.Drawing.ColorScheme)themeElements.ChildElements[0];
                        }
                    }



                    // Hidden cells get only italic, in place of weight, italic and decoration, and
                    // later show the hidden marker instead of their value. Their style string
                    // differs from that of a visible cell, so it gets its own class.
                    if (IsCellHidden == false)
                    {
                        stringBuilderText.Append(" font-weight:").Append(cellFont.Bold != null ? "bold" : "normal").Append(";");
                        stringBuilderText.Append(cellFont.Italic != null ? " font-style:italic;" : "");
                        string strTextDecorationStyle = RenderTextDecorationStyle(displayValue, cellFont);
                        stringBuilderText.Append(strTextDecorationStyle);
                    }
                    else
                    {
                        stringBuilderText.Append(" font-style:italic;");
                    }

                    // The full declaration text is the key. A string seen for the first time gets
                    // "x" plus the count plus one, for example x7 when six styles exist, and that
                    // id replaces [tara-css] in the class attribute built above.
                    string strCellStyleId = null;

                    dictCellStyle.TryGetValue(stringBuilderText.ToString(), out strCellStyleId);
                    if (strCellStyleId == null || strCellStyleId == string.Empty)
                    {
                        string strNewCellStyleId = "x" + (dictCellStyle.Count + 1).ToString();
                        dictCellStyle.Add(stringBuilderText.ToString(), strNewCellStyleId);

                        strBuilderCellHTML.Replace("[tara-css]", strNewCellStyleId);
                    }
                    else
                    {
                        strBuilderCellHTML.Replace("[tara-css]", strCellStyleId);
                    }

                    // The title shows the cell reference, and also the formula for a visible
                    // formula cell.
                    strBuilderCellHTML.Append(RenderCellTitle(IsCellHidden,formulaCell, cell.CellReference,formulaValue)); 

                    strBuilderCellHTML.Append(">\n");


                    strBuilderCellJS.Append("\n</td>");


                    // The value is replaced only after the markup has been built, so the hidden
                    // marker is never used as part of a style key.
                    if (IsCellHidden)
                    {
                        displayValue = RenderHiddenCell();
                    }

                }
                catch (Exception)
                {
                    // The fallback receives the same ColSpan by reference and the same dictionary,
                    // so its style takes part in the same class numbering.
                    return GetHTMLFormatDefaultCell(spreadSheet, sheetId, displayValue, cell.CellReference, paragraphId, ref ColSpan, RowSpan, formulaCell, formulaValue, IsCellHidden, IsShowGridlines, dictCellStyle);

                }
            }


            return strBuilderCellHTML.ToString() + displayValue + strBuilderCellJS.ToString();
        }

        /// <summary>
        /// Get HTML Format Default Cell
        /// </summary>
        /// <param name="spreadSheet"></param>
        /// <param name="sheetId"></param>
        /// <param name="displayValue"></param>
        /// <param name="CellReference"></param>
        /// <param name="paragraphId"></param>
        /// <param name="ColSpan"></param>
        /// <param name="RowSpan"></param>
        /// <param name="formulaCell"></param>
        /// <param name="formulaValue"></param>
        /// <param name="IsCellHidden"></param>
        /// <param name="IsShowGridlines"></param>
        /// <param name="dictCellStyle"></param>
        /// <returns></returns>
        private static string GetHTMLFormatDefaultCell( SpreadsheetDocument spreadSheet, string sheetId, string displayValue,
                string CellReference, string paragraphId, ref int ColSpan, int RowSpan, bool formulaCell, string formulaValue, bool IsCellHidden, bool IsShowGridlines, Dictionary<string, string> dictCellStyle)
        {
            // Simpler rendering used when the full renderer throws. It uses the first font in the
            // stylesheet instead of the cell's own, aligns by whether displayValue looks numeric,
            // always aligns to the bottom, and leaves out borders, fills, theme colours and
            // indentation. Classes are shared through dictCellStyle as in GetHTMLFormatCell.
            StringBuilder strBuilderCellHTML = new StringBuilder();
            StringBuilder stringBuilderText = new StringBuilder();
            StringBuilder strBuilderCellJS = new StringBuilder();

            Stylesheet styleSheet = GetExcelStylesheet(spreadSheet);
            SharedStringTablePart sharedStringTablePart = GetExcelSharedStringTablePart(spreadSheet);
                

                try
                {

                    Fonts fonts = styleSheet.Fonts;

                    Font cellFont = (Font)fonts.ChildElements[0];

                    strBuilderCellHTML.Append("\n<td").Append(" id=\"").Append(paragraphId).Append("\" " + RenderDataCellClass(IsShowGridlines, IsCellHidden,true));

                    if (ColSpan > 0)
                    {
                        strBuilderCellHTML.Append(" colspan=\"").Append(ColSpan.ToString()).Append("\"");
                    }

                    // Unlike GetHTMLFormatCell, this writes a rowspan of 1 as well.
                    if (RowSpan > 0)
                    {
                        strBuilderCellHTML.Append(" rowspan=\"").Append(RowSpan.ToString()).Append("\"");
                    }

                    // Only the display text decides alignment here; the cell's type and format are
                    // not consulted.
                    if (Selnomex.Tara.Common.Utils.IsNumber(displayValue)) //Right Align
                        stringBuilderText.Append("text-align:right;vertical-align:bottom;");
                    else //Left Align
                        stringBuilderText.Append("text-align:left;vertical-align:bottom;");

                if (IsCellHidden == false)
                {
                    stringBuilderText.Append("font-family:").Append(HttpUtility.HtmlEncode((string)cellFont.FontName.Val)).Append(";");
                    stringBuilderText.Append(" font-size:").Append(cellFont.FontSize.Val.InnerText).Append("pt").Append(";");
                    // Only an RGB font colour is used here. Indexed and theme colours are left
                    // out.
                    if (cellFont.Color != null && cellFont.Color.Rgb != null)
                    {
                        stringBuilderText.Append(" color: #").Append(cellFont.Color.Rgb.Value.Substring(2)).Append(";");
                    }
                    stringBuilderText.Append(" font-weight:").Append(cellFont.Bold != null ? "bold" : "normal").Append(";");
                    // font-style is always written, with an empty value for a non-italic font.
                    stringBuilderText.Append(" font-style:").Append(cellFont.Italic != null ? "italic" : "").Append(";");
                    string strTextDecorationStyle = RenderTextDecorationStyle(displayValue, cellFont);
                    stringBuilderText.Append(strTextDecorationStyle);
                }
                else
                {
                    stringBuilderText.Append(" font-style:italic;");
                }

                    string strCellStyleId = null;

                    dictCellStyle.TryGetValue(stringBuilderText.ToString(), out strCellStyleId);
                    if (strCellStyleId == null || strCellStyleId == string.Empty)
                    {
                        string strNewCellStyleId = "x" + (dictCellStyle.Count + 1).ToString();
                        dictCellStyle.Add(stringBuilderText.ToString(), strNewCellStyleId);

                        strBuilderCellHTML.Replace("[tara-css]", strNewCellStyleId);
                    }
                    else
                    {
                        strBuilderCellHTML.Replace("[tara-css]", strCellStyleId);
                    }

                    strBuilderCellHTML.Append(RenderCellTitle(IsCellHidden,formulaCell, CellReference,formulaValue)); 

                    strBuilderCellHTML.Append(">\n");


                    strBuilderCellJS.Append("\n</td>");
                }
                catch (Exception)
                {

                    // If this renderer also throws, the caller gets the bare value, or the hidden
                    // marker, with no td around it.
                    if (IsCellHidden)
                    {
                        displayValue = RenderHiddenCell();
                    }

                    return displayValue;
                }
            
            if (IsCellHidden)
            {
                displayValue = RenderHiddenCell();
            }

            return strBuilderCellHTML.ToString() + displayValue + strBuilderCellJS.ToString();
        }

        /// <summary>
        /// Get Hex Color From Theme ColorScheme
        /// </summary>
        /// <param name="spreadSheet"></param>
        /// <param name="ThemeId"></param>
        /// <returns></returns>
        private static string GetHexColorFromThemeColorScheme(SpreadsheetDocument spreadSheet, int ThemeId)
        {
            // Maps a theme colour index to the workbook theme's colour scheme: 0 light 1, 1 dark
            // 1, 2 light 2, 3 dark 2, and 4 to 9 accents 1 to 6. Each gives "#" followed by the
            // scheme's hex value, or for a system colour its lastClr value. A missing theme part,
            // an index outside 0 to 9, or an entry with neither value gives an empty string.
            if (spreadSheet.WorkbookPart == null)
                return string.Empty;

            if (spreadSheet.WorkbookPart.ThemePart == null)
                return string.Empty;

            if (spreadSheet.WorkbookPart.ThemePart.Theme == null)
                return string.Empty;

            if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements == null)
                return string.Empty;

            if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme != null)
            {
                // The first four indexes follow the light, dark, light, dark order of spreadsheet
                // theme indexes, which is not the order of those elements inside the scheme.
                if (ThemeId == 0)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Light1Color.RgbColorModelHex != null)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Light1Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Light1Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Light1Color.SystemColor.LastColor.Value;
                    }
                }
                else if (ThemeId == 1)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Dark1Color.RgbColorModelHex != null)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Dark1Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Dark1Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Dark1Color.SystemColor.LastColor.Value;
                    }
                }
                else if (ThemeId == 2)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Light2Color.RgbColorModelHex != null)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Light2Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Light2Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Light2Color.SystemColor.LastColor.Value;
                    }
                }
                else if (ThemeId == 3)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Dark2Color.RgbColorModelHex != null)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Dark2Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Dark2Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Dark2Color.SystemColor.LastColor.Value;
                    }

                }
                else if (ThemeId == 4)
                {
                    // For the accents the presence test is on the hex value itself rather than on
                    // the srgbClr element.
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent1Color.RgbColorModelHex.Val.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent1Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent1Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent1Color.SystemColor.LastColor.Value;
                    }

                }
                else if (ThemeId == 5)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent2Color.RgbColorModelHex.Val.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent2Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent2Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent2Color.SystemColor.LastColor.Value;
                    }
                }
                else if (ThemeId == 6)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent3Color.RgbColorModelHex.Val.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent3Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent3Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent3Color.SystemColor.LastColor.Value;
                    }

                }
                else if (ThemeId == 7)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent4Color.RgbColorModelHex.Val.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent4Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent4Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent4Color.SystemColor.LastColor.Value;
                    }
                }
                else if (ThemeId == 8)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent5Color.RgbColorModelHex.Val.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent5Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent5Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent5Color.SystemColor.LastColor.Value;
                    }
                }
                else if (ThemeId == 9)
                {
                    if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent6Color.RgbColorModelHex.Val.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent6Color.RgbColorModelHex.Val;
                    }
                    else if (spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent6Color.SystemColor.LastColor.HasValue)
                    {
                        return "#" + spreadSheet.WorkbookPart.ThemePart.Theme.ThemeElements.ColorScheme.Accent6Color.SystemColor.LastColor.Value;
                    }
                }
            }


            return string.Empty;
        }

        /// <summary>
        /// Converts a serial day number in the 1900 date system to a DateTime. Serial 0, within
        /// 0.01, is read as 1 January 1900. From 61 on, the serial equals the OLE automation date.
        /// </summary>
        public static DateTime JulianToDateTime(double JulianDate)
        {
            if (Math.Abs(JulianDate) < 0.01)
            {
                return new DateTime(1900, 1, 1);
            }

            // Before March 1900, OLE dates and the 1900 system are one day apart, so one day is
            // added: serial 1 becomes FromOADate(2), which is 1 January 1900.
            if (JulianDate < 60)
            {
                return DateTime.FromOADate(JulianDate + 1);
            }
            else if (Math.Abs(JulianDate - 60) < 0.01)
            {
                // Serial 60 is the 1900 system's nonexistent 29 February. It is returned as 28
                // February, the same day serial 59 gives.
                return new DateTime(1900, 2, 28);
            }
            else
            {
                return DateTime.FromOADate(JulianDate);
            }
        }

        /// <summary>
        /// Reverse mapping. Exactly midnight on 1 January 1900 is 0, other times up to 28 February
        /// 1900 are the OLE date minus one, and later values are the OLE date unchanged. Example:
        /// noon on 2 January 1900 is OLE 3.5 and is stored as 2.5; 1 March 1900 stays 61.
        /// </summary>
        public static double DateTimeToJulian(DateTime dateTime)
        {
            if (dateTime == new DateTime(1900, 1, 1))
            {
                return 0.0;
            }

            if (dateTime <= new DateTime(1900, 2, 28))
            {
                return dateTime.ToOADate() - 1;
            }

            return dateTime.ToOADate();

        }

        /// <summary>
        /// Check if Number Format Id Is Datetime with Standard Defined Num Id. Reference: https://msdn.microsoft.com/es-es/library/documentformat.openxml.spreadsheet.numberingformat(v=office.14).aspx
        /// </summary>
        /// <param name="NumberFormatId"></param>
        /// <returns></returns>
        public static bool IsStandardDateTimeNumberFormatId(int NumberFormatId)
        {
            // Built-in format ids treated as date or time: 14 to 22 and 45 to 47. Custom ids are
            // not covered here; callers test them with IsFormatCodeContainsDateTimeFormat.
            if(NumberFormatId >= 14 && NumberFormatId <=22)
            {
                return true;
            }
            else if(NumberFormatId >= 45 && NumberFormatId <= 47)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// Check if Number Format Id Is Number with Standard Defined Num Id. Reference: https://msdn.microsoft.com/en-us/library/documentformat.openxml.spreadsheet.numberingformat(v=office.14).aspx
        /// </summary>
        /// <param name="NumberFormatId"></param>
        /// <returns></returns>
        public static bool IsStandardNumberNumberFormatId(int NumberFormatId)
        {


            // Built-in ids treated as numeric: 1 to 13, 37 to 40, 48 and 59 to 70. Id 0 and id 49
            // are in neither this set nor the date set, and callers handle them separately.
            if ((NumberFormatId >= 1 && NumberFormatId <= 13) || (NumberFormatId >= 37 && NumberFormatId <= 40) || (NumberFormatId == 48) || (NumberFormatId >= 59 && NumberFormatId <= 70))
            {
                return true;
            }          

            return false;
  
  
        }

        public static bool IsFormatCodeContainsDateTimeFormat(string FormatCode)
        {

            // A text test on the format code. Any lowercase y, m, d, h or s marks a date or time,
            // unless the code has a colour tag such as [Red] or [Color…], which always gives
            // false. Letters inside quoted literals count too, so 0 "days" passes, while an
            // upper-case code like "YYYY" does not. "yyyy-mm-dd" passes and "#,##0.00" does not.
            if (FormatCode.Contains("y") || FormatCode.Contains("m") || FormatCode.Contains("d") || FormatCode.Contains("h") || FormatCode.Contains("s"))
            {
                //Not support conditional formatting at the moment
                if (FormatCode.IndexOf("[BLACK]", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    FormatCode.IndexOf("[BLUE]", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    FormatCode.IndexOf("[CYAN]", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    FormatCode.IndexOf("[GREEN]", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    FormatCode.IndexOf("[MAGENTA]", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    FormatCode.IndexOf("[RED]", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    FormatCode.IndexOf("[WHITE]", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    FormatCode.IndexOf("[YELLOW]", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    FormatCode.IndexOf("[COLOR", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        public static string GetFormatCode(WorkbookPart workbookPart, int NumberFormatId)
        {
            // Finds the numFmt whose numFmtId attribute text equals the id and returns its
            // formatCode, or an empty string when none matches. NumberingFormats must exist;
            // IsCellDateTime and IsCellNumber check this before calling.
            var result = workbookPart.WorkbookStylesPart.Stylesheet.NumberingFormats.ChildElements
                                .Where(obj => obj.GetAttribute("numFmtId", null).Value == NumberFormatId.ToString());

            if (result.Count() > 0)
            {
                string formatCode = result.First().GetAttribute("formatCode", null).Value;

                return formatCode;
            }

            return string.Empty;
        }

        /// <summary>
        /// True only when the text parses under the culture and the result is on or after 1 January
        /// 1900, the start of the range that the serial conversions above handle.
        /// </summary>
        public static bool IsValidDateTime(string dateTime, CultureInfo CultureInfo)
        {
            DateTime result;

            // Determine whether the string can be converted to a valid date and time.
            if (DateTime.TryParse(dateTime, CultureInfo, DateTimeStyles.None, out result))
            {

                //Excel 2007 date time starts from 01/01/1900
                DateTime FromDT = new DateTime(1900, 1, 1);

                if (result >= FromDT)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Format : S[SheetId];R[Row];C[Column]
        /// Unique Reference number based on location of cell 
        /// </summary>
        /// <param name="SheetId"></param>
        /// <param name="TotalSheet"></param>
        /// <param name="CurrentRowIndex"></param>
        /// <param name="TotalRowIndex"></param>
        /// <param name="CurrentColumnIndex"></param>
        /// <param name="TotalColumnIndex"></param>
        /// <returns></returns>
        public static string GenerateParagraphId(string SheetId, int TotalSheet, int CurrentRowIndex, int TotalRowIndex, int CurrentColumnIndex, int TotalColumnIndex)
        {
            // Builds "S…;R…;C…" from the sheet relationship id and the row and column indexes,
            // each passed with its total to AddLeadingZeroes.
            // GetSheetRelationshipIdFromParagraphId, GetSheetIdFromParagraphId and
            // GetCellReferenceNameFromParagraphId take it apart again by splitting on ';'.
            string strSheetId = GenerateSheetId(SheetId, TotalSheet);
            string strRowIndex = GenerateRowId(CurrentRowIndex, TotalRowIndex);
            string strColIndex = GenerateColumnId(CurrentColumnIndex, TotalColumnIndex);
            return strSheetId + ";" + strRowIndex + ";" + strColIndex;
        }

        public static string GenerateSheetId(string SheetId, int TotalSheet)
        {
            // The relationship id loses its "rId" prefix and becomes a number: "rId3" gives 3. Any
            // other form makes Convert.ToInt32 throw a FormatException.
            var intSheetId = Convert.ToInt32(SheetId.Replace("rId", string.Empty));
            string strSheetId = "S" + Selnomex.Tara.Common.Utils.AddLeadingZeroes(intSheetId, TotalSheet);

            return strSheetId;
        }

        public static string GenerateRowId(int CurrentRowIndex, int TotalRowIndex)
        {
            string strRowIndex = "R" + Selnomex.Tara.Common.Utils.AddLeadingZeroes(CurrentRowIndex, TotalRowIndex);

            return strRowIndex;

        }

        public static string GenerateColumnId(int CurrentColumnIndex, int TotalColumnIndex)
        {
            string strColIndex = "C" + Selnomex.Tara.Common.Utils.AddLeadingZeroes(CurrentColumnIndex, TotalColumnIndex);

            return strColIndex;
        }

        public static string GetSheetRelationshipIdFromParagraphId(string ParagraphId)
        {
            string[] ParagraphIdArray = ParagraphId.Split(';');

            if (ParagraphIdArray.Length == 3)
            {
                // Reverses GenerateSheetId: "S03;R0005;C002" gives "rId3", the int conversion
                // dropping any leading zeros. An id that is not three segments gives an empty
                // string.
                return "rId" + Convert.ToInt32(ParagraphIdArray[0].ToString().Trim().Replace("S", string.Empty)).ToString();
            }

            return string.Empty;
        }

        public static string GetCellReferenceNameFromParagraphId(string ParagraphId)
        {
            string[] ParagraphIdArray = ParagraphId.Split(';');

            if (ParagraphIdArray.Length == 3)
            {
                string RowFormat = ParagraphIdArray[1];
                string ColumnFormat = ParagraphIdArray[2];

                // Every R and C letter is removed before parsing, so "R0005" and "C002" become 5
                // and 2, and the result is "B5".
                int RowIndex = Convert.ToInt32(RowFormat.Replace("R", string.Empty));
                int ColumnIndex = Convert.ToInt32(ColumnFormat.Replace("C", string.Empty));

                string CellColumnRef = colNumToName(ColumnIndex);

                return CellColumnRef + RowIndex.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Table of 66 entries keyed by indexed colour number, each eight hex characters of which
        /// callers drop the first two. The array is rebuilt on every call. Valid indexes run from 0
        /// to 65; a larger index is outside the array and throws IndexOutOfRangeException.
        /// </summary>
        private static string GetStandardColorByIndex(uint ColorIndex)
        {
            string[] StandardColorList = new string[66];
            StandardColorList[0] = "00000000"; //Black
            StandardColorList[1] = "00FFFFFF"; //White
            StandardColorList[2] = "00FF0000"; //Red
            StandardColorList[3] = "0000FF00"; //Bright Green
            StandardColorList[4] = "000000FF"; //Blue
            StandardColorList[5] = "00FFFF00"; //Yellow
            StandardColorList[6] = "00FF00FF"; //Pink
            StandardColorList[7] = "0000FFFF"; //Turquoise
            StandardColorList[8] = "00000000"; //Black
            StandardColorList[9] = "00FFFFFF"; //White
            StandardColorList[10] = "00FF0000"; //Red
            StandardColorList[11] = "0000FF00"; //Bright Green
            StandardColorList[12] = "000000FF"; //Blue
            StandardColorList[13] = "00FFFF00"; //Yellow
            StandardColorList[14] = "00FF00FF"; //Pink
            StandardColorList[15] = "0000FFFF"; //Turquoise
            StandardColorList[16] = "00800000"; //Dark Red
            StandardColorList[17] = "00008000"; //Green
            StandardColorList[18] = "00000080"; //Dark Blue
            StandardColorList[19] = "00808000"; //Dark Yellow
            StandardColorList[20] = "00800080"; //Violet
            StandardColorList[21] = "00008080"; //Teal
            StandardColorList[22] = "00C0C0C0"; //Grey
            StandardColorList[23] = "00808080"; //Grey
            StandardColorList[24] = "009999FF"; //Blue
            StandardColorList[25] = "00993366"; //Dark Pink
            StandardColorList[26] = "00FFFFCC"; //Light Yellow
            StandardColorList[27] = "00CCFFFF"; //Cyan
            StandardColorList[28] = "00660066"; //Purple
            StandardColorList[29] = "00FF8080"; //Light Red
            StandardColorList[30] = "000066CC"; //Light Blue
            StandardColorList[31] = "00CCCCFF"; //Pale Blue
            StandardColorList[32] = "00000080"; //Dark Blue
            StandardColorList[33] = "00FF00FF";  //Pink
            StandardColorList[34] = "00FFFF00";  //Yellow
            StandardColorList[35] = "0000FFFF";  //Cyan
            StandardColorList[36] = "00800080";  //Purple
            StandardColorList[37] = "00800000";  //Dark Red
            StandardColorList[38] = "00008080"; //Teal
            StandardColorList[39] = "000000FF";  //Blue
            StandardColorList[40] = "0000CCFF";  //Sky Blue
            StandardColorList[41] = "00CCFFFF"; //Light Turquoise
            StandardColorList[42] = "00CCFFCC"; //Light Green
            StandardColorList[43] = "00FFFF99"; //Light Yellow
            StandardColorList[44] = "0099CCFF"; //Pale Blue
            StandardColorList[45] = "00FF99CC"; //Rose
            StandardColorList[46] = "00CC99FF"; //Lavender
            StandardColorList[47] = "00FFCC99"; //Tan
            StandardColorList[48] = "003366FF"; //Light Blue
            StandardColorList[49] = "0033CCCC"; //Aqua
            StandardColorList[50] = "0099CC00"; //Lime
            StandardColorList[51] = "00FFCC00"; //Gold
            StandardColorList[52] = "00FF9900"; //Light Orange
            StandardColorList[53] = "00FF6600"; //Orange
            StandardColorList[54] = "00666699"; //Blue-Gray
            StandardColorList[55] = "00969696"; //Gray-40%
            StandardColorList[56] = "00003366"; //Dark Teal
            StandardColorList[57] = "00339966"; //Sea Green
            StandardColorList[58] = "00003300"; //Dark Green
            StandardColorList[59] = "00333300"; //Olive Green
            StandardColorList[60] = "00993300"; //Brown
            StandardColorList[61] = "00993366"; //Plum
            StandardColorList[62] = "00333399"; //Indigo
            StandardColorList[63] = "00333333"; //Gray-80%
            StandardColorList[64] = "00000000"; // Black, Text 1
            StandardColorList[65] = "00FFFFFF"; //White, Background 1

            if (StandardColorList[ColorIndex] != null)
            {
                return StandardColorList[ColorIndex];
            }
            else
            {
                return string.Empty;
            }


        }

        /// <summary>
        /// Create HexColor From Tint Value
        /// </summary>
        /// <param name="hexColor"></param>
        /// <param name="tintValue"></param>
        /// <returns></returns>
        public static string HexColorWithTint(String hexColor, Double tintValue)
        {
            // Applies a spreadsheet tint to a colour by changing only its lightness. The hex
            // colour is converted to HSL with RGBHSL.RGB_to_HSL, H, S, L and the tint are rounded
            // to two places, and the new lightness is converted back through HSL_to_RGB and
            // RGBToHex.
            String finalHexValue;



            System.Drawing.Color iColor = HexToRGB(hexColor);

            //Convert RGB color to HSL
            RGBHSL.HSL iColor1 = RGBHSL.RGB_to_HSL(iColor);
            iColor1.H = Math.Round(iColor1.H, 2);
            iColor1.S = Math.Round(iColor1.S, 2);
            iColor1.L = Math.Round(iColor1.L, 2);
            tintValue = Math.Round(tintValue, 2);

            double d;
            double newLumValue;

            // The code treats L as a fraction and scales it to 0 to 255. Convert.ToInt32 rounds
            // half to even, so an L of 0.5 becomes 128.
            int iLumOnScale = Convert.ToInt32(iColor1.L * 255);

            // A negative tint darkens: L times (1 + tint). With 128 and tint -0.25 that is 96, and
            // 96/255 rounds to 0.38.
            if (tintValue < 0)
            {
                newLumValue = iLumOnScale * (1 + tintValue);
                d = (Math.Round(newLumValue, 2)) / 255;
                iColor1.L = Math.Round(d, 2);
            }
            else
            {
                // A zero or positive tint lightens: L times (1 - tint) plus 255 - floor(255 × (1 -
                // tint)). With 128 and tint 0.5 that is 64 + (255 - 127) = 192, which is 0.75. A
                // tint of 0 gives 128 + 0, leaving L unchanged.
                newLumValue = iLumOnScale * (1 - tintValue) + (255 - Convert.ToInt32(Math.Floor(255 * (1 - tintValue))));
                d = (Math.Round(newLumValue, 2)) / 255;
                iColor1.L = Math.Round(d, 2);
            }

            iColor = RGBHSL.HSL_to_RGB(iColor1);
            finalHexValue = RGBToHex(iColor);

            return finalHexValue;
        }

        /// <summary>
        /// ColorTranslator.FromHtml parses "#RRGGBB" strings as well as HTML colour names.
        /// </summary>
        public static System.Drawing.Color HexToRGB(String hexColor)
        {
            return System.Drawing.ColorTranslator.FromHtml(hexColor);
        }

        /// <summary>
        /// ColorTranslator.ToHtml produces the HTML form of the colour, which the callers put
        /// straight into CSS.
        /// </summary>
        public static String RGBToHex(System.Drawing.Color color)
        {
            return System.Drawing.ColorTranslator.ToHtml(color);
        }

        /// <summary>
        /// Inline CSS width: 64 gives "width:64px;".
        /// </summary>
        public static string RenderWidthInPixel(int PixelValue)
        {
            return "width:" + PixelValue.ToString() + "px;";
        }

        /// <summary>
        /// Inline CSS height: 20 gives "height:20px;".
        /// </summary>
        public static string RenderHeightInPixel(int PixelValue)
        {
            return "height:" + PixelValue.ToString() + "px;";
        }

        /// <summary>
        /// Render Cell Title in the Cell Formula
        /// </summary>
        /// <param name="IsCellHidden"></param>
        /// <param name="formulaCell"></param>
        /// <param name="CellReference"></param>
        /// <param name="formulaValue"></param>
        /// <returns></returns>
        public static string RenderCellTitle(bool IsCellHidden, bool formulaCell, string CellReference, string formulaValue)
        {
            // Builds the title attribute for a td, starting with a space. The reference and
            // formula are HTML-encoded, and the formula appears only for visible formula cells, so
            // a hidden cell's formula is not shown. Example: "B2" with formula "SUM(A1:A3)" gives
            // title="Cell : B2 , Formula : SUM(A1:A3)".
            CellReference = HttpUtility.HtmlEncode(CellReference);

            if ((!IsCellHidden) & formulaCell)
            {
                formulaValue = HttpUtility.HtmlEncode(formulaValue);
               return " title=\"Cell : " + CellReference + " , Formula : " + formulaValue + "\"";
            }
            else
            {
                
                return " title=\"Cell : " + CellReference + "\"";
            }
           
        }

        /// <summary>
        /// Marker text shown in place of a hidden cell's value by both renderers and by
        /// RenderEmptyCellText.
        /// </summary>
        public static string RenderHiddenCell()
        {
            return "(Hidden)";
        }

        /// <summary>
        /// Content for a grid position with no cell element: the hidden marker when its row or
        /// column is hidden, otherwise a non-breaking space.
        /// </summary>
        public static string RenderEmptyCellText(int ColumnIndex, int RowIndex, ref List<ExcelHiddenColumn> lstExcelHiddenColumn, ref List<ExcelHiddenRow> lstExcelHiddenRow)
        {
            if (ExcelUtils.IsCellHidden(ColumnIndex, RowIndex, ref lstExcelHiddenColumn, ref lstExcelHiddenRow))
            {
                return RenderHiddenCell();
            }
            else
            {
                return "&nbsp;";
            }
        }

        /// <summary>
        /// Indent level times 20 pixels: level 3 gives "padding-left:60px;". Level 0 gives 0px.
        /// </summary>
        public static string RenderCellPaddingLeft(int IndentLevel)
        {

            int mulPadding = 20;

            int padding = mulPadding * IndentLevel;
            return "padding-left:" + padding.ToString() + "px;";
        }

        /// <summary>
        /// Right-hand twin of RenderCellPaddingLeft: level 3 gives "padding-right:60px;".
        /// </summary>
        public static string RenderCellPaddingRight(int IndentLevel)
        {

            int mulPadding = 20;

            int padding = mulPadding * IndentLevel;
            return "padding-right:" + padding.ToString() + "px;";
        }

        /// <summary>
        /// Builds text-decoration from the font's underline and strike elements, but only for real
        /// content; an empty value or the &amp;nbsp; placeholder gets none. Both elements give
        /// "text-decoration: underline line-through;", and one gives just its own value. A null
        /// font gives an empty string.
        /// </summary>
        public static string RenderTextDecorationStyle(string displayValue, Font oFont)
        {

            if (oFont == null)
                return string.Empty;

            string strText = string.Empty;

            // Only the presence of the underline element is checked; its val attribute is not
            // read.
            if (oFont.Underline != null)
            {
                if (displayValue != string.Empty && displayValue.Trim() != "&nbsp;")
                {
                    strText = " underline";
                }
            }

            if (oFont.Strike != null)
            {
                if (displayValue != string.Empty && displayValue.Trim() != "&nbsp;")
                {
                    strText = strText + " line-through";
                }
            }

            if (strText != string.Empty)
            {
                return "text-decoration:" + strText + ";";
            }
            else
            {
                return string.Empty;
            }
   
        }

        /// <summary>
        /// Builds the class attribute: base dc, then dcs with gridlines or dcsng without, ch for
        /// hidden cells, and a [tara-css] placeholder that the renderers replace with the style id.
        /// Example: gridlines on, visible, custom style gives class="dc dcs [tara-css]".
        /// </summary>
        public static string RenderDataCellClass(bool IsGridlines, bool IsCellHidden, bool IsContainsCustomCssStyle)
        {
            string strClass = "dc";

            if (IsGridlines)
                strClass = strClass + " dcs";
            else
                strClass = strClass + " dcsng";

            if (IsCellHidden == false)
            { }
            else
            {
                strClass = strClass + " ch";
            }

            if (IsContainsCustomCssStyle)
                strClass = "class=\"" + strClass + " [tara-css]\"";
            else
                strClass = "class=\"" + strClass + "\"";

            return strClass;
        }

        /// <summary>
        /// Localized text from the shared resource class. The resource lookup follows the current
        /// UI culture.
        /// </summary>
        public static string RenderNoFloatingObjectDisplay()
        {
            return Shared.App_GlobalResources.Shared.CommonResource34;
        }

        /// <summary>
        /// Localized label from the same shared resources, chosen by the current UI culture.
        /// </summary>
        public static string RenderSheetNameLabel()
        {
            return Shared.App_GlobalResources.Shared.CommonResource35;
        }

        /// <summary>
        /// Localized message from the same shared resources, chosen by the current UI culture.
        /// </summary>
        public static string RenderLoadingMessage()
        {
            return Shared.App_GlobalResources.Shared.CommonResource36;
        }

        /// <summary>
        /// Creates a new CultureInfo on each call from the name passed down to ExtractValue. An
        /// unknown name throws CultureNotFoundException.
        /// </summary>
        public static CultureInfo GetCurrentCultureSettings(string CultureName)
        {
            return new CultureInfo(CultureName);
        }





        #region Parse Header and Footer
        public static string ParseHFPosition(string s)
        {
            return "";
        }

        /// <summary>
        /// Parse Header and Footer
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string ParseHFType(string s)
        {
            return "";

        }

        #endregion Parse Header and Footer



        #region Excel Class Section

        /// <summary>
        /// One link from a dependent cell to its master, recorded by ExtractFormulaReferenceCell
        /// and read by GetFormulaMasterCell. Those helpers set only the two cell-name fields.
        /// </summary>
        public class ExcelFormulaReferenceCell
        {

            /// <summary>
            /// Name of a cell inside a shared formula's range, for example "B3".
            /// </summary>
            public string CurrentCellName;
            /// <summary>
            /// The master cell whose shared formula covers CurrentCellName, for example "B2".
            /// </summary>
            public string MasterCellName;
            public string CurrentCellParagraphId;
            public string MasterCellParagraphId;
        }

        /// <summary>
        /// Record for one merge, built by PrePopulateMergeCells. GetColSpan and GetRowSpan find it
        /// through CellName.
        /// </summary>
        public class ExcelMergeCell
        {
            /// <summary>
            /// Top-left cell of the range, the only cell that carries the spans.
            /// </summary>
            public string CellName;
            /// <summary>
            /// The merge range exactly as written, for example "B2:D3".
            /// </summary>
            public string CellReference;
            /// <summary>
            /// Every covered cell except the top-left, comma-wrapped: ",B3,C2,C3,D2,D3," for B2:D3.
            /// </summary>
            public string CellReferenceName;
            /// <summary>
            /// Cells of the first column below the top-left plus interior cells, comma-wrapped:
            /// ",B3,C3,D3," for B2:D3.
            /// </summary>
            public string RowspanCellReferenceName;
            /// <summary>
            /// Cells of the first row right of the top-left plus interior cells, comma-wrapped:
            /// ",C2,C3,D2,D3," for B2:D3.
            /// </summary>
            public string ColspanCellReferenceName;
            /// <summary>
            /// Inclusive column count: B2:D3 gives 3.
            /// </summary>
            public int Colspan;
            /// <summary>
            /// Inclusive row count: B2:D3 gives 2.
            /// </summary>
            public int Rowspan;
        }

        /// <summary>
        /// One entry per hidden column. A hidden col range of several columns yields one instance
        /// for each.
        /// </summary>
        public class ExcelHiddenColumn
        {
            /// <summary>
            /// One-based column number, the same numbering that GetColumnIndexViaCellReference
            /// returns.
            /// </summary>
            public int Column;
        }

        public class ExcelHiddenRow
        {
            /// <summary>
            /// Row index as written in the row's r attribute.
            /// </summary>
            public int Row;
        }

        /// <summary>
        /// Input to GetCommentHeightSize. A label and text pair counts toward the height only when
        /// its label is non-empty.
        /// </summary>
        public class ExcelComment
        {
            public string CellName;
            /// <summary>
            /// The empty-string defaults keep the label tests false and the Length reads on the
            /// texts valid when a field is never set.
            /// </summary>
            public string ProposedChangesLabelText = string.Empty;
            public string ProposedChangesText = string.Empty;
            public string CommentLabelText = string.Empty;
            public string CommentText = string.Empty;
        }

        #endregion

        /// <summary>
        /// Formula classification written by ExtractValue and its helpers: MASTER for a shared
        /// formula that owns a range, REFERENCE for a cell inside a master's range, STANDALONE for
        /// an ordinary formula, and NONE otherwise.
        /// </summary>
        public enum ExcelFormulaType
        {
            NONE, //Default
            STANDALONE,
            MASTER,
            REFERENCE
        }

        /// <summary>
        /// Result of GetSheetType for a sheet's relationship type URI.
        /// </summary>
        public enum ExcelSheetType
        {
            UNKNOWN,
            WORKSHEET,
            CHARTSHEET
        }

    }


}
