/*
 * Backs a page that searches for users by text, either among native users or through an external
 * login source chosen in a drop-down, and lists the matches in a sortable grid whose rows, like
 * the add button, link to EditUser.aspx. Query-string values read on every load (workgroupid,
 * mode, reviewid, caller) set the page mode. A first load fills the login-source list and
 * reselects the last searched source from session. A postback rebuilds the grid from the result
 * array kept in session and the sort column and direction kept in view state. A search click
 * stores fresh results in session, a source change drops them, and for a sysadmin on a connector
 * with external sessions the login context's external session is swapped for a sysadmin session
 * during the search and put back afterwards.
 */
using System;
using System.Linq;
using System.Web.UI; 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.Common;
using System.Globalization;
using System.Text;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using BSAuthorization = Selnomex.Tara.BSInterface.Authorization;
using System.Web;
using static Selnomex.Tara.BSInterface.LicenseFiles;

namespace Selnomex.Tara.TaraWeb.Admin
{
	/// <summary>
	/// Fields carry the request-derived page mode from PageLoadEvent to the event handlers within
	/// the same request.
	/// </summary>
	public class AddUser : TaraPage
    {
        /// <summary>
        /// Sort column for the grid, persisted in view state under sortExpression; null until the
        /// first render, which sets it to FullName.
        /// </summary>
        protected string _sortExp = null;
        /// <summary>
        /// Sort direction, true meaning descending; persisted in view state under descending
        /// alongside the sort column.
        /// </summary>
        protected bool _sortDir = false;
        /// <summary>
        /// Current search result; also stored in session under _users so a postback can rebind the
        /// grid without searching again.
        /// </summary>
        protected SubjectDTO[] _users;
        /// <summary>
        /// Target workgroup from the query string, 0 when absent; in subscription mode with a
        /// review it is replaced by the review's workgroup.
        /// </summary>
        protected int _workgroupid;
        /// <summary>
        /// Set in LoadPageSettings when the workgroup is a task group; a task group hides the
        /// add-user link.
        /// </summary>
        protected bool _isTaskgroup = false;
        /// <summary>
        /// True when the caller query value equals openwindow, ignoring case.
        /// </summary>
        protected bool _inPopupWindow = false;
        /// <summary>
        /// True only when mode is exactly admin, compared case-sensitively; mode defaults to add.
        /// </summary>
        protected bool _isAdminMode;
        /// <summary>
        /// Review id from reviewid; -1 means the page is not working for a review.
        /// </summary>
        protected int _reviewId;

        protected HtmlForm Form1;
        protected Label Label1;
        protected ValidationSummary ValidationSummary1;
        protected HtmlTableRow tr_LoginSource;
        protected Label lb_Search;
        protected DropDownList cbo_LoginSource;
        protected Label Label3;
        protected TextBox txt_Searchtext;
        protected Button cmd_FindByEmailAddress;
        protected CheckBox chk_ShowInactive;
        protected HtmlGenericControl div_users;
        protected GridView gv_users;
        protected Label lbl_Message;
        protected Literal lit_SearchInstructions;
        protected HtmlGenericControl li_adduser;
        protected Label Label4;
        protected LinkButton cmd_AddUser;
        protected CustomValidator cv_mailaddress;

		/// <summary>
		/// Order matters: LoadPageMode may overwrite _workgroupid from the review before
		/// LoadPageSettings uses it to detect task groups, and the add link's visibility is
		/// computed once more at the end because LoadSearchMode may change the selected source
		/// after the earlier settings ran.
		/// </summary>
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
            // A missing workgroupid yields 0, which the add button treats as the sysadmin context
            // when no review is set.
            _workgroupid = Utils.ParseOptionalInt(Request["workgroupid"], 0);
            string mode = Utils.ParseOptionalString(Request["mode"], "add");
			_isAdminMode = mode.Equals("admin");
            _reviewId = Utils.ParseOptionalInt(Request["reviewid"], -1);

            // bug fix for ie8: creating new user from search page resulted in permission issue (missing some certain header context)
            _sendNoCacheHeaders = false;

            if (Request.QueryString["caller"] != null)
            {
                string caller = Request.QueryString["caller"].ToLower(CultureInfo.InvariantCulture);
                if (string.Equals(caller, "openwindow", StringComparison.OrdinalIgnoreCase))
                {
                    _inPopupWindow = true;
                }
            }

