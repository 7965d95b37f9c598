using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Review Metrics Manager
    /// </summary>
    public interface IReviewMetricsManager
    {
        /// <summary>
        /// Metrics are defined per workgroup, with values stored per review.
        /// </summary>
        IEnumerable<ReviewMetricsDTO> ListReviewMetrics(int workgroupId);

        /// <summary>
        /// Gets review metrics.
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="objectId">Object id</param>
        /// <returns>Review metrics</returns>
        ReviewMetricsDTO GetReviewMetrics(LoginContext loginContext, int objectId);

        /// <summary>
        /// Saves review metrics.
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="reviewMetricsDto">DTO of review metrics</param>
        /// <returns>Review object ID</returns>
        int SaveReviewMetrics(LoginContext loginContext, ReviewMetricsDTO reviewMetricsDto);

        /// <summary>
        /// Deletes review metrics.
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="objectId">object id</param>
        void DeleteReviewMetrics(LoginContext loginContext, int objectId);

        /// <summary>
        /// Deletes Review Metrics By Workgroup ID.
        /// </summary>
        /// <param name="trans">Transaction</param>
        /// <param name="workgroupId">Workgroup ID</param>
        void DeleteReviewMetricsByWorkgroupId(RdbTransaction trans, int workgroupId);

        /// <summary>
        /// Saves review metrics snapshot.
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="workgroupId">Workgroup ID</param>
        /// <param name="reviewId">Review Object ID</param>
        void SaveReviewMetricsSnapshot(LoginContext loginContext, int workgroupId, int reviewId);

        /// <summary>
        /// Saves review metrics snapshot.
        /// </summary>
        /// <param name="trans">Transaction</param>
        /// <param name="loginContext">Login context</param>
        /// <param name="workgroupId">Workgroup ID</param>
        /// <param name="reviewId">Review Object ID</param>
        void SaveReviewMetricsSnapshot(RdbTransaction trans,  LoginContext loginContext, int workgroupId, int reviewId);

        /// <summary>
        /// Lists review metrics values.
        /// </summary>
        /// <param name="loginContext">Login context</param>
        /// <param name="reviewId">Review Object ID</param>
        IEnumerable<ReviewMetricsValueDTO> ListReviewMetricsValues(LoginContext loginContext, int reviewId);

        /// <summary>
        /// Takes no login context or transaction, unlike most other methods here.
        /// </summary>
        void SaveReviewMetricsValues(IEnumerable<ReviewMetricsValueDTO> reviewMetricsValues);

        /// <summary>
        /// True when a mandatory metric still has no value for the review.
        /// </summary>
        bool HasEmptyMandatoryReviewMetrics(int reviewId);

        /// <summary>
        /// Deletes Review Metrics Value By ReviewId.
        /// </summary>
        /// <param name="trans">Transaction</param>
        /// <param name="reviewId">ReviewId</param>
        void DeleteReviewMetricsValueByReviewId(RdbTransaction trans, int reviewId);
    }
}
