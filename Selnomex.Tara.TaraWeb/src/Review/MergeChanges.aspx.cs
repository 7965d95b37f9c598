/*
 * Lets a user combine the paragraph edits proposed by several open comment threads into one new
 * merged paragraph comment, with a conflict report and a rendered preview. On first load the page
 * fetches the paragraph's comment details and keeps the open threads and original text in a
 * per-window session object keyed by the "vid" value. It binds the threads to a checkbox repeater,
 * and PreRender auto-merges the checked rows into the edit box. Checkbox and button handlers run
 * between Load and PreRender and only set flags and indexes, which PreRender reads to re-merge,
 * report a conflict, redraw the preview or drop the session entry. The OK buttons mark the checked
 * threads "M" and save a new "P" comment, which Apply-and-Accept then accepts and Apply-Cancel
 * reopens the threads and deletes.
 */
using System.Collections;
using System.Web.UI.WebControls;
using System.Web.UI;
using D=Selnomex.Tara.BSInterface.DTOs;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using System;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Subjects;
using Selnomex.Tara.Shared.XmlDiff;
using Selnomex.Tara.BSInterface;
namespace Selnomex.Tara.TaraWeb.Review
{
	public class MergeChanges : TaraPage
	{
		protected bool _isTabletModeAllowed;
		/// <summary>
		/// The three conflict fields stay null unless PreRender finds a conflicting comment; it
		/// then fills them from that comment and its author for display.
		/// </summary>
		protected string _conflictUserName;
		protected string _conflictDate;
		protected string _conflictType;
        /// <summary>
        /// Holds the user message of a TaraUserException caught while saving, accepting or
        /// cancelling, so the failure is shown instead of thrown.
        /// </summary>
        protected string _formLoadMessage;
		/// <summary>
		/// Set by PerformMerge(false) when the paragraph's open threads differ from those loaded;
		/// nothing is saved in that case.
		/// </summary>
		protected bool _updatesSinceLoad;
		/// <summary>
		/// Set by a handler once the dialog is finished; PreRender then removes this window's
		/// session entry.
		/// </summary>
		protected bool _closeWindow;
        protected ReviewController _controller;
		/// <summary>
		/// Per-request flag, true on first load, after a checkbox change, on Refresh, or when the
		/// accept panel opens; PreRender rebuilds the preview only when it is set.
		/// </summary>
		private bool _refreshMergeResult;
		/// <summary>
		/// Selects both the review controller and the session slot, so separate windows on the same
		/// session keep separate merge state.
		/// </summary>
		private string _vid;
		protected int _MaxTextLength;
		/// <summary>
		/// Result of the most recent validateMaxTextLength call; the handlers test this field
		/// rather than the method's return value.
		/// </summary>
		protected bool _valMaxTextLength;
		/// <summary>
		/// Repeater index of the row whose checkbox changed in this postback, or -1 when none did;
		/// PreRender resets it after use.
		/// </summary>
		private int _checkedItem = -1;

		/// <summary>
		/// State kept in session between postbacks under SESS_STUFF plus the vid; created on first
		/// load and read back on every postback.
		/// </summary>
		protected class SessionStuff
		{
			public int documentId;
			public int reviewId;
			public string paragraphId;
			/// <summary>
			/// The open threads in repeater row order; the page uses element [0] of each thread for
			/// its id, status and proposed paragraph text.
			/// </summary>
			public D.CommentDTO[][] comments;
			public string originalText;
			public string autoMergeResult;
			/// <summary>
			/// Id of the merged comment saved by Apply-and-Accept; it stays 0 until then, and
			/// Apply-Cancel deletes the comment only when it is non-zero.
			/// </summary>
			public int mergeCommentId;
			/// <summary>
			/// True only when the file format supports rich text and the document's server version
			/// compares at or above "3.5.0".
			/// </summary>
			public bool richEditing;
			public string serverVersion;
		}
		/// <summary>
		/// Carries out of MergeSelectedChanges the id of the comment to report as conflicting; 0
		/// means no conflict.
		/// </summary>
		protected class MergeDetails
		{
			private int _conflictCommentId;

