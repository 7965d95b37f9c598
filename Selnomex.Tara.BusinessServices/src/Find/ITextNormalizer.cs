/*
 * Declares the text helpers used by search: normalizing keywords and their spacing, normalizing
 * comment texts according to the search parameters, and marking matches in paragraph text, either
 * plainly or by regular expression.
 */
namespace Selnomex.Tara.BusinessServices.Find
{
    public interface ITextNormalizer
    {
        string NormalizeKeywordSpaces(string keyword);

        CommentTexts NormalizeCommentTexts(SearchParams searchParams, CommentTexts originalTexts);

        string HighlightSearchResultForRegex(string keyword, string paragraphText, bool chkCaseSensitive);

        string HighlightSearchResult(bool isContainNonEnglishCharacter, string keyword, string paragraphText, bool chkCaseSensitive);

        /// <summary>
        /// Besides the normalized keyword, sets an out flag telling whether the keyword holds
        /// non-English characters; HighlightSearchResult takes that flag as its first argument.
        /// </summary>
        string NormalizeKeyword(string keyword, bool chkCaseSensitive, bool chkAccentSensitive, out bool isContainNonEnglishCharacter);
    }
}
