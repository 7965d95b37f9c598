using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.Shared.FileFormats.MSExcel
{
    /// <summary>
    /// The map of an Excel workbook: "document" with one "sheet" element (id, name) per
    /// worksheet, "row" elements (rowId) and "column" elements (colId) for the cells. A cell's
    /// paragraph id is "sheetId;rowId;colId", e.g. "S01;R3;C2"; each sheet is a section.
    /// </summary>
    public class ExcelDocumentMap : DocumentMap
    {
        private const string ReferenceFormulaType = "REFERENCE";

        /// <summary>
        /// A reference cell's formula text names its master cell last, e.g. "... to cell (B2)".
        /// </summary>
        private static readonly Regex MasterCellRegex = new Regex(@"\((?<cell>[A-Z]+[0-9]+)\)\s*$");

        private readonly XmlElement _map;
        private readonly Dictionary<string, SectionDTO> _sectionById = new Dictionary<string, SectionDTO>();

        public SectionDTO[] Sections { get; private set; }

        public ExcelDocumentMap(XmlElement el, bool includeAllCells)
        {
            _map = el;
            var sections = new List<SectionDTO>();
            foreach (XmlElement sheet in el.SelectNodes("sheet"))
            {
                var section = new SectionDTO
                {
                    SectionId = sheet.GetAttribute("id"),
                    SectionName = sheet.GetAttribute("name"),
                    MinParagraphId = int.MaxValue.ToString()
                };
                var cells = new List<CellDTO>();
                foreach (XmlElement column in sheet.SelectNodes("row/column"))
                {
                    var paragraphId = GetParagraphId(section.SectionId, column);
                    section.ParagraphsId.Add(paragraphId);
                    section.MinParagraphId = SharedUtils.Min(section.MinParagraphId, paragraphId);
                    section.MaxParagraphId = SharedUtils.Max(section.MaxParagraphId, paragraphId);
                    if (includeAllCells)
                    {
                        cells.Add(ReadCell(column));
                    }
                }

                section.Cells = includeAllCells ? cells.ToArray() : null;
                // The sheet itself is the section's one table of contents entry.
                section.TocEntries = section.ParagraphsId.Count == 0
                    ? new TocEntryDTO[0]
                    : new[] { new TocEntryDTO { ParagraphId = (string)section.ParagraphsId[0], HeadingText = section.SectionName, HeadingNumber = string.Empty, TocLevel = 1 } };

                sections.Add(section);
                if (!_sectionById.ContainsKey(section.SectionId))
                {
                    _sectionById[section.SectionId] = section;
                }
            }

            Sections = sections.ToArray();
        }

        private static string GetParagraphId(string sheetId, XmlElement column)
        {
            var row = (XmlElement)column.ParentNode;
            return sheetId + ";" + row.GetAttribute("rowId") + ";" + column.GetAttribute("colId");
        }

        private static CellDTO ReadCell(XmlElement column)
        {
            var formulas = column.SelectSingleNode("formulas") as XmlElement;
            var cell = new CellDTO
            {
                CellValue = column.InnerText,
                IsHidden = column.GetAttribute("hidden") == "Y",
                IsFormula = !string.IsNullOrWhiteSpace(column.GetAttribute("formula"))
            };
            if (formulas != null)
            {
                cell.FormulaValue = column.FirstChild.InnerText;
                FormulaType formulaType;
                if (Enum.TryParse(formulas.GetAttribute("type"), out formulaType))
                {
                    cell.FormulaType = formulaType;
                }
            }

            return cell;
        }

        /// <summary>
        /// Adds one entry for every cell whose formula is a reference to a master cell of the
        /// same sheet (formulas type REFERENCE), with both cell names and paragraph ids.
        /// </summary>
        public void SetAllExcelFormulaReferenceCell(ref List<ExcelUtils.ExcelFormulaReferenceCell> lstExcelFormulaReferenceCell)
        {
            foreach (XmlElement sheet in _map.SelectNodes("sheet"))
            {
                var sheetId = sheet.GetAttribute("id");
                var paragraphIdByCellName = new Dictionary<string, string>();
                foreach (XmlElement column in sheet.SelectNodes("row/column"))
                {
                    var paragraphId = GetParagraphId(sheetId, column);
                    paragraphIdByCellName[ExcelUtils.GetCellReferenceNameFromParagraphId(paragraphId)] = paragraphId;
                }

                foreach (XmlElement column in sheet.SelectNodes("row/column[formulas/@type='" + ReferenceFormulaType + "']"))
                {
                    var match = MasterCellRegex.Match(column.FirstChild.InnerText);
                    if (!match.Success)
                    {
                        continue;
                    }

                    var paragraphId = GetParagraphId(sheetId, column);
                    var masterCellName = match.Groups["cell"].Value;
                    string masterParagraphId;
                    paragraphIdByCellName.TryGetValue(masterCellName, out masterParagraphId);
                    lstExcelFormulaReferenceCell.Add(new ExcelUtils.ExcelFormulaReferenceCell
                    {
                        CurrentCellName = ExcelUtils.GetCellReferenceNameFromParagraphId(paragraphId),
                        CurrentCellParagraphId = paragraphId,
                        MasterCellName = masterCellName,
                        MasterCellParagraphId = masterParagraphId
                    });
                }
            }
        }

        public string GetDocumentPart(string paragraphId)
        {
            return null;
        }

        /// <summary>
        /// The sheet id of the paragraph; null when the map has no such sheet.
        /// </summary>
        public string GetSectionId(string paragraphId)
        {
            var sheetId = string.IsNullOrEmpty(paragraphId) ? null : paragraphId.Split(';')[0];
            return sheetId != null && _sectionById.ContainsKey(sheetId) ? sheetId : null;
        }

        public bool ParagraphIdIsValid(string paragraphId)
        {
            var sheetId = GetSectionId(paragraphId);
            return sheetId != null && _sectionById[sheetId].ParagraphsId.Contains(paragraphId);
        }

        public string FirstSectionId
        {
            get { return Sections.Length > 0 ? Sections[0].SectionId : null; }
        }

        public string[] ListSectionIds()
        {
            return Sections.Select(s => s.SectionId).ToArray();
        }
    }
}
