/*
 * Drives the review navigator menu for a review session whose state is held in a ReviewController,
 * found in the session by the vid request value. On load it refreshes the review status, version
 * and license text, and on first load it copies the controller's starting paragraph, document part
 * and comments-window choice into hidden fields. On a postback, load rebinds the navigator with
 * the comments extension turned off. PreRender then dispatches the custom postback named by the
 * event source, rebinds the navigator again, and sets the warning text and the tab and view
 * defaults from the file format. The navigator's ItemDataBound and ItemSelected handlers add the
 * comments extension control and new-window links, and switch section or document.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Common;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.StatusCodes;
using System.Globalization;
using Selnomex.Tara.BSInterface;

using Resources;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.EditVersions;
using Selnomex.Tara.Shared;
using System.Linq;
using static Selnomex.Tara.BSInterface.Authorization;

namespace Selnomex.Tara.TaraWeb.Review
{
	public class ReviewMenu : TaraPage
		{
    /// <summary>
    /// Starts empty; load appends the switchToClassic parameter once per request, but only when a
    /// controller was found.
    /// </summary>
    protected string _switchToClassicQueryString = string.Empty;

    /// <summary>
    /// Null when the session holds no controller for this vid; load, PreRender and ItemSelected
    /// then stop early.
    /// </summary>
    protected ReviewController _controller;

    /// <summary>
    /// Set true on first load and by each handler that changes the document, section, view mode,
    /// tracked-change mode or comment selection; navigate-mode and publish postbacks leave it
    /// unchanged.
    /// </summary>
    protected bool _reloadDocument       = false;
    /// <summary>
    /// False after a section is picked and true after a document is picked in the navigator.
    /// </summary>
    protected bool _resetParagraphId     = false;
    protected string _vid;
    /// <summary>
    /// Computed in PreRender: true when the file format has no paragraph ids or a viewer plugin is
    /// used.
    /// </summary>
    protected bool _generalCommentShowsAll = false;

    /// <summary>
    /// Also forced true by the navigator-minimised permission or a missing navigation-pane
    /// permission, then forced false whenever tablet mode is allowed.
    /// </summary>
    protected bool _HideNavigator;        // uses hide_navigator_for_pdf configuration parameter
    protected bool _showCommentNumber;              // hide/show comment number
    /// <summary>
    /// Gates the comments extension in ItemDataBound. It becomes true only after the load-time
    /// rebind of a postback, so the extension control is added only in the PreRender rebind of a
    /// postback, never on first load.
    /// </summary>
    protected bool _enableLoadNavCommentsCtrl = false;
    /// <summary>
    /// False only when the event-source field is posted as an empty string; a missing field also
    /// counts as true.
    /// </summary>
    protected bool _forceReload;
    protected bool _isTabletModeAllowed;
    protected bool _pdfUserDirectDownload;
  


    protected System.Web.UI.HtmlControls.HtmlForm Form1;
    /// <summary>
    /// On first load hid_ParagraphId, hid_DocumentPart and hid_ShowComments are filled from the
    /// controller; on a "reload" refresh hid_DocumentId and hid_Section are read back, with "X"
    /// meaning keep the current value.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_MenuWidth;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_ParagraphId;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_DocumentId;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_DocumentPart;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_CommentId;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_Section;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_ShowComments;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_ShowTab;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_xCoordHolder;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_yCoordHolder;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_EditCurrent;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_objectId;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_StartParagraphId;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_EndParagraphId;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_Title;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_Description;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_SubjectId;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_MarkStart;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_MarkEnd;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hid_navigateto;

    protected System.Web.UI.WebControls.Panel pnl_ReviewWarning;
    protected System.Web.UI.WebControls.Label lbl_ReviewWarning;

    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.UpdatePanel NavigatorUpdatePanel;
    protected ReviewNavigatorCtrl ctl_ReviewNavigatorCtrl;
    protected System.Web.UI.WebControls.Image img_InactiveDocNewWindow;
    protected System.Web.UI.WebControls.LinkButton lnk_SelectDocument1;
    protected System.Web.UI.WebControls.Image img_ActiveDocNewWindow;
    protected System.Web.UI.WebControls.LinkButton lnk_SelectDocument2;
    protected System.Web.UI.WebControls.LinkButton lnk_SelectSection;

    protected System.Web.UI.WebControls.PlaceHolder pnl_navComments;
    protected System.Web.UI.WebControls.PlaceHolder pnl_navBookmarks;
    protected System.Web.UI.WebControls.PlaceHolder pnl_navEdits;
    protected System.Web.UI.WebControls.PlaceHolder pnl_navReviewzone;
    protected System.Web.UI.WebControls.PlaceHolder pnl_navFeedback;

    /// <summary>
    /// ItemSelected registers this button's postback reference as a script, so the browser posts
    /// back right after a section or document pick; its click handler then reloads the page
    /// location.
    /// </summary>
    protected System.Web.UI.WebControls.Button btn_forcepostback;

    protected System.Web.UI.WebControls.Label lbl_LicenseText;
    protected System.Web.UI.HtmlControls.HtmlAnchor lnk_website;
    protected System.Web.UI.WebControls.Literal lit_Version;
    protected System.Web.UI.HtmlControls.HtmlTableRow tr_LegalNotices;
    protected System.Web.UI.WebControls.HyperLink lnk_Help;
    protected System.Web.UI.WebControls.Button btn_UpdateNavigation;

    /// <summary>
    /// Looked up on each load under the navByComments name; null means no extension is configured,
    /// and the comments tab gets no extension control.
    /// </summary>
    protected TaraWebExtensionEntryDTO _navByCommentsExtensionDTO;
    protected const string CONTROL_SET_COMMENT_NAV_BY_COMMENTS = "navByComments";

    protected override void PageLoadEvent(object sender, System.EventArgs e)
			{
      //Tablet Mode
      _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

      DisableNewWizardBrand = true;

      _vid = Request["vid"];

      // Without a controller for this vid, the rest of load is skipped and every field keeps its
      // default.
      _controller = ReviewController.Get(Session, _vid);
      if (_controller == null) return;

      ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, _controller.ReviewId);
      // Status is re-read from the server on every load, so the warning checks in PreRender use
      // the current status rather than the one cached in the controller.
      _controller.ReviewDTO.Status = reviewDTO.Status;

      lit_Version.Text = _bsMgr.GetServerVersion();
      _showCommentNumber = _controller.ShowCommentNumber;
      ctl_ReviewNavigatorCtrl.Vid = _vid;

      tr_LegalNotices.Visible = !_bsMgr.IsInOfflineMode();//do not show Legal Notice 

      if (!IsPostBack)
        {
        _reloadDocument = true;

        // Null values leave the hidden fields at their markup defaults.
        if (_controller.InitialParagraphId != null)
          {
          hid_ParagraphId.Value = _controller.InitialParagraphId;
          }

        if (_controller.ShowCommentsWindow)
          {
          hid_ShowComments.Value = Utils.QuoteForJavascript(_controller.ShowCommentsWindow);
          }

        if (_controller.InitialDocumentPart != null)
          {
          hid_DocumentPart.Value = _controller.InitialDocumentPart;
          }
        
        // Extract the current License File from login context
        //
        LicenseFileDTO licenseFileDTO = _loginContext.LicenseFileDTO;

        // Check if display configuration parameter for license display text is on.
        // The display configuration is false for SaaS.
        if (_bsMgr.IsInOfflineMode())
        {
          lbl_LicenseText.Visible = false;
        }
        else
        {
          // If license is in grace period or in evaluation mode, display the license 
          // expiration message.
          lbl_LicenseText.Visible = licenseFileDTO.IsEvaluation ||
            _bsMgr.IsLicenseFileInGracePeriod(_loginContext, licenseFileDTO.ObjectId);

          // The error style and text are set only when the label is shown, that is for evaluation
          // licences or ones in their grace period.
          if (lbl_LicenseText.Visible)
          {
            lbl_LicenseText.CssClass = "errorlabel";
            lbl_LicenseText.Text = _bsMgr.GetLicenseDisplayText(_loginContext);
          }
        }
        }
      else
        {
        // The load-time rebind runs with the flag off, so ItemDataBound adds no comments extension
        // here; turning it on afterwards lets the PreRender rebind add it.
        _enableLoadNavCommentsCtrl = false;
        RebindNavigator();
        _enableLoadNavCommentsCtrl = true;
        }

      //
      // display / hide navigator
      _HideNavigator = _bsMgr.IsPermittedByConfiguration(_loginContext, 
        ObjectType.REVIEW, _controller.ReviewId, "HideReviewNavigatorForPDF")
        && _controller.FileFormatDTO.FormatName == "PDF" && !_controller.AllowPdfAsImageReview;

      // The configured rule hides the navigator only for PDF documents that are not reviewed as
      // images. Either runtime permission below hides it for any format, and allowed tablet mode
      // then shows it again regardless of both.
      if (_loginContext.UserTypeRuntimePermission.RT_NAV_MINIMISED ||
          _loginContext.UserTypeRuntimePermission.RT_NAVIGATION_PANE == false) _HideNavigator =true;

      // Thin Client > need to reload the whole review menu frame to remove the navigator div
      if(_appMgr.IsTabletModeAllowed(_loginContext))
      {
        _HideNavigator =false;
      }

      // extension control sets:
      _navByCommentsExtensionDTO = _appMgr.getITaraWebExtensionControlSet(_loginContext, 
        _controller.ReviewDTO.WorkgroupId, CONTROL_SET_COMMENT_NAV_BY_COMMENTS);

      // if not switching back to classic, the below page is used. Pass 
      // along switchToClassic param to ensure that everything switching back appropriately.
      bool switchToClassic = Utils.ParseOptionalBool(Request["switchToClassic"], false);
      // Example: switchToClassic=true in the request gives "&switchToClassic=true"; without the
      // parameter the default false gives "&switchToClassic=false".
      _switchToClassicQueryString = _switchToClassicQueryString + "&switchToClassic=" + switchToClassic.ToString().ToLower();
      }      

    /// <summary>
    /// On a postback this runs twice: in load with the extension flag off, and in PreRender after
    /// the custom postback handlers, so the navigator reflects the state they changed.
    /// </summary>
    private void RebindNavigator()
      {
      ctl_ReviewNavigatorCtrl.DataBind(); // the ctrl nests the comments ctrl--and binds that to the comments list in the controller
      }

    /// <summary>
    /// Every controller list is refreshed before the position moves. "reload" applies the ids
    /// posted in hidden fields, "next" and "prev" step through the documents, and any other
    /// argument only refreshes.
    /// </summary>
    private void HandleRefreshDocument(string eventArg)
      {
      _reloadDocument = true;
      _controller.RefreshDocumentMap();
      _controller.RefreshDocumentList();
      _controller.RefreshCommentList();
      _controller.RefreshBookmarkList();
      _controller.RefreshEditList();        //This also sets review zone list
      _controller.RefreshOwnerReviewZoneList();
      _controller.RefreshFeedbackList();
      if (eventArg == "reload")
        {
        // Any value other than "X" must parse as an int, or Int32.Parse throws.
        if (!hid_DocumentId.Value.Equals("X")) { _controller.DocumentId = Int32.Parse(hid_DocumentId.Value); }
        if (!hid_Section.Value.Equals("X")) { _controller.SectionId = hid_Section.Value; }
        }
      else if (eventArg == "next")
        {
        _controller.NextDocument();
        }
      else if (eventArg == "prev")
        {
        _controller.PreviousDocument();
        }
      }

    private void HandleChangeCommentSelection(string eventArg)
      {
      _reloadDocument = true;
      // Enum.Parse ignores case here; a name that is not a CommentMode value throws.
      _controller.CommentSelectMode = (ReviewController.CommentMode)Enum.Parse(typeof(ReviewController.CommentMode), eventArg, true);
      }

    private void HandleChangeNavigateMode(string eventArg)
      {
      // An empty argument only selects the comments tab and leaves NavigateMode unchanged.
      if(eventArg == "")
      {
        _controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;//comments tab
        return;
      }

      _controller.NavigateMode = (ReviewController.NavMode)Enum.Parse(typeof(ReviewController.NavMode), eventArg, true);

      // Bookmarks map to the bookmarks tab, contents and comments to the comments tab, edits and
      // review zones to the edits tab, and feedbacks to the feedback tab. For feedback ("FB")
      // documents, contents and comments leave the tab unchanged.
      switch (_controller.NavigateMode)
        {
        case ReviewController.NavMode.BOOKMARKS:
          _controller.CurrentTabMode = ReviewController.TabMode.BOOKMARKS;//bookmarks tab
          break;
        case ReviewController.NavMode.CONTENTS:
        case ReviewController.NavMode.COMMENTS:
          if (_controller.DocumentDTO.DocumentType != "FB")
            _controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;//comments tab
          break;
        case ReviewController.NavMode.EDITS:
          _controller.CurrentTabMode = ReviewController.TabMode.EDITS;//edits tab
          break;
        case ReviewController.NavMode.REVIEWZONES:
          _controller.CurrentTabMode = ReviewController.TabMode.EDITS;//edits tab
          break;
        case ReviewController.NavMode.FEEDBACKS:
          _controller.CurrentTabMode = ReviewController.TabMode.FEEDBACKS;//feedback tab
          break;
        }

      }

    private void HandleChangeViewMode(string eventArg)
      {
      // The argument is either a view name or "view|documentId". For example, "layout|42" sets the
      // layout view and document 42, while "layout|abc" sets only the view.
      if (eventArg.Contains("|"))
        {
        string[] eventArgs = eventArg.Split('|');
        _controller.ViewModeName = eventArgs[0];
        if (Utils.IsNumeric(eventArgs[1])) _controller.DocumentId = Int32.Parse(eventArgs[1]);
        }
      else
        {
        _controller.ViewModeName = eventArg;
        }
      _reloadDocument = true;
      }

    private void HandleTrackedChanges(string eventArg)
      {
      _reloadDocument = true;
      // The mode is stored as the raw argument text.
      _controller.TrackedChangeMode = eventArg;
      }

    private void HandleSelectSection(string eventArg)
      {
      _reloadDocument = true;
      // "top" and "bottom" jump to the first or last section, and "up" and "down" move one place.
      // With ids [a,b,c] and b current, up gives a and down gives c; with c current, down does
      // nothing. If the current section is not in the list, IndexOf returns -1, so up does nothing
      // and down moves to a. An empty list changes nothing.
      string[] sectionIds = _controller.DocumentMap.ListSectionIds();
      if (eventArg == "top")
        {
        if (sectionIds.Length != 0) _controller.SectionId = sectionIds[0];
        }
      else if (eventArg == "bottom")
        {
        if (sectionIds.Length != 0) _controller.SectionId = sectionIds[sectionIds.Length - 1];
        }
      else
        {
        int index = new ArrayList(sectionIds).IndexOf(_controller.SectionId);
        if (eventArg == "up" && index > 0)
          {
          _controller.SectionId = sectionIds[index - 1];
          }
        else if (eventArg == "down" && index < (sectionIds.Length - 1))
          {
          _controller.SectionId = sectionIds[index + 1];
          }
        }
      }

    private void HandlePublishSubReview(string eventArg)
      {
        string result = _bsMgr.PublishSubReview(_loginContext, _controller.ReviewId);
        if (!string.IsNullOrWhiteSpace(result))
        {
          // Single quotes are escaped because the result is placed inside a single-quoted
          // JavaScript string; a null result is formatted as empty text.
          result = result.Replace("'", "\\'");//escape for js
        }
        this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "publishStatus",
          string.Format("displayPublishStatus('{0}')", result), true);       
      }

    private void HandleCustomPostback()
      {
      // A first request carries no postback, so there is nothing to dispatch.
      if (!IsPostBack) return;

      String custPostBackValue = Request[postEventSourceID];
      if (custPostBackValue != "")
        _forceReload = true;
      else
        _forceReload = false;

      String eventArg = Request[postEventArgumentID];
      // The client may post the text "null" as the argument; it is turned into a real null before
      // dispatch.
      if (eventArg == "null")
        {
        eventArg = null;
        }
      // Source names are compared exactly, including "pb_ChangeCommentSeletion" as spelled here;
      // an unknown source runs no handler.
      if (custPostBackValue == "pb_RefreshDocument")
        {
        HandleRefreshDocument(eventArg);
        }
      else if (custPostBackValue == "pb_ChangeCommentSeletion")
        {
        HandleChangeCommentSelection(eventArg);
        }
      else if (custPostBackValue == "pb_ChangeViewMode")
        {
        HandleChangeViewMode(eventArg);
        }
      else if (custPostBackValue == "pb_ChangeNavigateMode")
        {
        HandleChangeNavigateMode(eventArg);
        }
      else if (custPostBackValue == "pb_TrackChanges")
        {
        HandleTrackedChanges(eventArg);
        }
      else if (custPostBackValue == "pb_SelectSection")
        {
        HandleSelectSection(eventArg);
        }
      else if (custPostBackValue == "pb_PublishSubReview")
        {
        HandlePublishSubReview(eventArg);
        }
      }

    /// <summary>
    /// Strings of 50 characters or more are cut to 47 characters plus "...", so the result is at
    /// most 50 characters; for example, a 60-character comment becomes 50. Null and shorter strings
    /// are returned unchanged.
    /// </summary>
    protected static string GetShortCommentText(string s)
    {
      if (s == null || s.Length < 50)
      {
        return s;
      }
      else
      {
        return s.Substring(0, 47) + "...";
      }
    }

    /// <summary>
    /// editId must be numeric. The edit and its versions in descending order together give the zone
    /// status, which is then turned into display text.
    /// </summary>
    protected string DisplayEditZoneStatusDescription(string editId, string status)
      {
      EditDTO editDTO = _bsMgr.GetEdit(_loginContext, Int32.Parse(editId));
      EditVersionDTO[] lstEditVersionDTOs = _bsMgr.ListEditVersions(_loginContext, new ListEditVersionDTO(){EditId = Int32.Parse(editId), Descending = true});
      ZoneStatus zoneStatus = SharedUtils.GetZoneStatus(lstEditVersionDTOs, editDTO.EditInWordStatus);
      return SharedUtils.GetEditInWordStatusDisplayText(zoneStatus);
      }

    /// <summary>
    /// Each call also sets the controller's PDFUserDirectDownload from the olcplugin request value.
    /// Example: document 7, section s2, vid v1 and bookmark "B","12" give
    /// ViewDocument.aspx?documentid=7&amp;showmarkup=true&amp;sectionid=s2&amp;vid=v1#B12; a null
    /// section drops the sectionid part.
    /// </summary>
    protected string MakeNavigateUrl(string bookmarkType, string bookmarkId)
      {
      StringBuilder sb = new StringBuilder();
      _controller.PDFUserDirectDownload = Utils.ParseOptionalBool(Request["olcplugin"], false);
      sb.Append("ViewDocument.aspx?documentid=").Append(_controller.DocumentId).Append("&showmarkup=").Append(true.ToString().ToLower(CultureInfo.InvariantCulture));
      if (_controller.SectionId != null)
        {
        sb.Append("&sectionid=").Append(_controller.SectionId);
        }
      sb.Append("&vid=").Append(_vid);
      sb.Append("#").Append(bookmarkType).Append(bookmarkId);
      return sb.ToString();
      }

    private void ctl_ReviewNavigatorCtrl_ItemDataBound(ReviewNavigatorCtrl sender , Control o)
      {
      // determine which type of container this is.
      if (o.GetType().Name == "CommentContainer")
        {
        // The extension is added only outside bookmarks mode, after the load-time rebind, when the
        // extension set exists and the container holds a pnl_navComments control.
        if(_controller.NavigateMode != ReviewController.NavMode.BOOKMARKS && _enableLoadNavCommentsCtrl)
          {
          if (_navByCommentsExtensionDTO != null)
            {
            System.Web.UI.Control pnl_navComments = o.FindControl("pnl_navComments");
            if (pnl_navComments != null)
              {
              // The first child's Parent is the container itself, cast to its concrete type to
              // reach Item; this needs at least one child control.
              ReviewNavigatorCtrl.CommentContainer tabContainer = (ReviewNavigatorCtrl.CommentContainer)o.Controls[0].Parent;
              ITaraWebExtensionControlSet ucComments = (ITaraWebExtensionControlSet)this.Page.LoadControl(_navByCommentsExtensionDTO.path.ToString());
              ucComments.ID = "NavByComments";
              pnl_navComments.Controls.Add((System.Web.UI.Control)ucComments);
              ucComments.Initialize(_appMgr, _controller, this, _navByCommentsExtensionDTO.controlElement, "", tabContainer.Item);
              ucComments.Visible = true;
              }
            }
          }
        }
      else if (o.GetType().Name == "DocumentContainer")
        {
        System.Web.UI.WebControls.Image newWindowImage;

        // Active and inactive document rows use different image controls, chosen by the
        // container's Active flag.
        ReviewNavigatorCtrl.DocumentContainer tabContainer = (ReviewNavigatorCtrl.DocumentContainer)o.Controls[0].Parent;
        if (tabContainer.Active)
          {
          newWindowImage = (System.Web.UI.WebControls.Image)tabContainer.FindControl("img_ActiveDocNewWindow");
          }
        else
          {
          newWindowImage = (System.Web.UI.WebControls.Image)tabContainer.FindControl("img_InactiveDocNewWindow");
          }

        // 1) SaaS setup: When the user comes on review menu page, the document id would be zero.
        // In this case, use the current review id of the document's container.
        // 2) On prem setup: When the user comes on review menu page, the document id would be zero only when
        // document is opened from the folder on desktop. The document is still linked to the review.
        // So need to check whether the review id is zero or not.
        int SelectedReviewId = 0;
        // The controller's review id is used when it is positive; otherwise the item's review id
        // is used, but only if that review can be fetched, and 0 is used when it cannot.
        if (_controller.ReviewId > 0)
        {
          SelectedReviewId = _controller.ReviewId;
        }
        else
        {
          ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, tabContainer.Item.ReviewId);
          if (reviewDTO != null)
          {
            SelectedReviewId = tabContainer.Item.ReviewId;
          }
        }

        // Reference-only and feedback documents get the same new-window link in reference mode.
        // The window name includes the document id, so each document reopens in its own named
        // window. Other documents leave the image as it is.
        if (tabContainer.Item.ReferenceOnly)
          {

          newWindowImage.Visible = true;
          newWindowImage.Attributes["src"] =  "../Images/newwindow.gif";
          newWindowImage.Attributes["onclick"] = "window.open('../Main/Default.aspx?action=loaddocumentandquit&switchToClassic=true&reviewid="
            + SelectedReviewId + "&mode=reference&documentid="+tabContainer.Item.ObjectId
            + "', 'ReferenceWnd" + tabContainer.Item.ObjectId + "');";
          }

        else
          if (tabContainer.Item.DocumentType == "FB")
          {

            newWindowImage.Visible = true;
            newWindowImage.Attributes["src"] = "../Images/newwindow.gif";
            newWindowImage.Attributes["onclick"] = "window.open('../Main/Default.aspx?action=loaddocumentandquit&switchToClassic=true&reviewid="
              + SelectedReviewId + "&mode=reference&documentid=" + tabContainer.Item.ObjectId
              + "', 'ReferenceWnd" + tabContainer.Item.ObjectId + "');";

            // Only feedback documents get this localized tooltip.
            newWindowImage.ToolTip = GetLocalResourceObject("imgDocNewWindowFeedbackResource.ToolTip").ToString();//Feedbacks can be opened in a new window

          }
        }
      }

    private void ctl_ReviewNavigatorCtrl_ItemSelected(ReviewNavigatorCtrl sender, CommandEventArgs e)
      {
      if (_controller == null) return;

      // Picking a section also switches the view to layout.
      if (e.CommandName.Equals("SelectSection"))
        {
        _controller.ViewModeName = "layout";
        _controller.SectionId = (String)e.CommandArgument;
        _resetParagraphId = false;
        _reloadDocument = true;

        // Use forced ptostback of page for IE: 
        // Workaround for IE. Ensures ReviewMenu.cs is called
        string url = ClientScript.GetPostBackEventReference(btn_forcepostback, "");
        // The registered script posts back through btn_forcepostback as soon as it runs, and that
        // button's click handler reloads the page.
        ScriptManager.RegisterClientScriptBlock(((TaraPage)this), this.GetType(), "forcePostBackScript", url, true);
        }
      else if (e.CommandName.Equals("SelectDocument"))
        {
        // CommandArgument must be a numeric string. DocumentId is set before LoadReviewZoneList so
        // the list matches the new document.
        _controller.DocumentId = Int32.Parse((String)e.CommandArgument);
        _controller.ResetParagraphId = true;
        _controller.LoadReviewZoneList(); // loads the corresponding review zone list for the selected document
        _resetParagraphId = true;
        _reloadDocument = true;

        // Use forced postback of page for IE: 
        // Workaround for IE. Ensures ReviewMenu.cs is called
        string url = ClientScript.GetPostBackEventReference(btn_forcepostback, "");
        ScriptManager.RegisterClientScriptBlock(((TaraPage)this), this.GetType(), "forcePostBackScript", url, true);
        }
      }

    protected void ReviewMenu_PreRender(object sender, System.EventArgs e)
      {
      // Tara Controller object is the controller in Tara's special implementation of MVC      
      if (_controller == null) return;
      // HandleCustomPostBack() is called in PreRender() rather than in OnInit() because
      // the page is not fully initialized yet in OnInit().
      HandleCustomPostback();
      // Rebinding after the handlers lets the navigator show the state they changed.
      RebindNavigator();

      // Example: a format without paragraph ids shows all general comments even when no viewer
      // plugin is used.
      _generalCommentShowsAll = !_controller.FileFormatDTO.SupportsParagraphIds || _controller.UsesViewerPlugin;

      // Set review warning status text. Note that this should match any status ("O", "T", "U", "F", "C"),
      // checking only for specific status results in some rare edge cases that can only be duplicated
      // manually by playing around with simultaneous user sessions and review state changes.
      if (_controller.ReferenceOnly)
      {
        // Checked first, so reference-only wins over every other warning.
        lbl_ReviewWarning.Text = Resources.ReviewMenu.CustomResource2;
      }
      else if (!_controller.IsReviewer)
      {
        lbl_ReviewWarning.Text = Resources.ReviewMenu.CustomResource3;
      }
      else if (_controller.ReviewDTO.Status.Equals("C")
        && !_controller.IsAuthor)
      {
        // A closed ("C") review warns only non-authors; an author falls through to the "T" check
        // and then gets no warning.
        lbl_ReviewWarning.Text = Resources.ReviewMenu.CustomResource3;
      }
      else if (_controller.ReviewDTO.Status.Equals("T"))
      {
        lbl_ReviewWarning.Text = Resources.ReviewMenu.CustomResource3;
      }
      else
      {
        // Any other status of a reviewer, such as "O", "U" or "F", clears the warning.
        lbl_ReviewWarning.Text = "";
      }

      if (_controller.DocumentDTO.DocumentType == "FB")
      {
        // The feedback notice is appended after an existing warning joined by "; ", for example
        // "W; F", or else shown alone.
        if (lbl_ReviewWarning.Text.Length > 0)
        {
          lbl_ReviewWarning.Text = String.Format("{0}; {1}", lbl_ReviewWarning.Text, Resources.ReviewMenu.CustomResource5);
        }
        else
        {
          lbl_ReviewWarning.Text = Resources.ReviewMenu.CustomResource5;
        }
      }

      if (!_controller.FileFormatDTO.SupportsCollaborativeEditing)
      {
        // Formats without collaborative editing always use the comments tab. Edits mode, or
        // bookmarks mode when bookmarks are disabled, falls back to contents.
        _controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;

        if ((_controller.NavigateMode == ReviewController.NavMode.EDITS)
          || (!_controller.BookmarkEnabled 
            && (_controller.NavigateMode == ReviewController.NavMode.BOOKMARKS)))
        {
          _controller.NavigateMode = ReviewController.NavMode.CONTENTS;
        }
      }

      // If the format is a spreadsheet format e.g. MS Excel, default view mode to Layout
      // excel is better viwed as layout as layout addresses columns more intuitively
      // The user can change it back to normal however by clicking the layout tab
      if (!IsPostBack && ((_controller.FileFormatDTO.FormatName == "MSExcel") ||
          (_controller.FileFormatDTO.FormatName == "MSExcelXlsx") ||
          (_controller.FileFormatDTO.FormatName == "MSExcelXlsm") ||
          (_controller.FileFormatDTO.FormatName == "MSExcelXltm") ||
          (_controller.FileFormatDTO.FormatName == "MSExcelXltx") ||
          (_controller.FileFormatDTO.FormatName == "MSExcelXlam") ||
          (_controller.FileFormatDTO.FormatName == "MSExcelXlsb") ||
          (_controller.FileFormatDTO.FormatName == "MSExcelXlt")))
      {
        // On first load the listed Excel formats default to the layout view; when tablet mode is
        // allowed, the next block changes this to normal.
        _controller.ViewModeName = "layout";
      }

      // Runs after the layout default, so on first load tablet users start Excel formats in the
      // normal view.
      if (_isTabletModeAllowed && !IsPostBack)
      {
        //If tablet mode is allowed and if the file format is Excel make the default viewmode as "Normal".
        //Try to use every text as it is, avoiding creating columns automatically.
        //The user can change it back to "Layout" by clicking layout tab
        if ((_controller.FileFormatDTO.FormatName == "MSExcel") ||
            (_controller.FileFormatDTO.FormatName == "MSExcelXlsx") ||
            (_controller.FileFormatDTO.FormatName == "MSExcelXlsm") ||
            (_controller.FileFormatDTO.FormatName == "MSExcelXltm") ||
            (_controller.FileFormatDTO.FormatName == "MSExcelXltx") ||
            (_controller.FileFormatDTO.FormatName == "MSExcelXlam") ||
            (_controller.FileFormatDTO.FormatName == "MSExcelXlsb") ||
            (_controller.FileFormatDTO.FormatName == "MSExcelXlt"))
          _controller.ViewModeName = "normal";
      }
      }
    
    protected void btn_UpdateNavigation_Click(object sender, System.EventArgs e)
      {
      // Asks the navigator UpdatePanel to re-render in the response to the current asynchronous
      // postback.
      NavigatorUpdatePanel.Update();
      }
    
    protected void btn_forcepostback_Click(object sender, System.EventArgs e)
      {
      // This overload adds no script tags, which is why the tags are written into the text;
      // reassigning document.location reloads the page.
      ClientScript.RegisterClientScriptBlock(this.GetType(), "reload",
             "<script>document.location=document.location;</script>");
      }


    #region Web Form Designer generated code
    /// <summary>
    /// InitializeComponent wires PreRender and the navigator's ItemSelected and ItemDataBound
    /// events, and it runs before base initialization.
    /// </summary>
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
      this.PreRender += new System.EventHandler(this.ReviewMenu_PreRender);
      this.ctl_ReviewNavigatorCtrl.ItemSelected += new Selnomex.Tara.TaraWeb.Code.ReviewNavigatorCtrl.ItemSelectedEventHandler(this.ctl_ReviewNavigatorCtrl_ItemSelected);
      this.ctl_ReviewNavigatorCtrl.ItemDataBound += new Selnomex.Tara.TaraWeb.Code.ReviewNavigatorCtrl.ItemDataBoundEventHandler(this.ctl_ReviewNavigatorCtrl_ItemDataBound);
      }
		#endregion
		}
	}
