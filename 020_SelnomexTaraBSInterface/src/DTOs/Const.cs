namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Fixed strings stored in DTO fields.
    /// </summary>
    public static class Const
    {
        /// <summary>
        /// ReviewType values of ListReviewDTO.
        /// </summary>
        public static class ReviewTypeStrings
        {
            public const string Review = Reviews.REVIEWTYPE_REVIEW;
        }

        /// <summary>
        /// RefObjectType values of SettingsDTO.
        /// </summary>
        public static class SettingsObjectStrings
        {
            public const string REVIEW = "Review";
        }
    }
}
