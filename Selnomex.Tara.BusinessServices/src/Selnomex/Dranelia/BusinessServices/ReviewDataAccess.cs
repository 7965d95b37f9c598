/*
 * Loads review and document business objects by ID within the caller's transaction, and runs a
 * caller-supplied query that maps each review ID to one format name. The query path reads rows
 * through the injected rdb manager, merges repeated IDs, and closes the select whether or not
 * reading succeeds.
 */
using System.Collections.Generic;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices
{
    public class ReviewDataAccess : IReviewDataAccess
    {
        private readonly BusinessObjects.IBusinessObjectManager _businessObjectManager;
        private readonly IRdbManager _rdbManager;

        public ReviewDataAccess(BusinessObjects.IBusinessObjectManager businessObjectManager, IRdbManager rdbManager)
        {
            _businessObjectManager = businessObjectManager;
            _rdbManager = rdbManager;
        }

        public Review GetReview(RdbTransaction trans, int reviewId)
        {
            // The non-generic lookup result is cast, so an object of another type makes this throw
            // InvalidCastException.
            return (Review)_businessObjectManager.GetBusinessObject(trans, typeof(Review), reviewId);
        }

        public Document GetDocument(RdbTransaction trans, int documentId)
        {
            return _businessObjectManager.GetBusinessObject<Document>(trans, documentId);
        }

        /// <summary>
        /// Read reviews format
        /// </summary>
        /// <param name="trans">DB connection</param>
        /// <param name="cmd">SQL command</param>
        /// <returns>Dictionary of review ID and format</returns>
        public Dictionary<int, string> GetReviewFormatNames(RdbTransaction trans, string cmd)
        {
            // get the query results
            RdbSelect select = _rdbManager.GetSelect(trans, cmd);
            var resultsDic = new Dictionary<int, string>();
            try
            {
                // The query must return the review ID as an int in column 0 and the format as a
                // string in column 1.
                while (select.Reader.Read())
                {
                    // fetch reviewId and format for each row fetched
                    int reviewId = _rdbManager.FetchIntValue(select.Reader, 0);
                    string format = _rdbManager.FetchStringValue(select.Reader, 1);

                    // For example, rows (7,"A"), (7,"A"), (7,"B") leave 7 mapped to "Mixed". A
                    // matching repeat keeps the stored format.
                    if (resultsDic.ContainsKey(reviewId))
                    {
                        // when there are more than 1 formats assocated to review, update format as mixed
                        if (resultsDic[reviewId] != format)
                        {
                            resultsDic[reviewId] = "Mixed";
                        }
                    }
                    else
                    {
                        resultsDic[reviewId] = format;
                    }
                }
            }
            finally
            {
                // The select is opened before the try, so a failure while opening it skips this
                // close.
                _rdbManager.CloseSelect(select);
            }
            // A query with no rows yields an empty dictionary.
            return resultsDic;
        }
    }
}
