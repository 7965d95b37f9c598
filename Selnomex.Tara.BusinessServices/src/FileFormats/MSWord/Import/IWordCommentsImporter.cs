namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Import
{
    /// <summary>
    /// Imports reviewer comments from a Word document.
    /// </summary>
    public interface IWordCommentsImporter
    {
        /// <summary>
        /// Extracts and imports comments from the given document.
        /// </summary>
        int ExtractAndImportComments(WordCommentImportContext importContext);
    }
}
