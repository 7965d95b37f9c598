using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Selnomex.Tara.Shared.FileFormats
{
    /// <summary>
    /// The map of an image list document: one "image" element (imageId, title, width, height) per
    /// image under "document". Each image is a section; paragraph ids name their image as
    /// "S&lt;imageId&gt;;Y&lt;y&gt;;X&lt;x&gt;".
    /// </summary>
    public class ImageListDocumentMap : DocumentMap
    {
        public class ImageDTO
        {
            public string ImageId;
            public string Title;
            public int Width;
            public int Height;
        }

        public ImageDTO[] Images { get; private set; }

        public ImageListDocumentMap(XmlElement el, bool includeAllParagraphs)
        {
            Images = el.SelectNodes("image").Cast<XmlElement>().Select(image => new ImageDTO
            {
                ImageId = image.GetAttribute("imageId"),
                Title = image.GetAttribute("title"),
                Width = int.Parse(image.GetAttribute("width"), CultureInfo.InvariantCulture),
                Height = int.Parse(image.GetAttribute("height"), CultureInfo.InvariantCulture)
            }).ToArray();
        }

        public string GetDocumentPart(string paragraphId)
        {
            return null;
        }

        /// <summary>
        /// The image id of the paragraph's first part, without its "S"; null when no image of the
        /// map has that id.
        /// </summary>
        public string GetSectionId(string paragraphId)
        {
            var sectionId = PageMapUtils.GetSectionPart(paragraphId, 'S');
            return Images.Any(i => i.ImageId == sectionId) ? sectionId : null;
        }

        public bool ParagraphIdIsValid(string paragraphId)
        {
            return GetSectionId(paragraphId) != null;
        }

        public string FirstSectionId
        {
            get { return Images.Length > 0 ? Images[0].ImageId : null; }
        }

        public string[] ListSectionIds()
        {
            return Images.Select(i => i.ImageId).ToArray();
        }
    }
}
