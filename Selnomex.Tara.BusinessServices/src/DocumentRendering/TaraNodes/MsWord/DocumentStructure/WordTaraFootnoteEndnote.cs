/*
 * Gathers the paragraphs and HTML runs of a footnote or endnote into one node. The page parser
 * creates it once it reads an opening footnote or endnote tag. ProcessLine then reads from the
 * shared reader until a closing footnote or endnote tag, the body end or a page break. Paragraph
 * and HTML children stop on some line and leave it in reader.CurrentLine, which is fed into the
 * next ReadLine call so this loop can classify it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraFootnoteEndnote : WordTaraNode
    {
        private static readonly XName _fullName = XName.Get("WordTaraFootnoteEndnote", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get { return _fullName; }
        }

        /// <summary>
        /// Both lookups return null when the node has not been placed under a section or page.
        /// </summary>
        public WordTaraSection ParentSection => Ancestors().OfType<WordTaraSection>().FirstOrDefault();
        public WordTaraPage ParentPage => Ancestors().OfType<WordTaraPage>().FirstOrDefault();

        public IEnumerable<WordTaraParagraph> ParagraphNodes => Descendants().OfType<WordTaraParagraph>();

        public WordTaraFootnoteEndnote() : base(_fullName)
        {
        }

        protected WordTaraFootnoteEndnote(XName fullName) : base(fullName)
        {
        }

        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                line = reader.ReadLine(line);

                if (IsTaraParaStartTag(line))
                {
                    var taraPara = new WordTaraParagraph(line);
                    taraPara.ProcessLine(null, reader);
                    Add(taraPara);

                    line = reader.CurrentLine;
                }
                else if (IsTaraFootnoteEndnoteEndTag(line) || IsTaraBodyEndTag(line) || IsPageBreakTag(line))
                {
                    break;
                }
                else if (IsHtmlContent(line))
                {
                    var taraHtml = new WordTaraHtml();
                    taraHtml.ProcessLine(line, reader);
                    if (taraHtml.HasLines)
                        Add(taraHtml);

                    line = reader.CurrentLine;
                }
                else
                {
                    // Blank lines and Tara tags other than a paragraph start or the listed end
                    // tags are dropped here, including tags that open other elements.
                    line = null;
                }
            }
        }

        public override object Clone()
        {
            return CloneNode(this);
        }
    }
}
