/*
 * Normalizes text for PDF search: keyword spacing is delegated to
 * SharedUtils.NormalizeKeywordSpaces, and everything else comes from the base TextNormalizer.
 */
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.Find
{
    public class PdfTextNormalizer : TextNormalizer
    {
        public PdfTextNormalizer(bool preserveTextStructure)
            : base(preserveTextStructure)
        {
        }

        public override string NormalizeKeywordSpaces(string keyword)
        {
            return SharedUtils.NormalizeKeywordSpaces(keyword);
        }
    }
}
