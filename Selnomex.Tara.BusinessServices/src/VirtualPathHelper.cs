/*
 * Turns application-relative virtual paths into absolute paths using ASP.NET's VirtualPathUtility.
 */
using Selnomex.Tara.BSInterface;
using System.Web;

namespace Selnomex.Tara.BusinessServices
{
  public class VirtualPathHelper : IVirtualPathHelper
  {
    public virtual string ToAbsolute(string virtualPath)
    {
      return System.Web.VirtualPathUtility.ToAbsolute(virtualPath);
    }
  }
}
