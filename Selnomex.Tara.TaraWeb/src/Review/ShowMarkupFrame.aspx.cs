/*
 * Works out which review sub-page a frame should load and builds its query string. The result is
 * left in the protected fields strLocation and strQuery, and nothing is written to the response
 * here. When the session holds a ReviewController for the vid, navigateMode is matched
 * case-insensitively against its TabMode names, and then a feedback document or mark-end mode can
 * override that choice. Without a controller, the same decision is made from fixed lowercase
 * names. The query string then adds documentid, vid and, when present, paragraphid; PDF documents
 * get initialLoad=True in place of InlineEditingMode.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Common;


namespace Selnomex.Tara.TaraWeb.Review
{
	public partial class ShowMarkupFrame : TaraPage
	{
		/// <summary>
		/// Null when the session has no controller for the vid, in which case routing uses the
		/// request strings alone.
		/// </summary>
		protected ReviewController _controller = null;
		protected string _vid;
		protected string _inlineEditingMode;
		/// <summary>
		/// Holds a page name ending in '?' or '&amp;', so later parameters can be appended
		/// directly.
		/// </summary>
		protected string strLocation = "";
        protected string strQuery = "";
		protected string _navigateMode = "";

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			DisableNewWizardBrand = true;
			_vid = Request["vid"];
			_navigateMode = Request["navigateMode"] ?? "";

			_controller = ReviewController.Get(Session, _vid);
			// An absent paragraphid becomes an empty string, which differs from "-1" in the
			// feedback-document check below.
			string paraId = Utils.ParseOptionalString(Request["paragraphid"], "");	
			_inlineEditingMode = Utils.ParseOptionalString(Request["InlineEditingMode"], "False");

			if(_controller != null) 
			{
				// Both sides are upper-cased with the invariant culture, so edits, Edits and EDITS
				// all select the edit page; an unknown or empty mode falls through to
				// ShowMarkup.aspx.
				if(_navigateMode.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == ReviewController.TabMode.EDITS.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				{
					strLocation = "ShowEdit.aspx?";
					  
					if(Request["editid"] != null)
					{
						// Example: editid=AB12 gives ShowEdit.aspx?editid=ab12& before the common
						// parameters are added.
						strLocation += "editid=" + Request["editid"].ToLower(System.Globalization.CultureInfo.InvariantCulture) + "&";
					}
				}
				else if(_navigateMode.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == ReviewController.TabMode.REVIEWZONES.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				{
					strLocation = "ShowReviewZone.aspx?";
					
					if(Request["editid"] != null)
					{
						strLocation += "editid=" + Request["editid"].ToLower(System.Globalization.CultureInfo.InvariantCulture) + "&";
					}
				}
				else if(_navigateMode.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == ReviewController.TabMode.BOOKMARKS.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
				{
					strLocation = "ShowBookmark.aspx?";
				}
				else if(_navigateMode.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == ReviewController.TabMode.FEEDBACKS.ToString().ToUpper(
					System.Globalization.CultureInfo.InvariantCulture))
				{
					strLocation = "FeedbackPanel.aspx?";
				}
				else
				{
					strLocation = "ShowMarkup.aspx?";
				}

				// Runs after the tab choice, so a feedback-type document replaces it unless the
				// paragraph id is exactly "-1".
				if (_controller.DocumentDTO.DocumentType == "FB" && paraId != "-1")
				{
					strLocation = "FeedbackPanel.aspx?";
				}

                bool markEndMode = _controller.MarkEndMode;
                // In mark-end mode the controller's current tab, not the request, chooses between
                // the edit and review-zone pages, and other tabs keep the earlier choice; editid
                // is appended in either case.
                if (markEndMode)
                { 
					if (_controller.CurrentTabMode ==  ReviewController.TabMode.EDITS)
					{
						strLocation = "ShowEdit.aspx?";
					}
					else if (_controller.CurrentTabMode == ReviewController.TabMode.REVIEWZONES)
					{
						strLocation = "ShowReviewZone.aspx?";
					}	
					if (Request["editid"] != null)
					{
						strLocation += "editid=" + Request["editid"].ToLower(System.Globalization.CultureInfo.InvariantCulture) + "&";
					}
				}
			}
			else
			{
				// Without a controller, an edits or reviewzones request that lacks editid falls
				// back to the bookmark page.
				if(Request["navigateMode"] == null || Request["navigateMode"].Trim() == "")
				{
					strLocation = "ShowMarkup.aspx?";
				}
				else
				{
					if(Request["navigateMode"].ToLower(System.Globalization.CultureInfo.InvariantCulture) == "bookmarks")
					{
						strLocation = "ShowBookmark.aspx?";
					}
					else if(Request["navigateMode"].ToLower(System.Globalization.CultureInfo.InvariantCulture) == "edits")
					{
						if(Request["editid"] != null)
						{
							strLocation = "ShowEdit.aspx?editid=" + Request["editid"].ToLower(System.Globalization.CultureInfo.InvariantCulture) + "&";
						}
						else
						{
							strLocation = "ShowBookmark.aspx?";
						}
					}
					else if(Request["navigateMode"].ToLower(System.Globalization.CultureInfo.InvariantCulture) == "reviewzones")
					{
						if(Request["editid"] != null)
						{
							strLocation = "ShowReviewZone.aspx?editid=" + Request["editid"].ToLower(System.Globalization.CultureInfo.InvariantCulture) + "&";
						}
						else
						{
							strLocation = "ShowBookmark.aspx?";
						}
					}
					else if(Request["navigateMode"].ToLower(System.Globalization.CultureInfo.InvariantCulture) == "feedbacks")
					{
						strLocation = "FeedbackPanel.aspx?";
					}
					else
					{
						strLocation = "ShowMarkup.aspx?";
					}
				}

			}

			if(Request["paragraphid"] == null)
			{
				strQuery = strLocation + "documentid=" + Request["documentid"] + "&InlineEditingMode=" + _inlineEditingMode + "&vid=" + Request["vid"];
			}
			else
			{
				// This branch needs a controller, so without one a PDF request still gets the
				// general form with InlineEditingMode.
				if(_controller != null && _controller.FileFormatDTO.FormatName=="PDF")  
					strQuery = strLocation + "initialLoad=True&documentid=" + Request["documentid"] + "&paragraphid=" + Request["paragraphid"] + "&vid=" + Request["vid"];
				else
					strQuery = strLocation + "documentid=" + Request["documentid"] + "&InlineEditingMode=" + _inlineEditingMode + "&paragraphid=" + Request["paragraphid"] + "&vid=" + Request["vid"];
			}

		}

	}
}
