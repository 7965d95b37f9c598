/*
 * A templated ASP.NET control that builds a review navigator panel from the review state stored in
 * the session. During data binding, BindData looks up the ReviewController for the session and
 * Vid, adds one DocumentContainer per document, and for the active document only adds containers
 * chosen by the navigate mode and by whether a section is open. A final loop then instantiates the
 * matching template into each container, raises ItemDataBound and adds the container to Controls.
 * Command events raised by buttons inside the templates bubble up and are passed on as
 * ItemSelected. Vid and the templates must be set before DataBind is called, because BindData
 * reads them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Code
{
    public class ReviewNavigatorCtrl : TaraControlLoggedin
	{
		/// <summary>
		/// Template fields are filled from markup through the properties below and read only by
		/// BindData's final loop, which picks one per container type.
		/// </summary>
		private ITemplate _activeSectionTemplate = null;
		private ITemplate _inactiveSectionTemplate = null;
		private ITemplate _headingTemplate = null;
		private ITemplate _commentTemplate = null;
		private ITemplate _messageTemplate = null;
		private ITemplate _bookmarkTemplate = null;
        private ITemplate _editTemplate = null;
        private ITemplate _reviewZoneTemplate = null;
        private ITemplate _activeDocumentTemplate = null;
		private ITemplate _inactiveDocumentTemplate = null;
		private ITemplate _feedbackTemplate = null;
        /// <summary>
        /// Key passed together with the session to ReviewController.Get in BindData, so it has to
        /// be assigned before data binding.
        /// </summary>
        private string _vid;
		#region Properties
        public string Vid
        {
            get
            {
                return _vid;
            }

            set
            {
                _vid = value;
            }
        }

		/// <summary>
		/// TemplateContainer tells the page parser the type of Container in binding expressions, so
		/// a template can bind directly to members such as Container.Label or Container.Indent.
		/// </summary>
		[TemplateContainer(typeof(SectionContainer))]
		public ITemplate ActiveSectionTemplate
		{
			get
			{
				return _activeSectionTemplate;
			}
			set
			{
				_activeSectionTemplate = value;
			}
		}

		/// <summary>
		/// BindData uses this template instead of the active one when a SectionContainer's Active
		/// flag is false.
		/// </summary>
		[TemplateContainer(typeof(SectionContainer))]
		public ITemplate InactiveSectionTemplate
		{
			get
			{
				return _inactiveSectionTemplate;
			}
			set
			{
				_inactiveSectionTemplate = value;
			}
		}

		[TemplateContainer(typeof(HeadingContainer))]
		public ITemplate HeadingTemplate
		{
			get
			{
				return _headingTemplate;
			}
			set
			{
				_headingTemplate = value;
			}
		}

		[TemplateContainer(typeof(CommentContainer))]
		public ITemplate CommentTemplate
		{
			get
			{
				return _commentTemplate;
			}
			set
			{
				_commentTemplate = value;
			}
		}

		[TemplateContainer(typeof(MessageContainer))]
		public ITemplate MessageTemplate
		{
			get
			{
				return _messageTemplate;
			}
			set
			{
				_messageTemplate = value;
			}
		}

		/// <summary>
		/// BindData uses this template for the row of the document whose ObjectId equals the
		/// review's DocumentId, and InactiveDocumentTemplate for every other document row.
		/// </summary>
		[TemplateContainer(typeof(DocumentContainer))]
		public ITemplate ActiveDocumentTemplate
		{
			get
			{
				return _activeDocumentTemplate;
			}
			set
			{
				_activeDocumentTemplate = value;
			}
		}

		[TemplateContainer(typeof(DocumentContainer))]
		public ITemplate InactiveDocumentTemplate
		{
			get
			{
				return _inactiveDocumentTemplate;
			}
			set
			{
				_inactiveDocumentTemplate = value;
			}
		}

		[TemplateContainer(typeof(BookmarkContainer))]
		public ITemplate BookmarkTemplate
		{
			get
			{
				return _bookmarkTemplate;
			}
			set
			{
				_bookmarkTemplate = value;
			}
		}

		[TemplateContainer(typeof(EditContainer))]
		public ITemplate EditTemplate
		{
			get
			{
				return _editTemplate;
			}
			set
			{
				_editTemplate = value;
			}
		}

		[TemplateContainer(typeof(ReviewZoneContainer))]
		public ITemplate ReviewZoneTemplate
		{
			get
			{
				return _reviewZoneTemplate;
			}
			set
			{
				_reviewZoneTemplate = value;
			}
		}

		[TemplateContainer(typeof(FeedbackContainer))]
		public ITemplate FeedbackTemplate
		{
			get
			{
				return _feedbackTemplate;
			}
			set
			{
				_feedbackTemplate = value;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Raised for every CommandEventArgs bubbled up from controls inside any instantiated
		/// template, with the original command name and argument.
		/// </summary>
		public delegate void ItemSelectedEventHandler(ReviewNavigatorCtrl sender, CommandEventArgs e);
		public event ItemSelectedEventHandler ItemSelected;
		protected virtual void OnItemSelected(CommandEventArgs e)
		{
			if (ItemSelected != null)
				ItemSelected(this, e);
		}

		/// <summary>
		/// Raised once per container after its template has been instantiated into it but before it
		/// is added to Controls, so a handler can inspect or change the generated children.
		/// </summary>
		public delegate void ItemDataBoundEventHandler(ReviewNavigatorCtrl sender, Control c);
		public event ItemDataBoundEventHandler ItemDataBound;
		protected virtual void OnItemDataBound(Control c)
		{
			if (ItemDataBound != null)
				ItemDataBound(this, c);
		}
		#endregion
		
		/// <summary>
		/// Any CommandEventArgs, such as a button click carrying a CommandName, is re-raised as
		/// ItemSelected, and returning true stops it from bubbling further up the page. Other event
		/// arguments return false and keep bubbling to the parent.
		/// </summary>
		protected override bool OnBubbleEvent(object source, EventArgs e)
		{
			bool handled = false;

			CommandEventArgs ce = e as CommandEventArgs;
			if (ce != null)
			{
				OnItemSelected(ce);
				handled = true;
			}
			
			return handled;
		}
		
		#region Containers
		// Represents the data bound to a target section
	    public class SectionContainer : Control, INamingContainer
	    {
			private string _sectionId;
			private string _label;
            private bool _active;
			private int _indent;

            public SectionContainer(string sectionId, string label, bool active, int indent)
            {
				_sectionId = sectionId;
				_label = label;
                _active = active;
				_indent = indent;
			}

			public string SectionId
			{
				get
				{
					return _sectionId;
				}
			}

			public string Label
			{
				get
				{
					return _label;
				}
			}

			public bool Active
			{
				get
				{
					return _active;
				}
			}

			public int Indent
			{
				get
				{
					return _indent;
				}
			}
	    }

		/// <summary>
		/// Built by BindData with a null DocumentPart when comments are listed with no section
		/// open.
		/// </summary>
		public class CommentContainer : Control, INamingContainer
		{
            private CommentDTO _item;
            private string _documentPart;

			#region Constructors
			public CommentContainer(CommentDTO item, string documentPart)
			{
				_item = item;
				_documentPart = documentPart;
			}
			#endregion
			
			#region Properties
			public CommentDTO Item
			{
				get
				{
					return _item;
				}
			}

            public string DocumentPart
            {
                get
                {
                    return _documentPart;
                }
            }

            /// <summary>
            /// A ParagraphId of "-1" always maps to "G", and otherwise the comment's own
            /// CommentType is returned. Example: ParagraphId "-1" gives "G", and ParagraphId "12"
            /// with CommentType "X" gives "X". The "-1" value is also what BindData accepts without
            /// a document map check.
            /// </summary>
            public string CommentTypeImage
            {
                get
                {
                    if (_item.ParagraphId.Equals("-1"))
                    {
                        return "G";
                    }
                    else
                    {
                        return _item.CommentType;
                    }
                }
            }

			#endregion
		}

		public class HeadingContainer : Control, INamingContainer
		{
			private TocEntryDTO _item;

			#region Constructors
			public HeadingContainer(TocEntryDTO item)
			{
				_item = item;
			}
			#endregion
			
			#region Properties
			public TocEntryDTO Item
			{
				get
				{
					return _item;
				}
			}
			#endregion
		}
		
		public class MessageContainer : Control, INamingContainer
		{
			public string _item;

			#region Constructors
			public MessageContainer(string item)
			{
				_item = item;
			}
			#endregion
			
			#region Properties
			public string Item
			{
				get
				{
					return _item;
				}
			}
			#endregion
		}

		public class DocumentContainer : Control, INamingContainer
		{
			private DocumentDTO _item;
			private bool _active;

			#region Constructors
			public DocumentContainer(DocumentDTO item, bool active)
			{
				_item = item;
				_active = active;
			}
			#endregion
			
			#region Properties
			public DocumentDTO Item
			{
				get
				{
					return _item;
				}
			}

			public bool Active 
			{
				get
				{
					return _active;
				}
			}
			
			/// <summary>
			/// Gives the client-side script to attach to the document row, calling the three
			/// functions in the order written. When no document is bound it returns an empty
			/// string, so no script is attached.
			/// </summary>
			public string OnClientClickScript
			{
				get 
				{
					if (Item != null)
						return "handle_SwitchDoc(); handle_DocumentChange(); ShowLoadingDocumentScreen();";
					else
						return string.Empty;
				}
			}
			#endregion
		}

		public class BookmarkContainer : Control, INamingContainer
		{
            private BookmarkDTO _item;
            private string _documentPart;
            /// <summary>
            /// Subject of the current review, compared with the bookmark's SubjectId when choosing
            /// the icon.
            /// </summary>
            private int _subjectId;

			#region Constructors
			public BookmarkContainer(BookmarkDTO item, string documentPart, int subjectId)
			{
				_item = item;
				_documentPart = documentPart;
                _subjectId = subjectId;
			}
			#endregion
			
			#region Properties
			public BookmarkDTO Item
			{
				get
				{
					return _item;
				}
			}

            public string DocumentPart
            {
                get
                {
                    return _documentPart;
                }
            }

			#endregion

            /// <summary>
            /// If you don't specify an open section, 
            /// you will see MessageContainer as "Bookmarks are displayed in layout mode only"
            /// So while expanding where ever sectionid is null we have only the message container added
            /// This property is used to display icons on the side
            /// At present we have [03/22/2007] 3 types of bookmarks as given below
            /// 1. Public bookmark that belongs to current editfile and subject 
            /// gets 'BPublic' icon
            /// 2. Private bookmark that belongs to current editfile and subject 
            /// gets 'BPrivate' icon
            /// 3. Public bookmark that belongs to some other subject gets no icon 
            /// since the comments can be edited or deleted by this bookmark's subject 
            /// but the user
            /// has review zone to view this comment.
            /// </summary>
            public string CommentTypeImage
            {
                // Checked in this order: ParagraphId "-1" gives "BG" whatever the visibility.
                // PublicView 1 gives "BPublic" when the bookmark's SubjectId matches the current
                // subject, and "BG" otherwise. Any other PublicView value gives "BPrivate" without
                // comparing subjects.
                get
                {
                    if (_item.ParagraphId.Equals("-1"))
                    {
                        return "BG";
                    }
                    else if (_item.PublicView == 1)
                    {
                        if (this._subjectId== this._item.SubjectId)
                        {
                            return "BPublic";
                        }
                        else
                        {
                            return "BG";
                        }
                    }
                    else
                    {
                        return "BPrivate";
                    }
                }
            }
		}

        public class EditContainer : Control, INamingContainer
        {
            private EditDTO _item;
            private string _documentPart;
            private int _subjectId;

            #region Constructors
            public EditContainer(EditDTO item,string documentPart, int subjectId)
            {
                _item = item;
                _documentPart = documentPart;
                _subjectId = subjectId;
            }
            #endregion

            #region Properties
            public EditDTO Item
            {
                get
                {
                    return _item;
                }
            }
            public string DocumentPart
            {
                get
                {
                    return _documentPart;
                }
            }

            #endregion

            /// <summary>
            /// If you don't specify an open section, 
            /// you will see MessageContainer as "Edits are displayed in layout mode only"
            /// So while expanding where ever sectionid is null we have only the message container added
            /// This property is used to display icons on the side
            /// At present we have [08/08/2012] 2 edit states as given below
            /// 1. current editfile and subject has the checkout state
            /// gets 'iconESmall.gif' icon
            /// 2. Some other subject has the checkout state these edits gets no icon 
            /// </summary>
            public string CommentTypeImage
            {
                // Only the first edit role that is both a contributor and checked out is
                // considered. If that role belongs to the current subject the result is
                // "iconESmall.gif". If no such role exists, or it belongs to another subject, the
                // result is "iconEGreySmall.gif". A null item returns the .png name.
                get
                {
                    if (_item != null)
                    {
                        EditRoleDTO editRole = _item.EditRoleDTOs.FirstOrDefault(r => r.IsContributor && r.CheckOut);
                        if (editRole != null && editRole.SubjectId == this._subjectId)
                        {
                            return "iconESmall.gif";
                        }
                        else
                        {
                            return "iconEGreySmall.gif";
                        }
                    }
                    else
                    {
                        return "iconEGreySmall.png";
                    }
                }
            }
        }

        public class ReviewZoneContainer : Control, INamingContainer
        {
            private ExtendedEditRoleDTO _item;
            private string _documentPart;
            private int _subjectId;

            #region Constructors
            public ReviewZoneContainer(ExtendedEditRoleDTO item, string documentPart, int subjectId)
            {
                _item = item;
                _documentPart = documentPart;
                _subjectId = subjectId;
            }
            #endregion

            #region Properties
            public ExtendedEditRoleDTO Item
            {
                get
                {
                    return _item;
                }
            }
            public string DocumentPart
            {
                get
                {
                    return _documentPart;
                }
            }

            #endregion

            /// <summary>
            /// If you don't specify an open section, 
            /// you will see MessageContainer as "Edits are displayed in layout mode only"
            /// So while expanding where ever sectionid is null we have only the message container added
            /// This property is used to display icons on the side
            /// At present we have [08/08/2012] 2 edit states as given below
            /// 1. current editfile and subject has the checkout state
            /// gets 'iconESmall.gif' icon
            /// 2. Some other subject has the checkout state these edits gets no icon 
            /// </summary>
            public string CommentTypeImage
            {
                // Unlike EditContainer, this compares the current subject with the review zone
                // role's own SubjectId, with no checkout test. A null item returns the .png name.
                get
                {
                    if (_item != null)
                    {
                        if (_subjectId == this._item.SubjectId)
                        {
                            return "iconESmall.gif";
                        }
                        else
                        {
                            return "iconEGreySmall.gif";
                        }
                    }
                    else
                    {
                        return "iconEGreySmall.png";
                    }
                }
            }
        }

        public class FeedbackContainer : Control, INamingContainer
        {
            private string _paragraphText;
            private string _paragraphId;
            private string _feedbackType;

            #region Constructors
            public FeedbackContainer(string paragraphText, string paragraphId, string feedbackType)
            {
                // Longer text is cut so the stored value is exactly 100 characters. Example: a
                // 150-character paragraph keeps its first 97 characters and gains "...", making 97
                // + 3 = 100. Text of exactly 100 characters is kept unchanged.
                if (paragraphText.Length > 100)
                    paragraphText = string.Format("{0}...", paragraphText.Substring(0, 97));
                _paragraphText = paragraphText;
                _paragraphId = paragraphId;
                _feedbackType = feedbackType;
            }
            #endregion

            #region Properties
            public string ParagraphText
            {
                get
                {
                    return _paragraphText;
                }
            }

            public string ParagraphId
            {
                get
                {
                    return _paragraphId;
                }
            }

            public string FeedbackType
            {
                get
                {
                    return _feedbackType;
                }
            }
            #endregion
        }
		#endregion

		protected void ShowContents()
		{
		
		}
		
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so designer setup is in place before the
		/// Init event reaches subscribers.
		/// </summary>
		protected override void OnInit(EventArgs e)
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
		}

        /// <summary>
        /// Controls are cleared first so that rebinding replaces the previous containers instead of
        /// appending to them. EnsureChildControls runs only after BindData has filled Controls, so
        /// a later EnsureChildControls call finds the child controls already marked as created.
        /// </summary>
        protected override void OnDataBinding(EventArgs e)
        {
            // Clear any previously bound data
            Controls.Clear();

            // Make sure no composition has been done before binding the data
            BindData();

            EnsureChildControls();

            base.OnDataBinding(e);
        }

        private void BindData()
        {
            // Review state, such as the documents, active document, navigate mode, open section,
            // subject and file format, is looked up per session and Vid.
            ReviewController review = ReviewController.Get(Session, _vid);

            // bind to a local collection used to construct the control hierarchy (this
            // will ultimately be moved to the Controls collection
            ArrayList tmpControls = new ArrayList();

            DocumentDTO[] docs = review.Documents;
            // Each document gets one row. Only the active document continues to the mode-specific
            // items, which are therefore appended directly after its row. Example: documents A, B
            // and C with B active give A, B, B's items, then C.
            foreach (DocumentDTO item in docs)
            {
				DocumentContainer docContainer = new DocumentContainer(item, item.ObjectId == review.DocumentId); 
				tmpControls.Add(docContainer);
				if (item.ObjectId != review.DocumentId)
					continue;

                // In contents mode the adapter appends the table of contents. The comment,
                // bookmark, edit, review zone and feedback lists are then refreshed, but none of
                // these calls adds containers here.
                if (review.NavigateMode == ReviewController.NavMode.CONTENTS)
                {
                    review.FileFormatAdapter.GenerateTOC(review, tmpControls);
                    //Comment List
                    review.RefreshCommentList();
                    //Bookmark List
                    review.RefreshBookmarkList();
                    //Edit List
                    review.RefreshEditList();
                    //Review Zone List
                    review.RefreshOwnerReviewZoneList();
                    //Feedback List
                    review.RefreshFeedbackList();
                }
                else if (review.NavigateMode == ReviewController.NavMode.BOOKMARKS)
                {
                    ArrayList tlBookmarks = review.GetBookmarkList();
                    // A null SectionId means no section is open, so bookmarks are listed from the
                    // review's list. Otherwise locating them is left to the adapter's layout mode.
                    if (review.SectionId == null)
                    {
                        int bookMarkCount = 0;
                        foreach (BookmarkDTO tlBookmark in tlBookmarks)
                        {
                            // A bookmark is filtered out only when the format supports a document
                            // map and is one of the Word format names. In that case it is kept
                            // only if its ParagraphId is valid in WordDocumentMap or is "-1".
                            // Bookmarks in every other format are added unconditionally.
                            if (review.FileFormatDTO.SupportsDocumentMap)
                            {
                                //In MSWord Client server both browser and client can make edits and insert comments
                                if (review.FileFormatDTO.FormatName == "MSWord" || review.FileFormatDTO.FormatName == "MSWordDocx"
                                    || review.FileFormatDTO.FormatName == "MSWordRtf" || review.FileFormatDTO.FormatName == "MSWordDocm"
                                    || review.FileFormatDTO.FormatName == "MSWordDot" || review.FileFormatDTO.FormatName == "MSWordDotm" || review.FileFormatDTO.FormatName == "MSWordDotx")
                                {
                                    if (review.WordDocumentMap.ParagraphIdIsValid(tlBookmark.ParagraphId) || tlBookmark.ParagraphId == "-1")
                                    {
                                        tmpControls.Add(new BookmarkContainer(tlBookmark, null, review.SubjectId));
                                        bookMarkCount++;
                                    }
                                }
                                else
                                {
                                    tmpControls.Add(new BookmarkContainer(tlBookmark, null, review.SubjectId));
                                    bookMarkCount++;
                                }
                            }
                            else
                            {
                                tmpControls.Add(new BookmarkContainer(tlBookmark, null, review.SubjectId));
                                bookMarkCount++;
                            }
                        }
                        // When no bookmark passed the filter, including when the list was empty, a
                        // single message row is added instead.
                        if (tlBookmarks.Count == 0 || bookMarkCount == 0)
                        {
                            tmpControls.Add(new MessageContainer(Resources.FileFormats.CustomResource3));
                        }
                    }
                    else
                    {
                        // For PDF documents with a section open, nothing is added, not even a
                        // message row.
                        if (review.FileFormatDTO.FormatName != "PDF") //No need to locate bookmarks in case of PDFs
                        {
                            review.FileFormatAdapter.AddLayoutModeBookmarks(review, tmpControls);
                        }
                    }
                }
                else if (review.NavigateMode == ReviewController.NavMode.EDITS)
                {
                    ArrayList tlEdits = review.GetEditList();

                    int editCount = 0;

                    if (review.SectionId == null)
                    {
                        // Only edits with edit-in-Word enabled and a status other than "F" are
                        // listed and counted. If none qualify, the message row is added.
                        foreach (EditDTO tlEdit in tlEdits)
                        {
                            if (tlEdit.IsEditInWordEnabled && tlEdit.EditInWordStatus != "F")
                            {
                                editCount++;
                                tmpControls.Add(new EditContainer(tlEdit, null, review.SubjectId));
                            }
                        }
                        if (editCount == 0)
                        {
                            tmpControls.Add(new MessageContainer(Resources.FileFormats.CustomResource6));
                        }
                    }
                    else
                    {
                        // With a section open, layout mode edits are requested only for the Word
                        // format names. Other formats add no edit rows and no message.
                        if (review.FileFormatDTO.FormatName == "MSWord" || review.FileFormatDTO.FormatName == "MSWordDocx"
                                    || review.FileFormatDTO.FormatName == "MSWordRtf" || review.FileFormatDTO.FormatName == "MSWordDocm"
                                    || review.FileFormatDTO.FormatName == "MSWordDot" || review.FileFormatDTO.FormatName == "MSWordDotm"
                                    || review.FileFormatDTO.FormatName == "MSWordDotx")
                        {
                            review.FileFormatAdapter.AddLayoutModeEdits(review, tmpControls);
                        }
                    }
                }
                else if (review.NavigateMode == ReviewController.NavMode.REVIEWZONES)
                {
                    // The owner review zone list is refreshed before it is read, so the rows
                    // reflect the current state.
                    review.RefreshOwnerReviewZoneList();

                    IList<ExtendedEditRoleDTO> tlReviewZones = review.GetOwnerReviewZoneList();
                    int rZCount = 0;

                    if (review.SectionId == null)
                    {
                        // Every review zone is listed with no filtering. An empty list produces
                        // the message row.
                        foreach (ExtendedEditRoleDTO tlReviewZone in tlReviewZones)
                        {
                            tmpControls.Add(new ReviewZoneContainer(tlReviewZone, null, review.SubjectId));
                            rZCount++;
                        }
                        if (rZCount == 0)
                        {
                            tmpControls.Add(new MessageContainer(Resources.FileFormats.CustomResource10));
                        }
                    }
                    else
                    {
                        // With a section open, review zones come from the adapter for Word formats
                        // only.
                        if (review.FileFormatDTO.FormatName == "MSWord" || review.FileFormatDTO.FormatName == "MSWordDocx"
                                    || review.FileFormatDTO.FormatName == "MSWordRtf" || review.FileFormatDTO.FormatName == "MSWordDocm"
                                    || review.FileFormatDTO.FormatName == "MSWordDot" || review.FileFormatDTO.FormatName == "MSWordDotm"
                                    || review.FileFormatDTO.FormatName == "MSWordDotx")
                        {
                            review.FileFormatAdapter.AddLayoutModeReviewZones(review, tmpControls);
                            rZCount++;
                        }
                    }
                }
                else if (review.NavigateMode == ReviewController.NavMode.FEEDBACKS)
                {
                    ArrayList tlFeedbacks = new ArrayList();
                    // Feedback is fetched only for documents of type "FB". For any other type the
                    // list stays empty, so only the message row is shown.
                    if(review.DocumentDTO.DocumentType == "FB")
                        tlFeedbacks = review.GetFeedbackList();

                    foreach (FeedbackParagraphDTO item1 in tlFeedbacks)
                    {
                        tmpControls.Add(new FeedbackContainer(item1.ParagraphText, item1.ParagraphId, item1.FeedbackType));
                    }

                    if (tlFeedbacks.Count == 0)
                    {
                        tmpControls.Add(new MessageContainer(Resources.FileFormats.CustomResource11));
                    }
                }
                else
                {
                    //Refresh the Comment List 
                    review.RefreshCommentList();

                    ArrayList tlComments = review.GetCommentList();
                    if (review.SectionId == null)
                    {
                        int comCount = 0;
                        foreach (CommentDTO tlComment in tlComments)
                        {
                            // Also added checks for Client-Server since client-server will also have adapter loaded and 
                            // cannot simply call add layout mode comments since in the case of client server we have to filter
                            // out comments that have a paragraphId that does not exist in the wordDocMapx
                            if (review.FileFormatDTO.SupportsDocumentMap && review.FileFormatDTO.SupportsCollaborativeEditing)
                            {
                                //In MSWord Client server both browser and client can make edits and insert comments
                                if (review.FileFormatDTO.FormatName == "MSWord" || review.FileFormatDTO.FormatName == "MSWordDocx"
                                    || review.FileFormatDTO.FormatName == "MSWordRtf" || review.FileFormatDTO.FormatName == "MSWordDocm"
                                    || review.FileFormatDTO.FormatName == "MSWordDot" || review.FileFormatDTO.FormatName == "MSWordDotm" || review.FileFormatDTO.FormatName == "MSWordDotx")
                                {
                                    if (review.WordDocumentMap.ParagraphIdIsValid(tlComment.ParagraphId) || tlComment.ParagraphId == "-1")
                                    {
                                        tmpControls.Add(new CommentContainer(tlComment, null));
                                        comCount++;
                                    }
                                }
                                else
                                {
                                    tmpControls.Add(new CommentContainer(tlComment, null));
                                    comCount++;
                                }
                            }
                            else
                            {
                                tmpControls.Add(new CommentContainer(tlComment, null));
                                comCount++;
                            }
                        }
                        // When no comment was added, including when the list was empty, a single
                        // message row is added.
                        if (tlComments.Count == 0 || comCount == 0)
                        {
                            tmpControls.Add(new MessageContainer(Resources.FileFormats.CustomResource2));
                        }
                    }
                    else
                    {
                        // With a section open, comments are placed by the adapter for every
                        // format, with no format name check.
                        review.FileFormatAdapter.AddLayoutModeComments(review, tmpControls);
                    }
                }
            }
            // Each container's runtime type picks its template. The container classes all derive
            // directly from Control, so each matches exactly one branch. Section and document rows
            // also use their Active flag to choose between two templates.
            foreach (Control c in tmpControls)
            {
                ITemplate tmpl = null;

                if (c is HeadingContainer)
                {
                    tmpl = _headingTemplate;
                }
                else if (c is SectionContainer)
                {
                    if (((SectionContainer)c).Active)
                    {
                        tmpl = _activeSectionTemplate;
                    }
                    else
                    {
                        tmpl = _inactiveSectionTemplate;
                    }
                }
                else if (c is CommentContainer)
                {
                    tmpl = _commentTemplate;
                }
                else if (c is MessageContainer)
                {
                    tmpl = _messageTemplate;
                }
                else if (c is DocumentContainer)
                {
                    if (((DocumentContainer)c).Active)
                    {
                        tmpl = _activeDocumentTemplate;
                    }
                    else
                    {
                        tmpl = _inactiveDocumentTemplate;
                    }
                }
                else if (c is BookmarkContainer)
                {
                    tmpl = _bookmarkTemplate;
                }
                else if (c is EditContainer)
                {
                    tmpl = _editTemplate;
                }
                else if (c is ReviewZoneContainer)
                {
                    tmpl = _reviewZoneTemplate;
                }
                else if (c is FeedbackContainer)
                {
                    tmpl = _feedbackTemplate;
                }

                // InstantiateIn creates the template's controls as children of the container,
                // which then becomes Container in binding expressions. The handler raised next
                // sees the container before Controls.Add puts it in the page tree.
                tmpl.InstantiateIn(c);
                OnItemDataBound(c);
                Controls.Add(c);
            }
        }
    }
}
