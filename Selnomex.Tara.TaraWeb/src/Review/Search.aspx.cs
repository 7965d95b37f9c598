/*
 * Runs a keyword search over the documents of a review and shows the hits grouped by document.
 * Page load gets the review controller from the session by the "vid" value. On the first request
 * it fills the document checkbox list and restores the user's saved option checkboxes. A search
 * click validates the keyword, stores the checked options as subject settings and binds the
 * selected documents to a repeater. Each repeater item runs its own context search and binds the
 * hits to a grid, whose rows get a location label, a navigation handler and the comment, reconcile
 * and paragraph text.
 */
using System;

using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;

using Selnomex.Tara.Shared;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml.XPath;
using System.Globalization;
using System.Security.Policy;

namespace Selnomex.Tara.TaraWeb.Review
{
    public partial class Search :Code.TaraPage
    {
        /// <summary>
        /// Becomes true only when the "caller" query value equals "openwindow", ignoring case;
        /// otherwise it stays false for the request.
        /// </summary>
        protected bool _inPopupWindow = false;

        /// <summary>
        /// Both ids stay zero until a page load finds a review controller, and the search and
        /// settings calls below read them.
        /// </summary>
        protected int _reviewId = 0;
        protected int _subjectId = 0;

        protected bool _isTabletModeAllowed;
        protected string _vid;
        protected Code.ReviewController _controller;

        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Any "error" query value, whatever its content, puts the page into the "no longer in the
        /// review" state; the redirect below points back here with error=1.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            if (Request.QueryString["error"] != null)
            {
                lblNoReview.Text = GetLocalResourceObject("NoLongerInTheReview").ToString();
                lblNoReview.Visible = true;

                tblSearchOption.Visible = false;
                UpdatePanel1.Visible = false;
            }
            else
            {

                if (Request.QueryString["caller"] != null)
                {
                    string caller = Request.QueryString["caller"].ToLower(System.Globalization.CultureInfo.InvariantCulture);

                    if (String.Equals(caller, "openwindow", StringComparison.OrdinalIgnoreCase))
                    {
                        _inPopupWindow = true;
                    }
                }

                _isTabletModeAllowed = _appMgr.IsTabletModeAllowed(_loginContext);

                // Request["vid"] looks the key up across the query string, form, cookies and
                // server variables, so a posted value is also found.
                _vid = Request["vid"];
                _controller = Code.ReviewController.Get(Session, _vid);

                // Response.Redirect with a single argument ends the response, so the preference
                // loading below does not run when the session holds no controller for this vid.
                if (_controller == null) {
                    Response.Redirect("Search.aspx?error=1");
                }

                _controller.LoadUserPreference();

                _reviewId = _controller.ReviewId;
                _subjectId = _loginContext.SubjectId;

                // Options are loaded only on the first request; on postbacks the controls keep
                // their view state, so the user's edits are not overwritten by stored settings.
                if (!IsPostBack)
                {
                    LoadSearchOptions();
                }
            }
        }

