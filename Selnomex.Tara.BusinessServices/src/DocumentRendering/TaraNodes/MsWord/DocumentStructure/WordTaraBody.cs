/*
 * Parses the body region of the tagged line stream into a tree. Section-break tags start a nested
 * WordTaraSection, runs of plain HTML become WordTaraHtml children, and the closing body tag ends
 * the loop. Each child parser reads from the shared DocumentReader and leaves reader.CurrentLine
 * on the line that stopped it. This loop passes that line back into ReadLine on the next pass, so
 * the line is classified again here.
 */
using System;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraBody : WordTaraNode
    {
        private static readonly XName _fullName = XName.Get("WordTaraBody", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get { return _fullName; }
        }

        public WordTaraBody() : base(_fullName)
        {
        }

        protected WordTaraBody(XName fullName) : base(fullName)
        {
        }

        /// <summary>
        /// Any Tara start tag other than a section break throws. A new tag kind that can appear
        /// inside the body therefore needs its own branch here.
        /// </summary>
        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                line = reader.ReadLine(line);

                if (IsTaraStartTag(line))
                {
                    if (IsTaraSectionBreakStartTag(line))
                    {
                        var taraSection = new WordTaraSection(line);
                        taraSection.ProcessLine(null, reader);
                        Add(taraSection);

                        line = reader.CurrentLine;
                    }
                    else
                    {
                        throw new Exception("Unhandled Tara tag.");
                    }
                }
                else if (IsTaraBodyEndTag(line))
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
                    // Reached for blank lines and for Tara end tags other than the body end.
                    // Passing null on the next pass means the line is not handed back to ReadLine.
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
