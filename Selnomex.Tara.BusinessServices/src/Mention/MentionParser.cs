/*
 * Parses mention placeholders from plain strings, scanning each string as is.
 */
namespace Selnomex.Tara.BusinessServices.Mention
{
    public class MentionParser : GenericMentionParser<string>
    {
    }
}
