// Stand-in for the Word interop collections and small objects MSWordConverter walks (Fields,
// TablesOfContents, TablesOfFigures, Bookmarks, InlineShapes, StoryRanges, WebOptions, Window, View),
// each backed by the Document's .docx copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    public class Fields : IEnumerable
    {
        private readonly Document _document;
        private readonly int _count;

        internal Fields(Document document, int count)
        {
            _document = document;
            _count = count;
        }

        public IEnumerator GetEnumerator()
        {
            return Enumerable.Range(0, _count).Select(_ => new Field(_document)).GetEnumerator();
        }
    }

    /// <summary>
    /// A field's result cannot be computed without Word's layout, so Update asks the next
    /// application that opens the file (LibreOffice in SaveAs, or Word) to update the fields.
    /// </summary>
    public class Field
    {
        private readonly Document _document;

        internal Field(Document document)
        {
            _document = document;
        }

        public void Update()
        {
            _document.RequestFieldUpdate();
        }
    }

    public class TablesOfContents : IEnumerable
    {
        private readonly Document _document;
        private readonly int _count;

        internal TablesOfContents(Document document, int count)
        {
            _document = document;
            _count = count;
        }

        public IEnumerator GetEnumerator()
        {
            return Enumerable.Range(0, _count).Select(_ => new TableOfContents(_document)).GetEnumerator();
        }
    }

    /// <summary>A TOC field; Update works as Field.Update does.</summary>
    public class TableOfContents
    {
        private readonly Document _document;

        internal TableOfContents(Document document)
        {
            _document = document;
        }

        public void Update()
        {
            _document.RequestFieldUpdate();
        }
    }

    public class TablesOfFigures : IEnumerable
    {
        private readonly Document _document;
        private readonly int _count;

        internal TablesOfFigures(Document document, int count)
        {
            _document = document;
            _count = count;
        }

        public IEnumerator GetEnumerator()
        {
            return Enumerable.Range(0, _count).Select(_ => new TableOfFigures(_document)).GetEnumerator();
        }
    }

    /// <summary>A TOC field with a caption switch (\c); Update works as Field.Update does.</summary>
    public class TableOfFigures
    {
        private readonly Document _document;

        internal TableOfFigures(Document document)
        {
            _document = document;
        }

        public void Update()
        {
            _document.RequestFieldUpdate();
        }
    }

    /// <summary>The bookmarks of the main text, as they were when the collection was taken.</summary>
    public class Bookmarks : IEnumerable
    {
        private readonly Document _document;
        private readonly List<string> _names;

        internal Bookmarks(Document document, List<string> names)
        {
            _document = document;
            _names = names;
        }

        public IEnumerator GetEnumerator()
        {
            return _names.Select(n => new Bookmark(_document, n)).ToList().GetEnumerator();
        }
    }

    public class Bookmark
    {
        private readonly Document _document;

        internal Bookmark(Document document, string name)
        {
            _document = document;
            Name = name;
        }

        public string Name { get; }

        /// <summary>Removes the bookmark's start and end marks; the bookmarked text stays.</summary>
        public void Delete()
        {
            _document.Write(package =>
            {
                var root = package.MainDocumentPart.Document;
                foreach (var start in root.Descendants<BookmarkStart>().Where(b => b.Name?.Value == Name).ToList())
                {
                    var id = start.Id?.Value;
                    foreach (var end in root.Descendants<BookmarkEnd>().Where(b => b.Id?.Value == id).ToList())
                    {
                        end.Remove();
                    }
                    start.Remove();
                }
            });
        }
    }

    public class InlineShapes
    {
        internal InlineShapes()
        {
        }

        /// <summary>
        /// Plain stand-in: embedding a file as an OLE package needs an OLE compound file writer,
        /// which no served library offers, so this always fails.
        /// </summary>
        public void AddOLEObject(ref object ClassType, ref object FileName, ref object LinkToFile, ref object DisplayAsIcon,
            ref object IconFileName, ref object IconIndex, ref object IconLabel, ref object Range)
        {
            throw new NotSupportedException("Embedding OLE objects is not supported by the Word stand-in.");
        }
    }

    public class StoryRanges : IEnumerable
    {
        private readonly List<Range> _ranges;

        internal StoryRanges(IEnumerable<Range> ranges)
        {
            _ranges = ranges.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return _ranges.GetEnumerator();
        }
    }

    public class WebOptions
    {
        /// <summary>LibreOffice's HTML export writes PNG images in any case.</summary>
        public bool AllowPNG { get; set; }
    }

    public class Window
    {
        internal Window()
        {
            View = new View();
        }

        public View View { get; }
    }

    /// <summary>Display settings only; the document content does not depend on them.</summary>
    public class View
    {
        public bool ShowHiddenText { get; set; }
    }
}
