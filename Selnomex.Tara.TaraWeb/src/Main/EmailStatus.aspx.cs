/*
 * Shows an email queue and lets the user delete or requeue entries in it. It shows the admin queue
 * when reviewid resolves to 0, and otherwise that review's queue. PageLoadEvent reads _reviewId,
 * checks permissions for the chosen mode, clears that mode's warning and binds the grid on first
 * load. The delete and requeue handlers act on the checked rows, then call GetQueueDetails to
 * rebind.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.EmailQueues;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Workgroups;
using static Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.Code.TagBlock;

namespace Selnomex.Tara.TaraWeb.Main
{
	public class EmailStatus : TaraPage
	{
		protected HyperLink lnk_Closeout;
		protected HyperLink lnk_EnterReview;
		/// <summary>
		/// Zero selects the admin queue and nonzero selects a single review's queue; set from the
		/// query string in PageLoadEvent and read by every other method here.
		/// </summary>
		protected int _reviewId;
		protected ScriptTag ScriptTag1;
		protected HtmlForm Form1;
		protected Label Label2;
		protected Literal lit_Header;
		protected LinkButton lnk_Refresh;
		protected DataGrid grd_Queue;
		protected Label Label1;
		protected Label Label3;
		protected LinkButton lnk_Delete;
		protected LinkButton lnk_Requeue;
		protected HyperLink lnk_Back;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			this._reviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);

			// Admin mode: the caller must be a sys admin or hold WORKGROUPADMIN for their role in
			// the current workgroup, otherwise an exception is thrown before any data is loaded.
			if (this._reviewId == 0)
			{
				// only workgroup admins, enterprise admins, and sys admins ca access this
				var role = ((Selnomex.Tara.BSInterface.Workgroups.Methods) _bsMgr).GetWorkgroupRoleForSubject(_loginContext, _loginContext.SubjectId, _loginContext.WorkgroupId);

				if (!((Selnomex.Tara.BSInterface.Authorization.Methods) _bsMgr).IsSysAdmin(_loginContext) && 
					!((Selnomex.Tara.BSInterface.Authorization.Methods) _bsMgr).HasRequiredPermission(_loginContext, "Workgroup", role, "WORKGROUPADMIN"))
				{
					throw new TaraUserException(TaraUserExceptionCode.InsufficientPrivilege,
						Resources.EmailStatus.ExMsg1, 
						Resources.EmailStatus.ExMsg2 + _loginContext.SubjectId + Resources.EmailStatus.ExMsg3 + "WORKGROUPADMIN");

				}
			}
			else 
			{
				// Review mode checks CREATEREVIEW against the workgroup role already held in the
				// login context, not a freshly looked-up role.
				if (!((Selnomex.Tara.BSInterface.Authorization.Methods) _bsMgr).IsSysAdmin(_loginContext) && 
					!((Selnomex.Tara.BSInterface.Authorization.Methods) _bsMgr).HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "CREATEREVIEW"))
				{
					throw new TaraUserException(TaraUserExceptionCode.NotAuthorized,
						Resources.EmailStatus.ExMsg4, 
						Resources.EmailStatus.ExMsg5 + _loginContext.SubjectId);
				}
			}

			// Clears the warning that matches the queue now being viewed.
			if (this._reviewId == 0)
			{
				StatusWarnings.ResetAdminEmailWarning(this.Context);
			}
			else
			{
				StatusWarnings.ResetReviewEmailWarning(this.Context);
			}

			// Binding only on first load keeps postback rows intact, so the click handlers can
			// still read their checkboxes; they rebind themselves afterwards.
			if (!IsPostBack)
			{
				GetQueueDetails();

				if (this._reviewId == 0)
				{
					// The back link is hidden in admin mode, though its URL is still set.
					lnk_Back.Visible = false;
					lnk_Back.NavigateUrl = "StartPage.aspx";
				}
				else
				{
					lnk_Back.NavigateUrl = "ManageReview.aspx?reviewid=" + this._reviewId;
				}
			}
		}

		/// <summary>
		/// Builds the header and binds the grid for the current mode; the trailing purge note uses
		/// IntParam1 of the root workgroup's QueuePurgeTime setting, so a value of 48 puts 48
		/// between the two resource strings.
		/// </summary>
		private void GetQueueDetails()
		{
			string headerText;
			var queueEntries = new EmailQueueEntryDTO[] {};

			if (this._reviewId == 0)
			{
				headerText = Resources.EmailStatus.CustomResource1;
				queueEntries = ((Selnomex.Tara.BSInterface.EmailQueues.Methods) _bsMgr).ListAdminEmailQueue(_loginContext);
			}
			else
			{
				var review = ((Selnomex.Tara.BSInterface.Reviews.Methods) _bsMgr).GetReview(_loginContext, this._reviewId);
				// The title is HTML-encoded because it is placed into a Literal's text.
				headerText = Resources.EmailStatus.CustomResource2 + "\"" + HttpUtility.HtmlEncode(review.Title) + "\"";
				queueEntries = ((Selnomex.Tara.BSInterface.EmailQueues.Methods) _bsMgr).ListReviewEmailQueue(_loginContext, this._reviewId);
			}

			var purgeConfig = ((Selnomex.Tara.BSInterface.Configs.Methods) _bsMgr).GetConfiguration(_loginContext, ObjectType.WORKGROUP, ROOT_WORKGROUP_ID, "QueuePurgeTime");
			var purgeTimeHours = purgeConfig.IntParam1;
			headerText += Resources.EmailStatus.CustomResource3 + purgeTimeHours + Resources.EmailStatus.CustomResource4;

			lit_Header.Text = headerText;
			grd_Queue.DataSource = this.MakeWrapperDataSource(queueEntries, typeof(EmailQueueEntryDTOWrapper));
			grd_Queue.DataBind();
		}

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
			this.grd_Queue.ItemDataBound += new DataGridItemEventHandler(grd_Queue_ItemDataBound);
		}

		/// <summary>
		/// Returns the DataKeys of rows whose chk_Selected box is checked, in grid order; the list
		/// is empty when nothing is checked.
		/// </summary>
		private ArrayList GetSelectedEntries()
		{
			var selected = new ArrayList();

			foreach (DataGridItem dgi in this.grd_Queue.Items)
			{
				var chk_sel = (CheckBox) dgi.FindControl("chk_Selected");

				if (chk_sel.Checked)
				{
					selected.Add(grd_Queue.DataKeys[dgi.ItemIndex]);
				}
			}

			return selected;
		}

		protected void lnk_Delete_Click(object sender, EventArgs e)
		{
			var selected = GetSelectedEntries();

			// Each key is cast to string and parsed as an int id; entries are deleted one at a
			// time, then the grid is reloaded.
			foreach (string id in selected)
			{
				((Selnomex.Tara.BSInterface.EmailQueues.Methods) _bsMgr).DeleteEmailQueueEntry(_loginContext, int.Parse(id));
			}

			GetQueueDetails();
		}

		protected void lnk_Requeue_Click(object sender, EventArgs e)
		{
			var selected = GetSelectedEntries();

			foreach (string id in selected)
			{
				EmailQueueEntryDTO entry = ((Selnomex.Tara.BSInterface.EmailQueues.Methods) _bsMgr).GetEmailQueueEntry(_loginContext, int.Parse(id));
				// Setting status Q puts the entry back in the queue; the whole fetched entry is
				// saved with only this field changed.
				entry.Status = "Q";
				((Selnomex.Tara.BSInterface.EmailQueues.Methods) _bsMgr).SaveEmailQueueEntry(_loginContext, entry);
			}

			GetQueueDetails();
		}

		protected void lnk_Refresh_Click(object sender, EventArgs e)
		{
			GetQueueDetails();
		}

		private void grd_Queue_ItemDataBound(object sender, DataGridItemEventArgs e)
		{
			// Header and footer rows carry no data item, so they are skipped.
			if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
			{
				var item = (EmailQueueEntryDTOWrapper) e.Item.DataItem;

				if (item.Status.Equals("F"))
				{
					// Rows with status F get the error style on their third cell.
					e.Item.Cells[2].CssClass = "errorlabelgrid";
				}
			}
		}
	}
}
