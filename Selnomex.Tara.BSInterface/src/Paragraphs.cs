/*
 * Declares paragraph reads, an existence check, insertion and deletion within a review document,
 * each taking the caller's LoginContext.
 */
using System;
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    #region Paragraph Service
    public class Paragraphs
    {
        public interface Methods
        {
            IList<ParagraphDTO> GetAllParagraphsForReviewDocument(LoginContext loginContext, int reviewId, int documentId);

            /// <summary>
            /// One GetParagraph looks up by an Int32 object id; the other looks up by review,
            /// document and a string paragraph id. The two id kinds are different types.
            /// </summary>
            ParagraphDTO GetParagraph(LoginContext loginContext, Int32 paragraphObjectId);

            ParagraphDTO GetParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId);

            Boolean HasParagraph(LoginContext loginContext, int reviewId, int documentId, String paragraphId);

            void AddParagraph(LoginContext loginContext, ParagraphDTO dto, bool isAddBefore);

            void DeleteParagraph(LoginContext loginContext, Int32 reviewId, Int32 documentId, String paragraphId);
        }
    }
    #endregion    
}
