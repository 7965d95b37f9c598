/*
 * Builds a licence usage page for the signed-in user's workgroup. It finds the workgroup and its
 * licence file, decides whether the licence is a master, a sublicence or one attached from another
 * workgroup, and fills fixed tables with licensed, sublicensed, in-use and available counts per
 * level. Page load runs the lookup, the admin check, the customer name and then ListLicenseInfo,
 * which fills the top tables and binds a repeater with one row per workgroup that owns a
 * sublicence of the current master. Each bound row adds its counts into the totalSub fields, and
 * the repeater's PreRender handler later writes those sums into the sublicence total tables, so
 * binding must finish before PreRender reads them. Four link buttons pass control to a report
 * page, either in a printable window or through a redirect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

using System.Globalization;
using static Selnomex.Tara.BSInterface.LicenseFiles;

namespace Selnomex.Tara.TaraWeb.SysUtils
{
    public class License : TaraPage
    {
        protected HtmlForm Form1;
        protected Label Label1;
        protected Literal lit_CustomerName;
        protected Panel pn_TotalMasterLicense;
        protected Label lblWorkgroupTitle_MasterLicense;
        protected HtmlTable tblMasterLicenseSelleTra;
        protected Label lblSelleTraType;
        protected Label lblSelleTraTitle;
        protected Label Label20;
        protected Label Label18;
        protected Label Label21;
        protected Label Label22;
        protected Label lblMasterRemark;
        protected Label Label23;
        protected Label valMaster_StandardLicensed;
        protected Label valMaster_StandardInSub;
        protected Label valMaster_StandardInUse;
        protected Label valMaster_StandardAvailable;
        protected Label valMaster_StandardRemark;
        protected Label Label24;
        protected Label valMaster_EnhancedLicensed;
        protected Label valMaster_EnhancedInSub;
        protected Label valMaster_EnhancedInUse;
        protected Label valMaster_EnhancedAvailable;
        protected Label valMaster_EnhancedRemark;
        protected Label Label25;
        protected Label valMaster_PowerLicensed;
        protected Label valMaster_PowerInSub;
        protected Label valMaster_PowerInUse;
        protected Label valMaster_PowerAvailable;
        protected Label valMaster_PowerRemark;
        protected Label Label26;
        protected Label valMaster_TotalSelleTraAvailable;
        protected Panel pn_MasterCompose;
        protected HtmlTable tblMasterLicensePleaseCompose;
        protected Label lblPleaseComposeType;
        protected Label lblPleaseComposeTitle;
        protected Label lblLicensed2;
        protected Label lblInSub2;
        protected Label lblInUse2;
        protected Label lblAvailable2;
        protected Label lblTotalMasterRemark2;
        protected Label Label32;
        protected Label valMaster_ComposeLicensed;
        protected Label valMaster_ComposeInSub;
        protected Label valMaster_ComposeInUse;
        protected Label valMaster_ComposeAvailable;
        protected Label valMaster_ComposeRemark;
        protected Label Label33;
        protected Label valMaster_TotalPleaseComposeAvailable;
        protected Panel pn_TotalSubLicense;
        protected Label lblTotalSubLicenseTitle;
        protected HtmlTable tblTotalSubLicenseSelleTra;
        protected Label Label2;
        protected Label Label3;
        protected Label Label4;
        protected Label Label5;
        protected Label Label6;
        protected Label lblTotalSubRemark;
        protected Label Label7;
        protected Label valTotalSub_StandardLicensed;
        protected Label valTotalSub_StandardInUse;
        protected Label valTotalSub_StandardAvailable;
        protected Label valTotalSub_StandardRemark;
        protected Label Label8;
        protected Label valTotalSub_EnhancedLicensed;
        protected Label valTotalSub_EnhancedInUse;
        protected Label valTotalSub_EnhancedAvailable;
        protected Label valTotalSub_EnhancedRemark;
        protected Label Label9;
        protected Label valTotalSub_PowerLicensed;
        protected Label valTotalSub_PowerInUse;
        protected Label valTotalSub_PowerAvailable;
        protected Label valTotalSub_PowerRemark;
        protected Label Label10;
        protected Label valTotalSub_TotalSelleTraAvailable;
        protected Panel pn_TotalSubCompose;
        protected HtmlTable tblTotalSubLicensePleaseCompose;
        protected Label Label11;
        protected Label Label12;
        protected Label Label13;
        protected Label Label14;
        protected Label Label15;
        protected Label lblTotalSubRemark2;
        protected Label Label16;
        protected Label valTotalSub_ComposeLicensed;
        protected Label valTotalSub_ComposeInUse;
        protected Label valTotalSub_ComposeAvailable;
        protected Label valTotalSub_ComposeRemark;
        protected Label Label17;
        protected Label valTotalSub_TotalPleaseComposeAvailable;
        protected Repeater rptLicenseInfo;
        protected LinkButton cmd_GenerateConfiguredRpt;
        protected PlaceHolder plcGenerateConfiguredCSVRpt;
        protected LinkButton cmd_GenerateConfiguredCSVRpt;
        protected HtmlTableRow tr_ActiveUsersRpt;
        protected LinkButton cmd_GenerateActiveRpt;
        protected PlaceHolder plcGenerateActiveCSVRpt;
        protected LinkButton cmd_GenerateActiveCSVRpt;
        protected Label lblLicenseTypeWarning;

        /// <summary>
        /// Set from the login context in GetCurrentWorkgroup; Validation and the exception messages
        /// read it after that.
        /// </summary>
        private int CurrentWorkgroupId = 0;
        private WorkgroupDTO CurrentWorkgroupDTO = new WorkgroupDTO();
        /// <summary>
        /// Replaced in GetCurrentWorkgroup by the licence file of the current workgroup; its
        /// WorkgroupId and ParentLicenseFileId decide CurrentMode.
        /// </summary>
        private LicenseFileDTO CurrentLicenseFileDTO = new LicenseFileDTO();
        private List<LicenseFileDTO> lstLicenseFileDTO = new List<LicenseFileDTO>();
        /// <summary>
        /// Stays MASTER until GetCurrentWorkgroup classifies the licence; ListLicenseInfo and
        /// rptLicenseInfo_OnPreRender both branch on it.
        /// </summary>
        public MODE CurrentMode = MODE.MASTER;
        /// <summary>
        /// Incremented once for each non-header, non-footer repeater item in
        /// rptLicenseInfo_OnItemDataBound.
        /// </summary>
        public int counter = 0;        

        /// <summary>
        /// Running sums over all repeater rows, filled during data binding and written out by
        /// rptLicenseInfo_OnPreRender. A page instance serves one request, so they start at zero
        /// each time.
        /// </summary>
        private int totalSubStandardLicensed = 0;
        private int totalSubStandardInUse = 0;
        private int totalSubStandardAvailable = 0;

        private int totalSubEnhancedLicensed = 0;
        private int totalSubEnhancedInUse = 0;
        private int totalSubEnhancedAvailable = 0;

        private int totalSubPowerLicensed = 0;
        private int totalSubPowerInUse = 0;
        private int totalSubPowerAvailable = 0;

        /// <summary>
        /// The Compose sums only include rows whose Compose panel became visible, that is rows with
        /// a Compose LicenseCount above zero.
        /// </summary>
        private int totalSubComposeLicensed = 0;
        private int totalSubComposeInUse = 0;
        private int totalSubComposeAvailable = 0;

        /// <summary>
        /// ATTACHED means the licence file belongs to a workgroup other than the current one;
        /// MASTER and SUB are told apart by ParentLicenseFileId being zero or not.
        /// </summary>
        public enum MODE { MASTER, SUB, ATTACHED };

        /// <summary>
        /// The order matters: GetCurrentWorkgroup sets CurrentWorkgroupId, CurrentWorkgroupDTO and
        /// CurrentMode, which every later step reads, and ListLicenseInfo binds the repeater whose
        /// item handler fills the totals. A failed lookup or a failed admin check throws
        /// TaraUserException, and the steps after it do not run.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            GetCurrentWorkgroup();
            Validation();
            DefaultInfo();
            ListLicenseInfo();

            // When tablet mode is allowed for this login, only the two CSV report links are
            // hidden; the printable-window links stay visible.
            if (_appMgr.IsTabletModeAllowed(_loginContext))
            {
                plcGenerateActiveCSVRpt.Visible = false;
                plcGenerateConfiguredCSVRpt.Visible = false;
            }
        }

        /// <summary>
        /// Runs after the repeater has bound, so the totalSub fields already hold the sums of every
        /// sublicence row. It first hides both total panels and column 3 of the two master tables.
        /// It shows them again only for a master licence that has at least one sublicence.
        /// </summary>
        protected void rptLicenseInfo_OnPreRender(object sender, EventArgs e)
        {
            pn_TotalSubLicense.Visible = false;
            pn_TotalSubCompose.Visible = false;

            // ShowTableColumn takes 1-based column numbers, so 3 means the third cell of each row.
            ShowTableColumn(ref tblMasterLicenseSelleTra, 3, false);
            ShowTableColumn(ref tblMasterLicensePleaseCompose, 3, false);
            
            if (CurrentMode == MODE.MASTER)
            {
                // Queried again here because ListLicenseInfo keeps its list in a local variable;
                // only the count is used.
                List<LicenseFileDTO> lstAllSublicenses = _bsMgr.LicenseFiles.GetAllSublicenseFiles(_loginContext, CurrentWorkgroupDTO.LicenseId);
                // Column 5 of both total tables stays hidden, because DisplayRemark is never
                // called for these tables.
                ShowTableColumn(ref tblTotalSubLicenseSelleTra, 5, false);
                ShowTableColumn(ref tblTotalSubLicensePleaseCompose, 5, false);
                if (lstAllSublicenses.Count > 0)
                {
                    pn_TotalSubLicense.Visible = true;
                    ShowTableColumn(ref tblMasterLicenseSelleTra, 3, true);
                    // The int overload of DisplayCount shows negatives in parentheses with the
                    // negative style; for example, a summed balance of -2 renders as (2).
                    DisplayCount(ref valTotalSub_StandardLicensed, totalSubStandardLicensed);
                    DisplayCount(ref valTotalSub_StandardInUse, totalSubStandardInUse);
                    DisplayCount(ref valTotalSub_StandardAvailable, totalSubStandardAvailable);

                    DisplayCount(ref valTotalSub_EnhancedLicensed, totalSubEnhancedLicensed);
                    DisplayCount(ref valTotalSub_EnhancedInUse, totalSubEnhancedInUse);
                    DisplayCount(ref valTotalSub_EnhancedAvailable, totalSubEnhancedAvailable);

                    DisplayCount(ref valTotalSub_PowerLicensed, totalSubPowerLicensed);
                    DisplayCount(ref valTotalSub_PowerInUse, totalSubPowerInUse);
                    DisplayCount(ref valTotalSub_PowerAvailable, totalSubPowerAvailable);

                    // The grand total is built from the raw sums with ToString, so a negative sum
                    // appears here as, for example, -2 without the negative style.
                    valTotalSub_TotalSelleTraAvailable.Text = (totalSubStandardAvailable + totalSubEnhancedAvailable + totalSubPowerAvailable).ToString();
                    // The Compose total panel appears only when at least one row added Compose
                    // licences.
                    if (totalSubComposeLicensed > 0)
                    {
                        pn_TotalSubCompose.Visible = true;
                        ShowTableColumn(ref tblMasterLicensePleaseCompose, 3, true);
                        DisplayCount(ref valTotalSub_ComposeLicensed, totalSubComposeLicensed);
                        DisplayCount(ref valTotalSub_ComposeInUse, totalSubComposeInUse);
                        DisplayCount(ref valTotalSub_ComposeAvailable, totalSubComposeAvailable);
                        // Copies the rendered text, so a negative balance shows in its
                        // parenthesised form here as well.
                        valTotalSub_TotalPleaseComposeAvailable.Text = valTotalSub_ComposeAvailable.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Fills one repeater row for a workgroup that owns a sublicence. It reads that licence
        /// file and its consumption counts, writes per-level cells into the row's own controls
        /// found by ID, and adds each level into the page-wide totalSub fields.
        /// </summary>
        protected void rptLicenseInfo_OnItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header and footer items are skipped; every other item type is treated as a data row
            // carrying a WorkgroupDTO.
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                Panel pnReview = (Panel)e.Item.FindControl("pnLicenseSelleTra");
                Panel pnCompose = (Panel)e.Item.FindControl("pnLicensePleaseCompose");
                pnReview.Visible = true;
                pnCompose.Visible = false;
                Label lblWorkgroupTitle_Standard = (Label)e.Item.FindControl("lblWorkgroupTitle");
                Label lblWorkgroupTitle_Active = (Label)e.Item.FindControl("lblSelleTraTitle");
                Label lblWorkgroupTitle_Named = (Label)e.Item.FindControl("lblPleaseComposeTitle");
                WorkgroupDTO wGrp = (WorkgroupDTO)e.Item.DataItem;
                // lstCheck is only used to choose the Master or Sub title suffix through
                // ParentLicenseFileId.
                LicenseFileDTO lstCheck = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, wGrp.LicenseId);
                List<LicenseCountDTO> lstLicenseCountDTO = _bsMgr.LicenseFiles.GetLicenseFileConsumptionCounts(_loginContext, wGrp.LicenseId);
                // When the counts call returns null, the row keeps its template defaults, the
                // totals are left unchanged and only counter moves.
                if (lstLicenseCountDTO != null)
                {
                    lblWorkgroupTitle_Standard.Text = string.Format("{0} ({1})", LoadBreadcrumbTrail(wGrp.ObjectId), lstCheck.ParentLicenseFileId == 0 ? GetLocalResourceObject("MasterLicense").ToString() : GetLocalResourceObject("SubLicense").ToString());
                    // The column title reads Active when any count entry has LicenseType Active,
                    // and Named otherwise; the Compose title is always Named.
                    lblWorkgroupTitle_Active.Text = string.Format("{0}", IsActiveLicenseType(lstLicenseCountDTO) ? GetLocalResourceObject("Active").ToString() : GetLocalResourceObject("Named").ToString());
                    lblWorkgroupTitle_Named.Text = string.Format("{0}", GetLocalResourceObject("Named").ToString());
                    // Sum of the Standard, Enhanced and Power balances for this row; for example,
                    // balances 4 and 2 with no Power entry give 6.
                    int totalNamedCount = 0;                    

                    HtmlTable tblReview = (HtmlTable)e.Item.FindControl("tblLicenseSelleTra");
                    HtmlTable tblCompose = (HtmlTable)e.Item.FindControl("tblLicensePleaseCompose");
                    // Column 5 of both row tables starts hidden; DisplayRemark shows the last
                    // column again when a level has remark text.
                    ShowTableColumn(ref tblReview, 5, false);
                    ShowTableColumn(ref tblCompose, 5, false);

                    Label valStandardLicensed = (Label)e.Item.FindControl("valStandardLicensed");
                    Label valStandardInUse = (Label)e.Item.FindControl("valStandardInUse");
                    Label valStandardAvailable = (Label)e.Item.FindControl("valStandardAvailable");
                    Label valStandardRemark = (Label)e.Item.FindControl("valStandardRemark");
                    // Each level is matched by its exact Level text. A missing level gives null,
                    // which DisplayCount shows as 0 and the sums treat as 0.
                    var Standard = lstLicenseCountDTO.Where(l => l.Level == "Standard").FirstOrDefault();
                    DisplayCount(ref valStandardLicensed, Standard, "LicenseCount");
                    // Rows show ActualCount as in use, while ShowLicenseReport uses UserCount for
                    // the top table. Rows have no sublicensed cell.
                    DisplayCount(ref valStandardInUse, Standard, "ActualCount");
                    DisplayCount(ref valStandardAvailable, Standard, "BalanceCount");
                    DisplayRemark(ref tblReview, ref valStandardRemark, Standard);
                    // Sub total
                    totalSubStandardLicensed += Standard != null ? Standard.LicenseCount : 0;
                    totalSubStandardInUse += Standard != null ? Standard.ActualCount : 0;
                    totalSubStandardAvailable += Standard != null ? Standard.BalanceCount : 0;
                    totalNamedCount += Standard != null ? Standard.BalanceCount : 0;


                    Label valEnhancedLicensed = (Label)e.Item.FindControl("valEnhancedLicensed");
                    Label valEnhancedInUse = (Label)e.Item.FindControl("valEnhancedInUse");
                    Label valEnhancedAvailable = (Label)e.Item.FindControl("valEnhancedAvailable");
                    Label valEnhancedRemark = (Label)e.Item.FindControl("valEnhancedRemark");
                    var Enhanced = lstLicenseCountDTO.Where(l => l.Level == "Enhanced").FirstOrDefault();
                    DisplayCount(ref valEnhancedLicensed, Enhanced, "LicenseCount");
                    DisplayCount(ref valEnhancedInUse, Enhanced, "ActualCount");
                    DisplayCount(ref valEnhancedAvailable, Enhanced, "BalanceCount");
                    DisplayRemark(ref tblReview, ref valEnhancedRemark, Enhanced);
                    // Sub total
                    totalSubEnhancedLicensed += Enhanced != null ? Enhanced.LicenseCount : 0;
                    totalSubEnhancedInUse += Enhanced != null ? Enhanced.ActualCount : 0;
                    totalSubEnhancedAvailable += Enhanced != null ? Enhanced.BalanceCount : 0;
                    totalNamedCount += Enhanced != null ? Enhanced.BalanceCount : 0;

                    Label valPowerLicensed = (Label)e.Item.FindControl("valPowerLicensed");
                    Label valPowerInUse = (Label)e.Item.FindControl("valPowerInUse");
                    Label valPowerAvailable = (Label)e.Item.FindControl("valPowerAvailable");
                    Label valPowerRemark = (Label)e.Item.FindControl("valPowerRemark");
                    var Power = lstLicenseCountDTO.Where(l => l.Level == "Power").FirstOrDefault();
                    DisplayCount(ref valPowerLicensed, Power, "LicenseCount");
                    DisplayCount(ref valPowerInUse, Power, "ActualCount");
                    DisplayCount(ref valPowerAvailable, Power, "BalanceCount");
                    DisplayRemark(ref tblReview, ref valPowerRemark, Power);
                    // Sub total
                    totalSubPowerLicensed += Power != null ? Power.LicenseCount : 0;
                    totalSubPowerInUse += Power != null ? Power.ActualCount : 0;
                    totalSubPowerAvailable += Power != null ? Power.BalanceCount : 0;
                    totalNamedCount += Power != null ? Power.BalanceCount : 0;

                    Label valTotalSelleTraAvailable = (Label)e.Item.FindControl("valTotalSelleTraAvailable");
                    valTotalSelleTraAvailable.Text = totalNamedCount.ToString();
                    
                    Label valComposeLicensed = (Label)e.Item.FindControl("valComposeLicensed");
                    Label valComposeInUse = (Label)e.Item.FindControl("valComposeInUse");
                    Label valComposeAvailable = (Label)e.Item.FindControl("valComposeAvailable");
                    Label valComposeRemark = (Label)e.Item.FindControl("valComposeRemark");
                    var Compose = lstLicenseCountDTO.Where(l => l.Level == "Compose").FirstOrDefault();
                    // The Compose panel shows only when this licence has Compose licences, and its
                    // counts enter the Compose sums only in that case.
                    pnCompose.Visible = Compose.LicenseCount > 0 ? true : false;
                    if (pnCompose.Visible)
                    {
                        DisplayCount(ref valComposeLicensed, Compose, "LicenseCount");
                        DisplayCount(ref valComposeInUse, Compose, "ActualCount");
                        DisplayCount(ref valComposeAvailable, Compose, "BalanceCount");
                        DisplayRemark(ref tblCompose, ref valComposeRemark, Compose);
                        // Sub total
                        totalSubComposeLicensed += Compose.LicenseCount;
                        totalSubComposeInUse += Compose.ActualCount;
                        totalSubComposeAvailable += Compose.BalanceCount;

                        Label valTotalPleaseComposeAvailable = (Label)e.Item.FindControl("valTotalPleaseComposeAvailable");
                        // Copies the already formatted text, so a negative balance shows in
                        // parentheses here too.
                        valTotalPleaseComposeAvailable.Text = valComposeAvailable.Text;
                    }
                }

                

                // Counts every data row, including rows whose counts call returned null.
                counter++;
            }
        }

        /// <summary>
        /// Registers a script block that calls openPrintableWindow on the client after the postback
        /// renders. The report page opens in a window named licensereport, and mode=configured
        /// selects the report variant.
        /// </summary>
        protected void cmd_GenerateConfiguredRpt_Click(object sender, EventArgs e)
        {
            string openwindow = "<script type=\"text/javascript\">openPrintableWindow('../Reports/GenerateReport.aspx?type=LicenseReport&mode=" + "configured" + "','licensereport')</script>";
            // The active report handler uses the same key, openwindow. ClientScript keeps only the
            // first block registered under a given type and key in one request.
            ClientScript.RegisterClientScriptBlock(this.GetType(), "openwindow", openwindow);
        }

        protected void cmd_GenerateConfiguredCSVRpt_Click(object sender, EventArgs e)
        {
            // Response.Redirect ends this response and sends the browser straight to the report
            // URL with format=1, instead of opening a separate window.
            Response.Redirect("../Reports/GenerateReport.aspx?type=LicenseReport&mode=configured&format=1");
        }

        protected void cmd_GenerateActiveRpt_Click(object sender, EventArgs e)
        {
            // Same as the configured handler, but with mode=active.
            string openwindow = "<script type=\"text/javascript\">openPrintableWindow('../Reports/GenerateReport.aspx?type=LicenseReport&mode=" + "active" + "','licensereport')</script>";
            ClientScript.RegisterClientScriptBlock(this.GetType(), "openwindow", openwindow);
        }

        protected void cmd_GenerateActiveCSVRpt_Click(object sender, EventArgs e)
        {
            // Redirect variant of the active report, with format=1 added.
            Response.Redirect("../Reports/GenerateReport.aspx?type=LicenseReport&mode=active&format=1");
        }


        #region codebehind functions

        /// <summary>
        /// Fills the fixed top tables for the current licence; isMasterLicense only chooses the
        /// title suffix. Column 6 of both tables is hidden first and reappears through
        /// DisplayRemark when a level has remark text. Here the sublicensed column shows
        /// SublicenseCount and the in-use column shows UserCount.
        /// </summary>
        private void ShowLicenseReport(LicenseFileDTO currentLicenseFileDTO, List<LicenseCountDTO> lstLicenseCountDTO, bool isMasterLicense)
        {
            lblWorkgroupTitle_MasterLicense.Text = string.Format("{0} ({1})", LoadBreadcrumbTrail(currentLicenseFileDTO.WorkgroupId), isMasterLicense ? GetLocalResourceObject("MasterLicense").ToString() : GetLocalResourceObject("SubLicense").ToString());
            lblSelleTraTitle.Text = string.Format("{0}", IsActiveLicenseType(lstLicenseCountDTO) ? GetLocalResourceObject("Active").ToString() : GetLocalResourceObject("Named").ToString());
            lblPleaseComposeTitle.Text = string.Format("{0}", GetLocalResourceObject("Named").ToString());

            int totalNamedCount = 0;            

            ShowTableColumn(ref tblMasterLicenseSelleTra, 6, false);
            ShowTableColumn(ref tblMasterLicensePleaseCompose, 6, false);

            var Standard = lstLicenseCountDTO.Where(l => l.Level == "Standard").FirstOrDefault();
            DisplayCount(ref valMaster_StandardLicensed, Standard, "LicenseCount");
            DisplayCount(ref valMaster_StandardInSub, Standard, "SublicenseCount");
            DisplayCount(ref valMaster_StandardInUse, Standard, "UserCount");
            DisplayCount(ref valMaster_StandardAvailable, Standard, "BalanceCount");
            DisplayRemark(ref tblMasterLicenseSelleTra, ref valMaster_StandardRemark, Standard);
            // Same running sum as in the repeater rows; for example, Standard 5, Enhanced 0 and
            // Power -1 give 4.
            totalNamedCount += Standard != null ? Standard.BalanceCount : 0;

            var Enhanced = lstLicenseCountDTO.Where(l => l.Level == "Enhanced").FirstOrDefault();
            DisplayCount(ref valMaster_EnhancedLicensed, Enhanced, "LicenseCount");
            DisplayCount(ref valMaster_EnhancedInSub, Enhanced, "SublicenseCount");
            DisplayCount(ref valMaster_EnhancedInUse, Enhanced, "UserCount");
            DisplayCount(ref valMaster_EnhancedAvailable, Enhanced, "BalanceCount");
            DisplayRemark(ref tblMasterLicenseSelleTra, ref valMaster_EnhancedRemark, Enhanced);
            totalNamedCount += Enhanced != null ? Enhanced.BalanceCount : 0;

            var Power = lstLicenseCountDTO.Where(l => l.Level == "Power").FirstOrDefault();
            DisplayCount(ref valMaster_PowerLicensed, Power, "LicenseCount");
            DisplayCount(ref valMaster_PowerInSub, Power, "SublicenseCount");
            DisplayCount(ref valMaster_PowerInUse, Power, "UserCount");
            DisplayCount(ref valMaster_PowerAvailable, Power, "BalanceCount");
            DisplayRemark(ref tblMasterLicenseSelleTra, ref valMaster_PowerRemark, Power);
            totalNamedCount += Power != null ? Power.BalanceCount : 0;
            valMaster_TotalSelleTraAvailable.Text = totalNamedCount.ToString();

            var Compose = lstLicenseCountDTO.Where(l => l.Level == "Compose").FirstOrDefault();
            // The Compose panel is visible only when the Compose LicenseCount is above zero;
            // otherwise its cells are left as they are in the markup.
            pn_MasterCompose.Visible = Compose.LicenseCount > 0 ? true : false;
            if (pn_MasterCompose.Visible)
            {
                DisplayCount(ref valMaster_ComposeLicensed, Compose, "LicenseCount");
                DisplayCount(ref valMaster_ComposeInSub, Compose, "SublicenseCount");
                DisplayCount(ref valMaster_ComposeInUse, Compose, "UserCount");
                DisplayCount(ref valMaster_ComposeAvailable, Compose, "BalanceCount");
                DisplayRemark(ref tblMasterLicensePleaseCompose, ref valMaster_ComposeRemark, Compose);
                // Repeats the formatted Available text in the Compose total cell.
                valMaster_TotalPleaseComposeAvailable.Text = valMaster_ComposeAvailable.Text;
            }

            // The warning text is set only for a Named licence; for an Active licence the label
            // keeps its markup value.
            if (!IsActiveLicenseType(lstLicenseCountDTO))
            {
                lblLicenseTypeWarning.Text = GetLocalResourceObject("LicenseTypeWarning").ToString();
            }
            
        }

        /// <summary>
        /// Selects one of five int properties by a name compared in lower case, so "UserCount" and
        /// "usercount" both read UserCount; an unmatched name leaves the count at 0. Negative
        /// values render as the absolute value in parentheses with CSS class negative, so -3
        /// becomes (3). A null DTO writes "0" and leaves CssClass unchanged.
        /// </summary>
        private void DisplayCount(ref Label label, LicenseCountDTO licenseCountDTO, string countType)
        {
            if (licenseCountDTO != null)
            {
                int count = 0;
                if (countType.ToLower(CultureInfo.InvariantCulture) == "licensecount")
                {
                    count = licenseCountDTO.LicenseCount;
                }
                else if (countType.ToLower(CultureInfo.InvariantCulture) == "actualcount")
                {
                    count = licenseCountDTO.ActualCount;
                }
                else if (countType.ToLower(CultureInfo.InvariantCulture) == "balancecount")
                {
                    count = licenseCountDTO.BalanceCount;
                }
                else if (countType.ToLower(CultureInfo.InvariantCulture) == "usercount")
                {
                    count = licenseCountDTO.UserCount;
                }
                else if (countType.ToLower(CultureInfo.InvariantCulture) == "sublicensecount")
                {
                    count = licenseCountDTO.SublicenseCount;
                }

                if (count >= 0)
                {
                    label.Text = count.ToString();
                }
                else
                {
                    label.Text = string.Format("({0})", Math.Abs(count).ToString());
                    label.CssClass = "negative";
                }
            }
            else
            {
                label.Text = "0";
            }
        }

        /// <summary>
        /// Same formatting as the DTO overload, applied to a value already summed; for example, 7
        /// shows as 7 and -2 shows as (2).
        /// </summary>
        private void DisplayCount(ref Label label, int count)
        {
            if (count >= 0)
            {
                label.Text = count.ToString();
            }
            else
            {
                label.Text = string.Format("({0})", Math.Abs(count).ToString());
                label.CssClass = "negative";
            }
        }

        /// <summary>
        /// Always hides and clears the label first, so a level with no remark shows nothing. A
        /// remark of only whitespace counts as none. When a remark exists, the table's last column
        /// is made visible in every row; the column number comes from the cell count of the first
        /// row. Nothing here hides that column again, so one remark on any level opens the column
        /// for all levels of that table.
        /// </summary>
        private void DisplayRemark(ref HtmlTable table, ref Label label, LicenseCountDTO licenseCountDTO)
        {
            label.Visible = false;
            label.Text = string.Empty;
            if (licenseCountDTO != null && licenseCountDTO.Remarks != null && licenseCountDTO.Remarks.Trim() != string.Empty)
            {
                ShowTableColumn(ref table, table.Rows[0].Cells.Count, true);
                label.Visible = true;
                label.Text = licenseCountDTO.Remarks.Trim();
            }
        }

        /// <summary>
        /// column is 1-based and is turned into an index. Each row must have at least that many
        /// cells, or Cells[column] throws. Visible is set on that cell in every row of the table.
        /// </summary>
        private void ShowTableColumn(ref HtmlTable htmlTable, int column, bool show)
        {
            column = column - 1;
            for (int i = 0; i < htmlTable.Rows.Count; i++)
            {
                htmlTable.Rows[i].Cells[column].Visible = show;
            }
        }

        /// <summary>
        /// Resolves state in this order: the workgroup from the login context, then its licence
        /// file through the workgroup's LicenseId, then the mode. It throws TaraUserException when
        /// the workgroup is missing, when CanViewLicenseReport denies the report, or when the
        /// licence file is missing. Each exception carries a localised message filled with the id.
        /// </summary>
        private void GetCurrentWorkgroup()
        {
            CurrentWorkgroupId = _loginContext.WorkgroupId;

            //get current workgroup
            CurrentWorkgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, CurrentWorkgroupId);
            if (CurrentWorkgroupDTO == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.WorkgroupNotFound, GetLocalResourceObject("WorkgroupNotFound").ToString(), string.Format(GetLocalResourceObject("WorkgroupId").ToString(), CurrentWorkgroupId));
            }

            if (_bsMgr.LicenseFiles.CanViewLicenseReport(_loginContext, CurrentWorkgroupId))
            {
                //get license info
                CurrentLicenseFileDTO = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, CurrentWorkgroupDTO.LicenseId);
                if (CurrentLicenseFileDTO != null)
                {
                    // This test comes before the parent test, so a sublicence owned by another
                    // workgroup is still classed as ATTACHED, not SUB.
                    if (CurrentLicenseFileDTO.WorkgroupId != CurrentWorkgroupId)
                    {
                        CurrentMode = MODE.ATTACHED;
                    }
                    else
                    {
                        if (CurrentLicenseFileDTO.ParentLicenseFileId == 0)
                        {
                            CurrentMode = MODE.MASTER;
                        }
                        else
                        {
                            CurrentMode = MODE.SUB;
                        }
                    }
                }
                else
                {
                    throw new TaraUserException(TaraUserExceptionCode.LicenseFileNotFound, GetLocalResourceObject("LicenseNotFound").ToString(), string.Format(GetLocalResourceObject("LicenseId").ToString(), CurrentWorkgroupDTO.LicenseId));
                }
            }
            else
            {
                throw new TaraUserException(TaraUserExceptionCode.RecordNotFound, GetLocalResourceObject("LicenseReportNotFound").ToString(), string.Format(GetLocalResourceObject("WorkgroupId").ToString(), CurrentWorkgroupId));
            }
            
        }

        /// <summary>
        /// Runs after GetCurrentWorkgroup so CurrentWorkgroupId is set. The exception detail puts
        /// the login's SubjectId between two resource strings.
        /// </summary>
        private void Validation()
        {
            //Only SysAdmin or Workgroup Admin can view the license report
            if (!_bsMgr.Authorization.IsSysAdmin(_loginContext) &&
                !_bsMgr.Authorization.IsWorkgroupAdmin(_loginContext, CurrentWorkgroupId))
                throw new TaraUserException(TaraUserExceptionCode.RequestLicenseFileNotAssigned, Resources.License.ExMsg1,
                                            Resources.License.ExMsg2 + _loginContext.SubjectId +
                                            Resources.License.ExMsg3);
        }

        /// <summary>
        /// Returns the breadcrumb text from GenerateBreadcrumbTrail for the workgroup's ancestors,
        /// each linking to WorkgroupManagement.aspx with its ObjectId. An id of zero or below
        /// returns an empty string without querying.
        /// </summary>
        protected string LoadBreadcrumbTrail(int workgroupId)
        {
            if (workgroupId > 0)
            {            
                WorkgroupDTO[] aWorkgroups =
                    _bsMgr.Workgroups.GetWorkgroupAncestors(_loginContext, workgroupId, true);


                WebUtils.BreadcrumbInputItem[] items =
                    aWorkgroups.Select(
                        a =>
                        new WebUtils.BreadcrumbInputItem
                            {
                                Text = a.WorkgroupName,
                                Url = ResolveUrl("~/Admin/WorkgroupManagement.aspx?workgroupid=" + a.ObjectId)
                            }).ToArray();

                string breadcrumbTrail = WebUtils.GenerateBreadcrumbTrail(null, items);

                return breadcrumbTrail;

            }
            else
                return string.Empty;
        }
        #endregion

        private void DefaultInfo()
        {
            // The customer name comes from the licence file on the login context, not from
            // CurrentLicenseFileDTO.
            lit_CustomerName.Text = _loginContext.LicenseFileDTO.CustomerName;
        }

        /// <summary>
        /// Draws the top tables for the current mode, then builds the repeater source from all
        /// workgroups. Only MASTER mode loads sublicences, so in SUB and ATTACHED mode the repeater
        /// binds an empty list and the totals in OnPreRender stay hidden.
        /// </summary>
        private void ListLicenseInfo()
        {

           
            List<WorkgroupDTO> lstWorkgroupDTO = new List<WorkgroupDTO>();
            WorkgroupDTO[] workgroupDTOs;
            List<LicenseFileDTO> lstAllSublicenses = new List<LicenseFileDTO>();
            List<LicenseCountDTO> currentLicenseConsumptionCounts = _bsMgr.LicenseFiles.GetLicenseFileConsumptionCounts(_loginContext, CurrentWorkgroupDTO.LicenseId);
            workgroupDTOs = _bsMgr.Workgroups.ListAllWorkgroups(_loginContext);
             

            if (CurrentMode == MODE.MASTER)
            {
                
                ShowLicenseReport(CurrentLicenseFileDTO, currentLicenseConsumptionCounts, true);

                lstAllSublicenses = _bsMgr.LicenseFiles.GetAllSublicenseFiles(_loginContext, CurrentWorkgroupDTO.LicenseId);
            }
            else if (CurrentMode == MODE.SUB)
            {
                ShowLicenseReport(CurrentLicenseFileDTO, currentLicenseConsumptionCounts, false);                
            }
            else
            {
                // ATTACHED mode also passes true, so its title uses the MasterLicense resource
                // text.
                ShowLicenseReport(CurrentLicenseFileDTO, currentLicenseConsumptionCounts, true);
            }


            
            var sourceWorkgroups = MakeWrapperDataSource(workgroupDTOs, typeof(WorkgroupDTOWrapper));

            // Orders all workgroups as a tree using the wrapper's id, parent, sort order and
            // comparer functions; the repeater rows follow this order.
            var temp = WebUtils.GenerateTreeDataSource(sourceWorkgroups.Cast<WorkgroupDTOWrapper>(),
                                                       new WorkgroupDTOWrapper[]{},
                                                       WorkgroupDTOWrapper.GetIDFunc,
                                                       WorkgroupDTOWrapper.GetTextFunc,
                                                       WorkgroupDTOWrapper.GetParentIDFunc,
                                                       WorkgroupDTOWrapper.GetSortOrder,
                                                       WorkgroupDTOWrapper.SetTreeDisplayTextFunc_Standard,
                                                       false,
                                                       true,
                                                       WorkgroupDTOWrapper.SortComparer);

            foreach (WorkgroupDTOWrapper wrapper in temp)
            {
                // Keeps a workgroup only if some sublicence file lists it as its WorkgroupId. The
                // original DTO from workgroupDTOs goes to the repeater, which reads its LicenseId
                // and ObjectId.
                LicenseFileDTO lfDto = lstAllSublicenses.Where(w => w.WorkgroupId == wrapper.Dto.ObjectId).FirstOrDefault();
                if (lfDto != null)
                {
                    WorkgroupDTO wkDto = workgroupDTOs.Where(w => w.ObjectId == wrapper.Dto.ObjectId).FirstOrDefault();
                    if (wkDto != null)
                    {
                        lstWorkgroupDTO.Add(wkDto);
                    }
                }
            }
            rptLicenseInfo.DataSource = lstWorkgroupDTO;
            // DataBind raises ItemDataBound once per listed workgroup, filling the totalSub fields
            // that OnPreRender reads afterwards.
            rptLicenseInfo.DataBind();
        }

        /// <summary>
        /// True when any entry's LicenseType is exactly Active. An empty list gives false, so the
        /// page reads Named and shows the warning.
        /// </summary>
        private static bool IsActiveLicenseType(List<LicenseCountDTO> lstLicenseCountDTO)
        {
            return lstLicenseCountDTO.Any(c => c.LicenseType == "Active");
        }

        private static string GetOtherLicenseType(List<LicenseCountDTO> lstLicenseCountDTO)
        {
            // Returns the opposite of the type name that IsActiveLicenseType implies: Named for an
            // Active list, Active otherwise.
            return IsActiveLicenseType(lstLicenseCountDTO) ? "Named" : "Active";
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit; it has an empty body, so the base
            // initialisation is the only work done here.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

    }
}
