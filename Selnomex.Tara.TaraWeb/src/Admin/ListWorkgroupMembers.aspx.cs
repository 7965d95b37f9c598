/*
 * Lists the members of the login context's current workgroup in a grid, shows a breadcrumb trail
 * of its ancestors, and builds the page title from whether it is a workgroup or a taskgroup.
 */
using System;
using System.Linq;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace Selnomex.Tara.TaraWeb.Admin
{
	public class ListWorkgroupMembers : TaraPage
	{
        /// <summary>
        /// Holds the plain type label after the title is set, then that label followed by the Empty
        /// and Members resources.
        /// </summary>
        protected string _WorkgroupType = "";
        protected HtmlForm Form1;
        protected Label lbl_Title;
        protected Literal lit_WorkgroupName;
        protected DataGrid grd_Members;
        protected Label Label2;
		
        #region Event Handlers
        protected override void PageLoadEvent(Object sender, EventArgs e)
        {
            WorkgroupMemberDTO[] wgMembers = _bsMgr.ListWorkgroupMembers(_loginContext, _loginContext.WorkgroupId, false);

            // The third grid column is hidden for taskgroups.
            grd_Members.Columns[2].Visible = !_loginContext.WorkgroupDTO.IsTaskgroup;

            grd_Members.DataSource = MakeWrapperDataSource(wgMembers, typeof(Code.DTOWrappers.WorkgroupMemberDTOWrapper));
            grd_Members.DataBind();

            WorkgroupDTO[] ancestors = _bsMgr.GetWorkgroupAncestors(_loginContext, _loginContext.WorkgroupDTO.ObjectId, false);

            // Ancestors become breadcrumb items with a null Url.
            WebUtils.BreadcrumbInputItem[] items = ancestors.Select(a => new WebUtils.BreadcrumbInputItem { Text = a.WorkgroupName, Url = null }).ToArray();
            string path = WebUtils.GenerateBreadcrumbTrail(null, items);
            lit_WorkgroupName.Text = path;

            _WorkgroupType = _loginContext.WorkgroupDTO.IsTaskgroup ? Resources.WorkgroupManagement.Taskgroup : Resources.WorkgroupManagement.Workgroup;
            lbl_Title.Text = string.Format(Resources.WorkgroupManagement.Title, _WorkgroupType);
            // Extended after the title is formatted, so the title keeps only the plain type label.
            _WorkgroupType = _WorkgroupType + Resources.WorkgroupManagement.Empty + Resources.WorkgroupManagement.Members;
        }
        #endregion Event Handlers

        #region Main Code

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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion

		#endregion Main Code
	}
}
