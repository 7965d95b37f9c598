/*
 * Builds, from the current HTTP request's application and session, a bundle of the application
 * manager, its business-interface object and the login context; the document uploader passes one
 * to the syscon upload controller.
 */
using BusinessMethods = Selnomex.Tara.BSInterface;
using System.Web;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Main
{
  internal class UserContext
  {
    public AppManager AppMgr { get; set; }
    public BusinessMethods.BSInterface BsMgr { get; set; }
    public BusinessMethods.LoginContext LoginContext { get; set; }

    public static UserContext GetInstance()
    {
      AppManager appMgr = AppManager.GetInstance(HttpContext.Current.Application);

      return new UserContext
               {
                 AppMgr = appMgr,
                 BsMgr = appMgr.BSInterface,
                 LoginContext = SessionUtils.GetLoginContext(HttpContext.Current.Session)
               }; 
    }
  }
}
