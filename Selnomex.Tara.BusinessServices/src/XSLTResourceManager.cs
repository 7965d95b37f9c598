/*
 * Looks up localized strings by key from the XSLTResource resource set, passing the calling
 * thread's current culture on every call, so each result follows whatever culture that thread has
 * at that moment.
 */
using System.Resources;
using System.Threading;
using Selnomex.Tara.BusinessServices.App_GlobalResources;

namespace Selnomex.Tara.BusinessServices
{
    public class XSLTResourceManager
    {
        ResourceManager resourceManager;

        public XSLTResourceManager()
        {
            if (this.resourceManager == null)
            {
                resourceManager = XSLTResource.ResourceManager;
            }
        }

        public string GetResource(string key)
        {
            return resourceManager.GetString(key,Thread.CurrentThread.CurrentCulture);
        }
    }
}