			public int ConflictCommentId
			{
				get { return _conflictCommentId; }
				set { _conflictCommentId = value; }
			}
		}
		protected SessionStuff _sessionStuff;
		private const string SESS_STUFF = "mergeChanges.sessionStuff";
		protected bool _isShowTinyMCEToolbar;
		protected TaraWebExtensionEntryDTO _windowEditExtensionDTO;
        /// <summary>
        /// Name of the extension control set looked up for the review's workgroup to add custom
        /// fields to the comment editor.
        /// </summary>
        protected const String CONTROL_SET_COMMENT_WINDOW_EDIT = "commentWindowEdit";

		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected Panel pnl_EditText;
		protected Label Label1;
		protected Label lbl_ErrMesgPara;
		protected TextBox txt_ParagraphText;
		protected Panel pnl_CommentCategoryText;
		protected Label Label2;
		protected DropDownList cbo_commentCategoryText;
		protected PlaceHolder plc_CommentWindowEdit;
		protected Panel pnl_Result;
		protected Label Label3;
		protected LinkButton lnk_RefreshResult;
		protected Literal lit_MergeResult;
		protected Panel Pnl_Buttons;
		protected Label Label4;
		protected Repeater rep_Threads;
		protected LinkButton lnk_ApplyAccept;
		protected LinkButton lnk_Ok;
		protected LinkButton lnk_Cancel;
		protected Panel pnl_Accept;
		protected Label Label5;
		protected Label lbl_ErrMesgComment;
		protected TextBox txt_CommentText;
		protected Label Label6;
		protected Label lbl_ErrMesgReconcile;
		protected DropDownList cbo_Reason;
		protected TextBox txt_ReconcileText;
		protected PlaceHolder plc_CommentWindowEditMergeAccept;
		protected PlaceHolder plc_CommentWindowEditMergeResult;
		protected LinkButton lnk_Accept;
		protected LinkButton lnk_ApplyCancel;
		protected LinkButton lnk_ForceOk;
		/// <summary>
		/// In rich mode PerformMerge takes the paragraph text from this hidden box, not from
		/// txt_ParagraphText.
		/// </summary>
		protected TextBox txt_ParaHidden;

        /// <summary>
        /// Runs on every request before the event handlers: it clears the error labels, loads the
        /// controller and session state, and recreates the extension controls.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
		{
			_isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);
            _isShowTinyMCEToolbar = _loginContext.UserTypeRuntimePermission.CMP_TINYMCE_BUTTON;
			DisableNewWizardBrand	= true;
			lbl_ErrMesgPara.Text	= "";
			lbl_ErrMesgComment.Text = "";
			lbl_ErrMesgReconcile.Text = "";
			_MaxTextLength		    = _appMgr.maxTextLength;

			WebUtils.ValidateString(txt_CommentText.Text, "Comment Text");
			WebUtils.ValidateString(txt_ReconcileText.Text, "Reconcile Text");
			
			_vid = Request["vid"];
            _controller = ReviewController.Get(Session, _vid);

			if(IsPostBack) 
			{
				// Postbacks reuse the thread list captured on first load, so the repeater rows and
				// _sessionStuff.comments stay aligned by index.
				_sessionStuff		= (SessionStuff)Session[SESS_STUFF + _vid];
                _controller.RefreshCommentList();
                _controller.RefreshBookmarkList();
			} 
			else
			{
				// The review's default accept reason is matched by text against the reason list to
				// preselect an entry; the first match wins and the loop stops.
				string code = _bsMgr.ReviewDefaultReason(_loginContext, ReasonCode.A.ToString(), _controller.ReviewId);

				cbo_Reason.DataSource = _bsMgr.GetAcceptCommentReasons(_loginContext, _controller.ReviewId);
				cbo_Reason.DataBind();

                // With no accept reasons the dropdown is hidden; lnk_Accept_Click still reads its
                // selected value.
                if (cbo_Reason.Items.Count == 0)
                {
                    cbo_Reason.Visible = false;
                }
                else
                {
                    cbo_Reason.Visible = true;
                    foreach (ListItem lItem in cbo_Reason.Items)
                    {
                        if (StringUtils.EqualsForInvariantCulture(lItem.Text, code, true, true, false))
                        {
                            cbo_Reason.Items.FindByText(lItem.Text).Selected = true;
                            break;
                        }

                    }
                }

				// GetParagraphInfo reads the review, document and paragraph ids from
				// _sessionStuff, so these must be set before it is called.
				_sessionStuff = new SessionStuff();
				_sessionStuff.paragraphId = Request["paragraphId"];
                D.DocumentDTO documentDTO = _controller.DocumentDTO;
				_sessionStuff.documentId = documentDTO.ObjectId;
				_sessionStuff.reviewId = _controller.ReviewId;
                // For example, a server version of "3.4.9" compares below "3.5.0" and puts the
                // page in plain-text mode even when the format supports rich text.
                _sessionStuff.richEditing = _controller.FileFormatDTO.SupportsRichTextEditing && Utils.CompareVersionStrings(documentDTO.ServerVersion, "3.5.0") >= 0 ;
                _sessionStuff.serverVersion = documentDTO.ServerVersion;
				Session[SESS_STUFF + _vid] = _sessionStuff;

				D.ParagraphCommentDetailsDTO paraDet = GetParagraphInfo();
				_sessionStuff.comments = GetComments(paraDet);
				_sessionStuff.originalText = paraDet.ParagraphText;
				// Each thread becomes one repeater row through ThreadDTOWrapper;
				// MergeSelectedChanges, PerformMerge and Apply-Cancel map row i back to
				// comments[i].
				rep_Threads.DataSource = new WrapperDataSource(_sessionStuff.comments, typeof(ThreadDTOWrapper), new CommentDTOWrapper.CommentDTOWrapperContext(_loginContext, _appMgr, _sessionStuff.richEditing, _sessionStuff.serverVersion));
				rep_Threads.DataBind();
				// First load always computes the preview from the auto-merge result that PreRender
				// puts in the edit box.
				_refreshMergeResult		= true;
			} 
			
