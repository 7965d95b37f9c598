using System.Collections;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using log4net;

using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.ReviewFlows;
using Constants=Selnomex.Tara.BSInterface.ReviewFlows.Constants;

using Matrix=System.Drawing.Drawing2D.Matrix;

namespace Selnomex.Tara.BusinessServices.Rendering
{
    public class ParagraphFormat
    {
        public Icon downloadIcon;

        public IList commentIcon;

        public Icon bookmarkIcon;

        /// <summary>
        /// Style of the paragraph: text-decoration, cursor and color.
        /// </summary>
        public ParagraphStyle paragraphStyle;

        /// <summary>
        /// Access privileges of the viewer, reviewer, author and monitor roles.
        /// </summary>
        public bool viewer;

        public bool reviewer;
        public bool author;
        public bool monitor;

        public bool hidden;
        public BSInterface.DTOs.EditDTO editdto;

        /// <summary>
        /// This parameter specifies if the inline editing tag should be added.
        /// There are two possible values: "Toolbar" for MDS Editor; "ToolbarOff" for iForm 3.0 Viewer with inline editing.
        /// </summary>
        public string inlineEditing;

        /// <summary>
        /// This parameter specifies if the user has editing rights in the current edit zone.
        /// </summary>
        public bool hasEditZoneLockPermission;

        /// <summary>
        /// This parameter specifies if the user is the current check out user of the edit zone.
        /// </summary>
        public bool isCheckOutUser;

        /// <summary>
        /// This parameter specifies the list icon for showing list number(edit zone only).
        /// </summary>
        public string anchor;

        public string xml;

        public ParagraphFormat()
        {
            // The list starts empty so GetCommentIcon can iterate it before any icon is added.
            commentIcon = new ArrayList();
        }

        /// <summary>       
        ///  Gets the paragraph's style with the text-decoration, cursor and color.
        /// </summary>
        public string GetParagraphStyle()
        {
            // A null or empty cursor becomes "pointer". The default is written back into the
            // field, so later calls see it.
            if (paragraphStyle.cursor == null || paragraphStyle.cursor == "")
                paragraphStyle.cursor = "pointer";

            // Example: underline, empty cursor and red give "
            // style='text-decoration:underline;cursor :pointer;color:red;'".
            return " style='text-decoration:" + paragraphStyle.text_decoration + ";cursor :" + paragraphStyle.cursor + ";color:" + paragraphStyle.color + ";'";
        }

        /// <summary>
        /// get the Bookmark Information
        /// </summary>
        public string GetBookmarkIcon()
        {
            string bookmarkTag = "";
            // An empty src yields an empty string, so no img tag is emitted.
            if (bookmarkIcon.src != "")
            {
                bookmarkTag = "<img src='" + bookmarkIcon.src +"'";
                if (bookmarkIcon.onclick != null && bookmarkIcon.onclick != "")
                {
                    bookmarkTag = bookmarkTag  + " onClick=\"" + bookmarkIcon.onclick + "\"";

                    // Tooltips are only added for inline editing with the toolbar off.
                    if (inlineEditing == "ToolbarOff")
                    {
                        if (bookmarkIcon.onmouseover != null && bookmarkIcon.onmouseover != "")
                        bookmarkTag = bookmarkTag + bookmarkIcon.onmouseover + "\"";
                    }                    
                }
                 
                bookmarkTag = bookmarkTag + "/>";
            }
            return bookmarkTag;
        }

        public string GetCommentIcon()
        {
            string commentTag = "";
            // Each icon with a non-empty src emits its own img tag. An empty list, or icons
            // without src, give an empty string.
            foreach (Icon commentIcon in this.commentIcon)
            {
                if (commentIcon.src != null && commentIcon.src != "")
                {
                    commentTag = commentTag + "<img src='"+commentIcon.src+"'";

                    if (commentIcon.onclick != null && commentIcon.onclick!="")
                        commentTag = commentTag + " onClick=\"" + commentIcon.onclick + "\"";

                    // Tooltips are only added for inline editing with the toolbar off.
                    if (inlineEditing == "ToolbarOff")
                    {
                        if (commentIcon.onmouseover != null && commentIcon.onmouseover != "")
                        commentTag = commentTag + commentIcon.onmouseover + "\"";
                    }                                        

                    commentTag = commentTag + "/>";

                }
            }
            return commentTag;
        }

        public string GetDownloadIcon()
        {
            string downloadTag = "";
            // No tag is produced without a src. The click and mouse-over parts are each appended
            // only when non-empty.
            if (downloadIcon.src != null && downloadIcon.src != "")
            {
                downloadTag = "<img src='"+downloadIcon.src+"'"; 

                if (downloadIcon.onclick != null && downloadIcon.onclick!="")
                    downloadTag = downloadTag + " onClick=\"" +downloadIcon.onclick + "\"";

                if (downloadIcon.onmouseover != null && downloadIcon.onmouseover != "")
                    downloadTag = downloadTag +downloadIcon.onmouseover ;

                downloadTag = downloadTag + "/>";
            }
            return downloadTag;
        }
    }
}
