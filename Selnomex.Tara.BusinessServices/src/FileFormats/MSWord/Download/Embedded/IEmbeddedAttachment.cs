namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download.Embedded
{
    /// <summary>
    /// A file attached to a Word download, identified by name and extension.
    /// </summary>
    public interface IEmbeddedAttachment
    {
        /// <summary>
        /// Kept apart from FileExtension so callers can build paths from the two parts.
        /// </summary>
        string FileName { get; }

        string FileExtension { get; }

        /// <summary>
        /// Copies the attachment to temporary directory.
        /// </summary>
        /// <returns>Absolute attachment's path.</returns>
        string CopyAttachmentToTemporaryDirectory();
    }
}
