/*
 * Adapts a CommentDTO for data binding. init takes the DTO together with a
 * CommentDTOWrapperContext, whose login context and AppManager are used to format the creation
 * date and to turn paragraph XML differences into display markup. Most properties pass DTO fields
 * through, while CommentText and ParagraphTextMarkup turn CRLF line breaks into <br /> tags. The
 * static GetParagraphTextMarkup accepts any DTOWrapperContext, so it can be called without
 * building a wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class CommentDTOWrapper : WrapperDataSource.Wrapper
    {
        private CommentDTO _obj;
        private CommentDTOWrapperContext _context;

        public void init(object obj, object context)
        {
            _obj = (CommentDTO)obj;
            // The context must be a CommentDTOWrapperContext or null; a plain DTOWrapperContext
            // makes this cast throw, and a null context makes CreateDate and ParagraphTextMarkup
            // throw later.
            _context = (CommentDTOWrapperContext)context;
        }
        public string ObjectId { get { return _obj.ObjectId.ToString(); } }
        public string ParagraphId { get { return _obj.ParagraphId; } }
        /// <summary>
        /// Formats through AppManager for the current login context, passing true as the last
        /// argument where DocumentDTOWrapper.CreateDate passes false.
        /// </summary>
        public string CreateDate { get { return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.CreateDate, true); } }
        public string SubjectFullName { get { return _obj.SubjectDTO.FullName; } }
        public String Status { get { return _obj.Status; } }
        public String CommentType { get { return _obj.CommentType; } }
        public int AttachDocumentId { get { return _obj.AttachDocumentId; } }
        public string AttachFileName { get { return _obj.AttachFileName; } }

        public String CommentText
        {
            get
            {
                // Null text is returned as null and whitespace-only text unchanged; otherwise each
                // CRLF pair becomes <br />, so "a" CRLF "b" gives "a<br />b", while a lone LF is
                // left as is.
                string ret = _obj.CommentText;
                if (ret != null)
                {
                    if (ret.Trim() != "")
                    {
                        if (ret.Contains("\r\n"))
                        {
                            ret = ret.Replace("\r\n", "<br />");
                        }
                    }

                    return ret;
                }
                else
                {
                    return _obj.CommentText;                    
                }
            }
        }
        public String CommentData { get { return _obj.CommentData; } }
        public int Depth { get { return _obj.Depth; } }
        public bool HasChildren { get { return _obj.HasChildren; } }
        public string ParagraphText { get { return _obj.ParagraphText; } }
        public string ReconcileText { get { return _obj.ReconcileText; } }
        public string CategoryText { get { return _obj.CategoryText; } }
        public string ReviewerCategoryText { get { return _obj.ReviewerCategoryText; } }
        public string ParagraphTextMarkup { get { return GetParagraphTextMarkup(_obj, _context); } }
        public static string GetParagraphTextMarkup(CommentDTO _obj, DTOWrapperContext context)
        {
            // Only comments of type "P" have markup; every other type yields an empty string
            // rather than null.
            if (_obj.CommentType == "P")
            {
                // AppManager.BSInterface is cast to Comments.Methods to reach TransformMarkUpText,
                // which renders XmlDiff for the login context; the cast throws if the object is of
                // another type, and CRLF pairs in the result become <br />.
                return ((Selnomex.Tara.BSInterface.Comments.Methods)context.AppManager.BSInterface).TransformMarkUpText(context.LoginContext, _obj.XmlDiff).Replace("\r\n", "<br />"); ;
            }
            else
            {
                return "";
            }
        }
        public int PublishToMaster { get { return _obj.PublishToMaster; } }

        public int SubReviewCommentId
        {
            get { return _obj.SubReviewCommentId; }
        }

        /// <summary>
        /// Extends the shared context with HtmlEncode and ServerVersion, both fixed at construction
        /// and exposed through getters only.
        /// </summary>
        public class CommentDTOWrapperContext : DTOWrapperContext
        {

            private bool _htmlEncode;
            private string _serverVersion;
            public CommentDTOWrapperContext(LoginContext loginContext, AppManager appMgr, bool htmlEncode, string serverVersion)
                : base(loginContext, appMgr)
            {
                _htmlEncode = htmlEncode;
                _serverVersion = serverVersion;
            }
            public bool HtmlEncode
            {
                get
                {
                    return _htmlEncode;
                }
            }
            public string ServerVersion
            {
                get
                {
                    return _serverVersion;
                }
            }
        }
        public IComparer GetComparer(string sortExpr, bool descending)
        {
            throw new System.NotImplementedException();
        }
    }

}
