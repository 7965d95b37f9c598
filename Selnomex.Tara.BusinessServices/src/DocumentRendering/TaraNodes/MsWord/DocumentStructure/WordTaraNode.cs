/*
 * Base of the Word document tree built from a line stream of HTML mixed with tara: tags. Each node
 * type's ProcessLine pulls lines from a shared DocumentReader, creates child nodes for the tags it
 * recognises and passes the reader down, so the tree is built in one forward pass. A child returns
 * with reader.CurrentLine on the line that stopped it, and the parent either feeds that line back
 * into ReadLine or drops it by passing null. The Is... helpers classify a line by its prefix
 * alone, and CloneNode gives every subclass a deep copy of its attributes and Tara child nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.Base;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraNode : BaseTaraNode, ICloneable
    {
        private static readonly XName _fullName = XName.Get("WordTaraNode", TaraNamespace.NamespaceName);

        public virtual XName FullName
        {
            get { return _fullName; }
        }

        /// <summary>
        /// The null-conditional yields null when there is no ancestor section or page.
        /// </summary>
        public string ParentSectionId => Ancestors().OfType<WordTaraSection>().FirstOrDefault()?.SectionId;
        public string ParentPageId => Ancestors().OfType<WordTaraPage>().FirstOrDefault()?.PageId;

        public IEnumerable<WordTaraNode> ChildTaraNodes => Elements().OfType<WordTaraNode>();
        public IEnumerable<WordTaraNode> DescendantTaraNodes => Descendants().OfType<WordTaraNode>();

        /// <summary>
        /// Matches class="msocomoff" followed by the rest of its tag up to the closing bracket;
        /// IsWordNativeCommentStartTag uses it.
        /// </summary>
        private static readonly Regex WordNativeCommentRegex = HtmlUtils.GenerateRegex("(class=\"msocomoff\")[^>]*>", true, false, false);

        public WordTaraNode() : base(_fullName)
        {
        }

        protected WordTaraNode(XName fullName) : base(fullName)
        {
        }

        /// <summary>
        /// Document-level pass: the body becomes a WordTaraBody, a &lt;style&gt; line starts a
        /// WordTaraDocumentHeader, and header and image tags are skipped. Any other Tara start tag
        /// throws.
        /// </summary>
        public virtual void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                line = reader.ReadLine(line);

                if (IsTaraStartTag(line))
                {
                    if (IsTaraBodyStartTag(line))
                    {
                        var taraBody = new WordTaraBody();
                        taraBody.ProcessLine(null, reader);
                        Add(taraBody);

                        // The line that ended the body is not fed back, so the closing body tag is
                        // not classified again here.
                        line = null;
                    }
                    else if (IsTaraHeaderTag(line))
                    {
                        line = null;
                    }
                    else if (IsImageTag(line))
                    {
                        line = null;
                    }
                    else
                    {
                        throw new Exception("Unhandled Tara tag.");
                    }
                }
                else if (IsHtmlStyleStartTag(line))
                {
                    var taraHtmlDocumentStatement = new WordTaraDocumentHeader();
                    taraHtmlDocumentStatement.ProcessLine(line, reader);
                    if (taraHtmlDocumentStatement.HasLines)
                        Add(taraHtmlDocumentStatement);

                    // The header stops at the first Tara tag or page break. That line is fed back
                    // so this loop can classify it on the next pass.
                    line = reader.CurrentLine;
                }
                else
                {
                    line = null;
                }
            }
        }

        /// <summary>
        /// Lines starting with &lt;tara:text do not count as Tara tags, so IsHtmlContent treats
        /// them as content and they stay inside HTML runs.
        /// </summary>
        protected bool IsTaraTag(string line)
        {
            return (IsTaraStartTag(line) || IsTaraEndTag(line)) && !IsTaraTextStartTag(line);
        }

        /// <summary>
        /// These prefix tests expect the tag at the very start of the line, so a tag with leading
        /// whitespace counts as HTML content. They also need a non-null line, because StartsWith is
        /// called on it.
        /// </summary>
        protected bool IsTaraStartTag(string line)
        {
            return line.StartsWith("<tara:");
        }

        protected bool IsTaraEndTag(string line)
        {
            return line.StartsWith("</tara:");
        }

        protected bool IsTaraHeaderTag(string line)
        {
            return line.StartsWith("<tara:header");
        }

        protected bool IsTaraBodyStartTag(string line)
        {
            return line.StartsWith("<tara:body");
        }

        protected bool IsTaraBodyEndTag(string line)
        {
            return line.StartsWith("</tara:body");
        }

        protected bool IsTaraTextStartTag(string line)
        {
            return line.StartsWith("<tara:text");
        }

        protected bool IsTaraSectionBreakStartTag(string line)
        {
            return line.StartsWith("<tara:sectionBreak");
        }

        protected bool IsTaraHeaderFooterStartTag(string line)
        {
            return line.StartsWith("<tara:headerFooter");
        }

        protected bool IsTaraHeaderFooterEndTag(string line)
        {
            return line.StartsWith("</tara:headerFooter");
        }

        protected bool IsTaraFootnoteEndnoteStartTag(string line)
        {
            // The trailing space means only tags with attributes after the name match; a bare
            // <tara:footnote> does not. The same holds for IsTaraParaStartTag.
            return line.StartsWith("<tara:footnote ") || line.StartsWith("<tara:endnote ");
        }

        protected bool IsTaraFootnoteEndnoteEndTag(string line)
        {
            return line.StartsWith("</tara:footnote") || line.StartsWith("</tara:endnote");
        }

        protected bool IsTaraParaStartTag(string line)
        {
            return line.StartsWith("<tara:para ");
        }

        protected bool IsTaraParaEndTag(string line)
        {
            return line.StartsWith("</tara:para>");
        }

        protected bool IsTaraParaContentTag(string line)
        {
            return IsTaraParaContentStartTag(line) || IsTaraParaContentEndTag(line);
        }

        protected bool IsTaraParaContentStartTag(string line)
        {
            return line.StartsWith("<tara:paraContent");
        }

        protected bool IsTaraParaContentEndTag(string line)
        {
            return line.StartsWith("</tara:paraContent");
        }

        protected bool IsPageBreakTag(string line)
        {
            // Matches only this exact empty div at the start of the line.
            return line.StartsWith("<div class=\"TaraPageSectionBreak\"></div>");
        }

        protected bool IsImageTag(string line)
        {
            return IsImageStartTag(line) || IsImageEndTag(line);
        }

        protected bool IsImageStartTag(string line)
        {
            return line.StartsWith("<tara:image");
        }

        protected bool IsImageEndTag(string line)
        {
            return line.StartsWith("</tara:image");
        }

        protected bool IsBuggyWordNativeCommentStartTag(string line)
        {
            // Matches a line that closes an earlier div and opens a Word comment on the same line,
            // with both class markers present as literal text.
            return line.StartsWith("</div><div")
                    && line.Contains("class=\"msocomtxt\" language=\"JavaScript\">")
                    && line.Contains("class=\"msocomoff\">")
                ;
        }

        internal bool IsWordNativeCommentStartTag(string line)
        {
            // Unlike the variant above, this one lets other attributes follow the msocomoff class,
            // because it tests with the regex instead of a literal that needs > right after the
            // class.
            return line.StartsWith("<div")
                    && line.Contains("class=\"msocomtxt\" language=\"JavaScript\">")
                    && WordNativeCommentRegex.IsMatch(line)
                ;
        }

        protected bool IsHtmlContent(string line)
        {
            // Examples: "  <p>" is content, "</tara:para>" is not, and "<tara:text>" is.
            return !string.IsNullOrWhiteSpace(line) && !IsTaraTag(line);
        }

        protected bool IsHtmlStyleStartTag(string line)
        {
            return !string.IsNullOrWhiteSpace(line) && line.Trim() == "<style>";
        }

        protected bool IsHtmlStartTag(string tagName, string line)
        {
            // These HTML helpers trim whitespace first and ignore case, unlike the Tara tests.
            // Only a prefix is checked, so tagName "p" also matches "<pre>".
            return IsHtmlContent(line) && line.TrimStart().StartsWith("<" + tagName, StringComparison.OrdinalIgnoreCase);
        }

        protected bool IsHtmlEndTag(string tagName, string line)
        {
            return IsHtmlContent(line) && line.TrimStart().StartsWith("</" + tagName + ">", StringComparison.OrdinalIgnoreCase);
        }

        protected bool IsHtmlEndWith(string tagName, string line)
        {
            return IsHtmlContent(line) && line.TrimEnd().EndsWith("</" + tagName + ">", StringComparison.OrdinalIgnoreCase);
        }

        public virtual object Clone()
        {
            return CloneNode(this);
        }

        /// <summary>
        /// Creates a new T with its parameterless constructor and copies every attribute. Of the
        /// child nodes, only WordTaraNode children are copied, each through its virtual Clone; text
        /// and other XML nodes are not copied. afterClonedAction runs last, for state kept outside
        /// the XML tree such as a list of lines.
        /// </summary>
        protected T CloneNode<T>(T originalNode, Action<T> afterClonedAction = null) where T : WordTaraNode, new()
        {
            var clonedNode = new T();

            // Clone attributes
            foreach (var attribute in originalNode.Attributes())
            {
                clonedNode.Add(new XAttribute(attribute));
            }

            // Clone child nodes
            foreach (var node in originalNode.Nodes())
            {
                if (node is WordTaraNode taraNode)
                {
                    clonedNode.Add(taraNode.Clone());
                }
            }

            afterClonedAction?.Invoke(clonedNode);

            return clonedNode;
        }
    }
}
