/*
 * Shows system administrators a grid of licence files, each row linked to the admin licence page
 * for its workgroup. On every load the page checks the sysadmin right and fetches all licence
 * files. It keeps only unexpired files unless the expired checkbox is ticked, wraps them with
 * LicenseFileDTOWrapper and binds the grid. As each row binds, grd_workgroups_ItemDataBound writes
 * that row's link.
 */
using System;
using System.Collections;
using System.Web.UI;
using System.Web.UI.WebControls;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using System.Collections.Generic;

namespace Selnomex.Tara.TaraWeb.Subs
{
	public class LicenseManagement : TaraPage
	{
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.CheckBox chk_Expired;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.DataGrid grd_workgroups;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Any other user is stopped with an access-denied error naming their subject id,
            // before any licence data is read.
            if (_bsMgr.IsSysAdmin(_loginContext) == false)
            {
                throw new TaraUserException(TaraUserExceptionCode.AccessDenied, Resources.LicenseManagement.ExMsg1,
                                            Resources.LicenseManagement.ExMsg2 + _loginContext.SubjectId + Resources.LicenseManagement.ExMsg3);
            }

            IList<LicenseFileDTO> AllLicenseFiles = _bsMgr.GetAllLicenseFiles(_loginContext);

            IList<LicenseFileDTO> LicenseFiles = new List<LicenseFileDTO>();

            // With the box ticked, every file is kept. Otherwise each file costs one
            // HasLicenseExpired call, and only unexpired files stay.
            foreach (LicenseFileDTO Lic in AllLicenseFiles)
            {
                if (chk_Expired.Checked == true)
                {
                    LicenseFiles.Add(Lic);
                }
                else
                {
                    if (_bsMgr.HasLicenseExpired(_loginContext, Lic) == false)
                    {
                        LicenseFiles.Add(Lic);
                    }
                }
            }


            // Rows reach the grid as LicenseFileDTOWrapper objects, which ItemDataBound relies on
            // when it casts DataItem.
            grd_workgroups.DataSource = MakeWrapperDataSource(LicenseFiles, typeof(LicenseFileDTOWrapper));
            grd_workgroups.DataBind();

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

        #region Onwards Linkers

        protected void grd_workgroups_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer rows have no licence behind them, so they get no link.
            if ((e.Item.ItemType != ListItemType.Header) && (e.Item.ItemType != ListItemType.Footer))
            {
                LicenseFileDTOWrapper LicenseFile = (LicenseFileDTOWrapper)e.Item.DataItem;
                string WorkgroupIdLink = LicenseFile.Dto.WorkgroupId.ToString();
                string strOnwardsLink = string.Format("../Admin/LicenseManagement.aspx?workgroupid={0}&ReturnPath=../Subs/LicenseManagement.aspx", WorkgroupIdLink);
                // The link is taken as the first control of the third cell, so the grid must keep
                // a hyperlink column in that position.
                HyperLink link = (HyperLink)e.Item.Cells[2].Controls[0];
                link.NavigateUrl = strOnwardsLink;
            }
        }

        #endregion
    }
}
