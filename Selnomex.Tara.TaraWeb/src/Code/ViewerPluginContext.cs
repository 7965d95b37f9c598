using System;
using BSInterface=Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Code 
{
    /// <summary> For server-side integration with embedded viewers (PdfViewer.cs, etc), this allows the plugin
    /// holding a constant session to be reused as they move between review.aspx and reconcile.aspx, for instance. </summary>
    public class ViewerPluginContext 
    {

        public enum PluginMode { REVIEW, RECONCILE, DOCUMENT };

        private int _documentId;
        private int _reviewId;
        private string _contextString;
        public PluginMode _mode;
        private int _version;
        private String _cookies;
        private string _vid;

        BSInterface.LoginContext _loginContext;

        private const string SESS_PLUGIN_CONTEXT = "plugincontext";

        /// <summary> You must call this method in all pages making RPCs to viewers. </summary>
        public static ViewerPluginContext Init(System.Web.HttpContext context, int documentId, int reviewId, string vid) 
        {

            // Locking the session object serializes Init calls within one session, so concurrent
            // requests cannot both create the list or add two contexts for the same vid.
            lock (context.Session) 
            {
                var list = (System.Collections.IList) context.Session[SESS_PLUGIN_CONTEXT];
                if (list == null) 
                {
                    list = new System.Collections.ArrayList();
                    context.Session[SESS_PLUGIN_CONTEXT] = list;
                }

                ViewerPluginContext c = null;
                // A context is matched by vid and reused, so its version and stored cookies carry
                // across pages. The reviewId passed to a new context is replaced again by ReInit.
                foreach (ViewerPluginContext x in list)
                {
                    if (x.Vid == vid) 
                    {
                        c = x;
                        break;
                    }
                }

                if (c == null) 
                {
                    c = new ViewerPluginContext(vid, reviewId, Selnomex.Tara.TaraWeb.Code.SessionUtils.GetLoginContext(context.Session));
                    list.Add(c);
                }

                c.ReInit(context, documentId, reviewId);

                return c;
            }
        }

        /// <summary> Call this method in your JavaScript-side RPC target code.  If this method returns null,
        /// treat it as if the context can no longer accept RPC's (some sort of expired condition). </summary>
        public static ViewerPluginContext Get(System.Web.HttpSessionStateBase sess, string contextId) 
        {
            // Unlike Init, this takes no lock. It returns null when the session has no list or no
            // context has that key.
            System.Collections.IList list = (System.Collections.IList) sess[SESS_PLUGIN_CONTEXT];

            if (list == null) return null;

            foreach (ViewerPluginContext x in list)
            {
                if (x.ContextString == contextId) 
                {
                    return x;
                }
            }

            return null;
        }

        private ViewerPluginContext(string vid, int reviewId, BSInterface.LoginContext loginContext) 
        {
            _vid = vid;
            _reviewId = reviewId;
            _loginContext = loginContext;
        }

        private void ReInit(System.Web.HttpContext context, int documentId, int reviewId) 
        {
            _documentId = documentId;
            _reviewId = reviewId;
            // The lookup key is the document id followed by the vid, e.g. 42 and "a7" give "42a7".
            // Get matches only on this key, so it finds a context only after Init has run for that
            // document.
            _contextString = documentId.ToString() + _vid;

            string newCookies = context.Request.Headers["Cookie"];

            // The version changes only when the Cookie header differs from the stored one. The
            // first call takes it from 0 to 1. With no Cookie header at all, _cookies stays null
            // and every ReInit increments it again.
            if (_cookies == null || !_cookies.Equals(newCookies)) 
            {
                _version++;
                _cookies = newCookies;
            }
        }

        public PluginMode Mode 
        {
            get 
            {
                return _mode;
            }
            set 
            {
                _mode = value;
            }
        }

        public string ContextString 
        {
            get 
            {
                return _contextString;
            }
        }

        public int DocumentId 
        {
            get 
            {
                return _documentId;
            }
        }

        public int ReviewId 
        {
            get 
            {
                return _reviewId;
            }
        }

        public string Vid 
        {
            get 
            {
                return _vid.ToString();
            }
        }

        public string Version 
        {
            get 
            {
                return _version.ToString();
            }
        }

        public string Cookies 
        {
            get 
            {
                return _cookies;
            }
        }

        public BSInterface.LoginContext LoginContext 
        {
            get 
            {
                return _loginContext;
            }
        }
    }
}
