/*
 * Renders and processes the first step of the review wizard, where a user creates a review,
 * template or sub-review, or edits or extends an existing one. PageLoadEvent checks permissions,
 * reads the query string and, on the first request, fills the workgroup list, the review-type list
 * and the end date through LoadAllData. The save handler (cmd_DocumentUploader_Click) writes the
 * ReviewDTO and, when a review type carries an XML template, creates phase child reviews,
 * participants, settings and independence flags from it. It then redirects to the next wizard
 * page. Most state lives in fields that are rebuilt on each request, plus a few view-state entries
 * (phase and participant flags, enabled workgroup IDs) and the session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.ReviewFlow;
using Selnomex.Tara.Common;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.CommonControls;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class NewReview : TaraPage
	{
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
		protected string _action;
		/// <summary>
		/// Parsed from the "reviewid" query value, defaulting to 0; 0 means a new review (see
		/// _isNew). The save handler replaces it with the ID returned by SaveReview.
		/// </summary>
		protected int _reviewId;
		/// <summary>
		/// Parsed from "folderid", defaulting to -1, and copied only into a newly built ReviewDTO.
		/// </summary>
		protected int _folderId;
		protected ReviewDTO _reviewDto;
		protected bool _allowChangeWorkgroup;
		protected WizardMode.Mode _mode;
		protected string _redirectURL;
		/// <summary>
		/// Whether an existing multiphase review already has child phases. It is computed once in
		/// LoadAllData and carried across postbacks through view state.
		/// </summary>
		protected bool _hasPhases;
		/// <summary>
		/// Whether an existing single-phase review has any participant besides one (the owner). It
		/// is used to strip participants when the review becomes multiphase.
		/// </summary>
		protected bool _hasParticipants;
		protected bool _reloadBanner;
		protected bool _extendDeadline;
		protected const string SINGLETYPE = "single";
		protected const string MULTITYPE = "multi";
		protected const string NOREVIEWTEMPLATE = "";
		/// <summary>
		/// Serves both as the dictionary key for the main review among the phase reviews and as the
		/// fallback "not independent" value when no default-independence configuration exists.
		/// </summary>
		protected const string NOPHASE = "0";
		protected DateTimeSelector ctl_DateTimeSelector;
		protected ValidReviewRoles _validRoles;
		protected HtmlForm Form1;
		protected Literal lit_BigHeader;
		protected Label lbl_ErrorMessage;
		protected ValidationSummary ValidationSummary1;
		protected HtmlTableRow tr_Workgroup;
		protected Label Label2;
		protected DropDownList cbo_Workgroups;
		protected HyperLink lnk_ShowMembers;
		protected Label Label1;
		protected TextBox txt_Title;
		protected Label Label3;
		protected TextBox txt_Description;
		protected HtmlTableRow tr_ReviewType;
		protected Label lblReviewType;
		protected DropDownList ddl_ReviewTypeId;
		protected Label lblreviewTypeDescription;
		protected HtmlTableRow tr_EndDate;
		protected Label Label5;
		protected HtmlTableRow tr_Public;
		protected Label lblPublic;
		protected CheckBox chk_Public;
		protected LinkButton cmd_Next;
		protected LinkButton cmd_Cancel;
		protected RequiredFieldValidator val_TitleValidator;
		protected CustomValidator cv_TitleUnique;
		protected RegularExpressionValidator val_DescriptionValidator;
		protected CustomValidator cv_EndDateValidator;
		protected SystemIsBusy ctl_SystemIsBusy;

		/// <summary>
		/// New means no review ID came in the query string. The property flips to false as soon as
		/// the save handler assigns the saved ID, which is why that handler copies it to bIsNew
		/// first.
		/// </summary>
		protected bool _isNew
		{
			get { return _reviewId == 0; }
		}

		/// <summary>
		/// True for a new review created in TEMPLATE mode, or for any loaded review whose DTO is
		/// flagged as a template. It is false for new reviews in other modes and for unloaded
		/// existing ones.
		/// </summary>
		protected bool _isTemplate
		{
			get { return (_isNew && _mode == WizardMode.Mode.TEMPLATE) || _reviewDto?.IsTemplate == true; }
		}

		/// <summary>
		/// Deferred so the configuration lookup runs only after PageLoadEvent has set
		/// _loginContext; the lambda reads the field at first .Value, not at construction.
		/// </summary>
		private Lazy<bool> CanCreateReviewOnlyInTaskgroups { get; }

		private Lazy<bool> IsTaskGroupsForReviewEnabled { get; }

		/// <summary>
		/// Holds the IDs of workgroups the user may create reviews in. Because it lives in view
		/// state, PreRender can re-enable or disable dropdown items on postbacks where
		/// LoadWorkgroupData does not run.
		/// </summary>
		protected string[] EnabledWorkgroupIDs
		{
			get { return ViewState["EnabledWorkgroupIDs"] as string[]; }
			set { ViewState["EnabledWorkgroupIDs"] = value; }
		}

		protected bool _hasExternalDocuments = false;

		public NewReview()
		{
			// Both lazies query the business layer once per request and are then reused by the
			// permission check, the workgroup filter, the label and DataBound logic.
			CanCreateReviewOnlyInTaskgroups = new Lazy<bool>(() => _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, CONFIG_CREATE_REVIEW_ONLY_IN_TASKGROUPS));
			IsTaskGroupsForReviewEnabled = new Lazy<bool>(() => _appMgr.TaskGroupsForReviewEnabled(_loginContext));
		}

		/// <summary>
		/// Runs after postback event handlers, so row visibility reflects the final IsMultiphase
		/// and template state chosen during this request.
		/// </summary>
		private void Page_PreRender(object sender, System.EventArgs e)
		{
			// Items outside EnabledWorkgroupIDs are ancestors added only to draw the tree, and are
			// disabled here on every request.
			WebUtils.EnableOrDisableItemsByValues(cbo_Workgroups, EnabledWorkgroupIDs);
			// End-date row only for single-phase, non-template reviews; multiphase reviews take
			// their dates from the phases.
			tr_EndDate.Visible = !IsMultiphase && !_isTemplate;
            // The Public option is shown only for an existing template being edited outside
            // TEMPLATE mode, and can be changed only once the review exists.
            tr_Public.Visible = _reviewDto?.IsTemplate == true && _mode != WizardMode.Mode.TEMPLATE;
			chk_Public.Enabled = !_isNew;
            cmd_Cancel.Visible = _extendDeadline;
		}

		/// <summary>
		/// Order matters: the login context must be verified before any permission check or lazy
		/// configuration lookup uses it. All checks that throw run before any data is loaded.
		/// </summary>
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			DisallowOEM();
			_loginContext = SessionUtils.VerifyCorrectLoginContext(Context);
			Session["CurrentWebUrl"] = Request["currentweburl"];
			_action = Request["action"];
			bool bManagingReview = _action == "managereview";
			// Unparseable or missing values fall back to the given defaults, so a missing reviewid
			// yields a new review.
			_reviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);
			_folderId = Utils.ParseOptionalInt(Request["folderid"], -1);
			_extendDeadline = Utils.ParseOptionalBool(Request["extenddeadline"], false);
			_mode = Code.WizardMode.Parse(Request["mode"], Code.WizardMode.Mode.WIZARD);

			// EDIT mode requires the current subject to own the review; otherwise a user exception
			// with code DENY_EDIT stops the page.
			if (_mode == WizardMode.Mode.EDIT && !_bsMgr.IsReviewOwner(_loginContext, _reviewId, _loginContext.SubjectId))
			{
				throw new TaraUserException(TaraUserExceptionCode.DENY_EDIT,
					Resources.NewReview.ExMsg1,
					Resources.NewReview.ExMsg2 + _loginContext.SubjectId + Resources.NewReview.ExMsg3 +
					_loginContext.WorkgroupRole + Resources.NewReview.ExMsg4 + _loginContext.WorkgroupId);
			}

			// Creating reviews requires the CREATEREVIEW permission for the current workgroup
			// role; the managereview action skips this check.
			if (!bManagingReview && !_bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "CREATEREVIEW"))
			{
				throw new TaraUserException(TaraUserExceptionCode.DENY_EDIT,
					Resources.NewReview.ExMsg1,
					Resources.NewReview.ExMsg2 + _loginContext.SubjectId + Resources.NewReview.ExMsg3 +
					_loginContext.WorkgroupRole + Resources.NewReview.ExMsg4 + _loginContext.WorkgroupId);
			}

            // When task groups are enabled and configured as the only place for reviews, a login
            // context outside a task group is refused.
            if (IsTaskGroupsForReviewEnabled.Value && CanCreateReviewOnlyInTaskgroups.Value && !_loginContext.WorkgroupDTO.IsTaskgroup)
            {
                throw new TaraUserException(TaraUserExceptionCode.CREATE_REVIEW_ONLY_IN_TASKGROUPS, Resources.NewReview.ExMsg1, Resources.NewReview.ExMsg5);
            }

			ReviewTypeDTOWrapper[] ancestorReviewTypeDtoWrappers;

			// The disable-edit configuration is checked against the current workgroup for new
			// reviews and against the review itself for existing ones; either throws through
			// ValidateReviewEditingOnLoad.
			if (_isNew)
			{
				bool disableReviewEdit = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, _loginContext.WorkgroupId, ConfigDisableReviewEdit);

				string workgroupErrorMessage = _isTemplate ? Resources.NewReview.DisableEditTemplateOnWorkgroup : Resources.NewReview.DisableEditReviewOnWorkgroup;
			    ValidateReviewEditingOnLoad(disableReviewEdit, workgroupErrorMessage,
			        Resources.NewReview.DisableEditReviewWorkgroupId + _loginContext.WorkgroupId);
			}
			else
			{
			    bool disableReviewEditOnReviewType = _bsMgr.IsPermittedByConfiguration(_loginContext,
			        ObjectType.REVIEW, _reviewId, ConfigDisableReviewEdit);

			    ValidateReviewEditingOnLoad(disableReviewEditOnReviewType,
			        Resources.NewReview.DisableEditReviewOnReviewType,
			        Resources.NewReview.DisableEditReviewReviewId + _reviewId);
			}

			// Dropdowns, text and calculated flags are filled only on the first request; postbacks
			// restore them from view state.
			if (!IsPostBack)
			{
			    _reloadBanner = Utils.ParseOptionalBool(Request["reloadBanner"], false);
                if (_mode == WizardMode.Mode.SUBREVIEWWIZARD && _reloadBanner)
				{
					FormatErrorMessage(Resources.NewReview.ExMsg7);
				}

				// A workgroupid in the query string switches the login context before any data
				// loads, so lists and defaults below use that workgroup.
				if (!String.IsNullOrEmpty(Request["workgroupid"]))
				{
					int workgroup_id = int.Parse(Request["workgroupid"]);
					log.Debug(
						"NewReview: Setting workgroup to" + workgroup_id + " where logincontext workgroupid " +
						_loginContext.WorkgroupId);
					if (_loginContext.WorkgroupId != workgroup_id)
					{
						log.Debug("Resetting workgroup to " + workgroup_id);

						_bsMgr.ChangeWorkgroup(_loginContext, workgroup_id);
						log.Debug("Reset workgroup to " + _loginContext.WorkgroupId);
					}
				}

				// May redirect or store external references in the session, and must run before
				// LoadAllData fills the form.
				HandleExternalDocument();
				LoadAllData();

				txt_Description.MaxLength = _appMgr.maxTextLength;
				val_DescriptionValidator.ErrorMessage = Resources.NewReview.CustomResource5 +
				                                        _appMgr.maxTextLength +
				                                        Resources.NewReview.CustomResource6;
				// Builds a length check from maxTextLength: with a value of 500 the pattern is
				// ^(.|\n){1,500}$, accepting 1 to 500 characters including newlines.
				val_DescriptionValidator.ValidationExpression = @"^(.|\n){1," + _appMgr.maxTextLength + "}$";
			}
			else
			{
				// These values were stored by LoadAllData on the first request; the casts depend
				// on that having happened.
				_hasPhases = (bool) ViewState["_hasPhases"];
				_hasParticipants = (bool) ViewState["_hasParticipants"];
			}

			// Runs on every request because ListItem attributes such as title and disabled are not
			// kept in view state and must be added again before rendering.
			ancestorReviewTypeDtoWrappers = GetAncestorsReviewTypeDtoWrappers();

			UpdateReviewTypesDropDown(ancestorReviewTypeDtoWrappers, ddl_ReviewTypeId.SelectedValue);
		}

		/// <summary>
		/// Only acts when the request carries an extsource value. In that case the managereview
		/// action is sent straight to ManageReview, and any extref query values are kept for later
		/// pages.
		/// </summary>
		private void HandleExternalDocument()
		{
			if (!SetupBranding(Context, _loginContext))
			{
				return; //means not coming from external review
			}

			// Response.Redirect(url) ends the response, so the extref handling below runs only for
			// other actions.
			if (_action == "managereview")
			{
				Response.Redirect("ManageReview.aspx?reviewid=" + _reviewId);
			}

			// Check for external documents
			NameValueCollection uParams = Request.QueryString;
			// Collects the values of every query key that starts with "extref" (ordinal,
			// case-sensitive), so extref1 and extref2 both contribute, in key order.
			List<string> extRefs =
				uParams.Keys.Cast<string>()
					.Where(key => key.StartsWith("extref", StringComparison.Ordinal))
					.Select(key => uParams[key])
					.ToList();

			if (extRefs.Count == 0)
			{
				return;
			}

			// The list is stored in the session only when it is non-empty, so later pages can
			// treat a missing entry as "no external documents".
			_hasExternalDocuments = true;

			// Store URL references in session
			Session["_newreviewextref"] = extRefs;
		}

		/// <summary>
		///     Assumes that context comes from external review.
		/// </summary>
		public static bool SetupBranding(HttpContext context, LoginContext loginContext)
		{
			// Only the presence of extsource is tested; its value is not read. The branding object
			// comes from the subject's own external source in the login context.
			string externalSourceName = context.Request["extsource"];

			if (externalSourceName == null)
			{
				return false; //normal login: No branding needed
			}

			//put platform/external system into session
			context.Session["NewWizardBranding"] = ExtSourceObj.GetSyscon(loginContext.SubjectExtSourceDTO.ExtSource);
			return true;
		}

		private void LoadReviewTypeData()
		{
			// Picks the review type to preserve: the current dropdown choice if one exists,
			// otherwise the saved review's type when not creating a plain new review, or when
			// cloning.
			string reviewTypeId = null;

            //IsSubReview refers to train reviews
			if (!string.IsNullOrEmpty(ddl_ReviewTypeId.SelectedValue))
			{
				reviewTypeId = ddl_ReviewTypeId.SelectedValue;
			}
			else if (!(IsInNewMode() && !IsSubReview) || IsInCloneReviewMode())
			{
				reviewTypeId = _reviewDto?.ReviewTypeId.ToString();
			}

			lblreviewTypeDescription.Text = string.Empty;
			IsMultiphase = false;
			// The list is cleared and rebound each time, so the selection has to be restored
			// explicitly below.
			ddl_ReviewTypeId.Items.Clear();

			ReviewTypeDTOWrapper[] ancestorReviewTypeDtoWrappers = GetAncestorsReviewTypeDtoWrappers();

			if (ancestorReviewTypeDtoWrappers.Any())
			{
				tr_ReviewType.Visible = true;

				ddl_ReviewTypeId.DataSource = ancestorReviewTypeDtoWrappers;
				ddl_ReviewTypeId.DataTextField = "ReviewTypeTreeDisplayText";
				ddl_ReviewTypeId.DataValueField = "ObjectId";
				ddl_ReviewTypeId.SelectedValue = null;
				ddl_ReviewTypeId.DataBind();

				// Must run after the dropdown is bound, because GetDefaultReviewTypeId accepts a
				// configured default only if it appears among the items.
				string defaultReviewTypeId = GetDefaultReviewTypeId(ancestorReviewTypeDtoWrappers);
				var multiphaseReviewFlows = GetMultiphaseReviewFlows().ToArray();

                // For new reviews, GetSelectedReviewType may replace the carried-over type with a
                // default or with another type that is allowed.
                if (IsInNewMode())
				{
					reviewTypeId = GetSelectedReviewType(reviewTypeId, ancestorReviewTypeDtoWrappers, IsSubReview, defaultReviewTypeId, multiphaseReviewFlows);
				}

				// When the wanted ID is not an item, the dropdown keeps its default selection (the
				// first item), and that value drives the description and multiphase flag.
				if (reviewTypeId != null && ddl_ReviewTypeId.Items.FindByValue(reviewTypeId) != null)
				{
					ddl_ReviewTypeId.SelectedValue = reviewTypeId;
				}
				else // review type is not within dropdown values or is not selected
				{
					reviewTypeId = ddl_ReviewTypeId.SelectedValue;
				}

				UpdateReviewTypesDropDown(ancestorReviewTypeDtoWrappers, reviewTypeId);
			}

			// A workgroup configuration can hide the review-type row entirely; extending a
			// deadline hides it as well.
			bool isDisableReviewTypesConfigured = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, _loginContext.WorkgroupId, CONFIG_DISABLE_REVIEW_TYPES);
			tr_ReviewType.Visible = !isDisableReviewTypesConfigured;

            if (_extendDeadline)
            {
                tr_ReviewType.Visible = false;
            }

			// The type can only be changed when creating, when a template is allowed for an
			// existing review, or in the sub-review wizard, and only when there is more than one
			// item to choose from.
			if ((_isNew || IsTemplateAllowedForExistingReview() || _mode == WizardMode.Mode.SUBREVIEWWIZARD) &&
			    ddl_ReviewTypeId.Items.Count > 1)
			{
				ddl_ReviewTypeId.Enabled = true;
			}
			else
			{
				ddl_ReviewTypeId.Enabled = false;
			}
		}

		/// <summary>
		/// Returns the review type ID to select for a new review. An empty or unknown selection
		/// falls back to the configured default, then to "1". If that type cannot be the default,
		/// it uses type 1 when allowed, else the first allowed type, else "1".
		/// </summary>
		internal static string GetSelectedReviewType(string selectedReviewTypeId, ReviewTypeDTOWrapper[] reviewTypeDtoWrappers, bool isSubReview, string defaultReviewTypeId, string[] multiphaseReviewFlows)
		{
			// Example: a selection of "7" that is not in the list and no configured default gives
			// "1". If type 1 is multiphase and this is a sub-review, the first allowed type in
			// list order is chosen instead.
			if (String.IsNullOrWhiteSpace(selectedReviewTypeId) ||
					reviewTypeDtoWrappers.All(rt => rt.ObjectId != selectedReviewTypeId))
			{
				selectedReviewTypeId = defaultReviewTypeId;

				if (String.IsNullOrWhiteSpace(selectedReviewTypeId))
				{
					selectedReviewTypeId = "1";
				}
			}

			// When the chosen ID is not among the wrappers, no further check is made and the ID is
			// returned as is.
			var selectedReviewTypeDtoWrapper = reviewTypeDtoWrappers.FirstOrDefault(rt => rt.ObjectId == selectedReviewTypeId);

			if (selectedReviewTypeDtoWrapper != null)
			{
				var canSetAsDefault = CanSetAsDefault(selectedReviewTypeDtoWrapper, isSubReview, multiphaseReviewFlows);

				if (!canSetAsDefault)
				{
					// Compares the DTO's integer ID with 1, while the wrapper's ObjectId is the
					// string form of that ID.
					if (reviewTypeDtoWrappers.Any(rt => rt.Dto.ObjectId == 1 && CanSetAsDefault(rt, isSubReview, multiphaseReviewFlows))) // is the "Standard" review and available to set as default
					{
						selectedReviewTypeId = "1";
					}
					else
					{
						selectedReviewTypeId = reviewTypeDtoWrappers.Where(rt => CanSetAsDefault(rt, isSubReview, multiphaseReviewFlows)).Select(rt => rt.ObjectId).FirstOrDefault();
					}
				}
			}

			// Guarantees a non-null result even when no wrapper passes CanSetAsDefault.
			return selectedReviewTypeId ?? "1";
		}

		/// <summary>
		/// A type can be a default only if it is enabled and, for sub-reviews, is not a multiphase
		/// review flow.
		/// </summary>
		private static bool CanSetAsDefault(ReviewTypeDTOWrapper reviewTypeDtoWrapper, bool isSubReview, string[] multiphaseReviewFlows)
		{
			var isMultiphaseReviewType = multiphaseReviewFlows.Contains(reviewTypeDtoWrapper.Dto.ReviewFlow);

			// For sub-review, allow to set any NOT multi-phase review type( for ex: Train review type - which is single-phase) as default also when the current logged in user is not a member of the workgroup which the template it's defined in
			return !(isSubReview && isMultiphaseReviewType) && reviewTypeDtoWrapper.IsEnabled;
		}

		//if reviewTypeDtoWrappers doesnt contains the default review type, then Standard is the default
		private string GetDefaultReviewTypeId(ReviewTypeDTOWrapper[] reviewTypeDtoWrappers)
		{
			int workgroupId;

			// New reviews and sub-reviews take the workgroup from the dropdown, so
			// LoadWorkgroupData must have bound it first. Existing reviews use the saved review's
			// workgroup.
			if (_isNew || (_mode == WizardMode.Mode.SUBREVIEWWIZARD))
			{
			    //It don't matter what the parent's workgroup is, for sub-review, the m_WorkgroupId is the one that the owner user define
				workgroupId = System.Convert.ToInt32(cbo_Workgroups.SelectedValue);
			}
			else
			{
				LoadReviewData();
				workgroupId = _reviewDto.WorkgroupId;
			}

			// The configured default is a review type name, not an ID. It is trimmed and matched
			// case-insensitively with the invariant culture, and a blank or unmatched name yields
			// null.
			ConfigDTO defaultReviewTypeConfig = _bsMgr.GetConfiguration(_loginContext, ObjectType.WORKGROUP, workgroupId, CONFIG_DEFAULT_REVIEW_TYPE);
			if (defaultReviewTypeConfig != null)
			{
				string defaultReviewType = (defaultReviewTypeConfig.StringParam1 ?? string.Empty).Trim();

				if (defaultReviewType != string.Empty)
				{
				    var defaultReviewTypeDTOWrapper = reviewTypeDtoWrappers.FirstOrDefault(rt => rt.ReviewTypeName.Trim().ToLower(CultureInfo.InvariantCulture) == defaultReviewType.Trim().ToLower(CultureInfo.InvariantCulture));

					if (defaultReviewTypeDTOWrapper != null)
					{
						string defaultReviewTypeId = defaultReviewTypeDTOWrapper.ObjectId;

						ListItem item = ddl_ReviewTypeId.Items.FindByValue(defaultReviewTypeId);
						if (item != null)
						{
							return defaultReviewTypeId;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Order matters: LoadReviewData sets _reviewDto and IsMultiphase, and LoadWorkgroupData
		/// binds the workgroup dropdown that LoadReviewTypeData and ShowEndDateCalendar read for
		/// new reviews.
		/// </summary>
		private void LoadAllData()
		{
			LoadReviewData();
			LoadWorkgroupData();
			LoadReviewTypeData();
			ShowEndDateCalendar(_reviewDto);

			if (!_isNew)
			{
				txt_Title.Text = _reviewDto.Title;
				txt_Description.Text = _reviewDto.Description;
				chk_Public.Checked = _reviewDto.IsPublic;

				// Phase and participant counts are needed only for reviews in status N or H, the
				// same statuses for which a type change rebuilds the list.
				if (_reviewDto.Status == "N" || _reviewDto.Status == "H")
				{
					if (IsMultiphase)
					{
						_hasPhases = WebUtils.ListChildReviews(_bsMgr, _loginContext, _reviewId).Length > 0;
					}
					else
					{
						// The count is compared with 1 because the owner is itself a participant;
						// only extra participants set the flag.
						_hasParticipants = _bsMgr.ListParticipants(_loginContext, _reviewId, false).Length > 1;
					}
				}
			}

			lit_BigHeader.Text = GetBigHeaderText();
			txt_Title.ToolTip = _isTemplate ? Resources.NewReview.TemplateTitleTooltip : Resources.NewReview.ReviewTitleTooltip;
			txt_Description.ToolTip = _isTemplate ? Resources.NewReview.TemplateDescriptionToolTip : Resources.NewReview.ReviewDescriptionToolTip;
			val_TitleValidator.ErrorMessage = _isTemplate ? Resources.NewReview.TemplateTitleValidatorErrorMessage : Resources.NewReview.ReviewTitleValidatorErrorMessage;
			cmd_Next.Text = (_mode == WizardMode.Mode.WIZARD || _mode == WizardMode.Mode.SUBREVIEWWIZARD || _mode == WizardMode.Mode.TEMPLATE) ? Resources.NewReview.CustomResource3 : Resources.NewReview.CustomResource4;

			// Persisted so postbacks, which skip LoadAllData, can still decide in the save handler
			// whether to delete phases or participants.
			ViewState["_hasPhases"] = _hasPhases;
			ViewState["_hasParticipants"] = _hasParticipants;
		}

		/// <summary>
		/// Picks the page heading from the mode; in EDIT mode it appends the review title and uses
		/// _reviewDto, which LoadReviewData has loaded by then.
		/// </summary>
		private string GetBigHeaderText()
		{
			string headerText;
			
			switch (_mode)
			{
				case WizardMode.Mode.TEMPLATE:
					headerText = Resources.NewReview.BigHeaderNewTemplate;
					break;
				case WizardMode.Mode.EDIT:
					headerText = (_reviewDto.IsTemplate ? Resources.NewReview.BigHeaderEditTemplate : Resources.NewReview.CustomResource1) + _reviewDto.Title;
					break;
				default:
					headerText = _reviewDto?.IsTemplate == true ? Resources.NewReview.BigHeaderNewTemplate : Resources.NewReview.CustomResource2;
					break;
			}

			return headerText;
		}

		/// <summary>
		/// Fills the workgroup dropdown only for new reviews and sub-reviews; otherwise the row
		/// stays hidden because _allowChangeWorkgroup remains false.
		/// </summary>
		private void LoadWorkgroupData()
		{
			_allowChangeWorkgroup = false;

			if (_isNew || (_mode == WizardMode.Mode.SUBREVIEWWIZARD))
			{
			    //for sub-review, this should be MEMBER role should be able to create a sub-review as long as the parent review is MEMBER role and above.
				WorkgroupDTO[] wgs = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "CREATEREVIEW", true, true, false);
				
				// Filtering by task group settings: task-group-only mode keeps only task groups;
				// enabled task groups list ordinary workgroups first, then task groups; otherwise
				// only ordinary workgroups are kept.
				ArrayList sortedList = new ArrayList();
				if (IsTaskGroupsForReviewEnabled.Value && CanCreateReviewOnlyInTaskgroups.Value)
				{
					foreach (WorkgroupDTO w in wgs.Where(wg => wg.IsTaskgroup))
					{
						sortedList.Add(w);
					}	
				}
				else if (IsTaskGroupsForReviewEnabled.Value)
				{
					foreach (WorkgroupDTO w in wgs.Where(wg => !wg.IsTaskgroup))
					{
						sortedList.Add(w);
					}

					foreach (WorkgroupDTO w in wgs.Where(wg => wg.IsTaskgroup))
					{
						sortedList.Add(w);
					}
				}
				else
				{
					foreach (WorkgroupDTO w in wgs.Where(wg => !wg.IsTaskgroup))
					{
						sortedList.Add(w);
					}
				}

				// ArrayList.ToArray with a type yields a typed array that MakeWrapperDataSource
				// can wrap.
				var viewableWorkgroups = (WorkgroupDTO[])sortedList.ToArray(typeof (WorkgroupDTO));

				//add any workgroup dtos that arent viewable
				var allWGsWrapperDataSource = MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof (WorkgroupDTOWrapper));
				var viewableWGsWrapperDataSource = MakeWrapperDataSource(viewableWorkgroups, typeof (WorkgroupDTOWrapper));

				// The tree is built from the viewable workgroups plus all workgroups, so parents
				// the user cannot select still appear to show the hierarchy.
				WorkgroupDTOWrapper[] fullWorkgroupWrappers =
					WebUtils.GenerateTreeDataSource(
						viewableWGsWrapperDataSource.Cast<WorkgroupDTOWrapper>(),
						allWGsWrapperDataSource.Cast<WorkgroupDTOWrapper>(),
						WorkgroupDTOWrapper.GetIDFunc,
                        WorkgroupDTOWrapper.GetTextFunc,
						WorkgroupDTOWrapper.GetParentIDFunc,
						WorkgroupDTOWrapper.GetSortOrder,
						WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
                        false,
						true,
						WorkgroupDTOWrapper.SortComparer);


				cbo_Workgroups.DataSource = fullWorkgroupWrappers;
				// Only the viewable IDs are stored, so PreRender disables the extra tree-only
				// ancestors.
				EnabledWorkgroupIDs = viewableWorkgroups.Select(w => w.ObjectId.ToString()).ToArray();

				cbo_Workgroups.DataTextField = "WorkgroupTreeDisplayText";
				cbo_Workgroups.DataValueField = "ObjectId";
				cbo_Workgroups.DataBind();
				// The selection follows the login context's workgroup, which PageLoadEvent may
				// already have switched from the workgroupid query value.
				cbo_Workgroups.SelectedValue = _loginContext.WorkgroupId.ToString();
				LoadWorkgroupTooltip();
                LoadWorkgroupTaskgroupLabel();

				// Counts the unfiltered list, so the row can show even when filtering leaves only
				// one choice.
				_allowChangeWorkgroup = wgs.Length > 1;
			}
			tr_Workgroup.Visible = _allowChangeWorkgroup;
		}

        /// <summary>
        /// Loads the existing review at most once per request; new reviews and reviews that are
        /// already loaded are left untouched. IsMultiphase is taken from the review's flow, and a
        /// later type change can overwrite it.
        /// </summary>
        private void LoadReviewData()
		{
			if (_isNew || _reviewDto != null)
			{
				return;
			}

			_reviewDto = _bsMgr.GetReview(_loginContext, _reviewId);
			IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(_reviewDto.ReviewFlow);
			IsMultiphase = reviewFlow.IsMultiphase;
		}

		/// <summary>
		/// Builds a tooltip of the selected workgroup's members, one per line. Each name is
		/// followed by ",\r\n", and the last three characters are cut so the final name has no
		/// trailing separator.
		/// </summary>
		private void LoadWorkgroupTooltip()
		{
			int workgroupId = int.Parse(cbo_Workgroups.SelectedValue);
			var workgroupMembers = new StringBuilder();
			workgroupMembers.Append(Resources.NewReview.CustomResource7 + "\r\n");
			
			foreach (WorkgroupMemberDTO workgroupMember in _bsMgr.ListWorkgroupMembers(_loginContext, workgroupId, false))
			{
				workgroupMembers.Append(workgroupMember.SubjectDTO.FullName + ",\r\n");
			}

			workgroupMembers.Length = workgroupMembers.Length - 3;
			lnk_ShowMembers.ToolTip = workgroupMembers.ToString();
		}

		/// <summary>
		/// Set from the loaded review's flow or from the selected review type; controls end-date
		/// handling, phase creation and phase deletion.
		/// </summary>
		protected bool IsMultiphase { get; private set; }
		/// <summary>
		/// True only when a review is loaded and flagged as a sub-review, so it is false for new
		/// reviews before LoadReviewData runs.
		/// </summary>
		protected bool IsSubReview { get { return _reviewDto != null && _reviewDto.IsSubReview; } }

		/// <summary>
		/// Sets the description label and IsMultiphase from the selected type, and decorates each
		/// item with a title tooltip and a disabled attribute where needed.
		/// </summary>
		private void UpdateReviewTypesDropDown(ReviewTypeDTOWrapper[] reviewTypeDtoWrappers, string selectedReviewType)
		{
			var multiphaseReviewFlows = GetMultiphaseReviewFlows().ToArray();

			foreach (ReviewTypeDTOWrapper reviewTypeDtoWrapper in reviewTypeDtoWrappers)
			{
				if (reviewTypeDtoWrapper.ObjectId == selectedReviewType)
				{
					lblreviewTypeDescription.Text = reviewTypeDtoWrapper.ReviewTypeDescription;
					IsMultiphase = multiphaseReviewFlows.Contains(reviewTypeDtoWrapper.Dto.ReviewFlow);
				}

				// Items not in the dropdown are skipped; the wrapper list can contain types that
				// were not bound.
				ListItem item = ddl_ReviewTypeId.Items.FindByValue(reviewTypeDtoWrapper.ObjectId);
				if (item != null)
				{
					item.Attributes.Add("title", reviewTypeDtoWrapper.ReviewTypeDescription);

					//Dont allow user to select multiphase documents if its a subreview, e.g. even if its linked to a template override
					if ((IsSubReview && multiphaseReviewFlows.Contains(reviewTypeDtoWrapper.Dto.ReviewFlow)) || !reviewTypeDtoWrapper.IsEnabled)
					{
						item.Attributes.Add("disabled", "disabled");
					}
				}
			}
		}

		/// <summary>
		/// Names of the review flows that have the multiphase feature; a review type is multiphase
		/// when its ReviewFlow is among them.
		/// </summary>
		private IEnumerable<string> GetMultiphaseReviewFlows()
		{
			return _bsMgr.GetReviewFlowsByFeature(ReviewFlowManager.HasMultiphaseFeature).Select(rf => rf.ReviewFlowName);
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Runs InitializeComponent before base.OnInit so the validator handlers are attached early
		/// in the page lifecycle.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			cv_TitleUnique.ServerValidate += cv_TitleUnique_ServerValidate;
			cv_EndDateValidator.ServerValidate += cv_EndDateValidator_ServerValidate;
		}
		#endregion
		#region Component Designer generated code

		/// <summary>
		/// Saves the review and moves to the next page. Only changes inside the try block that
		/// raise a user exception are reported on the page; in that case the review-type list is
		/// rebuilt so the form stays usable.
		/// </summary>
		protected void cmd_DocumentUploader_Click(object sender, EventArgs e)
		{
			if (!IsValid)
			{
				return;
			}

			// Review-type-level disable-edit configuration is checked at save time, because the
			// type can change after the load-time checks.
			bool disableReviewEdit = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEWTYPE, Convert.ToInt32(ddl_ReviewTypeId.SelectedValue), ConfigDisableReviewEdit);
			string erroMessage = Resources.NewReview.DisableEditReviewOnReviewType;
			var canCreateReviewForReviewType = CanCreateReviewForReviewType(disableReviewEdit);

			if (!canCreateReviewForReviewType)
			{
				FormatErrorMessage(erroMessage);
			}
		    else if (cbo_Workgroups.SelectedValue != null && cbo_Workgroups.SelectedValue.Trim() != String.Empty && Utils.ParseOptionalInt(cbo_Workgroups.SelectedValue, 0) <= 0)
		    {
		        FormatErrorMessage(Resources.NewReview.ExMsg6);
		    }
		    else
		    {
			    try
			    {
			        if (_isNew)
			        {
			            // A new DTO carries only the folder and whether it is a template; every
			            // other field is filled below from the form.
			            _reviewDto = new ReviewDTO
			            {
			                FolderId = _folderId,
			                ReviewType = _mode == WizardMode.Mode.TEMPLATE ? "Template" : "Review"
			            };
			        }
			        else
			        {
			            LoadReviewData();
			        }

				    if (_isNew || (_mode == WizardMode.Mode.SUBREVIEWWIZARD)) //for sub-review, need to set the independence value if not owner is able to change the independence value
				    {
                        // Independence comes from the chosen workgroup's default configuration;
                        // only a StringParam1 of "1" makes the review independent, and a missing
                        // configuration means not independent.
                        ConfigDTO defaultIndependentConfig = _bsMgr.GetConfiguration(_loginContext, ObjectType.WORKGROUP, int.Parse(cbo_Workgroups.SelectedValue), CONFIG_DEFAULT_INDEPENDENT);

					    string independence = defaultIndependentConfig != null ? defaultIndependentConfig.StringParam1 : NOPHASE;
					    _reviewDto.Independent = independence == "1";
				    }
					
				    // The end date is taken from the selector only for single-phase non-template
				    // reviews, matching the visibility of that row.
				    if (!IsMultiphase && !_isTemplate)
				    {
				        _reviewDto.EndDate = ctl_DateTimeSelector.SelectedDate;
				    }

				    // A sub-review moves to the workgroup picked in the dropdown; when the value
				    // already matches, the DTO keeps its current workgroup.
				    if (_mode == WizardMode.Mode.SUBREVIEWWIZARD && _reviewDto.WorkgroupId != int.Parse(cbo_Workgroups.SelectedValue)) //if locked, use existing id
				    {
				        _reviewDto.WorkgroupId = int.Parse(cbo_Workgroups.SelectedValue);
				    }

				    _reviewDto.Title = txt_Title.Text;
				    _reviewDto.Description = txt_Description.Text;
				    _reviewDto.IsPublic = chk_Public.Checked;

				    if (IsInNewMode() && !string.IsNullOrWhiteSpace(ddl_ReviewTypeId.SelectedValue))
				    {
				        _reviewDto.ReviewTypeId = System.Convert.ToInt32(ddl_ReviewTypeId.SelectedValue);
				    }

				    // SaveReview below changes _reviewId, which would make _isNew false; the copy
				    // keeps the original answer for the later steps.
				    bool bIsNew = _isNew; //needs to be transferred because _isNew is based on _reviewId
				    _reviewId = _bsMgr.SaveReview(_loginContext, _reviewDto);

				    // Metrics snapshots are saved only for brand-new, non-template reviews.
				    if (!_isTemplate & bIsNew)
				    {
				        _bsMgr.SaveReviewMetricsSnapshot(_loginContext, _loginContext.WorkgroupId, _reviewId);
				    }

				    // Template-driven setup runs for new reviews, for existing reviews opened with
				    // templateAllowedForExistingReview, and for sub-reviews; edits of other
				    // existing reviews take the cleanup path in the else branch.
				    if (bIsNew || Request["templateAllowedForExistingReview"] == "true" || _mode == WizardMode.Mode.SUBREVIEWWIZARD)
				    {
				        // The owner is added only if not already a participant, so running this
				        // again for an existing review does not duplicate them.
				        ParticipantDTO participant = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);

				        if (participant == null)
				        {
				            SaveOwner(_reviewId);
				        }

				        if (_reviewDto.ReviewTypeId > 0) //There is ReviewType
				        {
				            IEnumerable<XElement> selectedTemplate = GetSelectedTemplates(_reviewDto.ReviewTypeId);

				            if (selectedTemplate.Any())
				            {
				                IDictionary<string, int> phaseAndReviewIds = new Dictionary<string, int>();

				                // For multiphase types, each numbered template phase becomes a
				                // child review, and its phase number maps to the new child ID.
				                if (IsMultiphase) // the new review is multiphase, and has template for phases
				                {
				                    phaseAndReviewIds = LoadAndSavePhaseFromTemplate(selectedTemplate);
				                }

				                // The main review is added after the phases under key "0", so
				                // subject, setting and independence steps treat it like one more
				                // phase.
				                phaseAndReviewIds.Add(NOPHASE, _reviewId); // always assign the main review ID to a default phase
				                GetAndSaveSubjectFromTemplate(selectedTemplate, phaseAndReviewIds, _loginContext.WorkgroupDTO.ObjectId);
				                GetAndSaveSettingsFromTemplate(selectedTemplate, phaseAndReviewIds);

				                // Each review, main or phase, is reloaded and saved again with the
				                // independence from its template section; "1" means independent
				                // and any other integer does not.
				                foreach (var phase in phaseAndReviewIds)
				                {
				                    string isIndependent = GetReviewFromTemplate(selectedTemplate, phase.Key);
				                    ReviewDTO toUpdateReviewDto = _bsMgr.GetReview(_loginContext, phase.Value);
				                    toUpdateReviewDto.Independent = int.Parse(isIndependent) == 1;
				                    _bsMgr.SaveReview(_loginContext, toUpdateReviewDto);
				                }
				            }
				        }
				    }
				    else
				    {
				        //private can't be phases if its above e.g.parent review , e.g. can't do phases on repeat review
				        if (_hasPhases && !IsMultiphase)
				        {
				            //delete phases when changing from multiple phases to a single review
				            foreach (ReviewDTO phase in WebUtils.ListChildReviews(_bsMgr, _loginContext, _reviewId))
				            {
				                // Switching a review from multiphase to single-phase removes its
				                // child phase reviews.
				                _bsMgr.DeleteReview(_loginContext, phase.ObjectId);
				            }
				        }

				        // Switching to multiphase removes every participant except the owner,
				        // since participants belong to the phases.
				        if (_hasParticipants && IsMultiphase)
				        {
				            foreach (ParticipantDTO participant in _bsMgr.ListParticipants(_loginContext, _reviewId, false).Where(participant => participant.SubjectId != _reviewDto.OwnerId))
				            {
				                _bsMgr.DeleteParticipant(_loginContext, participant.ObjectId);
				            }
				        }
				    }

			        // NONWIZARD goes to its own page; extending a deadline returns to
			        // ManageReview; other modes continue the wizard.
			        if (_mode == WizardMode.Mode.NONWIZARD)
			        {
			            _redirectURL = "NewReviewNoWizard.aspx?reviewid=" + _reviewId;
			        }
			        else
			        {
			            if (_extendDeadline)
			            {
			                _redirectURL = "ManageReview.aspx?reviewid=" + _reviewId;
			                // Runs after SaveReview, so the reminder check below uses the end date
			                // just saved.
			                resetEmailReminder();
			            }
			            else
			            {
			                // A sub-review continues as a normal wizard from this point, so the
			                // next page receives WIZARD mode.
			                if (_mode == WizardMode.Mode.SUBREVIEWWIZARD)
			                {
			                    _mode = WizardMode.Mode.WIZARD;
			                }

			                if (_mode == WizardMode.Mode.WIZARD || _mode == WizardMode.Mode.TEMPLATE)
			                {
			                    _redirectURL = "DocumentUploader.aspx";
			                }
			                else
			                {
			                    _redirectURL = "EditReview.aspx";
			                }

			                // For example, a new wizard review saved with ID 42 goes to
			                // DocumentUploader.aspx?reviewid=42 plus the mode text from
			                // WizardMode.ToString.
			                _redirectURL = _redirectURL + "?reviewid=" + _reviewId + "&mode=" + WizardMode.ToString(_mode);
			            }
			        }

			        Response.Redirect(_redirectURL);
			    }
			    catch (TaraUserException uex)
			    {
			        // Shows the user-facing message, and rebinds the review types because their
			        // item attributes are not restored from view state.
			        FormatErrorMessage(uex.UserMessage);
			        LoadReviewTypeData();
			    }
		    }
        }

		/// <summary>
		/// Rebuilds the type list only for new reviews or reviews in status N or H, then recomputes
		/// the default end date for the new type.
		/// </summary>
		protected void ddl_ReviewTypeId_OnSelectedIndexChanged(object sender, EventArgs e)
		{
			LoadReviewData();

			if ((_reviewDto == null) || ((_reviewDto != null) && ((_reviewDto.Status == "N") || (_reviewDto.Status == "H"))))
			{
				LoadReviewTypeData();
			}

			ShowEndDateCalendar(_reviewDto);
		}

		private bool IsTemplateAllowedForExistingReview()
		{
			return Request["templateAllowedForExistingReview"] == "true";
		}

		/// <summary>
		/// New reviews, and existing ones opened with templateAllowedForExistingReview, get a
		/// suggested end date from the configured duration. Other reviews show their saved end
		/// date; multiphase reviews leave the selector untouched.
		/// </summary>
		private void ShowEndDateCalendar(ReviewDTO reviewDTO)
		{
			DateTime endDate;
			int durationdays;

			if (reviewDTO == null || IsTemplateAllowedForExistingReview())
			{
				int reviewType = 0;

				if (ddl_ReviewTypeId.SelectedValue != String.Empty)
				{
					reviewType = Convert.ToInt32(ddl_ReviewTypeId.SelectedValue);
				}

				ConfigDTO defaultReviewDuration;
				// The duration comes from the review type when one is selected, otherwise from the
				// review's or dropdown's workgroup.
				if (reviewType > 0)
				{
					//Get the estimated Review end date based on the default review duration
					defaultReviewDuration = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEWTYPE, reviewType, CONFIG_DEFAULT_REVIEW_DURATION);
				}
				else
				{
					//Get the estimated Review end date based on the default review duration
					defaultReviewDuration = _bsMgr.GetConfiguration(_loginContext, ObjectType.WORKGROUP, reviewDTO != null ? reviewDTO.WorkgroupId : int.Parse(cbo_Workgroups.SelectedValue), CONFIG_DEFAULT_REVIEW_DURATION);
				}

				// A missing configuration means one day.
				durationdays = defaultReviewDuration != null ? defaultReviewDuration.IntParam1 : 1;
				// The date part of now plus the duration is taken, then 23:45 is added. A duration
				// of 3 gives 23:45 three days from today.
				DateTime endDay = DateTime.Now.AddDays(durationdays);
				endDate = new DateTime(endDay.Year, endDay.Month, endDay.Day);
				endDate = endDate.AddHours(23);
				endDate = endDate.AddMinutes(45);
			}
			else
			{
				endDate = reviewDTO.EndDate;
			}

			if (!IsMultiphase)
			{
				ctl_DateTimeSelector.SelectedDate = endDate;
			}
		}

		/// <summary>
		/// After a deadline extension, every "Reminder" email option whose reminder time (new end
		/// date minus IntParam1 hours) is still ahead has IntParam2 set back from 1 to 0.
		/// </summary>
		private void resetEmailReminder()
		{
			SettingsDTO[] settingsDtos = _bsMgr.ListEmailOptions(_loginContext, _reviewId);
			foreach (SettingsDTO settingsDto in settingsDtos)
			{
				if (settingsDto.StringParam1.Equals("Reminder"))
				{
					// Example: an end date 48 hours away with IntParam1 = 24 puts the reminder 24
					// hours ahead, so a value of 1 is reset to 0.
					var newDate = _reviewDto.EndDate.AddHours(-settingsDto.IntParam1);
					if (DateTime.Now < newDate)
					{
						if (settingsDto.IntParam2 == 1)
						{
							settingsDto.IntParam2 = 0;
							_bsMgr.SaveSettings(_loginContext, settingsDto);
						}
					}
				}
			}
		}

		/// <summary>
		/// Passes the current review ID, 0 for a new review, together with the typed title to the
		/// uniqueness check.
		/// </summary>
		private void cv_TitleUnique_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = _bsMgr.IsReviewTitleUnique(_loginContext, _reviewId, args.Value);
		}

		private void cv_EndDateValidator_ServerValidate(object source, ServerValidateEventArgs args)
		{
			LoadReviewData();
			// The future-date rule applies only to single-phase non-template reviews that are new
			// or whose basic status is H or N; otherwise the validator always passes.
			bool enddatebased = (!IsMultiphase && !_isTemplate) && ((_isNew) || ((_appMgr.StatusCodes.GetStatusCode("R", _reviewDto.Status).BasicStatus == "H") || (_appMgr.StatusCodes.GetStatusCode("R", _reviewDto.Status).BasicStatus == "N")));
			args.IsValid = (!enddatebased) || (ctl_DateTimeSelector.SelectedDate > System.DateTime.Now);
		}
		#endregion

		/// <summary>
		/// Moves the login context to the chosen workgroup so the review types and defaults reload
		/// for it; non-positive values skip the switch but still rebuild the type list.
		/// </summary>
		protected void cbo_Workgroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			lbl_ErrorMessage.Visible = false;
			if (int.Parse(cbo_Workgroups.SelectedValue) > 0)
			{
				_bsMgr.ChangeWorkgroup(_loginContext, int.Parse(cbo_Workgroups.SelectedValue));
				LoadWorkgroupTooltip();
                LoadWorkgroupTaskgroupLabel();
				_reloadBanner = true;
				ddl_ReviewTypeId.Items.Clear();
                LoadReviewData();
			}

			// Runs even when the switch was skipped, because postbacks lose the item attributes
			// and the list must be rebuilt.
			LoadReviewTypeData();
		}
        /// <summary>
        /// Only reachable when extending a deadline, since PreRender shows the button only then.
        /// </summary>
        protected void cmd_Cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("ManageReview.aspx?reviewid=" + _reviewId);
        }

        /// <summary>
        /// When task groups are enabled, the label text depends on whether the selected workgroup
        /// is a task group; otherwise the default resource text is used.
        /// </summary>
        protected void LoadWorkgroupTaskgroupLabel()
        {
            if (IsTaskGroupsForReviewEnabled.Value)
            {
                Label2.Text = _bsMgr.GetWorkgroup(_loginContext, int.Parse(cbo_Workgroups.SelectedValue)).IsTaskgroup ? GetLocalResourceObject("lbl_TitleResource1.Text1").ToString() : GetLocalResourceObject("lbl_TitleResource1.Text").ToString();
            }
            else
            {
                Label2.Text = GetLocalResourceObject("lbl_TitleResource1.Text").ToString();
            }
        }

		/// <summary>
		/// In task-group-only mode, with the login context in a task group, each item with a
		/// positive value that resolves to a workgroup is selected in turn so SelectedItem refers
		/// to it, and is disabled when it is not a task group.
		/// </summary>
		protected void cbo_Workgroups_DataBound(object sender, EventArgs e)
		{
			//set default workgroup selected value according to the task group settings
			if (cbo_Workgroups.Items.Count > 0 && IsTaskGroupsForReviewEnabled.Value && CanCreateReviewOnlyInTaskgroups.Value)
			{
				if (_loginContext.WorkgroupDTO.IsTaskgroup)
				{
					int workgroupCount = 0;
					foreach (ListItem workgroup in cbo_Workgroups.Items)
					{
						if (int.Parse(workgroup.Value) > 0)
						{
							WorkgroupDTO wg = _bsMgr.GetWorkgroup(_loginContext, int.Parse(workgroup.Value));
							if (wg != null)
							{
								cbo_Workgroups.SelectedValue = workgroup.Value;
								if (!wg.IsTaskgroup)
								{
									cbo_Workgroups.SelectedItem.Enabled = false;
								}
							}
							workgroupCount++;
						}
					}	
				}

			}
		}

		/// <summary>
		/// Reads the review type's template configuration as XML and returns every template
		/// element. When no configuration exists, the null reference is caught and logged at debug
		/// level, and the result is an empty list.
		/// </summary>
		protected IEnumerable<XElement> SelectReviewTemplate(int reviewTypeId)
		{
			IEnumerable<XElement> templates = new List<XElement>();
			try
			{
				ConfigDTO config = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEWTYPE, reviewTypeId, CONFIG_REVIEW_TEMPLATE);
				// The XML text is in TextParam1; the query below is deferred, so the elements are
				// enumerated only when callers use the result.
				XDocument templateXml = XDocument.Parse(config.TextParam1);
				templates =
					from t in templateXml.Descendants("template")
					select t;
			}
			catch (System.NullReferenceException ex)
			{
				log.Debug(string.Format("No templates found for review id {0} for review {1}", reviewTypeId, _reviewDto.ObjectId), ex);
			}
			return templates;
		}

		/// <summary>
		/// Wrapper over SelectReviewTemplate that callers use to get the templates of a review
		/// type.
		/// </summary>
		protected IEnumerable<XElement> GetSelectedTemplates(int reviewTypeId)
		{
			return SelectReviewTemplate(reviewTypeId);
		}

		/// <summary>
		/// Turns subject elements into ParticipantDTOs. Single templates use the subjects directly
		/// under template; multi templates use those under the phase whose number equals
		/// phaseNumber. A missing type attribute is logged and yields an empty list.
		/// </summary>
		protected IList GetSubjectFromTemplate(IEnumerable<XElement> templates, string phaseNumber)
		{
			IEnumerable<XElement> subjects = new List<XElement>();
			try
			{
				// First() throws InvalidOperationException when no template has a type attribute;
				// the catch below handles that case.
				string reviewTemplateType = templates.Attributes("type").First().Value;
				if (reviewTemplateType.ToLower(CultureInfo.InvariantCulture) == SINGLETYPE.ToLower(CultureInfo.InvariantCulture))
				{
					subjects =
						(from s in templates.Elements("subject")
									   select s).ToList();
				}
				else if (reviewTemplateType.ToLower(CultureInfo.InvariantCulture) == MULTITYPE.ToLower(CultureInfo.InvariantCulture))
				{
					subjects =
						(from p in templates.Elements("phase").Where(p => ((p.Attribute("number") != null) && (p.Attribute("number").Value == phaseNumber)))
									   let number = p.Attribute("number").Value
									   from s in p.Elements("subject")
									   select s).ToList();
				}
			}
			catch (System.NullReferenceException nullEx)
			{
				log.Error("Error loading template elements <subject>: ", nullEx);
			}
			catch (InvalidOperationException invOpExf)
			{
				log.Error("Error loading template elements <subject>: ", invOpExf);
			}
			IList subjectList = new ArrayList();
			foreach (XElement subject in subjects)
			{
				var participant = new ParticipantDTO { SubjectId = (int)subject.Attribute("id"), Role = (string)subject.Attribute("role") };
				// Only the exact value "1" sets ManagerDelegator; any other value or a missing
				// attribute leaves it false.
				if (subject.Attribute("managerdelegator") != null)
				{
					string tempRole = subject.Attribute("managerdelegator").Value;
					if (tempRole == "1")
					{
						participant.ManagerDelegator = true;
					}
				}
				subjectList.Add(participant);
			}
			return subjectList;
		}

		/// <summary>
		/// Expands distribution lists named by the template into participants. Titles come from
		/// distlist elements at template level (single) or in the matching phase (multi), and each
		/// is matched case-insensitively against the workgroup's lists.
		/// </summary>
		protected IList GetSubjectFromTemplateDistList(IEnumerable<XElement> templates, int selectedWorkgroupId, string phaseNumber)
		{
			IList<string> distListTitles = new List<string>();
			try
			{
				string reviewTemplateType = templates.Attributes("type").First().Value;
				if (reviewTemplateType.ToLower(CultureInfo.InvariantCulture) == SINGLETYPE.ToLower(CultureInfo.InvariantCulture))
				{
					distListTitles =
						(from d in templates.Elements("distlist").Where(d => d.Attribute("title") != null)
												  from t in d.Attributes("title")
												  select t.Value).ToList();
				}
				else if (reviewTemplateType.ToLower(CultureInfo.InvariantCulture) == MULTITYPE.ToLower(CultureInfo.InvariantCulture))
				{
					distListTitles =
						(from p in templates.Elements("phase").Where(p => ((p.Attribute("number") != null) && (p.Attribute("number").Value == phaseNumber)))
												   from d in p.Elements("distlist").Where(d => d.Attribute("title") != null)
												   from t in d.Attributes("title")
												   select t.Value).ToList();
				}
			}
			catch (System.NullReferenceException nullEx)
			{
				log.Error("Error loading template elements <distlist>: ", nullEx);
			}
			catch (InvalidOperationException invOpEx)
			{
				log.Error("Error loading template elements <distlist>: ", invOpEx);
			}

			IList distListEntriesList = new ArrayList();
			// A workgroup ID of 0 skips the lookup and returns an empty list.
			if (selectedWorkgroupId != 0)
			{
				IList distLists = _bsMgr.ListDistLists(_loginContext, selectedWorkgroupId);

				IList<int> selectedDistListIds = new List<int>();
				foreach (DistListDTO distList in distLists)
				{
					foreach (string distListTitle in distListTitles)
					{
						// A title of "*" selects every distribution list in the workgroup; the
						// break stops that list being added again for other titles.
						if (distListTitle == "*")
						{
							selectedDistListIds.Add(distList.ObjectId);
							break;
						}
						if (distList.Title.ToLower(CultureInfo.InvariantCulture) == distListTitle.ToLower(CultureInfo.InvariantCulture))
						{
							selectedDistListIds.Add(distList.ObjectId);
						}
					}
				}
				// Entries keep the role and delegator flag from the distribution list; the same
				// subject can appear more than once and is deduplicated by the caller.
				foreach (int id in selectedDistListIds)
				{
					IList distEntries = _bsMgr.ListDistEntries(_loginContext, id, selectedWorkgroupId, false);

					foreach (DistEntryDTO distEntry in distEntries)
					{
						var participant = new ParticipantDTO { SubjectId = distEntry.SubjectId, Role = distEntry.Role, ManagerDelegator = distEntry.ManagerDelegator };
						distListEntriesList.Add(participant);
					}
				}
			}
			return distListEntriesList;
		}

		/// <summary>
		/// Adds the current subject to a review as owner, using the review-level default owner role
		/// from configuration; the review zone role is always Author and the status O.
		/// </summary>
		private void SaveOwner(int reviewId)
		{
			ConfigDTO config = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, reviewId, CONFIG_OWNER_DEFAULT_ROLE);
			ParticipantDTO participant = new ParticipantDTO
			{
				ReviewId = reviewId,
				SubjectId = _loginContext.SubjectId,
				Role = config.StringParam1,
				ReviewZoneRole = "Author",
				Status = "O"
			};
			_bsMgr.SaveParticipant(_loginContext, participant);
		}

		/// <summary>
		/// Copies subject, roles and delegator flag into a new participant for the given review,
		/// with status N.
		/// </summary>
		private void SaveParticipant(ParticipantDTO p, int reviewId)
		{
			ParticipantDTO participant = new ParticipantDTO
			{
				ReviewId = reviewId,
				SubjectId = p.SubjectId, //All Roles can now change the reviewer role - Participants chooser - add participant
				Role = p.Role, //only authors can change reviewer Role
				ReviewZoneRole = p.ReviewZoneRole,
				ManagerDelegator = p.ManagerDelegator,
				Status = "N"
			};
			_bsMgr.SaveParticipant(_loginContext, participant);
		}

		/// <summary>
		/// Removes from subjectList2 every subject already in subjectList1. It either returns that
		/// reduced list or appends it to subjectList1 (modifying it in place) and returns
		/// subjectList1.
		/// </summary>
		private IList RemoveDuplicateSubjects(IList subjectList1, IList subjectList2, bool returnUniqueTemplateSubject = false)
		{
			foreach (ParticipantDTO a in subjectList1)
			{
				// Iterates backwards so RemoveAt does not shift entries still to be checked.
				for (int count = subjectList2.Count - 1; count >= 0; count--)
				{
					ParticipantDTO p = (ParticipantDTO)subjectList2[count];
					if (a.SubjectId == p.SubjectId)
					{
						subjectList2.RemoveAt(count);
					}
				}
			}
			if (returnUniqueTemplateSubject)
			{
				return subjectList2;
			}
			// Example: list1 {A, B} and list2 {B, C} leave list2 as {C}, and list1 becomes {A, B,
			// C}. With returnUniqueTemplateSubject set, {C} is returned and list1 is unchanged.
			foreach (ParticipantDTO p in subjectList2)
			{
				subjectList1.Add(p);
			}
			return subjectList1;
		}

	    /// <summary>
	    /// Keeps the first participant for each subject ID in original order; the dictionary serves
	    /// only as a set of IDs already seen.
	    /// </summary>
	    protected IList RemoveDuplicateSubjects(IList subjectList)
	    {
	        var distinctDictionary = new Dictionary<int, int>();
	        var distinctList = new ArrayList();

	        foreach (ParticipantDTO p in subjectList)
	        {
	            if (!distinctDictionary.ContainsKey(p.SubjectId))
	            {
	                distinctDictionary.Add(p.SubjectId, 0);
	                distinctList.Add(p);
	            }
	        }

	        return distinctList;
	    }

		/// <summary>
		/// For each review in the phase map, merges template subjects with distribution list
		/// members and drops anyone already a participant. It then adds the remaining subjects and,
		/// if a contributor was added, turns on the EditPublish email option.
		/// </summary>
		private void GetAndSaveSubjectFromTemplate(IEnumerable<XElement> templates, IDictionary<string, int> phaseAndReviewIds, int selectedWorkgroupId)
		{
			foreach (KeyValuePair<string, int> workflow in phaseAndReviewIds)
			{
				IList notRemoveDuplicateUserFromAnotherTemplateUsersLists = GetSubjectFromTemplate(templates, workflow.Key);
				IList notRemoveDuplicateUserFromTheSameTemplateUsersLists = GetSubjectFromTemplateDistList(templates, selectedWorkgroupId, workflow.Key);
				// Distribution list entries are deduplicated among themselves first.
				notRemoveDuplicateUserFromTheSameTemplateUsersLists = RemoveDuplicateSubjects(notRemoveDuplicateUserFromTheSameTemplateUsersLists);
				// Direct template subjects take precedence: list entries for the same subject are
				// dropped, and the rest are appended.
				notRemoveDuplicateUserFromAnotherTemplateUsersLists = RemoveDuplicateSubjects(notRemoveDuplicateUserFromAnotherTemplateUsersLists, notRemoveDuplicateUserFromTheSameTemplateUsersLists);
				List<ParticipantDTO> participants = _bsMgr.ListParticipants(_loginContext, _reviewId, false).ToList<ParticipantDTO>();
				// Existing participants of the main review are removed, leaving only new subjects;
				// the participant list itself is not modified.
				notRemoveDuplicateUserFromAnotherTemplateUsersLists = RemoveDuplicateSubjects(participants, notRemoveDuplicateUserFromAnotherTemplateUsersLists, true);

				// Create the task owner of each phase
				if (workflow.Key != NOPHASE)
				{
					// Phase reviews get their own owner here; the main review's owner was added by
					// the save handler.
					SaveOwner(workflow.Value);
				}

				//Check for duplicates before adding subjects to this review.  I do these steps 3 times, 1 from the template subject, 1 from template distlist and the rest from participants.  #1 also add the team leader define on the Workgroup
				//Starting with #1, with duplicate check than will handle duplicates from #2  added distribution lists loop
				bool hasReviewer = false;
				bool contributeReview = false;

				// The current user and subjects whose role has the CREATEREVIEW flag are skipped
				// and do not count as reviewers. Other subjects get a review zone role resolved
				// through ValidReviewRoles, which is created once per request.
				foreach (ParticipantDTO distList in notRemoveDuplicateUserFromAnotherTemplateUsersLists)
				{
				    // Check this subject has been specified in the template and if so save it as a participant with the correct role
                    //No need to check against owner as it was saved above
                    if (distList.SubjectId !=  _loginContext.SubjectId && !_appMgr.PermissionSets.GetReviewRole(distList.Role).ContainsFlag("CREATEREVIEW"))
				    {
				        if (_validRoles == null)
				        {
				            _validRoles = new ValidReviewRoles(this, selectedWorkgroupId);
				        }

				        distList.ReviewZoneRole = _validRoles.GetValidParticipantReviewZoneRole(_reviewId, _loginContext.SubjectId, false, distList.SubjectId, distList.Role, "Author", "");
				        SaveParticipant(distList, workflow.Value);
				    }
                    else
				    {
				        continue;
				    }

				    // Any saved participant whose role has the CONTRIBUTE flag marks the review as
				    // having a reviewer.
				    if (_appMgr.PermissionSets.GetReviewRole(distList.Role).ContainsFlag("CONTRIBUTE"))
				    {
				        hasReviewer = true;
				    }
				}

				SettingsDTO[] settings = _bsMgr.ListEmailOptions(_loginContext, workflow.Value);

				// Check if there are edit and republish email options
				foreach (SettingsDTO setting in settings)
				{
					if (setting.EntryName.Equals("EmailOptions"))
						if (setting.StringParam1.Equals("EditPublish"))
						{
							contributeReview = true;
						}
				}

				// EditPublish is added only if a reviewer was saved, the option is not already
				// present, and emails may be sent for this review.
				bool bSendEmail = _bsMgr.CanSendEmailsForReview(_loginContext, workflow.Value);

				if ((hasReviewer && !contributeReview) && bSendEmail)
				{
					SettingsDTO settingsDto =
						new SettingsDTO
						{
							RefObjectType = "Review",
							RefObjectId = workflow.Value,
							EntryName = "EmailOptions",
							StringParam1 = "EditPublish"
						};

					_bsMgr.SaveSettings(_loginContext, settingsDto);
				}
			}
		}

		/// <summary>
		/// Returns settings elements with an entryname. These come from template level, replaced by
		/// those of the matching phase for multi templates when phaseNumber is not "0"; so the main
		/// review always uses template-level settings.
		/// </summary>
		protected IEnumerable<XElement> GetSettingsFromTemplate(IEnumerable<XElement> templates, string phaseNumber)
		{
			IEnumerable<XElement> settings = new List<XElement>();
			try
			{
				string reviewTemplateType = templates.Attributes("type").First().Value;
				settings = (from s in templates.Elements("settings").Where(s => s.Attribute("entryname") != null) select s).ToList();
				if (reviewTemplateType.ToLower(CultureInfo.InvariantCulture) == MULTITYPE.ToLower(CultureInfo.InvariantCulture) && phaseNumber != NOPHASE)
				{
					settings =
					(from p in templates.Elements("phase").Where(p => ((p.Attribute("number") != null) && (p.Attribute("number").Value == phaseNumber)))
						from s in p.Elements("settings").Where(s => s.Attribute("entryname") != null)
						select s).ToList();
				}
			}
			catch (System.NullReferenceException nullEx)
			{
				log.Error("Error loading template elements <settings>: ", nullEx);
			}
			catch (InvalidOperationException invOpEx)
			{
				log.Error("Error loading template elements <settings>: ", invOpEx);
			}
			return settings;
		}

		/// <summary>
		/// Deletes every email option of the review, so template settings can replace them.
		/// </summary>
		protected void RemoveDefaultEmailOptions(int reviewid)
		{
			SettingsDTO[] settingsEmail = _bsMgr.ListEmailOptions(_loginContext, reviewid);
			foreach (SettingsDTO settings in settingsEmail)
			{
				_bsMgr.DeleteSettings(_loginContext, settings.ObjectId);
			}
		}

		/// <summary>
		/// Writes one template setting. Entry names in the list below become overridable review
		/// configurations; all other names become review settings. Names are compared
		/// case-insensitively, and missing string attributes become null.
		/// </summary>
		protected void SaveXmlSettings(XElement xmlSetting, int reviewid)
		{
			SettingsDTO settings = new SettingsDTO();
			ConfigDTO config = new ConfigDTO();
			string entryName = (string)xmlSetting.Attribute("entryname");
			if (entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_PROPOSED_CHANGE.ToLower(CultureInfo.InvariantCulture) ||
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_OFFLINE.ToLower(CultureInfo.InvariantCulture) ||
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_DOWNLOAD.ToLower(CultureInfo.InvariantCulture) ||
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_AUTO_DELETE.ToLower(CultureInfo.InvariantCulture) ||
				entryName.ToLower(CultureInfo.InvariantCulture) == ConfigDisallowDelegate.ToLower(CultureInfo.InvariantCulture) ||
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_SUB_REVIEWS.ToLower(CultureInfo.InvariantCulture) ||

				//kludge to make the AllowSubReviews config
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_AUTO_PROGRESS_REVIEWERS_COMPLETE.ToLower(CultureInfo.InvariantCulture) ||
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_REVIEW_MANDATORY_CATEGORIZATION.ToLower(CultureInfo.InvariantCulture) ||
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_TRANSFER_COMMENTS.ToLower(CultureInfo.InvariantCulture) ||
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_AUTO_PROGRESS_DUE_DATE.ToLower(CultureInfo.InvariantCulture) ||

				//Content creators should be able to disable sub reviews
				//Change in default behaviour to Team Leader being able to disable sub-reviews if overriden in template
				entryName.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_SUB_REVIEWS.ToLower(CultureInfo.InvariantCulture)) 
			{
				config.RefObjectType = ObjectType.REVIEW.ToString();
				config.RefObjectId = reviewid;
				config.EntryName = entryName;
				config.AllowOverride = true;
				config.StringParam1 = (string)xmlSetting.Attribute("stringparam1");
				config.StringParam2 = (string)xmlSetting.Attribute("stringparam2");
				// Numeric and date attributes are converted only when present, since casting a
				// missing attribute to a value type would throw.
				if (xmlSetting.Attribute("intparam1") != null)
				{
					config.IntParam1 = (int)xmlSetting.Attribute("intparam1");
				}
				if (xmlSetting.Attribute("intparam2") != null)
				{
					config.IntParam2 = (int)xmlSetting.Attribute("intparam2");
				}
				if (xmlSetting.Attribute("dateparam1") != null)
				{
					config.DateParam1 = (DateTime)xmlSetting.Attribute("dateparam1");
				}
				if (xmlSetting.Attribute("dateparam2") != null)
				{
					config.DateParam2 = (DateTime)xmlSetting.Attribute("dateparam2");
				}
				config.TextParam1 = (string)xmlSetting.Attribute("textparam1");
				_bsMgr.SetSingleConfiguration(_loginContext, config);
			}
			else
			{
				settings.RefObjectType = "Review";
				settings.RefObjectId = reviewid;
				settings.EntryName = entryName;
				settings.StringParam1 = (string)xmlSetting.Attribute("stringparam1");
				settings.StringParam2 = (string)xmlSetting.Attribute("stringparam2");
				if (xmlSetting.Attribute("intparam1") != null)
				{
					settings.IntParam1 = (int)xmlSetting.Attribute("intparam1");
				}
				if (xmlSetting.Attribute("intparam2") != null)
				{
					settings.IntParam2 = (int)xmlSetting.Attribute("intparam2");
				}
				if (xmlSetting.Attribute("dateparam1") != null)
				{
					settings.DateParam1 = (DateTime)xmlSetting.Attribute("dateparam1");
				}
				if (xmlSetting.Attribute("dateparam2") != null)
				{
					settings.DateParam2 = (DateTime)xmlSetting.Attribute("dateparam2");
				}
				settings.TextParam1 = (string)xmlSetting.Attribute("textparam1");
				_bsMgr.SaveSettings(_loginContext, settings);
			}
		}

		/// <summary>
		/// Applies template settings to each review in the phase map, skipping any whose matching
		/// review configuration forbids change. Auto-delete is also skipped when the root workgroup
		/// has no auto-delete days; delegation settings are skipped without the delegation licence.
		/// </summary>
		protected void GetAndSaveSettingsFromTemplate(IEnumerable<XElement> templates, IDictionary<string, int> phaseAndReviewIds)
		{
			bool delegationLicense = _bsMgr.IsSimpleDelegationFeatureLicensedForCurrentUser(_loginContext);
			ConfigDTO autoDeleteConfig = _bsMgr.GetConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, CONFIG_AUTO_DELETE_DAYS);
			// -1 marks that no root-level auto-delete days are configured, which blocks template
			// auto-delete settings.
			int autoDeleteDays = (autoDeleteConfig != null ? autoDeleteConfig.IntParam1 : -1);
			foreach (KeyValuePair<string, int> phase in phaseAndReviewIds)
			{
				ConfigDTO defaultEmailOptions = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_SEND_SYSTEM_EMAILS);
				ConfigDTO allowOfflineOptions = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_ALLOW_OFFLINE);
				ConfigDTO allowDownloadOptions = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_ALLOW_DOWNLOAD);
				ConfigDTO allowProposedOptions = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_ALLOW_PROPOSED_CHANGE);

				ConfigDTO autoDeleteOptions = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_AUTO_DELETE);
				ConfigDTO autoProgressOptions = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_AUTO_PROGRESS_DUE_DATE);
				ConfigDTO reviewerComplete = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_AUTO_PROGRESS_REVIEWERS_COMPLETE);
				ConfigDTO transferComment = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_TRANSFER_COMMENTS);
				ConfigDTO mandatoryCategorization = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_REVIEW_MANDATORY_CATEGORIZATION);
				ConfigDTO allowSubReviews = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, phase.Value, CONFIG_ALLOW_SUB_REVIEWS);

				IEnumerable<XElement> settings = GetSettingsFromTemplate(templates, phase.Key);

				// When the template turns default email off, existing email options are removed
				// first so only the template's options remain.
				bool defaultEmail = GetDefaultEmailFromTemplate(templates, phase.Key);
				if (!defaultEmail)
				{
					RemoveDefaultEmailOptions(phase.Value);
				}

				foreach (XElement xmlSetting in settings)
				{
					// EmailOptions from the template are ignored while default email stays on, or
					// when email options may not be changed.
					if ((defaultEmail || (!defaultEmailOptions.AllowChange)) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == "EmailOptions".ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if ((!allowOfflineOptions.AllowChange) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_OFFLINE.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if ((!allowDownloadOptions.AllowChange) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_DOWNLOAD.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if ((!allowProposedOptions.AllowChange) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_PROPOSED_CHANGE.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if (((!autoDeleteOptions.AllowChange) || (autoDeleteDays == -1)) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_AUTO_DELETE.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if ((!autoProgressOptions.AllowChange) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_AUTO_PROGRESS_DUE_DATE.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if ((!reviewerComplete.AllowChange) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_AUTO_PROGRESS_REVIEWERS_COMPLETE.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if ((!transferComment.AllowChange) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_TRANSFER_COMMENTS.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if (!mandatoryCategorization.AllowChange && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_REVIEW_MANDATORY_CATEGORIZATION.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if ((!allowSubReviews.AllowChange) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == CONFIG_ALLOW_SUB_REVIEWS.ToLower(CultureInfo.InvariantCulture)))
					{
						continue; //cannot do anything
					}
					else if ((!delegationLicense) && (xmlSetting.Attribute("entryname").Value.ToLower(CultureInfo.InvariantCulture) == ConfigDisallowDelegate.ToLower(CultureInfo.InvariantCulture)) && (!delegationLicense))
					{
						continue; //cannot do anything
					}
					// Reached only when none of the checks above matched, so the setting is
					// allowed.
					SaveXmlSettings(xmlSetting, phase.Value);
				}
			}
		}

		/// <summary>
		/// Defaults to true. The first value attribute of a defaultemail element (template level,
		/// or the matching phase for multi templates) turns it off only when it equals "false"
		/// ignoring case.
		/// </summary>
		protected bool GetDefaultEmailFromTemplate(IEnumerable<XElement> templates, string phaseNumber)
		{
			bool defaultEmail = true;
			try
			{
				string reviewTemplateType = templates.Attributes("type").First().Value;
				IEnumerable<XElement> settingsDTOs = (from d in templates.Elements("defaultemail") select d).ToList();
				if (reviewTemplateType.ToLower(CultureInfo.InvariantCulture) == MULTITYPE.ToLower(CultureInfo.InvariantCulture) && phaseNumber != NOPHASE)
				{
					settingsDTOs =
					 (from p in templates.Elements("phase").Where(p => (p.Attribute("number") != null) && (p.Attribute("number").Value == phaseNumber)) from d in p.Elements("defaultemail") select d).ToList();
				}
				if (settingsDTOs.Count() != 0)
				{
					defaultEmail = settingsDTOs.Attributes("value").First().Value.ToLower(CultureInfo.InvariantCulture) == "false" ? false : true;
				}
			}
			catch (System.NullReferenceException nullEx)
			{
				log.Error("Error loading template elements <defaultemail>: ", nullEx);
			}
			catch (InvalidOperationException invOpEx)
			{
				log.Error("Error loading template elements <defaultemail>: ", invOpEx);
			}

			return defaultEmail;
		}

		/// <summary>
		/// Creates one child review for each template phase whose number is numeric, and returns a
		/// map from phase number to child ID. The main review is reloaded for every phase.
		/// </summary>
		protected IDictionary<string, int> LoadAndSavePhaseFromTemplate(IEnumerable<XElement> templates)
		{
			IDictionary<string, int> phaseAndReviewIds = new Dictionary<string, int>();
			IEnumerable<XElement> phase = new List<XElement>();
			try
			{
				phase = (from p in templates.Elements("phase").Where(p => p.Attribute("number") != null)
								  select p).ToList();
			}
			catch (System.NullReferenceException nullEx)
			{
				log.Error("Error loading template elements <phase>: ", nullEx);
			}
			foreach (XElement p in phase)
			{
				string phaseNumber = (string)p.Attribute("number");

				if (Utils.IsNumeric(phaseNumber))
				{
					ReviewDTO mainReviewDto = _bsMgr.GetReview(_loginContext, _reviewId);

					ReviewDTO newMultipleReview = new ReviewDTO();
					string newReviewTitle = (string)p.Attribute("title");
					// A missing or empty title becomes the main title followed by a resource text
					// and the phase number.
					newReviewTitle = string.IsNullOrEmpty(newReviewTitle) ? mainReviewDto.Title + Resources.NewReview.CustomResource9 + phaseNumber : newReviewTitle;
					string newReviewDesc = (string)p.Attribute("description") ?? "";
					// Duration is in days and defaults to 2.
					string newReviewDuration = (string)p.Attribute("duration") ?? "2";

					// Check if it's a repeated name from main review
					if (newReviewTitle.StartsWith("{0}"))
					{
						// A leading "{0}" is replaced by the main review's title: "{0} - Draft"
						// with title "Spec" gives "Spec - Draft". A leading "{1}" inserts the main
						// review's ID instead.
						newReviewTitle = mainReviewDto.Title + newReviewTitle.Substring(3);
					}

					// Check if it's a repeated ID from main review
					else if (newReviewTitle.StartsWith("{1}"))
					{
						newReviewTitle = mainReviewDto.ObjectId + newReviewTitle.Substring(3);
					}

					newMultipleReview.ParentReviewId = _reviewId;
					newMultipleReview.Independent = mainReviewDto.Independent;
					newMultipleReview.Title = newReviewTitle;
					newMultipleReview.Description = newReviewDesc;
					// Stored in seconds: 2 days gives 172800.
					newMultipleReview.Duration = (int)TimeSpan.FromDays(Int32.Parse(newReviewDuration)).TotalSeconds;
					int newMultipleReviewId = _bsMgr.SaveReview(_loginContext, newMultipleReview);
					// Dictionary.Add throws if two phases have the same number.
					phaseAndReviewIds.Add(phaseNumber, newMultipleReviewId);
				}
			}
			return phaseAndReviewIds;
		}

		/// <summary>
		/// Returns the independence flag as a string for the given phase. It starts from the main
		/// review's default-independence configuration (or "0"), and the first review element's
		/// independent attribute overrides it only when that configuration allows change.
		/// </summary>
		protected string GetReviewFromTemplate(IEnumerable<XElement> templates, string phaseNumber)
		{
			ConfigDTO isIndependentConfig = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, CONFIG_DEFAULT_INDEPENDENT);
			string isIndependent = isIndependentConfig != null ? isIndependentConfig.StringParam1 : NOPHASE;
			try
			{
				string reviewTemplateType = templates.Attributes("type").First().Value;
				IEnumerable<XElement> reviews = (from r in templates.Elements("review")
								  select r).ToList();
				if (reviewTemplateType.ToLower(CultureInfo.InvariantCulture) == MULTITYPE.ToLower(CultureInfo.InvariantCulture) && phaseNumber != NOPHASE)
				{
					reviews =
						(from p in templates.Elements("phase").Where(p => (p.Attribute("number") != null) && (p.Attribute("number").Value == phaseNumber))
									   from r in p.Elements("review")
									   select r).ToList();
				}
				// When no configuration exists, this dereference throws a null reference
				// exception, which is caught and logged, so the fallback "0" is returned.
				if ((reviews.Count() != 0) && (isIndependentConfig.AllowChange))
				{
					isIndependent = reviews.Attributes("independent").First().Value;
				}
			}
			catch (NullReferenceException nullEx)
			{
				log.Error("Error loading template element <review>: ", nullEx);
			}
			catch (InvalidOperationException invOpEx)
			{
				log.Error("Error loading template element <review>: ", invOpEx);
			}
			return isIndependent;
		}

		private string GetTemplateType(int reviewTypeId)
		{
			string reviewTemplateType = String.Empty;
			try
			{
				ConfigDTO config = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEWTYPE, reviewTypeId, CONFIG_REVIEW_TEMPLATE);
				if (config == null)
				{
					return "";
				}
				XDocument templateXml = XDocument.Parse(config.TextParam1);
				reviewTemplateType =
					(from t in templateXml.Descendants("template")
									   select t.Attributes("type").First().Value).FirstOrDefault();
				if (reviewTemplateType == MULTITYPE)
				{
					return reviewTemplateType;
				}
				return SINGLETYPE;
			}
			catch (System.NullReferenceException ex)
			{
				log.Error("Error selecting template: ", ex);
			}
			if (reviewTemplateType != String.Empty)
				return reviewTemplateType;
			return SINGLETYPE;
		}

		/// <summary>
		/// New mode is when we intend to create a new review.
		/// </summary>
		/// <returns></returns>
		private bool IsInNewMode()
		{
            // New mode covers new reviews, sub-reviews opened outside EDIT mode, and existing
            // reviews opened with templateAllowedForExistingReview.
            return (_isNew || (IsSubReview && _mode != WizardMode.Mode.EDIT)) || IsTemplateAllowedForExistingReview();
		}

        /// <summary>
        /// If isClone is true.
        /// </summary>
        private bool IsInCloneReviewMode()
        {
            // A missing isClone value counts as false; "TRUE" and "true" both match.
            return Request["isClone"]?.Equals("true", StringComparison.InvariantCultureIgnoreCase) ?? false;
        }

	    /// <summary>
	    /// Builds the review-type list for the current workgroup and its ancestors as a flat sorted
	    /// tree. Templates and clones are limited to the Standard flow, and new-mode sub-reviews to
	    /// flows that allow sub-reviews.
	    /// </summary>
	    private ReviewTypeDTOWrapper[] GetAncestorsReviewTypeDtoWrappers()
	    {
	        bool isInNewMode = IsInNewMode();
	        var ancestorReviewTypeDtos = _bsMgr.ListAllAncestorReviewTypes(_loginContext, _loginContext.WorkgroupId, isInNewMode).ToList();

            if (_isTemplate || IsInCloneReviewMode())
            {
                FilterNonStandardReviewType(ancestorReviewTypeDtos); //Only standard is supported when creating new review template or clone review
            }
	        
            var reviewTypeDtoWrappers = this.MakeWrapperDataSource(ancestorReviewTypeDtos, typeof (ReviewTypeDTOWrapper));
	        var reviewTypeDtoWrapperArray = reviewTypeDtoWrappers.Cast<ReviewTypeDTOWrapper>().ToArray();

	        if (isInNewMode) // filter for sub-review and multi-phase template
	        {
	            reviewTypeDtoWrapperArray = FilterReviewTypes(reviewTypeDtoWrapperArray).ToArray();
	        }

	        // Passing a parent function that always returns null makes every type a root, so the
	        // tree only sorts the items and sets their display text.
	        var generatedDataSource = WebUtils.GenerateTreeDataSource(
	            reviewTypeDtoWrapperArray,
	            new ReviewTypeDTOWrapper[] {},
	            ReviewTypeDTOWrapper.GetIDFunc,
	            ReviewTypeDTOWrapper.GetTextFunc,
	            rt => (string) null,
	            ReviewTypeDTOWrapper.GetSortOrder,
	            ReviewTypeDTOWrapper.SetTreeDisplayTextFunc,
	            false,
	            true,
	            ReviewTypeDTOWrapper.SortComparer);
            
	        return generatedDataSource;
	    }

        private static void FilterNonStandardReviewType(List<ReviewTypeDTO> reviewTypeDtos)
        {
            if (reviewTypeDtos.Any())
            {
                // Changes the list in place, keeping only types whose flow is Standard.
                reviewTypeDtos.RemoveAll(x => x.ReviewFlow != ReviewFlows.Constants.Standard);
            }
        }

        private IEnumerable<ReviewTypeDTOWrapper> FilterReviewTypes(ReviewTypeDTOWrapper[] reviewTypeDtoWrappers)
        {
            var subReviewReviewFlows = GetSubReviewReviewFlows().ToArray();

            // Outside sub-reviews every type passes; for sub-reviews only flows with the
            // sub-review feature remain.
            return reviewTypeDtoWrappers.Where(rt => !IsSubReview || subReviewReviewFlows.Contains(rt.Dto.ReviewFlow));
        }

        private IEnumerable<string> GetSubReviewReviewFlows()
        {
            return _bsMgr.GetReviewFlowsByFeature(ReviewFlowManager.AllowSubReviewFeature).Select(rf => rf.ReviewFlowName);
        }

		/// <summary>
		/// Shows the message in the page's error label; later assignments in the same request
		/// replace it.
		/// </summary>
		private void FormatErrorMessage(string errorMessage)
		{
			this.lbl_ErrorMessage.Visible = true;
			this.lbl_ErrorMessage.Text = errorMessage;
		}

        /// <summary>
        /// Throws a user exception with code NOT_AUTHORIZED_TO_MAKE_CHANGE when editing is
        /// disabled; otherwise it does nothing.
        /// </summary>
        internal static void ValidateReviewEditingOnLoad(bool isDisableReviewEditing, string errorMessage, string additionalInfo)
	    {
	        if (isDisableReviewEditing)
	        {
	            throw new TaraUserException(TaraUserExceptionCode.NOT_AUTHORIZED_TO_MAKE_CHANGE,
	                errorMessage,
	                additionalInfo);
	        }
	    }

        /// <summary>
        /// Creation is allowed exactly when the disable-edit configuration is not set.
        /// </summary>
        internal static bool CanCreateReviewForReviewType(bool isDisableReviewEditing)
        {
            return !isDisableReviewEditing;
        }
	}
}
