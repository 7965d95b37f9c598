/*
 * Shows a box of status warnings and hides the whole control when none of them applies.
 * DisplayWarnings fills three panels with text from StatusWarnings and hides each one whose text
 * is empty, sets the admin-email panel from a flag and then checks license expiry. The clear link
 * resets three of the stored warnings and redisplays.
 */
using System;
using System.Web.UI.WebControls;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
	public class UserWarnings : TaraControlLoggedin
	{
		protected Label lbl_LicenseExpiryWarning;
		protected Panel pnl_ReviewEmailWarning;
		protected Label Label1;
		protected Literal lit_EmailReviewNames;
		protected Panel pnl_DocPreparationWarning;
		protected Label Label2;
		protected Literal lit_DocReviewNames;
		protected Panel pnl_TemplateDocPreparationWarning;
		protected Label lblTemplateDocPreparationWarning;
		protected Literal litTemplateDocPreparationWarning;
		protected Panel pnl_AdminEmailWarning;
		protected Label Label3;
		protected LinkButton lnk_ClearWarning;
		
		public void DisplayWarnings()
		{
			this.lit_EmailReviewNames.Text = StatusWarnings.GetReviewEmailWarning(Context);
			pnl_ReviewEmailWarning.Visible = !string.IsNullOrEmpty(lit_EmailReviewNames.Text);

			this.lit_DocReviewNames.Text = StatusWarnings.GetDocPreparationWarning(Context);
			pnl_DocPreparationWarning.Visible = !string.IsNullOrEmpty(lit_DocReviewNames.Text);

			this.litTemplateDocPreparationWarning.Text = StatusWarnings.GetTemplateDocPreparationWarning(Context);
			pnl_TemplateDocPreparationWarning.Visible = !string.IsNullOrEmpty(litTemplateDocPreparationWarning.Text);

			pnl_AdminEmailWarning.Visible = StatusWarnings.GetAdminEmailWarning(Context);
			
			DisplayLicenseExpiryWarning();

			this.Visible = this.AnyVisible;
		}
		
		private void DisplayLicenseExpiryWarning()
		{
			Selnomex.Tara.BSInterface.DTOs.LicenseFileDTO dtoLicense = ((Selnomex.Tara.BSInterface.LicenseFiles.Methods)Owner.BSInterface).GetLicenseFile(Owner.LoginContext, Owner.LoginContext.LicenseFileDTO.ObjectId);
			// An end date that parses to DateTime.MinValue stops the check early and leaves the
			// label as it was.
			DateTime LicEndDate = Selnomex.Tara.Shared.SharedUtils.ParseDateInternal(dtoLicense.EndDate);
			if (LicEndDate == DateTime.MinValue) return;
			Selnomex.Tara.BSInterface.DTOs.ConfigDTO dtoConfigLength = ((Selnomex.Tara.BSInterface.Configs.Methods)Owner.BSInterface).GetConfiguration(Owner.LoginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP,
				dtoLicense.WorkgroupId, "LicenseExpiryWarning");

			// The workgroup setting "LicenseExpiryWarning" overrides the 5-day default through
			// IntParam1, and a negative value turns the warning off.
			int iLength = 5;//5 days default
			if (dtoConfigLength != null)
				iLength = dtoConfigLength.IntParam1;
			if (iLength < 0)
			{
				lbl_LicenseExpiryWarning.Visible = false;
				return;
			}
			// Example: with an end date of 10 June and a 5-day window, on 6 June the shifted date
			// of 11 June is later, so the warning shows. It keeps showing after expiry.
			if (System.DateTime.Now.AddDays(iLength) > LicEndDate)
			{
				lbl_LicenseExpiryWarning.Visible = true;
				lbl_LicenseExpiryWarning.Text = Resources.UserWarnings.CustomResource1 + dtoLicense.CustomerName + Resources.UserWarnings.CustomResource2 + this.Owner.AppManager.FormatDateForDisplay(this.Owner.LoginContext, LicEndDate, true);
			}
		}

		protected void lnk_ClearWarning_Click(object sender, EventArgs e)
		{
			// The template document preparation warning is not cleared here, so its panel can
			// still show after DisplayWarnings runs.
			StatusWarnings.ClearReviewEmailWarning(Context);
			StatusWarnings.ClearDocPreparationWarning(Context);
			StatusWarnings.ClearAdminEmailWarning(Context);
			DisplayWarnings();
		}

		public bool AnyVisible
		{
			get { return pnl_ReviewEmailWarning.Visible || pnl_AdminEmailWarning.Visible || pnl_DocPreparationWarning.Visible || lbl_LicenseExpiryWarning.Visible || this.pnl_TemplateDocPreparationWarning.Visible; }
		}
	}
}
