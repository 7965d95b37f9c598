/*
 * Declares a disposable reader that supplies paragraph text through an asynchronous call and
 * derives the paragraph id to report for a given match.
 */
using System;
using System.Threading.Tasks;
using Selnomex.Tara.BusinessServices.BusinessObjects;

namespace Selnomex.Tara.BusinessServices.Find
{
    public interface IParagraphTextReader : IDisposable
    {
        Task<ParagraphText> ReadParagraph();
        string GetMatchParagraphId(string paragraphId, MatchInfo matchInfo);
    }
}
