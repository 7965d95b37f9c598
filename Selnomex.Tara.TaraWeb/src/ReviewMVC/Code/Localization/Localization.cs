/*
 * Pre-renders per-culture JavaScript resource files and resolves which one to serve. Initialize,
 * given the app's resource managers, writes one script for each resource base name and each
 * culture that has its own resource set. It records each pair in a static cache. The path lookup
 * later walks a culture's parent chain and picks the first pair found in that cache.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.Localization
{
    #region Using

    using Common;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Web;
    using TaraWeb.Code;

    #endregion

    public class Localization
    {
        /// <summary>
        /// Holds keys of the form baseName\culture for files already written; each lookup is a
        /// linear scan of the list.
        /// </summary>
        private static List<String> _fileExistsCache = new List<string>();

        public static string JavascriptResourceLocation => _javascriptResourceLocation;
        static string _javascriptResourceLocation;

        static string CreateCacheKey( string baseName , string culture )
        {
            return string.Format( "{0}\\{1}" , baseName , culture );
        }

        public static void AddToCache( string baseName , string culture )
        {
            _fileExistsCache.Add( CreateCacheKey( baseName , culture ) );
        }

        public static bool ExistInCache( string baseName , string culture )
        {
            return _fileExistsCache.Contains( CreateCacheKey( baseName , culture ) );
        }

        /// <summary>
        /// Example: de-AT gives de-AT, de, then the invariant culture's empty name; the invariant
        /// culture itself as input yields the empty name twice.
        /// </summary>
        public static List<string> ListCultureAncestry(CultureInfo culture)
        {
            List<String> ancestry = new List<string>();

            CultureInfo currCulture = culture;
            do
            {
                ancestry.Add(currCulture.Name);
                currCulture = currCulture.Parent;
            } while (currCulture != CultureInfo.InvariantCulture);

            ancestry.Add(CultureInfo.InvariantCulture.Name);

            return ancestry;
        }

        public static string GetGeneratedJavascriptResourcePathForCulture(string path, string jsFileName, CultureInfo cultureInfo)
        {
            string javascriptResourcePath = null;

            List<string> cultureNames = ListCultureAncestry(cultureInfo);
            // Tries the most specific culture first. If none is cached, the path left over is for
            // the last entry, the invariant file with no culture suffix.
            foreach(string name in cultureNames)
            {
                javascriptResourcePath = GetJavascriptResourcePath(path, jsFileName, name);
                // The cache is keyed by the file name passed here, so it must match the resource
                // base name used in Initialize.
                if(ExistInCache(jsFileName,name))
                {
                    break;
                }
            }

            return javascriptResourcePath;
        }

        public static string GetJavascriptResourcePath(string path, string jsFileName, string culture)
        {
            string appendCulture = culture;
            // Example: path ~\dyn\, name Res and culture de give ~\dyn\Res.de.js; an empty culture
            // gives ~\dyn\Res.js.
            if (!string.IsNullOrEmpty(appendCulture))
            {
                appendCulture = "." + appendCulture;
            }

            return string.Format("{0}{1}{2}.js", path, jsFileName, appendCulture);
        }

        public static Dictionary<string, string> ExtractResx(ResourceManager manager, CultureInfo culture)
        {
            Dictionary<string, string> resources = new Dictionary<string, string>();

            // Keys come from the invariant set, so a key found only in a culture-specific file is
            // never exported.
            ResourceSet resourceSet = manager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            foreach (DictionaryEntry entry in resourceSet)
            {
                string resourceKey = entry.Key.ToString();

                // GetObject falls back through parent cultures, so missing translations take the
                // neutral value; non-string resources are dropped.
                object resource = manager.GetObject(resourceKey, culture);
                if (resource is string)
                {
                    resources.Add(resourceKey, resource.ToString());
                }
            }

            return resources;
        }

        public static void Initialize(HttpContext context, AppManager appManager, List<ResourceManager> resourceManagers)
        {
            // Files go under the app's dynamic directory, which must exist before the mapped paths
            // are written.
            _javascriptResourceLocation = string.Format( @"~\{0}\" , appManager.DynamicDirectory );
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);

            foreach (CultureInfo culture in cultures)
            {
                foreach (ResourceManager resourceManager in resourceManagers)
                {
                    // With tryParents false, a culture without its own resources returns null and
                    // gets no file. The cache therefore lists only cultures with real resources,
                    // and the fallback walk covers the rest.
                    ResourceSet resourceSetForCulture = resourceManager.GetResourceSet(culture, true, false);
                    if (resourceSetForCulture != null)
                    {
                        Dictionary<string, string> resources = ExtractResx(resourceManager, culture);
                        var javascriptResource = new JavascriptResourceTemplate(resourceManager.BaseName, resources);

                        string generatedScript = javascriptResource.TransformText();

                        string cultureTag = culture.Name;

                        string physicalJavascriptResourcePath =
                            context.Server.MapPath(GetJavascriptResourcePath(JavascriptResourceLocation, resourceManager.BaseName, cultureTag));

                        // Any existing file at that path is overwritten.
                        File.WriteAllText(physicalJavascriptResourcePath, generatedScript);
                        AddToCache(resourceManager.BaseName, cultureTag);

                    }

                }

            }

        }
    }
}
