/*
 * Declares storage and lookup of paragraphs within a review document. Most operations come in
 * pairs: one variant works with ParagraphDTO, and the other takes an RdbTransaction and returns
 * Paragraph business objects.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.Paragraphs
{
    public interface IParagraphManager
    {
        IList<ParagraphDTO> GetAllParagraphsForReviewDocument(int reviewId, int documentId);
        IList<Paragraph> GetAllParagraphsForReviewDocument(RdbTransaction trans, int reviewId, int documentId);
        ParagraphDTO GetParagraph(LoginContext loginContext, int paragraphObjectId);
        Paragraph GetParagraph(RdbTransaction trans, int paragraphObjectId);
        /// <summary>
        /// Finds a paragraph by review, document and string paragraph id, instead of by the integer
        /// object id used by the overloads above.
        /// </summary>
        ParagraphDTO GetParagraph(LoginContext loginContext, int reviewId, int documentId, string paragraphId);
        Paragraph GetParagraph(RdbTransaction trans, int reviewId, int documentId, string paragraphId);
        /// <summary>
        /// Needs both a login context and a transaction, and only reports whether the paragraph
        /// exists without returning it.
        /// </summary>
        bool HasParagraph(LoginContext loginContext, RdbTransaction trans, int reviewId, int documentId, string paragraphId);
        /// <summary>
        /// Saves the DTO and returns an integer. The next overload does the same inside the
        /// caller's transaction.
        /// </summary>
        int SaveParagraphToDb(LoginContext loginContext, ParagraphDTO dto);
        int SaveParagraphToDb(LoginContext loginContext, RdbTransaction trans, ParagraphDTO dto);
        /// <summary>
        /// Lists the paragraphs under a parent paragraph id. The DTO overload below also requires a
        /// login context.
        /// </summary>
        IList<Paragraph> GetAllParagraphsForParentParagraph(RdbTransaction trans, int reviewId, int documentId, string parentParagraphId);
        IList<ParagraphDTO> GetAllParagraphsForParentParagraph(LoginContext loginContext, RdbTransaction trans, int reviewId, int documentId, string parentParagraphId);
        /// <summary>
        /// The isAddBefore flag selects the side on which the paragraph is inserted. The second
        /// overload does the same inside a given transaction.
        /// </summary>
        void AddParagraph(LoginContext loginContext, ParagraphDTO dto, bool isAddBefore);
        void AddParagraph(LoginContext loginContext, RdbTransaction trans, ParagraphDTO dto, bool isAddBefore);
    }
}