			// When an extension is configured, two instances are loaded on every request so the
			// handlers can find them by ID: a visible one in "MERGE" mode for the edit panel, and
			// a hidden one in "MERGEACCEPT" mode that Apply-and-Accept shows with the accept
			// panel.
			_windowEditExtensionDTO = _appMgr.getITaraWebExtensionControlSet(_loginContext, _controller.ReviewDTO.WorkgroupId, CONTROL_SET_COMMENT_WINDOW_EDIT);
			if (_windowEditExtensionDTO != null)
			{
				ITaraWebExtensionControlSet commentEditControl = (ITaraWebExtensionControlSet)this.LoadControl(
				  _windowEditExtensionDTO.path.ToString());
				commentEditControl.ID = "CommentEditControl";
				this.plc_CommentWindowEdit.Controls.Add((Control)commentEditControl);
				commentEditControl.Initialize(_appMgr, _controller, this, _windowEditExtensionDTO.controlElement, "MERGE", null);
				commentEditControl.Visible = true;

				// collect values here so that it may just save in case of merge accept rather than sending it again to the panel.
				ITaraWebExtensionControlSet commentEditResultControl = (ITaraWebExtensionControlSet)this.LoadControl(
				  _windowEditExtensionDTO.path.ToString());
				commentEditResultControl.ID = "CommentEditResultControl";
				this.plc_CommentWindowEditMergeResult.Controls.Add((Control)commentEditResultControl);
				commentEditResultControl.Initialize(_appMgr, _controller, this, _windowEditExtensionDTO.controlElement, "MERGEACCEPT", null);
				commentEditResultControl.Visible = false;
			}
		}

		/// <summary>
		/// Asks the business service for the "P" comments of this paragraph at the controller's
		/// current modification count, including subject data, and returns element 0 of the result.
		/// </summary>
		private D.ParagraphCommentDetailsDTO GetParagraphInfo()
		{
			D.ListCommentParamsDTO paramDTO = new D.ListCommentParamsDTO();
			paramDTO.CommentTypes = new string[]{"P"};
			paramDTO.ReviewId = _sessionStuff.reviewId;
			paramDTO.DocumentId = _sessionStuff.documentId;
			paramDTO.ParagraphId = _sessionStuff.paragraphId;
			paramDTO.ModificationCount = _controller.ModificationCount;
			paramDTO.IncludeSubjectDto = true;
			return _bsMgr.GetParagraphCommentDetails(_loginContext, paramDTO, null)[0];
		}

		/// <summary>
		/// Keeps only the threads whose first comment has status "O", in their original order; for
		/// example statuses O, M, O give two threads.
		/// </summary>
		private D.CommentDTO[][] GetComments(D.ParagraphCommentDetailsDTO paragraphInfo)
		{
			ArrayList a = new ArrayList();
			foreach(D.CommentDTO[] thread in paragraphInfo.Comments)
			{
				if (thread[0].Status == "O")
				{
					a.Add(thread);
				}
			}
			return (D.CommentDTO[][])a.ToArray(typeof(D.CommentDTO[]));
		}