        /// <summary>
        /// The search runs only when validation passes, but AdvanceSearchChanged always runs; on a
        /// postback it skips the panel toggling and only reapplies the rule that regex mode
        /// disables accent sensitivity.
        /// </summary>
        protected void btnSearch_OnClick(object sender, EventArgs e)
        {
            if (ValidateSearchOption())
            {
                ContextBasedSearch();
            }
            AdvanceSearchChanged(false);
        }
        protected void lnkAdvancedSearch_OnClick(object sender, EventArgs e)
        {
            pnlAdvancedSearchLink.Visible = false;
            pnlAdvancedSearchOption.Visible = true;
        }
        protected void chkRegularExpression_OnCheckedChanged(object sender, EventArgs e)
        {
            RegularExpressionChanged();
        }
        /// <summary>
        /// Resetting clears every checkbox, so SaveUserSettings takes its delete branch and removes
        /// the stored entries; GetUserSettings then reads nothing back and the boxes stay
        /// unchecked.
        /// </summary>
        protected void btnReturnToDefault_OnClick(object sender, EventArgs e)
        {
            ResetSearchOptions();
            SaveUserSettings();
            GetUserSettings();
        }
        protected void dgSearchResult_OnItemDataBound(Object sender, DataGridItemEventArgs e)
        {
            // Only rows other than the header and footer carry a ContextSearchDTO, so only those
            // are filled.
            if ((e.Item.ItemType.ToString() != "Header") && (e.Item.ItemType.ToString() != "Footer"))
            {
                var contextSearchDTO = (ContextSearchDTO)e.Item.DataItem;
                var aHrefLocation = (HtmlAnchor)e.Item.FindControl("aHrefLocation");
                var trCommentText = (HtmlTableRow)e.Item.FindControl("trCommentText");
                var trBorderLine = (HtmlTableRow)e.Item.FindControl("trBorderLine");
                var trReconcileText = (HtmlTableRow)e.Item.FindControl("trReconcileText");
                var trBorderLine2 = (HtmlTableRow)e.Item.FindControl("trBorderLine2");
                var trParagraphText = (HtmlTableRow)e.Item.FindControl("trParagraphText");

                var lblLocation = (Label)e.Item.FindControl("lblLocation");
                var lblCommentText = (Label)e.Item.FindControl("lblCommentText");
                var lblReconcileText = (Label)e.Item.FindControl("lblReconcileText");
                var lblParagraphText = (Label)e.Item.FindControl("lblParagraphText");

                var paragraphIdClear = _controller.FileFormatAdapter.FormatParagraphId(contextSearchDTO.ParagraphId);

                // A ParagraphId of "-1" marks a general comment that is not tied to a paragraph,
                // so the label starts with the general-comment text instead of the paragraph
                // prefix.
                string paragraphIdCommentNumber = string.Empty;
                if (contextSearchDTO.ParagraphId == "-1")
                {
                    paragraphIdCommentNumber = GetLocalResourceObject("GeneralComment").ToString();
                }
                else
                {
                    paragraphIdCommentNumber = GetLocalResourceObject("ParaId").ToString() + " " + paragraphIdClear;
                }

                // Comment-like hits also get their comment number. For example, general comment 3
                // gives "<GeneralComment> 3", and a reply to comment 3 on a paragraph gives
                // "<ParaId> <formatted id> <Comment> 3 <Reply>".
                if (contextSearchDTO.ContextType == ContextType.Comment ||
                    contextSearchDTO.ContextType == ContextType.CommentReply ||
                    contextSearchDTO.ContextType == ContextType.Reconcile ||
                    contextSearchDTO.ContextType == ContextType.ProposedChanges)
                {
                    if (contextSearchDTO.ParagraphId == "-1")
                    {
                        paragraphIdCommentNumber = paragraphIdCommentNumber + " " + contextSearchDTO.CommentNumber.ToString();
                    }
                    else
                    {
                        paragraphIdCommentNumber = paragraphIdCommentNumber + " " + GetLocalResourceObject("Comment").ToString() + " " + contextSearchDTO.CommentNumber.ToString();
                    }

                    if (contextSearchDTO.ContextType == ContextType.CommentReply)
                    {
                        paragraphIdCommentNumber = paragraphIdCommentNumber + " " + GetLocalResourceObject("Reply").ToString();
                    }
                }

                lblLocation.Text = paragraphIdCommentNumber;

                Boolean bComment = false;
                string sDocumentPart = String.Empty;
                string sSectionId = String.Empty;

                if (contextSearchDTO.DocumentPart != null)
                {
                    sDocumentPart = contextSearchDTO.DocumentPart;
                }
                if (contextSearchDTO.SectionId != null)
                {
                    sSectionId = contextSearchDTO.SectionId;
                }
                
                // The booleans are lowercased so they become the JavaScript literals true and
                // false. The trailing "return false;" stops the anchor from following its href
                // after NavigateToParagraph runs.
                bComment = ShowComment(contextSearchDTO);
                if (!IsNewWizard())
                {
                    aHrefLocation.Attributes.Add("onclick", "NavigateToParagraph(" + contextSearchDTO.DocumentId + ", " + "'" + contextSearchDTO.ParagraphId + "', '" + sDocumentPart + "', '" + sSectionId + "', " + bComment.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture) + ", " + contextSearchDTO.IsFeedbackDocument.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture) + ");" + "return false;");
                }
                else
                {
                    // In the new wizard the link has no href and no underline, so the location
                    // shows as plain text that does not navigate.
                    aHrefLocation.Attributes.Remove("href");
					aHrefLocation.Attributes.CssStyle["text-decoration"] = "none";
                }

