/*
 * Grid entry for one Word table cell, with its row and column spans.
 */
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.TableProcessing
{
  internal class DocTableCell
  {
    public int RowSpan { get; set; }
    public int ColSpan { get; set; }
    public W.TableCell CellReference { get; set; }
  }
}
