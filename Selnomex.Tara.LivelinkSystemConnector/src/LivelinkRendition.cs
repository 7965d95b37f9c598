namespace Selnomex.Tara.LivelinkSystemConnector
{
    /// <summary>
    /// A rendition of a document version. Its FileType is the rendition type the service is asked
    /// for when the content is fetched.
    /// </summary>
    public class LivelinkRendition : LivelinkDocument
    {
        public long RenditionId;
    }
}
