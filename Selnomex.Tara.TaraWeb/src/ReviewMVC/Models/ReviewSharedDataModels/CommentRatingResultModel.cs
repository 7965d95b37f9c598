/*
 * Returns a Result<string> outcome for a comment rating along with each rating user, whose Agree
 * flag records agreement or disagreement.
 */
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class CommentRatingResultModel : Result<string>
    {
        public CommentRatingResultModel(bool success, string entity = null, string message = null) : base(success, entity, message)
        {
        }

        public RatingUser[] Users { get; set; }
    }

    public class RatingUser
    {
        public SubjectDTO User { get; set; }
        public bool Agree { get; set; }
    }
}