            LoadPageMode();
            LoadPageSettings();

			if(IsPostBack)
			{
                LoadResultMode();
			}
			else
			{
                LoadSearchMode();				
			}
            // The add link shows only outside task groups, when adding is allowed, and when the
            // selected source is native or a connector that HasImplementedExtIdentifier accepts.
            li_adduser.Visible = !_isTaskgroup && WebUtils.IsAllowAddUser(_loginContext, _bsMgr)
                && (cbo_LoginSource.SelectedValue == "SelleTra:NativeUser" || HasImplementedExtIdentifier(cbo_LoginSource.SelectedValue)); 
            UpdateFindByEmailAddressLabel();
		}


		/// <summary>
		/// Validation, including cv_mailaddress, must pass first, so search text that is empty
		/// after trimming does nothing.
		/// </summary>
		public void cmd_FindByEmailAddress_Click(object sender, EventArgs e)
		{
			if (!IsValid)
				return;
            
            if (!_isAdminMode)
            {
                // Remembered so that a later first load outside admin mode reselects this source.
                Session["_lastSearchedExtSource"] = cbo_LoginSource.SelectedValue;
            }

		    string extSource = cbo_LoginSource.SelectedValue;

		    AbstractExternalSessionData origExtSession = null;
		    bool restoreExtSession = false;
            // For a connector with external sessions, a sysadmin gets a fresh sysadmin session in
            // the external system for the search; the original is kept so the finally block can
            // put it back.
            SystemConnectorDTO dto = _bsMgr.SystemConnector.GetSystemConnectorDTO(extSource);
            if(dto.UsesExternalSessions && _bsMgr.Authorization.IsSysAdmin(_loginContext))
            {
                origExtSession = _loginContext.ExternalSession;
                _loginContext.ExternalSession = _bsMgr.SystemConnector.LoginSysadminIntoExternalSystem(_loginContext, extSource);
                restoreExtSession = true;
            }
            try
            {
                string searchletter = WebUtils.AddWildcard(txt_Searchtext.Text);
                // Connectors accepted by HasImplementedExtIdentifier are searched among native
                // users, so the source key is switched to the native one; the logout below still
                // uses the drop-down value.
                if (HasImplementedExtIdentifier(cbo_LoginSource.SelectedValue))
                {
                    extSource = "SelleTra:NativeUser";
                }
                if (extSource == "SelleTra:NativeUser")
                {
                    // The same wildcarded text is passed as each of the three search criteria.
                    _users = _bsMgr.Subjects.FindSubjects(_loginContext, searchletter, searchletter,
                        searchletter, chk_ShowInactive.Checked);
                    // Outside sysadmin and in subscription mode, native results are filtered
                    // against the license id of the caller's home workgroup.
                    if (_users != null && !_bsMgr.Authorization.IsSysAdmin(_loginContext) && _appMgr.IsSubscriptionMode)
                    {
                        _users =
                            _bsMgr.LicenseFiles.FilterByMasterOrTopLevelSublicense(_loginContext,
                                _loginContext.HomeWorkgroupDTO.LicenseId, _users.ToList()).ToArray();
                    }
                }
                else
                {
                    // External matches are converted to SubjectDTOs so both paths feed the same
                    // grid and session entry.
                    _users = _bsMgr.SystemConnector.FindExternalUsers(_loginContext, extSource, searchletter, searchletter,
                        searchletter, chk_ShowInactive.Checked).Select(SyncSupport.ConvertExternalUserToSubjectDto).ToArray();
                }
                
                // Normalized to an empty array so the length check and the session copy below do
                // not see null.
                if (_users == null)
                {
                    _users = new SubjectDTO[0];
                }
            

                // The no-results message shows only when the result is empty.
                lbl_Message.Visible = _users.Length == 0;
                lbl_Message.Text = Resources.AddUser.CustomResource7;
                
                // Saved so later postbacks (sorting, LoadResultMode) can rebind without searching
                // again.
                Session["_users"] = _users;
                RenderUserList();
            }
		    finally
		    {
		        if(restoreExtSession)
		        {
		            // Uses the selected connector, which is the one that was logged into.
		            _bsMgr.SystemConnector.LogoutSysadminFromExternalSystem(_loginContext, cbo_LoginSource.SelectedValue, _loginContext.ExternalSession);
		            // Runs even if the search threw, so the login context ends up with its
		            // original external session.
		            _loginContext.ExternalSession = origExtSession;
		        }
		    }
		}

