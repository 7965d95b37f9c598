namespace Selnomex.Tara.BusinessServices.Mention
{
    /// <summary>
    /// Parsing of mention placeholders: the members are in GenericMentionParser.Parsing.cs.
    /// </summary>
    public partial class GenericMentionParser<T> : IMentionParser<T> where T : class
    {
    }
}
