/*
 * Declares transaction-scoped lookups of Review and Document objects by id.
 */
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices
{
   public interface IReviewDataAccess
    {
        Review GetReview(RdbTransaction trans, int reviewId);
        Document GetDocument(RdbTransaction trans, int documentId);
        /// <summary>
        /// Takes a string command and returns names keyed by int.
        /// </summary>
        Dictionary<int, string> GetReviewFormatNames(RdbTransaction trans, string cmd);

    }
}
