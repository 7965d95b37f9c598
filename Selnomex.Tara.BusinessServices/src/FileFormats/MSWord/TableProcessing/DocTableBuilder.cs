/*
 * Places a table's cells on a row-by-column grid and counts their vertical spans. Each cell sits
 * at its top-left grid position, empty slots stay null, and positions outside the grid are
 * silently ignored.
 */
using System.Collections.Generic;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.TableProcessing
{
  internal class DocTableBuilder
  {
    private readonly int MaxRow;
    private readonly int MaxCol;

    public readonly DocTableCell[,] Map;

    public DocTableBuilder(int maxRow, int maxCol)
    {
      this.MaxRow = maxRow;
      this.MaxCol = maxCol;
      this.Map = new DocTableCell[maxRow, maxCol];
    }

    public void CreateCell(int row, int col, int colSpan, W.TableCell cellReference)
    {
      if (this.IsInRange(row, col))
      {
        this.Map[row, col] = new DocTableCell
        {
          RowSpan = 1,
          ColSpan = colSpan,
          CellReference = cellReference
        };
      }
    }

    /// <summary>
    /// Walks up from the given slot past empty slots to the nearest cell and adds one to its row
    /// span. For example, with a cell at (0,1) already spanning 2 rows, UpdateCell(1,1) on an empty
    /// (1,1) reaches it and raises RowSpan to 3. If the walk goes above row 0, nothing changes.
    /// </summary>
    public void UpdateCell(int row, int col)
    {
      if (this.IsInRange(row, col))
      {
        DocTableCell cell = this.Map[row, col];
        while (cell == null)
        {
          row--;
          if (!this.IsInRange(row, col))
          {
            return;
          }
          cell = this.Map[row, col];
        }
        cell.RowSpan++;
      }
    }

    public IEnumerable<DocTableCell> GetAllCells()
    {
      for (int rowIndex = 0; rowIndex < Map.GetLength(0); rowIndex++)
      {
        for (int colIndex = 0; colIndex < Map.GetLength(1); colIndex++)
        {
          DocTableCell cell = Map[rowIndex, colIndex];
          if (cell != null)
            yield return cell;
        }
      }
    }

    private bool IsInRange(int row, int col)
    {
      return row >= 0 && row < this.MaxRow && col >= 0 && col < this.MaxCol;
    }
  }
}
