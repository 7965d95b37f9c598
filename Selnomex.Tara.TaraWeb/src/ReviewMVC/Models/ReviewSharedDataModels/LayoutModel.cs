/*
 * Page layout data: loading message, regional language and the ConfigModel settings.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class LayoutModel
    {
        public string LoadingMessage { get; set; }
        public string RegionalLanguage { get; set; }
        public ConfigModel Config { get; set; }
    }
}
