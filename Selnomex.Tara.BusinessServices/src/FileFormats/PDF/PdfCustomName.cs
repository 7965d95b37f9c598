/*
 * Keeps shared PdfName instances for annotation dictionary keys and values used with iTextSharp,
 * so every caller writes and compares the same names.
 */
using iTextSharp.text.pdf;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    public static class PdfCustomName
    {
        // Properties in the PDF spec
        public static readonly PdfName Subj = new PdfName("Subj");
        /// <summary>
        /// In the PDF spec, "LE" holds a line annotation's end styles, "IC" its interior colour and
        /// "IT" its intent.
        /// </summary>
        public static readonly PdfName LineEnd = new PdfName("LE");
        public static readonly PdfName IC = new PdfName("IC");
        public static readonly PdfName IT = new PdfName("IT");

        // Value constants used in PDF spec
        public static readonly PdfName ClosedArrow = new PdfName("ClosedArrow");
        public static readonly PdfName LineArrow = new PdfName("LineArrow");

        public static readonly PdfName PolyLine = new PdfName("PolyLine");
        public static readonly PdfName Vertices = new PdfName("Vertices");
        public static readonly PdfName InkList = new PdfName("InkList");
        public static readonly PdfName QuadPoints = new PdfName("QuadPoints");

        public static readonly PdfName Redact = new PdfName("Redact");

        /// <summary>
        /// Caret and Redact are annotation subtypes. OverlayText, Repeat and RO below are entries
        /// of redaction annotations.
        /// </summary>
        public static readonly PdfName Caret = new PdfName("Caret");
        //Properties for FreeText
        public static readonly PdfName DA = new PdfName("DA");

        public static readonly PdfName OverlayText = new PdfName("OverlayText");
        public static readonly PdfName Repeat = new PdfName("Repeat");

        public static readonly PdfName AFC = new PdfName("AFC");
        public static readonly PdfName Q = new PdfName("Q");
        public static readonly PdfName RO = new PdfName("RO");
        /// <summary>
        /// This is not a spec name; the "SelleTra_" prefix keeps this custom key apart from
        /// standard entries.
        /// </summary>
        public static readonly PdfName Reply = new PdfName("SelleTra_Reply");
    }    
}
