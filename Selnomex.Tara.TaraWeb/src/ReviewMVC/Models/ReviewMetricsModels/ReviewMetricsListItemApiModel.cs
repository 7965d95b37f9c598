/*
 * One review metric row returned by the list API, with its type kept both as the ReviewMetricsType
 * enum and as display text.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewMetricsModels
{
    public class ReviewMetricsListItemApiModel
    {
        public string ObjectId { get; set; }

        public string Title { get; set; }

        public ReviewMetricsType Type { get; set; }

        public string TypeForDisplay { get; set; }

        public bool IsRequired { get; set; }
    }
}
