/*
 * Builds the shared header for the user settings pages, with three tab links whose text comes from
 * resources. On each load it shows the Review and Author tabs according to license checks for the
 * session's login context; in offline mode it hides the profile tab and forces the review tab on
 * instead. A "showonly" query value can then hide further tabs. Content pages mark their tab as
 * selected, hide the tab bar or set the dirty flag. Each tab click can first raise the
 * save-request event so the current page can store its changes before the redirect.
 */
using System;
using System.Web.UI;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class UserSettingsMaster : System.Web.UI.MasterPage
    {
        /// <summary>
        /// Filled from the session at the start of each Page_Load and passed to both license
        /// checks.
        /// </summary>
        private LoginContext _loginContext;
        /// <summary>
        /// Raised by the tab click handlers just before they redirect, and only when
        /// hid_IsRequiredSave holds "1".
        /// </summary>
        public event EventHandler EventPageChanging_RequestSave;

        protected void Page_Load(object sender, EventArgs e)
        {
            AppManager appMgr = AppManager.GetInstance(this.Application);
            //Resource
            lnk_EditUser.Text = Resources.UserSettingsMaster.Profile;
            lnk_Author.Text = Resources.UserSettingsMaster.Compose;
            lnk_Review.Text = Resources.UserSettingsMaster.Review;

            _loginContext = SessionUtils.GetLoginContext(this.Session);

            // Online, a license check can only make its tab visible; a false result leaves that
            // tab's current visibility unchanged.
            if (!appMgr.BSInterface.IsInOfflineMode())
            {
                if (appMgr.BSInterface.IsSelleTraLicensedForCurrentUser(_loginContext))
                    divHeaderTabReview.Visible = true;

                if (appMgr.BSInterface.IsPleaseComposeLicensedForCurrentUser(_loginContext))
                    divHeaderTabAuthor.Visible = true;
            }
            else
            {
                // Offline, no license is checked: the profile tab is hidden and the review tab is
                // shown.
                divHeaderTabProfile.Visible = false;
                divHeaderTabReview.Visible = true;
            }

            // Other Setting
            if (this.Request.QueryString["showonly"] != null)
            {
                string showOnly = this.Request.QueryString["showonly"].ToString();
                // This runs after the license logic, so it can override it: "PA" hides profile and
                // review, "PR" hides profile and author, and any other value changes nothing.
                if (showOnly == "PA")
                {
                    divHeaderTabProfile.Visible = false;
                    divHeaderTabReview.Visible = false;
                }
                else if (showOnly == "PR")
                {
                    divHeaderTabProfile.Visible = false;
                    divHeaderTabAuthor.Visible = false;
                }
            }
        }
        
        public void SetToSelleTra()
        {
            // All three links are cleared first so that only one tab carries "tabselected".
            ResetHeaderTab();
            lnk_Review.Attributes.Remove("class");
            lnk_Review.Attributes.Add("class", "tabselected");
        }

        public void SetToEditUser()
        {
            ResetHeaderTab();

            lnk_EditUser.Attributes.Remove("class");
            lnk_EditUser.Attributes.Add("class", "tabselected");
        }

        private void ResetHeaderTab()
        {
            lnk_Review.Attributes.Remove("class");

            lnk_Author.Attributes.Remove("class");
            lnk_EditUser.Attributes.Remove("class");
        }

        public void HideTopTabs()
        {
            ph_HeaderTabs.Visible = false;
        }

        public void SetDirtyFlag(bool isDirty)
        {
            // The hidden field carries "1" or "0" back with the form on the next postback.
            if (isDirty)
                hid_IsDirty.Value = "1";
            else
                hid_IsDirty.Value = "0";
        }

        protected void EditUser_Click(object sender, System.EventArgs e)
        {

            // Only the exact value "1" triggers the save request; any other value goes straight to
            // the redirect.
            if (hid_IsRequiredSave.Value == "1")
            {
                EventPageChanging_RequestSave(this, e);
            }
            // Subscribers to the save event run synchronously, so they finish before this redirect
            // leaves the page.
            Response.Redirect("~/Admin/EditUser.aspx?mode=self&caller=OpenWindow");

        }

        protected void Author_Click(object sender, System.EventArgs e)
        {
            if (hid_IsRequiredSave.Value == "1")
            {
                EventPageChanging_RequestSave(this, e);
            }
            Response.Redirect("~/ComposeWeb/Admin/UserSettings.aspx?mode=self&caller=OpenWindow");
        }

        protected void Review_Click(object sender, System.EventArgs e)
        {
            if (hid_IsRequiredSave.Value == "1")
            {
                EventPageChanging_RequestSave(this, e);
            }
            Response.Redirect("~/Admin/UserSettings.aspx?mode=self&caller=OpenWindow");
        }
    }
}
