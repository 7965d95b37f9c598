namespace Selnomex.Tara.LivelinkSystemConnector
{
    /// <summary>
    /// A Livelink node as the connector and the file selector see it. NodeId is the volume and
    /// object id joined by LivelinkUtils.FormId.
    /// </summary>
    public class LivelinkDocument
    {
        public string NodeId;
        public string Name;
        public string FileName;
        public string FileType;
        public string MimeType;

        /// <summary>
        /// 0 for folders and other containers, 144 for documents, 202 for projects.
        /// </summary>
        public int SubType;

        public bool IsReserved;

        /// <summary>
        /// The member id of the user holding the reservation; only set when IsReserved is true.
        /// </summary>
        public long ReservedBy;
    }
}
