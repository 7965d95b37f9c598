/*
 * Parses one page of the body into paragraphs, header/footer blocks, footnotes or endnotes, Word
 * native comments and HTML runs. Page properties are stored as XML attributes. ProcessLine stops
 * at a section break, the body end or a page break and leaves that line in the reader for its
 * caller. When a paragraph, comment or HTML child stops, its stopping line is fed back into
 * ReadLine. When a header/footer or note child stops, its stopping line is dropped.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices.DocumentRendering.Readers;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.TaraNodes.MsWord.DocumentStructure
{
    public class WordTaraPage : WordTaraNode
    {
        private static readonly XName _fullName = XName.Get("WordTaraPage", TaraNamespace.NamespaceName);

        public override XName FullName
        {
            get { return _fullName; }
        }
        
        public string PageId
        {
            get { return GetAttributeValue("PageId"); }
            set { SetAttributeValue(value, "PageId"); }
        }

        /// <summary>
        /// A missing or unparsable attribute reads as false; the setter stores "True" or "False".
        /// </summary>
        public bool IsRealPage
        {
            get
            {
                var value = GetAttributeValue("IsRealPage");
                bool.TryParse(value, out var result);
                return result;
            }
            set { SetAttributeValue(value.ToString(), "IsRealPage"); }
        }

        /// <summary>
        /// Parsed and written with the invariant culture, so a value such as 595.5 reads back the
        /// same whatever the machine's locale. A missing or unparsable value reads as 0.
        /// </summary>
        public float MaxTableWidth
        {
            get
            {
                var value = GetAttributeValue("MaxTableWidth");
                float.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var result);
                return result;
            }
            set
            {
                SetAttributeValue(value.ToString(CultureInfo.InvariantCulture), "MaxTableWidth");
            }
        }

        /// <summary>
        /// Returns only paragraphs that report IsInNormalParagraph, at any depth below the page.
        /// </summary>
        public IEnumerable<WordTaraParagraph> NormalParagraphNodes => Descendants().OfType<WordTaraParagraph>()
            .Where(p => p.IsInNormalParagraph);

        public WordTaraSection ParentSection => Ancestors().OfType<WordTaraSection>().FirstOrDefault();

        public WordTaraPage() : base(_fullName)
        {
        }

        public WordTaraPage(bool isRealPage) : base(_fullName)
        {
            IsRealPage = isRealPage;
        }

        protected WordTaraPage(XName fullName) : base(fullName)
        {
        }

        public override void ProcessLine(string line, DocumentReader reader)
        {
            while (!reader.IsEndOfStream)
            {
                line = reader.ReadLine(line);

                if (IsTaraStartTag(line))
                {
                    if (IsTaraParaStartTag(line))
                    {
                        var taraPara = new WordTaraParagraph(line);
                        taraPara.ProcessLine(null, reader);
                        Add(taraPara);

                        line = reader.CurrentLine;
                    }
                    else if (IsTaraSectionBreakStartTag(line))
                    {
                        // The section break is not handled here; the page ends and the line stays
                        // in the reader for the caller.
                        break;
                    }
                    else if (IsTaraHeaderFooterStartTag(line))
                    {
                        var taraHeaderFooter = new WordTaraHeaderFooter(line);
                        taraHeaderFooter.ProcessLine(null, reader);
                        Add(taraHeaderFooter);

                        // The line that ended the header/footer is dropped, and a new line is
                        // requested on the next pass.
                        line = null;
                    }
                    else if (IsTaraFootnoteEndnoteStartTag(line))
                    {
                        var taraFootnoteEndnote = new WordTaraFootnoteEndnote();
                        taraFootnoteEndnote.ProcessLine(null, reader);
                        Add(taraFootnoteEndnote);

                        line = null;
                    }
                    else
                    {
                        // Other Tara start tags, such as images, are skipped rather than rejected.
                        line = null;
                    }
                }
                else if (IsBuggyWordNativeCommentStartTag(line))
                {
                    // The comment starts on a line shared with the closing </div>, which the
                    // preceding HTML run has already added. Substring(6) strips those six
                    // characters so the comment starts at its own div. If the comment then ends on
                    // a paragraph, a closing </div> is appended to it.
                    var wordNativeComment = new WordNativeComment();

                    var taraNativeCommentText = new WordTaraHtml(new[] { reader.CurrentLine.Substring(6) });
                    wordNativeComment.Add(taraNativeCommentText);

                    wordNativeComment.ProcessLine(null, reader);

                    Add(wordNativeComment);
                    if (wordNativeComment.LastNode is WordTaraParagraph)
                    {
                        wordNativeComment.Add(new WordTaraHtml(new[] { "</div>" }));
                    }

                    line = reader.CurrentLine;
                }
                else if (IsWordNativeCommentStartTag(line))
                {
                    var wordNativeComment = new WordNativeComment();

                    // Here the whole line opens the comment, so it is kept intact as the comment's
                    // first HTML line before WordNativeComment reads the rest.
                    var taraHtml = new WordTaraHtml(new[] { reader.CurrentLine });
                    wordNativeComment.Add(taraHtml);

                    wordNativeComment.ProcessLine(null, reader);
                    Add(wordNativeComment);

                    line = reader.CurrentLine;
                }
                else if (IsTaraBodyEndTag(line) || IsPageBreakTag(line))
                {
                    // The page ends at the body end or a page break, and the line is left for the
                    // caller.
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
                    line = null;
                }
            }
        }

        /// <summary>
        /// CloneNode copies the PageId, IsRealPage and MaxTableWidth attributes along with the Tara
        /// child nodes.
        /// </summary>
        public override object Clone()
        {
            return CloneNode(this);
        }
    }
}
