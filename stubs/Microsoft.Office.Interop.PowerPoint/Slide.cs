// Stand-in for Microsoft.Office.Interop.PowerPoint.Slide / _Slide, SlideRange (a slide's notes page),
// Shapes, Shape, PlaceholderFormat, TextFrame and TextRange (PowerPoint COM interop), read from the
// slide's and notes slide's shape tree.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Builds each slide, its notes page and its shapes once from the Open XML shape trees, so
    /// these objects do not follow later changes to the file.
    /// </summary>
    public interface _Slide
    {
        int SlideID { get; }
        int SlideIndex { get; }
        Shapes Shapes { get; }
        SlideRange NotesPage { get; }
    }

    public class Slide : _Slide
    {
        internal Slide(int slideId, int slideIndex, int slideNumber, P.CommonSlideData shapes, P.CommonSlideData notes)
        {
            SlideID = slideId;
            SlideIndex = slideIndex;
            SlideNumber = slideNumber;
            Shapes = new Shapes(shapes);
            // The notes page is a slide of its own with the same id and index as its slide.
            NotesPage = new SlideRange(notes == null ? new List<Slide>() : new List<Slide> { new Slide(slideId, slideIndex, slideNumber, notes, null) });
        }

        public int SlideID { get; }
        public int SlideIndex { get; }
        public int SlideNumber { get; }
        public Shapes Shapes { get; }
        public SlideRange NotesPage { get; }
    }

    public class SlideRange : IEnumerable
    {
        private readonly List<Slide> _slides;

        internal SlideRange(List<Slide> slides)
        {
            _slides = slides;
        }

        public IEnumerator GetEnumerator()
        {
            return _slides.GetEnumerator();
        }
    }

    /// <summary>The top-level shapes of a slide's shape tree.</summary>
    public class Shapes : IEnumerable
    {
        private readonly List<Shape> _shapes;

        internal Shapes(P.CommonSlideData data)
        {
            _shapes = data?.ShapeTree?.ChildElements.Select(Shape.From).Where(s => s != null).ToList() ?? new List<Shape>();
            // With no title or centered-title placeholder, Title is null in this stub, whereas
            // PowerPoint raises an error when Title is read.
            Title = _shapes.FirstOrDefault(s => s.Type == MsoShapeType.msoPlaceholder
                && (s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderTitle || s.PlaceholderFormat.Type == PpPlaceholderType.ppPlaceholderCenterTitle));
        }

        public MsoTriState HasTitle => Title != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public Shape Title { get; }

        public IEnumerator GetEnumerator()
        {
            return _shapes.GetEnumerator();
        }
    }

    public class Shape
    {
        private Shape(string name, MsoShapeType type, PpPlaceholderType placeholderType, P.TextBody textBody)
        {
            Name = name;
            Type = type;
            // Non-placeholder shapes still get a ppPlaceholderMixed PlaceholderFormat here,
            // whereas PowerPoint raises an error when PlaceholderFormat is read on them.
            PlaceholderFormat = new PlaceholderFormat(placeholderType);
            HasTextFrame = textBody != null ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            // Pictures and groups get an empty TextFrame here, where PowerPoint raises an error on
            // reading a missing TextFrame.
            TextFrame = new TextFrame(textBody);
        }

        public string Name { get; }
        public MsoShapeType Type { get; }
        public PlaceholderFormat PlaceholderFormat { get; }
        public MsoTriState HasTextFrame { get; }
        public TextFrame TextFrame { get; }

        internal static Shape From(DocumentFormat.OpenXml.OpenXmlElement element)
        {
            switch (element)
            {
                case P.Shape shape:
                    var placeholder = shape.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape;
                    return new Shape(shape.NonVisualShapeProperties?.NonVisualDrawingProperties?.Name?.Value,
                        placeholder != null ? MsoShapeType.msoPlaceholder : MsoShapeType.msoAutoShape,
                        PlaceholderKind(placeholder), shape.TextBody);
                case P.Picture picture:
                    return new Shape(picture.NonVisualPictureProperties?.NonVisualDrawingProperties?.Name?.Value,
                        MsoShapeType.msoPicture, PpPlaceholderType.ppPlaceholderMixed, null);
                case P.GroupShape group:
                    return new Shape(group.NonVisualGroupShapeProperties?.NonVisualDrawingProperties?.Name?.Value,
                        MsoShapeType.msoGroup, PpPlaceholderType.ppPlaceholderMixed, null);
                // Graphic frames such as tables and charts, and connectors, are dropped from
                // Shapes here, though PowerPoint lists them.
                default:
                    return null;
            }
        }

        private static PpPlaceholderType PlaceholderKind(P.PlaceholderShape placeholder)
        {
            if (placeholder == null)
            {
                return PpPlaceholderType.ppPlaceholderMixed;
            }
            // A placeholder without a type is an object placeholder.
            if (placeholder.Type == null) return PpPlaceholderType.ppPlaceholderObject;
            var type = placeholder.Type.Value;
            if (type == P.PlaceholderValues.Title) return PpPlaceholderType.ppPlaceholderTitle;
            if (type == P.PlaceholderValues.CenteredTitle) return PpPlaceholderType.ppPlaceholderCenterTitle;
            if (type == P.PlaceholderValues.SubTitle) return PpPlaceholderType.ppPlaceholderSubtitle;
            if (type == P.PlaceholderValues.Body) return PpPlaceholderType.ppPlaceholderBody;
            if (type == P.PlaceholderValues.Object) return PpPlaceholderType.ppPlaceholderObject;
            return PpPlaceholderType.ppPlaceholderMixed;
        }
    }

    public class PlaceholderFormat
    {
        internal PlaceholderFormat(PpPlaceholderType type)
        {
            Type = type;
        }

        public PpPlaceholderType Type { get; }
    }

    public class TextFrame
    {
        internal TextFrame(P.TextBody textBody)
        {
            // Paragraphs are separated by "\r" and line breaks within one are "\v", as PowerPoint gives them.
            var text = textBody == null ? "" : string.Join("\r", textBody.Elements<A.Paragraph>().Select(p =>
                string.Concat(p.ChildElements.Select(e => e is A.Break ? "\v" : string.Concat(e.Descendants<A.Text>().Select(t => t.Text))))));
            TextRange = new TextRange(text);
        }

        public MsoTriState HasText => TextRange.Text.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public TextRange TextRange { get; }
    }

    public class TextRange
    {
        internal TextRange(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