		/// <summary>
		/// Builds the add URL. Example: workgroupid 5, native source, reviewId 12 gives
		/// EditUser.aspx?mode=add&amp;workgroupid=5&amp;returnpath=AddUser.aspx%3freviewid%3d12; a
		/// review return path takes precedence over the sysadmin one used for workgroup 0.
		/// </summary>
		public void cmd_AddUser_Click(object sender, EventArgs e)
		{
            StringBuilder urlToEditPage = new StringBuilder("EditUser.aspx?mode=add&workgroupid=");
            urlToEditPage.Append(_workgroupid);
            // Only connectors accepted by HasImplementedExtIdentifier add extsource; the native
            // source adds none.
            if (HasImplementedExtIdentifier(cbo_LoginSource.SelectedValue))
            {
                urlToEditPage.Append("&extsource=");
                urlToEditPage.Append(cbo_LoginSource.SelectedValue);
            }
            if (_reviewId != -1)
            {
                // back to results for review
                urlToEditPage.Append("&returnpath=AddUser.aspx")
                    .Append(HttpUtility.UrlEncode("?reviewid="))
                    .Append(_reviewId);
            }
            else if (_workgroupid == 0)
            {
                // back to results for sysadmin
                urlToEditPage.Append("&returnpath=AddUser.aspx")
                    .Append(HttpUtility.UrlEncode("?mode=admin"));
            }
		    if (!_isAdminMode)
		    {
		        Session["_lastSearchedExtSource"] = cbo_LoginSource.SelectedValue;
		    }

		    Response.Redirect(urlToEditPage.ToString());
        }

		/// <summary>
		/// Recomputes the add link, drops cached results from session so later postbacks don't
		/// rebind results from the previous source, and updates the search button caption.
		/// </summary>
		public void cbo_LoginSource_SelectedIndexChanged(object sender, EventArgs e)
		{
            li_adduser.Visible = (cbo_LoginSource.SelectedValue == "SelleTra:NativeUser"
                || HasImplementedExtIdentifier(cbo_LoginSource.SelectedValue)) 
                && !_isTaskgroup && WebUtils.IsAllowAddUser(_loginContext, _bsMgr);
			Session.Remove("_users");
            UpdateFindByEmailAddressLabel();
		}

        /// <summary>
        /// Attached in InitializeComponent; rejects search text that is empty after trimming.
        /// </summary>
        private void cv_mailaddress_ServerValidate(object source, ServerValidateEventArgs args)
		{
			args.IsValid = txt_Searchtext.Text.Trim().Length != 0;
		}

		/// <summary>
		/// For each data row: in a review context it hides users who are members of the review's
		/// workgroup but lack the DOREVIEW permission, marks inactive users, and points the select
		/// link at the edit page.
		/// </summary>
		protected void gv_users_OnRowDataBound(object sender, GridViewRowEventArgs e)
		{
			if(e.Row.RowType != DataControlRowType.Header &&
				e.Row.RowType != DataControlRowType.Footer)
			{
				SubjectDTOWrapper sdtow = (SubjectDTOWrapper)e.Row.DataItem;
				StringBuilder fullName = new StringBuilder();

                // The review is fetched once per data row; users who are not members of the
                // review's workgroup (member null) stay visible.
                if (_reviewId > 0)
                {
                    ReviewDTO review = _bsMgr.Reviews.GetReview(_loginContext, _reviewId);
                    int workgroupId = review.WorkgroupId;
                    WorkgroupMemberDTO member = _bsMgr.Workgroups.GetWorkgroupMember(_loginContext,
                        int.Parse(sdtow.ObjectId), workgroupId);
                    if (member != null)
                    {
                        bool hasPermission = _bsMgr.Authorization.HasRequiredPermission(_loginContext,
                            member.SubjectId, member.WorkgroupId,
                            "Workgroup", member.WorkgroupRole, "DOREVIEW");
                        if (!hasPermission)
                        {
                            e.Row.Visible = false;
                        }
                    }
                }

				// Cell 0 already holds the bound text; an inactive marker is appended to it as raw
				// HTML.
				fullName.Append(e.Row.Cells[0].Text);
				if(!sdtow.Dto.Active)
				{
					fullName.Append("&nbsp;<span class=\"errorlabel\" title=\"" + Resources.AddUser.CustomResource1 + "\">"+ Resources.AddUser.CustomResource2+ "</span>");
				}
				e.Row.Cells[0].Text = fullName.ToString();

                // style the link columns
				e.Row.Cells[0].CssClass = "EmailAddress";

				// Column 2 is expected to hold a hyperlink as its first control.
				HyperLink oLink = (HyperLink)e.Row.Cells[2].Controls[0];
				string editPageUrl = ConstructEditPageUrl(sdtow.Dto);
				oLink.NavigateUrl = editPageUrl;
				oLink.CssClass = "SelectUser";
			}
		}