		/// <summary>
		/// Threads are compared by position, so a change in thread count, thread length, or the id
		/// or update date of any comment at the same position counts as an update; the same
		/// comments in a new order also return true.
		/// </summary>
		private bool CheckForUpdates(D.CommentDTO[][] oldComments, D.CommentDTO[][] newComments)
		{
			if (newComments.Length != oldComments.Length )
			{
				return true;
			}
			for (int i = 0 ; i < newComments.Length ; i++)
			{
				if (newComments[i].Length != oldComments[i].Length)
				{
					return true;
				}
				for (int j = 0 ; j < newComments[i].Length ; j++)
				{
					if (newComments[i][j].ObjectId != oldComments[i][j].ObjectId)
					{
						return true;
					}
					if (newComments[i][j].UpdateDate != oldComments[i][j].UpdateDate)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Starts from the original paragraph parsed to XML and folds in the text of each checked
		/// thread in row order, then writes the result to the edit box.
		/// </summary>
		private void MergeSelectedChanges(bool exitIfConflict, MergeDetails mergeDet)
		{
			int conflictChange;
			XmlNode orig = MergeModule.StringToXmlNode(_sessionStuff.originalText, _sessionStuff.richEditing);
			MergeModule module= new MergeModule(orig);
			int previousConflict;
			if (_checkedItem == -1)
			{
				previousConflict = 0;
			}
			else
			{
				// The id of the thread toggled in this postback, used to decide which comment to
				// report when a merge step returns a conflict.
				previousConflict = _sessionStuff.comments[_checkedItem][0].ObjectId;
			}
			int threadNo = 0;
			int conflictCommentId = 0;
			foreach(RepeaterItem i in  rep_Threads.Items)
			{
				CheckBox chk_Include = (CheckBox)i.FindControl("chk_Include");
				if (chk_Include.Checked)
				{
					D.CommentDTO c = _sessionStuff.comments[threadNo][0];
					// A non-zero return marks a conflict; the value is compared against comment
					// ids below.
					conflictChange = MergeModule.MergeChanges(module, c.ParagraphText, c.ObjectId, _sessionStuff.richEditing);
					if ( conflictChange != 0)
					{
						// If the returned id is that of the thread just toggled, the current
						// thread is reported instead; for example, toggled thread 12 and a return
						// of 12 while merging thread 15 reports 15.
						conflictCommentId = conflictChange == previousConflict ? c.ObjectId : conflictChange;
						mergeDet.ConflictCommentId = conflictCommentId;
						// In strict mode the loop stops at the first conflict; otherwise the
						// conflicting row is unchecked and merging goes on, so it drops out of the
						// selection.
						if (exitIfConflict)
						{
							break;
						}
						chk_Include.Checked = false;
					}
					
				}
				threadNo++;
			}
			// A conflict in strict mode leaves the edit box as it was; in every other case the box
			// is overwritten with the merge result.
			if (conflictCommentId == 0 || !exitIfConflict)
			{
				// A null result becomes an empty box; rich mode adds running ids, both modes
				// convert non-breaking spaces, and plain mode HTML-decodes the text for the
				// textbox.
				string resultString = module.Result == null ? string.Empty : _bsMgr.TransformMarkUpText(_loginContext, module.Result, true);
				_sessionStuff.autoMergeResult = _sessionStuff.richEditing ? HtmlUtils.InjectRunningId(resultString) : resultString;
                _sessionStuff.autoMergeResult = HtmlUtils.TinyMCENbspConversion(_sessionStuff.autoMergeResult, _controller.CurrentNBSPReplacementEntity, false);
				txt_ParagraphText.Text = _sessionStuff.autoMergeResult;
				if (!_sessionStuff.richEditing)
				{
					txt_ParagraphText.Text = System.Web.HttpUtility.HtmlDecode(txt_ParagraphText.Text);
				}
			}
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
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
			this.rep_Threads.ItemCreated += new System.Web.UI.WebControls.RepeaterItemEventHandler(this.rep_Threads_ItemCreated);
			this.PreRender += new EventHandler(MergeChanges_PreRender);
		}
		#endregion

		/// <summary>
		/// Runs after the event handlers, so it sees the _checkedItem, _refreshMergeResult and
		/// _closeWindow values they set in this request.
		/// </summary>
		protected void MergeChanges_PreRender(object sender, EventArgs e)
		{
			MergeDetails md = new MergeDetails();
			if (!IsPostBack)
			{
				// The first merge is lenient: it merges the rows that start checked and unchecks
				// any that conflict.
				MergeSelectedChanges(false, md);
                // No categories hides the category panel. With mandatory categorization a blank
                // entry is selected, and "<Blank>" is prepended when the list has none; for
                // example {"Minor","Major"} becomes {"<Blank>","Minor","Major"} with index 0
                // selected. Otherwise the first category is selected.
                String[] categories = _bsMgr.GetCommentCategory(_loginContext, _controller.ReviewId);
                if (categories.Length > 0)
                {
                    pnl_CommentCategoryText.Visible = true;
                    if (_controller.ShowMandatoryCategorization)
                    {
                        string blankCategory = SharedUtils.GetBlankCategory(categories);
                        if (string.IsNullOrEmpty(blankCategory))
                        {
                            String[] newCategories = new String[categories.Length + 1];
                            newCategories[0] = "<Blank>";
                            Array.Copy(categories, 0, newCategories, 1, categories.Length);
                            categories = newCategories;

                            cbo_commentCategoryText.DataSource = categories;
                            cbo_commentCategoryText.DataBind();
                            cbo_commentCategoryText.SelectedIndex = 0;
                        }
                        else
                        {
                            cbo_commentCategoryText.DataSource = categories;
                            cbo_commentCategoryText.DataBind();
                            cbo_commentCategoryText.SelectedValue = blankCategory;
                        }
                    }
                    else
                    {
                        cbo_commentCategoryText.DataSource = categories;
                        cbo_commentCategoryText.DataBind();
                        cbo_commentCategoryText.SelectedValue = categories[0];
                    }
                }
                else
                {
                    pnl_CommentCategoryText.Visible = false;
                }
			}
			else if (_checkedItem != -1)
			{
				MergeSelectedChanges(true, md);
				if (md.ConflictCommentId != 0)
				{
					CheckBox chk_Include = (CheckBox)rep_Threads.Items[_checkedItem].FindControl("chk_Include");
					chk_Include.Checked = false;
				}
				_checkedItem = -1;
				// md is shared by both passes, so the first pass's conflict id is still reported
				// when the second pass merges cleanly.
				MergeSelectedChanges(true, md);
			}

			// Loads the conflicting comment and its author to fill the conflict date, user name
			// and type fields.
			if (md.ConflictCommentId != 0)
			{
				D.CommentDTO conflictComment = _bsMgr.GetComment(_loginContext, md.ConflictCommentId);
				D.SubjectDTO conflictUser = _bsMgr.GetSubject(_loginContext, conflictComment.SubjectId, false);
				_conflictDate = _appMgr.FormatDateForDisplay(_loginContext, conflictComment.CreateDate, true);
				_conflictUserName = conflictUser.FullName;
				_conflictType = ThreadDTOWrapper.GetCommentTypeDesc(conflictComment, true, _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, _controller.ReviewId, "CommentNumber"));
			}
			// The preview normalizes the edit box text: line breaks are removed in rich mode, the
			// text is converted to TinyMCE format, non-breaking spaces are converted back,
			// non-editable content and bookmarks are restored from the original, and running ids
			// are stripped. The result is then merged against the original as the current user.
			if (_refreshMergeResult)
			{
				if (_sessionStuff.richEditing)
				{
					txt_ParagraphText.Text = txt_ParagraphText.Text.Replace("\r\n", string.Empty);
				}
				string tempResult = txt_ParagraphText.Text;
				if ( _sessionStuff.richEditing)
				{
					tempResult = HtmlUtils.ConvertToTinyMCEFormat(tempResult);
				}
                tempResult = HtmlUtils.TinyMCENbspConversion(tempResult, _controller.CurrentNBSPReplacementEntity, true);
				tempResult = HtmlUtils.FixNonEditableContent(tempResult, _sessionStuff.richEditing ? HtmlUtils.InjectRunningId(_sessionStuff.originalText) : _sessionStuff.originalText);
                tempResult = HtmlUtils.FixBookmarks(tempResult, _sessionStuff.originalText);
				XmlNode result = MergeModule.MergeChanges(_sessionStuff.originalText, HtmlUtils.CleanupRunningId(tempResult), _loginContext.SubjectId, _sessionStuff.richEditing);
				// Line breaks in the transformed markup become <br /> so they show in the literal.
				lit_MergeResult.Text = (result == null ? string.Empty : _bsMgr.TransformMarkUpText(_loginContext, result)).Replace("\r\n", "<br />");
			}
			if (_closeWindow)
			{
				Session.Remove(SESS_STUFF + _vid);
			}
		}

		/// <summary>
		/// Returns the new merged comment's id, or 0 when nothing was saved. Without force, it
		/// first checks that the threads match those loaded; with force, it skips that check and
		/// reloads each checked comment from the server before updating it.
		/// </summary>
		private int PerformMerge(bool force)
		{
			IList conflictComments = new ArrayList();

			if (!force)
			{
				if (CheckForUpdates(_sessionStuff.comments, GetComments(GetParagraphInfo())))
				{
					// there's been an update!!
					// refresh 
					_updatesSinceLoad = true;
					return 0;
				}
			}

			try
			{
				int threadNo = 0;
				foreach(RepeaterItem i in rep_Threads.Items)
				{
					CheckBox chk_Include = (CheckBox)i.FindControl("chk_Include");
					if (chk_Include.Checked)
					{
						D.CommentDTO commentDTO = _sessionStuff.comments[threadNo][0];
						if (force)
						{
							commentDTO = _bsMgr.GetComment(_loginContext, commentDTO.ObjectId);
						}
						// Each checked thread gets status "M" and the review's default M reason
						// before it is saved, and is kept for the extension control.
						commentDTO.Status = "M";
						commentDTO.ReconcileText = _bsMgr.ReviewDefaultReason(_loginContext, ReasonCode.M.ToString(), _controller.ReviewId);
						_bsMgr.SaveComment(_loginContext, commentDTO, true);
						// keep track of this one
						conflictComments.Add(commentDTO);
					}
					threadNo++;
				}
				D.CommentDTO mergeComment = new D.CommentDTO();
				mergeComment.CommentType = "P";
				mergeComment.ParentCommentId = 0;
				mergeComment.DocumentId = _sessionStuff.documentId;
				mergeComment.ReviewId = _sessionStuff.reviewId;
				mergeComment.ParagraphId = _sessionStuff.paragraphId;
				if (_sessionStuff.richEditing)
				{
					
					// In rich mode the submitted HTML from the hidden box is restructured,
					// comments are removed, non-editable content and bookmarks are restored from
					// the original, running ids are removed, and the text is converted to TinyMCE
					// format before it becomes the paragraph text.
					txt_ParagraphText.Text = HtmlUtils.FixParagraphsStructure(txt_ParaHidden.Text, _controller.CurrentNBSPReplacementEntity);
					txt_ParagraphText.Text = HtmlUtils.RemoveComment(txt_ParagraphText.Text);
					txt_ParagraphText.Text = HtmlUtils.FixNonEditableContent(txt_ParagraphText.Text, _sessionStuff.richEditing ? HtmlUtils.InjectRunningId(_sessionStuff.originalText) : _sessionStuff.originalText);
					txt_ParagraphText.Text = HtmlUtils.CleanupRunningId(txt_ParagraphText.Text);
					txt_ParagraphText.Text = HtmlUtils.FixBookmarks(txt_ParagraphText.Text, _sessionStuff.originalText);
					txt_ParagraphText.Text = HtmlUtils.ConvertToTinyMCEFormat(txt_ParagraphText.Text);
					mergeComment.ParagraphText = txt_ParagraphText.Text;
				}
				else
				{
					mergeComment.ParagraphText = txt_ParagraphText.Text;
				}
				mergeComment.OriginalText = _sessionStuff.originalText;
				// The selected category is used for both the category and the reviewer category;
				// Apply-Cancel later copies the reviewer category back into the category of
				// reopened threads.
				mergeComment.CategoryText = cbo_commentCategoryText.SelectedValue;
				mergeComment.ReviewerCategoryText = cbo_commentCategoryText.SelectedValue;
				mergeComment.CommentText = _bsMgr.ReviewDefaultReason(_loginContext, ReasonCode.MC.ToString(), _controller.ReviewId);
				mergeComment.IsNewCommentFromMerge = true;
                System.Threading.Thread.Sleep(1000);
				int mergeCommentId = _bsMgr.SaveComment(_loginContext, mergeComment, true);
				// Gives the extension control the saved merged comment, with its new id set, and
				// the threads it marked as merged, so the control can store its own values.
				if (_windowEditExtensionDTO != null)
				{
					ITaraWebExtensionControlSet commentEditControl = (ITaraWebExtensionControlSet)this.FindControl("CommentEditControl");
					if (commentEditControl != null)
					{
						mergeComment.ObjectId = mergeCommentId;
						CommentSaveValuesContext ctx = new CommentSaveValuesContext();
						ctx.SavedComment = mergeComment;
						ctx.OtherAffectedComments = new D.CommentDTO[conflictComments.Count];
						conflictComments.CopyTo(ctx.OtherAffectedComments, 0);
						
						commentEditControl.SaveValues(ctx);
					}
				}
				return mergeCommentId;
			}
			catch(TaraUserException tuex)
			{
                _formLoadMessage = tuex.UserMessage;
				return 0;
			}
		}

		/// <summary>
		/// ItemCreated fires whenever rows are built, including on postbacks, so the CheckedChanged
		/// handler is attached on every request; header and footer rows have no checkbox and are
		/// skipped.
		/// </summary>
		private void rep_Threads_ItemCreated(object sender, RepeaterItemEventArgs e)
		{
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				CheckBox c = (CheckBox)e.Item.FindControl("chk_Include");
				c.CheckedChanged+=new EventHandler(chk_Include_CheckedChanged);
			}
		
		}

		/// <summary>
		/// Records which row changed for PreRender; if several checkboxes change in one postback,
		/// the last handler to run wins.
		/// </summary>
		private void chk_Include_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox c = (CheckBox)sender;
			RepeaterItem i = (RepeaterItem)c.Parent;
			_checkedItem = i.ItemIndex;
			_refreshMergeResult = true;
		}

