/*
 * Serves rating feedback for one document paragraph. It reads the rating options of the
 * paragraph's feedback type from the document's map file and lists the paragraph's rating comments
 * (type "R"). It decides whether more rating is allowed and renders the ratings as HTML or WordML.
 * Both renderers pick templates from the feedback type's style settings, then load options and
 * comments. For each option they choose an accepted or an open template and fill its
 * {[pre]field[post]} placeholders from the option and from comments whose ParagraphText equals the
 * option's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.Common;
using System.IO;
using Selnomex.Tara.BusinessServices.Rdb;
using System.Text.RegularExpressions;
using System.Collections;
using System.Xml.Linq;

namespace Selnomex.Tara.BusinessServices.Feedback
{
    public class RatingAdapter : DefaultFeedbackAdapter
    {
        public override void Init(BSManager bsMgr, FeedbackManager feedbackManager, FileStorage.FileStore fileStore)
        {
            base.Init(bsMgr, feedbackManager, fileStore);
        }

        /// <summary>
        /// Returns one option per rating element under the feedback type that the map file gives
        /// this paragraph, in document order; loginContext is not read.
        /// </summary>
        public override List<FeedbackOptionDTO> GetFeedbackOptionList(BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {
            _feedbackManager.ValidateDocument(documentId);

            string feedbackTypeName = _feedbackManager.GetFeedbackTypeNameFromMapFile(documentId, paragraphId);

            // The map stream is closed in the finally block whether parsing succeeds or throws.
            Stream stream = _fileStore.GetFile(documentId, "map", "1", 0);
            try
            {
                List<FeedbackOptionDTO> feedbackOptionDtoList = new List<FeedbackOptionDTO>();

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(stream);
                // If no feedbackType element carries that name, the node list is empty and so is
                // the result.
                XmlNodeList specifiedFeedbackTypeNode = xmlDocument.SelectNodes("/document/feedback/feedbackType[@name='" + feedbackTypeName + "']/rating");
                foreach (XmlNode ratingNode in specifiedFeedbackTypeNode)
                {
                    FeedbackOptionDTO feedbackOptionDto = new FeedbackOptionDTO();
                    // Each rating element needs all four attributes: for a missing one the indexer
                    // returns null and reading Value throws.
                    feedbackOptionDto.Name = Utils.ParseOptionalString(ratingNode.Attributes["name"].Value, string.Empty);
                    feedbackOptionDto.Title = Utils.ParseOptionalString(ratingNode.Attributes["title"].Value, string.Empty);
                    feedbackOptionDto.Description = Utils.ParseOptionalString(ratingNode.Attributes["description"].Value, string.Empty);
                    feedbackOptionDto.Color = Utils.ParseOptionalString(ratingNode.Attributes["color"].Value, string.Empty);

                    feedbackOptionDtoList.Add(feedbackOptionDto);
                }

                return feedbackOptionDtoList;
            }
            finally
            {
                Utils.CloseStreamSilent(stream);
            }
        }

        /// <summary>
        /// Lists rating comments of the paragraph in this review, with subject details, newest
        /// first by CreateDate.
        /// </summary>
        public override List<CommentDTO> GetFeedbackResultList(BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            Document document = _feedbackManager.ValidateDocument(documentId);

            ListCommentParamsDTO listCommentParamsDTO = new ListCommentParamsDTO();
            listCommentParamsDTO.ReviewId = reviewId;
            // Uses the ObjectId of the validated document rather than the passed id.
            listCommentParamsDTO.DocumentId = document.ObjectId;
            listCommentParamsDTO.ParagraphId = paragraphId;
            listCommentParamsDTO.IncludeSubjectDto = true;
            listCommentParamsDTO.CommentTypes = new string[] { "R" };

            return _bsMgr.ListComments(loginContext, listCommentParamsDTO).OrderByDescending(b => b.CreateDate).ToList();
        }

        public override string GetHtmlOutput(ListCommentParamsDTO listCommentParamsDTO, bool isDownloadingWordDoc)
        {
            string htmlOutput = string.Empty;
            listCommentParamsDTO.IncludeSubjectDto = true;
            FeedbackTypeDTO feedbackType = _feedbackManager.GetFeedbackType(listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);

            // Defaults: the heading's {0} receives the joined option text at the end, and option
            // templates hold {[pre]field[post]} placeholders filled per option.
            string feedbackHeadingTextTemplate = "<span>{0}</span>";
            string feedbackOptionTextTemplate = "<span>{title}</span><span>{[ - ]description}</span>";
            string feedbackOptionTextOpenTemplate = "<span>{title[, ]}</span>";
            // Style, TableStyle and ParagraphStyle are checked in that order, so a later non-empty
            // one replaces the templates an earlier one set.
            if ((feedbackType.Style != null) & feedbackType.Style != string.Empty)
            {
                XElement feedbackTypeStyle = XDocument.Parse(feedbackType.Style).Root;
                if (feedbackTypeStyle.Attribute("style") != null)
                    feedbackHeadingTextTemplate = string.Format("<span style='{0}'>{{0}}</span>", feedbackTypeStyle.Attribute("style").Value);
                if (feedbackTypeStyle.Element("acceptedContent") != null)
                    feedbackOptionTextTemplate = feedbackTypeStyle.Element("acceptedContent").Value;
                if (feedbackTypeStyle.Element("openContent") != null)
                    feedbackOptionTextOpenTemplate = feedbackTypeStyle.Element("openContent").Value;
            }


            if ((feedbackType.TableStyle != null) & feedbackType.TableStyle != string.Empty)
            {
                XElement feedbackTypeTableStyle = XDocument.Parse(feedbackType.TableStyle).Root;

                // A table style first resets all three templates to table defaults, discarding
                // anything taken from Style.
                feedbackHeadingTextTemplate = "<br /><table cellspacing='0'>{0}</table>";
                feedbackOptionTextTemplate = "<tr><td>{title}</td></tr>";
                feedbackOptionTextOpenTemplate = "<tr><td>{title}</td><td>{subjectcount}</td><td>{subjects}</td></tr>";

                if (feedbackTypeTableStyle.Attribute("style") != null)
                    feedbackHeadingTextTemplate = string.Format("<br /><table cellspacing='0' style='{0}'>{{0}}</table>", feedbackTypeTableStyle.Attribute("style").Value);
                if (feedbackTypeTableStyle.Element("acceptedContent") != null)
                    feedbackOptionTextTemplate = feedbackTypeTableStyle.Element("acceptedContent").Value;
                if (feedbackTypeTableStyle.Element("openContent") != null)
                    feedbackOptionTextOpenTemplate = feedbackTypeTableStyle.Element("openContent").Value;
            }

            if ((feedbackType.ParagraphStyle != null) & feedbackType.ParagraphStyle != string.Empty)
            {
                XElement feedbackTypeParagrahStyle = XDocument.Parse(feedbackType.ParagraphStyle).Root;

                feedbackHeadingTextTemplate = "<br /><span>{0}</span>";
                // Each option starts with a bullet and ends with a line break.
                feedbackOptionTextTemplate = "<span>{[\u2022 ]title}</span><br />";
                feedbackOptionTextOpenTemplate = "<span>{[\u2022 ]title}</span><span>{[ - []subjectcount[] ]}{underlinedsubjects}</span><br />";

                if (feedbackTypeParagrahStyle.Attribute("style") != null)
                    feedbackHeadingTextTemplate = "";
                if (feedbackTypeParagrahStyle.Element("acceptedContent") != null)
                    feedbackOptionTextTemplate = feedbackTypeParagrahStyle.Element("acceptedContent").Value;
                if (feedbackTypeParagrahStyle.Element("openContent") != null)
                    feedbackOptionTextOpenTemplate = feedbackTypeParagrahStyle.Element("openContent").Value;
            }
            
            if (isDownloadingWordDoc)
            {
                // Runs after all style overrides, so it applies to whichever templates won.
                feedbackOptionTextOpenTemplate = RemoveExtraSpaces(feedbackOptionTextOpenTemplate);
                feedbackOptionTextTemplate = RemoveExtraSpaces(feedbackOptionTextTemplate);
                feedbackHeadingTextTemplate = RemoveExtraSpaces(feedbackHeadingTextTemplate);
            }

            // GetFeedbackOptionList does not read loginContext, so null is passed.
            List<FeedbackOptionDTO> feedbackOptionDtos = GetFeedbackOptionList(null, listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);
            // Limits the listing to rating comments; this, like IncludeSubjectDto above, changes
            // the caller's DTO.
            listCommentParamsDTO.CommentTypes = new string[] { "R" };
            IList<Comment> comments = _bsMgr.CommentManager.ListComments((RdbTransaction)null, listCommentParamsDTO);
            IList<CommentDTO> commentDtos = BusinessObjectManager.BusinessObjectsToDtos<CommentDTO>(comments);

            // With no rating comments nothing is rendered and the heading template is never
            // applied, so the result is empty.
            if (commentDtos.Count > 0)
            {
                foreach (FeedbackOptionDTO feedbackOption in feedbackOptionDtos)
                {
                    string feedbackOptionText = string.Empty;
                    // If accepted then set accepted feedback text
                    if (commentDtos.Any(r => (r.ParagraphText == feedbackOption.Name) && (r.Status == "A")))
                    {
                        feedbackOptionText = feedbackOptionTextTemplate;
                    }
                    // if status is open then set open feedback text
                    else if (commentDtos.Any(r => r.Status == "O"))
                    {
                        // This tests every comment in the list, not only this option's, so an
                        // option without comments still gets the open template when any comment is
                        // open; with neither, the text stays empty and adds nothing.
                        feedbackOptionText = feedbackOptionTextOpenTemplate;
                    }
                    
                    // Group 2 is optional text before the field, group 3 the field name and group
                    // 5 optional text after it; none may hold a brace or a dot, and the name may
                    // not end in "[", "." or "]". Example: "{title[, ]}" gives field "title" and
                    // post text ", ", so title "Good" becomes "Good, ".
                    Regex regularExpressionInsideCurly = new Regex(@"\{(\[([^\{.\}]+)\])?([^\{.\}]+[^\[.\]])(\[([^\{.\}]+)\])?\}");
                    MatchCollection regexMatches;
                    regexMatches = regularExpressionInsideCurly.Matches(feedbackOptionText);
                    foreach (Match match in regexMatches)
                    {
                        // For an optional group that did not take part, Result gives an empty
                        // string, so that affix adds nothing.
                        string matchedPreCurlyCharacters = match.Result("$2");
                        string matchedCurlyContent = match.Result("$3");
                        string matchedPostCurlyCharacters = match.Result("$5");
                        switch (matchedCurlyContent)
                        {
                            case "color":
                                // Color, name, title and description are HTML-encoded, and all but
                                // color are trimmed. An empty value leaves the placeholder to be
                                // removed below together with its affixes: "{[ - ]description}"
                                // gives nothing with no description and " - Fine" with "Fine".
                                if ((feedbackOption.Color != null) & feedbackOption.Color != string.Empty)
                                {
                                    feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Format("{0}{1}{2}", matchedPreCurlyCharacters, System.Net.WebUtility.HtmlEncode(feedbackOption.Color), matchedPostCurlyCharacters));
                                }
                                break;
                            case "name":
                                if ((feedbackOption.Name != null) & feedbackOption.Name != string.Empty)
                                {
                                    feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Format("{0}{1}{2}", matchedPreCurlyCharacters, System.Net.WebUtility.HtmlEncode(feedbackOption.Name.Trim()), matchedPostCurlyCharacters));
                                }
                                break;
                            case "title":
                                if ((feedbackOption.Title != null) & feedbackOption.Title != string.Empty)
                                {
                                    feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Format("{0}{1}{2}", matchedPreCurlyCharacters, System.Net.WebUtility.HtmlEncode(feedbackOption.Title.Trim()), matchedPostCurlyCharacters));
                                }
                                break;
                            case "description":
                                if ((feedbackOption.Description != null) & feedbackOption.Description != string.Empty)
                                {
                                    feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Format("{0}{1}{2}", matchedPreCurlyCharacters, System.Net.WebUtility.HtmlEncode(feedbackOption.Description.Trim()), matchedPostCurlyCharacters));
                                }
                                break;
                            case "subjects":
                                string subjectText = string.Empty;
                                foreach (CommentDTO commentDTO in commentDtos.Where(r => r.ParagraphText == feedbackOption.Name))
                                {
                                    // Each name is put in front of the text so far, so the result
                                    // lists subjects in reverse of the comment order; spaces
                                    // become &nbsp; so a name does not wrap.
                                    subjectText = string.Format("<u>{0}</u>; {1}", System.Net.WebUtility.HtmlEncode(commentDTO.SubjectDTO.FullName).Replace(" ", "&nbsp;"), subjectText);
                                }

                                // Example with subjects "X Y" then "Z": the loop gives "<u>Z</u>;
                                // <u>X&nbsp;Y</u>; ", and trimming ';' and ' ' from both ends
                                // leaves "<u>Z</u>; <u>X&nbsp;Y</u>".
                                subjectText = subjectText.Trim(new char[2] { ';', ' ' });
                                // With no subjects the placeholder is left for removal below, so
                                // its affixes vanish too.
                                if ((subjectText != null) & subjectText != string.Empty)
                                {
                                    feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Format("{0}{1}{2}", matchedPreCurlyCharacters, subjectText, matchedPostCurlyCharacters));
                                }
                                break;
                            case "subjectcount":
                                int subjCount=0;
                                foreach (CommentDTO commentDTO in commentDtos.Where(r => r.ParagraphText == feedbackOption.Name))
                                {
                                    subjCount++;
                                }

                                // Unlike the other fields, a count of 0 is still written.
                                feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Format("{0}{1}{2}", matchedPreCurlyCharacters, subjCount.ToString(), matchedPostCurlyCharacters));
                                break;
                        }
                        // Drops any placeholder still unfilled, unknown field names included;
                        // after a replacement the match text is normally gone and this does
                        // nothing.
                        feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Empty);
                    }
                    // Option texts are joined in the map file's order.
                    htmlOutput = string.Format("{0}{1}", htmlOutput, feedbackOptionText);
                    
                }
            }

            if (htmlOutput.Length > 0)
            {
                htmlOutput = string.Format(feedbackHeadingTextTemplate, htmlOutput);
            }

            return htmlOutput;
        }

        public override string GetHtmlOutput(ListCommentParamsDTO listCommentParamsDTO)
        {
            // Plain HTML form; the templates do not go through RemoveExtraSpaces.
            return GetHtmlOutput(listCommentParamsDTO, false);
        }

        /// <summary>
        /// Renders the same per-option output as WordML. The first acceptedContent and openContent
        /// children of the style XML give the two option templates. The result is wrapped in a
        /// table or paragraph when the style root has tblPr or pPr.
        /// </summary>
        public override string GetWordMLOutput(ListCommentParamsDTO listCommentParamsDTO)
        {
            StringBuilder stringBuilder = new StringBuilder();
            listCommentParamsDTO.IncludeSubjectDto = true;
            FeedbackTypeDTO feedbackType = _feedbackManager.GetFeedbackType(listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);

            string feedbackHeadingTextTemplate;

            // An empty WordML style returns an empty string without loading options or comments.
            if ((feedbackType.WordMLOutputStyle == null) || (feedbackType.WordMLOutputStyle == string.Empty))
            {
                feedbackHeadingTextTemplate = String.Empty;
            }
            else
            {
                feedbackHeadingTextTemplate = feedbackType.WordMLOutputStyle;
                XElement feedbackTypeStyle = XElement.Parse(feedbackType.WordMLOutputStyle);
                // Descendants matches these names without a namespace at any depth; ElementAt(0)
                // below throws when either element is absent.
                IEnumerable<XElement> openContentNodes = from p in feedbackTypeStyle.Descendants("openContent") select p;
                IEnumerable<XElement> acceptedContentNodes = from p in feedbackTypeStyle.Descendants("acceptedContent") select p;
                // Only the first child node of each is used, serialized without formatting so no
                // whitespace is added to the WordML.
                string acceptedOptionWordMLStyle = acceptedContentNodes.ElementAt(0).FirstNode.ToString(SaveOptions.DisableFormatting);
                string openOptionWordMLStyle = openContentNodes.ElementAt(0).FirstNode.ToString(SaveOptions.DisableFormatting);

                XElement feedbackTypeStyle_Backup = XElement.Parse(feedbackType.WordMLOutputStyle);
                feedbackTypeStyle_Backup.SetElementValue("openContent", null);
                feedbackTypeStyle_Backup.SetElementValue("acceptedContent", null);

                List<FeedbackOptionDTO> feedbackOptionDtos = GetFeedbackOptionList(null, listCommentParamsDTO.DocumentId, listCommentParamsDTO.ParagraphId);
                listCommentParamsDTO.CommentTypes = new string[] { "R" };
                IList<Comment> comments = _bsMgr.CommentManager.ListComments((RdbTransaction)null, listCommentParamsDTO);
                IList<CommentDTO> commentDtos = BusinessObjectManager.BusinessObjectsToDtos<CommentDTO>(comments);

                // With no rating comments the builder stays empty, yet the table or paragraph
                // wrapper below still applies when the style asks for it.
                if (commentDtos.Count > 0)
                {
                    foreach (FeedbackOptionDTO feedbackOption in feedbackOptionDtos)
                    {
                        string feedbackOptionText = string.Empty;
                        // If accepted then set accepted feedback text
                        if (commentDtos.Any(r => (r.ParagraphText == feedbackOption.Name) && (r.Status == "A")))
                        {
                            feedbackOptionText = acceptedOptionWordMLStyle;
                        }
                        // if status is open then set open feedback text
                        else if (commentDtos.Any(r => r.Status == "O"))
                        {
                            // As in the HTML renderer, this tests any open comment in the list,
                            // not only this option's.
                            feedbackOptionText = openOptionWordMLStyle;
                        }

                        // Same placeholder grammar as the HTML renderer.
                        Regex regularExpressionInsideCurly = new Regex(@"\{(\[([^\{.\}]+)\])?([^\{.\}]+[^\[.\]])(\[([^\{.\}]+)\])?\}");
                        MatchCollection regexMatches;
                        regexMatches = regularExpressionInsideCurly.Matches(feedbackOptionText);
                        foreach (Match match in regexMatches)
                        {
                            string matchedPreCurlyCharacters = match.Result("$2");
                            string matchedCurlyContent = match.Result("$3");
                            string matchedPostCurlyCharacters = match.Result("$5");
                            switch (matchedCurlyContent)
                            {
                                case "color":
                                    if ((feedbackOption.Color != null) & feedbackOption.Color != string.Empty)
                                    {
                                        // Values here are escaped with SecurityElement.Escape for
                                        // XML instead of HTML encoding.
                                        feedbackOptionText = feedbackOptionText.Replace(match.Value,
                                                                                        string.Format("{0}{1}{2}",
                                                                                                      matchedPreCurlyCharacters,
                                                                                                      System.Security.SecurityElement.Escape(feedbackOption.Color),
                                                                                                      matchedPostCurlyCharacters));
                                    }
                                    break;
                                case "name":
                                    if ((feedbackOption.Name != null) & feedbackOption.Name != string.Empty)
                                    {
                                        feedbackOptionText = feedbackOptionText.Replace(match.Value,
                                                                                        string.Format("{0}{1}{2}",
                                                                                                      matchedPreCurlyCharacters,
                                                                                                      System.Security.SecurityElement.Escape(feedbackOption.Name.Trim()),
                                                                                                      matchedPostCurlyCharacters));
                                    }
                                    break;
                                case "title":
                                    if ((feedbackOption.Title != null) & feedbackOption.Title != string.Empty)
                                    {
                                        feedbackOptionText = feedbackOptionText.Replace(match.Value,
                                                                                        string.Format("{0}{1}{2}",
                                                                                                      matchedPreCurlyCharacters,
                                                                                                      System.Security.SecurityElement.Escape(feedbackOption.Title.Trim()),
                                                                                                      matchedPostCurlyCharacters));
                                    }
                                    break;
                                case "description":
                                    if ((feedbackOption.Description != null) & feedbackOption.Description != string.Empty)
                                    {
                                        feedbackOptionText = feedbackOptionText.Replace(match.Value,
                                                                                        string.Format("{0}{1}{2}",
                                                                                                      matchedPreCurlyCharacters,
                                                                                                      System.Security.SecurityElement.Escape(feedbackOption.Description.Trim()),
                                                                                                      matchedPostCurlyCharacters));
                                    }
                                    break;
                                case "subjects":
                                    string subjectText = string.Empty;
                                    // Separator run in black; xml:space="preserve" keeps its
                                    // trailing space.
                                    string semiColonWordML = "<w:r><w:rPr><w:color w:val=\"000000\" /></w:rPr><w:t xml:space=\"preserve\">; </w:t></w:r>";
                                    foreach (CommentDTO commentDTO in commentDtos.Where(r => r.ParagraphText == feedbackOption.Name))
                                    {
                                        // Each subject becomes an underlined black run, placed
                                        // before the separator and the runs built so far; spaces
                                        // become &#160; so a name does not break. Subjects A then
                                        // B give run B, separator, run A, separator.
                                        subjectText = string.Format("<w:r><w:rPr><w:u w:val=\"single\" /><w:color w:val=\"000000\" /></w:rPr><w:t xml:space=\"preserve\">{0}</w:t></w:r>{2}{1}", System.Security.SecurityElement.Escape(commentDTO.SubjectDTO.FullName).Replace(" ", "&#160;"), subjectText, semiColonWordML);
                                    }

                                    // Cuts the trailing separator; with no subjects LastIndexOf
                                    // returns -1 and nothing changes.
                                    if (subjectText.LastIndexOf(semiColonWordML) > 0)
                                    {
                                        subjectText = subjectText.Remove(subjectText.LastIndexOf(semiColonWordML));
                                    }

                                    if (subjectText != string.Empty)
                                    {
                                        // The pre and post text get black runs of their own around
                                        // the subject runs.
                                        feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Format("<w:r><w:rPr><w:color w:val=\"000000\" /></w:rPr><w:t xml:space=\"preserve\">{0}</w:t></w:r>{1}<w:r><w:rPr><w:color w:val=\"000000\" /></w:rPr><w:t xml:space=\"preserve\">{2}</w:t></w:r>", matchedPreCurlyCharacters, subjectText, matchedPostCurlyCharacters));
                                    }
                                    break;
                                case "subjectcount":
                                    int subjCount = 0;
                                    foreach (CommentDTO commentDTO in commentDtos.Where(r => r.ParagraphText == feedbackOption.Name))
                                    {
                                        subjCount++;
                                    }

                                    // Unlike subjects, the count and its affixes go in as bare
                                    // text with no run around them.
                                    feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Format("{0}{1}{2}", matchedPreCurlyCharacters, subjCount.ToString(), matchedPostCurlyCharacters));
                                    break;
                            }
                            feedbackOptionText = feedbackOptionText.Replace(match.Value, string.Empty);
                        }
                        // Option outputs are joined in the map file's order.
                        stringBuilder.Append(feedbackOptionText);

                    }
                }


                // check and see if the style element has tblPr node, if it does, wrap the whole thing in a table
                IEnumerable<XElement> tblPrNodes = from p in feedbackTypeStyle.Elements(w_namespace + "tblPr") select p;
                // Only direct children of the style root in the WordprocessingML namespace count,
                // and tblPr is preferred over pPr.
                IEnumerable<XElement> pPrNodes = from p in feedbackTypeStyle.Elements(w_namespace + "pPr") select p;
                string tableOutput;

                if (tblPrNodes.Count() > 0)
                {
                    string innerTableWordML = tblPrNodes.ElementAt(0).ToString();
                    // The wrapper declares the w prefix so the fragment binds it itself; the first
                    // tblPr comes before the option output.
                    tableOutput = string.Format(@"<w:tbl xmlns:w=""http://schemas.openxmlformats.org/wordprocessingml/2006/main"">{0}{1}</w:tbl>", innerTableWordML, stringBuilder.ToString());
                }
                else if (pPrNodes.Count() > 0)
                {
                    string innerParaWordML = pPrNodes.ElementAt(0).ToString();
                    tableOutput = string.Format(@"<w:p xmlns:w=""http://schemas.openxmlformats.org/wordprocessingml/2006/main"">{0}{1}</w:p>", innerParaWordML, stringBuilder.ToString());
                }
                else
                    tableOutput = stringBuilder.ToString();

                feedbackHeadingTextTemplate = tableOutput;


            }
            return feedbackHeadingTextTemplate;
        }

        /// <summary>
        /// Returns false when any rating comment of this paragraph in this review is accepted,
        /// otherwise true, also when there are none.
        /// </summary>
        public override bool CanFeedback(int reviewId, int documentId, string paragraphId)
        {
            Document document = _feedbackManager.ValidateDocument(documentId);

            // Retrieve all rating feedbacks in a paragraph.
            ListCommentParamsDTO listCommentParamsDTO = new ListCommentParamsDTO();
            listCommentParamsDTO.ReviewId = reviewId;
            listCommentParamsDTO.DocumentId = document.ObjectId;
            listCommentParamsDTO.ParagraphId = paragraphId;
            listCommentParamsDTO.CommentTypes = new string[] { "R" };

            // No further feedback once any rating in the paragraph has been accepted.
            IList<Comment> comments = _bsMgr.CommentManager.ListComments((RdbTransaction)null, listCommentParamsDTO);
            foreach (Comment comment in comments)
            {
                if (comment.Status == "A")
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Namespace for finding tblPr and pPr under the WordML style root; being static, it is set
        /// before any instance method reads it.
        /// </summary>
        private static readonly System.Xml.Linq.XNamespace w_namespace = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

    }
}
