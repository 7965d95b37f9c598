/*
 * Lets an admin list, add, edit and remove the login sources of the subject named by the subjectid
 * request parameter. Each request reloads that subject and its sources, works out whether it owns
 * reviews, and rejects callers who are neither workgroup admin nor sysadmin. The page then
 * switches between three views by toggling control visibility: the default grid of current
 * sources, an add panel that searches external users by the subject's email, and a details form
 * for manual adding or editing. Search results live in ViewState so a later row selection can
 * index them, and the last chosen source lives in session so the drop-down can reselect it.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.Workgroups;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class EditSubjectExtSources : TaraPage
    {
        protected int SubjectId { get; private set; }

        /// <summary>
        /// Reloaded on every page load and again after each successful save or delete, so the grid
        /// and the remove-confirmation texts reflect the stored state.
        /// </summary>
        protected SubjectDTO CurrentSubject { get; private set; }

        /// <summary>
        /// Never null once refreshed, because a null LoginSources becomes an empty array, so Length
        /// and Any calls elsewhere need no null check.
        /// </summary>
        protected SubjectExtSourceDTO[] CurrentSubjectExtSources { get; private set; }

        /// <summary>
        /// True when the subject owns at least one item of type "Review" whose status is among the
        /// "R" codes that the status-code call returns with "T" passed as the exclusion argument.
        /// </summary>
        protected bool CurrentSubjectHasReviews { get; private set; }

        /// <summary>
        /// Kept in ViewState so results bound during the search postback are still there on the
        /// later postback that selects a row; gv_Users_Selected indexes this array by the grid's
        /// SelectedIndex, so its order must match the bound order.
        /// </summary>
        protected ExternalUserDTO[] ExternalUsers
        {
            get
            {
                var users = ViewState["_externalUsers"] as ExternalUserDTO[];
                return users ?? new ExternalUserDTO[0];
            }
            private set
            {
                ViewState["_externalUsers"] = value;
            }
        }

        /// <summary>
        /// Held in session, so the choice carries over between requests in the same session,
        /// including pages opened for other subjects.
        /// </summary>
        protected string LastSearchedExtSource
        {
            get
            {
                return Session["EditExtSubjectExtSource_LastSearchedExtSource"] as string;
            }
            private set
            {
                Session["EditExtSubjectExtSource_LastSearchedExtSource"] = value;
            }
        }

        #region Event handlers

        /// <summary>
        /// SubjectId and the refresh must run before ShowDefault, because binding the grid and
        /// drop-down reads CurrentSubjectExtSources.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            SubjectId = int.Parse(Request["subjectid"]);
            RefreshCurrentSubjectAndExtSources();
           
            var searchDto = new ListReviewDTO
            {
                OwnerId = SubjectId, ReviewType = "Review"
            };
            // Sets the review search's status filter from the "R" status codes, with "T" passed as
            // the exclusion argument.
            searchDto.Status = _appMgr.StatusCodes.AllStatusCodes("R", new[] { "T" });
            ReviewDTO[] subjectReviews = _bsMgr.ListReviews(_loginContext, searchDto);
            CurrentSubjectHasReviews = subjectReviews != null && subjectReviews.Length > 0;

            // only workgroup admins and sysadmins may use this page
            WorkgroupDTO[] workgroups = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", true);
            // The access check runs on every request, postbacks included, and throws before any
            // view is built on a first load.
            if (((workgroups == null) || (workgroups.Length == 0)) &&
                !_bsMgr.IsSysAdmin(_loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.AccessDenied, "User is not admin in at least one workgroup", "");
            }

            // On postbacks the views stay as the event handlers left them, so only a first load
            // starts from the default view.
            if (!IsPostBack)
            {
                ShowDefault();
            }

            // pick up the right JS code for GO BACK function
            string quotedMessage = Utils.QuoteForJavascript(Resources.EditSubjectExtSources.BackWithoutSaveConfirmMsg);
            // The back-to-add button asks for confirmation on the client before discarding unsaved
            // details.
            cmd_BackToAddAuth.Attributes["onclick"] = "return backWithoutSave(" + quotedMessage + ");";
        }

        protected void grd_CurrentSubjectExtSources_PreRender(object sender, EventArgs e)
        {
            WebUtils.ProcessFooter(grd_CurrentSubjectExtSources, null);
        }

        protected void grd_CurrentSubjectExtSources_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer rows carry no data item, so the cast below would fail on them.
            if (e.Item.ItemType == ListItemType.Footer || e.Item.ItemType == ListItemType.Header)
            {
                return;
            }

            SubjectExtSourceDTOWrapper w = (SubjectExtSourceDTOWrapper)e.Item.DataItem;

            // non-sysadmins may only edit extsources of the kind they are logged in with
            bool isEditableExtSource = w.ExtSource == _loginContext.SubjectExtSourceDTO.ExtSource || _bsMgr.IsSysAdmin(_loginContext);

            LinkButton lnk_remove = (LinkButton)e.Item.FindControl("lnk_remove");
            LinkButton lnk_edit = (LinkButton)e.Item.FindControl("lnk_edit");
            // Rows of subject 1, or rows the caller may not edit, lose both links; all other rows
            // get a client-side confirmation on remove.
            if (w.Dto.SubjectId == 1    // can not remove SysAdmin extsources
                || !isEditableExtSource
               )
            {
                lnk_remove.Visible = false;
                lnk_edit.Visible = false;
            }
            else
            {
                string confirmMsg = Resources.EditSubjectExtSources.RemoveExtSourceUserConfirmMsg;
                // With one source left, removing it leaves the subject with none, so a stronger
                // message is chosen, depending on whether the subject owns reviews.
                if (CurrentSubjectExtSources.Length == 1)
                {
                    confirmMsg = (CurrentSubjectHasReviews)
                                     ? Resources.EditSubjectExtSources.RemoveLastInUsedExtSourceUserConfirmMsg
                                     : Resources.EditSubjectExtSources.RemoveLastExtSourceUserConfirmMsg;
                }
                lnk_remove.Attributes["onclick"] = "return confirmRemove(this, " + Utils.QuoteForJavascript(confirmMsg) + ");";
            }
        }

        protected void lnk_AddNewAuthSource_Click(object sender, EventArgs e)
        {
            SetAddNewAuthControlsVisibility();
            ShowSelectedExtSource();
        }

        protected void cbo_LoginSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            lbl_ErrorMessage.Text = "";
            ShowSelectedExtSource();
        }

        /// <summary>
        /// When the connector uses external sessions and the caller is a sysadmin, the login
        /// context's external session is swapped for a sysadmin session in that system. The finally
        /// block logs that session out and restores the old one even if the search throws. For the
        /// native source no search runs, though the swap may still happen.
        /// </summary>
        protected void cmd_FindByEmailAddress_Click(object sender, EventArgs e)
        {
            string extSource = cbo_LoginSource.SelectedValue;
            LastSearchedExtSource = extSource;

            AbstractExternalSessionData oldLogin = null;
            bool needsSysadminReLogin = false;
            SystemConnectorDTO conn = _bsMgr.GetSystemConnectorDTO(extSource);
            if (conn.UsesExternalSessions && _bsMgr.IsSysAdmin(_loginContext))
            {
                oldLogin = _loginContext.ExternalSession;
                _loginContext.ExternalSession = _bsMgr.LoginSysadminIntoExternalSystem(_loginContext, extSource);
                needsSysadminReLogin = true;
            }
            try
            {
                if (extSource != "SelleTra:NativeUser")
                {
                    SearchExternalUsers(extSource, CurrentSubject.MailAddress);
                    BindExternalUsersResults();
                }
            }
            finally
            {
                if (needsSysadminReLogin)
                {
                    _bsMgr.LogoutSysadminFromExternalSystem(_loginContext, extSource, _loginContext.ExternalSession);
                    _loginContext.ExternalSession = oldLogin;
                }
            }
        }

        /// <summary>
        /// No record id is passed, so a new source is created from the chosen external user's
        /// fields, with no password.
        /// </summary>
        protected void gv_Users_Selected(object sender, EventArgs e)
        {
            ExternalUserDTO selectedUser = ExternalUsers[gv_users.SelectedIndex];
            bool success = SaveSubjectExtSources(selectedUser.ExtSource, selectedUser.SubjectRef, selectedUser.ExtRef, null, selectedUser.Active);
            if (success)
            {
                RefreshCurrentSubjectAndExtSources();   // need to rebind exisiting stuff
                ShowDefault();
            }
        }

        /// <summary>
        /// Opens the details form empty; the null id leaves the hidden id field empty, which later
        /// marks this as a new entry for Save and Back.
        /// </summary>
        protected void lnk_AddAuthentication_Click(object sender, EventArgs e)
        {
            LastSearchedExtSource = cbo_LoginSource.SelectedValue;
            SetExtSourceDetailsVisibility(true);
            PopulateExtSourceDetails(null, string.Empty, cbo_LoginSource.SelectedValue, string.Empty, true);
        }

        protected void cmd_Back_Click(object sender, EventArgs e)
        {
            ShowDefault();
        }

        protected void cmd_BackToAddAuth_Click(object sender, EventArgs e)
        {
            // An empty hidden id means the details form was opened for a new source, so Back
            // returns to the add panel instead of the grid.
            if (string.IsNullOrEmpty(hid_SubjectExtSourceId.Value))
            {
                // this was the new AddExtSource authentication section.
                lnk_AddNewAuthSource_Click(sender, e);
            }
            else
            {
                // this was edit authentication
                ShowDefault();
            }
        }

        /// <summary>
        /// Resets to the grid view. Both required-field validators stay off here and are only
        /// switched on by SetExtSourceDetailsVisibility and
        /// SetExtSourceDetailsControlsBasedExtSource when the details form shows.
        /// </summary>
        private void ShowDefault()
        {
            div_SearchByEmail.Visible = false;
            div_users.Visible = false;
            div_currentAuth.Visible = true;
            li_Back.Visible = false;
            lbl_ErrorMessage.Visible = false;
            li_Save.Visible = false;
            li_BackToAddAuth.Visible = false;
            li_Close.Visible = true;
            li_AddNewAuthSource.Visible = true;
            li_AddAuthentication.Visible = false;
            txt_UserName.ReadOnly = false;
            grd_CurrentSubjectExtSources.Visible = true;
            tbl_ExtSourceDetails.Visible = false;

            reqval_UserName.Enabled = false;
            reqval_UserName.Visible = false;

            reqval_ExtIdentifier.Enabled = false;
            reqval_ExtIdentifier.Visible = false;
            
            BindCurrentSubjectExtSources();
            BindExtSourcesDropDown();

            // After filtering the drop-down may be empty, and then the add link is hidden.
            bool hasExtSourceOptions = cbo_LoginSource.Items.Count > 0;
            lnk_AddNewAuthSource.Visible = hasExtSourceOptions;

        }

        /// <summary>
        /// Exactly one of the manual-add link and the search row is shown. For example, an unknown
        /// connector (null) counts as not searchable, so manual add is offered.
        /// </summary>
        private void ShowSelectedExtSource()
        {
            SystemConnectorDTO conn = _bsMgr.GetSystemConnectorDTO(cbo_LoginSource.SelectedValue);

            // first , show the SearchBox
            bool isNative = cbo_LoginSource.SelectedValue == "SelleTra:NativeUser";

            bool isExtUsersSearchable = conn != null && conn.UsesExternalUsers;

            div_users.Visible = false;

            li_AddAuthentication.Visible = isNative || !isExtUsersSearchable;
            trSearch.Visible = !li_AddAuthentication.Visible;
        }

        /// <summary>
        /// Shows the add panel with the subject's email as the search term and hides the grid and
        /// the close and save actions.
        /// </summary>
        private void SetAddNewAuthControlsVisibility()
        {
            div_SearchByEmail.Visible = true;
            div_users.Visible = false;
            div_currentAuth.Visible = false;
            li_Back.Visible = true;
            li_BackToAddAuth.Visible = false;
            li_Save.Visible = false;
            li_Close.Visible = false;
            lbl_EmailAddress.Text = CurrentSubject.MailAddress;
            li_AddNewAuthSource.Visible = false;
            lbl_ErrorMessage.Visible = false;
        }

        /// <summary>
        /// True shows the details form with save and back-to-add; false hides it and shows the
        /// grid, search and list actions instead.
        /// </summary>
        private void SetExtSourceDetailsVisibility(bool isVisible)
        {
            div_currentAuth.Visible = isVisible;
            tbl_ExtSourceDetails.Visible = isVisible;
            grd_CurrentSubjectExtSources.Visible = !isVisible;
            div_SearchByEmail.Visible = !isVisible;
            div_users.Visible = !isVisible;
            li_Save.Visible = isVisible;
            li_Back.Visible = !isVisible;
            li_BackToAddAuth.Visible = isVisible;
            li_Close.Visible = !isVisible;
            li_AddNewAuthSource.Visible = !isVisible;
            li_AddAuthentication.Visible = !isVisible;

            reqval_UserName.Enabled = isVisible;
            reqval_UserName.Visible = isVisible;
        }

        /// <summary>
        /// The command argument carries the source's ObjectId, which is looked up in the loaded
        /// sources to fill the form.
        /// </summary>
        protected void grd_CurrentSubjectExtSources_Edit(object source, DataGridCommandEventArgs e)
        {
            if (e.CommandArgument != null)
            {
                int selectedExtSourceId;
                string arg = e.CommandArgument.ToString();
                if (int.TryParse(arg, out selectedExtSourceId))
                {
                    SetExtSourceDetailsVisibility(true);
                    SubjectExtSourceDTO selectedItem = CurrentSubjectExtSources.First(s => s.ObjectId == selectedExtSourceId);
                    PopulateExtSourceDetails(selectedExtSourceId, selectedItem.SubjectRef, selectedItem.ExtSource, selectedItem.ExtRef, selectedItem.Active);
                }
            }
        }

        /// <summary>
        /// The view is refreshed and reset even when the argument is missing or not a number.
        /// </summary>
        protected void grd_CurrentSubjectExtSources_Delete(object source, DataGridCommandEventArgs e)
        {
            if (e.CommandArgument != null)
            {
                int selectedExtSourceId;
                string arg = e.CommandArgument.ToString();
                if (int.TryParse(arg, out selectedExtSourceId))
                {
                    SubjectExtSourceDTO extSource = CurrentSubjectExtSources.First(s => s.ObjectId == selectedExtSourceId);
                    _bsMgr.GetSystemConnectorDTO(extSource.ExtSource);
                    _bsMgr.DeleteSubjectExtSource(_loginContext, selectedExtSourceId);
                }
            }
            RefreshCurrentSubjectAndExtSources();
            ShowDefault();
        }

        /// <summary>
        /// An empty hidden id means a new source; otherwise the form edits the record with that id.
        /// </summary>
        protected void cmd_Save_Click(object sender, EventArgs e)
        {
            int? subjectExtSourceId = null;
            if (!string.IsNullOrEmpty(hid_SubjectExtSourceId.Value))
            {
                subjectExtSourceId = int.Parse(hid_SubjectExtSourceId.Value);
            }
            SystemConnectorDTO conn = _bsMgr.GetSystemConnectorDTO(lbl_ExtSource.Text);
           
            // Native connectors store no external identifier, so an empty string is passed and the
            // save helper leaves ExtRef unset.
            string extIdentifier = conn.IsNativeConnector ? string.Empty : txt_ExtIdentifier.Text;
            bool success = SaveSubjectExtSources(lbl_ExtSource.Text, txt_UserName.Text, extIdentifier, txt_NewPassword1.Text, chk_Active.Checked, subjectExtSourceId);

            if (success)
            {
                RefreshCurrentSubjectAndExtSources();
                ShowDefault();
            }
        }

        #endregion Event handlers

        #region Helpers

        /// <summary>
        /// Fills the drop-down through the shared renderer, then filters it and restores the last
        /// searched source.
        /// </summary>
        private void BindExtSourcesDropDown()
        {
            WebUtils.RenderSysconList(_bsMgr, _loginContext, cbo_LoginSource, null, WebUtils.SysconMode.USER, !WebUtils.IsAllowAddUser(_loginContext, _bsMgr), null);

            // The items are copied first because removing from the Items collection while looping
            // over it would break the loop.
            var existsOptions = new ListItem[cbo_LoginSource.Items.Count];
            cbo_LoginSource.Items.CopyTo(existsOptions, 0);

            // drop the native source if the subject already has it; non-sysadmins only get their own extsource
            foreach (var item in existsOptions)
            {
                // The native source is offered only when the subject lacks it; non-sysadmins keep
                // only the source they are logged in with.
                if (CurrentSubjectExtSources.Any(t => t.ExtSource == item.Value && t.ExtSource == "SelleTra:NativeUser"))
                {
                    cbo_LoginSource.Items.Remove(item);
                }
                else if (!_bsMgr.IsSysAdmin(_loginContext) && _loginContext.SubjectExtSourceDTO.ExtSource != item.Value)
                {
                    cbo_LoginSource.Items.Remove(item);
                }
            }

            // FindByValue returns null when the remembered source was filtered out or never set,
            // so the selection then stays as rendered.
            if (cbo_LoginSource.Items.FindByValue(LastSearchedExtSource) != null)
            {
                cbo_LoginSource.SelectedValue = LastSearchedExtSource;
            }
        }
        
        private void BindCurrentSubjectExtSources()
        {
            grd_CurrentSubjectExtSources.DataSource = MakeWrapperDataSource(CurrentSubjectExtSources, typeof(SubjectExtSourceDTOWrapper));
            grd_CurrentSubjectExtSources.DataBind();
        }

        /// <summary>
        /// Hides the results list when the search found nothing and shows the not-found label in
        /// that case.
        /// </summary>
        private void BindExternalUsersResults()
        {
            bool anyUsers = ExternalUsers.Any();
            div_users.Visible = anyUsers;
            WrapperDataSource ds = MakeWrapperDataSource(ExternalUsers, typeof(ExternalUserWrapper));
            gv_users.DataSource = ds;
            gv_users.DataBind();
            lbl_ErrorMessage.Visible = !ExternalUsers.Any();
            lbl_ErrorMessage.Text = Resources.EditSubjectExtSources.ExtSourceUserNotFound;
        }

        private void PopulateExtSourceDetails(int? subjectExtSourceId, string userName, string extSource, string extIndentifier, bool isActive)
        {
            // A null id turns into an empty string here, which the save and back handlers read as
            // a new entry.
            hid_SubjectExtSourceId.Value = subjectExtSourceId.ToString();
            txt_UserName.Text = userName;
            txt_ExtIdentifier.Text = extIndentifier;
            lbl_ExtSource.Text = extSource;
            chk_Active.Checked = isActive;
            SetExtSourceDetailsControlsBasedExtSource(extSource);
            
        }

        /// <summary>
        /// Shapes the form by connector type. For example, a native connector shows the password
        /// rows only if CanChangePassword allows it and hides the external identifier. A non-native
        /// connector without external users requires the identifier. A non-native connector with
        /// external users shows neither, disables the active box and, when editing, locks the login
        /// name.
        /// </summary>
        private void SetExtSourceDetailsControlsBasedExtSource(string extSource)
        {
            SystemConnectorDTO conn = _bsMgr.GetSystemConnectorDTO(extSource);

            bool isNative = conn.IsNativeConnector;
            bool canChangePassword = isNative && CanChangePassword();
            tr_DisplayNewPassword1.Visible = canChangePassword;
            tr_DisplayNewPassword2.Visible = canChangePassword;

            bool isExternalIdentifierRequired = !isNative && !conn.UsesExternalUsers;
            tr_DisplayExtIdentifier.Visible = isExternalIdentifierRequired;
            reqval_ExtIdentifier.Enabled = isExternalIdentifierRequired;
            reqval_ExtIdentifier.Visible = isExternalIdentifierRequired;
            img_ExtIdentifierTips.Visible = isExternalIdentifierRequired;
            
            // the active flag can't be changed on one's own account
            var canEnableNotInuseExtsource = (_loginContext.SubjectDTO.ObjectId != CurrentSubject.ObjectId);

            bool canEnableDisable = (isNative || isExternalIdentifierRequired) && canEnableNotInuseExtsource ;
            chk_Active.Enabled = canEnableDisable;
            
            // grid view has hid_SubjectExtSourceId being set
            if (!string.IsNullOrEmpty(hid_SubjectExtSourceId.Value))
            {
                // if user HAS reviews and some active extsources - do a confirmation js onclick
                if (chk_Active.Checked && isNative && CurrentSubjectHasReviews)
                {
                    chk_Active.Attributes["onclick"] = "hasUserGotReviews(this);";
                }

                if (!isNative && conn.UsesExternalUsers)
                {   // when edit extsource, loginName / subjectRef field is readonly
                    txt_UserName.ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// True for sysadmins, or for callers granted "EditAllUsers" by configuration on the root
        /// workgroup.
        /// </summary>
        protected bool CanEdit()
        {
            if (_bsMgr.IsSysAdmin(_loginContext))
            {
                return true;
            }
            if (_bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EditAllUsers"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sysadmins are checked only against "SysAdminChangePassword", so a sysadmin without it
        /// gets false even if "AdminChangePassword" is granted.
        /// </summary>
        protected bool CanChangePassword()
        {
            if (_bsMgr.IsSysAdmin(_loginContext))
            {
                return _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "SysAdminChangePassword");
            }
            return _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AdminChangePassword");
        }

        private void SearchExternalUsers(string extSource, string emailAddress)
        {
            // The result goes through the ExternalUsers setter into ViewState for the later
            // row-selection postback.
            ExternalUsers = _bsMgr.FindExternalUsers(_loginContext, extSource, emailAddress, null, null, false);
        }

        /// <summary>
        /// Fetches the subject fresh from the back end and normalizes its login sources to a
        /// non-null array.
        /// </summary>
        private void RefreshCurrentSubjectAndExtSources()
        {
            CurrentSubject = _bsMgr.GetSubject(_loginContext, SubjectId, true);
            var extSources = CurrentSubject.LoginSources;
            CurrentSubjectExtSources = extSources ?? new SubjectExtSourceDTO[0];
        }

        /// <summary>
        /// Builds a source record and saves it for SubjectId. Success means the back end returned a
        /// positive id. A TaraUserException shows its user message in the error label and yields
        /// false, and other exceptions propagate. A null or empty identifier leaves ExtRef at its
        /// default.
        /// </summary>
        private bool SaveSubjectExtSources(string extSource, string loginName, string externalIdentifier, string newPassword, bool isActive, int? subjectExtSourceId = null)
        {
            try
            {
                SubjectExtSourceDTO dto = new SubjectExtSourceDTO();
                // Without an id the record keeps its default ObjectId and is saved as a new
                // source.
                if (subjectExtSourceId.HasValue)
                {
                    dto.ObjectId = subjectExtSourceId.Value;
                }
                dto.ExtSource = extSource;
                dto.SubjectId = SubjectId;
                dto.SubjectRef = loginName;
                if (!string.IsNullOrEmpty(externalIdentifier))
                {
                    dto.ExtRef = externalIdentifier;
                }
                dto.Active = isActive;
                int newLocalExtSourceId = _bsMgr.SaveSubjectExtSource(_loginContext, SubjectId, dto, newPassword, true);
                return newLocalExtSourceId > 0;
            }
            catch (TaraUserException tue)
            {
                lbl_ErrorMessage.Text = tue.UserMessage;
                lbl_ErrorMessage.Visible = true;
                lbl_ErrorMessage.CssClass = "errorlabel";
                return false;
            }
        }
        #endregion Helpers
    }
}