		/// <summary>
		/// A first sort gives descending true, a new column gives ascending false, and the same
		/// column toggles. Example: view state FullName/false and a click on FullName gives true,
		/// while a click on another column gives false.
		/// </summary>
		protected void gv_users_OnSorting(object sender, GridViewSortEventArgs e)
		{
			string sortExp = (string)ViewState["sortExpression"];
			bool direction = (sortExp == null) ? true : (sortExp != e.SortExpression) ? false : !(bool)ViewState["descending"];

			// save in viewstate 
			ViewState["sortExpression"] = _sortExp = e.SortExpression;
			ViewState["descending"] = _sortDir = direction;

			// update datagrid
			RenderUserList();
		}


		/// <summary>
		/// adds a tooltip to the table header and renders the sort image on the sorted column
		/// </summary>
		protected void gv_users_OnRowCreated(object sender, GridViewRowEventArgs e)
		{
			// Only the header row gets the tooltip on column 1 and the sort arrow on the sorted
			// column.
			if(e.Row.RowType == DataControlRowType.Header)
			{
				if(string.Empty != _sortExp)
				{
				    e.Row.Cells[1].ToolTip = Resources.AddUser.CustomResource4;

					AddSortImage(e.Row);
				}
			}
		}


		/// <summary>
		/// MANDATORY.  the function calls it from 'page_load' html event.
		/// combination of 'request' object params and security checks determine behavior of page
		/// (normal vs admin vs sysadmin)
		/// </summary>
        private void LoadPageMode()
        {
		    // A review id is recorded in session; in subscription mode the workgroup is taken from
		    // the review, overriding the query-string value.
		    if(_reviewId != -1)
		    {
				Session["addparticipantstoreview"] = _reviewId.ToString();
				// Do NOT set the ReviewMode in session here, might cause system going into review mode in case of admin mode (when sysadmin adds 
				// himself to workgroup members)
				// The search mode of username is implemented as a popup wizard, so the review mode will never "shutdown" and thus 
				// its state will be inconsistent
                if (_appMgr.IsSubscriptionMode)
                {
                    ReviewDTO review = _bsMgr.Reviews.GetReview(_loginContext, _reviewId);
                    _workgroupid = review.WorkgroupId;
                }
			}
			// Without a review, a marker left from an earlier visit is removed so it is not
			// carried over.
			if (_reviewId == -1 && Session["addparticipantstoreview"] != null)
			{
				Session.Remove("addparticipantstoreview");
			}
		}


		/// <summary>
		/// call this one in the case of search mode 
		/// </summary>
		private void LoadSearchMode()
		{
			// The return value is used as the number of listed sources; the flag argument is true
			// in admin mode or when adding users is not allowed.
			int sysconCount = WebUtils.RenderSysconList(_bsMgr, _loginContext, cbo_LoginSource, null, WebUtils.SysconMode.USER, _isAdminMode || !WebUtils.IsAllowAddUser(_loginContext, _bsMgr), null);

		    // The source row shows only with more than one source, and in admin mode only when a
		    // review is set.
		    tr_LoginSource.Visible = (sysconCount > 1) && (!_isAdminMode || _reviewId != -1);
			div_users.Visible = false;
            li_adduser.Visible = !_isTaskgroup && WebUtils.IsAllowAddUser(_loginContext, _bsMgr);

			// Clears results left over from an earlier visit before the source is reselected.
			Session.Remove("_users");
            string lastSearchedExternalSource = (string)Session["_lastSearchedExtSource"];
            if (!String.IsNullOrEmpty(lastSearchedExternalSource)
                && cbo_LoginSource.Items.FindByValue(lastSearchedExternalSource) != null)
            {
                // Runs after the list is filled so the remembered value can be selected. A value
                // not in the list is skipped.
                cbo_LoginSource.SelectedValue = lastSearchedExternalSource;
            }
		}

