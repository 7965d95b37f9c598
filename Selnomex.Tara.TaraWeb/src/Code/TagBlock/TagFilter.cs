/*
 * A write-only Stream that holds a page's whole response in memory and rewrites it when closed.
 * Writes only append to a MemoryStream, and Flush does nothing, so nothing reaches the underlying
 * stream until Close. Close copies the buffer line by line and drops script and stylesheet lines
 * found between a start marker line and an end marker line. At the end marker it asks the
 * application's TagBlockManager to write tags for those lines in their place.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI;

namespace Selnomex.Tara.TaraWeb.Code.TagBlock
{
    /// <summary>
    /// Tags are registered with the TagBlock
    /// at every page; this is the default behavior
    /// for any page.
    /// Tags get rendered at  a single position in the  resulting page.
    /// The intent is to suppress multiple CSS and script
    /// loads that would otherwise occur. This cuts down on
    /// bandwidth.
    /// </summary>
    public class TagFilter : Stream
    {
        Stream _underlying;
        MemoryStream _ms;
        Page _owningPage;
        /// <summary>
        /// Set on the first Close so the buffer is rewritten only once.
        /// </summary>
        bool _closed;

        public TagFilter(Stream underlying, Page owningPage)
        {
            _underlying = underlying;
           _ms = new MemoryStream();
            _owningPage = owningPage;
            _closed = false;
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Flush()
        {
        }

        public override void Close()
        {
            bool isTablet;
            Selnomex.Tara.BSInterface.LoginContext lc = SessionUtils.GetLoginContext(_owningPage.Session);
            if (lc != null)
            {
                isTablet = AppManager.GetInstance(_owningPage.Application).IsTabletModeAllowed(lc);

            }
            else
            {
                isTablet = AppManager.GetInstance(_owningPage.Application).IsTabletModeAllowedForRoot();
            }

            if (_closed)
            {
                return;
            }

            base.Close();

            _closed = true;

            _ms.Flush();
            // Rewinding is needed; otherwise the reader would start at the end of the written data
            // and see nothing.
            _ms.Position = 0;

            List<string> cssReferences = new List<string>();
            List<string> scriptReferences = new List<string>();

            // Both patterns capture only double-quoted attribute values; a line without one adds
            // an empty string to the list.
            Regex srcre = new Regex("[Ss][Rr][Cc]\\s*=\\s*\"([^\"]*)\"");
            Regex hrefre = new Regex("[Hh][Rr][Ee][Ff]\\s*=\\s*\"([^\"]*)\"");

            bool renderTheBlock = false;

            using (StreamReader reader = new StreamReader(_ms))
            {
                // Disposing this writer also closes the underlying stream. Lines are read with
                // ReadLine and written with WriteLine, so every line ending becomes
                // Environment.NewLine.
                using (StreamWriter writer = new StreamWriter(_underlying))
                {

                    while (!reader.EndOfStream)
                    {
                        string tLine = reader.ReadLine();

                        // The marker lines themselves are never copied to the output.
                        if (!renderTheBlock && tLine.Contains("71868f15-04e5-41cb-9a16-47d099414f34"))
                        {
                            renderTheBlock = true;
                        }
                        else if (renderTheBlock && tLine.Contains("387017c1-c733-4bbc-9535-56c606d38d97"))
                        {
                            // References collected since the start marker are rendered here and
                            // the lists are cleared, so each marked block gets only its own tags.
                            AppManager.GetInstance(_owningPage.Application).TagBlockManager.Render(cssReferences, scriptReferences, writer, _owningPage, isTablet);

                            cssReferences.Clear();
                            scriptReferences.Clear();

                            renderTheBlock = false;
                        }
                        else if (renderTheBlock && tLine.Contains("<script") && tLine.Contains("src"))
                        {
                            scriptReferences.Add(srcre.Match(tLine).Groups[1].Value);
                        }
                        else if (renderTheBlock && tLine.Contains("<link") && tLine.Contains("\"stylesheet\"") && tLine.Contains("href"))
                        {
                            cssReferences.Add(hrefre.Match(tLine).Groups[1].Value);
                        }
                        else
                        {
                            // Lines outside a block, and lines inside one that hold neither a
                            // script src nor a stylesheet link, pass through unchanged.
                            writer.WriteLine(tLine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Length, Position, Read, Seek and SetLength all throw NotSupportedException, in line with
        /// CanRead and CanSeek returning false.
        /// </summary>
        public override long Length
        {
            get { throw new System.NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new System.NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new System.NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new System.NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _ms.Write(buffer, offset, count);
        }
    }
}
