/*
 * Builds the HTML, CSS and inline JavaScript that an offline tablet review page shows for one
 * review. The output covers a cleaned copy of a document's rendered markup, an HTML5 rendering
 * whose paragraph tags carry comment and change permissions, comment balloons, and script arrays
 * of review zones, edit zones, participants, documents and downloaded reviews. Every method
 * reaches the back end through the single BSInterface held in _bsMgr, casting it to whichever
 * method group the call needs. The two content methods render document bytes into a memory stream
 * and rewrite them line by line, while the list methods each emit a script fragment of numbered
 * variables pushed into a global array. GetReviewDocumentDetails emits the per-review document
 * arrays before GetReviewList, whose AllDocuments entries refer to those arrays by name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Globalization;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Authorization;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BusinessServices.Mention;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using Selnomex.Tara.TaraWeb;
using LocalResources = Selnomex.SelleTra.BusinessObjects.App_LocalResources;
using DocumentMethods = Selnomex.Tara.BSInterface.Documents.Methods;
using ServerInfoMethods = Selnomex.Tara.BSInterface.ServerInfo.Methods;
using ParticipantMethods = Selnomex.Tara.BSInterface.Participants.Methods;
using EditMethods = Selnomex.Tara.BSInterface.Edits.Methods;
using ReviewMethods = Selnomex.Tara.BSInterface.Reviews.Methods;
using ConfigMethods = Selnomex.Tara.BSInterface.Configs.Methods;
using AuthorizationMethods = Selnomex.Tara.BSInterface.Authorization.Methods;
using CommentMethods = Selnomex.Tara.BSInterface.Comments.Methods;
using SubjectMethods = Selnomex.Tara.BSInterface.Subjects.Methods;

namespace Selnomex.SelleTra.OfflineWeb.BusinessObjects
{
    /// <summary>
    /// Holds no state besides the back-end handle passed to the constructor, so each public method
    /// builds its output from fresh back-end calls.
    /// </summary>
    public class OfflineTabletReview
    {
        /// <summary>
        /// One object used through several method groups; each call site casts it to
        /// DocumentMethods, EditMethods, ParticipantMethods and the others before calling.
        /// </summary>
        protected BSInterface _bsMgr;

        /// <summary>
        /// Stores the handle without checking it, so a null handle surfaces only when the first
        /// method casts it and calls through it.
        /// </summary>
        public OfflineTabletReview(BSInterface bsMgr)
        {
            _bsMgr = bsMgr;
        }

        /// <summary>
        /// Returns the document's non-HTML5 rendering with page-level tags, scripts, stylesheet
        /// links, form tags, inline mouse and click handlers and ShowMarkup links removed, and with
        /// image paths rebased, so the fragment can be placed inside a host page. When documentId
        /// is zero or negative nothing is written and an empty array comes back.
        /// </summary>
        public byte[] GetHTMLDisplayContent(LoginContext loginContext, int reviewId, int documentId)
        {
            // Output buffer for the rewritten lines. The StreamWriter below closes it when
            // disposed, but MemoryStream.ToArray still returns the written bytes after the stream
            // is closed.
            MemoryStream ms = new MemoryStream();

            if (documentId > 0)
            {
                // Fetched only for its ModificationCount, which is passed on to both the rendering
                // and the comment-listing parameters.
                DocumentDTO dto = ((DocumentMethods)_bsMgr).GetDocument(loginContext, documentId, reviewId); ;
                // Options for the older, non-HTML5 rendering; GetHTML2Content builds a similar set
                // but with IsHTML5Mode true and tracked-change mode "A" instead of "O".
                DocMarkUpParamsDTO p = new DocMarkUpParamsDTO();
                p.DocumentId = documentId;
                p.IsReviewZoneEnabled = true;
                p.IsInOfflineMode = ((ServerInfoMethods)_bsMgr).IsInOfflineMode();
                p.ShowMarkup = true;
                p.TrackedChangeMode = "O";
                p.ModificationCount = dto.ModificationCount;
                p.ShowEdit = true;
                p.ReviewId = reviewId;
                p.Vid = string.Empty;
                p.IsFlightMode = true;
                p.IsHTML5Mode = false;

                // The rendering is asked to include the same two comment types, "C" and "P", that
                // GetCommentList lists, at the same modification count as the document.
                ListCommentParamsDTO comment = new ListCommentParamsDTO();
                comment.DocumentId = p.DocumentId;
                comment.ReviewId = p.ReviewId;
                comment.IncludeSubjectDto = true;
                comment.ModificationCount = p.ModificationCount;
                comment.CommentTypes = new string[] { "C", "P" };
                p.ListCommentParamsDTO = comment;

                // The subject-level lookup acts as a guard: only when it returns a participant is
                // the review-specific record fetched for its ReviewZoneRole; otherwise
                // DefaultReviewZoneRole is left unset.
                ParticipantDTO participant = (ParticipantDTO)((ParticipantMethods)_bsMgr).GetParticipant(loginContext, loginContext.SubjectId, false);
                if (participant != null)
                {
                    p.DefaultReviewZoneRole = ((ParticipantMethods)_bsMgr).GetParticipant(loginContext, reviewId, loginContext.SubjectId, false).ReviewZoneRole;
                }

                byte[] buffer;
                // The document is rendered into a temporary stream and copied out as bytes, so the
                // reader below works on a fresh stream positioned at its start.
                using (MemoryStream memory = new MemoryStream())
                {
                    ((DocumentMethods)_bsMgr).GetDocumentContents(loginContext, p, memory);
                    buffer = memory.ToArray();
                }

                MemoryStream disposable = new MemoryStream(buffer);
                disposable.Seek(0, SeekOrigin.Begin);

                // Output gate: a line opening a title or script block turns writing off and the
                // matching closing line turns it back on, so multi-line content between them is
                // dropped. It starts true so the first body lines are written.
                bool writeToFile = true;
                // Pattern 1 removes href attributes that call ShowMarkup, pattern 2 removes
                // onmouseover and onmouseout handlers that call mouseOverImage or
                // showCommentToolbar, and pattern 3 removes onclick attributes with their whole
                // quoted value.
                string pattern1 = "\\s?href=\"(ShowMarkup)([^\"]+)\"";
                string pattern2 = "\\s?(onmouseover|onmouseout)=\"(mouseOverImage|showCommentToolbar)([^\"]+)\"";
                string pattern3 = "s?(onclick)=\"([^\"]+)\"";
                // Patterns 4 and 5 match relative image paths in single-quoted and double-quoted
                // src attributes; they are rewritten below to the capitalised Images folder.
                string pattern4 = "src='../images/";
                string pattern5 = "src=\"../images/";
                Regex rgx1 = new Regex(pattern1, RegexOptions.IgnoreCase);
                Regex rgx2 = new Regex(pattern2, RegexOptions.IgnoreCase);
                Regex rgx3 = new Regex(pattern3, RegexOptions.IgnoreCase);
                Regex rgx4 = new Regex(pattern4, RegexOptions.IgnoreCase);
                Regex rgx5 = new Regex(pattern5, RegexOptions.IgnoreCase);

                // Every decision below is a substring test on one whole line, so a tag split over
                // lines, or several tags on one line, is treated according to the line as a whole.
                using (StreamReader aReader = new StreamReader(disposable))
                {
                    using (StreamWriter writer = new StreamWriter(ms))
                    {
                        while (!aReader.EndOfStream)
                        {
                            string currLine = aReader.ReadLine();

                            if (currLine.Contains("<span id=\"paragraph_ALL"))
                            {
                                string pattern = @"\<span id=\""paragraph_ALL[\s\S]*?\>";
                                Regex rgx = new Regex(pattern, RegexOptions.IgnoreCase);
                                MatchCollection matches = rgx.Matches(currLine);
                                for (int matchIndex = 0; matchIndex < matches.Count; matchIndex++)
                                {
                                    string matchText = matches[matchIndex].Value;
                                    string processText = matchText.Replace("<span id=\"paragraph_ALL", string.Empty).Replace("\">", string.Empty);
                                }
                            }

                            // Page-level lines are dropped so the result can sit inside an
                            // existing page; a line is dropped entirely if it contains any of
                            // these markers anywhere, along with whatever else is on it.
                            if (currLine.Contains("<!DOCTYPE") || currLine.Contains("<html") || currLine.Contains("<head") || currLine.Contains("</head>") || currLine.Contains("<meta"))
                            {
                                continue;
                            }

                            // A script block that opens and closes on one line is removed here;
                            // scripts spanning several lines are handled further down through
                            // writeToFile.
                            if (currLine.Contains("<script") && currLine.Contains("</script>"))
                            {
                                continue;
                            }

                            // Only lines that are exactly "</div>", with no surrounding
                            // whitespace, are dropped; indented closing tags pass through.
                            if (currLine == "</div>")
                            {
                                continue;
                            }

                            // Prefixing the link selectors with the container id keeps the
                            // document's link colours from restyling the rest of the host page.
                            // The else-if chain applies at most one of these rewrites per line, so
                            // a line holding both a:link and a:visited receives only the a:link
                            // prefix.
                            if (currLine.Contains("a:link"))
                            {
                                currLine = currLine.Replace("a:link", "#document-screen-scrollable a:link");
                            }
                            else if (currLine.Contains("a:visited"))
                            {
                                currLine = currLine.Replace("a:visited", "#document-screen-scrollable a:visited");
                            }
                            else if (currLine.Contains("onmouse") || currLine.Contains("onclick") || currLine.Contains("href"))
                            {
                                // Handler attributes are removed before the ShowMarkup hrefs; each
                                // Replace removes every occurrence of its pattern on the line.
                                if (rgx2.IsMatch(currLine))
                                {
                                    currLine = rgx2.Replace(currLine, string.Empty);
                                }

                                if (rgx3.IsMatch(currLine))
                                {
                                    currLine = rgx3.Replace(currLine, string.Empty);
                                }

                                if (rgx1.IsMatch(currLine))
                                {
                                    currLine = rgx1.Replace(currLine, string.Empty);
                                }
                            }
                            else if (currLine.Contains("<form>"))
                            {
                                // Bare form tags are removed from the line rather than dropping
                                // the line, so other content on it is kept.
                                currLine = currLine.Replace("<form>", "");
                            }
                            else if (currLine.Contains("</form>"))
                            {
                                currLine = currLine.Replace("</form>", "");
                            }
                            else if (currLine.Contains("<link"))
                            {
                                // Reached only when no earlier branch matched, so a <link line
                                // that also contains href goes through the handler-stripping
                                // branch above and is kept.
                                continue;
                            }
                            else if (currLine.Contains("style=\"position:absolute;"))
                            {
                                // Absolute positioning is turned into relative positioning so
                                // elements are laid out in the flow of the embedded fragment
                                // instead of against the host page.
                                currLine = currLine.Replace("style=\"position:absolute;", "style=\"position:relative;");
                            }

                            if (currLine.Contains("src=\"ViewDocImage.aspx"))
                            {
                                // Image URLs served by ViewDocImage.aspx are pointed up one folder
                                // and into Review, since the fragment is used from a different
                                // folder.
                                currLine = currLine.Replace("src=\"ViewDocImage.aspx?", "src=\"../Review/ViewDocImage.aspx?");
                            }
                            // Only lines containing "<img " with a trailing space are checked; the
                            // single-quoted form is tried first, so a line with both quote styles
                            // has only its single-quoted paths rewritten.
                            if (currLine.Contains("<img "))
                            {
                                if (rgx4.IsMatch(currLine))
                                {
                                    currLine = rgx4.Replace(currLine, "src='../Images/");
                                }
                                else if (rgx5.IsMatch(currLine))
                                {
                                    currLine = rgx5.Replace(currLine, "src=\"../Images/");
                                }

                            }

                            // Lines holding title tags are never written themselves; they only
                            // switch the gate off at an opening tag and on again at a closing tag.
                            if (currLine.Contains("<title") || currLine.Contains("</title>"))
                            {
                                if (currLine.Contains("<title"))
                                {
                                    writeToFile = false;
                                }
                                else
                                {
                                    writeToFile = true;
                                }
                            }
                            else
                            {
                                // Script boundary lines are never written, and they flip the gate.
                                // Lines that also carry the supportAnnotations conditional-comment
                                // markers fall through to the write check instead.
                                if (currLine.Contains("<script") || currLine.Contains("</script>"))
                                {
                                    if (!currLine.Contains("<![if !supportAnnotations]>") && !currLine.Contains("<![endif]>"))
                                    {
                                        if (currLine.Contains("<script"))
                                        {
                                            writeToFile = false;
                                        }
                                        else
                                        {
                                            writeToFile = true;
                                        }

                                        continue;
                                    }
                                }
                                else if (currLine.Contains("<style>") && !currLine.Contains("</script>"))
                                {
                                    writeToFile = true;
                                }

                                // Reached for every line not skipped above; the line is written
                                // with any rewrites applied.
                                if (writeToFile)
                                {
                                    writer.WriteLine(currLine);
                                }
                            }
                        }
                    }
                }
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Returns the HTML5 rendering of the document in which each paragraph div carrying the
        /// attr="[PROfflineAttribute]" placeholder has it replaced with canmakecomment and
        /// canproposechange flags. The flags follow from a sub-review lock, open edits, the user's
        /// review zones and the participant's roles. All other lines are copied unchanged. When
        /// documentId is zero or negative the zone and participant queries still run but the result
        /// is empty.
        /// </summary>
        public byte[] GetHTML2Content(LoginContext loginContext, int reviewId, int documentId, int modificationCount)
        {
            MemoryStream ms = new MemoryStream();
            // Stays empty unless a positive documentId lets the document be rendered below.
            byte[] buffer = new byte[0];

            if (documentId > 0)
            {
                // Only ModificationCount is taken from the document, so the rendering matches its
                // current revision.
                DocumentDTO dto = ((DocumentMethods)_bsMgr).GetDocument(loginContext, documentId, reviewId);
                DocMarkUpParamsDTO p = new DocMarkUpParamsDTO();
                p.DocumentId = documentId;
                p.ModificationCount = dto.ModificationCount;
                p.OrigFormat = false;
                p.IsInOfflineMode = ((ServerInfoMethods)_bsMgr).IsInOfflineMode();
                p.IsFlightMode = true;
                p.IsHTML5Mode = true;
                p.Vid = string.Empty;
                p.ShowEdit = true;
                p.ReviewId = reviewId;
                p.ShowMarkup = true;
                p.TrackedChangeMode = "A";

                // Same guard as in GetHTMLDisplayContent: the review-specific record is fetched
                // for its zone role only when the subject-level lookup finds a participant.
                ParticipantDTO participant = (ParticipantDTO)((ParticipantMethods)_bsMgr).GetParticipant(loginContext, loginContext.SubjectId, false);
                if (participant != null)
                {
                    p.DefaultReviewZoneRole = ((ParticipantMethods)_bsMgr).GetParticipant(loginContext, reviewId, loginContext.SubjectId, false).ReviewZoneRole;
                }

                using (MemoryStream memory = new MemoryStream())
                {
                    ((DocumentMethods)_bsMgr).GetDocumentContents(loginContext, p, memory);
                    buffer = memory.ToArray();
                }
            }

            // When documentId is zero or less, buffer stays empty, so the stream below yields no
            // lines.
            MemoryStream disposable = new MemoryStream(buffer);
            disposable.Seek(0, SeekOrigin.Begin);

            // Lists edits on this document that are not completed and have edit in Word enabled;
            // subject details are not needed because only ranges and statuses are used.
            ListEditDTO listEditParams = new ListEditDTO();
            listEditParams.ReviewId = reviewId;
            listEditParams.DocumentId = documentId;
            listEditParams.IncludeSubjectDto = false;
            listEditParams.IsEditInWordEnabled = true;
            listEditParams.NotIncludeCompletedEdit = true;

            EditDTO[] editDtoList = ((EditMethods)_bsMgr).ListEdits(loginContext, listEditParams);
            // Each entry has the form "rangeItem|EditInWordStatus". One entry is added per item of
            // the range, so a paragraph can be found by comparing its id with the part before "|".
            ArrayList editRangeCollection = new ArrayList();
            foreach (EditDTO editDto in editDtoList)
            {
                // GetExistingRange expands an edit into the range items it covers; a null result
                // adds nothing for that edit.
                string[] existingRange = ((EditMethods)_bsMgr).GetExistingRange(loginContext, documentId, editDto);
                if (existingRange != null)
                {
                    for (int j = 0; j < existingRange.Length; j++)
                    {
                        editRangeCollection.Add(existingRange[j] + "|" + editDto.EditInWordStatus);
                    }
                }
            }

            // Review zone roles assigned to the current subject on this document, excluding
            // completed ones, expanded into ranges just like the edits above.
            ListExtendedEditRoleDTO reviewZoneParams = new ListExtendedEditRoleDTO();
            reviewZoneParams.ReviewId = reviewId;
            reviewZoneParams.DocumentId = documentId;
            reviewZoneParams.IncludeSubjectDto = false;
            reviewZoneParams.NotIncludeCompletedEdit = true;
            reviewZoneParams.SubjectId = loginContext.SubjectId;
            ExtendedEditRoleDTO[] reviewZoneRoleList = ((EditMethods)_bsMgr).ListExtendedEditRoles(loginContext, reviewZoneParams);
            // Entries have the form "rangeItem|ReviewZoneRole", matching the layout of
            // editRangeCollection so the same split lookup works on both.
            ArrayList reviewZoneRoleRangeCollection = new ArrayList();
            foreach (ExtendedEditRoleDTO reviewZone in reviewZoneRoleList)
            {
                string[] existingRange = ((EditMethods)_bsMgr).GetExistingRange(loginContext, documentId, reviewZone.StartParagraphId, reviewZone.EndParagraphId);
                if (existingRange != null)
                {
                    for (int j = 0; j < existingRange.Length; j++)
                    {
                        reviewZoneRoleRangeCollection.Add(existingRange[j] + "|" + reviewZone.ReviewZoneRole);
                    }
                }
            }

            // The participant's own record for this review; its ReviewZoneRole is the fallback for
            // paragraphs outside any assigned zone, and its Role drives the whole-document
            // paragraph.
            ParticipantDTO particiapntDto = (ParticipantDTO)((ParticipantMethods)_bsMgr).GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);
            ReviewDTO reviewDto = ((ReviewMethods)_bsMgr).GetReview(loginContext, reviewId);
            // Number of sub-reviews this subject takes part in for the review, looked up by the
            // review's ObjectId; a nonzero count can lock the whole document below.
            int subReviewCount = ((ParticipantMethods)_bsMgr).GetParticipantsSubReviewCountByReviewId(loginContext, loginContext.SubjectId, reviewDto.ObjectId, true);

            bool disableSubReviewOwnerReadOnlyInMasterReview = ((ConfigMethods)_bsMgr).IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, reviewDto.ObjectId, "SubReviewOwnerReadOnlyInMasterReview");
            bool isFullyLockedReview = false;
            // The document is fully locked when the SubReviewOwnerReadOnlyInMasterReview setting
            // is permitted, the user has at least one sub-review and is not the review owner.
            // Example: setting on, count 2, user not owner, so every tagged paragraph gets both
            // flags set to false.
            if (disableSubReviewOwnerReadOnlyInMasterReview && (subReviewCount != 0) && !(loginContext.SubjectId == reviewDto.OwnerId))
            {
                isFullyLockedReview = true;
            }

            using (StreamReader aReader = new StreamReader(disposable))
            {
                using (StreamWriter writer = new StreamWriter(ms))
                {
                    while (!aReader.EndOfStream)
                    {
                        string currLine = aReader.ReadLine();
                        // Only lines carrying a paragraphId attribute with the html2_ prefix are
                        // tagged; every other line is written as read.
                        if (currLine.Contains("<div paragraphId=\"html2_"))
                        {
                            // ExtractAttribute returns the quoted value, so paragraphId="html2_17"
                            // gives "html2_17", and removing the prefix leaves "17" to compare
                            // with the collected range items.
                            string id = ExtractAttribute(currLine, "paragraphId");
                            id = id.Replace("html2_", string.Empty);

                            #region allocate edit/review zone role
                            string editZoneRole = string.Empty;
                            foreach (string item in editRangeCollection)
                            {
                                // The first collected entry whose range item equals the id decides
                                // the role. Split index 1 is the status or role after the "|".
                                if (item.Split('|')[0] == id)
                                {
                                    string[] items = item.Split('|');
                                    editZoneRole = items[1];
                                    break;
                                }
                            }

                            // isModified records whether the user has an explicitly assigned zone
                            // covering this paragraph, as opposed to one inherited from the
                            // participant record.
                            string reviewZoneRole = string.Empty;
                            bool isModified = false;
                            foreach (string item in reviewZoneRoleRangeCollection)
                            {
                                if (item.Split('|')[0] == id)
                                {
                                    string[] items = item.Split('|');
                                    reviewZoneRole = items[1];
                                    isModified = true;
                                    break;
                                }
                            }

                            // Non-owners without an assigned zone inherit the participant's
                            // default ReviewZoneRole when it is not null. The review owner
                            // inherits nothing, so the owner's reviewZoneRole stays empty unless a
                            // zone is assigned.
                            if (!isModified && !(reviewDto.OwnerId == loginContext.SubjectId))
                            {
                                if (particiapntDto.ReviewZoneRole != null)
                                {
                                    reviewZoneRole = particiapntDto.ReviewZoneRole;
                                }
                            }
                            #endregion
                            #region tags both review and edit zone
                            // Paragraph id "-1" is the whole-document entry, which GetCommentList
                            // also uses for general comments. Proposing changes is always turned
                            // off for it, and commenting is also turned off when the document is
                            // locked, or when a zone role is set and the participant's review Role
                            // lacks COMMENT permission.
                            if (id == "-1")
                            {
                                if (isFullyLockedReview)
                                {
                                    // Each Replace only takes effect on lines that contain the
                                    // exact placeholder text, including the leading space and
                                    // closing bracket; other paragraph lines stay as they are.
                                    currLine = currLine.Replace(" attr=\"[PROfflineAttribute]\">", " canmakecomment=\"false\" canproposechange=\"false\">");
                                }
                                else if (!string.IsNullOrEmpty(reviewZoneRole) && !((AuthorizationMethods)_bsMgr).HasRequiredPermission(null, "Review", particiapntDto.Role, "COMMENT"))
                                {
                                    currLine = currLine.Replace(" attr=\"[PROfflineAttribute]\">", " canmakecomment=\"false\" canproposechange=\"false\">");
                                }
                                else
                                {
                                    currLine = currLine.Replace(" attr=\"[PROfflineAttribute]\">", " canproposechange=\"false\">");
                                }
                            }
                            else
                            {
                                // For ordinary paragraphs the checks run in precedence order: full
                                // lock, then any open edit covering the paragraph, then the
                                // explicit or inherited zone role, then the participant's own zone
                                // role, then no restriction.
                                if (isFullyLockedReview)
                                {
                                    currLine = currLine.Replace(" attr=\"[PROfflineAttribute]\">", " canmakecomment=\"false\" canproposechange=\"false\">");
                                }
                                else if (!string.IsNullOrEmpty(editZoneRole))
                                {
                                    currLine = currLine.Replace(" attr=\"[PROfflineAttribute]\">", " canmakecomment=\"false\" canproposechange=\"false\">");
                                }
                                else if (!string.IsNullOrEmpty(reviewZoneRole))
                                {
                                    // Flags are added only for missing permissions. Example: a
                                    // role that allows COMMENT but not CHANGE yields "
                                    // canproposechange=\"false\">". If the role allows both, the
                                    // placeholder is replaced by a bare ">".
                                    StringBuilder roleText = new StringBuilder();
                                    if (!((AuthorizationMethods)_bsMgr).HasRequiredPermission(null, "ReviewZone", reviewZoneRole, "COMMENT"))
                                    {
                                        roleText.Append(" canmakecomment=\"false\"");
                                    }
                                    if (!((AuthorizationMethods)_bsMgr).HasRequiredPermission(null, "ReviewZone", reviewZoneRole, "CHANGE"))
                                    {
                                        roleText.Append(" canproposechange=\"false\"");
                                    }

                                    currLine = currLine.Replace(" attr=\"[PROfflineAttribute]\">", string.Format("{0}>", roleText.ToString()));
                                }
                                else if (!string.IsNullOrEmpty(particiapntDto.ReviewZoneRole))
                                {
                                    StringBuilder roleText = new StringBuilder();
                                    if (!((AuthorizationMethods)_bsMgr).HasRequiredPermission(loginContext, "ReviewZone", particiapntDto.ReviewZoneRole, "COMMENT"))
                                    {
                                        roleText.Append(" canmakecomment=\"false\"");
                                    }
                                    if (!((AuthorizationMethods)_bsMgr).HasRequiredPermission(loginContext, "ReviewZone", particiapntDto.ReviewZoneRole, "CHANGE"))
                                    {
                                        roleText.Append(" canproposechange=\"false\"");
                                    }
                                    currLine = currLine.Replace(" attr=\"[PROfflineAttribute]\">", string.Format("{0}>", roleText.ToString()));
                                }
                                else
                                {
                                    // No role applies, so the placeholder is removed and the
                                    // paragraph carries no restrictions.
                                    currLine = currLine.Replace(" attr=\"[PROfflineAttribute]\">", ">");
                                }
                            }
                            #endregion
                        }

                        // Every line is written, whether or not it was tagged, so the output keeps
                        // the rendered document's line structure.
                        writer.WriteLine(currLine);
                    }
                }
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Builds the comment balloon HTML, then one script block defining lstReviewzones,
        /// lstEditzones, lstSubjects and lstDocuments, then a style block with one colour class per
        /// participant.
        /// </summary>
        public string GetReviewDetails(AppManager appManager, LoginContext loginContext, int reviewId, int documentId, string instanceId)
        {
            StringBuilder html = new StringBuilder();

            html.Append(GetCommentList(loginContext, reviewId, documentId));

            html.Append("<script type=\"text/javascript\">\n");
            html.Append(GetReviewZoneList(loginContext, reviewId, documentId));
            html.Append(GetEditZoneList(loginContext, reviewId, documentId));
            // Item1 is the participant list and Item2 the script text; the list is passed to
            // GetParticipantColor so participants are listed only once.
            var participantsResult = GetReviewParticipantsList(loginContext, reviewId, instanceId);
            html.Append(participantsResult.Item2);
            html.Append(GetDocumentsList(loginContext, reviewId, instanceId));
            html.Append("</script>");

            html.Append("<style>");
            html.Append(GetParticipantColor(appManager, reviewId, participantsResult.Item1));
            html.Append("</style>");

            return html.ToString();
        }

        /// <summary>
        /// Returns a hidden div holding one child div per paragraph that has comments, with id
        /// "comment_" plus the paragraph id. Each comment group gets a header built from its first
        /// comment and a content pane listing every comment of the group, indented by reply depth.
        /// </summary>
        protected string GetCommentList(LoginContext loginContext, int reviewId, int documentId)
        {
            ListCommentParamsDTO listCommentParams = new ListCommentParamsDTO();
            listCommentParams.ReviewId = reviewId;
            listCommentParams.DocumentId = documentId;
            listCommentParams.IncludeSubjectDto = true;
            listCommentParams.CommentTypes = new string[] { "C", "P" }; ;

            StringBuilder html = new StringBuilder();

            ParagraphCommentDetailsDTO[] commentDetails = ((CommentMethods)_bsMgr).GetParagraphCommentDetails(loginContext, listCommentParams, string.Empty);
            // Analyze is given every paragraph's comment details and a lookup that lists subjects
            // by ids; the same renderer later formats each comment's text through RenderText.
            var renderer = new MentionRenderer<ParagraphCommentDetailsDTO>(new ParagraphCommentDetailsDtoMentionParser(), new CommentBalloonMentionFormatter());
            renderer.Analyze(commentDetails, x => ((SubjectMethods)_bsMgr).ListSubjectsByIds(loginContext, x));

            html.AppendLine("<div id=\"divHtmlComment\" class=\"hidden\">");
            foreach (ParagraphCommentDetailsDTO paragraph in commentDetails)
            {
                // Paragraphs whose Comments array is empty produce no markup. Each element of
                // Comments is a group whose first entry decides the header.
                if (paragraph.Comments.Length != 0)
                {
                    html.AppendLine(string.Format("<div paragraphid=\"comment_{0}\">", paragraph.ParagraphId));

                    foreach (CommentDTO[] commentGroup in paragraph.Comments)
                    {
                        html.AppendLine("<div class=\"commentDetailPane\">");
                        // Groups headed by a "P" comment get the proposed-change header and a pane
                        // with the transformed diff; all others get the comment header.
                        if (commentGroup[0].CommentType == "P")
                        {
                            // The icon file name embeds the status, so status "A" gives
                            // iconPAbig.gif.
                            string imageUrlText = string.Format("<img src=\"../Images/iconP{0}big.gif\" />", commentGroup[0].Status);
                            html.AppendLine("<div class=\"commentStatus\">");
                            // Dates use the "dd MMM yyyy hh:mm tt" pattern, a 12-hour clock with
                            // AM or PM, formatted in the current culture. The author's name is
                            // HTML-encoded; the localized labels are inserted as they are.
                            html.AppendLine(string.Format("{0}<b>"+ LocalResources.OfflineTabletReview.ProposedChanges.ToString() +" ({1}) " + LocalResources.OfflineTabletReview.By2.ToString() + " {2} " + LocalResources.OfflineTabletReview.On2.ToString() + " {3}</b><br />", imageUrlText, commentGroup[0].CommentNumber, HtmlEncode(commentGroup[0].SubjectDTO.FullName), commentGroup[0].CreateDate.ToString("dd MMM yyyy hh:mm tt")));
                            // When the reviewer's original category differs from the current one,
                            // both are shown; otherwise the current category alone is shown, if
                            // any.
                            if (!string.IsNullOrEmpty(commentGroup[0].ReviewerCategoryText) && commentGroup[0].ReviewerCategoryText != commentGroup[0].CategoryText)
                            {
                                html.AppendLine(string.Format("{0} : {1} ({2} : {3})", LocalResources.OfflineTabletReview.Category.ToString(), HtmlEncode(commentGroup[0].CategoryText), LocalResources.OfflineTabletReview.OriginalCategory.ToString(), HtmlEncode(commentGroup[0].ReviewerCategoryText)));
                            }
                            else if (!string.IsNullOrEmpty(commentGroup[0].CategoryText))
                            {
                                html.AppendLine(string.Format("{0} : {1}", LocalResources.OfflineTabletReview.Category.ToString(), HtmlEncode(commentGroup[0].CategoryText)));
                            }

                            // Statuses A, R and W add a line naming the reconciling subject and
                            // the update time. This switch has no "M" case, unlike the one for
                            // comments. Any other status shows a last-updated time only when
                            // UpdateDate is later than CreateDate.
                            switch (commentGroup[0].Status)
                            {
                                case "A": html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.AcceptedBy.ToString() +" {0}: {1}</b>", HtmlEncode(commentGroup[0].ReconcileSubjectDTO.FullName), commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    break;

                                case "R": html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.ClosedBy.ToString() +" {0}: {1}</b>", HtmlEncode(commentGroup[0].ReconcileSubjectDTO.FullName), commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    break;

                                case "W": html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.WithdrawBy.ToString() +" {0}: {1}</b>", HtmlEncode(commentGroup[0].ReconcileSubjectDTO.FullName), commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    break;

                                default: if (commentGroup[0].UpdateDate > commentGroup[0].CreateDate)
                                    {
                                        html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.LastUpdated.ToString() +": {0}</b>", commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    } break;
                            }
                            // Reconcile text is shown only when it differs from the review's
                            // default reasons for codes A, C and M; each comparison is a separate
                            // back-end call, so a group with text makes up to three.
                            if (commentGroup[0].ReconcileText != null && commentGroup[0].ReconcileText.Length > 0)
                            {
                                if ((commentGroup[0].ReconcileText != ((ServerInfoMethods)_bsMgr).ReviewDefaultReason(loginContext, ReasonCode.A.ToString(), reviewId)) && (commentGroup[0].ReconcileText != ((ServerInfoMethods)_bsMgr).ReviewDefaultReason(loginContext, ReasonCode.C.ToString(), reviewId)) && (commentGroup[0].ReconcileText != ((ServerInfoMethods)_bsMgr).ReviewDefaultReason(loginContext, ReasonCode.M.ToString(), reviewId)))
                                {
                                    html.AppendLine(string.Format("<br />{0}", HtmlEncode(commentGroup[0].ReconcileText)));
                                }
                            }
                            html.AppendLine("</div>");

                            html.AppendLine("<div class=\"proposedChange\">");
                            // TransformMarkUpText turns the stored XmlDiff into markup, and
                            // Windows line breaks become <br /> tags so multi-line changes keep
                            // their breaks.
                            html.AppendLine(((CommentMethods)_bsMgr).TransformMarkUpText(loginContext, commentGroup[0].XmlDiff).Replace("\r\n", "<br />"));
                            html.AppendLine("</div>");
                        }
                        else
                        {
                            // Comments on paragraph "-1" use the "G" icon family. Example: a "-1"
                            // comment with status "A" shows iconGAbig.gif, while one on another
                            // paragraph shows iconCAbig.gif.
                            string commentType = "C";
                            if (commentGroup[0].ParagraphId == "-1")
                            {
                                commentType = "G";
                            }
                            string imageUrlText = string.Format("<img src=\"../Images/icon{0}{1}big.gif\" />", commentType, commentGroup[0].Status);

                            html.AppendLine("<div class=\"commentStatus\">");
                            html.AppendLine(string.Format("{0}<b>"+ LocalResources.OfflineTabletReview.Comment.ToString() +" ({1}) " + LocalResources.OfflineTabletReview.By2.ToString() + " {2} " + LocalResources.OfflineTabletReview.On2.ToString() + " {3}</b><br />", imageUrlText, commentGroup[0].CommentNumber, HtmlEncode(commentGroup[0].SubjectDTO.FullName), commentGroup[0].CreateDate.ToString("dd MMM yyyy hh:mm tt")));
                            if (!string.IsNullOrEmpty(commentGroup[0].ReviewerCategoryText) && commentGroup[0].ReviewerCategoryText != commentGroup[0].CategoryText)
                            {
                                html.AppendLine(string.Format("{0} : {1} ({2} : {3})", LocalResources.OfflineTabletReview.Category.ToString(), HtmlEncode(commentGroup[0].CategoryText), LocalResources.OfflineTabletReview.OriginalCategory.ToString(), HtmlEncode(commentGroup[0].ReviewerCategoryText)));
                            }
                            else if (!string.IsNullOrEmpty(commentGroup[0].CategoryText))
                            {
                                html.AppendLine(string.Format("{0} : {1}", LocalResources.OfflineTabletReview.Category.ToString(), HtmlEncode(commentGroup[0].CategoryText)));
                            }

                            switch (commentGroup[0].Status)
                            {
                                case "A": html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.AcceptedBy.ToString() +" {0}: {1}</b>", HtmlEncode(commentGroup[0].ReconcileSubjectDTO.FullName), commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    break;
                                case "R": html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.ClosedBy.ToString() +" {0}: {1}</b>", HtmlEncode(commentGroup[0].ReconcileSubjectDTO.FullName), commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    break;

                                // Merged comments ("M") get their own label here; proposed changes
                                // have no such case.
                                case "M": html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.MergedBy.ToString() +" {0}: {1}</b>", HtmlEncode(commentGroup[0].ReconcileSubjectDTO.FullName), commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    break;

                                case "W": html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.WithdrawBy.ToString() +" {0}: {1}</b>", HtmlEncode(commentGroup[0].ReconcileSubjectDTO.FullName), commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    break;

                                default: if (commentGroup[0].UpdateDate > commentGroup[0].CreateDate)
                                    {
                                        html.AppendLine(string.Format("&nbsp;<b>"+ LocalResources.OfflineTabletReview.LastUpdated.ToString() +": {0}</b>", commentGroup[0].UpdateDate.ToString("dd MMM yyyy hh:mm tt")));
                                    } break;
                            }
                            if (commentGroup[0].ReconcileText != null && commentGroup[0].ReconcileText.Length > 0)
                            {
                                if ((commentGroup[0].ReconcileText != ((ServerInfoMethods)_bsMgr).ReviewDefaultReason(loginContext, ReasonCode.A.ToString(), reviewId)) && (commentGroup[0].ReconcileText != ((ServerInfoMethods)_bsMgr).ReviewDefaultReason(loginContext, ReasonCode.C.ToString(), reviewId)) && (commentGroup[0].ReconcileText != ((ServerInfoMethods)_bsMgr).ReviewDefaultReason(loginContext, ReasonCode.M.ToString(), reviewId)))
                                {
                                    html.AppendLine(string.Format("<br />{0}", HtmlEncode(commentGroup[0].ReconcileText)));
                                }
                            }
                            html.AppendLine("</div>");
                        }

                        // The content pane is written when the head comment has text or the group
                        // has replies, so an empty, reply-less comment shows only its header.
                        if ((commentGroup[0].CommentText != null && commentGroup[0].CommentText.Length > 0) || commentGroup.Length > 1)
                        {
                            html.AppendLine("<div class=\"commentContent\">");
                            foreach (CommentDTO comment in commentGroup)
                            {
                                // Each depth level indents by 20 pixels, and replies get 10 pixels
                                // of top padding. Example: Depth 2 gives padding-left 40px and
                                // padding-top 10px; Depth 0 gives 0 and 0.
                                html.AppendLine(string.Format("<div style=\"padding-left:{0}px; padding-top:{1}px; \">", (comment.Depth * 20), (comment.Depth > 0 ? 10 : 0)));
                                // Names are HTML-encoded, while the comment body goes through the
                                // mention renderer instead of HtmlEncode.
                                html.AppendLine(string.Format("{0} ({1})<br />{2}", HtmlEncode(comment.SubjectDTO.FullName), comment.CreateDate.ToString("dd MMM yyyy hh:mm tt"), renderer.RenderText(comment.CommentText)));
                                html.AppendLine("</div>");
                            }
                            html.AppendLine("</div>");
                        }
                        html.AppendLine("</div>");
                    }
                    html.AppendLine("</div>");
                }
            }
            html.AppendLine("</div>");

            return html.ToString();
        }

        /// <summary>
        /// Emits one ReviewZone object per open zone assigned to the current subject, skipping
        /// roles that contain "hidden" in any letter case. The counter rises only for emitted
        /// zones, so variables are numbered objReviewZone1, objReviewZone2 and so on without gaps.
        /// </summary>
        protected string GetReviewZoneList(LoginContext loginContext, int reviewId, int documentId)
        {
            ListExtendedEditRoleDTO filter = new ListExtendedEditRoleDTO();
            filter.ReviewId = reviewId;
            filter.DocumentId = documentId;
            filter.IncludeSubjectDto = true;
            filter.NotIncludeCompletedEdit = true;

            ExtendedEditRoleDTO[] reviewZoneRoleDTOs = ((EditMethods)_bsMgr).ListExtendedEditRoles(loginContext, filter);

            int i = 0;
            StringBuilder html = new StringBuilder();
            {
                html.Append("\n  var lstReviewzones = new Array();\n");

                foreach (ExtendedEditRoleDTO dto in reviewZoneRoleDTOs)
                {
                    if (dto.SubjectId == loginContext.SubjectId && (dto.ReviewZoneRole == null || !dto.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture).Contains("hidden")))
                    {
                        i++;
                        string role = "ROLE_VIEWER";
                        // Role names are matched by substring, in order: empty, null or containing
                        // "author" gives ROLE_AUTHOR, then "reviewer", then "monitor", else
                        // ROLE_VIEWER. Example: "Lead Reviewer" becomes ROLE_REVIEWER.
                        if (dto.ReviewZoneRole == "" || dto.ReviewZoneRole == null || dto.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture).Contains("author")) role = "ROLE_AUTHOR";
                        else if (dto.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture).Contains("reviewer")) role = "ROLE_REVIEWER";
                        else if (dto.ReviewZoneRole.ToLower(CultureInfo.InvariantCulture).Contains("monitor")) role = "ROLE_MONITOR";
                        html.Append("  var objReviewZone" + i + " = new ReviewZone();\n");
                        html.Append("  objReviewZone" + i + ".StartParagraphId = '" + dto.StartParagraphId + "';\n");
                        html.Append("  objReviewZone" + i + ".EndParagraphId = '" + dto.EndParagraphId + "';\n");
                        // The generated script assigns the constant read from the new object
                        // itself, for example objReviewZone1.ROLE_AUTHOR, so the client ReviewZone
                        // type is what supplies these values.
                        html.Append("  objReviewZone" + i + ".Role = objReviewZone" + i + "." + role + ";\n");
                        html.Append("  lstReviewzones.push(objReviewZone" + i + ");\n");
                    }
                }
            }
            return html.ToString();
        }

        /// <summary>
        /// Emits one EditZone object per open edit-in-Word zone on the document, for all subjects,
        /// since no subject filter is applied here.
        /// </summary>
        protected string GetEditZoneList(LoginContext loginContext, int reviewId, int documentId)
        {
            ListExtendedEditRoleDTO filter = new ListExtendedEditRoleDTO();
            filter.ReviewId = reviewId;
            filter.DocumentId = documentId;
            filter.IncludeSubjectDto = true;
            filter.NotIncludeCompletedEdit = true;
            filter.IsEditInWordEnabled = true;

            ExtendedEditRoleDTO[] reviewZoneRoleDTOs = ((EditMethods)_bsMgr).ListExtendedEditRoles(loginContext, filter);

            int i = 0;
            StringBuilder html = new StringBuilder();
            {
                html.Append("\n  var lstEditzones = new Array();\n");

                foreach (ExtendedEditRoleDTO dto in reviewZoneRoleDTOs)
                {
                    i++;
                    string editInWordStatus = "STATUS_INACTIVE";
                    // Only statuses "P" and "F" count as active; every other value, including
                    // null, becomes STATUS_INACTIVE.
                    if (dto.EditInWordStatus == "P" || dto.EditInWordStatus == "F") editInWordStatus = "STATUS_ACTIVE";
                    html.Append("  var objEditZone" + i + " = new EditZone();\n");
                    html.Append("  objEditZone" + i + ".StartParagraphId = '" + dto.StartParagraphId + "';\n");
                    html.Append("  objEditZone" + i + ".EndParagraphId = '" + dto.EndParagraphId + "';\n");
                    html.Append("  objEditZone" + i + ".Status = objEditZone" + i + "." + editInWordStatus + ";\n");
                    html.Append("  lstEditzones.push(objEditZone" + i + ");\n");
                }
            }
            return html.ToString();
        }

        /// <summary>
        /// Emits one Subject object per participant of the review and returns the participant list
        /// alongside the script so the caller can reuse it.
        /// </summary>
        protected Tuple<List<ParticipantDTO>, string> GetReviewParticipantsList(LoginContext loginContext, int reviewId, string instanceId)
        {
            ParticipantDTO[] participantDTOs = ((ParticipantMethods)_bsMgr).ListParticipants(loginContext, reviewId, true);

            int i = 0;
            StringBuilder html = new StringBuilder();
            {
                html.Append("\n  var lstSubjects = new Array();\n");
                bool allowProposedChange;
                ConfigDTO propsedChangeDTO = ((ConfigMethods)_bsMgr).GetConfiguration(loginContext, ObjectType.REVIEW, reviewId, "AllowProposedChange");
                // Read once for the review; a participant can propose changes only when this
                // setting is on and the participant's role also holds CHANGE permission.
                allowProposedChange = propsedChangeDTO.IsIntParam1True;
                foreach (ParticipantDTO dto in participantDTOs)
                {
                    bool makeProposedChange = allowProposedChange && ((AuthorizationMethods)_bsMgr).HasRequiredPermission(loginContext, "Review", dto.Role, "CHANGE");
                    bool makeComment = ((AuthorizationMethods)_bsMgr).HasRequiredPermission(loginContext, "Review", dto.Role, "COMMENT");
                    i++;
                    html.Append("  var objSubject" + i + " = new Subject();\n");
                    html.Append("  objSubject" + i + ".InstanceId = '" + instanceId + "';\n");
                    html.Append("  objSubject" + i + ".SubjectId = '" + dto.SubjectId + "';\n");
                    // Free-text values are escaped with QuoteForJavascript because they sit inside
                    // single-quoted script strings; ids and Status are inserted as they are.
                    html.Append("  objSubject" + i + ".FullName = '" + Utils.QuoteForJavascript(dto.SubjectDTO.FullName) + "';\n");
                    html.Append("  objSubject" + i + ".MailAddress = '" + Utils.QuoteForJavascript(dto.SubjectDTO.MailAddress) + "';\n");
                    html.Append("  objSubject" + i + ".Status = '" + dto.Status + "';\n");
                    html.Append("  objSubject" + i + ".Summary = '" + Utils.QuoteForJavascript(dto.Summary) + "';\n");
                    html.Append("  objSubject" + i + ".Role = '" + Utils.QuoteForJavascript(dto.Role) + "';\n");
                    // Booleans are written as the quoted strings 'true' or 'false', so client code
                    // receives strings rather than boolean values.
                    html.Append("  objSubject" + i + ".CanMakeComment = '" + makeComment.ToString().ToLower(CultureInfo.InvariantCulture) + "';\n");
                    html.Append("  objSubject" + i + ".CanMakeProposedChanges = '" + makeProposedChange.ToString().ToLower(CultureInfo.InvariantCulture) + "';\n");
                    html.Append("  lstSubjects.push(objSubject" + i + ");\n");
                }
            }

            return new Tuple<List<ParticipantDTO>, string>(participantDTOs.ToList(), html.ToString());
        }

        /// <summary>
        /// Builds one CSS rule per participant from the review's colour assignments. Example:
        /// SubjectId 42 with colour red gives ".Subject-42 { color: red; }". Rules are joined with
        /// no separator.
        /// </summary>
        private string GetParticipantColor(AppManager appManager, int reviewId, List<ParticipantDTO> participants)
        {
            StringBuilder participantsStyle = new StringBuilder();

            // The colour assignments come back as XML and are combined with the participant list
            // by CreateParticipantModels.
            XmlDocument colorCodeXml = ((ReviewMethods)_bsMgr).FillParticipantsColor(reviewId);
            List<ParticipantModel> participantModels = Shared.CreateParticipantModels(appManager, participants.ToList(), colorCodeXml, null, null);

            foreach (var participant in participantModels)
            {
                // Doubled braces in the format string produce literal braces in the CSS output.
                participantsStyle.Append(string.Format(".Subject-{0} {{ color: {1}; }}", participant.SubjectId, participant.Color));
            }
            
            return participantsStyle.ToString();
        }

        /// <summary>
        /// Emits one ReviewDocument object per Word-family document of the review; other formats
        /// are skipped without using up a number, so names stay consecutive.
        /// </summary>
        protected string GetDocumentsList(LoginContext loginContext, int reviewId, string instanceId)
        {
            DocumentDTO[] documentDTOs = ((DocumentMethods)_bsMgr).ListDocuments(loginContext, reviewId, true, false);
            ReviewDocumentDTO[] reviewDocumentDTOs = ((DocumentMethods)_bsMgr).ListReviewDocuments(loginContext, reviewId, true, false);

            int i = 0;
            StringBuilder html = new StringBuilder();
            html.Append("\n  var lstDocuments = new Array();\n");

            foreach (DocumentDTO document in documentDTOs)
            {
                switch (document.FormatName)
                {
                    case "MSWord":
                    case "MSWordRtf":
                    case "MSWordDocm":
                    case "MSWordDocx":
                    case "MSWordDot":
                    case "MSWordDotm":
                    case "MSWordDotx":
                        i++;
                        html.Append("  var objDocument" + i + " = new ReviewDocument();\n");
                        html.Append("  objDocument" + i + ".InstanceId = '" + instanceId + "';\n");
                        html.Append("  objDocument" + i + ".DocumentId = '" + document.ObjectId + "';\n");
                        html.Append("  objDocument" + i + ".FileName = '" + Utils.QuoteForJavascript(document.FileName) + "';\n");
                        html.Append("  objDocument" + i + ".Title = '" + Utils.QuoteForJavascript(document.Title) + "';\n");
                        html.Append("  objDocument" + i + ".FormatName = '" + Utils.QuoteForJavascript(document.FormatName) + "';\n");
                        html.Append("  objDocument" + i + ".DocSequence = '" + document.DocSequence + "';\n");
                        html.Append("  objDocument" + i + ".ModificationCount = '" + document.ModificationCount + "';\n");
                        // ReferenceOnly comes from the review-document record whose DocumentId
                        // equals this document's ObjectId.
                        ReviewDocumentDTO reviewDocumentDTO = reviewDocumentDTOs.Where(rd => rd.DocumentId  == document.ObjectId).FirstOrDefault();
                        html.Append("  objDocument" + i + ".ReferenceOnly = '" + reviewDocumentDTO.ReferenceOnly.ToString().ToLower(CultureInfo.InvariantCulture) + "';\n");
                        html.Append("  objDocument" + i + ".DocumentType = '" + document.DocumentType + "';\n");
                        html.Append("  lstDocuments.push(objDocument" + i + ");\n");
                        break;
                }
            }

            return html.ToString();
        }

        /// <summary>
        /// For each downloaded review in the login context, emits an array named lstDocuments_ plus
        /// the review id, holding that review's Word-family documents. Returns an empty string when
        /// no downloaded reviews are recorded.
        /// </summary>
        protected string GetDocumentsList(LoginContext loginContext, string instanceId)
        {
            StringBuilder html = new StringBuilder();

            if (loginContext.OfflineWebReviewDTOs != null)
            {
                // The counter is shared across reviews so object names stay unique within one
                // script. Example: two Word documents in review 5 become objDocument1 and
                // objDocument2, and the first in review 9 becomes objDocument3.
                int i = 0;
                foreach (DownloadedReviewDTO review in (List<DownloadedReviewDTO>)loginContext.OfflineWebReviewDTOs)
                {
                    DocumentDTO[] documentDTOs = ((DocumentMethods)_bsMgr).ListDocuments(loginContext, review.ReviewId, true, false);

                    html.Append("\n  var lstDocuments_" + review.ReviewId + " = new Array();\n");
                    foreach (DocumentDTO document in documentDTOs)
                    {
                        switch (document.FormatName)
                        {
                            case "MSWord":
                            case "MSWordRtf":
                            case "MSWordDocm":
                            case "MSWordDocx":
                            case "MSWordDot":
                            case "MSWordDotm":
                            case "MSWordDotx":
                                i++;
                                html.Append("  var objDocument" + i + " = new ReviewDocument();\n");
                                html.Append("  objDocument" + i + ".InstanceId = '" + instanceId + "';\n");
                                html.Append("  objDocument" + i + ".DocumentId = '" + document.ObjectId + "';\n");
                                html.Append("  objDocument" + i + ".FileName = '" + Utils.QuoteForJavascript(document.FileName) + "';\n");
                                html.Append("  objDocument" + i + ".Title = '" + Utils.QuoteForJavascript(document.Title) + "';\n");
                                html.Append("  objDocument" + i + ".FormatName = '" + Utils.QuoteForJavascript(document.FormatName) + "';\n");
                                html.Append("  objDocument" + i + ".DocSequence = '" + document.DocSequence + "';\n");
                                html.Append("  objDocument" + i + ".ModificationCount = '" + document.ModificationCount + "';\n");
                                html.Append("  lstDocuments_" + review.ReviewId + ".push(objDocument" + i + ");\n");
                                break;
                        }
                    }
                }
            }
            return html.ToString();
        }

        /// <summary>
        /// Derives an identifier from the first server config entry named RootUrl, or returns an
        /// empty string when there is none.
        /// </summary>
        public string GetInstanceId()
        {
            string result = string.Empty;
            ConfigEntryDTO[] dtos = ((ServerInfoMethods)_bsMgr).GetServerConfig();
            foreach (ConfigEntryDTO dto in dtos)
            {
                if (dto.EntryName == "RootUrl")
                {
                    result = dto.EntryValue;
                    break;
                }
            }
            result = result.Replace("http://", string.Empty);
            result = result.Replace(":", "_");
            result = result.Replace("/", "_");

            return result;
        }

        /// <summary>
        /// Emits one Review object per downloaded review in the login context, in list order; only
        /// the lstReviews declaration is emitted when there are none.
        /// </summary>
        public string GetReviewList(LoginContext loginContext, string instanceId, bool includeAllDocuments)
        {
            StringBuilder html = new StringBuilder();

            html.Append("\n  var lstReviews = new Array();\n");
            if (loginContext.OfflineWebReviewDTOs != null)
            {
                int i = 0;
                foreach (DownloadedReviewDTO review in (List<DownloadedReviewDTO>)loginContext.OfflineWebReviewDTOs)
                {
                    i++;
                    html.Append("  var objReview" + i + " = new Review();\n");
                    html.Append("  objReview" + i + ".InstanceId = '" + instanceId + "';\n");
                    html.Append("  objReview" + i + ".SubjectId = '" + loginContext.SubjectId + "';\n");
                    html.Append("  objReview" + i + ".ReviewId = '" + review.ReviewId + "';\n");
                    html.Append("  objReview" + i + ".Title = '" + Utils.QuoteForJavascript(review.Title) + "';\n");
                    // The MandatoryCategorization property is written only when the setting exists
                    // and is true; otherwise the client object simply lacks it.
                    ConfigDTO mandatoryCategoryDTO = ((ConfigMethods)_bsMgr).GetConfiguration(loginContext, ObjectType.REVIEW, review.ReviewId, "MandatoryCategorization");
                    if (mandatoryCategoryDTO != null && mandatoryCategoryDTO.IsIntParam1True)
                    {
                        html.Append("  objReview" + i + ".MandatoryCategorization = 'true';\n");
                    }
                    if (includeAllDocuments)
                    {
                        // References the per-review array by name, so lstDocuments_ for this
                        // review must already be defined earlier in the same script, as
                        // GetReviewDocumentDetails arranges.
                        html.Append("  objReview" + i + ".AllDocuments = lstDocuments_" + review.ReviewId + ";\n");
                    }
                    html.Append("  lstReviews.push(objReview" + i + ");\n");
                }
            }
            return html.ToString();
        }

        /// <summary>
        /// Wraps the downloaded reviews' document arrays and review list in one script block, with
        /// documents first so the review objects can refer to their arrays.
        /// </summary>
        public string GetReviewDocumentDetails(LoginContext loginContext, string instanceId)
        {
            StringBuilder html = new StringBuilder();
            {
                html.Append("<script type=\"text/javascript\">\n");
                html.Append(GetDocumentsList(loginContext, instanceId));
                html.Append(GetReviewList(loginContext, instanceId, true));
                html.Append("</script>");
            }
            return html.ToString();
        }

        /// <summary>
        /// Encodes characters such as ampersands, angle brackets and quotes so names and category
        /// text can be placed in HTML.
        /// </summary>
        private static string HtmlEncode(string text)
        {
            return System.Net.WebUtility.HtmlEncode(text);
        }

        /// <summary>
        /// Returns the text between the first occurrence of attrName=" and the next quote. The
        /// match is case-sensitive. Example: for a line containing paragraphId="html2_17" it
        /// returns "html2_17". It is only called on lines already known to contain that attribute.
        /// </summary>
        private string ExtractAttribute(string currLine, string attrName)
        {
            string startTag = attrName + "=\"";
            int startIndex = startTag.Length + currLine.IndexOf(startTag);
            int endIndex = currLine.IndexOf("\"", startIndex);
            return currLine.Substring(startIndex, endIndex - startIndex);
        }
    }
}
