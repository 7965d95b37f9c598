using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Color = System.Drawing.Color;

namespace OpenXmlPowerTools
{
    /// <summary>
    /// Builds the fonts, fills, borders and cell formats of a workbook's style sheet. AddStyle
    /// returns the index into the cell formats (cellXfs), which is the style index a cell takes.
    /// </summary>
    public class ExtSpreadSheetStyleAccessor
    {
        public static uint AddStyle(SpreadsheetDocument spreadsheetDoc, string styleName, Font font, Fill fill, Border border,
            string numberFormat, params OpenXmlElement[] cellFormatChildren)
        {
            Stylesheet stylesheet = GetStylesheet(spreadsheetDoc);

            uint fontId = Append(stylesheet.Fonts, font);
            uint fillId = Append(stylesheet.Fills, fill);
            uint borderId = Append(stylesheet.Borders, border);
            uint numberFormatId = AddNumberFormat(stylesheet, numberFormat);

            // A named style is registered once; later styles with the same name share its
            // master format.
            CellStyles cellStyles = stylesheet.CellStyles;
            CellStyle cellStyle = cellStyles.Elements<CellStyle>().FirstOrDefault(s => s.Name == styleName);
            if (cellStyle == null)
            {
                uint masterId = Append(stylesheet.CellStyleFormats, new CellFormat
                {
                    FontId = fontId, FillId = fillId, BorderId = borderId, NumberFormatId = numberFormatId
                });
                cellStyle = new CellStyle { Name = styleName, FormatId = masterId };
                Append(cellStyles, cellStyle);
            }

            CellFormat cellFormat = new CellFormat
            {
                FontId = fontId,
                FillId = fillId,
                BorderId = borderId,
                NumberFormatId = numberFormatId,
                FormatId = cellStyle.FormatId,
                ApplyFont = true,
                ApplyFill = true,
                ApplyBorder = true,
                ApplyNumberFormat = numberFormat != null
            };
            foreach (OpenXmlElement child in cellFormatChildren)
            {
                cellFormat.AppendChild(child);
                if (child is Alignment)
                    cellFormat.ApplyAlignment = true;
            }

            uint index = Append(stylesheet.CellFormats, cellFormat);
            stylesheet.Save();
            return index;
        }

        public static Font CreateFont(string fontName, double fontSize, Color color, params OpenXmlElement[] fontStyles)
        {
            Font font = new Font();
            // Bold, italic and the like come first, as the schema orders them before size and name.
            foreach (OpenXmlElement style in fontStyles)
                font.AppendChild(style);
            font.AppendChild(new FontSize { Val = fontSize });
            font.AppendChild(new DocumentFormat.OpenXml.Spreadsheet.Color { Rgb = ToHex(color) });
            font.AppendChild(new FontName { Val = fontName });
            return font;
        }

        public static Fill CreatePatternFill(PatternValues pattern, Color color)
        {
            PatternFill patternFill = new PatternFill { PatternType = pattern };
            if (pattern != PatternValues.None)
            {
                patternFill.ForegroundColor = new ForegroundColor { Rgb = ToHex(color) };
                patternFill.BackgroundColor = new BackgroundColor { Indexed = 64U };
            }
            return new Fill(patternFill);
        }

        /// <summary>
        /// Each side named in borderTypes gets the style and color; the other sides stay empty.
        /// </summary>
        public static Border CreateBorder(Color? color, ExcelBorderTypes borderTypes, BorderStyleValues borderStyle)
        {
            Border border = new Border
            {
                LeftBorder = CreateBorderSide<LeftBorder>(color, borderTypes, ExcelBorderTypes.Left, borderStyle),
                RightBorder = CreateBorderSide<RightBorder>(color, borderTypes, ExcelBorderTypes.Right, borderStyle),
                TopBorder = CreateBorderSide<TopBorder>(color, borderTypes, ExcelBorderTypes.Top, borderStyle),
                BottomBorder = CreateBorderSide<BottomBorder>(color, borderTypes, ExcelBorderTypes.Bottom, borderStyle),
                DiagonalBorder = CreateBorderSide<DiagonalBorder>(color, borderTypes, ExcelBorderTypes.Diagonal, borderStyle)
            };
            return border;
        }

        public static Alignment CreateAlignment(HorizontalAlignmentValues horizontal, VerticalAlignmentValues vertical, bool wrapText)
        {
            return new Alignment { Horizontal = horizontal, Vertical = vertical, WrapText = wrapText };
        }

