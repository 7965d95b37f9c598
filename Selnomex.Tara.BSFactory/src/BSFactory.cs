/*
 * Creates a BSManager for an application directory, with no self-host instance, and later shuts it
 * down through its ApplicationShutdown method.
 */
using System.Runtime.Remoting;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices;

namespace Selnomex.Tara.BSFactory
{
    public class BSFactory
    {
        public static BSInterface.BSInterface GetBSManager(string appDir)
        {
            return new BSManager(appDir, false, (ISelfHostInstance)null);
        }

        public static void StopBSManager(BSInterface.BSInterface bsMgr)
        {            
            ((BSManager)bsMgr).ApplicationShutdown();
        }
    }
}
