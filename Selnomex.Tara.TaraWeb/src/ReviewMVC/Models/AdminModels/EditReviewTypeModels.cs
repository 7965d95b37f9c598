using System.Collections.Generic;
using System.Web.Mvc;
using Selnomex.Tara.TaraWeb.ReviewMVC.Extensions;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    /// <summary>
    /// What the Add/Edit Review Type form posts. A null ReviewTypeId is a new review type.
    /// </summary>
    public class EditReviewTypeSaveModel
    {
        public int? ReviewTypeId { get; set; }

        public string ReviewTypeName { get; set; }

        public string ReviewTypeDescription { get; set; }

        public int? ParentReviewTypeId { get; set; }

        public int WorkgroupId { get; set; }

        public string WorkgroupName { get; set; }

        public string ReviewFlow { get; set; }

        /// <summary>
        /// "New" or "Copy"; with "Copy" the settings of CopyReviewTypeId are copied.
        /// </summary>
        public string SelectedOption { get; set; }

        public int? CopyReviewTypeId { get; set; }

        public string BackUrl { get; set; }

        public bool CanSelectParentReviewType { get; set; }

        public bool IsEnabled { get; set; }

        public IDictionary<string, string> ReviewFlowConfigurations { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// The Add/Edit Review Type page: the posted values plus the lists, texts and flags the page
    /// shows.
    /// </summary>
    public class EditReviewTypeViewModel : EditReviewTypeSaveModel
    {
        public enum Mode
        {
            Add,
            Edit
        }

        public EditReviewTypeViewModel()
        {
        }

        /// <summary>
        /// Starts from the posted values, so a failed save redraws what the user entered.
        /// </summary>
        public EditReviewTypeViewModel(EditReviewTypeSaveModel saveModel)
        {
            ReviewTypeId = saveModel.ReviewTypeId;
            ReviewTypeName = saveModel.ReviewTypeName;
            ReviewTypeDescription = saveModel.ReviewTypeDescription;
            ParentReviewTypeId = saveModel.ParentReviewTypeId;
            WorkgroupId = saveModel.WorkgroupId;
            WorkgroupName = saveModel.WorkgroupName;
            ReviewFlow = saveModel.ReviewFlow;
            SelectedOption = saveModel.SelectedOption;
            CopyReviewTypeId = saveModel.CopyReviewTypeId;
            BackUrl = saveModel.BackUrl;
            CanSelectParentReviewType = saveModel.CanSelectParentReviewType;
            IsEnabled = saveModel.IsEnabled;
            ReviewFlowConfigurations = saveModel.ReviewFlowConfigurations ?? new Dictionary<string, string>();
        }

        public IEnumerable<SelectExtensions.CustomSelectListItem> ReviewTypes { get; set; }

        public IEnumerable<SelectListItem> ReviewFlows { get; set; }

        /// <summary>
        /// The selection lists of every review flow's settings, by setting name.
        /// </summary>
        public IDictionary<string, IEnumerable<SelectListItem>> CustomSelectionSources { get; set; } = new Dictionary<string, IEnumerable<SelectListItem>>();

        public string PageTitle { get; set; }

        public Mode PageMode { get; set; }

        /// <summary>
        /// Null until a save or a check sets a result; Message goes with it.
        /// </summary>
        public bool? SaveStatus { get; set; }

        public string Message { get; set; }

        public bool CanEditName { get; set; }

        public bool CanEditDescription { get; set; }

        public bool CanEditReviewFlow { get; set; }
    }
}
