/*
 * Master page for the public pages. Each load gets the application's `AppManager` and its
 * `BSInterface`, and applies a branding logo when one is configured. The first load only fills the
 * server version and the culture selector, and adds the license evaluation text outside
 * subscription mode and offline mode. Outside subscription mode it also blanks the website link
 * and hides the help link. Choosing a culture stores it in a cookie when persistent cookies are
 * allowed, sets the thread culture, and reloads the same URL.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;


namespace Selnomex.Tara.TaraWeb
{
	/// <summary>
	/// Summary description for PublicMaster.
	/// </summary>
    public class PublicMaster : MasterPage
    {
        protected BSInterface.BSInterface _bsMgr;
        protected AppManager _appMgr;
        protected bool _rebrand = false;

        protected ContentPlaceHolder head;
        protected HtmlForm form1;
        protected Literal lit_rebrandLogo;
        protected HtmlAnchor lnk_website;
        protected Repeater rep_Cultures;
        protected HyperLink lnk_Website2;
        protected HyperLink HelpButton;
        protected ContentPlaceHolder body;
        protected Literal lit_Version;
        protected Label lbl_LicenseEvaluationText;

        /// <summary>
        /// The `_appMgr` and `_bsMgr` assigned here are also used by `rep_Cultures_ItemCommand`,
        /// which ASP.NET raises after `Page_Load` on a postback.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e) {
            _appMgr = AppManager.GetInstance(this.Application);
            _bsMgr = _appMgr.BSInterface;

            if (_appMgr.getBrandingLogo != null) {
                _rebrand = true;
                lit_rebrandLogo.Text = _appMgr.getBrandingLogo.rebrandLogo;
            }

            if (!IsPostBack) {
                // hide the tara website link and help link unle we are in subs mode
                bool isInSubscriptionMode = _appMgr.IsSubscriptionMode;
                if (!isInSubscriptionMode) {
                    // Empty href and title values blank the logo link rather than removing it; the
                    // second website link is hidden outright.
                    lnk_website.HRef = "";
                    lnk_website.Title = "";
                    lnk_Website2.Visible = false;
                    _appMgr.ShowHelpLink( HelpButton, false, "public" );
                }

                lit_Version.Text = _bsMgr.GetServerVersion();
        
                // Keeps only cultures with a non-empty `LoginPageTitle`; cultures without one are
                // never offered here.
                List<CultureDTO> cultures = new List<CultureDTO>(_bsMgr.GetCultureConfig().Cultures).FindAll(
                    delegate(CultureDTO cul) {
                        return !string.IsNullOrEmpty(cul.LoginPageTitle);
                    } );

                rep_Cultures.DataSource = new WrapperDataSource(cultures, typeof(CultureDTOWrapper), new DTOWrapperContext(null, _appMgr));
                rep_Cultures.DataBind();

                // The list is still bound when `EnforceDefaultCulture` is set; it is just not
                // rendered.
                rep_Cultures.Visible = !_appMgr.CultureConfig.EnforceDefaultCulture;

                // In offline mode `GetLicenseEvaluationMessageForRoot` is not called, so the label
                // keeps its markup text.
                if (!isInSubscriptionMode && !_appMgr.BSInterface.IsInOfflineMode()) {
                    lbl_LicenseEvaluationText.Text = _bsMgr.GetLicenseEvaluationMessageForRoot();
                }
            }
        }

        protected void rep_Cultures_ItemCommand(object source, RepeaterCommandEventArgs e) { 
            string cultureName = (string)e.CommandArgument;

            // Store Culture cookie
            if (_appMgr.SendPersistentCookies) {
                SessionUtils.UpdateCultureCookie( this.Context, cultureName );
            } 
            
            // Setting the thread culture affects only this request; the redirect that follows asks
            // for the same URL again so the page renders anew.
            CultureSwitch.SetThreadCulture(cultureName, _appMgr.CultureConfig);

            // Reload page
            Response.Redirect( Request.Url.ToString() );
        }

    }
}
