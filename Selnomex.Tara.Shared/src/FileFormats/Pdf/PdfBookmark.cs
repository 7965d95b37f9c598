using System.Collections.Generic;

namespace Selnomex.Tara.Shared.FileFormats.Pdf
{
    /// <summary>
    /// One entry of a PDF outline. PageNumber is one-based; X, Y, X2 and Y2 are PDF coordinates,
    /// counted from the bottom-left corner of the page.
    /// </summary>
    public class PdfBookmark
    {
        public string Title { get; set; }
        public int Level { get; set; }
        public int PageNumber { get; set; }
        public PdfBookmarkAction Action { get; set; }
        public PdfDestinationType DestinationType { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        public double Zoom { get; set; }
        public List<PdfBookmark> Children { get; set; } = new List<PdfBookmark>();
    }
}