                // Every optional row is hidden first and then shown only when its text is
                // non-empty, so rows from earlier bindings never leak into a row with less
                // content.
                trBorderLine.Visible = false;
                trBorderLine2.Visible = false;
                trParagraphText.Visible = false;
                trCommentText.Visible = false;
                trReconcileText.Visible = false;

                // The separator lines depend on which texts are present: all three show both
                // lines; reconcile with comment, or comment with paragraph, shows the first line;
                // reconcile with paragraph shows only the second.
                if (contextSearchDTO.ReconcileText != String.Empty &&
                    contextSearchDTO.Comment != String.Empty &&
                    contextSearchDTO.Paragraph != String.Empty)
                {
                    trBorderLine.Visible = true;
                    trBorderLine2.Visible = true;
                }
                else if (contextSearchDTO.ReconcileText != String.Empty &&
                    contextSearchDTO.Comment != String.Empty)
                {
                    trBorderLine.Visible = true;
                }
                else if (contextSearchDTO.Comment != String.Empty &&
                    contextSearchDTO.Paragraph != String.Empty)
                {
                    trBorderLine.Visible = true;
                }
                else if (contextSearchDTO.ReconcileText != String.Empty &&
                    contextSearchDTO.Paragraph != String.Empty)
                {
                    trBorderLine2.Visible = true;
                }

