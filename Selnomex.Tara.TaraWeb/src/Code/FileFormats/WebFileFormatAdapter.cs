using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.MSExcel;
using Selnomex.Tara.Shared.FileFormats.MSWord;

namespace Selnomex.Tara.TaraWeb.Code.FileFormats
{
    /// <summary>
    /// The web side of a file format: how its paragraph ids read on screen, which document map it
    /// has, and which comments, bookmarks and edits the navigator shows in the open section. One
    /// instance per format, from AppManager.GetFileFormatAdapter; a format whose webAdapter class
    /// is configured gets that subclass.
    /// </summary>
    public class WebFileFormatAdapter
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        // "01;R5;C2": sheet 01, row 5, column 2.
        private static readonly Regex ExcelCellId = new Regex(@"^(?<sheet>[^;]+);R(?<row>\d+);C(?<col>\d+)$");
        // "P2;Y100.7;X40": page index 2 (0-based), position 100.7 down, 40 across.
        private static readonly Regex PdfPositionId = new Regex(@"^P(?<page>\d+);Y(?<y>[-\d.]+);X(?<x>[-\d.]+)$");

        protected readonly AppManager _appMgr;
        protected readonly FileFormatDTO _fileFormat;

        public WebFileFormatAdapter(AppManager appMgr, FileFormatDTO fileFormat)
        {
            _appMgr = appMgr;
            _fileFormat = fileFormat;
        }

        public static WebFileFormatAdapter Create(AppManager appMgr, FileFormatDTO fileFormat)
        {
            if (fileFormat != null && !string.IsNullOrEmpty(fileFormat.WebAdapterClass))
            {
                Type type = Type.GetType(fileFormat.WebAdapterClass, true);
                return (WebFileFormatAdapter)Activator.CreateInstance(type, appMgr, fileFormat);
            }
            return new WebFileFormatAdapter(appMgr, fileFormat);
        }

        public FileFormatDTO FileFormatDTO
        {
            get { return _fileFormat; }
        }

        private string FormatName
        {
            get { return _fileFormat == null ? null : _fileFormat.FormatName; }
        }

        private bool IsExcel
        {
            get { return FormatName != null && FormatName.StartsWith("MSExcel", StringComparison.Ordinal); }
        }

        #region paragraph ids

        public string FormatParagraphIdForDisplay(string paragraphId)
        {
            return FormatParagraphIdForDisplay(paragraphId, false);
        }

        /// <summary>
        /// "-1" (no paragraph) shows as "G"; an Excel cell id as "Cell B5"; a PDF position as
        /// "Page 3 (100, 40)" with the page counted from 1; other ids as they are.
        /// </summary>
        public virtual string FormatParagraphIdForDisplay(string paragraphId, bool convertToImageParagraphId)
        {
            if (paragraphId == null)
            {
                return null;
            }
            if (paragraphId == "-1")
            {
                return "G";
            }
            Match cell = ExcelCellId.Match(paragraphId);
            if (IsExcel && cell.Success)
            {
                return "Cell " + ExcelColumnName(int.Parse(cell.Groups["col"].Value)) + cell.Groups["row"].Value;
            }
            Match position = PdfPositionId.Match(paragraphId);
            if (position.Success)
            {
                long page = long.Parse(position.Groups["page"].Value) + 1;
                decimal y = decimal.Parse(position.Groups["y"].Value, CultureInfo.InvariantCulture);
                decimal x = decimal.Parse(position.Groups["x"].Value, CultureInfo.InvariantCulture);
                return string.Format("Page {0} ({1}, {2})", page, (long)y, (long)x);
            }
            return paragraphId;
        }

        /// <summary>The paragraph id as the new interface shows it next to zones and comments.</summary>
        public virtual string FormatParagraphId(string paragraphId)
        {
            return FormatParagraphIdForDisplay(paragraphId, false);
        }

        /// <summary>1 gives "A", 26 "Z", 27 "AA".</summary>
        private static string ExcelColumnName(int column)
        {
            string name = string.Empty;
            while (column > 0)
            {
                int rest = (column - 1) % 26;
                name = (char)('A' + rest) + name;
                column = (column - 1) / 26;
            }
            return name;
        }

        /// <summary>
        /// A proposed change replaces a paragraph's text, so it needs a real paragraph of a format
        /// that can edit its text.
        /// </summary>
        public virtual bool AllowProposedChange(int documentId, string paragraphId)
        {
            return paragraphId != null && paragraphId != "-1" && _fileFormat != null && _fileFormat.SupportsRichTextEditing;
        }

        #endregion

        #region document map

        /// <summary>
        /// The map built from the document's table of contents: Excel sheets, Word sections, PDF
        /// or image pages. Formats without sections have none.
        /// </summary>
        public virtual DocumentMap GetDocumentMap(XmlElement tableOfContents, bool includeAllParagraphs)
        {
            if (tableOfContents == null)
            {
                return null;
            }
            if (IsExcel)
            {
                return new ExcelDocumentMap(tableOfContents, includeAllParagraphs);
            }
            if (_fileFormat != null && _fileFormat.FormatName == FileFormatList.FILE_FORMAT_IMAGE_LIST)
            {
                return new ImageListDocumentMap(tableOfContents, includeAllParagraphs);
            }
            if (_fileFormat != null && _fileFormat.FormatName == FileFormatList.FILE_FORMAT_PDF)
            {
                return new PdfAsImageListDocumentMap(tableOfContents, includeAllParagraphs);
            }
            if (_fileFormat != null && _fileFormat.SupportsDocumentMap)
            {
                return new WordDocumentMap(tableOfContents, includeAllParagraphs);
            }
            return null;
        }

