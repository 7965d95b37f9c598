// Stand-in for System.Web.Optimization (BundleCollection, BundleTable, Scripts, Styles,
// BundleModule): the registered bundles, the tags a page renders for them and the module that
// serves a bundle's joined content at its virtual path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web.Hosting;

// The module is registered when the site starts, so bundles are served without a Web.config entry.
[assembly: System.Web.PreApplicationStartMethod(typeof(System.Web.Optimization.BundleModule), "Start")]

namespace System.Web.Optimization
{
    public class BundleCollection : IEnumerable<Bundle>
    {
        private readonly Dictionary<string, Bundle> _bundles = new Dictionary<string, Bundle>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Adds the bundle; a bundle with the same virtual path is replaced.</summary>
        public void Add(Bundle bundle)
        {
            _bundles[bundle.Path] = bundle;
        }

        public Bundle GetBundleFor(string virtualPath)
        {
            Bundle bundle;
            return _bundles.TryGetValue(virtualPath, out bundle) ? bundle : null;
        }

        public int Count { get { return _bundles.Count; } }

        public IEnumerator<Bundle> GetEnumerator()
        {
            return _bundles.Values.GetEnumerator();
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class BundleTable
    {
        private static readonly BundleCollection _bundles = new BundleCollection();

        public static BundleCollection Bundles { get { return _bundles; } }

        /// <summary>When false, pages reference each file of a bundle on its own.</summary>
        public static bool EnableOptimizations { get; set; }

        /// <summary>Maps a "~/..." path to the disk; the hosting environment's mapping when none is set.</summary>
        public static Func<string, string> MapPathMethod { get; set; }

        internal static string MapPath(string virtualPath)
        {
            if (MapPathMethod != null)
            {
                return MapPathMethod(virtualPath);
            }
            return HostingEnvironment.MapPath(virtualPath);
        }

        internal static BundleContext ContextFor(Bundle bundle)
        {
            return new BundleContext(bundle.Path, MapPath);
        }

        internal static string ToAbsolute(string virtualPath)
        {
            return HostingEnvironment.IsHosted ? VirtualPathUtility.ToAbsolute(virtualPath) : virtualPath.TrimStart('~');
        }

        /// <summary>
        /// The tags for the given paths: with optimizations one tag per bundle, its URL carrying a hash
        /// of the content so a changed file is fetched again; without, one tag per file. A path that
        /// names no bundle gets one tag of its own.
        /// </summary>
        internal static IHtmlString RenderTags(string tagFormat, string[] paths)
        {
            var html = new StringBuilder();
            foreach (string path in paths)
            {
                Bundle bundle = Bundles.GetBundleFor(path);
                if (bundle == null)
                {
                    html.AppendFormat(tagFormat, HttpUtility.HtmlAttributeEncode(ToAbsolute(path))).AppendLine();
                }
                else if (EnableOptimizations)
                {
                    BundleResponse response = bundle.GenerateBundleResponse(ContextFor(bundle));
                    html.AppendFormat(tagFormat, HttpUtility.HtmlAttributeEncode(ToAbsolute(bundle.Path) + "?v=" + Hash(response.Content))).AppendLine();
                }
                else
                {
                    foreach (BundleFile file in bundle.EnumerateFiles(MapPath))
                    {
                        html.AppendFormat(tagFormat, HttpUtility.HtmlAttributeEncode(ToAbsolute(file.IncludedVirtualPath))).AppendLine();
                    }
                }
            }
            return new HtmlString(html.ToString());
        }

        private static string Hash(string content)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(content));
                return HttpServerUtility.UrlTokenEncode(hash);
            }
        }
    }

    public static class Scripts
    {
        public static IHtmlString Render(params string[] paths)
        {
            return BundleTable.RenderTags("<script src=\"{0}\"></script>", paths);
        }
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths)
        {
            return BundleTable.RenderTags("<link href=\"{0}\" rel=\"stylesheet\"/>", paths);
        }
    }

    /// <summary>Serves a request whose path names a registered bundle with the bundle's joined content.</summary>
    public class BundleModule : IHttpModule
    {
        public static void Start()
        {
            HttpApplication.RegisterModule(typeof(BundleModule));
        }

        public void Init(HttpApplication application)
        {
            application.PostResolveRequestCache += (sender, e) =>
            {
                HttpContext context = ((HttpApplication)sender).Context;
                string appRelative = VirtualPathUtility.ToAppRelative(context.Request.Path);
                Bundle bundle = BundleTable.Bundles.GetBundleFor(appRelative);
                if (bundle == null)
                {
                    return;
                }
                BundleResponse response = bundle.GenerateBundleResponse(BundleTable.ContextFor(bundle));
                context.Response.ContentType = response.ContentType;
                context.Response.Write(response.Content);
                ((HttpApplication)sender).CompleteRequest();
            };
        }

        public void Dispose()
        {
        }
    }
}
