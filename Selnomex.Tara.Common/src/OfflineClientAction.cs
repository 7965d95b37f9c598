using System;

namespace Selnomex.Tara.Common
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets BrowserFinished be called across an AppDomain or
    /// remoting boundary. The state lives in static fields, so all instances share it within this
    /// domain.
    /// </summary>
    public class OfflineClientAction : MarshalByRefObject
    {
        protected static bool _isBrowserFinished = false;
        protected static bool _closeBrowser = true;

        public static bool IsBrowserFinished
        {
            get { return _isBrowserFinished; }
            set { _isBrowserFinished = value; }
        }

        public static bool CloseBrowser
        {
            get { return _closeBrowser; }
            set { _closeBrowser = value; }
        }

        /// <summary>
        /// Called by the TARA Browser when it is finished and is no longer in control
        /// over the Authors Client.
        /// </summary>
        /// <param name="closeBrowser">flag that indicates whether the Authors Client should be
        /// closed or not when returning modal operation to it.</param>
        public void BrowserFinished(bool closeBrowser)
        {
            // The flag is set before the close choice is stored. These are two separate writes
            // with no lock.
            _isBrowserFinished = true;
            _closeBrowser = closeBrowser;
        }
    }
}
