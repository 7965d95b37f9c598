/*
 * Registers cell styles for a reconciliation Excel report, rewrites HTML fragments before they are
 * written, and routes each reviewed document to a worksheet builder for its file format. AddStyles
 * adds styles to the given SpreadsheetDocument and returns their indexes in a
 * ReconciliationReportStyles object. The worksheet builders receive that object and pass its
 * indexes to each cell write. GenerateDocumentWorksheet picks a builder first by the document's
 * format name and then, for names it does not list, by the type of its file format adapter.
 * ApplyWorkaroundFixes parses an HTML string as XML, runs three tree rewrites in a fixed order and
 * turns the result back into a string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXmlPowerTools;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Color = System.Drawing.Color;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    public partial class TaraExcelReportManager
    {
        #region Private methods

        /// <summary>
        /// Registers eight named styles in the document's stylesheet and stores the index returned
        /// for each in a new ReconciliationReportStyles. All use black Verdana with no pattern
        /// fill; they differ in size (9 pt only for the title), bold, borders, number format and
        /// alignment. The indexes point into this document's stylesheet, so they cannot be reused
        /// with another workbook.
        /// </summary>
        private TaraExcelReportManager.ReconciliationReportStyles AddStyles(SpreadsheetDocument spreadsheetDoc)
        {
            TaraExcelReportManager.ReconciliationReportStyles styles =
                new TaraExcelReportManager.ReconciliationReportStyles();
            // Title style: 9 pt bold with no border, aligned left and centred vertically, with no
            // wrapping.
            styles.TitleStyleIndex = ExtSpreadSheetStyleAccessor.AddStyle(spreadsheetDoc, "Report Title",
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 9.0, Color.Black, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    new DocumentFormat.OpenXml.Spreadsheet.Bold()
                }), ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(new Color?(Color.Black), ExcelBorderTypes.None,
                    BorderStyleValues.None), (string)null, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    ExtSpreadSheetStyleAccessor.CreateAlignment(HorizontalAlignmentValues.Left,
                        VerticalAlignmentValues.Center, false)
                });
            // Summary header: bold 8 pt with a thin border on all sides. The summary content style
            // below is the same but not bold.
            styles.SummaryHeaderStyleIndex = ExtSpreadSheetStyleAccessor.AddStyle(spreadsheetDoc,
                "Report Summary Header",
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 8.0, Color.Black, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    new DocumentFormat.OpenXml.Spreadsheet.Bold()
                }), ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(new Color?(Color.Black), ExcelBorderTypes.All,
                    BorderStyleValues.Thin), (string)null, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    ExtSpreadSheetStyleAccessor.CreateAlignment(HorizontalAlignmentValues.Left,
                        VerticalAlignmentValues.Center, false)
                });
            styles.SummaryContentStyleIndex = ExtSpreadSheetStyleAccessor.AddStyle(spreadsheetDoc,
                "Report Summary Content",
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 8.0, Color.Black, new OpenXmlElement[0]),
                ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(new Color?(Color.Black), ExcelBorderTypes.All,
                    BorderStyleValues.Thin), (string)null, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    ExtSpreadSheetStyleAccessor.CreateAlignment(HorizontalAlignmentValues.Left,
                        VerticalAlignmentValues.Center, false)
                });
            // Column headers are bold 8 pt like the summary header but have no borders; the image
            // builder writes its header row with this index.
            styles.ColumnHeaderStyleIndex = ExtSpreadSheetStyleAccessor.AddStyle(spreadsheetDoc,
                "Report Column Header",
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 8.0, Color.Black, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    new DocumentFormat.OpenXml.Spreadsheet.Bold()
                }), ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(new Color?(Color.Black), ExcelBorderTypes.None,
                    BorderStyleValues.None), (string)null, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    ExtSpreadSheetStyleAccessor.CreateAlignment(HorizontalAlignmentValues.Left,
                        VerticalAlignmentValues.Center, false)
                });
            // "@" is Excel's Text number format, so values in cells with this style are kept as
            // entered rather than read as numbers or dates. It is the only style here with a
            // format code; the others pass null.
            styles.ContentStyleIndex = ExtSpreadSheetStyleAccessor.AddStyle(spreadsheetDoc, "Report Content",
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 8.0, Color.Black, new OpenXmlElement[0]),
                ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(new Color?(Color.Black), ExcelBorderTypes.None,
                    BorderStyleValues.None), "@", new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    ExtSpreadSheetStyleAccessor.CreateAlignment(HorizontalAlignmentValues.Left,
                        VerticalAlignmentValues.Center, false)
                });
            // Same as the content style but with wrapping turned on (the last alignment argument
            // is true) and no "@" format, for long multi-line text.
            styles.WrapContentStyleIndex = ExtSpreadSheetStyleAccessor.AddStyle(spreadsheetDoc, "Report Content - Wrap",
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 8.0, Color.Black, new OpenXmlElement[0]),
                ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(new Color?(Color.Black), ExcelBorderTypes.None,
                    BorderStyleValues.None), (string)null, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    ExtSpreadSheetStyleAccessor.CreateAlignment(HorizontalAlignmentValues.Left,
                        VerticalAlignmentValues.Center, true)
                });
            // This style and the next reuse the name "Report Content - Wrap". They differ only in
            // the reading-order value passed to CreateBiDirectionalAlignment: 1 here and 2 in the
            // next, matching the LeftToRight and RightToLeft property names.
            styles.WrapContentLeftToRightStyleIndex = ExtSpreadSheetStyleAccessor.AddStyle(spreadsheetDoc,
                "Report Content - Wrap",
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 8.0, Color.Black, new OpenXmlElement[0]),
                ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(new Color?(Color.Black), ExcelBorderTypes.None,
                    BorderStyleValues.None), (string)null, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    ExtSpreadSheetStyleAccessor.CreateBiDirectionalAlignment(HorizontalAlignmentValues.Left,
                        VerticalAlignmentValues.Center, true, (UInt32Value)1U)
                });
            styles.WrapContentRightToLeftStyleIndex = ExtSpreadSheetStyleAccessor.AddStyle(spreadsheetDoc,
                "Report Content - Wrap",
                ExtSpreadSheetStyleAccessor.CreateFont("Verdana", 8.0, Color.Black, new OpenXmlElement[0]),
                ExtSpreadSheetStyleAccessor.CreatePatternFill(PatternValues.None, Color.Black),
                ExtSpreadSheetStyleAccessor.CreateBorder(new Color?(Color.Black), ExcelBorderTypes.None,
                    BorderStyleValues.None), (string)null, new OpenXmlElement[1]
                {
                    (OpenXmlElement)
                    ExtSpreadSheetStyleAccessor.CreateBiDirectionalAlignment(HorizontalAlignmentValues.Left,
                        VerticalAlignmentValues.Center, true, (UInt32Value)2U)
                });
            return styles;
        }

        /// <summary>
        /// Runs three rewrites over an HTML fragment and returns the rewritten fragment. The
        /// fragment is wrapped in a temporary dummy root so that several top-level nodes or bare
        /// text parse as one XML document. It must therefore be well-formed XML once wrapped,
        /// because XDocument.Load throws on anything else. Whitespace is preserved so spacing in
        /// the text survives the round trip.
        /// </summary>
        private string ApplyWorkaroundFixes(string html)
        {
            // The whole input is logged at debug level, so a large fragment produces an equally
            // large log entry.
            Logger.Debug("ApplyWorkaroundFixes: " + html);
            XDocument root = XDocument.Load(new StringReader(string.Format("<dummy>{0}</dummy>", html)),
                LoadOptions.PreserveWhitespace);
            ApplyLineBreakFix(root);
            ApplyNumberingFix(root);
            ApplyWordControlsFix(root);
            // Only the children of the dummy root are serialised, so the wrapper added above does
            // not appear in the result. DisableFormatting writes the nodes as they are instead of
            // re-indenting them.
            return string.Concat(
                root.Root.Nodes().Select<XNode, string>(x =>
                    x.ToString(SaveOptions.DisableFormatting)).ToArray<string>());
        }

        /// <summary>
        /// Replaces every element whose id attribute is exactly "TaraBullet" with its first child
        /// node, dropping the wrapper and any later children. For example, &lt;span
        /// id="TaraBullet"&gt;1.&lt;b&gt;x&lt;/b&gt;&lt;/span&gt; becomes just the text "1.". Any
        /// element name matches, not only span.
        /// </summary>
        private void ApplyNumberingFix(XDocument root)
        {
            var nodes = root.Descendants().Where(e =>
            {
                var id = e.Attribute("id");
                if (id != null && id.Value == "TaraBullet")
                    return true;
                else
                    return false;
            });

            // The query is copied to an array first because ReplaceWith changes the tree, and the
            // lazy Descendants sequence should not be walked while nodes are being replaced.
            foreach (var span in nodes.ToArray())
            {
                span.ReplaceWith(span.FirstNode);
            }
        }

        /// <summary>
        /// Adds clear="all" to each br element that has no clear attribute; a br that already has
        /// one keeps its value. Only elements named "br" with no namespace match.
        /// </summary>
        private void ApplyLineBreakFix(XDocument root)
        {
            var nodes = root.Descendants().Where(e => e.Name == "br");
            // Walking the lazy sequence is fine here because only attributes are added; no node is
            // inserted or removed during the loop.
            foreach (var node in nodes)
            {
                if (node.Attribute("clear") == null)
                {
                    XAttribute newAttribute =
                        new XAttribute("clear", "all");
                    node.Add(newAttribute);
                }
            }
        }

        /// <summary>
        /// Collects every span in the document up front and hands them to the array overload; that
        /// overload's return value is not used here. Because the method is internal and static, it
        /// can be called from elsewhere in the assembly without an instance.
        /// </summary>
        internal static void ApplyWordControlsFix(XDocument root)
        {
            ApplyWordControlsFix(root.Descendants().Where(e => e.Name == "span").ToArray());
        }

        /// <summary>
        /// Unwraps spans whose class attribute is exactly "prNonDeletable"; a class list that
        /// includes other names does not match. For each match it recurses over the span's child
        /// elements, inserts what that call returns before the span and then removes the span. It
        /// returns the same array it was given, and the recursive call relies on this to get the
        /// elements it places before the span.
        /// </summary>
        private static IEnumerable<XElement> ApplyWordControlsFix(XElement[] nodes)
        {
            foreach (var span in nodes)
            {
                // The recursive call passes every child element, not only spans, so elements with
                // other names are skipped here and left where they are.
                if (span.Name != "span")
                {
                    continue;
                }

                var classNode = span.Attribute("class");

                if (classNode != null &&
                    classNode.Value == "prNonDeletable")
                {
                    // Only child elements are passed on and reinserted. Text nodes that sit
                    // directly inside the span are not in that array and are removed along with
                    // the span.
                    span.AddBeforeSelf(ApplyWordControlsFix(span.Elements().ToArray()));
                    span.Remove();
                }
            }

            return nodes;
        }

        /// <summary>
        /// Writes the worksheet for one reviewed document, choosing a builder from the document's
        /// format name. The name switch uses exact, case-sensitive matching. Names it does not list
        /// go to the default branch, which asks the file format manager for an adapter and
        /// dispatches on the adapter's type instead.
        /// </summary>
        private void GenerateDocumentWorksheet(
            SpreadsheetDocument spreadsheetDoc,
            ReviewDocumentDTO reviewDocument,
            TaraExcelReportManager.ReconciliationReportSetting reportSetting,
            TaraExcelReportManager.ReconciliationReportExternal external,
            TaraExcelReportManager.ReconciliationReportData data,
            TaraExcelReportManager.ReconciliationReportStyles styles)
        {
            Logger.Debug("processing document id " + (object)reviewDocument.DocumentId);
            // Image formats and the PowerPoint, Word and Excel variants, plus PDF, plain text,
            // VHDL, XML and Fortran, each map straight to a builder here. These names never
            // consult the adapter.
            switch (reviewDocument.DocumentDTO.FormatName)
            {
                case "ImageList":
                case "GenericImage":
                case "GIF":
                case "JPEG":
                case "PNG":
                case "Bitmap":
                    this.GenerateWorksheetForImageDocument(spreadsheetDoc, reviewDocument, reportSetting, external,
                        data, styles);
                    break;
                case "PowerPoint":
                case "PowerPointX":
                case "PowerPointT":
                case "PowerPointS":
                case "PowerPointM":
                case "PowerPointTX":
                case "PowerPointTM":
                case "PowerPointSX":
                case "PowerPointSM":
                    this.GenerateWorksheetForPowerPointDocument(spreadsheetDoc, reviewDocument, reportSetting, external,
                        data, styles);
                    break;
                case "MSWord":
                case "MSWordDocx":
                case "MSWordDocm":
                case "MSWordDotm":
                case "MSWordDotx":
                case "MSWordDot":
                case "MSWordRtf":
                    this.GenerateWorksheetForWordDocument(spreadsheetDoc, reviewDocument, reportSetting, external, data,
                        styles);
                    break;
                case "MSExcel":
                case "MSExcelXlsx":
                case "MSExcelXlsm":
                case "MSExcelXltx":
                case "MSExcelXltm":
                case "MSExcelXlam":
                case "MSExcelXlsb":
                case "MSExcelXlt":
                    this.GenerateWorksheetForExcelDocument(spreadsheetDoc, reviewDocument, reportSetting, external,
                        data, styles);
                    break;
                case "PDF":
                    this.GenerateWorksheetForPdfDocument(spreadsheetDoc, reviewDocument, reportSetting, external, data,
                        styles);
                    break;
                case "PlainText":
                    this.GenerateWorksheetForPlainTextDocument(spreadsheetDoc, reviewDocument, reportSetting, external,
                        data, styles);
                    break;
                case "VHDLSource":
                    this.GenerateWorksheetForVhdlDocument(spreadsheetDoc, reviewDocument, reportSetting, external, data,
                        styles);
                    break;
                case "XMLSource":
                    this.GenerateWorksheetForXmlDocument(spreadsheetDoc, reviewDocument, reportSetting, external, data,
                        styles);
                    break;
                case "Fortran":
                case "Fortran90":
                    this.GenerateWorksheetForFortranDocument(spreadsheetDoc, reviewDocument, reportSetting, external,
                        data, styles);
                    break;
                default:
                    // A type pattern with a discard matches only a non-null adapter of that type
                    // or a subclass. A null adapter, or any other adapter type, therefore reaches
                    // GenerateWorksheetForDefaultDocument. For example, a format name missing from
                    // the list above whose adapter is a PlainTextAdapter still gets the plain-text
                    // layout.
                    switch (external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO
                        .FormatName))
                    {
                        case Selnomex.Tara.BusinessServices.FileFormats.MSWord.MSWordAdapter _:
                            this.GenerateWorksheetForWordDocument(spreadsheetDoc, reviewDocument, reportSetting,
                                external, data, styles);
                            break;
                        case MSExcelAdapter _:
                            this.GenerateWorksheetForExcelDocument(spreadsheetDoc, reviewDocument, reportSetting,
                                external, data, styles);
                            break;
                        case Selnomex.Tara.BusinessServices.FileFormats.PlainText.PlainTextAdapter _:
                            this.GenerateWorksheetForPlainTextDocument(spreadsheetDoc, reviewDocument, reportSetting,
                                external, data, styles);
                            break;
                        default:
                            this.GenerateWorksheetForDefaultDocument(spreadsheetDoc, reviewDocument, reportSetting,
                                external, data, styles);
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Adds a sheet named after the document title, then writes a header row and one row per
        /// comment in the order SortComments returns. Columns 1 to 13 hold position, proposed
        /// change text, comment type, number, comment, user, created and updated dates, status,
        /// reconcile subject, category, original category and author comment. Column 14 holds the
        /// attachment name only when ShowAttachment is set.
        /// </summary>
        private void GenerateWorksheetForImageDocument(
            SpreadsheetDocument spreadsheetDoc,
            ReviewDocumentDTO reviewDocument,
            TaraExcelReportManager.ReconciliationReportSetting reportSetting,
            TaraExcelReportManager.ReconciliationReportExternal external,
            TaraExcelReportManager.ReconciliationReportData data,
            TaraExcelReportManager.ReconciliationReportStyles styles)
        {
            string workSheetId =
                ExtWorksheetAccessor.Add(spreadsheetDoc, reviewDocument.DocumentDTO.Title);
            // Column widths are set before any cell is written. The second call passes 2 in both
            // of its position arguments, and column 2 is where the proposed change text goes.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, workSheetId, 1, 25, 20, false);
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, workSheetId, 2, 2, 80, false);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 1,
                ReportResource.ReconExcel_CommonDoc_Posn, columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 2,
                ReportResource.ReconExcel_CommonDoc_Text, columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 3,
                ReportResource.ReconExcel_CommonDoc_CommentType,
                columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 4,
                ReportResource.ReconExcel_CommonDoc_CommentNo, columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 5,
                ReportResource.ReconExcel_CommonDoc_Comment, columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 6,
                ReportResource.ReconExcel_CommonDoc_User, columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 7,
                ReportResource.ReconExcel_CommonDoc_CreatedDate,
                columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 8,
                ReportResource.ReconExcel_CommonDoc_UpdatedDate,
                columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 9,
                ReportResource.ReconExcel_CommonDoc_CommentStatus,
                columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 10,
                ReportResource.ReconExcel_CommonDoc_ReconcileSubject,
                columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 11,
                ReportResource.ReconExcel_CommonDoc_Category, columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 12,
                ReportResource.ReconExcel_CommonDoc_OriginalCategory,
                columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 13,
                ReportResource.ReconExcel_CommonDoc_AuthorComment,
                columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            // The attachment header and the attachment cell in each row test the same flag, so the
            // column appears in both places or in neither.
            if (reportSetting.ShowAttachment)
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, 1, 14,
                    ReportResource.ReconExcel_CommonDoc_Attachment,
                    columnHeaderStyleIndex: styles.ColumnHeaderStyleIndex);
            // Row 1 holds the headers. rowIndex is incremented before each write, so the first
            // comment lands on row 2 and the n-th on row n+1.
            int rowIndex = 1;
            // A document with no entry in CommentsByDocumentID yields an empty array, so its sheet
            // holds only the header row.
            CommentDTO[] comments = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId)
                ? data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray<CommentDTO>()
                : new CommentDTO[0];
            // All of the document's comments are kept separately from the reported ones, because
            // column 4 gets each comment's number from a lookup over that full set.
            CommentDTO[] allComments = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId)
                ? data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray<CommentDTO>()
                : new CommentDTO[0];
            BSFileFormatAdapter fileFormatAdapter =
                external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);
            // Both maps are keyed by ObjectId. ToDictionary throws ArgumentException on a
            // duplicate key, so ObjectId must be unique within each array.
            Dictionary<int, CommentDTO> commentsById = comments.ToDictionary<CommentDTO, int>(
                c => c.ObjectId);
            Dictionary<int, CommentDTO> allCommentsById = allComments.ToDictionary<CommentDTO, int>(
                c => c.ObjectId);
            // The same adapter decides the row order through SortComments and formats the
            // paragraph id shown in column 1.
            foreach (CommentDTO comment in this.SortComments(fileFormatAdapter, comments))
            {
                ++rowIndex;
                // Column 6 shows the FullName of the comment's subject, or null when SubjectId has
                // no entry in SubjectsBySubjectID.
                string reconcileSubjectName = data.SubjectsBySubjectID.ContainsKey(comment.SubjectId)
                    ? data.SubjectsBySubjectID[comment.SubjectId].FullName
                    : null;
                // The display paragraph id is computed once. It is used as the position cell and
                // is also passed, with the comment type, to GetProposedChangeText.
                string paragraphId =
                    fileFormatAdapter.FormatParagraphIdForDisplay(comment.ParagraphId, false);
                Run[] proposedChangeText = this.GetProposedChangeText(comment.CommentType, paragraphId, external);
                // Columns 1 and 2 are written as inline strings built from runs, which lets the
                // proposed change text carry formatted runs. The other columns are written as
                // plain values.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, workSheetId, rowIndex, 1,
                    ExtWorksheetAccessor.CreateRun(paragraphId), columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, workSheetId, rowIndex, 2, proposedChangeText,
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 3,
                    this.GetCommentType(comment), columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 4,
                    this.GetCommentNumber(allCommentsById, comment),
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 5, comment.CommentText,
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 6, reconcileSubjectName,
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                // Both dates pass true as the second argument of FormatDateForDisplay, so created
                // and updated dates are formatted the same way.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 7,
                    external.BsManager.FormatDateForDisplay(comment.CreateDate, true),
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 8,
                    external.BsManager.FormatDateForDisplay(comment.UpdateDate, true),
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 9,
                    this.GetCommentStatus(comment), columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 10,
                    this.GetReconcileSubjectName(data.SubjectsBySubjectID, comment),
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                // Column 11 takes the comment's current category text and column 12 the reviewer's
                // category text, both passed through GetCommentCategoryText.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 11,
                    this.GetCommentCategoryText(comment.CategoryText),
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 12,
                    this.GetCommentCategoryText(comment.ReviewerCategoryText),
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 13,
                    comment.ReconcileText,
                    columnHeaderStyleIndex: styles.ContentStyleIndex);
                // This check uses the same ShowAttachment flag as the header check, keeping the
                // data columns aligned with the header row.
                if (reportSetting.ShowAttachment)
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, workSheetId, rowIndex, 14,
                        comment.AttachFileName,
                        columnHeaderStyleIndex: styles.ContentStyleIndex);
            }
        }

        #endregion
    }
}
