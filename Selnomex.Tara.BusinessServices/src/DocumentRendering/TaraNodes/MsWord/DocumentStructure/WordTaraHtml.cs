/*
 * Stores a run of raw HTML lines read from the document stream. ProcessLine adds the caller's line
 * if it is HTML content, then keeps reading lines and adding them. It returns when it meets a page
 * break, a Tara tag or a Word comment start, leaving that line in the reader for the caller to
 * pick up through reader.CurrentLine. Image tags are skipped. Ancestor lookups tell renderers
 * whether the run sits inside a header/footer or in normal content.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraHtml : WordTaraNode
    {
        private static readonly XName _fullName = XName.Get("WordTaraHtml", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get { return _fullName; }
        }

        /// <summary>
        /// Protected so that subclasses and Clone can replace the list. Lines returns this same
        /// instance, so changes made through it change this node.
        /// </summary>
        protected List<string> _lines = new List<string>();
        internal IList<string> Lines
        {
            get { return _lines; }
        }

        public bool HasLines
        {
            get { return _lines.Count > 0; }
        }

        public WordTaraSection ParentSection => Ancestors().OfType<WordTaraSection>().FirstOrDefault();
        public WordTaraPage ParentPage => Ancestors().OfType<WordTaraPage>().FirstOrDefault();

        public bool IsInNormalParagraph => !IsInHeaderFooter;
        public bool IsInHeaderFooter
        {
            get
            {
                var ancestors = Ancestors();
                return ancestors.OfType<WordTaraHeaderFooter>().Any();
            }
        }

        public WordTaraHtml() : base(_fullName)
        {
        }

        public WordTaraHtml(string[] lines) : base(_fullName)
        {
            AddLines(lines);
        }

        protected WordTaraHtml(XName fullName) : base(fullName)
        {
        }

        protected void AddLine(string line)
        {
            _lines.Add(line);
        }

        protected void AddLines(IEnumerable<string> lines)
        {
            _lines.AddRange(lines);
        }

        /// <summary>
        /// Drops null, empty and whitespace-only lines. A node can have HasLines false afterwards.
        /// </summary>
        public void TrimEmptyLines()
        {
            _lines.RemoveAll(string.IsNullOrWhiteSpace);
        }

        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                // On the first pass line is the caller's starting line. On later passes it is the
                // line read at the bottom of the loop, so each content line is added once.
                if (IsHtmlContent(line))
                {
                    AddLine(line);
                }

                line = reader.ReadLine(null);
                if (IsImageTag(line))
                {
                    line = null;
                }
                else if (IsPageBreakTag(line))
                {
                    return;
                }
                else if (IsBuggyWordNativeCommentStartTag(line))
                {
                    // The line both closes the current div and opens a Word comment. This run
                    // takes the closing </div>, and the page parser builds the comment from the
                    // same line without its first six characters, which are that </div>.
                    AddLine("</div>");
                    return;
                }
                else if (IsTaraTag(line) || IsWordNativeCommentStartTag(line))
                {
                    return;
                }
            }

            // Add last line
            if (IsHtmlContent(line))
            {
                AddLine(line);
            }
        }

        /// <summary>
        /// The base version ignores contentsToReplace and returns the stored list as is.
        /// </summary>
        public virtual IEnumerable<string> GetLinesForRendering(string contentsToReplace = null)
        {
            return Lines;
        }

        public override object Clone()
        {
            return CloneNode(this, node => node._lines = new List<string>(_lines));
        }
    }
}
