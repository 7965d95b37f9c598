/*
 * Base feedback adapter that holds the business, feedback and file-store managers passed to Init
 * and shares them with subclasses. Init must run before any subclass method that uses them. Every
 * feedback operation here throws NotSupportedException, so a subclass must override each operation
 * it supports. RemoveExtraSpaces is a shared helper for flattening templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileStorage;

namespace Selnomex.Tara.BusinessServices.Feedback
{
    public class DefaultFeedbackAdapter : BSFeedbackAdapter
    {
        protected BSManager _bsMgr;
        protected FeedbackManager _feedbackManager;
        protected FileStore _fileStore;

        public virtual void Init(BSManager bsMgr, FeedbackManager feedbackManager, FileStore fileStore)
        {
            _bsMgr = bsMgr;
            _feedbackManager = feedbackManager;
            _fileStore = fileStore;
        }

        public virtual FeedbackTypeList GetFeedbackType(Selnomex.Tara.BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {
            throw new NotSupportedException();
        }

        public virtual List<FeedbackOptionDTO> GetFeedbackOptionList(Selnomex.Tara.BSInterface.LoginContext loginContext, int documentId, string paragraphId)
        {
            throw new NotSupportedException();
        }

        public virtual List<CommentDTO> GetFeedbackResultList(Selnomex.Tara.BSInterface.LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            throw new NotSupportedException();
        }

        public virtual String GetHtmlOutput(ListCommentParamsDTO listCommentParamsDTO)
        {
            throw new NotSupportedException();
        }

        public virtual String GetHtmlOutput(ListCommentParamsDTO listCommentParamsDTO,bool isForWordDownload)
        {
            throw new NotSupportedException();
        }

        public virtual bool CanFeedback(int reviewId, int documentId, string paragraphId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Splits on each newline character, trims every piece and joins the pieces with nothing
        /// between them. For example, "&lt;tr&gt;\r\n  &lt;td&gt;x&lt;/td&gt;\r\n&lt;/tr&gt;"
        /// becomes "&lt;tr&gt;&lt;td&gt;x&lt;/td&gt;&lt;/tr&gt;". Spaces at the edges of a line are
        /// lost, so "a \n b" becomes "ab". A null input throws.
        /// </summary>
        public virtual String RemoveExtraSpaces(String input)
        {
            string[] lineCommands = input.Split(Environment.NewLine.ToCharArray());

            StringBuilder processedInput = new StringBuilder();

            foreach (string line in lineCommands)
            {
                processedInput.Append(line.Trim());
            }
            
            return processedInput.ToString();
        }

        public virtual String GetWordMLOutput(ListCommentParamsDTO listCommentParamsDTO)
        {
            throw new NotSupportedException();
        }
    }
}
