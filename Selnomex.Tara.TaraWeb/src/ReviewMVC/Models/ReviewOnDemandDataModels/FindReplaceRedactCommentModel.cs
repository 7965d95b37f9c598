/*
 * Models a find-replace-redact request and its result. FindReplaceRedactCommentModel extends the
 * active comment with the hit location, replacement text and action mode, and can carry a list of
 * per-item results of its own type. FindReplaceRedactResultModel wraps an array of these with
 * counts and the per-comment save results.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class FindReplaceRedactCommentModel : ActiveCommentModel
    {
        public enum ActionModes
        {
            /// <summary>
            /// Replace is 0 and therefore the default, so an unset ActionMode means Replace.
            /// </summary>
            Replace,
            Redact
        }

        public List<FindReplaceRedactCommentModel> ReplaceRedactResultDatas { get; set; }
        public string[] ParagraphIds { get; set; }

        public int PageId { get; set; }

        public DateTime FindResultDate { get; set; }
        
        public bool IsOutdated { get; set; }

        public bool IsAccepted { get; set; }

        public int StartIndex { get; set; }

        public int Length { get; set; }

        public string ReplaceText { get; set; }

        public string ParticipantColor { get; set; }

        public ActionModes ActionMode { get; set; }
    }

    public class FindReplaceRedactResultModel: GeneralSaveResultModel<FindReplaceRedactCommentModel[]>
    {
        /// <summary>
        /// Entity and message go to the base result; the counts and UpdatedComments are stored here
        /// and stay writable.
        /// </summary>
        public FindReplaceRedactResultModel(bool success, int findReplaceRedactCount, int errorCount, int acceptedCount, SaveCommentResultModel[] updatedComments, 
                FindReplaceRedactCommentModel[] entity = null, string message = null) : base(success, entity, message)
        {
            FindReplaceRedactCount = findReplaceRedactCount;
            ErrorCount = errorCount;
            AcceptedCount = acceptedCount;
            UpdatedComments = updatedComments;
        }

        public int FindReplaceRedactCount { get; set; }

        public int ErrorCount { get; set; }

        public int AcceptedCount { get; set; }

        public SaveCommentResultModel[] UpdatedComments { get; set; }
    }
}
