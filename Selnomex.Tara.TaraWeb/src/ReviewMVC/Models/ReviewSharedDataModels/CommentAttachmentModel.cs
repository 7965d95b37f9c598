/*
 * Pairs a Result<string> outcome, built from the constructor's success flag, entity and message,
 * with an attachment's review id, file name, content type and temporary directory.
 */
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class CommentAttachmentModel : Result<string>
    {
        public CommentAttachmentModel(bool success, string entity = null, string message = null) : base(success, entity, message)
        {
        }
        public int ReviewId { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public string AttachmentTempDir { get; set; }
    }
}
