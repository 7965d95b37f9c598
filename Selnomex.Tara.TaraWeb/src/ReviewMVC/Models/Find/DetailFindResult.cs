/*
 * Carries one find hit back to the review page: the document, paragraph, section and page it sits
 * in, an optional comment it belongs to, and matched spans described by nested Match objects. Each
 * Match's SourceType holds one of the one-letter codes defined in SourceTypes.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.Find
{
    using System.Collections.Generic;

    public class DetailFindResult
    {
        /// <summary>
        /// Starts as an empty array, so a result built without matches can still be enumerated
        /// without a null check.
        /// </summary>
        public IReadOnlyList<Match> Matches { get; set; } = new Match[0];

        public int DocumentId { get; set; }

        public string ParagraphId { get; set; }

        public string ParagraphText { get; set; }

        public string SectionId { get; set; }

        public string DocumentPart { get; set; }

        public Comment CommentInfo { get; set; }

        public Match MatchDetails { get; set; }

        public int StartIndex { get; set; }

        public int Length { get; set; }

        public int PageId { get; set; }



        public class Comment
        {
            public string CommentType { get; set; }

            public int HeadCommentId { get; set; }

            public int CommentId { get; set; }

            public int CommentNumber { get; set; }

            public string Status { get; set; }
        }



        public class Match
        {
            public string SourceType { get; set; }

            public string Text { get; set; }

            public int StartIndex { get; set; }

            public int Length { get; set; }

            public string MatchedText { get; set; }



            /// <summary>
            /// Codes stored in Match.SourceType; compare against these constants instead of writing
            /// the letters inline.
            /// </summary>
            public static class SourceTypes
            {
                public const string ParagraphText = "P";

                public const string CommentText = "C";

                public const string ReconcileText = "R";
            }
        }
    }
}
