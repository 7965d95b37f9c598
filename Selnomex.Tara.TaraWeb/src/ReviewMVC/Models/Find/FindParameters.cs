namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.Find
{
    /// <summary>
    /// What the Find panel posts: the keyword and the search options for one document of a
    /// review.
    /// </summary>
    public class FindParameters
    {
        public string LoginContextId { get; set; }

        public int ReviewId { get; set; }

        public int DocumentId { get; set; }

        public string Text { get; set; }

        public bool IncludesCommentOpenChanges { get; set; }

        public bool IsCaseSensitive { get; set; }

        public bool IsAccentSensitive { get; set; }

        public bool IsRegularExpression { get; set; }

        /// <summary>
        /// Splits a hit spanning several runs into one match per run.
        /// </summary>
        public bool BreakMatches { get; set; }
    }
}