        #endregion

        #region contents

        /// <summary>
        /// Writes the document contents for a viewer plug-in. Formats that need no filtering pass
        /// the contents on unchanged.
        /// </summary>
        public virtual void FilterContents(ViewerPluginContext pluginContext, HttpRequest request, Stream input, Stream output)
        {
            input.CopyTo(output);
        }

        #endregion

        #region navigator

        /// <summary>With a section open, only what lies in that section is shown.</summary>
        private static bool IsInOpenSection(ReviewController review, string paragraphId)
        {
            if (review.SectionId == null || review.DocumentMap == null)
            {
                return true;
            }
            // Items not tied to a paragraph belong to the whole document.
            if (paragraphId == null || paragraphId == "-1")
            {
                return true;
            }
            return review.SectionId == review.DocumentMap.GetSectionId(paragraphId);
        }

        public virtual bool DecideWhetherToDisplayComment(ReviewController review, CommentDTO comment)
        {
            return IsInOpenSection(review, comment.ParagraphId);
        }

        public virtual bool DecideWhetherToDisplayBookmark(ReviewController review, BookmarkDTO bookmark)
        {
            return IsInOpenSection(review, bookmark.ParagraphId);
        }

        public virtual bool DecideWhetherToDisplayEdit(ReviewController review, string startParagraphId)
        {
            return IsInOpenSection(review, startParagraphId);
        }

        /// <summary>The name a section has in the navigator.</summary>
        protected virtual string GetSectionLabel(ReviewController review, string sectionId)
        {
            return FormatParagraphIdForDisplay(sectionId, false);
        }

        /// <summary>
        /// One entry per section, the open one first marked active; under the open section come its
        /// headings where the map knows them.
        /// </summary>
        public virtual void GenerateTOC(ReviewController review, ArrayList controls)
        {
            DocumentMap map = review.DocumentMap;
            if (map == null)
            {
                return;
            }
            foreach (string sectionId in map.ListSectionIds())
            {
                bool active = sectionId == review.SectionId;
                controls.Add(new ReviewNavigatorCtrl.SectionContainer(sectionId, GetSectionLabel(review, sectionId), active, 0));
                WordDocumentMap wordMap = map as WordDocumentMap;
                if (!active || wordMap == null)
                {
                    continue;
                }
                foreach (var section in wordMap.WordDocDTO.Sections.Where(s => s.SectionId == sectionId))
                {
                    foreach (TocEntryDTO entry in section.TocEntries)
                    {
                        controls.Add(new ReviewNavigatorCtrl.HeadingContainer(entry));
                    }
                }
            }
        }

        /// <summary>
        /// Layout mode lists the items under their sections: every section gets its entry, and the
        /// open section's items follow it with the document part they lie in.
        /// </summary>
        private void AddLayoutModeItems(ReviewController review, ArrayList controls, IEnumerable items,
            Func<object, string> paragraphIdOf, Func<object, string, object> containerFor)
        {
            DocumentMap map = review.DocumentMap;
            if (map == null)
            {
                return;
            }
            foreach (string sectionId in map.ListSectionIds())
            {
                bool active = sectionId == review.SectionId;
                controls.Add(new ReviewNavigatorCtrl.SectionContainer(sectionId, GetSectionLabel(review, sectionId), active, 0));
                if (!active)
                {
                    continue;
                }
                foreach (object item in items)
                {
                    string paragraphId = paragraphIdOf(item);
                    if (paragraphId != null && map.GetSectionId(paragraphId) == sectionId)
                    {
                        controls.Add(containerFor(item, map.GetDocumentPart(paragraphId)));
                    }
                }
            }
        }

        public virtual void AddLayoutModeComments(ReviewController review, ArrayList controls)
        {
            AddLayoutModeItems(review, controls, review.GetCommentList(),
                o => ((CommentDTO)o).ParagraphId,
                (o, part) => new ReviewNavigatorCtrl.CommentContainer((CommentDTO)o, part));
        }

        public virtual void AddLayoutModeBookmarks(ReviewController review, ArrayList controls)
        {
            AddLayoutModeItems(review, controls, review.GetBookmarkList(),
                o => ((BookmarkDTO)o).ParagraphId,
                (o, part) => new ReviewNavigatorCtrl.BookmarkContainer((BookmarkDTO)o, part, review.SubjectId));
        }

        public virtual void AddLayoutModeEdits(ReviewController review, ArrayList controls)
        {
            AddLayoutModeItems(review, controls, review.GetEditList(),
                o => ((EditDTO)o).StartParagraphId,
                (o, part) => new ReviewNavigatorCtrl.EditContainer((EditDTO)o, part, review.SubjectId));
        }

        public virtual void AddLayoutModeReviewZones(ReviewController review, ArrayList controls)
        {
            AddLayoutModeItems(review, controls, review.GetOwnerReviewZoneList(),
                o => ((ExtendedEditRoleDTO)o).StartParagraphId,
                (o, part) => new ReviewNavigatorCtrl.ReviewZoneContainer((ExtendedEditRoleDTO)o, part, review.SubjectId));
        }

        #endregion
    }
}
