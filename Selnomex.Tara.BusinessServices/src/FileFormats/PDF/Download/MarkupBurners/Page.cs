/*
 * XML-serialisable description of one page: its id, width and height attributes, plus its
 * annotation elements, each read into an Annotation held in Annotations.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.MarkupBurners
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class Page
    {
        [XmlAttribute(AttributeName = "id")]
        public int Id { get; set; }

        [XmlAttribute(AttributeName = "pageWidth")]
        public double Width { get; set; }

        [XmlAttribute(AttributeName = "pageHeight")]
        public double Height { get; set; }

        [XmlElement(ElementName = "annotation")]
        public List<Annotation> Annotations;
    }
}
