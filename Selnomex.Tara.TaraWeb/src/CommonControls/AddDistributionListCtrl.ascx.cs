#region

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using static Selnomex.Tara.BSInterface.DistLists;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using static Selnomex.Tara.BSInterface.Configs;

#endregion

namespace Selnomex.Tara.TaraWeb.CommonControls
{
    /// <summary>
    /// 
    /// </summary>
    /// <remarks>
    /// REVISION HISTORY
    /// 08/12/07 	6.2.0.75 	add items to distribution list problem, list is not refresh after modify and not displaying at web page, click on Web button add but none of changed was saved.
    /// </remarks>
    public class AddDistributionListCtrl : TaraControlLoggedin
    {
        #region events

        public EventHandler Event_AddedDistributionUser;

        #endregion

        #region server bound controls
        protected Label lblWorkgroupMember;
        protected DropDownList cbo_Lists;
        protected HtmlGenericControl pnl_Search;
        protected TextBox txtSearchText;
        protected Button btnGo;
        protected GridView gv_ListEntries;
        protected HtmlTable tbl_noDistList;
        protected Label Label10;
        protected Label Label11;
        protected Label Label12;
        protected HtmlTableRow tr_noDistList;
        protected Literal lit_noDistList;
        protected Panel pnMultipleSelectionButton;
        protected HtmlInputButton cmd_SelectAll;
        protected HtmlInputButton cmd_DeselectAll;
        protected Button btnAdd;

        protected string _sortExp = null;
        protected bool _sortDir = false;

        /// <summary>
        /// The Distribution List
        /// </summary>
        public List<DistEntryDTO> DistEntryDTO = new List<DistEntryDTO>();

