using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
    /// <summary>
    /// One redaction markup together with its comment, draw type and page.
    /// </summary>
    public interface IRedactionAnnotation
    {
        /// <summary>
        /// Settable so the factory can attach the comment after the object is built.
        /// </summary>
        ParagraphCommentDetailsDTO CommentDTO { get; set; }
        string                     DrawType   { get; set; }

        Page                       GetPage();

        /// <summary>
        /// Gets the annotations forming a particular markup.
        /// </summary>
        /// <remarks>
        /// There may be multiple annotation parts per markup. A general comment markup
        /// may contain its rendition in the form of a sticky note, while the regurgitated
        /// version is contained in a popup annotation.
        /// </remarks>
        /// <returns>A READ-ONLY list of annotations forming a markup.</returns>
        IEnumerable<global::Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners.Annotation> GetAnnotations();
    }
}
