/*
 * Lists the configuration entries of the object named by obj and refobjectid in a grid and saves
 * one row at a time. The first load stores the return path, sets the title and binds the grid.
 * Each bound row gets its values, is locked when AllowChange is false, and carries its row index
 * on the save button. A save command reads that row back, checks the integer text, loads the entry
 * again, and saves and rebinds only when the entry may still be changed.
 */
using System;
using System.Web.UI.WebControls;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.BSInterface.Configs;

namespace Selnomex.Tara.TaraWeb.Admin
{
    /// <summary>
    /// Lists the configuration entries of one user type, workgroup or review type and saves a
    /// changed value on that object. Opened as
    /// ConfigurationSettings.aspx?mode=list&amp;obj=usertype|workgroup|reviewtype&amp;refobjectid=N&amp;returnpath=URL.
    /// </summary>
    public partial class ConfigurationSettings : TaraPage
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // obj names an ObjectType member (case ignored); text that names none throws, as on
        // ConfigurationSettingsTest.
        private ObjectType RefObjectType
        {
            get { return (ObjectType)Enum.Parse(typeof(ObjectType), Request["obj"], true); }
        }

        private int RefObjectId
        {
            // A missing refobjectid (null) converts to 0, and text that is not a number throws.
            get { return Convert.ToInt32(Request["refobjectid"]); }
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Only the first request binds the grid; a postback keeps the rows from view state
            // until a save rebinds them.
            if (!IsPostBack)
            {
                ReturnPath = Request["returnpath"];
                lnkBack.NavigateUrl = ReturnPath;
                lnkBack.Visible = !String.IsNullOrEmpty(ReturnPath);
                lblTitle.Text = RefObjectType + " " + RefObjectId;
                BindSettings();
            }
        }

        private void BindSettings()
        {
            gvSettings.DataSource = _bsMgr.Configs.GetListOfConfiguration(_loginContext, RefObjectType, RefObjectId);
            gvSettings.DataBind();
        }

        protected void gvSettings_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType != DataControlRowType.DataRow)
                return;

            ConfigDTO dto = (ConfigDTO)e.Row.DataItem;
            TextBox txtStringParam1 = (TextBox)e.Row.FindControl("txtStringParam1");
            TextBox txtIntParam1 = (TextBox)e.Row.FindControl("txtIntParam1");
            LinkButton cmdSave = (LinkButton)e.Row.FindControl("cmdSave");

            txtStringParam1.Text = dto.StringParam1;
            txtIntParam1.Text = dto.IntParam1.ToString();
            ((Label)e.Row.FindControl("lblInherited")).Text = dto.IsInherited.ToString();

            // An inherited entry that may not be overridden is shown read-only.
            txtStringParam1.Enabled = dto.AllowChange;
            txtIntParam1.Enabled = dto.AllowChange;
            cmdSave.Visible = dto.AllowChange;
            // The row index lets RowCommand find this row again in gvSettings.Rows, e.g. the third
            // row carries "2".
            cmdSave.CommandArgument = e.Row.RowIndex.ToString();
        }

        protected void gvSettings_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName != "SaveSetting")
                return;

            GridViewRow row = gvSettings.Rows[Convert.ToInt32(e.CommandArgument)];
            // The row's data key holds the entry name, which is used to load the entry again.
            string entryName = (string)gvSettings.DataKeys[row.RowIndex].Value;
            string intText = ((TextBox)row.FindControl("txtIntParam1")).Text;

            int intParam1;
            // Text such as "12a" or an empty box fails here, shows the message and saves nothing.
            if (!int.TryParse(intText, out intParam1))
            {
                lblError.Text = "Not a number: " + intText;
                return;
            }

            // The entry is loaded again rather than taken from the page, so AllowChange is checked
            // at save time; a null result is refused the same way.
            ConfigDTO dto = _bsMgr.Configs.GetConfiguration(_loginContext, RefObjectType, RefObjectId, entryName);
            if (dto == null || !dto.AllowChange)
            {
                lblError.Text = "The setting " + entryName + " cannot be changed here.";
                return;
            }

            // Saving an inherited entry creates the override on this object, not on its parent.
            dto.InitToRequestedObject();
            dto.StringParam1 = ((TextBox)row.FindControl("txtStringParam1")).Text;
            dto.IntParam1 = intParam1;
            _bsMgr.Configs.SetSingleConfiguration(_loginContext, dto);
            Log.InfoFormat("Setting {0} of {1} {2} saved", entryName, RefObjectType, RefObjectId);

            lblError.Text = String.Empty;
            // Rebinding shows the saved values and the entry's new inherited state.
            BindSettings();
        }
    }
}
