/*
 * Represents one review comment as a business object whose column values are read and written
 * through the base class's keyed property store, using CommentDTO key constants. Linked subjects,
 * threading data (children, depth), diff XML, previous text and rating totals live in plain fields
 * instead. GetDto and GetAsXml copy that extra state onto the DTO or XML element the base class
 * builds. DeleteFromDb removes the comment inside the caller's transaction. It then deletes an
 * attached document and the paragraph record once no other comment still refers to them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileFormats;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    /// <summary>
    /// Comment business object; values set through the properties below are only kept in the base
    /// property store under the matching CommentDTO key, while the fields declared next are held
    /// only on this instance.
    /// </summary>
    public class Comment : BusinessObject
    {
        /// <summary>
        /// Column names, for building where clauses.
        /// </summary>
        public const string DocumentIdAttribute = "DocumentId";
        public const string ReviewIdAttribute = "ReviewId";
        public const string ParagraphIdAttribute = "ParagraphId";
        public const string SubjectIdAttribute = "SubjectId";
        public const string ReconcileSubjectIdAttribute = "ReconcileSubjectId";
        public const string CreateDateAttribute = "CreateDate";

        /// <summary>
        /// Loaded subject objects for SubjectId and ReconcileSubjectId; GetDto only adds their DTOs
        /// when they have been set, so a null here leaves the DTO's subject slot unfilled.
        /// </summary>
        private Subject _subject;
		private Subject _reconSubject;
        /// <summary>
        /// Created on first read of Children; stays null until then, which HasChildren relies on to
        /// answer without allocating.
        /// </summary>
        private ArrayList _children;
        private int _depth;
        public string _previousText;
        private XmlNode _xmlDiff;

        /// <summary>
        /// Overrides Location when not null; EffectiveLocation falls back to Location while this
        /// stays null.
        /// </summary>
        private string _effectiveLocation = null;
        
        /// <summary>
        /// GetDto below casts the base result to CommentDTO, so the DTO type and record type set
        /// here must stay CommentDTO's.
        /// </summary>
        public Comment() : base()
        {
           

            _dtoType = typeof(CommentDTO);
            _recordType = CommentDTO.RECORD_TYPE;
        }

        /// <summary>
        /// Starts from the DTO built by the base class from the property store and adds every value
        /// held outside it, since those fields would otherwise never reach the caller.
        /// </summary>
        public override object GetDto()
        {
            CommentDTO dto = (CommentDTO) base.GetDto();
            if (_subject != null)
            {
                dto.SubjectDTO = (SubjectDTO)_subject.GetDto();
            }
            if (_reconSubject != null)
            {
                dto.ReconcileSubjectDTO = (SubjectDTO)_reconSubject.GetDto();
            }
            dto.Depth = _depth;
            // Uses the property, not the field, so the DTO gets Location when no effective
            // location was set.
            dto.EffectiveLocation = this.EffectiveLocation;
            dto.HasChildren = this.HasChildren;
            dto.PreviousText = _previousText;
            dto.IsSensitiveInfoErased = this.IsSensitiveInfoErased;
            
            // XmlDiff is only assigned when present, leaving the DTO's own value untouched
            // otherwise.
            if (_xmlDiff != null)
                dto.XmlDiff = _xmlDiff;

            // These rating values are plain auto-properties, not stored columns, so this copy is
            // the only way they reach the DTO.
            dto.CurrentUserRating = CurrentUserRating;
            dto.TotalAgree = TotalAgree;
            dto.TotalDisagree = TotalDisagree;
            dto.AgreeList = AgreeList;
            dto.DisagreeList = DisagreeList;
            return dto;
        }

        public int DocumentId
        {
            set { setProperty(CommentDTO.DOCUMENT_ID, value); }
            get { return getIntProperty(CommentDTO.DOCUMENT_ID); }
        }

        public int ReviewId
        {
            set { setProperty(CommentDTO.REVIEW_ID, value); }
            get { return getIntProperty(CommentDTO.REVIEW_ID); }
        }

        public virtual string ParagraphId
        {
            set { setProperty(CommentDTO.PARAGRAPH_ID, value); }
            get { return getProperty(CommentDTO.PARAGRAPH_ID); }
        }

        public string Location
        {
            set { setProperty(CommentDTO.LOCATION, value); }
            get { return getProperty(CommentDTO.LOCATION); }
        }
        
        /// <summary>
        /// Lets a caller supply a location differing from the stored one without changing the
        /// Location column; setting null restores the fallback to Location.
        /// </summary>
        public virtual string EffectiveLocation
        {
            set { _effectiveLocation = value; }
            get
            {
                if (_effectiveLocation != null)
                    return _effectiveLocation;
                else
                    return this.Location;
            }
        }

        public int ParentCommentId
        {
            set 
			{ 
				setProperty(CommentDTO.PARENT_COMMENT_ID, value); 
			}
            get 
			{ 
				return getIntProperty(CommentDTO.PARENT_COMMENT_ID); 
			}
        }
	
		public int CommentNumber
        {
            set { setProperty(CommentDTO.COMMENT_NUMBER, value); }
            get { return getIntProperty(CommentDTO.COMMENT_NUMBER); }
        }

		public int ThreadCommentId
        {
            set { setProperty(CommentDTO.THREAD_COMMENT_ID, value); }
            get { return getIntProperty(CommentDTO.THREAD_COMMENT_ID); }
        }

        public virtual int SubjectId
        {
            set { setProperty(CommentDTO.SUBJECT_ID, value); }
            get { return getIntProperty(CommentDTO.SUBJECT_ID); }
        }

		public int ReconcileSubjectId
        {
            set { setProperty(CommentDTO.RECONCILE_SUBJECT_ID, value); }
            get { return getIntProperty(CommentDTO.RECONCILE_SUBJECT_ID); }
        }        

        public string CommentData
        {
            set { setProperty(CommentDTO.COMMENT_DATA, value); }
            get { return getProperty(CommentDTO.COMMENT_DATA); }
        }

        public virtual int AttachDocumentId
        {
            set { setProperty(CommentDTO.ATTACH_DOCUMENT_ID, value); }
            get { return getIntProperty(CommentDTO.ATTACH_DOCUMENT_ID); }
        }

        public string AttachFileName
        {
            set { setProperty(CommentDTO.ATTACH_FILE_NAME, value); }
            get { return getProperty(CommentDTO.ATTACH_FILE_NAME); }
        }

        public virtual string Status
        {
            set { setProperty(CommentDTO.STATUS, value); }
            get { return getProperty(CommentDTO.STATUS); }
        }

        public virtual DateTime CreateDate
        {
            set { setProperty(CommentDTO.CREATE_DATE, value); }
            get { return getDateTimeProperty(CommentDTO.CREATE_DATE); }
        }

        public DateTime UpdateDate
        {
            set { setProperty(CommentDTO.UPDATE_DATE, value); }
            get { return getDateTimeProperty(CommentDTO.UPDATE_DATE); }
        }

        public Subject Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

		public Subject ReconcileSubject
        {
            get { return _reconSubject; }
            set { _reconSubject = value; }
        }
        
        public virtual string CommentType
        {
            set { setProperty(CommentDTO.COMMENT_TYPE, value); }
            get { return getProperty(CommentDTO.COMMENT_TYPE); }
        }

        public virtual string CommentText
        {
            set { setProperty(CommentDTO.COMMENT_TEXT, value); }
            get { return getProperty(CommentDTO.COMMENT_TEXT); }
        }

        public virtual string ParagraphText
        {
            set { setProperty(CommentDTO.PARAGRAPH_TEXT, value); }
            get { return getProperty(CommentDTO.PARAGRAPH_TEXT); }
        }

        public virtual string OriginalText
        {
            set { setProperty(CommentDTO.ORIGINAL_TEXT, value); }
            get { return getProperty(CommentDTO.ORIGINAL_TEXT); }
        }

    	public string ReconcileText
        {
            set { setProperty(CommentDTO.RECONCILE_TEXT, value); }
            get { return getProperty(CommentDTO.RECONCILE_TEXT); }
        }

        public string CategoryText
        {
            set { setProperty(CommentDTO.CATEGORY_TEXT, value); }
            get { return getProperty(CommentDTO.CATEGORY_TEXT); }
        }

        public string ReviewerCategoryText
        {
            set { setProperty(CommentDTO.REVIEWER_CATEGORY_TEXT, value); }
            get { return getProperty(CommentDTO.REVIEWER_CATEGORY_TEXT); }
        }

        public int CommentSequence
        {
            set { setProperty(CommentDTO.COMMENT_SEQUENCE, value); }
            get { return getIntProperty(CommentDTO.COMMENT_SEQUENCE); }
        }

        public int PublishToMaster
        {
            set { setProperty(CommentDTO.PUBLISH_TO_MASTER, value); }
            get { return getIntProperty(CommentDTO.PUBLISH_TO_MASTER); }
        }

        public int SubReviewCommentId
        {
            set { setProperty(CommentDTO.SUBREVIEW_COMMENT_ID, value); }
            get { return getIntProperty(CommentDTO.SUBREVIEW_COMMENT_ID); }
        }

        public int MergedCommentId
        {
            set { setProperty(CommentDTO.MERGED_COMMENT_ID, value); }
            get { return getIntProperty(CommentDTO.MERGED_COMMENT_ID); }
        }
		
		/// <summary>
		/// Rating totals and lists are held only in memory on this object and are not written
		/// through setProperty.
		/// </summary>
		public int TotalAgree { get; set; }
		
		public int TotalDisagree { get; set; }
		
		public SubjectDTO[] AgreeList { get; set; }
		
		public SubjectDTO[] DisagreeList { get; set; }
		
		public string CurrentUserRating { get; set; }

        /// <summary>
        /// Never returns null: the first read creates an empty list, so callers can add child
        /// comments directly.
        /// </summary>
        public ArrayList Children
        {
            get
            {
                if (_children == null)
                {
                    _children = new ArrayList();
                }
                return _children;
            }
        }

        public int Depth
        {
            get { return _depth; }
            set { _depth = value; }
        }

        /// <summary>
        /// Checks the field rather than Children so that asking does not create an empty list;
        /// false both when the list was never created and when it is empty.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return (_children != null) && (_children.Count > 0);
            }
        }

        public string PreviousText
        {
            get { return _previousText; }
            set { _previousText = value; }
        }

        public XmlNode XmlDiff
        {
            get { return _xmlDiff; }
            set { _xmlDiff = value; }
        }

        /// <summary>
        /// Only code in this assembly can set this flag; GetDto passes it on to the DTO.
        /// </summary>
        public bool IsSensitiveInfoErased { get; internal set; }

        /// <summary>
        /// Extends the base element with depth, previous text, the diff subtree and selection
        /// ranges parsed from both the stored and the effective location.
        /// </summary>
        public override XmlElement GetAsXml(XmlDocument doc, string elementName)
        {
            XmlElement elem = base.GetAsXml(doc, elementName);
            elem.SetAttribute("Depth", _depth.ToString());
            elem.SetAttribute("PreviousText", _previousText);
            if (_xmlDiff != null)
            {
                // The diff must be held as an XmlDocument here; any other XmlNode kind fails this
                // cast.
                XmlDocument temp = (XmlDocument)_xmlDiff;
                XmlNode node = doc.ImportNode(temp.DocumentElement, true);
                // ImportNode copies the diff's root element deeply into the target document; only
                // its child named xmldiff is appended, not the root itself.
                elem.AppendChild(node.SelectSingleNode("xmldiff"));
            }

            int selStart;
            int selLength;
            if (Selnomex.Tara.Common.Utils.TryParsePartialSelectionFromLocation(Location, out selStart, out selLength))
            {
                // End is start plus length, e.g. a selection starting at 10 with length 5 gives
                // selectionEnd 15; no attributes are written when the location cannot be parsed as
                // a partial selection.
                int selEnd = selStart + selLength;
                elem.SetAttribute("selectionStart", selStart.ToString());
                elem.SetAttribute("selectionEnd", selEnd.ToString());
                elem.SetAttribute("selectionLength", selLength.ToString());
            }            
            // Same three numbers for EffectiveLocation under effective-prefixed names; when no
            // effective location was set both sets of attributes carry the same values.
            if (Selnomex.Tara.Common.Utils.TryParsePartialSelectionFromLocation(EffectiveLocation, out selStart, out selLength))
            {
                int selEnd = selStart + selLength;
                elem.SetAttribute("effectiveSelectionStart", selStart.ToString());
                elem.SetAttribute("effectiveSelectionEnd", selEnd.ToString());
                elem.SetAttribute("effectiveSelectionLength", selLength.ToString());
            }

            return elem;
        }

        /// <summary>
        /// Deletes inside the given transaction and never commits; cleanup queries run after the
        /// base delete so this comment is no longer among the comments they count.
        /// </summary>
        public override void DeleteFromDb(RdbTransaction trans, LoginContext loginContext)
        {
            base.DeleteFromDb(trans, loginContext);
            
            //delete attachDocument if no more comments for document exists
            if(AttachDocumentId > 0)
            {
                // An AttachDocumentId of zero or less means no attachment, so nothing is looked
                // up.
                IList<Comment> list = _businessObjectMgr.BSManager.CommentManager.GetAllCommentsByAttachDocumentId(trans, AttachDocumentId);
                if(!list.Any())
                {
                    // Document.DeleteFromDb gets the same transaction, so it opens no transaction
                    // of its own and its work commits or fails with this delete.
                    Document doc = _businessObjectMgr.BSManager.ReviewManager.GetDocument(trans, AttachDocumentId);
                    doc.DeleteFromDb(trans, loginContext);   
                }
            }

           
            // Removes the paragraph record once its last comment is gone, within trans.
            if (_businessObjectMgr.BSManager.ParagraphManager.HasParagraph(loginContext, trans, ReviewId, DocumentId, ParagraphId) &&
                !_businessObjectMgr.BSManager.CommentManager.ListComments(trans, new ListCommentParamsDTO()
                  {
                      ReviewId = this.ReviewId,
                      DocumentId = this.DocumentId,
                      ParagraphId = this.ParagraphId,
                  }).Any())
            {
                _businessObjectMgr.BSManager.ParagraphManager.DeleteParagraph(loginContext, trans, ReviewId, DocumentId, ParagraphId);
            }
        }
    }
}
