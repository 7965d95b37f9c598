using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.DiffView {
    public class DiffFrame : TaraPage {
        protected int _documentId;
        protected string _vid;
        protected Label Label1;
        
        protected override void PageLoadEvent(object sender, EventArgs e) {
            // Throws when the documentid parameter is missing or not a number; vid is kept as
            // given and may be null.
            _documentId = int.Parse(Request["documentid"]);
            _vid = Request["vid"];
        }

        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // Controls are wired before the base OnInit runs.
            base.OnInit(e);
        }
        
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {    

        }
        #endregion
    }
}
