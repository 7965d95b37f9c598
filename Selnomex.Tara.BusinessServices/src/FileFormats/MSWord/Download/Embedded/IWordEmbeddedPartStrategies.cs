namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    /// <summary>
    /// Defines specific strategies for embedding different attachments into Word OpenXml document.
    /// </summary>
    public interface IWordEmbeddedPartStrategies
    {
        /// <summary>
        /// Selects the specific strategy due to concrete storage.
        /// </summary>
        IWordEmbeddedPart SelectStrategy();
    }
}
