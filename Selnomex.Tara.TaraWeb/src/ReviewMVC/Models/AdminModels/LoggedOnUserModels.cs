namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    /// <summary>
    /// LoginContextId is the session's context id, encrypted for the page that listed it.
    /// </summary>
    public class LoggedOnUserApiModel
    {
        public string UserName { get; set; }

        public string LoginContextId { get; set; }

        public string LastClick { get; set; }
    }

    /// <summary>
    /// LoginContextId is the decrypted context id of the session shown.
    /// </summary>
    public class LoggedOnUserViewModel
    {
        public string LoginContextId { get; set; }
    }
}