                if (contextSearchDTO.Comment != String.Empty)
                {
                    trCommentText.Visible = true;
                    lblCommentText.Text = contextSearchDTO.Comment;
                }
                if (contextSearchDTO.ReconcileText != String.Empty)
                {
                    trReconcileText.Visible = true;
                    lblReconcileText.Text = contextSearchDTO.ReconcileText;
                }
                if (contextSearchDTO.Paragraph != String.Empty)
                {
                    trParagraphText.Visible = true;
                    lblParagraphText.Text = contextSearchDTO.Paragraph;
                }

            }

        }
        /// <summary>
        /// Each repeater item searches only its own document, using the current keyword and
        /// checkbox options, so n selected documents lead to n search calls.
        /// </summary>
        protected async void rptDocument_OnItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            var documentDTO = (DocumentDTO)e.Item.DataItem;
            var dgSearchResult = (DataGrid)e.Item.FindControl("dgSearchResult");
            var lblDocumentTitle = (Label)e.Item.FindControl("lblDocumentTitle");
            var lblNoResult = (Label)e.Item.FindControl("lblNoResult");

            // Title and file name are HTML-encoded because Label text is rendered as raw markup.
            lblDocumentTitle.Text = GetLocalResourceObject("SearchResultsFor").ToString() + " " + HttpUtility.HtmlEncode(documentDTO.Title) + " (" + HttpUtility.HtmlEncode(documentDTO.FileName) + ")";

            
            // The markup parameters come from the session's controller for this vid and are tagged
            // with the same vid before the search call.
            DocMarkUpParamsDTO paramDto = new DocMarkUpParamsDTO()
            {
                ListCommentParamsDTO = new ListCommentParamsDTO()
            };

            Code.ReviewController.Get(Session, _vid).FillDocMarkupParams(paramDto);
            paramDto.Vid = _vid;

            // The raw textbox value is sent as entered; the trimming and asterisk cleanup in
            // ValidateSearchOption apply only to its local copy.
            string originalKeyword = txtKeyword.Text;
            IReadOnlyList<ContextSearchDTO> lstContextSearchDTO = 
                await _bsMgr.ContextSearchAsync(_loginContext,
                paramDto,
                _reviewId,
                documentDTO.ObjectId,
                originalKeyword,
                chkIncludeCommentOpenChanges.Checked,
                chkCaseSensitive.Checked,
                chkAccentSensitive.Checked,
                chkRegularExpression.Checked, false);

            // General comments are listed before all other hits. Within each group the hits are
            // ordered by ParagraphId as strings with the default comparer, so "10" comes before
            // "9", then by comment number and comment id.
            List<ContextSearchDTO> lstContextSearchDTO_GeneralComment = lstContextSearchDTO.Where(s => s.ParagraphId == "-1").ToList();
            List<ContextSearchDTO> lstContextSearchDTO_Standard = lstContextSearchDTO.Where(s => s.ParagraphId != "-1").ToList();

            var result_GeneralComment = lstContextSearchDTO_GeneralComment
                                                .Select(s => s)
                                                .OrderBy(a => a.ParagraphId)
                                                .ThenBy(b => b.CommentNumber)
                                                .ThenBy(b => b.CommentId).ToList();

            var result_Standard = lstContextSearchDTO_Standard
                                                .Select(s => s)
                                                .OrderBy(a => a.ParagraphId)
                                                .ThenBy(b => b.CommentNumber)
                                                .ThenBy(b => b.CommentId).ToList();

            var result = result_GeneralComment.Concat(result_Standard).ToList();

            // The count of the unsplit list equals the count of the combined result, because the
            // two filters together cover every hit exactly once.
            if (lstContextSearchDTO.Count > 0)
            {
                dgSearchResult.Visible = true;
                dgSearchResult.DataSource = result;
                dgSearchResult.DataBind();
                lblNoResult.Visible = false;
            }
            else {
                dgSearchResult.Visible = false;
                lblNoResult.Visible = true;
            }
        }
        #region Search Option Settings
        /// <summary>
        /// Checks run in order: at least one document, then a parsable pattern in regex mode, then
        /// a non-empty keyword. The first failure sets lblError and returns false.
        /// </summary>
        private bool ValidateSearchOption() {
            lblError.Visible = false;

            string keyword = txtKeyword.Text.Trim();
            keyword = Selnomex.Tara.Shared.KeywordModifier.RemoveExtraAsterisk(keyword);

            // A keyword made only of punctuation becomes whitespace here, which the emptiness
            // check below treats as no keyword.
            string replacePunctuation = Selnomex.Tara.Shared.KeywordModifier.ReplacePunctuation(keyword, " ");

            // CheckBoxList.SelectedValue is the value of the first selected item, or an empty
            // string when nothing is selected.
            if (cbl_Document.SelectedValue.Trim() == String.Empty)
            {
                lblError.Text = GetLocalResourceObject("SelectAtLeastOneDocument").ToString();
                lblError.Visible = true;
                return false;
            }
            else {
                if (chkRegularExpression.Checked)
                {
                    try 
                    {
                        // Matching an empty string forces Regex to parse the keyword as a pattern,
                        // so an invalid pattern throws here. The exception message is shown to the
                        // user and the keyword is logged.
                        Regex.IsMatch(string.Empty, keyword);
                    }
                    catch(Exception ex)
                    {
                        lblError.Text = GetLocalResourceObject("RegularExpressionError").ToString() + " : " + ex.Message.ToString();
                        log.Debug(GetLocalResourceObject("RegularExpressionError").ToString() + " : " + txtKeyword.Text.Trim());
                        lblError.Visible = true;
                        return false;
                    }
                        
                }

                // Rejects "", a lone "*", and, outside regex mode, punctuation-only input. For
                // example "?!" becomes blank after replacement and is rejected, while "." passes
                // when regex mode is on.
                if (keyword == string.Empty || keyword == "*" ||
                    (replacePunctuation.Trim() == string.Empty && !(chkRegularExpression.Checked)))
                {
                    lblError.Text = GetLocalResourceObject("PleaseEnterAKeyword").ToString();
                    lblError.Visible = true;
                    return false;
                }

            }

            return true;
        }

        /// <summary>
        /// Settings are saved before the search and read back afterwards. GetUserSettings
        /// re-applies the rule that regex mode clears accent sensitivity, so the boxes match what
        /// was stored.
        /// </summary>
        private void ContextBasedSearch()
        {
            SaveUserSettings();
            DoContextSearch();
            GetUserSettings();
        }

        private void DoContextSearch()
        {
            // The list is built in checkbox order with one lookup per item, and the unselected
            // items are then removed. The repeater therefore receives the selected documents in
            // the order they appear in the checkbox list.
            List<DocumentDTO> lstDoc = _bsMgr.ListDocuments(_loginContext, _reviewId, true, false).ToList();
            List<DocumentDTO> lstDocDTO = new List<DocumentDTO>();
            foreach (ListItem item in cbl_Document.Items)
            {
                DocumentDTO doc = lstDoc.Where<DocumentDTO>(d => d.ObjectId == Convert.ToInt32(item.Value)).FirstOrDefault();
                lstDocDTO.Add(doc);
            }

            foreach (ListItem item in cbl_Document.Items)
            {
                if (!item.Selected)
                {
                    DocumentDTO doc = lstDocDTO.Where<DocumentDTO>(d => d.ObjectId == Convert.ToInt32(item.Value)).FirstOrDefault();
                    if (doc != null)
                    {
                        lstDocDTO.Remove(doc);
                    }
                }
            }

            rptDocument.DataSource = lstDocDTO;
            rptDocument.DataBind();
        }

        /// <summary>
        /// Passing true forces the panel toggle even on a postback; with all boxes cleared, the
        /// advanced options collapse back to the link.
        /// </summary>
        private void ResetSearchOptions()
        {
            lblError.Visible = false;
            ResetDocumentList();
            txtKeyword.Text = string.Empty;

            ClearAllCheckBoxes();
            AdvanceSearchChanged(true);
        }

        /// <summary>
        /// Runs only on the first request. The boxes are cleared before the stored settings are
        /// applied, so a missing setting leaves its box unchecked.
        /// </summary>
        private void LoadSearchOptions()
        {
            lblError.Visible = false;
            ResetDocumentList();
            txtKeyword.Text = string.Empty;
            ClearAllCheckBoxes();
            GetUserSettings();
            AdvanceSearchChanged(false);
        }

        private void ClearAllCheckBoxes()
        {
            chkIncludeCommentOpenChanges.Checked = false;
            chkCaseSensitive.Checked = false;
            chkAccentSensitive.Checked = false;
            chkRegularExpression.Checked = false;
        }

        /// <summary>
        /// The advanced panel opens when case, accent or regex is checked; the open-changes option
        /// has no effect on it. The toggle runs only on the first request or when forced.
        /// </summary>
        private void AdvanceSearchChanged(bool forceToRun)
        {
            if (!IsPostBack || forceToRun)
            {
                if (chkCaseSensitive.Checked || chkAccentSensitive.Checked || chkRegularExpression.Checked)
                {
                    pnlAdvancedSearchOption.Visible = true;
                    pnlAdvancedSearchLink.Visible = false;
                }
                else
                {
                    pnlAdvancedSearchOption.Visible = false;
                    pnlAdvancedSearchLink.Visible = true;
                }
            }
            RegularExpressionChanged();
        }

        /// <summary>
        /// Regex mode hides the simple help text and forces accent sensitivity off and disabled.
        /// Turning regex off enables the box again but leaves it unchecked.
        /// </summary>
        private void RegularExpressionChanged()
        {
            if (chkRegularExpression.Checked)
            {
                chkAccentSensitive.Enabled = false;
                chkAccentSensitive.Checked = false;
                pnlSimpleHelpText.Visible = false;
            }
            else
            {
                chkAccentSensitive.Enabled = true;
                pnlSimpleHelpText.Visible = true;
            }
        }

        /// <summary>
        /// In reference mode only the controller's current document is offered; otherwise every
        /// document of the review is offered. Either way, only Word-family formats are listed, with
        /// the HTML-encoded title as text and the object id as value.
        /// </summary>
        private void ResetDocumentList()
        {
            cbl_Document.ClearSelection();
            cbl_Document.Items.Clear();

            if (ListSelectedDocumentOnly())
            {
                DocumentDTO documentDTO = _bsMgr.GetDocument(_loginContext, _controller.DocumentId, _reviewId);
                if (_appMgr.isFileFormatOfMsWordFamily(documentDTO))
                {
                    cbl_Document.Items.Add(
                        new ListItem
                        {
                            Text = HttpUtility.HtmlEncode(documentDTO.Title),
                            Value = documentDTO.ObjectId.ToString()
                        });
                }
            }
            else
            {
                DocumentDTO[] documentDTOArr = _bsMgr.ListDocuments(_loginContext, _reviewId, true, false);

                foreach (DocumentDTO dto in documentDTOArr)
                {
                    if (_appMgr.isFileFormatOfMsWordFamily(dto))
                    {
                        cbl_Document.Items.Add(
                            new ListItem
                            {
                                Text = HttpUtility.HtmlEncode(dto.Title),
                                Value = dto.ObjectId.ToString()
                            });
                    }
                }
            }

            // With no eligible document the whole search table is hidden. Otherwise the
            // controller's current document is preselected when it is in the list.
            if (cbl_Document.Items.Count == 0)
            {
                lblError.Visible = true;
                lblError.Text = GetLocalResourceObject("NoWordDocument").ToString();
                tblSearchOption.Visible = false;
            }
            else
            {
                ListItem item = cbl_Document.Items.FindByValue(_controller.DocumentId.ToString());
                if (item != null)
                {
                    cbl_Document.SelectedValue = _controller.DocumentId.ToString();
                }
            }
        }

        private bool ListSelectedDocumentOnly()
        {
            return _controller.ReferenceMode;
        }

        /// <summary>
        /// Each checkbox is checked exactly when a stored SearchSettings entry for this subject has
        /// the matching StringParam1. Accent sensitivity is ignored in regex mode, in line with
        /// RegularExpressionChanged.
        /// </summary>
        private void GetUserSettings()
        {
            SettingsDTO criteria = new SettingsDTO();
            criteria.RefObjectType = "Subject";
            criteria.RefObjectId = _subjectId;
            criteria.EntryName = "SearchSettings";

            List<SettingsDTO> lstUserSetting = _bsMgr.ListSettings(_loginContext, criteria, 0, 5).ToList();

            chkIncludeCommentOpenChanges.Checked = (lstUserSetting.Where(s => s.StringParam1 == "IncludeCommentOpenChanges").FirstOrDefault() != null);
            chkRegularExpression.Checked = (lstUserSetting.Where(s => s.StringParam1 == "RegularExpression").FirstOrDefault() != null);
            chkCaseSensitive.Checked = (lstUserSetting.Where(s => s.StringParam1 == "CaseSensitive").FirstOrDefault() != null);
            if (chkRegularExpression.Checked)
            {
                chkAccentSensitive.Checked = false;
            }
            else
            {
                chkAccentSensitive.Checked = (lstUserSetting.Where(s => s.StringParam1 == "AccentSensitive").FirstOrDefault() != null);
            }

        }

        /// <summary>
        /// Builds one settings row per checked option, so case and regex checked gives two rows.
        /// With nothing checked, the subject's SearchSettings entries are deleted instead of saving
        /// an empty array.
        /// </summary>
        private void SaveUserSettings()
        {
            List<SettingsDTO> lstUserSetting = new List<SettingsDTO>();
            SettingsDTO settingDTO;

            if (chkIncludeCommentOpenChanges.Checked)
            {
                settingDTO = new SettingsDTO();
                settingDTO.RefObjectType = "Subject";
                settingDTO.RefObjectId = _subjectId;
                settingDTO.EntryName = "SearchSettings";
                settingDTO.StringParam1 = "IncludeCommentOpenChanges";
                lstUserSetting.Add(settingDTO);
            }
            if (chkCaseSensitive.Checked)
            {
                settingDTO = new SettingsDTO();
                settingDTO.RefObjectType = "Subject";
                settingDTO.RefObjectId = _subjectId;
                settingDTO.EntryName = "SearchSettings";
                settingDTO.StringParam1 = "CaseSensitive";
                lstUserSetting.Add(settingDTO);
            }
            if (chkAccentSensitive.Checked)
            {
                settingDTO = new SettingsDTO();
                settingDTO.RefObjectType = "Subject";
                settingDTO.RefObjectId = _subjectId;
                settingDTO.EntryName = "SearchSettings";
                settingDTO.StringParam1 = "AccentSensitive";
                lstUserSetting.Add(settingDTO);
            }
            if (chkRegularExpression.Checked)
            {
                settingDTO = new SettingsDTO();
                settingDTO.RefObjectType = "Subject";
                settingDTO.RefObjectId = _subjectId;
                settingDTO.EntryName = "SearchSettings";
                settingDTO.StringParam1 = "RegularExpression";
                lstUserSetting.Add(settingDTO);
            }

            if (lstUserSetting.Count > 0)
            {
                _bsMgr.SaveSettings(_loginContext, lstUserSetting.ToArray(), true);
            }
            else
            {
                _bsMgr.DeleteSettings(_loginContext,
                    "Subject",
                    _subjectId,
                    "SearchSettings");
            }
        }

        #endregion

        #region common methods
        /// <summary>
        /// A null paragraph id is written as "-1". The id goes into the banner frame's txtNavigator
        /// field, through window.opener when comments open in a popup or the format is UNKNOWN, and
        /// the try/catch ignores pages where that frame is missing.
        /// </summary>
        private void recordNavigationByParagraphId(string ParagraphId)
        {
            string strParagraphId = (ParagraphId == null) ? "-1" : ParagraphId;

            string script = "";
            if (_controller.CommentLocation == "popup" || _controller.FileFormatDTO.FormatName.ToString() == "UNKNOWN")
            {
                script = "<script>try{window.opener.getTopmostFrame('banner').document.forms['Form1'].elements['txtNavigator'].value='" + strParagraphId + "';}catch(e){}</script>";
            }
            else
            {
                script = "<script>try{getTopmostFrame('banner').document.forms['Form1'].elements['txtNavigator'].value='" + strParagraphId + "';}catch(e){}</script>";
            }


            // RegisterClientScriptBlock keeps only the first block per type and key, so a second
            // call with the same key in one request adds nothing.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "clientScript", script);
        }
        /// <summary>
        /// Returns false in inline editing mode and for feedback documents, and true otherwise. The
        /// result is passed to NavigateToParagraph as its comment flag.
        /// </summary>
        private bool ShowComment(ContextSearchDTO contextSearchDTO)
        {
            if (_controller.InlineEditing == "InlineEditing")
            {
                    return false;
            }

            if (contextSearchDTO != null)
            {
                if (contextSearchDTO.IsFeedbackDocument)
                    return false;
            }

            return true;
        }
        #endregion
    }
}
