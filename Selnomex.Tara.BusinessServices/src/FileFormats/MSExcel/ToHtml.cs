namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using BusinessObjects;
    using Common;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using HtmlAgilityPack;
    using Rdb;
    using Selnomex.Tara.BSInterface.DTOs;
    using Shared.FileFormats.MSExcel;
    using Comment = Selnomex.Tara.BusinessServices.BusinessObjects.Comment;

    /// <summary>
    /// This class turns a workbook into the HTML tables the review shows (one table per visible
    /// worksheet, one cell per td whose id is the cell's paragraph id "sheet;row;col") together
    /// with the cell map MapGenerator reads, and serves that HTML with the review's comment icons.
    /// </summary>
    public class ToHtml
    {
        /// <summary>Get an instance of the logger</summary>
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly BSManager _bsMgr;

        /// <summary>
        /// Everything this class needs comes through bsMgr; the adapter is taken for the same
        /// form as ToExcel.
        /// </summary>
        public ToHtml(MSExcelAdapter msExcelAdapter, BSManager bsMgr)
        {
            this._bsMgr = bsMgr;
        }

        /// <summary>
        /// Reads the xlsx workbook at sourceFile and stores, under the document, htmlFileName (the
        /// HTML tables) and mapFileName (the cell map: document/sheet[@id, @name] with
        /// hidden/columns/column and hidden/rows/row for the hidden indices, and
        /// row[@rowId]/column[@colId] per cell holding a formulas element (formula text, type) and
        /// a value element (the shown value); formula, datetime, number and hidden are "Y" where
        /// they apply). Hidden worksheets and chart sheets are left out.
        /// </summary>
        public void ExcelMLHTMLTable(int documentId, string sourceFile, string htmlFileName, string mapFileName)
        {
            var cultureName = this._bsMgr.CultureManager.DefaultCulture.CultureName;
            var map = new XmlDocument();
            var mapRoot = map.CreateElement("document");
            map.AppendChild(mapRoot);
            var html = new StringBuilder();
            var cellStyles = new Dictionary<string, string>();

            using (var spreadSheet = SpreadsheetDocument.Open(sourceFile, false))
            {
                var workbookPart = spreadSheet.WorkbookPart;
                var stringTablePart = ExcelUtils.GetExcelSharedStringTablePart(spreadSheet);
                var sheets = workbookPart.Workbook.Sheets.Elements<Sheet>().ToList();
                var formulaReferenceCells = new List<ExcelUtils.ExcelFormulaReferenceCell>();

                foreach (var sheet in sheets)
                {
                    var worksheetPart = workbookPart.GetPartById(sheet.Id) as WorksheetPart;
                    if (worksheetPart == null || ExcelUtils.IsSheetHidden(sheet))
                        continue;

                    Log.Debug("rendering worksheet " + sheet.Name);
                    var sheetId = ExcelUtils.GenerateSheetId(sheet.Id, sheets.Count);
                    var sheetEl = map.CreateElement("sheet");
                    sheetEl.SetAttribute("id", sheetId);
                    sheetEl.SetAttribute("name", sheet.Name);
                    mapRoot.AppendChild(sheetEl);

                    // No hidden column list (null) where the worksheet has no column settings.
                    var hiddenColumns = ExcelUtils.PrePopulateHiddenColumns(worksheetPart);
                    var hiddenRows = ExcelUtils.PrePopulateHiddenRows(worksheetPart);
                    AppendHiddenIndices(sheetEl, hiddenColumns?.Select(c => c.Column) ?? Enumerable.Empty<int>(), hiddenRows.Select(r => r.Row));

                    var showGridLines = ExcelUtils.GetWorksheetShowGridLine(worksheetPart);
                    var rows = worksheetPart.Worksheet.Descendants<Row>().Where(r => r.RowIndex != null).ToList();
                    var cells = rows.SelectMany(r => r.Elements<Cell>()).Where(c => c.CellReference != null).ToList();
                    var totalRows = rows.Select(r => (int)r.RowIndex.Value).DefaultIfEmpty(0).Max();
                    var totalColumns = cells.Select(c => ExcelUtils.GetColumnIndexViaCellReference(c.CellReference)).DefaultIfEmpty(0).Max();

                    html.Append("<table id=\"").Append(sheetId).Append("\" cellspacing=\"0\" cellpadding=\"0\">");
                    html.Append("<caption>").Append(System.Web.HttpUtility.HtmlEncode((string)sheet.Name)).Append("</caption>");
                    foreach (var row in rows)
                    {
                        var rowIndex = (int)row.RowIndex.Value;
                        var rowId = ExcelUtils.GenerateRowId(rowIndex, totalRows);
                        var rowEl = map.CreateElement("row");
                        rowEl.SetAttribute("rowId", rowId);
                        sheetEl.AppendChild(rowEl);

                        html.Append("\n<tr>");
                        var nextColumn = 1;
                        foreach (var cell in row.Elements<Cell>().Where(c => c.CellReference != null))
                        {
                            var columnIndex = ExcelUtils.GetColumnIndexViaCellReference(cell.CellReference);
                            // Columns without a cell element still take their place in the table.
                            for (; nextColumn < columnIndex; nextColumn++)
                            {
                                html.Append("<td ").Append(ExcelUtils.RenderDataCellClass(showGridLines, false, false)).Append(">")
                                    .Append(ExcelUtils.RenderEmptyCellText(nextColumn, rowIndex, ref hiddenColumns, ref hiddenRows)).Append("</td>");
                            }
                            nextColumn = columnIndex + 1;

                            var paragraphId = sheetId + ";" + rowId + ";" + ExcelUtils.GenerateColumnId(columnIndex, totalColumns);
                            html.Append(this.RenderCell(spreadSheet, map, rowEl, cell, sheetId, paragraphId, cultureName, stringTablePart,
                                ref formulaReferenceCells, ref hiddenColumns, ref hiddenRows, showGridLines, cellStyles));
                        }
                        html.Append("</tr>");
                    }
                    html.Append("</table>");
                }
            }

            var page = new StringBuilder("<html><head><style type=\"text/css\">");
            foreach (var style in cellStyles)
            {
                page.Append('.').Append(style.Value).Append('{').Append(style.Key).Append('}');
            }
            page.Append("</style></head><body>").Append(html).Append("</body></html>");

            using (var htmlStream = new MemoryStream(Encoding.UTF8.GetBytes(page.ToString())))
            {
                this._bsMgr.FileStore.StoreFile(documentId, htmlFileName, htmlStream);
            }
            using (var mapStream = new MemoryStream())
            {
                map.Save(mapStream);
                mapStream.Position = 0;
                this._bsMgr.FileStore.StoreFile(documentId, mapFileName, mapStream);
            }
        }

        private static void AppendHiddenIndices(XmlElement sheetEl, IEnumerable<int> columns, IEnumerable<int> rows)
        {
            var document = sheetEl.OwnerDocument;
            var hiddenEl = document.CreateElement("hidden");
            var columnsEl = document.CreateElement("columns");
            var rowsEl = document.CreateElement("rows");
            foreach (var column in columns)
            {
                columnsEl.AppendChild(document.CreateElement("column")).InnerText = column.ToString();
            }
            foreach (var row in rows)
            {
                rowsEl.AppendChild(document.CreateElement("row")).InnerText = row.ToString();
            }
            hiddenEl.AppendChild(columnsEl);
            hiddenEl.AppendChild(rowsEl);
            sheetEl.AppendChild(hiddenEl);
        }

        /// <summary>
        /// Adds the cell's column element to rowEl and returns its td.
        /// </summary>
        private string RenderCell(SpreadsheetDocument spreadSheet, XmlDocument map, XmlElement rowEl, Cell cell, string sheetId,
            string paragraphId, string cultureName, SharedStringTablePart stringTablePart,
            ref List<ExcelUtils.ExcelFormulaReferenceCell> formulaReferenceCells, ref List<ExcelUtils.ExcelHiddenColumn> hiddenColumns,
            ref List<ExcelUtils.ExcelHiddenRow> hiddenRows, bool showGridLines, Dictionary<string, string> cellStyles)
        {
            var attrIsFormula = map.CreateAttribute("formula");
            var attrIsDateTime = map.CreateAttribute("datetime");
            var attrIsNumber = map.CreateAttribute("number");
            var attrIsHidden = map.CreateAttribute("hidden");
            bool isFormula = false, isDateTime = false, isNumber = false, isHidden = false;
            var formulaType = ExcelUtils.ExcelFormulaType.NONE;
            string formulaValue = string.Empty, formulaReferenceCell = string.Empty, formulaMasterCell = string.Empty;

            var value = ExcelUtils.ExtractValue(cultureName, cell, stringTablePart, spreadSheet.WorkbookPart, ref attrIsFormula,
                ref isFormula, ref formulaType, ref formulaValue, ref formulaReferenceCells, ref formulaReferenceCell,
                ref formulaMasterCell, ref attrIsDateTime, ref isDateTime, ref attrIsNumber, ref isNumber, ref attrIsHidden,
                ref hiddenColumns, ref hiddenRows, ref isHidden) ?? string.Empty;

            var columnEl = map.CreateElement("column");
            columnEl.SetAttribute("colId", paragraphId.Split(';')[2]);
            // Only the marks that apply are written: MapGenerator reads a present hidden mark as
            // hiding the cell.
            foreach (var attribute in new[] { attrIsFormula, attrIsDateTime, attrIsNumber, attrIsHidden }.Where(a => a.Value == "Y"))
            {
                columnEl.Attributes.Append(attribute);
            }
            var formulasEl = map.CreateElement("formulas");
            formulasEl.SetAttribute("type", formulaType.ToString());
            formulasEl.InnerText = isFormula ? formulaValue : string.Empty;
            columnEl.AppendChild(formulasEl);
            columnEl.AppendChild(map.CreateElement("value")).InnerText = value;
            rowEl.AppendChild(columnEl);

            var colSpan = 1;
            return ExcelUtils.GetHTMLFormatCell(spreadSheet, sheetId, cell, value.Length == 0 ? "&nbsp;" : value, paragraphId,
                ref colSpan, 1, isFormula, formulaValue, isHidden, showGridLines, cellStyles);
        }

        /// <summary>
        /// Writes the stored HTML ("html" "1") with the comment icons of each commented cell put at
        /// the start of its td, and records in docMarkUpParamsDto the commented and bookmarked cells
        /// and the time the later refreshes (UpdateParagraph) count from.
        /// </summary>
        public void GetExcelDocAsHtml(DocMarkUpParamsDTO docMarkUpParamsDto, int[] callerSubjectIds, Stream outputStream)
        {
            var htmlDocument = new HtmlDocument();
            using (var htmlStream = this._bsMgr.FileStore.GetFile(docMarkUpParamsDto.DocumentId, MSExcelAdapter.FILE_TYPE_PRERENDERED_HTML, "1",
                       docMarkUpParamsDto.ModificationCount))
            {
                htmlDocument.Load(htmlStream, Encoding.UTF8);
            }

            docMarkUpParamsDto.LastUpdate = DateTime.MinValue;
            var commentImages = new CommentImages(this._bsMgr, docMarkUpParamsDto, callerSubjectIds);
            foreach (string paragraphId in commentImages.GetAsHashTable().Keys)
            {
                var cellNode = htmlDocument.GetElementbyId(paragraphId);
                var icons = commentImages.RenderStatusIcon(docMarkUpParamsDto.ReviewId, paragraphId, false,
                    docMarkUpParamsDto.HighlightParagraph, false);
                if (cellNode != null && icons.Length > 0)
                {
                    cellNode.PrependChild(HtmlNode.CreateNode("<span>" + icons + "</span>"));
                }
            }

            docMarkUpParamsDto.CommentParaIds = this.ListComments(docMarkUpParamsDto, DateTime.MinValue).Select(c => c.ParagraphId).ToArray();
            docMarkUpParamsDto.BookmarkParaIds = commentImages.GetBookmarkAsHashtable(this._bsMgr, docMarkUpParamsDto).Keys
                .Cast<string>().ToArray();
            // The next refresh overlaps this one by five seconds, so a comment saved meanwhile is
            // not missed.
            docMarkUpParamsDto.LastUpdate = DateTime.Now.AddSeconds(-5);

            htmlDocument.Save(outputStream, Encoding.UTF8);
        }

        /// <summary>
        /// The refresh of a shown workbook: writes "comments" with one "paragraph" element (id)
        /// holding the icon elements of each cell whose comments changed since
        /// docMarkUpParamsDto.LastUpdate, then moves LastUpdate on.
        /// </summary>
        public void UpdateParagraph(DocMarkUpParamsDTO docMarkUpParamsDto, int[] callerSubjectIds, Stream outputStream)
        {
            var lastUpdate = docMarkUpParamsDto.LastUpdate;
            var updatedParagraphIds = new HashSet<string>(this.ListComments(docMarkUpParamsDto, lastUpdate).Select(c => c.ParagraphId));

            // The icons count every comment of the cell, not only the changed ones.
            docMarkUpParamsDto.LastUpdate = DateTime.MinValue;
            var commentImages = new CommentImages(this._bsMgr, docMarkUpParamsDto, callerSubjectIds);
            docMarkUpParamsDto.LastUpdate = DateTime.Now.AddSeconds(-5);

            var result = new XmlDocument();
            var rootEl = result.CreateElement("comments");
            result.AppendChild(rootEl);
            foreach (var paragraphId in updatedParagraphIds)
            {
                var paragraphEl = result.CreateElement("paragraph");
                paragraphEl.SetAttribute("id", paragraphId);
                paragraphEl.InnerXml = commentImages.RenderStatusIcon(docMarkUpParamsDto.ReviewId, paragraphId, false,
                    docMarkUpParamsDto.HighlightParagraph, true);
                rootEl.AppendChild(paragraphEl);
            }

            using (var writer = XmlWriter.Create(outputStream))
            {
                result.WriteTo(writer);
            }
        }

        private IList<Comment> ListComments(DocMarkUpParamsDTO docMarkUpParamsDto, DateTime updatedSince)
        {
            var listCommentParamsDto = new ListCommentParamsDTO
            {
                DocumentId = docMarkUpParamsDto.DocumentId,
                ReviewId = docMarkUpParamsDto.ReviewId,
                UpdateDate = updatedSince
            };
            return this._bsMgr.CommentManager.ListComments((RdbTransaction)null, listCommentParamsDto);
        }
    }
}