        private string SearchText = string.Empty;
        protected WorkgroupDTO _workgroupDTO;
        private ValidReviewRoles _validRoles;
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the workgroup id.
        /// </summary>
        public int WorkgroupId
        {
            get
            {
                int workgroupId;
                // Falls back to the login workgroup when view state has no parseable id, so this
                // getter never throws.
                if (ViewState["WorkgroupId"] == null || !int.TryParse(ViewState["WorkgroupId"].ToString(), out workgroupId))    
                {
                    workgroupId = Owner.LoginContext.WorkgroupId;
                }
                return workgroupId;
            }
            set
            {
                ViewState["WorkgroupId"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the edit mode flag. When the edit mode is true
        /// display the inprogress members.
        /// </summary>
        public bool EditMode
        {
            get
            {
                // Convert.ToBoolean turns a missing view state entry (null) into false.
                return Convert.ToBoolean(ViewState["EditMode"]);
            }
            set
            {
                ViewState["EditMode"] = value;
            }
        }
        #endregion

        #region Event handlers

        protected override void OnInit(EventArgs e)
        {
            // Page_Load is called by hand during OnInit because it takes no event arguments and so
            // is not wired up as a load handler.
            Page_Load();
            base.OnInit(e);
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        protected void Page_Load()
        {
        }

        /// <summary>
        /// Handles the Click event of the btnGo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            // populate the GUI
            LoadDistributionList();
        }

        /// <summary>
        /// Reads the checked rows into DistEntryDTO before clearing them, so subscribers see the
        /// selection; the handler is raised without a null check and must be attached first.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // save existing data
            PopulateListOfParticipants();

            // reset the data
            foreach (GridViewRow thisGridViewRow in gv_ListEntries.Rows)
            {
                if (thisGridViewRow.RowType == DataControlRowType.DataRow)
                {
                    // extract individual controls
                    HtmlInputCheckBox thisCheckbox = (HtmlInputCheckBox)thisGridViewRow.FindControl("chkSelectedUser");
                    DropDownList thisDropdownList = (DropDownList)thisGridViewRow.FindControl("cbo_Role");
                    HtmlInputCheckBox thischeckManagerDelegator = (HtmlInputCheckBox)thisGridViewRow.FindControl("chkManagerDelegator");

                    thisCheckbox.Checked = false;
                    thisDropdownList.Enabled = false;
                    thischeckManagerDelegator.Checked = false;
                }
            }

            // raise event
            Event_AddedDistributionUser(this, e);
        }

        protected void btnFullNameHeader_OnClick(object sender, EventArgs e)
        {
            string sortExp = (string)ViewState["sortExpression"];
            // The first click sorts descending; each later click flips the stored direction.
            bool sortDir = sortExp == null ? true : !(bool)ViewState["descending"];

            ViewState["sortExpression"] = _sortExp = "FullName";
            ViewState["descending"] = _sortDir = sortDir;

            LoadDistributionList();
        }

        /// <summary>
        /// Handles the RowDataBound event of the Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GridViewRowEventArgs" /> instance containing the event data.</param>
        protected void gv_ListEntries_OnRowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Data rows and other non-header, non-footer rows cast DataItem to DistEntryDTO.
            if (e.Row.RowType != DataControlRowType.Header &&
                e.Row.RowType != DataControlRowType.Footer)
            {
                DistEntryDTO thisDistEntryDTO = (DistEntryDTO)e.Row.DataItem;

                // extract individual controls
                Label thisLabelFullName = (Label)e.Row.FindControl("lblFullName");
                Label thisLabelEmail = (Label)e.Row.FindControl("lblEmail");
                HtmlInputCheckBox thisCheckbox = (HtmlInputCheckBox)e.Row.FindControl("chkSelectedUser");
                HtmlInputCheckBox thischeckManagerDelegator = (HtmlInputCheckBox)e.Row.FindControl("chkManagerDelegator");
                DropDownList thisDropdownList = (DropDownList)e.Row.FindControl("cbo_Role");

                // extract dynamic database controls
                thisLabelFullName.Text = thisDistEntryDTO.SubjectDTO.FullName;
                thisLabelEmail.Text = thisDistEntryDTO.SubjectDTO.MailAddress;

                if(thisDistEntryDTO.SubjectDTO.Active)
                {
                    // Needs _validRoles and _workgroupDTO, which LoadDistributionList sets before
                    // DataBind.
                    _validRoles.FillRoleList(thisDistEntryDTO.SubjectId, 0, thisDistEntryDTO.Role, thisDropdownList,
                                         false, _workgroupDTO, false);

                    // The workgroup's default role wins if it is in the list; otherwise "Reviewer"
                    // is selected if present; with no config the role from FillRoleList stays.
                    ConfigDTO defaultRoleConfig = Owner.BSInterface.GetConfiguration(Owner.LoginContext, ObjectType.WORKGROUP, _workgroupDTO.ObjectId, "ParticipantDefaultRole");
                    if (defaultRoleConfig!=null && string.IsNullOrEmpty(defaultRoleConfig.StringParam1)==false)
                    {
                        ListItem item = thisDropdownList.Items.FindByValue(defaultRoleConfig.StringParam1);
                        if (item != null)
                        {
                            thisDropdownList.SelectedValue = defaultRoleConfig.StringParam1;
                        }
                        else
                        {
                            item = thisDropdownList.Items.FindByValue("Reviewer");
                            if(item!=null)
                            {
                                thisDropdownList.SelectedValue = "Reviewer";
                            }
                        }
                    }
                    

                    if (Owner.BSInterface.IsManagerialDelegationFeatureLicensedForCurrentUser(Owner.LoginContext)==false)
                    {
                        thischeckManagerDelegator.Visible = false;
                    }
                    else
                    {
                        WorkgroupMemberDTO workgroupMemberDTO = Owner.BSInterface.GetWorkgroupMember(Owner.LoginContext, thisDistEntryDTO.SubjectId, this.WorkgroupId);
                        
                        // The member's own workgroup and role decide whether delegation can be
                        // offered, not the current user's.
                        bool workgroupMemberAllowed = Owner.BSInterface.HasRequiredPermission(Owner.LoginContext, thisDistEntryDTO.SubjectId, workgroupMemberDTO.WorkgroupId, "Workgroup", workgroupMemberDTO.WorkgroupRole, "DELEGATOR");
                        
                        if (workgroupMemberAllowed)
                        {
                            thischeckManagerDelegator.Visible = true;
                            thischeckManagerDelegator.Checked = thisDistEntryDTO.ManagerDelegator;
                        }
                        else
                        {
                            thischeckManagerDelegator.Visible = false;
                        }
                    }
                }
                else
                {
                    // Inactive users get no role list and no delegation setup.
                    thisDropdownList.Visible = false;
                }

                // Controls start disabled; client script enables them when the row is checked, and
                // btnAdd_Click disables them again.
                thisDropdownList.Enabled = false;

                thischeckManagerDelegator.Disabled = true;
                               
                // store user ids inside the html hidden input
                thisCheckbox.Value = thisDistEntryDTO.SubjectId.ToString();
            }

            if (e.Row.RowType == DataControlRowType.Header)
            {
                SetSortingImage(e.Row);
            }
        }

        protected void cbo_Lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            // "-2" is the find-user entry: it shows the search box and empties the grid until Go
            // is pressed.
            if(cbo_Lists.SelectedValue == "-2")
            {
                pnl_Search.Visible = true;
                btnGo.Visible = true;

                gv_ListEntries.Visible = false;
                tr_noDistList.Visible = false;
                tbl_noDistList.Visible = true;

            }
            else
            {
                pnl_Search.Visible = false;
                btnGo.Visible = false;
                txtSearchText.Text = string.Empty;

                LoadDistributionList();
            }
        }
        #endregion

        #region utility methods
        private void DisplayMode()
        {
        }

