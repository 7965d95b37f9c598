using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Spreadsheet;
using OpenXmlPowerTools;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.XmlDiff;
using Comments = Selnomex.Tara.BSInterface.Comments;
using Tuple = System.Tuple;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    public partial class TaraExcelReportManager
    {
        #region Cell values shared by the document sheets

        private static readonly XNamespace WordNs = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Head comments in paragraph order (then by creation), each followed by its replies,
        /// which are ordered the same way under their parent.
        /// </summary>
        private IEnumerable<CommentDTO> SortComments(BSFileFormatAdapter adapter, IEnumerable<CommentDTO> comments)
        {
            return TreeSort(comments, c => c.ObjectId, c => c.ParentCommentId,
                c => Tuple.Create(adapter.GetParagraphOrder(c.ParagraphId) ?? string.Empty, c.CreateDate, c.ObjectId));
        }

        /// <summary>
        /// The text cell of a row: for a proposed change the change itself, rendered with its
        /// insertions and deletions; otherwise the original text of the paragraph. A comment on no
        /// paragraph is shown as a general comment, and a row with no text at all shows its
        /// position. supportRichText is set for Word, where the texts are HTML.
        /// </summary>
        private Run[] GetProposedChangeText(string commentType, string paragraphIdForDisplay, ReconciliationReportExternal external,
            string originalParagraphText = null, string originalText = null, string paragraphText = null, bool supportRichText = false)
        {
            if (string.IsNullOrEmpty(paragraphIdForDisplay) || paragraphIdForDisplay == Comments.NO_PARAGRAPH)
                return new[] { ExtWorksheetAccessor.CreateRun(ReportResource.ReconExcel_CommonDoc_GeneralComment) };

            if (commentType == Comments.COMMENT_TYPE_PROPOSED_CHANGE && paragraphText != null)
            {
                Run[] changeRuns = RenderProposedChange(external, originalText ?? originalParagraphText ?? string.Empty, paragraphText, supportRichText);
                if (changeRuns != null)
                    return changeRuns;
            }

            if (!string.IsNullOrEmpty(originalParagraphText))
                return new[] { ExtWorksheetAccessor.CreateRun(originalParagraphText) };

            return new[] { ExtWorksheetAccessor.CreateRun(paragraphIdForDisplay) };
        }

        /// <summary>
        /// Diff of the two texts -> XHTML (Diff2Xhtml) -> WordprocessingML (xhtml2Word) -> cell runs.
        /// Returns null when the transforms give no run.
        /// </summary>
        private Run[] RenderProposedChange(ReconciliationReportExternal external, string originalText, string paragraphText, bool supportRichText)
        {
            XmlNode xmlDiff = MergeModule.MergeChanges(originalText, paragraphText, 0, supportRichText);

            var html = new StringWriter(CultureInfo.InvariantCulture);
            using (XmlReader reader = XmlReader.Create(new XmlNodeReader(xmlDiff), external.ReaderSettings))
            using (XmlWriter writer = XmlWriter.Create(html, new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment }))
            {
                external.DiffXTransformer.Transform(reader, external.DiffXArguments, writer);
            }

            string xhtml = "<html><body>" + ApplyWorkaroundFixes(html.ToString()) + "</body></html>";

            var wordXml = new StringWriter(CultureInfo.InvariantCulture);
            using (XmlReader reader = XmlReader.Create(new StringReader(xhtml), external.ReaderSettings))
            using (XmlWriter writer = XmlWriter.Create(wordXml, new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment }))
            {
                external.HtmlToWordTransformer.Transform(reader, writer);
            }

            XDocument word = XDocument.Parse("<root>" + wordXml + "</root>");
            // Only the outermost paragraphs are converted; ExtWorksheetAccessor.Convert walks into
            // their runs, so nested paragraphs (table cells) are reached through them.
            var runs = word.Descendants(WordNs + "p")
                .Where(p => !p.Ancestors(WordNs + "p").Any())
                .Select(p => ExtWorksheetAccessor.Convert(new DocumentFormat.OpenXml.Wordprocessing.Paragraph(p.ToString())))
                .Where(r => r != null)
                .SelectMany(r => r)
                .ToArray();
            return runs.Length > 0 ? runs : null;
        }

        private string GetCommentType(CommentDTO comment)
        {
            return comment.CommentType;
        }

        /// <summary>
        /// A head comment shows its own number. A reply shows its parent's number followed by its
        /// place among the parent's replies ("3.2"), counted over all comments of the document so
        /// the number does not change with the report's filter.
        /// </summary>
        private string GetCommentNumber(IReadOnlyDictionary<int, CommentDTO> allCommentsById, CommentDTO comment)
        {
            CommentDTO parent;
            if (comment.ParentCommentId == 0 || !allCommentsById.TryGetValue(comment.ParentCommentId, out parent))
                return comment.CommentNumber.ToString(CultureInfo.InvariantCulture);

            int position = allCommentsById.Values
                .Where(c => c.ParentCommentId == parent.ObjectId)
                .OrderBy(c => c.CreateDate).ThenBy(c => c.ObjectId)
                .TakeWhile(c => c.ObjectId != comment.ObjectId)
                .Count() + 1;
            return GetCommentNumber(allCommentsById, parent) + "." + position.ToString(CultureInfo.InvariantCulture);
        }

        private string GetCommentStatus(CommentDTO comment)
        {
            return comment.Status;
        }

        /// <summary>
        /// The subject who reconciled the comment, or an empty cell when nobody has.
        /// </summary>
        private string GetReconcileSubjectName(IReadOnlyDictionary<int, SubjectDTO> subjectsById, CommentDTO comment)
        {
            SubjectDTO subject;
            return subjectsById.TryGetValue(comment.ReconcileSubjectId, out subject) ? subject.FullName : string.Empty;
        }

        /// <summary>
        /// The blank category ("&lt;...&gt;") is shown as an empty cell.
        /// </summary>
        private string GetCommentCategoryText(string categoryText)
        {
            return SharedUtils.IsBlankCategory(categoryText) ? string.Empty : categoryText;
        }

        private string GetParticipantStatus(StatusCodeCache statusCodes, ParticipantDTO participant)
        {
            return statusCodes.GetStatusCodeDesc(StatusCodes.STATUS_TYPE_PARTICIPANT, participant.Status);
        }

        /// <summary>
        /// Leaves out the comments that the subject the report is generated for may not see: those
        /// on paragraphs of a zone that is hidden to that subject, and, when the subject's review
        /// zone role is hidden, those on paragraphs outside the subject's own zones (comments on no
        /// paragraph stay). The review owner and non-participants see every comment.
        /// </summary>
        private IEnumerable<CommentDTO> FilterCommentsByEditRole(SubjectDTO generatedFor, ReviewDTO review, IEnumerable<CommentDTO> comments,
            ExtendedEditRoleDTO[] editRoles, ParticipantDTO[] participants)
        {
            ParticipantDTO participant = participants.FirstOrDefault(p => p.SubjectId == generatedFor.ObjectId);
            if (participant == null || review.OwnerId == generatedFor.ObjectId || editRoles == null)
                return comments;

            var hiddenZones = new List<EditRoleFilter>();
            var ownZones = new List<EditRoleFilter>();
            foreach (ExtendedEditRoleDTO role in editRoles.Where(r => r.SubjectId == generatedFor.ObjectId))
            {
                int start, end;
                if (!int.TryParse(role.StartParagraphId, out start) || !int.TryParse(role.EndParagraphId, out end))
                    continue;
                var zone = new EditRoleFilter(role.DocumentId, role.SubjectId, start, end);
                if (IsHidden(role.ReviewZoneRole))
                    hiddenZones.Add(zone);
                else
                    ownZones.Add(zone);
            }

            bool hiddenOutsideZones = IsHidden(participant.ReviewZoneRole);
            return comments.Where(c =>
            {
                if (c.ParagraphId == Comments.NO_PARAGRAPH)
                    return true;
                int paragraph;
                if (!int.TryParse(c.ParagraphId, out paragraph))
                    return !hiddenOutsideZones;
                Func<EditRoleFilter, bool> covers = z => z.DocumentId == c.DocumentId
                                                         && paragraph >= z.StartParagraphId && paragraph <= z.EndParagraphId;
                if (hiddenZones.Any(covers))
                    return false;
                return !hiddenOutsideZones || ownZones.Any(covers);
            }).ToList();
        }

        private static bool IsHidden(string zoneRole)
        {
            return zoneRole != null && zoneRole.ToLower(CultureInfo.InvariantCulture) == "hidden";
        }

        #endregion
    }
}
