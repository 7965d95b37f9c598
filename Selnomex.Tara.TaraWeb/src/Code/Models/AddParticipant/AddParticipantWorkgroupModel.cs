/*
 * Plain data holder pairing a workgroup id with its title.
 */
using System.Web;

namespace Selnomex.Tara.TaraWeb.Code.Models.AddParticipant
{
    public class AddParticipantWorkgroupModel
    {
        public int WorkgroupId { get; set; }

        public string Title { get; set; }
    }
}
