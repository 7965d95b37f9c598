using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    // This interface defines a mechanism that can update an external system when Tara inbox items are changed (insert/delete/pendcomplete) for external users.
    // The new extension architecture (also) loads the class with the currently active transaction so it is
    // up to the connector plugin to decide whether to perform updates within this transaction or in a new transaction.
    // For classic case the class will be loaded without a transaction, so the plugin will have to handle this by creating a new transaction.
    // The important thing we want to ensure is that the inbox notification is only done once even via the new architecture. Thus, it will
    // only be loaded once for any currently active transaction. This gives the functionality known from the BS, VS and CB plugins.
    public interface IExternalInbox
    {
        // this method is used during load time to determine whether n-way integration notifications are needed/desired
        // if you want to implement the notification logic you need to activate the configuration setting at the external source
        // this will result in a performance penalty as the plugin will be loaded several times during document loads
        bool IsNotifyExternalInboxEnabled(string extSource);

        /// <summary>
        /// The caller's transaction is passed in. The plugin decides whether to write within it or
        /// to open its own.
        /// </summary>
        void NotifyExternalInboxChange(LoginContext loginContext, IRdbTransaction trans, string extSource, int reviewId);

        /// <summary>
        /// Has no transaction parameter, so any database work here has to set up its own
        /// transaction.
        /// </summary>
        void HandleExternalInboxChange(LoginContext loginContext, string extSource, int reviewid);
    }
}
