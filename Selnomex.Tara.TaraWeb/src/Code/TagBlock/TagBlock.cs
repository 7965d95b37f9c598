/*
 * Renders the CSS and script references declared as StyleTag and ScriptTag children of this
 * control at one spot in the page. Render collects the jQuery pair first, then each child's Url in
 * child order. It works out whether tablet mode applies and passes both lists to the application's
 * TagBlockManager, which decides which tags reach the output.
 */
using System.Collections.Generic;
using System.IO;
using log4net;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb;
using System.Reflection;
using System.Web.UI;

namespace Selnomex.Tara.TaraWeb.Code.TagBlock
{
    /// <summary>
    /// Tags are registered with the TagBlock
    /// at every page. These get rendered at a single
    /// position in the resulting page.
    /// The intent is to suppress multiple CSS and script
    /// loads that would otherwise occur. This cuts down on
    /// bandwidth.
    /// </summary>
    public class TagBlock : System.Web.UI.Control
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override void Render(HtmlTextWriter writer)
        {
            AppManager am = AppManager.GetInstance(Page.Application);

            // Without a TagBlockManager the control writes nothing. The child tags are never
            // rendered as controls in any case, because base.Render is not called.
            if (am.TagBlockManager == null)
            {
                return;
            }

            List<string> cssReferences = new List<string>();
            List<string> scriptReferences = new List<string>();

            string scriptsDir = WebUtils.GetPageRelativePath(Page.Request, "/ReviewMVC/Scripts/Libraries");

            // jQuery and jquery-migrate go in first, so every script registered by a child loads
            // after them.
            scriptReferences = getJquery(scriptReferences, scriptsDir);

            foreach (Control c in this.Controls)
            {
                StyleTag styleTag = c as StyleTag;
                if (styleTag != null)
                {
                    cssReferences.Add(styleTag.Url);
                }

                ScriptTag scriptTag = c as ScriptTag;
                if (scriptTag != null)
                {
                    scriptReferences.Add(scriptTag.Url);
                }
            }

            // Output goes to a StringWriter first, so an exception part-way through leaves no
            // partial markup in the page; the error is only logged.
            using (StringWriter tempTarget = new StringWriter())
            {
                try
                {
                    LoginContext lc = SessionUtils.GetLoginContext(Page.Session);
                    bool isTabletModeAllowed;
                    // A logged-in user's context decides tablet mode; a request with no login
                    // context falls back to the root setting.
                    if (lc != null)
                    {
                        isTabletModeAllowed = am.IsTabletModeAllowed(lc);

                    }
                    else
                    {
                        isTabletModeAllowed = am.IsTabletModeAllowedForRoot();
                    }

                    am.TagBlockManager.Render(cssReferences, scriptReferences, tempTarget, Page, isTabletModeAllowed);

                    writer.Write(tempTarget.ToString());
                }
                catch (System.Exception e)
                {
                    log.Error("Error rendering TagBlock", e);
                }
            }
        }

        private List<string> getJquery(List<string> scriptTags, string jsPath)
        {
            scriptTags.Add(jsPath + "/jquery.js");
            scriptTags.Add(jsPath + "/jquery-migrate.js");

            return scriptTags;
        }

    }
}
