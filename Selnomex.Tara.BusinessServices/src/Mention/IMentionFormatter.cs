/*
 * Declares how one subject is formatted into a mention string for a given key.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public interface IMentionFormatter
    {
        string Format(SubjectDTO subject, string key);
    }
}
