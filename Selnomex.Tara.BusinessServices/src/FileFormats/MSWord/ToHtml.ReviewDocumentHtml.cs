/*
 * Turns a stored HTML rendering of a Word document into the HTML page shown during a review, plus
 * a structured result for a newer renderer. ProcessHTML1 reads the stored file one line at a time.
 * Lines that start with "tara:" marker tags drive a set of local flags: the current paragraph,
 * whether output is printed for the current section, footnote and endnote buffering, and table
 * buffering for review zones. All other lines are tidied and copied to the output, with paragraph
 * starts, paragraph ends, images and general comments filled in by render helpers.
 * GetDocumentContentsAsHtml builds a WordDocumentRenderer from the document structure, comment
 * details and zone permissions. It then returns a skeleton, a run of paragraphs from a start id,
 * or a chosen set of paragraphs.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Report;
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord.Providers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Document = Selnomex.Tara.BusinessServices.BusinessObjects.Document;
using Participant = Selnomex.Tara.BusinessServices.BusinessObjects.Participant;
using ObjectArray = Selnomex.Tara.BusinessServices.BusinessObjects.ObjectArray;
using ParagraphFormat = Selnomex.Tara.BusinessServices.Rendering.ParagraphFormat;
using Tbl = DocumentFormat.OpenXml.Wordprocessing.Table;
using System.Web;
using Selnomex.Tara.BusinessServices.FileFormats.MSWord;
using System.Text.RegularExpressions;
using Selnomex.Tara.BusinessServices;
namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    public partial class ToHtml
    {
        ///
        ///  This method writes the html for the review document to the provided stream
        ///
        public void ProcessHTML1(DocMarkUpParamsDTO param, XmlDocument tmpDoc, CommentImages commentImages, WordDocumentMap documentMap, Stream mapFile, WordCustomSelection wcs, bool supportRichText, bool showTrackedChanges, IList iListConflict, IList iListAllowThruPara, Dictionary<string, EditDTO> iListEdit, Dictionary<string, EditRoleDTO> iListEditParticipant, Dictionary<string, ParticipantDTO> iListParticipant, Dictionary<string, ExtendedEditRoleDTO> iListReviewZoneOfCurrentSubject, Dictionary<string, ObjectArray> iListBookmark, Hashtable paragraphsById, ArrayList processParagraphIds, Stream outputStream)
        {
            // True when a DocumentPart was requested. The body, footnotes and endnotes are then
            // suppressed, and only the header or footer whose section, type and position match is
            // printed.
            bool partAttribEntered;
            string documentPart;
            string documentSection;
            // Reader, writer and input stream start as null, so the finally block can hand
            // whichever of them were opened to the silent-close helpers, even if opening the file
            // throws.
            TextReader reader = null;
            TextWriter writer = null;
            Stream inputStream = null;
            // Fetched once for the subject and passed unchanged to every RenderParagraphStart and
            // CheckForGeneralComments call below.
            UserTypeRuntimePermissionDTO subjectUserTypeInfo = _bsMgr.GetUserTypeRuntimePermission(param.SubjectId);
            // Its DocumentType of "FB" switches on feedback handling. Paragraph tags become divs,
            // feedback output is written before each paragraph end, and the flag is passed to the
            // renderers.
            Document docObj = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, param.DocumentId);
            bool highlightParagraph = param.HighlightParagraph;
            bool showPageBorders = param.ShowPageBorders;
            XmlDocument participantColorDoc;
            int reviewId = param.ReviewId;
            // Passed unchanged to every RenderParagraphStart call.
            string elementCheck = "B";
            // Holds the tail of a line, from its outermost "<table " onward, while review zones
            // are on. It is written out when the next visible tara:para arrives, or cleared when
            // that paragraph is hidden.
            StringBuilder htmlOutputForReviewZoneRendering = new StringBuilder();
            // Collects HTML inside a footnote or endnote. It is flushed when a visible paragraph's
            // content starts, or at the note's end if isLineJustStarted is set, and cleared
            // otherwise.
            StringBuilder htmlOutputForInsideReviewZoneRendering = new StringBuilder();
            // Set when a printed footnote or endnote opens. It sends non-tara lines and paragraph
            // ends into htmlOutputForInsideReviewZoneRendering instead of the writer.
            bool isFootnoteOrEndnoteJustStarted = false;
            // Marks that the note buffer belongs to a visible paragraph, so the closing note tag
            // writes it out.
            bool isLineJustStarted = false;
            bool tableIsStart = false; // existance of table    
            // Set once the buffered table start has been written, so the matching "</table>" line
            // is then written whole at 639.
            bool isFirstTableCount = false; // flage for table border rendering
            // Replaced by a fresh format at each tara:para. Its hidden flag and background colour
            // steer the later output of that paragraph.
            ParagraphFormat paraLevelUserZone = new ParagraphFormat();
            // Depth of open tables seen in plain lines. For example, "<table " makes it 1, a
            // nested "<table " makes it 2, and two "</table>" lines bring it back to 0, which
            // clears both table flags.
            int tableStateCount = 0; // for counting table tag                                     
            int documentId = param.DocumentId;
            int subjectId = param.SubjectId;
            

            //FilePart
            partAttribEntered = !string.IsNullOrEmpty(param.DocumentPart);
            // The first character of DocumentPart is compared later with the parsed hfPosition,
            // and the second with the parsed hfType. The value must have at least two characters,
            // or Substring throws.
            if (partAttribEntered)
            {
                documentPart = param.DocumentPart.Substring(0, 1);
                documentSection = param.DocumentPart.Substring(1, 1);
            }
            else
            {
                // Null here is harmless, because both values are read only when partAttribEntered
                // is true.
                documentPart = documentSection = null;
            }

            // There is no catch block, so any exception propagates to the caller after the finally
            // block closes what was opened.
            try
            {
                // Process input File

                inputStream = _fileStore.GetFile(param.DocumentId, "html", "1", param.ModificationCount);

                // Decodes the stored HTML file for this document and its modification count.
                // ReadLine below strips the line endings, so line breaks are written back only
                // where the code at 667 decides.
                reader = new StreamReader(inputStream);
                // Closing this writer at 693 also closes the caller's outputStream, because
                // StreamWriter.Close closes the stream it wraps.
                writer = new StreamWriter(outputStream);

                // Starts true so the page head before tara:body is copied. The body, section,
                // header, footer and note tags then recompute it, and </tara:body> sets it true
                // again for the trailing markup.
                bool okToPrint = true;
                // Defaults to "1", so a header or footer that closes before any sectionBreak
                // restores printing as if in section 1.
                string sectionId = "1";

                // True between <tara:para> and </tara:para>. It turns preserved parts into inline
                // spans rather than divs, suppresses the line breaks at 671, and lets hidden
                // paragraphs drop their lines at 614.
                bool isInTView = false;
                // Set when the tracked-change path has already written the paragraph's content.
                // The raw line is then skipped at 583.
                bool isTrackedChangeDetected = false;
                bool isFootnote = false;
                bool isEndnote = false;

                // Id of the paragraph being processed; "-1" marks the general comment paragraph.
                // It is reset to null at the paragraph content's end, which switches off the
                // tracked-change lookup at 538.
                string commentForParagraphId = null;
                bool isParagraphContent = false;
                // Written after each paragraph end when non-empty, then emptied, so any text it
                // holds appears once.
                string newParaSpanComment = "";
                string imageId = null;
                // Counts every tara:image start, printed or not, so the number passed to
                // RenderImageStart and RenderImageEnd runs across the whole file.
                int imageCount = 0;

                const int tooltipBugLineLimit = 500;
                // Null means the pattern has not been seen, false means lines still need fixing,
                // and any other value is whatever FixCommentTooltipBug returns.
                bool? isCommentTooltipBugFixed = null;

                // Without a review, an empty document stands in for participant colours, so the
                // markup renderers below still receive a non-null XmlDocument.
                if (param.ReviewId != Reviews.NO_REVIEW)
                    participantColorDoc = _bsMgr.ReviewManager.FillParticipantColor(param.ReviewId);
                else
                    participantColorDoc = new XmlDocument();

                // Counts the lines that entered the tooltip check. It stops growing at the 500
                // limit, after which the check is skipped entirely.
                int linesCheckedForTooltipBug = 0;
                string currentLine = reader.ReadLine();
                while (currentLine != null)

                {


                    // Removes tara:text wrappers before any tag test, so a line made only of them
                    // falls through to the plain-HTML branch as an empty string.
                    currentLine = currentLine.Replace("<tara:text>", string.Empty)
                        .Replace("</tara:text>", string.Empty)
                        .Replace("<tara:text />", string.Empty);

                    // Inside a paragraph the preserved parts become spans, so they stay inline
                    // within the paragraph's rendered content. Outside one they become block-level
                    // divs.
                    if (isInTView)
                    {
                        currentLine = currentLine.Replace("<taraNonEditable", "<span ")
                             .Replace("</taraNonEditable", "</span"); //Preserved parts
                    }
                    else
                    {
                        currentLine = currentLine.Replace("<taraNonEditable", "<div ")
                           .Replace("</taraNonEditable", "</div"); //Preserved parts
                    }



                    if (linesCheckedForTooltipBug < tooltipBugLineLimit)
                    {
                        // Only the first 500 lines are checked for the comment tooltip pattern,
                        // because linesCheckedForTooltipBug goes up on every line that reaches this block,
                        // matching or not. Once detection hits, the flag is false, and each later
                        // line in that window goes through FixCommentTooltipBug, which sets the
                        // flag again through its out parameter.
                        if (!isCommentTooltipBugFixed.HasValue && DetectCommentTooltipBug(currentLine)) isCommentTooltipBugFixed = false;
                        if (isCommentTooltipBugFixed == false) currentLine = FixCommentTooltipBug(currentLine, out isCommentTooltipBugFixed);
                        linesCheckedForTooltipBug++;
                    }

                    // The RenderBookmark output for an img line is written first. The line itself
                    // is not consumed here and still goes through the tests below.
                    if (currentLine.StartsWith("<img"))
                    {
                        writer.Write(RenderBookmark(currentLine));
                    }
                    // Lines opening or closing a tara tag only drive state or emit generated
                    // markup. The original text of such a line is never copied to the output.
                    if ((currentLine.StartsWith("<tara:") || currentLine.StartsWith("</tara:")) && (!currentLine.Contains("<tara:text>") && !currentLine.Contains("</tara:text>")))// single line tara tags are skipped.
                    {
                        // A new paragraph resets its format to visible black text on white, with
                        // the request's inline editing mode, before any zone rules apply.
                        if (currentLine.StartsWith("<tara:para "))//comment starts with para tag, the paragraph
                        {
                            isInTView = true;
                            commentForParagraphId = ExtractAttribute(currentLine, "paragraphId"); //extract paragraph ID
                            paraLevelUserZone = new ParagraphFormat();
                            paraLevelUserZone.paragraphStyle.text_decoration = "none";
                            paraLevelUserZone.paragraphStyle.color = "black";
                            paraLevelUserZone.paragraphStyle.background_color = "white";
                            paraLevelUserZone.inlineEditing = param.InlineEditing;
                            isParagraphContent = false;
                            // The general comment paragraph ("-1") skips the edit and review zone
                            // checks, so it keeps the default visible format.
                            if (commentForParagraphId != "-1")//check the para is not a general comment
                            {
                                // Edit zones apply only for a real review id above zero that
                                // ShowEditZone allows. CheckReviewZonePermission then runs for
                                // every non-general paragraph and may set hidden.
                                if (reviewId > 0 && ShowEditZone(reviewId, subjectId))
                                {
                                    paraLevelUserZone = ProcessEditZone(iListEdit, iListEditParticipant, commentForParagraphId, param, subjectId, processParagraphIds, paraLevelUserZone);
                                }
                                paraLevelUserZone = CheckReviewZonePermission(param, iListReviewZoneOfCurrentSubject, commentForParagraphId, subjectId, iListParticipant, paraLevelUserZone);

                            }
                            //Move any contents before Table into the Review Zone
                            if (!paraLevelUserZone.hidden && tableIsStart)
                            {
                                if (htmlOutputForReviewZoneRendering != null && htmlOutputForReviewZoneRendering.Length > 0)
                                {
                                    writer.Write(htmlOutputForReviewZoneRendering.ToString());
                                    htmlOutputForReviewZoneRendering.Length = 0;
                                    isFirstTableCount = true;
                                }
                            }
                            else
                            {
                                // A hidden paragraph drops the buffered table start, unless it has
                                // already been written, so a hidden table's opening markup never
                                // reaches the page.
                                if (tableIsStart && !isFirstTableCount) htmlOutputForReviewZoneRendering.Length = 0;
                            }
                        }

                        if (currentLine.StartsWith("<tara:paraContent "))
                        {
                            //<tara:paraContent tracked="Inserted">
                            isParagraphContent = true;
                            // Paragraph starts are rendered only for printed sections and only for
                            // visible, non-general paragraphs.
                            if (okToPrint)
                            {
                                bool highlightParagraphIfComments = highlightParagraph;
                                //Process if current paragraph is not a general comment
                                if (!paraLevelUserZone.hidden && commentForParagraphId != "-1")
                                {
                                    // Pending note HTML is written before the paragraph start, and
                                    // the note is marked visible so its closing tag flushes what
                                    // follows.
                                    if (isFootnoteOrEndnoteJustStarted)
                                    {
                                        isLineJustStarted = true;
                                        writer.Write(htmlOutputForInsideReviewZoneRendering.ToString());
                                        htmlOutputForInsideReviewZoneRendering.Length = 0;
                                    }
                                    if (iListAllowThruPara != null)
                                    {
                                        // Paragraphs in iListAllowThruPara get the plain highlight
                                        // flag. paragraphsById is a Hashtable, so an id it lacks
                                        // yields null for the details argument rather than
                                        // throwing.
                                        if (iListAllowThruPara.Contains(commentForParagraphId))
                                            writer.Write(RenderParagraphStart((CommentManager.ParagraphCommentDetails)paragraphsById[commentForParagraphId], reviewId, commentForParagraphId, documentId, param, commentImages, highlightParagraph, param.ShowEdit, iListConflict, iListEdit, iListReviewZoneOfCurrentSubject, processParagraphIds, subjectId, iListBookmark, iListParticipant, iListEditParticipant, elementCheck, htmlOutputForReviewZoneRendering, htmlOutputForInsideReviewZoneRendering, paraLevelUserZone, subjectUserTypeInfo, isFeedBackDocument: docObj.DocumentType == "FB")); //render paragraph provider output
                                        else
                                            writer.Write(RenderParagraphStart((CommentManager.ParagraphCommentDetails)paragraphsById[commentForParagraphId], reviewId, commentForParagraphId, documentId, param, commentImages, highlightParagraphIfComments, param.ShowEdit, iListConflict, iListEdit, iListReviewZoneOfCurrentSubject, processParagraphIds, subjectId, iListBookmark, iListParticipant, iListEditParticipant, elementCheck, htmlOutputForReviewZoneRendering, htmlOutputForInsideReviewZoneRendering, paraLevelUserZone, subjectUserTypeInfo, isFeedBackDocument: docObj.DocumentType == "FB")); //render paragraph provider output
                                    }
                                    else
                                        writer.Write(RenderParagraphStart((CommentManager.ParagraphCommentDetails)paragraphsById[commentForParagraphId], reviewId, commentForParagraphId, documentId, param, commentImages, highlightParagraphIfComments, param.ShowEdit, iListConflict, iListEdit, iListReviewZoneOfCurrentSubject, processParagraphIds, subjectId, iListBookmark, iListParticipant, iListEditParticipant, elementCheck, htmlOutputForReviewZoneRendering, htmlOutputForInsideReviewZoneRendering, paraLevelUserZone, subjectUserTypeInfo, isFeedBackDocument: docObj.DocumentType == "FB")); //render paragraph provider output
                                }
                                else
                                {
                                    // A hidden paragraph inside a note discards what was buffered
                                    // for it, and clears the flag so the closing note tag writes
                                    // nothing.
                                    if (isFootnoteOrEndnoteJustStarted)
                                    {
                                        isLineJustStarted = false;
                                        htmlOutputForInsideReviewZoneRendering.Length = 0;

                                    }
                                }
                            }
                        }
                        else if (currentLine.StartsWith("</tara:paraContent"))
                        {
                            isParagraphContent = false;
                            if (okToPrint)
                            {
                                if (isFootnoteOrEndnoteJustStarted)
                                {
                                    // Inside a note the paragraph end joins the buffer, so it is
                                    // written or discarded together with the content it closes.
                                    htmlOutputForInsideReviewZoneRendering.Append(RenderParagraphEnd(commentForParagraphId));
                                }
                                else
                                {
                                    if (!paraLevelUserZone.hidden)
                                    {
                                        // For feedback documents the feedback output for the
                                        // paragraph is written just before its end markup, still
                                        // inside the paragraph.
                                        if (docObj.DocumentType == "FB")
                                        {
                                            writer.Write(GetFeedbackOutput(param.ListCommentParamsDTO, commentForParagraphId));
                                        }
                                        writer.Write(RenderParagraphEnd(commentForParagraphId));
                                    }
                                }
                            }
                            // Clearing the id stops the tracked-change path at 538 from treating
                            // later lines as this paragraph's content.
                            commentForParagraphId = null;
                            if (newParaSpanComment != "")
                            {
                                writer.Write(newParaSpanComment);
                            }
                            newParaSpanComment = string.Empty;
                        }
                        else if (currentLine.StartsWith("</tara:para>"))
                        {
                            // Leaving the paragraph restores div conversion for preserved parts
                            // and line breaks between plain lines.
                            isInTView = false;
                        }
                        else if (currentLine.StartsWith("<tara:chart ") || currentLine.StartsWith("</tara:chart"))
                        {
                            //(Empty Case) Not supported yet since it is not normal text.
                        }

                        // The image id is kept so the matching closing tag renders its end with
                        // the same id and count.
                        if (currentLine.StartsWith("<tara:image "))
                        {
                            imageId = ExtractAttribute(currentLine, "imageId");
                            imageCount++;

                            if (okToPrint)
                            {
                                writer.Write(RenderImageStart(documentId, imageId, imageCount));
                            }
                        }
                        // This if starts a second chain. A header, body, section, header/footer or
                        // note tag is tested here even after the paragraph tests above.
                        if (currentLine.StartsWith("</tara:image"))
                        {
                            if (okToPrint)
                            {
                                writer.Write(RenderImageEnd(documentId, imageId, imageCount));
                            }
                        }
                        else if (currentLine.StartsWith("<tara:header "))
                        {
                            //<tara:header webTitle="From Selnomex.Tara" wordVersion="WORD10" appVersion="10.4.0.4219" reviewType="Normal"/>

                            //Emit header
                            writer.WriteLine(@"<style type=""text/css"">");
                            writer.WriteLine(@".hilightU {}");
                            writer.WriteLine(@".hilightI {text-decoration:underline; color:Red;}");
                            writer.WriteLine(@".hilightD {text-decoration:line-through; color:Red;}");
                            writer.WriteLine(@".mceToolbar {display: none;}");
                            // The highlight-zone colour from the business manager is put directly
                            // into the left-border rule used for zone borders.
                            writer.WriteLine(@".TaraBorder-Z{border-left:solid;border-color:" + _bsMgr.HighlightZoneColor + ";}");
                            writer.WriteLine(@"</style>");
                            writer.WriteLine(@"<!--[if IE]>");
                            writer.WriteLine(@"<style>");
                            writer.WriteLine(@"   .pr-custom-color { color: #000; }");
                            writer.WriteLine(@"</style>");
                            writer.WriteLine(@"<![endif]-->");
                            writer.WriteLine(@"<!-- Tara.71868f15-04e5-41cb-9a16-47d099414f34 -->");
                            writer.WriteLine("<link rel=\"stylesheet\" href=\"../Styles/ajax-tooltip.css\" media=\"screen\" type=\"text/css\">");
                            writer.WriteLine("<link rel=\"stylesheet\" href=\"../Styles/jquery.qtip.min.css\" media=\"screen\" type=\"text/css\">");
                            writer.WriteLine("<link rel=\"stylesheet\" href=\"../Styles/jquery.qtip.custom.css\" media=\"screen\" type=\"text/css\">");

                            writer.WriteLine("<script src=\"../ReviewMVC/Scripts/Libraries/jquery.js\"></script>");
                            writer.WriteLine("<script src=\"../ReviewMVC/Scripts/Libraries/jquery.qtip.min.js\"></script>");
                            writer.WriteLine("<script src=\"../Javascript/common.js\"></script>");
                            writer.WriteLine("<script src=\"../Javascript/reviewmenu.js\"></script>");
                            writer.WriteLine("<script src=\"../Javascript/viewworddoc.js\"></script>");

                            // The tablet script is added only when tablet mode is allowed for this
                            // request.
                            if (param.IsTabletModeAllowed)
                            {
                                writer.WriteLine("<script src=\"../Javascript/view_word_excel_doc_tablet.js\"></script>");
                            }
                            // With the toolbar off, the dynamic-content and tooltip scripts are
                            // added. Both branches load ajax.js.
                            if (param.InlineEditing == "ToolbarOff")//added for inline editing with toolbar off
                            {
                                writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajax-dynamic-content.js\"></script>");
                                writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajax.js\"></script>");
                                writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajax-tooltips.js\"></script>");
                            }
                            else
                                writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajax.js\"></script>");

                            writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/qtip-tooltips.js\"></script>");
                            writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/ajaxRefresh.js\"></script>");
                            writer.WriteLine("<script type=\"text/javascript\" src=\"../TinyMCE2/jscripts/tiny_mce/jquery.tinymce.js\"></script>");
                            writer.WriteLine("<script type=\"text/javascript\" src=\"../Javascript/inlineEdit.js\"></script>");
                            writer.WriteLine("<!-- Tara.387017c1-c733-4bbc-9535-56c606d38d97 -->");
                            writer.WriteLine("<script type=\"text/javascript\">");
                            writer.WriteLine("function resetInlineEditingMode()");
                            writer.WriteLine("{");
                            writer.WriteLine("    getTopmostFrame('banner').document.forms['Form1'].elements['txtInlineEditingMode'].value ='False';");
                            writer.WriteLine("}");
                            // In markup mode the page also reads the current tab mode from the
                            // review menu frame. Both branches expose documentId and reviewId to
                            // the scripts.
                            if (!param.ShowMarkup)
                            {
                                writer.WriteLine("var documentId =" + param.DocumentId.ToString() + "; var reviewId=" + param.ReviewId.ToString() + ";");
                            }
                            else
                            {
                                writer.WriteLine("var documentId =" + param.DocumentId.ToString() + "; var reviewId=" + param.ReviewId.ToString() + "; var navigateMode=getTopmostFrame('menu').frames['reviewmenu'].currentTabMode; var vid; var currentTabMode = getTopmostFrame('menu').frames['reviewmenu'].currentTabMode;");
                            }
                            // When Vid is non-empty, loadParagraph polls for paragraph changes.
                            // refreshInterval is in seconds and is multiplied into milliseconds,
                            // for example 30 becomes 30000. Only Vid is escaped with
                            // JavaScriptStringEncode; the other values are concatenated as they
                            // are.
                            if (param.Vid != "")
                            {
                                writer.WriteLine("function loadParagraph(){");
                                writer.WriteLine(" refreshParagraph(" + (param.refreshInterval * 1000).ToString() + ",'" + param.ReviewId + "','" + param.DocumentId + "','" + param.OrigFormat + "','" + param.ShowMarkup + "','" + param.ShowEdit + "','" + param.ShowBookmark + "','" + param.IncludeParagraphIds + "','" + param.ModificationCount.ToString() + "','" + HttpUtility.JavaScriptStringEncode(param.Vid) + "');");
                                writer.WriteLine(" try {");
                                writer.WriteLine(" if(getTopmostFrame('menu').frames['navtoolbar'].document.getElementById('sel_NavigateBy').value != 'contents'){");
                                writer.WriteLine(" getTopmostFrame('menu').frames['reviewmenu'].document.getElementById('btn_UpdateNavigation').click();");
                                writer.WriteLine(" }");
                                writer.WriteLine("     } catch(ex){}");
                                writer.WriteLine("}");
                                writer.WriteLine("function setParagraphBorder(paragraphId){");
                                writer.WriteLine("     setTaraBorder(paragraphId);");
                                writer.WriteLine("}");
                            }
                            else
                            {
                                // An empty loadParagraph is still defined, so the timer set at 442
                                // calls a function that exists.
                                writer.WriteLine("function loadParagraph(){return;}");
                            }
                            // reloadReviewMenu refreshes the left panel only when this page is the
                            // comment body or comment frame, and only for the comments and
                            // bookmarks navigation modes.
                            writer.WriteLine("function reloadReviewMenu() {");
                            writer.WriteLine("if(window.name =='Commentbody' || window.name =='frmcomment'){");
                            writer.WriteLine("    if(getTopmostFrame('menu').frames['navtoolbar'].document.getElementById('sel_NavigateBy').value =='comments') //to refresh left hand panel, only applicable for comments type");
                            writer.WriteLine("    {");
                            writer.WriteLine("       getTopmostFrame('menu').frames['reviewmenu'].ChangeNavigateBy('comments');");
                            writer.WriteLine("    }");
                            writer.WriteLine("    if(getTopmostFrame('menu').frames['navtoolbar'].document.getElementById('sel_NavigateBy').value == 'bookmarks') //to refresh left hand panel, only applicable for comments type (that came from bookmark)");
                            writer.WriteLine("    {");
                            writer.WriteLine("       getTopmostFrame('menu').frames['reviewmenu'].ChangeNavigateBy('bookmarks');");
                            writer.WriteLine("    }");
                            writer.WriteLine("} }");
                            writer.WriteLine("</script>");
                        }
                        else if (currentLine.StartsWith("<tara:body"))
                        {
                            // The body is wrapped in a form with a hidden LastModificationCount
                            // field and top-of-document anchors.
                            writer.WriteLine("<form>"); //11.3 supported changes
                            writer.WriteLine("<input type='hidden' id='LastModificationCount' value=''>");
                            writer.WriteLine(@"<a name=""topofdocument""></a>");
                            writer.WriteLine("<div onmouseout=\"disponseTimerOn();\" ID='toolbar' style='display:none;z-index:1000' >..</div>");
                            // The body's first section prints only when no part was requested and
                            // either no section or section "1" was asked for.
                            okToPrint = !partAttribEntered && (param.SectionId == null || param.SectionId.Equals("1"));
                        }
                        else if (currentLine.StartsWith("<tara:sectionBreak"))
                        {

                            sectionId = ExtractAttribute(currentLine, "sectionId");
                            // Each section break recomputes printing for its own id. For example,
                            // with SectionId "2", section 1 is suppressed and section 2 is
                            // printed.
                            okToPrint = !partAttribEntered && (param.SectionId == null || param.SectionId.Equals(sectionId));

                            //this is to provide a reference point for document as for accessibility guideine "header, footer, endnote, footnote sections shoud be reochable"
                            if (okToPrint)
                            {
                                // The named anchor, such as "section2", gives each printed section
                                // a jump target.
                                writer.Write("<a name=\"section");
                                writer.Write(sectionId);
                                writer.Write("\"></a>");
                                // General comments are written once, at the start of the requested
                                // section, or of section 1 when no section was requested.
                                if (param.SectionId == null && sectionId.Equals("1") || param.SectionId != null && param.SectionId.Equals(sectionId))
                                {

                                    BookmarkDTO genBookmarkDetail;
                                    // Bookmark details for general comments are stored under the
                                    // key "-1". Without that key, null is passed to
                                    // CheckForGeneralComments.
                                    if (iListBookmark.ContainsKey("-1"))
                                    {
                                        genBookmarkDetail = (BookmarkDTO)(iListBookmark["-1"].KeyObjectContents);
                                    }
                                    else
                                    {
                                        genBookmarkDetail = null;
                                    }
                                    writer.Write(CheckForGeneralComments(reviewId, documentId, param, commentImages, iListConflict, genBookmarkDetail, param.SubjectId, processParagraphIds, subjectId, subjectUserTypeInfo, isFeedbackDoucment: docObj.DocumentType == "FB"));
                                }
                            }
                        }
                        else if (currentLine.StartsWith("</tara:body"))
                        {
                            // Printing is turned back on so the markup after the body, such as
                            // closing html tags, is always copied.
                            writer.WriteLine(@"<a name=""bottomofdocument""></a>");
                            writer.WriteLine("</form>");
                            okToPrint = true;
                            writer.WriteLine(@"<script type=""text/javascript"">");
                            // Without page borders, the page classes are stripped client-side.
                            // With borders, only tables not inside a span and with a non-negative
                            // left margin get the table border class.
                            if (!param.ShowPageBorders)
                            {
                                writer.WriteLine(@"$('body').removeClass('TaraPageBody');");
                                writer.WriteLine(@"$('div[class*=""TaraPage""]').removeClass();");
                            }
                            else
                            {
                                // Done for the support of right panel UI for comment.
                                writer.WriteLine(@"$('table:not(span table)').removeClass('TaraBorder-T').each(function(){");
                                writer.WriteLine(@"  if(parseInt($(this).css('margin-left')) >= 0){");
                                writer.WriteLine(@"      $(this).addClass('TaraBorder-T');");
                                writer.WriteLine(@"    }");
                                writer.WriteLine(@"});");
                            }
                            // Done for the support of right panel UI for comment.
                            writer.WriteLine(@"$('p a[name^=reviewrange_]').each(function(){");
                            writer.WriteLine("\t\tif($(this).closest('table').length > 0){");
                            writer.WriteLine("\t\t\t$(this).closest('table').addClass('TaraBorder-TY');");
                            writer.WriteLine("\t\t}");
                            writer.WriteLine("\t\telse{");
                            writer.WriteLine("\t\t\t$(this).closest('div').addClass('TaraBorder-Y');");
                            writer.WriteLine("\t\t}");
                            writer.WriteLine("});");
                            // Table-of-contents links inside paragraph spans lose the span's click
                            // and hover handlers, so following the link does not trigger paragraph
                            // actions.
                            writer.WriteLine("$('span[id^=paragraph_ALL] a[href^=\"#_Toc\"]').each(function(){");
                            writer.WriteLine("      $(this).closest('span[id^=paragraph_ALL]').removeAttr('onclick');");
                            writer.WriteLine("      $(this).closest('span[id^=paragraph_ALL]').removeAttr('onmouseover');");
                            writer.WriteLine("});");
                            // The refresh timer starts only when a refresh interval is set (not
                            // -1) and the page is not offline.
                            if (param.refreshInterval != -1 && !param.IsInOfflineMode)
                            {
                                writer.WriteLine("timerId = setInterval('loadParagraph()'," + (param.refreshInterval * 1000).ToString() + ");");
                            }
                            writer.WriteLine("</script>");
                        }
                        else if (currentLine.StartsWith("<tara:headerFooter "))
                        {
                            // Without a requested part, header and footer content is hidden. The
                            // closing tag at 465 restores printing.
                            if (!partAttribEntered)
                            {
                                okToPrint = false;
                            }
                            else
                            {
                                //<tara:headerFooter sectionId="1" hfPosition="first" hfType="footer">
                                string sectionIdAttrib = ExtractAttribute(currentLine, "sectionId");
                                string hfPositionAttrib = WordUtils.ParseHFPosition(ExtractAttribute(currentLine, "hfPosition"));
                                string hfTypeAttrib = WordUtils.ParseHFType(ExtractAttribute(currentLine, "hfType"));

                                // A null SectionId never matches here, so a part request needs a
                                // section. The first DocumentPart character must equal the parsed
                                // position, and the second the parsed type.
                                okToPrint = sectionIdAttrib.Equals(param.SectionId) && hfTypeAttrib.Equals(documentSection) && hfPositionAttrib.Equals(documentPart);
                            }
                        }
                        else if (currentLine.StartsWith("</tara:headerFooter"))
                        {
                            //	<tara:headerFooter sectionId="1" hfPosition="first" hfType="footer">
                            okToPrint = !partAttribEntered && (param.SectionId == null || param.SectionId.Equals(sectionId));
                        }

                        else if (currentLine.StartsWith("<tara:footnote "))
                        {
                            //<tara:footnote sectionId="7" footnoteIdFrom="1" footnoteIdTo="2" footnoteType="Normal"> 
                            string sectionIdAttrib = ExtractAttribute(currentLine, "sectionId");
                            // Footnotes follow the body rule for their own sectionId, so part
                            // requests and other sections suppress them.
                            okToPrint = !partAttribEntered && (param.SectionId == null || param.SectionId.Equals(sectionIdAttrib));
                            // The separator rule is written before the first printed footnote
                            // only, because isFootnote is never cleared.
                            if (okToPrint && !isFootnote)
                            {
                                writer.WriteLine(@"<hr align=""left"" size=""1"" width=""33%""></hr>");
                                isFootnote = true;
                            }
                            if (okToPrint)
                            {
                                isFootnoteOrEndnoteJustStarted = true;
                            }
                        }
                        // Single line section endings are skipped by the if above.
                        else if (currentLine.StartsWith("</tara:footnote"))
                        {
                            // At the note's end, buffered HTML is written only if a visible
                            // paragraph opened in it. The buffer and both flags are then reset for
                            // the next note.
                            okToPrint = true;
                            if (isLineJustStarted)
                            {
                                writer.WriteLine(htmlOutputForInsideReviewZoneRendering.ToString());
                            }
                            isLineJustStarted = false;
                            isFootnoteOrEndnoteJustStarted = false;
                            htmlOutputForInsideReviewZoneRendering.Length = 0;
                        }
                        else if (currentLine.StartsWith("<tara:endnote "))
                        {
                            //<tara:endnote sectionId="1" endnoteIdFrom="1" endnoteIdTo="2" footnoteType="Normal">
                            string sectionIdAttrib = ExtractAttribute(currentLine, "sectionId");
                            // Endnotes use the same section rule as footnotes, with their own
                            // once-only separator flag.
                            okToPrint = !partAttribEntered && (param.SectionId == null || param.SectionId.Equals(sectionIdAttrib));
                            if (okToPrint && !isEndnote)
                            {
                                writer.WriteLine(@"<hr align=""left"" size=""1"" width=""33%""></hr>");
                                isEndnote = true;
                            }
                            if (okToPrint)
                            {
                                isFootnoteOrEndnoteJustStarted = true;
                            }
                        }
                        else if (currentLine.StartsWith("</tara:endnote"))
                        {
                            // Mirrors the footnote close: flush if visible, then reset the buffer
                            // and flags, and turn printing back on.
                            okToPrint = true;
                            if (isLineJustStarted)
                            {
                                writer.WriteLine(htmlOutputForInsideReviewZoneRendering.ToString());
                            }
                            isLineJustStarted = false;
                            isFootnoteOrEndnoteJustStarted = false;
                            htmlOutputForInsideReviewZoneRendering.Length = 0;
                        }
                        else
                        {
                        }
                    }
                    else //if this is not a tara tag
                    {
                        // Plain HTML lines are copied only while the current section, part or note
                        // is printed.
                        if (okToPrint)
                        {
                            // The HTML 4.01 Transitional doctype is written just before the html
                            // line.
                            if (currentLine.StartsWith("<html"))
                            {
                                writer.WriteLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD HTML 4.01 Transitional//EN"" ""http://www.w3.org/TR/html4/loose.dtd"">");
                            }

                            // In feedback documents every paragraph tag on the line becomes a div.
                            if ((currentLine.Contains("<p ") || currentLine.Contains("<p>") || currentLine.Contains("</p>")) && docObj.DocumentType == "FB")
                            {
                                currentLine = currentLine.Replace("<p ", "<div ").Replace("<p>", "<div>").Replace("</p>", "</div>");
                            }
                            // In tracked-change mode, lines inside a known paragraph are replaced
                            // by rendered markup. A paragraph without details sends its lines down
                            // the normal path.
                            if (showTrackedChanges && commentForParagraphId != null)
                            {
                                CommentManager.ParagraphCommentDetails paraComment = (CommentManager.ParagraphCommentDetails)paragraphsById[commentForParagraphId];
                                if (paraComment != null)
                                {
                                    //In markup tracked mode the only output we render for a paragraph is its embedded markup. We suppress all other html outut. This includes paragraph content
                                    if (isParagraphContent)
                                    {
                                        // When only the current text should be shown, it is
                                        // rendered with markup styling on the paragraph's
                                        // background colour and written with break images removed.
                                        if (paraComment.ShouldRenderParagraphCurrentText)
                                        {
                                            //Changes will have been rejected on Document GET, rendering the current text is the only appropriate action
                                            isTrackedChangeDetected = true;
                                            string markedupText;
                                            RenderMarkupText(tmpDoc, paraComment.CurrentText, documentMap, wcs, participantColorDoc, paraLevelUserZone.paragraphStyle.background_color, out markedupText);
                                            writer.WriteLine(HtmlUtils.RemoveBRImages(markedupText)); //render paragraph current text content as is
                                        }
                                        else
                                        {
                                            //render paragraph content embedding markup in the order they occur
                                            string tableContent;
                                            bool state = RenderMarkedUpText(tmpDoc, paraComment, documentMap, wcs, participantColorDoc, paraLevelUserZone.paragraphStyle.background_color, out tableContent, true);
                                            // With no markup, no table content and real text in
                                            // CurrentText, the flag stays false so the stored line
                                            // is written instead. Otherwise the rendered content
                                            // replaces it, and is written only for visible
                                            // paragraphs.
                                            if (!state && tableContent == "" && !HtmlUtils.ContainsOnlyEmptySpans(paraComment.CurrentText))
                                                isTrackedChangeDetected = false;
                                            else
                                            {
                                                isTrackedChangeDetected = true;
                                                if (!paraLevelUserZone.hidden)
                                                    writer.WriteLine(HtmlUtils.RemoveBRImages(tableContent));
                                            }
                                            // render markup contents of the particular paragraph
                                        }
                                        // Clearing this makes later lines of the same paragraph
                                        // skip rendering, while isTrackedChangeDetected keeps
                                        // suppressing them.
                                        isParagraphContent = false;//if paraContent will end, no need to mark it on anymore.
                                    }
                                }
                                else
                                {
                                    isTrackedChangeDetected = false;
                                }
                            }
                            else
                            {
                                isTrackedChangeDetected = false;
                            }


                            // The stored line is written only when the tracked-change path has not
                            // already produced this paragraph's content.
                            if (!isTrackedChangeDetected)
                            {
                                if (currentLine != "")
                                {
                                    // Self-closing tags are rewritten and break images removed
                                    // before writing. The empty title tag is also expanded to an
                                    // open and close pair.
                                    currentLine = FixSelfClosingTags(currentLine);
                                    currentLine = HtmlUtils.RemoveBRImages(currentLine);

                                    if (currentLine.Trim().Contains("<title />"))
                                    {
                                        currentLine = currentLine.Replace("<title />", "<title></title>");
                                    }
                                    // Repeats the tara:text removal on the line after
                                    // FixSelfClosingTags and RemoveBRImages.
                                    currentLine = currentLine.Replace("<tara:text>", string.Empty).Replace("</tara:text>", string.Empty).Replace("<tara:text />", string.Empty);

                                    // Without review zones, lines go straight out, or into the
                                    // note buffer while a note is open. No table buffering takes
                                    // place.
                                    if (!param.IsReviewZoneEnabled)
                                    {
                                        if (!isFootnoteOrEndnoteJustStarted)
                                        {
                                            writer.Write(currentLine.ToString());
                                        }
                                        else
                                        {
                                            htmlOutputForInsideReviewZoneRendering.Append(currentLine);
                                        }
                                    }
                                    else
                                    {
                                        //Handles any paragraph contents before TABLE and move it into the Review Zone
                                        if (!isFootnoteOrEndnoteJustStarted)
                                        {
                                            // Lines without table tags are written unless they
                                            // belong to a hidden paragraph inside tara:para. Lines
                                            // outside a paragraph are always written here.
                                            if (currentLine.IndexOf("<table ") == -1 && currentLine.IndexOf("</table>") == -1)
                                            {
                                                if (!paraLevelUserZone.hidden || !isInTView)
                                                    writer.Write(currentLine.ToString());
                                            }
                                            else
                                            {
                                                // At depth 0 the text before "<table " is written
                                                // and the rest is buffered. For example, "x<table
                                                // border=1>" writes "x" and buffers the table part.
                                                // Deeper table openings are written only for visible
                                                // paragraphs.
                                                if (currentLine.IndexOf("<table ") != -1)
                                                {
                                                    tableIsStart = true;
                                                    if (tableStateCount == 0)
                                                    {
                                                        writer.Write(currentLine.Substring(0, currentLine.IndexOf("<table ")));
                                                        htmlOutputForReviewZoneRendering.Append(currentLine.Substring(currentLine.IndexOf("<table ")));
                                                    }
                                                    else
                                                    {
                                                        if (!paraLevelUserZone.hidden)
                                                            writer.Write(currentLine);
                                                    }
                                                    tableStateCount++;
                                                }
                                                else if (currentLine.IndexOf("</table>") != -1)
                                                {

                                                    // Once the buffered start has been released, the
                                                    // closing line is written whole. Otherwise only the
                                                    // text after the outermost "</table>" is written, 8
                                                    // being the tag's length.
                                                    if (isFirstTableCount)
                                                    {
                                                        writer.Write(currentLine);
                                                        htmlOutputForReviewZoneRendering.Length = 0;
                                                    }
                                                    else
                                                    {
                                                        if (tableStateCount == 1)
                                                            writer.Write(currentLine.Substring(currentLine.IndexOf("</table>") + 8));
                                                    }
                                                    tableStateCount--;
                                                    // Back at depth 0, the table flags are cleared for
                                                    // the next table.
                                                    if (tableStateCount == 0)
                                                    {
                                                        tableIsStart = false;
                                                        isFirstTableCount = false;
                                                    }

                                                }
                                                else
                                                {
                                                    if (tableIsStart && !isFirstTableCount)
                                                        htmlOutputForReviewZoneRendering.Length = 0;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // While a note is open, lines are buffered whatever
                                            // their table tags.
                                            htmlOutputForInsideReviewZoneRendering.Append(currentLine);
                                        }
                                    }
                                    // A newline is added unless the line ends with ">" and the
                                    // next character is "<", so adjacent tag lines run together.
                                    // No newline is written inside a tara:para.
                                    if (!currentLine.EndsWith(">") || reader.Peek() != '<')
                                    {
                                        if (!isInTView)
                                        {
                                            writer.WriteLine();
                                        }
                                    }

                                }
                            }
                        }
                    }
                    currentLine = reader.ReadLine();
                    // Each following line has every self-closing span, such as "<span class=x/>",
                    // rewritten as "<span class=x></span>".
                    string pattern = @"<span[^>]*(/>)";
                    Regex rx = new Regex(pattern);
                    if (currentLine != null && rx.IsMatch(currentLine))
                    {
                        foreach (Match mtc in Regex.Matches(currentLine, pattern))
                        {
                            var strBefore = mtc.Value;
                            var strAfter = mtc.Value.Replace("/>", "></span>");
                            currentLine = currentLine.Replace(strBefore, strAfter);
                        }
                    }
                } // end while

                // Normal closing happens here, and the fields are nulled so the finally block does
                // not act on them again.
                writer.Close();
                writer = null;

                reader.Close();
                reader = null;

                inputStream.Close();
                inputStream = null;
            } // end try
            finally
            {
                // Runs on both success and failure. After a normal run all three are null.
                Utils.CloseWriterSilent(writer);
                Utils.CloseReaderSilent(reader);
                Utils.CloseStreamSilent(inputStream);
            }
        }

        /// <summary>
        /// Builds the HTML data for a newer client-side renderer. The request flags pick a document
        /// skeleton, a run of paragraphs, or a chosen set of paragraphs.
        /// </summary>
        public DocumentHtmlDTO GetDocumentContentsAsHtml(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
        {
            int documentId = renderParams.DocumentId.Value;
            int reviewId = renderParams.ReviewId;
            int modificationCount = renderParams.ModificationCount;
            string rootUrl = renderParams.RootUrl;
            
            // The document structure is loaded for this review, document and modification count.
            // The root URL is used for links.
            var structureProvider = new WordDocumentStructureProvider(_msWordAdapter);
            var documentStructure = structureProvider.GetWordDocumentStructure(
                reviewId, documentId, modificationCount, rootUrl);

            WordCustomFilter wordCustomFilter = null;
            XmlDocument participantColorDoc = null;
            List<CommentManager.ParagraphCommentDetails> commentParaDetails = null;
            WordDocumentMap documentMap = null;

            // With TrackedChangeMode "N", the filter, colours, comment details and document map
            // all stay null and are passed to the renderer that way.
            if (renderParams.TrackedChangeMode != "N")
            {
                // Whether private review comments may be agreed or disagreed with comes from the
                // review's configuration. The filter uses it along with the subject.
                bool isOkToAgreeDisagreePrivateReviewComments = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, renderParams.ReviewId, "AllowAgreeDisagree");
                wordCustomFilter = new WordCustomFilter(renderParams, loginContext.SubjectId, isOkToAgreeDisagreePrivateReviewComments);
                participantColorDoc = _bsMgr.ReviewManager.FillParticipantColor(reviewId);
                commentParaDetails = _bsMgr.CommentManager.GetParagraphCommentDetailsAsList(wordCustomFilter.CommentParams, null, null);
                // The map is taken from the cache by review, document and modification count. The
                // lambda builds it through _msWordAdapter when the cache needs it.
                documentMap = DocumentCacheManager.Instance.GetDocumentMap(reviewId, documentId, modificationCount, () => _msWordAdapter.CreateWordDocumentMap(reviewId, documentId, modificationCount));
            }

            Dictionary<string, PermissionSet> zonePermissionSets = null;
            // Zone permissions are gathered only for reviews whose type is "Review". For other
            // types the renderer receives null.
            if (_bsMgr.ReviewManager.GetReview((RdbTransaction)null, renderParams.ReviewId).ReviewType == "Review")
            {
                PermissionSet defaultZonePermission = _bsMgr.ZoneManager.GetDefaultZonePermissionSet(null, loginContext.SubjectId, reviewId);
                zonePermissionSets = _bsMgr.ZoneManager.GetParagraphZonePermissionSets(null,
                 loginContext.SubjectId, reviewId, documentId, modificationCount, defaultZonePermission);
                // The default zone permission is added under "DefaultReviewZone". Dictionary.Add
                // throws if the set already holds that key.
                if (defaultZonePermission != null)
                {
                    zonePermissionSets.Add("DefaultReviewZone", defaultZonePermission);
                }
            }

            // Owner status is checked for the logged-in subject and passed to the renderer with
            // the data gathered above.
            var isReviewOwner = _bsMgr.IsReviewOwner(loginContext, renderParams.ReviewId, loginContext.SubjectId);
            var documentRenderer = new WordDocumentRenderer(
                documentStructure,
                zonePermissionSets,
                commentParaDetails,
                documentMap,
                participantColorDoc,
                wordCustomFilter,
                this,
                isReviewOwner);

            var result = new DocumentHtmlDTO();
            // The skeleton request returns the document layout, the initial paragraph contents,
            // hyperlinks, sections, and the even header/footer flag. It also reports whether
            // incremental loading is needed and whether any paragraph has native changes or
            // comments.
            if (renderParams.GenerateDocumentSkeleton)
            {
                result.DocumentId = documentId;
                result.DocumentSkeleton = documentRenderer.GetDocumentSkeleton();
                result.ParagraphContents = documentRenderer.GetInitialParagraphContents();
                result.Hyperlinks = documentStructure.Hyperlinks;
                result.Sections = documentRenderer.GetSections();
                result.IsEvenHFDifferent = documentRenderer.DocumentMap.WordDocDTO.EvenHFDifferent;
                result.RequiresIncrementalLoading = documentStructure.RequiresIncrementalLoading;
                result.HasAnyParagraphWithNativeChangesOrComments = documentStructure.HasAnyParagraphWithNativeChangesOrComments;
            }
            else if (renderParams.SpecificParagraphIdsToRender == null)
            {
                result.DocumentId = documentId;
                result.ParagraphContents = documentRenderer.GetNormalParagraphContents(renderParams.StartParagraphId, 0);
            }
            else
            {
                // Only the listed paragraph ids are rendered, for example to refresh paragraphs
                // that changed.
                result.DocumentId = documentId;
                result.ParagraphContents = documentRenderer.GetSpecificParagraphContents(renderParams.SpecificParagraphIdsToRender);
            }

            // The header is added to the skeleton response, or to any response that requests it
            // explicitly.
            if (renderParams.GenerateDocumentSkeleton || renderParams.GenerateDocumentHeader)
            {
                result.DocumentHeader = documentRenderer.GetDocumentHeader();
            }

            return result;
        }
    }
}
