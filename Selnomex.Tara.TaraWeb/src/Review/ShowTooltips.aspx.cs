/*
 * Builds an HTML fragment of table rows for a tooltip about one paragraph of a review and leaves
 * it in the public strOutput field. The commenttype request value picks the branch: "B" lists the
 * current user's bookmarks on the paragraph, "E" describes a single edit zone, and any other value
 * lists the paragraph's top-level comment threads. Review, document and paragraph ids come from
 * the query string, and the ReviewController for vid is taken from the session. Without that
 * controller the page returns at once and strOutput stays empty. Empty bookmark or comment lists
 * produce a single placeholder row.
 */
#region Using

using System;
using System.Collections;
using System.Linq;
using System.Text;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Bookmarks;
using static Selnomex.Tara.BSInterface.Comments;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.EditVersions;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.StatusCodes;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Shared;

#endregion Using

namespace Selnomex.Tara.TaraWeb.Review
{
	/// <summary>
	/// Summary description for ShowTooltips.
	/// </summary>
	public partial class ShowTooltips : TaraPage
	{
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			DisableNewWizardBrand = true;

            _vid = Request["vid"];
            // When no controller is found, nothing is rendered. GetParticipantColor depends on
            // this early return, because it reads the controller's ColorMap.
            _controller = ReviewController.Get(Session, _vid);
            if (_controller == null)
            {
                return;
            }

            if (!IsPostBack)
            {
                _commentTypeDesc = new Hashtable();
                _commentTypeDesc["C"] = "comment";
                _commentTypeDesc["P"] = "change";
            }

            _reviewid = Request["reviewid"];
            _documentid = Request["documentid"];
            _paragraphid = Request["paragraphid"];
            _commenttype = Request["commenttype"];

