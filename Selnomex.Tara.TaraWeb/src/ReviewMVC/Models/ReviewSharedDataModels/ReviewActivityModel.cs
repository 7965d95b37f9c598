/*
 * One activity entry: a preformatted date-time string and its text.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ReviewActivityModel
    {
        public string DateTime { get; set; }
        public string Text { get; set; }
    }
}
