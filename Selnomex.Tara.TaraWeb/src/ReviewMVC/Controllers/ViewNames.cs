namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers
{
    /// <summary>
    /// Names of views the controllers render.
    /// </summary>
    public static class ViewNames
    {
        public const string LogFiles = "Default";
    }
}
