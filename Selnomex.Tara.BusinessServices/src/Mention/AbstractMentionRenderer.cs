/*
 * Base for mention renderers, holding a shared fallback subject used when a mentioned id resolves
 * to no subject.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Mention
{
    public abstract class AbstractMentionRenderer
    {
        protected AbstractMentionRenderer()
        {
        }

        protected static SubjectDTO InvalidSubject { get; } = new SubjectDTO { FullName = "\"Deleted User\"" };
    }
}
