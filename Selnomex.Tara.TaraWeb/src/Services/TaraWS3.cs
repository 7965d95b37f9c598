using System;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authentication;
using Selnomex.Tara.SystemConnectorCommon;
using System.Web.Services;

namespace Selnomex.Tara.TaraWeb.Services
   {
   /// <summary>
   /// Revision 3 is intended to be used by the client for all future WS calls, rather than the Rev 1 and 2.
   /// </summary>
   [WebService(Namespace = "http://selnomex.com/tara/taraws3")]
   public class TaraWS3 : TaraAbstractWS
      {
      private System.ComponentModel.IContainer components = null;

      public TaraWS3()
         {
         InitializeComponent();
         }

      private void InitializeComponent()
         {
         }

      protected override void Dispose(bool disposing)
         {
         if (disposing && components != null)
            {
            components.Dispose();
            }
         base.Dispose(disposing);
         }

      #region LOGIN/LOGOUT (and related methods)

      /// <summary>
      /// Login without (necessarily) a password, so you must be on an IP address white list.  Used to impersonate
      /// Users for third party systems.
      /// </summary>
      [WebMethod]
      public string Impersonate(
         string accessKey, string extSource, string userName)
         {
         try
            {
            ValidateAccessKey(accessKey);
            // The trusted login passes no password and no external session, so identity rests on
            // the access key and the external source alone.
            LoginContext lc = 
               GetBsInterface().TrustedLogin(extSource, userName, null, null, null, (AbstractExternalSessionData)null);
            return PrepareLoginContext(lc, accessKey);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public string Impersonate1(
         string accessKey, string extSource, string userName, string externalSessionTicket)
         {
         try
            {
            ValidateAccessKey(accessKey);
            // Same as Impersonate, but the caller's ticket is wrapped with the external source
            // name and passed on as the external session.
            LoginContext lc =
               GetBsInterface().TrustedLogin(extSource, userName, null, null, null, 
               new StringExternalSession(extSource, externalSessionTicket));
            return PrepareLoginContext(lc, accessKey);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion
      }


   /// <summary>
   /// This serves to "bridge" the Tara Client for mac since it does NOT respond
   /// favorably to a redirect with 302 on login... (because the socket gets closed)
   /// So, we need to return an actual page (sigh)
   /// </summary>
   public class TaraWsLogin3 : System.Web.UI.Page
      {
      protected System.Web.UI.HtmlControls.HtmlForm form1;
      protected System.Web.UI.WebControls.Label LoginContextId;
      protected System.Web.UI.WebControls.Label ErrorMsg;

      protected void Page_Load(object sender, EventArgs e)
         {
         // Both query values are HTML-encoded before being written into the page, so request text
         // cannot inject markup into the page the Mac client reads.
         LoginContextId.Text = Server.HtmlEncode(Request["login3result"]);
         ErrorMsg.Text = Server.HtmlEncode(Request["ErrorMsg"]);
         }
      }

  }
