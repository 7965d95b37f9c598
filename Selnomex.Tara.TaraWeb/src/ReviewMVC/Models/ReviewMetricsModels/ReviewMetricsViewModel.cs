/*
 * Edit-form fields for one review metric, with optional bounds and a limit; Type here is a plain
 * int, not the ReviewMetricsType enum used by the list item.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewMetricsModels
{
    public class ReviewMetricsViewModel
    {
        public string BackUrl { get; set; }

        public int ObjectId { get; set; }

        public int WorkgroupId { get; set; }

        public string Title { get; set; }

        public string Tooltip { get; set; }

        public bool IsRequired { get; set; }

        public int? MinimumValue { get; set; }

        public int? MaximumValue { get; set; }

        public int? Limit { get; set; }

        public int Type { get; set; }

        public string TypeForDisplay { get; set; }

        public string LoginContextId { get; set; }

        /// <summary>
        /// Empty by default, so it can be enumerated without a null check.
        /// </summary>
        public string[] ListOfValues { get; set; } = new string[0];
    }
}
