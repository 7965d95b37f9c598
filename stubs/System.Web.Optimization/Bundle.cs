// Stand-in for System.Web.Optimization (Bundle, ScriptBundle, StyleBundle, IBundleTransform,
// BundleContext, BundleResponse): a bundle lists site files by virtual path and builds one
// response by reading them from the site root in Include order and joining them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Web.Optimization
{
    /// <summary>A change applied to the joined content of a bundle before it is served.</summary>
    public interface IBundleTransform
    {
        void Process(BundleContext context, BundleResponse response);
    }

    /// <summary>The file of a bundle: its virtual path and where it lies on disk.</summary>
    public class BundleFile
    {
        public BundleFile(string includedVirtualPath, string physicalPath)
        {
            IncludedVirtualPath = includedVirtualPath;
            PhysicalPath = physicalPath;
        }

        public string IncludedVirtualPath { get; private set; }
        public string PhysicalPath { get; private set; }
    }

    public class BundleContext
    {
        public BundleContext(string bundleVirtualPath, Func<string, string> mapPath)
        {
            BundleVirtualPath = bundleVirtualPath;
            MapPath = mapPath;
        }

        public string BundleVirtualPath { get; private set; }
        public Func<string, string> MapPath { get; private set; }
    }

    public class BundleResponse
    {
        public BundleResponse(string content, IEnumerable<BundleFile> files, string contentType)
        {
            Content = content;
            Files = files.ToList();
            ContentType = contentType;
        }

        public string Content { get; set; }
        public string ContentType { get; set; }
        public IList<BundleFile> Files { get; private set; }
    }

    public class Bundle
    {
        private readonly List<string> _includes = new List<string>();

        public Bundle(string virtualPath, string contentType, string separator)
        {
            Path = virtualPath;
            ContentType = contentType;
            Separator = separator;
            Transforms = new List<IBundleTransform>();
        }

        public string Path { get; private set; }
        public string ContentType { get; private set; }
        internal string Separator { get; private set; }
        public IList<IBundleTransform> Transforms { get; private set; }

        /// <summary>The virtual paths as given, in Include order; a '*' in the file name matches several files.</summary>
        public IEnumerable<string> IncludedPaths { get { return _includes; } }

        public Bundle Include(params string[] virtualPaths)
        {
            _includes.AddRange(virtualPaths);
            return this;
        }

        /// <summary>
        /// The files behind the included paths, in Include order; a wildcard path gives its matches
        /// sorted by name, a file listed twice is taken once, and a missing file is skipped.
        /// </summary>
        public IList<BundleFile> EnumerateFiles(Func<string, string> mapPath)
        {
            var files = new List<BundleFile>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (string include in _includes)
            {
                int slash = include.LastIndexOf('/');
                string dirVirtual = include.Substring(0, slash + 1);
                string pattern = include.Substring(slash + 1);
                if (pattern.IndexOf('*') < 0)
                {
                    string physical = mapPath(include);
                    if (File.Exists(physical) && seen.Add(include))
                    {
                        files.Add(new BundleFile(include, physical));
                    }
                    continue;
                }
                string dirPhysical = mapPath(dirVirtual);
                if (!Directory.Exists(dirPhysical))
                {
                    continue;
                }
                var regex = new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*") + "$", RegexOptions.IgnoreCase);
                foreach (string physical in Directory.GetFiles(dirPhysical).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                {
                    string name = System.IO.Path.GetFileName(physical);
                    if (regex.IsMatch(name) && seen.Add(dirVirtual + name))
                    {
                        files.Add(new BundleFile(dirVirtual + name, physical));
                    }
                }
            }
            return files;
        }

        /// <summary>Reads the files, joins them and runs the transforms in the order they were added.</summary>
        public BundleResponse GenerateBundleResponse(BundleContext context)
        {
            IList<BundleFile> files = EnumerateFiles(context.MapPath);
            var content = new StringBuilder();
            foreach (BundleFile file in files)
            {
                content.Append(File.ReadAllText(file.PhysicalPath));
                content.Append(Separator);
            }
            var response = new BundleResponse(content.ToString(), files, ContentType);
            foreach (IBundleTransform transform in Transforms)
            {
                transform.Process(context, response);
            }
            return response;
        }
    }

    public class ScriptBundle : Bundle
    {
        // The separator ends a script that lacks its closing semicolon before the next file starts.
        public ScriptBundle(string virtualPath) : base(virtualPath, "text/javascript", ";" + Environment.NewLine)
        {
        }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath) : base(virtualPath, "text/css", Environment.NewLine)
        {
        }
    }
}
