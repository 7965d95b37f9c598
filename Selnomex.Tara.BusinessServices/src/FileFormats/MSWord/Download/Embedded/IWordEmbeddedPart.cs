using DocumentFormat.OpenXml.Packaging;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    /// <summary>
    /// Adds a part to the Word package and fills it with a file's contents.
    /// </summary>
    public interface IWordEmbeddedPart
    {
        /// <summary>
        /// Adds the new part that doesn't exist in OOXML and sets there specific ContentType
        /// </summary>
        OpenXmlPart AddNewPart();

        /// <summary>
        /// The part should come from AddNewPart, and the path should point at a file on disk.
        /// </summary>
        void EmbedFileIntoPart(OpenXmlPart embeddedPart, string embeddedDocumentPath);
    }
}
