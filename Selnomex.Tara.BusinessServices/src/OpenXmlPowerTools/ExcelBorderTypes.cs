/*
 * Border sides as bit flags, where each combined member equals the sum of its sides, e.g.
 * TopBottomLeft 13 = Top 4 + Bottom 8 + Left 1.
 */
using System;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

using A = DocumentFormat.OpenXml.Drawing;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Drawing;

namespace OpenXmlPowerTools
{
    [Flags]
    public enum ExcelBorderTypes
    {
        None = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8,
        Diagonal = 16,
        LeftRight = 3,
        TopLeft = 5,
        TopRight = 6,
        TopLeftRight = 7,
        BottomLeft = 9,
        BottomRight = 10,
        BottomLeftRight = 11,
        TopBottom = 12,
        TopBottomLeft = 13,
        TopBottomRight = 14,
        /// <summary>
        /// All covers only the four sides (15); Diagonal's bit 16 stays outside it.
        /// </summary>
        All = 15,
    }
}
