/*
 * Builds the toolbar for the tablet review page, deciding on each request which buttons are shown,
 * highlighted or disabled. PageLoadEvent reads the vid and mode query values and fetches the
 * ReviewController kept in session for that vid. It then uses that controller, the
 * business-service manager and the login context to set the flags and control states the markup
 * reads. ConfigureSwitchingIcons and HandleGreyOutDocumentNavigation run from PageLoadEvent after
 * the controller is assigned. Page_PreRender runs later and can only hide buttons the user type
 * lacks permission for, so it overrides anything set during load. GetHTMLDisplayContent fetches a
 * document's HTML and filters it line by line into a fragment for embedding.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using System.Resources;
using Selnomex.Tara.TaraWeb.Code;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Review
{
    public partial class ReviewToolbar_Ipad : TaraPage
    {
        #region PageControls
        
        #region Web Control

        /// <summary>
        /// True only when the mode query value is exactly "document"; together with
        /// _isTabletModeAllowed it gates the whole button-configuration block in PageLoadEvent.
        /// </summary>
        protected bool _documentMode = false;

        /// <summary>
        /// Review state looked up from session by vid in PageLoadEvent; both helper methods
        /// dereference it, so they must run after that assignment.
        /// </summary>
        protected ReviewController _controller;

        /// <summary>
        /// Becomes true only when the controller reports review zones enabled, otherwise keeps its
        /// false initializer.
        /// </summary>
        protected bool _allowReviewZone = false;
        
        protected bool _allowBookmark;

        /// <summary>
        /// Starts true but is recomputed inside the document/tablet block from the AllowDownload
        /// configuration, then may be forced false by a hidden review-zone role or a supported
        /// tablet device; outside that block the initializer stands.
        /// </summary>
        protected bool _allowDownloadOrig = true;

        /// <summary>
        /// Set during load: true when the controller has editing enabled and at least one
        /// contributor.
        /// </summary>
        protected bool _allowEdit;

        protected string helpLink;

        /// <summary>
        /// True only when the mode query value is exactly "navigator".
        /// </summary>
        protected bool _isNavigatorMode = false;

        /// <summary>
        /// Filled from the application manager for the current login and ORed with _documentMode to
        /// decide whether the toolbar buttons are configured.
        /// </summary>
        protected bool _isTabletModeAllowed = false;

        #endregion

        #endregion

        /// <summary>
        /// Holds "A", "O" or an empty value; reset to "" when the file format cannot supply
        /// paragraph text.
        /// </summary>
        protected string _trackedChangeMode = "";
        protected string _hiddenDisplayStyle = "";

        /// <summary>
        /// Key passed to getITaraWebExtensionControlSet to find the workgroup's optional custom
        /// toolbar-button control.
        /// </summary>
        protected const string CONTROL_SET_TOOLBAR_BUTTON = "toolbarButton";

        /// <summary>
        /// Order matters here: the controller must be fetched before any flag is set, and the
        /// tablet/document block can only lower _allowDownloadOrig after the configuration sets it.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DisableNewWizardBrand = true;
            string vid = Request["vid"];
            _documentMode = (Request["mode"] == "document");
            _isNavigatorMode = (Request["mode"] == "navigator");
            _controller = ReviewController.Get(Session, vid);
            _allowBookmark = _controller.BookmarkEnabled;
            _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

            //Show/hide Publish button
            ReviewDTO revDTO = _bsMgr.GetReview(_loginContext, _controller.ReviewId);
            // RC for CC 68: Subreview's owner is trying to access the activity.	
            bool isReviewOwner = _loginContext.SubjectId == _controller.ReviewDTO.OwnerId;
            // Publish is shown only online, for a review with a parent, to its owner, and only
            // when the parent's status is neither "C" nor "T" and this review's status is not "T".
            // Example: parent "O", review "O" gives canBePublished false, so the button is
            // visible.
            if (!_bsMgr.IsInOfflineMode() && revDTO.SubReviewParentId != 0 && isReviewOwner)
            {
                ReviewDTO parentRevDTO = _bsMgr.GetReview(_loginContext, revDTO.SubReviewParentId);
                bool canBePublished = (parentRevDTO.Status == "C" || parentRevDTO.Status == "T") || _controller.ReviewDTO.Status == "T";
                btn_Publish.Visible = !canBePublished;
            }
            else
            {
                btn_Publish.Visible = false;
            }
            // Missing parameter falls back to false; migrateFromOldReviews is its negation and is
            // passed on to the client script.
            bool switchToClassic = Utils.ParseOptionalBool(Request["switchToClassic"], false);
            bool migrateFromOldReviews = !switchToClassic;
            bool allowedToEnterClassicInterface = _bsMgr.AllowedToEnterClassicInterface(_loginContext, _controller.ReviewId, _controller.DocumentId, switchToClassic);
            if (!allowedToEnterClassicInterface)
            {
                // Will cause the page to refresh.
                string js = string.Format("handle_NewInterface({0}, {1});", _controller.DocumentId, migrateFromOldReviews.ToString().ToLower());
                // Example: document 42 with no switchToClassic emits "handle_NewInterface(42,
                // true);"; ToLower turns "True" into a valid JavaScript literal.
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "Redirect", js, true);
            }
            // The final true argument differs from the classic check above, which passes
            // switchToClassic instead.
            btn_NewInterface.Visible = _bsMgr.AllowedToEnterNewInterface(_loginContext, _controller.ReviewId, _controller.DocumentId, true);

            #region ControlSettings
            if (_controller != null)
            {
                if (_controller.CheckForReviewZoneEnable())
                    _allowReviewZone = true;
                // Example: editing enabled but an empty Contributors list still leaves _allowEdit
                // false.
                _allowEdit = _controller.EditingEnabled && _controller.Contributors.Count > 0;
            }
            else
            {
                _allowEdit = true;
            }
            
            #endregion
            // Runs in every mode, unlike the button setup below.
            HandleGreyOutDocumentNavigation(vid);
            
            /** 
             * Document Mode or Tablet Mode is allowed
             */
            if (_documentMode || _isTabletModeAllowed)
            {
                //Comment
                //Comment view mode button
                btn_GeneralComment.Visible = true;
                // Tracked Changes mode.
                ConfigureSwitchingIcons();
                
                // Hidden in OEM mode; Page_PreRender can also hide it for lack of permission.
                btn_ControlPanel.Visible = !this._appMgr.IsOemMode;
      
                // Download needs the AllowDownload configuration's first int parameter to be true
                // and either an HTML review download or a PDF-as-image review.
                ConfigDTO config = this._bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, _controller.ReviewId, "AllowDownload");
                if (config.IsIntParam1True && (_controller.FileFormatDTO.ReviewDownloadIsHtml || _controller.AllowPdfAsImageReview))
                    _allowDownloadOrig = true;
                else
                    _allowDownloadOrig = false;

                #region RC for CC 6.1.1-004

                // A null result means no custom control is configured for this workgroup.
                var buttonTaraWebExtensionSet = _appMgr.getITaraWebExtensionControlSet(
                    _loginContext, this._controller.ReviewDTO.WorkgroupId, CONTROL_SET_TOOLBAR_BUTTON);

                if (buttonTaraWebExtensionSet != null)
                {
                    // The control is loaded from the configured path and added to the placeholder
                    // before Initialize, so it is already in the page's control tree while
                    // initializing.
                    var toolbarButton = (ITaraWebExtensionControlSet)Page.LoadControl(buttonTaraWebExtensionSet.path.ToString());
                    toolbarButton.ID = "ToolbarButton";
                    this.plc_custom_toolbarButton.Controls.Add((Control)toolbarButton);
                    toolbarButton.Initialize(this._appMgr, this._controller, this, null, "", null);
                    toolbarButton.Visible = true;
                }
                #endregion

                if (_controller != null)
                {
                    DocumentDTO docDTO = _controller.DocumentDTO;
                    // The first three Word variants are checked on the document's format name, the
                    // macro and template variants on the file format's name.
                    if (docDTO != null && (docDTO.FormatName == "MSWord" || docDTO.FormatName == "MSWordDocx"
                        || docDTO.FormatName == "MSWordRtf" || _controller.FileFormatDTO.FormatName == "MSWordDocm"
                        || _controller.FileFormatDTO.FormatName == "MSWordDot" || _controller.FileFormatDTO.FormatName == "MSWordDotm"
                        || _controller.FileFormatDTO.FormatName == "MSWordDotx"))
                    {
                        if (_controller != null)
                        {
                            //Review zone
                            if (_controller.CheckForReviewZoneEnable())
                            {
                                ParticipantDTO pDTO = _bsMgr.GetParticipant(_loginContext, _controller.ReviewId, _loginContext.SubjectId, false);
                                // Entered when the user is a participant or is not a workgroup
                                // monitor, so a monitor who is not a participant skips the
                                // hidden-role checks.
                                if (pDTO != null || !_bsMgr.IsWorkgroupMonitor(_loginContext))
                                {
                                    // Comparison lower-cases with the invariant culture, so
                                    // "Hidden" and "HIDDEN" match too.
                                    if (pDTO != null && pDTO.ReviewZoneRole != null && pDTO.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) == "hidden")
                                    {
                                        _allowDownloadOrig = false;
                                    }
                                    ListExtendedEditRoleDTO param = new ListExtendedEditRoleDTO();
                                    param.ReviewId = _controller.ReviewId;
                                    param.SubjectId = _loginContext.SubjectId;
                                    param.DocumentId = _controller.DocumentId;
                                    // Any extended edit role with a hidden review-zone role also
                                    // blocks download; the loop stops at the first such role.
                                    ExtendedEditRoleDTO[] dtoArray = _bsMgr.ListExtendedEditRoles(_loginContext, param);
                                    foreach(ExtendedEditRoleDTO dto in dtoArray) {
                                        if (dto.ReviewZoneRole!=null && dto.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) == "hidden") {
                                            _allowDownloadOrig = false;
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                //if in tablet mode so disable download button
                if (_appMgr.IsUserOnSupportedTabletDevice())
                {
                    // Applied last, so a supported tablet device blocks download regardless of
                    // configuration or roles.
                    _allowDownloadOrig = false;
                }
                if (this._bsMgr.IsInOfflineMode())
                {
                    // Search is hidden whenever the business service runs offline.
                    btn_Search.Visible = false;
                }
            }
        }

        /// <summary>
        /// Shows the tracked-change switch only when the format can supply paragraph text, then
        /// picks the icon and highlights the sub-button matching the controller's mode; any other
        /// mode value leaves the image unchanged and nothing highlighted.
        /// </summary>
        private void ConfigureSwitchingIcons()
        {
            bool supportTrackedChange = _controller.FileFormatDTO.CanGetParagraphText;
            btn_SwitchTrackChange.Visible = supportTrackedChange;
            if (supportTrackedChange)
            {
                _trackedChangeMode = _controller.TrackedChangeMode;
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
            else _trackedChangeMode = "";
        }

        /// <summary>
        /// Disables and greys the up or down arrow at the first or last document; a review with one
        /// document is both, so both arrows are greyed. Removing class before adding it leaves only
        /// the value set here.
        /// </summary>
        private void HandleGreyOutDocumentNavigation(string vid)
        {
            if (_controller.FirstDocument)
            {
                btn_DocumentUp.Attributes.Add("disabled","disabled");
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
        /// Runs after PageLoadEvent and only ever hides controls, so a missing runtime permission
        /// removes a button even when load made it visible.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Permissions checking for Activity Pages
            UserTypeRuntimePermissionDTO permissionDTO = _loginContext.UserTypeRuntimePermission;

            // Comments
            if (!permissionDTO.RT_GENERAL_COMMENT)
                btn_GeneralComment.Visible = false;

            // Control Panel
            if (!permissionDTO.RT_REVIEW_PROPERTIES)
                btn_ControlPanel.Visible = false;

            // Tracked Changes
            if (!permissionDTO.RT_TRACK_CHANGES)
                btn_SwitchTrackChange.Visible = false;

            // General Report
            if (!permissionDTO.GL_RECON_REPORT)
                btn_RecReport.Visible = false;

            // Comment Selection
            if (!permissionDTO.GL_COMMENT_SELECTION)
                plc_SelectComment.Visible = false;
        }

        /// <summary>
        /// Returns an empty array when DocumentId is zero or negative. Otherwise the document HTML
        /// is fetched whole, then copied line by line, dropping page-level tags, scripts, titles
        /// and stylesheet links, and rewriting links, image sources, forms and absolute positioning
        /// so the fragment can sit inside the review page.
        /// </summary>
        private byte[] GetHTMLDisplayContent(int DocumentId, string SectionId, string DocumentPart)
        {
            MemoryStream ms = new MemoryStream();
            if (DocumentId > 0)
            {
                DocMarkUpParamsDTO markupParamWF = new DocMarkUpParamsDTO();
                markupParamWF.DocumentId = DocumentId;
                markupParamWF.DocumentPart = DocumentPart;
                markupParamWF.SectionId = SectionId;
                markupParamWF.OrigFormat = false;
                markupParamWF.IsInOfflineMode = _bsMgr.IsInOfflineMode();
                markupParamWF.Vid = string.Empty;
                byte[] b;
                // The contents are buffered into a byte array so they can be reread as text from
                // the start.
                using (MemoryStream hmStream = new MemoryStream())
                {
                    _bsMgr.GetDocumentContents(_loginContext, markupParamWF, hmStream);
                    b = hmStream.ToArray();
                }
                MemoryStream hm_sr = new MemoryStream(b);
                hm_sr.Seek(0, SeekOrigin.Begin);
                bool fwrite = true;
                using (StreamReader hmRead = new StreamReader(hm_sr))
                using (StreamWriter hmSW = new StreamWriter(ms))
                {
                    while (!hmRead.EndOfStream)
                    {
                        string line = hmRead.ReadLine();

                        if (line.Contains("<span id=\"paragraph_ALL"))
                        {
                            string pattern = "\\<span id=\\\"paragraph_ALL[\\s\\S]*?\\>";
                            Regex regExp = new System.Text.RegularExpressions.Regex(pattern, RegexOptions.IgnoreCase);
                            System.Text.RegularExpressions.MatchCollection matchedSpan = regExp.Matches(line);
                            for (int i = 0; i < matchedSpan.Count; i++)
                            {
                                string matchString = matchedSpan[i].Value;
                                string paraId = matchString.Replace("<span id=\"paragraph_ALL", string.Empty).Replace("\">", string.Empty);
                            }
                        }

                        // Lines holding html, head, meta or body tags fall into the empty branch
                        // and are never written.
                        if (line.Contains("<html") || line.Contains("<head") || line.Contains("</head>")
                            || line.Contains("<meta") || line.Contains("<body") || line.Contains("</body>")) { }
                        else
                        {

                            // A script opened and closed on one line is dropped outright; a bare
                            // closing div line is dropped too.
                            if (line.Contains("<script") && line.Contains("</script>"))
                                continue;
                            if (line == "</div>")
                                continue;

                            // Only the first matching rewrite in this chain applies to a line.
                            // Example: "a:link {color:blue}" becomes "#document-screen-scrollable
                            // a:link {color:blue}", scoping the style to the document area.
                            if (line.Contains("a:link"))
                            {
                                line = line.Replace("a:link", "#document-screen-scrollable a:link");
                            }
                            else if (line.Contains("a:visited"))
                            {
                                line = line.Replace("a:visited", "#document-screen-scrollable a:visited");
                            }
                            else if (line.Contains("src=\"ViewDocImage.aspx"))
                            {
                                line = line.Replace("src=\"ViewDocImage.aspx?", "src=\"../Review/ViewDocImage.aspx?");
                            }
                            else if (line.Contains("<form>"))
                            {
                                line = line.Replace("<form>", "");
                            }
                            else if (line.Contains("</form>"))
                            {
                                line = line.Replace("</form>", "");
                            }
                            else if (line.Contains("<link"))
                                continue;
                            else if (line.Contains("style=\"position:absolute;"))
                            {
                                line = line.Replace("style=\"position:absolute;", "style=\"position:relative;");
                            }
                            // A line with an opening title tag switches writing off and one with
                            // only the closing tag switches it back on; neither line is written.
                            if (line.Contains("<title") || line.Contains("</title>"))
                            {
                                if (line.Contains("<title"))
                                    fwrite = false;
                                else
                                    fwrite = true;
                            }
                            else
                            {
                                // Remaining script start and end lines toggle writing off and on
                                // and are skipped, except lines carrying the supportAnnotations
                                // conditional markers, which fall through to the write check.
                                if (line.Contains("<script") || line.Contains("</script>"))
                                {
                                    if (!line.Contains("<![if !supportAnnotations]>") && !line.Contains("<![endif]>"))
                                    {
                                        if (line.Contains("<script"))
                                            fwrite = false;
                                        else
                                            fwrite = true;

                                        continue;
                                    }
                                }
                                else if (line.Contains("<style>") && !line.Contains("</script>"))
                                    fwrite = true;

                                // Lines between a title or script start and its end are skipped
                                // while fwrite is false.
                                if (fwrite)
                                    hmSW.WriteLine(line);
                            }
                        }
                    }
                }
            }
            // Disposing the writer flushes it and closes ms, but MemoryStream.ToArray still
            // returns the buffered bytes after closing.
            return ms.ToArray();
        }        
        
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
