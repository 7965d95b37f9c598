/*
 * Builds the list of paragraphs shown in the left frame of the compare window. It reads the
 * document id from the request, fetches that document's table of contents as XML, flattens it into
 * DiffEntry objects, and binds them to the data list. Each DiffEntry holds the paragraph id, the
 * section id and decoded header/footer codes, and a shortened, HTML-encoded line of text for
 * display.
 */
using System;
using System.Xml;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Shared.FileFormats.MSWord;

namespace Selnomex.Tara.TaraWeb.DiffView
{
    /// <summary>
    /// Left frame of the output compare window.  Contains a list of 'diffs' that
    /// have been identified.
    /// </summary>
    public class DiffMenu : TaraPage
    {
        protected int _documentId;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.DataList dl_Diffs;

        protected override void PageLoadEvent(object sender, System.EventArgs e)
        {
            // int.Parse throws if the documentid parameter is missing or not numeric, so the page
            // load fails rather than showing an empty list.
            _documentId = int.Parse(Request["documentid"]);
            // get the output tracked differences 
            XmlElement root = _bsMgr.Documents.GetTableOfContents(_loginContext, _documentId, -1);
            ArrayList adsc = new ArrayList();
            // Only two layers are turned into entries. Top-level paragraphs get null section and
            // header/footer values. Inside a section, only headerFooter children are entered, and
            // only their direct paragraph children are added. All other nodes are skipped, and the
            // list keeps document order.
            foreach (XmlNode n in root.ChildNodes)
            {
                // Whitespace, comment and other non-element nodes are skipped here, so the cast
                // below cannot fail.
                if (n.NodeType != XmlNodeType.Element)
                    continue;
                XmlElement el = (XmlElement) n;
                if (n.Name == "paragraph")
                    adsc.Add(new DiffEntry(el, null, null, null));
                else if (n.Name == "section")
                {
                    string sectionId = el.GetAttribute("sectionId");
                    foreach (XmlNode childNode in n.ChildNodes)
                    {
                        if (childNode.NodeType != XmlNodeType.Element)
                            continue;
                        XmlElement childEl = (XmlElement) childNode;
                        if (childNode.Name == "headerFooter")
                        {
                            string hfPosition = childEl.GetAttribute("hfPosition");
                            string hfType = childEl.GetAttribute("hfType");
                            foreach (XmlNode headerFooterChildNode in childNode.ChildNodes)
                            {
                                if (headerFooterChildNode.NodeType != XmlNodeType.Element)
                                    continue;
                                XmlElement headerFooterChildEl = (XmlElement) headerFooterChildNode;
                                if (headerFooterChildNode.Name == "paragraph")
                                    adsc.Add(new DiffEntry(headerFooterChildEl, sectionId, hfPosition, hfType));
                            }
                        }
                    }
                }
            }
            dl_Diffs.DataSource = adsc;
            dl_Diffs.DataBind();
        }

        /// <summary>
        /// Strings under 50 characters, and null, are returned unchanged. Longer ones are cut to 47
        /// characters plus "...", so the result is exactly 50. For example, a 60-character
        /// paragraph becomes its first 47 characters followed by the ellipsis.
        /// </summary>
        protected static string GetShortText(string s)
        {
            if (s == null || s.Length < 50)
                return s;
            return s.Substring(0, 47) + "...";
        }

        protected class DiffEntry
        {
            string _paragraphId;
            string _diffText;
            string _sectionId;
            string _hfPosition;
            string _hfType;

            /// <summary>
            /// The header/footer codes are parsed only when they are present, so top-level
            /// paragraphs keep null HFPosition and HFType.
            /// </summary>
            public DiffEntry(XmlElement el, string sectionId, string hfPosition, string hfType)
            {
                _paragraphId = el.GetAttribute("paragraphId");
                _sectionId = sectionId;
                // parse code of header/footer position
                if (!Common.Utils.StringIsEmpty(hfPosition))
                    _hfPosition = WordUtils.ParseHFPosition(hfPosition);
                // parse code of header/footer type
                if (!Common.Utils.StringIsEmpty(hfType))
                    _hfType = WordUtils.ParseHFType(hfType);
                string text;
                // Reads the first text node of a child "text" element. If there is no such
                // element, the text is treated as empty.
                XmlNode textNode = el.SelectSingleNode("text/text()");
                if (textNode != null)
                    text = textNode.Value;
                else
                    text = "";
                // if string is empty, add 'blank' text
                if (Common.Utils.StringIsEmpty(text.Trim()))
                    _diffText = "<i>blank line</i>";
                else
                    _diffText =
                        System.Web.HttpUtility.HtmlEncode(
                            GetShortText(text)
                    );
            }

            public string ParagraphId { get { return _paragraphId; } }
            public string SectionId { get { return _sectionId; } }
            public string HFPosition { get { return _hfPosition; } }
            public string HFType { get { return _hfType; } }
            public string DiffText { get { return _diffText; } }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
