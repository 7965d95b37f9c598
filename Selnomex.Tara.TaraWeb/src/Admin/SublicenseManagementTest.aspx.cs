/*
 * Renders a SysAdmin-only diagnostics page for license files. On a GET it shows the license
 * manager status and a grid of every license file, and if a licenseId is in the query string it
 * also fills a detail section for that license. The detail section is filled from several
 * business-service lookups: blacklist, grace period, threshold email, workgroup consistency,
 * workgroups, subjects, admins and consumption counts. All rendering happens only when the request
 * is not a postback, so the button and checkbox handlers rebuild the URL with ConstructUrl and
 * redirect, which turns each interaction into a fresh GET carrying licenseId and sortbyparent.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using log4net;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class SublicenseManagementTest : TaraPage
    {
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Everything is built only on the first request; postbacks just run the event
            // handlers, which redirect back here.
            if (!IsPostBack)
            {
                if (!_bsMgr.IsSysAdmin(_loginContext))
                {
                    throw new TaraUserException(TaraUserExceptionCode.ACCESS_DENIED, "Only SysAdmin can access this page.");
                }

                // The text is encoded before newlines become <br/>, so the inserted tags survive
                // while any markup in the status text does not.
                lblStatus.Text = HttpUtility.HtmlEncode(_bsMgr.GetLicenseManagerStatus(_loginContext)).Replace(Environment.NewLine, "<br/>");

                // Query all license files
                List<LicenseFileDTO> licenseFileDTOs = _bsMgr.GetAllLicenseFiles(_loginContext);
                bool sortByParent = false;
                // bool.TryParse accepts "true" in any letter case; any other value, or a missing
                // key, leaves sortByParent false and keeps the service's order.
                if (Request.QueryString["sortbyparent"] != null) {
                    if (bool.TryParse(Request.QueryString["sortbyparent"], out sortByParent)) {
                        if (sortByParent) {
                            // OrderBy is a stable sort, so licenses that share a parent id keep
                            // their original relative order.
                            licenseFileDTOs = licenseFileDTOs.OrderBy(x => x.ParentLicenseFileId).ToList();
                        }
                    }
                }
                // This has to be set before DataBind, because grdAllLicense_OnItemDataBound reads
                // chkSortByParent.Checked while building each row's links.
                chkSortByParent.Checked = sortByParent;
                grdAllLicenseFile.DataSource = licenseFileDTOs;
                grdAllLicenseFile.DataBind();

                int licenseId = 0;
                if (Request.QueryString["licenseId"] != null)
                {
                    // On a parse failure TryParse sets licenseId to 0, and LoadLicenseData then
                    // hides the detail section rather than looking anything up.
                    if (int.TryParse(Request.QueryString["licenseId"], out licenseId))
                    {
                        // Load license data to 2nd section
                        LoadLicenseData(licenseId);
                    }
                }

                // Zero stands for "no license selected", so the box is left blank rather than
                // showing "0".
                if (licenseId == 0)
                {
                    txtBoxObjectId.Text = "";
                } else 
                {
                    txtBoxObjectId.Text = licenseId.ToString();
                }
            }
        }

        /// <summary>
        /// Fills the detail panel for one license. It gathers all data first inside one try block
        /// and then renders from whatever variables were set.
        /// </summary>
        private void LoadLicenseData(int licenseId)
        {
            // An id of 0 hides the whole result panel.
            if (licenseId != 0)
            {
                pnResult.Visible = true;

                LicenseFileDTO licenseFileDTO = null;
                List<LicenseCountDTO> licenseCountDTOs = null;
                List<WorkgroupDTO> workgroupDTOs = null;
                List<SubjectDTO> subjectDTOs = null;
                List<SubjectDTO> sysAdminDTOs = null;
                List<WorkgroupMemberDTO> adminMemberDTOs = null;
                string blacklistRemarks = "";
                SettingsDTO settingsDTOLastEmailSent = null;
                bool isInGracePeriod = false;
                string workgroupError = "";
                // Any exception here is swallowed. Values fetched before the failing call keep
                // their results and later ones stay null, so a failure in GetLicenseFile (or a
                // null license) leaves licenseFileDTO null and leads to "No Results Found!".
                try {
                    // Get license file by ObjectId
                    licenseFileDTO = _bsMgr.GetLicenseFile(_loginContext, licenseId);

                    // A non-null setting is read below as "a threshold email was sent", and its
                    // DateParam1 is shown as the send date.
                    settingsDTOLastEmailSent = _bsMgr.GetSettings(_loginContext, "LicenseFile", licenseFileDTO.ObjectId,
                                                "LicenseThresholdEmailSent", false);

                    if (_bsMgr.IsLicenseFileInBlacklist(_loginContext, licenseFileDTO.ObjectId))
                    {
                        // Get blacklist remarks
                        blacklistRemarks = _bsMgr.GetLicenseFileBlacklistRemarks(_loginContext, licenseFileDTO.ObjectId);
                    }

                    isInGracePeriod = _bsMgr.IsLicenseFileInGracePeriod(_loginContext, licenseFileDTO.ObjectId);

                    // The license's own WorkgroupId is looked up separately so GetWorkgroupError
                    // can detect a missing or mismatched workgroup.
                    WorkgroupDTO workgroupDTO = _bsMgr.GetWorkgroup(_loginContext, licenseFileDTO.WorkgroupId);
                    workgroupError = GetWorkgroupError(licenseFileDTO, workgroupDTO);

                    // Get workgroups of license
                    workgroupDTOs = _bsMgr.ListWorkgroupsForLicense(_loginContext, licenseId);

                    // Get subjects of workgroups
                    subjectDTOs = new List<SubjectDTO>();
                    // Subjects from every workgroup are appended in workgroup order with no
                    // de-duplication, so the grid may list the same subject more than once.
                    foreach (WorkgroupDTO workgroup in workgroupDTOs)
                    {
                        subjectDTOs.AddRange(_bsMgr.GetListOfSubjectsByHomeWorkgroupId(_loginContext, workgroup.ObjectId));
                    }

                    // Get SysAdmins
                    sysAdminDTOs = _bsMgr.GetListOfSubjectsBySystemRole(_loginContext, "SYSADMIN");

                    // Get license admins of root workgroup
                    adminMemberDTOs = _bsMgr.ListWorkgroupMembers(_loginContext, licenseFileDTO.WorkgroupId, 0, "Workgroup", "Admin", false).ToList();

                    // License count
                    licenseCountDTOs = _bsMgr.GetLicenseFileConsumptionCounts(_loginContext, licenseId);
                } catch (Exception) {

                }

                // The rest of the page is rendered only once the license itself was found; the
                // other lookups may still be null if the try block failed part way.
                if (licenseFileDTO != null)
                {
                    lblResult.Text = "Results";

                    pnResultValue.Visible = true;
                    // The license's ToString output is encoded first and then gets <br/> for each
                    // newline, the same way the status text is handled.
                    StringBuilder sb = new StringBuilder(HttpUtility.HtmlEncode(licenseFileDTO.ToString()).Replace(Environment.NewLine, "<br/>"));
                    if (!string.IsNullOrEmpty(blacklistRemarks))
                    {
                        sb.Append("<br/>");
                        sb.Append("License in blacklist due to: ");
                        sb.Append(HttpUtility.HtmlEncode(blacklistRemarks));
                    }
                    else
                    {
                        sb.Append("<br/>");
                        sb.Append("License not in blacklist.");
                    }

                    if (isInGracePeriod)
                    {
                        sb.Append("<br/>");
                        sb.Append("License in grace period.");
                    }
                    else
                    {
                        sb.Append("<br/>");
                        sb.Append("License not in grace period.");
                    }

                    if (settingsDTOLastEmailSent != null) {
                        sb.Append("<br/>");
                        sb.Append("Threshold email sent on: ");
                        sb.Append(settingsDTOLastEmailSent.DateParam1);
                    } else {
                        sb.Append("<br/>");
                        sb.Append("No threshold email sent.");
                    }

                    // An empty string from GetWorkgroupError means the license and workgroup
                    // agree, so nothing is added.
                    if (!string.IsNullOrEmpty(workgroupError)) {
                        sb.Append("<br/>");
                        sb.Append("License is orphaned due to: ");
                        sb.Append(HttpUtility.HtmlEncode(workgroupError));
                    }

                    lblLicenseStatus.Text = sb.ToString();

                    // License count
                    if (licenseCountDTOs != null && licenseCountDTOs.Count > 0)
                    {
                        // With no counts the grid is not bound, and unlike the sections below no
                        // "none" label is set.
                        grdLicenseCount.DataSource = licenseCountDTOs;
                        grdLicenseCount.DataBind();
                    }

                    // Workgroups
                    if (workgroupDTOs != null && workgroupDTOs.Count > 0) {
                        lblWorkgroupByLicenseId.Text = "Workgroup by LicenseId";
                        grdWorkgroups.DataSource = workgroupDTOs;
                        grdWorkgroups.DataBind();
                    } else {
                        lblWorkgroupByLicenseId.Text = "No workgroup by licenseId";
                    }

                    // Subjects
                    if (subjectDTOs != null && subjectDTOs.Count > 0) {
                        lblSubjectByHomeworkgroupId.Text = "Subject by HomeworkgroupId";
                        grdSubjects.DataSource = subjectDTOs;
                        grdSubjects.DataBind();
                    } else {
                        lblSubjectByHomeworkgroupId.Text = "No subject by homeworkgroupId";
                    }

                    // SysAdmin
                    if (sysAdminDTOs != null && sysAdminDTOs.Count > 0) {
                        lblSysAdmin.Text = "SysAdmin";
                        grdSysAdmin.DataSource = sysAdminDTOs;
                        grdSysAdmin.DataBind();
                    }
                    else {
                        lblSysAdmin.Text = "No SysAdmin";
                    }

                    // License Admin
                    if (adminMemberDTOs != null && adminMemberDTOs.Count > 0) {
                        lblLicenseAdmin.Text = "License Admin";
                        grdLicenseAdmin.DataSource = adminMemberDTOs;
                        grdLicenseAdmin.DataBind();
                    }
                    else {
                        lblLicenseAdmin.Text = "No license admin";
                    }
                }
                else
                {
                    lblResult.Text = "No Results Found!";
                    pnResultValue.Visible = false;
                }
            }
            else
            {
                pnResult.Visible = false;
            }
        }

        /// <summary>
        /// Returns "" when the workgroup exists and its LicenseId equals the license's ObjectId.
        /// For example, license 12 whose workgroup has LicenseId 15 gets the mismatch text, and a
        /// null workgroup gets the does-not-exist text.
        /// </summary>
        private static string GetWorkgroupError(LicenseFileDTO licenseFile, WorkgroupDTO workgroup) {
            String error = "";
            if (workgroup != null) {
                if (workgroup.LicenseId != licenseFile.ObjectId) {
                    error = "Workgroup's licenseId does not match License's workgroupId";
                }
            } else {
                error = "Workgroup does not exists";
            }
            return error;
        }

        /// <summary>
        /// An empty or non-numeric box parses to 0, so the redirect URL leaves out licenseId and
        /// the detail section is hidden.
        /// </summary>
        protected void btnGo_OnClick(object sender, EventArgs e)
        {
            int licenseId;
            int.TryParse(txtBoxObjectId.Text, out licenseId);
            Response.Redirect(ConstructUrl(licenseId, chkSortByParent.Checked));
        }

        /// <summary>
        /// Keeps the typed id and only flips the sort flag; the redirect causes PageLoadEvent to
        /// re-sort and re-bind.
        /// </summary>
        protected void chkSortByParent_CheckChanged(object sender, EventArgs args)
        {
            int licenseId;
            int.TryParse(txtBoxObjectId.Text, out licenseId);
            Response.Redirect(ConstructUrl(licenseId, chkSortByParent.Checked));
        }

        /// <summary>
        /// Runs once per license row and makes at least one GetWorkgroup call per row, plus
        /// blacklist and grace-period calls for rows that have a workgroup error. Header and footer
        /// rows carry no LicenseFileDTO, so they are skipped before the cast.
        /// </summary>
        protected void grdAllLicense_OnItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                HyperLink lnkLicenseId = (HyperLink)e.Item.FindControl("lnkLicenseId");
                HyperLink lnkParentLicenseId = (HyperLink)e.Item.FindControl("lnkParentLicenseId");
                Label lblWorkgroupId = (Label)e.Item.FindControl("lblWorkgroupId");
                Label lblWorkgroupName = (Label)e.Item.FindControl("lblWorkgroupName");
                HyperLink lnkWorkgroupLicenseId = (HyperLink)e.Item.FindControl("lnkWorkgroupLicenseId");
                Label lblLicenseRemarks = (Label)e.Item.FindControl("lblLicenseRemarks");
                LicenseFileDTO licenseFileDTO = (LicenseFileDTO)e.Item.DataItem;
                lnkLicenseId.Text = licenseFileDTO.ObjectId.ToString();
                // Each link keeps the current sort flag, so following it keeps the grid's order.
                lnkLicenseId.NavigateUrl = ConstructUrl(licenseFileDTO.ObjectId, chkSortByParent.Checked);
                lnkParentLicenseId.Text = licenseFileDTO.ParentLicenseFileId.ToString();
                // A parent id of 0 is shown as "0", but ConstructUrl then leaves out licenseId, so
                // that link only reloads the list.
                lnkParentLicenseId.NavigateUrl = ConstructUrl(licenseFileDTO.ParentLicenseFileId, chkSortByParent.Checked);
                lblWorkgroupId.Text = licenseFileDTO.WorkgroupId.ToString();
                WorkgroupDTO workgroupDTO = _bsMgr.GetWorkgroup(_loginContext, licenseFileDTO.WorkgroupId);
                // If the workgroup is missing, the name and the workgroup-license link stay empty.
                if (workgroupDTO != null)
                {
                    lblWorkgroupName.Text = HttpUtility.HtmlEncode(workgroupDTO.WorkgroupName);
                    lnkWorkgroupLicenseId.NavigateUrl = ConstructUrl(workgroupDTO.LicenseId, chkSortByParent.Checked);
                    lnkWorkgroupLicenseId.Text = workgroupDTO.LicenseId.ToString();
                }

                // Remarks start as the workgroup error. The two checks below replace them only
                // while they are non-empty, so a license with a consistent workgroup never shows
                // blacklist or grace-period text in this grid.
                lblLicenseRemarks.Text = GetWorkgroupError(licenseFileDTO, workgroupDTO);
                if (!string.IsNullOrEmpty(lblLicenseRemarks.Text) && _bsMgr.IsLicenseFileInBlacklist(_loginContext, licenseFileDTO.ObjectId))
                {
                    // Get blacklist remarks
                    lblLicenseRemarks.Text = HttpUtility.HtmlEncode(_bsMgr.GetLicenseFileBlacklistRemarks(_loginContext, licenseFileDTO.ObjectId));
                }

                // Whatever the text was (workgroup error or blacklist remarks), grace period takes
                // precedence when it applies.
                if (!string.IsNullOrEmpty(lblLicenseRemarks.Text) && _bsMgr.IsLicenseFileInGracePeriod(_loginContext, licenseFileDTO.ObjectId))
                {
                    lblLicenseRemarks.Text = "License is in grace period";
                }

                // Mark the row as an error if license has remarks
                if (!string.IsNullOrEmpty(lblLicenseRemarks.Text))
                {
                    // Any remaining remark, whichever step produced it, marks the whole row with
                    // the "error" CSS class.
                    e.Item.CssClass = "error";
                }
            }
        }

        /// <summary>
        /// Maps one SubjectDTO to its three labels; only the free-text name is HTML-encoded, since
        /// the ids are integers.
        /// </summary>
        protected void grdSubjects_OnItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                Label lblSubjectId = (Label)e.Item.FindControl("lblSubjectId");
                Label lblSubjectName = (Label)e.Item.FindControl("lblSubjectName");
                Label lblHomeWorkgroupId = (Label)e.Item.FindControl("lblHomeWorkgroupId");
                SubjectDTO subjectDTO = (SubjectDTO)e.Item.DataItem;
                lblSubjectId.Text = subjectDTO.ObjectId.ToString();
                lblSubjectName.Text = HttpUtility.HtmlEncode(subjectDTO.FullName);
                lblHomeWorkgroupId.Text = subjectDTO.HomeWorkgroupId.ToString();
            }
        }

        /// <summary>
        /// Each row is a WorkgroupMemberDTO, and its subject details come from the nested
        /// SubjectDTO.
        /// </summary>
        protected void grdLicenseAdmin_OnItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                Label lblSubjectId = (Label)e.Item.FindControl("lblAdminSubjectId");
                Label lblSubjectName = (Label)e.Item.FindControl("lblAdminSubjectName");
                Label lblWorkgroupId = (Label)e.Item.FindControl("lblAdminWorkgroupId");
                Label lblWorkgroupRole = (Label)e.Item.FindControl("lblAdminRole");
                Label lblSubjectEmail = (Label)e.Item.FindControl("lblAdminEmail");
                WorkgroupMemberDTO workgroupMemberDTO = (WorkgroupMemberDTO)e.Item.DataItem;
                lblSubjectId.Text = workgroupMemberDTO.SubjectDTO.ObjectId.ToString();
                lblSubjectName.Text = HttpUtility.HtmlEncode(workgroupMemberDTO.SubjectDTO.FullName);
                lblWorkgroupId.Text = workgroupMemberDTO.WorkgroupId.ToString();
                lblWorkgroupRole.Text = HttpUtility.HtmlEncode(workgroupMemberDTO.WorkgroupRole);
                lblSubjectEmail.Text = HttpUtility.HtmlEncode(workgroupMemberDTO.SubjectDTO.MailAddress);
            }
        }

        /// <summary>
        /// Rows come from the SYSADMIN system-role lookup in LoadLicenseData.
        /// </summary>
        protected void grdSysAdmin_OnItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                Label lblSubjectId = (Label)e.Item.FindControl("lblSysAdminSubjectId");
                Label lblSubjectName = (Label)e.Item.FindControl("lblSysAdminSubjectName");
                Label lblSystemRole = (Label)e.Item.FindControl("lblSystemRole");
                Label lblSubjectEmail = (Label)e.Item.FindControl("lblSysAdminEmail");
                SubjectDTO subjectDTO = (SubjectDTO)e.Item.DataItem;
                lblSubjectId.Text = subjectDTO.ObjectId.ToString();
                lblSubjectName.Text = HttpUtility.HtmlEncode(subjectDTO.FullName);
                lblSystemRole.Text = HttpUtility.HtmlEncode(subjectDTO.SystemRole);
                lblSubjectEmail.Text = HttpUtility.HtmlEncode(subjectDTO.MailAddress);
            }
        }

        /// <summary>
        /// Shows each workgroup returned for the license together with its parent id.
        /// </summary>
        protected void grdWorkgroups_OnItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                Label lblWorkgroupId = (Label)e.Item.FindControl("lblWorkgroupId");
                Label lblWorkgroupName = (Label)e.Item.FindControl("lblWorkgroupName");
                Label lblParentWorkgroupId = (Label)e.Item.FindControl("lblParentWorkgroupId");
                WorkgroupDTO workgroupDTO = (WorkgroupDTO)e.Item.DataItem;
                lblWorkgroupId.Text = workgroupDTO.ObjectId.ToString();
                lblWorkgroupName.Text = HttpUtility.HtmlEncode(workgroupDTO.WorkgroupName);
                lblParentWorkgroupId.Text = workgroupDTO.ParentWorkgroupId.ToString();
            }
        }

        /// <summary>
        /// Numeric counts are written as they are, and the string fields (type, level, remarks) are
        /// HTML-encoded.
        /// </summary>
        protected void grdLicenseCount_OnItemDataBound(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                Label lblLicenseType = (Label)e.Item.FindControl("lblLicenseType");
                Label lblLevel = (Label)e.Item.FindControl("lblLevel");
                Label lblLicenseCount = (Label)e.Item.FindControl("lblLicenseCount");
                Label lblActualCount = (Label)e.Item.FindControl("lblActualCount");
                Label lblUserCount = (Label)e.Item.FindControl("lblUserCount");
                Label lblSublicenseCount = (Label)e.Item.FindControl("lblSublicenseCount");
                Label lblBalanceCount = (Label)e.Item.FindControl("lblBalanceCount");
                Label lblRemarks = (Label)e.Item.FindControl("lblRemarks");
                LicenseCountDTO licenseCountDTO = (LicenseCountDTO)e.Item.DataItem;
                lblLicenseType.Text = HttpUtility.HtmlEncode(licenseCountDTO.LicenseType);
                lblLevel.Text = HttpUtility.HtmlEncode(licenseCountDTO.Level);
                lblLicenseCount.Text = licenseCountDTO.LicenseCount.ToString();
                lblUserCount.Text = licenseCountDTO.UserCount.ToString();
                lblSublicenseCount.Text = licenseCountDTO.SublicenseCount.ToString();
                lblActualCount.Text = licenseCountDTO.ActualCount.ToString();
                lblBalanceCount.Text = licenseCountDTO.BalanceCount.ToString();
                lblRemarks.Text = HttpUtility.HtmlEncode(licenseCountDTO.Remarks);
            }
        }

        private string ConstructUrl(int licenseId, bool sortByParent)
        {
            // GetLeftPart(Path) drops any existing query string, so the URL carries only the two
            // parameters set below.
            UriBuilder builder = new UriBuilder(HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Path));
            // Port -1 makes UriBuilder leave the port out of the resulting string.
            builder.Port = -1;
            NameValueCollection query = HttpUtility.ParseQueryString(builder.Query);
            // A zero id is left out so the target page shows no detail section. For example, id 42
            // with sorting gives "...?licenseId=42&sortbyparent=true", and 0 with no sorting gives
            // the bare path.
            if (licenseId != 0)
            {
                query["licenseId"] = licenseId.ToString();
            }
            if (sortByParent) {
                query["sortbyparent"] = "true";
            }
            // The collection's ToString URL-encodes the pairs and joins them with "&".
            builder.Query = query.ToString();
            return builder.ToString();
        }
    }
}
