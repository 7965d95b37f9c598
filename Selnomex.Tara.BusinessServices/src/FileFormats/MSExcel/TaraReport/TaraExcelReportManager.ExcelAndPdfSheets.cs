/*
 * Adds one worksheet to the reconciliation report workbook for a reviewed document, with a header
 * row of localized labels and then one row per comment. There are two builders: one for
 * spreadsheet-format source documents, which uses the document's worksheet maps and current
 * paragraph text, and one for PDF documents, which leaves paragraph text empty and adds agree and
 * disagree columns. Both take the document's comments from the per-document dictionaries in the
 * report data, index every comment by ObjectId for numbering, order rows with SortComments, and
 * write each cell through ExtWorksheetAccessor using the style indexes in the styles object.
 * SetCellDirectionality is a separate cell writer. It picks a left-to-right, right-to-left or
 * neutral wrap style from the directionality of the root comment's original text, which
 * GetActualComment finds by following parent links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using log4net;
using OpenXmlPowerTools;
using Selnomex.Tara.BusinessServices.Bidirectional;
using Selnomex.Tara.BusinessServices.FileFormats.PDF;
using Selnomex.Tara.BSInterface.DTOs;


namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    public partial class TaraExcelReportManager
    {

        /// <summary>
        /// Writes the proposed-change runs into one cell, choosing the style from the
        /// directionality of the root comment's text rather than the passed comment's text. A reply
        /// therefore takes the direction of the comment thread it belongs to.
        /// </summary>
        private void SetCellDirectionality(SpreadsheetDocument spreadsheetDoc,
                                           ReconciliationReportStyles styles,
                                           string documentWorksheetName,
                                           int rowIndex,
                                           int columnIndex,
                                           Run[] proposeChangeText,
                                           BidirectionalMarkerModifier bidiMod,
                                           CommentDTO comment,
                                           IReadOnlyDictionary<int, CommentDTO> dictionaryOfCommentDtos)
        {
            // Resolves the comment to the top of its parent chain, as far as the dictionary
            // reaches, before its OriginalText is inspected.
            CommentDTO actualComment = GetActualComment(comment, dictionaryOfCommentDtos);
            // The three branches differ only in the style index passed. Any directionality value
            // other than the two explicit ones falls to the default branch and gets the plain wrap
            // style.
            switch (bidiMod.GetContentDirectionalityOnBidi(actualComment.OriginalText))
            {
                case BidirectionalMarkerModifier.Directionality.LeftToRight:
                    ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, documentWorksheetName, rowIndex, columnIndex,
                        proposeChangeText,
                        styles.WrapContentLeftToRightStyleIndex);
                    break;
                case BidirectionalMarkerModifier.Directionality.RightToLeft:
                    ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, documentWorksheetName, rowIndex, columnIndex,
                        proposeChangeText,
                        styles.WrapContentRightToLeftStyleIndex);
                    break;
                // Covers every remaining enum value, so the cell is always written, even when no
                // direction is detected.
                default:
                    ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, documentWorksheetName, rowIndex, columnIndex,
                        proposeChangeText,
                        styles.WrapContentStyleIndex);
                    break;
            }
        }

        /// <summary>
        /// Walks ParentCommentId links through the dictionary until the current comment's parent id
        /// is not a key, then returns that comment. For example, if comment 7 has parent 5, comment
        /// 5 has parent 0, and 0 is not a key, the result is comment 5. If the first parent id is
        /// absent, the passed comment itself is returned. The parent links must not form a cycle,
        /// because nothing else ends the loop.
        /// </summary>
        private CommentDTO GetActualComment(CommentDTO comment,
                                            IReadOnlyDictionary<int, CommentDTO> dictionaryOfCommentDtos)
        {
            // Only comments present in the dictionary count as parents, so a parent outside the
            // supplied set stops the walk at its child.
            while (dictionaryOfCommentDtos.ContainsKey(comment.ParentCommentId))
            {
                comment = dictionaryOfCommentDtos[comment.ParentCommentId];
            }

            return comment;
        }

        private void GenerateWorksheetForExcelDocument(SpreadsheetDocument spreadsheetDoc,
                                                       ReviewDocumentDTO reviewDocument,
                                                       ReconciliationReportSetting reportSetting,
                                                       ReconciliationReportExternal external,
                                                       ReconciliationReportData data,
                                                       ReconciliationReportStyles styles)
        {
            #region Create new worksheet

            // Later calls address the sheet by the name returned here, not by the document title.
            // The sheet must therefore be added before any width or cell is set.
            var documentWorksheetName = ExtWorksheetAccessor.Add(spreadsheetDoc, reviewDocument.DocumentDTO.Title);

            // Column widths are set before any rows are written. The second call targets column 2
            // alone, the column that holds the wrapped proposed-change text written in each data
            // row.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, documentWorksheetName, 1, 25, 20);
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, documentWorksheetName, 2, 2, 80);

            #endregion

            #region Create worksheet header

            // Row 1 is the header. Every label comes from the report resource strings and uses the
            // column-header style, and columns 1 to 13 are always present.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 1,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Para, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 2,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 3,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 4,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 5,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 6,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 7,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 8,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 9,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 10,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 11,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 12,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 13,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);

            // The attachment header in column 14 appears only when the setting is on. The same
            // flag is checked again for every data row, which keeps header and data columns
            // aligned.
            if (reportSetting.ShowAttachment)
            {
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 14,
                    App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);
            }
            #endregion

            #region Create data below worksheet header

            // Starts at the header row and is incremented before each comment is written, so the
            // first comment lands on row 2.
            int currentRowIndex = 1;
            // A document with no entry gets an empty array. The loop then writes nothing, and the
            // sheet keeps only its header row.
            CommentDTO[] comments = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];
            // The full comment set for the document is used only for numbering. It can contain
            // comments that do not get a row in this sheet.
            CommentDTO[] allComments = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];                     
            
            // The adapter is cast to the spreadsheet adapter so that its worksheet map and
            // paragraph-text calls are available. An adapter of any other type for this format
            // name would make the cast throw InvalidCastException.
            MSExcelAdapter fileFormatAdapter = (MSExcelAdapter)external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);
            // The maps are keyed by string and are fetched once for the document and its
            // modification count. Every display paragraph id in the loop below is then formatted
            // against them.
            Dictionary<string, MapGenerator.Map1Worksheet> map1Worksheets = fileFormatAdapter.GetAllMap1Worksheets(reviewDocument.DocumentId, reviewDocument.DocumentDTO.ModificationCount);

            // ToDictionary throws ArgumentException if two comments share an ObjectId, so ids must
            // be unique within each array.
            Dictionary<int, CommentDTO> dictionaryOfCommentDtos = comments.ToDictionary(c => c.ObjectId);
            Dictionary<int, CommentDTO> dictionaryOfAllCommentDtos = allComments.ToDictionary(c => c.ObjectId);
            // Paragraph texts are fetched in one batch for the paragraph ids of all comments and
            // then looked up per comment inside the loop.
            Dictionary<string, string> paragraphTexts = fileFormatAdapter.GetParagraphText(reviewDocument.DocumentId,
                comments.Select(c => c.ParagraphId).ToArray());

            // Row order is whatever SortComments returns for this adapter, not the order in the
            // data.
            foreach (CommentDTO comment in SortComments(fileFormatAdapter, comments))
            {
                currentRowIndex++;

                // When the subject id is unknown, the name is null and column 6 receives a null
                // value.
                string reconcileSubjectFullName = data.SubjectsBySubjectID.ContainsKey(comment.SubjectId)
                    ? data.SubjectsBySubjectID[comment.SubjectId].FullName
                    : null;

                // A paragraph with no fetched text contributes an empty string to the
                // proposed-change text.
                string paragraphText = paragraphTexts.ContainsKey(comment.ParagraphId) ? paragraphTexts[comment.ParagraphId] : string.Empty;

                // The display id is computed once and used twice: for column 1 and as input to the
                // proposed-change runs.
                string displayParagraphId = fileFormatAdapter.FormatParagraphIdForDisplay(comment.ParagraphId,
                    map1Worksheets);

                // Builds the rich-text runs for column 2 from the comment type, display id,
                // current paragraph text, the comment's original text and its stored paragraph
                // text. The final argument is false in both builders.
                Run[] proposeChangeText = GetProposedChangeText(comment.CommentType, displayParagraphId, external, paragraphText, comment.OriginalText, comment.ParagraphText, false);

                // Column 1 is written as an inline string run, so the formatted paragraph id is
                // stored as text.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, documentWorksheetName, currentRowIndex, 1,
                    ExtWorksheetAccessor.CreateRun(displayParagraphId),
                    styles.ContentStyleIndex);

                // Column 2 always uses the neutral wrap style here. The direction-specific styles
                // are applied only through SetCellDirectionality.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, documentWorksheetName, currentRowIndex, 2,
                    proposeChangeText, styles.WrapContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 3,
                    GetCommentType(comment), styles.ContentStyleIndex);

                // The comment number is computed against the dictionary of all comments, not the
                // filtered set, so numbering can count comments that have no row.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 4,
                    GetCommentNumber(dictionaryOfAllCommentDtos, comment), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 5,
                    comment.CommentText, styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 6,
                    reconcileSubjectFullName, styles.ContentStyleIndex);

                // Created and updated dates both go through the manager's display formatter with
                // the same flag, so the two date columns share one format.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 7,
                    external.BsManager.FormatDateForDisplay(comment.CreateDate, true), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 8,
                    external.BsManager.FormatDateForDisplay(comment.UpdateDate, true), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 9,
                    GetCommentStatus(comment), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 10,
                    GetReconcileSubjectName(data.SubjectsBySubjectID, comment), styles.ContentStyleIndex);

                // Column 11 holds the current category and column 12 the reviewer's category. Both
                // are passed through the same text helper.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 11,
                    GetCommentCategoryText(comment.CategoryText), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 12,
                    GetCommentCategoryText(comment.ReviewerCategoryText), styles.ContentStyleIndex);

                // Column 13 holds the reconcile text under the author-comment header.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 13,
                    comment.ReconcileText, styles.ContentStyleIndex);

                // Uses the same flag as the header, so column 14 is filled only when its header
                // exists.
                if (reportSetting.ShowAttachment)
                {
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 14,
                    comment.AttachFileName, styles.ContentStyleIndex);
                }

            }
            #endregion
        }
        /// <summary>
        /// Builds the same kind of sheet for a PDF document. Column 1 is labelled as a position, no
        /// paragraph text is looked up, and the adapter is used without a cast. Columns 14 to 17
        /// add agree and disagree names and counts, which moves the optional attachment column to
        /// 18.
        /// </summary>
        private void GenerateWorksheetForPdfDocument(SpreadsheetDocument spreadsheetDoc,
                                                     ReviewDocumentDTO reviewDocument,
                                                     ReconciliationReportSetting reportSetting,
                                                     ReconciliationReportExternal external,
                                                     ReconciliationReportData data,
                                                     ReconciliationReportStyles styles)
        {
            #region Create new worksheet

            // As in the spreadsheet builder, the returned name addresses every later call on this
            // sheet.
            var documentWorksheetName = ExtWorksheetAccessor.Add(spreadsheetDoc, reviewDocument.DocumentDTO.Title);

            // The same width layout is used, with wrapped text in column 2.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, documentWorksheetName, 1, 25, 20);
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, documentWorksheetName, 2, 2, 80);

            #endregion

            #region Create worksheet header

            // The first header uses the position label in place of the paragraph label. The other
            // labels up to column 13 match the spreadsheet builder.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 1,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Posn, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 2,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 3,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 4,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 5,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 6,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 7,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 8,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 9,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 10,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 11,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 12,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 13,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);
            // Columns 14 to 17 hold the agree list, agree count, disagree list and disagree count,
            // in that order.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 14,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AgreeList, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 15,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_TotalAgreeList, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 16,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_DisagreeList, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 17,
                App_GlobalResources.ReportResource.ReconExcel_CommonDoc_TotalDisagreeList, styles.ColumnHeaderStyleIndex);

            // The attachment column is 18 here because of the four extra columns. The same flag
            // gates it in the data rows.
            if (reportSetting.ShowAttachment)
            {
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, 1, 18,
                    App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);
            }
            #endregion

            #region Create data below worksheet header

            // The header is row 1, and data starts at row 2 after the first increment.
            int currentRowIndex = 1;
            // A missing document id yields an empty array, which leaves the sheet with only its
            // header.
            CommentDTO[] comments = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];
            CommentDTO[] allComments = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray() : new CommentDTO[0];

            // The base adapter type is enough here because only sorting and paragraph-id
            // formatting are needed.
            BSFileFormatAdapter fileFormatAdapter = external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);
            Dictionary<int, CommentDTO> dictionaryOfCommentDtos = comments.ToDictionary(c => c.ObjectId);
            // Only the all-comments dictionary feeds numbering in the loop. A duplicate ObjectId
            // in either array makes ToDictionary throw.
            Dictionary<int, CommentDTO> dictionaryOfAllCommentDtos = allComments.ToDictionary(c => c.ObjectId);
            foreach (CommentDTO comment in SortComments(fileFormatAdapter,comments))
            {
                currentRowIndex++;

                // The subject name is null when the subject id is not in the data, and column 6
                // then gets a null value.
                string reconcileSubjectFullName = data.SubjectsBySubjectID.ContainsKey(comment.SubjectId) ? data.SubjectsBySubjectID[comment.SubjectId].FullName : null;


                // The paragraph text stays empty for PDF documents, so the proposed-change runs
                // are built from the comment's stored texts alone.
                string paragraphText = string.Empty;

                // This overload takes a boolean in place of the worksheet maps used by the
                // spreadsheet builder.
                string displayParagraphId = fileFormatAdapter.FormatParagraphIdForDisplay(comment.ParagraphId, false);

                // Logs each comment id before its row is built, which ties a failure in the
                // following calls to a specific comment.
                Logger.Debug(string.Format("GenerateWorksheetForPdfDocument - CommentId {0}", comment.ObjectId));
                Run[] proposeChangeText = GetProposedChangeText(comment.CommentType, displayParagraphId, external, paragraphText, comment.OriginalText, comment.ParagraphText, false);

                // Column 1 is written as an inline string run, the same way as in the spreadsheet
                // builder.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, documentWorksheetName, currentRowIndex, 1,
                    ExtWorksheetAccessor.CreateRun(displayParagraphId),
                    styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, documentWorksheetName, currentRowIndex, 2,
                    proposeChangeText, styles.WrapContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 3,
                    GetCommentType(comment), styles.ContentStyleIndex);

                // Numbering is again computed against every comment of the document.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 4,
                    GetCommentNumber(dictionaryOfAllCommentDtos, comment), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 5,
                    comment.CommentText, styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 6,
                    reconcileSubjectFullName, styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 7,
                    external.BsManager.FormatDateForDisplay(comment.CreateDate, true), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 8,
                    external.BsManager.FormatDateForDisplay(comment.UpdateDate, true), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 9,
                    GetCommentStatus(comment), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 10,
                    GetReconcileSubjectName(data.SubjectsBySubjectID, comment), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 11,
                    GetCommentCategoryText(comment.CategoryText), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 12,
                    GetCommentCategoryText(comment.ReviewerCategoryText), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 13,
                    comment.ReconcileText, styles.ContentStyleIndex);

                // The name lists are joined by GenerateNameList. AgreeList and DisagreeList must
                // be non-null arrays, because their Length is read for the count columns.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 14,
                    GenerateNameList(comment.AgreeList), styles.ContentStyleIndex);

                // The count is the array length converted to a string, so the cell holds text. For
                // example, three names in the agree list give "3" in column 15.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 15,
                    Convert.ToString(comment.AgreeList.Length), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 16,
                    GenerateNameList(comment.DisagreeList), styles.ContentStyleIndex);

                // The disagree count mirrors the agree count in column 15, taken from the length
                // of the same array whose names fill column 16.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 17,
                    Convert.ToString(comment.DisagreeList.Length), styles.ContentStyleIndex);

                // Written only when the header for column 18 was written, so the attachment names
                // stay under their label.
                if (reportSetting.ShowAttachment)
                {
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, documentWorksheetName, currentRowIndex, 18,
                   comment.AttachFileName, styles.ContentStyleIndex);
                }
            }
            #endregion
        }
    }

}
