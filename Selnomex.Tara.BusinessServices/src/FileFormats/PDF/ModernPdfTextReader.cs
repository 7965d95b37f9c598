/*
 * Loads a document's page geometry and, on demand, each page's extracted text and text rectangles,
 * and defines the JSON shapes of page comments. GetPages reads the document map XML through the
 * review manager, keeps the page elements whose pageId matches the request, and builds one
 * ModernPdfPage per element keyed by that pageId. Each page captures the document id and its own
 * number in a delegate, so its text JSON is opened only when Text or Rectangles is first read,
 * after the map stream is closed. ModernPdfCommentData derives a SelleTraMarkTypes value from its
 * type and custom mark strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Download;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF
{
    public class ModernPdfTextReader : IModernPdfTextReader
    {
        private readonly ReviewManager _reviewMgr;

        public ModernPdfTextReader(BSInterface.BSInterface bsMgr)
        {
            // The cast needs the concrete BSManager, so any other BSInterface implementation makes
            // this constructor throw InvalidCastException.
            _reviewMgr = ((BSManager)bsMgr).ReviewManager;
        }

        /// <summary>
        /// An empty page list means no filter, so every page in the map file is returned.
        /// </summary>
        public IReadOnlyDictionary<int, ModernPdfPage> LoadPages(int documentId)
        {
            return GetPages(documentId, new int[0]);
        }

        public IReadOnlyDictionary<int, ModernPdfPage> LoadPages(int documentId, int pageNumber)
        {
            return GetPages(documentId, new[] { pageNumber });
        }

        public IReadOnlyDictionary<int, ModernPdfPage> LoadPages(int documentId, int[] pageNumbers)
        {
            return GetPages(documentId, pageNumbers);
        }

        /// <summary>
        /// Returns pages keyed by their zero-based pageId. If the map has no "document" root, the
        /// null-conditional chain yields null instead of a dictionary, and two page elements with
        /// the same pageId make ToDictionary throw.
        /// </summary>
        private IReadOnlyDictionary<int, ModernPdfPage> GetPages(int documentId, IReadOnlyCollection<int> pageNumbers)
        {
            using (var mapFile = _reviewMgr.GetDocumentMapFileStream(documentId))
            {
                return System.Xml.Linq.XDocument.Load(mapFile).Element("document")
                    ?.Elements("page")
                    .Where(x => pageNumbers.Count == 0 || pageNumbers.Contains(int.Parse(x.Attribute("pageId")?.Value ?? "0", CultureInfo.InvariantCulture)))
                    .Select(x =>
                    {
                        var pageNumber = int.Parse(x.Attribute("pageId")?.Value ?? "0", CultureInfo.InvariantCulture);
                        // The stream delegate captures this call's own pageNumber local, so each
                        // page later opens its own text file. Missing width or height attributes
                        // become 0.
                        return new ModernPdfPage(() => _reviewMgr.GetPageTextJsonStream(documentId, pageNumber))
                        {
                            Index = pageNumber,
                            Width = float.Parse(x.Attribute("width")?.Value ?? "0", CultureInfo.InvariantCulture),
                            Height = float.Parse(x.Attribute("height")?.Value ?? "0", CultureInfo.InvariantCulture)
                        };
                    })
                    .ToDictionary(x => x.Index);
            }
        }
    }

    public class ModernPdfPage
    {
        /// <summary>
        /// Holds the page text and its rectangles together, filled by one read of the page JSON on
        /// first access. With the default Lazy mode, a load failure is cached and rethrown on later
        /// reads.
        /// </summary>
        private readonly Lazy<Tuple<string, float[][]>> _textRectangles;

        public ModernPdfPage(Func<Stream> openPageTextJsonFile)
        {
            _textRectangles = new Lazy<Tuple<string, float[][]>>(() => LoadTextRects(this, openPageTextJsonFile));
        }

        /// <summary>
        /// Leaves the lazy loader unset, so Text and Rectangles are only available on pages built
        /// with the stream delegate.
        /// </summary>
        public ModernPdfPage()
        {
        }

        public int Index { get; set; }

        /// <summary>
        /// Index is the zero-based pageId from the map and Number is its one-based form, so pageId
        /// 0 gives Number 1.
        /// </summary>
        public int Number => Index + 1;
        public float Width { get; set; }
        public float Height { get; set; }
        public string Text => _textRectangles.Value.Item1;
        public float[][] Rectangles => _textRectangles.Value.Item2;

        /// <summary>
        /// Expects a "pages" array with exactly one entry, since Single throws otherwise, and that
        /// entry's "number" must equal this page's Index, so a file for another page is rejected.
        /// Each rectangle is read as a float array: [[10,20,30,40]] becomes one four-element array,
        /// and its length is not checked.
        /// </summary>
        private static Tuple<string, float[][]> LoadTextRects(ModernPdfPage pdfPageData, Func<Stream> openPageTextJsonFile)
        {
            using (var pageTextJsonFile = openPageTextJsonFile())
            using (var reader = new StreamReader(pageTextJsonFile))
            {
                var root = JObject.Parse(reader.ReadToEnd());
                var page = root["pages"].Single();
                var number = page.Value<int>("number");

                if (pdfPageData.Index != number)
                {
                    throw new InvalidOperationException($"Invalid page index. Expected {pdfPageData.Index} but was {number}.");
                }

                return Tuple.Create(page.Value<string>("text"),
                        page.Value<JArray>("rectangles")
                            .Select(r => r.Value<JArray>()
                                .Select(x => x.Value<float>())
                                .ToArray())
                            .ToArray());
            }
        }
    }

    /// <summary>
    /// Mirrors one comment as stored in JSON. Newtonsoft matches the lowercase property names to
    /// the JSON keys, and members marked JsonIgnore are neither read from nor written to it.
    /// </summary>
    public class ModernPdfCommentData
    {
        public string uid { get; set; }
        public string interactionMode { get; set; }
        public int pageNumber { get; set; }
        public string type { get; set; }
        public DateTime creationDateTime { get; set; }
        public DateTime modificationDateTime { get; set; }
        public Data data { get; set; }
        public Conversation conversation { get; set; }
        public CommentRectangle rectangle { get; set; }
        public Point startPoint { get; set; }
        public Point endPoint { get; set; }
        public MediaBox pageData { get; set; }
        public string color { get; set; }
        public string endHeadType { get; set; }
        public int opacity { get; set; }
        public float thickness { get; set; }
        public string path { get; set; }
        public int textLength { get; set; }
        public int startIndex { get; set; }
        public string selectedText { get; set; }

        public string borderColor { get; set; }
        public int borderThickness { get; set; }
        public string fillColor { get; set; }
        public List<LineGroup> lineGroups { get; set; }
        public List<Point> points { get; set; }

        [Newtonsoft.Json.JsonIgnore] public float border { get; set; }
        [Newtonsoft.Json.JsonIgnore] public string subtype { get; set; }
        [Newtonsoft.Json.JsonIgnore] public string subj { get; set; }
        [Newtonsoft.Json.JsonIgnore] public float strokewidth { get; set; }
        /// <summary>
        /// Falls back to an empty string when data is missing, so MarkType then takes the default
        /// branch for each type.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore] public string CustomMarkType => data != null ? data.CustomMarkType : "";

        [Newtonsoft.Json.JsonIgnore]
        public SelleTraMarkTypes MarkType
        {
            // Maps the annotation type, refined by CustomMarkType or endHeadType, to a mark type.
            // For example, a LineAnnotation with endHeadType "FilledTriangle" yields the bitwise
            // combination Line | Arrow, and a FreehandAnnotation with no data yields Freehand. Any
            // type not listed, including null, gives Unknown.
            get
            {
                if (type == "FreehandAnnotation")
                {
                    switch (CustomMarkType)
                    {
                        case "StickyNoteAnnotation":
                            return SelleTraMarkTypes.StickyNote;
                        case "InsertTextAnnotation":
                            return SelleTraMarkTypes.InsertText;
                        default:
                            return SelleTraMarkTypes.Freehand;
                    }
                }
                else if (type == "LineAnnotation")
                {
                    return endHeadType == "FilledTriangle" ? SelleTraMarkTypes.Line | SelleTraMarkTypes.Arrow : SelleTraMarkTypes.Line;
                }
                else if (type == "StrikethroughAnnotation")
                {
                    return CustomMarkType == "ReplaceTextAnnotation" ? SelleTraMarkTypes.ReplaceText : SelleTraMarkTypes.DeleteText;
                }
                else if (type == "RectangleAnnotation")
                {
                    return SelleTraMarkTypes.Rectangle;
                }
                else if (type == "HighlightAnnotation")
                {
                    return SelleTraMarkTypes.HighlightText;
                }
                else if (type == "EllipseAnnotation")
                {
                    return SelleTraMarkTypes.Ellipse;
                }
                else if (type == "PolylineAnnotation")
                {
                    return SelleTraMarkTypes.Polyline;
                }
                else if (type == "TextSelectionRedaction")
                {
                    return SelleTraMarkTypes.TextSelectionRedaction;
                }
                else if (type == "RectangleRedaction")
                {
                    // A RectangleRedaction is a page redaction unless CustomMarkType is exactly
                    // "BlockRedaction".
                    return CustomMarkType == "BlockRedaction" ? SelleTraMarkTypes.BlockRedaction : SelleTraMarkTypes.PageRedaction;
                }

                return SelleTraMarkTypes.Unknown;
            }
        }
    }

    public class Conversation
    {
        /// <summary>
        /// The items stay untyped, so Newtonsoft leaves each comment as a JSON token rather than a
        /// typed object.
        /// </summary>
        public List<Object> comments { get; set; }
    }
    public class Data
    {
        public string CustomMarkType { get; set; }
    }
    public class LineGroup
    {
        public int pageNumber { get; set; }
        public MediaBox pageData { get; set; }
        public int startIndex { get; set; }
        public int textLength { get; set; }
        public List<Line> lines { get; set; }
    }
    public class MediaBox
    {
        public float width { get; set; }
        public float height { get; set; }
    }
    public class CommentRectangle
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }
    /// <summary>
    /// One line of a text selection, in page coordinates from the top left.
    /// </summary>
    public class Line
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }
    }
    public class Point
    {
        public float x { get; set; }
        public float y { get; set; }
    }
}
