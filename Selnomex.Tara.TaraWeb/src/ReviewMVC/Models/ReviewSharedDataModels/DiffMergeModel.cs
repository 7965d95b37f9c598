/*
 * Adds a paragraph's original and updated text to its identifying ids.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class DiffMergeModel : ParagraphInfoModel
    {
        public string OriginalText { get; set; }
        public string UpdatedText { get; set; }
    }
}