        private void SetDistListType()
        {
            cbo_Lists.Items.Clear();

                // Only two fixed entries are offered: "-2" for find-user and "-1" for everyone.
                ListItem li = new ListItem(DistLists.GetDistListNameFindUser(), "-2");
                cbo_Lists.Items.Add(li);

                li = new ListItem(DistLists.GetDistListNameEveryone(), "-1");
                cbo_Lists.Items.Add(li);

                LoadDistributionList();
        }

        public void PageLoad()
        {
            HideManagerialDelegatorColumn();

            if (!IsPostBack)
            {
                // fetch dist lists of the given workgroup
                SetDistListType();
            }
        }

        /// <summary>
        /// Loads the distribution list.
        /// </summary>
        public void LoadDistributionList()
        {
            // INITIALIZE VARIABLES
            // relies on WorkgroupId
            _validRoles = new ValidReviewRoles(Owner, WorkgroupId);

            // load the workgroup
            _workgroupDTO = Owner.BSInterface.GetWorkgroup(Owner.LoginContext, WorkgroupId);

            // UPDATE THE UI
            // after the initialization, we will update the UI sections

            if (IsPostBack)
            {
                // On postback, the search panel follows the selected list type before entries are
                // loaded.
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
                // On the first request the grid starts hidden and nothing is queried until the
                // user chooses or searches.
                gv_ListEntries.Visible = false;
                tr_noDistList.Visible = false;
                tbl_noDistList.Visible = true;

                // Specifies whether the multiple selection buttons should be displayed or not
                DisplayMultiSelectionButton();

                return;
            }

            // Configure SearchText in order to search for part of the name
            // anywhere (helps users who don't remember the beginning of the
            // name
            SearchText = WebUtils.AddWildcard(txtSearchText.Text);

            lit_noDistList.Text = string.Empty;
           
            List<DistEntryDTO> distEntryList = new List<DistEntryDTO>();
            if (cbo_Lists.SelectedValue == "-2")
            {
                // NOW POPULATE the grid
                foreach (DistEntryDTO distEntryDTO in Owner.BSInterface.ListDistEntries(Owner.LoginContext, SearchText, WorkgroupId))
                {
                    // get the list of valid roles
                    List<PermissionSet> permissionSets = _validRoles.ListValidRoles(distEntryDTO.SubjectId, 0, false, this._workgroupDTO, false);

                    // Users with no valid role for this workgroup are left out.
                    if (permissionSets.Count <= 0)
                    {
                        // hide
                    }
                    else
                    {
                        // Only add records that are login-enabled users. Other organizations' users are not login-enabled.
                        distEntryList.Add(distEntryDTO);
                    }
                }
            }
            else if(cbo_Lists.SelectedValue == "-1")
            {
                // -2 is passed to the service with EditMode to list everyone in the workgroup.
                foreach (DistEntryDTO distEntryDTO in Owner.BSInterface.ListDistEntries(Owner.LoginContext, -2, WorkgroupId, EditMode))
                {
                    // get the list of valid roles
                    List<PermissionSet> permissionSets = _validRoles.ListValidRoles(distEntryDTO.SubjectId, 0, false, this._workgroupDTO, false);

                    if (permissionSets.Count <= 0)
                    {
                        // hide
                    }
                    else
                    {
                        // Only add records that are login-enabled users. Other organizations' users are not login-enabled.
                        distEntryList.Add(distEntryDTO);
                    }
                }
            }


            // Before binding the list to the Grid control, we need to
            // sort it according to the sort settings in the view state
            if (ViewState["sortExpression"] != null && ViewState["sortExpression"].ToString() == "FullName" && ViewState["descending"].ToString() == "True")
            {
                // Descending only when the stored expression is FullName and direction is "True";
                // otherwise sorted ascending by name.
                distEntryList = distEntryList.OrderByDescending(d => d.SubjectDTO.FullName).ToList();
            }
            else
            {
                distEntryList = distEntryList.OrderBy(d => d.SubjectDTO.FullName).ToList();
            }

            // Display the sorted list and display the Distribution list
            // panel to the user
            if (distEntryList.Count > 0)
            {
                gv_ListEntries.DataSource = distEntryList;
                gv_ListEntries.DataBind();

                gv_ListEntries.Visible = true;

                tbl_noDistList.Visible = false;
                tr_noDistList.Visible = false;
            }
            else
            {
                gv_ListEntries.Visible = false;
                tbl_noDistList.Visible = true;
                tr_noDistList.Visible = true;

                lit_noDistList.Text = GetLocalResourceObject("NoUsersFound").ToString();
            }

            // Specifies whether the multiple selection buttons should be displayed or not
            DisplayMultiSelectionButton();
        }

