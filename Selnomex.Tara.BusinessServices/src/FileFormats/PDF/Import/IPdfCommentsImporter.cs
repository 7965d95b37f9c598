namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Import
{
    /// <summary>
    /// Imports comments from PDF annotations. Status below lists the possible outcomes.
    /// </summary>
    public interface IPdfCommentsImporter
    {
        /// <summary>
        /// Returns results rather than throwing, so callers check the status.
        /// </summary>
        PdfCommentsImportResults ImportComments(PdfCommentImportContext context);
    }

    /// <summary>Represents the result of the PDF comment import.</summary>
    public enum Status
    {
        /// <summary>No import has started.</summary>
        None,

        /// <summary>Successfully imported files without errors.</summary>
        Success,

        /// <summary>The pdf file is incompatible due to unsupported annotations.</summary>
        IncompatiblePdf,

        /// <summary>Import failed with errors.</summary>
        Error,

        /// <summary>The pdf file requires mandatory categorization.</summary>
        MandatoryCategorization,

        /// <summary>
        /// The file is either corrupt, or it is not a valid PDF file
        /// </summary>
        InvalidFile,
    }
}
