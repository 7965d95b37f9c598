/*
 * A subject identified by id with its full name.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class SubjectModel
    {
        public int SubjectId { get; set; }

        public string FullName { get; set; }
    }
}
