/*
 * Serves JSON actions to list, read, create, update and delete review metrics of a workgroup, each
 * open only to a sysadmin or an admin of that workgroup. Writes run in this order:
 * SetDefaultInputValue, TryValidate, CreateReviewMetricsDto, SaveReviewMetrics. The saved record
 * is then read back and mapped by CreateReviewMetricsViewModel for the response. The type field
 * decides which definition is built: a length limit for String, a min/max range for Integer and a
 * value list for Selection. Failed access and input checks return BadRequest with a resource
 * message rather than 403.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.Http;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewMetricsModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    public class ReviewMetricsController : BaseApiController
    {
        /// <summary>
        /// Caps the String metric length and is also the default when Limit is null or zero, so a
        /// String metric saved without a limit gets 1000.
        /// </summary>
        private const int LimitMaximumValue = 1000;
        /// <summary>
        /// Integer bounds default to the full int range when left out, so an Integer metric with
        /// neither bound accepts any int value.
        /// </summary>
        private const int DefaultMinimumValue = int.MinValue;
        private const int DefaultMaximumValue = int.MaxValue;

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// With no query values the type defaults to None (no filter), the page to 1 and the page
        /// size to 10. The count handed to the list model is the unfiltered total from
        /// ListReviewMetrics, and the page values are passed on without slicing here.
        /// </summary>
        [HttpGet]
        public IHttpActionResult List(ReviewMetricsType? type = null, int? pageSize = null, int? page = null,
            int workgroupId = 0)
        {
            var loginContext = FindLoginContext(null);

            if (!AppManager.BSInterface.IsSysadminOrWorkgroupAdmin(loginContext, workgroupId))
                return BadRequest(Resources.ReviewMVC.ReviewMetricsNoAccess);

            var reviewMetricsType = type ?? ReviewMetricsType.None;
            var currentPage = page ?? 1;
            var currentPageSize = pageSize ?? 10;
            var reviewMetrics = BSManager.ListReviewMetrics(loginContext, workgroupId);

            var result = FilterReviewMetrics(reviewMetrics, reviewMetricsType)

                        .ToList();
            return Json(new ReviewMetricsListApiModel(result, currentPage, currentPageSize, reviewMetrics.Count));
        }

        /// <summary>
        /// Access is checked twice: first against the workgroupId in the request, then against the
        /// workgroup stored on the fetched record. Naming a workgroup the caller administers
        /// therefore does not open a metric of another workgroup, and a missing record gets the
        /// same no-access response.
        /// </summary>
        [HttpGet]
        [ActionName("")]
        public IHttpActionResult Get(int objectId, int workgroupId)
        {
            var loginContext = FindLoginContext(null);

            if (!AppManager.BSInterface.IsSysadminOrWorkgroupAdmin(loginContext, workgroupId))
                return BadRequest(Resources.ReviewMVC.ReviewMetricsNoAccess);

            var reviewMetrics = AppManager.BSInterface.GetReviewMetrics(loginContext, objectId);
            if (!CanManageReviewMetrics(loginContext, reviewMetrics))
                return BadRequest(Resources.ReviewMVC.ReviewMetricsNoAccess);

            return Json(CreateReviewMetricsViewModel(reviewMetrics));
        }

        /// <summary>
        /// False for a null record as well as for a workgroup the caller cannot administer, so
        /// callers treat not found and forbidden alike.
        /// </summary>
        private bool CanManageReviewMetrics(LoginContext loginContext, ReviewMetricsDTO reviewMetrics)
        {
            return reviewMetrics != null &&
                   AppManager.BSInterface.IsSysadminOrWorkgroupAdmin(loginContext, reviewMetrics.WorkgroupId);
        }

        /// <summary>
        /// Accepts only new records, so any positive ObjectId is refused. Defaults are filled
        /// before validation so the limit and range checks see concrete values. After saving, the
        /// record is read back by the returned id so the response shows what was stored. Exceptions
        /// from saving are not caught here.
        /// </summary>
        [HttpPost]
        [ActionName("")]
        public IHttpActionResult Add(ReviewMetricsViewModel model)
        {
            var loginContext = FindLoginContext(null);
            if (model.ObjectId > 0)
                return BadRequest(Resources.ReviewMVC.ExistingReviewMetrics);

            SetDefaultInputValue(model);

            if (!TryValidate(model, loginContext, out var result))
                return result;

            var metricsDto = CreateReviewMetricsDto(model);
            var resultObjectId = AppManager.BSInterface.SaveReviewMetrics(loginContext, metricsDto);
            var viewModel = AppManager.BSInterface.GetReviewMetrics(loginContext, resultObjectId);

            return Json(CreateReviewMetricsViewModel(viewModel));
        }

        /// <summary>
        /// Changes the incoming model in place. Example: Limit 0 becomes 1000, while Limit -5 is
        /// kept and later rejected for String metrics; null bounds become int.MinValue and
        /// int.MaxValue.
        /// </summary>
        private static void SetDefaultInputValue(ReviewMetricsViewModel model)
        {
            if (model.Limit == null || model.Limit == 0)
            {
                model.Limit = LimitMaximumValue;
            }

            if (model.MinimumValue == null)
            {
                model.MinimumValue = DefaultMinimumValue;
            }

            if (model.MaximumValue == null)
            {
                model.MaximumValue = DefaultMaximumValue;
            }
        }

        /// <summary>
        /// Returns true with a null result when all checks pass, otherwise false with the
        /// BadRequest to send. Workgroup rights and title are checked for every type, but the
        /// type-specific rules run only for String, Integer and Selection, and any other type value
        /// passes them.
        /// </summary>
        private bool TryValidate(ReviewMetricsViewModel model, LoginContext loginContext,
            out IHttpActionResult actionResult)
        {
            if (!AppManager.BSInterface.IsSysadminOrWorkgroupAdmin(loginContext, model.WorkgroupId))
            {
                actionResult = BadRequest(Resources.ReviewMVC.ReviewMetricsNoAccess);
                return false;
            }

            if (string.IsNullOrEmpty(model.Title))
            {
                actionResult = BadRequest(Resources.ReviewMVC.ReviewMetricsTitleErrorMessage);
                return false;
            }

            switch (model.Type)
            {
                case (int) ReviewMetricsType.String:
                    // Limit must lie in 0..1000; after defaulting, a Limit of 0 has already become
                    // 1000 before it gets here.
                    if (model.Limit < 0)
                    {
                        actionResult = BadRequest(Resources.ReviewMVC.LimitNegativeErrorMessage);
                        return false;
                    }

                    if (model.Limit > LimitMaximumValue)
                    {
                        actionResult = BadRequest(Resources.ReviewMVC.LimitExceed1000ErrorMessage);
                        return false;
                    }

                    break;
                case (int) ReviewMetricsType.Integer:
                    if (model.MinimumValue > model.MaximumValue)
                    {
                        actionResult = BadRequest(Resources.ReviewMVC.ReviewMetrics_MaximumValueMustBeGreaterThanMinimumValue);
                        return false;
                    }

                    // Equal bounds are refused with the same message as reversed ones, so a range
                    // needs at least two values: 5..5 fails and 5..6 passes.
                    if (model.MinimumValue == model.MaximumValue)
                    {
                        actionResult = BadRequest(Resources.ReviewMVC.ReviewMetrics_MaximumValueMustBeGreaterThanMinimumValue);
                        return false;
                    }

                    if (string.IsNullOrEmpty(model.MinimumValue.ToString()) || string.IsNullOrEmpty(model.MaximumValue.ToString()))
                    {
                        actionResult = BadRequest(Resources.ReviewMVC.ReviewMetrics_InvalidValue);
                        return false;
                    }

                    break;
                case (int) ReviewMetricsType.Selection:
                    // Every selection entry must hold visible text; for example, a list of "High"
                    // and " " is refused.
                    if (model.ListOfValues.Any(string.IsNullOrWhiteSpace))
                    {
                        actionResult = BadRequest(Resources.ReviewMVC.ReviewMetrics_ValueCannotBeEmpty);
                        return false;
                    }

                    // Each entry is also screened by CrossSiteScriptingValidation, and a single
                    // flagged entry rejects the whole list.
                    if (model.ListOfValues.Any(x => CrossSiteScriptingValidation.IsDangerousString(x, out _)))
                    {
                        actionResult = BadRequest(Resources.ReviewMVC.ReviewMetrics_InvalidCharacters);
                        return false;
                    }

                    break;
            }

            actionResult = null;
            return true;
        }

        /// <summary>
        /// Three access gates run in order: the workgroup in the body, then the workgroup of the
        /// stored record, then TryValidate repeats the body check. The stored-record check stops a
        /// caller from editing another workgroup's metric by naming one of their own. Only the save
        /// and read-back are inside try; failures there are logged with the id and returned as 500.
        /// </summary>
        [HttpPut]
        [ActionName("")]
        public IHttpActionResult Update(ReviewMetricsViewModel model)
        {
            var loginContext = FindLoginContext(null);

            if (!AppManager.BSInterface.IsSysadminOrWorkgroupAdmin(loginContext, model.WorkgroupId))
            {
                return BadRequest(Resources.ReviewMVC.ReviewMetricsNoAccess);
            }

            if (model.ObjectId <= 0)
            {
                return BadRequest(Resources.ReviewMVC.ReviewMetrics_ActionNotAvailable);
            }

            var existing = AppManager.BSInterface.GetReviewMetrics(loginContext, model.ObjectId);
            if (!CanManageReviewMetrics(loginContext, existing))
            {
                return BadRequest(Resources.ReviewMVC.ReviewMetricsNoAccess);
            }

            SetDefaultInputValue(model);

            if (!TryValidate(model, loginContext, out var result))
                return result;

            try
            {
                var metricsDto = CreateReviewMetricsDto(model);
                var objectId = AppManager.BSInterface.SaveReviewMetrics(loginContext, metricsDto);
                var viewModel = AppManager.BSInterface.GetReviewMetrics(loginContext, objectId);

                return Json(CreateReviewMetricsViewModel(viewModel));
            }
            catch (Exception e)
            {
                Log.Error($"Update review metrics failed for objectId = {model.ObjectId} due to {e.Message}");
                return InternalServerError(e);
            }
        }

        /// <summary>
        /// The existing record is looked up before deleting, so an unknown id or a metric outside
        /// the caller's workgroups gets the no-access response and is not deleted. Lookup and
        /// delete failures are logged with the id and returned as 500.
        /// </summary>
        [HttpDelete]
        [ActionName("")]
        public IHttpActionResult Delete(int objectId, int workgroupId)
        {
            var loginContext = FindLoginContext(null);

            if (!AppManager.BSInterface.IsSysadminOrWorkgroupAdmin(loginContext, workgroupId))
            {
                return BadRequest(Resources.ReviewMVC.ReviewMetricsNoAccess);
            }

            try
            {
                var existing = AppManager.BSInterface.GetReviewMetrics(loginContext, objectId);
                if (!CanManageReviewMetrics(loginContext, existing))
                {
                    return BadRequest(Resources.ReviewMVC.ReviewMetricsNoAccess);
                }

                BSManager.DeleteReviewMetrics(loginContext, objectId);
                return Ok("Success");
            }
            catch (Exception e)
            {
                Log.Error($"Delete review metrics failed for objectId = {objectId} due to {e.Message}");
                return InternalServerError(e);
            }
        }

        /// <summary>
        /// Projects each metric to a list row, turning the numeric ObjectId into a string and the
        /// type enum into its name for display.
        /// </summary>
        private IEnumerable<ReviewMetricsListItemApiModel> FilterReviewMetrics(
            IEnumerable<ReviewMetricsDTO> reviewMetrics, ReviewMetricsType reviewMetricsType)
        {
            // None means no filter: each item is compared with its own type and always matches.
            return reviewMetrics
                .Where(x => x.Type == (reviewMetricsType == ReviewMetricsType.None ? x.Type : reviewMetricsType))
                .Select(n => new ReviewMetricsListItemApiModel
                {
                    Title = n.Name,
                    ObjectId = n.ObjectId.ToString(),
                    Type = n.Type,
                    TypeForDisplay = n.Type.ToString(),
                    IsRequired = n.IsMandatory
                });
        }

        /// <summary>
        /// Maps the form model to a DTO with Sequence fixed at 1. The Definition follows the type:
        /// String gets a max length, Integer a min/max pair and Selection the value list, while any
        /// other type leaves Definition unset. The ?? fallbacks repeat the SetDefaultInputValue
        /// defaults.
        /// </summary>
        private static ReviewMetricsDTO CreateReviewMetricsDto(ReviewMetricsViewModel model)
        {
            var dto = new ReviewMetricsDTO
            {
                ObjectId = model.ObjectId,
                WorkgroupId = model.WorkgroupId,
                Sequence = 1,
                Name = model.Title,
                Description = model.Tooltip,
                IsMandatory = model.IsRequired,
                Type = (ReviewMetricsType) model.Type
            };

            switch (model.Type)
            {
                case (int) ReviewMetricsType.String:
                    dto.Definition = new StringDefinition { MaxLength = model.Limit ?? LimitMaximumValue };
                    break;
                case (int) ReviewMetricsType.Integer:
                    dto.Definition = new IntegerDefinition
                    {
                        MinValue = model.MinimumValue ?? DefaultMinimumValue,
                        MaxValue = model.MaximumValue ?? DefaultMaximumValue
                    };
                    break;
                case (int) ReviewMetricsType.Selection:
                    dto.Definition = new SelectionsDefinition { Selections = model.ListOfValues };
                    break;
            }

            return dto;
        }

        /// <summary>
        /// Reverses CreateReviewMetricsDto by casting Definition to the class that matches
        /// dto.Type, so it relies on the stored Definition agreeing with the type. Fields that
        /// belong to the other types stay at their defaults, and BackUrl is left null.
        /// </summary>
        private static ReviewMetricsViewModel CreateReviewMetricsViewModel(ReviewMetricsDTO dto)
        {
            var viewModel = new ReviewMetricsViewModel
            {
                ObjectId = dto.ObjectId,
                WorkgroupId = dto.WorkgroupId,
                Type = (int) dto.Type,
                TypeForDisplay = dto.Type.ToString(),
                Title = dto.Name,
                Tooltip = dto.Description,
                IsRequired = dto.IsMandatory,
                BackUrl = null
            };

            switch (dto.Type)
            {
                case ReviewMetricsType.String:
                    viewModel.Limit = ((StringDefinition) dto.Definition).MaxLength;
                    break;
                case ReviewMetricsType.Integer:
                    viewModel.MinimumValue = ((IntegerDefinition) dto.Definition).MinValue;
                    viewModel.MaximumValue = ((IntegerDefinition) dto.Definition).MaxValue;
                    break;
                case ReviewMetricsType.Selection:
                    viewModel.ListOfValues = ((SelectionsDefinition) dto.Definition).Selections;
                    break;
            }

            return viewModel;
        }
    }
}
