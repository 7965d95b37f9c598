/*
 * Answers AJAX calls from a review's paragraph editor with small XML or plain-text replies, chosen
 * by the mode parameter. Each request first looks up the session's review controller by vid, reads
 * the posted proposal and category fields, and strips the client paragraph id down to its bare
 * value. Every mode except bookmark deletion then loads the paragraph's comment details and works
 * out the original and displayed text. It then branches to a lock check, a category query, saving
 * through SaveNewComment, or creating a bookmark. SaveNewComment reports its outcome as a number,
 * which the Update branch maps to a status element.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.Review
{
	public class ShowMarkupAjax : TaraWeb.Code.TaraPage
	{
		/// <summary>
		/// Filled by GetComments; PageLoadEvent, GetOriginalText and SaveNewComment read element 0,
		/// so it must hold at least one entry.
		/// </summary>
		protected   BSInterface.DTOs.ParagraphCommentDetailsDTO[] _allParagraphInfo;
		protected   CommentMode						_commentMode;
		protected   bool							_referenceOnly;   

		protected   int								_documentId;
		protected   string 							_formatName;
		protected   string 							_paragraphId;                
		protected   string 							_originalText;                
		protected   string 							_paragraphText;
		protected   int								_objectId;

		protected   TaraWeb.Code.ReviewController	_controller;
	  

		/// <summary>
		/// Key used with the session to find this request's ReviewController.
		/// </summary>
		protected   String							_vid;                  
		protected   String							_mode;

		protected   bool							_AllowProposedChange;
		protected   bool							_AllowPdfAsImageReview;
		protected   bool							_richEditing;

		/// <summary>
		/// Posted form values: the edited paragraph HTML, the HTML it was edited from, and the
		/// untransformed original that SaveNewComment uses for its staleness check.
		/// </summary>
		protected   String							_proposedChange, _originalParagraphText, _originalNonTinyMCE;
		protected   String[]						_commentCategory;
		protected   String							_commentCategoryText;

		/// <summary>
		/// Lower-cased rich-text permission, echoed as is in the tinymceallow element of the Query
		/// reply.
		/// </summary>
		protected   String							_isUserTypeRichTextEditing;
		/// <summary>
		/// Runs the whole request: shared setup first, then either bookmark deletion or the
		/// paragraph modes. Most branches call Response.End, so nothing after that call in the
		/// branch runs.
		/// </summary>
		protected   override void PageLoadEvent(object sender, System.EventArgs e)
		{	
			_isUserTypeRichTextEditing = _loginContext.UserTypeRuntimePermission.CMP_TINYMCE_BUTTON.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);

			_vid = Request["vid"];
			_documentId = Utils.ParseOptionalInt(Request["documentid"],0);

			_controller = TaraWeb.Code.ReviewController.Get(Session, _vid);
			// Response.Redirect ends the request here, so later lines never work with a null
			// controller.
			if (_controller == null)
				Response.Redirect(_appMgr.Logging.GetErrorRedirectUrl(TaraWeb.Code.Logging.ErrorType.NO_REVIEW_CONTROLLER));

			_proposedChange			= Utils.ParseOptionalString(Request.Form["html"], "");
			_originalParagraphText	= Utils.ParseOptionalString(Request.Form["originalHtml"], "");
			_originalNonTinyMCE		= Utils.ParseOptionalString(Request.Form["originalNonTinyMCE"], "");

			_commentCategory	= _bsMgr.GetCommentCategory(_loginContext, _controller.ReviewId);
			_commentCategoryText= Utils.ParseOptionalString(Request.Form["commentCategory"], "");

			_mode = Utils.ParseOptionalString(Request["mode"], "");
			string paragraphid = Utils.ParseOptionalString(Request.QueryString["paragraphid"], "");
			// Client ids wrap the paragraph id, e.g. "paragraph12_text" becomes "12"; the bare id
			// is also stored on the controller.
			_paragraphId = paragraphid.Replace("paragraph","").Replace("_text","");
			_controller.paragraphId = _paragraphId;


			// Deletion needs no paragraph data, so it skips loading comments and writes no reply
			// body.
			if( _mode=="DeleteBookmark")
			{
				// A.05b: Delete bookmark
				string bookmarkId = Utils.ParseOptionalString(Request.QueryString["bookmarkId"], "");
				// An empty id does nothing; a non-numeric id makes Convert.ToInt32 throw.
				if ( bookmarkId!="")
					_bsMgr.DeleteBookmark(_loginContext, Convert.ToInt32(bookmarkId));
			}
			else
			{
				// Rich editing needs a format that supports it and a server version that does not
				// compare below 3.5.0; SaveNewComment repeats this test.
				_richEditing =  _controller.FileFormatDTO.SupportsRichTextEditing &&  !(Utils.CompareVersionStrings(_controller.DocumentDTO.ServerVersion, "3.5.0")<0);
				_formatName = _controller.DocumentDTO.FormatName;
				_AllowProposedChange	= _controller.AllowProposedChange;
				_AllowPdfAsImageReview	= _controller.AllowPdfAsImageReview;

				// Must run before GetOriginalText and the _paragraphText line, since both read
				// _allParagraphInfo[0].
				GetComments();
				GetOriginalText();
				_paragraphText = HtmlUtils.TinyMCENbspConversion(_allParagraphInfo[0].ParagraphHTMLText, _controller.CurrentNBSPReplacementEntity, false);

				// reset content type
				Response.ContentType = "text/XML";

				// When proposals are not allowed, every mode gets the same refusal reply and does
				// no mode-specific work.
				if (!_AllowProposedChange)
				{
					Response.Write("<comment>" +
									"<paragraphStatus>NOTALLOWPROPOSEDCHANGE</paragraphStatus>" +
									"<originalText><![CDATA[<span style='color: #ff0000;font-size:10pt;font-weight:bold;'>" + Resources.ShowMarkupAjax.NOTALLOWPROPOSEDCHANGES +"</span>]]></originalText>" +
									"</comment>");
				}
				else
				{
				switch ( _mode)
				{	
					// Replies in plain text, not XML: "locked" when the controller reports an edit
					// in progress for this paragraph, otherwise "ok".
					case "checkislock":

						if ( _controller.IsEditInProgress(_paragraphId))
						{
							Response.Write("locked");
							Response.End();
						}
						else
						{
							Response.Write("ok");
							Response.End();
						}

						
						break;

					case "toolbar":

						Response.Write("<buttons></buttons>");

						Response.End();

						break;

					case "Query":

						// A locked paragraph gets only the locked status; Response.End stops the
						// request, so no category list follows.
						if ( _controller.IsEditInProgress(_paragraphId))
						{
							Response.Write("<comment>" +
											"<paragraphStatus>locked</paragraphStatus>" +
											"</comment>");
							Response.End();
						}
						
						// Get comment category
						string commentCategoryOutput = "<commentCategory>";
						string[] commentCategoryArr = _bsMgr.GetCommentCategory(_loginContext, _controller.ReviewId);
						bool blankCategoryFound = SharedUtils.HasBlankCategory(commentCategoryArr);
						// Under mandatory categorization, a list that has no blank category gets a
						// synthetic "<Blank>|Y" entry first.
						if (_controller.ShowMandatoryCategorization)
							if (!blankCategoryFound)
								commentCategoryOutput += "<category><![CDATA[" + Server.HtmlEncode("<Blank>|Y") + "]]></category>";
						string blankCategory = SharedUtils.GetBlankCategory(commentCategoryArr);
						// Each category is sent HTML-encoded inside CDATA as name|flag, e.g.
						// "Minor|N"; only the list's own blank category is flagged Y, and only
						// under mandatory categorization.
						foreach (string commentCategory in _commentCategory)
						{
							if (_controller.ShowMandatoryCategorization & blankCategoryFound && commentCategory.Equals(blankCategory))
								commentCategoryOutput += "<category><![CDATA[" + Server.HtmlEncode(commentCategory + "|Y") + "]]></category>";
							else
								commentCategoryOutput += "<category><![CDATA[" + Server.HtmlEncode(commentCategory + "|N") + "]]></category>";
						}
						commentCategoryOutput += "</commentCategory>";

						// CDataContent stops paragraph HTML that contains "]]>" from closing the
						// CDATA section early.
						string output = "<comment>" + commentCategoryOutput +
										"<tinymceallow>" + _isUserTypeRichTextEditing + "</tinymceallow>" +
										"<paragraphStatus>ok</paragraphStatus>" +
										"<originalText><![CDATA[" + CDataContent(_paragraphText) + "]]></originalText>" +
										"</comment>";

						Response.Write(output);
						Response.End();

						break;

					// The code picks the reply: 0 NOCHANGE, -1 ERROR, -3 invalid text, -4 missing
					// category, -5 stale original. Any other value, including -2 from a caught
					// exception and a positive id from a save, gives REFRESH.
					case "Update":
						int retVal = SaveNewComment();
						if (retVal == 0)
							Response.Write("<comment>" +
											"<originalText><![CDATA[" + CDataContent(_paragraphText) + "]]></originalText>" +
											"<status>NOCHANGE</status>" +
											"</comment>");
						else if (retVal == -1)
							Response.Write("<comment>" +
											"<originalText><![CDATA[" + CDataContent(_paragraphText) + "]]></originalText>" +
											"<status>ERROR</status>" +
											"</comment>");
						else if (retVal == -3)
							Response.Write("<comment><paragraphStatus>PROPOSEDCHANGEINVALIDTEXT</paragraphStatus>" +
											"<alertMsg><![CDATA[" + Resources.ShowMarkup.CustomResource10 + "]]></alertMsg>" +
											"<originalText><![CDATA[" + CDataContent(_paragraphText) + "]]></originalText>" +
											"<status>NOCHANGE</status>" +
											"</comment>");
						else if (retVal == -4)
							Response.Write("<comment>" +
											"<paragraphStatus>MANDATORYCATEGORIZATIONERROR</paragraphStatus>" +
											"<alertMsg><![CDATA[" + Resources.ShowMarkup.CustomResource32 + "]]></alertMsg>" +
											"<originalText><![CDATA[" + CDataContent(_paragraphText) + "]]></originalText>" +
											"<proposedChange><![CDATA[" + CDataContent(_proposedChange) + "]]></proposedChange>" +
											"<status>NOCHANGE</status>" +
											"</comment>");
						else if (retVal == -5)
							Response.Write("<comment>" +
											"<paragraphStatus>ORIGINALTEXTNOTLATEST</paragraphStatus>" +
											"<alertMsg><![CDATA[" + Resources.ShowMarkup.CustomResource34 + "]]></alertMsg>" +
											"<originalText><![CDATA[" + CDataContent(_paragraphText) + "]]></originalText>" +
											"<status>NOCHANGE</status>" +
											"</comment>");
						else
							Response.Write("<comment><originalText></originalText><status>REFRESH</status></comment>");
						break;

					// At most one bookmark per user and paragraph: the list is filtered to the
					// current subject, and a match returns without writing a reply.
					case "CreateBookmark":
						// A.05a: Create Bookmark
						string bookmarkType = Request["bookmarkType"].ToString();

						BSInterface.DTOs.ListBookmarkParamsDTO listBookmarksParameters = new BSInterface.DTOs.ListBookmarkParamsDTO(); 
 
						listBookmarksParameters.ReviewId = _controller.ReviewId;
						listBookmarksParameters.DocumentId = _documentId;
						listBookmarksParameters.ParagraphId = _paragraphId;
						listBookmarksParameters.IncludeSubjectDto = false; 
						listBookmarksParameters.SubjectIds	= new int[] {_loginContext.SubjectId}; 

						System.Collections.IList bookmarks = _bsMgr.ListBookmarks(_loginContext, listBookmarksParameters); 

						foreach (BSInterface.DTOs.BookmarkDTO b in bookmarks)
						{
							if (b.SubjectId == _loginContext.SubjectId)
								return;
						}

						string title = _bsMgr.GetTitleText(_loginContext, listBookmarksParameters.DocumentId, listBookmarksParameters.ParagraphId);
						// An empty title falls back to a resource text; a longer one is cut to 50
						// characters, e.g. an 80-character heading keeps characters 0 to 49.
						if (title == null || title.Length == 0)
						{
							title = Resources.ShowBookmark.CustomResource15.Trim();
						}
						else if (title.Length > 50)
						{
							title = title.Substring(0, 50);
						}

						BSInterface.DTOs.BookmarkDTO bookmark = new BSInterface.DTOs.BookmarkDTO(); 

						bookmark.DocumentId = listBookmarksParameters.DocumentId;
						bookmark.ReviewId    = listBookmarksParameters.ReviewId;
						TaraWeb.Code.WebUtils.ValidateString(title, "bookmark");
						bookmark.ParagraphId = listBookmarksParameters.ParagraphId; 
						bookmark.Title = title;
						bookmark.BookmarkText = "";
						// Only the exact value "Private" gives a private bookmark (0); any other
						// type is public (1).
						bookmark.PublicView = bookmarkType == "Private" ? 0 : 1; 
						bookmark.ObjectId = _objectId;

						int val = _bsMgr.SaveBookmark(_loginContext, bookmark);
		  
						// The controller comes from the session, so other requests can hold it
						// too; the lock makes the Contains check and the Add one step, so each
						// paragraph id is recorded once.
						lock (_controller)
						{
							if (!_controller.BookmarkParaIds.Contains(_paragraphId))
							{
								_controller.BookmarkParaIds.Add(_paragraphId);
							}
						}

						Response.Write("<comment><originalText></originalText><status>REFRESH</status></comment>"); 

						break;
				}
				}
			}
		}

		/// <summary>
		/// Takes the OriginalText of the first comment thread whose head has one, or else the
		/// current paragraph HTML; paragraph id "-1" skips the search.
		/// </summary>
		private void GetOriginalText()
		{
			if (_paragraphId != null && !_paragraphId.Equals("-1"))
			{
				foreach (BSInterface.DTOs.CommentDTO[] comment in _allParagraphInfo[0].Comments)
				{
					if (!Utils.StringIsEmpty(comment[0].OriginalText))
					{
						_originalText = comment[0].OriginalText;
						break;
					}
				}
			}
			if (_originalText == null) _originalText = _allParagraphInfo[0].ParagraphHTMLText;

		}

		/// <summary>
		/// Filters by review, document and paragraph, adds the document's modification count when
		/// the document is found, and requests subjects and original texts. _originalText is passed
		/// as it stands, since PageLoadEvent calls this before GetOriginalText.
		/// </summary>
		private void GetComments()
		{
			BSInterface.DTOs.ListCommentParamsDTO Parameter = new BSInterface.DTOs.ListCommentParamsDTO();

			Parameter.ReviewId				= _controller.ReviewId;
			Parameter.DocumentId			= _documentId;
			Parameter.ParagraphId			= _paragraphId;
			Parameter.IncludeSubjectDto		= true;
			Parameter.IncludeOriginalTextForComments = true;

			BSInterface.DTOs.DocumentDTO documentDto = _bsMgr.GetDocument(_loginContext, _documentId, _controller.ReviewId);
			if (documentDto!=null) 
				Parameter.ModificationCount = documentDto.ModificationCount;

			_allParagraphInfo =  _bsMgr.GetParagraphCommentDetails(_loginContext, Parameter, _originalText);

		}

		/// <summary>
		/// Builds and saves a comment or proposed change and returns the saved object id, or a
		/// rejection code. The checks run in order (category, change detection, XML validity, text
		/// validation, staleness), so the first check that fails decides the code; any exception
		/// becomes -2.
		/// </summary>
		private int SaveNewComment()
		{
			string originaltext = "";
			try
			{
				// A.06: Insert new Comment
				if (_controller.ShowMandatoryCategorization)
				{
					// -4: mandatory categorization with a blank category selected.
					if (SharedUtils.IsBlankCategory(_commentCategoryText))
						return -4;
				}

				BSInterface.DTOs.CommentDTO commentDTO = new BSInterface.DTOs.CommentDTO(); 
				commentDTO.ParentCommentId = 0;
				commentDTO.DocumentId = _documentId;
				commentDTO.ReviewId = _controller.ReviewId;
				commentDTO.ParagraphId = (_paragraphId == null) ? "-1" : _paragraphId; 
				commentDTO.CommentText = "";
     
				bool richEditing = _controller.FileFormatDTO.SupportsRichTextEditing && !(Utils.CompareVersionStrings(_controller.DocumentDTO.ServerVersion, "3.5.0")<0);
				// Rich HTML is normalized in this order before comparison and storage, with
				// non-editable content and bookmarks restored from the posted original; the
				// original also goes through the structure, comment-removal and format steps.
				if (richEditing)
				{
					_proposedChange = Shared.HtmlUtils.FixParagraphsStructure(_proposedChange, _controller.CurrentNBSPReplacementEntity);
					_proposedChange	= Shared.HtmlUtils.RemoveComment(_proposedChange);
					_proposedChange = Shared.HtmlUtils.FixNonEditableContent(_proposedChange, _originalParagraphText);
					_proposedChange = Shared.HtmlUtils.CleanupRunningId(_proposedChange); 
					_proposedChange = Shared.HtmlUtils.FixBookmarks(_proposedChange, _originalParagraphText); 
					_proposedChange = Shared.HtmlUtils.ConvertToTinyMCEFormat(_proposedChange);

					originaltext = Shared.HtmlUtils.FixParagraphsStructure(_originalParagraphText, _controller.CurrentNBSPReplacementEntity);
					originaltext = Shared.HtmlUtils.RemoveComment(originaltext);
					originaltext = Shared.HtmlUtils.ConvertToTinyMCEFormat(originaltext);
				}

				// A proposal counts only when proposals are allowed, a paragraph id exists and
				// PostedStringsEqual finds the posted proposal different from the posted original;
				// otherwise the post is handled as a plain comment.
				bool proposedChangeMade = _AllowProposedChange && _paragraphId != null && !TaraWeb.Code.WebUtils.PostedStringsEqual(_proposedChange, _originalParagraphText);

				if (! proposedChangeMade)	// plain comment
				{
					// -1: a plain comment with empty text is not saved.
					if (commentDTO.CommentText.Length == 0)
						return -1;

					// Only PDF plain comments keep whatever original text the DTO holds.
					if (_controller.FileFormatDTO.FormatName != "PDF")
						commentDTO.OriginalText = null;

					commentDTO.CommentType				= "C";

					commentDTO.CategoryText				= _commentCategoryText;
				}
				else	// proposed change
				{
					// determine change type
					commentDTO.CommentType = "P"; 
					commentDTO.CategoryText = _commentCategoryText;

					// Rich editing stores the normalized texts; otherwise it stores the original
					// chosen by GetOriginalText and the proposal as posted.
					if (richEditing)
					{
						commentDTO.OriginalText = Shared.HtmlUtils.ConvertToTinyMCEFormat(originaltext); 
						commentDTO.ParagraphText = Shared.HtmlUtils.ConvertToTinyMCEFormat(_proposedChange);
					}
					else
					{
						commentDTO.OriginalText = _originalText;
						commentDTO.ParagraphText = _proposedChange;
					}

					commentDTO.UpdateDate =  DateTime.Now;

					// 0: under rich editing, a proposal or original that is not well-formed XML is
					// rejected as no change.
					if ((!TaraWeb.Code.WebUtils.IsValidXMLDocument(commentDTO.ParagraphText)) & richEditing)
						return 0;

					if ((!TaraWeb.Code.WebUtils.IsValidXMLDocument(commentDTO.OriginalText)) & richEditing)
						return 0;

					// -3: a true result from any of these validators rejects the text; the
					// footnote and duplicate-image checks apply only under rich editing.
					if (TaraWeb.Code.WebUtils.ValidateSpecialCharacter(commentDTO.ParagraphText, richEditing))
						return -3;
					if ((richEditing) && (TaraWeb.Code.WebUtils.ValidateFootNotesOrEndNotesParagraph(commentDTO.OriginalText, commentDTO.ParagraphText)))
					{
						return -3;
					}

					if ((richEditing) && (TaraWeb.Code.WebUtils.ValidateDuplicateImages(commentDTO.OriginalText, commentDTO.ParagraphText)))
					{
						return -3;
					}
				}


				// -5: the paragraph already has proposals and its current HTML differs from the
				// posted untransformed original, e.g. latest "<p>b</p>" against posted "<p>a</p>".
				if (commentDTO.CommentType == "P")
				{
					string latestParaHTMLText = _allParagraphInfo[0].ParagraphHTMLText;
					if ((_allParagraphInfo[0].ProposedChanges != 0) && (latestParaHTMLText != _originalNonTinyMCE))
					{
						return -5;
					}
				}

				int objectIdResult = _bsMgr.SaveComment(_loginContext, commentDTO, true);

				commentDTO.ObjectId = objectIdResult;
				return objectIdResult;
			}
			catch (Exception)
			{
				// An exception from normalization, validation or saving is reported as -2.
				return -2;
			}
		}

		/// <summary>
		/// With track changes shown, recolors the insert and delete highlight spans in the
		/// participant's color, e.g. &lt;span class="hilightI"&gt; becomes &lt;span
		/// class='hilightI' style='color:…'&gt;; otherwise returns the plain text. Only those exact
		/// double-quoted openings are matched.
		/// </summary>
		public string getColoredParagraphText(string ObjectId, string ParagraphTextMarkup, string ParagraphText,  string subjectId)
		{
			if  (_controller.ShowTrackChange)
			{
				string clr = _bsMgr.GetParticipantsColor(Convert.ToInt32(subjectId), _controller.ColorMap);
				string prefix = "<span class='hilightI' style='color:" + clr + "'>";
				string prefix1 = ParagraphTextMarkup.Replace("<span class=\"hilightI\">", prefix);
				prefix = "<span class='hilightD' style='color:" + clr + "'>";
				return prefix1.Replace("<span class=\"hilightD\">", prefix);
			}
			else return ParagraphText;
		}

		/// <summary>
		/// Searches every paragraph's threads for the head comment with this id; DateTime.MinValue
		/// means no match.
		/// </summary>
		private DateTime GetLastUpdateDate(int headCommentId)
		{
			foreach (BSInterface.DTOs.ParagraphCommentDetailsDTO dto in _allParagraphInfo)
			{
				foreach (BSInterface.DTOs.CommentDTO[] comments in dto.Comments)
				{
					if (comments[0].ObjectId == headCommentId)
					{
						return comments[0].UpdateDate;
					}
				}
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Same search as GetLastUpdateDate, returning whether the matching head has replies, or
		/// false when none matches.
		/// </summary>
		private bool HavingReply(int headCommentId)
		{
			foreach (BSInterface.DTOs.ParagraphCommentDetailsDTO dto in _allParagraphInfo)
			{
				foreach (BSInterface.DTOs.CommentDTO[] comments in dto.Comments)
				{
					if (comments[0].ObjectId == headCommentId)
					{
						return comments[0].HasChildren;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Splits every "]]&gt;" so the value can sit inside CDATA, e.g. "a]]&gt;b" becomes
		/// "a]]]]&gt;&lt;![CDATA[&gt;b", which parses back to "a]]&gt;b"; null gives an empty
		/// string.
		/// </summary>
		private static string CDataContent(string value)
		{
			if (value == null)
				return "";
			return value.Replace("]]>", "]]]]><![CDATA[>");
		}

		private class SaveFailure : Exception
		{
			public SaveFailure(string message)
				: base(message)
			{ }
		}
		// ** *** ----  Constant ---- *** **

		// Comment mode
		protected enum CommentMode
		{
			DISABLED,
			CHANGE,         // Normal Mode
			REPLY           // Root mode
		}

		// Paragraph mode
		private enum ParagraphMode
		{
			ALL,
			GENERAL,
			NO_TEXT,
			TEXT
		}


		protected void ShowMarkup_PreRender(object sender, System.EventArgs e)
		{
		   
		}


		#region Web Form Designer generated code
		/// <summary>
		/// Attaches the PreRender handler before base initialization runs.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.PreRender += new EventHandler(ShowMarkup_PreRender);

		}
		#endregion
	}
}
