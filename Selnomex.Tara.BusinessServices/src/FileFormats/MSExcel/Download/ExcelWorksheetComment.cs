/*
 * Turns a list of review notes for one worksheet into Excel cell comments inside an Open XML
 * workbook. Insert first makes sure the sheet has a comments part with author and comment lists,
 * finds or adds the author's index, and loads the sheet's VML drawing. Notes are then grouped by
 * cell name. Each group extends the cell's existing comment or a new one, and gets a hidden note
 * shape in the VML document unless the cell already has one. The VML document is written back
 * once, after every cell has been handled, and a new VML part is linked to the worksheet if it had
 * none.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.Download
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using log4net;
    using Selnomex.Tara.Shared.FileFormats.MSExcel;

    /// <summary>
    /// Writes the review's notes of one worksheet into the downloaded workbook as Excel cell
    /// comments: the comment text goes into the sheet's comments part, and a VML note shape per
    /// cell makes Excel show it. Notes on a cell that already has a comment are appended to it.
    /// </summary>
    public class ExcelWorksheetComment
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Fixed width of every note box, used both in the shape style and to find the column where
        /// the box ends.
        /// </summary>
        private const int CommentWidthInPixel = 216;
        private const string VmlNamespace = "urn:schemas-microsoft-com:vml";
        private const string OfficeNamespace = "urn:schemas-microsoft-com:office:office";
        private const string ExcelNamespace = "urn:schemas-microsoft-com:office:excel";

        private readonly WorksheetPart _worksheetPart;
        /// <summary>
        /// Several entries may share a CellName; Insert handles them as one group per cell.
        /// </summary>
        private readonly List<ExcelUtils.ExcelComment> _comments;
        private readonly string _author;

        public ExcelWorksheetComment(WorksheetPart worksheetPart, List<ExcelUtils.ExcelComment> comments, string author)
        {
            _worksheetPart = worksheetPart;
            _comments = comments;
            _author = author;
        }

        public void Insert()
        {
            Comments comments = GetComments();
            uint authorId = GetAuthorId(comments);
            XmlDocument vml = LoadVmlDrawing();

            // Grouping by cell puts all notes of a cell into one comment and one shape, in the
            // order they appear in the list.
            foreach (var cellComments in _comments.GroupBy(c => c.CellName))
            {
                Comment comment = ExcelUtils.GetExistingComment(_worksheetPart, cellComments.Key);
                if (comment == null)
                {
                    // A new comment is tied to this author's index; an existing comment keeps its
                    // own author and only gets text appended.
                    comment = new Comment(new CommentText()) { Reference = cellComments.Key, AuthorId = authorId };
                    comments.CommentList.AppendChild(comment);
                }

                foreach (ExcelUtils.ExcelComment excelComment in cellComments)
                {
                    // Each label is bold and each text follows on its own line.
                    if (excelComment.ProposedChangesLabelText != string.Empty)
                    {
                        comment.CommentText.AppendChild(ExcelUtils.CreateExcelRun(excelComment.ProposedChangesLabelText, true, true));
                        comment.CommentText.AppendChild(ExcelUtils.CreateExcelRun(excelComment.ProposedChangesText, false, true));
                    }
                    if (excelComment.CommentLabelText != string.Empty)
                    {
                        comment.CommentText.AppendChild(ExcelUtils.CreateExcelRun(excelComment.CommentLabelText, true, true));
                        comment.CommentText.AppendChild(ExcelUtils.CreateExcelRun(excelComment.CommentText, false, true));
                    }
                }

                // The whole group is passed on, so that GetCommentHeightSize receives every note
                // of the cell.
                AddNoteShape(vml, cellComments.Key, cellComments.ToList());
            }

            // Saving once after the loop writes all new shapes in a single pass; shapes added only
            // to the in-memory document would otherwise be lost.
            SaveVmlDrawing(vml);
            Log.Debug("Inserted comments on " + _comments.Select(c => c.CellName).Distinct().Count() + " cells");
        }

        /// <summary>
        /// Creates whatever is missing, from the comments part down to its Authors and CommentList,
        /// so Insert can append to both without null checks.
        /// </summary>
        private Comments GetComments()
        {
            WorksheetCommentsPart commentsPart = _worksheetPart.WorksheetCommentsPart
                                                 ?? _worksheetPart.AddNewPart<WorksheetCommentsPart>();
            if (commentsPart.Comments == null)
                commentsPart.Comments = new Comments(new Authors(), new CommentList());
            if (commentsPart.Comments.Authors == null)
                commentsPart.Comments.Authors = new Authors();
            if (commentsPart.Comments.CommentList == null)
                commentsPart.Comments.CommentList = new CommentList();
            return commentsPart.Comments;
        }

        private uint GetAuthorId(Comments comments)
        {
            // An author's id is its position in the Authors list. With authors "A" and "B" and
            // _author "C", "C" is appended and gets id 2; for "B" the id would be 1.
            List<Author> authors = comments.Authors.Elements<Author>().ToList();
            int index = authors.FindIndex(a => a.Text == _author);
            if (index >= 0)
                return (uint)index;

            comments.Authors.AppendChild(new Author(_author));
            return (uint)authors.Count;
        }

        /// <summary>
        /// The sheet's existing note drawing (legacyDrawing) is reused; a sheet without one gets a
        /// new VML part that the worksheet points at.
        /// </summary>
        private XmlDocument LoadVmlDrawing()
        {
            var vml = new XmlDocument();
            VmlDrawingPart vmlPart = GetVmlDrawingPart();
            if (vmlPart != null)
            {
                using (Stream stream = vmlPart.GetStream(FileMode.Open, FileAccess.Read))
                {
                    vml.Load(stream);
                }
            }
            else
            {
                // A fresh drawing declares the v, o and x prefixes, which AddNoteShape relies on
                // when it creates elements with them.
                vml.LoadXml("<xml xmlns:v=\"" + VmlNamespace + "\" xmlns:o=\"" + OfficeNamespace + "\" xmlns:x=\"" + ExcelNamespace + "\"></xml>");
            }

            // Insert works on the document this call returns.
            return ExcelUtils.ValidateVMLFileOnCommentShape(vml);
        }

        private VmlDrawingPart GetVmlDrawingPart()
        {
            LegacyDrawing legacyDrawing = _worksheetPart.Worksheet.GetFirstChild<LegacyDrawing>();
            // Only the first legacyDrawing element counts; its relationship id names the VML part.
            return legacyDrawing == null ? null : (VmlDrawingPart)_worksheetPart.GetPartById(legacyDrawing.Id);
        }

        private void SaveVmlDrawing(XmlDocument vml)
        {
            // The part is looked up again because LoadVmlDrawing only reads it; a sheet without
            // one gets its part created here.
            VmlDrawingPart vmlPart = GetVmlDrawingPart();
            if (vmlPart == null)
            {
                vmlPart = _worksheetPart.AddNewPart<VmlDrawingPart>();
                // The new legacyDrawing points at the part through the relationship id that the
                // worksheet part assigned to it.
                var legacyDrawing = new LegacyDrawing { Id = _worksheetPart.GetIdOfPart(vmlPart) };
                Worksheet worksheet = _worksheetPart.Worksheet;
                // legacyDrawing must come before these elements in a worksheet.
                OpenXmlElement following = worksheet.ChildElements.FirstOrDefault(e =>
                    e is LegacyDrawingHeaderFooter || e is Picture || e is OleObjects || e is Controls
                    || e is WebPublishItems || e is TableParts || e is WorksheetExtensionList);
                if (following != null)
                    worksheet.InsertBefore(legacyDrawing, following);
                else
                    worksheet.AppendChild(legacyDrawing);
                // Saving the worksheet stores the added legacyDrawing element in its part.
                worksheet.Save();
            }

            // FileMode.Create replaces the part's contents, so the whole drawing, old shapes and
            // new, is written back.
            using (Stream stream = vmlPart.GetStream(FileMode.Create, FileAccess.Write))
            {
                vml.Save(stream);
            }
        }

        /// <summary>
        /// Adds the hidden note box of a cell, placed to the right of the cell and tall enough for
        /// its texts. A cell that already has a note shape keeps it.
        /// </summary>
        private void AddNoteShape(XmlDocument vml, string cellName, List<ExcelUtils.ExcelComment> cellComments)
        {
            // Subtracting one turns the indexes from ExcelUtils into the Row and Column values
            // that are checked for an existing shape and written into ClientData.
            int row = (int)ExcelUtils.GetRowIndex(cellName) - 1;
            int column = ExcelUtils.GetColumnIndexViaCellReference(cellName) - 1;
            if (ExcelUtils.CheckIfVMLShapeExists(vml, row, column))
                return;

            Worksheet worksheet = _worksheetPart.Worksheet;
            // The box starts one column to the right of the cell, on the cell's row. The right
            // column and bottom row start from these values and are passed by ref to the
            // ExcelUtils calls, which set the end position and its offset.
            int leftColumn = column + 1;
            int rightColumn = leftColumn;
            int rightOffset;
            ExcelUtils.GetCommentRightColumnPosition(worksheet, CommentWidthInPixel, 0, ref rightColumn, out rightOffset);
            int topRow = row;
            int bottomRow = topRow;
            int bottomOffset;
            ExcelUtils.GetCommentBottomRowPosition(worksheet, ExcelUtils.GetCommentHeightSize(cellComments), 0, ref bottomRow, out bottomOffset);

            // Shape numbers continue from the shapes already in the drawing: with three existing
            // v:shape elements this gives 1028, so the id ends in s1028 and the z-index is 4.
            int shapeNumber = vml.GetElementsByTagName("shape", VmlNamespace).Count + 1025;
            XmlElement shape = vml.CreateElement("v", "shape", VmlNamespace);
            shape.SetAttribute("id", "_x0000_s" + shapeNumber);
            shape.SetAttribute("type", "#_x0000_t202");
            shape.SetAttribute("style", "position:absolute;margin-left:0;margin-top:0;width:" + CommentWidthInPixel + "px;height:auto;z-index:" + (shapeNumber - 1024) + ";visibility:hidden");
            shape.SetAttribute("fillcolor", "#ffffe1");
            shape.SetAttribute("insetmode", OfficeNamespace, "auto");

            XmlElement fill = vml.CreateElement("v", "fill", VmlNamespace);
            fill.SetAttribute("color2", "#ffffe1");
            shape.AppendChild(fill);
            XmlElement textbox = vml.CreateElement("v", "textbox", VmlNamespace);
            textbox.SetAttribute("style", "mso-direction-alt:auto");
            shape.AppendChild(textbox);

            XmlElement clientData = vml.CreateElement("x", "ClientData", ExcelNamespace);
            clientData.SetAttribute("ObjectType", "Note");
            AppendClientValue(vml, clientData, "MoveWithCells", null);
            AppendClientValue(vml, clientData, "SizeWithCells", null);
            // The Anchor holds eight values in VML order: left column and offset, top row and
            // offset, right column and offset, bottom row and offset.
            AppendClientValue(vml, clientData, "Anchor", string.Join(", ", leftColumn, 15, topRow, 2, rightColumn, rightOffset, bottomRow, bottomOffset));
            AppendClientValue(vml, clientData, "AutoFill", "False");
            AppendClientValue(vml, clientData, "Row", row.ToString());
            AppendClientValue(vml, clientData, "Column", column.ToString());
            shape.AppendChild(clientData);

            vml.DocumentElement.AppendChild(shape);
        }

        /// <summary>
        /// A null value leaves the element empty, as with the MoveWithCells and SizeWithCells
        /// flags.
        /// </summary>
        private static void AppendClientValue(XmlDocument vml, XmlElement clientData, string name, string value)
        {
            XmlElement element = vml.CreateElement("x", name, ExcelNamespace);
            if (value != null)
                element.InnerText = value;
            clientData.AppendChild(element);
        }
    }
}