		protected void lnk_RefreshResult_Click(object sender, EventArgs e)
		{
			if (!validateValidData())
				return;

			_refreshMergeResult = true;
		}

		/// <summary>
		/// Checks run in this order: content validation, extension validation, length check, and
		/// then the update-checked merge. The window closes only when a merged comment was saved.
		/// </summary>
		protected void lnk_Ok_Click(object sender, EventArgs e)
		{
			if (!validateValidData())
				return;
			if (_windowEditExtensionDTO != null)
			{
				ITaraWebExtensionControlSet commentEditControl = (ITaraWebExtensionControlSet)this.FindControl("CommentEditControl");
				if (commentEditControl != null)
				{
					string errMsg = commentEditControl.Validate();
					if (errMsg != null)
					{
						lbl_ErrMesgPara.Text = errMsg;
						return;
					}
				}
			}

			validateMaxTextLength();
			if (_valMaxTextLength)
			{
				if (PerformMerge(false) != 0 )
				{
					_closeWindow = true;
				}
			}
		}
		/// <summary>
		/// Skips the extension validation and the update check, saving against freshly reloaded
		/// comments.
		/// </summary>
		protected void lnk_ForceOk_Click(object sender, EventArgs e)
		{
			if (!validateValidData())
				return;

			validateMaxTextLength();
			if (_valMaxTextLength)
			{
				if (PerformMerge(true) != 0 )
				{
					_closeWindow = true;
				}
			}
		}

