/*
 * Reports the outcome of an accept-or-close-all action: how many comments succeeded, conflicted or
 * failed, plus the updated paragraphs and comments.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class AcceptCloseAllResultModel
    {
        public int AcceptedClosedCount { get; set; }

        public int ConflictingCount { get; set; }

        public int ErrorCount { get; set; }

        public ParagraphHtmlDTO[] UpdatedParagraphs { get; set; }

        public CommentModel[] UpdatedComments { get; set; }

        public ParagraphHtmlDTO[] UpdateParagaraphsWithAccepted { get; set; }
    }
}
