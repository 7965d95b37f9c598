/*
 * Marks each Word table cell in a document with row and column span attributes in a custom
 * namespace. Each table, nested ones included, gets a grid sized from its rows. The rows are
 * walked left to right, placing cells at grid columns that advance by each cell's grid span, and
 * vertically merged continuation cells are folded into the cell above. Each placed cell then gets
 * its computed spans written as attributes. The attributes are set on the in-memory elements, and
 * saving the document is left to the caller.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.TableProcessing
{
  public class DocTableProcessor
  {
    /// <summary>
    /// The spans are written as rowspan and colspan attributes under this namespace, with the tara
    /// prefix.
    /// </summary>
    public static readonly XNamespace Tara = "solratia:tara";
    public static readonly XName TaraRowSpan = Tara + "rowspan";
    public static readonly XName TaraColumnSpan = Tara + "colspan";
    public static readonly string TaraPrefix = "tara";

    public void ProcessDocument(WordprocessingDocument wordDoc)
    {
      OpenXmlPartRootElement rootElement = wordDoc.MainDocumentPart.RootElement;
      IEnumerable<W.Table> tables = rootElement.Descendants<W.Table>();

      foreach (W.Table table in tables)
      {
        (int rowCount, int colCount) = EstimateTableSize(table);
        // Each table gets its own grid, so spans never carry over between tables.
        DocTableBuilder tableBuilder = this.CreateTableBuilder(rowCount, colCount);

        this.UpdateTableBuilder(table, tableBuilder);
        this.InjectPropertyToCells(tableBuilder);
      }
    }

    private DocTableBuilder CreateTableBuilder(int rowCount, int colCount)
    {
      return new DocTableBuilder(rowCount, colCount);
    }

    private void UpdateTableBuilder(W.Table table, DocTableBuilder tableBuilder)
    {
      // rowIndex counts rows, but cellIndex counts grid columns rather than cells: a cell with
      // gridSpan 2 moves the next cell two columns to the right.
      int rowIndex = 0;
      foreach (W.TableRow tableRow in GetTableRows(table))
      {
        int cellIndex = 0;
        foreach (OpenXmlCompositeElement tableElement in GetTableCompositeElements(tableRow))
        {
          if (tableElement is W.TableCell tableCell)
          {
            cellIndex += GetColSpanByUpdatingTableBuilder(tableCell, tableBuilder, rowIndex, cellIndex);
          }
          else if (tableElement is W.CustomXmlRun customXmlRun)
          {
            // A custom XML run may hold content-control cells; their inner table cells are placed
            // in order on the same row.
            IEnumerable<W.SdtCell> sdtCells = customXmlRun.Elements<W.SdtCell>();
            foreach (W.SdtCell sdtCell in sdtCells)
            {
              IEnumerable<W.TableCell> subCells = sdtCell.SdtContentCell.Elements<W.TableCell>();
              foreach (W.TableCell subTableCell in subCells)
              {
                cellIndex += GetColSpanByUpdatingTableBuilder(subTableCell, tableBuilder, rowIndex, cellIndex);
              }
            }
          }
          else if (tableElement is W.SdtCell || tableElement is W.CustomXmlCell)
          {
            // These wrappers may nest, and GetWrappedTableCells unwraps them recursively. Other
            // composite children, such as row properties, match no branch and are skipped.
            foreach (W.TableCell wrappedCell in GetWrappedTableCells(tableElement))
            {
              cellIndex += GetColSpanByUpdatingTableBuilder(wrappedCell, tableBuilder, rowIndex, cellIndex);
            }
          }
        }
        rowIndex++;
      }
    }

    private int GetColSpanByUpdatingTableBuilder(W.TableCell cell, DocTableBuilder tableBuilder, int rowIndex, int cellIndex)
    {
      W.TableCellProperties cellProps = this.GetTableCellProperties(cell);
      int colSpan = this.GetColSpan(cellProps);
      // A continuation cell of a vertical merge is not placed. Instead, the cell above in the same
      // grid column gains one row of span, searching upward past rows where that column is empty.
      if (ShouldCreateAsNewCell(cellProps))
      {
        tableBuilder.CreateCell(rowIndex, cellIndex, colSpan, cell);
      }
      else
      {
        tableBuilder.UpdateCell(rowIndex - 1, cellIndex);
      }
      // The span is returned for continuation cells too, so later cells on the row still land in
      // the right columns.
      return colSpan;
    }

    private void InjectPropertyToCells(DocTableBuilder tableBuilder)
    {
      foreach (DocTableCell docTableCell in tableBuilder.GetAllCells())
      {
        W.TableCell cell = docTableCell.CellReference;
        if (cell != null)
        {
          // The values are the computed spans as decimal strings: a cell merged over three rows
          // and two grid columns gets rowspan 3 and colspan 2.
          cell.SetAttribute(new OpenXmlAttribute(TaraPrefix, TaraRowSpan.LocalName, Tara.NamespaceName, docTableCell.RowSpan.ToString()));
          cell.SetAttribute(new OpenXmlAttribute(TaraPrefix, TaraColumnSpan.LocalName, Tara.NamespaceName, docTableCell.ColSpan.ToString()));
        }
      }
    }

    private (int rowCount, int colCount) EstimateTableSize(W.Table table)
    {
      IEnumerable<W.TableRow> tableRows = this.GetTableRows(table);
      // Width is the widest row measured in grid columns; a table without rows gets width 1 and
      // height 0. Cells wrapped in content controls or custom XML cells count as well, so they
      // stay inside the grid.
      int colCount = tableRows.Select(row => this.GetTableCells(row).Sum(this.GetColSpan)).DefaultIfEmpty(1).Max();
      int rowCount = tableRows.Count();
      return (rowCount, colCount);
    }

    /// <summary>
    /// Uses the table's direct rows when it has any, otherwise every descendant row, such as rows
    /// wrapped in other elements.
    /// </summary>
    private IEnumerable<W.TableRow> GetTableRows(W.Table table) => table.Elements<W.TableRow>().Any() ? table.Elements<W.TableRow>() : table.Descendants<W.TableRow>();

    private IEnumerable<W.TableCell> GetTableCells(W.TableRow row) => GetWrappedTableCells(row);

    private IEnumerable<W.TableCell> GetWrappedTableCells(OpenXmlElement wrapper)
    {
      foreach (OpenXmlElement child in wrapper.Elements())
      {
        if (child is W.TableCell cell)
          yield return cell;
        else if (child is W.SdtContentCell || child is W.SdtCell || child is W.CustomXmlCell)
          foreach (W.TableCell inner in GetWrappedTableCells(child))
            yield return inner;
      }
    }

    private IEnumerable<OpenXmlCompositeElement> GetTableCompositeElements(W.TableRow row) => row.Elements<OpenXmlCompositeElement>();

    private W.TableCellProperties GetTableCellProperties(W.TableCell cell) => cell.Elements<W.TableCellProperties>().FirstOrDefault();

    private int GetColSpan(W.TableCell cell)
    {
      W.TableCellProperties cellProps = this.GetTableCellProperties(cell);
      return this.GetColSpan(cellProps);
    }

    /// <summary>
    /// A cell without properties or without gridSpan counts as one column; gridSpan 3 yields 3.
    /// </summary>
    private int GetColSpan(W.TableCellProperties cellProps) => cellProps?.Elements<W.GridSpan>().FirstOrDefault()?.Val?.Value ?? 1;

    /// <summary>
    /// No vMerge, or vMerge with restart, starts a new cell. A vMerge with no value or any other
    /// value is treated as a continuation.
    /// </summary>
    private bool ShouldCreateAsNewCell(W.TableCellProperties cellProps)
    {
      W.VerticalMerge verticalMerge = cellProps?.Elements<W.VerticalMerge>().FirstOrDefault();
      if (verticalMerge == null)
        return true;
      return verticalMerge.Val?.Value == W.MergedCellValues.Restart;
    }
  }
}
