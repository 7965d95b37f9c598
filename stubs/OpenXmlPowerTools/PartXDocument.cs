// Stand-in for the OpenXmlPowerTools extension methods GetXDocument and PutXDocument on OpenXmlPart:
// a part's XML as a LINQ to XML document, kept on the part so every caller edits the same tree, and
// written back into the package on demand.
using System.IO;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;

namespace OpenXmlPowerTools
{
    public static class PartXDocumentExtensions
    {
        /// <summary>
        /// The part's XML. The first call reads it (from the loaded SDK tree when there is one, so
        /// its unsaved changes are seen) and keeps it on the part; later calls return that same
        /// document. An empty part gives a document without a root.
        /// </summary>
        public static XDocument GetXDocument(this OpenXmlPart part)
        {
            var xdoc = part.Annotation<XDocument>();
            if (xdoc != null)
            {
                return xdoc;
            }

            if (part.IsRootElementLoaded && part.RootElement != null)
            {
                xdoc = XDocument.Parse(part.RootElement.OuterXml);
            }
            else
            {
                using (var stream = part.GetStream(FileMode.OpenOrCreate, FileAccess.Read))
                {
                    xdoc = stream.Length == 0 ? new XDocument() : XDocument.Load(stream);
                }
            }
            xdoc.Declaration = new XDeclaration("1.0", "UTF-8", "yes");
            part.AddAnnotation(xdoc);
            return xdoc;
        }

        /// <summary>
        /// Writes the part's document (as returned by <see cref="GetXDocument"/>) back into the part.
        /// A loaded SDK tree of the part is reloaded, so it shows the written XML and does not
        /// overwrite it when the package is saved.
        /// </summary>
        public static void PutXDocument(this OpenXmlPart part)
        {
            var xdoc = part.GetXDocument();
            using (var stream = part.GetStream(FileMode.Create, FileAccess.Write))
            using (var writer = XmlWriter.Create(stream))
            {
                xdoc.Save(writer);
            }

            if (part.IsRootElementLoaded)
            {
                part.RootElement?.Reload();
            }
        }
    }
}
