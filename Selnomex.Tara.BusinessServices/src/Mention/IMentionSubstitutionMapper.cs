/*
 * Declares how a read-only string-to-string substitution map is built from placeholder pairs, in
 * the shape IMentionParser returns, and the subjects those pairs refer to.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public interface IMentionSubstitutionMapper
    {
        IReadOnlyDictionary<string, string> GetSubstitutionMap(IEnumerable<KeyValuePair<string, int>> placeholders, IEnumerable<SubjectDTO> subjects);
    }
}
