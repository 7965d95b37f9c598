/*
 * Names a participant who can be mentioned, with subject id, mail address and a searchability
 * flag.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class MentionParticipantModel
    {
        public int SubjectId { get; set; }
        public string FullName { get; set; }
        public string MailAddress { get; set; }
        public bool IsSearchable { get; set; }
    }
}
