/*
 * Reads a PDF document forward, one page per call, from per-page JSON text, and presents each page
 * as a paragraph with the id "P" plus a zero-padded page index. For each page it reads, it also
 * stores a PdfTextSelectionFinder built from that page's rectangles. GetMatchParagraphId later
 * uses that finder to turn a match's character range into a position-based id. So a page must have
 * been returned by ReadParagraph before GetMatchParagraphId is called for it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.TextSelection;

namespace Selnomex.Tara.BusinessServices.Find
{
    public class ModernPdfParagraphTextReader : IParagraphTextReader, IDisposable
    {
        private readonly IReviewManager _reviewManager;
        private readonly int _documentId;
        private readonly int _totalPages;
        /// <summary>
        /// Width used for padding page ids. For example, 120 pages gives floor(log10 120) + 1 = 3,
        /// so ids run "P000" to "P119".
        /// </summary>
        private readonly int _numberOfDigits;
        private readonly Dictionary<string, PdfTextSelectionFinder> _selectionFinders = new Dictionary<string, PdfTextSelectionFinder>();

        /// <summary>
        /// Zero-based index of the next page that ReadParagraph will load.
        /// </summary>
        private int _currentPage;

        public ModernPdfParagraphTextReader(IReviewManager reviewManager, DocumentDTO documentDto)
        {
            _reviewManager = reviewManager;
            _documentId = documentDto.ObjectId;

            _totalPages = _reviewManager.GetPdfTotalPages(_documentId);
            // This guard is needed because Log10(0) is negative infinity. With zero pages the
            // width is 1, and ReadParagraph returns null on its first call.
            if (_totalPages > 0)
            {
                _numberOfDigits = (int)Math.Floor(Math.Log10(_totalPages)) + 1;
            }
            else
            {
                _numberOfDigits = 1;
            }
        }

        /// <summary>
        /// Returns null once every page has been read, which ends the caller's loop.
        /// </summary>
        public async Task<ParagraphText> ReadParagraph()
        {
            if (_currentPage >= _totalPages)
            {
                return null;
            }

            using (var fileStream = _reviewManager.GetPageTextJsonStream(_documentId, _currentPage))
            using (var streamReader = new StreamReader(fileStream))
            using (var jsonReader = new JsonTextReader(streamReader))
            {
                var cachedPageText = await JObject.LoadAsync(jsonReader);
                // Single throws unless the "pages" array holds exactly one entry.
                var currentPageData = cachedPageText["pages"].Single();

                var indexFromFile = currentPageData.Value<int>("number");
                // Throws if the stored JSON describes a different page than the one requested.
                if (_currentPage != indexFromFile)
                {
                    throw new InvalidOperationException($"Invalid page index. Expected {_currentPage} but was {indexFromFile}.");
                }

                // The post-increment builds the id from the current index and then advances to the
                // next page.
                var pageId = FormatParagraphId(_currentPage++, _numberOfDigits);
                // Each rectangle is read as an array of floats; the finder receives them in file
                // order.
                var rects = currentPageData.Value<JArray>("rectangles").Select(r => r.Value<JArray>().Select(x => x.Value<float>()).ToArray()).ToArray();
                _selectionFinders[pageId] = new PdfTextSelectionFinder(rects);

                // Newlines become spaces one for one, so the text length is unchanged and match
                // offsets still line up with the original page text.
                return new ParagraphText
                {
                    Id = pageId,
                    Text = currentPageData.Value<string>("text").Replace('\n', ' '),
                };
            }
        }

        /// <summary>
        /// Throws if the page was never read by this reader. Otherwise it locates the match range
        /// through that page's finder and builds a composite id from the page, the Y and X
        /// position, the start offset and the length.
        /// </summary>
        public string GetMatchParagraphId(string paragraphId, MatchInfo matchInfo)
        {
            if (!_selectionFinders.ContainsKey(paragraphId))
            {
                throw new InvalidOperationException("ParagraphId not found [" + paragraphId + "]");
            }

            var textSelection = new TextSelection(matchInfo.StartIndex, matchInfo.StartIndex + matchInfo.Length);
            var p = _selectionFinders[paragraphId].FindTextRect(textSelection);
            // Example: page "P005", a match at StartIndex 12 with Length 5, and a point at X 30.5,
            // Y 100.25 give "P005;Y000100.25;X000030.50;L0;C12;N0000005;".
            return $"{ParsePageId(paragraphId)};Y{p.Y:000000.00};X{p.X:000000.00};L0;C{matchInfo.StartIndex};N{matchInfo.Length:0000000};";
        }

        private static readonly Regex PageAsParagraphRegex = new Regex(@"^P(?<page>[\d]+)$", RegexOptions.Compiled);

        /// <summary>
        /// Example: index 5 with width 3 gives "P005". For index 0 the "#" format produces an empty
        /// string, and padding turns it into "P000".
        /// </summary>
        private static string FormatParagraphId(int pageIndex, int numberOfDigits)
        {
            return "P" + $"{pageIndex:#}".PadLeft(numberOfDigits, '0');
        }

        /// <summary>
        /// Re-formats the page id while keeping its original digit width, so "P005" stays "P005".
        /// Returns null for anything that does not match "P" followed by digits.
        /// </summary>
        private static string ParsePageId(string paragraphId)
        {
            var pageMatch = PageAsParagraphRegex.Match(paragraphId);
            if (!pageMatch.Success)
            {
                return null;
            }

            var page = int.Parse(pageMatch.Groups["page"].Value);
            var numberOfDigits = pageMatch.Groups["page"].Value.Length;

            return FormatParagraphId(page, numberOfDigits);
        }

        public void Dispose()
        {
        }
    }
}
