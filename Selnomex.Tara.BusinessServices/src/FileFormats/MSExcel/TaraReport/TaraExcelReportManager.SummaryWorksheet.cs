/*
 * Builds the summary sheet of a reconciliation Excel report. It adds a named worksheet, sets
 * column widths, then writes cells from top to bottom: a title block, review details, an optional
 * total review time, optional review metrics, a participants table, a documents table with comment
 * counts by status, and two legend lines. One running row counter carries the position from each
 * section to the next, so later sections move down when optional blocks appear. In the
 * participants table an incrementing column counter places cells, so header and data rows must add
 * optional columns in the same order and under the same conditions.
 */
using System;
using System.Linq;
using OpenXmlPowerTools;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Web.UI;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    public partial class TaraExcelReportManager
    {

        /// <summary>
        /// Writes the whole summary sheet in one pass. reportSetting switches optional rows and
        /// columns, external supplies date formatting, data supplies the review, participants,
        /// comments and documents, and styles supplies the style indices passed to every cell. Row
        /// and column numbers here start at 1 (row 1, column 1 holds the title).
        /// </summary>
        private void GenerateSummaryWorksheet(SpreadsheetDocument spreadsheetDoc, ReconciliationReportSetting reportSetting, ReconciliationReportExternal external, ReconciliationReportData data, ReconciliationReportStyles styles)
        {
            var worksheetName = App_GlobalResources.ReportResource.ReconExcel_Summary_WorksheetName;
            // The sheet must exist before the width and cell calls below, because each of them
            // finds the sheet by this name.
            OpenXmlPowerTools.ExtWorksheetAccessor.Add(spreadsheetDoc, worksheetName);

            int lastColumn = 2;
            // Columns 1 and 2 hold the labels and values of the detail block, so they get width
            // 35; lastColumn is used only here.
            OpenXmlPowerTools.ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 1, lastColumn, 35);
            const int COLUMN_WIDTH = 20;
            // Columns 3 to 8 get width 20, which covers the eight-column documents table written
            // further down.
            OpenXmlPowerTools.ExtWorksheetAccessor.SetColumnWidth(spreadsheetDoc, worksheetName, 3, 8, COLUMN_WIDTH);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 1, 1, string.Format(App_GlobalResources.ReportResource.ReconExcel_Summary_ReconReportFor, data.Review.Title), styles.TitleStyleIndex);

            // The generation stamp uses the local clock at the moment the report is built,
            // formatted the same way as the review dates.
            var reportGeneratedDate = external.BsManager.FormatDateForDisplay(DateTime.Now, true);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 2, 1, string.Format(App_GlobalResources.ReportResource.ReconExcel_Summary_ReportGeneratedFor, data.GeneratedFor.FullName, reportGeneratedDate), styles.ContentStyleIndex);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 4, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_SummaryTitle, styles.TitleStyleIndex);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 5, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_ReviewTitle, styles.SummaryHeaderStyleIndex);
            // The value shows the title followed by the numeric id, e.g. "Design review (Id 42)".
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 5, 2, $"{data.Review.Title} (Id {data.Review.ObjectId})", styles.SummaryContentStyleIndex);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 6, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_ReviewDescription, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 6, 2, data.Review.Description, styles.SummaryContentStyleIndex);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 7, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_ReviewStartDate, styles.SummaryHeaderStyleIndex);
            // The start date stays blank while the review status is N, H or S; any other status
            // shows the formatted StartDate.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 7, 2, (data.Review.Status == "N" || data.Review.Status == "H" || data.Review.Status == "S" ? "" : external.BsManager.FormatDateForDisplay(data.Review.StartDate, true)), styles.SummaryContentStyleIndex);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 8, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_ReviewEndDate, styles.SummaryHeaderStyleIndex);
            // Unlike the neighbouring date rows, the end date is always formatted, whatever the
            // status.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 8, 2, external.BsManager.FormatDateForDisplay(data.Review.EndDate, true), styles.SummaryContentStyleIndex);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 9, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_ReviewClosedOutDate, styles.SummaryHeaderStyleIndex);
            // A closed-out date is shown only for statuses C and T; every other status writes an
            // empty cell so the row still has its styled value cell.
            switch (data.Review.Status)
            {
                case "C":
                case "T":
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 9, 2, external.BsManager.FormatDateForDisplay(data.Review.CloseDate, true), styles.SummaryContentStyleIndex);
                    break;
                default:
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 9, 2, "", styles.SummaryContentStyleIndex);
                    break;
            }

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 10, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_ReviewCompletedDate, styles.SummaryHeaderStyleIndex);
            // Only status T shows a completion date, so a review in status C has a close date but
            // no completion date.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 10, 2, (data.Review.Status == "T" ? external.BsManager.FormatDateForDisplay(data.Review.CompleteDate, true) : ""), styles.SummaryContentStyleIndex);

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 11, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_ReviewStatus, styles.SummaryHeaderStyleIndex);
            // The status text comes from the status code table, looked up with category "R" and
            // the review's status code.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, 11, 2, data.StatusCodes.GetStatusCodeDesc("R", data.Review.Status), styles.SummaryContentStyleIndex);

            // Rows 1 to 11 are fixed (row 3 is left blank), so optional content starts at row 12.
            int startRow = 12;
            // With review time on, row 12 holds the total, row 13 is blank and the next section
            // starts at 14. With it off, row 12 stays blank and the next section starts at 13.
            if (reportSetting.ShowReviewTime)
            {
                // Totals ReviewTime over all participants; with no participants the sum is 0. The
                // unit text comes from a resource string.
                int reviewTime = data.Participants.Sum(p => p.ReviewTime);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, startRow, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_TotalReviewTime, styles.SummaryHeaderStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, startRow, 2, $"{reviewTime} {App_GlobalResources.ReportResource.ReconExcel_Summary_TotalReviewTimeUnit}", styles.SummaryContentStyleIndex);
                startRow++;
                startRow++;
            }
            else
            {
                startRow++;
            }
            // The metrics block is written only when there is at least one value. It uses a title
            // row, one row per metric and a blank row after. Example: two metrics from row 14 put
            // the title on 14 and the metrics on 15 and 16, leaving startRow at 18 with 17 blank.
            if (data.ReviewMetricsValues.Any())
            {
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, startRow, 1, App_GlobalResources.ReportResource.ReconExcel_ReviewMetrics_Title, styles.TitleStyleIndex);
                startRow++;
                foreach (var rm in data.ReviewMetricsValues)
                {
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, startRow, 1, rm.Name, styles.SummaryHeaderStyleIndex);
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, startRow, 2, rm.MetricsValue, styles.SummaryContentStyleIndex);
                    startRow++;
                }
                startRow++;
            }

            var currentRow = startRow;

            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_Participants, styles.TitleStyleIndex);
            // The header row follows the Participants title. startRow moves with it so data rows
            // can be counted from the header.
            currentRow = startRow = startRow + 1;
            // col advances after each header cell, so a column's position depends on which
            // optional columns came before it. The data loop must repeat the same sequence.
            var col = 1;
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_Name, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_Status, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_WorkgroupRole, styles.SummaryHeaderStyleIndex);
            if (reportSetting.ShowCapacity)
            {
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_Capacity, styles.SummaryHeaderStyleIndex);
            }
            if (reportSetting.ShowOpinion)
            {
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_Opinion, styles.SummaryHeaderStyleIndex);
            }
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_Summary, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_Comments, styles.SummaryHeaderStyleIndex);
            var anyDelegator = false;
            // A Delegator column appears only if at least one participant's DelegatedBy is a key
            // in SubjectsBySubjectID. anyDelegator records this so that every data row adds the
            // matching cell, even for participants without a delegator.
            if (data.Participants.Any(p => data.SubjectsBySubjectID.ContainsKey(p.DelegatedBy)))
            {
                anyDelegator = true;
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_Delegator, styles.SummaryHeaderStyleIndex);
            }
            if (reportSetting.ShowReviewTime)
            {
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_ReviewTime, styles.SummaryHeaderStyleIndex);
            }
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, currentRow, col++, App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_LastActivity, styles.SummaryHeaderStyleIndex);
            // row starts on the header row and is incremented before each write, so the first
            // participant goes on the row below the header.
            var row = startRow;
            foreach (var p in data.Participants)
            {
                var delegator = string.Empty;
                // If DelegatedBy is not a known subject id, the delegator cell stays empty.
                if (data.SubjectsBySubjectID.ContainsKey(p.DelegatedBy))
                    delegator = data.SubjectsBySubjectID[p.DelegatedBy].FullName;
                var lastActivityDate = string.Empty;
                // Participants in status N get no last-activity date; others show their formatted
                // UpdateDate.
                if (p.Status != "N")
                    lastActivityDate = external.BsManager.FormatDateForDisplay(p.UpdateDate, true);
                var role = p.Role;
                // Participants flagged ManagerDelegator get a resource suffix appended to their
                // role text.
                if (p.ManagerDelegator)
                    role += App_GlobalResources.ReportResource.ReconExcel_Summary_Participant_WorkgroupRole_ManagerDelegator;
                // With ShowSubteamNames on, the name is formatted together with the participant's
                // subteam list; otherwise only the full name is used.
                var participantName = reportSetting.ShowSubteamNames ? Selnomex.Tara.Common.Utils.FormatFullNameAndSubteams(p.SubjectDTO.FullName, p.SubteamList) : p.SubjectDTO.FullName;

                col = 1;
                row++;
                // Counts the participant's comments that have a CommentNumber greater than 0, or 0
                // if the participant has no entry in CommentsBySubjectID. The count goes in the
                // Comments column.
                var num = (data.CommentsBySubjectID.ContainsKey(p.SubjectId) ? data.CommentsBySubjectID[p.SubjectId].Count(c => c.CommentNumber > 0) : 0);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, participantName, styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, GetParticipantStatus(data.StatusCodes, p), styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, role, styles.SummaryContentStyleIndex);
                if (reportSetting.ShowCapacity)
                {
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, p.Capacity, styles.SummaryContentStyleIndex);
                }
                if (reportSetting.ShowOpinion)
                {
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, p.Opinion, styles.SummaryContentStyleIndex);
                }
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, p.Summary, styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, num.ToString(), styles.SummaryContentStyleIndex);
                if (anyDelegator)
                {
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, delegator, styles.SummaryContentStyleIndex);
                }
                if (reportSetting.ShowReviewTime)
                {
                    ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, p.ReviewTime.ToString(), styles.SummaryContentStyleIndex);
                }
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, col++, lastActivityDate, styles.SummaryContentStyleIndex);
            }
            // row is the last participant row (or the header row if there are none), so two
            // increments leave one blank row. Example: last participant on row 20 puts the
            // Documents title on row 22.
            row++;
            row++;
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_Documents, styles.TitleStyleIndex);
            row++;
            // The documents header is a fixed set of eight columns. Its column order (open,
            // accepted, merged, closed, withdrawn) is the order the counts are written below.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_Document_FileName, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 2, App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Title, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 3, App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Type, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 4, App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Open, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 5, App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Accepted, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 6, App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Merged, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 7, App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Closed, styles.SummaryHeaderStyleIndex);
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 8, App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Withdrawn, styles.SummaryHeaderStyleIndex);
            foreach (var rd in data.ReviewDocuments)
            {
                row++;
                var reviewOwnerID = data.Review.OwnerId;
                var generatedForID = data.GeneratedFor.ObjectId;
                // Only comments with a CommentNumber above 0 are counted. A document missing from
                // CommentsByDocumentID gets an empty array, so all its counts are 0.
                var comments = data.CommentsByDocumentID.ContainsKey(rd.DocumentId) ? data.CommentsByDocumentID[rd.DocumentId].Where(c => c.CommentNumber > 0).ToArray() : new CommentDTO[] { };
                var cs = comments;
                // If the report is generated for someone other than the review owner, counts cover
                // only that person's comments (SubjectId equal to the generated-for id). For the
                // owner they cover every comment on the document.
                if (generatedForID != reviewOwnerID)
                {
                    cs = cs.Where(c => c.SubjectId == generatedForID).ToArray();
                }
                var open = cs.Count(c => c.Status == "O");
                var accepted = cs.Count(c => c.Status == "A");
                var closed = cs.Count(c => c.Status == "R" || c.Status == "I");
                var withdrawn = cs.Count(c => c.Status == "W");
                var merged = cs.Count(c => c.Status == "M");
                string documentType;
                // Reference-only wins over the stored document type. Otherwise RD and FB map to
                // their labels and any other type leaves the cell empty.
                if (rd.ReferenceOnly)
                    documentType = App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Type_Reference;
                else if (rd.DocumentDTO.DocumentType == "RD")
                    documentType = App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Type_Review;
                else if (rd.DocumentDTO.DocumentType == "FB")
                    documentType = App_GlobalResources.ReportResource.ReconExcel_Summary_Document_Type_Feedback;
                else
                    documentType = string.Empty;
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 1, rd.DocumentDTO.FileName, styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 2, rd.DocumentDTO.Title, styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 3, documentType, styles.SummaryContentStyleIndex);
                // Reference-only documents show "-" in all five count columns instead of numbers,
                // although their counts were still computed.
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 4, rd.ReferenceOnly ? "-" : open.ToString(), styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 5, rd.ReferenceOnly ? "-" : accepted.ToString(), styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 6, rd.ReferenceOnly ? "-" : merged.ToString(), styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 7, rd.ReferenceOnly ? "-" : closed.ToString(), styles.SummaryContentStyleIndex);
                ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 8, rd.ReferenceOnly ? "-" : withdrawn.ToString(), styles.SummaryContentStyleIndex);
            }
            // Leaves one blank row after the last document row (or after the header if there are
            // no documents) before the legends.
            row++;
            row++;

            // The two legend lines use the plain content style rather than the summary header and
            // content styles used in the tables.
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_CommentTypeLegend, styles.ContentStyleIndex);
            row++;
            ExtWorksheetAccessor.SetCellValue(spreadsheetDoc, worksheetName, row, 1, App_GlobalResources.ReportResource.ReconExcel_Summary_CommentStatusLegend, styles.ContentStyleIndex);        
        }
    }
}
