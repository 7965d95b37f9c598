namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    /// <summary>
    /// DateTimeFormat is the culture's date and time display formats joined by a space.
    /// </summary>
    public class LogFilesViewModel
    {
        public string DateTimeFormat { get; set; }
    }
}
