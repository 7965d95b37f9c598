/*
 * Resolves the shared business-service interface: an instance given to SetInstance takes
 * precedence, and otherwise the interface held by the application-wide AppManager is returned.
 */
using System;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;
using System.Web;

namespace Selnomex.Tara.TaraWeb.Review.BusinessObjects
{
    public class BSManagerFactory
    {
        private static BSInterface.BSInterface _bsMgr;

        public static BSInterface.BSInterface GetInstance()
        {
            if (_bsMgr != null) 
            {
                return _bsMgr;
            }
            // The AppManager result is not stored in _bsMgr, so each call without an injected
            // instance needs a live request and fails outside one.
            if (HttpContext.Current == null)
            {
                throw new InvalidOperationException("HttpContext not available");
            }
            AppManager manager = AppManager.GetInstance(HttpContext.Current.Application);
            return manager.BSInterface;
        }

        public static void SetInstance(BSInterface.BSInterface bsMgr)
        {
          _bsMgr = bsMgr; 
        }
    }
}
