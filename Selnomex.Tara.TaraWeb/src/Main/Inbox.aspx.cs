/*
 * Renders the review inbox as a page with five tabs: participant reviews, owned reviews, search,
 * recycle bin and templates. PageLoadEvent works out which tabs the user may see from workgroup
 * rights. It then sets the active mode from the query string on first load, or from ViewState on
 * postback. Tab and grid events only change mode flags, page indexes or the ViewState sort keys.
 * Inbox_PreRender loads the data for the active mode, sorts it, binds one grid and shows the
 * matching panel. Row handlers build enter-review links and hide task-group rows, and search
 * criteria are kept in Session between requests.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.Optimization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.SystemSettings;
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code.ReviewFlow;
using Selnomex.Tara.TaraWeb.CommonControls;
using ConfigManager = Selnomex.Tara.BSInterface.Configs.Methods;
using Image = System.Web.UI.WebControls.Image;

#endregion

namespace Selnomex.Tara.TaraWeb.Main
{
    public partial class Inbox : TaraPage
    {
        /// <summary>
        /// Hover delay read from the server config key "ToolTipsDelay" on every load; int.Parse
        /// throws if the value is missing or is not a whole number.
        /// </summary>
        protected int _tooltipsDelay;
        /// <summary>
        /// Mode flags. On first load they come from the query string and the user's rights, and on
        /// postback from ViewState. A tab click sets exactly one of them, and PreRender checks
        /// search, then recycle bin, owner and template, and falls back to participant mode.
        /// </summary>
        protected bool _ownerMode;
        protected bool _searchMode;
        protected bool _recycleBinMode;
        protected bool _templateMode;
        /// <summary>
        /// True when the InboxCustomAction query value has the EnterReviewInNewTab bit or
        /// IsExternalUI() holds; the row handlers then point enter links at Default.aspx with
        /// action=loaddocumentandquit and a blank target.
        /// </summary>
        private bool _enterReviewInNewTab;

        /// <summary>
        /// Flags parsed from the InboxCustomAction query value; a missing value gives 0, which is
        /// None.
        /// </summary>
        protected InboxCustomAction _inboxAction;
        protected WorkgroupMemberDTO[] _workgroupMembers;
        protected SubjectDTO[] _memberLists;
        /// <summary>
        /// Search pattern built by ProcessFilter from txtSearch during PreRender in search mode.
        /// Numeric text passes through unchanged, and other text gets '%' wildcards.
        /// </summary>
        protected string filterBy;

        protected bool _transferNotPermitted;
        /// <summary>
        /// HTML fragment of coloured counts that PreRender appends to the participant tab title,
        /// for example "&amp;nbsp;&lt;font color='green'&gt;(2)&lt;/font&gt;".
        /// </summary>
        protected string _participantsReviewCounter;

        /// <summary>
        /// Tab ids used by the tab items, RefreshTab and the switch in tab_Action_TabSelected,
        /// which matches on these exact strings.
        /// </summary>
        private const string TAB_OWNER_OPTION = "OWNER";
        private const string TAB_PARTICIPANT_OPTION = "PARTICIPANT";
        private const string TAB_SEARCH_OPTION = "SEARCH";
        private const string TAB_RECYCLEBIN_OPTION = "RECYCLEBIN";
        private const string TAB_TEMPLATES_OPTION = "TEMPLATES";

        /// <summary>
        /// The tab items are built anew in every PageLoadEvent, so their Visible and Text values
        /// are set on each request and do not carry over.
        /// </summary>
        private TabStripCtrl.TabItem _tabItemParticipantReviews;
        private TabStripCtrl.TabItem _tabItemOwnerReviews;
        private TabStripCtrl.TabItem _tabItemSearch;
        private TabStripCtrl.TabItem _tabItemRecycleBin;
        private TabStripCtrl.TabItem _tabItemTemplates;

        protected bool _reloadTop = false;
        protected bool _isTabletModeAllowed = false;
        private readonly Dictionary<string, IReviewFlow> _reviewFlows = new Dictionary<string, IReviewFlow>();
        /// <summary>
        /// Result array shared by the owner, recycle bin and template modes; only the branch that
        /// PreRender picks fills it, and the matching bind method reads it.
        /// </summary>
        protected ReviewDTO[] _reviews;
        /// <summary>
        /// Search results. A numeric filter fills _searchReviews and sets _searchFiltered to null,
        /// a text filter does the reverse, and SearchReviews_DataBind shows whichever one is not
        /// null.
        /// </summary>
        protected ReviewDTO[] _searchReviews;
        protected ParticipantDTO[] _filtered;
        protected ParticipantDTO[] _searchFiltered;
        /// <summary>
        /// Participant rows loaded in every PreRender only to count reviews for the tab title;
        /// _filtered holds the rows that are actually bound in participant mode.
        /// </summary>
        protected ParticipantDTO[] _participantReview;
        /// <summary>
        /// Set when the root workgroup's RecyclePurgeDays is 0; it hides the recycle bin tab and
        /// the checkbox for searching deleted reviews.
        /// </summary>
        protected bool _recycleBinDisabled;

        /// <summary>
        /// Sort column and direction as read at the start of PreRender, before any mode default
        /// such as "EndDate" replaces a missing sort.
        /// </summary>
        protected string _sortExp;
        protected bool _sortDir;
        protected bool _printable;
        protected SecurityFlags _securityFlags;

        /// <summary>
        /// Builds the tab strip, decides tab visibility from the user's workgroups and roles, and
        /// then sets the mode: from the query string and saved user settings on first load, or from
        /// ViewState on postback. Postback control events run after Load, so a tab click in the
        /// same request can still change the mode before PreRender uses it.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DisallowOEM();
            _securityFlags = new SecurityFlags(_loginContext, _bsMgr);
            _tooltipsDelay = int.Parse(_appMgr.ServerConfig.GetConfig("ToolTipsDelay"));

            _reloadTop = Utils.ParseOptionalBool(this.Page.Request["reload"], false);

            _tabItemParticipantReviews = new TabStripCtrl.TabItem(TAB_PARTICIPANT_OPTION, Resources.Inbox.CustomResource1, null, true, true, " return true;");
            _tabItemOwnerReviews = new TabStripCtrl.TabItem(TAB_OWNER_OPTION, Resources.Inbox.CustomResource2, null, true, true, " return true;");
            _tabItemSearch = new TabStripCtrl.TabItem(TAB_SEARCH_OPTION, Resources.Inbox.CustomResource3, null, true, true, " return true;");
            _tabItemRecycleBin = new TabStripCtrl.TabItem(TAB_RECYCLEBIN_OPTION, Resources.Inbox.CustomResource4, null, true, true, " return true;");
            _tabItemTemplates = new TabStripCtrl.TabItem(TAB_TEMPLATES_OPTION, Resources.Inbox.TabTitle_Templates, null, true, true, " return true;");

            tab_Action.Initialize(new[] { _tabItemParticipantReviews, _tabItemOwnerReviews, _tabItemSearch, _tabItemRecycleBin, _tabItemTemplates });
            // A purge period of 0 days turns the recycle bin off for the whole page.
            int recyclePurgeDays = _bsMgr.GetConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "RecyclePurgeDays").IntParam1;
            _recycleBinDisabled = recyclePurgeDays == 0;

            _printable = Utils.ParseOptionalBool(Request["printable"], false);

            _inboxAction = (InboxCustomAction)Utils.ParseOptionalInt(Request["InboxCustomAction"], 0);
            // Example: InboxCustomAction=3 sets both bits, so HasFlag(EnterReviewInNewTab) is true
            // and the links open in a new tab.
            _enterReviewInNewTab = _inboxAction.HasFlag(InboxCustomAction.EnterReviewInNewTab) || IsExternalUI();

            bool templateAllWorkgroups = false;
            // Workgroups where the user holds CREATEREVIEW decide the owner tab, and workgroups
            // with DOREVIEW decide the participant tab.
            WorkgroupDTO[] ownerWorkgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "CREATEREVIEW", true);
            WorkgroupDTO[] participantWorkgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "DOREVIEW", true);
            // When task groups for reviews are off, task groups are removed from both lists. If
            // removing them would leave a list empty, the original list is kept, so a user whose
            // only workgroups are task groups still sees the tab.
            if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
            {
                var ownerWorkgroupsAcc = new ArrayList();
                foreach (var workgroup in ownerWorkgroups)
                {
                    if (!workgroup.IsTaskgroup)
                    {
                        ownerWorkgroupsAcc.Add(workgroup);
                    }
                }
                if (ownerWorkgroupsAcc.Count > 0)
                {
                    ownerWorkgroups = (WorkgroupDTO[])ownerWorkgroupsAcc.ToArray(typeof(WorkgroupDTO));
                }

                // The same ArrayList is reused for the participant list, so it is cleared first to
                // keep owner workgroups out of it.
                ownerWorkgroupsAcc.Clear();
                foreach (var workgroup in participantWorkgroups)
                {
                    if (!workgroup.IsTaskgroup)
                    {
                        ownerWorkgroupsAcc.Add(workgroup);
                    }
                }
                if (ownerWorkgroupsAcc.Count > 0)
                {
                    participantWorkgroups = (WorkgroupDTO[])ownerWorkgroupsAcc.ToArray(typeof(WorkgroupDTO));
                }
            }

            if (ownerWorkgroups.Length == 0 && participantWorkgroups.Length == 0)
            {
                // trying to solve question about tabs: once you log in, you can always see the three tabs: Owner, Participant, Search.
                _tabItemParticipantReviews.Visible = false;
                _tabItemOwnerReviews.Visible = false;
                // Without owner or participant workgroups, only monitors, system admins and
                // workgroup admins keep a tab. For them search mode is forced, and
                // templateAllWorkgroups carries that choice into the first-load mode logic below.
                _tabItemSearch.Visible = _securityFlags.IsMonitor || _securityFlags.IsSysAdmin || _securityFlags.IsWgAdmin;
                _tabItemRecycleBin.Visible = false;
                _searchMode = _securityFlags.IsMonitor || _securityFlags.IsSysAdmin || _securityFlags.IsWgAdmin;
                templateAllWorkgroups = _searchMode;
            }
            else
            {
                _tabItemParticipantReviews.Visible = participantWorkgroups.Length > 0;
                _tabItemOwnerReviews.Visible = ownerWorkgroups.Length > 0;
                _tabItemSearch.Visible = _securityFlags.IsMonitor || _securityFlags.IsSysAdmin || _securityFlags.IsWgAdmin || ownerWorkgroups.Length > 0 || participantWorkgroups.Length > 0;
                // The recycle bin needs at least one owner workgroup and a purge period other than
                // zero.
                _tabItemRecycleBin.Visible = !_recycleBinDisabled && ownerWorkgroups.Length > 0;
            }
            // The templates tab shows when the user has any AUTHOR, MONITOR or WORKGROUPADMIN
            // workgroup. The || stops at the first list that has entries, so the later lookups are
            // skipped.
            _tabItemTemplates.Visible = (_bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "AUTHOR", true).Any() ||
                                                  _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "MONITOR", true).Any() ||
                                                  _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", true).Any());
            _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);
            // If not a postback, load any origination/user-default settings in...
            if (!IsPostBack)
            {
                // Must run before owner-mode detection below, which reads chk_OwnerAllWorkgroups
                // from the saved settings.
                LoadUserDefaults();

                // If any query string keywords were passed in, grab them!  
                var reviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);
                ReviewDTO review = null;
                if (reviewId != 0)
                {
                    // Any failure to load the review is ignored and review stays null, so the
                    // request falls through to the ownermode query value or to the permission
                    // check.
                    try
                    {
                        review = _bsMgr.GetReview(_loginContext, reviewId);
                    }
                    catch (Exception ex)
                    {
                    }
                }
                if (review != null)
                {
                    // A linked review opens the owner tab only when it is not a template and the
                    // user owns it.
                    _ownerMode = !review.IsTemplate && review.OwnerId == _loginContext.SubjectId;
                }
                else if (!Utils.StringIsEmpty(Request["ownermode"]))
                {
                    // bool.Parse accepts "true" or "false" in any letter case and throws on any
                    // other text.
                    _ownerMode = bool.Parse(Request["ownermode"]);
                }
                else if (_bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "CREATEREVIEW"))
                {
                    // If no mode was passed in, we try to default to owner mode.
                    // If you can create reviews, and previously have
                    // created reviews, then we display the owner tab, otherwise participant tab.
                    ReviewDTO[] ownerView = ListOwnerReviews(_loginContext, _bsMgr, true, true, true, false, chk_OwnerAllWorkgroups.Checked, false, false);
                    // The probe lists owned reviews that are not started, in progress or closed,
                    // but not completed or deleted ones; any match selects owner mode.
                    _ownerMode = ownerView.Length > 0;
                }
                else
                {
                    _ownerMode = false;
                }
                // A linked template, or templatemode=true, selects the templates tab, and template
                // mode then keeps search mode off on the next line.
                _templateMode = (review != null && review.IsTemplate) || Utils.ParseOptionalBool(Request["templatemode"], false);
                _searchMode = !_templateMode && (templateAllWorkgroups || Utils.ParseOptionalBool(Request["searchmode"], false));
                _recycleBinMode = Utils.ParseOptionalBool(Request["recyclebinmode"], false);

                // Search mode restores the last text and checkbox states that StoreSearchCriteria
                // kept in Session.
                if (_searchMode)
                {
                    txtSearch.Text = Utils.ParseOptionalString(Session["InboxSearchValue"], "");
                    chk_SearchDeleted.Checked = Utils.ParseOptionalBool(Session["InboxSearchDeleted"], false);
                    chk_SearchAllWorkgroups.Checked = Utils.ParseOptionalBool(Session["InboxSearchAllWg"], false);
                }

                // Stored so that postbacks, which skip this branch, can restore the mode in the
                // else branch below.
                ViewState["_ownerMode"] = _ownerMode;
                ViewState["_searchMode"] = _searchMode;
                ViewState["_recycleBinMode"] = _recycleBinMode;
                ViewState["_templateMode"] = _templateMode;

                UserWarnings1.DisplayWarnings();
            }
            else
            {
                // These casts expect the four keys written on first load or by
                // tab_Action_TabSelected.
                _ownerMode = (bool)ViewState["_ownerMode"];
                _searchMode = (bool)ViewState["_searchMode"];
                _recycleBinMode = (bool)ViewState["_recycleBinMode"];
                _templateMode = (bool)ViewState["_templateMode"];
            }
        }

        /// <summary>
        /// Runs after all postback events, so it sees the final mode flags, sort keys and page
        /// indexes. It saves user settings, works out the sort, updates the participant counter,
        /// loads and binds one grid for the active mode, selects the matching tab and applies the
        /// printable layout.
        /// </summary>
        protected void Inbox_PreRender(object sender, EventArgs e)
        {
            if (IsPostBack)
            {
                // Only postbacks save, so opening the page never writes settings; the values saved
                // are the checkbox states after this request's events.
                SaveUserDefaults();
            }

            chk_SearchDeleted.Visible = !_recycleBinDisabled;

            // A printable request takes its sort from the srtExp and srtDir query values instead
            // of ViewState; a missing ViewState direction counts as ascending.
            bool sortDirFromPrinting = _printable ? Utils.ParseOptionalBool(Request["srtDir"], false) : ViewState["descending"] != null && (bool)ViewState["descending"];
            var sortExpFromPrinting = _printable ? Request["srtExp"] : (string)ViewState["sortExpression"];
            // The literal text "null" in the query string means no sort, so the mode's default
            // sort applies below.
            if (sortExpFromPrinting == "null")
            {
                sortExpFromPrinting = null;
            }
            _sortExp = sortExpFromPrinting;
            _sortDir = sortDirFromPrinting;

            // Loaded in every mode, because the participant tab title shows the counts even when
            // another tab is active.
            _participantReview = ListParticipantReviews();

            if (_participantReview.Length > 0)
            {
                var reviewsInProgress = 0;
                var reviewsInDraft = 0;
                // Only participant statuses "P" and "N" are counted. The review's own status then
                // decides whether a row counts as green (in progress) or red (overdue).
                foreach (var participant in _participantReview.Where(x => x.Status == "P" || x.Status == "N"))
                {
                    // Example: two counted rows in progress and one overdue give the tab title
                    // CustomResource1 followed by a green (2) and a red (1).
                    if (participant.ReviewDTO.Status.Equals(StatusCodes.STATUS_REVIEW_IN_PROGRESS))
                    {
                        reviewsInProgress++;
                    }
                    else if (participant.ReviewDTO.Status.Equals(StatusCodes.STATUS_REVIEW_OVERDUE))
                    {
                        reviewsInDraft++;
                    }
                }

                _participantsReviewCounter = "";
                if (reviewsInProgress > 0)
                {
                    _participantsReviewCounter += string.Format("&nbsp;<font color='green'>({0})</font>", reviewsInProgress);
                }

                if (reviewsInDraft > 0)
                {
                    _participantsReviewCounter += string.Format("&nbsp;<font color='red'>({0})</font>", reviewsInDraft);
                }

                // With no counts, the tab keeps its plain title from PageLoadEvent.
                if (reviewsInProgress > 0 || reviewsInDraft > 0)
                {
                    _tabItemParticipantReviews.Text = Resources.Inbox.CustomResource1 + _participantsReviewCounter;
                }
            }

            if (_searchMode)
            {
                //Includes just indirect filter
                ProcessFilter();
                // A blank filter skips the lookup and binds an empty result.
                if (filterBy.Trim() != "")
                {
                    //Includes Direct and Indirect filters
                    if (Utils.IsNumeric(filterBy))
                    {
                        //Search by Review Id Unmanaged Filter 
                        _searchReviews = SearchForReviewId(_loginContext, _bsMgr, filterBy, chk_SearchAllWorkgroups.Checked, chk_SearchDeleted.Checked, IsPostBack, () =>
                            {
                                // The callback clears the search box and the Session criteria and
                                // shows an error label; the caller still binds whatever array
                                // comes back.
                                ClearSearchCriteria();
                                lbl_ErrorMesg.Text = Resources.Inbox.CustomResource5;
                                lbl_ErrorMesg.Visible = true;
                            });
                        // The review-id grid uses "EndDate" and "Title", so a sort carried over
                        // from the participant-search grid is renamed to match. Example:
                        // "ReviewTitle" becomes "Title".
                        _searchFiltered = null;

                        if (sortExpFromPrinting == null)
                        {
                            sortExpFromPrinting = "EndDate";
                            sortDirFromPrinting = false;
                        }
                        else
                        {
                            sortExpFromPrinting = sortExpFromPrinting == "ReviewEndDate" ? "EndDate" : (sortExpFromPrinting == "ReviewTitle" ? "Title" : sortExpFromPrinting);
                        }
                    }
                    else
                    {
                        //Search by participants
                        _searchFiltered = SearchParticipantReviews(_loginContext, _bsMgr, filterBy, chk_SearchAllWorkgroups.Checked, IsPostBack,
                            () =>
                            {
                                // In a text search the callback runs when matching reviews were
                                // left out because the user can only manage them, not enter them.
                                ClearSearchCriteria();
                                lbl_ErrorMesg.Text = Resources.Inbox.CustomResource5;
                                lbl_ErrorMesg.Visible = true;
                            }
                            , chk_SearchDeleted.Checked);

                        _searchReviews = null;
                        if (sortExpFromPrinting == null)
                        {
                            sortExpFromPrinting = "ReviewEndDate";
                            sortDirFromPrinting = false;
                        }
                        else
                        {
                            // The reverse mapping, because the participant-search grid sorts on
                            // "ReviewEndDate" and "ReviewTitle".
                            sortExpFromPrinting = sortExpFromPrinting == "EndDate" ? "ReviewEndDate" : (sortExpFromPrinting == "Title" ? "ReviewTitle" : sortExpFromPrinting);
                        }
                    }

                    // The chosen sort is written back so the header arrow and the next click in
                    // handleSortDirection see it.
                    ViewState["sortExpression"] = sortExpFromPrinting;
                    ViewState["descending"] = sortDirFromPrinting;
                    SearchReviews_DataBind(sortExpFromPrinting, sortDirFromPrinting);
                }
                else
                {
                    _searchReviews = null;
                    _searchFiltered = null;
                    // With no filter, a missing sort is cleared from ViewState, and an existing
                    // sort is kept for the next search.
                    if (sortExpFromPrinting == null)
                    {
                        sortDirFromPrinting = false;
                        ViewState["sortExpression"] = null;
                        ViewState["descending"] = false;
                    }

                    SearchReviews_DataBind(sortExpFromPrinting, sortDirFromPrinting);
                }
            }
            else if (_recycleBinMode)
            {
                // All status flags are false because recycleBinMode makes ListOwnerReviews ask for
                // deleted reviews only and ignore statuses.
                _reviews = ListOwnerReviews(_loginContext, _bsMgr, false, false, false, false, chk_RecycleBinAllWorkgroups.Checked, true, true);
                // Each mode stores its default sort in ViewState before binding, so the header
                // arrow drawn in RowCreated also appears on the first render.
                if (sortExpFromPrinting == null)
                {
                    sortExpFromPrinting = "EndDate";
                    sortDirFromPrinting = false;
                    ViewState["sortExpression"] = "EndDate";
                    ViewState["descending"] = false;
                }
                RecycleBin_DataBind(sortExpFromPrinting, sortDirFromPrinting);
            }
            else if (_ownerMode)
            {
                // The owner list follows the four status checkboxes and the all-workgroups box,
                // and includes format names for the file icons.
                _reviews = ListOwnerReviews(_loginContext, _bsMgr, chk_ReviewNotStarted.Checked, chk_ReviewInProgress.Checked, chk_ReviewClosed.Checked, chk_ReviewCompleted.Checked, chk_OwnerAllWorkgroups.Checked, true, false);
                if (sortExpFromPrinting == null)
                {
                    sortExpFromPrinting = "EndDate";
                    sortDirFromPrinting = false;
                    ViewState["sortExpression"] = "EndDate";
                    ViewState["descending"] = false;
                }
                OwnerReviews_DataBind(sortExpFromPrinting, sortDirFromPrinting);
            }
            else if (_templateMode)
            {
                _reviews = ListTemplates(chk_TemplateAllWorkgroups.Checked).ToArray();
                if (sortExpFromPrinting == null)
                {
                    sortExpFromPrinting = "Title";
                    sortDirFromPrinting = false;
                    ViewState["sortExpression"] = "Title";
                    ViewState["descending"] = false;
                }
                Template_DataBind(sortExpFromPrinting, sortDirFromPrinting);
            }
            else
            {
                // Runs the same participant query again that already ran for the counter.
                _filtered = ListParticipantReviews();
                if (sortExpFromPrinting == null)
                {
                    sortExpFromPrinting = "ReviewEndDate";
                    sortDirFromPrinting = false;
                    ViewState["sortExpression"] = "ReviewEndDate";
                    ViewState["descending"] = false;
                }
                ParticipantReviews_DataBind(sortExpFromPrinting, sortDirFromPrinting);
            }
            // Set after binding and before RefreshTab, which reads SelectedItem.Id to decide
            // whether to clear the search criteria.
            tab_Action.SelectedItem = GetTabItemForCurrentMode();

            RefreshTab();
            pnl_Warnings.Visible = UserWarnings1.Visible;

            // Printable output hides the page chrome and some grid columns by position. These
            // indexes depend on the column order defined for each grid, so reordering columns
            // changes what is hidden.
            if (_printable)
            {
                pnl_TopSection.Visible = false;
                pnl_BottomSection.Visible = false;
                lnk_Refresh.Visible = false;
                gv_OwnerReviews.Columns[3].Visible = false;
                gv_OwnerReviews.Columns[4].Visible = false;
                gv_ParticipantReviews.Columns[5].Visible = false;
                gv_ParticipantReviews.Columns[6].Visible = false;
                gv_Reviews.Columns[4].Visible = false;
                gv_Reviews.Columns[5].Visible = false;
                gv_Reviews2.Columns[4].Visible = false;
                gv_Reviews2.Columns[5].Visible = false;
                gv_RecycleBin.Columns[4].Visible = false;
                gv_Template.Columns[6].Visible = false;
                gv_Template.Columns[7].Visible = false;
                css_ReportStylesheet.Visible = true;
                // The heading uses the tab text, which may include the counter HTML built above.
                lit_h1.Text = tab_Action.SelectedItem.Text + " - " + _loginContext.SubjectDTO.FullName;
            }

        }


        /// <summary>
        /// Maps the mode flags to a tab. Recycle bin comes first, then search, owner and template,
        /// and the participant tab is the fallback.
        /// </summary>
        private TabStripCtrl.TabItem GetTabItemForCurrentMode()
        {
            if (_recycleBinMode)
            {
                return _tabItemRecycleBin;
            }
            else if (_searchMode)
            {
                return _tabItemSearch;
            }
            else if (_ownerMode)
            {
                return _tabItemOwnerReviews;
            }
            else if (_templateMode)
            {
                return _tabItemTemplates;
            }
            else
                return _tabItemParticipantReviews;
        }

        #region Search Reviews

        /// <summary>
        /// Shows one of two search grids: gv_Reviews for a review-id match, gv_Reviews2 for
        /// participant rows, or the empty-results table when both are null or empty. _searchReviews
        /// is tested first, so gv_Reviews wins whenever it is not null.
        /// </summary>
        private void SearchReviews_DataBind(string sortExpr, bool descending)
        {
            tbl_noOwnerReview.Visible = false;
            tbl_noPartReview.Visible = false;
            tbl_noRecycleBin.Visible = false;

            if ((_searchReviews == null || _searchReviews.Length == 0) && (_searchFiltered == null || _searchFiltered.Length == 0))
            {
                // The empty-results table only shows when the search tab itself is visible.
                tbl_noReview.Visible = _tabItemSearch.Visible;
                gv_Reviews.Visible = false;
                gv_Reviews2.Visible = false;
            }
            else
            {
                tbl_noReview.Visible = false;
                if (_searchReviews != null)
                {
                    gv_Reviews2.Visible = false;
                    // The DTOs go into a data source of ReviewDTOWrapper items, sorted by sortExpr
                    // in the requested direction before binding.
                    var wds = MakeWrapperDataSource(_searchReviews, typeof(ReviewDTOWrapper));
                    wds.Sort(sortExpr, descending);
                    gv_Reviews.DataSource = wds;
                    gv_Reviews.DataBind();

                    // HeaderRow exists here because the list was not empty when bound.
                    if (_printable)
                    {
                        gv_Reviews.CssClass = "printablegrid";
                        gv_Reviews.HeaderRow.ForeColor = Color.Black;
                    }
                }
                else
                {
                    gv_Reviews.Visible = false;
                    var wds = MakeWrapperDataSource(_searchFiltered, typeof(ParticipantDTOWrapper));
                    wds.Sort(sortExpr, descending);
                    gv_Reviews2.DataSource = wds;
                    gv_Reviews2.DataBind();

                    if (_printable)
                    {
                        gv_Reviews2.CssClass = "printablegrid";
                        gv_Reviews2.HeaderRow.ForeColor = Color.Black;
                    }
                }
            }
        }

        /// <summary>
        /// Only records the page; PreRender runs after this handler and rebinds the grid.
        /// </summary>
        protected void gv_Reviews_OnPageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            gv_Reviews.PageIndex = e.NewPageIndex;
        }

        protected void gv_Reviews2_OnPageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            gv_Reviews2.PageIndex = e.NewPageIndex;
        }

        #endregion

        #region OwnerReviews
        /// <summary>
        /// Binds the owned reviews in _reviews, or shows the no-owner-review table when the list is
        /// empty and the owner tab is visible.
        /// </summary>
        private void OwnerReviews_DataBind(string sortExpr, bool descending)
        {
            tbl_noPartReview.Visible = false;
            tbl_noReview.Visible = false;
            tbl_noRecycleBin.Visible = false;

            if (_reviews.Length == 0)
            {
                tbl_noOwnerReview.Visible = _tabItemOwnerReviews.Visible;
                gv_OwnerReviews.Visible = false;
            }
            else
            {
                tbl_noOwnerReview.Visible = false;
                var wds = MakeWrapperDataSource(_reviews, typeof(ReviewDTOWrapper));
                wds.Sort(sortExpr, descending);
                gv_OwnerReviews.DataSource = wds;
                gv_OwnerReviews.DataBind();

                if (_printable)
                {
                    gv_OwnerReviews.CssClass = "printablegrid";
                    gv_OwnerReviews.HeaderRow.ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Only updates the ViewState sort keys, which PreRender reads when it rebinds.
        /// </summary>
        protected void gv_OwnerReviews_OnSorting(object sender, GridViewSortEventArgs e)
        {
            handleSortDirection(e.SortExpression);
        }

        /// <summary>
        /// For each owned-review row, builds the enter link from the user's own participant record
        /// for that review, sets the file-format icon, and hides task-group rows when task groups
        /// are off. The participant lookup can return null when the owner is not a participant, and
        /// participantid=0 then goes into the URL.
        /// </summary>
        protected void gv_OwnerReviews_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
            }
            else
            {
                ReviewDTOWrapper aTemp = (ReviewDTOWrapper)e.Row.DataItem;
                if (aTemp != null)
                {
                    ParticipantDTO participantDto = _bsMgr.GetParticipant(_loginContext, aTemp.Dto.ObjectId, _loginContext.SubjectId, false);
                    // Takes the first control of cell 4 as the link, so the enter-link column must
                    // stay at index 4.
                    HyperLink link = (HyperLink)e.Row.Cells[4].Controls[0];
                    link.Visible = CanEnterReview(aTemp.Dto, participantDto);
                    link.CssClass = "EnterReview";

                    if (_enterReviewInNewTab)
                    {
                        // Example: review 42 with participant 7 gives
                        // "Default.aspx?reviewid=42&participantid=7&action=loaddocumentandquit".
                        link.NavigateUrl = "Default.aspx?reviewid=" + aTemp.ObjectId + "&participantid=" + (participantDto != null ? participantDto.ObjectId.ToString() : "0") + "&action=loaddocumentandquit";
                        link.Attributes.Add("Target", "_blank");
                    }
                    else if (participantDto == null)
                    {
                        link.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + aTemp.ObjectId + "&participantid=0";
                    }
                    else
                    {
                        link.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + aTemp.ObjectId + "&participantid=" + participantDto.ObjectId;
                    }

                    Image img = (Image)e.Row.FindControl("ImgOwnerReviewFormatName");
                    // The icon path comes from the document format name; for example, a name "pdf"
                    // gives "../Images/fileformat/pdf.gif".
                    img.ImageUrl = "../Images/fileformat/" + aTemp.Dto.DocumentFormatName + ".gif";

                    if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
                    {
                        // The wrapper's WorkgroupId is parsed as text, and 0 is used when it
                        // cannot be read.
                        WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(_loginContext, Utils.ParseOptionalInt(aTemp.WorkgroupId, 0));
                        if (workgroup != null && workgroup.IsTaskgroup)
                        {
                            // Hidden rows are still bound, so they still take a place on the grid
                            // page.
                            e.Row.Visible = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Allows entry only when the business layer permits it, the review is in progress, overdue
        /// or closed (or completed when its flow allows entering completed reviews), the flow is
        /// not multiphase, and the flow's own check passes for this participant. The &amp;&amp;
        /// chain stops at the first test that fails, so IsEnterReviewAllowed is only called when
        /// all earlier tests pass.
        /// </summary>
        private bool CanEnterReview(ReviewDTO reviewDto, ParticipantDTO participant)
        {
            var reviewFlowUi = _appMgr.GetReviewFlow(reviewDto.ReviewFlow);
            return _bsMgr.CanEnterReview(_loginContext, reviewDto)
                        && (reviewDto.Status.Equals(StatusCodes.STATUS_REVIEW_IN_PROGRESS)
                        || reviewDto.Status.Equals(StatusCodes.STATUS_REVIEW_OVERDUE)
                        || reviewDto.Status.Equals(StatusCodes.STATUS_REVIEW_CLOSED)
                        || (reviewDto.Status.Equals(StatusCodes.STATUS_REVIEW_COMPLETED) && reviewFlowUi.AllowEnterCompletedReview))
                        && !reviewFlowUi.IsMultiphase
                        && reviewFlowUi.IsEnterReviewAllowed(_loginContext, reviewDto.ObjectId, participant);
        }

        protected void gv_OwnerReviews_OnRowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                // Tooltips and the sort arrow are added only when a sort key is stored and the
                // page is not printable; RowCreated fires while the grid binds, after PreRender
                // has stored the mode's default sort.
                if (string.Empty != (string)ViewState["sortExpression"] && null != (string)ViewState["sortExpression"])
                {
                    if (!_printable)
                    {
                        e.Row.Cells[0].ToolTip = Resources.Inbox.CustomResource7;
                        e.Row.Cells[1].ToolTip = Resources.Inbox.CustomResource12;
                        e.Row.Cells[2].ToolTip = Resources.Inbox.CustomResource13;
                        AddSortImage(e.Row, gv_OwnerReviews);
                    }
                }
            }
        }

        protected void gv_OwnerReviews_OnPageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            gv_OwnerReviews.PageIndex = e.NewPageIndex;
        }

        /// <summary>
        /// Returns to the first page so that a filter which shortens the list cannot leave the grid
        /// on a page that no longer exists.
        /// </summary>
        protected void OwnerReviews_OnFilterChanged(Object sender, EventArgs e)
        {
            gv_OwnerReviews.PageIndex = 0;
        }
        #endregion

        #region Participant Reviews
        /// <summary>
        /// Binds _filtered into the participant grid, sorted by sortExpr (default "ReviewEndDate"),
        /// or shows the no-participant-review table when the list is empty and the participant tab
        /// is visible.
        /// </summary>
        private void ParticipantReviews_DataBind(string sortExpr, bool descending)
        {
            tbl_noOwnerReview.Visible = false;
            tbl_noReview.Visible = false;
            tbl_noRecycleBin.Visible = false;

            if (_filtered.Length == 0)
            {
                tbl_noPartReview.Visible = _tabItemParticipantReviews.Visible;
                gv_ParticipantReviews.Visible = false;
            }
            else
            {
                tbl_noPartReview.Visible = false;
                var wds = MakeWrapperDataSource(_filtered, typeof(ParticipantDTOWrapper));
                wds.Sort(sortExpr, descending);
                gv_ParticipantReviews.DataSource = wds;
                gv_ParticipantReviews.DataBind();

                if (_printable)
                {
                    gv_ParticipantReviews.CssClass = "printablegrid";
                    gv_ParticipantReviews.HeaderRow.ForeColor = Color.Black;
                }
            }
        }

        protected void gv_ParticipantReviews_OnSorting(object sender, GridViewSortEventArgs e)
        {
            handleSortDirection(e.SortExpression);
        }

        /// <summary>
        /// For each participant row, sets the format icon, hides task-group rows when task groups
        /// are off, and sets up the HyperLink3 enter link. Unlike the owner grid, this keeps the
        /// URL already bound in the markup and passes the row's own participant record to
        /// CanEnterReview.
        /// </summary>
        protected void gv_ParticipantReviews_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
                return;
            }

            var aTemp = (ParticipantDTOWrapper)e.Row.DataItem;
            if (aTemp == null)
            {
                return;
            }

            Image img = (Image)e.Row.FindControl("ImgReviewTitleFormatName");
            img.ImageUrl = "../Images/fileformat/" + aTemp.DocumentFormatName + ".gif";

            if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
            {
                WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(_loginContext, aTemp.Dto.ReviewDTO.WorkgroupId);
                if (workgroup != null && workgroup.IsTaskgroup)
                {
                    e.Row.Visible = false;
                    return;
                }
            }

            var link = e.Row.FindControl("HyperLink3") as HyperLink;
            if (_enterReviewInNewTab)
            {
                // The new-tab form swaps the LoadDocument path for Default.aspx and appends the
                // quit action; a URL such as
                // "../Review/LoadDocument.aspx?reviewid=42&participantid=7" becomes
                // "Default.aspx?reviewid=42&participantid=7&action=loaddocumentandquit".
                link.NavigateUrl = link.NavigateUrl.Replace("../Review/LoadDocument.aspx", "Default.aspx") + "&action=loaddocumentandquit";
                link.Attributes.Add("Target", "_blank");
            }
            if (link != null)
            {
                link.Visible = CanEnterReview(aTemp.Dto.ReviewDTO, aTemp.Dto);
            }
        }

        protected void gv_ParticipantReviews_OnRowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                if (string.Empty != (string)ViewState["sortExpression"] && null != (string)ViewState["sortExpression"])
                {
                    if (!_printable)
                    {
                        e.Row.Cells[0].ToolTip = Resources.Inbox.CustomResource7;
                        e.Row.Cells[1].ToolTip = Resources.Inbox.CustomResource8;
                        e.Row.Cells[2].ToolTip = Resources.Inbox.CustomResource9;
                        e.Row.Cells[3].ToolTip = Resources.Inbox.CustomResource10;
                        e.Row.Cells[4].ToolTip = Resources.Inbox.CustomResource11;
                        AddSortImage(e.Row, gv_ParticipantReviews);
                    }
                }
            }
        }

        protected void gv_ParticipantReviews_OnPageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            gv_ParticipantReviews.PageIndex = e.NewPageIndex;
        }

        protected void ParticipantReviews_OnFilterChanged(Object sender, EventArgs e)
        {
            gv_ParticipantReviews.PageIndex = 0;
        }
        #endregion

        #region Templates
        /// <summary>
        /// Binds templates without an empty-results table; the grid binds even when empty, which is
        /// why the header row is checked for null before styling.
        /// </summary>
        private void Template_DataBind(string sortExpr, bool descending)
        {
            tbl_noReview.Visible = false;
            tbl_noOwnerReview.Visible = false;
            tbl_noPartReview.Visible = false;
            tbl_noRecycleBin.Visible = false;

            var wds = MakeWrapperDataSource(_reviews, typeof(ReviewDTOWrapper));
            wds.Sort(sortExpr, descending);
            gv_Template.DataSource = wds;
            gv_Template.DataBind();

            if (_printable)
            {
                if (gv_Template.HeaderRow != null)
                {
                    gv_Template.CssClass = "printablegrid";
                    gv_Template.HeaderRow.ForeColor = Color.Black;
                }
            }

            if (_reviews.Length == 0)
            {
                // An empty template list drops the grid's CSS class and stretches the grid to full
                // width, replacing any printable style set just above.
                gv_Template.CssClass = "";
                gv_Template.Width = Unit.Percentage(100);
            }
        }

        protected void gv_Reviews_OnSorting(object sender, GridViewSortEventArgs e)
        {
            handleSortDirection(e.SortExpression);
        }

        /// <summary>
        /// Template rows get an enter link with participantid 0, since a template is entered
        /// without a participant record.
        /// </summary>
        protected void gv_Template_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
                return;
            }

            var aTemp = (ReviewDTOWrapper)e.Row.DataItem;
            if (aTemp == null)
            {
                return;
            }

            if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
            {
                WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(_loginContext, aTemp.Dto.WorkgroupId);
                if (workgroup?.IsTaskgroup == true)
                {
                    e.Row.Visible = false;
                    return;
                }
            }

            var link = (HyperLink)e.Row.FindControl("lnk_Enter");
            // A system admin sees the link only for their own templates or when the root workgroup
            // config "EnterAnyReview" allows it. Other users lose the link if either
            // CanEnterReview overload refuses, and otherwise keep the visibility set in the
            // markup.
            if (_bsMgr.IsSysAdmin(_loginContext))
            {
                link.Visible = _loginContext.SubjectId == aTemp.Dto.OwnerId || _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnterAnyReview");
            }
            else if (!_bsMgr.CanEnterReview(_loginContext, aTemp.Dto) || !_bsMgr.CanEnterReview(_loginContext, aTemp.Dto.ObjectId, 0))
            {
                link.Visible = false;
            }

            if (_enterReviewInNewTab)
            {
                link.NavigateUrl = "Default.aspx?reviewid=" + aTemp.ObjectId + "&participantid=0&action=loaddocumentandquit";
                link.Attributes.Add("Target", "_blank");
            }
            else
            {
                link.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + aTemp.ObjectId + "&participantid=0";
            }
        }

        protected void gv_Template_OnSorting(object sender, GridViewSortEventArgs e)
        {
            handleSortDirection(e.SortExpression);
        }

        /// <summary>
        /// Rows for review-id search results. Deleted reviews (Deleted == 1) are greyed in the
        /// first four columns and get no enter link; for other rows the link is built as in the
        /// owner grid, from the user's own participant record.
        /// </summary>
        protected void gv_Reviews_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
            }
            else
            {
                ReviewDTOWrapper aTemp = (ReviewDTOWrapper)e.Row.DataItem;
                if (aTemp != null)
                {
                    // The link is the first control of cell 5, so the enter column must stay at
                    // that index.
                    HyperLink link = (HyperLink)e.Row.Cells[5].Controls[0];
                    if (aTemp.Dto.Deleted == 1)
                    {
                        e.Row.Cells[0].ForeColor = Color.Gray;
                        e.Row.Cells[1].ForeColor = Color.Gray;
                        e.Row.Cells[2].ForeColor = Color.Gray;
                        e.Row.Cells[3].ForeColor = Color.Gray;
                        link.Visible = false;
                    }
                    else
                    {
                        ParticipantDTO participantDto = _bsMgr.GetParticipant(_loginContext, aTemp.Dto.ObjectId, _loginContext.SubjectId, false);
                        link.Visible = CanEnterReview(aTemp.Dto, participantDto);

                        if (_enterReviewInNewTab)
                        {
                            link.NavigateUrl = "Default.aspx?reviewid=" + aTemp.ObjectId + "&participantid=" + (participantDto != null ? participantDto.ObjectId.ToString() : "0") + "&action=loaddocumentandquit";
                            link.Attributes.Add("Target", "_blank");
                        }
                        else if (participantDto != null)
                        {
                            link.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + aTemp.ObjectId + "&participantid=" + participantDto.ObjectId;
                        }
                        else
                        {
                            link.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + aTemp.ObjectId + "&participantid=0";
                        }
                    }

                    Image img = (Image)e.Row.FindControl("ImgSearchReviewFormatName");
                    img.ImageUrl = "../Images/fileformat/" + aTemp.Dto.DocumentFormatName + ".gif";

                    if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
                    {
                        WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(_loginContext, Utils.ParseOptionalInt(aTemp.WorkgroupId, 0));
                        if (workgroup != null && workgroup.IsTaskgroup)
                        {
                            e.Row.Visible = false;
                        }
                    }
                }
            }
        }

        protected void gv_Reviews_OnRowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                if (string.Empty != (string)ViewState["sortExpression"] && null != (string)ViewState["sortExpression"])
                {
                    if (!_printable)
                    {
                        e.Row.Cells[0].ToolTip = Resources.Inbox.CustomResource7;
                        e.Row.Cells[1].ToolTip = Resources.Inbox.CustomResource12;
                        e.Row.Cells[2].ToolTip = Resources.Inbox.CustomResource14;
                        e.Row.Cells[3].ToolTip = Resources.Inbox.CustomResource10;
                        AddSortImage(e.Row, gv_Reviews);
                    }
                }
            }
        }

        /// <summary>
        /// Footer rows are skipped, header rows get tooltips and the sort arrow, and other rows get
        /// the format icon. DataItem is null for rows rebuilt from view state on postback, so those
        /// rows return early.
        /// </summary>
        protected void gv_Template_OnRowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Footer)
                return;

            if (e.Row.RowType == DataControlRowType.Header)
            {
                if (string.Empty != (string)ViewState["sortExpression"] && null != (string)ViewState["sortExpression"])
                {
                    if (!_printable)
                    {
                        // Cell 1 gets no tooltip in this grid.
                        e.Row.Cells[0].ToolTip = Resources.Inbox.CustomResource8;
                        e.Row.Cells[2].ToolTip = Resources.Inbox.SortOnTemplateOwner;
                        e.Row.Cells[3].ToolTip = Resources.Inbox.SortOnShared;
                        e.Row.Cells[4].ToolTip = Resources.Inbox.SortOnCreateDate;
                        e.Row.Cells[5].ToolTip = Resources.Inbox.SortOnUpdateDate;
                        AddSortImage(e.Row, gv_Template);
                    }
                }
            }
            else
            {
                var aTemp = (ReviewDTOWrapper)e.Row.DataItem;
                if (aTemp == null)
                    return;

                var img = (Image)e.Row.FindControl("ImgSearchReviewFormatName");
                img.ImageUrl = "../Images/fileformat/" + aTemp.Dto.DocumentFormatName + ".gif";
            }
        }

        protected void gv_Reviews2_OnSorting(object sender, GridViewSortEventArgs e)
        {
            handleSortDirection(e.SortExpression);
        }

        /// <summary>
        /// Participant-search rows can belong to other users, so the current user's own participant
        /// record is looked up by review id before the link is built. Deleted reviews are greyed
        /// and lose the link, as in gv_Reviews.
        /// </summary>
        protected void gv_Reviews2_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
            }
            else
            {
                ParticipantDTOWrapper aTemp = (ParticipantDTOWrapper)e.Row.DataItem;

                if (aTemp != null)
                {
                    var participant = _bsMgr.GetParticipant(_loginContext, aTemp.Dto.ReviewId, _loginContext.SubjectId, false);
                    HyperLink link = (HyperLink)e.Row.Cells[5].Controls[0];

                    if (aTemp.Dto.ReviewDTO.Deleted == 1)
                    {
                        e.Row.Cells[0].ForeColor = Color.Gray;
                        e.Row.Cells[1].ForeColor = Color.Gray;
                        e.Row.Cells[2].ForeColor = Color.Gray;
                        e.Row.Cells[3].ForeColor = Color.Gray;
                        link.Visible = false;
                    }
                    else
                    {
                        link.Visible = CanEnterReview(aTemp.Dto.ReviewDTO, participant);

                        if (_enterReviewInNewTab)
                        {
                            link.NavigateUrl = "Default.aspx?reviewid=" + aTemp.Dto.ReviewDTO.ObjectId + "&participantid=" + (participant != null ? participant.ObjectId.ToString() : "0") + "&action=loaddocumentandquit";
                            link.Attributes.Add("Target", "_blank");
                        }
                        else if (participant != null)
                        {
                            link.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + aTemp.Dto.ReviewDTO.ObjectId + "&participantid=" + participant.ObjectId;
                        }
                        else
                        {
                            link.NavigateUrl = "../Review/LoadDocument.aspx?reviewid=" + aTemp.Dto.ReviewDTO.ObjectId + "&participantid=0";
                        }
                    }

                    Image img = (Image)e.Row.FindControl("ImgReviewTitleFormatName");
                    img.ImageUrl = "../Images/fileformat/" + aTemp.DocumentFormatName + ".gif";

                    if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
                    {
                        WorkgroupDTO workgroup = _bsMgr.GetWorkgroup(_loginContext, aTemp.Dto.ReviewDTO.WorkgroupId);
                        if (workgroup != null && workgroup.IsTaskgroup)
                        {
                            e.Row.Visible = false;
                        }
                    }
                }
            }
        }

        protected void gv_Reviews2_OnRowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                if (string.Empty != (string)ViewState["sortExpression"] && null != (string)ViewState["sortExpression"])
                {
                    if (!_printable)
                    {
                        e.Row.Cells[0].ToolTip = Resources.Inbox.CustomResource7;
                        e.Row.Cells[1].ToolTip = Resources.Inbox.CustomResource12;
                        e.Row.Cells[2].ToolTip = Resources.Inbox.CustomResource14;
                        e.Row.Cells[3].ToolTip = Resources.Inbox.CustomResource10;
                        AddSortImage(e.Row, gv_Reviews2);
                    }
                }
            }
        }

        protected void gv_Template_OnPageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            gv_Template.PageIndex = e.NewPageIndex;
        }

        protected void Template_OnFilterChanged(Object sender, EventArgs e)
        {
            gv_Template.PageIndex = 0;
        }

        #endregion

        #region RecycleBin

        /// <summary>
        /// Binds the deleted owned reviews, or shows the empty recycle bin table when the list is
        /// empty and the tab is visible.
        /// </summary>
        private void RecycleBin_DataBind(string sortExpr, bool descending)
        {
            tbl_noOwnerReview.Visible = false;
            tbl_noPartReview.Visible = false;
            tbl_noReview.Visible = false;

            if (_reviews.Length == 0)
            {
                tbl_noRecycleBin.Visible = _tabItemRecycleBin.Visible;
                gv_RecycleBin.Visible = false;
            }
            else
            {
                tbl_noRecycleBin.Visible = false;
                var wds = MakeWrapperDataSource(_reviews, typeof(ReviewDTOWrapper));
                wds.Sort(sortExpr, descending);
                gv_RecycleBin.DataSource = wds;
                gv_RecycleBin.DataBind();

                if (_printable)
                {
                    gv_RecycleBin.CssClass = "printablegrid";
                    gv_RecycleBin.HeaderRow.ForeColor = Color.Black;
                }
            }
        }

        protected void gv_RecycleBin_OnSorting(object sender, GridViewSortEventArgs e)
        {
            handleSortDirection(e.SortExpression);
        }

        /// <summary>
        /// Recycle bin rows only get the file-format icon; there is no enter link and no task-group
        /// check.
        /// </summary>
        protected void gv_RecycleBin_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
            {
            }
            else
            {
                ReviewDTOWrapper aTemp = (ReviewDTOWrapper)e.Row.DataItem;
                if (aTemp != null)
                {
                    Image img = (Image)e.Row.FindControl("ImgRecycleBinReviewFormatName");
                    img.ImageUrl = "../Images/fileformat/" + aTemp.Dto.DocumentFormatName + ".gif";
                }
            }
        }

        protected void gv_RecycleBin_OnRowCreated(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                if (string.Empty != (string)ViewState["sortExpression"] && null != (string)ViewState["sortExpression"])
                {
                    if (!_printable)
                    {
                        e.Row.Cells[0].ToolTip = Resources.Inbox.CustomResource7;
                        e.Row.Cells[1].ToolTip = Resources.Inbox.CustomResource12;
                        // Cell 2 gets no tooltip in this grid.
                        e.Row.Cells[3].ToolTip = Resources.Inbox.CustomResource10;
                        AddSortImage(e.Row, gv_RecycleBin);
                    }
                }
            }
        }

        protected void gv_RecycleBin_OnPageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            gv_RecycleBin.PageIndex = e.NewPageIndex;
        }

        protected void RecycleBin_OnFilterChanged(Object sender, EventArgs e)
        {
            gv_RecycleBin.PageIndex = 0;
        }
        #endregion

        #region Events
        /// <summary>
        /// The search controls only store criteria in Session and reset both search grids to their
        /// first page; PreRender then runs the search from txtSearch.
        /// </summary>
        protected void chk_SearchDeleted_CheckedChanged(object sender, EventArgs e)
        {
            StoreSearchCriteria();
            gv_Reviews.PageIndex = 0;
            gv_Reviews2.PageIndex = 0;
        }

        protected void chk_SearchAllWorkgroups_CheckedChanged(object sender, EventArgs e)
        {
            StoreSearchCriteria();
            gv_Reviews.PageIndex = 0;
            gv_Reviews2.PageIndex = 0;
        }

        protected void btnGo_Click(object sender, EventArgs e)
        {
            StoreSearchCriteria();
            gv_Reviews.PageIndex = 0;
            gv_Reviews2.PageIndex = 0;
        }

        /// <summary>
        /// Callback type that lets the static search helpers report a condition without referring
        /// to this page's controls.
        /// </summary>
        public delegate void ErrorDelegate();

        /// <summary>
        /// Looks up one review by numeric id and returns it as a one-element array, or null. Text
        /// that Utils.IsNumeric32Based rejects never reaches Convert.ToInt32 and gives null. A
        /// ReviewNotFound error calls errorDelegate and returns null; any other TaraUserException
        /// is rethrown.
        /// </summary>
        public static ReviewDTO[] SearchForReviewId(LoginContext loginContext, BSInterface.BSInterface bsMgr, string filterBy, bool searchAllWorkgroups, bool searchDeleted, bool isPostBack, ErrorDelegate errorDelegate)
        {
            var securityFlags = new SecurityFlags(loginContext, bsMgr);

            ReviewDTO[] reviewDTOs;
            ReviewDTO reviewDTO = null;
            var wset = new ArrayList();

            if (Utils.IsNumeric32Based(filterBy))
            {
                reviewDTO = null;
                try
                {
                    // Workgroup 0 asks GetSearchReview to look across all workgroups; otherwise
                    // the user's current workgroup is passed.
                    if (searchAllWorkgroups)
                        reviewDTO = bsMgr.GetSearchReview(loginContext, Convert.ToInt32(filterBy), 0);
                    else
                        //Se quiere buscar en un wg especifico
                        reviewDTO = bsMgr.GetSearchReview(loginContext, Convert.ToInt32(filterBy), loginContext.WorkgroupId);

                }
                catch (TaraUserException tuex)
                {
                    if (tuex.ExceptionCode == TaraUserExceptionCode.ReviewNotFound)
                    {
                        if (errorDelegate != null)
                        {
                            errorDelegate();
                        }
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            if (reviewDTO != null)
            {
                // The owner's subject record is attached to the review before it is returned.
                reviewDTO.OwnerSubjectDTO = bsMgr.GetSubject(loginContext, reviewDTO.OwnerId, false);
                wset.Add(reviewDTO);
                // The array is built before the workgroup and deleted checks below, which can
                // still return null instead.
                reviewDTOs = (ReviewDTO[])(wset.ToArray(typeof(ReviewDTO)));
                var iDeleted = searchDeleted ? 1 : 0;

                // A review outside the current workgroup is dropped unless searchAllWorkgroups is
                // set.
                if ((reviewDTO.WorkgroupId != loginContext.WorkgroupId) && !searchAllWorkgroups)
                {
                    // not located in my current Wg – hide it
                    return null;
                }
                else if (reviewDTO.Deleted != 0 && reviewDTO.Deleted != iDeleted)
                {
                    // Example: searchDeleted false gives iDeleted 0, so a review with Deleted 1
                    // returns null; with searchDeleted true a review with Deleted 1 passes, and a
                    // review with Deleted 0 passes either way.
                    return null;
                }
            }
            else
            {
                return null;
            }

            return reviewDTOs;
        }

        /// <summary>
        /// Searches reviews by title pattern and returns at most one participant row per review,
        /// preferring the user's own row. Without searchAllWorkgroups the search stays in the
        /// current workgroup, and users who are not admins or monitors only get reviews they take
        /// part in.
        /// </summary>
        public static ParticipantDTO[] SearchParticipantReviews(LoginContext loginContext, BSInterface.BSInterface bsMgr, string filterBy, bool searchAllWorkgroups, bool isPostBack, ErrorDelegate errorDelegate, bool searchDeletedReviews)
        {
            var securityFlags = new SecurityFlags(loginContext, bsMgr);

            var manageableReviewMessage = false;
            var listParticipantParamsDto = new ListParticipantParamsDTO();
            // Blank text leaves ReviewTitle unset, so no title filter is applied.
            if (filterBy.Trim() != "")
            {
                listParticipantParamsDto.ReviewTitle = filterBy;
            }
            if (!searchAllWorkgroups)
            {
                listParticipantParamsDto.WorkgroupId = loginContext.WorkgroupId;
                if (!(securityFlags.IsWgAdmin || securityFlags.IsMonitor || securityFlags.IsSysAdmin))
                {
                    listParticipantParamsDto.SubjectId = loginContext.SubjectId; // filter reviews by participant
                }
            }
            listParticipantParamsDto.IncludeReviewDto = true;
            listParticipantParamsDto.IncludeOwnerDto = true;
            listParticipantParamsDto.IncludeDocumentFormatName = true;
            listParticipantParamsDto.IncludeDeletedReviews = searchDeletedReviews;
            // Only regular reviews are listed, sorted by end date, with review, owner and format
            // data included for the grid.
            listParticipantParamsDto.ReviewType = Reviews.REVIEWTYPE_REVIEW;
            listParticipantParamsDto.SortBy = Participants.SORT_BY_END_DATE;

            // Holds review ids already returned, so each review appears only once.
            var reviews = new HashSet<int>();
            var participantsFound = new List<ParticipantDTO>();
            var participantDTOs = bsMgr.ListParticipantsBySubject(loginContext, listParticipantParamsDto);
            // First pass over the user's own rows, skipping not-started reviews whose
            // ParentReviewId is not -1.
            foreach (var participant in participantDTOs.Where(p => p.SubjectId == loginContext.SubjectId))
            {
                if (!reviews.Contains(participant.ReviewId))
                {
                    if (participant.ReviewDTO.Status == StatusCodes.STATUS_REVIEW_NOT_STARTED && participant.ReviewDTO.ParentReviewId != -1)
                        continue;
                    reviews.Add(participant.ReviewId);
                    participantsFound.Add(participant);
                }
            }
            // Second pass over the remaining rows. A review not yet returned is added through
            // another participant's row only if the user can take control of it or holds DOREVIEW
            // on it.
            foreach (var participant in participantDTOs.Except(participantsFound))
            {
                if (!reviews.Contains(participant.ReviewId))
                {
                    if (participant.ReviewDTO.Status == StatusCodes.STATUS_REVIEW_NOT_STARTED && participant.ReviewDTO.ParentReviewId != -1)
                        continue;
                    if (bsMgr.HasTakeControlOfReviewRight(loginContext, participant.ReviewId) || bsMgr.HasParticipantRight(loginContext, participant.ReviewId, loginContext.SubjectId, 0, "DOREVIEW"))
                    {
                        reviews.Add(participant.ReviewId);
                        participantsFound.Add(participant);
                    }
                    else if (securityFlags.IsSysAdmin || bsMgr.IsWorkgroupAdmin(loginContext, participant.ReviewDTO.WorkgroupId))
                    {
                        // Reviews the user administers but has no right to enter are left out, and
                        // this flag makes errorDelegate run once after the loop.
                        manageableReviewMessage = true;
                    }
                }
            }

            if (manageableReviewMessage && errorDelegate != null)
            {
                errorDelegate();
            }

            // The returned rows keep the end-date order of the query results within each pass,
            // with first-pass rows before second-pass rows.
            return participantsFound.ToArray();
        }

        /// <summary>
        /// Builds the query for reviews owned by the current user, top-level only (ParentReviewId
        /// -1), in the current workgroup unless allWorkgroups is set. In recycle bin mode it asks
        /// for deleted reviews only and ignores the status flags; otherwise each flag adds its
        /// statuses. Example: notStarted and closed give the not-started, on-hold, starting and
        /// closed statuses.
        /// </summary>
        public static ReviewDTO[] ListOwnerReviews(LoginContext loginContext, BSInterface.BSInterface bsMgr, bool notStarted, bool inProgress, bool closed, bool completed, bool allWorkgroups, bool includeDocumentFormatName, bool recycleBinMode)
        {
            var listReviewDto = new ListReviewDTO();
            listReviewDto.ParentReviewId = -1;
            listReviewDto.ReviewType = Reviews.REVIEWTYPE_REVIEW;

            if (!allWorkgroups)
            {
                listReviewDto.WorkgroupId = loginContext.WorkgroupId;
            }
            listReviewDto.OwnerId = loginContext.SubjectId;
            if (recycleBinMode)
            {
                // Both flags are set together: deleted reviews are included and all other reviews
                // are excluded.
                listReviewDto.DeletedReviewsOnly = true;
                listReviewDto.IncludeDeletedReviews = true;
            }
            else
            {
                var reviewStatusList = new List<string>();
                // "Not started" also covers on-hold and starting reviews.
                if (notStarted)
                {
                    reviewStatusList.Add(StatusCodes.STATUS_REVIEW_NOT_STARTED);
                    reviewStatusList.Add(StatusCodes.STATUS_REVIEW_ON_HOLD);
                    reviewStatusList.Add(StatusCodes.STATUS_REVIEW_STARTING);
                }
                if (inProgress)
                {
                    // "In progress" also covers overdue reviews.
                    reviewStatusList.Add(StatusCodes.STATUS_REVIEW_IN_PROGRESS);
                    reviewStatusList.Add(StatusCodes.STATUS_REVIEW_OVERDUE);
                }
                if (closed)
                {
                    reviewStatusList.Add(StatusCodes.STATUS_REVIEW_CLOSED);
                }
                if (completed)
                {
                    reviewStatusList.Add(StatusCodes.STATUS_REVIEW_COMPLETED);
                }
                listReviewDto.Status = reviewStatusList.ToArray();
            }
            listReviewDto.IncludeOwnerDto = true;
            listReviewDto.IncludeDocumentFormatName = includeDocumentFormatName;

            return bsMgr.ListReviews(loginContext, listReviewDto);
        }
        #endregion

        #region Save General Settings

        /// <summary>
        /// Loads the any user settings into the page drop lists etc.
        /// </summary>
        private void LoadUserDefaults()
        {
            // A null result means nothing has been saved yet, and the checkboxes keep their markup
            // defaults.
            var loginSettings = _bsMgr.GetSettings(_loginContext, "Subject", _loginContext.SubjectId, "InboxSelection", false);
            if (loginSettings == null)
            {
                return;
            }

            // The string holds booleans separated by semicolons, in the order that
            // SaveUserDefaults writes them. bool.Parse throws on a field that is not True or
            // False, and a string with fewer than 11 fields throws when indexed.
            var settingString = Utils.SplitString(loginSettings.StringParam1, ';');
            chk_ParticipantNotStarted.Checked = bool.Parse(settingString[0]);
            chk_ParticipantInProgress.Checked = bool.Parse(settingString[1]);
            chk_ParticipantCompleted.Checked = bool.Parse(settingString[2]);
            chk_ClosedReviews.Checked = bool.Parse(settingString[3]);
            chk_ParticipantAllWorkgroups.Checked = bool.Parse(settingString[4]);
            chk_ReviewNotStarted.Checked = bool.Parse(settingString[5]);
            chk_ReviewInProgress.Checked = bool.Parse(settingString[6]);
            chk_ReviewClosed.Checked = bool.Parse(settingString[7]);
            chk_ReviewCompleted.Checked = bool.Parse(settingString[8]);
            chk_OwnerAllWorkgroups.Checked = bool.Parse(settingString[9]);
            chk_RecycleBinAllWorkgroups.Checked = bool.Parse(settingString[10]);
            // Strings with only 11 fields leave chk_TemplateAllWorkgroups unchanged.
            if (settingString.Length > 11)
            {
                chk_TemplateAllWorkgroups.Checked = bool.Parse(settingString[11]);
            }
        }

        /// <summary>
        /// Saves the general user settings.
        /// </summary>
        private void SaveUserDefaults()
        {
            var loginSettings = _bsMgr.GetSettings(_loginContext, "Subject", _loginContext.SubjectId, "InboxSelection", true);

            // Each bool turns into "True" or "False" in the string, which bool.Parse reads back in
            // LoadUserDefaults; the 12 fields must stay in the same order there.
            var settingString = chk_ParticipantNotStarted.Checked + ";"
                                + chk_ParticipantInProgress.Checked + ";"
                + chk_ParticipantCompleted.Checked + ";"
                                + chk_ClosedReviews.Checked + ";"
                + chk_ParticipantAllWorkgroups.Checked + ";"
                + chk_ReviewNotStarted.Checked + ";"
                + chk_ReviewInProgress.Checked + ";"
                + chk_ReviewClosed.Checked + ";"
                + chk_ReviewCompleted.Checked + ";"
                + chk_OwnerAllWorkgroups.Checked + ";"
                + chk_RecycleBinAllWorkgroups.Checked + ";"
                + chk_TemplateAllWorkgroups.Checked;

            // ObjectId 0 is treated as not yet saved; otherwise the settings are written only when
            // the string has changed, so an unchanged postback saves nothing.
            if (loginSettings.ObjectId == 0 || loginSettings.StringParam1 != settingString)
            {
                loginSettings.StringParam1 = settingString;
                _bsMgr.SaveSettings(_loginContext, loginSettings);
            }
        }
        #endregion


        #region Helpers

        /// <summary>
        /// Shows the panel and grid for the active mode only if that mode's tab is visible; the
        /// owner and participant panels also need every other mode flag to be off. On any tab other
        /// than search, the search box, its checkboxes and the Session criteria are cleared.
        /// </summary>
        private void RefreshTab()
        {
            string activeOption = tab_Action.SelectedItem.Id;

            pnl_OwnerReviews.Visible = (_ownerMode && !_searchMode && !_recycleBinMode && !_templateMode && _tabItemOwnerReviews.Visible);
            gv_OwnerReviews.Visible = (_ownerMode && !_searchMode && !_recycleBinMode && !_templateMode && _tabItemOwnerReviews.Visible);

            pnl_ParticipantReviews.Visible = (!_ownerMode && !_searchMode && !_recycleBinMode && !_templateMode && _tabItemParticipantReviews.Visible);
            gv_ParticipantReviews.Visible = (!_ownerMode && !_searchMode && !_recycleBinMode && !_templateMode && _tabItemParticipantReviews.Visible);

            pnl_SearchReviews.Visible = (_searchMode && _tabItemSearch.Visible);
            gv_Reviews.Visible = (_searchMode && _tabItemSearch.Visible);
            gv_Reviews2.Visible = (_searchMode && _tabItemSearch.Visible);
            lit_SearchInstructions.Visible = (_searchMode && _tabItemSearch.Visible);

            pnl_RecycleBin.Visible = (_recycleBinMode && _tabItemRecycleBin.Visible);
            gv_RecycleBin.Visible = (_recycleBinMode && _tabItemRecycleBin.Visible);

            gv_Template.Visible = _templateMode && _tabItemTemplates.Visible;
            pnl_Template.Visible = _templateMode && _tabItemTemplates.Visible;

            if (activeOption != TAB_SEARCH_OPTION)
            {
                // clear the search criteria.
                ClearSearchCriteria();
                lbl_ErrorMesg.Visible = false;
            }
        }

        /// <summary>
        /// Lists the current user's participant rows for reviews in progress or overdue, filtered
        /// by the participant status checkboxes and, unless chk_ParticipantAllWorkgroups is
        /// checked, by the current workgroup.
        /// </summary>
        private ParticipantDTO[] ListParticipantReviews()
        {
            var statuses = new List<string>();
            var reviewStatuses = new List<string>();

            var listParticipantParams = new ListParticipantParamsDTO();
            listParticipantParams.SubjectId = _loginContext.SubjectId;
            if (!chk_ParticipantAllWorkgroups.Checked)
            {
                listParticipantParams.WorkgroupId = _loginContext.WorkgroupId;
            }
            // In-progress and overdue reviews are always included. Closed and completed reviews are
            // added only when chk_ClosedReviews is checked.
            reviewStatuses.Add(StatusCodes.STATUS_REVIEW_IN_PROGRESS);
            reviewStatuses.Add(StatusCodes.STATUS_REVIEW_OVERDUE);
            if (chk_ClosedReviews.Checked)
            {
                reviewStatuses.Add(StatusCodes.STATUS_REVIEW_CLOSED);
                reviewStatuses.Add(StatusCodes.STATUS_REVIEW_COMPLETED);
            }
            listParticipantParams.ReviewStatus = reviewStatuses.ToArray();
            if (chk_ParticipantInProgress.Checked)
            {
                // The participant "in progress" filter also includes offline participants.
                statuses.Add(StatusCodes.STATUS_PARTICIPANT_IN_PROGRESS);
                // Example: checking only "in progress" asks for both the in-progress and offline
                // participant statuses.
                statuses.Add(StatusCodes.STATUS_PARTICIPANT_OFFLINE);
            }
            if (chk_ParticipantNotStarted.Checked)
            {
                statuses.Add(StatusCodes.STATUS_PARTICIPANT_NOT_STARTED);
            }
            if (chk_ParticipantCompleted.Checked)
            {
                statuses.Add(StatusCodes.STATUS_PARTICIPANT_COMPLETED);
            }
            listParticipantParams.Status = statuses.ToArray();

            listParticipantParams.IncludeReviewDto = true;
            listParticipantParams.IncludeOwnerDto = true;
            listParticipantParams.IncludeDocumentFormatName = true;
            listParticipantParams.ReviewType = Reviews.REVIEWTYPE_REVIEW;
            listParticipantParams.SortBy = Participants.SORT_BY_END_DATE;
            var participants = _bsMgr.ListParticipantsBySubject(_loginContext, listParticipantParams);

            // After the query, rows from multiphase flows and from reviews the user owns are
            // dropped, so owners do not see their own reviews in this list.
            var iteratedParticipants = participants.Where(participant => !_appMgr.GetReviewFlow(participant.ReviewDTO.ReviewFlow).IsMultiphase)
                .Where(participant => participant.ReviewDTO.OwnerId != _loginContext.SubjectId)
                .ToArray();

            return iteratedParticipants;
        }

        private IEnumerable<ReviewDTO> ListTemplates(bool allWorkgroups)
        {
            // Workgroup 0 lists templates across all workgroups; otherwise only the current
            // workgroup's templates are listed.
            var listReviewDto = new ListReviewDTO()
                                        {
                                            WorkgroupId = allWorkgroups ? 0 :_loginContext.WorkgroupId
                                        };
            return _bsMgr.ListTemplates(_loginContext, listReviewDto);
        }

        /// <summary>
        /// Clicking the same column flips the direction, and a new column starts ascending.
        /// Example: clicking "Title" twice stores false and then true. PreRender reads these keys
        /// when it rebinds.
        /// </summary>
        protected void handleSortDirection(String sortExp)
        {
            string lastSortexp = (string)ViewState["sortExpression"];
            // For a new column the stored direction is not read, so the null that
            // tab_Action_TabSelected leaves is not cast there.
            bool lastDescending = (lastSortexp != sortExp) ? false : !((bool)ViewState["descending"]);
            ViewState["sortExpression"] = sortExp;
            ViewState["descending"] = lastDescending;
        }

        /// <summary>
        /// Adds a spacer and an up or down arrow image to the header cell of the sorted column, if
        /// the grid has such a column. For "EndDate", "CreateDate" and "UpdateDate" the mapping is
        /// reversed. Example: "Title" ascending and "EndDate" descending both show rollup.png,
        /// while "ReviewEndDate" follows the normal mapping.
        /// </summary>
        private void AddSortImage(GridViewRow headerRow, GridView gv)
        {
            var sortexp = (string)ViewState["sortExpression"];

            int sortcolumnindex = GetSortColumnIndex(sortexp, gv);
            if (-1 == sortcolumnindex)
                return;
            bool descending = (bool)(ViewState["descending"] ?? false);
            bool isNicknameAlreadyAdded = (sortexp == "EndDate") || (sortexp == "CreateDate") || (sortexp == "UpdateDate");
            Image sortImage = new Image();
            if ((descending && isNicknameAlreadyAdded) || (!descending && !isNicknameAlreadyAdded))
            {
                sortImage.ImageUrl = "../images/rollup.png";
                sortImage.ToolTip = Resources.Inbox.CustomResource15;
            }
            else
            {
                sortImage.ImageUrl = "../images/rolldown.png";
                sortImage.ToolTip = Resources.Inbox.CustomResource16;
            }

            headerRow.Cells[sortcolumnindex].Controls.Add(new LiteralControl("&nbsp;&nbsp;"));

            headerRow.Cells[sortcolumnindex].Controls.Add(sortImage);
        }

        /// <summary>
        /// Returns the index of the first column whose SortExpression equals strCol, or -1 when
        /// none matches; AddSortImage then draws no arrow.
        /// </summary>
        private int GetSortColumnIndex(String strCol, GridView gv)
        {

            foreach (DataControlField col in gv.Columns)
            {
                if (col.SortExpression == strCol)
                {
                    return gv.Columns.IndexOf(col);
                }
            }

            return -1;
        }

        private void ProcessFilter()
        {
            filterBy = ProcessFilter(txtSearch.Text);
        }

        /// <summary>
        /// Numeric text is kept as an id, each '*' becomes '%', text without '*' gets '%' appended
        /// for a prefix match, and blank text becomes "". Examples: "abc" gives "abc%", and "a*c"
        /// gives "a%c".
        /// </summary>
        public static string ProcessFilter(string filter)
        {
            string processed;
            if (Utils.IsNumeric(filter))
            {
                processed = filter;
            }
            else
            {
                if (filter.Trim() != "")
                {
                    if (filter.Contains("*"))
                    {
                        processed = filter.Replace("*", "%");
                    }
                    else
                    {
                        processed = filter + "%";
                    }
                }
                else
                {
                    processed = "";
                }
            }
            return processed;
        }

        /// <summary>
        /// Stores the search box and checkbox states in Session, the checkboxes as "True" or
        /// "False" text, and hides any earlier error message.
        /// </summary>
        private void StoreSearchCriteria()
        {
            lbl_ErrorMesg.Visible = false;
            Session["InboxSearchValue"] = txtSearch.Text;
            Session["InboxSearchDeleted"] = chk_SearchDeleted.Checked.ToString();
            Session["InboxSearchAllWg"] = chk_SearchAllWorkgroups.Checked.ToString();
        }

        /// <summary>
        /// Resets the search controls and removes the three Session keys, so the next load in
        /// search mode starts empty.
        /// </summary>
        private void ClearSearchCriteria()
        {
            txtSearch.Text = "";
            chk_SearchDeleted.Checked = false;
            chk_SearchAllWorkgroups.Checked = false;
            Session.Remove("InboxSearchValue");
            Session.Remove("InboxSearchDeleted");
            Session.Remove("InboxSearchAllWg");
        }
        #endregion

        #region Web Form Designer generated code

        /// <summary>
        /// Wires PreRender to Inbox_PreRender and the tab strip's Click and TabSelected events
        /// during Init, before Load runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.PreRender += new EventHandler(Inbox_PreRender);
            tab_Action.Click += new TabStripCtrl.ClickEventHandler(tab_Action_Click);
            tab_Action.TabSelected += new TabStripCtrl.TabSelectedEventHandler(tab_Action_TabSelected);
        }

        #endregion

        /// <summary>
        /// Runs as a postback event after Load and before PreRender. RefreshTab runs first, and
        /// then exactly one mode flag is set from the chosen tab id; an unknown id leaves the flags
        /// unchanged. The flags go to ViewState, the sort keys are cleared so PreRender applies the
        /// new mode's default sort, and four grids return to their first page.
        /// </summary>
        private void tab_Action_TabSelected(object sender, TabStripCtrl.TabItem e)
        {
            RefreshTab();
            switch (tab_Action.SelectedItem.Id)
            {
                case TAB_OWNER_OPTION:
                    _ownerMode = true;
                    _searchMode = false;
                    _recycleBinMode = false;
                    _templateMode = false;
                    break;
                case TAB_PARTICIPANT_OPTION:
                    _ownerMode = false;
                    _searchMode = false;
                    _recycleBinMode = false;
                    _templateMode = false;
                    break;
                case TAB_SEARCH_OPTION:
                    _ownerMode = false;
                    _searchMode = true;
                    _recycleBinMode = false;
                    _templateMode = false;
                    break;
                case TAB_RECYCLEBIN_OPTION:
                    _ownerMode = false;
                    _searchMode = false;
                    _recycleBinMode = true;
                    _templateMode = false;
                    break;
                case TAB_TEMPLATES_OPTION:
                    _ownerMode = false;
                    _searchMode = false;
                    _recycleBinMode = false;
                    _templateMode = true;
                    break;
            }

            ViewState["_ownerMode"] = _ownerMode;
            ViewState["_searchMode"] = _searchMode;
            ViewState["_recycleBinMode"] = _recycleBinMode;
            ViewState["_templateMode"] = _templateMode;
            ViewState["sortExpression"] = null;
            ViewState["descending"] = null;

            gv_OwnerReviews.PageIndex = 0;
            gv_ParticipantReviews.PageIndex = 0;
            gv_Template.PageIndex = 0;
            gv_RecycleBin.PageIndex = 0;
        }

        private void tab_Action_Click(string sender, LinkButton e)
        {
        }

        /// <summary>
        /// Bit flags read from the InboxCustomAction query value; values combine, so 3 holds both
        /// bits.
        /// </summary>
        [Flags]
        protected enum InboxCustomAction : short
        {
            None = 0,
            EnterReviewInNewTab = 1,
            ManageReviewInNewTab = 2
        }
    }
}
