/*
 * Renders a block of script and stylesheet references. It collects the URLs of its child tags and
 * hands them, with a tablet-mode flag, to the application's TagBlockManager. Tablet mode is
 * checked for the logged-in user, or for the root when the session holds no login.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.IO;
using log4net;
using System.Reflection;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;
namespace Selnomex.SelleTra.OfflineWeb.Code
{
    public class TagBlock : Selnomex.Tara.TaraWeb.Code.TagBlock.TagBlock
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        protected override void Render(HtmlTextWriter writer)
        {

            List<string> scripts = new List<string>();
            List<string> styles = new List<string>();
            // Only direct children are scanned, and only the local StyleTag and ScriptTag types
            // match; URL order follows control order.
            foreach (Control ctrl in Controls)
            {
                StyleTag styleTag = ctrl as StyleTag;
                if (styleTag != null)
                    styles.Add(styleTag.Url);
                ScriptTag scriptTag = ctrl as ScriptTag;
                if (scriptTag != null)
                    scripts.Add(scriptTag.Url);
            }
            // Output goes to a buffer first, so a failure part way leaves nothing written; the
            // error is logged and the block renders empty.
            using (StringWriter sw = new StringWriter())
            {
                try
                {
                    LoginContext loginContext = SessionUtils.GetLoginContext(Page.Session);
                    bool isTabletModeAllowed;
                    if (loginContext != null)
                        isTabletModeAllowed = AppManager.GetInstance(Page.Application).IsTabletModeAllowed(loginContext);
                    else
                        isTabletModeAllowed = AppManager.GetInstance(Page.Application).IsTabletModeAllowedForRoot();
                    AppManager.GetInstance(Page.Application).TagBlockManager.Render(styles, scripts, sw, Page, isTabletModeAllowed);
                    writer.Write(sw.ToString());
                }
                catch (Exception e)
                {
                    log.Error("Error rendering TagBlock", e);
                }
            }
        }
    }
}
