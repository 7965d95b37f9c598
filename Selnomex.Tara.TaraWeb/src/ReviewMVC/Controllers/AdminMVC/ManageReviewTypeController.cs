/*
 * Serves the admin page for creating and editing review types within a workgroup. Add and Edit
 * load the workgroup and the parent or existing type, and the private AddOrEdit builds the view
 * model, gathers every review flow's configuration options, and lets ValidateEditReviewTypeModel
 * set which fields are editable. Save validates the posted model, then either builds a new type or
 * updates the stored one. PerformSave writes it, copies configuration when asked, saves flow
 * configurations and redisplays the page with a success message. Failed validation goes through
 * ShowSaveFailure, which redisplays the posted values with the error.
 */
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using ReviewFlows = Selnomex.Tara.BSInterface.ReviewFlows;
using ReviewTypes = Selnomex.Tara.BSInterface.ReviewTypes;
using Configs = Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.Filters;
using Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute;
using Selnomex.Tara.TaraWeb.ReviewMVC.Extensions;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.AdminMVC
{
    public class ManageReviewTypeController : BaseController
    {
        /// <summary>
        /// Displays the Add Review Type page.
        /// </summary>
        /// <param name="workgroupId">The workgroup ID.</param>
        /// <param name="parentReviewTypeId">The parent review type ID.</param>
        /// <returns>The add review type view.</returns>
        [WorkgroupAdminSecurityFilter]
        public ActionResult Add(int workgroupId, int? parentReviewTypeId = null)
        {
            // The workgroup is required by the view model; the parent is optional, and a given
            // parent is fixed, so the page does not offer parent selection.
            var workgroup = BSManager.GetWorkgroup(LoginContext, workgroupId);
            var parentReviewType = parentReviewTypeId.HasValue
                ? BSManager.GetReviewType(LoginContext, parentReviewTypeId.Value)
                : null;

            return this.AddOrEdit(null, parentReviewType, workgroup, EditReviewTypeViewModel.Mode.Add);
        }

        /// <summary>
        /// Displays the Edit Review Type page.
        /// </summary>
        /// <param name="reviewTypeId">The review type ID.</param>
        /// <param name="workgroupid">The workgroup ID.</param>
        /// <param name="backUrl">The back URL.</param>
        [WorkgroupAdminSecurityFilter]
        public ActionResult Edit(int reviewTypeId, int workgroupid, string backUrl)
        {
            // The type is looked up within the given workgroup, but the workgroup shown on the
            // page comes from the type's own WorkgroupId.
            var reviewType = BSManager.GetReviewType(LoginContext, reviewTypeId, workgroupid);
            var workgroup = BSManager.GetWorkgroup(LoginContext, reviewType.WorkgroupId);
            // The parent is passed on so the ancestor drop-down preselects it and its flow can
            // serve as a fallback.
            var parentReviewType = BSManager.GetReviewType(LoginContext, reviewType.ParentReviewTypeId, workgroupid);

            return this.AddOrEdit(reviewType, parentReviewType, workgroup, EditReviewTypeViewModel.Mode.Edit, backUrl);
        }

        private ActionResult AddOrEdit(ReviewTypeDTO existingReviewType, ReviewTypeDTO parentReviewType, WorkgroupDTO workgroup, EditReviewTypeViewModel.Mode pageMode, string backUrl = null)
        {
            // Null in Add mode; the rest of the controller treats a null ID as a new type.
            int? reviewTypeId = existingReviewType?.ObjectId;

            string reviewFlow;
            // The flow falls back from the existing type to the parent, then to "Standard"; for
            // example, adding a child under a parent whose flow is X starts the model with X.
            reviewFlow = existingReviewType?.ReviewFlow;
            if (reviewFlow == null)
            {
                reviewFlow = parentReviewType?.ReviewFlow;
                if (reviewFlow == null)
                {
                    reviewFlow = "Standard";
                }
            }

            var model = new EditReviewTypeViewModel
            {
                ReviewTypeId = reviewTypeId,
                ReviewTypeName = existingReviewType?.ReviewTypeName,
                ReviewTypeDescription = existingReviewType?.ReviewTypeDescription,
                ParentReviewTypeId = parentReviewType?.ObjectId,
                WorkgroupId = workgroup.ObjectId,
                WorkgroupName = workgroup.WorkgroupName,
                ReviewFlow = reviewFlow,
                ReviewTypes = this.GetAncestorReviewTypes(parentReviewType?.ObjectId, workgroup.ObjectId),
                ReviewFlows = GetReviewFlows(),
                SelectedOption = "New",
                PageTitle = pageMode == EditReviewTypeViewModel.Mode.Add ? Resources.ReviewMVC.ManageReviewType_AddReviewType : Resources.ReviewMVC.ManageReviewType_EditReviewType,
                PageMode = pageMode,
                BackUrl = backUrl ?? Request?.UrlReferrer?.ToString().ToLower(),
                CanSelectParentReviewType = parentReviewType == null && existingReviewType == null,
                IsEnabled = existingReviewType?.IsReviewTypeEnabled ?? true
            };

            // Loads the custom selection lists and flow configurations for the type's ID, or for
            // null when adding.
            GetReviewFlowConfigurations(model);

            // Runs last, so its permission flags and warning message are what the view gets.
            this.ValidateEditReviewTypeModel(model);

            return this.View("EditReviewType", model);
        }

        private void GetReviewFlowConfigurations(EditReviewTypeViewModel viewModel)
        {
            // Configurations are gathered for every flow in AllReviewFlows, not only the model's
            // current flow, and each flow object is fetched by name.
            foreach (var reviewFlow in ReviewFlows.Constants.AllReviewFlows.Select(x => BSManager.GetReviewFlow(x)))
            {
                // Each custom source is converted to MVC SelectListItems under its key, keeping
                // each item's selected state.
                var customReviewFlowConfgurations = reviewFlow.GetReviewFlowCustomSelectionSources(LoginContext, viewModel.ReviewTypeId).ToDictionary(x => x.Key, x => x.Value.Select(y => new SelectListItem { Text = y.Text, Value = y.Value, Selected = y.IsSelected }));
                // The results of all flows accumulate in the same model dictionaries; how equal
                // keys from two flows combine is up to MergeFrom.
                IEnumerableUtils.MergeFrom(viewModel.CustomSelectionSources, customReviewFlowConfgurations);

                var reviewFlowConfigurations = reviewFlow.GetReviewFlowConfigurations(LoginContext, viewModel.ReviewTypeId);
                IEnumerableUtils.MergeFrom(viewModel.ReviewFlowConfigurations, reviewFlowConfigurations);
            }
        }

        private ActionResult AddOrEdit(EditReviewTypeViewModel model)
        {
            // Clearing ModelState makes the HTML helpers render the model's values, such as the
            // newly saved ID, instead of the posted form values they would otherwise prefer.
            this.ModelState.Clear();
            return this.View("EditReviewType", model);
        }

        /// <summary>
        /// An iterator: the ancestor list is loaded only when the view enumerates ReviewTypes, and
        /// again on each enumeration.
        /// </summary>
        private IEnumerable<SelectExtensions.CustomSelectListItem> GetAncestorReviewTypes(int? parentReviewTypeId, int workgroupId)
        {
            var reviewTypes = BSManager.ListAllAncestorReviewTypes(LoginContext, workgroupId, false);
            // Each DTO is wrapped so the tree builder can read IDs, parents, display text and sort
            // order through the wrapper's functions.
            var datasource = new WrapperDataSource(reviewTypes, typeof(ReviewTypeDTOWrapper), new DTOWrapperContext(LoginContext, AppManager));

            // Builds an ordered tree of the workgroup's ancestor types, including hidden ones and
            // without full paths, with text set by the drop-down display function.
            var treeDataSource = WebUtils.GenerateTreeDataSource(
                datasource.Cast<ReviewTypeDTOWrapper>(),
                new ReviewTypeDTOWrapper[0],
                ReviewTypeDTOWrapper.GetIDFunc,
                ReviewTypeDTOWrapper.GetTextFunc,
                ReviewTypeDTOWrapper.GetParentIDFunc,
                ReviewTypeDTOWrapper.GetSortOrder,
                ReviewTypeDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
                displayFullPath: false,
                showHidden: true,
                sortComparer: ReviewTypeDTOWrapper.SortComparer);

            foreach (var reviewTypeWrapper in treeDataSource)
            {
                yield return new SelectExtensions.CustomSelectListItem
                {
                    Selected = reviewTypeWrapper.ObjectId == parentReviewTypeId.ToString(),
                    Text = reviewTypeWrapper.ReviewTypeTreeDisplayText,
                    Value = reviewTypeWrapper.ObjectId,
                    AdditionalAttributes = new Dictionary<string, string>
                        { { "ReviewFlow", reviewTypeWrapper.Dto.ReviewFlow } }
                };
            }
        }

        private static IEnumerable<SelectListItem> GetReviewFlows()
        {
            // One option per known flow, with "Standard" marked selected regardless of the model's
            // ReviewFlow; the Select is lazy and rebuilds the items on each enumeration.
            return ReviewFlows.Constants.AllReviewFlows.Select(
                (reviewFlow) => new SelectListItem
                {
                    Selected = reviewFlow == "Standard",
                    Text = reviewFlow,
                    Value = reviewFlow
                });
        }

        /// <summary>
        /// Saves the changes made in either the edit or create pages.
        /// </summary>
        /// <param name="reviewTypeId">The review type to which the changes are being made.</param>
        /// <param name="saveModel">The review type containing the changes.</param>
        [ValidateAntiForgeryToken]
        [HttpPost]
        [ManageReviewTypeSecurityFilter]
        public ActionResult Save([ReviewTypeId]int? reviewTypeId, EditReviewTypeSaveModel saveModel)
        {
            // No ID in the posted model means a new type; the reviewTypeId parameter itself is not
            // read here.
            if (!saveModel.ReviewTypeId.HasValue)
            {
                string message;

                // Short-circuits: a duplicate name is reported first, and the field checks run
                // only for a unique name.
                if (!ValidateReviewTypeName(saveModel, out message) || !ValidateSaveModel(saveModel, out message))
                {
                    return ShowSaveFailure(saveModel, message, EditReviewTypeViewModel.Mode.Add);
                }

                var reviewTypeDto = this.CreateReviewTypeDTO(saveModel);

                //if a review type copy option is selected then we will save the review flow of that giving priority to that source review
                if (!string.IsNullOrEmpty(saveModel.SelectedOption) && saveModel.SelectedOption != "New")
                {
                    // Any option other than empty or "New" takes the flow from the copy source
                    // when one is given, overriding the posted flow; configuration is copied later
                    // only for the exact option "Copy".
                    if (saveModel.CopyReviewTypeId.HasValue)
                    {
                        var sourceReviewType = BSManager.GetReviewType(LoginContext, saveModel.CopyReviewTypeId.Value);
                        reviewTypeDto.ReviewFlow = sourceReviewType.ReviewFlow;
                    }

                }

                return PerformSave(reviewTypeDto, saveModel);
            }

            // The edit path starts from the stored type, so fields not set below keep their stored
            // values.
            var originalReviewType = BSManager.GetReviewType(LoginContext, saveModel.ReviewTypeId.Value);

            // System default types keep their name, description and flow; only the enabled flag
            // below changes.
            if (!IsSystemDefault(originalReviewType.ObjectId)) // If it's not a system default review type
            {
                string message;
                //If user has modified the review type name then we need to validate
                if (originalReviewType.ReviewTypeName != saveModel.ReviewTypeName)
                {
                    // Uniqueness is checked only when the name changed, so saving an unchanged
                    // name does not collide with itself.
                    if (!ValidateReviewTypeName(saveModel, out message))
                    {
                        return ShowSaveFailure(saveModel, message, EditReviewTypeViewModel.Mode.Edit);
                    }
                }

                if (!ValidateSaveModel(saveModel, out message))
                {
                    return ShowSaveFailure(saveModel, message, EditReviewTypeViewModel.Mode.Edit);
                }

                // The flow changes only while no review uses this type; otherwise the posted flow
                // is ignored.
                if (!this.HasAssociatedReview(originalReviewType.ObjectId))
                {
                    originalReviewType.ReviewFlow = saveModel.ReviewFlow;
                }

                originalReviewType.ReviewTypeName = saveModel.ReviewTypeName.Trim(); // trim the name before saving.
                originalReviewType.ReviewTypeDescription = saveModel.ReviewTypeDescription;
            }

            // Users can always change the enabled state of the review type.
            originalReviewType.IsReviewTypeEnabled = saveModel.IsEnabled;

            return PerformSave(originalReviewType, saveModel);
        }

        private ActionResult ShowSaveFailure(EditReviewTypeSaveModel saveModel, string failMessage, EditReviewTypeViewModel.Mode pageMode)
        {
            // Rebuilds the page from the posted values, reloading the drop-downs and flow
            // configurations.
            var model = new EditReviewTypeViewModel(saveModel)
            {
                SaveStatus = false,
                Message = failMessage,
                ReviewTypes = this.GetAncestorReviewTypes(saveModel.ParentReviewTypeId, saveModel.WorkgroupId),
                ReviewFlows = GetReviewFlows(),
                PageTitle = pageMode == EditReviewTypeViewModel.Mode.Add ? Resources.ReviewMVC.ManageReviewType_AddReviewType : Resources.ReviewMVC.ManageReviewType_EditReviewType,
                PageMode = pageMode,
                CanSelectParentReviewType = saveModel.ReviewTypeId == null && saveModel.CanSelectParentReviewType
            };

            this.GetReviewFlowConfigurations(model);
            this.ValidateEditReviewTypeModel(model);

            return this.AddOrEdit(model);
        }

        private bool HasAssociatedReview(int? reviewTypeId)
        {
            // A null ID, as for a new type, never counts as having reviews; otherwise BSManager
            // reports whether any review uses the type.
            return reviewTypeId.HasValue && BSManager.GetReviewByReviewType(LoginContext, reviewTypeId.Value);
        }

        private bool IsSystemDefault(int? reviewTypeId)
        {
            return ReviewTypes.Constants.SystemReviewTypeIds.Any(rt => rt == reviewTypeId);
        }

        private bool ValidateSaveModel(EditReviewTypeSaveModel saveModel, out string message)
        {
            // Checks run in order and the first failure wins: a non-blank name, a name of at most
            // 128 characters, and an empty description or one of at most 2000. For example, a
            // 129-character name fails with the length message even if the description is also too
            // long; lengths are measured before trimming.
            if (string.IsNullOrWhiteSpace(saveModel.ReviewTypeName))
            {
                message = Resources.ReviewMVC.ManageReviewType_ReviewTypeNameCannotBeEmpty;
                return false;
            }
            else if (saveModel.ReviewTypeName.Length > 128)
            {
                message = Resources.ReviewMVC.ManageReviewType_ReviewTypeNameLength;
                return false;
            }
            else if (!string.IsNullOrEmpty(saveModel.ReviewTypeDescription) && saveModel.ReviewTypeDescription.Length > 2000)
            {
                message = Resources.ReviewMVC.ManageReviewType_ReviewTypeDescLength;
                return false;
            }
            else
            {
                message = null;
            }
            return true;
        }

        private bool ValidateReviewTypeName(EditReviewTypeSaveModel saveModel, out string message)
        {
            // Duplicates are checked within the posted workgroup only, using the name as posted.
            var isDuplicateName = BSManager.IsReviewTypeNameExists(LoginContext, saveModel.ReviewTypeName, saveModel.WorkgroupId);

            if (isDuplicateName)
            {
                message = Resources.ReviewMVC.ManageReviewType_CannotEnterDuplicateReviewTypeName;
                return false;
            }
            message = null;
            return true;
        }

        private ActionResult PerformSave(ReviewTypeDTO reviewTypeDto, EditReviewTypeSaveModel saveModel)
        {
            // Everything after this uses the returned DTO, whose ObjectId is the new ID when
            // adding.
            var savedReviewType = BSManager.SetReviewType(LoginContext, reviewTypeDto);

            // Configuration is copied from the source only when creating a type with the option
            // "Copy" and a source ID.
            if ((!saveModel.ReviewTypeId.HasValue && saveModel.CopyReviewTypeId.HasValue) && saveModel.SelectedOption == "Copy")
            {
                BSManager.CopyListOfConfiguration(LoginContext, Configs.ObjectType.REVIEWTYPE, saveModel.CopyReviewTypeId.Value, savedReviewType.ObjectId);
            }

            // Flow configurations are saved through the flow the stored type ended up with, which
            // differs from the posted flow when an edit kept the old one.
            BSManager.GetReviewFlow(savedReviewType.ReviewFlow).SaveReviewFlowConfigurations(LoginContext, savedReviewType.ObjectId, saveModel.ReviewFlowConfigurations);

            // An ObjectId of 0 after saving shows the Add title; any other value shows Edit.
            var newPageTitle = savedReviewType.ObjectId == 0
                               ? Resources.ReviewMVC.ManageReviewType_AddReviewType
                               : Resources.ReviewMVC.ManageReviewType_EditReviewType;
            // The message follows whether the request was an edit, not the saved ID.
            var saveMessage = saveModel.ReviewTypeId.HasValue
                              ? Resources.ReviewMVC.ManageReviewType_ReviewTypeEditedSuccessfully
                              : Resources.ReviewMVC.ManageReviewType_ReviewTypeSavedSuccessfully;

            // The option resets to "New" and the copy source is cleared; the model now carries the
            // saved ID, so the next save from this page is an edit.
            var editReviewTypeViewModel = this.CreateEditReviewTypeViewModel(savedReviewType, "New", newPageTitle, saveModel.BackUrl, null, true, saveMessage);

            return this.AddOrEdit(editReviewTypeViewModel);
        }

        private EditReviewTypeViewModel CreateEditReviewTypeViewModel(ReviewTypeDTO reviewTypeDto, string option, string pageTitle, string backUrl, int? copyReviewTypeId, bool saveStatus, string message)
        {
            // Fetched only for the workgroup name shown on the page.
            var workgroup = BSManager.GetWorkgroup(LoginContext, reviewTypeDto.WorkgroupId);

            var model = new EditReviewTypeViewModel
                            {
                                ReviewTypeId = reviewTypeDto.ObjectId,
                                ReviewTypeName = reviewTypeDto.ReviewTypeName,
                                ReviewTypeDescription = reviewTypeDto.ReviewTypeDescription,
                                ParentReviewTypeId = reviewTypeDto.ParentReviewTypeId,
                                WorkgroupId = reviewTypeDto.WorkgroupId,
                                WorkgroupName = workgroup.WorkgroupName,
                                ReviewFlow = reviewTypeDto.ReviewFlow,
                                ReviewTypes = this.GetAncestorReviewTypes(reviewTypeDto.ParentReviewTypeId, reviewTypeDto.WorkgroupId),
                                ReviewFlows = GetReviewFlows(),
                                SelectedOption = option,
                                PageTitle = pageTitle,
                                BackUrl = backUrl,
                                CopyReviewTypeId = copyReviewTypeId,
                                SaveStatus = saveStatus,
                                Message = message,
                                CanSelectParentReviewType = false,
                                IsEnabled = reviewTypeDto.IsReviewTypeEnabled
                            };

            this.GetReviewFlowConfigurations(model);

            this.ValidateEditReviewTypeModel(model);

            return model;
        }

        private ReviewTypeDTO CreateReviewTypeDTO(EditReviewTypeSaveModel saveModel)
        {
            // ObjectId 0 marks a new record for SetReviewType; a missing parent becomes 0, and the
            // name is trimmed before saving.
            var reviewType = new ReviewTypeDTO
            {
                ObjectId = 0,
                ParentReviewTypeId = saveModel.ParentReviewTypeId ?? 0,
                ReviewTypeName = saveModel.ReviewTypeName.Trim(),
                WorkgroupId = saveModel.WorkgroupId,
                ReviewTypeDescription = saveModel.ReviewTypeDescription,
                ReviewFlow = saveModel.ReviewFlow,
                IsReviewTypeEnabled = saveModel.IsEnabled
            };

            return reviewType;
        }

        private void ValidateEditReviewTypeModel(EditReviewTypeViewModel model)
        {
            // All three flags are reset to editable on each call and then narrowed below.
            model.CanEditName = true;
            model.CanEditDescription = true;
            model.CanEditReviewFlow = true;

            if (IsSystemDefault(model.ReviewTypeId))
            {
                // System defaults lock name, description and flow.
                model.CanEditName = false;
                model.CanEditDescription = false;
                model.CanEditReviewFlow = false;
            }
            else if (HasAssociatedReview(model.ReviewTypeId))
            {
                // A type in use locks only its flow.
                model.CanEditReviewFlow = false;

                // The warning is added only when no save result is set, so it shows on first
                // display but does not overwrite a save success or failure message.
                if (!model.SaveStatus.HasValue)
                {
                    model.SaveStatus = false;
                    model.Message = Resources.ReviewMVC.ManageReviewType_CannotEditReviewTypeAssociatedWithReview;
                }
            }
        }
    }
}
