namespace Selnomex.Tara.TaraWeb.Services
{
    /// <summary>
    /// Values the web services put into their answers.
    /// </summary>
    public static class AppMgr_Constants
    {
        /// <summary>
        /// Error type of a REST answer whose failure is not a TaraUserException; its code is the
        /// error id written to the log.
        /// </summary>
        public const string GENERAL_API_ERROR = "GENERAL_API_ERROR";
    }
}