            StringBuilder sb = new StringBuilder();
            if (_commenttype == "B")
            {
                // Bookmark
                ListBookmarkParamsDTO bDto = new ListBookmarkParamsDTO();

                // Int32.Parse throws on a missing or non-numeric reviewid or documentid, so the
                // bookmark and comment branches need both ids.
                bDto.ReviewId = Int32.Parse(_reviewid);
                bDto.DocumentId = Int32.Parse(_documentid);
                bDto.ParagraphId = _paragraphid;
                bDto.IncludeSubjectDto = true;

                // Only bookmarks of the logged-in subject are requested.
                bDto.SubjectIds = new int[] { _loginContext.SubjectId };

                IList zBookmarks = _bsMgr.ListBookmarks(_loginContext, bDto);
                int findings = 0;
                foreach (BookmarkDTO bookmarkDto in zBookmarks)
                {
                    // The icon file name is assembled in pieces: "icon" + BPublic/BG/BPrivate +
                    // "Big.gif". For example, a public bookmark whose SubjectId is not the current
                    // subject gives "iconBGBig.gif".
                    sb.Append("<tr valign=\"top\"><td valign=\"middle\"><img border=\"0\" width=\"14px\" height=\"14px\" src=\"../images/icon");
                    if (bookmarkDto.PublicView == 1)
                    {
                        if (bookmarkDto.SubjectId == _loginContext.SubjectId)
                        {
                            sb.Append("BPublic");
                        }
                        else
                        {
                            sb.Append("BG");
                        }
                    }
                    else
                    {
                        sb.Append("BPrivate");
                    }
                    sb.Append("Big.gif\"/>");
                    sb.Append("<font face=\"arial\" size=\"1pt\">");
                    sb.Append(bookmarkDto.SubjectDTO.FullName);
                    sb.Append("</font></td><td valign=\"bottom\">");
                    sb.Append("<font face=\"arial\" size=\"1pt\">");
                    sb.Append(_appMgr.FormatDateForDisplay(_loginContext, bookmarkDto.UpdateDate, true).ToString());
                    // The ", " separator is added only when the title has visible text, so a blank
                    // title leaves no dangling comma.
                    if (bookmarkDto.Title != null && bookmarkDto.Title.Trim() != "") sb.Append(", ");
                    sb.Append(Server.HtmlEncode(bookmarkDto.Title));
                    sb.Append("</font></td></tr>");
                    findings++;
                }
                
                // findings counts the rendered rows. Zero gives one resource-text row spanning
                // both columns.
                if(findings > 0) 
                    strOutput = sb.ToString(); 
                else
                    strOutput = "<tr valign=\"top\"><td colspan='2' valign=\"top\"><font face=\"arial\" size=\"1pt\">" + Resources.ShowTooltips.CustomResource1 + "</font></font></td></tr>";

            }
            else if (_commenttype == "E")
            {
                // In this branch the paragraphid value carries the edit's id, with -1 passed to
                // Utils.ParseOptionalInt as the fallback.
                EditDTO zEditZone = _bsMgr.GetEdit(_loginContext, Utils.ParseOptionalInt(_paragraphid, -1));
                sb.Append("<tr valign=\"top\"><td>");
                sb.Append("<font face=\"verdana\" size=\"1pt\"><b>" + Resources.ShowTooltips.CustomResource2 + " </b></font></td><td><font face=\"arial\" size=\"1pt\">: ");
                
                if (zEditZone != null)
                {
                    // An edit not downloaded to Word shows its contributors' names joined by ", "
                    // (for example "Ann, Bob"). Otherwise it shows the subject who downloaded it.
                    if (zEditZone.EditInWordDownloadedBy == null)
                    {
                        string authors = string.Join(", ", zEditZone.EditRoleDTOs.Where(r => r.IsContributor).Select(r => r.SubjectName));
                        sb.Append(authors);
                    }
                    else
                        sb.Append(zEditZone.EditInWordDownloadedBy.SubjectName);

                    // Versions are listed newest first and passed, together with EditInWordStatus,
                    // to SharedUtils.GetZoneStatus to work out the displayed status.
                    var versions = _bsMgr.ListEditVersions(_loginContext, new ListEditVersionDTO {EditId = zEditZone.ObjectId, Descending = true });

                    sb.Append("</font></td></tr><tr valign=\"top\"><td>");
                    sb.Append("<font face=\"verdana\" size=\"1pt\"><b>" + Resources.ShowTooltips.CustomResource3 + "</b></font></td><td><font face=\"arial\" size=\"1pt\">: ");
                    sb.Append(zEditZone.Title);

                    sb.Append("</font></td></tr><tr valign=\"top\"><td>");
                    sb.Append("<font face=\"verdana\" size=\"1pt\"><b>" + Resources.ReviewMenu.CustomResource4 + "</b></font></td><td><font face=\"arial\" size=\"1pt\">: ");
                    ZoneStatus zoneStatus = SharedUtils.GetZoneStatus(versions, zEditZone.EditInWordStatus);
                    // The status text is also kept in _status.
                    _status = SharedUtils.GetEditInWordStatusDisplayText(zoneStatus);
                    sb.Append(_status);
                }
                else
                {
                    // With no matching edit, the first label row gets a resource message instead
                    // of the edit details.
                    sb.Append(Resources.ShowTooltips.CustomResource4);
                }

                // Closes whichever row is still open: the one started at the author label, or the
                // status row.
                sb.Append("</font></td></tr>");
                strOutput = sb.ToString(); 
            }
            else
            {
                // Comment
                ListCommentParamsDTO cDto = new ListCommentParamsDTO();

                cDto.ReviewId = Int32.Parse(_reviewid);
                cDto.DocumentId = Int32.Parse(_documentid);
                cDto.ParagraphId = _paragraphid;
                cDto.HeadCommentsOnly = false;
                cDto.IncludeSubjectDto = true;

                // Each inner array is one thread, and only its first element is examined.
                CommentDTO[][] zComments = _bsMgr.ListCommentsByThreadForParagraph(_loginContext, cDto);
                int findings = 0;
                for (int i = 0; i < zComments.Length; i++)
                {
                    CommentDTO zCommentDTO = zComments[i][0];
                    // Only root comments (ParentCommentId 0) produce rows. Replies are represented
                    // at most by the single "has replies" row below.
                    if (zCommentDTO.ParentCommentId == 0)
                    {
                        // The icon name is "icon" + ("G" for a general comment whose ParagraphId
                        // is "-1", else CommentType) + Status + "big.gif".
                        sb.Append("<tr valign=\"top\"><td><img border=\"0\" width=\"14px\" height=\"14px\" src=\"../images/icon");

                        //If the comment is a general comment. if General then G else Default C/P
                        if (zCommentDTO.ParagraphId == "-1")
                        {
                            sb.Append("G");
                        }
                        else
                        {
                            sb.Append(zCommentDTO.CommentType);
                        }

                        string color = GetParticipantColor(zCommentDTO.SubjectId);
                        sb.Append(zCommentDTO.Status);
                        sb.Append("big.gif\"/>");
                        sb.Append("<font face=\"arial\" color=\"" + color + "\" size=\"1pt\">");
                        sb.Append(zCommentDTO.SubjectDTO.FullName);
                        sb.Append("</font></td><td valign=\"bottom\">");
                        sb.Append("<font face=\"arial\" size=\"1pt\">");
                        sb.Append(_appMgr.FormatDateForDisplay(_loginContext, zCommentDTO.CreateDate, true).ToString());
                        
                        if (zCommentDTO.CommentText != null && zCommentDTO.CommentText.Trim() != "")
                        {
                            sb.Append(", ");
                            // The text is HTML-encoded before CRLFs are replaced, so the inserted
                            // <br /> tags are not themselves escaped. For example, "a<b\r\nc"
                            // becomes "a&lt;b<br />c". The encoded text is written back into the
                            // DTO's CommentText.
                            zCommentDTO.CommentText = Server.HtmlEncode(zCommentDTO.CommentText);
                            if (zCommentDTO.CommentText.Contains("\r\n"))
                            {
                                zCommentDTO.CommentText = zCommentDTO.CommentText.Replace("\r\n", "<br />");
                            }
                            sb.Append(zCommentDTO.CommentText);
                        }

                        sb.Append("</font></td></tr>");
                        // A thread with children adds an indented resource line rather than
                        // listing the replies.
                        if (zCommentDTO.HasChildren)
                        {
                            sb.Append("<tr valign=\"top\"><td valign=\"top\">&nbsp;&nbsp;&nbsp;&nbsp;<font face=\"arial\" size=\"1pt\">" + Resources.ShowTooltips.CustomResource5 + "</font></td></tr>");
                        }
                        findings++;
                    }
                }
                if (findings > 0)
                {
                    strOutput = sb.ToString();
                }
                else
                {
                    strOutput = "<tr valign=\"top\"><td colspan='2' valign=\"top\"><font face=\"arial\" size=\"1pt\">" + Resources.ShowTooltips.CustomResource6 + "</font></font></td></tr>";
                }
            }
        }

        /// <summary>
        /// Looks up the subject's display colour through _bsMgr, using the controller's ColorMap.
        /// This requires _controller to be non-null, which PageLoadEvent guarantees before calling
        /// it.
        /// </summary>
        private String GetParticipantColor(int SubjectId)
        {
            return _bsMgr.GetParticipantsColor(SubjectId, _controller.ColorMap);
        }
		
		/// <summary>
		/// These stay "" until PageLoadEvent copies them from the request.
		/// </summary>
		protected string _reviewid = "";
		protected string _documentid = "";
		protected string _paragraphid = "";
		protected string _commenttype = "";
        protected string _vid;
        protected ReviewController _controller;
        protected string _status;
        /// <summary>
        /// Remains "" when the controller lookup fails.
        /// </summary>
        public string strOutput = "";
        private static Hashtable _commentTypeDesc;
	}
}
