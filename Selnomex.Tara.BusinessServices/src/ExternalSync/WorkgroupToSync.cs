/*
 * Describes one external workgroup to sync by its ExtRef. WorkgroupId stays null when no stored
 * workgroup is known, and AlreadyInPr reports whether it is set.
 */
namespace Selnomex.Tara.BusinessServices.ExternalSync
{
    class WorkgroupToSync
    {
        internal int? WorkgroupId { get; }

        internal string ExtRef { get; }

        internal bool NeverSendEmail { get; }

        public WorkgroupToSync(string extRef, int? workgroupId, bool neverSendEmail)
        {
            ExtRef = extRef;
            WorkgroupId = workgroupId;
            NeverSendEmail = neverSendEmail;
        }

        public WorkgroupToSync(string extRef, bool neverSendEmail) : this(extRef, null, neverSendEmail) { }

        internal bool AlreadyInPr => WorkgroupId != null;
    }
}
