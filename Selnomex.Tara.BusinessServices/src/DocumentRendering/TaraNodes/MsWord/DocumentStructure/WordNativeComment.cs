/*
 * Builds the content of one native Word comment from the lines of a document reader. ProcessLine
 * reads on until it meets a line that starts another structure, or until the stream ends. A
 * paragraph start tag gets a WordTaraParagraph child, and HTML content gets a WordTaraHtml child.
 * Each child keeps reading from the same reader, and the loop then resumes from reader.CurrentLine
 * so the line that stopped the child is checked here.
 */
using System.Linq;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.Base;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordNativeComment : WordTaraNode
    {


        #region Constants
        private static readonly XName _fullName = XName.Get("WordNativeComment", TaraNamespace.NamespaceName);
        #endregion

        public override XName FullName
        {
            get { return _fullName; }
        }

        public WordTaraSection ParentSection
        {
            get { return Ancestors().OfType<WordTaraSection>().FirstOrDefault(); }
        }

        public WordTaraPage ParentPage
        {
            get { return Ancestors().OfType<WordTaraPage>().FirstOrDefault(); }
        }

        #region Construction

        public WordNativeComment()
            : base(_fullName)
        {
        }

        protected WordNativeComment(XName fullName)
            : base(fullName)
        {
        }
        #endregion

        #region Public Methods
        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                line = reader.ReadLine(line);

                // The paragraph node is given its start tag in the constructor, so it is called
                // with null and reads its own lines from the shared reader.
                if (IsTaraParaStartTag(line))
                {
                    WordTaraParagraph wordTaraParagraph = new WordTaraParagraph(line);
                    wordTaraParagraph.ProcessLine(null, reader);
                    Add(wordTaraParagraph);
                    line = reader.CurrentLine;
                }
                else if (IsTaraFootnoteEndnoteStartTag(line) || IsBuggyWordNativeCommentStartTag(line) || IsWordNativeCommentStartTag(line) || IsTaraBodyEndTag(line) || IsPageBreakTag(line))
                {
                    // Any of these tags ends the comment; the loop exits and the tag line is not
                    // consumed into a child.
                    break;
                }
                else if (IsHtmlContent(line))
                {
                    WordTaraHtml textNode = new WordTaraHtml();
                    textNode.ProcessLine(line, reader);
                    // HTML nodes that collected no lines are dropped rather than added as empty
                    // children.
                    if (textNode.HasLines)
                    {
                        Add(textNode);
                    }
                    line = reader.CurrentLine;
                }
                else
                {
                    // An unrecognised line is discarded by clearing the pending line before the
                    // next ReadLine call.
                    line = null;
                }
            }
        }
        public override object Clone() => CloneNode(this);
        #endregion
    }

}
