/*
 * Drives the comment dialog for accepting or closing all comments, and also for reply, edit,
 * revise and withdraw. Initialize fills the reason, category, action and text controls from the
 * mode, the review controller and the back-end interface, and may load an extension control. The
 * Ok, Accept and Cancel handlers run their checks, then raise Click with a BUTTON_ code. Changing
 * the action list stores the accept/close-all mode on the controller and raises
 * SelectedIndexChanged. The host reads results through CommentText, ParagraphText, ChangeCategory
 * and CategoryText; ParagraphText needs an earlier Ok or Accept click to have captured the
 * paragraph fields.
 */
namespace Selnomex.Tara.TaraWeb.CommonControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Selnomex.Tara.TaraWeb.Code;
    using Selnomex.Tara.BSInterface;
    using Selnomex.Tara.BSInterface.DTOs;
    using static Selnomex.Tara.BSInterface.Configs;
    using Selnomex.Tara.Common;
    using Selnomex.Tara.Shared;
    using static Selnomex.Tara.BSInterface.ServerInfo;
    using Resources;


    /// <summary>
    /// Derives from TaraControlLoggedin, whose Owner page supplies the AppManager, the login
    /// context and the page-level category list used by Initialize.
    /// </summary>
    public class CommentSelectorAcceptCloseAll : TaraControlLoggedin
    {
        public bool _enabledApplyButton = true;
        public bool _applyChange = false;
        protected string _clientJavascript = string.Empty;

        // Raised when the specified button is clicked.
        public delegate void ClickEventHandler(CommentSelectorAcceptCloseAll sender, int e);

        /// <summary>
        /// Initialize compares a mode's integer value to BUTTON_OK, which is 0, the same value as
        /// REPLY, so this numbering affects which modes load the extension control.
        /// </summary>
        public enum CommentMode
        {
            REPLY = 0,
            ACCEPT = 1,
            REJECT = 2,
            WITHDRAW = 3,
            EDIT = 4,
            REVISE = 5,
            AUTHOREDIT = 6
        }

        /// <summary>
        /// Both are set by Initialize and used by ReloadReasonDropDown, so that method cannot run
        /// before Initialize.
        /// </summary>
        private BSInterface _bsMgr;
        private LoginContext _loginContext;

        /// <summary>
        /// Set by Initialize. It decides how CommentText is composed and which checks lnk_Ok_Click
        /// applies.
        /// </summary>
        public CommentMode _mode;

        /// <summary>
        /// Supplies the review id, the NBSP replacement entity, the paragraph editor height and the
        /// accept/close-all mode. Set by Initialize.
        /// </summary>
        protected ReviewController _controller;

        /// <summary>
        /// Set from Initialize's richtext argument. It picks which conversion path ParagraphText
        /// uses.
        /// </summary>
        protected bool _supportRichText;
        protected bool _supportNewTinyMCE;

        /// <summary>
        /// Codes passed to Click; the handlers here raise only OK, CANCEL and ACCEPT. SELECT_ACCEPT
        /// and SELECT_CLOSE go out through SelectedIndexChanged and CurrentAction.
        /// </summary>
        public const int BUTTON_OK = 0;
        public const int BUTTON_CANCEL = 1;
        public const int BUTTON_ACCEPT = 2;
        public const int BUTTON_EXPAND = 3;
        public const int BUTTON_SHRINK = 4;
        public const int BUTTON_DELETE_ATTACHMENT = 5;
        public const int SELECT_ACCEPT = 1;
        public const int SELECT_CLOSE = 2;

        /// <summary>
        /// The comment passed to Initialize. EDIT and REVISE modes, and the paragraph panel, read
        /// its members, so it must be non-null there.
        /// </summary>
        protected CommentDTO _comment;

        protected int _documentId;

        /// <summary>
        /// Loaded from the workgroup's commentWindowEdit entry. It stays null when there is no
        /// entry or the mode is REPLY, and lnk_Ok_Click calls its Validate only when it is set.
        /// </summary>
        public ITaraWebExtensionControlSet _commentWindowEdit;

        /// <summary>
        /// Copied from the text boxes at the start of lnk_Ok_Click and lnk_Accept_Click.
        /// ParagraphText reads these copies, so they are null before such a click.
        /// </summary>
        protected string _ParaHiddenText;
        protected string _ParagraphText;

        protected TaraWebExtensionEntryDTO _windowEditExtensionDTO;

        /// <summary>
        /// Key passed to getITaraWebExtensionControlSet to find the workgroup's extension entry for
        /// this window.
        /// </summary>
        protected const string CONTROL_SET_COMMENT_WINDOW_EDIT = "commentWindowEdit";


        #region Web_UI_Controls


        protected Label Label3;
        protected DropDownList cbo_Action;

		protected Literal lit_Title;
        protected Panel pnl_ShrinkButtons;
        protected LinkButton lnk_ShrinkEdit;
        protected LinkButton lnk_ExpandEdit;
        protected DropDownList cbo_Reason;
        protected Label lbl_ErrMesgComment2;
		protected TextBox txt_CommentText;
        protected Panel pnl_ParagraphText;
        protected Label Label1;
        protected Label lbl_ErrMesgPara2;
        protected TextBox txt_ParagraphText;

        protected PlaceHolder pnl_CommentCategory;
        protected CheckBox chkChangeCategory;
        protected DropDownList cbo_commentCategoryText;
        protected PlaceHolder plc_commentWindowEdit;
        protected TextBox txt_ParaHidden; 
        #endregion

        /// <summary>
        /// Runs on every Load, wired in InitializeComponent, passing the posted comment text to
        /// WebUtils.ValidateString.
        /// </summary>
        protected void CommentCtrl_Load(object sender, System.EventArgs e)
        {
            WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
        }

        public event ClickEventHandler Click;

        /// <summary>
        /// Raises Click with a BUTTON_ code; nothing happens when no handler is attached.
        /// </summary>
        protected virtual void OnClick(int e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        #region properties

        public string ClientSiteJavascript
        {
            get { return _clientJavascript; }
            set { _clientJavascript = value; }
        }

        public int AttachmentDocumentId
        {
            get { return _documentId; }
            set { _documentId = value; }
        }

        public CommentDTO EditedComment
        {
            get { return _comment; }
        }

        /// <summary>
        /// Returns the text to store. In ACCEPT/REJECT mode with the blank reason selected, an
        /// empty box gives the A or C status description minus " By #". With another reason
        /// selected, an empty box gives the reason value alone; otherwise it gives reason + ": " +
        /// text, e.g. reason Duplicate and text see 12 gives "Duplicate: see 12". The reason value
        /// is the HTML-encoded form set by ReloadReasonDropDown. Other modes return the box text.
        /// </summary>
        public string CommentText
        {
            get
            {
                if (_mode == CommentMode.ACCEPT || _mode == CommentMode.REJECT)
                {
                    // The blank reason item stores its value HTML-encoded, so the match must be
                    // against "&lt;Blank&gt;", not "<Blank>".
                    if (cbo_Reason.SelectedValue.Equals("&lt;Blank&gt;"))
                    {
                        if (Utils.StringIsEmpty(txt_CommentText.Text))
                        {
                            return _mode == CommentMode.ACCEPT ? StatusCodes.GetCommentStatusDescription("A").Replace(" By #", "") : StatusCodes.GetCommentStatusDescription("C").Replace(" By #", "");
                        }
                        else
                        {
                            // Each branch rewrites the text box itself, turning <br /> tags into
                            // CRLF, so reading this property changes the control's text.
                            if (txt_CommentText.Text.Contains("<br />"))
                            {
                                txt_CommentText.Text = txt_CommentText.Text.Replace("<br />", "\r\n");
                            }
                            return txt_CommentText.Text;
                        }
                    }
                    else
                    {
                        if (Utils.StringIsEmpty(txt_CommentText.Text))
                        {
                            return cbo_Reason.SelectedValue;
                        }
                        else
                        {
                            if (txt_CommentText.Text.Contains("<br />"))
                            {
                                txt_CommentText.Text = txt_CommentText.Text.Replace("<br />", "\r\n");
                            }
                            // An empty reason value adds no ": " separator, so the result is just
                            // the text.
                            return cbo_Reason.SelectedValue + (cbo_Reason.SelectedValue == "" ? "" : ": ") + txt_CommentText.Text;
                        }
                    }
                }
                else
                {
                    if (txt_CommentText.Text.Contains("<br />"))
                    {
                        txt_CommentText.Text = txt_CommentText.Text.Replace("<br />", "\r\n");
                    }
                    return txt_CommentText.Text;
                }
            }
        }

        public string ParagraphText
        {
            get
            {
                // In rich-text mode the hidden paragraph field is rebuilt into the visible box
                // before conversion, restoring &nbsp; entities that came back as the replacement
                // entity.
                if (_supportRichText)
                {
                    // spaces can come back from the server with the &nbsp; characters replaced with the currentNbspReplacement, 
                    // which can happen of if the paragraph launched on host, is longer that 300 characters, and launched of client no reverse is done, 
                    // but the txt_ParaHidden.Text in host extends to 300 chars, so no this function is called, leaving as if the user, replaced the &nbsp; characters 
                    // with the currentNbspReplacement characters. This function reverts well.

                    // So when no modification is done to the existent comments, if this function is not called, the &nbsp; will come right, 
                    // if the function is called when no modification is done, the &nbsp; also comes right
                    txt_ParagraphText.Text =
                        HtmlUtils.FixParagraphsStructure(_ParaHiddenText, _controller.CurrentNBSPReplacementEntity);

                    // Returns the rebuilt box content in TinyMCE format. It depends on
                    // _ParaHiddenText having been captured by a click handler earlier in the
                    // request.
                    return HtmlUtils.ConvertToTinyMCEFormat(txt_ParagraphText.Text);
                }
                else
                {
                    // Plain mode returns the value captured by lnk_Ok_Click or lnk_Accept_Click,
                    // not the live box content.
                    return _ParagraphText;
                }
            }
        }

        public bool ChangeCategory
        {
            get { return chkChangeCategory.Checked; }
        }

        /// <summary>
        /// Returns the selected item's value, which Initialize HTML-encodes, e.g. a category
        /// R&amp;D comes back as R&amp;amp;D.
        /// </summary>
        public string CategoryText
        {
            get { return cbo_commentCategoryText.SelectedValue; }
        }

        /// <summary>
        /// Indicates to the main script which status events requires an update 
        /// in the comment list
        /// </summary>
        public int CurrentAction
        {
            // Infers the action from the selected item's text: any text containing "Accept" gives
            // SELECT_ACCEPT, and every other text gives SELECT_CLOSE.
            get
            {
                CommentMode mode = cbo_Action.SelectedItem.Text.Contains("Accept") ? CommentMode.ACCEPT : CommentMode.REJECT;

                if (mode == CommentMode.ACCEPT)
                    return SELECT_ACCEPT;
                else if (mode == CommentMode.REJECT)
                    return SELECT_CLOSE;
                else return BUTTON_OK;

            }


        } 
        #endregion


        /// <summary>
        /// Sets the control up for one dialog. It stores the mode, comment, back-end and
        /// controller, so it must run before the properties, handlers or ReloadReasonDropDown are
        /// used. topPosition decides where focus goes for EDIT.
        /// </summary>
        public void Initialize(CommentMode mode, CommentDTO comment, bool richtext, LoginContext loginContext, BSInterface bsMgr, ReviewController controller, bool topPosition)
        {
            // Clears error messages left from an earlier round.
            lbl_ErrMesgComment2.Text = "";
            lbl_ErrMesgPara2.Text = "";

            _bsMgr = bsMgr;
            _loginContext = loginContext;
            _mode = mode;
            _supportRichText = richtext;
            _controller = controller;
            _comment = comment;
            // The lookup may return null when the workgroup has no commentWindowEdit entry; the
            // extension control is then skipped.
            _windowEditExtensionDTO = Owner.AppManager.getITaraWebExtensionControlSet(Owner.LoginContext, _controller.ReviewDTO.WorkgroupId, CONTROL_SET_COMMENT_WINDOW_EDIT);
            // BUTTON_OK is 0, the value of REPLY, so the extension loads for every mode except
            // REPLY.
            if ((int)mode != BUTTON_OK)
            {
                if (_windowEditExtensionDTO != null)
                {
                    _commentWindowEdit = (ITaraWebExtensionControlSet)LoadControl(_windowEditExtensionDTO.path.ToString());
                    plc_commentWindowEdit.Controls.Add((Control)_commentWindowEdit);
                    _commentWindowEdit.Initialize(Owner.AppManager, controller, Owner, _windowEditExtensionDTO.controlElement, mode.ToString(), comment);
                    _commentWindowEdit.Visible = true;
                }
            }

            // Hidden by default; the mode branches below show it again where needed.
            pnl_CommentCategory.Visible = false;
            string[] commentCategories = _bsMgr.GetCommentCategory(Owner.LoginContext, _controller.ReviewId);
            if (commentCategories.Length > 0)
            {
                cbo_commentCategoryText.DataSource = commentCategories;
                cbo_commentCategoryText.DataBind();
                // Applies the checkbox state so the category list is enabled only while its
                // checkbox is ticked.
                chkChangeCategory_CheckedChanged(this, EventArgs.Empty);
                // Re-encodes each bound value while leaving the text raw. Values then match the
                // encoded forms selected below, and CategoryText returns encoded text.
                foreach (ListItem item in cbo_commentCategoryText.Items)
                {
                    int index = cbo_commentCategoryText.Items.IndexOf(item);
                    cbo_commentCategoryText.Items[index].Value = HttpUtility.HtmlEncode(item.Value);
                }

                // With mandatory categorization a blank choice has to exist. If the categories
                // contain none, a <Blank> item with an encoded value is put first; otherwise the
                // existing blank category is selected by its encoded value.
                if (_controller.ShowMandatoryCategorization)
                {
                    string blankCategory = SharedUtils.GetBlankCategory(commentCategories);
                    if (string.IsNullOrEmpty(blankCategory))
                    {
                        ListItem newBlankitem = new ListItem("<Blank>", "&lt;Blank&gt;");
                        cbo_commentCategoryText.Items.Insert(0, newBlankitem);
                    }
                    else
                    {
                        string encodedBlankCategory = HttpUtility.HtmlEncode(blankCategory);
                        cbo_commentCategoryText.SelectedValue = encodedBlankCategory;
                    }
                }
                else
                {
                    // Without mandatory categorization the first category is the default choice.
                    cbo_commentCategoryText.SelectedValue = commentCategories[0];
                }

                // The owner page's own category list. Its selection is copied when the comment's
                // category is the empty string.
                DropDownList documentCommentCategory = (DropDownList)Owner.FindControl("cbo_CommentCategoryText");
                // An empty category takes the page selection, a null category picks <Blank> when
                // that item is listed, and any other value is selected directly. With no comment,
                // the empty value is selected.
                if (comment != null && comment.CategoryText == "")
                {
                    cbo_commentCategoryText.SelectedValue = documentCommentCategory.SelectedValue.ToString();
                }
                else if (comment != null && comment.CategoryText == null)
                {
                    if (cbo_commentCategoryText.Items.FindByText("<Blank>") != null)
                        cbo_commentCategoryText.SelectedValue = "&lt;Blank&gt;";
                }
                else
                {
                    cbo_commentCategoryText.SelectedValue = comment != null ? comment.CategoryText : "";
                }
            }

            if (_mode == CommentMode.ACCEPT || _mode == CommentMode.REJECT)
            {
                ReloadReasonDropDown(_mode);
            }
            else
            {
                cbo_Reason.Visible = false;
            }

            // REPLY keeps the defaults: an empty box, a hidden category panel and a hidden reason
            // list.
            if (_mode == CommentMode.REPLY)
            {
            }
            else if (_mode == CommentMode.EDIT)
            {
                // The category panel is shown only for a top-level comment, one with
                // ParentCommentId 0.
                if (comment.ParentCommentId == 0)
                {
                    pnl_CommentCategory.Visible = true;
                }
                // Stored text uses <br /> breaks, which are turned into CRLF for the text box; a
                // null text stays null.
                if(comment.CommentText != null)
                {
                    txt_CommentText.Text = comment.CommentText.Replace("<br />", "\r\n");
                }
                else
                {
                    txt_CommentText.Text = comment.CommentText;
                }
                
            }
            else if (_mode == CommentMode.REVISE)
            {
                if (comment.ParentCommentId == 0)
                {
                    pnl_CommentCategory.Visible = true;
                }
                txt_CommentText.Text = "";
            }
            else
            {
                // ACCEPT and REJECT start with an empty box and a visible category panel. WITHDRAW
                // prefills the W status description without " By #". AUTHOREDIT matches none of
                // these branches and changes nothing.
                if (_mode == CommentMode.ACCEPT)
                {
                    pnl_CommentCategory.Visible = true;
                    txt_CommentText.Text = "";
                }
                else if (_mode == CommentMode.REJECT)
                {
                    pnl_CommentCategory.Visible = true;
                    txt_CommentText.Text = "";
                }

                if (_mode == CommentMode.WITHDRAW)
                {
                    pnl_CommentCategory.Visible = false;
                    txt_CommentText.Text = StatusCodes.GetCommentStatusDescription("W").Replace(" By #", "");
                }
            }

            // The action list comes from AppManager.AcceptCloseAll. REJECT preselects the second
            // item and every other mode the first, so REJECT relies on the list's order.
            cbo_Action.DataSource = Owner.AppManager.AcceptCloseAll;
            cbo_Action.DataBind();
            if (_mode == CommentMode.REJECT)
            {
                cbo_Action.SelectedIndex = 1;
            }
            else
            {
                cbo_Action.SelectedIndex = 0;
            }

            // Paragraph editing is offered only for EDIT of a top-level paragraph comment (type
            // "P"), or for REVISE.
            pnl_ParagraphText.Visible = (mode == CommentMode.EDIT && comment.CommentType.Equals("P") && comment.ParentCommentId == 0) || mode == CommentMode.REVISE;
            if (pnl_ParagraphText.Visible)
            {
                // Converts nbsp entities using the controller's replacement entity, for display in
                // the editor.
                txt_ParagraphText.Text = HtmlUtils.TinyMCENbspConversion(comment.ParagraphText,
                _controller.CurrentNBSPReplacementEntity, false);
            }

            // When the panel is shown, the comment's own category overrides the selection made
            // above. With a null category, the <Blank> item's value is reset to its encoded form.
            if (pnl_CommentCategory.Visible)
            {
                if (comment != null && comment.CategoryText != null)
                    cbo_commentCategoryText.SelectedValue = comment.CategoryText;
                else
                {
                    if (cbo_commentCategoryText.Items.FindByText("<Blank>") != null)
                        cbo_commentCategoryText.Items.FindByText("<Blank>").Value = "&lt;Blank&gt;";
                }
            }

            // If no comment category defined, don't display category in Comment/Accept/Reject Window
            if (commentCategories.Length == 0)
            {
                pnl_CommentCategory.Visible = false;
            }
            // Focus goes to the comment box for ACCEPT, REJECT, WITHDRAW, REVISE and REPLY, or
            // whenever topPosition is false. Only EDIT at the top position focuses the paragraph
            // box, and AUTHOREDIT at the top position gets no focus.
            if((_mode == CommentSelectorAcceptCloseAll.CommentMode.ACCEPT || _mode == CommentSelectorAcceptCloseAll.CommentMode.REJECT || _mode == CommentMode.WITHDRAW || _mode == CommentMode.REVISE || mode == CommentMode.REPLY) || !topPosition)
            {
                txt_CommentText.Focus();
            }
            else if (_mode == CommentMode.EDIT)
            {
                txt_ParagraphText.Focus();
            }
        }

        #region Web_Form_Designer_generated_code

        protected override void OnInit(EventArgs e)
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
            this.Load += new System.EventHandler(this.CommentCtrl_Load);
        }
        #endregion

        /// <summary>
        /// Ok handler. It captures both paragraph fields first, so ParagraphText reads what was
        /// posted in this request even if a check below fails.
        /// </summary>
        protected void lnk_Ok_Click(object sender, EventArgs e)
        {


            _ParagraphText = txt_ParagraphText.Text;
            _ParaHiddenText = txt_ParaHidden.Text;

            // A non-null validation message from the extension is shown HTML-encoded and stops the
            // click.
            if (_commentWindowEdit != null)
            {
                string msg = _commentWindowEdit.Validate();
                if (msg != null)
                {
                    this.lbl_ErrMesgComment2.Text = HttpUtility.HtmlEncode(msg);
                    return;
                }
            }
            // AUTHOREDIT skips every check below and raises BUTTON_OK directly.
            if (_mode != CommentMode.AUTHOREDIT)
            {
                // The checks run in order and stop at the first failure, which sets an error label
                // and raises no event. An empty comment on an EDIT without the paragraph panel is
                // refused, and the original text is restored.
                if (!pnl_ParagraphText.Visible && _mode == CommentMode.EDIT && txt_CommentText.Text.Trim() == "")
                {
                    lbl_ErrMesgComment2.Text = ShowMarkup.CtrlCustomResource9;
                    txt_CommentText.Text = _comment.CommentText;
                } 
                else if (WebUtils.ValidateSpecialCharacter(this.txt_ParagraphText.Text, _supportRichText))
                {
                    lbl_ErrMesgComment2.Text = HttpUtility.HtmlEncode(ShowMarkup.CtrlCustomResource10);
                }
                else if (this.txt_CommentText.Text.Length > Owner.AppManager.maxTextLength)
                {
                    lbl_ErrMesgComment2.Text = ShowMarkup.CtrlCustomResource11 + Owner.AppManager.maxTextLength + ShowMarkup.CtrlCustomResource12;
                }
                else
                {
                    // Paragraph length is checked only while the panel is shown, e.g. with
                    // maxTextLength 4000 a 4001-character paragraph is refused.
                    if (this.pnl_ParagraphText.Visible && this.txt_ParagraphText.Text.Length > Owner.AppManager.maxTextLength)
                    {
                        lbl_ErrMesgPara2.Text = ShowMarkup.CtrlCustomResource13 + Owner.AppManager.maxTextLength + ShowMarkup.CtrlCustomResource12;
                    }
                    else
                    {
                        WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
                        // Reached only after every check has passed.
                        OnClick(BUTTON_OK);
                    }
                }
            }
            else
            {
                OnClick(BUTTON_OK);
            }
            
        }

        /// <summary>
        /// Cancel raises BUTTON_CANCEL without length or character checks.
        /// </summary>
        protected void lnk_Cancel_Click(object sender, EventArgs e)
        {
            WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
            OnClick(BUTTON_CANCEL);
        }

        /// <summary>
        /// Runs the same comment and paragraph length checks as Ok, but skips the extension,
        /// empty-text and special-character checks, then raises BUTTON_ACCEPT.
        /// </summary>
        protected void lnk_Accept_Click(object sender, EventArgs e)
        {
            _ParagraphText = txt_ParagraphText.Text;
            _ParaHiddenText = txt_ParaHidden.Text;
            if (this.txt_CommentText.Text.Length > Owner.AppManager.maxTextLength)
            {
                lbl_ErrMesgComment2.Text = ShowMarkup.CtrlCustomResource11 + Owner.AppManager.maxTextLength + ShowMarkup.CtrlCustomResource12;
            }
            else
            {
                if (this.pnl_ParagraphText.Visible && this.txt_ParagraphText.Text.Length > Owner.AppManager.maxTextLength)
                {
                    lbl_ErrMesgPara2.Text = ShowMarkup.CtrlCustomResource13 + Owner.AppManager.maxTextLength + ShowMarkup.CtrlCustomResource12;
                }
                else
                {
                    WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
                    OnClick(BUTTON_ACCEPT);
                }
            }
        }

        protected void lnk_ExpandEdit_Click(object sender, EventArgs e)
        {
            // Grows the paragraph editor height stored on the controller by 8. The shrink handler
            // subtracts 8, and neither handler bounds the value.
            _controller.ParagraphTextHeight += 8;
        }

        protected void lnk_ShrinkEdit_Click(object sender, EventArgs e)
        {
            _controller.ParagraphTextHeight -= 8;
        }

        // Raised when the selected action changes.
        public delegate void SelectedIndexChangedHandler(CommentSelectorAcceptCloseAll sender, int e);

        public event SelectedIndexChangedHandler SelectedIndexChanged;

        /// <summary>
        /// Raises SelectedIndexChanged.
        /// </summary>
        /// <param name="e" ></param>
        /// Its value could be:
        ///     SELECT_ACCEPT
        /// or
        ///     SELECT_CLOSE
        protected virtual void OnSelectedIndexChanged(int e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        /// <summary>
        /// Uses the same text test as CurrentAction. It stores ACCEPTALL or CLOSEALL on the
        /// controller before raising SelectedIndexChanged, so handlers already see the new mode.
        /// </summary>
        protected void cbo_Action_SelectedIndexChanged(object sender, EventArgs e)
        {
            CommentMode mode = cbo_Action.SelectedItem.Text.Contains("Accept") ? CommentMode.ACCEPT : CommentMode.REJECT;

            if (mode == CommentMode.ACCEPT)
            {
                _controller.CurrentAcceptCloseAllMode = ReviewController.ModeAcceptCloseAll.ACCEPTALL;
                OnSelectedIndexChanged(SELECT_ACCEPT);
            }
            else if (mode == CommentMode.REJECT)
            {
                _controller.CurrentAcceptCloseAllMode = ReviewController.ModeAcceptCloseAll.CLOSEALL;
                OnSelectedIndexChanged(SELECT_CLOSE);
            }
        }

        /// <summary>
        /// Method to reload the Reason dropdown in the accept or close window depensing on the action selected in the Action Dropdown
        /// </summary>
        /// <param name="mode"></param>

        public void ReloadReasonDropDown(CommentMode mode)
        {
            // Clears the list first so repeated calls, such as after the action changes, don't add
            // duplicates. Modes other than ACCEPT and REJECT leave the list empty and its
            // visibility unchanged.
            cbo_Reason.Items.Clear();
            if (mode == CommentMode.ACCEPT)
            {
                string[] acceptReasons = _bsMgr.GetAcceptCommentReasons(_loginContext, _controller.ReviewId);
                // The review's default reason for code A, preselected below.
                string reason = _bsMgr.ReviewDefaultReason(_loginContext, ReasonCode.A.ToString(), _controller.ReviewId);
                foreach (string element in acceptReasons)
                {
                    // The item text is the decoded reason and the value is the encoded form, which
                    // CommentText returns.
                    ListItem li = new ListItem(HttpUtility.HtmlDecode(element), HttpUtility.HtmlEncode(element));
                    cbo_Reason.Items.Add(li);
                }
                // An empty reason set hides the list.
                if (cbo_Reason.Items.Count == 0) cbo_Reason.Visible = false;
                else
                {
                    cbo_Reason.Visible = true;
                    foreach (ListItem li in cbo_Reason.Items)
                    {
                        // Selects the first item whose text matches the default reason. With no
                        // match, the DropDownList falls back to its first item.
                        if (StringUtils.EqualsForInvariantCulture(li.Text, reason, true, true, false))
                        {
                            cbo_Reason.Items.FindByText(li.Text).Selected = true;
                            break;
                        }
                    }
                }
            }
            else if (mode == CommentMode.REJECT)
            {
                // Same as the accept branch, using the close reasons and default code C.
                string[] rejectReasons = _bsMgr.GetCloseCommentReasons(_loginContext, _controller.ReviewId);
                string reason = _bsMgr.ReviewDefaultReason(_loginContext, ReasonCode.C.ToString(), _controller.ReviewId);
                foreach (string element in rejectReasons)
                {
                    ListItem li = new ListItem(HttpUtility.HtmlDecode(element), HttpUtility.HtmlEncode(element));
                    cbo_Reason.Items.Add(li);
                }
                if (cbo_Reason.Items.Count == 0) cbo_Reason.Visible = false;
                else
                {
                    cbo_Reason.Visible = true;
                    foreach (ListItem li in cbo_Reason.Items)
                    {
                        if (StringUtils.EqualsForInvariantCulture(li.Text, reason, true, true, false))
                        {
                            cbo_Reason.Items.FindByText(li.Text).Selected = true;
                            break;
                        }

                    }
                }
            }
        }

        protected void chkChangeCategory_CheckedChanged(object sender, EventArgs e)
        {
            // The category list is editable only while the checkbox is ticked.
            cbo_commentCategoryText.Enabled = chkChangeCategory.Checked;
        }
    }
}
