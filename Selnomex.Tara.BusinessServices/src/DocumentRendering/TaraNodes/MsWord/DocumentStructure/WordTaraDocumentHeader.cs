/*
 * Holds the lines of a document-level HTML block. WordTaraNode creates one when it reads a <style>
 * line, and the inherited WordTaraHtml.ProcessLine collects lines until a Tara tag, page break or
 * Word comment start.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraDocumentHeader : WordTaraHtml
    {
        private static readonly XName _fullName = XName.Get("WordTaraDocumentHeader", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get { return _fullName; }
        }

        public WordTaraDocumentHeader() : base(_fullName)
        {
        }

        public WordTaraDocumentHeader(string[] lines) : base(_fullName)
        {
            AddLines(lines);
        }

        protected WordTaraDocumentHeader(XName fullName) : base(fullName)
        {
        }

        /// <summary>
        /// The copy gets its own list of lines, so trimming or adding lines on one node leaves the
        /// other unchanged.
        /// </summary>
        public override object Clone()
        {
            return CloneNode(this, node => node._lines = new List<string>(_lines));
        }
    }
}
