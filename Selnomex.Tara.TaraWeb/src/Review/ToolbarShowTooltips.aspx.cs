/*
 * Builds, for one paragraph of a review document, an HTML fragment and writes it straight to the
 * response: a toolbar of action icons followed by a hidden table of the paragraph's bookmarks and
 * head comments. PageLoadEvent reads every input from the request and looks up the session's
 * ReviewController by vid. If no controller is found it returns without writing anything. It fills
 * the details table first, and while doing so records whether the current user owns a bookmark,
 * because the bookmark buttons depend on that. It then builds the toolbar from review status, the
 * controller's paragraph maps and the enable flags, and one counter decides whether the details
 * table is marked as having no buttons.
 */
#region Using

using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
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
using static Selnomex.Tara.BSInterface.Authorization;

#endregion Using

namespace Selnomex.Tara.TaraWeb.Review
{
	/// <summary>
	/// Page whose only output is the fragment that PageLoadEvent writes with Response.Write.
	/// </summary>
	public class ToolbarShowTooltips : TaraPage
	{
		/// <summary>
		/// Builds the details table in sb and keeps the result in strOutput, then builds the
		/// toolbar in sb1, and finally writes both inside one div.
		/// </summary>
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			DisableNewWizardBrand = true;

		    _vid = Request["vid"];
            _type = Request["type"];

            // The controller is stored in session under the vid; without it nothing is written and
            // the caller gets an empty response.
            _controller = ReviewController.Get(Session, _vid);
            if (_controller == null)
            {
                return;
            }

			// These values are set while bookmarks are listed and read later when the bookmark
			// toolbar buttons are chosen. noOfRecords counts the current user's own bookmarks plus
			// every toolbar button except the close button.
			bool isMyBookmark = false; bool isGroupBookmark=false;
			int oId = 0; string imgName = "";
			int groupOwnerId = 0;
			int noOfRecords = 0;
            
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
            // Each flag is lower-cased with the invariant culture, with "false" passed as the
            // fallback, and later compared to "true". A value of "True" therefore enables the
            // feature, while "yes" or "1" does not.
            _enableInlineEdit = Utils.ParseOptionalString(Request["enableInlineEdit"],"false").ToLower(CultureInfo.InvariantCulture);
            _enableFlexibleEdit = Utils.ParseOptionalString(Request["enableFlexibleEdit"], "false").ToLower(CultureInfo.InvariantCulture);
            _enableComment = Utils.ParseOptionalString(Request["enableComment"], "false").ToLower(CultureInfo.InvariantCulture);
            _enableDownload = Utils.ParseOptionalString(Request["enableDownload"], "false").ToLower(CultureInfo.InvariantCulture);
            _enableBookmark = Utils.ParseOptionalString(Request["enableBookmark"], "false").ToLower(CultureInfo.InvariantCulture);
            _editid = Utils.ParseOptionalString(Request["editid"],"0");

            StringBuilder sb = new StringBuilder();

            #region Bookmarks

            // The exact text of this opening tag is matched by the Replace near the end, so both
            // must change together. Dots in the paragraph id become underscores in the element id,
            // so paragraph "3.2" gives div_table3_2.
            sb.Append("<table border='0' STYLE='display:none' ID='div_table" + _paragraphid.Replace(".", "_") + "'>");

            // Get Bookmarks
            ListBookmarkParamsDTO bDto = new ListBookmarkParamsDTO();

            // Int32.Parse throws if reviewid or documentid is missing or not numeric, so both
            // query values are required.
            bDto.ReviewId = Int32.Parse(_reviewid);
            bDto.DocumentId = Int32.Parse(_documentid);
            bDto.ParagraphId = _paragraphid;
            bDto.IncludeSubjectDto = true;

            // Only bookmarks of the logged-in subject are requested.
            bDto.SubjectIds = new int[] { _loginContext.SubjectId };

