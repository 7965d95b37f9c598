// Stand-in for Jalroro.Zalverio.Common.Pdf.Redaction (IPdfRedactionTool, ItextPdfRedactionTool,
// PdfRedactionLocation, PdfRedactionAppearance). A page that carries redactions is rendered by
// poppler's pdftoppm, the redaction boxes are painted into that image, and the page's content is
// replaced by the image (with the overlay text on top) through iTextSharp.LGPLv2.Core; so nothing
// under a box stays in the file. Pages without redactions are left as they are.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using iTextSharp.text.pdf;

namespace Jalroro.Zalverio.Common.Pdf.Redaction
{
    public interface IPdfRedactionTool
    {
        void Redact(Stream input, Stream output, IEnumerable<PdfRedactionLocation> locations);
    }

    /// <summary>One redaction box on a page.</summary>
    public class PdfRedactionLocation
    {
        public string Uid { get; set; }

        /// <summary>0-based page index.</summary>
        public int PageNumber { get; set; }

        /// <summary>The box in points, from the lower left corner of the page's crop box.</summary>
        public RectangleF Rectangle { get; set; }

        public bool IsTextSelection { get; set; }
        public PdfRedactionAppearance Appearance { get; set; }

        /// <summary>Text written over the box; none when null or empty.</summary>
        public string RedactionText { get; set; }
    }

    /// <summary>How a box and its overlay text look; by default a black box with black 10 pt Helvetica.</summary>
    public class PdfRedactionAppearance
    {
        public Color RedactionColor { get; set; } = Color.Black;
        public Color TextColor { get; set; } = Color.Black;

        /// <summary>"left", "center" or "right".</summary>
        public string TextAlignment { get; set; }

        /// <summary>A standard Type 1 font name; others fall back to Helvetica.</summary>
        public string FontFamily { get; set; }

        public float FontSize { get; set; } = 10f;

        /// <summary>The text is sized to fill the width of the box.</summary>
        public bool TextAutoSize { get; set; }

        /// <summary>The text is repeated across the width of the box.</summary>
        public bool TextRepeat { get; set; }
    }

    public class ItextPdfRedactionTool : IPdfRedactionTool
    {
        // Resolution the redacted pages keep.
        private const int Dpi = 150;

        public void Redact(Stream input, Stream output, IEnumerable<PdfRedactionLocation> locations)
        {
            var byPage = locations.GroupBy(l => l.PageNumber + 1).ToDictionary(g => g.Key, g => g.ToList());
            var workDir = Path.Combine(Path.GetTempPath(), "redact-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDir);
            try
            {
                var source = Path.Combine(workDir, "source.pdf");
                using (var file = File.Create(source))
                {
                    input.CopyTo(file);
                }

                var reader = new PdfReader(source);
                var pageImages = new Dictionary<int, byte[]>();
                foreach (var page in byPage.Keys.Where(p => p >= 1 && p <= reader.NumberOfPages))
                {
                    pageImages[page] = RenderRedacted(source, workDir, page, reader.GetCropBox(page), byPage[page]);
                    // The page keeps nothing of its own: no content, resources or annotations.
                    var pageDictionary = reader.GetPageN(page);
                    pageDictionary.Remove(PdfName.Contents);
                    pageDictionary.Remove(PdfName.Annots);
                    pageDictionary.Put(PdfName.Resources, new PdfDictionary());
                }
                // Objects only the replaced pages used are not written.
                reader.RemoveUnusedObjects();

                var stamper = new PdfStamper(reader, output);
                foreach (var pageImage in pageImages)
                {
                    var crop = reader.GetCropBox(pageImage.Key);
                    var canvas = stamper.GetOverContent(pageImage.Key);
                    var image = iTextSharp.text.Image.GetInstance(pageImage.Value);
                    image.ScaleAbsolute(crop.Width, crop.Height);
                    image.SetAbsolutePosition(crop.Left, crop.Bottom);
                    canvas.AddImage(image);
                    foreach (var location in byPage[pageImage.Key].Where(l => !string.IsNullOrEmpty(l.RedactionText)))
                    {
                        WriteText(canvas, crop, location);
                    }
                }
                stamper.Close();
                reader.Close();
            }
            finally
            {
                Directory.Delete(workDir, true);
            }
        }

        private static byte[] RenderRedacted(string source, string workDir, int page, iTextSharp.text.Rectangle crop, List<PdfRedactionLocation> locations)
        {
            var root = Path.Combine(workDir, "page" + page);
            Tool.Run("pdftoppm", $"-png -singlefile -r {Dpi} -f {page} -l {page} \"{source}\" \"{root}\"");
            using (var bitmap = new Bitmap(root + ".png"))
            {
                var scaleX = bitmap.Width / crop.Width;
                var scaleY = bitmap.Height / crop.Height;
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    foreach (var location in locations)
                    {
                        var box = location.Rectangle;
                        using (var brush = new SolidBrush((location.Appearance ?? new PdfRedactionAppearance()).RedactionColor))
                        {
                            // Image rows run from the top of the page.
                            graphics.FillRectangle(brush, box.X * scaleX, (crop.Height - box.Y - box.Height) * scaleY, box.Width * scaleX, box.Height * scaleY);
                        }
                    }
                }
                using (var png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    return png.ToArray();
                }
            }
        }

        private static void WriteText(PdfContentByte canvas, iTextSharp.text.Rectangle crop, PdfRedactionLocation location)
        {
            var appearance = location.Appearance ?? new PdfRedactionAppearance();
            var box = location.Rectangle;
            BaseFont font;
            try
            {
                font = BaseFont.CreateFont(appearance.FontFamily ?? BaseFont.HELVETICA, BaseFont.CP1252, false);
            }
            catch (iTextSharp.text.DocumentException)
            {
                font = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);
            }

            var text = location.RedactionText;
            var size = appearance.FontSize;
            var width = font.GetWidthPoint(text, size);
            if (appearance.TextAutoSize && width > 0)
            {
                size = Math.Min(size * box.Width / width, box.Height);
                width = font.GetWidthPoint(text, size);
            }
            if (appearance.TextRepeat && width > 0)
            {
                var single = text;
                while (font.GetWidthPoint(text + " " + single, size) <= box.Width)
                {
                    text += " " + single;
                }
                width = font.GetWidthPoint(text, size);
            }

            int alignment;
            float x;
            switch ((appearance.TextAlignment ?? "left").ToLowerInvariant())
            {
                case "center": alignment = PdfContentByte.ALIGN_CENTER; x = box.X + box.Width / 2; break;
                case "right": alignment = PdfContentByte.ALIGN_RIGHT; x = box.Right; break;
                default: alignment = PdfContentByte.ALIGN_LEFT; x = box.X; break;
            }
            var y = box.Y + (box.Height - size) / 2 + size * 0.2f;

            canvas.SaveState();
            // The text stays inside its box.
            canvas.Rectangle(crop.Left + box.X, crop.Bottom + box.Y, box.Width, box.Height);
            canvas.Clip();
            canvas.NewPath();
            canvas.BeginText();
            canvas.SetFontAndSize(font, size);
            canvas.SetColorFill(new iTextSharp.text.BaseColor(appearance.TextColor.R, appearance.TextColor.G, appearance.TextColor.B));
            canvas.ShowTextAligned(alignment, text, crop.Left + x, crop.Bottom + y, 0);
            canvas.EndText();
            canvas.RestoreState();
        }
    }
}
