/*
 * Builds an XML description of a document's comments for a viewer plugin and writes it as the
 * response. The work happens in the PreRender handler wired in OnInit. It resolves the request's
 * context parameter against the session and fetches the comments, document, review and subjects in
 * one call. Each of these is serialized into a single XmlDocument under a commentDetails root. An
 * unrecognised context gets a 400 response with an encoded message instead.
 */
using System;
using System.Net;
using System.Web.Script.Serialization;
using System.Xml;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Services
{
    public class GetComments : TaraPage
    {
        /// <summary>
        /// Left empty, so loading the page does nothing itself; the whole response is produced in
        /// the PreRender handler.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // There should really be no login. Only the context id is need to identify the session.
        }

        private void GetComments_PreRender(object sender, EventArgs e)
        {
            // The Request indexer searches the query string, form, cookies and server variables,
            // so the context can arrive through any of them.
            String contextStr = Request["context"];
            DTOToXml converter = new DTOToXml(_appMgr, _loginContext);

            // A null result is treated as an invalid context string.
            ViewerPluginContext viewerPluginContext = ViewerPluginContext.Get(SessionBase, contextStr);
                
            if (viewerPluginContext == null)
            {
                Response.StatusCode = (int)HttpStatusCode.BadRequest;
                String error = "context string \"" + contextStr + "\" is not valid";
                Response.StatusDescription = error;
                // The body is HTML-encoded because the message echoes the caller's input.
                Response.Write(Server.HtmlEncode(error));
            }
            else
            {
                PdfCustomSelection commentStyle;

                // One call returns the document, the review, the per-paragraph comment threads and
                // the subjects, and hands back the comment style through the out parameter.
                TaraWS2.CommentsForPlugin commentsForPlugin = TaraWS2.GetCommentsForPlugin(_appMgr, _loginContext, SessionBase, viewerPluginContext, out commentStyle);
                DocumentDTO document = commentsForPlugin.DocumentDTO;
                String serverVersion = _bsMgr.ServerInfo.GetServerRevision();
                ReviewDTO review = commentsForPlugin.ReviewDTO;

                XmlDocument commentsDoc = new XmlDocument();

                XmlElement xmlRoot = commentsDoc.CreateElement("commentDetails");
                commentsDoc.AppendChild(xmlRoot);

                // Any mode other than RECONCILE is reported as review.
                xmlRoot.SetAttribute("mode", viewerPluginContext.Mode == ViewerPluginContext.PluginMode.RECONCILE ? "reconcile" : "review");
                xmlRoot.SetAttribute("maxTextLen", "2000");
                xmlRoot.SetAttribute("context", viewerPluginContext.ContextString);
                xmlRoot.SetAttribute("vid", viewerPluginContext.Vid);
                xmlRoot.SetAttribute("serverVersion", serverVersion);
                xmlRoot.SetAttribute("documentServerVersion", document.ServerVersion);

                // The converter builds its nodes from commentsDoc, because an XmlDocument only
                // accepts children created by that same document.
                xmlRoot.AppendChild(converter.Serialize(document, commentsDoc, "document"));
                xmlRoot.AppendChild(converter.Serialize(review, commentsDoc, "review"));

                // A missing style falls back to acrobat.
                xmlRoot.SetAttribute("commentStyle", commentStyle != null && commentStyle.TaraStyle ? "tara" : "acrobat");

                XmlElement comments = commentsDoc.CreateElement("comments");
                xmlRoot.AppendChild(comments);

                // The output nests paragraph, thread and comment elements: each paragraph's
                // Comments holds one array per thread, and the comments keep their array order.
                foreach (ParagraphCommentDetailsDTO c in commentsForPlugin.ParagraphDetails)
                {
                    XmlElement paragraph = commentsDoc.CreateElement("paragraph");
                    comments.AppendChild(paragraph);
                    
                    paragraph.SetAttribute("paragraphId", c.ParagraphId);

                    foreach(CommentDTO[] threadIter in c.Comments)
                    {
                        XmlElement thread = commentsDoc.CreateElement("thread");
                        paragraph.AppendChild(thread);

                        foreach (CommentDTO comment in threadIter)
                        {
                            thread.AppendChild(converter.Serialize(comment, commentsDoc, "comment"));
                        }
                    }
                }

                XmlElement subjects = commentsDoc.CreateElement("subjects");
                xmlRoot.AppendChild(subjects);

                foreach (SubjectDTO sub in commentsForPlugin.SubjectDTOs)
                {
                    subjects.AppendChild(converter.Serialize(sub, commentsDoc, "subject"));
                }

                // The content type is set before the document is written directly to the output
                // stream.
                Response.ContentType = "text/xml";
                commentsDoc.Save(Response.OutputStream);
            }
        }

        #region Web Form Designer generated code
        /// <summary>
        /// PreRender is hooked up here, before base.OnInit, so the handler is in place for this
        /// request's lifecycle.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PreRender += new EventHandler(this.GetComments_PreRender);
        }
        #endregion
    }
}
