namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Kind of feedback input. None turns feedback off.
    /// </summary>
    public enum FeedbackTypeList
    {
        None,
        Rating,
        Bullet,
        /// <summary>
        /// Groups of feedback types, named after the adapter classes they stand for.
        /// </summary>
        SurveyFeedback,
        PollingFeedback,
        General
    }
}
