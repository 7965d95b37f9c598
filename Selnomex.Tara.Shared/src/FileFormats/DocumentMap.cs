/*
 * Contract that maps paragraph ids to their document part and section, checks ids, and lists
 * section ids.
 */
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.Shared.FileFormats.MSExcel;

namespace Selnomex.Tara.Shared.FileFormats
{
    public interface DocumentMap
    {
        string GetDocumentPart(string paragraphId);
        string GetSectionId(string paragraphId);
        bool ParagraphIdIsValid(string paragraphId);
        string FirstSectionId { get;}
        string[] ListSectionIds();
    }
}
