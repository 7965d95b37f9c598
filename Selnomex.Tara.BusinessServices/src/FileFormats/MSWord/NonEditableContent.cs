using System.Xml;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord
{
    /// <summary>
    /// One piece of content the reviewers may not edit: the taraNonEditable customXml element of
    /// the prepared WordML, as MapGenerator writes it into map "3".
    /// </summary>
    public class NonEditableContent
    {
        public NonEditableContent(XmlElement taraNonEditableElement)
        {
            TaraNonEditableElement = taraNonEditableElement;
        }

        public XmlElement TaraNonEditableElement { get; private set; }
    }
}
