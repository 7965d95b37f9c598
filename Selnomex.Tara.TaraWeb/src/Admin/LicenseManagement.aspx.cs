/*
 * Shows the license held or used by a workgroup, and lets authorized users reach pages that create
 * or edit master licenses and sublicenses, or delete a sublicense. On each load, PageLoadEvent
 * resolves the workgroup and its license file and sets the hasLicenseFile and isMasterLicense
 * flags. The summary loader, the link-visibility checks and the sublicense grid all read those
 * flags and the cached DTOs. Per-level counts are written into fixed table rows. Columns of the
 * availability table are hidden or shown by 1-based index. Links and breadcrumbs carry a return
 * path back to the workgroup management page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraServiceIntf;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using static Selnomex.Tara.BSInterface.Workgroups;
using static Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.TaraWeb.Code;


namespace Selnomex.Tara.TaraWeb.Admin
{
	public class LicenseManagement : TaraPage
	{
		protected Code.TagBlock.TagBlock TagBlock1;
		protected Code.TagBlock.StyleTag StyleTag1;
		protected HtmlForm form1;
		protected Label lbl_title;
		protected Literal litBreadcrumbTrail;
		protected Panel pnl_LicenseSummary;
		protected Label lblCurrentWorkgroup;
		protected HtmlTableRow tr_LicenseUsed;
		protected Label lbl_LicenseUsed;
		protected Literal lit_LicenseUsed;
		protected HtmlTableRow tr_LicenseWorkgroup;
		protected Label lbl_Workgroup;
		protected Literal lit_Workgroup;
		protected HtmlTableRow tr_LicenseEndDate;
		protected Label lbl_EndDate;
		protected Literal lit_EndDate;
		protected HtmlTableRow tr_ExpiryPurgePeriod;
		protected Label lbl_ExpiryPurgePeriod;
		protected Literal lit_ExpiryPurgePeriod;
		protected HtmlTableRow tr_Remarks;
		protected Label lbl_Remarks;
		protected Label lbl_RemarksValue;
		protected HtmlTable tableLicenseAvailable;
		protected HtmlTableRow tr_Title;
		protected Label lbl_AvailableLicense;
		protected Label lbl_LicenseType;
		protected Label lbl_Licensed;
		protected Label lbl_InSub;
		protected Label lbl_InUse;
		protected Label lbl_Available;
		protected Label lbl_Remark;
		protected HtmlTableRow tr_Standard;
		protected Label lbl_Standard_Title;
		protected Label lit_Standard_LicenseType;
		protected Label lit_Standard_Total;
		protected Label lit_Standard_Sublicense;
		protected Label lit_Standard_Allocated;
		protected Label lit_Standard_Available;
		protected Label lit_Standard_Remark;
		protected HtmlTableRow tr_Enhanced;
		protected Label lbl_Enhanced_Title;
		protected Label lit_Enhanced_LicenseType;
		protected Label lit_Enhanced_Total;
		protected Label lit_Enhanced_Sublicense;
		protected Label lit_Enhanced_Allocated;
		protected Label lit_Enhanced_Available;
		protected Label lit_Enhanced_Remark;
		protected HtmlTableRow tr_Power;
		protected Label lbl_Power_Title;
		protected Label lit_Power_LicenseType;
		protected Label lit_Power_Total;
		protected Label lit_Power_Sublicense;
		protected Label lit_Power_Allocated;
		protected Label lit_Power_Available;
		protected Label lit_Power_Remark;
		protected Label Label4;
		protected Label valTotalAvailable;
		protected HtmlTableRow tr_Compose;
		protected Label lbl_Compose_Title;
		protected Label lit_Compose_LicenseType;
		protected Label lit_Compose_Total;
		protected Label lit_Compose_Sublicense;
		protected Label lit_Compose_Allocated;
		protected Label lit_Compose_Available;
		protected Label lit_Compose_Remark;
		protected Panel pnl_LicenseSummaryManagement;
		protected HyperLink lnkCreateSubLicense;
		protected HyperLink lnkCreateMasterLicense;
		protected HyperLink lnkEditSubLicense;
		protected HyperLink lnkEditMasterLicense;
		protected LinkButton lnkDeleteSubLicense;
		protected HiddenField hdnMsgConfirmDeleteSubLicense;
		protected Panel pnl_SubLicenseInfo;
		protected Label lbl_SublicenseList;
		protected DataGrid grd_sublicense;
		protected HtmlGenericControl li_Back;
		protected LinkButton cmd_WorkgroupBack;

		/// <summary>
		/// Kept in ViewState, but PageLoadEvent overwrites it from the query string on every load,
		/// so the query string decides the workgroup.
		/// </summary>
		protected int? WorkgroupID
		{
			get { return (int?)ViewState["WorkgroupID"]; }
			set { ViewState["WorkgroupID"] = value; }
		}

		/// <summary>
		/// Set by LoadBreadcrumbTrail from the last ancestor's ParentWorkgroupId.
		/// </summary>
		protected int? ParentWorkgroupID
		{
			get { return (int?)ViewState["ParentWorkgroupID"]; }
			set { ViewState["ParentWorkgroupID"] = value; }
		}
		/// <summary>
		/// Per-request state filled in by PageLoadEvent; the visibility checks, the summary and the
		/// delete handler all read these fields.
		/// </summary>
		private WorkgroupDTO _workgroupDTO = null;
		private LicenseFileDTO _licenseFile = null;
		private bool isMasterLicense = false;
		private bool hasLicenseFile = false;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			// A missing or zero workgroupid falls back to workgroup 1, which the code treats as
			// the root workgroup.
			WorkgroupID = Utils.ParseOptionalInt(Request["workgroupid"], 0);
			if (WorkgroupID == 0 || WorkgroupID == null)
			{
				WorkgroupID = 1;
			}
			_workgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, WorkgroupID.Value);
			// Taken as received from the query string; it is later appended to links and used for
			// the back redirect only after IsLocalReturnPath accepts it.
			ReturnPath = Request["ReturnPath"];
			// Get data
			if (WorkgroupID == 1)
			{
				// The root workgroup reads the root license file, while every other workgroup
				// looks up the file by its LicenseId.
				_licenseFile = _bsMgr.LicenseFiles.GetRootLicenseFile(_loginContext);
			}
			else
			{
				_licenseFile = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, _workgroupDTO.LicenseId);
			}
			// True only when the fetched file's WorkgroupId matches this page's workgroup; a
			// mismatch means the file is tied to a different workgroup.
			hasLicenseFile = (_licenseFile.WorkgroupId == WorkgroupID);
			// A ParentLicenseFileId of 0 marks a master license, and any other value a sublicense.
			// Both flags must be set before the two loaders below, which read them.
			isMasterLicense = (_licenseFile.ParentLicenseFileId == 0 ? true : false);

			// Display screens
			LoadLicenseSummary(_licenseFile);
			LoadLicenseSummaryManagement();

			pnl_SubLicenseInfo.Visible = false;
			// Column 4 (1-based) of the availability table stays hidden unless sublicenses exist
			// below.
			ShowTableColumn(ref tableLicenseAvailable, 4, false);

			// This reads the counts embedded in the license file DTO, not the consumption counts
			// that LoadLicenseSummary fetches separately.
			LicenseCountDTO licenseComposeCount = _licenseFile.LicenseCounts.Where(c => c.Level == "Compose").FirstOrDefault();

			// Check whether showing sublicense allocated
			if (licenseComposeCount != null && licenseComposeCount.LicenseCount > 0)
			{
				// Grid column index 6 (0-based) is shown only when the Compose level has a count
				// above zero, so a Compose entry with count 0 still hides it.
				grd_sublicense.Columns[6].Visible = true;
			}
			else
			{
				grd_sublicense.Columns[6].Visible = false;
			}

			// Sublicenses are looked up by the workgroup's own LicenseId, even for workgroup 1,
			// where the summary shows the root license file.
			var sublicenses = _bsMgr.LicenseFiles.GetAllSublicenseFiles(_loginContext, _workgroupDTO.LicenseId);
			if (sublicenses.Count > 0)
			{
				pnl_SubLicenseInfo.Visible = true;
				ShowTableColumn(ref tableLicenseAvailable, 4, true);

				grd_sublicense.DataSource = CreateSubLicenseDataSource(sublicenses);
				grd_sublicense.DataBind();
			}
			LoadBreadcrumbTrail();
		}

		/// <summary>
		/// Requires no license file of its own, workgroup admin or sysadmin rights, back-end
		/// permission, a non-root workgroup, and no sub-workgroups, reviews or users homed here.
		/// The three Contain checks run before the &amp;&amp; chain, so they always hit the back
		/// end, even when an earlier condition already fails.
		/// </summary>
		private bool IsCreateMasterLicenseVisible()
		{
			//if user not sysadmin or workgroupadmin, he could not create master license
			//if original license file is exist, he could not add new master license
			//if master license can create new master license
			bool containsSubWorkgroup = IsContainSubWorkgroup();
			bool containsReview = IsContainReview();
			bool containsUserHomeWorkgroup = IsContainUserHomeWorkgroup();
			// ObjectId 1 excludes the root workgroup, which matches the fallback id used in
			// PageLoadEvent.
			return (!hasLicenseFile
				&& (_bsMgr.Authorization.IsWorkgroupAdmin(_loginContext, WorkgroupID.Value) || _bsMgr.Authorization.IsSysAdmin(_loginContext))
				&& _bsMgr.LicenseFiles.CanCreateMasterLicense(_loginContext, WorkgroupID.Value)
				&& _workgroupDTO != null && _workgroupDTO.ObjectId != 1
				&& !containsSubWorkgroup
				&& !containsReview
				&& !containsUserHomeWorkgroup);
		}

		/// <summary>
		/// Editing requires that this workgroup owns the file and that the file is a master
		/// license; there is no back-end permission call here, unlike for creation.
		/// </summary>
		private bool IsEditMasterLicenseVisible()
		{
			//if user not sysadmin or workgroupadmin, he could not edit master license
			//if original license file is not exist, he could not edit master license
			//if master license can edit 
			return (hasLicenseFile
				&& (_bsMgr.Authorization.IsWorkgroupAdmin(_loginContext, WorkgroupID.Value) || _bsMgr.Authorization.IsSysAdmin(_loginContext))
				&& isMasterLicense
				&& (_workgroupDTO != null && _workgroupDTO.ObjectId != 1));
		}

		/// <summary>
		/// Requires no license file of its own, back-end permission, and master-license-admin or
		/// sysadmin rights. Unlike master creation, this does not exclude the root workgroup.
		/// </summary>
		private bool IsCreateSubLicenseVisible()
		{
			//if original license file is exist, he could not add new sub license
			//check whether user could create sub license

			//if user is sysadmin or masterlicenseadmin, he could add sub license
			return !(hasLicenseFile) &&
				_bsMgr.LicenseFiles.CanCreateSubLicense(_loginContext, WorkgroupID.Value)
				&& ((_bsMgr.LicenseFiles.IsMasterLicenseAdminForWorkgroup(_loginContext, WorkgroupID.Value))
					|| _bsMgr.Authorization.IsSysAdmin(_loginContext));
		}

		/// <summary>
		/// Editing and deleting share one rule: the workgroup must own a license file that is a
		/// sublicense, and the user must be a master license admin or a sysadmin.
		/// </summary>
		private bool IsEditAndDeleteSubLicenseVisible()
		{
			//if original license file is not exist, he could not edit or delete sub license
			//if user is sysadmin or masterlicenseadmin and it's not master license, he could edit or delete sub license
			return hasLicenseFile
				&& !isMasterLicense
				&& ((_bsMgr.LicenseFiles.IsMasterLicenseAdminForWorkgroup(_loginContext, WorkgroupID.Value))
					|| _bsMgr.Authorization.IsSysAdmin(_loginContext));
		}

		private bool IsContainSubWorkgroup()
		{
			var hasSubWorkgroup = _bsMgr.Workgroups.IsContainSubWorkgroup(_loginContext, WorkgroupID.Value);
			return hasSubWorkgroup;
		}

		private bool IsContainReview()
		{
			// Any review listed for this workgroup, even one, blocks master license creation.
			var containReview = _bsMgr.Reviews.ListReviews(_loginContext, new ListReviewDTO { WorkgroupId = WorkgroupID.Value }).Length != 0;
			return containReview;
		}

		private bool IsContainUserHomeWorkgroup()
		{
			// Any user whose home workgroup is this one blocks master license creation.
			var containsHomeWorkgroupUser = _bsMgr.Workgroups.GetListOfSubjectsByHomeWorkgroupId(_loginContext, WorkgroupID.Value).Count > 0;
			return containsHomeWorkgroupUser;
		}

		private void LoadLicenseSummaryManagement()
		{
			// URLs are built before visibility is decided, so hidden links still carry valid
			// targets.
			lnkCreateMasterLicense.NavigateUrl = "MasterLicenseManagement.aspx?workgroupid=" + WorkgroupID + "&mode=add";
			lnkEditMasterLicense.NavigateUrl = "MasterLicenseManagement.aspx?workgroupid=" + WorkgroupID + "&mode=edit";

			lnkCreateMasterLicense.Visible = IsCreateMasterLicenseVisible();
			lnkEditMasterLicense.Visible = IsEditMasterLicenseVisible();

			lnkCreateSubLicense.NavigateUrl = "SublicenseEdit.aspx?workgroupid=" + WorkgroupID;
			lnkEditSubLicense.NavigateUrl = "SublicenseEdit.aspx?workgroupid=" + WorkgroupID + "&Mode=Edit";

			lnkCreateSubLicense.Visible = IsCreateSubLicenseVisible();
			lnkEditSubLicense.Visible = IsEditAndDeleteSubLicenseVisible();
			// The delete link is a postback button, handled by lnkDeleteSubLicense_Click, so it
			// gets no URL and no return path.
			lnkDeleteSubLicense.Visible = IsEditAndDeleteSubLicenseVisible();

            if (!ReturnPath.IsNullOrWhiteSpace())
            {
                // Appended last so it follows the existing workgroupid and mode parameters, for
                // example "SublicenseEdit.aspx?workgroupid=7&Mode=Edit&ReturnPath=...".
                string returnPath = "&ReturnPath=" + ReturnPath;
                lnkCreateMasterLicense.NavigateUrl = lnkCreateMasterLicense.NavigateUrl + returnPath;
                lnkEditMasterLicense.NavigateUrl = lnkEditMasterLicense.NavigateUrl + returnPath;
                lnkCreateSubLicense.NavigateUrl = lnkCreateSubLicense.NavigateUrl + returnPath;
                lnkEditSubLicense.NavigateUrl = lnkEditSubLicense.NavigateUrl + returnPath;
            }
		}

		private void LoadLicenseSummary(LicenseFileDTO licenseFile)
		{
			// With a null file, every summary control keeps its markup default.
			if (licenseFile != null)
			{
				string licenseType = isMasterLicense
				                     	? GetLocalResourceObject("MasterLicense").ToString()
				                     	: GetLocalResourceObject("SubLicense").ToString();
				// Produces, for example, "<localized master text> (ID: 42)".
				lit_LicenseUsed.Text = string.Format("{0} (ID: {1})", licenseType, licenseFile.ObjectId.ToString());
                
				// Workgroup information

				var workgroup = _bsMgr.Workgroups.GetWorkgroup(_loginContext, licenseFile.WorkgroupId);
				lit_Workgroup.Text = workgroup.WorkgroupName;

				// End date
				DateTime endDate = SharedUtils.ParseDateInternal(licenseFile.EndDate);
				lit_EndDate.Text = _appMgr.FormatDateForDisplay(_loginContext, endDate, true);
				// The date text is always set, but the row is hidden when parsing yields
				// DateTime.MinValue, which the sublicense grid also treats as no end date.
				tr_LicenseEndDate.Visible = (endDate != DateTime.MinValue);

				// Expiry purge period
				lit_ExpiryPurgePeriod.Text = licenseFile.ExpiryPurgePeriod.ToString();
				// A period of -1 or below hides the row; 0 is still shown.
				tr_ExpiryPurgePeriod.Visible = licenseFile.ExpiryPurgePeriod > -1;

				// Remarks
				tr_Remarks.Visible = BSInterface.LicenseFiles.IsLicenseFileInBlacklist(_loginContext, licenseFile.ObjectId);
				if (tr_Remarks.Visible)
				{
					lbl_RemarksValue.Text = BSInterface.LicenseFiles.GetLicenseFileBlacklistRemarks(_loginContext, licenseFile.ObjectId);
					lbl_RemarksValue.CssClass = ("negative");
				}

				// Get license count
				List<LicenseCountDTO> licenseCounts = _bsMgr.LicenseFiles.GetLicenseFileConsumptionCounts(_loginContext, licenseFile.ObjectId);

				// Get the license
				tr_Compose.Visible = false;
				// The Compose row and the remarks column (7) start hidden. The Compose branch and
				// DisplayRemark turn them back on when needed, so this reset must come before the
				// loop.
				ShowTableColumn(ref tableLicenseAvailable, 7, false);
				int totalBalance = 0;

				foreach (var licenseCount in licenseCounts)
				{
					switch (licenseCount.Level)
					{
						case "Standard":
							lit_Standard_LicenseType.Text = licenseCount.LicenseType;
							lit_Standard_Total.Text = licenseCount.LicenseCount.ToString();
							lit_Standard_Allocated.Text = licenseCount.UserCount.ToString();
							lit_Standard_Sublicense.Text = licenseCount.SublicenseCount.ToString();
							// A negative balance is shown in parentheses with the "negative"
							// style, so -3 is shown as "(3)".
							if (licenseCount.BalanceCount < 0)
							{
								lit_Standard_Available.CssClass = ("negative");
								lit_Standard_Available.Text = string.Format("({0})", Math.Abs(licenseCount.BalanceCount));
							}
							else
							{
								lit_Standard_Available.Text = licenseCount.BalanceCount.ToString();
							}
							// Only Standard, Enhanced and Power add to the total; Compose is left
							// out. For example, balances of 5, -3 and 2 give a total of 4.
							totalBalance += licenseCount.BalanceCount;
							DisplayRemark(ref tableLicenseAvailable, ref lit_Standard_Remark, licenseCount);
							break;
						case "Enhanced":
							lit_Enhanced_LicenseType.Text = licenseCount.LicenseType;
							lit_Enhanced_Total.Text = licenseCount.LicenseCount.ToString();
							lit_Enhanced_Allocated.Text = licenseCount.UserCount.ToString();
							lit_Enhanced_Sublicense.Text = licenseCount.SublicenseCount.ToString();
							if (licenseCount.BalanceCount < 0)
							{
								lit_Enhanced_Available.CssClass = ("negative");
								lit_Enhanced_Available.Text = string.Format("({0})", Math.Abs(licenseCount.BalanceCount));
							}
							else
							{
								lit_Enhanced_Available.Text = licenseCount.BalanceCount.ToString();
							}
							totalBalance += licenseCount.BalanceCount;
							DisplayRemark(ref tableLicenseAvailable, ref lit_Enhanced_Remark, licenseCount);
							break;
						case "Power":
							lit_Power_LicenseType.Text = licenseCount.LicenseType;
							lit_Power_Total.Text = licenseCount.LicenseCount.ToString();
							lit_Power_Allocated.Text = licenseCount.UserCount.ToString();
							lit_Power_Sublicense.Text = licenseCount.SublicenseCount.ToString();
							if (licenseCount.BalanceCount < 0)
							{
								lit_Power_Available.CssClass = ("negative");
								lit_Power_Available.Text = string.Format("({0})", Math.Abs(licenseCount.BalanceCount));
							}
							else
							{
								lit_Power_Available.Text = licenseCount.BalanceCount.ToString();
							}
							totalBalance += licenseCount.BalanceCount;
							DisplayRemark(ref tableLicenseAvailable, ref lit_Power_Remark, licenseCount);
							break;
						case "Compose":
							// The Compose labels are filled in regardless, but the row is shown
							// only when the licensed count is above zero.
							if (licenseCount.LicenseCount > 0)
							{
								tr_Compose.Visible = true;
							}
							lit_Compose_LicenseType.Text = licenseCount.LicenseType;
							lit_Compose_Total.Text = licenseCount.LicenseCount.ToString();
							lit_Compose_Allocated.Text = licenseCount.UserCount.ToString();
							lit_Compose_Sublicense.Text = licenseCount.SublicenseCount.ToString();
							if (licenseCount.BalanceCount < 0)
							{
								lit_Compose_Available.CssClass = ("negative");
								lit_Compose_Available.Text = string.Format("({0})", Math.Abs(licenseCount.BalanceCount));
							}
							else
							{
								lit_Compose_Available.Text = licenseCount.BalanceCount.ToString();
							}
							DisplayRemark(ref tableLicenseAvailable, ref lit_Compose_Remark, licenseCount);
							break;
						// Levels other than these four are ignored, and their rows keep their
						// markup values.
						default:
							break;
					}
				}
				valTotalAvailable.Text = totalBalance.ToString();
			}
		}

		/// <summary>
		/// Clears the label first, so a level without remarks never shows stale text. Null, empty
		/// or whitespace-only remarks leave it hidden. This can only show column 7, never hide it,
		/// so one remark on any level reveals the column for every row.
		/// </summary>
		private void DisplayRemark(ref HtmlTable table, ref Label label, LicenseCountDTO licenseCountDTO)
		{
			label.Visible = false;
			label.Text = string.Empty;
			if (licenseCountDTO != null && licenseCountDTO.Remarks != null && !(licenseCountDTO.Remarks.Trim() == string.Empty))
			{
				ShowTableColumn(ref table, 7, true);
				label.Visible = true;
				label.Text = licenseCountDTO.Remarks.Trim();
			}
		}

		private void ShowTableColumn(ref HtmlTable htmlTable, int column, bool show)
		{
			// Callers pass a 1-based column. Every row must have at least that many cells, or the
			// indexer throws.
			column -= 1;
			for (int i = 0; i < htmlTable.Rows.Count; i++)
			{
				htmlTable.Rows[i].Cells[column].Visible = show;
			}
		}

		/// <summary>
		/// Builds one string-typed row per sublicense for the grid. A level missing from a
		/// sublicense leaves its cell unset, so that grid cell renders empty. Each row costs one
		/// GetWorkgroup call.
		/// </summary>
		private System.Collections.ICollection CreateSubLicenseDataSource(List<LicenseFileDTO> sublicenses)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add(new DataColumn("ObjectId", typeof(string)));
			dt.Columns.Add(new DataColumn("WorkgroupName", typeof(string)));
			dt.Columns.Add(new DataColumn("EndDate", typeof(string)));
			dt.Columns.Add(new DataColumn("Standard", typeof(string)));
			dt.Columns.Add(new DataColumn("Enhanced", typeof(string)));
			dt.Columns.Add(new DataColumn("Power", typeof(string)));
			dt.Columns.Add(new DataColumn("Compose", typeof(string)));
			dt.Columns.Add(new DataColumn("WorkgroupId", typeof(string)));

			DataRow drow;
			foreach (var sublicense in sublicenses)
			{
				drow = dt.NewRow();
				drow["ObjectId"] = sublicense.ObjectId.ToString();
				var workgroup = _bsMgr.Workgroups.GetWorkgroup(_loginContext, sublicense.WorkgroupId);
				// For example, "Sales (ID:12)".
				drow["WorkgroupName"] = string.Format("{0} (ID:{1})", workgroup.WorkgroupName, workgroup.ObjectId.ToString());
				// An unparseable or empty end date that parses to DateTime.MinValue shows the
				// localized "NoEndDate" text instead of a date.
				drow["EndDate"] = SharedUtils.ParseDateInternal(sublicense.EndDate) == DateTime.MinValue
				                  	? GetLocalResourceObject("NoEndDate").ToString()
				                  	: _appMgr.FormatDateForDisplay(_loginContext, SharedUtils.ParseDateInternal(sublicense.EndDate), false);

				foreach (var licenseCount in sublicense.LicenseCounts)
				{
					switch (licenseCount.Level)
					{
						case "Standard":
							drow["Standard"] = licenseCount.LicenseCount.ToString();
							break;
						case "Enhanced":
							drow["Enhanced"] = licenseCount.LicenseCount.ToString();
							break;
						case "Power":
							drow["Power"] = licenseCount.LicenseCount.ToString();
							break;
						case "Compose":
							drow["Compose"] = licenseCount.LicenseCount.ToString();
							break;
					}
				}
				drow["WorkgroupId"] = sublicense.WorkgroupId;
				dt.Rows.Add(drow);
			}

			DataView dv = new DataView(dt);
			return dv;
		}

        protected void LoadBreadcrumbTrail()
        {
            if (WorkgroupID.HasValue)
            {
                // Each ancestor links to WorkgroupManagement.aspx for that ancestor, with a return
                // path that points back to the current workgroup.
                WorkgroupDTO[] workgroupAncestors = _bsMgr.Workgroups.GetWorkgroupAncestors(_loginContext, WorkgroupID.Value, true);
                WebUtils.BreadcrumbInputItem[] breakcrumbInputItems = workgroupAncestors.Select(a => new WebUtils.BreadcrumbInputItem
                {
                    Text = a.WorkgroupName,
                    Url = GenerateUrlWithReturnPath("WorkgroupManagement.aspx", null, null, a.ObjectId)
                }).ToArray();
                // Takes the ParentWorkgroupId of the last ancestor in the returned order, or the
                // type's default when the array is empty.
                ParentWorkgroupID = workgroupAncestors.Select(a => a.ParentWorkgroupId).LastOrDefault();

                string breadCrumTrailText = WebUtils.GenerateBreadcrumbTrail(null, breakcrumbInputItems);

                // Appends the current id, for example " (ID:7)".
                litBreadcrumbTrail.Text = breadCrumTrailText + string.Format(" (ID:{0})", WorkgroupID.Value);
            }
        }

		/// <summary>
		/// Joins the optional parts with "&amp;" and always ends with a returnpath to the current
		/// WorkgroupID. For example, with workgroupID 12 and WorkgroupID 7, the result is
		/// "WorkgroupManagement.aspx?workgroupid=12&amp;returnpath=WorkgroupManagement.aspx?workgroupid=7".
		/// A bool isTaskGroup formats as "True" or "False".
		/// </summary>
		protected string GenerateUrlWithReturnPath(string baseUrl, string queryString, bool? isTaskGroup, int? workgroupID)
		{
			List<string> urlParameters = new List<string>();

			if (!queryString.IsNullOrWhiteSpace()) urlParameters.Add(string.Format("{0}&", queryString));
			if (isTaskGroup.HasValue) urlParameters.Add(string.Format("isTaskgroup={0}", isTaskGroup));
			if (workgroupID.HasValue) urlParameters.Add(string.Format("workgroupid={0}", workgroupID));

			urlParameters.Add(string.Format("returnpath=WorkgroupManagement.aspx?workgroupid={0}", WorkgroupID));

			string url = string.Format("{0}?{1}", baseUrl, string.Join("&", urlParameters.ToArray()));
			return url;
		}

		protected void cmd_WorkgroupBack_Click(object sender, EventArgs e)
		{
			// Response.Redirect(string) ends the response, so the fallback redirect below runs
			// only when the return path is empty or rejected.
			if (!ReturnPath.IsNullOrWhiteSpace() && IsLocalReturnPath(ReturnPath))
			{
				Response.Redirect(ReturnPath);
			}
			var url = GenerateUrlWithReturnPath("WorkgroupManagement.aspx", null, null, WorkgroupID);
			Response.Redirect(url);
		}

		/// <summary>
		/// Rejects control characters, protocol-relative starts ("//" and "/\") and a leading
		/// backslash, then accepts only strings that parse as a relative URI. For example,
		/// "WorkgroupManagement.aspx?workgroupid=3" passes, while an absolute "http" URL fails the
		/// relative parse.
		/// </summary>
		private static bool IsLocalReturnPath(string path)
		{
			string p = path.Trim();
			if (p.Any(c => char.IsControl(c)) || p.StartsWith("//") || p.StartsWith("/\\") || p.StartsWith("\\"))
			{
				return false;
			}
			Uri uri;
			return Uri.TryCreate(p, UriKind.Relative, out uri);
		}

		protected void lnkDeleteSubLicense_Click(object sender, EventArgs e)
		{
			// Deletes the license file cached in _licenseFile, so PageLoadEvent must have loaded
			// it earlier in the same request.
			_bsMgr.LicenseFiles.DeleteLicenseFile(_loginContext, _licenseFile.ObjectId);
			var url = GenerateUrlWithReturnPath("WorkgroupManagement.aspx", null, null, WorkgroupID);
			Response.Redirect(url);
		}
	}
}
