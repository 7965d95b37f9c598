/*
 * Declares a session type whose only member is a constructor passing both strings unchanged to its
 * base.
 */
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.DocumentumSystemConnector
{
    public class DocumentumExternalSession : StringExternalSession
    {
        public DocumentumExternalSession(string extSource, string dmCtx) : base(extSource, dmCtx) { }
    }
}
