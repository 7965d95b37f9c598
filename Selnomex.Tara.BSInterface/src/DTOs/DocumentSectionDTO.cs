/*
 * One document section with its list of headers and footers, which starts as an empty list rather
 * than null.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface.DTOs
{    
    [Serializable]
    public class DocumentSectionDTO
    {
        public int SectionId;
        public bool IsFirstHFDifferent;
        public List<DocumentHeaderFooterDTO> HeaderFooters = new List<DocumentHeaderFooterDTO>();
    }
}