		protected void lnk_Cancel_Click(object sender, EventArgs e)
		{
			_closeWindow = true;
		}

		/// <summary>
		/// Saves the merged comment, then either accepts it at once when QuickAccept is "On" or
		/// "Accept Only", or switches to the accept panel with the hidden extension control shown.
		/// </summary>
		protected void lnk_ApplyAccept_Click(object sender, EventArgs e)
		{
			
			if (!validateValidData())
				return;

			if (_windowEditExtensionDTO != null)
			{
				ITaraWebExtensionControlSet commentEditControl = (ITaraWebExtensionControlSet)this.FindControl("CommentEditControl");
				if (commentEditControl != null)
				{
					string errMsg = commentEditControl.Validate();
					if (errMsg != null)
					{
						lbl_ErrMesgPara.Text = errMsg.ToString();
						return;
					}
					lbl_ErrMesgPara.Text = "";
				}
			}

			validateMaxTextLength();

			if (_valMaxTextLength)
			{
				_sessionStuff.mergeCommentId = PerformMerge(false);
				if (_sessionStuff.mergeCommentId == 0)
				{
					return;
				}
                if (_controller.QuickAccept == "On" || _controller.QuickAccept == "Accept Only")
                {
                    txt_ReconcileText.Text = "";

                    D.CommentDTO comm = _bsMgr.GetComment(_loginContext, _sessionStuff.mergeCommentId);
                    System.Threading.Thread.Sleep(1000);
                    txt_CommentText.Text = comm.CommentText;
					// Called directly with null event data; because QuickAccept is not "Off" here,
					// the accept step skips extension validation.
					lnk_Accept_Click(this, null);
                }
                else
                {
                    _refreshMergeResult = true;
                    if (_windowEditExtensionDTO != null)
                    {
                        ITaraWebExtensionControlSet commentEditResultControl = (ITaraWebExtensionControlSet)this.FindControl("CommentEditResultControl");
                        if (commentEditResultControl != null)
                            commentEditResultControl.Visible = true;
                    }
                    pnl_Accept.Visible = true;
                    Pnl_Buttons.Visible = false;
                    // Hiding the edit panel makes later length checks look at the comment and
                    // reconcile boxes instead of the paragraph.
                    pnl_EditText.Visible = false;
                    D.CommentDTO comm = _bsMgr.GetComment(_loginContext, _sessionStuff.mergeCommentId);
                    txt_CommentText.Text = comm.CommentText;
                }
			}
		}

