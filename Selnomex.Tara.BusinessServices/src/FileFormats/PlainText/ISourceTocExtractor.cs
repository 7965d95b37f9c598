using System.Collections.Generic;
using System.IO;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.BusinessServices.FileFormats.PlainText
{
    /// <summary>
    /// A place holder interface for a TOC extractor. Used for when there is no entry or
    /// an unknown entry for the source TOC extractor config.
    /// This class is the root class for all TOC extractor adapters.
    /// If there is a need to implement other TOC extractors a separate class should be made for that specific purpose.
    /// </summary>
    internal interface ISourceTocExtractor
    {
        /// <summary>
        /// Must be called before GetAllTocEntries, so the format settings are available.
        /// </summary>
        void Init(BSManager bsMgr, FileFormatDTO fileFormatDto);
        /// <summary>
        /// This method extracts a table of contents from a stream based on the HTMLTOCTags config setting.
        /// </summary>
        List<TocEntryDTO> GetAllTocEntries(IFileLogger flog, Stream inputFile, string fileExtension);
    }
}
