/*
 * Manages user types in an admin page: a grid lists them, and four panels (select, add, edit,
 * rename) are switched by toggling their visibility. A type's feature flags appear as checkboxes
 * whose IDs are "chk_" plus the flag code. They are cleared and labelled from the full flag list,
 * ticked from the type's own flags, and read back the same way on save. Across postbacks,
 * hid_EditingId keeps the id being edited or renamed, while _usertype is fetched again in each
 * request before it is read. Creating a type stores just its title and then opens the edit screen.
 * Delete and rename are refused while users are assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class UserTypes : TaraPage
    {
        /// <summary>
        /// Holds a value for the current request only. Any handler that reaches SetTitleAndHelpUrl,
        /// ConfigureResetButton or GenerateUrlWithReturnPath must load it first.
        /// </summary>
        protected UserTypeDTO _usertype;

        protected void GetAndPopulateData()
        {
            UserTypeDTO[] objs = _bsMgr.ListUserTypes(_loginContext);
            // A null list skips binding, so the grid keeps whatever it already shows.
            if (objs != null)
            {
                // Each DTO is wrapped in UserTypeDTOWrapper, the type that RowDataBound casts
                // DataItem back to.
                WrapperDataSource dataSource = MakeWrapperDataSource(objs, typeof(UserTypeDTOWrapper));
                this.gv_UserTypes.DataSource = dataSource;
                this.gv_UserTypes.DataBind();
            }
        }

        protected void SetAvailableFlags(int objId)
        {
            // Every box is unchecked first, so flags the type lacks end up unticked.
            ResetAllCheckboxFlag();
            //
            UserTypeFlagDTO[] flags = _bsMgr.GetFlagsFromUserType(_loginContext, objId);

            foreach (UserTypeFlagDTO flag in flags)
            {
                // The page must declare a checkbox for each code: for example, code
                // GL_USE_BOOKMARK maps to chk_GL_USE_BOOKMARK.
                CheckBox chkFlag = (CheckBox)this.FindControl("chk_" + flag.FeatureFlagCode);
                chkFlag.Checked = true;
            }
        }

        private void SetTitleAndHelpUrl()
        {
            txt_edit_helpUrl.Text = _usertype.HelpURL;
            lbl_UserTypeTitle.Text = _usertype.Title;
        }

        private void BackToMainSelection()
        {
            ShowErrorMsg(null);

            pnl_Edit.Visible = false;
            pnl_AddNew.Visible = false;
            pnl_Select.Visible = true;
            pnl_Rename.Visible = false;
        }

        private void EditScreen(int? objId)
        {
            ShowErrorMsg(null);
            // The reset link is hidden up front; only the existing-type branch can show it again,
            // through ConfigureResetButton.
            li_Edit_Reset.Visible = false;

            pnl_AddNew.Visible = false;
            pnl_Edit.Visible = true;
            pnl_Select.Visible = false;
            pnl_Rename.Visible = false;

            if (!objId.HasValue)
            {
                //new EditUser, reset all checkbox flags
                ResetAllCheckboxFlag();
                lbl_UserTypeTitle.Text = hid_NewAddingTitle.Value;
                txt_edit_helpUrl.Text = string.Empty;
                hid_EditingId.Value = string.Empty;

            }
            else
            {
                //it is existing. Get the usertypeflags
                SetAvailableFlags(objId.Value);
                // This needs _usertype already loaded for objId, since it reads the title and help
                // URL from it.
                SetTitleAndHelpUrl();
                ConfigureResetButton();
                // The stored id tells Save, Reset and the settings link which type to act on in a
                // later postback. Clearing the new title sends SaveEditedFlagChanges down the
                // SaveUserType branch.
                hid_EditingId.Value = objId.ToString();
                hid_NewAddingTitle.Value = string.Empty;
            }
        }

        private void ConfigureResetButton()
        {

            // The comparison ignores case through invariant upper-casing: "Default" or "casual"
            // shows the reset link, and any other title hides it.
            if (_usertype.Title.ToUpper(CultureInfo.InvariantCulture) == "DEFAULT" || _usertype.Title.ToUpper(CultureInfo.InvariantCulture) == "CASUAL")
            {
                li_Edit_Reset.Visible = true;
            }
            else
            {
                li_Edit_Reset.Visible = false;
            }
        }

        private void AddNewScreen()
        {
            ShowErrorMsg(null);

            txt_New_UserType.Text = string.Empty;
            pnl_AddNew.Visible = true;
            pnl_Edit.Visible = false;
            pnl_Select.Visible = false;
            pnl_Rename.Visible = false;
        }

        private void ResetAllCheckboxFlag()
        {
            // Each checkbox also gets its label and tooltip from the flag data, so the edit
            // screen's text comes from here.
            UserTypeFlagDTO[] userTypeFlags = _bsMgr.GetAllUserTypeFlags(_loginContext);

            foreach (UserTypeFlagDTO flag in userTypeFlags)
            {
                CheckBox chkFlag = (CheckBox)this.FindControl("chk_" + flag.FeatureFlagCode);
                chkFlag.Checked = false;
                chkFlag.ToolTip = flag.Tooltip;
                chkFlag.Text = flag.Description;
            }
        }

        private void SaveEditedFlagChanges()
        {
            //Get all userflags. Read the checkbox.
            UserTypeFlagDTO[] userTypeFlags = _bsMgr.GetAllUserTypeFlags(_loginContext);
            List<UserTypeFlagDTO> selectedFlags = new List<UserTypeFlagDTO>();

            // Only ticked flags are collected, so the saved list is exactly the set of checked
            // boxes.
            foreach (UserTypeFlagDTO flag in userTypeFlags)
            {
                CheckBox chkFlag = (CheckBox)this.FindControl("chk_" + flag.FeatureFlagCode);
                if (chkFlag.Checked)
                {
                    selectedFlags.Add(flag);
                }
            }

            // A pending new title creates a type with the chosen flags. Otherwise the type whose
            // id is in hid_EditingId is updated, and that field must then hold an integer for
            // Convert.ToInt32.
            if (hid_NewAddingTitle.Value != string.Empty)
            {
                _bsMgr.AddUserType(_loginContext, selectedFlags.ToArray(), hid_NewAddingTitle.Value, txt_edit_helpUrl.Text);
            }
            else
            {
                //got Id
                int objId = Convert.ToInt32(hid_EditingId.Value);
                _bsMgr.SaveUserType(_loginContext, selectedFlags.ToArray(), objId, txt_edit_helpUrl.Text);

            }
            // The grid is rebound before the list panel is shown, so it reflects the save.
            GetAndPopulateData();
            BackToMainSelection();

        }

        private void SaveNewUserType(string title)
        {
            ShowErrorMsg(null);
            // A blank or whitespace-only title is rejected before the database is queried.
            if (title.Trim() == string.Empty)
            {
                ShowErrorMsg(GetLocalResourceObject("MsgCannotSaveEmptyTitle").ToString());
            }
            else
            {
                if (_bsMgr.IsUserTypeTitleExistInDB(_loginContext, title))
                {
                    //user type title already exist db, cannot save
                    ShowErrorMsg(GetLocalResourceObject("MsgUserTypeAlreadyExist").ToString());
                }
                else
                {
                    //can save
                    hid_NewAddingTitle.Value = title;
                    // The new type is created and then fetched again, so that _usertype is set
                    // before EditScreen reads its title and help URL.
                    int usertypeId = _bsMgr.AddUserType(_loginContext, title);
                    _usertype = _bsMgr.GetUserType(_loginContext, usertypeId);
                    EditScreen(usertypeId);
                }
            }
        }

        private void DeleteUserType(int objId)
        {
            ShowErrorMsg(null);
            // For example, a type with 3 assigned users gets the error message, while one with 0
            // is deleted and the grid is rebound.
            if (!IsUserTypeDeletable(objId))
            {
                ShowErrorMsg(GetLocalResourceObject("MsgCannotDeleteUserType_UserExist").ToString());
            }
            else
            {
                _bsMgr.DeleteUserType(_loginContext, objId);
                GetAndPopulateData();
            }

        }

        private bool IsUserTypeDeletable(int objId)
        {
            int totalUser = _bsMgr.NoOfUsersInUserType(_loginContext, objId);
            if (totalUser > 0)
                return false;
            else
                return true;
        }

        private void RenameUserTypeScreen(int objId, string oldName)
        {
            ShowErrorMsg(null);

            txt_Rename_UserType.Text = string.Empty;
            // The old name comes from the grid cell text. The id goes into the hidden field for
            // RenameUserType on the next postback.
            lbl_RenameFrom.Text = GetLocalResourceObject("strOldName").ToString() + " : " + oldName;

            hid_EditingId.Value = objId.ToString();

            pnl_AddNew.Visible = false;
            pnl_Edit.Visible = false;
            pnl_Rename.Visible = true;
            pnl_Select.Visible = false;
        }

        private void RenameUserType()
        {

            string title = txt_Rename_UserType.Text;

            // This reads the id stored by RenameUserTypeScreen in the earlier request.
            int objId = Convert.ToInt32(hid_EditingId.Value);

            // The checks run in order: blank title, duplicate title, then assigned users. Any
            // failure shows an error and leaves the rename panel open.
            if (title.Trim() == string.Empty)
            {
                ShowErrorMsg(GetLocalResourceObject("MsgCannotSaveEmptyTitle").ToString());
            }
            else
            {
                if (_bsMgr.IsUserTypeTitleExistInDB(_loginContext, title))
                {
                    //user type title already exist db, cannot save
                    ShowErrorMsg(GetLocalResourceObject("MsgUserTypeAlreadyExist").ToString());
                }
                else
                {
                    if (_bsMgr.NoOfUsersInUserType(_loginContext, objId) > 0)
                    {
                        ShowErrorMsg(GetLocalResourceObject("MsgCannotRenameUserType_UserExist").ToString());
                    }
                    else
                    {
                        // The text is passed as entered; only the blank check used Trim.
                        _bsMgr.RenameUserType(_loginContext, objId, title);
                        GetAndPopulateData();
                        BackToMainSelection();
                    }
                }
            }

        }

        private void ResetUserType()
        {
            //revert back the selections
            int objId = Convert.ToInt32(hid_EditingId.Value);
            // The backend reverts the type in hid_EditingId. The reset link that leads here is
            // shown only for the Default and Casual titles.
            _bsMgr.ResetUserType(_loginContext, objId);
            GetAndPopulateData();
            BackToMainSelection();
        }

        /// <summary>
        /// This builds "base?query&amp;returnpath=UserTypes.aspx?usertypeid=N", with the values
        /// inserted as they are. For example, base ConfigurationSettings.aspx, query
        /// mode=list&amp;obj=usertype&amp;refobjectid=7 and id 7 give
        /// ConfigurationSettings.aspx?mode=list&amp;obj=usertype&amp;refobjectid=7&amp;returnpath=UserTypes.aspx?usertypeid=7.
        /// A blank query is left out.
        /// </summary>
        protected string GenerateUrlWithReturnPath(string baseUrl, string queryString)
        {
            List<string> newQueryString = new List<string>();
            if (!queryString.IsNullOrWhiteSpace())
                newQueryString.Add(String.Format("{0}", queryString));
            newQueryString.Add(String.Format("returnpath=UserTypes.aspx?usertypeid={0}", _usertype.ObjectId));
            return String.Format("{0}?{1}", baseUrl, String.Join("&", newQueryString.ToArray()));
        }

        private void ShowErrorMsg(string msg)
        {
            // Each action first passes null here, which clears any earlier error text.
            if (msg == null)
            {
                lbl_Error.Text = string.Empty;
            }
            else
                lbl_Error.Text = msg;
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            string editingUserTypeId = Request["usertypeid"];

            // The grid is loaded only on the first request; postbacks keep it through the
            // GridView's own state.
            if (!IsPostBack)
            {
                GetAndPopulateData();

                // A usertypeid value, such as the one in the return path built above, opens the
                // edit screen for that type straight away.
                if (editingUserTypeId != null)
                {
                    //auto open the edit for this id.
                    int userTypeId = Convert.ToInt32(editingUserTypeId);
                    _usertype = _bsMgr.GetUserType(_loginContext, userTypeId);
                    EditScreen(userTypeId);
                }
            }
        }

        protected void gv_UserTypes_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The argument is used as a row index into DataKeys to get the type's id.
            int index = Convert.ToInt32(e.CommandArgument);

            int objId = Convert.ToInt32(gv_UserTypes.DataKeys[index].Value);

            // The type is fetched for every command, because EditScreen and the rename flow need
            // it loaded.
            _usertype = _bsMgr.GetUserType(_loginContext, objId);

            if (e.CommandName == "Select")
            {
                EditScreen(objId);
            }
            if (e.CommandName == "DeleteUserType")
            {
                DeleteUserType(objId);
            }
            if (e.CommandName == "RenameUserType")
            {
                string oldName = gv_UserTypes.Rows[index].Cells[0].Text;
                RenameUserTypeScreen(objId, oldName);
            }
        }

        protected void gv_UserTypes_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Fixed cell positions: 5 is delete, 4 is rename and 3 is select, each with a
                // LinkButton as its first control. Moving a column breaks these casts.
                LinkButton lb_delete = (LinkButton)e.Row.Cells[5].Controls[0];
                // When the client-side confirm returns false, the delete postback is cancelled.
                lb_delete.Attributes.Add("onclick", "return ConfirmDeleteUserType(this);");
                lb_delete.Attributes.Add("title", GetLocalResourceObject("strDeleteUserTypeTooltip").ToString());

                LinkButton lb_rename = (LinkButton)e.Row.Cells[4].Controls[0];
                lb_rename.Attributes.Add("title", GetLocalResourceObject("strRenameUserTypeTooltip").ToString());

                LinkButton lb_select = (LinkButton)e.Row.Cells[3].Controls[0];
                lb_select.Attributes.Add("title", GetLocalResourceObject("strSelectUserTypeTooltip").ToString());

                UserTypeDTOWrapper wrap = (UserTypeDTOWrapper)e.Row.DataItem;

                Label lblTotalUser = (Label)e.Row.FindControl("lbl_TotalUser");
                if (lblTotalUser != null)
                {
                    int totalUser = _bsMgr.NoOfUsersInUserType(_loginContext, Convert.ToInt32(wrap.ObjectId));
                    // The count is put in front of the label's existing text: for example, 4 and
                    // "users" gives "4 users".
                    lblTotalUser.Text = totalUser + " " + lblTotalUser.Text;
                }

                Label lblWhosTheUser = (Label)e.Row.FindControl("lbl_WhosTheUser");
                if (lblWhosTheUser != null)
                {
                    string listOfUser = _bsMgr.GetListOfUsersForTooltip(_loginContext, Convert.ToInt32(wrap.ObjectId));

                    // When the list of users is blank, the label is hidden rather than given an
                    // empty tooltip.
                    if (listOfUser.Trim() == string.Empty)
                    {
                        lblWhosTheUser.Visible = false;
                    }
                    else
                    {
                        lblWhosTheUser.ToolTip = listOfUser;
                    }
                }
            }
        }

        protected void cmd_Edit_Back_Click(object sender, EventArgs e)
        {
            BackToMainSelection();
        }

        protected void cmd_Edit_Save_Click(object sender, EventArgs e)
        {
            SaveEditedFlagChanges();
        }

        protected void cmd_Edit_Reset_Click(object sender, EventArgs e)
        {
            ResetUserType();
        }

        protected void cmd_UserTypesSettings_Click(object sender, EventArgs e)
        {
            // _usertype is loaded again from hid_EditingId because the field does not survive the
            // postback, and GenerateUrlWithReturnPath needs it.
            _usertype = _bsMgr.GetUserType(_loginContext, Convert.ToInt32(hid_EditingId.Value));
            string url = GenerateUrlWithReturnPath("ConfigurationSettings.aspx", String.Format("mode=list&obj=usertype&refobjectid={0}", _usertype.ObjectId));
            Response.Redirect(url);
        }

        protected void cmd_AddNew_Click(object sender, EventArgs e)
        {
            AddNewScreen();
        }

        protected void cmd_Add_Back_Click(object sender, EventArgs e)
        {
            BackToMainSelection();
        }

        protected void cmd_Add_Save_Click(object sender, EventArgs e)
        {
            //if same title exist in db. Cannot save and prompt message.
            SaveNewUserType(txt_New_UserType.Text);
        }

        protected void cmd_Rename_Save_Click(object sender, EventArgs e)
        {
            RenameUserType();
        }

        protected void cmd_Rename_Back_Click(object sender, EventArgs e)
        {
            BackToMainSelection();
        }
    }
}
