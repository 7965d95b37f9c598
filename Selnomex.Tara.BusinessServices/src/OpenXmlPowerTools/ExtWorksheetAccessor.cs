/*
 * Builds and edits worksheets inside an open SpreadsheetDocument: sheets, cell values, rich text,
 * row heights, column widths, merged ranges and anchored pictures. Each edit starts from the
 * worksheet part looked up by name or index. Cell writers all end in AddValue, which builds a
 * fresh cell and places it in column order inside a row that GetRow finds or creates. The
 * rich-text and shared-string writers first run that path so the target cells exist, then change
 * their content or type. A second group walks word-processing elements and turns their runs into
 * spreadsheet runs, keeping a fixed subset of text and formatting.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Spreadsheet;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Selnomex.Tara.Common;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Path = System.IO.Path;
using System.Linq;
using Run = DocumentFormat.OpenXml.Spreadsheet.Run;
using RunProperties = DocumentFormat.OpenXml.Spreadsheet.RunProperties;
using Text = DocumentFormat.OpenXml.Spreadsheet.Text;
using Outline = DocumentFormat.OpenXml.Spreadsheet.Outline;
using Shadow = DocumentFormat.OpenXml.Spreadsheet.Shadow;
using Underline = DocumentFormat.OpenXml.Spreadsheet.Underline;
using UnderlineValues = DocumentFormat.OpenXml.Spreadsheet.UnderlineValues;
using Picture = DocumentFormat.OpenXml.Drawing.Spreadsheet.Picture;
using FromMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.FromMarker;
using BlipFill = DocumentFormat.OpenXml.Drawing.Spreadsheet.BlipFill;
using ShapeProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.ShapeProperties;
using NonVisualDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualDrawingProperties;
using NonVisualPictureProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualPictureProperties;
using NonVisualPictureDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualPictureDrawingProperties;

namespace OpenXmlPowerTools
{
    // Core Functions
    public class ExtWorksheetAccessor : WorksheetAccessor
    {
        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports with an underscore,
        /// one character at a time. The set comes from the platform, so the result can differ
        /// between operating systems. For example, '/' is in the set everywhere, so "Q1/Q2" becomes
        /// "Q1_Q2".
        /// </summary>
        public static string GenerateValidWorksheetName(string worksheetName)
        {
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                worksheetName = worksheetName.Replace(invalidChar.ToString(), "_");
            }

            return worksheetName;
        }

        /// <summary>
        /// Adds an empty worksheet under a cleaned, unique name and returns the name actually used.
        /// That name can differ from the one passed in, so callers must keep the return value for
        /// later lookups by name.
        /// </summary>
        public static string Add(SpreadsheetDocument spreadsheetDoc, string worksheetName)
        {
            worksheetName = GenerateValidWorksheetName(worksheetName);

            // Names are compared after invariant-culture lower-casing, so "Data" and "DATA" count
            // as the same sheet.
            Func<SpreadsheetDocument, string, bool> exists = (doc, name) => doc.WorkbookPart.Workbook.Descendants<Sheet>()
                .Any(s => s.Name.Value.ToLower(System.Globalization.CultureInfo.InvariantCulture) == name.ToLower(System.Globalization.CultureInfo.InvariantCulture));

            if (worksheetName.IsNullOrWhiteSpace())
                throw new ArgumentNullException("Worksheet name cannot be empty.");

            // A name longer than 31 characters, or one already taken, gets a numeric suffix. The
            // suffix is appended to the name from the previous pass, not to the name first given:
            // if "Sales" is taken the result is "Sales1", and if that is taken too, "Sales12".
            // Once a name is at 31 characters the suffix overwrites its end instead, so a
            // 40-character name becomes its first 30 characters plus "1", then those 30 plus "2".
            if (worksheetName.Length > 31 || exists(spreadsheetDoc, worksheetName))
            {
                int padding = 1;

                do
                {
                    int oldLength = padding.ToString().Length;

                    if (worksheetName.Length + oldLength > 31)
                        worksheetName = worksheetName.Substring(0, 31 - oldLength) + padding;
                    else
                        worksheetName = worksheetName + padding;

                    // The loop stops after trying suffix 99, and a name still taken then falls
                    // through to the check below.
                    padding++;

                } while (padding < 100 && exists(spreadsheetDoc, worksheetName));
            }

            // Only a name still in use after the suffix loop reaches this throw, and no part has
            // been created at that point.
            if (exists(spreadsheetDoc, worksheetName))
            {
                throw new ArgumentOutOfRangeException("Worksheet name is already exists.");
            }

            //Create Worksheet Part
            WorksheetPart worksheetPart = spreadsheetDoc.WorkbookPart.AddNewPart<WorksheetPart>();
            // The empty SheetData is needed because GetRow and SetColumnWidth look it up with
            // First, which throws when it is absent.
            worksheetPart.Worksheet = new Worksheet();
            worksheetPart.Worksheet.AppendChild(new SheetData());

            //Get sheet id: one above the highest in use, so it stays unique after a sheet is removed
            uint sheetId = spreadsheetDoc.WorkbookPart.Workbook.Descendants<Sheet>().Select(s => s.SheetId.Value).DefaultIfEmpty(0U).Max() + 1;

            //Create Sheet
            Sheet sheet = new Sheet();
            // Sheet.Id is the relationship id that links the sheet entry to its part, so it must
            // come from the workbook part that owns the new worksheet part.
            sheet.Id = spreadsheetDoc.WorkbookPart.GetIdOfPart(worksheetPart);
            sheet.SheetId = sheetId;
            sheet.Name = worksheetName;

            // A workbook without a Sheets element gets one appended, so the new entry always has a
            // parent.
            Sheets sheets = spreadsheetDoc.WorkbookPart.Workbook.GetFirstChild<Sheets>();

            if (sheets == null)
            {
                sheets = new Sheets();
                spreadsheetDoc.WorkbookPart.Workbook.AppendChild(sheets);
            }

            //Append the new worksheet and associate it with the workbook.
            sheets.AppendChild(sheet);
            // This is the only explicit save in these methods; the other edits change the parts in
            // memory.
            spreadsheetDoc.WorkbookPart.Workbook.Save();

            return worksheetName;
        }

        /// <summary>
        /// Picks a part by its position in WorkbookPart.WorksheetParts. That position is not taken
        /// from the Sheets list, and an index out of range yields null.
        /// </summary>
        public static WorksheetPart GetOrDefault(SpreadsheetDocument spreadsheetDoc, int index)
        {
            return spreadsheetDoc.WorkbookPart.WorksheetParts.ElementAtOrDefault(index);
        }

        /// <summary>
        /// Remove the specified worksheet and report true iff the worksheet is found.
        /// </summary>
        public static bool Remove(SpreadsheetDocument spreadsheetDoc, string worksheetName)
        {
            // Get by name comes from WorksheetAccessor, and a null result leaves the document
            // untouched.
            WorksheetPart wsp = Get(spreadsheetDoc, worksheetName);
            if (wsp == null)
                return false;
            // The Sheet entry goes with its part, so the workbook keeps no entry for a deleted part.
            string id = spreadsheetDoc.WorkbookPart.GetIdOfPart(wsp);
            spreadsheetDoc.WorkbookPart.Workbook.Descendants<Sheet>().First(s => s.Id.Value == id).Remove();
            return spreadsheetDoc.WorkbookPart.DeletePart(wsp);
        }

        public static bool Remove(SpreadsheetDocument spreadsheetDoc, int index)
        {
            WorksheetPart wsp = Get(spreadsheetDoc, index);
            // The relationship id is read before the part is deleted because the Sheet entry is
            // found by that id. The entry is removed first, and then the part is deleted.
            string id = spreadsheetDoc.WorkbookPart.GetIdOfPart(wsp);
            spreadsheetDoc.WorkbookPart.Workbook.Descendants<Sheet>().First(s => s.Id.Value == id).Remove();
            return spreadsheetDoc.WorkbookPart.DeletePart(wsp);
        }

        /// <summary>
        /// Resolves the sheet by name and then finds or creates the row in it.
        /// </summary>
        public static Row GetRow(SpreadsheetDocument spreadsheetDoc, string worksheetName, int rowIndex)
        {
            var worksheetPart = Get(spreadsheetDoc, worksheetName);
            return GetRow(worksheetPart, rowIndex);
        }

        /// <summary>
        /// Rows are matched on their RowIndex attribute, and rows without one are skipped. A
        /// missing row is created and appended after every existing row, so rows requested out of
        /// order stay out of order in SheetData. The SheetData is found with First, so a worksheet
        /// without one throws InvalidOperationException.
        /// </summary>
        public static Row GetRow(WorksheetPart worksheetPart, int rowIndex)
        {
            SheetData sheetData = worksheetPart.Worksheet.Descendants<SheetData>().First();

            var row = sheetData.Elements<Row>().Where(r => r.RowIndex != null && (long)r.RowIndex == (long)rowIndex).FirstOrDefault();

            if (row == null)
            {
                row = new Row { RowIndex = (uint)rowIndex };
                sheetData.AppendChild(row);
            }

            return row;
        }

        /// <summary>
        /// CustomHeight marks the height as set by hand rather than computed. The height is in
        /// points, and the row is created if it does not exist.
        /// </summary>
        public static void SetRowHeight(SpreadsheetDocument spreadsheetDoc, string worksheetName, int rowIndex, int height)
        {
            var row = GetRow(spreadsheetDoc, worksheetName, rowIndex);
            row.CustomHeight = true;
            row.Height = height;
        }

        /// <summary>
        /// Single-column form, with the range collapsed to one column.
        /// </summary>
        public static void SetColumnWidth(SpreadsheetDocument spreadsheetDoc, string worksheetName, int columnIndex, int width, bool bestFit)
        {
            SetColumnWidth(spreadsheetDoc, worksheetName, columnIndex, columnIndex, width, bestFit);
        }

        /// <summary>
        /// Widths live in the Columns element, which the worksheet schema places before SheetData,
        /// so a new Columns is inserted just before it. An existing Column is reused only when its
        /// Min and Max match the range exactly. After setting columns 2 to 4, a call for column 3
        /// alone therefore appends a second entry instead of splitting the first.
        /// </summary>
        public static void SetColumnWidth(SpreadsheetDocument spreadsheetDoc, string worksheetName, int fromColumnIndex, int toColumnIndex, int width, bool bestFit = false)
        {
            var worksheetPart = Get(spreadsheetDoc, worksheetName);
            Columns cs = worksheetPart.RootElement.Elements<Columns>().FirstOrDefault();

            if (cs == null)
            {
                cs = new Columns();

                Column x = new Column { Min = (uint)fromColumnIndex, Max = (uint)toColumnIndex, Width = width, BestFit = bestFit, CustomWidth = true };
                cs.InsertAt(x, cs.ChildElements.Count());

                var sd = worksheetPart.RootElement.Elements<SheetData>().First();
                sd.InsertBeforeSelf(cs);
            }
            else
            {
                var c = cs.Elements<Column>().Where(col => col.Min == fromColumnIndex && col.Max == toColumnIndex).FirstOrDefault();

                if (c != null)
                {
                    // Only Width and BestFit change on a reused entry, and its other attributes
                    // keep their values.
                    c.Width = width;
                    c.BestFit = bestFit;
                }
                else
                {
                    c = new Column { Min = (uint)fromColumnIndex, Max = (uint)toColumnIndex, Width = width, BestFit = bestFit, CustomWidth = true };
                    cs.InsertAt(c, cs.ChildElements.Count());
                }
            }
        }

        /// <summary>
        /// Each corner address is the text from GetColumnId followed by the row number. Nothing
        /// checks that the from values are below the to values.
        /// </summary>
        public static MergeCell AddMergeCell(SpreadsheetDocument spreadsheetDoc, string worksheetName, int fromRowIndex, int toRowIndex, int fromColumnIndex, int toColumnIndex)
        {
            var startAddress = GetColumnId(fromColumnIndex) + fromRowIndex;
            var endAddress = GetColumnId(toColumnIndex) + toRowIndex;
            return AddMergeCell(spreadsheetDoc, worksheetName, startAddress, endAddress);
        }

        /// <summary>
        /// The MergeCells container is created on first use and appended at the end of the
        /// worksheet. Nothing compares the new range with existing or overlapping merges, so each
        /// call adds another entry. The element returned is the one placed in the tree, so later
        /// changes to it show up in the document.
        /// </summary>
        public static MergeCell AddMergeCell(SpreadsheetDocument spreadsheetDoc, string worksheetName, string startAddress, string endAddress)
        {
            var worksheetPart = Get(spreadsheetDoc, worksheetName);
            var mergeCells = worksheetPart.Worksheet.Elements<MergeCells>().FirstOrDefault();

            if (mergeCells == null)
            {
                mergeCells = new MergeCells();
                worksheetPart.Worksheet.AppendChild(mergeCells);

            }

            var mergeCell = new MergeCell()
            {
                Reference = new StringValue(string.Format("{0}:{1}", startAddress, endAddress))
            };
            mergeCells.AppendChild(mergeCell);

            return mergeCell;
        }

        #region Set Cell Value Functions

        /// <summary>
        /// Single-cell form, with the range collapsed to one row and one column.
        /// </summary>
        public static void SetCellValue(SpreadsheetDocument spreadsheetDoc, string worksheetName, int rowIndex, int columnIndex, string value, uint? columnHeaderStyleIndex)
        {
            SetCellValue(spreadsheetDoc, worksheetName, rowIndex, rowIndex, columnIndex, columnIndex, value, columnHeaderStyleIndex);
        }

        public static void SetCellValue(SpreadsheetDocument spreadsheetDoc, string worksheetName, int fromRowIndex, int toRowIndex, int fromColumnIndex, int toColumnIndex, string value, uint? cellStyleIndex)
        {
            // A single space fails the number parse in AddValue, so empty input is stored as an
            // inline string holding one space.
            if (string.IsNullOrEmpty(value))
                value = " ";

            var worksheetPart = Get(spreadsheetDoc, worksheetName);

            // Both ranges are inclusive, and every cell in them gets the same value and style. A
            // from index above its to index makes the loops do nothing.
            for (int i = fromRowIndex; i <= toRowIndex; i++)
            {
                for (int j = fromColumnIndex; j <= toColumnIndex; j++)
                {
                    AddValue(worksheetPart, i, j, value, cellStyleIndex);
                }
            }
        }

        public static void SetCellInlineString(SpreadsheetDocument spreadsheetDoc, string worksheetName, int rowIndex, int columnIndex, Run run, uint? columnHeaderStyleIndex)
        {
            SetCellInlineString(spreadsheetDoc, worksheetName, rowIndex, rowIndex, columnIndex, columnIndex, new[] { run }, columnHeaderStyleIndex);

        }

        public static void SetCellInlineString(SpreadsheetDocument spreadsheetDoc, string worksheetName, int rowIndex, int columnIndex, Run[] runs, uint? columnHeaderStyleIndex)
        {
            SetCellInlineString(spreadsheetDoc, worksheetName, rowIndex, rowIndex, columnIndex, columnIndex, runs, columnHeaderStyleIndex);
        }

        /// <summary>
        /// Writes the same runs into every cell of the inclusive range. The placeholder pass below
        /// replaces any existing cell with a new cell that has no style. As a result, a null
        /// cellStyleIndex leaves the cells unstyled, and a non-null one is applied afterwards.
        /// </summary>
        public static void SetCellInlineString(SpreadsheetDocument spreadsheetDoc, string worksheetName, int fromRowIndex, int toRowIndex, int fromColumnIndex, int toColumnIndex, Run[] runs, uint? cellStyleIndex)
        {
            //inlineString doesn't play nicely with a cellref that points to a non-existent cell
            SetCellValue(spreadsheetDoc, worksheetName, fromRowIndex, toRowIndex, fromColumnIndex, toColumnIndex, string.Empty, null);

            var worksheetPart = Get(spreadsheetDoc, worksheetName);

            for (int i = fromRowIndex; i <= toRowIndex; i++)
            {
                for (int j = fromColumnIndex; j <= toColumnIndex; j++)
                {
                    // The filter runs once for every cell in the range. It rewrites the caller's
                    // runs in place, turning empty texts into a preserved single space. Each cell
                    // gets its own copies of the runs, as an element can belong to only one tree.
                    var notEmpty = runs.Where(r =>
                    {
                        var elementCount = r.Elements().Count();
                        var runPropertiesCount = r.Elements<RunProperties>().Count();
                        var texts = r.Elements<Text>();
                        foreach (var text in texts)
                        {
                            if (string.IsNullOrEmpty(text.Text))
                            {
                                text.Space = SpaceProcessingModeValues.Preserve;
                                text.Text = " ";
                            }
                        }

                        // A run whose only child is its RunProperties carries no text and is
                        // dropped. A Word run with formatting but no text converts to exactly such
                        // a run. Runs from CreateRun always hold RunProperties plus Text, so they
                        // are kept.
                        if (elementCount <= 1 && runPropertiesCount == 1)
                            return false;

                        return true;
                    }).ToArray();

                    var cell = GetCell(worksheetPart, i, j);
                    // Assigning InlineString replaces the placeholder text, and DataType marks the
                    // cell as holding inline rich text.
                    cell.DataType = CellValues.InlineString;
                    cell.InlineString = new InlineString(notEmpty.Select(r => r.CloneNode(true)));
                    if (cellStyleIndex != null)
                        cell.StyleIndex = cellStyleIndex;
                }
            }
        }

        /// <summary>
        /// Stores the item index as the cell value. AddValue parses digits such as "3" as a number
        /// and writes a plain CellValue. DataType is then switched to SharedString, so the same
        /// value is read as an index into the shared string table.
        /// </summary>
        public static void SetCellSharedString(SpreadsheetDocument spreadsheetDoc, string worksheetName, int rowIndex, int columnIndex, uint sharedStringItemID, uint? cellStyleIndex)
        {
            var worksheetPart = Get(spreadsheetDoc, worksheetName);
            SetCellValue(spreadsheetDoc, worksheetName, rowIndex, columnIndex, sharedStringItemID.ToString(), cellStyleIndex);

            var cell = GetCell(worksheetPart, rowIndex, columnIndex);
            cell.DataType = CellValues.SharedString;
        }

        /// <summary>
        /// Looks up an existing cell without creating one and returns null when the row or the cell
        /// is missing; only SheetData is created on demand. The match compares CellReference with
        /// the address built from GetColumnId and the row number, so a cell with no reference, or
        /// one written differently, is not found.
        /// </summary>
        public static Cell GetCell(WorksheetPart worksheetPart, int rowIndex, int columnIndex)
        {
            SheetData sheetData = worksheetPart.Worksheet.Elements<SheetData>().FirstOrDefault();

            //If sheetData elemet does not exist, add it.
            if (sheetData == null)
            {
                sheetData = new SheetData();
                worksheetPart.Worksheet.AppendChild(sheetData);
            }

            string cellReference = GetColumnId(columnIndex) + rowIndex;

            // Get the row.
            var row = sheetData.Elements<Row>().Select(r => r).Where(r => r.RowIndex == (uint)rowIndex).SelectMany(r => r.Elements<Cell>());

            // Get the first matching cell in the row
            return row.Where(c => c.CellReference == cellReference).FirstOrDefault();
        }

        /// <summary>
        /// Always builds a fresh cell instead of editing the existing one. A replaced cell keeps
        /// only what is set here, so it loses its style when cellStyleIndex is null. For example,
        /// "1,234" fails the parse and is stored as text, while "1.5e3" is stored as the number
        /// text "1.5e3".
        /// </summary>
        public static void AddValue(WorksheetPart worksheetPart, int rowIndex, int columnIndex, string value, uint? cellStyleIndex)
        {
            string cellReference = GetColumnId(columnIndex) + rowIndex;

            double d;
            // The parse uses the invariant culture without thousands separators. Text that parses is
            // stored unchanged as a number; anything else becomes an inline string with its spaces
            // preserved.
            bool parseSuccess = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d);

            // Get the row.
            Cell newCell = new Cell();
            if (parseSuccess)
            {
                newCell.CellReference = cellReference;
                // The caller's text is written instead of d, so the stored number keeps the
                // caller's formatting.
                newCell.CellValue = new CellValue(value);
            }
            else
            {
                newCell.CellReference = cellReference;
                newCell.DataType = CellValues.InlineString;

                InlineString inlineString = new InlineString();
                inlineString.Text = new Text();
                inlineString.Text.Text = value;
                inlineString.Text.Space = SpaceProcessingModeValues.Preserve;
                newCell.InsertAt(inlineString, newCell.ChildElements.Count());
            }


            if (cellStyleIndex != null)
            {
                newCell.StyleIndex = cellStyleIndex;
            }

            // GetRow runs before GetCell so the row exists, and GetCell then returns null only
            // when that address has no cell yet.
            var row = GetRow(worksheetPart, rowIndex);
            var cell = GetCell(worksheetPart, rowIndex, columnIndex);

            if (cell == null)
            {
                // Keeps cells in column order. The new cell goes before the first cell whose
                // column number is larger, or at the end of the row when there is none. A row
                // holding columns 1 and 4 receives column 3 between them.
                var oldCell = row.Elements<Cell>().Where(c => GetColumnNumberFromCellReference(c.CellReference, rowIndex) > GetColumnNumberFromCellReference(newCell.CellReference, rowIndex)).FirstOrDefault();
                if (oldCell == null)
                {
                    row.InsertAt(newCell, row.ChildElements.Count());
                }
                else
                {
                    row.InsertBefore(newCell, oldCell);
                }
            }
            else
            {
                // ReplaceChild puts the new cell at the old one's position, so column order is
                // kept.
                row.ReplaceChild(newCell, cell);
            }
        }
        #endregion

        /// <summary>
        /// Appends a new item holding one run from CreateRun and returns its zero-based index; the
        /// part and the table are created on first use. Existing items are not searched, so the
        /// same text added twice gives two items and two indexes.
        /// </summary>
        public static uint AddSharedStringItem(SpreadsheetDocument spreadsheetDoc, string value, params OpenXmlElement[] styles)
        {
            if (spreadsheetDoc.WorkbookPart.SharedStringTablePart == null)
                spreadsheetDoc.WorkbookPart.AddNewPart<SharedStringTablePart>();

            if (spreadsheetDoc.WorkbookPart.SharedStringTablePart.SharedStringTable == null)
                spreadsheetDoc.WorkbookPart.SharedStringTablePart.SharedStringTable = new SharedStringTable();

            var ssTable = spreadsheetDoc.WorkbookPart.SharedStringTablePart.SharedStringTable;

            Run run = CreateRun(value, styles);
            var ssItem = new SharedStringItem(run);

            spreadsheetDoc.WorkbookPart.SharedStringTablePart.SharedStringTable.AppendChild(ssItem);
            // A missing Count is taken as 0. The postfix increment returns the count from before
            // the item was added, which is the new item's index while Count matches the number of
            // items. With 3 items and Count 3, the new item is index 3 and Count becomes 4.
            ssTable.Count = ssTable.Count ?? 0;
            uint currentId = ssTable.Count++;

            return currentId;
        }

        /// <summary>
        /// Null or empty text becomes a single space, so the run always carries text. RunProperties
        /// goes in before Text because a rich-text run expects its properties first. The run always
        /// has RunProperties even with no styles, so the filter in SetCellInlineString never drops
        /// it.
        /// </summary>
        public static Run CreateRun(string value, params OpenXmlElement[] styles)
        {
            if (string.IsNullOrEmpty(value))
                value = " ";

            var run = new Run();
            RunProperties runProperties = new RunProperties();
            Text text = new Text(value);
            text.Space = SpaceProcessingModeValues.Preserve;

            ExtSpreadSheetStyleAccessor.ApplyStyles(runProperties, styles);

            run.AppendChild(runProperties);
            run.AppendChild(text);

            return run;
        }

        /// <summary>
        /// Add a picture to a worksheet.
        /// </summary>
        /// <param name="worksheetName">
        /// The Sheet Name to which a picture is added.
        /// </param>
        /// <param name="offsetX">The distance, in EMUs, from the left side of the cell of offset to the left side of the object.</param>
        /// <param name="offsetY">The distance, in EMUs, from the top of the cell of offset to the top of the object.</param>
        public static void AddImage(SpreadsheetDocument spreadsheetDoc, string worksheetName, Stream imageStream, int rowIndex, int columnIndex, int? maxWidth, int? maxHeight, string description, int offsetX, int offsetY)
        {
            WorksheetPart worksheetPart = Get(spreadsheetDoc, worksheetName);
            Worksheet worksheet = worksheetPart.Worksheet;
            // One DrawingsPart per worksheet holds all its pictures, and it is created on first
            // use. The worksheet's Drawing element links the sheet to that part by relationship id
            // and is added only when the worksheet has none.
            DrawingsPart drawingsPart = worksheetPart.DrawingsPart;

            if (drawingsPart == null)
            {
                drawingsPart = worksheetPart.AddNewPart<DrawingsPart>();
            }

            if (!worksheet.ChildElements.OfType<Drawing>().Any())
                worksheet.Append(new Drawing { Id = worksheetPart.GetIdOfPart(drawingsPart) });

            if (drawingsPart.WorksheetDrawing == null)
            {
                drawingsPart.WorksheetDrawing = new WorksheetDrawing();
            }

            WorksheetDrawing worksheetDrawing = drawingsPart.WorksheetDrawing;

            var imagePositioning = new ImagePositioningEMU(imageStream, maxWidth, maxHeight, offsetX, offsetY);
            // The stream is rewound after ImagePositioningEMU receives it, so FeedData copies the
            // image from its first byte. A format with no part type throws in the conversion
            // before the image part is added.
            imageStream.Position = 0;
            var imagePart = drawingsPart.AddImagePart(ConvertImageFormatToImagePartType(imagePositioning.ImageFormat));
            imagePart.FeedData(imageStream);

            int emuWidth = imagePositioning.Width;
            int emuHeight = imagePositioning.Height;

            // Adjust EMU values for Max Width or Height
            if (emuHeight > imagePositioning.MaxHeight || emuWidth > imagePositioning.MaxWidth)
            {
                // Both sides are divided by the larger of the two overshoot ratios, so the picture
                // keeps its aspect ratio and fits both limits. For 4000 by 2000 with limits of
                // 1000 by 1000, the ratios are 4 and 2, so the result is 1000 by 500.
                double ratioWidth = emuWidth / (double)imagePositioning.MaxWidth;
                double ratioHeight = emuHeight / (double)imagePositioning.MaxHeight;
                double ratio = Math.Max(ratioWidth, ratioHeight);
                emuWidth = (int)(emuWidth / (ratio));
                emuHeight = (int)(emuHeight / (ratio));
            }

            int offsetEMU_X = imagePositioning.OffsetX;
            int offsetEMU_Y = imagePositioning.OffsetY;

            // Determine the nonVisualDrawingProperties.Id В from all subsequent images for the Drawing Part,
            // It may cause a image not to be displayed when the Id is larger than 1024.
            var nonVisualDrawingPropertiesIdCount = (uint)(worksheetDrawing.Descendants<NonVisualDrawingProperties>().Count() <= 0 ? 1 : (worksheetDrawing.Descendants<NonVisualDrawingProperties>().Max(p => p.Id.Value) + 1));

            // The picture is anchored to one cell with an explicit size. FromMarker uses
            // zero-based column and row numbers, so rowIndex 1 and columnIndex 1 give marker 0,0,
            // the top-left cell, shifted by the offsets. Extent and Transform2D carry the same
            // size, and the aspect ratio is locked. The Blip embeds the image part by relationship
            // id, and Stretch with FillRectangle fills the frame with the whole image.
            worksheetDrawing.Append(
            new OneCellAnchor(
                new FromMarker()
                {
                    ColumnId = new ColumnId((columnIndex - 1).ToString()),
                    RowId = new RowId((rowIndex - 1).ToString()),
                    ColumnOffset = new ColumnOffset(offsetEMU_X.ToString()),
                    RowOffset = new RowOffset(offsetEMU_Y.ToString())
                },
                new Extent()
                {
                    Cx = emuWidth,
                    Cy = emuHeight
                },
                new Picture(
                    new NonVisualPictureProperties(
                        new NonVisualDrawingProperties()
                        {
                            Id = nonVisualDrawingPropertiesIdCount,
                            Name = "Picture " + nonVisualDrawingPropertiesIdCount,
                            Description = description ?? " "
                        },
                        new NonVisualPictureDrawingProperties(
                            new PictureLocks()
                            {
                                NoChangeAspect = true
                            })),
                    new BlipFill(new Blip()
                            {
                                Embed = drawingsPart.GetIdOfPart(imagePart),
                                CompressionState = BlipCompressionValues.Email
                            },
                            new Stretch(new FillRectangle())
                            ),
                    new ShapeProperties(
                        new Transform2D(
                            new Offset() { X = 0, Y = 0 },
                            new Extents() { Cx = emuWidth, Cy = emuHeight }),
                    new PresetGeometry() { Preset = ShapeTypeValues.Rectangle })),
                new ClientData()));
        }

        /// <summary>
        /// Formats are matched on the Guid of each ImageFormat. Exif and MemoryBmp throw
        /// NotSupportedException, and any other unmapped format throws ArgumentOutOfRangeException.
        /// </summary>
        public static ImagePartType ConvertImageFormatToImagePartType(ImageFormat imageFormat)
        {
            return imageFormat.Guid == ImageFormat.Bmp.Guid ? ImagePartType.Bmp
                : imageFormat.Guid == ImageFormat.Emf.Guid ? ImagePartType.Emf
                : imageFormat.Guid == ImageFormat.Gif.Guid ? ImagePartType.Gif
                : imageFormat.Guid == ImageFormat.Icon.Guid ? ImagePartType.Icon
                : imageFormat.Guid == ImageFormat.Jpeg.Guid ? ImagePartType.Jpeg
                : imageFormat.Guid == ImageFormat.Png.Guid ? ImagePartType.Png
                : imageFormat.Guid == ImageFormat.Tiff.Guid ? ImagePartType.Tiff
                : imageFormat.Guid == ImageFormat.Wmf.Guid ? ImagePartType.Wmf
                : imageFormat.Guid == ImageFormat.Exif.Guid ? throw new NotSupportedException("Exif is not supported.")
                : imageFormat.Guid == ImageFormat.MemoryBmp.Guid ? throw new NotSupportedException("MemoryBmp is not supported.")
                : throw new ArgumentOutOfRangeException("Invalid Image Format.");
        }

        /// <summary>
        /// Walks a word-processing element depth first in document order. A Run is converted on its
        /// own and its children are not visited. Any other element contributes the runs of all its
        /// children. The result is null rather than an empty array when nothing converts, such as a
        /// paragraph holding only bookmarks, so callers must check for null.
        /// </summary>
        public static Run[] Convert(OpenXmlElement word)
        {
            if (word is DocumentFormat.OpenXml.Wordprocessing.Run)
            {
                var run = ConvertRun(word as DocumentFormat.OpenXml.Wordprocessing.Run);
                if (run == null)
                    return null;
                else
                    return new[] { run };
            }

            List<Run> result = new List<Run>();
            foreach (var child in word)
            {
                var runs = Convert(child);
                if (runs != null)
                {
                    result.AddRange(runs);
                }
            }


            if (result.Any())
            {
                return result.ToArray();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Copies at most one of each: the first RunProperties, the first Text, the first Break and
        /// the first NoBreakHyphen, appended in that fixed order whatever their order in the
        /// source. A run with text "a", a break and then text "b" therefore gives "a" followed by a
        /// new line. A run with none of these yields null, and Convert skips it.
        /// </summary>
        static Run ConvertRun(DocumentFormat.OpenXml.Wordprocessing.Run word)
        {
            Run run = new Run();
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.RunProperties, RunProperties>(word, run, ConvertRunProperties);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Text, Text>(word, run, ConvertText);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Break, Text>(word, run, ConvertBreak);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.NoBreakHyphen, Text>(word, run, ConvertNoBreakHyphen);

            if (run.HasChildren)
                return run;
            else
                return null;
        }

        /// <summary>
        /// Only the first child of type T is converted. A converter that returns null appends
        /// nothing, which is how unmapped values are skipped.
        /// </summary>
        static void ConvertChild<T, K>(OpenXmlElement source, OpenXmlElement target, Func<T, K> convert)
            where T : OpenXmlElement
            where K : OpenXmlElement
        {
            var child = source.Elements<T>().FirstOrDefault();
            if (child != null)
            {
                var sharedFormatChild = convert(child);
                if (sharedFormatChild != null)
                    target.AppendChild(sharedFormatChild);
            }
        }

        /// <summary>
        /// Supported Word properties are converted in this fixed order, and any property not listed
        /// here is dropped. With none present, the result is an empty RunProperties, which still
        /// counts as a child in ConvertRun.
        /// </summary>
        static RunProperties ConvertRunProperties(DocumentFormat.OpenXml.Wordprocessing.RunProperties word)
        {
            RunProperties runProperties = new RunProperties();

            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Color, DocumentFormat.OpenXml.Spreadsheet.Color>(word, runProperties, ConvertColor);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.RunFonts, RunFont>(word, runProperties, ConvertRunFonts);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Bold, DocumentFormat.OpenXml.Spreadsheet.Bold>(word, runProperties, ConvertBold);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Italic, DocumentFormat.OpenXml.Spreadsheet.Italic>(word, runProperties, ConvertItalic);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Strike, DocumentFormat.OpenXml.Spreadsheet.Strike>(word, runProperties, ConvertStrike);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Outline, DocumentFormat.OpenXml.Spreadsheet.Outline>(word, runProperties, ConvertOutline);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Shadow, DocumentFormat.OpenXml.Spreadsheet.Shadow>(word, runProperties, ConvertShadow);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.Underline, DocumentFormat.OpenXml.Spreadsheet.Underline>(word, runProperties, ConvertUnderline);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.VerticalTextAlignment, DocumentFormat.OpenXml.Spreadsheet.VerticalTextAlignment>(word, runProperties, ConvertVerticalTextAlignment);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.FontSize, DocumentFormat.OpenXml.Spreadsheet.FontSize>(word, runProperties, ConvertFontSize);
            ConvertChild<DocumentFormat.OpenXml.Wordprocessing.FontFamily, DocumentFormat.OpenXml.Spreadsheet.FontFamily>(word, runProperties, ConvertFontFamily);

            return runProperties;
        }

        /// <summary>
        /// Copies the text and its space-handling attribute unchanged.
        /// </summary>
        static Text ConvertText(DocumentFormat.OpenXml.Wordprocessing.Text word)
        {
            Text text = new Text();

            text.Space = word.Space;
            text.Text = word.Text;

            return text;
        }

        /// <summary>
        /// Every break type, including page and column breaks, becomes a new-line text.
        /// Environment.NewLine is "\r\n" on Windows and "\n" elsewhere, and Preserve keeps that
        /// whitespace from being collapsed.
        /// </summary>
        static Text ConvertBreak(DocumentFormat.OpenXml.Wordprocessing.Break word)
        {
            Text text = new Text();

            text.Space = SpaceProcessingModeValues.Preserve;
            text.Text = Environment.NewLine;

            return text;
        }


        /// <summary>
        /// The non-breaking hyphen becomes an ordinary hyphen character.
        /// </summary>
        static Text ConvertNoBreakHyphen(DocumentFormat.OpenXml.Wordprocessing.NoBreakHyphen word)
        {
            Text text = new Text();

            text.Text = "-";

            return text;
        }

        /// <summary>
        /// A six-digit RGB value gets "00" in front to form the eight-digit ARGB form that
        /// spreadsheet colors use, so "FF0000" becomes "00FF0000". Values of any other length are
        /// copied as they are.
        /// </summary>
        static DocumentFormat.OpenXml.Spreadsheet.Color ConvertColor(DocumentFormat.OpenXml.Wordprocessing.Color word)
        {
            DocumentFormat.OpenXml.Spreadsheet.Color color = new DocumentFormat.OpenXml.Spreadsheet.Color();

            if (word.Val.Value.Length == 6)
                color.Rgb = new HexBinaryValue("00" + (string)word.Val);
            else
                color.Rgb = new HexBinaryValue((string)word.Val);

            return color;
        }

        /// <summary>
        /// Only the ASCII font name is kept, and names given for other scripts are not carried
        /// over.
        /// </summary>
        static RunFont ConvertRunFonts(DocumentFormat.OpenXml.Wordprocessing.RunFonts word)
        {
            RunFont font = new RunFont();

            font.Val = word.Ascii;

            return font;
        }

        static Bold ConvertBold(DocumentFormat.OpenXml.Wordprocessing.Bold word)
        {
            Bold bold = new Bold();

            // Bold without an explicit value means on and is emitted without a value. The same rule
            // holds for strike, outline and shadow.
            if (word.Val != null && word.Val.HasValue)
                bold.Val = word.Val.Value;

            return bold;
        }

        /// <summary>
        /// The Word value is not read, so any italic element produces italic without a value, which
        /// means on.
        /// </summary>
        static Italic ConvertItalic(DocumentFormat.OpenXml.Wordprocessing.Italic word)
        {
            return new Italic();
        }

        static Strike ConvertStrike(DocumentFormat.OpenXml.Wordprocessing.Strike word)
        {
            Strike strike = new Strike();

            if (word.Val != null && word.Val.HasValue)
                strike.Val = word.Val.Value;

            return strike;
        }

        static Outline ConvertOutline(DocumentFormat.OpenXml.Wordprocessing.Outline word)
        {
            Outline outline = new Outline();
            if (word.Val != null && word.Val.HasValue)
                outline.Val = word.Val.Value;

            return outline;
        }

        static Shadow ConvertShadow(DocumentFormat.OpenXml.Wordprocessing.Shadow word)
        {
            Shadow shadow = new Shadow();

            if (word.Val != null && word.Val.HasValue)
                shadow.Val = word.Val.Value;

            return shadow;
        }

        /// <summary>
        /// Single and Double carry over. Every other underline style, and a missing value, becomes
        /// None, so a wavy Word underline comes out as no underline.
        /// </summary>
        static Underline ConvertUnderline(DocumentFormat.OpenXml.Wordprocessing.Underline word)
        {
            Underline underline = new Underline();

            if (word.Val != null && word.Val.HasValue)
            {
                switch (word.Val.Value)
                {
                    case DocumentFormat.OpenXml.Wordprocessing.UnderlineValues.Single:
                        {
                            underline.Val = UnderlineValues.Single;
                            break;
                        }
                    case DocumentFormat.OpenXml.Wordprocessing.UnderlineValues.Double:
                        {
                            underline.Val = UnderlineValues.Double;
                            break;
                        }
                    case DocumentFormat.OpenXml.Wordprocessing.UnderlineValues.None:
                        {
                            underline.Val = UnderlineValues.None;
                            break;
                        }
                    default:
                        {
                            underline.Val = UnderlineValues.None;
                            break;
                        }
                }
            }
            else
                underline.Val = UnderlineValues.None;

            return underline;
        }

        /// <summary>
        /// Baseline, superscript and subscript map across. Any other value, or none, returns null,
        /// so ConvertChild adds no alignment.
        /// </summary>
        static VerticalTextAlignment ConvertVerticalTextAlignment(DocumentFormat.OpenXml.Wordprocessing.VerticalTextAlignment word)
        {
            VerticalTextAlignment verticalTextAlignment = new VerticalTextAlignment();

            if (word.Val != null && word.Val.HasValue)
            {
                switch (word.Val.Value)
                {
                    case DocumentFormat.OpenXml.Wordprocessing.VerticalPositionValues.Baseline:
                        {
                            verticalTextAlignment.Val = VerticalAlignmentRunValues.Baseline;
                            break;
                        }
                    case DocumentFormat.OpenXml.Wordprocessing.VerticalPositionValues.Superscript:
                        {
                            verticalTextAlignment.Val = VerticalAlignmentRunValues.Superscript;
                            break;
                        }
                    case DocumentFormat.OpenXml.Wordprocessing.VerticalPositionValues.Subscript:
                        {
                            verticalTextAlignment.Val = VerticalAlignmentRunValues.Subscript;
                            break;
                        }
                    default:
                        return null;
                }
            }
            else
                return null;

            return verticalTextAlignment;
        }

        /// <summary>
        /// Word sizes are in half-points and spreadsheet sizes in points, hence the division: "24"
        /// becomes 12. The text is parsed with the current culture, and text that does not parse
        /// returns null so no size is set.
        /// </summary>
        static FontSize ConvertFontSize(DocumentFormat.OpenXml.Wordprocessing.FontSize word)
        {
            FontSize fontSize = new FontSize();

            double val;

            if (word.Val != null && double.TryParse(word.Val.Value, out val))
                fontSize.Val = val / 2d;
            else
                return null;

            return fontSize;
        }

        /// <summary>
        /// Maps each Word font family to the numeric family code used in spreadsheet fonts, from
        /// Auto as 0 through Decorative as 5. A value outside these cases still returns the element
        /// with Val unset, while a missing value returns null.
        /// </summary>
        static FontFamily ConvertFontFamily(DocumentFormat.OpenXml.Wordprocessing.FontFamily word)
        {
            FontFamily fontFamily = new FontFamily();

            if (word.Val != null && word.Val.HasValue)
            {
                switch (word.Val.Value)
                {
                    case DocumentFormat.OpenXml.Wordprocessing.FontFamilyValues.Auto: fontFamily.Val = 0; break;
                    case DocumentFormat.OpenXml.Wordprocessing.FontFamilyValues.Roman: fontFamily.Val = 1; break;
                    case DocumentFormat.OpenXml.Wordprocessing.FontFamilyValues.Swiss: fontFamily.Val = 2; break;
                    case DocumentFormat.OpenXml.Wordprocessing.FontFamilyValues.Modern: fontFamily.Val = 3; break;
                    case DocumentFormat.OpenXml.Wordprocessing.FontFamilyValues.Script: fontFamily.Val = 4; break;
                    case DocumentFormat.OpenXml.Wordprocessing.FontFamilyValues.Decorative: fontFamily.Val = 5; break;
                }
            }
            else
                return null;

            return fontFamily;
        }
    }
}
