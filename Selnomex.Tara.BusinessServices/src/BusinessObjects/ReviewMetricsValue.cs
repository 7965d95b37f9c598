/*
 * Holds one metric's value for one review: ReviewId and ReviewMetricsId name the review and the
 * metric, and the value itself is kept as a string in MetricsValue. Review.DeleteFromDb removes
 * all values of a review by review id through the metrics manager.
 */
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class ReviewMetricsValue : ReviewMetricsBase<ReviewMetricsValueDTO>
    {
        #region constructor

        public ReviewMetricsValue()
        {
            _recordType = "ReviewMetricsValue";
        }
        #endregion

        public int ReviewId
        {
            get => getIntProperty("ReviewId");
            set => setProperty("ReviewId", value);
        }
        public int ReviewMetricsId
        {
            get => getIntProperty("ReviewMetricsId");
            set => setProperty("ReviewMetricsId", value);
        }

        public string MetricsValue
        {
            get => getProperty("MetricsValue");
            set => setProperty("MetricsValue", value);
        }

        /// <summary>
        /// Takes the DTO built by the base class and copies the three fields onto it explicitly.
        /// </summary>
        public override object GetDto()
        {
            ReviewMetricsValueDTO result = (ReviewMetricsValueDTO)base.GetDto();
            result.ReviewId = ReviewId;
            result.ReviewMetricsId = ReviewMetricsId;
            result.MetricsValue = MetricsValue;
            return result;
        }
    }
}
