using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Review
{
  /// <summary>
  /// Frame page: passes the olcplugin direct-download option to the session's review controller and
  /// carries the switchToClassic flag on to the pages it loads.
  /// </summary>
  public class ReviewMenuFrame: TaraPage
  {
    protected string _vid;
    protected string _switchToClassicQueryString = string.Empty;
    protected bool _isTabletModeAllowed = false;
    protected bool _pdfUserDirectDownload;


    protected System.Web.UI.WebControls.Label Label1;
    protected override void PageLoadEvent(object sender, System.EventArgs e)
    {
      DisableNewWizardBrand = true;
      _vid = Request["vid"];

      _pdfUserDirectDownload = Utils.ParseOptionalBool(Request["olcplugin"], false);

      ReviewController rc = ReviewController.Get(Session, _vid);

      // With no controller for this vid the option is not stored, but the page still renders.
      if (rc != null)
      {
	    rc.PDFUserDirectDownload = _pdfUserDirectDownload;
      }

      // Tablet Mode
      _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

      // if not switching back to classic, the below page is used. Pass 
      // along switchToClassic param to ensure that everything switching back appropriately.
      bool switchToClassic = Utils.ParseOptionalBool(Request["switchToClassic"], false);
      // The flag is always appended, lowercase, defaulting to false when the parameter is absent.
      _switchToClassicQueryString = _switchToClassicQueryString + "&switchToClassic=" + switchToClassic.ToString().ToLower();

    }

    #region Web Form Designer generated code
    override protected void OnInit(System.EventArgs e)
    {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      base.OnInit(e);
    }
    
    /// <summary>
    ///		Required method for Designer support - do not modify
    ///		the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
    }
    #endregion
  }
}
