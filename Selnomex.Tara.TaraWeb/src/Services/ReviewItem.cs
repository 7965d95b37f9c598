/*
 * A review listing entry whose fields, all public strings, include due date, statuses, ids and
 * cannotenter.
 */
namespace Selnomex.Tara.TaraWeb.Services
{
    public class ReviewItem
    {
        public string type;

        public string duedate;

        public string reviewtitle;

        public string reviewowner;

        public string reviewstatus;

        public string mystatus;

        public string reviewid;

        public string participantid;

        public string cannotenter;
    }
}
