using System.Collections.Generic;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class MergeProposedChangeModel
    {
        public ParagraphModel Paragraph { get; set; }
        public string OriginalText { get; set; }

        // Use List<int> instead of int[] for easy insert MergedCommentId
        // at a specific index.
        public List<int> MergedCommentIds { get; set; }
        /// <summary>
        /// Each inner array groups comment ids whose changes clash with one another.
        /// </summary>
        public List<int[]> ConflictingCommentIds { get; set; }
        public string InlineEditorText { get; set; }
        public string ResultText { get; set; }
    }
}