        /// <summary>
        /// Rebuilds DistEntryDTO from checked rows only; an unchecked grid leaves it empty.
        /// </summary>
        public void PopulateListOfParticipants()
        {
            DistEntryDTO.Clear();

            // Extract each grid row
            foreach (GridViewRow thisGridViewRow in gv_ListEntries.Rows)
            {
                // we need to grab data
                if (thisGridViewRow.RowType == DataControlRowType.DataRow)
                {
                    // extract individual controls
                    HtmlInputCheckBox thisCheckbox = (HtmlInputCheckBox)thisGridViewRow.FindControl("chkSelectedUser");
                    DropDownList thisDropdownList = (DropDownList)thisGridViewRow.FindControl("cbo_Role");
                    HtmlInputCheckBox managerDelegatorCheckbox = (HtmlInputCheckBox)thisGridViewRow.FindControl("chkManagerDelegator");

                    DistEntryDTO thisDistEntryDTO = new DistEntryDTO();

                    // we only populate entries for the checked items in the distribution list
                    if (thisCheckbox.Checked)
                    {
                        // Converts the hidden value set in RowDataBound; Convert.ToInt32 throws if
                        // it is not an integer.
                        thisDistEntryDTO.SubjectId = Convert.ToInt32(thisCheckbox.Value);
                        thisDistEntryDTO.Role = thisDropdownList.SelectedValue;
                        thisDistEntryDTO.ManagerDelegator = managerDelegatorCheckbox.Checked;

                        DistEntryDTO.Add(thisDistEntryDTO);
                    }
                }
            }
        }

        private string[] ExtractSelectedCheckBox(string pattern, NameValueCollection keys)
        {
            string values = string.Empty;

            // we need to populate the lists manually by extracting the multiple
            // values passed in the parameters
            foreach (string name in keys.Keys)
            {
                if (name.Contains(pattern))
                {
                    if (Request.Form[name] != null)
                    {
                        if (values == string.Empty)
                            values = keys[name].ToString();
                        else
                            values = values + "," + keys[name].ToString();
                    }
                }
            }

            // With no match this returns one empty string, not an empty array.
            return values.ToString().Split(',');
        }

        /// <summary>
        /// Resets the control.
        /// </summary>
        public void ResetControl()
        {
            txtSearchText.Text = string.Empty;

            // Index 0 is the find-user entry, so the reset shows the search mode.
            cbo_Lists.SelectedIndex = 0;

            // clear the inputs
            DistEntryDTO.Clear();

            // hide the data that shouldn't be displayed
            LoadDistributionList();
            // Hides the grid again after loading, so a reset never shows old results.
            gv_ListEntries.Visible = false;
            tr_noDistList.Visible = false;
            tbl_noDistList.Visible = true;
        }

        /// <summary>
        /// Sets the sorting image.
        /// </summary>
        /// <param name="HeaderRow">The header row.</param>
        private void SetSortingImage(GridViewRow HeaderRow)
        {
            Image sortImage = new Image();
            sortImage.ID = "imgSort";

            // Default sort is ascending by FullName, saved so the next header click can flip it.
            if (ViewState["sortExpression"] == null) ViewState["sortExpression"] = "FullName";
            if (ViewState["descending"] == null) ViewState["descending"] = false;

            if (ViewState["sortExpression"].ToString() == "FullName")
            {
                if (ViewState["descending"].ToString() == "True")
                {
                    sortImage.ImageUrl = ResolveUrl("../images/rolldown.png");
                    sortImage.ToolTip = GetLocalResourceObject("Descending").ToString();
                }
                else
                {
                    sortImage.ImageUrl = ResolveUrl("../images/rollup.png");
                    sortImage.ToolTip = GetLocalResourceObject("Ascending").ToString();
                }
            }
            else
            {
                sortImage.ImageUrl = ResolveUrl("../images/rolldown.png");
                sortImage.ToolTip = GetLocalResourceObject("Ascending").ToString();
            }

            // Add a nonbreakable space between the column name and the image
            HeaderRow.Cells[0].Controls.Add(new LiteralControl("&nbsp;&nbsp;"));

            // Add the image, which shows the sorting order
            HeaderRow.Cells[0].Controls.Add(sortImage);
        }

        /// <summary>
        /// Displays the multi selection button.
        /// </summary>
        private void DisplayMultiSelectionButton()
        {
            pnMultipleSelectionButton.Visible = true;
        }

        private void HideManagerialDelegatorColumn()
        {
            // Hide the ManagerDelegator column if it is not licensed
            if (Owner.BSInterface.IsManagerialDelegationFeatureLicensedForCurrentUser(Owner.LoginContext) == false)
            {
                // Column index 3 is the delegation column; reordering grid columns must update
                // this index.
                this.gv_ListEntries.Columns[3].Visible = false;
            }
        }

        #endregion
    }
}
