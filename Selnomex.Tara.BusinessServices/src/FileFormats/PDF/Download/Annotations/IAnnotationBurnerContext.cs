using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Configurations;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    /// <summary>
    /// The context for the pdf annotation burning process.
    /// </summary>
    public interface IAnnotationBurnerContext
    {
        /// <summary>
        /// Gets the pdf reader.
        /// </summary>
        /// <value>
        /// The pdf reader.
        /// </value>
        PdfReader Reader { get; }

        /// <summary>
        /// Gets the pdf stamper.
        /// </summary>
        /// <value>
        /// The pdf stamper.
        /// </value>
        PdfStamper Stamper { get; }

        /// <summary>
        /// Settable so a burner can switch colour handling during one run.
        /// </summary>
        bool UseAcrobatDefaultColours { get; set; }

        bool IsProposedRedactionsEnabled { get; set; }

        /// <summary>
        /// Category that applies to redactions in this run.
        /// </summary>
        RedactionCategory RedactionCategory { get; set; }


        /// <summary>
        /// Gets the size of the page.
        /// </summary>
        /// <param name="page">The page.</param>
        Rectangle GetPageSize(int page);

        /// <summary>
        /// Gets the page rotation.
        /// </summary>
        /// <param name="index">The index.</param>
        int GetPageRotation(int index);

        /// <summary>
        /// Gets the next general comment index.
        /// </summary>
        int GetNextGeneralCommentIndex();

        /// <summary>
        /// Gets the redaction config.
        /// </summary>
        /// <param name="comment">The comment.</param>
        Redaction GetRedactionConfig(CommentDTO comment);
    }
}