        /// <summary>
        /// Reading order 1 is left to right, 2 is right to left (0 leaves it to the content).
        /// </summary>
        public static Alignment CreateBiDirectionalAlignment(HorizontalAlignmentValues horizontal, VerticalAlignmentValues vertical,
            bool wrapText, UInt32Value readingOrder)
        {
            Alignment alignment = CreateAlignment(horizontal, vertical, wrapText);
            alignment.ReadingOrder = readingOrder;
            return alignment;
        }

        /// <summary>
        /// Appends a copy of each style element to the run properties; elements that already have a
        /// parent are cloned so the caller can pass the same elements to many runs.
        /// </summary>
        public static void ApplyStyles(RunProperties runProperties, params OpenXmlElement[] styles)
        {
            if (styles == null)
                return;

            foreach (OpenXmlElement style in styles.Where(s => s != null))
                runProperties.AppendChild(style.Parent == null ? style : style.CloneNode(true));
        }

        private static Stylesheet GetStylesheet(SpreadsheetDocument spreadsheetDoc)
        {
            WorkbookStylesPart stylesPart = spreadsheetDoc.WorkbookPart.WorkbookStylesPart
                                            ?? spreadsheetDoc.WorkbookPart.AddNewPart<WorkbookStylesPart>();
            if (stylesPart.Stylesheet == null)
                stylesPart.Stylesheet = new Stylesheet();

            Stylesheet stylesheet = stylesPart.Stylesheet;
            // A new style sheet gets the defaults Excel expects at index 0 (and the gray125 fill at
            // 1), so the report's own entries never take the default slots.
            if (stylesheet.Fonts == null)
                stylesheet.Fonts = new Fonts(new Font());
            if (stylesheet.Fills == null)
                stylesheet.Fills = new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }),
                    new Fill(new PatternFill { PatternType = PatternValues.Gray125 }));
            if (stylesheet.Borders == null)
                stylesheet.Borders = new Borders(new Border(new LeftBorder(), new RightBorder(), new TopBorder(),
                    new BottomBorder(), new DiagonalBorder()));
            if (stylesheet.CellStyleFormats == null)
                stylesheet.CellStyleFormats = new CellStyleFormats(new CellFormat { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U });
            if (stylesheet.CellFormats == null)
                stylesheet.CellFormats = new CellFormats(new CellFormat { NumberFormatId = 0U, FontId = 0U, FillId = 0U, BorderId = 0U, FormatId = 0U });
            if (stylesheet.CellStyles == null)
                stylesheet.CellStyles = new CellStyles(new CellStyle { Name = "Normal", FormatId = 0U, BuiltinId = 0U });
            return stylesheet;
        }

        /// <summary>
        /// Appends the element and returns its index, keeping the collection's count attribute
        /// in step.
        /// </summary>
        private static uint Append(OpenXmlCompositeElement collection, OpenXmlElement element)
        {
            collection.AppendChild(element);
            uint count = (uint)collection.ChildElements.Count;
            collection.SetAttribute(new OpenXmlAttribute("count", string.Empty, count.ToString()));
            return count - 1;
        }

        /// <summary>
        /// Null keeps the general format (0). A format code not yet in the sheet gets the next
        /// custom id, starting at 164 where the built-in ids end.
        /// </summary>
        private static uint AddNumberFormat(Stylesheet stylesheet, string formatCode)
        {
            if (formatCode == null)
                return 0U;

            if (stylesheet.NumberingFormats == null)
                stylesheet.NumberingFormats = new NumberingFormats();

            NumberingFormat existing = stylesheet.NumberingFormats.Elements<NumberingFormat>()
                .FirstOrDefault(f => f.FormatCode == formatCode);
            if (existing != null)
                return existing.NumberFormatId.Value;

            uint id = stylesheet.NumberingFormats.Elements<NumberingFormat>()
                .Select(f => f.NumberFormatId.Value + 1).DefaultIfEmpty(164U).Max();
            Append(stylesheet.NumberingFormats, new NumberingFormat { NumberFormatId = id, FormatCode = formatCode });
            return id;
        }

        private static T CreateBorderSide<T>(Color? color, ExcelBorderTypes borderTypes, ExcelBorderTypes side, BorderStyleValues borderStyle)
            where T : BorderPropertiesType, new()
        {
            T borderSide = new T();
            if ((borderTypes & side) == side && borderStyle != BorderStyleValues.None)
            {
                borderSide.Style = borderStyle;
                if (color.HasValue)
                    borderSide.Color = new DocumentFormat.OpenXml.Spreadsheet.Color { Rgb = ToHex(color.Value) };
            }
            return borderSide;
        }

        private static HexBinaryValue ToHex(Color color)
        {
            return new HexBinaryValue(string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B));
        }
    }
}
