/*
 * Builds one reconciliation-report worksheet per reviewed document, with one variant that works
 * through whatever file-format adapter is registered for the document's format and one that
 * requires the Word adapter. Both methods follow the same path: add a sheet named from the
 * document title, set column widths, write a header row of localized captions, then pull this
 * document's comments from the shared report data, fetch their paragraph text in one batch, sort
 * them through the adapter and write one row per comment starting at row 2. The optional
 * attachment column is controlled by the same ShowAttachment flag in the header and in every row,
 * which keeps captions and values aligned. The Word variant also places each comment under its
 * heading and subheadings, writes agree and disagree lists with counts, and routes the text cell
 * through SetCellDirectionality with a single BidirectionalMarkerModifier shared by all rows.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Web;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Bidirectional;
using Ionic.Zip;
using OpenXmlPowerTools;
using Run = DocumentFormat.OpenXml.Spreadsheet.Run;
using System.Security.Principal;
using System.Web.Script.Serialization;
using Selnomex.Tara.BSInterface.DTOs;
using DocumentFormat.OpenXml.Drawing;
using Wp = DocumentFormat.OpenXml.Wordprocessing;
using HtmlAgilityPack;
using System.Data.SqlTypes;
//****************************************************
namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    public partial class TaraExcelReportManager
    {
        #region ###### Private Member Method - ReconciliationReport: Generate Excel ##### 

        /// <summary>
        /// Writes a 13-column sheet (14 with attachments) for a document whose adapter is taken
        /// generically from the file-format manager, so no Word-specific heading lookup is done
        /// here.
        /// </summary>
        private void GenerateWorksheetForPowerPointDocument(SpreadsheetDocument spreadsheetDoc, ReviewDocumentDTO reviewDocument,
           ReconciliationReportSetting reportSetting, ReconciliationReportExternal external, ReconciliationReportData data, ReconciliationReportStyles styles)
        {
            // Every later call addresses the sheet by the name Add returns rather than by the raw
            // title.
            string worksheetName = ExtWorksheetAccessor.Add(spreadsheetDoc, reviewDocument.DocumentDTO.Title);


            // The blanket width for columns 1 to 25 is applied before the single-column override
            // below, so column B ends up wider than the rest.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 1, 25, 20, false); //Columns A to Y are 20 in width.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 2, 2, 80, false); //Column B is 80 in width.

            // Header captions occupy row 1, columns 1 to 13; the per-comment loop writes the same
            // column numbers, so a caption moved here must be moved there too.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 1, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Posn, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 2, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 3, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 4, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 5, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 6, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 7, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 8, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 9, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 10, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 11, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 12, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 13, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);

            // The attachment caption goes in column 14 only when the setting is on; the loop
            // checks the same flag before writing column 14.
            if (reportSetting.ShowAttachment)
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 14, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);


            // Starts on the header row and is incremented before each write, so the first comment
            // lands on row 2 and the n-th on row n+1.
            int rowNumber = 1; // The Excel row number starts from 1, so we won't make adjustment later on.
            // A document with no entry in the filtered map gets an empty array, which leaves the
            // sheet with only its header row.
            CommentDTO[] comments = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray<CommentDTO>() : new CommentDTO[0];
            // The unfiltered comment set for the document feeds GetCommentNumber below, so a
            // comment's number is looked up against all of the document's comments and not only
            // the ones being reported.
            CommentDTO[] allComments = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray<CommentDTO>() : new CommentDTO[0];
            BSFileFormatAdapter pptAdapter = external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);

            // ToDictionary throws ArgumentException if two comments share an ObjectId, so ObjectId
            // must be unique within a document.
            Dictionary<int, CommentDTO> comment_by_objectID = comments.ToDictionary(c => c.ObjectId);
            Dictionary<int, CommentDTO> allcomment_by_objectID = allComments.ToDictionary(c => c.ObjectId);
            // Paragraph text is requested once for all comments' paragraph ids; ids the adapter
            // does not return are treated as empty text in the loop.
            Dictionary<string, string> paragraph_textByParagraphId = pptAdapter.GetParagraphText(reviewDocument.DocumentId, comments.Select(c => c.ParagraphId).ToArray());

            // Row order is whatever SortComments yields for this adapter, not the order stored in
            // the data dictionaries.
            foreach (CommentDTO c in SortComments(pptAdapter, comments))
            {
                rowNumber++;

                // A comment whose subject is not in the lookup gets a null user cell rather than
                // an error.
                string subjectFullName = data.SubjectsBySubjectID.ContainsKey(c.SubjectId) ? data.SubjectsBySubjectID[c.SubjectId].FullName : null;
                string paragraph = paragraph_textByParagraphId.ContainsKey(c.ParagraphId) ? paragraph_textByParagraphId[c.ParagraphId] : string.Empty;
                // The same display form of the paragraph id is written to column 1 and also handed
                // to GetProposedChangeText.
                string paragraphForDisplay = pptAdapter.FormatParagraphIdForDisplay(c.ParagraphId, false);
                // The Text cell is built as rich-text runs from the comment type, the current
                // paragraph text, the comment's original text and its own paragraph text; the Word
                // variant passes true for the final argument where this one passes false.
                Run[] cell_content = GetProposedChangeText(c.CommentType, paragraphForDisplay, external, paragraph, c.OriginalText, c.ParagraphText, false);

                // Inline-string cells carry the runs directly, so any per-run formatting from
                // GetProposedChangeText stays in the cell; column 2 uses the wrapping style to
                // match its 80 width.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowNumber, 1, ExtWorksheetAccessor.CreateRun(paragraphForDisplay), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowNumber, 2, cell_content, styles.WrapContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 3, GetCommentType(c), styles.ContentStyleIndex);
                // Numbering is resolved through the all-comments map built above, not the filtered
                // one.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 4, GetCommentNumber(allcomment_by_objectID, c), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 5, c.CommentText, styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 6, subjectFullName, styles.ContentStyleIndex);
                // Created and updated dates are formatted through the business manager with the
                // same flag, so both columns share one display format.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 7, external.BsManager.FormatDateForDisplay(c.CreateDate, true), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 8, external.BsManager.FormatDateForDisplay(c.UpdateDate, true), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 9, GetCommentStatus(c), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 10, GetReconcileSubjectName(data.SubjectsBySubjectID, c), styles.ContentStyleIndex);

                // Column 11 takes CategoryText and column 12 ReviewerCategoryText, matching the
                // Category and Original Category captions in the header.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 11, GetCommentCategoryText(c.CategoryText), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 12, GetCommentCategoryText(c.ReviewerCategoryText), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 13, c.ReconcileText, styles.ContentStyleIndex);

                // Mirrors the header check so no value is written under a missing caption.
                if (reportSetting.ShowAttachment)
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 14, c.AttachFileName, styles.ContentStyleIndex);
            }
         
        }

        /// <summary>
        /// Writes a 23-column sheet (24 with attachments) for a Word document: six heading columns,
        /// the paragraph id, the text, the comment fields, then agree and disagree names with their
        /// counts.
        /// </summary>
        private void GenerateWorksheetForWordDocument(SpreadsheetDocument spreadsheetDoc, ReviewDocumentDTO reviewDocument,
            ReconciliationReportSetting reportSetting, ReconciliationReportExternal external, ReconciliationReportData data, ReconciliationReportStyles styles)
        { 
            string worksheetName = ExtWorksheetAccessor.Add(spreadsheetDoc, reviewDocument.DocumentDTO.Title);


            // Here the wide text column is H (8), because the heading and paragraph columns come
            // before it.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 1, 25, 20, false); //Columns A to Y are 20 in width.
            ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 8, 8, 80, false); //Column H is 80 in width.

            // Columns 1 to 6 pair each heading level's label with its text, and the loop fills
            // them from the matching ReportWordDocHeading fields in the same order.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 1, App_GlobalResources.ReportResource.ReconExcel_WordDoc_Heading, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 2, App_GlobalResources.ReportResource.ReconExcel_WordDoc_Heading_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 3, App_GlobalResources.ReportResource.ReconExcel_WordDoc_H1, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 4, App_GlobalResources.ReportResource.ReconExcel_WordDoc_H1Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 5, App_GlobalResources.ReportResource.ReconExcel_WordDoc_H2, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 6, App_GlobalResources.ReportResource.ReconExcel_WordDoc_H2Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 7, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Para, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 8, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Text, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 9, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentType, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 10, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentNo, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 11, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Comment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 12, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_User, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 13, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CreatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 14, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_UpdatedDate, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 15, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_CommentStatus, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 16, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_ReconcileSubject, styles.ColumnHeaderStyleIndex);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 17, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Category, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 18, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_OriginalCategory, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 19, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AuthorComment, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 20, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_AgreeList, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 21, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_TotalAgreeList, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 22, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_DisagreeList, styles.ColumnHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 23, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_TotalDisagreeList, styles.ColumnHeaderStyleIndex);
            // Column 24 is used only when attachments are shown, matching the check at the end of
            // each row.
            if (reportSetting.ShowAttachment)
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 24, App_GlobalResources.ReportResource.ReconExcel_CommonDoc_Attachment, styles.ColumnHeaderStyleIndex);






            // As in the other sheet, the counter sits on the header row and is incremented before
            // each write.
            int rowNumber = 1; // The Excel row number starts from 1, so we won't make adjustment later on.
            CommentDTO[] comments = data.CommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.CommentsByDocumentID[reviewDocument.DocumentId].ToArray<CommentDTO>() : new CommentDTO[0];
            CommentDTO[] allComments = data.AllCommentsByDocumentID.ContainsKey(reviewDocument.DocumentId) ? data.AllCommentsByDocumentID[reviewDocument.DocumentId].ToArray<CommentDTO>() : new CommentDTO[0];
            // The direct cast throws InvalidCastException if the registered adapter is not an
            // MSWordAdapter, so this method may only be called for Word formats.
            MSWordAdapter wdAdapter = (MSWordAdapter)external.BsManager.FileFormatManager.GetFileFormatAdapter(reviewDocument.DocumentDTO.FormatName);
            // Maps each comment's ObjectId to the heading context and paragraph display text used
            // for columns 1 to 7.
            Dictionary<int, ReportWordDocHeading> reportWordDocHeadingByCommentObjectID = GetWordDocumentMap(wdAdapter, reviewDocument.DocumentDTO, comments);
            Dictionary<int, CommentDTO> comment_by_objectID = comments.ToDictionary(c => c.ObjectId);
            Dictionary<int, CommentDTO> allcomment_by_objectID = allComments.ToDictionary(c => c.ObjectId);
            // One modifier instance is created per sheet and passed to every row's text cell.
            BidirectionalMarkerModifier fileModifier = new BidirectionalMarkerModifier();

            Dictionary<string, string> paragraph_textByParagraphId = wdAdapter.GetParagraphText(reviewDocument.DocumentId, comments.Select(c => c.ParagraphId).ToArray());
            // The sorted sequence is materialized once because it is both enumerated for rows and
            // turned into a lookup.
            List<CommentDTO> paragraphInOrder = SortComments(wdAdapter, comments).ToList();
            // Keyed by ObjectId from the sorted comments and passed to SetCellDirectionality so it
            // can look up other comments of this document; a duplicate ObjectId throws here.
            Dictionary<int, CommentDTO> parentComment_by_objectId = paragraphInOrder.ToDictionary(p => p.ObjectId, p => p);
            foreach (CommentDTO c in paragraphInOrder)
            {
                rowNumber++;

                string subjectFullName = data.SubjectsBySubjectID.ContainsKey(c.SubjectId) ? data.SubjectsBySubjectID[c.SubjectId].FullName : null;
                string paragraph = paragraph_textByParagraphId.ContainsKey(c.ParagraphId) ? paragraph_textByParagraphId[c.ParagraphId] : string.Empty;
                // A comment absent from the heading map gets a freshly constructed
                // ReportWordDocHeading instead of failing the lookup.
                ReportWordDocHeading headings = reportWordDocHeadingByCommentObjectID.ContainsKey(c.ObjectId) ? reportWordDocHeadingByCommentObjectID[c.ObjectId]
                    : new ReportWordDocHeading();

                // Unlike the other sheet, the paragraph display text comes from the heading map
                // rather than from the adapter.
                Run[] cell_content = GetProposedChangeText(c.CommentType, headings.ParagraphForDisplay, external, paragraph, c.OriginalText, c.ParagraphText, true);

                // Logs the document and comment ids before the row is written, so the last entry
                // identifies the comment being processed if writing fails.
                Logger.Debug("document id " + reviewDocument.DocumentId + " comment id " + c.ObjectId);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 1, headings.Header, styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 2, headings.HeaderText, styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 3, headings.H1, styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 4, headings.H1Text, styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 5, headings.H2, styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 6, headings.H2Text, styles.ContentStyleIndex);
                // The paragraph id is written as an inline-string run, like the rich-text Text
                // cell next to it.
                ExtWorksheetAccessor.SetCellInlineString(spreadsheetDoc, worksheetName, rowNumber, 7, ExtWorksheetAccessor.CreateRun(headings.ParagraphForDisplay), styles.ContentStyleIndex);
                // The Text cell is not written by the accessor directly; SetCellDirectionality
                // receives the runs, the shared modifier, the comment and the lookup of sorted
                // comments to fill column 8.
                SetCellDirectionality(spreadsheetDoc, styles, worksheetName, rowNumber, 8, cell_content, fileModifier, c, parentComment_by_objectId);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 9, GetCommentType(c), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 10, GetCommentNumber(allcomment_by_objectID, c), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 11, c.CommentText, styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 12, subjectFullName, styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 13, external.BsManager.FormatDateForDisplay(c.CreateDate, true), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 14, external.BsManager.FormatDateForDisplay(c.UpdateDate, true), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 15, GetCommentStatus(c), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 16, GetReconcileSubjectName(data.SubjectsBySubjectID, c), styles.ContentStyleIndex);

                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 17, GetCommentCategoryText(c.CategoryText), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 18, GetCommentCategoryText(c.ReviewerCategoryText), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 19, c.ReconcileText, styles.ContentStyleIndex);
                // AgreeList and DisagreeList must be non-null, since their Length is read directly
                // for the count columns.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 20, GenerateNameList(c.AgreeList), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 21, Convert.ToString(c.AgreeList.Length), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 22, GenerateNameList(c.DisagreeList), styles.ContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 23, Convert.ToString(c.DisagreeList.Length), styles.ContentStyleIndex);

                // Same flag as the header, so column 24 is written only when its caption exists.
                if (reportSetting.ShowAttachment)
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, rowNumber, 24, c.AttachFileName, styles.ContentStyleIndex);
            }

        }









        #endregion
    }
}
