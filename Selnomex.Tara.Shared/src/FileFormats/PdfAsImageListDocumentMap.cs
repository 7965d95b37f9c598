using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Selnomex.Tara.Shared.FileFormats.Pdf;

namespace Selnomex.Tara.Shared.FileFormats
{
    /// <summary>
    /// The map of a PDF shown page by page: "document" with one "page" element (pageId, width,
    /// height, numbers in the invariant culture) per page, and "bookmark" elements (title, level,
    /// pageNumber, action, destinationType, x, y, x2, y2, zoom), nested as in the outline. Each
    /// page is a section; paragraph ids name their page as "P&lt;pageId&gt;;Y&lt;y&gt;;X&lt;x&gt;".
    /// </summary>
    public class PdfAsImageListDocumentMap : DocumentMap
    {
        public class PageDTO
        {
            public string PageId;
            public double Width;
            public double Height;
        }

        public ArrayList Pages { get; private set; }

        public List<PdfBookmark> Bookmarks { get; private set; }

        public PdfAsImageListDocumentMap(XmlElement el, bool includeAllParagraphs)
        {
            Pages = new ArrayList(el.SelectNodes("page").Cast<XmlElement>().Select(page => new PageDTO
            {
                PageId = page.GetAttribute("pageId"),
                Width = double.Parse(page.GetAttribute("width"), CultureInfo.InvariantCulture),
                Height = double.Parse(page.GetAttribute("height"), CultureInfo.InvariantCulture)
            }).ToArray());
            Bookmarks = ReadBookmarks(el);
        }

        private static List<PdfBookmark> ReadBookmarks(XmlElement parent)
        {
            return parent.SelectNodes("bookmark").Cast<XmlElement>().Select(b => new PdfBookmark
            {
                Title = b.GetAttribute("title"),
                Level = ReadInt(b, "level"),
                PageNumber = ReadInt(b, "pageNumber"),
                Action = ReadEnum<PdfBookmarkAction>(b, "action"),
                DestinationType = ReadEnum<PdfDestinationType>(b, "destinationType"),
                X = ReadDouble(b, "x"),
                Y = ReadDouble(b, "y"),
                X2 = ReadDouble(b, "x2"),
                Y2 = ReadDouble(b, "y2"),
                Zoom = ReadDouble(b, "zoom"),
                Children = ReadBookmarks(b)
            }).ToList();
        }

        private static int ReadInt(XmlElement el, string name)
        {
            return el.HasAttribute(name) ? int.Parse(el.GetAttribute(name), CultureInfo.InvariantCulture) : 0;
        }

        private static double ReadDouble(XmlElement el, string name)
        {
            return el.HasAttribute(name) ? double.Parse(el.GetAttribute(name), CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>
        /// A missing or unknown name reads as Unknown, the enum's default.
        /// </summary>
        private static T ReadEnum<T>(XmlElement el, string name) where T : struct
        {
            T value;
            return Enum.TryParse(el.GetAttribute(name), true, out value) ? value : default(T);
        }

        public string GetDocumentPart(string paragraphId)
        {
            return null;
        }

        public string GetSectionId(string paragraphId)
        {
            var sectionId = PageMapUtils.GetSectionPart(paragraphId, 'P');
            return Pages.OfType<PageDTO>().Any(p => p.PageId == sectionId) ? sectionId : null;
        }

        public bool ParagraphIdIsValid(string paragraphId)
        {
            return GetSectionId(paragraphId) != null;
        }

        public string FirstSectionId
        {
            get { return Pages.Count > 0 ? ((PageDTO)Pages[0]).PageId : null; }
        }

        public string[] ListSectionIds()
        {
            return Pages.OfType<PageDTO>().Select(p => p.PageId).ToArray();
        }
    }
}
