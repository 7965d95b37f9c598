/*
 * Turns lists of style or script URLs into HTML link and script tags, expanding each URL into
 * whichever brand, tablet, custom and culture-specific variants exist on disk. Pages reach one
 * instance per application through AppManager, so its file-existence cache and its set of written
 * mash files are guarded by locks. Render handles styles before scripts. When mashing is on and
 * more than one file matches, MashUp joins the files into a single generated file whose URL
 * replaces them all.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Selnomex.Tara.Common;
using System;

namespace Selnomex.Tara.TaraWeb.Code.TagBlock
{
    public class TagBlockManager
    {
        /// <summary>
        /// One candidate file: its client URL parts, plus the lowercased server path used both for
        /// the existence check and for reading.
        /// </summary>
        private class TagInfo
        {
            public string ClientRelativeDir;
            public string ServerAbsolutePath;
            public string FileName;
            public string FileExtension;
        }
        
        /// <summary>
        /// Names, without folder or extension, of mash files this instance has written; each name
        /// is written at most once.
        /// </summary>
        private HashSet<string> _mashFiles;
        /// <summary>
        /// Cache of File.Exists results keyed by lowercased server path. Entries are never
        /// refreshed, so a file added or removed later keeps its first answer.
        /// </summary>
        private Dictionary<string, bool> _allFiles;
        private bool _mash;


        /// <summary>
        /// Folder for mash files; it is prefixed with "/" and resolved through
        /// WebUtils.GetPageRelativePath.
        /// </summary>
        private string _destinationDir;

        public TagBlockManager(string destinationDir, bool mash)
        {
            _mashFiles = new HashSet<string>();
            _allFiles = new Dictionary<string, bool>();
            _mash = mash;
            _destinationDir = destinationDir;
        }

        public void Render(List<string> styleTags, List<string> scriptTags, TextWriter writer, System.Web.UI.Page owningPage ,bool isTabletModeAllowed)
        {
            List<string> cultures = Utils.ListCultureAncestry();

            RenderTags(writer, styleTags, owningPage, cultures, "<link rel=\"stylesheet\" href=\"{0}\" />", isTabletModeAllowed);
            RenderTags(writer, scriptTags, owningPage, cultures, "<script language=\"javascript\" type=\"text/javascript\" src=\"{0}\"></script>", isTabletModeAllowed);
        } 

        private void RenderTags(TextWriter writer, List<string> pageTags, System.Web.UI.Page owningPage, List<string> cultures, string stringFormat, bool isTabletModeAllowed)
        {

            if (pageTags.Count == 0)
            {
                return;
            }

            List<TagInfo> existingFiles = new List<TagInfo>();

            // Candidates for one URL are tried in folder order: base folder, the brand folder for
            // a new-wizard TaraPage, /tablet when allowed, then /custom. Within each folder every
            // culture in the ancestry list is tried and every match is kept, so one URL can yield
            // several tags.
            foreach (string file in pageTags)
            {
                List<string> subDirs = new List<string>();
                subDirs.Add("");

                TaraPage taraPage = owningPage as TaraPage;
                if (taraPage?.IsNewWizard() == true)
                    subDirs.Add("/" + taraPage.NewWizardBrand);
                if (isTabletModeAllowed)
                    subDirs.Add("/tablet");
                subDirs.Add("/custom");

                foreach (string subdir in subDirs)
                {
                    foreach (string culture in cultures)
                    {
                        // An empty culture means the plain file name; any other culture goes
                        // before the extension. Example: with cultures "" and "de",
                        // "/app/styles/tara.css" on a review page gives /app/styles/tara.css and
                        // /app/styles/tara.de.css, then the same two under /app/styles/tablet and
                        // /app/styles/custom.
                        string subculture = culture == "" ? "" : "." + culture;

                        string resolvedFilename = ResolveTilde(file, owningPage);
                        string adjustedResolvedFilename = AdjustForGrooveStyles(resolvedFilename, owningPage);

                        TagInfo ti = new TagInfo();

                        // Path.GetDirectoryName returns backslashes, so they are turned back into
                        // URL slashes before the subfolder is appended.
                        ti.ClientRelativeDir = Path.GetDirectoryName(adjustedResolvedFilename).Replace("\\", "/") + subdir;
                        ti.FileName = Path.GetFileNameWithoutExtension(adjustedResolvedFilename) + subculture;
                        ti.FileExtension = Path.GetExtension(adjustedResolvedFilename);
                        // Lowercasing the server path makes the cache and the mash hash ignore how
                        // a URL was cased.
                        ti.ServerAbsolutePath =
                            owningPage.Server.MapPath(ti.ClientRelativeDir + "/" + ti.FileName + ti.FileExtension).ToLower(CultureInfo.InvariantCulture);

                        if (FileExists(ti.ServerAbsolutePath))
                        {
                            existingFiles.Add(ti);
                        }
                    }

                }
            }

            // no files to render:
            if (existingFiles.Count == 0)
            {
                return;
            }

            // most common case
            if (existingFiles.Count == 1 || !_mash)
            {
                // With a single match, or with mashing off, one tag is written per file in
                // candidate order.
                foreach (TagInfo fi in existingFiles)
                {
                    writer.WriteLine(string.Format(stringFormat, fi.ClientRelativeDir + "/" + fi.FileName + fi.FileExtension));
                }
            }
            else
            {
                writer.WriteLine(string.Format(stringFormat, MashUp(owningPage.Server, owningPage.Request, existingFiles)));
            }
        }

        /// <summary>
        /// Outside the review and reports areas, tara.css and frame.css are swapped for their
        /// groove variants. The name is lowercased first so the match ignores case, which also
        /// lowercases the returned URL; review and reports paths keep their original case.
        /// </summary>
        private string AdjustForGrooveStyles(string filename, System.Web.UI.Page owningPage)
        {
            string appRelativePath = owningPage.AppRelativeVirtualPath.ToLowerInvariant();
            if ((appRelativePath.Contains("/review/")) || (appRelativePath.Contains("/reports/")))
            {
                return filename;
            }

            return filename.ToLowerInvariant().
                                                 Replace("/styles/tara.css", "/styles/tara.groove.css").
                                                 Replace("/styles/frame.css", "/styles/frame.groove.css");
        }

        /// <summary>
        /// Only URLs that contain a tilde go through Page.ResolveUrl; all others are used as given.
        /// </summary>
        private string ResolveTilde(string filename, System.Web.UI.Page owningPage)
        {
            return (filename.Contains("~") ? owningPage.ResolveUrl(filename) : filename);
        }

        /// <summary>
        /// The mash name is AUTO_ plus an MD5 of the ordered server paths. The same files in the
        /// same order always map to the same file, while a different order gives another file. The
        /// extension comes from the first file only.
        /// </summary>
        private string MashUp(HttpServerUtility server, HttpRequest request, List<TagInfo> tags)
        {
            string mashedFilename = "AUTO_" + Utils.MD5HashString(string.Join("\r\n", tags.ConvertAll<string>(ti => ti.ServerAbsolutePath).ToArray()));
            string mashFile = WebUtils.GetPageRelativePath(request, "/" + _destinationDir) + "/" + mashedFilename + tags[0].FileExtension;

            Log("MashUp: mash file = " + mashFile);

            // The lock makes concurrent requests for the same set wait until one has written the
            // file. FileMode.Create overwrites any file of that name already on disk.
            lock (_mashFiles)
            {
                if (!_mashFiles.Contains(mashedFilename))
                {
                    Log("  creating it now");
                    using (Stream target = new FileStream(server.MapPath(mashFile), FileMode.Create, FileAccess.Write))
                    {

                        using (StreamWriter writer = new StreamWriter(target))
                        {
                            // write a header and a list of files that came in
                            foreach (TagInfo fi in tags)
                            {
                                writer.WriteLine("/* " + fi.FileName + fi.FileExtension + " */");
                            }
                            writer.WriteLine("");

                            // now write the individual flies
                            foreach (TagInfo fi in tags)
                            {
                                writer.WriteLine("/* ---- " + fi.ServerAbsolutePath + " ---- */");

                                using (Stream source = new FileStream(fi.ServerAbsolutePath, FileMode.Open, FileAccess.Read))
                                {
                                    using (StreamReader reader = new StreamReader(source))
                                    {
                                        while (!reader.EndOfStream)
                                        {
                                            string line = reader.ReadLine();

                                            // Only in CSS files are url(...) values starting with
                                            // ./ or ../ made absolute. The file's client folder is
                                            // inserted before the first dot of the match, because
                                            // the mash file sits in a different folder from the
                                            // source.
                                            if (fi.FileExtension.ToLower(CultureInfo.InvariantCulture).Equals(".css") &&
                                                Regex.IsMatch(line, /*example url('../images/icons/browser/foo.png')"*/ "url\\s?\\(['\"]?\\.\\.?\\/[^)]*\\)"))
                                            {
                                                foreach (Match match in
                                                    Regex.Matches(line, "url\\s?\\(['\"]?\\.\\.?\\/[^)]*\\)"))
                                                {
                                                    string url = match.Value;
                                                    
                                                    // E.g. url('../img/a.png') from "/app/styles"
                                                    // becomes url('/app/styles/../img/a.png').
                                                    string fixedUrl = url.Insert(url.IndexOf('.'),
                                                                                 string.Format("{0}/", fi.ClientRelativeDir));

                                                    line = line.Replace(url, fixedUrl);
                                                }
                                            }

                                            writer.WriteLine(line);
                                        }
                                    }
                                }

                                writer.WriteLine("");
                            }

                        }
                    }

                    // The name is recorded only after the file is fully written; if writing
                    // throws, a later request tries again.
                    _mashFiles.Add(mashedFilename);
                }
            }

            return mashFile;
        }

        private bool FileExists(string s)
        {
            // All requests share one manager, and Dictionary does not support concurrent writers,
            // hence the lock.
            lock (_allFiles)
            {
                if (!_allFiles.ContainsKey(s))
                {
                    Log("file was not in the cache");
                    _allFiles[s] = System.IO.File.Exists(s);
                }
                Log("FileExists: " + s + " ==> " + _allFiles[s].ToString());
                return _allFiles[s];
            }
        }

        private static void Log(string s)
        {
        }

    }
}
