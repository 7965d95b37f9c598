using System;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
	/// <summary>
	/// BusinessObject object of type Bookmark
	/// </summary>
	
	public class Bookmark : BusinessObject
	{
		/// <summary>
		/// Column names, for building where clauses.
		/// </summary>
		public const string ParagraphIdAttribute = "ParagraphId";
		public const string SubjectIdAttribute = "SubjectId";
		public const string UpdateDateAttribute = "UpdateDate";

		/// <summary>
		/// Subject and BookmarkIcon live in plain fields rather than going through setProperty, so
		/// GetDto has to copy them onto the DTO by hand.
		/// </summary>
		private Subject _subject;
		private string _BookmarkIcon ;
		public Bookmark()
		{
			// GetDto casts the base DTO to BookmarkDTO, so this type must stay in step with that
			// cast.
			_dtoType = typeof(BookmarkDTO);
			_recordType = "Bookmark";

		}

        /// <summary>
        /// A null subject or icon leaves the matching DTO field as the base call returned it.
        /// </summary>
        public override object GetDto()
        {
            BookmarkDTO dto = (BookmarkDTO)base.GetDto();

            if (_subject != null)
            {
                dto.SubjectDTO = (SubjectDTO)_subject.GetDto();
            }
            if (_BookmarkIcon != null)
            {
                dto.BookmarkIcon = _BookmarkIcon;
            }
            return dto;
        }

        public int DocumentId 
        {
            set { setProperty("DocumentId", value); }
            get { return getIntProperty("DocumentId"); }
        }	

        public int ReviewId 
        {
            set { setProperty("ReviewId", value); }
            get { return getIntProperty("ReviewId"); }
        }	

        public string ParagraphId 
        {
            set { setProperty("ParagraphId", value); }
            get { return getProperty("ParagraphId"); }
        }	

        public int SubjectId 
        {
            set { setProperty("SubjectId", value); }
            get { return getIntProperty("SubjectId"); }
        }	

        public string Title 
        {
            set { setProperty("Title", value); }
            get { return getProperty("Title"); }
        }	

        public string BookmarkText 
        {
            set { setProperty("BookmarkText", value); }
            get { return getProperty("BookmarkText"); }
        }	

        public int PublicView 
        {
            set { setProperty("PublicView", value); }
            get { return getIntProperty("PublicView"); }
        }	

        public DateTime UpdateDate 
        {
            set { setProperty("UpdateDate", value); }
            get { return getDateTimeProperty("UpdateDate"); }
        }	

       
        /// <summary>
        /// Setting Subject does not change SubjectId; the two are kept separately.
        /// </summary>
        public Subject Subject
        {
            set { _subject = value; }
            get { return _subject; }
        }
      
		public  string BookmarkIcon
        {
            set { _BookmarkIcon = value; }
            get { return _BookmarkIcon; }
        }

    }
}
