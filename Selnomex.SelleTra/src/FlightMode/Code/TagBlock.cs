/*
 * Renders a block of style and script references through the application's shared TagBlockManager
 * instead of rendering the child tags one by one. Render first gathers the Url of every child
 * StyleTag and ScriptTag, then works out whether tablet mode applies. It decides this from the
 * session's login context when there is one and from the root setting otherwise. Output goes into
 * a StringWriter and is copied to the page only after the manager returns, so a failure logs an
 * error and leaves nothing in the response.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web.UI;

namespace Selnomex.SelleTra.FlightMode.Code
{
    public class TagBlock : Tara.TaraWeb.Code.TagBlock.TagBlock
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override void Render(HtmlTextWriter writer)
        {
            // Child controls that are neither of these tag types add nothing to either list, and
            // Urls keep their order in Controls.
            var scriptTags = new List<string>();
            var styleTags = new List<string>();
            foreach (Control control in Controls)
            {
                // Only this namespace's StyleTag and ScriptTag subclasses match here, so instances
                // of the base tag types are not collected.
                if (control is StyleTag styleTag)
                {
                    styleTags.Add(styleTag.Url);
                }
                if (control is ScriptTag scriptTag)
                {
                    scriptTags.Add(scriptTag.Url);
                }
            }

            using (var sw = new StringWriter())
            {
                try
                {
                    Tara.BSInterface.LoginContext loginContext = Tara.TaraWeb.Code.SessionUtils.GetLoginContext(Page.Session);

                    bool isTabletMode;

                    // With no login context, such as before sign-in, tablet mode comes from the
                    // root-level setting instead of the user's.
                    if (loginContext != null)
                    {
                        isTabletMode = Tara.TaraWeb.Code.AppManager.GetInstance(Page.Application).IsTabletModeAllowed(loginContext);
                    }
                    else
                    {
                        isTabletMode = Tara.TaraWeb.Code.AppManager.GetInstance(Page.Application).IsTabletModeAllowedForRoot();
                    }
                    // Writing into the buffer first keeps half-rendered markup out of the response
                    // if the manager throws.
                    Tara.TaraWeb.Code.AppManager.GetInstance(Page.Application).TagBlockManager.Render(styleTags, scriptTags, sw, Page, isTabletMode);
                    writer.Write(sw.ToString());
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so the page still renders, just
                    // without these style and script references.
                    log.Error("Error rendering TagBlock", ex);
                }
            }
        }
    }
}
