using System.Web.Hosting;
using System.Web;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Wraps application-relative path resolution so callers need not depend on HostingEnvironment
    /// directly. This also lets the path be resolved outside a request where the host allows it.
    /// </summary>
    public interface IVirtualPathHelper
    {
        /// <summary>
        /// _contextIndependent is the property in the "HostingEnvironment" class which determincs how you can access virtual path.
        /// Usually virtual path can be accessed upon request timeline.
        /// However, there are some cases which you need to access virtual path upon global event timeline eg. Application_Start,
        /// In these case, the Request and Session objects are unavailable. As a workaround, you can Remove the usage of the Request and
        /// Session objects from a Global Event and try again.
        /// When you cannot remove the Request object, this is another workaround: you can create a fake Request and Session object:
        /// </summary>
        /// <param name="virtualPath"></param>
        /// <returns></returns>
        /// <exception cref="T:System.ArgumentNullException">The common virtual path is null.</exception>
        /// <exception cref="T:System.ArgumentException">The common virtual path is not application relative.
        ///                                             -or-The common virtual path has a trailing slash (for example, "~/dir/").
        ///                                             -or-The common virtual path contains a '?' or '#' character.</exception><exception cref="T:System.InvalidOperationException">This method was called outside the context of a web request.-or-The current host environment object is not set.
        ///                                             -or-The host environment is not configured to perform context-independent router operations.</exception><filterpriority>2</filterpriority>
        string ToAbsolute(string virtualPath);
    }
}
