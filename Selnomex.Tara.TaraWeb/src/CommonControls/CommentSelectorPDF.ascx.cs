#region

using System;
using System.Web.UI.WebControls;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.TaraWeb.Code;

#endregion

namespace Selnomex.Tara.TaraWeb.CommonControls
{
	/// <summary>
	///        Implements the CustomCommentSelector for PDF documents
	/// </summary>
	/// <remarks>
	///
	/// REVISION HISTORY   
	/// 07/08/09   6.1.0.77		Added _FormatName field
	///								Added implementation of Initialize method
	///
	/// 11/03/10   6.2.0.05		Added rdo_TaraStyle and rdo_AcrobatStyle radio buttons
	///
	/// 
	/// 12/08/10   6.2.0.98		Added cbo_GroupCommentsPerAuthor checkbox
	///
	/// </remarks>
	public class CommentSelectorPDF : CustomCommentSelector
	{
		// the literal controls defined in the "On Export Comments Options web control are programmatically defined 
		// in the TaraWeb/CommonControls/DateTimeSelector.ascx. We will use a reference to this control to hard code
		// its values
		protected DateTimeSelector ctl_DateTimeSelector;		
		protected Label Label1;
		protected Panel pnl_CommentsStyle;
		protected RadioButton rdo_AcrobatStyle;
		protected RadioButton rdo_TaraStyle;
		protected CheckBox chk_CleanComments;
		protected CheckBox chk_CleanAuthor;
		protected TextBox txt_AuthorName;
		protected CheckBox chk_CleanDate;
		protected CheckBox chk_ExportRedactionAsNotBurnt;

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Fills the controls from the saved selection only on the first request; on postback the
		/// controls keep what the user posted through view state.
		/// </summary>
		public override void Initialize(string formatName, System.Xml.XmlElement customSelection)
		{
			base.Initialize(formatName, customSelection);

			if (IsPostBack == false)
			{						
				PdfCustomSelection objCustomSelection;

				// create default object if customSelection is not specified
				if(customSelection == null)				
				{
					// With no saved selection, redaction is burnt by default, so the "export
					// redaction as not burnt" box starts unchecked.
					objCustomSelection = new PdfCustomSelection();					
					objCustomSelection.BurnAllRedaction = true;					
				}
				else
				{
					objCustomSelection = new PdfCustomSelection(customSelection);
				}

				string tmpString = Owner.AppManager.GetWebConfig("Tara.PDF.PluginCompatibility");

				// if Tara.PDF.PluginCompatibility >= 4.1.0, then the exported PDF comments annotation style UI element can be hidden because that version has support for adding a path to comments in adobe.
				// Previously we were changing the configuration value for Tara.PDF.PluginCompatibility (version 4.0 to 4.1.0)
				// and this caused PlugIn GetLowestSupportedServerVersion to return incorrect value
				if (Utils.CompareVersionStrings(tmpString, "4.1.0") >= 0)
				{
					// A version comparison of at least zero hides the style panel, so 4.1.0 itself
					// and any later version both hide it.
					pnl_CommentsStyle.Visible = false;
				}
				
				rdo_TaraStyle.Checked = objCustomSelection.TaraStyle;
				// The two radio buttons mirror one flag, so exactly one of them is checked.
				rdo_AcrobatStyle.Checked = !objCustomSelection.TaraStyle;			
				


				chk_CleanComments.Checked = objCustomSelection.CleanComments;

				// if CleanComments is not active, don't show the options, GUI will throw a java-script error
				// if we try to set the date and the calendar is not programmed to show a default date
				if (objCustomSelection.CleanComments)
				{
					// The author and date are loaded only when cleaning is on; otherwise the date
					// selector keeps no date and the boxes stay unchecked.
					txt_AuthorName.Text = objCustomSelection.CommentAuthor;
					chk_CleanAuthor.Checked = !Utils.StringIsEmpty(objCustomSelection.CommentAuthor);						
					// DateTime.MinValue stands for "no date", so the box is checked and the
					// selector set only for a real date.
					chk_CleanDate.Checked = (objCustomSelection.CommentDate != DateTime.MinValue);

					if(objCustomSelection.CommentDate != DateTime.MinValue)
					{
						ctl_DateTimeSelector.SelectedDate = objCustomSelection.CommentDate;
					}
				}
				
				chk_ExportRedactionAsNotBurnt.Checked = !objCustomSelection.BurnAllRedaction;				
			}			
		}

		/// <summary>
		/// Loads selected values from the GUI and returns the XML object containing this data
		/// </summary>
		/// <returns></returns>
		public override System.Xml.XmlElement GetCustomSelection()
		{
			System.Xml.XmlElement commentSelectionXmlElement = base.GetCustomSelection();
			// Builds a fresh selection from the controls, so any setting without a control here
			// returns to its default value.
			PdfCustomSelection commentSelection = new PdfCustomSelection();
			
			commentSelection.TaraStyle = rdo_TaraStyle.Checked;
			commentSelection.CleanComments = chk_CleanComments.Checked;

			if (commentSelection.CleanComments)
			{
				// The author is taken only when its box is checked; an empty text box means no author.
				if (chk_CleanAuthor.Checked)
				{
					commentSelection.CommentAuthor = txt_AuthorName.Text;
				}

				if (chk_CleanDate.Checked)
				{
					// The date is taken only when its box is checked; otherwise CommentDate keeps
					// its default.
					commentSelection.CommentDate = ctl_DateTimeSelector.SelectedDate;
				}
			}

			commentSelection.BurnAllRedaction = !chk_ExportRedactionAsNotBurnt.Checked;

			// save the changes
			commentSelection.ToXml(commentSelectionXmlElement);

			return commentSelectionXmlElement;
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{

		}
		#endregion
	}
}
