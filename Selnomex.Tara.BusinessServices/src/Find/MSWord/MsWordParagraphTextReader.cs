/*
 * Reads a document's stored map XML one paragraph text at a time for searching. The constructor
 * opens the file of type "map", id "1", at the document's modification count and wraps it in an
 * async XmlReader. Each ReadParagraph call resumes that reader where the last call stopped, so
 * calls must be sequential and must come before Dispose. ReadParagraph returns null once the XML
 * is used up.
 */
using System.Threading.Tasks;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileStorage;

namespace Selnomex.Tara.BusinessServices.Find.MSWord
{
    public class MsWordParagraphTextReader : IParagraphTextReader
    {
        /// <summary>
        /// XmlReader's async methods throw unless Async is set on its settings.
        /// </summary>
        private static readonly XmlReaderSettings AsyncXmlReaderSettings = new XmlReaderSettings
        {
            Async = true
        };

        private System.IO.Stream _mapFileStream;
        private XmlReader _xmlReader;

        public MsWordParagraphTextReader(IFileStore fileStore, DocumentDTO documentDto)
        {
            _mapFileStream = fileStore.GetFileAsync(
                documentDto.ObjectId, "map", "1", documentDto.ModificationCount);
            _xmlReader = XmlReader.Create(_mapFileStream, AsyncXmlReaderSettings);
        }

        public async Task<ParagraphText> ReadParagraph()
        {
            var currentParagraphId = string.Empty;
            // These flags and the paragraph id are locals, so each call starts them afresh, and
            // they reflect only the elements read during that call.
            var isContainPicture = false;
            var isHeaderFooter = false;
            while (await _xmlReader.ReadAsync())
            {
                if (_xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (_xmlReader.Name)
                    {
                        case "headerFooter":
                            isHeaderFooter = true;
                            break;
                        case "paragraph":
                            currentParagraphId = _xmlReader.GetAttribute("paragraphId");
                            break;
                        case "picture":
                            // An empty picture element produces no end element, so only a
                            // non-empty one sets the flag, and its end element clears it again.
                            // Text inside a picture is skipped.
                            isContainPicture = !_xmlReader.IsEmptyElement;
                            break;
                        case "text":
                            if (isContainPicture)
                            {
                                break;
                            }
                            // Reading the element content also moves past its end element, so the
                            // next call continues after this text.
                            return new ParagraphText
                            {
                                Id = currentParagraphId,
                                Text = await _xmlReader.ReadElementContentAsStringAsync(),
                                IsHeaderFooter = isHeaderFooter
                            };
                    }
                }
                else if (_xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    if (_xmlReader.Name.Equals("picture"))
                    {
                        isContainPicture = false;
                    }

                    if (_xmlReader.Name.Equals("headerFooter"))
                    {
                        isHeaderFooter = false;
                    }
                }
            }

            return null;
        }

        public string GetMatchParagraphId(string paragraphId, MatchInfo matchInfo)
        {
            // Map paragraph ids serve as match ids unchanged, and matchInfo is not used.
            return paragraphId;
        }

        public void Dispose()
        {
            // The reader settings leave CloseInput at its default of false, so the stream needs
            // its own Dispose. Nulling both fields makes a repeated call do nothing.
            _xmlReader?.Dispose();
            _xmlReader = null;
            _mapFileStream?.Dispose();
            _mapFileStream = null;
        }
    }
}
