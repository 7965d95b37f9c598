/*
 * Publish sub-review result: a Result<string> with a result code, deleted documents as strings and
 * a published count, which keep their defaults until assigned.
 */
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class PublishSubReviewResultModel : Result<string>
    {
        public int ResultCode { get; set; }
        public string[] DeletedDocuments { get; set; }
        public int PublishedCount { get; set; }
        public PublishSubReviewResultModel(bool success, string entity = null, string message = null) : base(success, entity, message)
        {
        }
    }
}
