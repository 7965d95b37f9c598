/*
 * Serializable paragraph data for HTML display. ParagraphHtmlDTO holds a paragraph's ids, content
 * and edit flags, and answers its five Allow properties by reading a ParagraphZonePermissionDTO
 * that it owns.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
	public class ParagraphZonePermissionDTO
    {    
        public string ParagraphId;
        /// <summary>
        /// All five permissions default to true, so a newly created record allows everything until
        /// a field is cleared.
        /// </summary>
        public bool AllowView       = true;   
        public bool AllowComment    = true;   
        public bool AllowAuthor     = true;   
        public bool AllowReply      = true;   
        public bool AllowChange     = true;   
    }  
    
    [Serializable]
	public class ParagraphHtmlDTO
    {        
        public int[] ConflictingHeadCommentIds;
        public string ParagraphId;
        public string ParagraphIdDisplayText;
        public string SectionId;
        public string PageId;
        public string ParagraphContent;
        public bool HasNativeChangesOrComments; 
        public bool CanEdit;
        public bool CanDelete;
        public bool HasDuplicateDataSource;
        /// <summary>
        /// Read-only pass-throughs; to change a permission, set it on ParagraphZonePermissionDTO.
        /// </summary>
        public bool AllowView
        {
            get { return ParagraphZonePermissionDTO.AllowView; }
        }
        public bool AllowComment
        {
            get { return ParagraphZonePermissionDTO.AllowComment; }
        }
        public bool AllowAuthor
        {
            get { return ParagraphZonePermissionDTO.AllowAuthor; }
        }
        public bool AllowReply
        {
            get { return ParagraphZonePermissionDTO.AllowReply; }
        }
        public bool AllowChange
        {
            get { return ParagraphZonePermissionDTO.AllowChange; }
        }
        /// <summary>
        /// Created inline so the Allow getters work on a new object; setting it to null makes them
        /// throw NullReferenceException.
        /// </summary>
        public ParagraphZonePermissionDTO ParagraphZonePermissionDTO = new ParagraphZonePermissionDTO();
    }
}
