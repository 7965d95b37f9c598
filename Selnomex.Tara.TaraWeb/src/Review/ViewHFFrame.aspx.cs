/*
 * Shows one header or footer of one section of a Word document under review. On load it reads the
 * query string into fields and gets the ReviewController for the session and vid. At PreRender it
 * walks back to the nearest section that holds the requested header or footer, fills the
 * description labels and shows links to the odd, even and first-page variants. It also builds the
 * URL for the body frame that displays the content.
 */
using Selnomex.Tara.TaraWeb.Code;
using System;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.Shared.FileFormats.MSWord;

namespace Selnomex.Tara.TaraWeb.Review
{
    public class ViewHFFrame : TaraPage
    {
        ReviewController _controller;
        string _sectionId;
        string _actualSectionId;
        string _hfPosition;
        protected string _bodyUrl;
        int _documentId;
        string _hfType;
        bool _showMarkup;
        string _vid;

        protected HtmlForm Form1;
        protected Label Label1;
        protected Literal lit_Descr;
        protected Literal lit_SameAs;
        protected Panel pnl_HFType;
        protected Label Label2;
        protected HyperLink lnk_Odd;
        protected HyperLink lnk_Even;
        protected HyperLink lnk_First;
        protected Literal lit_Desc2;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DisableNewWizardBrand = true;

            _sectionId = Request["sectionid"];
            _hfPosition = Request["hfposition"];
            // Int32.Parse and Boolean.Parse throw if documentid or showmarkup is missing or
            // malformed, so showmarkup must be true or false in any letter case.
            _documentId = Int32.Parse(Request["documentid"]);
            _showMarkup = Boolean.Parse(Request["showmarkup"]);
            _hfType = Request["hftype"];
            _vid = Request["vid"];

            _controller = ReviewController.Get( Session, _vid );
        }

        private Boolean HFExists(SectionDTO section)
        {
            foreach (HeaderFooterDTO hf in section.HeaderFooters)    
                if (hf.HFPosition.Equals(_hfPosition) && hf.HFType.Equals(_hfType))
                {
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Builds a link back to this page that keeps every current parameter but hftype, so
        /// MakeNavigateUrl("E") changes only hftype=E. showmarkup is lowercased so that
        /// Boolean.Parse reads it back.
        /// </summary>
        protected string MakeNavigateUrl(string hfType)
        {
            StringBuilder navUrl = new StringBuilder();
            navUrl.Append("ViewHFFrame.aspx?documentid=").Append(_documentId)
                .Append("&showmarkup=").Append(_showMarkup.ToString().ToLower(CultureInfo.InvariantCulture)).Append("&hfposition=").Append(EscapeQueryValue(_hfPosition))
                .Append("&hftype=").Append(EscapeQueryValue(hfType)).Append("&sectionid=").Append(EscapeQueryValue(_sectionId))
                .Append("&vid=").Append(EscapeQueryValue(_vid));

            return navUrl.ToString(); 
        }

        /// <summary>
        /// A null value stays null, and StringBuilder.Append(null) adds nothing, so the parameter
        /// is sent empty.
        /// </summary>
        private static string EscapeQueryValue(string value)
        {
            return value == null ? null : Uri.EscapeDataString(value);
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.PreRender += new System.EventHandler(this.ViewHFFrame_PreRender);
        }

        private void ViewHFFrame_PreRender(object sender, System.EventArgs e)
        {
            // sectionid is 1-based, while Sections is indexed from 0, so sectionid=3 reads
            // Sections[2].
            Int32 sectionId = Int32.Parse(this._sectionId)-1;

            // Check if the HF actually exists. If not, jump back to finnd the original HF.
            int secId;
            // Steps back while the section lacks a header or footer with the requested position
            // and type. Index 0 is never checked and is taken as the source. For example, if
            // sections 2 and 1 both lack it, secId ends at 0.
            for (secId = sectionId; secId > 0 && !(HFExists(((WordDocumentMap)this._controller.DocumentMap).WordDocDTO.Sections[secId])); secId--);
            
            _actualSectionId = (secId+1).ToString();
            // The note appears only when an earlier section was used and names that section by its
            // 1-based number.
            lit_SameAs.Visible = !(secId == sectionId);
            if (!(secId == sectionId))
                lit_SameAs.Text = Resources.ViewHFFrame.CustomResource1 + _actualSectionId;

            string hf;

            // Any position other than H is described as a footer.
            if (_hfPosition == "H")
                hf = Resources.ViewHFFrame.CustomResource2;
            else
                hf = Resources.ViewHFFrame.CustomResource3;

            lit_Desc2.Text=" " + hf;

            bool f = (_hfType == "F");
            bool o = (_hfType == "O");
            bool even = (_hfType == "E");
            // The first-page flag comes from the requested section, not the one found above, while
            // the even-page flag applies to the whole document.
            bool uf = ((WordDocumentMap)this._controller.DocumentMap).WordDocDTO.Sections[sectionId].FirstHFDifferent;
            bool ue = ((WordDocumentMap)this._controller.DocumentMap).WordDocDTO.EvenHFDifferent;

            string ht;

            // First page wins over even. An odd variant gets its own label only when even pages
            // differ, and otherwise the label is empty.
            if (f)
                ht = Resources.ViewHFFrame.CustomResource4;
            else if (even)
                ht = Resources.ViewHFFrame.CustomResource5;
            else if (ue)
                ht = Resources.ViewHFFrame.CustomResource6;
            else
                ht = "";

            lit_Descr.Text = _sectionId + Resources.Code.RSpacer + ht + hf;

            // A variant link is hidden when it is the one being shown or when the document does
            // not distinguish it. The odd link is offered for every type but O.
            this.lnk_Even.Visible=ue && !even;
            this.lnk_First.Visible=uf && !f;
            this.lnk_Odd.Visible=!o;

            if (!o)
                if (ue)
                    lnk_Odd.Text = Resources.ViewHFFrame.CustomResource7;
                else
                    lnk_Odd.Text = Resources.ViewHFFrame.CustomResource8;
            // The type panel is shown only when there is more than one variant to choose from.
            this.pnl_HFType.Visible=ue|uf;

            this.lnk_Odd.NavigateUrl = MakeNavigateUrl("O");
            this.lnk_Even.NavigateUrl = MakeNavigateUrl("E");
            this.lnk_First.NavigateUrl = MakeNavigateUrl("F");

            StringBuilder bodUrl = new StringBuilder();

            // documentpart joins position and type, such as H plus E giving HE. The body uses the
            // section actually found, so the displayed content comes from the section that holds
            // it.
            bodUrl.Append("ViewDocument.aspx?documentid=").Append(this._documentId.ToString())
                .Append("&showmarkup=").Append(this._showMarkup.ToString().ToLower(CultureInfo.InvariantCulture)).Append("&documentpart=")
                .Append(EscapeQueryValue(this._hfPosition + this._hfType))
                .Append("&sectionid=").Append(EscapeQueryValue(this._actualSectionId))
                .Append("&vid=").Append(EscapeQueryValue(this._vid));

            this._bodyUrl = bodUrl.ToString();
        }

    }
}
