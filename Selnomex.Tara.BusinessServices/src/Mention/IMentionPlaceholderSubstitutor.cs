/*
 * Declares replacing the mention placeholders in a text and returning the resulting text.
 */
namespace Selnomex.Tara.BusinessServices.Mention
{
    public interface IMentionPlaceholderSubstitutor
    {
        string SubstitutePlaceholders(string text);
    }
}
