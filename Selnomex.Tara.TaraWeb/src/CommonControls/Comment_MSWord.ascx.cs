/*
 * Shows and collects the MS Word export options, translating between a WordCustomSelection held in
 * XML and the form's radio buttons, check boxes, text boxes and date picker. Initialize fills the
 * form from the XML only on the first request. GetCustomSelection writes the current form state
 * back into the element supplied by the base class. Page_Load attaches client onclick scripts to
 * the debugging controls.
 */
namespace Selnomex.Tara.TaraWeb.CommonControls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Xml;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Selnomex.Tara.Common;
    using Selnomex.Tara.Shared.FileFormats.MSWord;

    public class CommentSelectorMSWord : CustomCommentSelector
    {

        #region Web_Form_Designer_generated_code

        protected DateTimeSelector ctl_DateTimeSelector;
        protected Label Label1;
        protected RadioButton rdo_TrackedChanges;
        protected RadioButton rdo_OpenAsTracked;
        protected RadioButton rdo_AcceptedAsTracked;
        protected CheckBox chk_AlwaysIncludeComments;
        protected CheckBox chk_CleanComments;
        protected CheckBox chk_CleanAuthor;
        protected TextBox txt_AuthorName;
        protected Label initialLabel;
        protected TextBox txt_Initials;
        protected CheckBox chk_CleanDate;
        protected RadioButton rdo_CommentsOnly;
        protected CheckBox chk_IncludeParagraphIds;
        protected CheckBox chk_CleanDocument;
        protected CheckBox chk_DebuggingOptions;
        protected Panel pnl_DebuggingOptions;
        protected RadioButton rdo_DownloadXMLOnly;
        protected RadioButton rdo_ExcludeParagraphIds;
        protected TextBox txt_ExcludeParagraphIds;
        protected Label ParagraphIDs;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegEx_ExcludeParagraphIds;

        /// <summary>
        /// Each debugging control calls debuggingControls with either 0 (debug checkbox, XML-only
        /// radio) or 1 (exclude-IDs radio and its text box). The second argument is this control's
        /// ClientID plus an underscore, e.g. 'ctl01_' for ClientID ctl01.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            chk_DebuggingOptions.InputAttributes["onclick"] = string.Format("debuggingControls(0, '{0}_')", 
                this.ClientID);
            rdo_DownloadXMLOnly.InputAttributes["onclick"] = string.Format("debuggingControls(0, '{0}_')", 
                this.ClientID);
            rdo_ExcludeParagraphIds.InputAttributes["onclick"] = string.Format("debuggingControls(1, '{0}_')", 
                this.ClientID);
            txt_ExcludeParagraphIds.Attributes["onclick"] = string.Format("debuggingControls(1, '{0}_')", 
                this.ClientID);
        }

        /// <summary>
        /// Runs base.Initialize first. The form is filled only when the request is not a postback,
        /// so posted choices are not overwritten. A null element gives a default
        /// WordCustomSelection.
        /// </summary>
        public override void Initialize(string formatName, XmlElement customSelection)
        {
            base.Initialize(formatName, customSelection);
            if (!IsPostBack)
            {
                WordCustomSelection selection;
                if (customSelection == null)
                {
                    selection = new WordCustomSelection();
                }
                else
                {
                    selection = new WordCustomSelection(customSelection);
                }
                rdo_CommentsOnly.Checked = selection.CommentsOnly;
                rdo_TrackedChanges.Checked = !selection.CommentsOnly;

                // Tracked-change options are loaded only when comments-only is off; otherwise
                // those controls keep their markup state.
                if (!selection.CommentsOnly)
                {
                    rdo_OpenAsTracked.Checked = !selection.AcceptedAsTracked;
                    rdo_AcceptedAsTracked.Checked = selection.AcceptedAsTracked;
                    chk_AlwaysIncludeComments.Checked = selection.AlwaysIncludeComments;
                    chk_CleanComments.Checked = selection.CleanComments;
                    if (selection.CleanComments)
                    {
                        txt_AuthorName.Text = selection.CommentAuthor;
                        txt_Initials.Text = selection.CommentInitials;
                        // Clean-author is ticked when either the author or the initials is
                        // non-empty. Clean-date is ticked, and the date picker set, only when the
                        // date is not DateTime.MinValue.
                        chk_CleanAuthor.Checked = (!Utils.StringIsEmpty(selection.CommentAuthor) || !Utils.StringIsEmpty(selection.CommentInitials));
                        chk_CleanDate.Checked = (selection.CommentDate != DateTime.MinValue);
                        if (selection.CommentDate != DateTime.MinValue)
                        {
                            ctl_DateTimeSelector.SelectedDate = selection.CommentDate;
                        }
                    }
                }
                chk_CleanDocument.Checked = selection.CleanDocument;
                chk_IncludeParagraphIds.Checked = selection.IncludeParagraphIds;
                // The debugging panel is shown inline when XML-only is set or exclude IDs are
                // present. The exclude radio is chosen whenever XML-only is off.
                if (selection.DownloadXMLOnly || !Utils.StringIsEmpty(selection.ExcludeParagraphIds))
                {
                    chk_DebuggingOptions.Checked = true;
                    pnl_DebuggingOptions.Attributes.Add("style", "display: inline");
                    rdo_DownloadXMLOnly.Checked = selection.DownloadXMLOnly;
                    rdo_ExcludeParagraphIds.Checked = !selection.DownloadXMLOnly;
                    txt_ExcludeParagraphIds.Text = selection.ExcludeParagraphIds;
                }
                else
                {
                    // Otherwise the panel is hidden and all debugging fields are cleared.
                    chk_DebuggingOptions.Checked = false;
                    pnl_DebuggingOptions.Attributes.Add("style", "display: none");
                    rdo_DownloadXMLOnly.Checked = false;
                    rdo_ExcludeParagraphIds.Checked = false;
                    txt_ExcludeParagraphIds.Text = "";
                }
            }
        }

        /// <summary>
        /// Builds a fresh WordCustomSelection from the form, writes it into the element from
        /// base.GetCustomSelection, and returns that element.
        /// </summary>
        public override XmlElement GetCustomSelection()
        {
            XmlElement result = base.GetCustomSelection();
            WordCustomSelection selection = new WordCustomSelection();
            selection.CommentsOnly = rdo_CommentsOnly.Checked;
            // Tracked-change fields are set only when comments-only is off. Author, initials and
            // date are set only when their clean boxes are ticked; otherwise they keep
            // WordCustomSelection's defaults.
            if (!selection.CommentsOnly)
            {
                selection.AcceptedAsTracked = rdo_AcceptedAsTracked.Checked;
                selection.AlwaysIncludeComments = chk_AlwaysIncludeComments.Checked;
                selection.CleanComments = chk_CleanComments.Checked;
                if (selection.CleanComments)
                {
                    if (chk_CleanAuthor.Checked)
                    {
                        selection.CommentAuthor = txt_AuthorName.Text;
                        selection.CommentInitials = txt_Initials.Text;
                    }
                    if (chk_CleanDate.Checked)
                    {
                        selection.CommentDate = ctl_DateTimeSelector.SelectedDate;
                    }
                }
            }
            selection.CleanDocument = chk_CleanDocument.Checked;
            selection.IncludeParagraphIds = chk_IncludeParagraphIds.Checked;
            // XML-only clears the exclude list; otherwise the text is trimmed, e.g. " 3,7 "
            // becomes "3,7". With debugging off, both are reset.
            if (chk_DebuggingOptions.Checked)
            {
                selection.DownloadXMLOnly = rdo_DownloadXMLOnly.Checked;
                if (rdo_DownloadXMLOnly.Checked)
                {
                    selection.ExcludeParagraphIds = "";
                }
                else
                {
                    selection.ExcludeParagraphIds = txt_ExcludeParagraphIds.Text.Trim();
                }
            }
            else
            {
                selection.DownloadXMLOnly = false;
                selection.ExcludeParagraphIds = "";
            }
            selection.ToXml(result);
            return result;
        }

        protected override void OnInit(EventArgs e)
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