            IList zBookmarks = _bsMgr.ListBookmarks(_loginContext, bDto);
            int findings = 0;
	        // Without the bookmark permission no rows are written, findings stays 0 and every
	        // bookmark flag keeps its initial value.
	        if (_loginContext.UserTypeRuntimePermission.GL_USE_BOOKMARK)
	        {
	            foreach (BookmarkDTO bookmarkDto in zBookmarks)
	            {
	                // The icon file name is built in three parts: "icon", a kind code, then
	                // "Big.gif". An own public bookmark gives iconBPublicBig.gif, someone else's
	                // public bookmark gives iconBGBig.gif, and a private bookmark gives
	                // iconBPrivateBig.gif.
	                sb.Append("<tr valign=\"top\"><td valign=\"middle\"><img border=\"0\" width=\"14px\" height=\"14px\" src=\"../images/icon");
	                // PublicView 1 marks a group bookmark. groupOwnerId keeps the subject of the
	                // last such bookmark in the list, and the add-bookmark button compares against
	                // it.
	                if (bookmarkDto.PublicView == 1)
	                {
	                    isGroupBookmark = true;
	                    groupOwnerId = bookmarkDto.SubjectId;
	                    if (bookmarkDto.SubjectId == _loginContext.SubjectId)
	                    {
	                        sb.Append("BPublic");
	                        imgName = "IconBPublicBig_delete";

	                        // oId and imgName are overwritten by each own bookmark, so the delete
	                        // button targets the last own bookmark listed.
	                        oId = bookmarkDto.ObjectId;
	                        noOfRecords++;
	                    }
	                    else
	                    {
	                        sb.Append("BG");
	                    }
	                }
	                else
	                {
	                    if (bookmarkDto.SubjectId == _loginContext.SubjectId)
	                    {
	                        // isMyBookmark is set only for an own private bookmark; an own public
	                        // one is tracked through isGroupBookmark and groupOwnerId instead.
	                        isMyBookmark = true;
	                        oId = bookmarkDto.ObjectId;
	                        imgName = "IconBPrivateBig_delete";
	                        noOfRecords++;
	                    }
	                    sb.Append("BPrivate");
	                }
	                sb.Append("Big.gif\"/>");
	                sb.Append("<font face=\"arial\" size=\"1pt\">");
	                sb.Append(bookmarkDto.SubjectDTO.FullName);
	                sb.Append("</font></td><td valign=\"bottom\">");
	                sb.Append("<font face=\"arial\" size=\"1pt\">");
	                sb.Append(_appMgr.FormatDateForDisplay(_loginContext, bookmarkDto.UpdateDate, true));
	                // The comma separator is written only when the title is not blank; the title
	                // itself is HTML-encoded.
	                if (bookmarkDto.Title != null && bookmarkDto.Title.Trim() != "") sb.Append(", ");
	                sb.Append(HttpUtility.HtmlEncode(bookmarkDto.Title));
	                sb.Append("</font></td></tr>");
	                // findings counts rendered rows across bookmarks and comments, and decides
	                // below whether the end marker row is needed.
	                findings++;
	            }
	        }

	        if(findings > 0)
                strOutput = sb.ToString();

            #endregion

            #region Comments

            // Comment
            ListCommentParamsDTO cDto = new ListCommentParamsDTO();

            cDto.ReviewId = Int32.Parse(_reviewid);
            cDto.DocumentId = Int32.Parse(_documentid);
            cDto.ParagraphId = _paragraphid;
            cDto.HeadCommentsOnly = false;
            cDto.IncludeSubjectDto = true;

            // Each inner array is one comment thread. Only its first element is examined, and a
            // row is written only when that element has ParentCommentId 0.
            CommentDTO[][] zComments = _bsMgr.ListCommentsByThreadForParagraph(_loginContext, cDto);
            for (int i = 0; i < zComments.Length; i++)
            {
                CommentDTO zCommentDTO = zComments[i][0];
                if (zCommentDTO.ParentCommentId == 0)
                {
                    // The icon name is "icon", then "G" for a general comment (ParagraphId "-1")
                    // or else the comment type, then the status, then "big.gif". Type "C" with
                    // status "O" gives iconCObig.gif, the same icon the comment button uses.
                    sb.Append("<tr valign=\"top\"><td><img border=\"0\" width=\"14px\" height=\"14px\" src=\"../images/icon");

                    //If the comment is a general comment. if General then G else Default C/P
                    if (zCommentDTO.ParagraphId == "-1")
                    { 
                        sb.Append("G");
                    }else{
                        sb.Append(zCommentDTO.CommentType);
                    }

                    // The author's name is coloured from the controller's participant colour map.
                    String color = GetParticipantColor(zCommentDTO.SubjectId); 
                    sb.Append(zCommentDTO.Status);
                    sb.Append("big.gif\"/>");
                    sb.Append("<font face=\"arial\" color=\"" + color + "\" size=\"1pt\">");
                    sb.Append(zCommentDTO.SubjectDTO.FullName);
                    sb.Append("</font></td><td width='250' valign=\"bottom\">");
                    sb.Append("<font face=\"arial\" size=\"1pt\">");
                    sb.Append(_appMgr.FormatDateForDisplay(_loginContext, zCommentDTO.CreateDate, true));
                    
                    if (zCommentDTO.CommentText != null && zCommentDTO.CommentText.Trim() != "")
                    {
                        sb.Append(", ");
                        // The text is HTML-encoded before CRLF pairs are turned into br tags, so
                        // user text is escaped while the inserted breaks still render. The encoded
                        // text is written back into the DTO.
                        zCommentDTO.CommentText = HttpUtility.HtmlEncode(zCommentDTO.CommentText);
                        if (zCommentDTO.CommentText.Contains("\r\n"))
                        {
                            zCommentDTO.CommentText = zCommentDTO.CommentText.Replace("\r\n", "<br />");
                        }
						sb.Append(zCommentDTO.CommentText);
                    }

                    sb.Append("</font></td></tr>");
                    // Replies are not listed; one extra row with a resource text is written
                    // instead.
                    if (zCommentDTO.HasChildren)
                    {
                        sb.Append("<tr valign=\"top\"><td valign=\"top\">&nbsp;&nbsp;&nbsp;&nbsp;<font face=\"arial\" size=\"1pt\">" + Resources.ShowTooltips.CustomResource5 + "</font></td></tr>");
                    }
                    findings++;
                }
            }

