/*
 * Turns plain source text and a list of highlighted occurrences into an XML string of line
 * elements, wrapping each occurrence's characters in an occ element that carries its foreground
 * colour. Occurrences are consumed strictly in list order through one cursor, so they must be
 * sorted by start and must not overlap. A CR ends the current line element, and an occurrence that
 * spans the break is closed and reopened so each line stays well-formed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Sylara.SyntaxHighlighting;
using System.Drawing;

namespace Selnomex.Tara.BusinessServices.FileFormats.PlainText
{
    public class SourceParser : ParserBase
    {
        public override string Parse(string source, IList<Occurrence> scannerResult)
        {
            int pos = 0;
            // A Start of -1 marks that no occurrence remains, which switches off all occurrence
            // checks.
            Occurrence res = new Occurrence(-1, -1, null);
            
            var sb = new StringBuilder();

            var settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            var xw = XmlWriter.Create(sb, settings);

            xw.WriteStartElement("lines");
            xw.WriteStartElement("line");
            if (scannerResult.Count > pos) 
                res = scannerResult[pos];

            for (var i = 0; i < source.Length; i++)
            { 
                var ch = source[i];
                if (res.Start != -1)
                {
                    if (i == res.Start) // spravny zaciatok
                        WriteStartOcc(xw, res);

                    // The next occurrence may begin at the very index where this one ends, so it
                    // is opened here too. With (2,3) then (5,1), the first closes and the second
                    // opens at i = 5.
                    if (i >= res.Start + res.Length) // prebehol koniec stringu
                    {
                        xw.WriteEndElement();
                        pos++;
                        if (scannerResult.Count > pos) 
                            res = scannerResult[pos];
                        else 
                            res = new Occurrence(-1, -1, null);
                        
                        if (i == res.Start) // spravny zaciatok
                            WriteStartOcc(xw, res);
                    }
                }

                if (ch == '\r')
                {
                    // True when the break falls inside the occurrence, including a break at its
                    // first index, which is already inside the "occ" opened above.
                    var ins = res.Start != -1 && i >= res.Start && i < res.Start + res.Length;
                    if (ins) 
                        xw.WriteEndElement();                    
                    
                    xw.WriteEndElement();
                    xw.WriteString("\r\n");
                    xw.WriteStartElement("line");

                    if (ins) 
                        WriteStartOcc(xw, res);

                    // The character after a CR is skipped unread, whatever it is, so every break
                    // is treated as CRLF.
                    i++; // preskocenie '\n'
                }
                else 
                    xw.WriteString(PlainTextAdapter.FormatWhitespace(new String(ch, 1)));
            }

            xw.WriteEndElement();
            xw.WriteEndElement();

            xw.Close();
            return sb.ToString();
        }

        private void WriteStartOcc(XmlWriter xw, Occurrence res)
        {
            xw.WriteStartElement("occ");
            // ColorTranslator.ToHtml gives a name for named colours and "#RRGGBB" otherwise, for
            // example "#FF0000".
            xw.WriteAttributeString("foreColor", ColorTranslator.ToHtml(res.Node.ForeColor));
        }

        /// <summary>
        /// Parse does all the work itself, so this per-token hook is unsupported.
        /// </summary>
        protected override string ParseToken(string token, INode node) => throw new NotSupportedException();
    }    
}
