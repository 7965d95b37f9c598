// Stand-in for BundleTransformer.Core (Transformers.StyleTransformer): the style bundle's content
// is rebuilt from its files with each relative url(...) rewritten to the site path of the file it
// came from, since the joined sheet is served from the bundle's own path.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using System.Web.Optimization;

namespace BundleTransformer.Core.Transformers
{
    public class StyleTransformer : IBundleTransform
    {
        private static readonly Regex UrlPattern = new Regex(@"url\(\s*(['""]?)(?<url>[^'""\)]+)\1\s*\)", RegexOptions.IgnoreCase);

        /// <summary>
        /// No translators, postprocessors or minifier run here, unlike the BundleTransformer.Core
        /// class, which applies those named in its configuration; this stub only joins the files
        /// and rewrites their url(...) references.
        /// </summary>
        public void Process(BundleContext context, BundleResponse response)
        {
            var content = new StringBuilder();
            foreach (BundleFile file in response.Files)
            {
                string fileVirtual = file.IncludedVirtualPath.TrimStart('~');
                string fileDir = fileVirtual.Substring(0, fileVirtual.LastIndexOf('/') + 1);
                content.AppendLine(UrlPattern.Replace(File.ReadAllText(file.PhysicalPath), m => Rewrite(m, fileDir)));
            }
            response.Content = content.ToString();
            response.ContentType = "text/css";
        }

        private static string Rewrite(Match match, string fileDir)
        {
            string url = match.Groups["url"].Value.Trim();
            if (url.StartsWith("/") || url.StartsWith("data:", StringComparison.OrdinalIgnoreCase) || url.Contains("://") || url.StartsWith("#"))
            {
                return match.Value;
            }
            var segments = new System.Collections.Generic.List<string>(fileDir.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            foreach (string part in url.Split('/'))
            {
                if (part == "..")
                {
                    if (segments.Count > 0) segments.RemoveAt(segments.Count - 1);
                }
                else if (part != "." && part.Length > 0)
                {
                    segments.Add(part);
                }
            }
            string siteRelative = "~/" + string.Join("/", segments);
            string absolute = HostingEnvironment.IsHosted ? VirtualPathUtility.ToAbsolute(siteRelative) : siteRelative.Substring(1);
            return "url(\"" + absolute + "\")";
        }
    }
}