            // strOutput is rebuilt from sb, which already holds any bookmark rows as well as the
            // comment rows.
            if (findings > 0)
                strOutput = sb.ToString();
            else
            {
                // With no bookmark or comment rows, a fixed marker row is written, so the table
                // always holds at least one row.
                sb.Append("<tr><td>!!--@@EOF@@--!!</td></tr>");
                strOutput = sb.ToString();
            }

            // strOutput always ends with the closing table tag, whichever branch ran.
            strOutput += "</table>";

            #endregion

            StringBuilder sb1 = new StringBuilder();
			
			sb1.Append("<table style='vertical-align :top;border:none;padding-bottom : 5px;'><tr><td align='right' valign='bottom'>");
            // Both calls run before the paragraph lookups in EditZoneParaIds and
            // CurrentSubjectReviewZoneParaIds below.
            _controller.LoadEditList();
            _controller.GetOwnerReviewZoneList();
            EditDTO oEditDto;
            // oEditDto stays null when the paragraph has no entry in the edit-zone map. The
            // flexible-edit, bookmark and download rules all branch on that null.
            if(_controller.EditZoneParaIds.ContainsKey(_paragraphid))
            {
                oEditDto = _controller.EditZoneParaIds[_paragraphid];
            }
            else
            {
                oEditDto = null;
            }

			ExtendedEditRoleDTO oEditReviewDto;

			// oEditReviewDto stays null when the paragraph has no entry in the current subject's
			// review-zone map.
			if(_controller.CurrentSubjectReviewZoneParaIds.ContainsKey(_paragraphid))
			{
				oEditReviewDto = _controller.CurrentSubjectReviewZoneParaIds[_paragraphid];
			}
			else
			{
				oEditReviewDto = null;
			}

