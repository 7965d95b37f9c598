namespace Selnomex.Tara.Shared.FileFormats
{
    /// <summary>
    /// Paragraph ids of image and page maps start with the section, e.g. "S02;Y3;X7" or
    /// "P2;Y100.7;X40".
    /// </summary>
    internal static class PageMapUtils
    {
        public static string GetSectionPart(string paragraphId, char prefix)
        {
            if (string.IsNullOrEmpty(paragraphId))
            {
                return null;
            }

            var first = paragraphId.Split(';')[0];
            return first.Length > 1 && first[0] == prefix ? first.Substring(1) : null;
        }
    }
}
