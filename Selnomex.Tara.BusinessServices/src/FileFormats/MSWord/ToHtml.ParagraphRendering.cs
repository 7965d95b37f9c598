/*
 * Builds the opening and closing markup around each Word paragraph in a review view, as HTML or,
 * when XmlMode is set, as a lighter XML form. The markup includes anchors, click and hover
 * handlers, and status, bookmark and download icons. RenderParagraphStart is the centre: it gets a
 * ParagraphFormat from GetParagraphStyle, then passes that same object through
 * ProcessBookmarkStart and the comment icon renderer, each of which may replace or enrich it. In
 * XML mode every step appends the format's xml buffer to the output and then clears it, so no
 * fragment is written twice. The opening markup leaves two spans open, which RenderParagraphEnd
 * closes; RenderImageStart and RenderImageEnd must likewise be used as a pair. The remaining
 * helpers render the document-level comment line, transform markup text, and patch single lines of
 * generated script or bookmark HTML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using System.IO;
using System.Xml;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using static Selnomex.Tara.BSInterface.Configs;
using System.Text.RegularExpressions;
using Selnomex.Tara.BusinessServices.Rendering;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToHtml
    {
        #region fields
        /// <summary>
        /// One logger shared by all instances, named after the declaring type found by reflection.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private static bool extremeLogging = false;

        /// <summary>
        /// Built once and shared. They find the id and name attributes in a line and expose the
        /// value in the "attrValue" group, which RenderBookmark reads.
        /// </summary>
        private static Regex BookmarkIDRegex = HtmlUtils.GenerateMatchAttributeRegex("id");
        private static Regex BookmarkNameRegex = HtmlUtils.GenerateMatchAttributeRegex("name");
        #endregion fields

        /// <summary>
        /// The rendering code below compares DocMarkUpParamsDTO.InlineEditing with the string
        /// literals "InlineEditing" and "ToolbarOff", not with this enum.
        /// </summary>
        public enum InlineEditingMode { InlineEditing, OnlyToolBar, ToolBarOff };

        #region render start paragraph
        /// <summary>
        /// Returns the opening markup of one paragraph. In HTML mode that is anchors, an outer span
        /// paragraph_ALL{id} whose attributes are added in several later steps, a closed icons
        /// span, and an open text span. In XML mode it is a paragraph element plus icon elements
        /// and an open text element. The id "-1" marks the document-level pseudo paragraph, whose
        /// tag is closed at once and reopened only when attributes must follow. The result must be
        /// followed by the paragraph text and RenderParagraphEnd.
        /// </summary>
        private String RenderParagraphStart(CommentManager.ParagraphCommentDetails paragraphs, int reviewID, String paragraphId, int documentId, DocMarkUpParamsDTO docMarkupParamDto, CommentImages commentImages, bool highlightParagraph, bool showEdit, IList iListConflict, Dictionary<String, EditDTO> iListEdit, Dictionary<String, ExtendedEditRoleDTO> iListReviewZoneOfCurrentSubject, ArrayList processParagraphIds, int currentSubjectId, Dictionary<String, ObjectArray> iListBookmark, Dictionary<String, ParticipantDTO> iListParticipant, Dictionary<String, EditRoleDTO> iListEditParticipant, String paragraphType, StringBuilder reviewZoneBuffer, StringBuilder footEndNoteBuffer, ParagraphFormat newParagraphFormat, UserTypeRuntimePermissionDTO userTypePermission, bool isFeedBackDocument)
        {
            string paragraphStyle;
            StringBuilder dsw = new StringBuilder();
            // A null dictionary and an empty one are treated the same: the paragraph has no edit
            // zone.
            bool isEmptyIListEdit = (iListEdit != null && iListEdit.Count > 0) ? false : true;
            bool enableEdit = true;
            // The user-type permission decides whether the toolbar offers bookmarking;
            // ProcessBookmarkStart applies its own configuration check separately.
            bool enableBookmark = userTypePermission.GL_USE_BOOKMARK;
            int tooltipsDelay = _bsMgr.ToolTipsDelay;

            if (!docMarkupParamDto.XmlMode)
            {
                // A hidden paragraph produces no opening markup in HTML mode, and none of the
                // wrappers below are emitted for it.
                if (newParagraphFormat.hidden)
                {
                    return "";
                }

                // A paragraph inside one of the current subject's review zones gets a range
                // anchor. The zone's first paragraph also gets a zone anchor. For example, edit 7
                // starting at paragraph "5" gives "reviewzone7" and "reviewrange_7_5" on paragraph
                // 5, and only "reviewrange_7_6" on paragraph 6.
                if (iListReviewZoneOfCurrentSubject != null && iListReviewZoneOfCurrentSubject.ContainsKey(paragraphId))
                {
                    ExtendedEditRoleDTO dTOExtendedEditRole = iListReviewZoneOfCurrentSubject[paragraphId];
                    if (dTOExtendedEditRole.StartParagraphId == paragraphId)
                    {
                        dsw.Append("<a name=\"reviewzone");
                        dsw.Append(dTOExtendedEditRole.EditId);
                        dsw.Append("\"></a>");
                    }
                    dsw.Append("<a name=\"reviewrange_");
                    dsw.Append(dTOExtendedEditRole.EditId);
                    dsw.Append("_");
                    dsw.Append(paragraphId);
                    dsw.Append("\"></a>");
                }

                dsw.Append("<a name=\"paragraph");
                dsw.Append(paragraphId);
                dsw.Append("\"></a>");
                // The closing quote is written, but the tag is left open so that style and handler
                // attributes can be appended later. Only "-1" is closed here.
                dsw.Append("<span id=\"paragraph_ALL" + paragraphId);

                if (paragraphId == "-1")
                    dsw.Append("\">");
                else
                    dsw.Append("\"");
            }
            else
            {
                dsw.Append("<paragraph id=\"" + paragraphId + "\">");

                // In XML mode with the toolbar off, any XML already held by a non-viewer's format
                // for an edit zone is written first and cleared, so it is not emitted again.
                if (!newParagraphFormat.viewer && newParagraphFormat.editdto != null && docMarkupParamDto.InlineEditing == "ToolbarOff")
                {
                    dsw.Append(newParagraphFormat.xml);
                    newParagraphFormat.xml = "";
                }
            }

            // All three branches replace newParagraphFormat with the result of GetParagraphStyle.
            // They differ only in the edit passed and in the edit-in-word flag. Outside
            // edit-in-word, the edit icon is shown whenever the manager is not offline.
            if (isEmptyIListEdit)
            {
                newParagraphFormat = GetParagraphStyle(docMarkupParamDto, paragraphs, reviewID, paragraphId, documentId, highlightParagraph, false, iListConflict, null, currentSubjectId, paragraphType, docMarkupParamDto.XmlMode, newParagraphFormat);

                showEdit = !_bsMgr.IsInOfflineMode();
            }
            else if (!iListEdit.ContainsKey(paragraphId))
            {
                newParagraphFormat = GetParagraphStyle(docMarkupParamDto, paragraphs, reviewID, paragraphId, documentId, highlightParagraph, false, iListConflict, null, currentSubjectId, paragraphType, docMarkupParamDto.XmlMode, newParagraphFormat);

                showEdit = !_bsMgr.IsInOfflineMode();
            }
            else
            {
                EditDTO edit = iListEdit[paragraphId];  // Only at this point check for EditDTO

                // Edit-in-word status decides the flags. "S" enables editing but hides the edit
                // icon. "P" and "F" enable editing and show the icon when online. Any other status
                // disables both.
                if (edit?.IsEditInWordEnabled ?? false)
                {
                    enableEdit = false;
                    showEdit = false;
                    if ((edit.EditInWordStatus == "S") || (edit.EditInWordStatus == "P") || (edit.EditInWordStatus == "F"))
                    {
                        enableEdit = true;
                        if (edit.EditInWordStatus == "P" || edit.EditInWordStatus == "F")
                        {
                            showEdit = !_bsMgr.IsInOfflineMode();
                        }
                    }
                    newParagraphFormat = GetParagraphStyle(docMarkupParamDto, paragraphs, reviewID, paragraphId, documentId, highlightParagraph, true, iListConflict, edit, currentSubjectId, paragraphType, docMarkupParamDto.XmlMode, newParagraphFormat);
                }
                else
                {
                    showEdit = !_bsMgr.IsInOfflineMode();
                    newParagraphFormat = GetParagraphStyle(docMarkupParamDto, paragraphs, reviewID, paragraphId, documentId, highlightParagraph, false, iListConflict, edit, currentSubjectId, paragraphType, docMarkupParamDto.XmlMode, newParagraphFormat);
                }
            }

            // Writes and clears whatever XML GetParagraphStyle put in the format, so later steps
            // start with an empty buffer.
            if (docMarkupParamDto.XmlMode)
            {
                dsw.Append(newParagraphFormat.xml);
                newParagraphFormat.xml = "";
            }

            // Feedback documents skip the markup and toolbar handlers entirely. A paragraph with a
            // feedback type other than None gets a pointer cursor and a click that opens its
            // feedback; the handler attributes also close the open span.
            if (isFeedBackDocument)
            {
                var feedback = _bsMgr.FeedbackManager.GetFeedbackType(documentId, paragraphId);
                if (feedback != null && feedback.GroupType != FeedbackTypeList.None)
                {
                    // The "-1" pseudo paragraph never carries feedback in this call path, so its
                    // tag was already closed at line 80. For other paragraphs the span tag is
                    // closed below when no valid feedback exists.
                    dsw.Append(" style='text-decoration:none;cursor :pointer;' onclick=\"event.cancelBubble = true; ShowFeedback('" + paragraphId + "');\">");
                }
                else if (!docMarkupParamDto.XmlMode && paragraphId != "-1")
                {
                    dsw.Append(">");
                }
            }
            else if (docMarkupParamDto.ShowMarkup || docMarkupParamDto.ShowBookmark || docMarkupParamDto.ShowEdit)
            {
                if (!docMarkupParamDto.XmlMode)
                {
                    // The document-level line (paragraphs null) with no background or a white one
                    // gets only a pointer style. Every other paragraph takes the style computed by
                    // GetParagraphStyle.
                    if (paragraphs == null && (newParagraphFormat.paragraphStyle.background_color == null || newParagraphFormat.paragraphStyle.background_color.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "white"))
                        paragraphStyle = " style='text-decoration:none;cursor :pointer;'";
                    else
                        paragraphStyle = newParagraphFormat.GetParagraphStyle();

                    // Handlers are added only when the format marks the user as author, reviewer,
                    // monitor or viewer. Otherwise the tag is simply closed.
                    if (newParagraphFormat.author || newParagraphFormat.reviewer || newParagraphFormat.monitor || newParagraphFormat.viewer)
                    {
                        bool enableToolbarEdit = true;
                        // Every branch below closes the tag itself, so the "-1" tag is reopened.
                        if (paragraphId == "-1")
                            dsw.Length--;
                        // The title attribute is put in front of the style string, so both are
                        // written together with the href below.
                        if (newParagraphFormat.paragraphStyle.title != null && newParagraphFormat.paragraphStyle.title.ToString() != "")
                            paragraphStyle = " title=\"" + newParagraphFormat.paragraphStyle.title.ToString() + "\"" + paragraphStyle;

                        // The href points at ShowMarkup.aspx with the document and paragraph ids.
                        // The ampersand is written as the &amp; entity.
                        paragraphStyle += " href=\"ShowMarkup.aspx?documentid=";
                        dsw.Append(paragraphStyle);
                        dsw.Append(documentId.ToString());
                        dsw.Append("&amp;paragraphid=");
                        dsw.Append(paragraphId);
                        dsw.Append("\"");

                        // In reference-only mode the toolbar, if shown, offers commenting and
                        // bookmarking but no editing. A click always opens the comments, and that
                        // attribute closes the tag.
                        if (docMarkupParamDto.ReferenceOnly)
                        {
                            if (docMarkupParamDto.InlineEditing != "ToolbarOff")
                            {
                                enableToolbarEdit = false;
                                showEdit = false;
                                bool enableComment = true;
                                bool isEbookmark = false;
                                // showCommentToolbar gets review, document and paragraph ids, the
                                // type 'P' and three delays from the manager. It then gets five
                                // flags passed as quoted .NET booleans ('True'/'False'): toolbar
                                // edit, show edit, comment, bookmark-type item and bookmark
                                // permission.
                                dsw.Append(" onmouseover=\"showCommentToolbar(" + docMarkupParamDto.ReviewId + "," + docMarkupParamDto.DocumentId + ",'" + paragraphId + "','P'," + _bsMgr.ToolbarDelay + "," + _bsMgr.ToolbarExpandDelay + "," + _bsMgr.ToolbarTimeoutDelay + ",");
                                dsw.Append("'" + enableToolbarEdit.ToString() + "',");
                                dsw.Append("'" + showEdit.ToString() + "',");
                                dsw.Append("'" + enableComment.ToString() + "',");
                                dsw.Append("'" + isEbookmark.ToString() + "',");
                                dsw.Append("'" + enableBookmark.ToString() + "'");
                                dsw.Append(");\" ");
                            }
                            dsw.Append(" onclick=\"event.cancelBubble = true; showComments(" + documentId + ",'" + paragraphId + "');\">");
                        }
                        else
                        {
                            // Toolbar editing is turned off for header ("HO") and footer ("FO")
                            // parts, when inline editing is not fully on, and for server versions
                            // below 4.2.0. Headers and footers also hide the edit icon.
                            if ((docMarkupParamDto.DocumentPart == "HO") || (docMarkupParamDto.DocumentPart == "FO") ||
                                (docMarkupParamDto.InlineEditing != "InlineEditing") || (Utils.CompareVersionStrings(docMarkupParamDto.ServerVersion.ToString(), "4.2.0") < 0))
                                enableToolbarEdit = false;

                            if ((docMarkupParamDto.DocumentPart == "HO") || (docMarkupParamDto.DocumentPart == "FO"))
                                showEdit = false;

                            bool enableComment = true;
                            bool isEbookmark = true;

                            // Offline, any paragraph in an edit zone shows a disabled cursor and
                            // has no click handler. A null iListEdit counts as empty.
                            if (_bsMgr.IsInOfflineMode() && iListEdit != null && iListEdit.ContainsKey(paragraphId))
                            {
                                //For Mobile/Tablet devices show the disabled cursor denoting no edit on the zone present for offline.
                                dsw.Append(" onmouseover=\"hidetoolbar(); this.style.cursor='not-allowed';\" >");
                            }
                            else
                            {
                                // In tablet mode a click opens handleEditIconClick with editing
                                // always passed as 'false', and no hover toolbar is attached.
                                if (docMarkupParamDto.IsTabletModeAllowed)
                                {
                                    dsw.Append(" onClick=\"handleEditIconClick('" + docMarkupParamDto.Vid + "',");
                                    dsw.Append("'false'");
                                    dsw.Append("," + docMarkupParamDto.DocumentId + ",'" + paragraphId + "','paragraph" + paragraphId + "_text')\">");
                                }
                                else
                                {
                                    // With the toolbar off, no hover handler is written, but the
                                    // click handler below is still attached.
                                    if (docMarkupParamDto.InlineEditing != "ToolbarOff")
                                    {
                                        dsw.Append(" onmouseover=\"showCommentToolbar(" + docMarkupParamDto.ReviewId + "," + docMarkupParamDto.DocumentId + ",'" + paragraphId + "','P',"
                                            + _bsMgr.ToolbarDelay + "," + _bsMgr.ToolbarExpandDelay + "," + _bsMgr.ToolbarTimeoutDelay + ",");

                                        dsw.Append("'" + enableToolbarEdit.ToString() + "',");
                                        dsw.Append("'" + showEdit.ToString() + "',");
                                        dsw.Append("'" + enableComment.ToString() + "',");
                                        dsw.Append("'" + isEbookmark.ToString() + "',");
                                        dsw.Append("'" + enableBookmark.ToString() + "'");
                                        dsw.Append(");\" ");
                                    }

                                    dsw.Append(" onClick=\"event.cancelBubble = true; handleEditIconClick('" + docMarkupParamDto.Vid + "',");
                                    // If inline editing flag is false then edit should be disabled
                                    if (docMarkupParamDto.InlineEditing != "InlineEditing") enableEdit = false;
                                    // Editing is offered only when the review status is not "T",
                                    // editing is enabled, the view is not reference-only, the user
                                    // is neither viewer nor monitor, inline editing is on and the
                                    // server is at least 4.2.0. A review with status "C"
                                    // additionally requires author rights.
                                    if ((docMarkupParamDto.ReviewStatus == "T") || (enableEdit == false) ||
                                        (docMarkupParamDto.ReferenceOnly) || (newParagraphFormat.viewer) || (newParagraphFormat.monitor)
                                        || (docMarkupParamDto.InlineEditing != "InlineEditing") || (Utils.CompareVersionStrings(docMarkupParamDto.ServerVersion.ToString(), "4.2.0") < 0))
                                    {
                                        dsw.Append("'false'");
                                    }
                                    else
                                    {
                                        // in a completed test only authors should be able to edit
                                        if ((docMarkupParamDto.ReviewStatus != "C") || (docMarkupParamDto.HasAuthorRight))
                                            dsw.Append("'true'");
                                        else
                                            dsw.Append("'false'");
                                    }

                                    dsw.Append("," + docMarkupParamDto.DocumentId + ",'" + paragraphId + "','paragraph" + paragraphId + "_text');return false;\">");
                                }
                            }
                        }
                    }
                    else
                    {
                        // "-1" is not closed here because its tag was already closed when it was
                        // opened.
                        if (paragraphId != "-1")
                            dsw.Append(">");
                    }
                }
            }
            else
            {
                // The same rule applies when none of markup, bookmarks or edits are shown: only a
                // still-open tag is closed.
                if (!docMarkupParamDto.XmlMode)
                {
                    if (paragraphId != "-1")
                        dsw.Append(">");
                }
            }

            // Holds the anchors and icons of the paragraph. It is closed before the text span
            // opens.
            dsw.Append(docMarkupParamDto.XmlMode ? "" : "<span id=\"paragraph" + paragraphId.ToString() + "_icons\">");

            if (iListReviewZoneOfCurrentSubject != null && iListReviewZoneOfCurrentSubject.ContainsKey(paragraphId))
            {
                ExtendedEditRoleDTO dTOExtendedEditRole = iListReviewZoneOfCurrentSubject[paragraphId];
                // Only the part of each id before the first 'V' is compared. Contains is a
                // substring test: for "12V3" with zone start "12V1", "12" contains "12", so an
                // anchor for paragraph12V1 is added here.
                String[] strpneeded = paragraphId.Split('V');
                String[] strStartPneeded = dTOExtendedEditRole.StartParagraphId.Split('V');
                if (strpneeded != null && strStartPneeded != null && strpneeded.Length > 0 && strStartPneeded.Length > 0)
                {
                    if (strpneeded[0].Contains(strStartPneeded[0]))
                    {
                        dsw.Append("<a name=\"paragraph");
                        dsw.Append(dTOExtendedEditRole.StartParagraphId);
                        dsw.Append("\"></a>");
                    }
                }
            }


            // For an edit-in-word zone, the format's own anchor is written only when the
            // review-zone dictionary exists and lacks this paragraph, which avoids a second anchor
            // next to the zone anchors written above.
            if (newParagraphFormat.editdto?.IsEditInWordEnabled ?? false)
            {
                if ((newParagraphFormat.anchor != null) && (newParagraphFormat.anchor != "") && (iListReviewZoneOfCurrentSubject != null && !iListReviewZoneOfCurrentSubject.ContainsKey(paragraphId)))
                {
                    dsw.Append(newParagraphFormat.anchor);
                }
                // The download icon appears for a zone in status "P" when the user may lock it, or
                // for the user who checked it out. It is shown only with the toolbar off and when
                // RenderDownloadEditStart set an image.
                if ((newParagraphFormat.editdto.EditInWordStatus == "P" && newParagraphFormat.hasEditZoneLockPermission) || newParagraphFormat.isCheckOutUser)
                {
                    if (docMarkupParamDto.InlineEditing == "ToolbarOff" && newParagraphFormat.downloadIcon.src != null && newParagraphFormat.downloadIcon.src != "")
                        dsw.Append(newParagraphFormat.GetDownloadIcon());
                }
            }

            // The bookmark entry's KeyObjectContents is cast directly to BookmarkDTO.
            if (iListBookmark != null && iListBookmark.ContainsKey(paragraphId) && docMarkupParamDto.ShowBookmark)
            {
                BookmarkDTO dTOBookmark = (BookmarkDTO)iListBookmark[paragraphId].KeyObjectContents;

                newParagraphFormat = ProcessBookmarkStart(dTOBookmark, docMarkupParamDto.SubjectId, docMarkupParamDto.XmlMode, newParagraphFormat);
                if (!docMarkupParamDto.XmlMode)
                    dsw.Append(newParagraphFormat.GetBookmarkIcon());
                else
                {
                    dsw.Append(newParagraphFormat.xml);
                    newParagraphFormat.xml = "";
                }
            }

            if (docMarkupParamDto.ShowMarkup)
            {
                // In HTML mode hidden paragraphs have already returned, so this test matters only
                // in XML mode.
                if (!newParagraphFormat.hidden)
                {
                    // iListConflict is dereferenced here and must not be null whenever markup is
                    // shown.
                    newParagraphFormat = commentImages.RenderStatusIcon(reviewID, paragraphId, iListConflict.Contains(paragraphId), highlightParagraph, docMarkupParamDto.XmlMode, newParagraphFormat);
                    if (!docMarkupParamDto.XmlMode)
                    {
                        dsw.Append(newParagraphFormat.GetCommentIcon());
                        if (newParagraphFormat.commentIcon.Count > 0)
                        {
                            if (docMarkupParamDto.InlineEditing == "ToolbarOff")
                            {
                                // The comment handlers are inserted two characters before the end
                                // of the buffer, that is, into the markup GetCommentIcon has just
                                // appended. With the toolbar off, a comment tooltip for paragraph
                                // '-1', type 'C', is added on hover as well.
                                dsw.Insert(dsw.Length - 2, " onclick=\"showComments(" + documentId + ",'" + paragraphId + "');\" onmouseover=\"showCommentTooltips(" + reviewID + "," + documentId + ",'-1'," + "'C'," + tooltipsDelay + ");\" onmouseout=\"hidetips();\" ");
                            }
                            else
                            {
                                dsw.Insert(dsw.Length - 2, " onclick=\"showComments(" + documentId + ",'" + paragraphId + "');\" ");
                            }
                        }
                    }
                    else
                    {
                        dsw.Append(newParagraphFormat.xml);
                        newParagraphFormat.xml = "";
                    }
                }
            }
            // Closes the icons span. The text span opened next stays open for the paragraph
            // content.
            dsw.Append(docMarkupParamDto.XmlMode ? "" : "</span>");

            // A non-white background is applied to the text span. A missing or white one, compared
            // without regard to case, leaves the span unstyled.
            if (newParagraphFormat.paragraphStyle.background_color != null && newParagraphFormat.paragraphStyle.background_color.ToLower(System.Globalization.CultureInfo.InvariantCulture) != "white")
                dsw.Append(docMarkupParamDto.XmlMode ? "<text>" : "<span style='background-color :" + newParagraphFormat.paragraphStyle.background_color + ";' id=\"paragraph" + paragraphId + "_text\">");
            else
                dsw.Append(docMarkupParamDto.XmlMode ? "<text>" : "<span id=\"paragraph" + paragraphId + "_text\">");

            return dsw.ToString();
        }



        /// <summary>
        /// Prepares the download-for-Word icon of an edit zone on the given format. It returns the
        /// format unchanged for a null edit, status "F", a zone checked out by someone else, or an
        /// HTML render while offline.
        /// </summary>
        private ParagraphFormat RenderDownloadEditStart(EditDTO edit, int currentSubjectId, bool xmlMode, ParagraphFormat paragraphFormat)
        {
            if (edit == null || edit.EditInWordStatus == "F")
                return paragraphFormat;

            // Both lock checks use the edit's ObjectId as the zone id.
            bool editZoneLocked = _bsMgr.ZoneManager.IsZoneCheckedOut(null, edit.ObjectId);
            bool userHasZoneLock =  _bsMgr.ZoneManager.IsCheckOutUser(null, edit.ObjectId, currentSubjectId);
            if (editZoneLocked && !userHasZoneLock)
            {
                return paragraphFormat;
            }

            // Contributor status is found by listing edit roles filtered to this zone, this
            // subject and contributors; any result counts.
            ListEditRoleDTO listEditRoleDTO = new ListEditRoleDTO();
            listEditRoleDTO.EditId = edit.ObjectId;
            listEditRoleDTO.SubjectId = currentSubjectId;
            listEditRoleDTO.IsContributor = true;
            bool isContributor = _bsMgr.ZoneManager.ListEditRoles(null, listEditRoleDTO).Any();

            if (xmlMode)
            {
                // In XML mode an EZ icon element is appended only with the toolbar off and only
                // when the zone is locked or the subject is a contributor.
                paragraphFormat.xml = paragraphFormat.xml + (((paragraphFormat.inlineEditing == "ToolbarOff") && (editZoneLocked || isContributor)) ? ("<icon type=\"EZ\" editid=\"" + edit.ObjectId.ToString() + "\"/>") : (""));
                return paragraphFormat;
            }

            string editIDStr = edit.ObjectId.ToString();
            string documentIDStr = edit.DocumentId.ToString();
            string reviewIDStr = edit.ReviewId.ToString();
            int toolTips = _bsMgr.ToolTipsDelay;
            string editStr = CommentImages.MakeMouseOverTooltip(edit.ReviewId, edit.DocumentId, editIDStr, "E", toolTips);
            string onclickHandle = "DoEditDownload('" + reviewIDStr + "','" + documentIDStr + "','" + editIDStr + "');return false;";

            // Status "E" greys out the icon and also moves the tooltip and the download click onto
            // the paragraph itself. The other statuses that reach this point get the normal icon.
            if (!_bsMgr.IsInOfflineMode())
            {
                string gifStr = "../images/iconEBig.gif";
                if (edit.EditInWordStatus == "E")
                {
                    paragraphFormat.paragraphStyle.onmouseover = editStr;
                    paragraphFormat.paragraphStyle.onclick = onclickHandle;
                    gifStr = "../images/iconEGreyBig.gif";
                }
                paragraphFormat.downloadIcon.onmouseover = editStr;
                paragraphFormat.downloadIcon.onclick = onclickHandle;
                paragraphFormat.downloadIcon.src = gifStr;
            }
            return paragraphFormat;
        }

        /// <summary>
        /// Applies the bookmark icon to the format, or appends an icon element in XML mode. If the
        /// review's configuration does not allow bookmarks, the format comes back unchanged.
        /// </summary>
        private ParagraphFormat ProcessBookmarkStart(BookmarkDTO bm, int currentLoginSubjectId, bool xmlMode, ParagraphFormat paragraphFormat)
        {
            bool enableBookmark = _bsMgr.ConfigManager.IsPermittedByConfiguration(null, null, ObjectType.REVIEW, bm.ReviewId, "AllowBookmark");
            if (!enableBookmark)
            {
                return paragraphFormat;
            }

            string gifs;
            string bookmarkIDStr = bm.ObjectId.ToString();
            int documentIDInt = bm.DocumentId;
            int reviewIDInt = bm.ReviewId;
            string paragraphIDStr = bm.ParagraphId.ToString();
            int toolTips = _bsMgr.ToolTipsDelay;
            // Icon choice: the document-level paragraph "-1" and other subjects' public bookmarks
            // get the grey icon (BO). The current subject's public bookmarks get the public icon
            // (BP). Private bookmarks get the private icon (BR).
            if (paragraphIDStr.Equals("-1"))
            {
                gifs = xmlMode ? "BO" : "iconBGBig.gif";
            }
            else if (bm.PublicView == 1)
            {
                if (bm.SubjectId == currentLoginSubjectId)
                {
                    gifs = xmlMode ? "BP" : "iconBPublicBig.gif"; //green
                }
                else
                {
                    gifs = xmlMode ? "BO" : "iconBGBig.gif";    //grey
                }
            }
            else
            {
                gifs = xmlMode ? "BR" : "iconBPrivateBig.gif";    //red
            }

            if (xmlMode)
            {
                paragraphFormat.xml = paragraphFormat.xml + ("<icon type=\"" + gifs + "\"/>");
                return paragraphFormat;
            }

            // The click handler is set as a bare script string here, with the hover tooltip made
            // by CommentImages.
            string commentsStr = "ShowBookmark('" + paragraphIDStr + "');return false;";
            paragraphFormat.bookmarkIcon.onclick = commentsStr;
            paragraphFormat.bookmarkIcon.style = "cursor:hand";
            paragraphFormat.bookmarkIcon.src = "../images/" + gifs;
            paragraphFormat.bookmarkIcon.onmouseover = CommentImages.MakeMouseOverTooltip(reviewIDInt, documentIDInt, paragraphIDStr, "B", toolTips);
            return paragraphFormat;
        }


        /// <summary>
        /// Applies the same permission check and icon choice as ProcessBookmarkStart, but only for
        /// HTML. The click handler is wrapped in double quotes, and no hover tooltip is set on the
        /// icon.
        /// </summary>
        private ParagraphFormat RenderBookmarkStart(BookmarkDTO bm, int currentLoginSubjectId, TextWriter osw, ParagraphFormat paragraphFormat)
        {
            bool enableBookmark = _bsMgr.ConfigManager.IsPermittedByConfiguration(null, null, ObjectType.REVIEW, bm.ReviewId, "AllowBookmark");
            if (!enableBookmark)
            {
                return paragraphFormat;
            }

            string gifs;
            string bookmarkIDStr = bm.ObjectId.ToString();
            int documentIDInt = bm.DocumentId;
            int reviewIDInt = bm.ReviewId;
            string paragraphIDStr = bm.ParagraphId.ToString();
            int toolTips = _bsMgr.ToolTipsDelay;
            if (paragraphIDStr.Equals("-1"))
            {
                gifs = "iconBGBig.gif";
            }
            else if (bm.PublicView == 1)
            {
                if (bm.SubjectId == currentLoginSubjectId)
                {
                    gifs = "iconBPublicBig.gif"; //green
                }
                else
                {
                    gifs = "iconBGBig.gif";    //grey
                }
            }
            else
            {
                gifs = "iconBPrivateBig.gif";    //red
            }

            string mouseOverTooltip = CommentImages.MakeMouseOverTooltip(reviewIDInt, documentIDInt, paragraphIDStr, "B", toolTips);
            string commentsStr = "ShowBookmark('" + paragraphIDStr + "');return false;";
            paragraphFormat.bookmarkIcon.onclick = "\"" + commentsStr + "\"";
            paragraphFormat.bookmarkIcon.style = "cursor:hand";
            paragraphFormat.bookmarkIcon.src = "../images/" + gifs;
            return paragraphFormat;
        }


        /// <summary>
        /// Closes the text span and the paragraph_ALL span left open by RenderParagraphStart,
        /// whatever id is passed.
        /// </summary>
        private String RenderParagraphEnd(String paraid)
        {
            return "</span></span>";
        }
        #endregion render end paragraph


        #region CommentTooltipBug
        /// <summary>
        /// Reports whether the line matches CommentTooltipBugFunctionRegex.
        /// </summary>
        private bool DetectCommentTooltipBug(string currentLine)
        {
            if (CommentTooltipBugFunctionRegex.IsMatch(currentLine))
                return true;
            else
                return false;
        }

        /// <summary>
        /// A line matching CommentTooltipBugReturnRegex is replaced as a whole by "return false;"
        /// and the flag is set to true. Any other line is returned as is, with the flag set to
        /// false. The flag is never left null.
        /// </summary>
        private string FixCommentTooltipBug(string currentLine, out bool? isCommentTooltipBugFixed)
        {
            if (CommentTooltipBugReturnRegex.IsMatch(currentLine))
            {
                isCommentTooltipBugFixed = true;
                return "return false;";
            }
            else
            {
                isCommentTooltipBugFixed = false;
                return currentLine;
            }
        }
        #endregion


        /// <summary>
        /// Only lines that mention bookmark.gif are examined; all others yield an empty string.
        /// </summary>
        private string RenderBookmark(string currentLine)
        {
            if (currentLine != null && !currentLine.IsNullOrWhiteSpace() && currentLine.Contains("bookmark.gif"))
            {
                //match id attr
                Match match = BookmarkIDRegex.Match(currentLine);

                string bookmarkAttValue = match.Success ? match.Groups["attrValue"].Value : null;

                //match name attr
                match = BookmarkNameRegex.Match(currentLine);

                string bookmarkNameAttValue = match.Success ? match.Groups["attrValue"].Value : null;

                // An anchor is emitted only when the id and name values differ, a missing
                // attribute counting as null. For example, id="b1" with name="Intro" gives <a
                // href="#" id="Intro"></a>. Equal values give an empty string.
                if (bookmarkAttValue != bookmarkNameAttValue)
                    return string.Format("<a href=\"#\" id=\"{0}\"></a>", bookmarkNameAttValue);
            }
            return string.Empty;
        }


        /// <summary>
        /// For a non-empty image id, opens a relatively positioned span whose hover calls
        /// mouseOverImage with the image index. RenderImageEnd must close it.
        /// </summary>
        private String RenderImageStart(int documentId, String imageId, int imageIdx)
        {
            StringBuilder osw = new StringBuilder();
            if (!string.IsNullOrEmpty(imageId))
            {
                osw.Append("<span style=\"POSITION: relative; TOP:0px; LEFT: 0px; \" onmouseover=\"mouseOverImage(true, ");
                osw.Append(imageIdx);
                osw.Append(")\" onmouseout=\"mouseOverImage(false, ");
                osw.Append(imageIdx);
                osw.AppendLine(")\" >");
            }
            return osw.ToString();
        }

        /// <summary>
        /// Writes the hidden overlay div_image{idx} with an open-image button, then closes both the
        /// overlay and the span from RenderImageStart. The call must use the same imageIdx as the
        /// start, and it writes nothing for an empty id.
        /// </summary>
        private String RenderImageEnd(int documentId, String imageId, int imageIdx)
        {
            StringBuilder osw = new StringBuilder();
            if (!string.IsNullOrEmpty(imageId))
            {
                osw.Append("<span id=\"div_image");
                osw.Append(imageIdx);
                osw.AppendLine("\" title=\"click to open the image in a new window\" style=\"Z-INDEX: 2; POSITION: absolute; TOP:0px; LEFT: 0px; display:none; cursor:pointer\">");
                osw.Append("<img border=\"0\" onclick=\"openImage(");
                osw.Append(documentId);
                osw.Append(", ");
                // The image id is passed through Utils.QuoteForJavascript before it is placed in
                // the openImage call.
                osw.Append(Utils.QuoteForJavascript(imageId));
                osw.AppendLine(");return false;\" src=\"../images/openImage.gif\" alt=\"click to open the image in a new window\"/>");
                osw.AppendLine("</span>");
                osw.Append("</span>");
            }
            return osw.ToString();
        }


        /// <summary>
        /// Renders the document-level comment line as the pseudo paragraph "-1". It passes null for
        /// paragraph details, edits, review zones, bookmarks and participants, so
        /// RenderParagraphStart takes its no-edit and pointer-style paths.
        /// </summary>
        private String CheckForGeneralComments(int reviewID, int documentId, DocMarkUpParamsDTO param, CommentImages commentImages, IList iListConflict, BookmarkDTO bookmark, int subjectId, ArrayList processParagraphIds, int currentSubjectId, UserTypeRuntimePermissionDTO userTypePermission, bool isFeedbackDoucment)
        {
            StringBuilder doc = new StringBuilder();
            ParagraphFormat paragraphFormat = new ParagraphFormat();
            if (!param.XmlMode)
            {
                doc.Append("<P align=\"center\">");
                // The ParagraphFormat created above starts empty and is filled by
                // GetParagraphStyle inside this call.
                doc.Append(RenderParagraphStart(null, reviewID, "-1", documentId, param, commentImages, false, false, iListConflict, null, null, processParagraphIds, currentSubjectId, null, null, null, "", null, null, paragraphFormat, userTypePermission, isFeedbackDoucment));

                // These two closing tags close the text span and the paragraph_ALL span that
                // RenderParagraphStart left open, followed by the centred paragraph.
                doc.AppendLine("</span>");
                doc.AppendLine("</span>");
                doc.AppendLine("</P>");
            }
            else
            {
                doc.Append(RenderParagraphStart(null, reviewID, "-1", documentId, param, commentImages, false, false, iListConflict, null, null, processParagraphIds, currentSubjectId, null, null, null, "", null, null, paragraphFormat, userTypePermission, isFeedbackDoucment));
                // In XML mode this closes the text element and the paragraph element opened for
                // "-1".
                doc.Append(" </text></paragraph>");
            }

            return doc.ToString();
        }


        /// <summary>
        /// Convenience form that returns the markup text only. It is an empty string when the
        /// paragraph yields no markup node.
        /// </summary>
        public String RenderMarkedUpText(XmlDocument tmpDoc, CommentManager.ParagraphCommentDetails paragraph, WordDocumentMap documentMap, WordCustomSelection wcs, XmlDocument colorMap, string paragraphColor)
        {
            string markupText;
            RenderMarkedUpText(tmpDoc, paragraph, documentMap, wcs, colorMap, paragraphColor, out markupText);
            return markupText;
        }

        public bool RenderMarkedUpText(XmlDocument tmpDoc, CommentManager.ParagraphCommentDetails paragraph, WordDocumentMap documentMap, WordCustomSelection wcs, XmlDocument colorMap, string paragraphColor, out string markupText, bool isClassicMode = true)
        {
            XmlNode markupAndImageInfoNode;
            XmlElement batchComments = tmpDoc.CreateElement("comments");
            // The comments element is created from tmpDoc only to hold the batch output of
            // AddMarkupForParagraph. The markup node comes back through the out parameter.
            _msWordAdapter.ToWord.AddMarkupForParagraph(paragraph, batchComments, documentMap, wcs, false, out markupAndImageInfoNode, false);

            if (markupAndImageInfoNode == null)
            {
                markupText = string.Empty;
                return false;
            }

            // Returns true only when a markup node was produced and transformed. isClassicMode is
            // passed through to the transform.
            markupText = _bsMgr.RenderManager.TransformMarkUpText(markupAndImageInfoNode, colorMap, paragraphColor, false, false, null, true, isClassicMode);
            return true;
        }

        /// <summary>
        /// Like RenderMarkedUpText, but it starts from ready paragraph XML text instead of building
        /// the markup from comments, and it always uses classic mode.
        /// </summary>
        public bool RenderMarkupText(XmlDocument tmpDoc, string paragraphText, WordDocumentMap documentMap, WordCustomSelection wcs, XmlDocument colorMap, string paragraphColor, out string markupText)
        {
            XmlNode markupAndImageInfoNode;

            XmlDocument newDoc = new XmlDocument() { PreserveWhitespace = true };
            // The text is wrapped in a single xmldiff root so that several sibling fragments parse
            // as one document. Malformed text makes LoadXml throw an XmlException.
            newDoc.LoadXml("<xmldiff>" + paragraphText + "</xmldiff>");
            markupAndImageInfoNode = newDoc.FirstChild;

            if (markupAndImageInfoNode == null)
            {
                markupText = string.Empty;
                return false;
            }

            markupText = _bsMgr.RenderManager.TransformMarkUpText(markupAndImageInfoNode, colorMap, paragraphColor, false, false, null, true, true);
            return true;
        }

        private string ExtractAttribute(string currLine, string attrName)
        {
            string attrNameAndDoubleQuote = attrName + "=\"";
            // Finds the first occurrence of name=" and returns the text up to the next double
            // quote. For <img id="x1"> and "id", the pattern is at 5 and is 4 long, so start is 9,
            // end is 11, and the result is "x1". The attribute must be present and closed by a
            // quote.
            int start = attrNameAndDoubleQuote.Length + currLine.IndexOf(attrNameAndDoubleQuote);
            int end = currLine.IndexOf("\"", start);
            return currLine.Substring(start, end - start);
        }

        /// <summary>
        /// A null DTO gives an empty string. Otherwise the passed DTO itself is changed to request
        /// types "B" and "R" for this paragraph before the feedback HTML is fetched, so the caller
        /// sees those values afterwards.
        /// </summary>
        private string GetFeedbackOutput(ListCommentParamsDTO listCommentParamsDTO, string paragraphId)
        {
            if (listCommentParamsDTO != null)
            {
                listCommentParamsDTO.CommentTypes = new[] { "B", "R" };
                listCommentParamsDTO.ParagraphId = paragraphId;
                return _bsMgr.FeedbackManager.GetHtmlOutput(null, listCommentParamsDTO);
            }
            return string.Empty;
        }

        #region Nested Types
        private enum State { NAME, ELEMENT, SINGLE_QUOTE, DOUBLE_QUOTE, SLASH, OUTSIDE };
        #endregion
    }
}
