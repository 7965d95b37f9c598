/*
 * Adapts a BookmarkDTO for data binding through WrapperDataSource.Wrapper. init stores the DTO and
 * context, and each property then reads straight from that DTO, giving the numeric ObjectId to
 * bound controls as a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Shared;
using System.Data.Common;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class BookmarkDTOWrapper : WrapperDataSource.Wrapper
    {
        private BookmarkDTO _obj;
        
        private BookmarkDTOWrapper Context { get; set; }

        public void init(object obj, object context)
        {
            _obj = (BookmarkDTO)obj;
            // The context argument must be a BookmarkDTOWrapper or null, since the cast throws
            // InvalidCastException for any other type.
            Context = (BookmarkDTOWrapper)context;
        }
        
        
        public string ObjectId { get { return _obj.ObjectId.ToString(); } }

        public string ParagraphId { get { return _obj.ParagraphId; } }

        public int SubjectId { get { return _obj.SubjectId; } }

        public string SubjectFullName { get { return _obj.SubjectDTO.FullName; } }
        public string Title { get { return _obj.Title; } }

        /// <summary>
        /// A null bookmark text becomes an empty string, so bound controls get no null here; the
        /// other string properties pass null through.
        /// </summary>
        public string BookmarkText { get { return _obj.BookmarkText ?? ""; } }

        public int PublicView { get { return _obj.PublicView; } }

        public string BookmarkIcon {get {return _obj.BookmarkIcon;}}

        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new System.NotImplementedException();
        }

    }

}
