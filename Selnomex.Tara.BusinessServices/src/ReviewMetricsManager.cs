/*
 * Keeps per-workgroup review metric definitions and the per-review copies of them that users fill
 * in. Definitions are ReviewMetrics rows keyed by WorkgroupId. FindRelevantReviewMetrics climbs
 * from a workgroup through its parents to the first one that has definitions, stopping early when
 * configuration or permission checks deny access. SaveReviewMetricsSnapshot copies those
 * definitions into ReviewMetricsValue rows once per review, guarded by a review setting.
 * SaveReviewMetricsValues then normalises, validates and stores the user's answers for one review
 * inside a single transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using ReviewMetrics = Selnomex.Tara.BusinessServices.BusinessObjects.ReviewMetrics;

namespace Selnomex.Tara.BusinessServices
{
    public class ReviewMetricsManager : IReviewMetricsManager
    {
        /// <summary>
        /// Used only for the debug trace that FindRelevantReviewMetrics writes at each step of its
        /// climb.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // Dependencies
        private readonly IBusinessObjectManager _businessObjectManager;
        private readonly IRdbManager _rdbManager;
        private readonly IConfigManager _configManager;
        private readonly IWorkgroupManager _workgroupManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IReviewManager _reviewManager;

        public ReviewMetricsManager(IBusinessObjectManager businessObjectManager, IRdbManager rdbManager, IConfigManager configManager,
            IWorkgroupManager workgroupManager, ISettingsManager settingsManager, IReviewManager reviewManager)
        {
            _businessObjectManager = businessObjectManager;
            _rdbManager = rdbManager;
            _configManager = configManager;
            _workgroupManager = workgroupManager;
            _settingsManager = settingsManager;
            _reviewManager = reviewManager;
        }

        #region Review Metrics

        /// <summary>
        /// Loads the definition by object id with no transaction and returns its DTO; loginContext
        /// is not consulted.
        /// </summary>
        public ReviewMetricsDTO GetReviewMetrics(LoginContext loginContext, int objectId)
        {
            var reviewMetrics = _businessObjectManager.GetBusinessObject<ReviewMetrics>(null, objectId);
            return (ReviewMetricsDTO)reviewMetrics.GetDto();
        }

        /// <summary>
        /// Returns only the workgroup's own definitions, with no inheritance from parents.
        /// Workgroup 42 gives the filter " WorkgroupId = 42 ". Rows are ordered by Sequence, and
        /// ties are broken by ObjectId so rows sharing a sequence keep a stable order.
        /// </summary>
        public IEnumerable<ReviewMetricsDTO> ListReviewMetrics(int workgroupId)
        {
            string where = string.Format(" {0} = {1} ", "WorkgroupId", workgroupId);
            var orderBy = new OrderByElement[]
            {
                new OrderByElement("Sequence", OrderByElement.Direction.ASCENDING),
                new OrderByElement("ObjectId", OrderByElement.Direction.ASCENDING)
            };
            var list = _businessObjectManager.GetObjectList<ReviewMetrics>(null, "ReviewMetrics", null, null, where, orderBy);
            return BusinessObjectManager.BusinessObjectsToDtos<ReviewMetricsDTO>(list);
        }

        /// <summary>
        /// Transactional variant that returns business objects rather than DTOs, with no ordering
        /// applied.
        /// </summary>
        public IList<ReviewMetrics> ListReviewMetrics(RdbTransaction trans, int workgroupId)
        {
            string where = string.Format(" {0} = {1} ", "WorkgroupId", workgroupId);
            return _businessObjectManager.GetObjectList<ReviewMetrics>(trans, "ReviewMetrics", null, null, where, null);
        }

        /// <summary>
        /// Handles both insert and update: GetReviewMetrics(dto, trans) returns either the stored
        /// object or a new one that already has an id. All editable fields are copied, the change
        /// is written and committed, and the id is returned.
        /// </summary>
        public int SaveReviewMetrics(LoginContext loginContext, ReviewMetricsDTO reviewMetricsDto)
        {
            using (var transaction = _rdbManager.GetDisposableRdbTransaction(loginContext, null))
            {
                var reviewMetricsObject = GetReviewMetrics(reviewMetricsDto, (RdbTransaction)transaction);

                reviewMetricsObject.WorkgroupId = reviewMetricsDto.WorkgroupId;
                reviewMetricsObject.Type = reviewMetricsDto.Type;
                reviewMetricsObject.Name = reviewMetricsDto.Name;
                reviewMetricsObject.Description = reviewMetricsDto.Description;
                reviewMetricsObject.Sequence = reviewMetricsDto.Sequence;
                reviewMetricsObject.IsMandatory = reviewMetricsDto.IsMandatory;
                // A null Definition is stored as null; otherwise it is stored in its serialized
                // form.
                reviewMetricsObject.Definition = reviewMetricsDto.Definition?.Serialize();

                reviewMetricsObject.UpdateInDb((RdbTransaction)transaction);
                transaction.Commit();

                // Writing the id back lets a caller that passed ObjectId 0 see the id allocated
                // for the new row.
                reviewMetricsDto.ObjectId = reviewMetricsObject.ObjectId;

                return reviewMetricsObject.ObjectId;
            }
        }

        /// <summary>
        /// An ObjectId of 0 marks a new definition. Any other value loads the existing row inside
        /// the caller's transaction.
        /// </summary>
        public ReviewMetrics GetReviewMetrics(ReviewMetricsDTO dto, RdbTransaction trans)
        {
            if (dto.ObjectId != 0)
            {
                return _businessObjectManager.GetBusinessObject<ReviewMetrics>(trans, dto.ObjectId);
            }

            // Create a new ReviewMetrics object and allocate a new object ID.
            var reviewMetricsObject = new ReviewMetrics();
            // A fresh empty record is given an id before it is saved, so the ObjectId returned by
            // SaveReviewMetrics is valid for inserts as well as updates.
            reviewMetricsObject.init(_businessObjectManager, new DataRecord("ReviewMetrics", 0));
            reviewMetricsObject.AllocateNewObjectId();

            return reviewMetricsObject;
        }

        /// <summary>
        /// Loads the definition outside any transaction, then deletes it through the object itself
        /// with the caller's login context.
        /// </summary>
        public void DeleteReviewMetrics(LoginContext loginContext, int objectId)
        {
            var reviewMetricsObject = (ReviewMetrics)_businessObjectManager.GetBusinessObject(null, typeof(ReviewMetrics), objectId);
            reviewMetricsObject.DeleteFromDb(null, loginContext);
        }

        /// <summary>
        /// Removes every value row of one review inside the caller's transaction. For review 7 the
        /// statement is DELETE FROM T_ReviewMetricsValue WHERE ReviewId = 7.
        /// </summary>
        public void DeleteReviewMetricsValueByReviewId(RdbTransaction trans, int reviewId)
        {
            string statement = string.Format("DELETE FROM T_{0} WHERE {1} = {2}",
                "ReviewMetricsValue", "ReviewId", reviewId);
            _rdbManager.UpdateRows(trans, statement);
        }

        /// <summary>
        /// Removes all definitions owned by one workgroup inside the caller's transaction. Rows of
        /// its parent or child workgroups are left alone.
        /// </summary>
        public void DeleteReviewMetricsByWorkgroupId(RdbTransaction trans, int workgroupId)
        {
            string statement = string.Format("DELETE FROM T_{0} WHERE {1} = {2}",
                "ReviewMetrics", "WorkgroupId", workgroupId);
            _rdbManager.UpdateRows(trans, statement);
        }
        #endregion

        #region Review Metrics Snapshot

        /// <summary>
        /// Returns the definitions of the nearest workgroup, starting at workgroupId and moving up
        /// through parents, that has any. The search stops with an empty result as soon as a
        /// permission or configuration check fails. Example: workgroup 12 has no definitions and
        /// its parent 5 has three. The method returns those three, provided the checks pass for
        /// both 12 and 5.
        /// </summary>
        public IEnumerable<ReviewMetricsDTO> FindRelevantReviewMetrics(LoginContext loginContext, int workgroupId)
        {
            ConfigDTO config = _configManager.GetConfiguration(null, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "ReviewMetrics");
            // When the root configuration neither enables review metrics nor allows lower levels
            // to override it, no workgroup can have them, so the climb is skipped.
            if (!config.IsIntParam1True && !config.AllowOverride)
            {
                Log.Debug("Review metrics - Permission denied at Root level.");
                return Enumerable.Empty<ReviewMetricsDTO>();
            }

            Log.Debug(string.Format("Review metrics - Start searching for relevant review metric for workgroupId: {0}.", workgroupId));
            while (true)
            {
                // Checks the current login's permission for the workgroup being examined; on later
                // passes this is the parent reached in the step before.
                var canViewReviewMetric = _configManager.IsReviewMetricsPermitInWorkgroup(null, loginContext, workgroupId);
                if (!canViewReviewMetric)
                {
                    Log.Debug(string.Format("Review metrics - Permission denied for workgroupId: {0}.", workgroupId));
                    return Enumerable.Empty<ReviewMetricsDTO>();
                }

                IEnumerable<ReviewMetricsDTO> reviewMetrics = ListReviewMetrics(workgroupId);
                // The first workgroup with at least one definition wins; definitions further up
                // the tree are ignored.
                if (reviewMetrics.Any())
                {
                    Log.Debug(string.Format("Review metrics - {0} Review metrics found.", reviewMetrics.Count()));
                    return reviewMetrics;
                }

                // Get results from parent workgroup Id
                workgroupId = _workgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId).ParentWorkgroupId;

                // If get Root level
                if (workgroupId == 0)
                {
                    // A ParentWorkgroupId of 0 means the workgroup just examined had no parent, so
                    // there is nowhere left to look.
                    Log.Debug("Review metrics - Searching for relevant review metrics has reached Root level.");
                    return Enumerable.Empty<ReviewMetricsDTO>();
                }

                // Check whether have permission to view Review metrics
                config = _configManager.GetConfiguration(null, ObjectType.WORKGROUP, workgroupId, "ReviewMetrics");
                // The parent's own configuration must enable review metrics or allow override
                // before the loop lists its definitions.
                if (!config.IsIntParam1True && !config.AllowOverride)
                {
                    Log.Debug(string.Format("Review metrics - Permission denied for workgroupId: {0}.", workgroupId));
                    return Enumerable.Empty<ReviewMetricsDTO>();
                }
            }
        }

        /// <summary>
        /// Save review metrics snapshot only when review has no review metrics snapshot.
        /// </summary>
        /// <param name="loginContext">LoginContext.</param>
        /// <param name="workgroupId">Workgroup ID.</param>
        /// <param name="reviewId">Review ID.</param>
        public void SaveReviewMetricsSnapshot(LoginContext loginContext, int workgroupId, int reviewId)
        {
            // Convenience overload that passes a null transaction to the transactional version.
            SaveReviewMetricsSnapshot((RdbTransaction)null, loginContext, workgroupId, reviewId);
        }

        /// <summary>
        /// Takes the snapshot at most once per review: if the review's
        /// ReviewHasReviewMetricsSnapshot setting already has IntParam1 equal to 1, the method
        /// returns. The flag is set even when no relevant definitions are found. A review that got
        /// an empty snapshot therefore does not pick up definitions added later.
        /// </summary>
        public void SaveReviewMetricsSnapshot(RdbTransaction trans, LoginContext loginContext, int workgroupId, int reviewId)
        {
            // Get setting object for ReviewHasReviewMetricsSnapshot
            Settings reviewHasReviewMetricsSnapshotSetting = _settingsManager.GetSettings(trans, loginContext, "Review", reviewId, 
                "ReviewHasReviewMetricsSnapshot", true);

            // Check if this review has review metrics snapshot
            // If have, do not save a new snapshot
            if (reviewHasReviewMetricsSnapshotSetting.IntParam1 == 1)
            {
                return;
            }

            // Resolves definitions through the workgroup climb using the review's workgroup and
            // the caller's login.
            var reviewMetricsDtos = FindRelevantReviewMetrics(loginContext, workgroupId);

            SaveReviewMetricsSnapshot(trans, reviewMetricsDtos, reviewId);

            // Set ReviewHasReviewMetricsSnapshot = true
            reviewHasReviewMetricsSnapshotSetting.IntParam1 = 1;
            // Saved after the snapshot rows so the flag is only set once those rows have been
            // written.
            _settingsManager.SaveSettings(trans, loginContext, new SettingsDTO[] { (SettingsDTO)reviewHasReviewMetricsSnapshotSetting.GetDto() }, false);
        }

        /// <summary>
        /// Save snapshot to Review Metrics Value.
        /// </summary>
        /// <param name="transaction">RdbTransaction.</param>
        /// <param name="reviewMetricsDtos">List of ReviewMetricsDTO.</param>
        /// <param name="reviewId">ID of the review.</param>
        private void SaveReviewMetricsSnapshot(RdbTransaction transaction, IEnumerable<ReviewMetricsDTO> reviewMetricsDtos, int reviewId)
        {
            // Each definition becomes a new value row with its own id, linked back through
            // ReviewMetricsId and carrying a copy of the definition's fields. Later edits to the
            // definition therefore do not change existing reviews. All rows are written before the
            // single commit, and an empty sequence still opens and commits the transaction.
            using (var trans = _rdbManager.GetDisposableRdbTransaction(null, transaction))
            {
                foreach (var reviewMetricsDto in reviewMetricsDtos)
                {
                    var reviewMetricsValueObject = new ReviewMetricsValue();
                    reviewMetricsValueObject.init(_businessObjectManager, new DataRecord("ReviewMetricsValue", 0));
                    reviewMetricsValueObject.AllocateNewObjectId();
                    reviewMetricsValueObject.ReviewId = reviewId;
                    reviewMetricsValueObject.ReviewMetricsId = reviewMetricsDto.ObjectId;
                    reviewMetricsValueObject.WorkgroupId = reviewMetricsDto.WorkgroupId;
                    reviewMetricsValueObject.Type = reviewMetricsDto.Type;
                    reviewMetricsValueObject.Name = reviewMetricsDto.Name;
                    reviewMetricsValueObject.Description = reviewMetricsDto.Description;
                    reviewMetricsValueObject.Sequence = reviewMetricsDto.Sequence;
                    reviewMetricsValueObject.IsMandatory = reviewMetricsDto.IsMandatory;
                    reviewMetricsValueObject.Definition = reviewMetricsDto.Definition?.Serialize();
                    // An unanswered value starts as null, which HasEmptyMandatoryReviewMetrics
                    // counts as empty.
                    reviewMetricsValueObject.MetricsValue = null;

                    reviewMetricsValueObject.UpdateInDb((RdbTransaction)trans);
                }

                trans.Commit();
            }
        }
        #endregion

        #region Review Metrics Value
        /// <summary>
        /// Loads one value row by object id inside the caller's transaction.
        /// </summary>
        public virtual ReviewMetricsValue GetReviewMetricsValue(RdbTransaction trans, int objectId)
        {
            return _businessObjectManager.GetBusinessObject<ReviewMetricsValue>(trans, objectId);
        }

        /// <summary>
        /// Normalises the value first and then validates it against the definition carried in the
        /// DTO. A rule failure is raised with a user-facing message from MapErrorMessage. The row
        /// is written in the caller's transaction without a commit, because SaveReviewMetricsValues
        /// commits once for the whole batch.
        /// </summary>
        public int SaveReviewMetricsValue(RdbTransaction trans, ReviewMetricsValueDTO dto)
        {
            NormaliseValue(dto);

            if (!dto.IsValidByDefinition(out var errorType))
            {
                string errorMsg = MapErrorMessage(errorType, dto);
                throw new TaraUserException(TaraUserExceptionCode.ObjectWrongType,
                    "Metrics value failed definition rules", errorMsg);
            }

            // An ObjectId of 0 creates a new value object; otherwise the stored row is loaded in
            // the same transaction and overwritten.
            var reviewMetricsValueObject = dto.ObjectId == 0 ? _businessObjectManager.CreateBusinessObject<ReviewMetricsValue>()
                : GetReviewMetricsValue(trans, dto.ObjectId);

            reviewMetricsValueObject.MetricsValue = dto.MetricsValue;
            reviewMetricsValueObject.ReviewId = dto.ReviewId;
            reviewMetricsValueObject.ReviewMetricsId = dto.ReviewMetricsId;
            reviewMetricsValueObject.Definition = dto.Definition?.Serialize();
            reviewMetricsValueObject.Description = dto.Description;
            reviewMetricsValueObject.IsMandatory = dto.IsMandatory;
            reviewMetricsValueObject.Name = dto.Name;
            reviewMetricsValueObject.Type = dto.Type;
            reviewMetricsValueObject.Sequence = dto.Sequence;
            reviewMetricsValueObject.WorkgroupId = dto.WorkgroupId;
            reviewMetricsValueObject.UpdateInDb(trans);

            return reviewMetricsValueObject.ObjectId;
        }

        /// <summary>
        /// Normalise value based on its review metrics type.
        /// </summary>
        /// <param name="dto"></param>
        private static void NormaliseValue(ReviewMetricsValueDTO dto)
        {
            // Empty or whitespace input, such as "   ", becomes null before any type-specific
            // handling, so blank answers are stored uniformly as null.
            if (string.IsNullOrWhiteSpace(dto.MetricsValue))
            {
                dto.MetricsValue = null;
                return;
            }

            // Normalise Integer value "002" to "2".
            if (dto.Type == ReviewMetricsType.Integer)
            {
                // Text that is not a whole number within Int32 range is refused here with a
                // validation message rather than reaching IsValidByDefinition. Example: "007"
                // becomes "7" and "-0" becomes "0".
                if (!int.TryParse(dto.MetricsValue, out var intValue))
                {
                    throw new TaraUserException(TaraUserExceptionCode.ObjectWrongType,
                        "Metrics value failed definition rules", BSResource.InvalidInput);
                }
                dto.MetricsValue = intValue.ToString();
            }
            // Trim String value, remove leading and trailing white spaces.
            else if (dto.Type == ReviewMetricsType.String)
            {
                // Only surrounding whitespace is removed: "  abc  " becomes "abc", while inner
                // spaces are kept.
                dto.MetricsValue = dto.MetricsValue?.Trim();
            }
        }

        /// <summary>
        /// BadInput maps to the generic invalid-input text. OutOfRange fills the range message with
        /// the definition's bounds: with minimum 1 and maximum 10, both numbers appear in the text.
        /// If the definition is not an IntegerDefinition, both placeholders format as empty. Any
        /// other error type yields an empty message.
        /// </summary>
        public string MapErrorMessage(ReviewMetricsErrorType errorType, ReviewMetricsValueDTO dto)
        {
            var errorMsg = "";
            switch (errorType)
            {
                case ReviewMetricsErrorType.BadInput:
                    errorMsg = BSResource.InvalidInput;
                    break;
                case ReviewMetricsErrorType.OutOfRange:
                    var integerDefinition = dto.Definition as IntegerDefinition;
                    errorMsg = string.Format(BSResource.MetricsOutOfRange,
                        integerDefinition?.MinValue, integerDefinition?.MaxValue);
                    break;
            }

            return errorMsg;
        }


        /// <summary>
        /// Lists a review's value rows ordered by Sequence alone; review 7 gives the filter "
        /// ReviewId = 7 ". loginContext is not consulted.
        /// </summary>
        public IEnumerable<ReviewMetricsValueDTO> ListReviewMetricsValues(LoginContext loginContext, int reviewId)
        {
            var orderBy = new OrderByElement[] 
            {
                new OrderByElement("Sequence", OrderByElement.Direction.ASCENDING)
            };

            var list = _businessObjectManager.GetObjectList<ReviewMetricsValue>(null, "ReviewMetricsValue",
                null, null, $" {"ReviewId"} = {reviewId} ", orderBy);
            return BusinessObjectManager.BusinessObjectsToDtos<ReviewMetricsValueDTO>(list);
        }

        /// <summary>
        /// Saves a batch of answers that must all belong to one existing review that is not in
        /// status "T", the status the error text describes as completed. All rows go through one
        /// transaction, so an exception from any value's validation stops the batch before the
        /// commit.
        /// </summary>
        public void SaveReviewMetricsValues(IEnumerable<ReviewMetricsValueDTO> reviewMetricsValues)
        {
            // An empty batch returns before any review lookup, so it never fails the checks below.
            if (!reviewMetricsValues.Any())
            {
                return;
            }

            var reviewIds = reviewMetricsValues.Select(x => x.ReviewId).Distinct().ToList();
            // Review ids 7, 7 and 8 give two distinct ids and are rejected.
            if (reviewIds.Count != 1)
            {
                throw new TaraUserException(TaraUserExceptionCode.ObjectWrongType, "Can not save review metrics values from different reviews", "");
            }

            // A shared ReviewId of 0 means the values are not tied to a stored review, and they
            // are refused.
            if (reviewIds.First() == 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.ObjectWrongType, "Can not create new review metrics values", "");
            }

            var review = _reviewManager.GetReview((RdbTransaction)null, reviewIds.First());
            if (review.Status.Equals("T"))
            {
                throw new TaraUserException(TaraUserExceptionCode.ConcurrentUpdates, BSResource.CannotUpdateReviewAsReviewCompleted, null);
            }

            using (var trans = _rdbManager.GetDisposableRdbTransaction(null, null))
            {
                foreach (var reviewMetricsValue in reviewMetricsValues)
                {
                    SaveReviewMetricsValue((RdbTransaction)trans, reviewMetricsValue);
                }

                trans.Commit();
            }
        }

        /// <summary>
        /// True when at least one mandatory value row of the review is null or whitespace. A review
        /// with no snapshot rows has nothing to check and returns false.
        /// </summary>
        public bool HasEmptyMandatoryReviewMetrics(int reviewId)
        {
            var reviewMetricsValues = ListReviewMetricsValues(null, reviewId);

            return reviewMetricsValues.Any(x => x.IsMandatory && string.IsNullOrWhiteSpace(x.MetricsValue));
        }
        #endregion
    }
}
