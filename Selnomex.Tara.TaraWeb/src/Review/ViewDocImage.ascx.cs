using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface.DTOs;
using log4net;

namespace Selnomex.Tara.TaraWeb.Review
{
	/// <summary>
	/// Summary description for ViewDocImage.
	/// </summary>
	public class ViewDocImage : TaraPage
	{
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			DisableNewWizardBrand = true;
			// Image responses may be cached, so the no-cache headers are turned off here.
			_sendNoCacheHeaders = false;

			// Images are allowed to stay in the browser cache for 30 days.
			Response.Cache.SetExpires(DateTime.Now.AddDays(30));

		}

		protected void ViewDocImage_PreRender(object sender, EventArgs e)
		{
			// documentid is required; a missing or non-numeric value throws.
			int documentid = int.Parse(Request["documentid"]);            
			// When modificationCount is absent or empty, -1 is passed on instead.
			int modificationCount = (Request["modificationCount"] == null || Request["modificationCount"] == string.Empty) ? -1 :
				int.Parse(Request["modificationCount"]);

			string image = Request["image"];
			// With no image name, a 1x1 PNG is returned so the page still gets a valid image.
			if (string.IsNullOrEmpty(image))
			{
				Response.ContentType = _appMgr.FileFormatList.GuessFormat(".png", null, false).DefaultContentType;

				using (Bitmap bmp = new Bitmap(1, 1))
				{
					using (MemoryStream stream = new MemoryStream())
					{
						bmp.Save(stream, ImageFormat.Png);
						stream.WriteTo(Response.OutputStream);
					}
				}
			}
			else
			{
				Methods methodWrapper = (Methods)_bsMgr;
				// The image is written straight into the response stream, so the content type can
				// only be set after this call returns.
				FileContentDTO resultDto = methodWrapper.GetImageFromDocument(_loginContext, documentid, modificationCount, image, Response.OutputStream);
				Response.ContentType = resultDto.ContentType;
				// A failed flush is only logged at debug level and never fails the request.
				try
				{
					Response.Flush();
				}
				catch (Exception ex)
				{
					// Seems clicking Back causes this to happen after Response.OutputStream is closed... ignore
					log.Debug("ViewDocImage - flush failed", ex);
				}
			}
		}

		#region Web Form Designer generated code
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.PreRender += new EventHandler(ViewDocImage_PreRender);
		}
		#endregion

	}
}