		/// <summary>
		/// call this one in the case of result mode
		/// </summary>
		private void LoadResultMode()
		{
			// The session result may be null, for example after a source change or before any
			// search; RenderUserList then hides the grid.
			_users = (SubjectDTO[])Session["_users"];
			_sortExp = (string)ViewState["sortExpression"];
            // Direction falls back to false (ascending) when view state has no entry.
            _sortDir = ViewState["descending"] != null && (bool)ViewState["descending"];

			//Render user list
			RenderUserList();
		}


		private void LoadPageSettings()
		{
			// Task-group detection runs only for a positive workgroup id and when task groups for
			// reviews are enabled.
			if(_workgroupid > 0 && _appMgr.TaskGroupsForReviewEnabled(_loginContext))
			{
				_isTaskgroup = (_bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupid).IsTaskgroup);
			}

            // The empty value covers a source list with nothing selected yet; PageLoadEvent
            // recomputes this visibility at its end.
            li_adduser.Visible = !_isTaskgroup && WebUtils.IsAllowAddUser(_loginContext, _bsMgr) 
                && (cbo_LoginSource.SelectedValue == "SelleTra:NativeUser"
                || cbo_LoginSource.SelectedValue == "");
        }


        /// <summary>
        /// Redirects straight to the edit URL built for the given subject.
        /// </summary>
        private void RedirectToEditPage(SubjectDTO sdtow)
        {
            string editPageUrl = ConstructEditPageUrl(sdtow);

            Response.Redirect(editPageUrl);
        }

        private string ConstructEditPageUrl(SubjectDTO sdtow)
        {
            StringBuilder buf = new StringBuilder();

            SubjectExtSourceDTO externalIdentifier = GetExtRef(sdtow);

            buf.Append("EditUser.aspx?mode=");
            if (_isAdminMode && sdtow.ObjectId != 0)
                buf.Append("sysedit");
            else
            {
                buf.Append("add").Append("&workgroupid=").Append(_workgroupid);
            }

            // Here the admin return path takes precedence over the review one, the reverse of
            // cmd_AddUser_Click.
            if (_isAdminMode)
            {
                // back to results for sysadmin
                buf.Append("&returnpath=AddUser.aspx")
                    .Append(HttpUtility.UrlEncode("?mode=admin"));
            }
            else if (_reviewId != -1)
            {
                // back to results for review
                buf.Append("&returnpath=AddUser.aspx")
                    .Append(HttpUtility.UrlEncode("?reviewid="))
                    .Append(_reviewId);
            }
            if (!_isAdminMode)
            {
                if (sdtow.LoginSources != null && sdtow.LoginSources.Length > 0)
                {
                    buf
                        .Append("&extsource=")
                        .Append(sdtow.LoginSources[0].ExtSource);
                }
                buf
                    .Append("&extref=").Append(HttpUtility.UrlEncode(externalIdentifier.ExtRef))
                    .Append("&subjectref=").Append(HttpUtility.UrlEncode(externalIdentifier.SubjectRef));
            }
            // Users not yet stored (ObjectId 0) get no subjectid, so the edit page receives only
            // the references.
            if (sdtow.ObjectId != 0)
                buf.Append("&subjectid=").Append(sdtow.ObjectId);
            return buf.ToString();
        }

        /// <summary>
        /// True only for connectors that are neither native nor use external users; the page treats
        /// these like the native source for searching and adding.
        /// </summary>
        private bool HasImplementedExtIdentifier(string extSource)
        {
            SystemConnectorDTO ci = _bsMgr.SystemConnector.GetSystemConnectorDTO(extSource);
            bool isNativeConnector = ci.IsNativeConnector;
            bool usesExternalUsers = ci.UsesExternalUsers;

            return !(isNativeConnector || usesExternalUsers);
        }

        private void UpdateFindByEmailAddressLabel()
        {
            // The caption changes to the in-application variant for connectors whose users are
            // searched natively.
            cmd_FindByEmailAddress.Text = HasImplementedExtIdentifier(cbo_LoginSource.SelectedValue) ?
                Resources.AddUser.FindInSelleTra : Resources.AddUser.Find;
        }

        /// <summary>
        /// Takes the first login source, or a new empty one when there are none, and fills a null
        /// or blank ExtRef with the mail address; when a login source exists, that object is the
        /// one modified.
        /// </summary>
        private static SubjectExtSourceDTO GetExtRef(SubjectDTO sdtow)
        {
            SubjectExtSourceDTO externalIdentifier = (sdtow.LoginSources == null || sdtow.LoginSources.Length == 0) ?
                 null : sdtow.LoginSources[0];

            if (externalIdentifier == null)
            {
                externalIdentifier = new SubjectExtSourceDTO();
            }
            if (externalIdentifier.ExtRef == null ||
                (externalIdentifier.ExtRef != null && externalIdentifier.ExtRef.Trim().Length == 0))
            {
                externalIdentifier.ExtRef = sdtow.MailAddress;
            }

            return externalIdentifier;
        }

        /// <summary>
        /// Hides the grid for a null or empty result; otherwise binds a wrapper data source sorted
        /// by the current column and direction.
        /// </summary>
        private void RenderUserList()
		{
			if (_users == null || _users.Length == 0)
			{
				div_users.Visible = false;
			}
			else
			{
				div_users.Visible = true;
				// In at least one debugger, if the GridView has Visible false, the 
				// following call causes a debugger exception
				gv_users.Visible = true; 

				WrapperDataSource ds = MakeWrapperDataSource(_users, typeof(SubjectDTOWrapper));

				// On the first render the default sort FullName ascending is written to view
				// state, so the next sorting click toggles from a known state.
				if(null == _sortExp)
				{
					//_sortDir is false by default
					_sortExp = "FullName";
					ViewState["sortExpression"] = _sortExp;
					ViewState["descending"] = _sortDir;
				}

				ds.Sort(_sortExp, _sortDir);

				gv_users.DataSource = ds;
				gv_users.DataBind();
			}
            // The search instructions show exactly when the results grid is hidden.
            lit_SearchInstructions.Visible = !div_users.Visible;
        }


		/// <summary>
		/// Descending shows the rolldown image and ascending the rollup image; nothing is added
		/// when the sort expression matches no column.
		/// </summary>
		private void AddSortImage(GridViewRow headerRow)
		{
			int iColSelected = GetSortColumnIndex(_sortExp);

            if (-1 == iColSelected)
            {
                return;
            }

            System.Web.UI.WebControls.Image oImage = new System.Web.UI.WebControls.Image();

			if (_sortDir)
			{
				oImage.ImageUrl = "../images/rolldown.png";
			    oImage.ToolTip = Resources.AddUser.CustomResource6;
            }
			else
			{
				oImage.ImageUrl = "../images/rollup.png";
			    oImage.ToolTip = Resources.AddUser.CustomResource5;
            }

            headerRow.Cells[iColSelected].Controls.Add(new LiteralControl("&nbsp;&nbsp;"));
			headerRow.Cells[iColSelected].Controls.Add(oImage);
		}


		/// <summary>
		/// Returns the index of the first column whose SortExpression equals the given string, or
		/// -1.
		/// </summary>
		private int GetSortColumnIndex(string strCol)
		{
            // Iterate through the Columns collection to determine the index
            // of the column being sorted.
            foreach (DataControlField field in gv_users.Columns)
            {
                if (field.SortExpression == strCol)
                {
                    return gv_users.Columns.IndexOf(field);
                }
            }
            return -1;
		}

        protected override void OnInit(EventArgs e)
        {
            // The validator handler is attached before the base init runs.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            cv_mailaddress.ServerValidate += new ServerValidateEventHandler(cv_mailaddress_ServerValidate);
        }
    }
}
