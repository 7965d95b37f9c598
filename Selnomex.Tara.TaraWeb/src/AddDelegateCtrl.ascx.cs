/*
 * Lets a logged-in user pick delegate candidates for a review by searching, from everyone or from
 * a distribution list, and hands the picks to the host through Event_AddedParticipant. OnInit
 * fills the heading labels, and PageLoad, when called on the first request, builds the list
 * dropdown. Postbacks go through LoadDelegateList, which fetches the review, loads the candidates,
 * sorts them by full name and binds the grid. Row binding uses that same review to check each
 * candidate's workgroup role against MinimumPermission. ViewState carries the review id,
 * permissions, selection mode and sort order between requests.
 */
using System;
using System.Web.UI;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public class AddDelegateCtrl : TaraControlLoggedin
    {
        #region iVariables
        /// <summary>
        /// Cleared and refilled by each add action just before Event_AddedParticipant is raised, so
        /// handlers read the current picks from here.
        /// </summary>
        public List<ParticipantDTO> SelectedParticipantDTO = new List<ParticipantDTO>();
        /// <summary>
        /// Raised after SelectedParticipantDTO has been filled, either by the multi-select add
        /// button or by a single row's link.
        /// </summary>
        public EventHandler Event_AddedParticipant;
        public string AddParticipantText;
        /// <summary>
        /// Format string read from local resources in Page_Load and kept so header rows bound later
        /// can apply the same text with AddParticipantText.
        /// </summary>
        private string MultipleHeadingText;
        private String SearchText = string.Empty;
        protected string _sortExp = null;
        protected bool _sortDir = false;
        /// <summary>
        /// Set by LoadDelegateList just before binding and not kept across requests;
        /// gv_ListEntries_OnRowDataBound reads its WorkgroupId, so the grid can only be bound after
        /// this is fetched.
        /// </summary>
        private ReviewDTO _review;
        #endregion

        protected Label lblSingleTitleHeading;
        protected Label lblMultipleTitleHeading;
        protected DropDownList cbo_Lists;
        protected HtmlGenericControl pnl_Search;
        protected TextBox txtSearchText;
        protected Button btnGo;
        protected GridView gv_ListEntries;
        protected HtmlTable tbl_noDistList;
        protected Label Label10;
        protected Label Label11;
        protected Label lblSingleSelectedHeader;
        protected Label lblMultipleSelectedHeader;
        protected HtmlTableRow tr_noDistList;
        protected Literal lit_noDistList;
        protected Panel pnMultipleSelectionButton;
        protected Button cmd_SelectAll;
        protected Button cmd_DeselectAll;
        protected Button btnAdd;

        /// <summary>
        /// Kept in ViewState; Convert.ToInt32 on a missing entry gives 0 until a value is set.
        /// </summary>
        public int ReviewId
        {
            get { return Convert.ToInt32(ViewState["ReviewId"]); }
            set { ViewState["ReviewId"] = value; }
        }

        /// <summary>
        /// The getter returns null until set. The setter drops null and empty entries, so a
        /// three-entry array with one empty and one null entry is stored with just the remaining
        /// one.
        /// </summary>
        public string[] MinimumPermission
        {
            get { return (string[])ViewState["MinimumPermission"]; }
            set
            {
                var returnList = new List<string>();

                foreach (string perm in value)
                {
                    if (perm != null && perm != string.Empty)
                    {
                        returnList.Add(perm);
                    }
                }
                ViewState["MinimumPermission"] = returnList.ToArray(); ;
            }
        }

        /// <summary>
        /// Runs Page_Load during Init, before the page's load phase, so AddParticipantText must be
        /// set by then; if it is not, string.Format fills the headings with an empty value.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            Page_Load();
            base.OnInit(e);
        }

        #region H:
        /// <summary>
        /// Builds the list dropdown only on the first request; postbacks leave the items as they
        /// are.
        /// </summary>
        public void PageLoad()
        {
            if (!IsPostBack)
            {
                 SetDistListType();
            }
        }

        /// <summary>
        /// Formats both heading resources with AddParticipantText; a missing resource leaves that
        /// label's markup text unchanged.
        /// </summary>
        protected void Page_Load()
        {
            object objectText = this.GetLocalResourceObject("lblMultipleTitleHeading.Text");
            if (objectText != null)
            {
                this.lblMultipleTitleHeading.Text = string.Format(objectText.ToString(), this.AddParticipantText);
            }

            this.MultipleHeadingText = (string)this.GetLocalResourceObject("lblMultipleSelectedHeader.Text");
            if (MultipleHeadingText != null)
            {
                this.lblMultipleSelectedHeader.Text = string.Format(MultipleHeadingText, this.AddParticipantText);
            }
        }
        #endregion


        #region E:
        protected void btnGo_Click(object sender, EventArgs e)
        {
            LoadDelegateList();
        }

        /// <summary>
        /// Collects every checked row from the posted form, then lets the host handle
        /// SelectedParticipantDTO.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            PopulateListOfParticipants();
            Event_AddedParticipant.Invoke(this, e);
        }

        /// <summary>
        /// Toggles the name sort: with no sort stored it starts descending, otherwise it flips the
        /// stored flag. After the first bind SetSortingImage stores FullName ascending, so the
        /// first click gives descending and the next gives ascending. The grid is then reloaded so
        /// the new order applies.
        /// </summary>
        protected void btnFullNameHeader_OnClick(object sender, EventArgs e)
        {
            bool newsortDir = ((ViewState["sortExpression"] == null) || !(bool)ViewState["descending"]);
            ViewState["sortExpression"] = _sortExp = "FullName";
            ViewState["descending"] = _sortDir = newsortDir;
            LoadDelegateList();
            return;
        }

        /// <summary>
        /// Single-pick path: the row link's command argument holds the candidate's subject id, so
        /// the selection is cleared and holds just that one participant when the event fires.
        /// </summary>
        protected void btnAddDelegateUser_OnCommand(object sender, CommandEventArgs e)
        {
            this.SelectedParticipantDTO.Clear();
            String cmdArgument = e.CommandArgument.ToString();
            int subjectid = Convert.ToInt32(cmdArgument);

            PopulateListOfParticipants(subjectid);
            Event_AddedParticipant.Invoke(this, e);
        }

        /// <summary>
        /// Every row other than the header and footer is treated as a candidate row. Each one calls
        /// GetWorkgroupMember, so binding costs one back-end call per candidate, and it needs
        /// _review already set by LoadDelegateList.
        /// </summary>
        protected void gv_ListEntries_OnRowDataBound(object sender, GridViewRowEventArgs e)
        {
            if ((e.Row.RowType != DataControlRowType.Header) && (e.Row.RowType != DataControlRowType.Footer))
            {
                DistEntryDTO d = (DistEntryDTO)e.Row.DataItem;
                CheckBox cb = (CheckBox)e.Row.FindControl("chk_Selected");
                WorkgroupMemberDTO m = Owner.BSInterface.GetWorkgroupMember(Owner.LoginContext, d.SubjectId, _review.WorkgroupId);

                var chkAddDelegateUser = (HtmlInputCheckBox)e.Row.FindControl("chkAddDelegateUser");
                var lblFullName = (Label)e.Row.FindControl("lblFullName");
                var lblEmail = (Label)e.Row.FindControl("lblEmail");
                var btnAddDelegateUser = (LinkButton)e.Row.FindControl("btnAddDelegateUser");
                var lblAddDelegateUser = (Label)e.Row.FindControl("lblAddDelegateUser");

                lblFullName.Text = d.SubjectDTO.FullName;
                lblEmail.Text = d.SubjectDTO.MailAddress;
                // Candidates holding a required role get an enabled checkbox and the add link.
                // Others get a disabled checkbox, which a browser does not post, and a label in
                // place of the link, so they cannot be picked.
                if (Owner.BSInterface.IsCandidateHasRole(this.Owner.LoginContext, m, this.MinimumPermission))
                {
                    chkAddDelegateUser.Disabled = false;
                    chkAddDelegateUser.Visible = true;
                    btnAddDelegateUser.Visible = true;
                    lblAddDelegateUser.Visible = false;
                }
                else
                {
                    chkAddDelegateUser.Disabled = true;
                    chkAddDelegateUser.Visible = true;
                    btnAddDelegateUser.Visible = false;
                    lblAddDelegateUser.Visible = true;
                }

                // The checkbox value and the link argument both carry the subject id that
                // PopulateListOfParticipants later turns into a participant.
                chkAddDelegateUser.Value = m.SubjectId.ToString();
                btnAddDelegateUser.CommandArgument = m.SubjectId.ToString();
            }

            // The header is rebuilt on every bind, so its label text and sort icon are applied
            // again here.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                var lblMultipleSelectedHeader = (Label)e.Row.FindControl("lblMultipleSelectedHeader");
                if (lblMultipleSelectedHeader != null)
                {
                    if (this.MultipleHeadingText != null)
                    {
                        lblMultipleSelectedHeader.Text = string.Format(MultipleHeadingText, this.AddParticipantText);
                    }
                }

                SetSortingImage(e.Row);
            }
        }
        #endregion

        #region Delegate list
        protected void cbo_Lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "-2" is the find-user entry: it shows the search box and hides the results without
            // loading, so nothing is fetched until Go is clicked. Any other choice clears the
            // search text and loads at once.
            if (cbo_Lists.SelectedValue == "-2")
            {
                this.pnl_Search.Visible = true;
                this.btnGo.Visible = true;
                this.gv_ListEntries.Visible = false;
                this.tr_noDistList.Visible = false;
                this.tbl_noDistList.Visible = true;
            }
            else
            {
                pnl_Search.Visible = false;
                btnGo.Visible = false;
                txtSearchText.Text = string.Empty;
                LoadDelegateList();
            }
        }

        private void DisplayMode()
        {
        }


        /// <summary>
        /// Fixed entries come first: "-2" for find user, "-1" for everyone, and "-3" as a heading
        /// that is added only when at least one distribution list exists. Each list follows with
        /// its ObjectId as its value, and the first entry, find user, is selected by default.
        /// </summary>
        private void SetDistListType()
        {
            cbo_Lists.Items.Clear();

            List<DistListDTO> dl = new List<DistListDTO>();
            ListItem l = new ListItem(Selnomex.Tara.BSInterface.DistLists.GetDistListNameFindUser(), "-2");
            cbo_Lists.Items.Add(l);
            ListItem l2 = new ListItem(Selnomex.Tara.BSInterface.DistLists.GetDistListNameEveryone(), "-1");
            cbo_Lists.Items.Add(l2);

            DistListDTO[] dDistListMasters = Owner.BSInterface.ListAllDistLists(Owner.LoginContext);
            if (dDistListMasters.Length != 0)
            {
                ListItem l3 = new ListItem(Selnomex.Tara.BSInterface.DistLists.GetDistListNameDistList(), "-3");
                cbo_Lists.Items.Add(l3);
            }
            foreach (DistListDTO d in dDistListMasters)
            {
                ListItem item = new ListItem(d.Title, d.ObjectId.ToString());
                cbo_Lists.Items.Add(item);
            }

            LoadDelegateList();
        }


        /// <summary>
        /// On the first request it fetches nothing and only shows the empty state and the selection
        /// buttons. On a postback it loads candidates for the chosen entry, sorts them by full
        /// name, and either binds them or shows the no-users message.
        /// </summary>
        public void LoadDelegateList()
        {
            if (IsPostBack)
            {
                if (cbo_Lists.SelectedValue == "-2")
                {
                    pnl_Search.Visible = true;
                    btnGo.Visible = true;
                }
                else
                {
                    pnl_Search.Visible = false;
                    btnGo.Visible = false;
                }
            }
            else
            {
                this.gv_ListEntries.Visible = false;
                this.tr_noDistList.Visible = false;
                this.tbl_noDistList.Visible = true;

                DisplayMultiSelectionButton();
                return;
            }

            // Must come before DataBind, because row binding reads this review's workgroup.
            _review = Owner.BSInterface.GetReview(Owner.LoginContext, this.ReviewId);

            // Computed for every branch but passed on only when find user is chosen.
            SearchText = WebUtils.AddWildcard(this.txtSearchText.Text);
            lit_noDistList.Text = string.Empty;

            List<DistEntryDTO> dTempArray;

            if (cbo_Lists.SelectedValue == "-2")
            {
                dTempArray = Owner.BSInterface.SearchDelegateCandidates(
                    Owner.LoginContext
                    , SearchText
                    , this.ReviewId);
            }
            else if (cbo_Lists.SelectedValue == "-1")
            {
                // "-1" (everyone) goes through the same distribution-list call as a real list,
                // with -1 passed as the list id.
                dTempArray = Owner.BSInterface.GetDelegateCandidatesFromDistributionList(
                    Owner.LoginContext
                    , Convert.ToInt32(cbo_Lists.SelectedValue)
                    , this.ReviewId
                    , Owner.LoginContext.WorkgroupId
                    , false);
            }else{
                // "-3" is only the heading above the distribution lists, so choosing it shows a
                // prompt and returns before sorting or binding.
                if (cbo_Lists.SelectedValue == "-3")  
                {
                    lit_noDistList.Text = this.GetLocalResourceObject("NoDistributionListSelected").ToString();

                    this.gv_ListEntries.Visible = false;
                    this.tbl_noDistList.Visible = true;
                    this.tr_noDistList.Visible = true;

                    return;
                }                    

                dTempArray = Owner.BSInterface.GetDelegateCandidatesFromDistributionList(
                    Owner.LoginContext
                    , Convert.ToInt32(cbo_Lists.SelectedValue)
                    , this.ReviewId
                    , Owner.LoginContext.WorkgroupId
                    , false);
            }

            // Sort the candidate first before binding to gridview
            if (this.ViewState["sortExpression"] != null && this.ViewState["sortExpression"].ToString() == "FullName" && this.ViewState["descending"].ToString() == "True")
            { dTempArray = dTempArray.OrderByDescending(d => d.SubjectDTO.FullName).ToList(); }
            else { dTempArray = dTempArray.OrderBy(d => d.SubjectDTO.FullName).ToList(); }

            if (dTempArray.Count > 0)
            {
                // A null selection mode counts as multiple: column 2 is shown for multiple
                // selection and column 3 for single.
                if(SelectionMode == null || SelectionMode == Selection.MultipleSelection)
                {
                    this.gv_ListEntries.Columns[2].Visible = true;
                    this.gv_ListEntries.Columns[3].Visible = false;
                }
                else
                {
                    this.gv_ListEntries.Columns[2].Visible = false;
                    this.gv_ListEntries.Columns[3].Visible = true;
                }

                this.gv_ListEntries.DataSource = dTempArray;
                this.gv_ListEntries.DataBind();

                this.gv_ListEntries.Visible = true;
                this.tbl_noDistList.Visible = false;
                this.tr_noDistList.Visible = false;
            }
            else
            {
                // No candidates: the grid is hidden and the not-found message goes in the
                // empty-state row.
                this.gv_ListEntries.Visible = false;
                this.tbl_noDistList.Visible = true;
                this.tr_noDistList.Visible = true;
                this.lit_noDistList.Text = this.GetLocalResourceObject("NoUsersFound").ToString(); 
            }

            DisplayMultiSelectionButton();
        }
        #endregion

        /// <summary>
        /// Posted keys of the row checkboxes contain "$chkAddDelegateUser", and only checked boxes
        /// are posted. With subject ids 12 and 40 checked, the values join to "12,40" and give two
        /// participants. With none checked, the split yields one empty string, which is skipped.
        /// </summary>
        public void PopulateListOfParticipants()
        {
            string[] checkBox = ExtractSelectedCheckBox("$" + "chkAddDelegateUser", Request.Form);
            this.SelectedParticipantDTO.Clear();
            foreach (string chkSubjectId in checkBox)
            {
                if (chkSubjectId != string.Empty)
                {
                    int subjectId = Convert.ToInt32(chkSubjectId);
                    PopulateListOfParticipants(subjectId);
                }
            }
        }

        /// <summary>
        /// Appends without clearing, so callers clear SelectedParticipantDTO first; the current
        /// user is recorded as the one delegating.
        /// </summary>
        public void PopulateListOfParticipants(int subjectid)
        {
            ParticipantDTO _dTempParticipant = new ParticipantDTO
            {
                ReviewId = this.ReviewId,
                SubjectId = subjectid,
                DelegatedBy = Owner.LoginContext.SubjectId
            };

            SelectedParticipantDTO.Add(_dTempParticipant);
        }

        /// <summary>
        /// Joins the values of all form keys that contain the pattern with commas and splits them
        /// again. The result has one entry per posted value, or a single empty entry when nothing
        /// matches.
        /// </summary>
        private string[] ExtractSelectedCheckBox(string pattern, NameValueCollection keys)
        {
            string returnString = string.Empty;
            foreach (String key in keys.Keys)
            {
                if (key.Contains(pattern))
                {
                    if (Request.Form[key] != null)
                    {
                        if (returnString == string.Empty)
                            returnString = keys[key].ToString();
                        else
                            returnString = returnString + "," + keys[key].ToString();
                    }
                }
            }
            return returnString.ToString().Split(',');
        }

        /// <summary>
        /// Returns to the find-user entry and empties the search text and the selection. On a
        /// postback LoadDelegateList then runs a search with the blank text, and the lines after it
        /// hide whatever that bound.
        /// </summary>
        public void ResetControl()
        {
            this.txtSearchText.Text = string.Empty;
            this.cbo_Lists.SelectedIndex = 0;
            this.SelectedParticipantDTO.Clear();
            this.LoadDelegateList();

            this.gv_ListEntries.Visible = false;
            this.tr_noDistList.Visible = false;
            this.tbl_noDistList.Visible = true;
        }

        // SPECIFY THE IMAGE TAG.	
        private void SetSortingImage(GridViewRow HeaderRow)
        {
            // The first header bind stores the default sort, FullName ascending, which later
            // toggles read. Descending shows rolldown and ascending shows rollup.
            Image sortImage = new Image { ID = "imgSort" };

            if (this.ViewState["sortExpression"] == null) this.ViewState["sortExpression"] = "FullName";
            if (this.ViewState["descending"] == null) this.ViewState["descending"] = false;

            if (this.ViewState["sortExpression"].ToString() == "FullName")
            {
                if (this.ViewState["descending"].ToString() == "True")
                {
                    sortImage.ImageUrl = this.ResolveUrl("../images/rolldown.png");
                    sortImage.ToolTip = this.GetLocalResourceObject("Descending").ToString();
                }
                else
                {
                    sortImage.ImageUrl = this.ResolveUrl("../images/rollup.png");
                    sortImage.ToolTip = this.GetLocalResourceObject("Ascending").ToString();
                }
            }
            else
            {
                sortImage.ImageUrl = this.ResolveUrl("../images/rolldown.png");
                sortImage.ToolTip = this.GetLocalResourceObject("Ascending").ToString();
            }

            // ADD IMAGE TO HEADER.	
            HeaderRow.Cells[0].Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
            // The icon goes into the first header cell after two non-breaking spaces.
            HeaderRow.Cells[0].Controls.Add(sortImage);
        }

        /// <summary>
        /// Null until set, and every reader here handles null as multiple selection.
        /// </summary>
        public Selection? SelectionMode
        {
            get { return (Selection?)ViewState["SelectionMode"]; }
            set { ViewState["SelectionMode"] = value; }
        }

        /// <summary>
        /// Shows the multi-select buttons and multi headings for null or MultipleSelection, and the
        /// single-pick headings otherwise.
        /// </summary>
        private void DisplayMultiSelectionButton()
        {
            if (SelectionMode == null || SelectionMode == Selection.MultipleSelection)
            {
                this.pnMultipleSelectionButton.Visible = true;
                this.lblMultipleTitleHeading.Visible = true;
                this.lblMultipleSelectedHeader.Visible = true;
                this.lblSingleTitleHeading.Visible = false;
                this.lblSingleSelectedHeader.Visible = false;
            }
            else
            {
                this.pnMultipleSelectionButton.Visible = false;
                this.lblMultipleTitleHeading.Visible = false;
                this.lblMultipleSelectedHeader.Visible = false;
                this.lblSingleTitleHeading.Visible = true;
                this.lblSingleSelectedHeader.Visible = true;
            }
        }
    }

    /// <summary>
    /// Whether the delegate control lets the user pick one person or several.
    /// </summary>
    public enum Selection
    {
        SingleSelection,
        MultipleSelection
    }
}
