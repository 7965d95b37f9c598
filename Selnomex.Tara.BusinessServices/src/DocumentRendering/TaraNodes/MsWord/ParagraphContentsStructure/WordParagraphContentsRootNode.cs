/*
 * Collects paragraph content blocks under one root node. ProcessLine reads trimmed lines until the
 * reader is exhausted. Each paragraph-content start tag gets a WordTaraParagraphContent, which
 * reads its own lines from the shared reader up to its end tag. Lines outside such blocks are
 * skipped. PageId is kept as a node attribute, and the parent section and the normal paragraphs
 * are found by walking up and down the node tree.
 */
using System.Linq;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.Base;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.ParagraphContentsStructure
{
    /// <summary>
    /// Holds a collection paragraph contents. Must have a page ID and contain only the content to be shown inside the app.
    /// </summary>
    public class WordParagraphContentsRootNode : WordTaraNode
    {
        private static readonly XName _fullName = XName.Get("WordParagraphContentsRootNode", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get { return _fullName; }
        }

        /// <summary>
        /// Gets the section number or ID.
        /// </summary>
        public string PageId
        {
            get { return GetAttributeValue("PageId"); }
            set { SetAttributeValue(value, "PageId"); }
        }

        public IEnumerable<WordTaraParagraph> NormalParagraphNodes
        {
            get
            {
                // Searches all depths below this node and keeps only the paragraphs whose
                // IsInNormalParagraph is true.
                return Descendants().OfType<WordTaraParagraph>().Where(p => p.IsInNormalParagraph);
            }
        }

        /// <summary>
        /// Gets the parent section.
        /// </summary>
        /// <value>The parent section.</value>
        public WordTaraSection ParentSection
        {
            get { return Ancestors().OfType<WordTaraSection>().FirstOrDefault(); }
        }

        #region Construction

        public WordParagraphContentsRootNode()
            : base(_fullName)
        {
        }

        protected WordParagraphContentsRootNode(XName fullName)
            : base(fullName)
        {
        }

        #endregion


        #region Public Methods
        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                // A null from ReadLine becomes an empty string, so Trim and the tag test never
                // receive null.
                line = (reader.ReadLine(line) ?? string.Empty).Trim();

                if (IsTaraParaContentStartTag(line))
                {
                    WordTaraParagraphContent wordTaraParagraphContent = new WordTaraParagraphContent(line);
                    // The content node has already taken its id from the start tag, so it is
                    // called with null and reads from the shared reader itself.
                    wordTaraParagraphContent.ProcessLine(null, reader);
                    Add(wordTaraParagraphContent);
                }

                // Cleared after every pass, so no line is carried into the next iteration the way
                // WordNativeComment carries one over.
                line = null;
            }
        }

        public override object Clone() => CloneNode(this);
        #endregion
    }
}
