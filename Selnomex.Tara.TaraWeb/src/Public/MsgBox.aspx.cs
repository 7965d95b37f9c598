using System;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Public
{
	/// <summary>
	/// Summary description for MsgBox.
	/// </summary>
	public class MsgBox : Code.TaraPage
	{
        public String msg;

        protected HtmlForm Form1;
        protected Literal lbl_user;
        protected CommonControls.CloseWindow CloseWindow1;

        /// <summary>
        /// Here's where we do the actual processing to display the msg received through the querystring.
        /// Codes are not used in this version of Tara.
        /// The message is HTML-encoded first; the characters '|' correspond to new paragraph tags,
        /// runs of whitespace become line breaks, and some encoded bold, italic and paragraph tags
        /// are turned back into markup while closing bold and italic tags are stripped.
        /// The result is wrapped in a 'pre'.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Encoding comes first so user text cannot add markup. Only the fixed patterns below
            // are turned back into tags.
            StringBuilder result = new StringBuilder(Server.HtmlEncode(this.Page.Request["Msg"]));
            // These double-encoded patterns match input that was already HTML-encoded before it
            // reached the query string. They must run before the single-encoded ones, because each
            // Replace works on the output of the previous one.
            result.Replace("&amp;nbsp;&amp;nbsp;&amp;nbsp;&amp;nbsp;&amp;nbsp;&amp;nbsp;&amp;nbsp;", "<br/>");
            // Every '|' becomes an empty paragraph. The encoder does not escape '|', so it reaches
            // this point unchanged.
            result.Replace("|", "<p>&nbsp;</p>");
            result.Replace("&amp;lt;b&amp;gt;", "<b>");
            // Closing bold and italic tags are dropped rather than restored, so the browser ends
            // the open elements itself.
            result.Replace("&amp;lt;/b&amp;gt;", "");
            result.Replace("&amp;lt;i&amp;gt;", "<i>");
            result.Replace("&amp;lt;/i&amp;gt;", "");
            result.Replace("&amp;lt;p&amp;gt;", "<p>");
            result.Replace("&amp;#160;&amp;lt;/p&amp;gt;", "</p>");
            // Seven encoded non-breaking spaces in a row become one line break.
            result.Replace("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;", "<br/>");
            result.Replace("&lt;b&gt;", "<b>");
            result.Replace("&lt;/b&gt;", "");
            result.Replace("&lt;i&gt;", "<i>");
            result.Replace("&lt;/i&gt;", "");
            result.Replace("&lt;p&gt;", "<p>");
            result.Replace("&lt;/p&gt;", "</p>");
            result.Replace("&#160;&lt;/p&gt;", "</p>");

            
            msg = "<pre>" + result.ToString() + "</pre>";
            // _loginContext must have a subject, so this page fails for callers that are not
            // logged in.
            lbl_user.Text = _loginContext.SubjectDTO.FullName;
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