		/// <summary>
		/// Reloads the merged comment, sets status "A" with the edited comment text, builds the
		/// reconcile text and saves it. In quick-accept mode the reconcile text is the status
		/// description.
		/// </summary>
		protected void lnk_Accept_Click(object sender, EventArgs e)
		{
			if (!validateValidData())
				return;

			validateMaxTextLength();
			ITaraWebExtensionControlSet commentEditControl = (ITaraWebExtensionControlSet)this.FindControl("CommentEditResultControl");
            if (commentEditControl != null && _controller.QuickAccept == "Off")
			{
				string errMsg = commentEditControl.Validate();
				if (errMsg != null)
				{
					lbl_ErrMesgReconcile.Text = errMsg.ToString();
					commentEditControl.Visible = true;
					return;
				}
			}
			if (_valMaxTextLength)
			{
				D.CommentDTO comm = _bsMgr.GetComment(_loginContext, _sessionStuff.mergeCommentId);
				comm.CommentText = txt_CommentText.Text;
				comm.Status = "A";
			    if (_controller.QuickAccept == "On" || _controller.QuickAccept == "Accept Only")
			        comm.ReconcileText = StatusCodes.GetCommentStatusDescription(comm.Status);
			    else
                {
                    // A reason other than "<Blank>" is combined with any typed text, for example
                    // "Agreed" and "ok" give "Agreed : ok", and an empty reason with "ok" gives
                    // "ok". "<Blank>" uses the typed text alone, or the status description when
                    // the text is empty.
                    if (cbo_Reason.SelectedValue.Trim() != "<Blank>")
                    {
                        if (txt_ReconcileText.Text.Trim() != "")
                        {
                            comm.ReconcileText = cbo_Reason.SelectedValue + (cbo_Reason.SelectedValue == "" ? "" : " : ") + txt_ReconcileText.Text;
                        }
                        else
                        {
                            comm.ReconcileText = cbo_Reason.SelectedValue.Trim();
                        }
                    }
                    else
                    {
                        if (txt_ReconcileText.Text.Trim() != "")
                        {
                            comm.ReconcileText = txt_ReconcileText.Text;
                        }
                        else
                        {
                            comm.ReconcileText = StatusCodes.GetCommentStatusDescription(comm.Status);
                        }
                    }
                }

                try
				{
					_bsMgr.SaveComment(_loginContext, comm, true);
					if (commentEditControl != null)
					{
						CommentSaveValuesContext ctx = new CommentSaveValuesContext();ctx.SavedComment = comm;
						commentEditControl.SaveValues(ctx);
					}
					_closeWindow = true;
				}
				catch(TaraUserException tuex)
				{
					_formLoadMessage = tuex.UserMessage;
				}
			}
		}

