/*
 * Lets the signed-in user view, create, edit, delete and step through their own bookmarks on one
 * paragraph of a document under review, or on the whole document. PageLoadEvent finds the
 * ReviewController in Session by the "vid" query value, picks the paragraph and may redirect to
 * another tab's page through SetUrl. On first load, ResetForm fetches the bookmark list and writes
 * paragraph, document and format to ViewState; postbacks read them back, with the list cached in
 * Session under "allBookmarks" plus vid. Button and repeater handlers then save or delete and set
 * reload flags. ShowBookmark_PreRender refetches and fills the form, and Page_PreRenderComplete
 * mirrors the buttons for tablets and locks the form when the paragraph is no longer in the
 * document map.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.CommonControls;


namespace Selnomex.Tara.TaraWeb.Review
{
    public class ShowBookmark : TaraPage
    {
        /// <summary>
        /// EDIT is chosen in PreRender when the user already owns a bookmark on the paragraph; NEW
        /// otherwise.
        /// </summary>
        protected enum BookmarkMode { NEW, EDIT };

        protected LinkButton LinkButton1;
        /// <summary>
        /// Set only by CloseWindow, after the cached bookmark list has been cleared from Session.
        /// </summary>
        protected bool _closeWindow;
        /// <summary>
        /// Holds a user-facing message when saving fails or a delete raises TaraUserException.
        /// </summary>
        protected string _formLoadMessage;
        /// <summary>
        /// The current user's bookmarks for this document and paragraph, cached in Session so
        /// postbacks can rebind the repeater without a service call.
        /// </summary>
        protected BookmarkDTO[] _allBookmarks;
        protected string _commentLocation;
        protected bool _unsupportedDoc;
        /// <summary>
        /// True only when the controller allows edits, the service is online and the target is not
        /// the whole document ("-1"); NavigateByBookmark uses it to switch to the edit page.
        /// </summary>
        protected bool _allowEdit;
        protected bool _allowParagraphEdit;
        protected bool _isTabletModeAllowed;
        protected BookmarkMode _bookmarkMode;
        /// <summary>
        /// Restored from ViewState on postback; ResetForm is what writes it there.
        /// </summary>
        protected int _documentId;
        protected string _formatName;
        /// <summary>
        /// "-1" stands for the whole document; null shows no paragraph label at all.
        /// </summary>
        protected string _paragraphId;
        /// <summary>
        /// Object id of the bookmark being edited, round-tripped through ViewState; 0 after
        /// ClearBookmarkTab, and copied into the DTO by SaveNewBookmark.
        /// </summary>
        protected int _objectId;
        protected ReviewController _controller;
        /// <summary>
        /// This flag and the two after it are set by ReloadDocument or NavigateByBookmark during a
        /// postback; PreRender reads them to work out _navigateToDocumentPart.
        /// </summary>
        protected bool _reloadDocument;
        protected bool _navigateDocument;
        protected string _navigateToParagraphId;
        protected string _navigateToDocumentPart;
        protected string _navigateToBookmarkId;
        /// <summary>
        /// Not persisted, so it is only true in the request where NavigateByBookmark reported no
        /// further bookmark; PreRender picks the navigation label from it.
        /// </summary>
        private bool _noMoreBookmarks;
        protected string _vid;
        /// <summary>
        /// Upper limit, from the application manager, on the length of both the title and the text.
        /// </summary>
        protected int _MaxTextLength;
        protected string recNavParagraphId;

        /// <summary>
        /// Compared with the controller's CommentLocation; popup mode changes which buttons show,
        /// whether OK closes the window and which window the navigation script writes to.
        /// </summary>
        private const string COMMENT_LOCATION_POPUP = "popup";
        /// <summary>
        /// Set by the repeater's Edit command; it forces the bookmark panel open and hides every
        /// row's action buttons.
        /// </summary>
        protected bool _showPnlBookmark = false;

        protected TabStripCtrl tab_Action;
        protected string _javascript;
        protected string _show;
        protected Literal lit_DocumentName2;
        protected HtmlForm Form1;
        protected Label Label1;
        protected Literal lit_DocumentName;
        protected Literal lit_paragraphId;
        protected HiddenField txt_Tabbed;
        protected LinkButton lnk_Refresh;
        protected Panel pnl_Bookmark;
        protected Literal lit_Title;
        protected Label lbl_ErrMesgTitle;
        protected TextBox txt_Title;
        protected CheckBox chk_PublicView;
        protected Literal lit_PublicView;
        protected Literal lit_Text;
        protected Label lbl_ErrMesgText;
        protected HtmlGenericControl divTabletButtonLocation;
        protected HtmlGenericControl Tbl_Buttons_Tablet;
        protected HtmlGenericControl li_NewOk_Tablet;
        protected LinkButton lnk_NewOk_Tablet;
        protected HtmlGenericControl li_NewCancel_Tablet;
        protected LinkButton lnk_NewCancel_Tablet;
        protected HtmlGenericControl li_NewApply_Tablet;
        protected LinkButton lnk_NewApply_Tablet;
        protected HtmlGenericControl li_Cancel_Tablet;
        protected LinkButton lnk_Cancel_Tablet;
        protected TextBox txt_Text;
        protected HtmlGenericControl Tbl_Buttons;
        protected HtmlGenericControl li_NewOk;
        protected LinkButton lnk_NewOk;
        protected HtmlGenericControl li_NewCancel;
        protected LinkButton lnk_NewCancel;
        protected HtmlGenericControl li_NewApply;
        protected LinkButton lnk_NewApply;
        protected HtmlGenericControl li_Cancel;
        protected LinkButton lnk_Cancel;
        protected Panel pnl_PopupCloseButton;
        protected HtmlGenericControl Tbl_ButtonsClose;
        protected LinkButton lnk_Close;
        protected HtmlGenericControl span_NavByBookmarks;
        protected Label Label2;
        protected LinkButton lnk_PrevBookmark;
        protected Label lbl_NavByBookmark;
        protected LinkButton lnk_NextBookmark;
        protected Literal lit_OtherBookmarks;
        protected Repeater rep_Bookmarks;

        private ShowMarkupTabsManager TabsController { get; } = new ShowMarkupTabsManager();

        #region Event handlers
        //************************************************************
        // This method configures the form elements for first display
        //************************************************************
        protected override void PageLoadEvent(object sender, EventArgs e)
        {

            // Read here so Page_PreRenderComplete can decide whether to show the tablet button
            // block.
            this._isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

            DisableNewWizardBrand = true;
            this.lit_Title.Text = Resources.ShowBookmark.CustomResource16;
            this.lit_Text.Text = Resources.ShowBookmark.CustomResource17;
            this.lit_PublicView.Text = Resources.ShowBookmark.CustomResource18;
            this.lbl_ErrMesgTitle.Text = "";
            this.lbl_ErrMesgText.Text = "";
            _MaxTextLength = _appMgr.maxTextLength;

            this._vid = Request["vid"];
            // The "vid" query value selects which review's controller is taken from Session; every
            // later step depends on it.
            _controller = ReviewController.Get(Session, _vid);
            if (_controller == null)
            {
                // Response.Redirect with one argument ends the response, so the null controller is
                // never used below.
                Response.Redirect(_appMgr.Logging.GetErrorRedirectUrl(Logging.ErrorType.NO_REVIEW_CONTROLLER));
            }

            // The controller's remembered paragraph wins only when the query string brings none.
            // Example: controller "12" and no query value gives "12"; query "7" gives "7".
            if (_controller.paragraphId != null && _controller.paragraphId != "" && Utils.ParseOptionalString(Request["paragraphid"], "") == "")
                this._paragraphId = _controller.paragraphId;
            else
                this._paragraphId = Utils.ParseOptionalString(Request["paragraphid"], "");

            // The whole-document case, or a user without bookmark permission, is sent to
            // ShowMarkup with the controller's document id.
            if (this._paragraphId == "-1" || !_loginContext.UserTypeRuntimePermission.GL_USE_BOOKMARK)
            {
                this._documentId = _controller.DocumentId;
                SetUrl("ShowMarkup");
            }
            // Mode is set before PopulateTabs; if afterwards it is no longer BOOKMARKS, the page
            // redirects to that tab's page below.
            _controller.CurrentTabMode = ReviewController.TabMode.BOOKMARKS;
            this._commentLocation = _controller.CommentLocation;
            this._allowParagraphEdit = _bsMgr.AllowParagraphEdit(_loginContext, _controller.ReviewId, _controller.DocumentId, _paragraphId).AllowEdit;
            bool isEditInProgress = _controller.IsEditInProgress(_paragraphId);
            // Uses the freshly chosen _paragraphId, so "-1" always disables edits.
            this._allowEdit = _controller.AllowEdits && !_bsMgr.IsInOfflineMode() && _paragraphId != "-1";

            TabsController.PopulateTabs(this.tab_Action, _controller, _bsMgr, _paragraphId, ReviewController.TabMode.BOOKMARKS);

            if (_controller.CurrentTabMode != ReviewController.TabMode.BOOKMARKS)
            {
                string url = TabsController.GetPageUrl(_controller.CurrentTabMode);
                SetUrl(url);
            }

            if (IsPostBack)
            {
                // The casts rely on ResetForm and PreRender having written these ViewState keys on
                // an earlier request; the paragraph read here replaces the one chosen above.
                this._allBookmarks = (BookmarkDTO[])Session["allBookmarks" + _vid];
                this._paragraphId = (string)this.ViewState["paragraphId"];
                this._documentId = (int)this.ViewState["documentId"];
                this._formatName = (string)this.ViewState["formatName"];
                this._objectId = (int)this.ViewState["objectId"];

                // The hidden field carries the tab picked in the browser: "0" goes to ShowMarkup,
                // "2" to ShowEdit, "3" to ShowNotifyParagraph, and any other value stays on this
                // page.
                if (txt_Tabbed.Value == "0")
                {
                    SetUrl("ShowMarkup");
                }
                else if (txt_Tabbed.Value == "2")
                {
                    SetUrl("ShowEdit");
                }
                else if (txt_Tabbed.Value == "3")
                {
                    SetUrl("ShowNotifyParagraph");
                }
                if (this._paragraphId == null)
                {
                    this.lit_paragraphId.Text = "";
                }
                else
                {
                    DisplayParagraphInformation();
                }
                // Rebinds from the Session copy so repeater commands have rows to act on.
                BindRepeaterData();
            }
            else
            {
                string param;
                // An empty query value falls back to the controller's paragraph or "-1"; a missing
                // one becomes "-1" unless the format is PDF, where it stays null.
                if (Request["paragraphid"] == "")
                {
                    if (_controller.paragraphId == null)
                    {
                        param = "-1";
                    }
                    else
                    {
                        param = _controller.paragraphId;
                    }
                }
                else
                {
                    param = Request["paragraphid"];
                    if (param == null & _controller.FileFormatDTO.FormatName != "PDF")
                    {
                        param = "-1";
                    }
                }

                // "X" skips recording the navigation and resetting the form; only the paragraph
                // label is refreshed.
                if (param != "X")
                {
                    recordNavigationByParagraphId(param);
                    ResetForm(_controller.DocumentId, param);
                }
                DisplayParagraphInformation();
            }

            // Only reviewers can mark a bookmark as publicly visible.
            lit_PublicView.Visible = _controller.IsReviewer;
            chk_PublicView.Visible = _controller.IsReviewer;

            // An edit in progress on this paragraph takes precedence over a disabled bookmark
            // feature when choosing where to redirect.
            if (isEditInProgress)
            {
                SetUrl("ShowEdit");
            }
            else if (!_controller.BookmarkEnabled)
            {
                SetUrl("ShowMarkup");
            }

            // Whatever happened above, a missing or "-1" paragraph id in the query string ends on
            // ShowMarkup.
            if (Request["paragraphid"] == null || Request["paragraphid"].ToString() == "-1")
            {
                SetUrl("ShowMarkup");
            }
        }

        /// <summary>
        /// Builds the target URL, fixes the controller's tab mode and redirects. Example: page
        /// "ShowEdit", vid "a", paragraph "5" gives "ShowEdit.aspx?vid=a&amp;paragraphid=5"; only
        /// ShowMarkup also gets "&amp;documentid=". A null paragraph id concatenates as empty. The
        /// redirect ends the response, so no caller code after it runs.
        /// </summary>
        private void SetUrl(string page)
        {
            string url = page + ".aspx?vid=" + _vid + "&paragraphid=" + _paragraphId;
            if (page == "ShowMarkup")
            {
                url += "&documentid=" + _documentId;
            }
            if (page != "ShowEdit")
            {
                SetNavigateMode();
            }
            else
            {
                _controller.CurrentTabMode = ReviewController.TabMode.EDITS;
            }

            Response.Redirect(url);
        }

        /// <summary>
        /// Maps the controller's navigation mode onto a tab mode; CONTENTS maps to COMMENTS, and a
        /// mode with no case leaves CurrentTabMode unchanged.
        /// </summary>
        private void SetNavigateMode()
        {
            switch (_controller.NavigateMode)
            {
                case ReviewController.NavMode.BOOKMARKS:
                    _controller.CurrentTabMode = ReviewController.TabMode.BOOKMARKS;
                    break;
                case ReviewController.NavMode.COMMENTS:
                    _controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;
                    break;
                case ReviewController.NavMode.CONTENTS:
                    _controller.CurrentTabMode = ReviewController.TabMode.COMMENTS;
                    break;
                case ReviewController.NavMode.EDITS:
                    _controller.CurrentTabMode = ReviewController.TabMode.EDITS;
                    break;
            }
        }

        //*****************************************************
        // This method resets the form back to its original load
        // configuration
        //*****************************************************
        private void ResetForm(int documentId, String paragraphId)
        {
            this._paragraphId = paragraphId;
            this.ViewState["paragraphId"] = this._paragraphId;
            this._documentId = documentId;
            this.ViewState["documentId"] = this._documentId;
            this._formatName = _controller.DocumentDTO.FormatName;
            this.ViewState["formatName"] = this._formatName;

            GetBookmarks();
            BindRepeaterData();

            // Literal renders its text raw, so the title is HTML-encoded before display.
            lit_DocumentName.Text = HttpUtility.HtmlEncode(_controller.DocumentDTO.Title);
            lit_DocumentName2.Text = lit_DocumentName.Text;
        }

        //**************************************
        // This method binds the repeater control
        // to it's data source
        //**************************************
        private void BindRepeaterData()
        {
            // Each BookmarkDTO is wrapped in a BookmarkDTOWrapper so the repeater template binds
            // to the wrapper's members.
            rep_Bookmarks.DataSource = new WrapperDataSource(_allBookmarks, typeof(Code.DTOWrappers.BookmarkDTOWrapper), new Code.DTOWrappers.BookmarkDTOWrapper());
            rep_Bookmarks.DataBind();
        }

        // Used to evaluate various actions that can be performed on the annotation
        // Return permission to edit/delete per the current user.
        private void rep_Bookmarks_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Edit, delete and convert links show only to the bookmark's author, and all three are
            // hidden while the edit panel is open.
            Code.DTOWrappers.BookmarkDTOWrapper wrapper = (Code.DTOWrappers.BookmarkDTOWrapper)e.Item.DataItem;
            bool isAuthor = wrapper.SubjectId == _loginContext.SubjectId;
            var deleteButton = (LinkButton)e.Item.FindControl("lnk_Delete");
            var editButton = (LinkButton)e.Item.FindControl("lnk_Edit");
            var convertToCommentButton = (LinkButton)e.Item.FindControl("lnk_Convert");

            if (_showPnlBookmark)
            {
                deleteButton.Visible = false;
                editButton.Visible = false;
                convertToCommentButton.Visible = false;
            }
            else
            {
                deleteButton.Visible = isAuthor;
                editButton.Visible = isAuthor;
                // Converting also needs reviewer status, comments allowed, paragraph edit rights
                // and a review that is not reference only.
                convertToCommentButton.Visible = isAuthor && _controller.IsReviewer && _controller.AllowComments && _allowParagraphEdit && !_controller.ReferenceOnly;
                deleteButton.Attributes["onclick"] = "return ConfirmDelete(this);";
            }

            // The separator control is dropped when the bookmark has no text to separate from the
            // title.
            if (Utils.StringIsEmpty(wrapper.BookmarkText))
            {
                e.Item.FindControl("breaker").Visible = false;
            }
        }

        //**********************************************
        // This method handles the events seen in the
        // repeater control
        //**********************************************
        private void rep_Bookmarks_ItemCommand(Object source, RepeaterCommandEventArgs e)
        {
            // Only commands raised by LinkButtons are handled; the command argument must be a
            // numeric bookmark id, as Int32.Parse throws otherwise.
            if (e.CommandSource is LinkButton)
            {
                string commandName = e.CommandName;
                if (commandName.Equals("Edit"))
                {
                    // No work is done here; the flag takes effect when PreRender rebinds and
                    // decides panel visibility.
                    this._showPnlBookmark = true;
                }
                else if (commandName.Equals("Delete"))
                {
                    int bookmarkId = Int32.Parse((string)e.CommandArgument);
                    DeleteBookmark(bookmarkId);
                }
                else if (commandName.Equals("ConvertToComment"))
                {
                    int bookmarkId = Int32.Parse((string)e.CommandArgument);
                    // The comment seed comes from the form's text boxes, joined with "; ", not
                    // from the stored bookmark; ShowMarkup receives the bookmark id in the query
                    // string.
                    Session["commentFromBookmark"] = txt_Title.Text + "; " + txt_Text.Text;
                    string url = "ShowMarkup.aspx?vid=" + _vid + "&documentid=" + _documentId + "&paragraphid=" + _paragraphId + "&bookmarkId=" + bookmarkId;
                    Response.Redirect(url);
                }
            }
        }

        //**********************************************
        // This method gets all the bookmarks made by 
        // the current user in this document
        //**********************************************
        private void GetBookmarks()
        {
            // The filter limits results to this review, document and paragraph, and to the current
            // user's subject id only.
            ListBookmarkParamsDTO filter = new ListBookmarkParamsDTO();
            filter.ReviewId = _controller.ReviewId;
            filter.DocumentId = _documentId;
            filter.ParagraphId = _paragraphId;
            filter.IncludeSubjectDto = true;
            filter.SubjectIds = new int[] { _loginContext.SubjectId };
            _allBookmarks = _bsMgr.ListBookmarkHistory(_loginContext, filter);
            // The Session copy is what postbacks read back in PageLoadEvent.
            Session["allBookmarks" + _vid] = _allBookmarks;
        }

        //**************************************
        // This method saves the new bookmarks
        //**************************************
        private int SaveNewBookmark()
        {
            BookmarkDTO bookmarkDTO = new BookmarkDTO();
            bookmarkDTO.DocumentId = this._documentId;
            bookmarkDTO.ReviewId = this._controller.ReviewId;
            try
            {
                // Validation runs inside the try, so an exception it raises ends in the catch and
                // the method returns -2 without saving.
                WebUtils.ValidateString(txt_Title.Text, "bookmark");
                WebUtils.ValidateString(txt_Text.Text, "");
                // A null paragraph is stored as the whole-document id "-1".
                bookmarkDTO.ParagraphId = (this._paragraphId == null) ? "-1" : this._paragraphId;
                bookmarkDTO.Title = txt_Title.Text;
                bookmarkDTO.BookmarkText = txt_Text.Text;
                bookmarkDTO.PublicView = (chk_PublicView.Checked) ? 1 : 0;
                bookmarkDTO.ObjectId = this._objectId;
                
                int bookmarkId = _bsMgr.SaveBookmark(_loginContext, bookmarkDTO);
                // The lock on the controller covers the check-then-add, so the paragraph id is
                // added once even if other code locking the same controller runs alongside.
                lock (_controller)
                {
                    if (!_controller.BookmarkParaIds.Contains(_paragraphId))
                    {
                        _controller.BookmarkParaIds.Add(_paragraphId);
                    }
                }
                return bookmarkId;
            }
            catch (Exception)
            {
                this._formLoadMessage = Resources.ShowMarkup.JavascriptMsg3;
                return -2;
            }
        }

        //**********************************************
        // This method deletes a bookmark
        //**********************************************
        private void DeleteBookmark(int bookmarkId)
        {
            // Only TaraUserException is caught; the refresh steps below run after a successful
            // delete or after that exception.
            try
            {
                _bsMgr.DeleteBookmark(_loginContext, bookmarkId);
            }
            catch (TaraUserException tEx)
            {
                this._formLoadMessage = tEx.UserMessage;
            }
            _controller.RefreshBookmarkList();
            ClearBookmarkTab();
            GetBookmarks();
            BindRepeaterData();
            // Passing 0 means no bookmark id is sent for navigation, only the paragraph.
            ReloadDocument(0);
        }

        /// <summary>
        /// Set flag to trigger reload of entire document when the bookmark tab is closed
        /// Only set flag if refresh setting is not manual and inputs have no special characters</summary>
        private void ReloadDocument(int bookmarkId)
        {
            // Example: AutoRefresh not -1, plain text, ReloadDocument(42) on paragraph "7" sets
            // the reload flag with paragraph "7" and bookmark "42"; ReloadDocument(0) leaves the
            // bookmark id null.
            if (_controller.AutoRefresh != -1 && !WebUtils.ValidateSpecialCharacter(txt_Text.Text, false))
            {
                this._reloadDocument = true;
                this._navigateToParagraphId = (_paragraphId == null) ? null : _paragraphId;
                this._navigateToBookmarkId = (bookmarkId == 0) ? null : bookmarkId.ToString();
                _controller.RefreshBookmarkList();
            }
        }

        private void CloseWindow()
        {
            // Dropping the cached list means a later postback with this vid reads null from
            // Session until GetBookmarks runs again.
            this.Session["allBookmarks" + _vid] = null;

            _closeWindow = true;
        }
        #endregion;
        #region Button Handlers
        //*******************************************
        // This method handles events that fire when the
        // add new bookmark button is pressed
        //*******************************************
        protected void lnk_NewOk_Click(object sender, EventArgs e)
        {
            // Checks run in order: non-empty title, no special characters in the text, title
            // length, then text length. The first failure sets an error label and returns, and a
            // non-empty label makes PreRender skip its refill, so the user's input stays on
            // screen.
            if (txt_Title.Text.Length != 0)
            {
                if (WebUtils.ValidateSpecialCharacter(txt_Text.Text, false))
                {
                    this.lbl_ErrMesgText.Text = HttpUtility.HtmlEncode(Resources.ShowBookmark.CustomResource6);
                    return;
                }

                if (txt_Title.Text.Length > _MaxTextLength)
                {
                    // Example: with a limit of 100, a 120-character title gets a message built
                    // from two resource strings around "100".
                    this.lbl_ErrMesgTitle.Text = Resources.ShowBookmark.CustomResource7 + _MaxTextLength + Resources.ShowBookmark.CustomResource8;
                    return;
                }

                if (txt_Text.Text.Length > _MaxTextLength)
                {
                    this.lbl_ErrMesgText.Text = Resources.ShowBookmark.CustomResource9 + _MaxTextLength + Resources.ShowBookmark.CustomResource8;
                    return;
                }

                int id = SaveNewBookmark();
                // -2 means SaveNewBookmark already set its own message, so nothing is refreshed.
                if (id == -2)
                {
                    return;
                }

                if (id != -1)
                {
                    GetBookmarks();
                    BindRepeaterData();
                    ReloadDocument(id);
                }
                // In popup mode a successful save also closes the window; otherwise the panel
                // stays open.
                if (_controller.CommentLocation == COMMENT_LOCATION_POPUP && id != -1)
                {
                    CloseWindow();
                }
            }
            else
            {
                this.lbl_ErrMesgTitle.Text = Resources.ShowBookmark.CustomResource10;
            }
        }

        //*******************************************
        // This method handles events that fire when the
        // add new bookmark button is pressed
        //*******************************************
        protected void lnk_NewApply_Click(object sender, EventArgs e)
        {
            if (txt_Title.Text.Length != 0)
            {
                if (WebUtils.ValidateSpecialCharacter(txt_Text.Text, false))
                {
                    this.lbl_ErrMesgText.Text = HttpUtility.HtmlEncode(Resources.ShowBookmark.CustomResource6);
                    return;
                }
                if (txt_Title.Text.Length > _MaxTextLength)
                {
                    this.lbl_ErrMesgTitle.Text = Resources.ShowBookmark.CustomResource7 + _MaxTextLength + Resources.ShowBookmark.CustomResource8;
                    return;
                }
                if (txt_Text.Text.Length > _MaxTextLength)
                {
                    this.lbl_ErrMesgText.Text = Resources.ShowBookmark.CustomResource9 + _MaxTextLength + Resources.ShowBookmark.CustomResource8;
                    return;
                }

                int id = SaveNewBookmark();
                if (id == -2)
                {
                    return;
                }

                if (id != -1)
                {
                    GetBookmarks();
                    BindRepeaterData();
                    ReloadDocument(id);
                }
            }
            else
            {
                this.lbl_ErrMesgTitle.Text = Resources.ShowBookmark.CustomResource10;
            }
        }

        //*******************************************
        // This method handles events that fire when
        // the cancel button is pressed
        //*******************************************
        protected void lnk_NewCancel_Click(object sender, EventArgs e)
        {
            CloseWindow();
        }

        //*******************************************
        // This method handles events that fire when the
        // refresh button is pressed
        //*******************************************
        protected void lnk_Refresh_Click(object sender, System.EventArgs e)
        {
            // Reloads using the controller's current document id rather than the one in ViewState.
            ResetForm(_controller.DocumentId, _paragraphId);
        }

        //**********************************************************
        // This method configures the form elements 
        // before rendering
        //**********************************************************

        protected void ShowBookmark_PreRender(object sender, System.EventArgs e)
        {
            _unsupportedDoc = _controller.FileFormatDTO.FormatName.Equals("Default");

            if (lbl_ErrMesgTitle.Text == "" && lbl_ErrMesgText.Text == "")
            {
                // Bookmark tables!
                if (_paragraphId == null || _paragraphId.Equals("-1"))
                {
                    this.lit_OtherBookmarks.Text = Resources.ShowBookmark.CustomResource11;
                }
                else
                {
                    this.lit_OtherBookmarks.Text = Resources.ShowBookmark.CustomResource12;
                }


                DisplayParagraphInformation();


                // Next Bookmark
                if (_noMoreBookmarks)
                {
                    lbl_NavByBookmark.Text = Resources.ShowBookmark.CustomResource13;
                }
                else
                {
                    lbl_NavByBookmark.Text = Resources.ShowBookmark.CustomResource14;
                }


                if (_reloadDocument || _navigateDocument)
                {
                    // The document part is only looked up for formats with a document map.
                    if (_controller.FileFormatDTO.SupportsDocumentMap)
                    {
                        this._navigateToDocumentPart = _controller.DocumentMap.GetDocumentPart(_navigateToParagraphId);
                    }
                }


                // Recomputed because _paragraphId may have changed during the postback, for
                // example by navigation.
                _allowParagraphEdit = _bsMgr.AllowParagraphEdit(_loginContext, _controller.ReviewId, _controller.DocumentId, _paragraphId).AllowEdit;


                GetBookmarks();
                BindRepeaterData();
                _bookmarkMode = BookmarkMode.NEW;
                ClearBookmarkTab();


                string text;
                // For the listed text-like formats, and only when a single paragraph is targeted,
                // the title is seeded from the paragraph's own text; every other case uses the
                // title text.
                if (_paragraphId != "-1" && (_controller.FileFormatDTO.FormatName == "PowerPoint" || _controller.FileFormatDTO.FormatName == "PlainText" ||
                    _controller.FileFormatDTO.FormatName == "VHDLSource" || _controller.FileFormatDTO.FormatName == "XMLSource" || _controller.FileFormatDTO.FormatName == "Fortran"
                    || _controller.FileFormatDTO.FormatName == "Fortran90"))
                {
                    text = _bsMgr.GetParagraphText(_loginContext, _documentId, _paragraphId);
                }
                else
                {
                    text = _bsMgr.GetTitleText(_loginContext, _documentId, _paragraphId);
                }

                if (text == null)
                {
                    text = string.Empty;
                }
                text = text.Trim();

                // Example: an 80-character text gives its first 50 characters; an empty or null
                // text gives the trimmed default resource.
                if (text.Length == 0)
                    txt_Title.Text = Resources.ShowBookmark.CustomResource15.Trim();
                else if (text.Length <= 50)
                    txt_Title.Text = text;
                else
                    txt_Title.Text = text.Substring(0, 50);

                bool newMode = true;

                // The filter already limits the list to the current user, and the loop checks the
                // subject id again; the first match overwrites the prefilled title and stores its
                // object id in ViewState for the next save.
                if (this._allBookmarks.Length != 0)
                {
                    foreach (BookmarkDTO dto in this._allBookmarks)
                    {
                        if (dto.SubjectId == _loginContext.SubjectId)
                        {
                            newMode = false;
                            _bookmarkMode = BookmarkMode.EDIT;
                            txt_Title.Text = dto.Title;
                            txt_Text.Text = dto.BookmarkText;
                            chk_PublicView.Checked = (dto.PublicView == 1) ? true : false;
                            this._objectId = dto.ObjectId;
                            this.ViewState["objectId"] = this._objectId;
                            break;
                        }
                    }
                }
                // The panel shows for a new bookmark or after Edit; the popup close button appears
                // only in popup mode and only when the panel is hidden.
                pnl_Bookmark.Visible = _showPnlBookmark || newMode;
                if (_commentLocation == COMMENT_LOCATION_POPUP)
                    this.pnl_PopupCloseButton.Visible = !this.pnl_Bookmark.Visible;
                else
                    this.pnl_PopupCloseButton.Visible = false;


                this._show = newMode.ToString();
                // OK and Cancel appear only in popup mode for a supported format; the plain Cancel
                // depends on the Apply link's visibility.
                li_NewOk.Visible = this._controller.CommentLocation.Equals(COMMENT_LOCATION_POPUP) && !_unsupportedDoc;
                li_NewCancel.Visible = this._controller.CommentLocation.Equals(COMMENT_LOCATION_POPUP) && !_unsupportedDoc;
                li_Cancel.Visible = lnk_NewApply.Visible && (!this._controller.CommentLocation.Equals(COMMENT_LOCATION_POPUP) || this._unsupportedDoc);
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Handlers are wired before base.OnInit so they are attached for every later page event.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            rep_Bookmarks.ItemCommand += new RepeaterCommandEventHandler(rep_Bookmarks_ItemCommand);
            rep_Bookmarks.ItemDataBound += new RepeaterItemEventHandler(rep_Bookmarks_ItemDataBound);
            PreRender += ShowBookmark_PreRender;
        }
        #endregion
        #endregion

        protected void lnk_PrevBookmark_Click(object sender, System.EventArgs e)
        {
            NavigateByBookmark(false);
        }

        protected void lnk_NextBookmark_Click(object sender, System.EventArgs e)
        {
            NavigateByBookmark(true);
        }

        /// <summary>
        /// Null becomes "-1". The id is JavaScript-encoded before going inside a single-quoted
        /// script string, and the script's try/catch ignores a missing frame. In popup mode, or for
        /// an "UNKNOWN" format, it writes to the opener window's banner frame.
        /// </summary>
        private void recordNavigationByParagraphId(string ParagraphId)
        {
            recNavParagraphId = ParagraphId != null ? ParagraphId : "-1";
            string encodedParagraphId = HttpUtility.JavaScriptStringEncode(recNavParagraphId);
            string recNavScript;
            if (_controller.CommentLocation == COMMENT_LOCATION_POPUP || _controller.FileFormatDTO.FormatName.ToString() == "UNKNOWN")
                recNavScript = "<script>try{window.opener.getTopmostFrame('banner').document.forms['Form1'].elements['txtNavigator'].value='" + encodedParagraphId + "';}catch(e){}</script>";
            else
                recNavScript = "<script>try{getTopmostFrame('banner').document.forms['Form1'].elements['txtNavigator'].value='" + encodedParagraphId + "';}catch(e){}</script>";
            // The fixed key means a second registration in the same request with the same type and
            // key is ignored.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "clientScript", recNavScript);
        }

        private void NavigateByBookmark(bool forward)
        {
            // The list is refreshed first so navigation sees bookmarks added or removed in this
            // request.
            _controller.RefreshBookmarkList();

            if (_documentId != _controller.DocumentId)
            {
                // Display whole document.
                _documentId = _controller.DocumentId;
                _paragraphId = null;
            }

            // The controller decides the next or previous target from the current paragraph; a
            // null paragraph starts from the whole document.
            ReviewController.NavigationTarget target = _controller.NavigateByBookmark(_paragraphId, forward);

            this._navigateToParagraphId = target.ParagraphId;
            this._navigateToBookmarkId = target.BookmarkId;

            this._noMoreBookmarks = target.NoMoreBookmarks;
            // With no further bookmark the form is left as is, and PreRender shows the matching
            // label.
            if (!_noMoreBookmarks)
            {
                recordNavigationByParagraphId(_navigateToParagraphId);
                ResetForm(_controller.DocumentId, _navigateToParagraphId);
                this._navigateDocument = true;

                if (_navigateToParagraphId == "-1" && _allowEdit)
                {
                    // Whole document selected, Switch tab mode to edit
                    SetUrl("ShowEdit");
                }
            }
        }

        /// <summary>
        /// The ViewState copy is cleared too, so a following save does not carry a stale object id.
        /// </summary>
        protected void ClearBookmarkTab()
        {
            this._objectId = 0;
            this.ViewState["objectId"] = this._objectId;
            txt_Title.Text = "";
            txt_Text.Text = "";
            chk_PublicView.Checked = false;
        }

        /// <summary>
        /// Builds the paragraph label. Excel formats get a section id prefix cut to 16 characters
        /// plus "... " when longer, so a 20-character section id shows its first 16. "-1" shows an
        /// icon with the whole-document text.
        /// </summary>
        private void DisplayParagraphInformation()
        {
            
            // A null _paragraphId shows no paragraph label.
            if (this._paragraphId == null)
            {
                this.lit_paragraphId.Text = "";
                return;
            }
            if (this._paragraphId.ToString() != "-1")
            {
                if (_formatName == "MSExcel" || _formatName == "MSExcelXlsx" || _formatName == "MSExcelXlsm" ||
                _formatName == "MSExcelXltm" || _formatName == "MSExcelXltx" || _formatName == "MSExcelXlam" ||
                _formatName == "MSExcelXlsb" || _formatName == "MSExcelXlt")
                {
                    string sectionId = _controller.DocumentMap.GetSectionId(_paragraphId);
                    if (sectionId.Length > 16)
                    {
                        this.lit_paragraphId.Text = sectionId.Substring(0, 16) + "... " + _controller.FileFormatAdapter.FormatParagraphIdForDisplay(this._paragraphId.ToString(), false);
                    }
                    else
                    {
                        this.lit_paragraphId.Text = sectionId + " " + _controller.FileFormatAdapter.FormatParagraphIdForDisplay(this._paragraphId.ToString(), false);
                    }
                }
                else
                {
                    this.lit_paragraphId.Text = _controller.FileFormatAdapter.FormatParagraphIdForDisplay(this._paragraphId.ToString(), false);
                }
            }
            else
            {
                this.lit_paragraphId.Text = "<img border ='0' src='../Images/iconGObig.gif' style='vertical-align: middle'>" + Resources.ShowMarkup.CustomResource5;
            }
        }

        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            // Runs after PreRender, so the tablet buttons copy the final visibility of the regular
            // ones.
            ConfigureAdditionalButtonsForTablet();

            // Controller paragraph index is out of date! Possible error case
            if (this._paragraphId != null && this._paragraphId != "-1" && _controller.WordDocumentMap != null &&
                _controller.WordDocumentMap.FindParagraph(this._paragraphId) == null)
            {
                this.txt_Title.Enabled = false;
                this.txt_Text.Text = Resources.ShowBookmark.CustomResource19;
                this.txt_Text.CssClass = "errorlabel";
                this.txt_Text.ReadOnly = true;
                this.lnk_NewOk_Tablet.Visible = false;
                this.lnk_Cancel_Tablet.Visible = false;
                this.lnk_NewApply_Tablet.Visible = false;
                this.lnk_NewOk.Visible = false;
                this.lnk_Cancel.Visible = false;
                this.lnk_NewApply.Visible = false;
            }
        }

        /// <summary>
        /// Each tablet button or list item copies the visibility of its regular counterpart;
        /// without tablet mode the whole block is hidden.
        /// </summary>
        private void ConfigureAdditionalButtonsForTablet()
        {
            if (this._isTabletModeAllowed)
            {
                this.divTabletButtonLocation.Visible = true;
                this.lnk_NewOk_Tablet.Visible = this.lnk_NewOk.Visible;
                this.li_NewOk_Tablet.Visible = this.li_NewOk.Visible;
                this.lnk_NewCancel_Tablet.Visible = this.lnk_NewCancel.Visible;
                this.li_NewApply_Tablet.Visible = this.li_NewApply.Visible;
                this.lnk_NewApply_Tablet.Visible = this.lnk_NewApply.Visible;
                this.li_Cancel_Tablet.Visible = this.li_Cancel.Visible;
                this.lnk_Cancel_Tablet.Visible = this.lnk_Cancel.Visible;
            }
            else
            {
                this.divTabletButtonLocation.Visible = false;
            }
        }
    }
}
