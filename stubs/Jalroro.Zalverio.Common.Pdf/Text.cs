// Stand-in for Jalroro.Zalverio.Common.Pdf.Text (IPageTextReader, PageTextReader, PageText): the text
// of each PDF page with one rectangle per character, read with PdfPig, and its page-text JSON
// ({"pages":[{"number","text","rectangles"}]}, as ModernPdfTextReader reads it back).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using UglyToad.PdfPig;

namespace Jalroro.Zalverio.Common.Pdf.Text
{
    public interface IPageTextReader
    {
        IEnumerable<PageText> ReadFromFile(string pdfPath);
    }

    public class PageTextReader : IPageTextReader
    {
        /// <summary>
        /// Words are joined by a space, or by "\n" where the next word starts on another line; a
        /// joining character gets an empty rectangle at the end of the word before it.
        /// Rectangles are [x, y, width, height] in points, y measured from the top of the page.
        /// </summary>
        public IEnumerable<PageText> ReadFromFile(string pdfPath)
        {
            var pages = new List<PageText>();
            using (var document = PdfDocument.Open(pdfPath))
            {
                foreach (var page in document.GetPages())
                {
                    var text = new StringBuilder();
                    var rectangles = new List<float[]>();
                    var height = (float)page.Height;
                    UglyToad.PdfPig.Core.PdfRectangle? previous = null;
                    foreach (var word in page.GetWords())
                    {
                        var box = word.BoundingBox;
                        if (previous.HasValue)
                        {
                            var last = previous.Value;
                            var newLine = Math.Abs(box.Bottom - last.Bottom) > Math.Max(box.Height, last.Height) / 2;
                            text.Append(newLine ? '\n' : ' ');
                            rectangles.Add(new[] { (float)last.Right, height - (float)last.Top, 0f, (float)last.Height });
                        }
                        foreach (var letter in word.Letters)
                        {
                            var glyph = letter.GlyphRectangle;
                            foreach (var character in letter.Value)
                            {
                                text.Append(character);
                                rectangles.Add(new[] { (float)glyph.Left, height - (float)glyph.Top, (float)glyph.Width, (float)glyph.Height });
                            }
                        }
                        previous = box;
                    }
                    pages.Add(new PageText(page.Number - 1, (float)page.Width, height, text.ToString(), rectangles.ToArray()));
                }
            }
            return pages;
        }
    }

    public class PageText
    {
        private readonly string _text;
        private readonly float[][] _rectangles;

        internal PageText(int number, float width, float height, string text, float[][] rectangles)
        {
            Number = number;
            Width = width;
            Height = height;
            _text = text;
            _rectangles = rectangles;
        }

        /// <summary>0-based page index.</summary>
        public int Number { get; }

        /// <summary>Page width in points.</summary>
        public float Width { get; }

        /// <summary>Page height in points.</summary>
        public float Height { get; }

        public string ToModernPdfJsonFormat()
        {
            var page = new JObject
            {
                ["number"] = Number,
                ["text"] = _text,
                ["rectangles"] = new JArray(_rectangles.Select(r => new JArray(r)))
            };
            return new JObject { ["pages"] = new JArray(page) }.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
