/*
 * Builds one worksheet of review comments for a document stored as plain lines, in an Open XML
 * spreadsheet. It has two entry points, one named for XML and one for Fortran, and both run the
 * same steps. Each adds a sheet named after the document title and sets column widths. It writes a
 * header row, then loads the document's lines through its plain-text adapter. It then writes one
 * row per comment, in the order SortComments returns, using the shared helpers of the partial
 * class to format each cell.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXmlPowerTools;
using System;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.FileFormats.PlainText;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    public partial class TaraExcelReportManager
    {
        /// <summary>
        /// Writes the sheet for a document reached as XML. It needs the data lookups keyed by
        /// DocumentId and SubjectId, and an adapter for the document's FormatName that is a
        /// PlainTextAdapter. Row 1 holds headers and comment rows start at row 2.
        /// </summary>
        private void GenerateWorksheetForXmlDocument(SpreadsheetDocument spreadsheetDoc, ReviewDocumentDTO reviewDocument,
                                                     ReconciliationReportSetting reportSetting, 
                                                     ReconciliationReportExternal external, ReconciliationReportData data, 
                                                     ReconciliationReportStyles styles)
        {
            string sheetId = null;
            string worksheetName = reviewDocument.DocumentDTO.Title;
            // The sheet id returned here addresses every later width and cell call, so the sheet
            // must exist before anything is written to it.
            sheetId = ExtWorksheetAccessor.Add(spreadsheetDoc, worksheetName);

            // The first call passes columns 1 to 25 with width 20. The second call targets column
            // 2 alone with width 80. Column 2 is the one whose cells get the wrapping style below.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, sheetId, 1, 25, 20, false);
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, sheetId, 2, 2, 80, false);
            // First row (title row).
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 1, ReportResource.ReconExcel_CommonDoc_Line, styles.ColumnHeaderStyleIndex);
            // Header captions come from localized resources, so the header text follows the
            // resource culture, not the comment data.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 2, ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 3, ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 4, ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 5, ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 6, ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 7, ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 8, ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 9, ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 10, ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 11, ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 12, ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 13, ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);
            // Column 14 appears only when ShowAttachment is set. The same flag gates the per-row
            // attachment cell, which keeps headers and data in the same columns.
            if (reportSetting.ShowAttachment) ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 14, ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);

            // Next rows.
            int row = 1;
            // A document with no entry yields an empty array, so the sheet ends up with just the
            // header row. These are the comments that become rows.
            CommentDTO[] comments = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ?
                                    data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray() :
                                    new CommentDTO[0];
            // The wider set of the document's comments is used only for the comment number in
            // column 4, not for the rows themselves.
            CommentDTO[] allComments = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ?
                                    data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray() :
                                    new CommentDTO[0];
            // The direct cast throws InvalidCastException if the adapter for this format is not a
            // PlainTextAdapter.
            PlainTextAdapter plainTextAdapter = (PlainTextAdapter)external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);
            // The lines are read once. Each comment later picks its original line from this array
            // by its 1-based paragraph number.
            string[] allLines = plainTextAdapter.GetLines(reviewDocument.DocumentId);
            var commentsById = comments.ToDictionary(c => c.ObjectId);
            // ToDictionary throws ArgumentException if two comments share an ObjectId, so ids must
            // be unique within the document.
            var allCommentsById = allComments.ToDictionary(c => c.ObjectId);
            // Row order is whatever SortComments returns for this adapter, not the order of the
            // input array.
            foreach (CommentDTO comment in SortComments(plainTextAdapter, comments))
            {
                // Incrementing before writing places the first comment on row 2, directly under
                // the header.
                row++;
                // Column 1: Comment line.
                // Column 2: Text containing deletion and/or insertion.
                string subjectFullName = data.SubjectsBySubjectID.ContainsKey(comment.SubjectId) ?
                                         data.SubjectsBySubjectID[comment.SubjectId].FullName : null;
                // ParagraphId must be a decimal integer, or Int32.Parse throws FormatException.
                // For example, "3" selects allLines[2], the third line. A value of 0 or less
                // leaves the original text null. A value above the line count throws
                // IndexOutOfRangeException.
                var paragraphIndex = Int32.Parse(comment.ParagraphId);
                string originalParagraphText = null;
                if (paragraphIndex > 0) originalParagraphText = allLines[paragraphIndex - 1];
                // The display form of the id fills column 1 and is also handed to the change-text
                // builder.
                var paragraphId = plainTextAdapter.FormatParagraphIdForDisplay(comment.ParagraphId, false);
                // The change runs are built from the comment type and the line as it now stands in
                // the document. The comment's stored original text and paragraph text are passed
                // as well.
                var runs = GetProposedChangeText(comment.CommentType, paragraphId, external, originalParagraphText, comment.OriginalText, comment.ParagraphText, false);
                // Column 1 is written as a single inline-string run, while column 2 takes the
                // formatted runs from the previous step.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, sheetId, row, 1, ExtWorksheetAccessor.CreateRun(paragraphId), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, sheetId, row, 2, runs, styles.WrapContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 3, GetCommentType(comment), styles.ContentStyleIndex);
                // The number is looked up in the dictionary of all the document's comments, not in
                // the set being written.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 4, GetCommentNumber(allCommentsById, comment), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 5, comment.CommentText, styles.ContentStyleIndex);
                // The user cell is null when the comment's SubjectId has no entry in the subject
                // lookup.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 6, subjectFullName, styles.ContentStyleIndex);
                // Both date columns go through the manager's display formatter with the same flag,
                // so created and updated dates look alike.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 7, external.BsManager.FormatDateForDisplay(comment.CreateDate, true), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 8, external.BsManager.FormatDateForDisplay(comment.UpdateDate, true), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 9, GetCommentStatus(comment), styles.ContentStyleIndex);
                // The reconcile subject name is resolved from the same subject lookup used for the
                // user column.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 10, GetReconcileSubjectName(data.SubjectsBySubjectID, comment), styles.ContentStyleIndex);
                // Column 11 holds the comment's current category and column 12 holds its reviewer
                // category, each passed through the same text helper.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 11, GetCommentCategoryText(comment.CategoryText), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 12, GetCommentCategoryText(comment.ReviewerCategoryText), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 13, comment.ReconcileText, styles.ContentStyleIndex);
                if (reportSetting.ShowAttachment) ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 14, comment.AttachFileName, styles.ContentStyleIndex);
            }
        }

        /// <summary>
        /// Writes the sheet for a document reached as Fortran. The body repeats the XML method step
        /// for step, with the same columns, lookups and row layout, so a change to one usually
        /// needs the same change in the other.
        /// </summary>
        private void GenerateWorksheetForFortranDocument(SpreadsheetDocument spreadsheetDoc, ReviewDocumentDTO reviewDocument,
                                                     ReconciliationReportSetting reportSetting,
                                                     ReconciliationReportExternal external, ReconciliationReportData data,
                                                     ReconciliationReportStyles styles)
        {
            string sheetId = null;
            string worksheetName = reviewDocument.DocumentDTO.Title;
            // Uses the document title as the sheet name, as the XML method does.
            sheetId = ExtWorksheetAccessor.Add(spreadsheetDoc, worksheetName);

            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, sheetId, 1, 25, 20, false);
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, sheetId, 2, 2, 80, false);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 1, ReportResource.ReconExcel_CommonDoc_Line, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 2, ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 3, ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 4, ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 5, ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 6, ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 7, ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 8, ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 9, ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 10, ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 11, ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 12, ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 13, ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);
            // The attachment header is added under the same ShowAttachment condition as the
            // attachment cells in the loop.
            if (reportSetting.ShowAttachment) ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, 1, 14, ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);

            // Next rows.
            int row = 1;
            // Falls back to an empty array when the document has no comments, giving a header-only
            // sheet.
            CommentDTO[] comments = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ?
                                    data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray() :
                                    new CommentDTO[0];
            CommentDTO[] allComments = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ?
                                    data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray() :
                                    new CommentDTO[0];
            // This also requires a PlainTextAdapter for the format name, or the cast throws.
            PlainTextAdapter plainTextAdapter = (PlainTextAdapter)external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);
            string[] allLines = plainTextAdapter.GetLines(reviewDocument.DocumentId);
            var commentsById = comments.ToDictionary(c => c.ObjectId);
            // Duplicate ObjectIds within the document make ToDictionary throw here, before any row
            // is written.
            var allCommentsById = allComments.ToDictionary(c => c.ObjectId);
            // SortComments fixes the row order here as well.
            foreach (CommentDTO comment in SortComments(plainTextAdapter, comments))
            {
                row++;
                // Column 1: Comment line.
                // Column 2: Text containing deletion and/or insertion.
                string subjectFullName = data.SubjectsBySubjectID.ContainsKey(comment.SubjectId) ?
                                         data.SubjectsBySubjectID[comment.SubjectId].FullName : null;
                // The same 1-based rule applies: 0 or less means no original line, and a number
                // past the end of allLines throws.
                var paragraphIndex = Int32.Parse(comment.ParagraphId);
                string originalParagraphText = null;
                if (paragraphIndex > 0) originalParagraphText = allLines[paragraphIndex - 1];
                var paragraphId = plainTextAdapter.FormatParagraphIdForDisplay(comment.ParagraphId, false);
                // The last argument is false, matching the XML path.
                var runs = GetProposedChangeText(comment.CommentType, paragraphId, external, originalParagraphText, comment.OriginalText, comment.ParagraphText, false);
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, sheetId, row, 1, ExtWorksheetAccessor.CreateRun(paragraphId), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, sheetId, row, 2, runs, styles.WrapContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 3, GetCommentType(comment), styles.ContentStyleIndex);
                // Numbering draws on all of the document's comments, as in the XML method.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 4, GetCommentNumber(allCommentsById, comment), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 5, comment.CommentText, styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 6, subjectFullName, styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 7, external.BsManager.FormatDateForDisplay(comment.CreateDate, true), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 8, external.BsManager.FormatDateForDisplay(comment.UpdateDate, true), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 9, GetCommentStatus(comment), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 10, GetReconcileSubjectName(data.SubjectsBySubjectID, comment), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 11, GetCommentCategoryText(comment.CategoryText), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 12, GetCommentCategoryText(comment.ReviewerCategoryText), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 13, comment.ReconcileText, styles.ContentStyleIndex);
                // The attachment file name is written only when the attachment column exists.
                if (reportSetting.ShowAttachment) ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, sheetId, row, 14, comment.AttachFileName, styles.ContentStyleIndex);
            }
        }
    }
}
