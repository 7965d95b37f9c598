/*
 * Serves an XML rendering of a document's contents for a review session, keyed by the request's
 * "vid" value. It reads optional flags from the query, finds the session's review controller,
 * loads the document, and copies request flags and controller state into a markup parameter object
 * under a lock on the controller. The back end writes the contents into a memory stream, which is
 * read back as UTF-8, and a hardrefreshprompt attribute is added to the root comments element. The
 * controller's paragraph id lists and last update time are then synced with what came back, and
 * its bookmark, edit and review zone lists are refreshed.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Xml;
using System.Web.Services;
using System.Globalization;

using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.TaraWeb.Review
{
    public class RefreshParagraph : TaraPage
	{
        /// <summary>
        /// Response body; it stays null if no controller is found and is set to an empty string if
        /// no review id can be resolved.
        /// </summary>
        protected string _xml;
        protected ReviewController _controller;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            Response.ContentType = "text/xml";
            _sendNoCacheHeaders = false;

            bool includeparagraphids = Utils.ParseOptionalBool(Request["includeparagraphids"], false);
            bool reconReport = Utils.ParseOptionalBool(Request["reconreport"], false);
            bool origFormat = Utils.ParseOptionalBool(Request["origformat"], false);
            bool showMarkup = Utils.ParseOptionalBool(Request["showmarkup"], false);
            bool commentAttachment = Utils.ParseOptionalBool(Request["commentattachment"], false);
            bool showEdit = false;
            bool showEditDownload = Utils.ParseOptionalBool(Request["editdownload"], false);
            int viewVersion = Utils.ParseOptionalInt(Request["vieweditversion"], 0);
            int editVersion = Utils.ParseOptionalInt(Request["editversion"], 0);
            bool savededitzone = Utils.ParseOptionalBool(Request["savededitzone"], false);
            bool showBookmark;

            bool showHardRefreshPromt = false;
            String strFlag = Utils.ParseOptionalString(Request["vid"], "");
            // With no controller for this session and vid the page returns before _xml is
            // assigned.
            _controller = ReviewController.Get(Session, strFlag);
            if (_controller == null)
                return;

            // int.Parse throws when documentid is missing or not an integer, unlike the optional
            // parameters around it.
            int documentId = int.Parse(Request["documentid"]);
            int editId = Utils.ParseOptionalInt(Request["editid"], 0);
            int reviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);
            // A review id of 0 means none was given, so the controller's own ReviewId is used
            // instead.
            if (reviewId == 0)
            {
                if (ReviewController.Get(Session, strFlag) != null)
                {
                    reviewId = ReviewController.Get(Session, strFlag).ReviewId;
                }
                else
                {
                    _xml = "";
                    return;
                }
            }

            DocumentDTO doc = ((Documents.Methods)_bsMgr).GetDocument(_loginContext, documentId, reviewId);
            // The prompt is raised once: with editing on, a stored count of 3 and a document count
            // of 5, it becomes true and sets NeedHardRefreshPrompt, so later requests skip this
            // branch while that flag stays set.
            if (!_controller.NeedHardRefreshPrompt && (doc.ModificationCount > _controller.ModificationCount) && (_controller.EditingEnabled == true))
            {
                showHardRefreshPromt = true;
                _controller.NeedHardRefreshPrompt = true;
            }
            // Editing markup needs all three: the user owns the review, editing is enabled, and
            // the controller is not in reference-only mode.
            showEdit = ((Authorization.Methods)_bsMgr).IsReviewOwner(_loginContext, doc.ReviewId, _loginContext.SubjectId) && _controller.EditingEnabled && !_controller.ReferenceOnly;
            // Bookmarks show only when enabled and either the navigation mode is BOOKMARKS or
            // paragraph highlighting is off; the permission check below can still turn them off.
            showBookmark = _controller.BookmarkEnabled && ((_controller.NavigateMode == ReviewController.NavMode.BOOKMARKS)
                || (ReviewController.Get(Session, strFlag).HighlightParagraph == false));
            if (!_loginContext.UserTypeRuntimePermission.GL_USE_BOOKMARK)
            {
                showBookmark = false;
            }
            DocMarkUpParamsDTO markupParam = new DocMarkUpParamsDTO();

            // The lock keeps controller fields and id lists consistent while they are read; each
            // list is copied into a new array sized from its count, and those lengths are compared
            // with the lists after the back-end call.
            lock (_controller)
            {
                markupParam.HighlightParagraph = _controller.HighlightParagraph;
                markupParam.ShowPageBorders = _controller.ShowPageBorders;
                markupParam.DocumentId = doc.ObjectId;
                markupParam.ReviewId = reviewId;
                markupParam.OrigFormat = origFormat;
                markupParam.ShowMarkup = showMarkup;
                markupParam.ShowEdit = showEdit;
                markupParam.ShowBookmark = showBookmark;
                markupParam.ShowEditDownload = showEditDownload;
                markupParam.EditId = editId;
                markupParam.IncludeParagraphIds = includeparagraphids;
                markupParam.ReconReport = reconReport;
                markupParam.SavedEditZone = savededitzone;
                markupParam.EditVersion = editVersion;
                markupParam.Vid = Request["vid"];
                markupParam.XmlMode = true;
                markupParam.TrackedChangeMode = _controller.TrackedChangeMode;
                markupParam.LastUpdate = _controller.LastUpdate;
                markupParam.CommentParaIds = new string[_controller.CommentParaIds.Count];
                _controller.CommentParaIds.CopyTo(markupParam.CommentParaIds, 0);
                markupParam.BookmarkParaIds = new string[_controller.BookmarkParaIds.Count];
                _controller.BookmarkParaIds.CopyTo(markupParam.BookmarkParaIds, 0);
                markupParam.EditParaIds = new string[_controller.EditParaIds.Count];
                _controller.EditParaIds.CopyTo(markupParam.EditParaIds, 0);
                markupParam.DeletedParaIds = new string[_controller.DeletedParaIds.Count];
                _controller.DeletedParaIds.CopyTo(markupParam.DeletedParaIds, 0);
                markupParam.refreshInterval = _controller.AutoRefresh;
                markupParam.IsInOfflineMode = ((ServerInfo.Methods)_bsMgr).IsInOfflineMode();
                markupParam.DefaultReviewZoneRole = _controller.DefaultReviewZoneRole;
                markupParam.InlineEditing = _controller.InlineEditing;
				markupParam.SectionId = _controller.SectionId;
            }
            _controller.ForceRefreshReviewZoneEnabled();

            markupParam.ModificationCount = doc.ModificationCount;
            markupParam.ListCommentParamsDTO = new ListCommentParamsDTO();
            markupParam.refreshInterval = _controller.AutoRefresh;

            ReviewController.Get(Session, strFlag).FillDocMarkupParams(markupParam);
            _controller.RefreshCommentList();

            Stream stream = new MemoryStream();
            ((Documents.Methods)_bsMgr).GetDocumentContents(_loginContext, markupParam, stream);
            // The stream is rewound because the writer leaves its position at the end.
            stream.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8);
            _xml = sr.ReadToEnd();
            stream.Close();
            stream.Dispose();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(_xml);
            // "/comments" matches only a root element named comments, so any other root gets no
            // attribute; the value is "true" or "false" in lower case.
            XmlNodeList comments = xmlDoc.SelectNodes("/comments");
            foreach (XmlNode comment in comments)
            {
                XmlAttribute showHardRefreshPromtAttribute = xmlDoc.CreateAttribute("hardrefreshprompt");
                showHardRefreshPromtAttribute.Value = showHardRefreshPromt.ToString().ToLower(CultureInfo.InvariantCulture);
                comment.Attributes.Append(showHardRefreshPromtAttribute);
            }
            _xml = xmlDoc.OuterXml;

            lock (_controller)
            {
                // Last update is set one minute earlier than the current time.
                _controller.LastUpdate = DateTime.Now.AddMinutes(-1.0);
                // Ids past the controller's current count are appended: with 3 stored and 5
                // returned, the items at indexes 3 and 4 are added, and the stored 3 are kept as
                // they are.
                if (markupParam.CommentParaIds.Length > _controller.CommentParaIds.Count)
                {
                    for (int i = _controller.CommentParaIds.Count; i < markupParam.CommentParaIds.Length; i++)
                    {
                        _controller.CommentParaIds.Add(markupParam.CommentParaIds[i].ToString());
                    }
                }

                // Bookmark and edit lists are replaced whole only when the lengths differ; an
                // equal length leaves them unchanged even if the ids differ.
                if (markupParam.BookmarkParaIds.Length != _controller.BookmarkParaIds.Count)
                {
                    _controller.BookmarkParaIds = SharedUtils.StringArrayToIList(markupParam.BookmarkParaIds);
                }

                if (markupParam.EditParaIds.Length != _controller.EditParaIds.Count)
                {
                    _controller.EditParaIds = SharedUtils.StringArrayToIList(markupParam.EditParaIds);
                }

            }
            // These refreshes run after the lock is released.
            _controller.RefreshBookmarkList();
            _controller.RefreshEditList();
            _controller.RefreshReviewZoneList();
        }
	}
}
