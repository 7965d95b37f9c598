/*
 * Provides the dialog for editing a review comment in one of several modes: reply, edit, revise,
 * accept, reject, withdraw or author edit. Initialize stores the services, mode, comment and
 * controller. It then sets which attachment, category, reason and paragraph panels are shown,
 * fills the drop-downs and pre-fills the text boxes. PreRender and the public getters dereference
 * _controller and _comment, so Initialize has to run before them. The OK, Accept, Cancel and
 * delete-attachment handlers validate input and report through the Click event with a BUTTON_
 * code. The host then reads CommentText, ParagraphText, CategoryText and the Original* hidden
 * values. The paragraph box height lives on the shared ReviewController, which the expand and
 * shrink links change in steps of 8 rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;
using Resources;

namespace Selnomex.Tara.TaraWeb.Review
{
	public class CommentCtrl : TaraControlLoggedin
	{
		private BSInterface.BSInterface _bsMgr;
		private LoginContext _loginContext;
		/// <summary>
		/// Stays REPLY until Initialize overwrites it with the requested mode.
		/// </summary>
		public CommentMode _mode=CommentCtrl.CommentMode.REPLY;
		protected ReviewController _controller;
		/// <summary>
		/// AUTHOREDIT and MERGE have no title branch of their own in Initialize and fall into its
		/// final else, which sets the generic title. AUTHOREDIT also hides the comment, reason and
		/// attachment rows and bypasses OK validation.
		/// </summary>
		public enum CommentMode {REPLY,ACCEPT,REJECT,WITHDRAW,EDIT,REVISE,AUTHOREDIT,MERGE};
        /// <summary>
        /// The int argument is one of the BUTTON_ constants below, telling the subscriber which
        /// link was clicked.
        /// </summary>
        public delegate void ClickEventHandler(CommentCtrl sender, int e);
        public event ClickEventHandler Click;
        protected bool _supportRichText;
        protected bool _supportNewTinyMCE;
        /// <summary>
        /// Read inside Initialize to decide whether lnk_Accept is visible, so it only has an effect
        /// when set before that call.
        /// </summary>
        public bool _enabledApplyButton = true;
        /// <summary>
        /// When true, PreRender keeps the posted edit or revise texts on a postback instead of
        /// reloading them from _comment.
        /// </summary>
        public bool _applyChange = false;
        /// <summary>
        /// If non-blank when Initialize runs, this script becomes the onclick of the Accept, Cancel
        /// and OK links, replacing any onclick they had.
        /// </summary>
        protected string _clientJavascript = string.Empty;
        /// <summary>
        /// Extension control loaded by Initialize; when non-null, lnk_Ok_Click asks it to validate
        /// and stops on any non-null message.
        /// </summary>
        public ITaraWebExtensionControlSet _commentWindowEdit = null;

        /// <summary>
        /// Wires the Load and PreRender handlers through InitializeComponent before the base class
        /// runs its own init.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
			base.OnInit(e);
            
        }
        /// <summary>
        /// Load runs before postback click events, so this check sees the posted comment text
        /// before any OK, Accept or Cancel handler does.
        /// </summary>
        protected void CommentCtrl_Load(object sender, EventArgs e)
        {
            WebUtils.ValidateString(this.txt_CommentText.Text, "Comment Text");
        }


	    protected void CommentCtrl_PreRender(object sender, EventArgs e)
	    {
            // Recomputed on each prerender from the document's server version: true when
            // CompareVersionStrings ranks it at or above 4.2.0.
            if (Common.Utils.CompareVersionStrings(_controller.DocumentDTO.ServerVersion.ToString(),"4.2.0") >= 0)
            {
                _supportNewTinyMCE = true;
            }
            else _supportNewTinyMCE = false;

		    // A stored height of 0 means none has been recorded yet, so the markup's Rows value
		    // seeds the controller. Otherwise the stored height is applied, so expand and shrink
		    // clicks persist. Example: Rows 8 gives a stored height of 8; one expand click makes
		    // it 16, and the next prerender sets Rows to 16.
		    if (_controller.ParagraphTextHeight == 0)
		    {
		        _controller.ParagraphTextHeight = txt_ParagraphText.Rows;
		    }
		    else
		    {
                txt_ParagraphText.Rows = _controller.ParagraphTextHeight;                
		    }

            // Prerender runs after the click handlers, so they have already read the posted text.
            // On a later EDIT or REVISE postback without _applyChange, both boxes are reset from
            // _comment and the originals are re-captured.
            if (this.IsPostBack && !this._applyChange && (this._mode.Equals(CommentMode.EDIT) || this._mode.Equals(CommentMode.REVISE)))
            {
                this.txt_ParagraphText.Text = HtmlUtils.TinyMCENbspConversion(_comment.ParagraphText, _controller.CurrentNBSPReplacementEntity, false);
                // The original is captured after the nbsp conversion, so the duplicate-image check
                // in the click handlers compares text in the same form.
                this.txt_ParagraphTextOriginal.Value = this.txt_ParagraphText.Text;
                
                // When a top-level comment (parent id 0) is not allowed, or a reply is not
                // allowed, the box becomes read-only and shows the reason. The OK and Accept
                // handlers clear that read-only text before validating, so it is never submitted.
                if (_comment.ParentCommentId == 0 && !_controller.AllowComments)
                {
                    this.txt_CommentText.ReadOnly = true;
                    this.txt_CommentText.Text = Resources.ShowMarkup.CustomResource18 + _controller.DisallowCommentsReason;
                    this.txt_CommentText.CssClass = "errorlabel";
                }
                else if (_comment.ParentCommentId > 0 && !_controller.AllowReplies)
                {
                    this.txt_CommentText.ReadOnly = true;
                    this.txt_CommentText.Text = Resources.ShowMarkup.CustomResource18 + _controller.DisallowCommentsReason;
                    this.txt_CommentText.CssClass = "errorlabel";
                }
                else if (_mode.Equals(CommentMode.REVISE) && _comment.CommentText!=null && _comment.CommentText.Trim() != "")
                {
                    this.txt_CommentText.Text = string.Format(this.GetLocalResourceObject("msgRevisedPrefilledMessage").ToString(), 
                                                   _comment.SubjectDTO.FullName, Owner.AppManager.FormatDateForDisplay(Owner.LoginContext, _comment.UpdateDate, true));
                }
                else
                    this.txt_CommentText.Text = this._comment.CommentText;
                // Recorded after every branch, so OriginalCommentText holds whatever was
                // displayed, including the read-only reason or the prefilled message.
                this.txt_CommentTextOriginal.Value = this.txt_CommentText.Text;
                this.txt_CategoryTextOriginal.Value = this.cbo_commentCategoryText.SelectedValue;
                this._applyChange = false;
            }

	        // The shrink link shows only above 8 rows; for example, at 16 rows it shows, and one
	        // shrink back to 8 hides it.
	        lnk_ShrinkEdit.Visible = _controller.ParagraphTextHeight > 8;

            // The cast assumes the hosting page derives from TaraPage; users with the CMP_SIMPLIFY
            // permission lose the second attach link.
            TaraPage taraPage = (TaraPage)this.Page;
            if (taraPage.LoginContext.UserTypeRuntimePermission.CMP_SIMPLIFY)
            {
                if(lnk_AttachFile2!=null)
                {
                    lnk_AttachFile2.Visible = false;
                }

            }
	    }

        protected virtual void OnClick(int e)
        {
            // With no subscriber, a click passes validation but nothing further happens.
            if (Click != null) Click(this, e);
        }
        
        /// <summary>
        /// Must be set before Initialize, which copies it into the button onclick attributes.
        /// </summary>
        public string ClientSiteJavascript
        {
            get { return _clientJavascript; }
            set { _clientJavascript = value; }
        }

	    /// <summary>
	    /// Set by Initialize when an existing attachment is shown, and settable by the host.
	    /// </summary>
	    public int AttachmentDocumentId
	    {
            get { return _documentId; }
            set {_documentId = value; }
	    }

	    /// <summary>
	    /// Returns the DTO given to Initialize, or null before that call.
	    /// </summary>
	    public CommentDTO EditedComment
		{
            get { return _comment; }
		}
        /// <summary>
        /// Reading this property has a side effect: any "&lt;br /&gt;" in the comment box is
        /// replaced by CRLF in the box itself before the text is returned.
        /// </summary>
        public string CommentText
        {
            get
            {
                // Accept and reject combine the selected reason with the typed text.
                if (_mode.Equals(CommentCtrl.CommentMode.ACCEPT) || _mode.Equals(CommentCtrl.CommentMode.REJECT))
                {
                    // "<Blank>" is the placeholder reason; with an empty box the result is the
                    // status description for A (accept) or C (close), with " By #" removed.
                    if (cbo_Reason.SelectedValue.Equals("<Blank>"))
                    {
                        if (Utils.StringIsEmpty(txt_CommentText.Text))
                            return _mode.Equals(CommentMode.ACCEPT) ? StatusCodes.GetCommentStatusDescription("A").Replace(" By #", "") : StatusCodes.GetCommentStatusDescription("C").Replace(" By #", "");
                        else
                        {
                            if(txt_CommentText.Text.Contains("<br />"))
                            {
                                txt_CommentText.Text = txt_CommentText.Text.Replace("<br />","\r\n");
                            }
                            return txt_CommentText.Text;
                        }
                            
                    }
                    else
                    {
                        // With a real reason and an empty box, the reason alone is returned.
                        if (Utils.StringIsEmpty(txt_CommentText.Text))
                            return cbo_Reason.SelectedValue;
                        else
                        {
                            if (txt_CommentText.Text.Contains("<br />"))
                            {
                                txt_CommentText.Text = txt_CommentText.Text.Replace("<br />", "\r\n");
                            }
                            // Example: reason "Fixed" and text "see p2" give "Fixed: see p2"; an
                            // empty reason value drops the ": ".
                            return cbo_Reason.SelectedValue + (cbo_Reason.SelectedValue == "" ? "" : ": ") + txt_CommentText.Text;
                        }
                    }
                }
                else
                {
                    // For REVISE while comments are disallowed, the prefilled revision message is
                    // returned whatever the box holds.
                    if (!_controller.AllowComments && _mode.Equals(CommentMode.REVISE) && _comment.CommentText != null && _comment.CommentText.Trim() != "")
                    {
                        return string.Format(this.GetLocalResourceObject("msgRevisedPrefilledMessage").ToString(),
                                                       _comment.SubjectDTO.FullName, Owner.AppManager.FormatDateForDisplay(Owner.LoginContext, _comment.UpdateDate, true));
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
        }

        /// <summary>
        /// Hidden field filled in PreRender, so after a postback it carries the value rendered on
        /// the previous response.
        /// </summary>
        public string OriginalCommentText
        {
            get 
            {
                return txt_CommentTextOriginal.Value;
            }
        }

        public string OriginalCategoryText
        {
            get { return txt_CategoryTextOriginal.Value; }
        }

        /// <summary>
        /// _ParagraphText and _ParaHiddenText are filled only by the OK and Accept handlers, so
        /// read this after a click. In rich-text mode it rewrites the text box from the hidden
        /// field and returns that fixed text, converted.
        /// </summary>
        public string ParagraphText
        {
            get 
            {
                if (_supportRichText)
                {
                    //Fixes missing empty '<p>' tags during the onblur javascript activity to capture content from client
                    txt_ParagraphText.Text = HtmlUtils.FixParagraphsStructure(this._ParaHiddenText, _controller.CurrentNBSPReplacementEntity);

                    // Both the box and the returned value come from the hidden field, so in
                    // rich-text mode text present only in txt_ParagraphText is replaced.
                    return HtmlUtils.ConvertToTinyMCEFormat(txt_ParagraphText.Text);
                }
                else
                    return _ParagraphText;
            }
        }

        public string OriginalParagraphText
        {
            get
            {
                return txt_ParagraphTextOriginal.Value;
            }
        }

        /// <summary>
        /// May be the "&lt;Blank&gt;" placeholder that Initialize inserts when categorization is
        /// mandatory.
        /// </summary>
        public string CategoryText
        {
            get 
            {
                return cbo_commentCategoryText.SelectedValue;
            }
        }

        #region Doc Editor Params
        // Doc Editor Params / Form variable
        protected CommentDTO _comment;
        /// <summary>
        /// Set only when Initialize shows an existing attachment or through AttachmentDocumentId.
        /// </summary>
        protected int _documentId;
        //Client-rendered text values
        protected string _ParaHiddenText;
        /// <summary>
        /// Plain snapshot of the paragraph box, taken in the OK and Accept handlers and returned by
        /// ParagraphText when rich text is off.
        /// </summary>
        protected string _ParagraphText;
        /// <summary>
        /// Extension configuration looked up in Initialize; when it is null, no extension control
        /// is loaded.
        /// </summary>
        protected TaraWebExtensionEntryDTO _windowEditExtensionDTO;
        /// <summary>
        /// Key under which the workgroup's comment-window extension control set is looked up.
        /// </summary>
        protected const string CONTROL_SET_COMMENT_WINDOW_EDIT = "commentWindowEdit";

        #endregion

        #region Web Form Designer generated code

        #region Doc Editor Controls


        // Doc Editor controls
        protected System.Web.UI.HtmlControls.HtmlTableRow tr_attachment;
        protected System.Web.UI.WebControls.Literal lit_Title;
        protected System.Web.UI.WebControls.HyperLink lnk_AttachFile2;
        protected System.Web.UI.WebControls.Panel pnl_Attachment;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.HyperLink fileLink;
        protected System.Web.UI.WebControls.LinkButton lnk_DeleteAttachment;
        protected System.Web.UI.WebControls.FileUpload fil_UploadAttachment2;
        protected System.Web.UI.WebControls.Label lbl_ErrMesgComment2;
        protected System.Web.UI.HtmlControls.HtmlTableRow tr_reason;
        protected System.Web.UI.WebControls.DropDownList cbo_Reason;
        protected System.Web.UI.WebControls.TextBox txt_CommentText;
        protected System.Web.UI.HtmlControls.HtmlTableRow tr_comment;
        protected System.Web.UI.WebControls.Literal lit_ChangeTitle;
        protected System.Web.UI.WebControls.Label lbl_ErrMesgPara2;
        protected System.Web.UI.WebControls.Panel pnl_ShrinkButtons;
		protected System.Web.UI.WebControls.LinkButton lnk_ShrinkEdit;
		protected System.Web.UI.WebControls.LinkButton lnk_ExpandEdit;
        protected System.Web.UI.WebControls.Panel pnl_ParagraphText;
        protected System.Web.UI.WebControls.TextBox txt_ParagraphText;
        protected System.Web.UI.WebControls.PlaceHolder plc_commentWindowEdit;
        protected System.Web.UI.WebControls.PlaceHolder pnl_CommentCategory;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList cbo_commentCategoryText;
        protected System.Web.UI.HtmlControls.HtmlGenericControl pnl_Accept;
        protected System.Web.UI.WebControls.LinkButton lnk_Accept;
        protected System.Web.UI.WebControls.LinkButton lnk_Ok;
        protected System.Web.UI.WebControls.LinkButton lnk_Cancel;
		protected System.Web.UI.WebControls.TextBox txt_ParaHidden;
        protected System.Web.UI.WebControls.HiddenField txt_CommentTextOriginal;
        protected System.Web.UI.WebControls.HiddenField txt_ParagraphTextOriginal;

        protected System.Web.UI.WebControls.HiddenField txt_CategoryTextOriginal;
        #endregion

        // Button that indicate the equivalent of 'OK' button on the
        // modal dialog box. Please see modal box JS (where this value is set)
        // for descriptions of these button ids.
        public const int BUTTON_OK = 0;
        public const int BUTTON_CANCEL = 1;
        public const int BUTTON_ACCEPT = 2;
		public const int BUTTON_EXPAND = 3;     // NOTE: 'Expand/Shrink' buttons are
		public const int BUTTON_SHRINK = 4;     //	only 'replicated' here from TaraEditor Control
		/// <summary>
		/// Raised by lnk_DeleteAttachment_Click before it swaps the panel back to the upload
		/// controls.
		/// </summary>
		public const int BUTTON_DELETE_ATTACHMENT = 5;

        private void InitializeComponent()
        {
            this.Load += new EventHandler(CommentCtrl_Load);
            this.PreRender += new EventHandler(CommentCtrl_PreRender);
        }

		/// <summary>
		/// Initialize Edit Drop-downs, etc.
		/// </summary>
        public void Initialize(CommentMode mode, CommentDTO comment, bool richtext, LoginContext loginContext,
                                BSInterface.BSInterface bsMgr, ReviewController controller, bool topPosition)
		{
            // Clears both error labels, so messages from an earlier call do not carry over.
            this.lbl_ErrMesgComment2.Text = "";
            this.lbl_ErrMesgPara2.Text = "";
		    this._bsMgr= bsMgr;
		    _loginContext= loginContext;
            _mode = mode;
            _supportRichText = richtext;
            lnk_Accept.Visible = _enabledApplyButton;

            _controller = controller;

            this._comment = comment;

            // If desired mode is 'EDIT' or 'REVISE' show the attachment controls
            if ((_mode.Equals(CommentMode.EDIT) || _mode.Equals(CommentMode.REVISE)) && topPosition)
            {
                // An existing attachment is shown only online, in EDIT mode, with a non-blank file
                // name, an id above 0 and attachments enabled. REVISE therefore always goes to the
                // else branch and offers a fresh upload.
                if (!_bsMgr.IsInOfflineMode() && comment.AttachFileName != null &&  comment.AttachDocumentId > 0
                                              && comment.AttachFileName.Trim() != "" && _mode.Equals(CommentMode.EDIT) && controller.CommentAttachmentEnabled)
                {
                    pnl_Attachment.Visible = true;
                    fileLink.Text = comment.AttachFileName;
                    _documentId = comment.AttachDocumentId;
                    // The link downloads through client-side script functions using the
                    // attachment's document id.
                    fileLink.Attributes["onclick"] =
                        "ResetRedirect();DoDownload(" + comment.AttachDocumentId + ", false);";
                    lnk_DeleteAttachment.Attributes["onclick"] = "return ConfirmDeleteAttachment(this);";

                    lnk_AttachFile2.Visible = false;
                    fil_UploadAttachment2.Visible = false;
                }
                else
                {
                    this.pnl_Attachment.Visible = false;
                    this.lnk_AttachFile2.Visible = controller.CommentAttachmentEnabled;
                    this.fil_UploadAttachment2.Visible = controller.CommentAttachmentEnabled;
                }
            }
            //add client side javascript such as 'onClick', 'onChange', 'onCommand' events
            if (_clientJavascript.Trim() != "")
            {
                this.lnk_Accept.Attributes["onclick"] = _clientJavascript;
                this.lnk_Cancel.Attributes["onclick"] = _clientJavascript;
                this.lnk_Ok.Attributes["onclick"] = _clientJavascript;
            }

            // Looks up the extension for this review's workgroup; when one exists it is loaded
            // only for non-reply, top-level comments.
            _windowEditExtensionDTO = Owner.AppManager.getITaraWebExtensionControlSet(Owner.LoginContext, this._controller.ReviewDTO.WorkgroupId, CONTROL_SET_COMMENT_WINDOW_EDIT);

            if (!mode.Equals(CommentMode.REPLY) && _windowEditExtensionDTO != null && comment.ParentCommentId == 0)
            {
                _commentWindowEdit = (ITaraWebExtensionControlSet)LoadControl(_windowEditExtensionDTO.path.ToString());
                // The control is added to the placeholder before its Initialize call, so it is
                // already in the control tree when it sets itself up.
                this.plc_commentWindowEdit.Controls.Add((Control)_commentWindowEdit);

                _commentWindowEdit.Initialize(Owner.AppManager, controller, Owner, _windowEditExtensionDTO.controlElement, mode.ToString(), comment);

                _commentWindowEdit.Visible = true;
            }
            // Hidden by default; the mode branches below decide whether it is shown.
            pnl_CommentCategory.Visible = false;
		
			//load the comment Category options
			string[] catList = _bsMgr.GetCommentCategory(Owner.LoginContext, this._controller.ReviewId);
			// The drop-down is bound only when the review defines categories; an empty list later
			// forces the panel hidden.
			if (catList.Length > 0)
			{
                cbo_commentCategoryText.DataSource = catList;
				cbo_commentCategoryText.DataBind();
                string blankCategoryText = Selnomex.Tara.Shared.SharedUtils.GetBlankCategory(catList);
		        // With no blank category in the list and mandatory categorization on, a "<Blank>"
		        // placeholder is inserted first and selected, so the user has to choose.
		        if (string.IsNullOrEmpty(blankCategoryText))
		        {
                    if (this._controller.ShowMandatoryCategorization)
                    {
                        ListItem newCategory = new ListItem("<Blank>", "<Blank>");
                        cbo_commentCategoryText.Items.Insert(0, newCategory);
                        cbo_commentCategoryText.SelectedValue = newCategory.Value;
                    }
		        }
		        else
		            cbo_commentCategoryText.SelectedValue = blankCategoryText;

                // An existing comment (ObjectId above 0) keeps its category if it is in the list.
                // Otherwise it falls back to the first entry, but only when categorization is not
                // mandatory.
                if (comment.ObjectId > 0)
                {
                    if (comment.CategoryText != null && comment.CategoryText != "")
                    {
                        if (catList.Contains(comment.CategoryText))
                        {
                            cbo_commentCategoryText.SelectedValue = comment.CategoryText;
                        }
                        else if (!_controller.ShowMandatoryCategorization)
                        {
                            cbo_commentCategoryText.SelectedValue = catList[0];
                        }

                    }
                }
				else
                {
                    // A new comment copies the selection from the owner's category drop-down; note
                    // that the lookup name differs from this field in the case of its first
                    // letter.
                    DropDownList cbo_CommentCategoryText = (DropDownList)Owner.FindControl("cbo_CommentCategoryText");
                    cbo_commentCategoryText.SelectedValue = cbo_CommentCategoryText.SelectedValue.ToString(); 
                }
			}
			
			//load the Reason options for Accept or Reject
			if (_mode.Equals(CommentMode.ACCEPT))
            {
                // The default reason is looked up with code A; the first bound item whose text
                // matches it under the invariant comparison is selected, and an empty list hides
                // the drop-down.
                string defaultAcceptReason = _bsMgr.ReviewDefaultReason(this._loginContext,ReasonCode.A.ToString(),this._controller.ReviewId);

				cbo_Reason.DataSource = _bsMgr.GetAcceptCommentReasons(this._loginContext, this._controller.ReviewId);
				cbo_Reason.DataBind();
                    
                if (this.cbo_Reason.Items.Count == 0)
                    cbo_Reason.Visible = false;
                else
                {
                    cbo_Reason.Visible = true;
                    foreach (ListItem acceptItem in cbo_Reason.Items)
                    {
                        if (StringUtils.EqualsForInvariantCulture(acceptItem.Text, defaultAcceptReason,true,true,false)) 
                        {    
                            cbo_Reason.Items.FindByText(acceptItem.Text).Selected = true;
                            break;
                        }
                    }
                }
			}
			else if (_mode.Equals(CommentMode.REJECT))
            {
                // Same procedure as for accept, but with code C and the close reasons.
                string defaultRejectReason = _bsMgr.ReviewDefaultReason(this._loginContext, ReasonCode.C.ToString(), this._controller.ReviewId);

                cbo_Reason.DataSource = _bsMgr.GetCloseCommentReasons(this._loginContext, this._controller.ReviewId);
                cbo_Reason.DataBind();
                if (this.cbo_Reason.Items.Count == 0)
                    cbo_Reason.Visible = false;
                else
                {
                    cbo_Reason.Visible = true;
                    foreach (ListItem acceptItem in cbo_Reason.Items)
                    {
                        if (StringUtils.EqualsForInvariantCulture(acceptItem.Text, defaultRejectReason, true, true, false))
                        {
                            cbo_Reason.Items.FindByText(acceptItem.Text).Selected = true;
                            break;
                        }
                    }
                }
			}
			else
				cbo_Reason.Visible = false;
			
			//Set some other labels and buttons
            pnl_Accept.Visible = this._mode.Equals(CommentMode.REVISE) || (this._mode.Equals(CommentMode.EDIT) && !this._bsMgr.IsInOfflineMode());

			if (this._mode.Equals(CommentMode.REPLY))
			{
                lit_Title.Text = Resources.ShowMarkup.CtrlCustomResource1;
                lnk_Ok.Text = Resources.ShowMarkup.CtrlCustomResource2;
			}
			else if (this._mode.Equals(CommentMode.EDIT))
			{
                if (comment.ParentCommentId == 0)
                {
                    pnl_CommentCategory.Visible = true;
                }
                lit_Title.Text = Resources.ShowMarkup.CtrlCustomResource3;
				lnk_Ok.Text = Resources.ShowMarkup.CtrlCustomResource2;
                if (this._comment.CommentText != null)
                {
                    // The stored comment text has its "<br />" tags turned into CRLF for the plain
                    // text box.
                    this.txt_CommentText.Text = this._comment.CommentText.Replace("<br />", "\r\n");
                }
                else
                {
                    this.txt_CommentText.Text = this._comment.CommentText;
                }
			}
            else if (this._mode.Equals(CommentMode.REVISE))
            {
                if (comment.ParentCommentId == 0)
                {
                    pnl_CommentCategory.Visible = true;
                }
                lit_Title.Text = Resources.ShowMarkup.CtrlCustomResource4;
                this.lnk_Ok.Text = Resources.ShowMarkup.CtrlCustomResource2;
                this.txt_CommentText.Text = "";
            }
			else
			{
                lit_Title.Text = Resources.ShowMarkup.CtrlCustomResource5;
				if (this._mode.Equals(CommentMode.ACCEPT))
				{
					pnl_CommentCategory.Visible= true;
                    lnk_Ok.Text = Resources.ShowMarkup.CtrlCustomResource6;
                    this.txt_CommentText.Text = "";
				}
				else if (this._mode.Equals(CommentMode.REJECT))
				{
					pnl_CommentCategory.Visible= true;
                    lnk_Ok.Text = Resources.ShowMarkup.CtrlCustomResource7;
                    this.txt_CommentText.Text = "";
				}
				// This check sits inside the else, so withdraw gets the generic title plus its own
				// button text and a prefilled W status description.
				if (this._mode.Equals(CommentMode.WITHDRAW))
                {
                    this.pnl_CommentCategory.Visible = false;
				    lnk_Ok.Text = Resources.ShowMarkup.CtrlCustomResource8;

                    txt_CommentText.Text = StatusCodes.GetCommentStatusDescription("W").Replace(" By #", "");
				}
			}
			//if this is a top-level revised paragraph then show our paragraph Text Box
            pnl_ParagraphText.Visible = ((mode.Equals(CommentMode.EDIT) && comment.CommentType.Equals("P") && comment.ParentCommentId == 0) || mode.Equals(CommentMode.REVISE));
            pnl_ShrinkButtons.Visible = pnl_ParagraphText.Visible;
		    if ((_mode.Equals(CommentMode.EDIT) || _mode.Equals(CommentMode.REVISE)) && topPosition)
            {               
                lit_ChangeTitle.Visible = pnl_ParagraphText.Visible;
            }
            if (pnl_ParagraphText.Visible)
            {
                // Converts the stored paragraph's nbsp entities with the controller's replacement
                // entity before showing it.
                this.txt_ParagraphText.Text = HtmlUtils.TinyMCENbspConversion(comment.ParagraphText, _controller.CurrentNBSPReplacementEntity, false);
            }


			//Select the comment category
            if (pnl_CommentCategory.Visible)
            {
                if (comment.CategoryText != null)
                {
                    if (SharedUtils.IsBlankCategory(comment.CategoryText))
                    {
                        if (cbo_commentCategoryText.Items.FindByText("<Blank>") != null)
                            cbo_commentCategoryText.SelectedValue = comment.CategoryText;
                    }
                    else
                    {
                        try
                        {
                            cbo_commentCategoryText.SelectedValue = comment.CategoryText;
                        }
                        catch (Exception)
                        {
                            if (cbo_commentCategoryText.Items.FindByText("<Blank>") != null) 
                                cbo_commentCategoryText.SelectedValue = "<Blank>";
                            else 
                                cbo_commentCategoryText.SelectedValue = cbo_commentCategoryText.Items[0].Value;
                        }
                    }
                }
                else
                {
                    if (cbo_commentCategoryText.Items.FindByText("<Blank>") != null)
                    cbo_commentCategoryText.SelectedValue = "<Blank>";
                }
            }
            // Hides the panel when there are no categories, even if a mode branch turned it on.
            if (catList.Length == 0)
            {
                this.pnl_CommentCategory.Visible = false;
            }
			//Set Text focus
            if (_mode.Equals(CommentCtrl.CommentMode.ACCEPT) || _mode.Equals(CommentCtrl.CommentMode.REJECT)
                    || _mode.Equals(CommentCtrl.CommentMode.WITHDRAW) || _mode.Equals(CommentCtrl.CommentMode.REVISE) || _mode.Equals(CommentMode.REPLY)
                    || !topPosition)
				txt_CommentText.Focus();
			else if (_mode.Equals(CommentCtrl.CommentMode.EDIT))
				txt_ParagraphText.Focus();

            if (mode.Equals(CommentMode.AUTHOREDIT))
            {
                // The rows are toggled only when tr_comment exists; tr_reason and tr_attachment
                // are then dereferenced as well.
                if (tr_comment != null)
                {
                    tr_comment.Visible = false;
                    tr_reason.Visible = false;
                    tr_attachment.Visible = false;
                }
            }
            else
            {
                if (tr_comment != null)
                {
                    tr_comment.Visible = true;
                    tr_reason.Visible = true;
                    tr_attachment.Visible = true;
                }
            }

		}

		#endregion
		
		#region Doc Editor 'indirect' button handlers

		/// <summary>
		/// Read-only text is the disallow message, so it is cleared first. The paragraph and hidden
		/// texts are then snapshotted for ParagraphText. Each check below that fails sets an error
		/// label and returns without raising Click.
		/// </summary>
		protected void lnk_Ok_Click(object sender, EventArgs e)
		{
            if (txt_CommentText.ReadOnly)
            {
                txt_CommentText.Text = string.Empty;
            }
			_ParagraphText = txt_ParagraphText.Text;
			_ParaHiddenText = txt_ParaHidden.Text;

            if (_commentWindowEdit != null)
            {
                // The extension's validation runs first and stops everything; its message is
                // HTML-encoded before display.
                string validationMessage = _commentWindowEdit.Validate();
                if (validationMessage != null)
                {
                    this.lbl_ErrMesgComment2.Text = HttpUtility.HtmlEncode(validationMessage);
                    return;
                }
            }

            // AUTHOREDIT skips every check and raises OK directly.
            if (!_mode.Equals(CommentMode.AUTHOREDIT))
            {
                // An EDIT with no paragraph panel and a blank comment is refused, and the original
                // comment text is put back into the box.
                if (!pnl_ParagraphText.Visible && _mode.Equals(CommentMode.EDIT) && this.txt_CommentText.Text.Trim() == "")
                {
                    lbl_ErrMesgComment2.Text = Resources.ShowMarkup.CtrlCustomResource9;
                    this.txt_CommentText.Text = _comment.CommentText;
                }
                    //Prevent block elements within revised paragraphs
                else if (WebUtils.ValidateSpecialCharacter(txt_ParagraphText.Text, _supportRichText))
                {
                    lbl_ErrMesgComment2.Text =
                        HttpUtility.HtmlEncode(Resources.ShowMarkup.CtrlCustomResource10);
                }
                    //Prevent entire document from being single paragraph of image(s)
                else if (_supportRichText && (_mode.Equals(CommentCtrl.CommentMode.EDIT) || _mode.Equals(CommentCtrl.CommentMode.REVISE)) &&
                         WebUtils.ValidateDuplicateImages(this.txt_ParagraphTextOriginal.Value,
                                                           txt_ParagraphText.Text))
                {
                    lbl_ErrMesgComment2.Text =
                        HttpUtility.HtmlEncode(Resources.ShowMarkup.CtrlCustomResource10);
                }
                else if (txt_CommentText.Text.Length > Owner.AppManager.maxTextLength)
                {
                    lbl_ErrMesgComment2.Text = Resources.ShowMarkup.CtrlCustomResource11 + Owner.AppManager.maxTextLength + Resources.ShowMarkup.CtrlCustomResource12;
                }
                else if (this.pnl_ParagraphText.Visible && txt_ParagraphText.Text.Length > Owner.AppManager.maxTextLength)
                {
                    lbl_ErrMesgPara2.Text = Resources.ShowMarkup.CtrlCustomResource13 + Owner.AppManager.maxTextLength + Resources.ShowMarkup.CtrlCustomResource12;
                }
                else
                {
                    WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
                    OnClick(BUTTON_OK);
                }
            }
            else
            {
                OnClick(BUTTON_OK);
            }
		}

        /// <summary>
        /// Cancel runs only the string check before raising BUTTON_CANCEL.
        /// </summary>
        protected void lnk_Cancel_Click(object sender, EventArgs e)
        {
            WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
            OnClick(BUTTON_CANCEL);
        }
        /// <summary>
        /// Uses the same checks as OK, but without the extension validation, the empty-comment
        /// check and the AUTHOREDIT bypass.
        /// </summary>
        protected void lnk_Accept_Click(object sender, EventArgs e)
        {
            if (txt_CommentText.ReadOnly)
            {
                txt_CommentText.Text = string.Empty;
            }
            _ParagraphText = txt_ParagraphText.Text;
            _ParaHiddenText = txt_ParaHidden.Text;

            //Prevent block elements within revised paragraphs
            if (WebUtils.ValidateSpecialCharacter(txt_ParagraphText.Text, _supportRichText))
            {
                lbl_ErrMesgComment2.Text = HttpUtility.HtmlEncode(Resources.ShowMarkup.CtrlCustomResource10);
            }
                //Prevent entire document from being single paragraph of image(s)
            else if (_supportRichText && (_mode.Equals(CommentCtrl.CommentMode.EDIT) ||
                                          _mode.Equals(CommentCtrl.CommentMode.REVISE)) &&
                     WebUtils.ValidateDuplicateImages(this.txt_ParagraphTextOriginal.Value,
                                                       txt_ParagraphText.Text))
            {
                lbl_ErrMesgComment2.Text =
                    HttpUtility.HtmlEncode(Resources.ShowMarkup.CtrlCustomResource10);
            }
            else if (txt_CommentText.Text.Length > Owner.AppManager.maxTextLength)
            {
                lbl_ErrMesgComment2.Text = Resources.ShowMarkup.CtrlCustomResource11 + Owner.AppManager.maxTextLength + Resources.ShowMarkup.CtrlCustomResource12;
            }
            else if (this.pnl_ParagraphText.Visible && txt_ParagraphText.Text.Length > Owner.AppManager.maxTextLength)
            {
                lbl_ErrMesgPara2.Text = Resources.ShowMarkup.CtrlCustomResource13 + Owner.AppManager.maxTextLength + Resources.ShowMarkup.CtrlCustomResource12;
            }
            else
            {
                WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
                OnClick(BUTTON_ACCEPT);
            }
        }

		protected void lnk_ExpandEdit_Click(object sender, EventArgs e)
		{
            // Adds 8 rows to the height stored on the controller; PreRender applies it to the box.
            _controller.ParagraphTextHeight = _controller.ParagraphTextHeight + 8;
		}

		protected void lnk_ShrinkEdit_Click(object sender, EventArgs e)
		{
            // Removes 8 rows; PreRender hides this link again once the height is 8 or less.
            _controller.ParagraphTextHeight = _controller.ParagraphTextHeight - 8;
		}

        protected void lnk_DeleteAttachment_Click(object sender, EventArgs e)
        {
            // Raises the delete event first, then shows the upload controls in place of the
            // removed attachment.
            OnClick(BUTTON_DELETE_ATTACHMENT);
            this.pnl_Attachment.Visible = false;
            lnk_AttachFile2.Visible = true;
            fil_UploadAttachment2.Visible = true;

        }

        #endregion		
    }
}
