/*
 * Serializable data holder for a section: id, name, table-of-contents entries, cells, and the
 * range and list of paragraph ids.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.Shared.FileFormats.MSExcel
{
    [Serializable]
    public class SectionDTO
    {
        public string SectionId;
        public string SectionName;
        public TocEntryDTO[] TocEntries;
        public CellDTO[] Cells;
        public string MinParagraphId;
        public string MaxParagraphId;
        /// <summary>
        /// Starts as an empty list, while the arrays start null.
        /// </summary>
        public ArrayList ParagraphsId = new ArrayList();
    }
}
