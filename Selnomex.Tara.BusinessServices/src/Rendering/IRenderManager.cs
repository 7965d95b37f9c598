/*
 * Declares document rendering for a review: an XML table of contents, the existing range between a
 * start and an end id, document contents written to a stream the caller supplies, and the subject
 * ids that apply to a markup request.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using System.IO;
using System.Xml;

namespace Selnomex.Tara.BusinessServices.Rendering
{
    public interface IRenderManager
    {
        XmlElement GetTableOfContents(LoginContext loginContext, int documentId, int reviewId);
        string[] GetExistingRange(LoginContext loginContext, int documentId, string startId, string endId);
        void GetDocumentContents(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, Stream outputStream);
        int[] GetCallerSubjectIds(LoginContext loginContext, DocMarkUpParamsDTO docMarkUpParamsDto, Review review);
    }

    /// <summary>
    /// Plain string fields named after HTML attributes, holding an icon's source, style and click
    /// and mouse-over handlers.
    /// </summary>
    public struct Icon
    {
        public string src;
        public string style;
        public string onclick;
        public string onmouseover;
    }

    /// <summary>
    /// String fields named after CSS properties, written with underscores in place of hyphens as in
    /// background_color, plus title and event handler attributes.
    /// </summary>
    public struct ParagraphStyle
    {
        public string color;
        public string background_color;
        public string text_decoration;
        public string cursor;
        public string title;
        public string onclick;
        public string onmouseover;
    }
}