		/// <summary>
		/// Closes the window in every case. When a merged comment exists, it walks the checked rows
		/// from last to first, reloads each thread's comment, reopens it with its reviewer category
		/// restored, and saves it. It then lets a temporary extension control in "MERGECANCEL" mode
		/// save its values and deletes the merged comment.
		/// </summary>
		protected void lnk_ApplyCancel_Click(object sender, EventArgs e)
		{
			_closeWindow = true;
			IList conflictComments = new ArrayList();
			if (_sessionStuff.mergeCommentId != 0)
			{
				try
				{
					for (int i = rep_Threads.Items.Count - 1 ; i >= 0 ; i--)
					{
						RepeaterItem item = rep_Threads.Items[i];
						CheckBox chk = (CheckBox)item.FindControl("chk_Include");
						if (chk.Checked)
						{
							D.CommentDTO comm = _sessionStuff.comments[i][0];
							comm = _bsMgr.GetComment(_loginContext, comm.ObjectId);
							comm.Status = "O";
							comm.CategoryText = comm.ReviewerCategoryText;
							_bsMgr.SaveComment(_loginContext, comm, true);
							conflictComments.Add(comm);
                            //just 1 second delay due to createDate related sorting problems.
                            System.Threading.Thread.Sleep(1000);
						}
					}
					if (_windowEditExtensionDTO != null)
					{
						D.CommentDTO comm = _bsMgr.GetComment(_loginContext, _sessionStuff.mergeCommentId);
						CommentSaveValuesContext ctx = new CommentSaveValuesContext();
						ctx.SavedComment = comm;
						ctx.OtherAffectedComments = new D.CommentDTO[conflictComments.Count];
						conflictComments.CopyTo(ctx.OtherAffectedComments, 0);
						// This control instance is never added to the page; it exists only to run
						// SaveValues for the cancelled merge.
						ITaraWebExtensionControlSet commentEditControl = (ITaraWebExtensionControlSet)this.LoadControl(
							_windowEditExtensionDTO.path.ToString());
						commentEditControl.ID = "tempCommentEditControl";
						commentEditControl.Initialize(_appMgr, _controller, this, _windowEditExtensionDTO.controlElement, "MERGECANCEL", comm);
						commentEditControl.SaveValues(ctx);
					}

					_bsMgr.DeleteComment(_loginContext, _sessionStuff.mergeCommentId);
				}
				catch(TaraUserException tuex)
				{
					_formLoadMessage = tuex.UserMessage;
				}
			}
		}

		/// <summary>
		/// Returns false and sets an encoded message when the special-character check fails, or, in
		/// rich mode, when the footnote/endnote or duplicate-image check against the original text
		/// fails.
		/// </summary>
		protected bool validateValidData()
		{

			bool _isValidated = true;
			if (WebUtils.ValidateSpecialCharacter(txt_ParagraphText.Text, _sessionStuff.richEditing) ||
				(_sessionStuff.richEditing && WebUtils.ValidateFootNotesOrEndNotesParagraph(_sessionStuff.originalText, txt_ParagraphText.Text)) ||
				(_sessionStuff.richEditing && WebUtils.ValidateDuplicateImages(_sessionStuff.originalText, txt_ParagraphText.Text))	)
			{
				lbl_ErrMesgPara.Text = System.Web.HttpUtility.HtmlEncode(Resources.MergeChanges.CustomResource1);
				_isValidated = false;
			}
			return _isValidated;
		}

		/// <summary>
		/// Checks only the boxes of the visible panel: the paragraph text when editing, otherwise
		/// the comment text and then the reconcile text when accepting. Only the first box over the
		/// limit is reported; for example, with a limit of 100, a 101-character paragraph sets the
		/// field to false.
		/// </summary>
		protected bool validateMaxTextLength()
		{
			if (pnl_EditText.Visible && txt_ParagraphText.Text.Length > _MaxTextLength)
			{
				lbl_ErrMesgPara.Text = Resources.MergeChanges.CustomResource2 + _MaxTextLength + Resources.MergeChanges.CustomResource3;
				_valMaxTextLength	 = false;
			}
			else
				if (pnl_Accept.Visible)
			{
				if (txt_CommentText.Text.Length > _MaxTextLength)
				{
					lbl_ErrMesgComment.Text = Resources.MergeChanges.CustomResource4 + _MaxTextLength + Resources.MergeChanges.CustomResource3;
					_valMaxTextLength	    = false;
				}
				else
				{
					if (txt_ReconcileText.Text.Length > _MaxTextLength)
					{
						lbl_ErrMesgReconcile.Text = Resources.MergeChanges.CustomResource5 + _MaxTextLength + Resources.MergeChanges.CustomResource3;
						_valMaxTextLength	   = false;
					}
					else
						_valMaxTextLength	   = true;
				}
			}
			else
				_valMaxTextLength	   = true;

			return _valMaxTextLength;
		}


	}
}
