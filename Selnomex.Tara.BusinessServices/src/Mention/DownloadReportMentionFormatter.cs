/*
 * Download formatter that renders mentions the same way as the HTML report formatter, colouring
 * names from the per-user map passed to the base.
 */
using System.Collections.Generic;
using System.Web;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public class DownloadReportMentionFormatter : HtmlReportMentionFormatter
    {
        public DownloadReportMentionFormatter(IReadOnlyDictionary<int, string> userColorMap) : base(userColorMap)
        {
        }

        public override string Format(SubjectDTO subject, string key)
        {
            // Returns the base markup unchanged, so the output is identical to
            // HtmlReportMentionFormatter for the same colour map.
            return base.Format(subject, key);
        }
    }
}
