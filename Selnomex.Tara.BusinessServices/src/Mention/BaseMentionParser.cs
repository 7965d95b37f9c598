/*
 * Shares one compiled regex that matches placeholders such as "@{42}" and captures the digits as
 * id.
 */
using System.Text.RegularExpressions;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public abstract class BaseMentionParser
    {
        protected static readonly Regex MentionPlaceholderRegex = new Regex(@"@{(?<id>[\d]+)}", RegexOptions.Compiled);
    }
}
