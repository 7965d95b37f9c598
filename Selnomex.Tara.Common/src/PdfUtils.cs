/*
 * Takes the text before the first semicolon, strips leading P characters and adds one, e.g. P4;2
 * gives page 5; blank or unparsable ids give 0.
 */
using System;
using System.Security;

namespace Selnomex.Tara.Common
{
    public class PdfUtils
    {
        public static int ParsePageNumberFromParagraphId(string paragraphId)
        {
            if (string.IsNullOrWhiteSpace(paragraphId))
            {
                return 0;
            }

            int pageNumber;
            if (!int.TryParse(paragraphId.Split(';')[0].TrimStart('P'), out pageNumber))
            {
                return 0;
            }

            return pageNumber + 1;
        }
    }
}
