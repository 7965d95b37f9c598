/*
 * A paragraph's text with one comment, whether it holds accepted proposed changes, the latest
 * proposed change date (nullable) and a last paragraph number.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class ParagraphCommentModel
    {
        public string ParagraphText { get; set; }

        public bool IsContainAcceptedProposeChanges { get; set; }

        public CommentModel Comment { get; set; }

        public DateTime? LatestProposeChangeDate { get; set; }

        public int LastParagraphNumber { get; set; }
    }
}
