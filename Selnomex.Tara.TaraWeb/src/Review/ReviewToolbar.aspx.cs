/*
 * Builds the review toolbar page by reading the request's vid and mode, getting the review
 * controller for that vid, and then setting button visibility, CSS classes, icons and the
 * protected flags that the page markup reads. PageLoadEvent does most of the work, and its
 * document-mode branch configures view modes, tracked changes, an optional extension button and
 * whether the original document can be downloaded. Page_PreRender then only hides controls that
 * the user's runtime permissions deny, so it can narrow what load decided but never widen it. The
 * private helpers pick switch-layout visibility, switching icons and document-navigation grey-out.
 * GetHTMLDisplayContent fetches a document's HTML and copies it line by line through a filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Globalization;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSFactory;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using System.IO;
using System.Web.Hosting;
using ICSharpCode.SharpZipLib.Zip;
using Ionic.Zip;

namespace Selnomex.Tara.TaraWeb.Review
{
    public partial class ReviewToolbar : TaraPage
    {
        /// <summary>
        /// True only when the request's mode is exactly "document"; most of the per-button
        /// configuration in PageLoadEvent runs only in this mode.
        /// </summary>
        protected bool _documentMode = false;
        protected bool _allowReviewZone = false;
        /// <summary>
        /// Starts true. In document mode it is recomputed from the AllowDownload configuration and
        /// after that can only be cleared. Outside document mode it keeps this default.
        /// </summary>
        protected bool _allowDownloadOrig = true;
        protected ReviewController _controller;
        protected bool _allowBookmark = false;
        /// <summary>
        /// Set by ConfigureSwitchingIcons to the controller's tracked change mode ("A", "O" or
        /// empty), or to empty when the format cannot give paragraph text.
        /// </summary>
        protected string _trackedChangeMode = "";
        protected bool _allowEdit = false;
        protected string helpLink;
        protected bool _isNavigatorMode = false;
        protected bool _isTabletModeAllowed = false;
        /// <summary>
        /// Holds a raw inline style attribute, not just a value. It is filled only when tablet mode
        /// is allowed and stays empty otherwise.
        /// </summary>
        protected string _hiddenDisplayStyle = "";
        
        /// <summary>
        /// Key passed to getITaraWebExtensionControlSet to look up a workgroup-specific extension
        /// control for the toolbar.
        /// </summary>
        protected const string CONTROL_SET_TOOLBAR_BUTTON = "toolbarButton";

        /// <summary>
        /// Everything after the controller lookup depends on _controller, so that lookup must stay
        /// ahead of any use of it. Each branch below sets visibility flags that Page_PreRender may
        /// later turn off.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DisableNewWizardBrand = true;
            string vid = Request["vid"];
            // The two modes exclude each other, and any other mode value, including a missing one,
            // leaves both flags false.
            _documentMode = Request["mode"] == "document";
            _isNavigatorMode = Request["mode"] == "navigator";
            plc_DocumentMode.Visible = _documentMode;
            btn_Minimize.Visible = !_documentMode;
            btn_Restore.Visible = _documentMode;
            // Hidden by default and shown again only in the document-mode block below;
            // Page_PreRender can still hide it.
            btn_GeneralComment.Visible = false;

            // The controller comes from session state for this vid and supplies the review,
            // document and format data used by the rest of the method.
            _controller = ReviewController.Get(Session, vid);
            btn_Publish.Visible = _bsMgr.AllowPublishSubReview(_loginContext, _controller.ReviewId);

            // Passes false as the default for a missing switchToClassic parameter; switchToNew is
            // always its opposite.
            bool switchToClassic = Utils.ParseOptionalBool(Request["switchToClassic"], false);
            bool switchToNew = !switchToClassic;
            bool allowedToEnterClassic = _bsMgr.AllowedToEnterClassicInterface(_loginContext, _controller.ReviewId, _controller.DocumentId, switchToClassic);
            if (!allowedToEnterClassic)
            {
                // bool.ToString gives "True" or "False", so it is lowercased to form a JavaScript
                // literal. For example, document 42 with switchToClassic false produces
                // "handle_NewInterface(42, true);".
                string script = string.Format("handle_NewInterface({0}, {1});", _controller.DocumentId, switchToNew.ToString().ToLower());
                this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "Redirect", script, true);
            }
            btn_NewInterface.Visible = _bsMgr.AllowedToEnterNewInterface(_loginContext, _controller.ReviewId, _controller.DocumentId, true);

            ReviewDTO review = _bsMgr.GetReview(_loginContext, _controller.ReviewId);
            ct_CountDownTimer.ReviewId = _controller.ReviewId;
            // Seconds from local now until the review end date; the value is negative once the end
            // date has passed.
            ct_CountDownTimer.DefaultDueDateTotalSeconds = (review.EndDate - DateTime.Now).TotalSeconds;
            // The configured period is multiplied by 1000, so a value of "30" becomes 30000.
            ct_CountDownTimer.CountDownTimerRefreshPeriod = Convert.ToInt32(_appMgr.ServerConfig.GetConfig("Tara.Review.CountDownTimerRefreshPeriod")) * 1000;
            ct_CountDownTimer.ReviewStatus = review.Status;
            // The timer is shown only when the review configuration permits it and the system is
            // not in offline mode.
            if (_bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, _controller.ReviewId, "AllowReviewCountDownTimer") && !_bsMgr.IsInOfflineMode())
                ct_CountDownTimer.ShowCountDownTimer = true;
            else
                ct_CountDownTimer.ShowCountDownTimer = false;
            // Any culture name containing "en-", such as "en-GB", gives an empty regional
            // language; others, such as "fr-FR", are passed through unchanged.
            if (_bsMgr.GetCulture().CultureName.Contains("en-"))
                ct_CountDownTimer.RegionalLanguage = string.Empty;
            else
                ct_CountDownTimer.RegionalLanguage = _bsMgr.GetCulture().CultureName;

            // Sets the up and down document buttons from the controller's FirstDocument and
            // LastDocument flags.
            HandleGreyOutDocumentNavigation(vid);
            _allowBookmark = _controller.BookmarkEnabled;
            _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);
            if (_isTabletModeAllowed)
            {
                _hiddenDisplayStyle = "style='display:none'";
            }

            if (_controller != null)
            {
                if (_controller.CheckForReviewZoneEnable()) _allowReviewZone = true;
                // Editing needs both the enabled flag and at least one contributor, so an enabled
                // review with zero contributors stays read-only.
                _allowEdit = _controller.EditingEnabled && _controller.Contributors.Count > 0;
            }
            else
            {
                _allowEdit = true;
            }

            btn_Settings.Visible = false;
            btn_Help.Visible = false;
            // The settings button is shown only when the subject's configuration permits user
            // preferences; otherwise it stays hidden from the line above.
            bool userPreferencesPermitted = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "UserPreferences");
            if (userPreferencesPermitted)
            {
                btn_Settings.Visible = true;
            }
            // Help is shown only when HelpURL is configured as non-empty and the system is not
            // offline.
            if (_appMgr.ServerConfig.GetConfig("HelpURL") != "" && !_bsMgr.IsInOfflineMode())
            {
                btn_Help.Visible = true;
            }

            if (_documentMode)
            {
                div_Toolbar.Attributes.Add("class", "toolbarDocumentMode");
            }
            else
            {
                div_Toolbar.Attributes.Add("class", "toolbarNavigationMode");
            }

            if (_documentMode)
            {
                btn_GeneralComment.Visible = true;
                ConfigureSwitchingIcons();
                // Inserts the user's full name into the resource's format placeholder for the
                // tooltip.
                btn_Settings.Attributes.Add("title", string.Format(Resources.ReviewToolbar.Settings.ToString(), _loginContext.SubjectDTO.FullName.ToString()));
                btn_ControlPanel.Visible = !_appMgr.IsOemMode;

                ConfigDTO downloadConfig = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, _controller.ReviewId, "AllowDownload");
                // The starting value for download: true when AllowDownload's IntParam1 is set and
                // the format either downloads as HTML or is a PDF reviewed as images. The checks
                // below can only turn it off.
                if (downloadConfig.IsIntParam1True && (_controller.FileFormatDTO.ReviewDownloadIsHtml || _controller.AllowPdfAsImageReview))
                    _allowDownloadOrig = true;
                else
                    _allowDownloadOrig = false;

                rep_ViewModes.DataSource = this.MakeWrapperDataSource(_controller.FileFormatDTO.ViewModes, typeof(FileFormatViewModeDTOWrapper));
                rep_ViewModes.DataBind();
                // Relies on the order of ViewModes: when collaborative editing is supported, the
                // third item (index 2) is visible only to the review owner.
                if (rep_ViewModes.Items.Count >= 3 && _controller.FileFormatDTO.SupportsCollaborativeEditing)
                {
                    rep_ViewModes.Items[2].Visible = _controller.IsReviewOwner;
                }
                // For a PDF not reviewed as images with exactly two view modes, the second mode is
                // hidden and only the first can be chosen.
                if (_controller.FileFormatDTO.FormatName == "PDF" && !_controller.AllowPdfAsImageReview && rep_ViewModes.Items.Count == 2)
                {
                    rep_ViewModes.Items[1].Visible = false;
                }
                if (IsSupposeToHideSwitchLayoutButton())
                {
                    btn_SwitchViewMode.Visible = false;
                }

                // Looks up an extension control for the review's workgroup. When none is
                // configured, the custom placeholder keeps its markup visibility.
                TaraWebExtensionEntryDTO extensionEntry = _appMgr.getITaraWebExtensionControlSet(_loginContext, _controller.ReviewDTO.WorkgroupId, CONTROL_SET_TOOLBAR_BUTTON);
                if (extensionEntry != null)
                {
                    // The control is loaded from the configured path and must implement
                    // ITaraWebExtensionControlSet, or the cast throws. It is added to the
                    // placeholder before Initialize receives the app manager, the controller and
                    // this page.
                    ITaraWebExtensionControlSet toolbarButton = (ITaraWebExtensionControlSet)this.Page.LoadControl(extensionEntry.path.ToString());
                    toolbarButton.ID = "ToolbarButton";
                    plc_custom_toolbarButton.Controls.Add((Control)toolbarButton);
                    plc_custom_toolbarButton.Visible = true;
                    toolbarButton.Initialize(_appMgr, _controller, this, null, "", null);
                    toolbarButton.Visible = true;
                }

                // Only Word-family formats with review zones enabled go through the hidden-role
                // check below.
                if (_controller.DocumentDTO != null &&
                    (_controller.DocumentDTO.FormatName == "MSWord" ||
                     _controller.DocumentDTO.FormatName == "MSWordDocx" ||
                     _controller.DocumentDTO.FormatName == "MSWordRtf" ||
                     _controller.FileFormatDTO.FormatName == "MSWordDocm" ||
                     _controller.FileFormatDTO.FormatName == "MSWordDot" ||
                     _controller.FileFormatDTO.FormatName == "MSWordDotm" ||
                     _controller.FileFormatDTO.FormatName == "MSWordDotx"))
                {
                    if (_controller != null && _controller.CheckForReviewZoneEnable())
                    {
                        ParticipantDTO participant = _bsMgr.GetParticipant(_loginContext, _controller.ReviewId, _loginContext.SubjectId, false);
                        // Runs when the user is a participant, or when the user is not a workgroup
                        // monitor; a monitor with no participant record skips the role checks.
                        if (participant != null || !_bsMgr.IsWorkgroupMonitor(_loginContext))
                        {
                            // Compares case-insensitively by lowercasing with the invariant
                            // culture, so "Hidden" and "HIDDEN" both clear the download flag.
                            if (participant != null && participant.ReviewZoneRole != null && participant.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) == "hidden")
                            {
                                _allowDownloadOrig = false;
                            }
                            ListExtendedEditRoleDTO listParams = new ListExtendedEditRoleDTO();
                            listParams.ReviewId = _controller.ReviewId;
                            listParams.SubjectId = _loginContext.SubjectId;
                            listParams.DocumentId = _controller.DocumentId;
                            ExtendedEditRoleDTO[] editRoles = _bsMgr.ListExtendedEditRoles(_loginContext, listParams);
                            // One hidden role among the extended edit roles is enough, so the loop
                            // stops at the first match.
                            foreach (ExtendedEditRoleDTO editRole in editRoles)
                            {
                                if (editRole.ReviewZoneRole != null && editRole.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) == "hidden")
                                {
                                    _allowDownloadOrig = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Each of the following checks can only clear the flag, so their order does not
                // change the result.
                if (_appMgr.IsUserOnSupportedTabletDevice())
                {
                    _allowDownloadOrig = false;
                }
                if (_bsMgr.IsInOfflineMode())
                {
                    _allowDownloadOrig = false;
                }
                if (_controller.DocumentDTO != null && _controller.DocumentDTO.DocumentType == "FB")
                {
                    _allowDownloadOrig = false;
                }
                if (_controller.ReviewDTO.IsTemplate)
                {
                    _allowDownloadOrig = false;
                }
                // Page_PreRender may still hide this button when the user lacks the view-original
                // permission.
                btn_ViewModeOriginal.Visible = _allowDownloadOrig;

                if (_bsMgr.IsInOfflineMode())
                {
                    btn_Search.Visible = false;
                }
                if (_controller.ReviewDTO.IsTemplate)
                {
                    btn_RecReport.Visible = false;
                }
            }
        }

        /// <summary>
        /// Each runtime permission that is false hides its related controls. Nothing here makes a
        /// control visible.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            UserTypeRuntimePermissionDTO perm = _loginContext.UserTypeRuntimePermission;

            if (!perm.RT_GENERAL_COMMENT) btn_GeneralComment.Visible = false;
            if (!perm.RT_NAV_MINIMISED) { /*Do nothing*/ }
            // Without the navigation pane permission, both minimize and restore are hidden, along
            // with the navigate-by area.
            if (!perm.RT_NAVIGATION_PANE)
            {
                btn_Minimize.Visible = false;
                btn_Restore.Visible = false;
                plc_NavigateBy.Visible = false;
            }
        
            if (!perm.RT_PAGE_LAYOUT) btn_SwitchViewMode.Visible = false;
            if (!perm.RT_REVIEW_PROPERTIES) btn_ControlPanel.Visible = false;
            if (!perm.RT_TRACK_CHANGES) btn_SwitchTrackChange.Visible = false;

            if (!perm.RT_USER_SETTING) btn_Settings.Visible = false;

            if (!perm.RT_VIEW_ORIGINAL_DOCUMENT) btn_ViewModeOriginal.Visible = false;
            if (!perm.GL_RECON_REPORT) btn_RecReport.Visible = false;
            if (!perm.GL_COMMENT_SELECTION)
            {
                plc_SelectComment.Visible = false;
            }
        }
        
        /// <summary>
        /// Returns true for the Default, image and Excel format names, and for PDF unless it is
        /// reviewed as images. String.Equals is ordinal and case-sensitive, so "MSExcel" matches
        /// but "msexcel" does not.
        /// </summary>
        private bool IsSupposeToHideSwitchLayoutButton()
        {
            bool retVal = false;
            if (_controller.FileFormatDTO.FormatName.Equals("Default") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("GenericImage") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("GIF") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("JPEG") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("PNG") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("Bitmap") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("MSExcel") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("MSExcelXlam") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("MSExcelXlsb") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("MSExcelXlsm") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("MSExcelXlsx") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("MSExcelXlt") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("MSExcelXltm") == true) retVal = true;
            if (_controller.FileFormatDTO.FormatName.Equals("MSExcelXltx") == true) retVal = true;
            // PDF keeps the layout switch only when AllowPdfAsImageReview is set.
            if (_controller.FileFormatDTO.FormatName.Equals("PDF") == true && !_controller.AllowPdfAsImageReview) retVal = true;

            return retVal;
        }

        /// <summary>
        /// Called only from the document-mode branch of PageLoadEvent. The tracked-change button is
        /// shown only when the format can give paragraph text.
        /// </summary>
        private void ConfigureSwitchingIcons()
        {
            bool allowTrackedChanges = _controller.FileFormatDTO.CanGetParagraphText;
            btn_SwitchTrackChange.Visible = allowTrackedChanges; 
            if (allowTrackedChanges) 
            {
                _trackedChangeMode = _controller.TrackedChangeMode;
                // "A" selects accepted and "O" selects open, while null or empty selects none. Any
                // other value leaves the image and highlights as the markup defines them.
                if (_trackedChangeMode == "A")
                {
                    img_SwitchTrackChange.ImageUrl = "../Images/ReviewToolbar/tc_accepted.png";
                    btn_TrackAccepted.Attributes.Add("class", "buttonOff buttonHighlighted");
                }
                if (_trackedChangeMode == "O")
                {
                    img_SwitchTrackChange.ImageUrl = "../Images/ReviewToolbar/tc_open.png";
                    btn_TrackOpen.Attributes.Add("class", "buttonOff buttonHighlighted");
                }
                if (_trackedChangeMode == "" || _trackedChangeMode == null)
                {
                    img_SwitchTrackChange.ImageUrl = "../Images/ReviewToolbar/tc_none.png";
                    btn_TrackNone.Attributes.Add("class", "buttonOff buttonHighlighted");
                }
            }
            else
            {
                // not that it matters since the button is invisible, but set this for completeness
                _trackedChangeMode = "";
            }

            // Only "normal" and "layout" change the view mode icon; any other view mode name keeps
            // the markup's image.
            if (_controller.ViewModeName == "normal")
            {
                img_SwitchViewMode.ImageUrl = "../Images/ReviewToolbar/viewmode_normal.png";
            }
            else if (_controller.ViewModeName == "layout")
            {
                img_SwitchViewMode.ImageUrl = "../Images/ReviewToolbar/viewmode_layout.png";
            }
        }

        /// <summary>
        /// On the first or last document, the matching button is disabled, gets the grey image and
        /// has its class replaced with "buttonOn". Otherwise the disabled attribute is removed and
        /// the class becomes "buttonOff". Removing the class before adding it leaves one class
        /// value.
        /// </summary>
        private void HandleGreyOutDocumentNavigation(String vid)
        {
            if (_controller.FirstDocument)
            {
                btn_DocumentUp.Attributes.Add("disabled", "disabled");
                img_DocumentUp.ImageUrl = "../Images/ReviewToolbar/document_up_grey.png";
                btn_DocumentUp.Attributes.Remove("class");
                btn_DocumentUp.Attributes.Add("class", "buttonOn");
            }
            else
            {
                btn_DocumentUp.Attributes.Remove("disabled");
                img_DocumentUp.ImageUrl = "../Images/ReviewToolbar/document_up.png";
                btn_DocumentUp.Attributes.Remove("class");
                btn_DocumentUp.Attributes.Add("class", "buttonOff");
            }

            if (_controller.LastDocument)
            {
                btn_DocumentDown.Attributes.Add("disabled", "disabled");
                img_DocumentDown.ImageUrl = "../Images/ReviewToolbar/document_down_grey.png";
                btn_DocumentDown.Attributes.Remove("class");
                btn_DocumentDown.Attributes.Add("class", "buttonOn");
            }
            else
            {
                btn_DocumentDown.Attributes.Remove("disabled");
                img_DocumentDown.ImageUrl = "../Images/ReviewToolbar/document_down.png";
                btn_DocumentDown.Attributes.Remove("class");
                btn_DocumentDown.Attributes.Add("class", "buttonOff");
            }
        }

        /// <summary>
        /// Returns an empty array when DocumentId is zero or negative. Otherwise it reads the
        /// document contents into memory and writes a filtered copy line by line, dropping
        /// page-level tags and script and title blocks and rewriting some CSS and URLs.
        /// </summary>
        private byte[] GetHTMLDisplayContent(int DocumentId, string SectionId, string DocumentPart)
        {
            MemoryStream outputStream = new MemoryStream();

            if (DocumentId > 0)
            {
                DocMarkUpParamsDTO markupParams = new DocMarkUpParamsDTO();
                markupParams.DocumentId = DocumentId;

                markupParams.DocumentPart = DocumentPart;
                markupParams.SectionId = SectionId;

                markupParams.OrigFormat = false;
                markupParams.IsInOfflineMode = _bsMgr.IsInOfflineMode();
                markupParams.Vid = string.Empty;
                byte[] outputByteArray;

                using (MemoryStream outputMemoryStream = new MemoryStream())
                {
                    _bsMgr.GetDocumentContents(_loginContext, markupParams, outputMemoryStream);
                    // Copies the buffered bytes out before the using block disposes the stream.
                    outputByteArray = outputMemoryStream.ToArray();
                }

                MemoryStream inputStream = new MemoryStream(outputByteArray);
                inputStream.Seek(0, SeekOrigin.Begin);
                // Gates whether surviving lines are written. It starts true, turns off at a title
                // or script opening, and turns back on at its close or at a style line.
                bool addindlines = true;
                using (StreamReader reader = new StreamReader(inputStream))
                {
                    using (StreamWriter writer = new StreamWriter(outputStream))
                    {
                        while (!reader.EndOfStream)
                        {
                            string inLine = reader.ReadLine();

                            if (inLine.Contains("<span id=\"paragraph_ALL"))
                            {
                                // Lazily matches each opening paragraph_ALL span tag up to its
                                // first '>'. For example, <span id="paragraph_ALL12"> becomes 12
                                // once the prefix and the closing quote and bracket are stripped.
                                string pattern = "\\<span id=\\\"paragraph_ALL[\\s\\S]*?\\>";
                                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                System.Text.RegularExpressions.MatchCollection ms = r.Matches(inLine);

                                for (int Cnt = 0; Cnt < ms.Count; Cnt++)
                                {
                                    string MatchSTR = ms[Cnt].Value;
                                    string StringID = MatchSTR.Replace("<span id=\"paragraph_ALL", string.Empty);
                                    StringID = StringID.Replace("\">", string.Empty);

                                }
                            }
                            //ignore html and body tags because we are only using the htmlDiv content
                            if (inLine.Contains("<html") ||
                                inLine.Contains("<head") ||
                                inLine.Contains("</head>") ||
                                inLine.Contains("<meta") ||
                                inLine.Contains("<body") ||
                                inLine.Contains("</body>"))
                            {
                            }
                            else
                            {
                                //ignore  script tags because the callback Im getting from htmldiv content freezes the iframe
                                if (inLine.Contains("<script") && inLine.Contains("</script>"))
                                {
                                    // A script that opens and closes on the same line is dropped
                                    // entirely, without touching addindlines.
                                    continue;
                                }
                                else if (inLine == "</div>")
                                {
                                    // Drops a line only when it is exactly "</div>", so an
                                    // indented closing div is kept.
                                    continue;
                                }
                                else
                                {
                                    
                                    // Because this is an else-if chain, at most one rewrite
                                    // applies per line; a line with both a:link and a:visited gets
                                    // only the a:link prefix.
                                    if (inLine.Contains("a:link"))
                                    {
                                        // Prefixing the selector with #document-screen-scrollable
                                        // limits the link style to that container.
                                        inLine = inLine.Replace("a:link", "#document-screen-scrollable a:link");
                                    }
                                    else if (inLine.Contains("a:visited"))
                                    {
                                        inLine = inLine.Replace("a:visited", "#document-screen-scrollable a:visited");
                                    }
                                    else if (inLine.Contains("src=\"ViewDocImage.aspx"))
                                    {
                                        // Rewrites the relative image URL so it resolves through
                                        // the Review folder.
                                        inLine = inLine.Replace("src=\"ViewDocImage.aspx?", "src=\"../Review/ViewDocImage.aspx?");
                                    }
                                    else if (inLine.Contains("<form>"))
                                    {
                                        inLine = inLine.Replace("<form>", "");
                                    }
                                    else if (inLine.Contains("</form>"))
                                    {
                                        inLine = inLine.Replace("</form>", "");
                                    }
                                    else if (inLine.Contains("<link"))
                                    {
                                        // Stylesheet link lines are dropped and never written.
                                        continue;
                                    }
                                    else if (inLine.Contains("style=\"position:absolute;"))
                                    { 
                                        // Turns absolute positioning into relative so the content
                                        // flows in the container.
                                        inLine = inLine.Replace("style=\"position:absolute;", "style=\"position:relative;");
                                    }
                                    
                                }
                                //add only what's contained between <title></title>. If contains <title> /addlines ==false; else if contains </title> addlines=true 
                                if (inLine.Contains("<title") || inLine.Contains("</title>"))
                                {
                                    // The title's opening and closing lines are never written
                                    // themselves; the opening turns writing off and the closing
                                    // turns it back on.
                                    if (inLine.Contains("<title"))
                                    {
                                        addindlines = false;
                                    }
                                    else
                                    {
                                        addindlines = true;
                                    }
                                    // do not add title and all lines between it
                                }
                                else
                                {
                                    // Script boundary lines that are not conditional-comment
                                    // markers toggle writing and are skipped. Lines carrying those
                                    // markers fall through and are written when writing is on.
                                    if (inLine.Contains("<script") || inLine.Contains("</script>"))
                                    {
                                        if (!inLine.Contains("<![if !supportAnnotations]>") && !inLine.Contains("<![endif]>"))
                                        {
                                            if (inLine.Contains("<script"))
                                            {
                                                addindlines = false;
                                            }
                                            else
                                            {
                                                addindlines = true;
                                            }
                                            continue;
                                        }
                                    }
                                    else if (inLine.Contains("<style>") && !inLine.Contains("</script>") )
                                    {
                                        // A style opening line turns writing back on, so it is
                                        // written even after an unclosed title or script.
                                        addindlines = true;
                                    }
                                    if (addindlines == true)
                                    {
                                        writer.WriteLine(inLine);
                                    }
                                }
                                
                            }
                        }
                    }
                }
            }
            // MemoryStream.ToArray still works after the StreamWriter has closed the stream.
            return outputStream.ToArray();
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // The designer initialization runs before the base OnInit.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }

        /// <summary>
        /// Compares by ToString, so either argument being null throws. A match returns the class
        /// with a leading space so it can be appended to an existing class string; for example,
        /// "layout" against "layout" gives " buttonHighlighted".
        /// </summary>
        protected string ComparingViewMode(Object ViewMode, Object MyVariable)
        {
            if (ViewMode.ToString() == MyVariable.ToString())
            {
                return " buttonHighlighted";
            }
            else
                return "";
        }
    }
}
