/*
 * Lists, and renders as HTML or WordML, the feedback comments of type "B" for one paragraph. Both
 * renderers read the paragraph's feedback type and pick a template for each comment group by its
 * first comment's status ("A" accepted, "O" open). They then fill placeholders for every comment
 * in the group with its paragraph text, reply text and depth, and concatenate the results. In the
 * HTML path, Style, TableStyle and ParagraphStyle are applied in that order, so the last non-empty
 * one wins. The managers used here come from the base class's Init, which must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml.Linq;
using Selnomex.Tara.BSInterface;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using Selnomex.Tara.BusinessServices.BusinessObjects;

namespace Selnomex.Tara.BusinessServices.Feedback
{
    public class BulletAdapter : DefaultFeedbackAdapter
    {
        /// <summary>
        /// There are no selectable options, so each call returns a new, empty list.
        /// </summary>
        public override List<FeedbackOptionDTO> GetFeedbackOptionList(LoginContext loginContext, int documentId, string paragraphId)
        {
            return new List<FeedbackOptionDTO>();
        }

        /// <summary>
        /// Validates the document id first, then fetches every "B" comment of the review and
        /// paragraph, including replies, because HeadCommentsOnly is false.
        /// </summary>
        public override List<CommentDTO> GetFeedbackResultList(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            Document document = _feedbackManager.ValidateDocument(documentId);

            var listCommentsParams = new ListCommentParamsDTO()
            {
                ReviewId = reviewId,
                DocumentId = document.ObjectId,
                ParagraphId = paragraphId,
                IncludeSubjectDto = true,
                CommentTypes = new string[] { "B" },
                HeadCommentsOnly = false,
                LoginContextSubjectId = loginContext.SubjectId
            };

            // A comment with sequence 5 sorts before one with sequence 3. Two comments that both
            // have sequence 5 are ordered by CreateDate, latest first.
            return _bsMgr.ListComments(loginContext, listCommentsParams).OrderByDescending(c => c.CommentSequence).ThenByDescending(c => c.CreateDate).ToList();
        }

        /// <summary>
        /// Mutates the caller's params object (IncludeSubjectDto, CommentTypes) before using it.
        /// Placeholders take the form {[prefix]name[postfix]}, and the bracketed prefix and postfix
        /// are written only when the named value is filled.
        /// </summary>
        public override string GetHtmlOutput(ListCommentParamsDTO listCommentParamsDTO, bool isDownloadingWordDoc)
        {
            string outputHtml = String.Empty;

            listCommentParamsDTO.IncludeSubjectDto = true;
            listCommentParamsDTO.CommentTypes = new string[] { "B" };
            // Tracks whether the table templates are in force. Word output uses this to decide
            // whether to add indent line breaks and a trailing break.
            bool isInTable = false;

            FeedbackTypeDTO feedbackType = _feedbackManager.GetFeedbackType(listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);

            // Default out styles (span)
            string containerStyle = "<span>{0}</span>";
            // {value[, ]} writes the paragraph text followed by ", ", so several accepted comments
            // run together as a comma-separated list.
            string acceptedContentStyle = "<span><b>{value[, ]}</b></span>";
            string designContentStyle = "<span>{value[, ]}</span>";

            // Take BSFeedbackType OutputStyle as default.
            if (feedbackType.Style != null && feedbackType.Style != String.Empty)
            {
                // Style is XML. Its root may carry a style attribute for the container span, and
                // its child elements' text replaces the accepted and open templates. XML that
                // cannot be parsed throws here.
                XElement style = XDocument.Parse(feedbackType.Style).Root;
                if(style.Attribute("style") != null)
                    containerStyle = String.Format("<span style='{0}'>{{0}}</span>", style.Attribute("style").Value);
                if(style.Element("acceptedContent") != null)
                    acceptedContentStyle = style.Element("acceptedContent").Value;
                if (style.Element("openContent") != null)
                    designContentStyle = style.Element("openContent").Value;
            }

            if (feedbackType.TableStyle != null && feedbackType.TableStyle != String.Empty)
            {
                // A table style replaces whatever Style set, and every comment becomes one table
                // row.
                isInTable = true;
                XElement style = XDocument.Parse(feedbackType.TableStyle).Root;

                containerStyle = "<br /><table cellspacing='0'>{0}</table>";
                acceptedContentStyle = "<tr><td>{value}</td></tr>";
                // For depth 2, paragraph text "text" and reply "ok", this template yields <tr><td
                // style='padding-left:20pt;'>text- ok</td></tr>. With depth 0 the indent attribute
                // is dropped.
                designContentStyle = "<tr><td {[style='padding-left:]depth*10[pt;']}>{value}{[- ]reply}</td></tr>";

                if (style.Attribute("style") != null)
                    containerStyle = String.Format("<br /><table cellspacing='0' style='{0}'>{{0}}</table>", style.Attribute("style").Value);
                if (style.Element("acceptedContent") != null)
                    acceptedContentStyle = style.Element("acceptedContent").Value;
                if (style.Element("openContent") != null)
                    designContentStyle = style.Element("openContent").Value;
            }

            if (feedbackType.ParagraphStyle != null && feedbackType.ParagraphStyle != String.Empty)
            {
                // A paragraph style overrides a table style as well and turns the output back into
                // bullet lines.
                isInTable = false;
                XElement style = XDocument.Parse(feedbackType.ParagraphStyle).Root;

                containerStyle = "<br /><span>{0}</span>";
                acceptedContentStyle = "<span>{[• ]value}</span><br />";
                designContentStyle = "<span>{[• ]value}</span><span {[style='padding-left:]depth*10[pt;']}>{[- ]reply}</span><br />";

                if (style.Attribute("style") != null)
                    containerStyle = "";

                if (style.Element("acceptedContent") != null)
                    acceptedContentStyle = style.Element("acceptedContent").Value;
                if (style.Element("openContent") != null)
                    designContentStyle = style.Element("openContent").Value;
            }

            // Every template line is trimmed and the lines are joined, so spaces beside a line
            // break inside a template are lost too.
            if(isDownloadingWordDoc)
            {
                // Word will treat html tags a one line. Need to remove extra spacing.
                designContentStyle = RemoveExtraSpaces(designContentStyle);
                acceptedContentStyle = RemoveExtraSpaces(acceptedContentStyle);
                containerStyle = RemoveExtraSpaces(containerStyle);
            }

            List<CommentManager.ParagraphCommentDetails> paraCommentDetailsList = _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(listCommentParamsDTO, null, null, false);

            if (paraCommentDetailsList.Count > 0)
            {
                foreach (CommentManager.ParagraphCommentDetails paraCommentDetails in paraCommentDetailsList)
                {
                    // Groups run from the highest to the lowest sequence of their first comment.
                    // Every comment in a group is rendered with the template chosen from that
                    // first comment.
                    foreach (List<Comment> commentList in paraCommentDetails.Comments.OrderByDescending(c => c.First().CommentSequence))
                    {
                        string contentListTemp = String.Empty;
                        // Any status other than "A" or "O" leaves the template empty, so that
                        // group adds nothing to the output.
                        if (commentList.First().Status == "A")
                        {
                            contentListTemp = acceptedContentStyle;
                        }
                        else if (commentList.First().Status == "O")
                        {
                            contentListTemp = designContentStyle;
                        }

                        foreach (Comment comment in commentList)
                        {
                            string tempHtmlOutput = contentListTemp;

                            // Group 2 is the optional bracketed prefix, group 3 the placeholder
                            // name and group 5 the optional bracketed postfix. No part may contain
                            // a dot. For {[• ]value} the prefix is "• ", the name is "value" and
                            // there is no postfix.
                            Regex replacementRegex = new Regex(@"\{(\[([^\{.\}]+)\])?([^\{.\}]+[^\[.\]])(\[([^\{.\}]+)\])?\}");
                            // Matches are taken from the unfilled template and later found again
                            // by their literal text. A repeated placeholder with identical text is
                            // therefore filled everywhere by the first Replace.
                            MatchCollection mc = replacementRegex.Matches(tempHtmlOutput);

                            foreach (Match m in mc)
                            {
                                string prefix = m.Result("$2");
                                string param = m.Result("$3");
                                string postfix = m.Result("$5");
                                switch (param)
                                {
                                    case "value":
                                        // Paragraph text is HTML-encoded before it is inserted.
                                        // With text "A&B" and the template {[• ]value}, the result
                                        // is "• A&amp;B".
                                        if (comment.ParagraphText != null && comment.ParagraphText != String.Empty)
                                        {
                                            tempHtmlOutput = tempHtmlOutput.Replace(m.Value, String.Format("{0}{1}{2}", prefix, System.Net.WebUtility.HtmlEncode(comment.ParagraphText), postfix));

                                            // In Word output outside a table, a break carrying
                                            // indentLevel 0 is placed in front of the whole entry.
                                            if(isDownloadingWordDoc && !isInTable)
                                            {
                                                // Work around to ensure list look "open" comments as well.
                                                tempHtmlOutput = "<br style='indentLevel:0' />" + tempHtmlOutput;
                                            }
                                        }
                                        break;
                                    case "reply":
                                        if (comment.CommentText != null && comment.CommentText != String.Empty)
                                        {
                                            tempHtmlOutput = tempHtmlOutput.Replace(m.Value, String.Format("{0}{1}{2}", prefix, System.Net.WebUtility.HtmlEncode(comment.CommentText), postfix));
                                        }
                                        break;
                                    // Depth 3 inserts 30 between the prefix and the postfix. Depth
                                    // 0 or less leaves the placeholder unfilled, so the cleanup
                                    // below removes it and no indent appears.
                                    case "depth*10":
                                        if (comment.Depth > 0)
                                        {
                                            tempHtmlOutput = tempHtmlOutput.Replace(m.Value, String.Format("{0}{1}{2}", prefix, (comment.Depth * 10).ToString(), postfix));

                                            if (isDownloadingWordDoc && !isInTable)
                                            {
                                                // Work around to ensure list look "open" comments as well.
                                                tempHtmlOutput = "<br style='indentLevel:" + comment.Depth.ToString() + "' />" + tempHtmlOutput;
                                            }
                                        }
                                        break;
                                    default:
                                        // Matched wildcard is not a valid replacement string
                                        break;
                                }

                                // Removes any placeholder that is still present, such as a value
                                // placeholder for empty paragraph text. For placeholders already
                                // filled this finds nothing.
                                tempHtmlOutput = tempHtmlOutput.Replace(m.Value, String.Empty);
                            }

                            outputHtml = String.Format("{0}{1}", outputHtml, tempHtmlOutput);
                        }
                    }
                }
            }

            // Only browser output is wrapped in the container. When there are no entries nothing
            // is wrapped, so an empty result stays empty.
            if (outputHtml.Length > 0 && !isDownloadingWordDoc)
            {
                outputHtml = String.Format(containerStyle, outputHtml);
            }
            else if (outputHtml.Length > 0 && isDownloadingWordDoc)
            {
                // Word output skips the container. Outside a table it ends with one extra break.
                if(!isInTable)
                  outputHtml = outputHtml + "<br />";


            }

            // HTML encoding keeps CRLF pairs from the comment texts, and here they become <br />
            // throughout the result.
            return outputHtml.Replace("\r\n", "<br />");
        }

        public override String GetHtmlOutput(ListCommentParamsDTO listCommentParamsDTO)
        {
            return GetHtmlOutput(listCommentParamsDTO, false);
        }

        /// <summary>
        /// Builds WordML from the feedback type's WordMLOutputStyle template, which uses the tokens
        /// {value}, {reply} and {depth}. Without that template it returns an empty string before
        /// any comments are fetched.
        /// </summary>
        public override String GetWordMLOutput(ListCommentParamsDTO listCommentParamsDTO)
        {
            var outputHtml = new StringBuilder();

            listCommentParamsDTO.IncludeSubjectDto = true;
            listCommentParamsDTO.CommentTypes = new string[] { "B" };

            FeedbackTypeDTO feedbackType = _feedbackManager.GetFeedbackType(listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);

            if (feedbackType.WordMLOutputStyle == null || feedbackType.WordMLOutputStyle == String.Empty)
                return String.Empty;

            List<CommentManager.ParagraphCommentDetails> paraCommentDetailsList = _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(listCommentParamsDTO, null, null, false);

            if (paraCommentDetailsList.Count > 0)
            {
                foreach (CommentManager.ParagraphCommentDetails paraCommentDetails in paraCommentDetailsList)
                {
                    foreach (var commentList in paraCommentDetails.Comments.OrderByDescending(c => c.First().CommentSequence))
                    {
                        // The template is parsed afresh for every group because the steps below
                        // delete and unwrap elements of this tree.
                        var watermarkElement = XElement.Parse(feedbackType.WordMLOutputStyle);

                        if (commentList.First().Status == "A")
                        {
                            // A null value deletes the openContent child. The acceptedContent
                            // element is then replaced by its own children, so they sit directly
                            // under the root. The template must contain acceptedContent for this
                            // status, or the call throws. For any other status, both sections stay
                            // as they are.
                            watermarkElement.SetElementValue("openContent", null);
                            watermarkElement.Element("acceptedContent").ReplaceWith(watermarkElement.Element("acceptedContent").Elements());
                        }
                        else if (commentList.First().Status == "O")
                        {
                            watermarkElement.SetElementValue("acceptedContent", null);
                            watermarkElement.Element("openContent").ReplaceWith(watermarkElement.Element("openContent").Elements());
                        }

                        foreach (var comment in commentList)
                        {
                            // The template is serialized without formatting so that the tokens can
                            // be replaced as plain text.
                            var tempElementStr = watermarkElement.ToString(SaveOptions.DisableFormatting);
                            
                            if (comment.ParagraphText != null && comment.ParagraphText != String.Empty)
                            {
                                // The text is escaped for XML, and every CRLF becomes a w:br
                                // element. That element parses only if the template binds the w
                                // prefix.
                                tempElementStr = tempElementStr.Replace("{value}", System.Security.SecurityElement.Escape(comment.ParagraphText).Replace("\r\n", "<w:br />"));
                                // Depth is filled in both passes, so either text on its own is
                                // enough to set it.
                                tempElementStr = tempElementStr.Replace("{depth}", comment.Depth.ToString());

                                // Keeps only the first node of a valueContent child of the root,
                                // drops replyContent, and appends the whole root as one fragment.
                                // A template without a valueContent child adds nothing for this
                                // text.
                                var tempElement = XElement.Parse(tempElementStr);
                                if (tempElement.Element("valueContent") != null)
                                {
                                    tempElement.SetElementValue("replyContent", null);
                                    tempElement.Element("valueContent").ReplaceWith(tempElement.Element("valueContent").FirstNode);

                                    outputHtml.Append(tempElement.ToString().Trim());
                                }
                            }

                            if (comment.CommentText != null && comment.CommentText != String.Empty)
                            {
                                // This pass works on the string left by the value pass. When a
                                // comment has both texts it yields two fragments, the value
                                // fragment first and then the reply fragment.
                                tempElementStr = tempElementStr.Replace("{reply}", System.Security.SecurityElement.Escape(comment.CommentText).Replace("\r\n", "<w:br />"));
                                tempElementStr = tempElementStr.Replace("{depth}", comment.Depth.ToString());

                                // Mirrors the value pass: replyContent keeps its first node and
                                // valueContent is dropped.
                                var tempElement = XElement.Parse(tempElementStr);
                                if (tempElement.Element("replyContent") != null)
                                {
                                    tempElement.SetElementValue("valueContent", null);
                                    tempElement.Element("replyContent").ReplaceWith(tempElement.Element("replyContent").FirstNode);

                                    outputHtml.Append(tempElement.ToString().Trim());
                                }
                            }
                        }
                    }
                }
            }

            return outputHtml.ToString();
        }

        /// <summary>
        /// Feedback is always allowed, whatever the review, document or paragraph.
        /// </summary>
        public override bool CanFeedback(int reviewId, int documentId, string paragraphId)
        {
            return true;
        }
    }
}
