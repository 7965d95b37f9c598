/*
 * One option of a select list with value, display text and selected state.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class SelectListItemModel
    {
        public string Value { get; set; }

        public string Text { get; set; }

        public bool IsSelected { get; set; }
    }
}
