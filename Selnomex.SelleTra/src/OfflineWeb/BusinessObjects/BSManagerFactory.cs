/*
 * Supplies the shared BSInterface. A value injected through SetInstance wins. Otherwise each call
 * reads it from the AppManager of the current HTTP application without storing it, and outside a
 * request it throws InvalidOperationException.
 */
using System;
using System.Web;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;

namespace Selnomex.SelleTra.OfflineWeb.BusinessObjects
{
    public class BSManagerFactory
    {
        private static BSInterface _bsMgr;

        public static BSInterface GetInstance()
        {
            if (_bsMgr != null)
            {
                return _bsMgr;
            }

            if (HttpContext.Current == null)
            {
                throw new InvalidOperationException("HttpContext not available");
            }

            var appMgr = AppManager.GetInstance(HttpContext.Current.Application);
            return appMgr.BSInterface;
        }

        public static void SetInstance(BSInterface bsMgr)
        {
            _bsMgr = bsMgr;
        }
    }
}
