/*
 * Builds the document review frame for the review whose "vid" comes from the request. The review
 * controller fetched from the session for that vid supplies everything else. It picks the frameset
 * user control from the current view mode, falling back to DocFrameNormal.ascx, and adds it to the
 * placeholder. It then copies comment location, navigate mode and comment window size into
 * protected fields. For an active participant, it emits a script that stores the participant id on
 * the top banner's window.
 */
using System;
using System.ComponentModel;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Net.Http;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.TaraWeb.Code;
using Newtonsoft.Json;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Review
{
	/// <summary>
	/// Summary description for ViewDocFrame.
	/// </summary>
	public class ViewDocFrame : TaraPage
	{
		/// <summary>
		/// Holds the request's "vid" only after PageLoadEvent has run; null before that.
		/// </summary>
		public string Vid
		{
			get { return _vid; }
		}

		protected string _vid;
		protected string _documentid;
		protected string _navigateMode;

		protected string _commentLocation = "popup";
		/// <summary>
		/// Stays false for non-PDF formats and for PDFs reviewed as images.
		/// </summary>
		protected bool _handlePDFPlugin = false;
		protected bool _unsupportedDoc = false;

		protected string _commentWindowSize = string.Empty;

		protected bool _isTabletModeAllowed;

		protected Literal ltrAdditionHeader;
		protected PlaceHolder plc_Frameset;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			_isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

			DisableNewWizardBrand = true;
			_vid = Request["vid"];
			ReviewController reviewController = ReviewController.Get(Session, _vid); // throws exception if fetch fails
			if (reviewController.FileFormatDTO.FormatName == "PDF" && !reviewController.AllowPdfAsImageReview)
			{
				string sPluginCompatibility = _appMgr.GetWebConfig("Tara.PDF.PluginCompatibility");
				// Set only when CompareVersionStrings ranks the configured compatibility value at
				// or above 4.1.0.
				if (Utils.CompareVersionStrings(sPluginCompatibility, "4.1.0") >= 0)
					_handlePDFPlugin = true;
				else
					_handlePDFPlugin = false;
			}
			

			_documentid = reviewController.DocumentId.ToString();

			string framesetPageName;
			Control frameset;

			if (reviewController.CurrentViewMode() != null)
			{
				framesetPageName = reviewController.CurrentViewMode().Frameset;
			}
			else
			{
				framesetPageName = "DocFrameNormal.ascx";
			}

			frameset = LoadControl(framesetPageName);

			// A format named "Default" marks the document as one with no specific viewer.
			_unsupportedDoc = reviewController.FileFormatDTO.FormatName == "Default"; ;

			if (_isTabletModeAllowed)
			{
				// The unknown-format flag reaches the frameset only when tablet mode is allowed,
				// the normal frameset is in use and the format is "Default"; other framesets never
				// get it.
				if (framesetPageName == "DocFrameNormal.ascx")
				{
					if (_unsupportedDoc)
					{						
						((DocFrameNormal)frameset).IsUnknownFileFormat = true; // This is odd. LoadControl() returns Control, but is really of a specific type, so cast is applicable.
					}
				}
			}

			plc_Frameset.Controls.Add(frameset);

			_commentLocation = reviewController.CommentLocation;
			_navigateMode = reviewController.NavigateMode.ToString();
			_commentWindowSize = reviewController.GetCommentWindowSize().ToString();

			// A participant id of zero or less, or offline mode, leaves the header literal
			// untouched.
			if (reviewController.ParticipantId > 0 && !((Selnomex.Tara.BSInterface.ServerInfo.Methods)_bsMgr).IsInOfflineMode())
				ltrAdditionHeader.Text = string.Format(@"<script type=""text/javascript"">
                           // IE 7 & 8 do not have the defaultView object.
                           var win = getTopBanner().ownerDocument.defaultView || getTopBanner().ownerDocument.parentWindow; 
                           win.participantIdInReview = '{0}';
                        </script>", reviewController.ParticipantId);
		}

		#region Web Form Designer generated code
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

		}
		#endregion

	}
}
