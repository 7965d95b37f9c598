/*
 * Builds one worksheet of a reconciliation report for a line-based review document, either plain
 * text or VHDL, reading both through a PlainTextAdapter. Each generator adds a sheet named from
 * the document title and writes header cells into row 1. It then takes the document's comments
 * from the preloaded report data, orders them with SortComments, and writes one row per comment
 * from row 2 down. The adapter supplies the document's lines, so each row can show the line a
 * comment targets next to the proposed change. The two generators differ only in one extra false
 * argument to GetProposedChangeText; a small helper joins subject names into a sorted list.
 */
using System;
using System.Linq;
using System.Web;

using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXmlPowerTools;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.FileFormats.PlainText;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    public partial class TaraExcelReportManager
    {
        #region  For Plain Text Document
        /// <summary>
        /// Writes the plain-text sheet: 13 header columns, or 14 when ShowAttachment is set, then
        /// one row per comment found for this document in data.CommentsByDocumentID. A document
        /// with no entry there gets a sheet holding only the header row.
        /// </summary>
        private void GenerateWorksheetForPlainTextDocument(SpreadsheetDocument spreadsheetDoc, ReviewDocumentDTO reviewDocument, ReconciliationReportSetting reportSetting,
            ReconciliationReportExternal external,
            ReconciliationReportData data,
            ReconciliationReportStyles styles)
        {
            // Every later call addresses the sheet by the name returned here, not by the title
            // passed in.
            var worksheetName = ExtWorksheetAccessor.Add(spreadsheetDoc, reviewDocument.DocumentDTO.Title);

            // Column widths
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 1, 25, 20);  // Line
            // Comes after the call whose range 1 to 25 also covers column 2, so the text column
            // ends at width 80 while the other columns keep 20.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 2, 2, 80);   // Text

            // Column headers
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 1, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Line, styles.ColumnHeaderStyleIndex);
            // Every header takes its text from the report resources and uses the column header
            // style; positions 1 to 13 must stay in step with the cells the loop writes for each
            // comment.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 2, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 3, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 4, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 5, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 6, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 7, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 8, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 9, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 10, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 11, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 12, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 13, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);
            // The same flag also gates the attachment cell in each row. Change both places
            // together, or column 14 gets values without a heading, or a heading without values.
            if (reportSetting.ShowAttachment)
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 14, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);

            // Starts on the header row. The loop increments before writing, so the first comment
            // lands in row 2 and the nth in row n+1.
            var rowIndex = 1;

            // Comments on the current document (GroupA)
            var reviewDocumentGroupACommentArr = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];
            // All the comments sent on the current document (GroupB)
            var reviewDocumentGroupBCommentArr = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];

            // Get content "lines" of the the document (plain-text, .txt) to display
            var fileFormatAdapter = external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);
            // The explicit cast throws InvalidCastException if the adapter registered for this
            // format is not a PlainTextAdapter.
            PlainTextAdapter plainTextAdapter = (PlainTextAdapter)fileFormatAdapter;
            // The loop indexes these lines with the comment's 1-based line number minus one.
            var lines = plainTextAdapter.GetLines(reviewDocument.DocumentId);

            // ToDictionary throws ArgumentException when two comments share an ObjectId, so the
            // ids within each group must be distinct.
            var groupAComments = reviewDocumentGroupACommentArr.ToDictionary(c => c.ObjectId);
            // Group B holds every comment sent on the document. GetCommentNumber resolves the
            // comment number against this full set rather than against only the reported comments.
            var groupBComments = reviewDocumentGroupBCommentArr.ToDictionary(c => c.ObjectId);

            // Sort comments
            var sortedCommentsForReport = SortComments(plainTextAdapter, reviewDocumentGroupACommentArr);
            // Only Group A comments produce rows, in the order SortComments returns them.
            foreach (var comment in sortedCommentsForReport)
            {
                // Incremented first, so no row overwrites the header.
                rowIndex++;

                // Stays null when the comment's subject is missing from SubjectsBySubjectID, and
                // that null is passed as the User cell value.
                string reconciledBy = null;
                if (data.SubjectsBySubjectID.ContainsKey(comment.SubjectId))
                    reconciledBy = data.SubjectsBySubjectID[comment.SubjectId].FullName;

                // Line
                int lineNumber = int.Parse(comment.ParagraphId);
                // The int.Parse above throws FormatException when ParagraphId is not an integer,
                // so every comment on this sheet must carry a numeric line id.
                string originalLine = null;
                // A line number of 0 or less leaves originalLine null and reads no line. For
                // ParagraphId "3", the text comes from lines[2].
                if (lineNumber > 0)
                    originalLine = lines[lineNumber - 1]; // Line numbers are 1-based
                // Line number for display
                var paragraphIdForDisplay = plainTextAdapter.FormatParagraphIdForDisplay(comment.ParagraphId, false);
                // Builds the column 2 content from the comment type, the display id, the
                // document's current line, and the comment's stored original and paragraph text.
                var paragraphText = GetProposedChangeText(comment.CommentType, paragraphIdForDisplay, external, originalLine, comment.OriginalText, comment.ParagraphText);

                // Column 1 is an inline string made from a run of the display id. Column 2 uses
                // the wrap style so long lines stay readable at width 80.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowIndex, 1, ExtWorksheetAccessor.CreateRun(paragraphIdForDisplay), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowIndex, 2, paragraphText, styles.WrapContentStyleIndex);

                // Comment Type
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 3, GetCommentType(comment), styles.ContentStyleIndex);

                // Comment #
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 4, GetCommentNumber(groupBComments, comment), styles.ContentStyleIndex);

                // Comment
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 5, comment.CommentText, styles.ContentStyleIndex);

                // User
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 6, reconciledBy, styles.ContentStyleIndex);

                // Created Date
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 7, external.BsManager.FormatDateForDisplay(comment.CreateDate, true), styles.ContentStyleIndex);

                // Last Updated Date
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 8, external.BsManager.FormatDateForDisplay(comment.UpdateDate, true), styles.ContentStyleIndex);

                // Comment status
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 9, GetCommentStatus(comment), styles.ContentStyleIndex);

                // Session Subject
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 10, GetReconcileSubjectName(data.SubjectsBySubjectID, comment), styles.ContentStyleIndex);

                // Category
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 11, GetCommentCategoryText(comment.CategoryText), styles.ContentStyleIndex);

                // Original Category
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 12, GetCommentCategoryText(comment.ReviewerCategoryText), styles.ContentStyleIndex);

                // Author Comment
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 13, comment.ReconcileText, styles.ContentStyleIndex);

                // Uses the same flag as the header, so the attachment cell appears only when
                // column 14 has a heading.
                if (reportSetting.ShowAttachment)
                    // Attachment
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 14, comment.AttachFileName, styles.ContentStyleIndex);

            }
        }

        /// <summary>
        /// Projects each subject's FullName, sorts the names ascending with the default string
        /// ordering, and joins them with ";". For example, names "Smith" and "Adams" give
        /// "Adams;Smith", and an empty array gives an empty string.
        /// </summary>
        private string GenerateNameList(SubjectDTO[] subjects)
        {
            var names = from x in subjects select x.FullName;
            // Sorting happens before the join, so the output is independent of the order of the
            // input array.
            return string.Join(";", from n in names orderby n select n);
        }
        #endregion

        #region For VHDL Document
        /// <summary>
        /// Builds the VHDL sheet with the same columns, data sources and row layout as the
        /// plain-text sheet. VHDL documents are also read through PlainTextAdapter, so the cast
        /// below throws if their format's adapter is another type.
        /// </summary>
        private void GenerateWorksheetForVhdlDocument(SpreadsheetDocument spreadsheetDoc, ReviewDocumentDTO reviewDocument, ReconciliationReportSetting reportSetting,
            ReconciliationReportExternal external,
            ReconciliationReportData data,
            ReconciliationReportStyles styles)
        {
            // Every later call addresses the sheet by the name returned here.
            var worksheetName = ExtWorksheetAccessor.Add(spreadsheetDoc, reviewDocument.DocumentDTO.Title);

            // Column widths
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 1, 25, 20);  // Line
            // Follows the 1 to 25 width call, so column 2 ends at 80 and the rest stay at 20.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 2, 2, 80);   // Text

            // Column headers
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 1, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Line, styles.ColumnHeaderStyleIndex);
            // Header positions must match the row cells written below; any column change has to be
            // made in both generators to keep the sheets alike.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 2, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 3, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 4, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 5, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 6, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 7, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 8, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 9, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 10, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 11, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 12, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 13, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);
            // Also gates the attachment cell in each row; the two must change together.
            if (reportSetting.ShowAttachment)
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 14, Tara.BusinessServices.App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);

            // The loop increments before writing, so data starts in row 2.
            var rowIndex = 1;

            // Comments on the current document (GroupA)
            var reviewDocumentGroupACommentArr = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];
            // All the comments sent on the current document (GroupB)
            var reviewDocumentGroupBCommentArr = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];

            // Get content "lines" of the the document (plain-text, .txt) to display
            var fileFormatAdapter = external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);
            // The explicit cast throws InvalidCastException for an adapter of any other type.
            PlainTextAdapter plainTextAdapter = (PlainTextAdapter)fileFormatAdapter;
            var lines = plainTextAdapter.GetLines(reviewDocument.DocumentId);

            // Throws ArgumentException on a duplicate ObjectId within either group, before any
            // data row is written.
            var groupAComments = reviewDocumentGroupACommentArr.ToDictionary(c => c.ObjectId);
            // The full set of sent comments that GetCommentNumber looks each row's number up in.
            var groupBComments = reviewDocumentGroupBCommentArr.ToDictionary(c => c.ObjectId);

            // Sort comments
            var sortedCommentsForReport = SortComments(plainTextAdapter, reviewDocumentGroupACommentArr);
            // Rows follow the SortComments order of the Group A comments only; an empty group
            // leaves just the header row.
            foreach (var comment in sortedCommentsForReport)
            {
                rowIndex++;

                // Left null when the subject is not in SubjectsBySubjectID, and written to the
                // User cell as is.
                string reconciledBy = null;
                if (data.SubjectsBySubjectID.ContainsKey(comment.SubjectId))
                    reconciledBy = data.SubjectsBySubjectID[comment.SubjectId].FullName;

                // Line
                int lineNumber = int.Parse(comment.ParagraphId);
                // The parse above throws FormatException for a non-numeric ParagraphId.
                string originalLine = null;
                // Only positive line numbers read a line: ParagraphId "5" reads lines[4], while 0
                // leaves originalLine null.
                if (lineNumber > 0)
                    originalLine = lines[lineNumber - 1]; // Line numbers are 1-based
                // Line number for display
                var paragraphIdForDisplay = plainTextAdapter.FormatParagraphIdForDisplay(comment.ParagraphId, false);
                // The trailing false argument is the only difference from the plain-text sheet's
                // call, and everything else in the row matches it.
                var paragraphText = GetProposedChangeText(comment.CommentType, paragraphIdForDisplay, external, originalLine, comment.OriginalText, comment.ParagraphText,false);



                // Column 1 holds the display id as a run. Column 2 holds the proposed change text
                // with wrapping.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowIndex, 1, ExtWorksheetAccessor.CreateRun(paragraphIdForDisplay), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowIndex, 2, paragraphText, styles.WrapContentStyleIndex);

                // Comment Type
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 3, GetCommentType(comment), styles.ContentStyleIndex);

                // Comment #
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 4, GetCommentNumber(groupBComments, comment), styles.ContentStyleIndex);

                // Comment
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 5, comment.CommentText, styles.ContentStyleIndex);

                // User
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 6, reconciledBy, styles.ContentStyleIndex);

                // Created Date
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 7, external.BsManager.FormatDateForDisplay(comment.CreateDate, true), styles.ContentStyleIndex);

                // Last Updated Date
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 8, external.BsManager.FormatDateForDisplay(comment.UpdateDate, true), styles.ContentStyleIndex);

                // Comment status
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 9, GetCommentStatus(comment), styles.ContentStyleIndex);

                // Session Subject
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 10, GetReconcileSubjectName(data.SubjectsBySubjectID, comment), styles.ContentStyleIndex);

                // Category
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 11, GetCommentCategoryText(comment.CategoryText), styles.ContentStyleIndex);

                // Original Category
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 12, GetCommentCategoryText(comment.ReviewerCategoryText), styles.ContentStyleIndex);

                // Author Comment
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 13, comment.ReconcileText, styles.ContentStyleIndex);

                // Written only when the header also shows the attachment column.
                if (reportSetting.ShowAttachment)
                    // Attachment
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowIndex, 14, comment.AttachFileName, styles.ContentStyleIndex);

            }
        }
        #endregion
    }
}
