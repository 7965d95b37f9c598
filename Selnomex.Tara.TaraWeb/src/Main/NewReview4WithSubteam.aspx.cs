/*
 * Code-behind for a review setup page whose tabs edit a review's options, email notifications,
 * subteams, review metrics and an optional extension metrics control. PageLoadEvent checks
 * permission, reads the review id and mode from the query string, and builds the tab list in a
 * fixed order. On first load it fills each tab from the back-end services; on postback it restores
 * the linked review id and sort state from ViewState. Per-area Save methods each re-check review
 * ownership before writing config, settings, subteam or metrics records. OK saves the selected
 * tab, and Next and Previous save every area and then redirect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.SystemSettings;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;
using Selnomex.Tara.TaraWeb.CommonControls;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.TaraWeb.Code.DTOWrappers.ParticipantDTOWrapper;
using Resources;
using static Selnomex.Tara.BSInterface.ReviewMetrics;
using static Selnomex.Tara.TaraWeb.Code.WizardMode;

namespace Selnomex.Tara.TaraWeb.Main
{
    public class NewReview4WithSubteam : TaraPage
    {
        /// <summary>
        /// Tab ids compared against tab_Action.SelectedItem.Id and PreviousSelectedItem.Id to
        /// choose which panel to show and which area to save or reload.
        /// </summary>
        private const String TAB_REVIEW_OPTION = "REVIEW";
        private const String TAB_EMAIL_OPTION = "EMAIL";
        private const String TAB_SUBTEAMS_OPTION = "SUBTEAMS";
        private const String TAB_METRICS_OPTION = "METRICS";
        public const String TAB_REVIEW_METRICS_OPTION = "REVIEWMETRICS";
        /// <summary>
        /// Tabs are appended during PageLoadEvent in the order review, email, subteams, review
        /// metrics, extension metrics. Index 0 is always the review tab and index 1 always the
        /// email tab, because both are added unconditionally and first. Code elsewhere selects tabs
        /// by those indexes.
        /// </summary>
        private List<TabStripCtrl.TabItem> _tabItems = new List<TabStripCtrl.TabItem>();
        protected global::Selnomex.Tara.TaraWeb.CommonControls.TabStripCtrl tab_Action;
        /// <summary>
        /// Parsed from the "reviewid" query value on every request. Every load and save call in the
        /// page is scoped to this id.
        /// </summary>
        protected int _reviewId;
        protected string _tabMode;
        /// <summary>
        /// WIZARD when the "mode" query value is absent or unparsable. The value decides the title
        /// text, whether Next is shown, where Previous and Next redirect, and several option
        /// visibilities.
        /// </summary>
        protected Mode _mode;
        /// <summary>
        /// Id of the review linked for comparison. A value of 0 means no link, and a value equal to
        /// _reviewId means "compare documents" mode. Because the value survives postbacks only
        /// through ViewState, which ReviewOptions_PreRender writes and PageLoadEvent reads back,
        /// any change made by an event handler must finish before PreRender.
        /// </summary>
        protected int _linkedReviewId;
        /// <summary>
        /// Message raised to the client by the markup. It is cleared on postback unless
        /// compare-documents is checked.
        /// </summary>
        protected string _formLoadMessage;
        private const String VS_LINKED_REVIEW_ID = "linkedReviewId";
        /// <summary>
        /// True when the current user has no participant record for the review, or when that
        /// record's review has a nonzero sub-review parent id. When true, several option lookups
        /// fall back to the parent review's configuration.
        /// </summary>
        protected Boolean _IsSubReview = false;
        protected ConfigDTO _autoUpdateChangesConfigDto;
        protected ConfigDTO _defaultIndependentConfig; 
        /// <summary>
        /// The three reminder text boxes in order, so that the Nth stored Reminder setting maps to
        /// _reminders[N] when loading and saving.
        /// </summary>
        protected TextBox[] _reminders;
        /// <summary>
        /// True when at least one participant's role carries the CONTRIBUTE flag. It gates the four
        /// edit-notification rows, and when false SaveEmailOptions deletes any stored
        /// edit-notification settings.
        /// </summary>
        protected Boolean _hasContributor;
        protected TaraWebExtensionEntryDTO _TaraWebExtDTO;
        public const String CONTROL_SET_LOCATION_NAME = "controlPanelNewWindow";
        protected String _usercontrolName = "";
        /// <summary>
        /// Set to true only by SetupMetricsTab, when the extension control set is available. It
        /// decides whether the extension metrics panel is toggled and whether SaveMetrics runs.
        /// </summary>
        protected bool enableMetrics;
        protected int _refObjectID;
        protected string _controlsetLocationName;
        /// <summary>
        /// Client onclick script shared by the tab items. Each Setup*Tab method overwrites it, so
        /// the review-metrics and extension tabs get whichever script was assigned last: the
        /// subteam script when that tab's config allows change, otherwise the email script.
        /// </summary>
        protected String _javascript;
        protected SubteamDTO[] _subteams;
        protected Boolean _sortDir = false;
        protected String _sortExp = null;
        protected String _viewerOnly = "Viewer";
        protected ParticipantDTO[] _participants;
        protected WorkgroupDTO _wgDto;
        /// <summary>
        /// Deferred load of the review's metrics values. It is recreated on every load and after
        /// each save, so the first read of .Value per instance hits the back end once and later
        /// reads reuse that list.
        /// </summary>
        private Lazy<IReadOnlyList<ReviewMetricsValueDTO>> _reviewMetricsValues;
        protected HtmlForm Form1;
        protected Literal lit_Step;
        protected Label lbl_Status;
        protected Panel pnl_ReviewOption;
        protected Panel pnl_TransferComments;
        protected Label Label2;
        protected Label Label1;
        protected Label Label3;
        protected Label CannotProgressToNextPhase;
        protected CheckBox chk_ProgressComplete;
        protected CheckBox chk_ProgressEndDate;
        protected Label Label4;
        protected RadioButton rdo_TransferAll;
        protected RadioButton rdo_TransferAccepted;
        protected RadioButton rdo_TransferNone;
        protected HtmlGenericControl div_Offline;
        protected Literal lbl_Title2;
        protected Label Label5;
        protected CheckBox chk_Download;
        protected HtmlTableRow tr_Offline;
        protected Label Label6;
        protected CheckBox chk_Offline;
        protected Panel pnl_Independent;
        protected Label Label7;
        protected Label Label8;
        protected CheckBox chk_Independent;
        protected Panel pnl_AllowProposedChange;
        protected Label Label26;
        protected Label Label27;
        protected CheckBox chk_AllowProposedChange;
        protected Panel pnl_AllowSubReview;
        protected Label Label35;
        protected Label Label36;
        protected CheckBox chk_AllowSubReview;
        protected Panel pnl_AutoDelete;
        protected Label Label24;
        protected Label Label25;
        protected CheckBox chk_AutoDelete;
        protected Panel pnl_Comparison;
        protected Label Label9;
        protected HtmlTableRow tr_Linked;
        protected Label Label10;
        protected Literal lit_PreviousReview;
        protected LinkButton lnk_Unlink;
        protected HtmlTableRow tr_Link;
        protected Label Label11;
        protected LinkButton lnk_Link;
        protected HtmlTableRow tr_SelectLink;
        protected Label Label12;
        protected Label Label15;
        protected CheckBox chk_InProgress;
        protected CheckBox chk_Closed;
        protected CheckBox chk_Completed;
        protected CheckBox chk_OwnedByOthers;
        protected DataGrid grd_PreviousReviews;
        protected LinkButton lnk_CancelLink;
        protected HtmlTableRow tr_CompareDocs;
        protected Label Label13;
        protected CheckBox chk_CompareDocs;
        /// <summary>
        /// Hidden flags that mirror the link state for client script. txtCompareDoc and
        /// txtOriginalLink hold "true"/"false", txtSelectedReview holds the chosen review id with
        /// "0" for none, and txtNewLink is "true" while a new link selection is in progress.
        /// </summary>
        protected HtmlInputHidden txtCompareDoc;
        protected Panel pnl_Delegation;
        protected Label lbl_DelegationTitle;
        protected Label lbl_AllowDelegate;
        protected CheckBox chk_AllowDelegate;
        protected Panel pnl_MandatoryCategorization;
        protected Label Label30;
        protected HtmlTableRow Tr1;
        protected Label Label31;
        protected CheckBox chk_MandatoryCategorization;
        protected Panel pnl_AutoUpdateChangesFromMaster;
        protected Label Label33;
        protected Label Label34;
        protected CheckBox chk_AutoUpdateChanges;
        protected Panel pnl_Zones;
        protected HiddenField hid_IsAnyReviewZoneExist;
        protected HiddenField hid_IsAnyReviewZoneExist_Msg;
        protected Button lnk_Copy;
        /// <summary>
        /// Save-state flag shared with client script. The server sets "N" on first load and "S"
        /// after a save. A value of "T" makes a tab click save the tab being left, "U" makes a tab
        /// switch reload the tab being left, and "S" or "T" makes Previous save everything.
        /// </summary>
        protected HiddenField txtSave;
        protected Panel pnl_EmailOption;
        protected ValidationSummary ValidationSummary1;
        protected Label Label14;
        protected CheckBox chk_Invitation;
        protected Label Label16;
        protected CheckBox chk_Finished;
        protected Label Label32;
        protected CheckBox chk_Overdue;
        protected HtmlTableRow tr_NotifyEditContent;
        protected Label Label17;
        protected CheckBox chk_NotifyEditContent;
        protected HtmlTableRow tr_NotifyEditAllocate;
        protected Label Label18;
        protected CheckBox chk_NotifyEditAllocate;
        protected HtmlTableRow tr_NotifyEditPublish;
        protected Label Label19;
        protected CheckBox chk_NotifyEditPublish;
        protected HtmlTableRow tr_NotifyEditRevise;
        protected Label Label22;
        protected CheckBox chk_NotifyEditRevise;
        protected Label Label20;
        protected DropDownList ddl_DaysOrHours1;
        protected Label lblDaysBeforeEnd1;
        protected TextBox txt_Reminder1;
        protected Label Label21;
        protected DropDownList ddl_DaysOrHours2;
        protected Label lblDaysBeforeEnd2;
        protected TextBox txt_Reminder2;
        protected Label Label23;
        protected DropDownList ddl_DaysOrHours3;
        protected Label lblDaysBeforeEnd3;
        protected TextBox txt_Reminder3;
        protected RegularExpressionValidator val_Reminder1;
        protected RegularExpressionValidator val_Reminder2;
        protected RegularExpressionValidator val_Reminder3;
        protected Panel pnl_SubteamsOption;
        protected SubteamCtrl subteamCtrl;
        protected Panel pnl_Metrics;
        protected PlaceHolder PlaceHolder1;
        protected Panel pnl_ReviewMetrics;
        protected Repeater Rep_ReviewMetrics;
        protected Button lnk_Ok;
        protected HtmlGenericControl Li_Previous;
        protected LinkButton cmd_Previous;
        protected HtmlGenericControl Li_Next;
        protected LinkButton cmd_Next;
        protected HtmlInputHidden txtOriginalLink;
        protected HtmlInputHidden txtNewLink;
        protected HtmlInputHidden txtSelectedReview;
        /// <summary>
        /// Hidden field whose posted value SaveSubteams reads by ClientID and deserialises as a
        /// JSON array of SubteamDTO.
        /// </summary>
        protected HiddenField hdnSubteams;

        protected override void PageLoadEvent(Object sender, EventArgs e)
        {

            // Permission is checked before any query value is parsed, so an unauthorised user gets
            // the exception before anything else runs. Int32.Parse throws if "reviewid" is missing
            // or not a number.
            DisallowOEM();
            String url = HttpContext.Current.Request.Url.AbsolutePath;
            CheckUserIsAuthorWorkgroup();
            _reviewId = Int32.Parse(Request["reviewid"]);
            _mode = Code.WizardMode.Parse(Request["mode"], Mode.WIZARD);
            _tabMode = Request["tabmode"];
            _reminders = new TextBox[3];
            _reminders[0] = txt_Reminder1;
            _reminders[1] = txt_Reminder2;
            _reminders[2] = txt_Reminder3;
            enableMetrics = false;
            // The metrics list must exist before SetCannotProgressToNextPhaseMessageVisibility and
            // the tab setup read _reviewMetricsValues.Value.
            ResetReviewMetricsValues();
            ParticipantDTO participantDto = _bsMgr.ParticipantMethods().GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, true);
            ReviewDTO review = _bsMgr.ReviewMethods().GetReview(_loginContext, _reviewId);
            IReviewOptions reviewFlowOptions = _appMgr.GetReviewFlow(review.ReviewFlow).ReviewOptions;
            SetCannotProgressToNextPhaseMessageVisibility();
            DocumentDTO[] docs = _bsMgr.DocumentMethods().ListDocuments(_loginContext, _reviewId, true, true);
            SetZonePanelVisibility(docs, reviewFlowOptions);
            // A system administrator who is not a participant (participantDto is null) gets no
            // extension metrics tab, even when the control set exists.
            var IsSysadminAndReviewOwner = (participantDto == null) && _bsMgr.AuthorizationMethods().IsSysAdmin(_loginContext);
            _IsSubReview = participantDto == null || participantDto.ReviewDTO?.SubReviewParentId != 0 ? true : false;
            _autoUpdateChangesConfigDto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AutoUpdateChangesFromMasterReview");
            _defaultIndependentConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "DefaultIndependent");
            _TaraWebExtDTO = _appMgr.getITaraWebExtensionControlSet(_loginContext, review.WorkgroupId, CONTROL_SET_LOCATION_NAME);
            string javamsg1 = NewReview4WithSubReview.CustomResource1;
            string javascript = NewReview4WithSubReview.Javascript;
            // The tab setup calls run in order because each appends to _tabItems and overwrites
            // _javascript. Moving one would change both the tab order and the script attached to
            // later tabs.
            SetupReviewOptionTab(javamsg1);
            SetupReviewEmailTab(javascript, javamsg1);
            SetupReviewSubTeamTab(javascript, javamsg1, reviewFlowOptions);
            // The review-metrics tab is added only when the review has at least one metrics value.
            // This first .Value read triggers the deferred load.
            if (_reviewMetricsValues.Value.Any())
            {
                SetupReviewMetricsTab();
            }
            // The extension tab and control are added only when an extension entry exists for the
            // review's workgroup, the user is not the non-participant sysadmin, and the server is
            // not in offline mode.
            if (_TaraWebExtDTO != null && !IsSysadminAndReviewOwner && !_bsMgr.ServerInfoMethods().IsInOfflineMode())
            {
                SetupMetricsTab(reviewFlowOptions);
                _usercontrolName = _TaraWebExtDTO.path;
                // The entry path is made relative to the parent folder before LoadControl. The ID
                // assigned next is the name SaveMetrics later uses to find the control.
                _usercontrolName = "../" + _usercontrolName;
                _controlsetLocationName = CONTROL_SET_LOCATION_NAME;
                if (_usercontrolName == "" || _controlsetLocationName == "")
                {
                    throw new TaraException("Insufficient parameters");
                }
                ITaraWebExtensionControlSet cs = (ITaraWebExtensionControlSet)Page.LoadControl(_usercontrolName);
                cs.ID = "TaraWebExtensionControl1";
                PlaceHolder1.Controls.Add((Control)cs);
                if (_reviewId != 0)
                {
                    _refObjectID = _reviewId;
                    cs.Initialize(_appMgr, null, this, _TaraWebExtDTO.controlElement,
                       Mode.EDIT.ToString().ToUpper(), _refObjectID);
                }
            }
            // Initialize must come after every tab has been appended. Otherwise a conditionally
            // added tab would be missing from the strip.
            tab_Action.Initialize(_tabItems.ToArray());
            CheckUserIsAuthorWorkgroup();
            _subteams = _bsMgr.ParticipantMethods().ListSubteams(_loginContext, _reviewId, true);
            _participants = _bsMgr.ParticipantMethods().ListParticipants(_loginContext, _reviewId, true);
            // The loop only tests for existence: it stops at the first participant that has a
            // non-empty role whose permission set contains CONTRIBUTE, leaving _hasContributor
            // false when there is none.
            foreach (ParticipantDTO participant in _participants.Where(participant => !string.IsNullOrEmpty(participant.Role)).Where(participant => _appMgr.PermissionSets.GetReviewRole(participant.Role).ContainsFlag("CONTRIBUTE")))
            {
                _hasContributor = true;
                break;
            }
            // Each edit-notification row and its checkbox are shown only when the review flow
            // offers that option and a contributor exists. With no contributors all four rows are
            // hidden whatever the flow says.
            bool showNotifyEditContentReviewerOption = reviewFlowOptions.ShowNotifyEditContentOption && _hasContributor;
            tr_NotifyEditContent.Visible = showNotifyEditContentReviewerOption;
            chk_NotifyEditContent.Visible = showNotifyEditContentReviewerOption;
            bool showNotifyEditAllocateOption = reviewFlowOptions.ShowNotifyEditAllocateOption && _hasContributor;
            tr_NotifyEditAllocate.Visible = showNotifyEditAllocateOption;
            chk_NotifyEditAllocate.Visible = showNotifyEditAllocateOption;
            bool showNotifyEditPublishOption = reviewFlowOptions.ShowNotifyEditPublishOption && _hasContributor;
            tr_NotifyEditPublish.Visible = showNotifyEditPublishOption;
            chk_NotifyEditPublish.Visible = showNotifyEditPublishOption;
            bool showNotifyEditReviseOption = reviewFlowOptions.ShowNotifyEditReviseOption && _hasContributor;
            tr_NotifyEditRevise.Visible = showNotifyEditReviseOption;
            chk_NotifyEditRevise.Visible = showNotifyEditReviseOption;
            SetCopyZonesButtonVisibility();
            // A missing root-workgroup AutoDeleteDays config is treated as -1, which hides the
            // auto-delete option. A value of 0 or more shows it, provided the review's AutoDelete
            // override allows change.
            ConfigDTO autoDeleteConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AutoDeleteDays");
            int workgroupAutoDeleteDays = (autoDeleteConfig != null) ? autoDeleteConfig.IntParam1 : -1;
            ConfigDTO autoDeleteOverrideConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AutoDelete");
            Boolean showAutoDeleteOption = workgroupAutoDeleteDays >= 0 && autoDeleteOverrideConfig.AllowChange;
            pnl_AutoDelete.Visible = showAutoDeleteOption;
            chk_AutoDelete.Enabled = showAutoDeleteOption;
            var allowProposedChangeConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowProposedChange");
            pnl_AllowProposedChange.Visible = reviewFlowOptions.ShowAllowProposeChangeOption && allowProposedChangeConfig.AllowChange;
            var allowSubReviewConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowSubReviews");
            pnl_AllowSubReview.Visible = reviewFlowOptions.ShowAllowSubReviewOption && allowSubReviewConfig.AllowChange;
            // Controls are filled from stored data only on first load, so on postback the user's
            // posted values are kept for the save handlers.
            if (!IsPostBack)
            {
                txtSave.Value = "N";
                ReviewDTO reviewDto = _bsMgr.ReviewMethods().GetReview(_loginContext, _reviewId);
                SetupTitleNextAndPreviousButton(reviewDto);

                ConfigDTO navigation = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowDownload");
                // The selected tab depends on whether the AllowDownload config allows change: the
                // review tab (index 0) when it does, otherwise the email tab (index 1).
                tab_Action.SelectedItem = navigation.AllowChange ? _tabItems[0] : _tabItems[1];
                RefreshTab();
                GetReviewDetails();
                GetReviewEmailDetails();
                DetermineIfReviewHasReviewZones(_reviewId);
                // The participant list for subteams is bound only on first load and again after
                // subteams are saved. PopulateSubteamTab, which runs on every request, supplies
                // only the subteam data and filtered participants.
                PopulateParticipantForSubteam();
            }
            else
            {
                if (Page.IsPostBack)
                {
                    // Sorting defaults to FullName ascending the first time a postback finds no
                    // stored expression. Both values are written back so later postbacks read
                    // them.
                    _sortExp = (String)ViewState["sortExpression"];
                    _sortDir = (Boolean?)ViewState["descending"] ?? false;
                    if (_sortExp == null)
                    {
                        _sortExp = "FullName";
                        ViewState["sortExpression"] = _sortExp;
                        ViewState["descending"] = _sortDir;
                    }

                }
                // The cast expects ReviewOptions_PreRender to have stored the id on the previous
                // render. Event handlers that run after load read and may change this restored
                // value.
                _linkedReviewId = (int)ViewState[VS_LINKED_REVIEW_ID];
                if (!chk_CompareDocs.Checked)
                {
                    _formLoadMessage = null;
                }
            }
            // These steps run on both first load and postback, so the subteam control and the
            // Previous/Next scripts are set up on every request, using the _participants and
            // _subteams loaded above.
            String nextPage = GetJavascriptNextPage(review);
            PopulateSubteamTab();
            SetupSaveConfirmationMessageForSubTeam(nextPage);
        }

        private void SetCannotProgressToNextPhaseMessageVisibility()
        {
            // In wizard mode the message shows when the workgroup permits review metrics. In other
            // modes it shows when the review already has metrics values, which forces the deferred
            // metrics load.
            CannotProgressToNextPhase.Visible = _mode == Mode.WIZARD ? _bsMgr.ConfigMethods().IsReviewMetricsPermitInWorkgroup(_loginContext, _loginContext.WorkgroupId) : _reviewMetricsValues.Value.Any(); 
        }

        /// <summary>
        /// Only called when an extension entry exists. enableMetrics is set even when the flow
        /// hides the metrics tab, so saving via Next or Previous still calls SaveMetrics.
        /// </summary>
        private void SetupMetricsTab(IReviewOptions reviewFlowOptions)
        {
            enableMetrics = true;
            TabStripCtrl.TabItem metricsTab = new TabStripCtrl.TabItem(TAB_METRICS_OPTION, _TaraWebExtDTO.buttonCaption, null, true, true, _javascript);
            if (reviewFlowOptions.ShowMetricsTab)
            {
                this._tabItems.Add(metricsTab);
            }
        }

        private void SetupTitleNextAndPreviousButton(ReviewDTO review)
        {
            // Edit and phase modes hide Next and relabel Previous, leaving a single way out.
            // Wizard and template modes build the step text from a phase word chosen by whether
            // the flow is multiphase.
            if ((_mode == Mode.EDIT) || (_mode == Mode.PHASE))
            {
                cmd_Previous.Text = Resources.NewReview4WithSubReview.CustomResource2;
                lit_Step.Text = Resources.NewReview4WithSubReview.CustomResource3 + review.Title;
                Li_Next.Visible = false;
                cmd_Next.Visible = false;
            }
            else
            {
                var reviewFlow = _bsMgr.ReviewFlowMethods().GetReviewFlow(review.ReviewFlow);
                String phase = reviewFlow.IsMultiphase ? Resources.NewReview4WithSubReview.CustomResource18 : Resources.NewReview4WithSubReview.CustomResource19;
                lit_Step.Text = _mode == Mode.TEMPLATE ? Resources.NewReview4WithSubReview.CustomResource21 + phase + Resources.NewReview4WithSubReview.CustomResource5 : Resources.NewReview4WithSubReview.CustomResource4 + phase + Resources.NewReview4WithSubReview.CustomResource5;
                cmd_Previous.Text = Resources.NewReview4WithSubReview.CustomResource6;
                Li_Next.Visible = true;
                cmd_Next.Visible = true;
            }
        }

        private void SetupSaveConfirmationMessageForSubTeam(string javascriptNextPage)
        {
            // Previous asks the client to confirm saving before going to the page computed by
            // GetJavascriptNextPage. Next runs the subteam and metrics client checks and cancels
            // the postback when either returns false.
            cmd_Previous.Attributes["onclick"] = "return confirmSaveChangesBeforeGotoPage(this, '" + javascriptNextPage + "')";
            cmd_Next.Attributes["onclick"] = "if (!verifyAndSaveSubteamData() || !verifyReviewMetricsData(this)) {return false;};";
        }

        /// <summary>
        /// The tab is added only when the review's DefaultIndependent config allows change and the
        /// flow shows subteams. The script is assigned before the flow check, so _javascript is
        /// overwritten even when the tab is left out.
        /// </summary>
        private void SetupReviewSubTeamTab(string javamsg2, string javamsg, IReviewOptions reviewFlowOptions)
        {
            if (_defaultIndependentConfig.AllowChange)
            {
                _javascript = "return validateDocLink(this, " + Utils.QuoteForJavascript(javamsg2) + ") && confirmSaveChangesBeforeAction(this, " + Utils.QuoteForJavascript(javamsg) + ");";
                TabStripCtrl.TabItem subteamTab = new TabStripCtrl.TabItem(TAB_SUBTEAMS_OPTION, Resources.NewReview4WithSubReview.Subteams, null, true, true, _javascript);
                if (reviewFlowOptions.ShowSubteamsTab)
                {
                    this._tabItems.Add(subteamTab);
                }
            }
        }

        private void SetupReviewEmailTab(string javamsg2, string javamsg)
        {
            // The email tab's click runs the document-link check first and the save confirmation
            // only if that passes, because the two are joined with &&.
            _javascript = "return validateDocLink(this, " + Utils.QuoteForJavascript(javamsg2) + ") && confirmSaveChangesBeforeAction(this, " + Utils.QuoteForJavascript(javamsg) + ");";
            TabStripCtrl.TabItem emailTab = new TabStripCtrl.TabItem(TAB_EMAIL_OPTION, NewReview4WithSubReview.CustomResource13, null, true, true, _javascript);
            this._tabItems.Add(emailTab);
        }

        private void SetupReviewOptionTab(string javamsg)
        {
            _javascript = "return confirmSaveChangesBeforeAction(this, " + Utils.QuoteForJavascript(javamsg) + ")";
            TabStripCtrl.TabItem reviewTab = new TabStripCtrl.TabItem(TAB_REVIEW_OPTION, NewReview4WithSubReview.CustomResource12, null, true, true, _javascript);
            this._tabItems.Add(reviewTab);
        }

        private void SetupReviewMetricsTab()
        {
            var reviewMetricsTabTitle = Resources.NewReview4WithSubReview.ReviewMetrics;
            // A trailing "*" is added to the tab title when any metrics value is mandatory. The
            // title is only set here, so later changes to mandatory flags show on the next load.
            if (_reviewMetricsValues.Value.Any(x => x.IsMandatory))
            {
                reviewMetricsTabTitle += "*";
            }

            var reviewMetricsTab = new TabStripCtrl.TabItem(TAB_REVIEW_METRICS_OPTION, reviewMetricsTabTitle, null, true, true, _javascript);
            _tabItems.Add(reviewMetricsTab);
        }

        private void SetZonePanelVisibility(DocumentDTO[] docs, IReviewOptions reviewFlowOptions)
        {
            // The zones panel needs the flow's review-zone tab option and at least one document
            // that has a server version of at least "4.2.0" by CompareVersionStrings and one of
            // seven Word format names. An empty document list hides it.
            pnl_Zones.Visible = reviewFlowOptions.ShowReviewZoneTab &&
                docs.Any(doc => Utils.CompareVersionStrings(doc.ServerVersion, "4.2.0") >= 0 &&
                                ((doc.FormatName == "MSWordDocx") || (doc.FormatName == "MSWord") || (doc.FormatName == "MSWordRtf") || (doc.FormatName == "MSWordDocm") || (doc.FormatName == "MSWordDot") || (doc.FormatName == "MSWordDotm") || (doc.FormatName == "MSWordDotx")));
        }

        private void CheckUserIsAuthorWorkgroup()
        {
            // Checks CREATEREVIEW against the user's workgroup role, not against the review. It
            // throws a user exception carrying the subject id in its detail text.
            if (!_bsMgr.AuthorizationMethods().HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "CREATEREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NEW_REVIEW_NO_AUTHORISATION, NewReview4WithSubReview.ExMsg1, NewReview4WithSubReview.ExMsg2 + _loginContext.SubjectId);
            }
        }

        private void CheckUserIsReviewOwner()
        {
            // Called at the start of each Save method, so every write path re-checks ownership
            // even when the page already loaded.
            if (!_bsMgr.AuthorizationMethods().IsReviewOwner(_loginContext, _reviewId, _loginContext.SubjectId))
            {
                throw new TaraUserException(TaraUserExceptionCode.USER_NOT_REVIEW_OWNER, "User Not Review Owner", String.Format("SubjectId:{0}, ReviewId:{1}", _loginContext.SubjectId, _reviewId));
            }
        }

        /// <summary>
        /// This is the page the Previous button's confirmation script goes to. Phase mode returns to
        /// the review and mode given in returnreviewid and returnmode, edit mode to EditReview. The
        /// wizard goes back to document upload for multiphase flows and to participants otherwise.
        /// </summary>
        private String GetJavascriptNextPage(ReviewDTO reviewDto)
        {
            String nextPage;
            if (_mode == Mode.PHASE)
            {
                // The return id and mode come straight from the query string and are URL-encoded
                // because this URL is embedded in client script.
                nextPage = "NewReview5.aspx?reviewid=" + HttpUtility.UrlEncode(Request["returnreviewid"]) + "&mode=" + HttpUtility.UrlEncode(Request["returnmode"]);
            }
            else if (_mode == Mode.EDIT)
            {
                nextPage = "EditReview.aspx?reviewid=" + _reviewId + "&mode=" + WizardMode.ToString(_mode);
            }
            else
            {
                IReviewFlow reviewFlow = _bsMgr.ReviewFlowMethods().GetReviewFlow(reviewDto.ReviewFlow);
                // For example, a multiphase wizard review 7 gives
                // "DocumentUploader.aspx?reviewid=7&mode=" followed by the wizard mode string.
                nextPage = reviewFlow.IsMultiphase ? "DocumentUploader" : "NewReview3AddParticipant";
                nextPage += ".aspx?reviewid=" + _reviewId + "&mode=" + WizardMode.ToString(Mode.WIZARD);
            }
            return nextPage;
        }

        /// <summary>
        /// The copy button starts hidden, and stays hidden when there is no previous phase (-1). It
        /// is shown only when the previous phase has review zones and this review has none, which
        /// takes two edit listings.
        /// </summary>
        private void SetCopyZonesButtonVisibility()
        {
            lnk_Copy.Visible = false;
            int prevReviewId = GetReviewIdForPreviousPhase(_reviewId);
            if (prevReviewId == -1)
                return;
            bool previousReviewHasReviewZones = hasReviewZones(prevReviewId);
            bool currentReviewHasReviewZones = hasReviewZones(_reviewId);
            lnk_Copy.Visible = previousReviewHasReviewZones && !currentReviewHasReviewZones;
        }

        private void RefreshTab()
        {
            // Re-reads the review and flow options on each call, because it also runs from the
            // tab-selected event, not only from PageLoadEvent.
            ReviewDTO reviewDto = _bsMgr.ReviewMethods().GetReview(_loginContext, _reviewId);
            IReviewOptions reviewFlowOptions = _appMgr.GetReviewFlow(reviewDto.ReviewFlow).ReviewOptions;
            lbl_Status.Text = "";
            var tabId = tab_Action.SelectedItem.Id;
            // Exactly one of the four core panels is visible, the one whose id matches the
            // selected tab. The extension panel is toggled separately and only when enableMetrics
            // is set.
            pnl_ReviewOption.Visible = tabId.Equals(TAB_REVIEW_OPTION);
            pnl_EmailOption.Visible = tabId.Equals(TAB_EMAIL_OPTION);
            pnl_SubteamsOption.Visible = tabId.Equals(TAB_SUBTEAMS_OPTION);
            pnl_ReviewMetrics.Visible = tabId.Equals(TAB_REVIEW_METRICS_OPTION);

            if (pnl_ReviewMetrics.Visible)
            {
                // The repeater is bound only when its tab is visible. SaveReviewMetrics iterates
                // Rep_ReviewMetrics.Items, so it sees rows only once this binding has happened.
                PopulateReviewMetrics();
            }
            lnk_Ok.Enabled = true;

            if (_IsSubReview)
            {
                if (tabId.Equals(TAB_REVIEW_OPTION))
                {
                    // The auto-update panel visibility is recomputed only for sub-reviews on the
                    // review tab. In other cases it keeps whatever
                    // SetupAutoUpdateChangesFromMasterAndPanel or the markup set.
                    pnl_AutoUpdateChangesFromMaster.Visible = reviewFlowOptions.ShowAutoUpdateFromMasterOption && _IsSubReview && _autoUpdateChangesConfigDto.AllowOverride;
                }
            }

            if (enableMetrics)
            {
                pnl_Metrics.Visible = tabId.Equals(TAB_METRICS_OPTION); 
            }
        }

        private void GetReviewEmailDetails()
        {
            ReviewDTO reviewDto = _bsMgr.ReviewMethods().GetReview(_loginContext, _reviewId);

            // The whole email panel is disabled when the back end says emails cannot be sent for
            // this review. Values are still loaded below.
            pnl_EmailOption.Enabled = _bsMgr.ConfigMethods().CanSendEmailsForReview(_loginContext, this._reviewId);

            SettingsDTO[] settings = _bsMgr.SystemSettingsMethods().ListEmailOptions(_loginContext, _reviewId);
            int i = 0;
            // All checkboxes and unit lists are reset first so that a setting absent from the
            // stored list shows as off. "Edit content" stays disabled unless an Invitation setting
            // exists.
            chk_Finished.Checked = false;
            chk_Invitation.Checked = false;
            chk_Overdue.Checked = false;
            chk_NotifyEditContent.Checked = false;
            chk_NotifyEditContent.Enabled = false;
            chk_NotifyEditAllocate.Checked = false;
            chk_NotifyEditPublish.Checked = false;
            chk_NotifyEditRevise.Checked = false;
            ddl_DaysOrHours1.SelectedIndex = 0;
            ddl_DaysOrHours2.SelectedIndex = 0;
            ddl_DaysOrHours3.SelectedIndex = 0;
            foreach (SettingsDTO setting in settings)
            {
                // Each stored setting is matched by its StringParam1 type name. Unknown names are
                // ignored.
                if (setting.StringParam1.Equals("Finished"))
                {
                    // Finished Email Notification
                    chk_Finished.Checked = true;
                }
                else if (setting.StringParam1.Equals("Invitation"))
                {
                    // Invitation Email Notification
                    chk_Invitation.Checked = true;
                    // Enabling follows the Invitation setting, so the reviewer-invitation option
                    // can only be changed while invitations are on.
                    chk_NotifyEditContent.Enabled = true;
                }
                else if (setting.StringParam1.Equals("ReviewOverdue"))
                {
                    // Review Overdue Email Notification
                    chk_Overdue.Checked = true;
                }
                else if (setting.StringParam1.Equals("InvitationReviewer"))
                {
                    // Edit/Allocate/Publish/Revise Invitation to Reviewer Email Notification
                    chk_NotifyEditContent.Checked = true;
                }
                else if (setting.StringParam1.Equals("EditAllocate"))
                {
                    // Allocate New Editors/Reviewers Notification
                    chk_NotifyEditAllocate.Checked = true;
                }
                else if (setting.StringParam1.Equals("EditPublish"))
                {
                    // Publish New Editions Email Notification
                    chk_NotifyEditPublish.Checked = true;
                }
                else if (setting.StringParam1.Equals("EditRevise"))
                {
                    // Additional Revision Email Notification
                    chk_NotifyEditRevise.Checked = true;
                }
                else if (setting.StringParam1.Equals("Reminder"))
                {
                    // Reminder Email Notifications
                    if (i == 0)
                    {
                        // Stored reminders are in hours. A nonzero multiple of 24 is shown in
                        // days, otherwise in hours. For example, 48 shows "2" with "day", 30 shows
                        // "30" with "hour", and 0 shows "0" with "hour".
                        if ((setting.IntParam1 != 0) && ((setting.IntParam1 % 24) == 0))
                        {
                            ddl_DaysOrHours1.SelectedValue = "day";
                            _reminders[i].Text = (setting.IntParam1 / 24).ToString();
                        }
                        else
                        {
                            ddl_DaysOrHours1.SelectedValue = "hour";
                            _reminders[i].Text = setting.IntParam1.ToString();
                        }
                    }
                    else if (i == 1)
                    {
                        if ((setting.IntParam1 != 0) && ((setting.IntParam1 % 24) == 0))
                        {
                            ddl_DaysOrHours2.SelectedValue = "day";
                            _reminders[i].Text = (setting.IntParam1 / 24).ToString();
                        }
                        else
                        {
                            ddl_DaysOrHours2.SelectedValue = "hour";
                            _reminders[i].Text = setting.IntParam1.ToString();
                        }
                    }
                    else if (i == 2)
                    {
                        if ((setting.IntParam1 != 0) && ((setting.IntParam1 % 24) == 0))
                        {
                            ddl_DaysOrHours3.SelectedValue = "day";
                            _reminders[i].Text = (setting.IntParam1 / 24).ToString();
                        }
                        else
                        {
                            ddl_DaysOrHours3.SelectedValue = "hour";
                            _reminders[i].Text = setting.IntParam1.ToString();
                        }
                    }

                    // i counts Reminder settings in stored order, so the first three fill the
                    // three boxes. A fourth or later one matches no branch and is not shown.
                    i++;
                }
            }
        }

        private void SaveEmailOptions()
        {
            // Compares the stored settings with the checkboxes. It deletes settings whose box is
            // cleared, updates changed reminders, and afterwards creates settings for checked
            // boxes that had none.
            CheckUserIsReviewOwner();
            SettingsDTO[] settings = _bsMgr.SystemSettingsMethods().ListEmailOptions(_loginContext, _reviewId);
            int i = 0;

            bool foundFinishedEmail = false;
            bool foundInvitation = false;
            bool foundOverdue = false;
            bool foundInvitationReviewer = false;
            bool foundEditAllocate = false;
            bool foundEditPublish = false;
            bool foundEditRevise = false;
            foreach (SettingsDTO dto in settings)
            {
                if (dto.StringParam1.Equals("Finished"))
                {
                    // Finished Email Notification
                    foundFinishedEmail = true;
                    if (!chk_Finished.Checked)
                    {
                        _bsMgr.SystemSettingsMethods().DeleteSettings(_loginContext, dto.ObjectId);
                    }
                }
                else if (dto.StringParam1.Equals("Invitation"))
                {
                    // Invitation Email Notification
                    foundInvitation = true;
                    if (!chk_Invitation.Checked)
                    {
                        _bsMgr.SystemSettingsMethods().DeleteSettings(_loginContext, dto.ObjectId);
                        chk_NotifyEditContent.Enabled = false;
                    }
                }
                else if (dto.StringParam1.Equals("ReviewOverdue"))
                {
                    // Review Overdue Email Notifications
                    foundOverdue = true;
                    if (!chk_Overdue.Checked)
                    {
                        _bsMgr.SystemSettingsMethods().DeleteSettings(_loginContext, dto.ObjectId);
                    }
                }
                else if (dto.StringParam1.Equals("InvitationReviewer"))
                {
                    // Edit/Allocate/Publish/Revise Invitation to Reviewer Email Notification
                    foundInvitationReviewer = true;
                    // The four edit-notification settings are deleted either when unchecked or
                    // when the review has no contributor, because those rows are hidden in that
                    // case.
                    if (!chk_NotifyEditContent.Checked || !_hasContributor)
                    {
                        _bsMgr.SystemSettingsMethods().DeleteSettings(_loginContext, dto.ObjectId);
                    }
                }
                else if (dto.StringParam1.Equals("EditAllocate"))
                {
                    // Allocate New Editors/Reviewers Notification
                    foundEditAllocate = true;
                    if (!chk_NotifyEditAllocate.Checked || !_hasContributor)
                    {
                        _bsMgr.SystemSettingsMethods().DeleteSettings(_loginContext, dto.ObjectId);
                    }
                }
                else if (dto.StringParam1.Equals("EditPublish"))
                {
                    // Publish New Editions Email Notification
                    foundEditPublish = true;
                    if (!chk_NotifyEditPublish.Checked || !_hasContributor)
                    {
                        _bsMgr.SystemSettingsMethods().DeleteSettings(_loginContext, dto.ObjectId);
                    }
                }
                else if (dto.StringParam1.Equals("EditRevise"))
                {
                    // Additional Revision Email Notification
                    foundEditRevise = true;
                    if (!chk_NotifyEditRevise.Checked || !_hasContributor)
                    {
                        _bsMgr.SystemSettingsMethods().DeleteSettings(_loginContext, dto.ObjectId);
                    }
                }
                else if (dto.StringParam1.Equals("Reminder"))
                {
                    // Reminder Email Notifications
                    if (_reminders[i].Text.Trim().Length == 0)
                    {
                        _bsMgr.SystemSettingsMethods().DeleteSettings(_loginContext, dto.ObjectId);
                    }
                    else
                    {
                        // The box holds a number in the unit of its dropdown. int.Parse throws on
                        // non-numeric text, so this relies on the posted value being digits.
                        int days = int.Parse(_reminders[i].Text.Trim());
                        // A zero is always stored and shown as hours, so "0 days" becomes "0" with
                        // "hour".
                        if ((i == 0) && (days == 0))
                        {
                            ddl_DaysOrHours1.SelectedValue = "hour";
                        }
                        if ((i == 1) && (days == 0))
                        {
                            ddl_DaysOrHours2.SelectedValue = "hour";
                        }
                        if ((i == 2) && (days == 0))
                        {
                            ddl_DaysOrHours3.SelectedValue = "hour";
                        }
                        // With "day" selected the value is converted to hours, for example "2"
                        // becomes 48. With "hour" selected and a nonzero multiple of 24, for
                        // example "48", the box is rewritten to "2" with "day" while 48 hours is
                        // kept for storage.
                        if ((i == 0) && (ddl_DaysOrHours1.SelectedValue == "day"))
                        {
                            days *= 24;
                        }
                        else if ((i == 0) && (days != 0) && ((days % 24) == 0) )
                        {
                            _reminders[i].Text = (days / 24).ToString();
                            ddl_DaysOrHours1.SelectedValue = "day";
                        }
                        if ((i == 1) && (ddl_DaysOrHours2.SelectedValue == "day"))
                        {
                            days *= 24;
                        }
                        else if ((i == 1) && (days != 0) && ((days % 24) == 0))
                        {
                            _reminders[i].Text = (days / 24).ToString();
                            ddl_DaysOrHours2.SelectedValue = "day";
                        }
                        if ((i == 2) && (ddl_DaysOrHours3.SelectedValue == "day"))
                        {
                            days *= 24;
                        }
                        else if ((i == 2) && (days != 0) && ((days % 24) == 0))
                        {
                            _reminders[i].Text = (days / 24).ToString();
                            ddl_DaysOrHours3.SelectedValue = "day";
                        }
                        // The stored setting is rewritten only when the hour count changed.
                        // IntParam2 is reset to 0 whenever that happens.
                        if (days != dto.IntParam1)
                        {
                            dto.IntParam1 = days;
                            dto.IntParam2 = 0;
                            _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, dto);
                        }
                    }
                    i++;
                }

            }
            // Types that had no stored setting are created only when their box is checked.
            // Creating an Invitation setting also enables the "edit content" checkbox again.
            if (!foundFinishedEmail && chk_Finished.Checked)
            {
                SettingsDTO newSetting = MakeNewSettings("Finished");
                _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, newSetting);
            }
            if (!foundInvitation && chk_Invitation.Checked)
            {
                SettingsDTO newSetting = MakeNewSettings("Invitation");
                _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, newSetting);
                chk_NotifyEditContent.Enabled = true;
            }
            if (!foundOverdue && chk_Overdue.Checked)
            {
                SettingsDTO newSetting = MakeNewSettings("ReviewOverdue");
                _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, newSetting);
            }
            if (!foundInvitationReviewer && chk_NotifyEditContent.Checked)
            {
                SettingsDTO newSetting = MakeNewSettings("InvitationReviewer");
                _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, newSetting);
            }
            if (!foundEditAllocate && chk_NotifyEditAllocate.Checked)
            {
                SettingsDTO newSetting = MakeNewSettings("EditAllocate");
                _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, newSetting);
            }
            if (!foundEditPublish && chk_NotifyEditPublish.Checked)
            {
                SettingsDTO newSetting = MakeNewSettings("EditPublish");
                _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, newSetting);
            }
            if (!foundEditRevise && chk_NotifyEditRevise.Checked)
            {
                SettingsDTO newSetting = MakeNewSettings("EditRevise");
                _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, newSetting);
            }
            // Boxes past the number of stored reminders become new Reminder settings, using the
            // same day/hour conversion as above. For example, with one stored reminder, boxes 2
            // and 3 are created here when not empty.
            while (i < 3)
            {
                if (_reminders[i].Text.Trim().Length != 0)
                {
                    int days = int.Parse(_reminders[i].Text.Trim());
                    if ((i == 0) && (days == 0))
                    {
                        ddl_DaysOrHours1.SelectedValue = "hour";
                    }
                    if ((i == 1) && (days == 0))
                    {
                        ddl_DaysOrHours2.SelectedValue = "hour";
                    }
                    if ((i == 2) && (days == 0))
                    {
                        ddl_DaysOrHours3.SelectedValue = "hour";
                    }
                    if ((i == 0) && (ddl_DaysOrHours1.SelectedValue == "day"))
                    {
                        days *= 24;
                    }
                    else if ((i == 0) && (days != 0) && ((days % 24) == 0))
                    {
                        _reminders[i].Text = (days / 24).ToString();
                        ddl_DaysOrHours1.SelectedValue = "day";
                    }
                    if ((i == 1) && (ddl_DaysOrHours2.SelectedValue == "day"))
                    {
                        days *= 24;
                    }
                    else if ((i == 1) && (days != 0) && ((days % 24) == 0))
                    {
                        _reminders[i].Text = (days / 24).ToString();
                        ddl_DaysOrHours2.SelectedValue = "day";
                    }
                    if ((i == 2) && (ddl_DaysOrHours3.SelectedValue == "day"))
                    {
                        days *= 24;
                    }
                    else if ((i == 2) && (days != 0) && ((days % 24) == 0))
                    {
                        _reminders[i].Text = (days / 24).ToString();
                        ddl_DaysOrHours3.SelectedValue = "day";
                    }
                    SettingsDTO newSetting = MakeNewSettings("Reminder");
                    newSetting.IntParam1 = days;
                    _bsMgr.SystemSettingsMethods().SaveSettings(_loginContext, newSetting);
                }
                i++;
            }
        }

        /// <summary>
        /// Builds an unsaved email-option setting tied to this review. Callers set IntParam1 for
        /// reminders, and SaveSettings stores it.
        /// </summary>
        private SettingsDTO MakeNewSettings(String emailType)
        {
            SettingsDTO newSetting = new SettingsDTO();
            newSetting.RefObjectType = "Review";
            newSetting.RefObjectId = _reviewId;
            newSetting.EntryName = "EmailOptions";
            newSetting.StringParam1 = emailType;
            return newSetting;
        }

        private void GetReviewDetails()
        {
            /** Review Options Tab **/
            int parentReviewId = 0;
            // For sub-reviews, parentReviewId becomes the review's SubReviewParentId and is used
            // as a fallback for several config lookups below. Otherwise it stays 0.
            var review = _bsMgr.ReviewMethods().GetReview(_loginContext, _reviewId);
            if (_IsSubReview)
            {
                parentReviewId = review.SubReviewParentId;
            }
            // Both session flags start true and are cleared when their section is hidden.
            // SaveOptions reads them to decide whether to save the offline and transfer settings
            // even when the controls are not visible.
            Session["b_Offline"] = true;
            Session["b_TransferComments"] = true;
            IReviewFlow reviewFlow = _bsMgr.ReviewFlowMethods().GetReviewFlow(review.ReviewFlow);
            IReviewOptions reviewFlowOptions = _appMgr.GetReviewFlow(review.ReviewFlow).ReviewOptions;
            // Multiphase reviews outside the wizard hide the download/offline block entirely and
            // mark it as not to be saved.
            if (reviewFlow.IsMultiphase && _mode != Mode.WIZARD)
            {
                div_Offline.Visible = false;
                Session["b_Offline"] = false;
            }
            else
            {
                ConfigDTO allowDownloadConfigDTO;
                ConfigDTO allowOfflineConfigDTO;
                if(_IsSubReview)
                {
                    // A sub-review uses its own single AllowDownload/AllowOffline entry when one
                    // exists (?? falls through only on null), otherwise the parent review's
                    // resolved configuration.
                    allowDownloadConfigDTO =
                        _bsMgr.ConfigMethods().GetSingleConfiguration(_loginContext, ObjectType.REVIEW.ToString(), _reviewId, "AllowDownload") ??
                        _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, parentReviewId, "AllowDownload");
                    allowOfflineConfigDTO =
                        _bsMgr.ConfigMethods().GetSingleConfiguration(_loginContext, ObjectType.REVIEW.ToString(), _reviewId, "AllowOffline", false) ??
                        _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, parentReviewId, "AllowOffline");
                }
                else
                {
                         allowDownloadConfigDTO = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowDownload");
                         allowOfflineConfigDTO = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowOffline");
                }
                chk_Download.Checked = allowDownloadConfigDTO.IsIntParam1True;
                chk_Offline.Checked = allowOfflineConfigDTO.IsIntParam1True;
                tr_Offline.Visible = reviewFlowOptions.ShowAllowOfflineOption;
                // When download cannot be changed the whole block is hidden. When only offline
                // cannot be changed, the title changes and the offline row is hidden.
                if (!allowDownloadConfigDTO.AllowChange)
                {
                    div_Offline.Visible = false;
                    Session["b_Offline"] = false;
                }
                else if (allowOfflineConfigDTO.AllowChange)
                {
                    lbl_Title2.Text = Resources.NewReview4WithSubReview.CustomResource15;
                }
                else
                {
                    lbl_Title2.Text = Resources.NewReview4WithSubReview.CustomResource16;
                    tr_Offline.Visible = false;
                }
            }
            // The independent option needs the flow option, a non-multiphase flow or wizard mode,
            // and a changeable DefaultIndependent config.
            pnl_Independent.Visible = reviewFlowOptions.ShowIndependentReviewOption && (!reviewFlow.IsMultiphase || (_mode == Mode.WIZARD)) && _defaultIndependentConfig.AllowChange;
            chk_Independent.Checked = review.Independent;
            // Comparison linking is offered only for top-level reviews (ParentReviewId -1 and no
            // sub-review parent), and never in template mode or for template-type reviews.
            bool showComparisonLinkReviewOption = reviewFlowOptions.ShowComparisonLinkReviewOption && (review.ParentReviewId == -1 && review.SubReviewParentId == 0);
            pnl_Comparison.Visible = _mode != Mode.TEMPLATE && review.ReviewType != "Template" && showComparisonLinkReviewOption            ;
            if (review.ParentReviewId == -1)
            {
                // The stored auto-link decides the initial state: the review's own id means
                // "compare documents", another nonzero id shows that review as linked, and 0 means
                // no link.
                _linkedReviewId = _bsMgr.ReviewMethods().GetAutoLink(_loginContext, _reviewId);
                if (_linkedReviewId == _reviewId)
                {
                    chk_CompareDocs.Checked = true;
                    txtCompareDoc.Value = "true";
                    txtOriginalLink.Value = "false";
                }
                else if (_linkedReviewId != 0)
                {
                    // GetLinkedReviewTitle returns an empty string when the linked review cannot
                    // be read, so the row is still shown, just without a title.
                    lit_PreviousReview.Text = GetLinkedReviewTitle(_loginContext, _linkedReviewId, _bsMgr);
                    txtSelectedReview.Value = _linkedReviewId.ToString();
                    txtCompareDoc.Value = "false";
                    txtOriginalLink.Value = "true";
                    txtNewLink.Value = "true";
                    tr_Linked.Visible = true;
                    tr_Link.Visible = false;
                }
                else
                {
                    txtOriginalLink.Value = "false";
                    txtCompareDoc.Value = "false";
                }
            }
            // The three transfer-related controls are read from config only when the section is
            // shown. Otherwise they keep their markup defaults.
            bool showTransferComment = GetShowTransferComment(reviewFlow, review);
            pnl_TransferComments.Visible = showTransferComment;
            Session["b_TransferComments"] = showTransferComment;
            if (showTransferComment)
            {
                SetupProgressCompleteCheckbox();
                SetupProgressEndDateCheckbox();
                SetupTransferCommentRadioButton();
            }
            ConfigDTO autoDeleteOverrideConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AutoDelete");
            // The checkbox is the inverse of the stored flag: IntParam1 true shows unchecked.
            // SaveAutoDeleteConfig writes 0 for checked and 1 for unchecked to match.
            chk_AutoDelete.Checked = !autoDeleteOverrideConfig.IsIntParam1True;
            // Auto-delete is offered only for reviews without a parent, whatever PageLoadEvent
            // decided.
            if (review.ParentReviewId != -1)
            {
                this.pnl_AutoDelete.Visible = false;
            }

            SetupMandatoryCategorizationCheckboxAndPanel(parentReviewId, reviewFlowOptions);
            SetupAllowProposedChangeCheckbox(parentReviewId);
            var allowSubReviewConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowSubReviews");
            chk_AllowSubReview.Checked = allowSubReviewConfig.IsIntParam1True;
            SetupDelegationCheckboxAndPanel();
            SetupAutoUpdateChangesFromMasterAndPanel(review);

            if (_IsSubReview)
            {
                // Sub-reviews copy the parent's CommentCategory text into their own config and
                // save it, so each load of the review tab writes this config.
                ConfigDTO commentCategory = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, parentReviewId, "CommentCategory");
                ConfigDTO commentCategoryOverride = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "CommentCategory");
                commentCategoryOverride.TextParam1 = commentCategory.TextParam1;
                _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, commentCategoryOverride);
            }
        }

        private void SetupAutoUpdateChangesFromMasterAndPanel(ReviewDTO reviewDto)
        {
            if (_IsSubReview && _autoUpdateChangesConfigDto.AllowOverride)
            {
                chk_AutoUpdateChanges.Checked = _autoUpdateChangesConfigDto.IsIntParam1True;
                // The checkbox is editable only while the review status is "N" or "H". Otherwise
                // it shows the stored value read-only.
                chk_AutoUpdateChanges.Enabled = reviewDto.Status == "N" || reviewDto.Status == "H";
            }
            else
            {
                pnl_AutoUpdateChangesFromMaster.Visible = false;
            }
        }

        private void SetupDelegationCheckboxAndPanel()
        {
            // Delegation shows only when licensed. The box defaults to checked and is cleared when
            // the DisallowDelegate configuration permits, matching the inverted value
            // SaveDisallowDelegateSetting writes.
            if (_bsMgr.LicenseFilesMethods().IsSimpleDelegationFeatureLicensedForCurrentUser(_loginContext))
            {
                pnl_Delegation.Visible = true;
                chk_AllowDelegate.Checked = true;
                Boolean disallowDelegateOverride = _bsMgr.ConfigMethods().IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "DisallowDelegate");
                if (disallowDelegateOverride)
                {
                    chk_AllowDelegate.Checked = false;
                }
            }
            else
            {
                pnl_Delegation.Visible = false;
            }
        }

        private void SetupAllowProposedChangeCheckbox(int parentReviewId)
        {
            ConfigDTO allowProposedChangeConfig;
            if (_IsSubReview)
            {
                // A sub-review uses its own single entry when present, otherwise the parent's
                // configuration, as for download and offline.
                allowProposedChangeConfig = 
                    _bsMgr.ConfigMethods().GetSingleConfiguration(_loginContext, ObjectType.REVIEW.ToString(), _reviewId, "AllowProposedChange") ??
                    _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, parentReviewId, "AllowProposedChange");
            }
            else
            {
                allowProposedChangeConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowProposedChange");
            }
            chk_AllowProposedChange.Checked = allowProposedChangeConfig.IsIntParam1True;
        }

        private void SetupMandatoryCategorizationCheckboxAndPanel(int parentReviewId, IReviewOptions reviewOptionsFlow)
        {
            ConfigDTO mandatoryCategorizationConfig;
            if (_IsSubReview)
            {
                mandatoryCategorizationConfig =
                    _bsMgr.ConfigMethods().GetSingleConfiguration(_loginContext, ObjectType.REVIEW.ToString(), _reviewId, "MandatoryCategorization") ??
                    _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, parentReviewId, "MandatoryCategorization");
            }
            else
            {
                mandatoryCategorizationConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "MandatoryCategorization");
            }
            // A missing config leaves the box unchecked and enabled, and the panel's visibility
            // then depends only on the flow option.
            chk_MandatoryCategorization.Checked = mandatoryCategorizationConfig?.IsIntParam1True ?? false;
            chk_MandatoryCategorization.Enabled = mandatoryCategorizationConfig?.AllowChange ?? true;
            pnl_MandatoryCategorization.Visible = reviewOptionsFlow.ShowMandatoryCategorizationOption && (mandatoryCategorizationConfig?.AllowChange ?? true);
        }

        private void SetupTransferCommentRadioButton()
        {
            ConfigDTO dto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "TransferComments");
            // With no stored config, "none" is selected and the buttons keep their enabled state.
            // Stored values map 0 to none, 1 to accepted and 2 to all. Any other value selects
            // none of the three.
            if (dto == null)
            {
                rdo_TransferNone.Checked = true;
                rdo_TransferAccepted.Checked = false;
                rdo_TransferAll.Checked = false;
            }
            else
            {
                rdo_TransferNone.Checked = dto.IntParam1 == 0;
                rdo_TransferAccepted.Checked = dto.IntParam1 == 1;
                rdo_TransferAll.Checked = dto.IntParam1 == 2;
                rdo_TransferNone.Enabled = dto.AllowChange;
                rdo_TransferAccepted.Enabled = dto.AllowChange;
                rdo_TransferAll.Enabled = dto.AllowChange;
            }
        }

        private void SetupProgressEndDateCheckbox()
        {
            ConfigDTO dto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AutoProgressDueDate");
            if (dto != null)
            {
                chk_ProgressEndDate.Checked = dto.IsIntParam1True;
                chk_ProgressEndDate.Enabled = dto.AllowChange;
            }
        }

        private void SetupProgressCompleteCheckbox()
        {
            ConfigDTO dto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AutoProgressReviewersComplete");
            if (dto != null)
            {
                chk_ProgressComplete.Checked = dto.IsIntParam1True;
                chk_ProgressComplete.Enabled = dto.AllowChange;
            }
        }

        private bool GetShowTransferComment(IReviewFlow reviewFlow, ReviewDTO reviewDto)
        {
            bool showTransferComment;
            // Multiphase flows show the transfer section only in the wizard. A phase review shows
            // it unless it is the last child in its parent's list, for example children [21, 22,
            // 23] show it for 21 and 22 but not for 23. Top-level single-phase reviews never show
            // it.
            if (reviewFlow.IsMultiphase)
            {
                showTransferComment = (_mode == Mode.WIZARD);
            }
            else if (reviewDto.ParentReviewId != -1)
            {
                ReviewDTO[] children = WebUtils.ListChildReviews(_bsMgr, _loginContext, reviewDto.ParentReviewId);
                showTransferComment = (children[children.Length - 1].ObjectId != _reviewId);
            }
            else
            {
                showTransferComment = false;
            }
            return showTransferComment;
        }

        /// <summary>
        /// Only TaraUserException is caught, and a null review also leaves the result empty. Other
        /// exceptions propagate.
        /// </summary>
        internal String GetLinkedReviewTitle(LoginContext loginContext, int linkedReviewId, BSInterface.BSInterface bsMgr)
        {
            String linkedReviewTitle = String.Empty;
            try
            {
                var review = bsMgr.ReviewMethods().GetReview(loginContext, linkedReviewId);
                if (review != null)
                {
                    linkedReviewTitle = review.Title;
                }
            }
            catch (TaraUserException)
            {
            }
            return linkedReviewTitle;
        }

        private void SaveOptions()
        {
            CheckUserIsReviewOwner();
            ReviewDTO reviewDto = _bsMgr.ReviewMethods().GetReview(_loginContext, _reviewId);
            // The auto-link is saved only for top-level reviews, the same condition under which
            // GetReviewDetails loads it.
            if (reviewDto.ParentReviewId == -1)
            {
                SaveAutoLink();
            }
            // The session flag lets these settings be saved from other tabs or from Next/Previous,
            // when the review tab's controls are not rendered visible. The cast expects
            // GetReviewDetails to have set the flag earlier in the session.
            if (div_Offline.Visible || (Boolean)Session["b_Offline"])
            {
                SaveAllowDownloadConfig();
                SaveAllowOfflineConfig();
            }
            if (pnl_TransferComments.Visible || (Boolean)Session["b_TransferComments"])
            {
                SaveTransformCommentConfig();
                SaveAutoProgressReviewersCompleteConfig();
                SaveAutoProgressDueDateConfig();
            }
            // Independent is stored on the review record itself rather than in config, so it is
            // saved through SaveReview with the freshly read DTO.
            reviewDto.Independent = chk_Independent.Checked;
            _bsMgr.ReviewMethods().SaveReview(_loginContext, reviewDto);

            SaveAutoDeleteConfig();
            SaveAllowProposedChangeConfig();
            SaveAllowSubReviewConfig();
            SaveDisallowDelegateSetting();
            SaveMandatoryCategorizationConfig();
            SaveAutoUpdateChangesConfig();
        }

        private void SaveAutoUpdateChangesConfig()
        {
            // Uses the config loaded in PageLoadEvent, which is fetched again each request. The
            // write is skipped when the config does not allow change.
            if (!_autoUpdateChangesConfigDto.AllowChange)
                return;
            _autoUpdateChangesConfigDto.IntParam1 = chk_AutoUpdateChanges.Checked ? 1 : 0;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, _autoUpdateChangesConfigDto);
        }

        private void SaveMandatoryCategorizationConfig()
        {
            // With no stored entry a new override is built, with AllowOverride set, for this
            // review. The write still depends on that DTO's AllowChange.
            ConfigDTO mandatoryCategorizationOverride =
                _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "MandatoryCategorization") ??
                new ConfigDTO
                {
                    AllowOverride = true,
                    EntryName = "MandatoryCategorization",
                    RefObjectType = ObjectType.REVIEW.ToString(),
                    RefObjectId = _reviewId
                };

            if (!mandatoryCategorizationOverride.AllowChange)
                return;

            mandatoryCategorizationOverride.IntParam1 = chk_MandatoryCategorization.Checked ? 1 : 0;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, mandatoryCategorizationOverride);
        }

        private void SaveDisallowDelegateSetting()
        {
            // Unlicensed users never write the setting, matching the hidden panel. With a license,
            // the inverted value is written: a checked "allow" box stores 0 and an unchecked one
            // stores 1.
            if (!_bsMgr.LicenseFilesMethods().IsSimpleDelegationFeatureLicensedForCurrentUser(_loginContext))
                return;

            ConfigDTO delegationOverride = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "DisallowDelegate");
            if (delegationOverride == null)
            {
                delegationOverride = new ConfigDTO
                {
                    RefObjectType = ObjectType.REVIEW.ToString(),
                    RefObjectId = _reviewId,
                    EntryName = "DisallowDelegate"
                };
            }
            delegationOverride.IntParam1 = chk_AllowDelegate.Checked ? 0 : 1;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, delegationOverride);
        }

        private void SaveAllowSubReviewConfig()
        {
            ConfigDTO allowSubReviewOverride = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowSubReviews");
            if (!allowSubReviewOverride.AllowChange)
                return;

            allowSubReviewOverride.IntParam1 = chk_AllowSubReview.Checked ? 1 : 0;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, allowSubReviewOverride);
        }

        private void SaveAllowProposedChangeConfig()
        {
            ConfigDTO allowProposedChangeOverride = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowProposedChange");
            if (!allowProposedChangeOverride.AllowChange)
                return;

            allowProposedChangeOverride.IntParam1 = chk_AllowProposedChange.Checked ? 1 : 0;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, allowProposedChangeOverride);
        }

        private void SaveAutoDeleteConfig()
        {
            ConfigDTO autoDeleteConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AutoDeleteDays");
            ConfigDTO autoDeleteOverrideConfig = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AutoDelete");
            // Writes nothing when the root AutoDeleteDays config is missing or negative, or when
            // the review cannot change it. These are the same conditions that hide the option in
            // PageLoadEvent.
            if (autoDeleteConfig == null || autoDeleteConfig.IntParam1 < 0 || !autoDeleteOverrideConfig.AllowChange)
                return;

            autoDeleteOverrideConfig.IntParam1 = chk_AutoDelete.Checked ? 0 : 1;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, autoDeleteOverrideConfig);
        }

        private void SaveAutoProgressDueDateConfig()
        {
            ConfigDTO dto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AutoProgressDueDate");
            // A missing config is replaced by a new changeable override for this review, so the
            // first save creates the entry. The same pattern is used for the reviewers-complete
            // and transfer settings.
            if (dto == null) {
                dto = new ConfigDTO { AllowOverride = true, EntryName = "AutoProgressDueDate", RefObjectId = _reviewId, RefObjectType = ObjectType.REVIEW.ToString() };
            }
            if (!dto.AllowChange)
                return;
            dto.IntParam1 = chk_ProgressEndDate.Checked ? 1 : 0;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, dto);
        }

        private void SaveAutoProgressReviewersCompleteConfig()
        {
            ConfigDTO dto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AutoProgressReviewersComplete");
            if (dto == null) {
                dto = new ConfigDTO { AllowOverride = true, EntryName = "AutoProgressReviewersComplete", RefObjectId = _reviewId, RefObjectType = ObjectType.REVIEW.ToString() };
            } 
            if (!dto.AllowChange)
                return;
            dto.IntParam1 = chk_ProgressComplete.Checked ? 1 : 0;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, dto);
        }

        private void SaveTransformCommentConfig()
        {
            ConfigDTO dto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "TransferComments");
            int selectedValue;
            // Any state other than none or accepted is saved as 2, so an all-unchecked group is
            // stored as "all".
            if (rdo_TransferNone.Checked)
            {
                selectedValue = 0;
            }
            else if (rdo_TransferAccepted.Checked)
            {
                selectedValue = 1;
            }
            else
            {
                selectedValue = 2;
            }
            if (dto == null)
            {
                dto = new ConfigDTO { AllowOverride = true, RefObjectId = _reviewId, RefObjectType = ObjectType.REVIEW.ToString(), EntryName = "TransferComments" };
            }
            if (!dto.AllowChange)
                return;
            dto.IntParam1 = selectedValue;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, dto);
        }

        private void SaveAllowOfflineConfig()
        {
            ConfigDTO dto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowOffline");
            // Unlike the transfer settings, a missing download or offline config is not created.
            // The checkbox value is dropped.
            if (dto == null || !dto.AllowChange)
                return;
            dto.IntParam1 = chk_Offline.Checked ? 1 : 0;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, dto);
        }

        private void SaveAllowDownloadConfig()
        {
            ConfigDTO dto = _bsMgr.ConfigMethods().GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "AllowDownload");
            if (dto == null || !dto.AllowChange)
                return;
            dto.IntParam1 = chk_Download.Checked ? 1 : 0;
            _bsMgr.ConfigMethods().SetSingleConfiguration(_loginContext, dto);
        }

        private void SaveAutoLink()
        {
            // The back end is called to save only when the link differs from the stored one.
            int currentLink = _bsMgr.ReviewMethods().GetAutoLink(_loginContext, _reviewId);
            if (currentLink == _linkedReviewId)
                return;
            _bsMgr.ReviewMethods().SaveAutoLink(_loginContext, _reviewId, _linkedReviewId);
        }

        protected void lnk_Unlink_Click(Object sender, EventArgs e)
        {
            // Clearing the link and re-enabling compare-documents also updates the hidden flags.
            // _linkedReviewId reaches ViewState in PreRender.
            _linkedReviewId = 0;
            txtSelectedReview.Value = "0";
            txtNewLink.Value = "false";
            tr_Link.Visible = true;
            tr_Linked.Visible = false;
            chk_CompareDocs.Enabled = true;
        }

        protected void lnk_Link_Click(Object sender, EventArgs e)
        {
            // While compare-documents is checked, a message is shown instead of opening the review
            // list, because the two modes are exclusive.
            if (chk_CompareDocs.Checked)
            {
                _formLoadMessage = Resources.NewReview4WithSubReview.CustomResource8;
            }
            else
            {
                // Opens the selection list with no review picked ("0") and txtNewLink "true".
                // tab_Action_Click treats that pair as an unfinished link and forces the review
                // tab.
                txtSelectedReview.Value = "0";
                tr_Link.Visible = false;
                txtNewLink.Value = "true";
                tr_SelectLink.Visible = true;
                tr_CompareDocs.Visible = false;
                ListTheReviews();
            }
        }

        private void grd_PreviousReviews_ItemCommand(Object source, DataGridCommandEventArgs e)
        {
            // CommandArgument carries the chosen review id as a string and the first cell its
            // displayed title. Picking a link disables and clears compare-documents.
            _linkedReviewId = Int32.Parse((String)e.CommandArgument);
            txtSelectedReview.Value = _linkedReviewId.ToString();
            lit_PreviousReview.Text = e.Item.Cells[0].Text;
            tr_Linked.Visible = true;
            tr_SelectLink.Visible = false;
            tr_CompareDocs.Visible = true;
            chk_CompareDocs.Checked = false;
            chk_CompareDocs.Enabled = false;
        }

        protected void lnk_CancelLink_Click(Object sender, EventArgs e)
        {
            tr_SelectLink.Visible = false;
            txtSelectedReview.Value = "0";
            txtNewLink.Value = "false";
            tr_Link.Visible = true;
            tr_CompareDocs.Visible = true;
        }

        protected void chk_CompareDocs_CheckedChanged(Object sender, EventArgs e)
        {
            // When CheckCompareDoc rejects the change it has already unchecked the box, so the
            // link button state is left as it was.
            if (!CheckCompareDoc())
            {
                return; 
            }
            lnk_Link.Enabled = !chk_CompareDocs.Checked;
        }

        protected Boolean CheckCompareDoc()
        {
            // Checking compare-documents while a review is linked is undone with a message and
            // returns false. Otherwise checking it sets _linkedReviewId to the review's own id,
            // the value GetReviewDetails reads as compare mode. Unchecking clears the link only
            // while no linked review is shown.
            if (chk_CompareDocs.Checked)
            {
                if (tr_Linked.Visible)
                {
                    chk_CompareDocs.Checked = false;
                    _formLoadMessage = Resources.NewReview4WithSubReview.CustomResource9;
                    return false;
                }
                else
                {
                    _linkedReviewId = _reviewId;
                }
            }
            else
            {
                if (tr_Link.Visible)
                {
                    _linkedReviewId = 0;
                }
            }
            return true;
        }

        private void ListTheReviews()
        {
            ListReviewDTO listDto = new ListReviewDTO();
            // Lists top-level reviews of type "Review" in the user's workgroup, sorted by SortBy 2
            // descending. Status codes come from the filter checkboxes, and with none checked the
            // status array is empty.
            listDto.ParentReviewId = -1;
            listDto.ReviewType = "Review";
            listDto.WorkgroupId = _loginContext.WorkgroupId;
            listDto.IncludeOwnerDto = true;
            listDto.SortBy = 2;
            listDto.SortDescending = true;
            List<String> statelist = new List<String>();
            if (chk_InProgress.Checked)
            {
                statelist.Add("P");
                statelist.Add("O");
            }
            if (chk_Closed.Checked)
            {
                statelist.Add("C");
            }
            if (chk_Completed.Checked)
            {
                statelist.Add("T");
            }
            listDto.Status = statelist.ToArray();
            // Without "owned by others" the list is restricted to reviews owned by the current
            // user.
            if (!chk_OwnedByOthers.Checked)
            {
                listDto.OwnerId = _loginContext.SubjectId;
            }
            ReviewDTO[] rdtos = _bsMgr.ReviewMethods().ListReviews(_loginContext, listDto);
            ArrayList list = new ArrayList();
            // Sub-reviews and the review being edited are dropped. With "owned by others", a
            // workgroup monitor sees every other review, while anyone else gets rows only when the
            // current user is in _participants, the participant list of the review being edited,
            // so that test is the same for every row.
            foreach (ReviewDTO review in rdtos.Where(review => review.SubReviewParentId == 0))
            {
                if (chk_OwnedByOthers.Checked)
                {
                    if (_bsMgr.AuthorizationMethods().IsWorkgroupMonitor(_loginContext)) 
                    {
                        if (review.ObjectId != _reviewId)
                        {
                            list.Add(review);
                        }
                    }
                    else
                    {
                        if (_participants.Any(participant => participant.SubjectId == _loginContext.SubjectId && review.ObjectId != _reviewId))
                        {
                            list.Add(review);
                        }
                    }
                }
                else
                {
                    if (review.ObjectId != _reviewId)
                    {
                        list.Add(review);
                    }
                }
            }
            grd_PreviousReviews.DataSource = MakeWrapperDataSource(list, typeof(ReviewDTOWrapper));                                             
            grd_PreviousReviews.DataBind();
            // The owner column is found by comparing its header with the local resource text and
            // is shown only with "owned by others".
            foreach (DataGridColumn item in grd_PreviousReviews.Columns)
            {
                if (item.HeaderText == this.GetLocalResourceObject("grd_PreviousReviews_OwnerResource1.HeaderText")?.ToString())
                {
                    item.Visible = chk_OwnedByOthers.Checked ? true : false;
                }
            }
        }

        protected void ReviewOptions_PreRender(Object sender, EventArgs e)
        {
            // Runs after all event handlers, so the id saved reflects any change they made,
            // including the reset to 0 in catch blocks.
            ViewState[VS_LINKED_REVIEW_ID] = _linkedReviewId;
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Handlers are attached before base.OnInit, so they are in place before the page's
            // later events fire.
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.tab_Action.TabSelected += new TabStripCtrl.TabSelectedEventHandler(this.tab_Action_TabSelected);
            this.tab_Action.Click += new TabStripCtrl.ClickEventHandler(this.tab_Action_Click);
            this.grd_PreviousReviews.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grd_PreviousReviews_ItemCommand);
            this.PreRender += new EventHandler(this.ReviewOptions_PreRender);
        }
        private void SaveMetrics()
        {
            // check if review owner
            CheckUserIsReviewOwner();

            // get User control and save values.
            ITaraWebExtensionControlSet cs = (ITaraWebExtensionControlSet)Page.FindControl("TaraWebExtensionControl1");
            cs.SaveValues(null);
        }

        private void tab_Action_TabSelected(object sender, TabStripCtrl.TabItem e)
        {
            // Panels are switched to the new tab first. With txtSave "U", the tab being left is
            // refilled from stored data. The two metrics tabs have nothing to reload.
            RefreshTab();
            if (txtSave.Value != "U")
                return;
            switch (tab_Action.PreviousSelectedItem.Id)
            {
                case TAB_REVIEW_OPTION:
                    GetReviewDetails();
                    break;
                case TAB_EMAIL_OPTION:
                    GetReviewEmailDetails();
                    break;
                case TAB_SUBTEAMS_OPTION:
                    PopulateSubteamTab();
                    break;
                case TAB_METRICS_OPTION:
                    break;
                case TAB_REVIEW_METRICS_OPTION:
                    break;
            }
        }

        private void tab_Action_Click(String sender, System.Web.UI.WebControls.LinkButton e)
        {
            try
            {
                if (Page.IsPostBack)
                {
                    // A link selection that was opened but not completed blocks leaving the review
                    // tab: the review tab is forced back and other panels hidden.
                    if ((txtSelectedReview.Value == "0") && (txtNewLink.Value == "true"))
                    {
                        tab_Action.SelectedItem = _tabItems[0];
                        pnl_EmailOption.Visible = false;
                        pnl_ReviewOption.Visible = true;
                        pnl_Metrics.Visible = false;
                        return;
                    }
                }
                // With txtSave "T", the tab being left (sender is its id) is saved. Review options
                // save only if CheckCompareDoc accepts the link state, and the status text names
                // the previous tab.
                if (txtSave.Value == "T")
                {
                    switch (sender)
                    {
                        case TAB_REVIEW_OPTION:
                            if (CheckCompareDoc())
                            {
                                SaveOptions();
                                GetReviewDetails();
                                txtSave.Value = "S";
                                lbl_Status.Text = tab_Action.PreviousSelectedItem.Text + Resources.NewReview4WithSubReview.CustomResource10;
                            }
                            break;
                        case TAB_EMAIL_OPTION:
                            SaveEmailOptions();
                            txtSave.Value = "S";
                            lbl_Status.Text = tab_Action.PreviousSelectedItem.Text + Resources.NewReview4WithSubReview.CustomResource10;
                            break;
                        case TAB_SUBTEAMS_OPTION:
                            SaveSubteams();
                            PopulateParticipantForSubteam();
                            PopulateSubteamTab();
                            txtSave.Value = "S";
                            lbl_Status.Text = tab_Action.PreviousSelectedItem.Text + Resources.NewReview4WithSubReview.CustomResource10;
                            break;
                        case TAB_METRICS_OPTION:
                            SaveMetrics();
                            txtSave.Value = "S";
                            lbl_Status.Text = tab_Action.PreviousSelectedItem.Text + Resources.NewReview4WithSubReview.CustomResource10;
                            break;
                        case TAB_REVIEW_METRICS_OPTION:
                            SaveReviewMetrics();
                            PopulateReviewMetrics();
                            txtSave.Value = "S";
                            lbl_Status.Text = Resources.NewReview4WithSubReview.ReviewMetrics + Resources.NewReview4WithSubReview.CustomResource10;
                            break;
                    }
                }
            }
            catch (TaraUserException e1)
            {
                // On a user exception, compare-documents and the link are cleared. The message is
                // chosen by the currently selected tab, and the review tab prefixes a link notice
                // when a link was set.
                chk_CompareDocs.Checked = false;
                switch (tab_Action.SelectedItem.Id)
                {
                    case TAB_REVIEW_OPTION:
                        if (_linkedReviewId != 0)
                        {
                            _formLoadMessage = Resources.NewReview4WithSubReview.CustomResource11 + "\r\n" + e1.UserMessage;
                        }
                        else
                        {
                            _formLoadMessage = e1.UserMessage;
                        }
                        break;
                    case TAB_EMAIL_OPTION:
                        _formLoadMessage = e1.UserMessage;
                        break;
                    case TAB_SUBTEAMS_OPTION:
                        _formLoadMessage = e1.UserMessage;
                        break;
                    case TAB_METRICS_OPTION:
                        _formLoadMessage = e1.UserMessage;
                        break;
                    case TAB_REVIEW_METRICS_OPTION:
                        _formLoadMessage = e1.UserMessage;
                        break;
                    default:
                        break;
                }
                _linkedReviewId = 0;
            }
        }

        protected void cmd_Next_Click(Object sender, EventArgs e)
        {
            // Returns early when any page validator, such as the reminder format validators,
            // fails.
            if (!IsValid)
            {
                return;
            }
            try
            {
                // Saves every area in a fixed order. A user exception stops later saves but keeps
                // the earlier ones, and the catch shows the message instead of redirecting.
                SaveOptions();
                SaveEmailOptions();
                SaveSubteams();
                SaveReviewMetrics();
                if (enableMetrics)
                {
                    SaveMetrics();
                }
                String reviewDto;
                var review = _bsMgr.ReviewMethods().GetReview(_loginContext, _reviewId);
                IReviewFlow reviewFlow = _bsMgr.ReviewFlowMethods().GetReviewFlow(review.ReviewFlow);
                reviewDto = SetRedirectUrl(reviewFlow);
                Response.Redirect(reviewDto);
            }
            catch (TaraUserException e1)
            {
                chk_CompareDocs.Checked = false;
                ThrowTaraUserExceotionUserMessageBasedOnTab(e1);                
                _linkedReviewId = 0;
            }
        }

        /// <summary>
        /// Only sets _formLoadMessage from the exception's user message according to the selected
        /// tab. It does not rethrow.
        /// </summary>
        private void ThrowTaraUserExceotionUserMessageBasedOnTab(TaraUserException e)
        {
            switch (tab_Action.SelectedItem.Id)
            {
                case TAB_REVIEW_OPTION:
                    if (_linkedReviewId != 0)
                    {
                        _formLoadMessage = Resources.NewReview4WithSubReview.CustomResource11 + "\r\n" + e.UserMessage;
                    }
                    else
                    {
                        _formLoadMessage = e.UserMessage;
                    }
                    break;
                case TAB_EMAIL_OPTION:
                    _formLoadMessage = e.UserMessage;
                    break;
                case TAB_SUBTEAMS_OPTION:
                    _formLoadMessage = e.UserMessage;
                    break;
                case TAB_METRICS_OPTION:
                    _formLoadMessage = e.UserMessage;
                    break;
                case TAB_REVIEW_METRICS_OPTION:
                    _formLoadMessage = e.UserMessage;
                    break;
                default:
                    break;
            }
        }

        private String SetRedirectUrl(IReviewFlow reviewFlow)
        {
            String reviewDto;
            if (_mode == Mode.PHASE)
            {
                // Phase mode returns to the review and mode given in returnreviewid and
                // returnmode. Other multiphase reviews go to NewReview5, and single-phase reviews
                // to EditReview.
                reviewDto = "NewReview5.aspx?reviewid=" + Request["returnreviewid"] + "&mode=" + Request["returnmode"];
            }
            else if (reviewFlow.IsMultiphase)
            {
                reviewDto = "NewReview5.aspx?reviewid=" + _reviewId + "&mode=" + WizardMode.ToString(_mode);
            }
            else
            {
                reviewDto = "EditReview.aspx?reviewid=" + _reviewId + "&mode=" + WizardMode.ToString(_mode);
            }
            return reviewDto;
        }

        protected void cmd_Previous_Click(Object sender, EventArgs e)
        {
            if (!IsValid)
            {
                return;
            }
            try
            {
                // Previous saves all areas only when txtSave is "S" or "T". Otherwise it leaves
                // without writing anything.
                if ((txtSave.Value.Trim() == "S") || (txtSave.Value.Trim() == "T"))
                {
                    SaveOptions();
                    SaveEmailOptions();
                    SaveSubteams();
                    SaveReviewMetrics();
                    if (enableMetrics) {
                        SaveMetrics(); 
                    }
                }
                String nextPage;
                if ((_mode == Mode.EDIT) || (_mode == Mode.PHASE))
                {
                    if (_mode == Mode.PHASE)
                    {
                        nextPage = "NewReview5.aspx?reviewid=" + Request["returnreviewid"] + "&mode=" + Request["returnmode"];
                    }
                    else
                    {
                        nextPage = "EditReview.aspx?reviewid=" + _reviewId + "&mode=" + WizardMode.ToString(_mode);
                    }
                }
                else
                {
                    ReviewDTO reviewDto = _bsMgr.ReviewMethods().GetReview(_loginContext, _reviewId);
                    IReviewFlow reviewFlow = _bsMgr.ReviewFlowMethods().GetReviewFlow(reviewDto.ReviewFlow);
                    if (reviewFlow.IsMultiphase)
                    {
                        nextPage = "DocumentUploader.aspx?reviewid=" + _reviewId + "&mode=" + WizardMode.ToString(Mode.WIZARD);
                    }
                    else
                    {
                        // Unlike GetJavascriptNextPage, this branch passes the current mode rather
                        // than a fixed wizard mode.
                        nextPage = "NewReview3AddParticipant.aspx?reviewid=" + _reviewId + "&mode=" + WizardMode.ToString(_mode);
                    }
                }
                Response.Redirect(nextPage); 
            }
            catch (TaraUserException e1)
            {
                chk_CompareDocs.Checked = false;
                ThrowTaraUserExceotionUserMessageBasedOnTab(e1);                
                _linkedReviewId = 0;
            }
        }

        protected void lnk_Copy_Click(object sender, EventArgs e)
        {
            // Copies the previous phase's review zones, excluding completed edits, into this
            // review. The button is hidden and the status shown only when zones now exist here.
            ListEditDTO dto = new ListEditDTO()
            {
                NotIncludeCompletedEdit = true,
                ReviewId = GetReviewIdForPreviousPhase(_reviewId),
            };
            EditDTO[] edits = _bsMgr.EditMethods().ListEdits(_loginContext, dto);
            _bsMgr.EditMethods().CopyReviewZones(_loginContext, _reviewId, edits, false);
            if (!hasReviewZones(_reviewId))
                return;
            lnk_Copy.Visible = false;
            lbl_Status.Text = NewReview4WithSubReview.ZonesCopyStatus;
            lbl_Status.Visible = true;
        }

        /// <summary>
        /// Returns the id of the sibling listed just before this review under the same parent, or
        /// -1 for a top-level review, the first sibling, or one not found. For example, siblings
        /// [10, 11, 12] give 11 for review 12 and -1 for review 10.
        /// </summary>
        private int GetReviewIdForPreviousPhase(int reviewId)
        {
            ReviewDTO review = _bsMgr.ReviewMethods().GetReview(_loginContext, reviewId);
            int parentId = -1;
            if (review.ParentReviewId == -1)
                return parentId;
            ListReviewDTO dto = new ListReviewDTO();
            dto.ParentReviewId = review.ParentReviewId;
            ReviewDTO[] reviews = _bsMgr.ReviewMethods().ListReviews(_loginContext, dto);
            for (int index = 0; index < reviews.Length; ++index)
            {
                if (reviews[index].ObjectId == reviewId)
                {
                    if (index != 0)
                    {
                        parentId = reviews[index - 1].ObjectId;
                        break;
                    }
                    break;
                }
            }
            return parentId;
        }

        protected void lnk_Ok_Click(Object sender, EventArgs e)
        {
            if (!IsValid)
            {
                return;
            }
            try
            {
                // Saves only the selected tab. Exceptions are handled as for Next and Previous,
                // without redirecting.
                SaveBasedOnSelectedTab();
            }
            catch (TaraUserException e1)
            {
                chk_CompareDocs.Checked = false;
                ThrowTaraUserExceotionUserMessageBasedOnTab(e1);
                _linkedReviewId = 0;
            }
        }

        private void SaveBasedOnSelectedTab()
        {
            switch (tab_Action.SelectedItem.Id)
            {
                case TAB_REVIEW_OPTION:
                    if (CheckCompareDoc())
                    {
                        SaveOptions();
                        // After saving review options the copy-zones button visibility is
                        // recomputed, since saved settings may have changed the zones state.
                        SetCopyZonesButtonVisibility();
                        txtSave.Value = "S";
                        lbl_Status.Text = tab_Action.SelectedItem.Text + Resources.NewReview4WithSubReview.CustomResource10;
                    }
                    break;
                case TAB_EMAIL_OPTION:
                    SaveEmailOptions();
                    txtSave.Value = "S";
                    lbl_Status.Text = tab_Action.SelectedItem.Text + Resources.NewReview4WithSubReview.CustomResource10;
                    break;
                case TAB_SUBTEAMS_OPTION:
                    SaveSubteams();
                    PopulateParticipantForSubteam();
                    PopulateSubteamTab();
                    txtSave.Value = "S";
                    lbl_Status.Text = tab_Action.SelectedItem.Text + Resources.NewReview4WithSubReview.CustomResource10;
                    break;
                case TAB_METRICS_OPTION:
                    if (enableMetrics)
                    {
                        SaveMetrics();
                    }
                    txtSave.Value = "S";
                    lbl_Status.Text = tab_Action.SelectedItem.Text + Resources.NewReview4WithSubReview.CustomResource10;
                    break;
                case TAB_REVIEW_METRICS_OPTION:
                    SaveReviewMetrics();
                    PopulateReviewMetrics();
                    txtSave.Value = "S";
                    lbl_Status.Text = Resources.NewReview4WithSubReview.ReviewMetrics + Resources.NewReview4WithSubReview.CustomResource10;
                    break;
            }
        }

        protected void chk_InProgress_CheckedChanged(Object sender, EventArgs e)
        {
            ListTheReviews();
        }

        protected void chk_Closed_CheckedChanged(Object sender, EventArgs e)
        {
            ListTheReviews();
        }

        protected void chk_Completed_CheckedChanged(Object sender, EventArgs e)
        {
            ListTheReviews();
        }

        protected void chk_OwnedByOthers_CheckedChanged(Object sender, EventArgs e)
        {
            ListTheReviews();
        }

        private void PopulateSubteamTab()
        {
            var roles = GetRolesAssignableToSubteams();
            // Offers only participants whose role is among the roles without AUTHOR permission.
            // Participants with an empty or unlisted role are left out.
            ParticipantDTO[] availableParticipants = _participants.Where(p => roles.Contains(p.Role)).ToArray();
            subteamCtrl.SetData(_subteams, availableParticipants);
        }

        private void PopulateParticipantForSubteam()
        {
            ParticipantDTO[] participantDto = _participants;
            bool capacityEnabled = _bsMgr.ReviewMethods().IsCapacityEnabled(_loginContext, _reviewId);
            subteamCtrl.BindParticipantList(MakeWrapperDataSource(participantDto, typeof(ParticipantDTOWrapper)), capacityEnabled);
        }

        private void SaveSubteams()
        {
            CheckUserIsReviewOwner();
            // The hidden field is read from the raw form by ClientID. An empty post leaves
            // subteams unchanged, and after saving both subteams and participants are reloaded so
            // later population uses stored data.
            string modelData = Request.Form[hdnSubteams.ClientID];
            if (string.IsNullOrWhiteSpace(modelData))
                return;
            SubteamDTO[] subteamDtos = JsonConvert.DeserializeObject<SubteamDTO[]>(modelData);
            _bsMgr.ParticipantMethods().SaveSubteams(_loginContext, _reviewId, subteamDtos);
            _subteams = _bsMgr.ParticipantMethods().ListSubteams(_loginContext, _reviewId, true);
            _participants = _bsMgr.ParticipantMethods().ListParticipants(_loginContext, _reviewId, true);
        }

        private void ResetReviewMetricsValues()
        {
            _reviewMetricsValues = new Lazy<IReadOnlyList<ReviewMetricsValueDTO>>(() => _bsMgr.ReviewMetricsMethods().ListReviewMetricsValues(_loginContext, _reviewId));
        }


        private void PopulateReviewMetrics()
        {
            Rep_ReviewMetrics.DataSource = _reviewMetricsValues.Value;
            Rep_ReviewMetrics.DataBind();
        }

        private void SaveReviewMetrics()
        {
            CheckUserIsReviewOwner();
            // Each repeater row is matched to its metrics DTO by ObjectId, and its value is copied
            // in. First throws when a row has no matching DTO.
            foreach (RepeaterItem item in Rep_ReviewMetrics.Items)
            {
                ReviewMetricsValueCtrl reviewMetricsValueCtrl = item.FindControl("ReviewMetricsValueCtrl") as ReviewMetricsValueCtrl;
                var metricsValue = _reviewMetricsValues.Value.First(x => x.ObjectId == reviewMetricsValueCtrl.ReviewMetricsValueDto.ObjectId);
                metricsValue.MetricsValue = reviewMetricsValueCtrl?.ReviewMetricsValue;
            }

            _bsMgr.ReviewMetricsMethods().SaveReviewMetricsValues(_loginContext, _reviewMetricsValues.Value);
            // The list is written as a whole, and the deferred loader is then recreated so the
            // next read reloads saved values.
            ResetReviewMetricsValues();
        }
        private string[] GetRolesAssignableToSubteams()
        {
            List<PermissionSet> reviewRoles = AppManager.PermissionSets.ListReviewRoles(_loginContext);
            // Keeps review role titles whose permission set lacks AUTHOR. The back end is queried
            // once per role.
            return reviewRoles
                .Select(r => r.Title)
                .Where(t =>
                    !_bsMgr.AuthorizationMethods().HasRequiredPermission(_loginContext, "Review", t, "AUTHOR"))
                .ToArray();
        }

        private void DetermineIfReviewHasReviewZones(int reviewId)
        {
            ReviewDTO reviewDto = _bsMgr.ReviewMethods().GetReview(_loginContext, reviewId);
            if (reviewDto == null)
                return;
            EditDTO[] editDtos = _bsMgr.EditMethods().ListEdits(_loginContext, new ListEditDTO()
            {
                ReviewId = reviewId
            });
            // Tells the client script whether any edits exist and which confirmation text to show
            // when a change would affect review zones.
            this.hid_IsAnyReviewZoneExist.Value = editDtos != null && editDtos.Length != 0 ? "true" : "false";
            GetResourceFileMessage();
        }

        private void GetResourceFileMessage()
        {
            this.hid_IsAnyReviewZoneExist_Msg.Value = GetLocalResourceObject("ConfirmDisableReviews")?.ToString();
        }

        private bool hasReviewZones(int reviewId)
        {
            ListEditDTO dto = new ListEditDTO()
            {
                ReviewId = reviewId,
            };
            EditDTO[] edits = _bsMgr.EditMethods().ListEdits(_loginContext, dto);
            // Any edit record of the review counts as a review zone. A null or empty list means
            // none.
            return (edits != null && edits.Length != 0);
        }

        protected void ddl_DaysOrHours1_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing one unit dropdown makes the other dropdowns follow it, but only those whose
            // reminder box is empty, so filled reminders keep their unit.
            if (txt_Reminder2.Text.Trim() == string.Empty)
            {
                ddl_DaysOrHours2.SelectedValue = ddl_DaysOrHours1.SelectedValue;
            }
            if (txt_Reminder3.Text.Trim() == string.Empty)
            {
                ddl_DaysOrHours3.SelectedValue = ddl_DaysOrHours1.SelectedValue;
            }
        }

        protected void ddl_DaysOrHours2_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (txt_Reminder1.Text.Trim() == string.Empty)
            {
                ddl_DaysOrHours1.SelectedValue = ddl_DaysOrHours2.SelectedValue;
            }
            if (txt_Reminder3.Text.Trim() == string.Empty)
            {
                ddl_DaysOrHours3.SelectedValue = ddl_DaysOrHours2.SelectedValue;
            }
        }

        protected void ddl_DaysOrHours3_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (txt_Reminder1.Text.Trim() == string.Empty)
            {
                ddl_DaysOrHours1.SelectedValue = ddl_DaysOrHours3.SelectedValue;
            }
            if (txt_Reminder2.Text.Trim() == string.Empty)
            {
                ddl_DaysOrHours2.SelectedValue = ddl_DaysOrHours3.SelectedValue;
            }
        }

    }

}
