/*
 * A metrics business object that only sets its record type; its other behaviour comes from
 * ReviewMetricsBase typed to ReviewMetricsDTO.
 */
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class ReviewMetrics : ReviewMetricsBase<ReviewMetricsDTO>
    {
        #region constructor

        public ReviewMetrics()
        {
            _recordType = "ReviewMetrics";
        }

        #endregion
    }
}
