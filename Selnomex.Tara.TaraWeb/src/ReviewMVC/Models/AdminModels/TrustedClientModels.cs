namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels
{
    /// <summary>
    /// A trusted client; Hashcode is its access key and is left empty in list responses.
    /// </summary>
    public class TrustedClientApiModel
    {
        public int ObjectId { get; set; }

        public string Title { get; set; }

        public string ServiceRef { get; set; }

        public string IPAddress { get; set; }

        public string NetMask { get; set; }

        public string Hashcode { get; set; }
    }

    /// <summary>
    /// ObjectId is the client shown in the pop-up; null for a new one.
    /// </summary>
    public class TrustedClientViewModel
    {
        public int? ObjectId { get; set; }
    }
}