            _enableInlineEdit = "false";
            if( _enableInlineEdit == "true" && _controller.InlineEditing == "InlineEditing" && Utils.CompareVersionStrings(_controller.DocumentDTO.ServerVersion.ToString(),"4.2.0") >= 0 && _controller.ReviewDTO.Status != "T" )
			{
				if( _controller.ReviewDTO.Status != "C")
				{
					if (oEditDto == null || oEditDto.EditInWordStatus != "E")
					{
						if (_controller.IsReviewZoneEnabled)
						{
							if (oEditReviewDto != null)
							{
								if (_controller.InlineEditing != "ToolbarOff" && oEditReviewDto.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) != "hidden" && oEditReviewDto.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture) != "viewer")
								{
									sb1.Append("<img ID='inline_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource7 + "' alt='" + Resources.ShowTooltips.CustomResource7 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/edit_inline.png' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"handleEditIconClick('" + _vid + "','" + _controller.InlineEditing.ToString() + "'," + _documentid + ",'" + _paragraphid + "','paragraph" + _paragraphid + "_text')\"></img>");
									noOfRecords++;
								}
							}
							else
							{
								string reviewzonerole = _controller.GetSubjectReviewZoneRole(_paragraphid);
								if (_controller.InlineEditing != "ToolbarOff" && reviewzonerole != "hidden" && reviewzonerole != "viewer")
								{
									sb1.Append("<img ID='inline_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource7 + "' alt='" + Resources.ShowTooltips.CustomResource7 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/edit_inline.png' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"handleEditIconClick('" + _vid + "','" + _controller.InlineEditing.ToString() + "'," + _documentid + ",'" + _paragraphid + "','paragraph" + _paragraphid + "_text')\"></img>");																
									noOfRecords++;
								}	
							}
						}
						else
						{
							if (_controller.InlineEditing != "ToolbarOff" && (_bsMgr.HasParticipantRight(_loginContext, Convert.ToInt32(_reviewid), _loginContext.SubjectId, 0, "COMMENT")))
							{
								sb1.Append("<img ID='inline_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource7 + "' alt='" + Resources.ShowTooltips.CustomResource7 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/edit_inline.png' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"handleEditIconClick('" + _vid + "','" + _controller.InlineEditing.ToString() + "'," + _documentid + ",'" + _paragraphid + "','paragraph" + _paragraphid + "_text')\"></img>");																
								noOfRecords++;
							}
						}
					}
				}
				else
				{
                    if (_controller.InlineEditing != "ToolbarOff" && (_bsMgr.HasParticipantRight(_loginContext, Convert.ToInt32(_reviewid), _loginContext.SubjectId, 0, "AUTHOR")) && (oEditDto == null || oEditDto.EditInWordStatus != "E"))
					{
					    if (_controller.IsReviewZoneEnabled)
					    {
					        string reviewzonerole = _controller.GetSubjectReviewZoneRole(_paragraphid);
					        if (reviewzonerole != "hidden" && reviewzonerole != "viewer")
					        {
					            sb1.Append("<img ID='inline_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource7 + "' alt='" + Resources.ShowTooltips.CustomResource7 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/edit_inline.png' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"handleEditIconClick('" + _vid + "','" + _controller.InlineEditing.ToString() + "'," + _documentid + ",'" + _paragraphid + "','paragraph" + _paragraphid + "_text')\"></img>");						            
					            noOfRecords++;
					        }
					    }
					    else
					    {
                            sb1.Append("<img ID='inline_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource7 + "' alt='" + Resources.ShowTooltips.CustomResource7 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/edit_inline.png' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"handleEditIconClick('" + _vid + "','" + _controller.InlineEditing.ToString() + "'," + _documentid + ",'" + _paragraphid + "','paragraph" + _paragraphid + "_text')\"></img>");						            
                            noOfRecords++;
					    }
					}
				}
			}


			// The Word edit button needs the toolbar on, the flag set, AllowDefineEditzone, and a
			// status other than T or C. It then appears when the paragraph is in neither map, or
			// when its edit zone has Word editing enabled with status "F" and no review-zone
			// entry.
			if (_controller.InlineEditing != "ToolbarOff" && _enableFlexibleEdit=="true" && _controller.AllowDefineEditzone && _controller.ReviewDTO.Status != "T" && _controller.ReviewDTO.Status != "C")
			{
				if (oEditDto == null && oEditReviewDto==null)
				{
					sb1.Append("<img ID='word_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource8 + "' alt='" + Resources.ShowTooltips.CustomResource8 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/icon-doc-word.gif' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"handleFlexibleEditIconClick('" + _vid + "','" + _paragraphid + "')\"></img>");																	
					noOfRecords++;
				}
				else
				{
					if(oEditDto != null)
					{
						if (oEditDto.IsEditInWordEnabled && oEditDto.EditInWordStatus == "F" && oEditReviewDto == null)
						{
							sb1.Append("<img ID='word_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource8 + "' alt='" + Resources.ShowTooltips.CustomResource8 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/icon-doc-word.gif' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"handleFlexibleEditIconClick('" + _vid + "','" + _paragraphid + "')\"></img>");																				
							noOfRecords++;
						}
                    }
				}
			}
			
			// The comment button appears only when InlineEditing is "InlineEditing". The
			// enableComment value "undefined" is accepted as well as "true".
			if ( _controller.InlineEditing != "ToolbarOff" && _controller.InlineEditing == "InlineEditing" && (_enableComment == "true" || _enableComment=="undefined"))
			{
				sb1.Append("<img ID='window_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource9 + "' alt='" + Resources.ShowTooltips.CustomResource9 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/iconCObig.gif' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onclick=\"resetInlineEditingMode();showComments(" + _documentid + ",'" + _paragraphid + "')\"></img>");
				noOfRecords++;
			}

			if ( _controller.InlineEditing != "ToolbarOff" && _enableBookmark=="true")
			{
				// The add-bookmark button needs three things: the user has no own private
				// bookmark, the paragraph is not an edit zone or is one with Word editing enabled
				// whose status is not "E", and the last group bookmark is not the user's own.
				if (!isMyBookmark && (oEditDto == null || (oEditDto.IsEditInWordEnabled && oEditDto.EditInWordStatus != "E")))
				{
					if (!isGroupBookmark || groupOwnerId != _loginContext.SubjectId)
					{
						sb1.Append("<img ID='bookmark_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource10 + "' alt='" + Resources.ShowTooltips.CustomResource10 + "' class='toolbarButtonOff' width='16' height='16' src='../images/iconBPrivateBig.gif' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"handleBookmark('" + _controller.Vid + "'," + _documentid + ",'" + _paragraphid + "','Private')\"></img>");						
						noOfRecords++;
					}
				}

				// The delete button appears when any own bookmark was found. Its image is
				// IconBPublicBig_delete.gif or IconBPrivateBig_delete.gif, depending on the kind
				// of that last own bookmark.
				if (oId != 0)
				{
						sb1.Append("<img ID='dbookmark_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource11 + "' alt='" + Resources.ShowTooltips.CustomResource11 + "' class='toolbarButtonOff' width='16' height='16' src='../images/" + imgName +".gif' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\" onClick=\"deleteBookmark('" + _controller.Vid + "'," + _documentid + ",'" + oId.ToString() + "')\"></img>");						
						noOfRecords++;
				}
			}

            if (_controller.InlineEditing != "ToolbarOff" && _enableDownload == "true" && _controller.ReviewDTO.Status != "C" && _controller.ReviewDTO.Status != "T")
            {

                // Download is offered only for an edit zone with status P, E or S, and only when
                // the controller grants the current subject lock permission on it.
                if ((oEditDto != null && (oEditDto.EditInWordStatus == "P" || oEditDto.EditInWordStatus == "E" || oEditDto.EditInWordStatus == "S")))
                {
                    if (_controller.HasEditzoneLockPermission(oEditDto, _loginContext.SubjectId))
                    {
                        sb1.Append("<img ID='download_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource12 + "' alt='" + Resources.ShowTooltips.CustomResource12 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/iconEBig.gif' onMouseOver=\"this.className='toolbarButtonOn'\" onMouseOut=\"this.className='toolbarButtonOff'\"  onclick=\"DoEditDownload('" + _reviewid + "','" + _documentid + "','" + oEditDto.ObjectId.ToString() + "');return false;\"></img>");
                        noOfRecords++;
                    }
                }
            }

            // The close button is always written and is not counted in noOfRecords, so it alone
            // does not stop the NOBUTTON marking.
            sb1.Append( "<img ID='remove_toolbarbutton" + _paragraphid + "' title='" + Resources.ShowTooltips.CustomResource13 + "' alt='" + Resources.ShowTooltips.CustomResource13 + "' class='toolbarButtonOff' width='16' height='16' src='../Images/qTip/close-light.png' onclick=\"hidetoolbar();\"></img>");            

            sb1.Append("</td></tr></table>");

            // If there are no records, then don't show the table and make sure that TR is not shown
			if(noOfRecords==0)
			{
				// The class is added by plain text replacement of the tag written at the start of
				// the bookmark section. For example, a paragraph with no own bookmarks and no
				// enabled buttons gets a table with class NOBUTTON.
				strOutput=strOutput.Replace("table border='0' STYLE='display:none' ID='div_table","table border='0' class='NOBUTTON' STYLE='display:none' ID='div_table");
			}

            #region Write to Response Stream

            // The toolbar table comes before the details table inside one div named tooltips plus
            // the paragraph id. Its mouse handlers set the client-side toolbarState to 4 or 5 and
            // start or stop the toolbar timer.
            Response.Write("<div onMouseOut=\"toolbarState=5;disponseTimerOn();\" onmousemove=\"toolbarState=4;stop_toolbarTimer();\" onmouseover=\"handle_expandCommentToolbar('" + _paragraphid + "')\" name='tooltips" + _paragraphid + "' style='float: left;'>" + sb1.ToString() + strOutput + "</div>");
            
            #endregion
        }

        /// <summary>
        /// Looks up the colour for a subject in the controller's ColorMap, using the same map for
        /// every comment row.
        /// </summary>
        private String GetParticipantColor(int SubjectId)
        {
            return _bsMgr.GetParticipantsColor(SubjectId, _controller.ColorMap);
        }

        protected string _reviewid = "";
        protected string _documentid = "";
        protected string _paragraphid = "";
		protected string _editid = "";
        protected string _commenttype = "";
        /// <summary>
        /// Holds the details table, including the closing tag, once PageLoadEvent has built it.
        /// </summary>
        public string strOutput = "";
        protected string _vid;
        protected string _type;
        protected string _enableInlineEdit;
        protected string _enableFlexibleEdit;
        protected string _enableComment;
        protected string _enableDownload;
        protected string _enableBookmark;
        
        protected ReviewController _controller;
        protected string _status;
        private static Hashtable _commentTypeDesc;
	}

}
