/*
 * Base ids that name a paragraph within a document and review.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class ParagraphInfoModel
    {
        public int DocumentId { get; set; }
        public int ReviewId { get; set; }
        public string ParagraphId { get; set; }
    }
}
