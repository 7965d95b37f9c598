/*
 * A user control that shows one set of distribution lists in a grid and turns grid actions into
 * events for its host page. Setting DistributionLists stores the array and binds it to the grid at
 * once, through the owner page's wrapper data source. Edit and delete commands look up the row's
 * list by DataSetIndex in that stored array and raise EditItem or DeleteItem with a
 * DistListCtrlEvent carrying its ObjectId, and the add-new link raises NewList. Because the array
 * is held only in a field, it must be set during the same request before grid commands fire.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Selnomex.Tara.BSInterface.DTOs;
using DistListCommon = Resources.DistListCommon;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;

using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.DistributionLists
{
	public class DistListCtrl : TaraControlLoggedin
	{
		public event System.EventHandler DeleteItem;
		public event System.EventHandler EditItem;
		public event System.EventHandler NewList;

		#region Private Variables

		private DistListDTO[] _DistributionLists;

		#endregion

		protected System.Web.UI.WebControls.Literal lit_Title;

		protected System.Web.UI.WebControls.DataGrid grd_users;
		protected System.Web.UI.WebControls.LinkButton cmd_AddNew;

		//*************************************
		// Event handlers for the control
		//*************************************

		protected void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region PROPERTY STUFF

		public string Title
		{
			set
			{
				lit_Title.Text = value;
			}
		}

		/// <summary>
		/// The setter binds immediately, so assigning even the same array rebinds the grid; the
		/// getter returns the array as assigned.
		/// </summary>
		public DistListDTO[] DistributionLists
		{
			set
			{
				_DistributionLists = value;

				WrapperDataSource wrapList = Owner.MakeWrapperDataSource(_DistributionLists, typeof(DistListDTOWrapper));
				grd_users.DataSource = wrapList;
				grd_users.DataBind();

			}
			get
			{
				return _DistributionLists;
			}

		}

		#endregion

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
			this.grd_users.EditCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grd_users_EditCommand);
			this.grd_users.DeleteCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.grd_users_DeleteCommand);
			this.grd_users.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.grd_users_ItemDataBound);
		}

		/// <summary>
		/// For data rows, adds a confirmation to the delete link, the first control of the fourth
		/// cell, with the list title quoted for JavaScript. It also makes the copy-email link open
		/// a popup for the list's ObjectId. Header and footer rows get the fieldlabel style
		/// instead.
		/// </summary>
		private void grd_users_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			// Add a confirmation box to the Remove Button
			if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
			{
				DistListDTOWrapper distributionListDTO = (DistListDTOWrapper)e.Item.DataItem;

				LinkButton lb = (LinkButton)e.Item.Cells[3].Controls[0];
				lb.Attributes["onclick"] = "return confirmRemove(" + Utils.QuoteForJavascript(DistListCommon.CustomResource3 + distributionListDTO.Title + "?", Utils.EncodeContentType.PCDATA) + ", this);";
                

				HyperLink hplCopyEmail = (HyperLink)e.Item.FindControl("hplCopyEmail");
                hplCopyEmail.NavigateUrl = "#";
                hplCopyEmail.Attributes.Add("onclick", string.Format("Javascript:openPopupWindow('../CommonControls/CopyEmail.aspx?distributionListId={0}', 600);", ((DistListDTOWrapper)e.Item.DataItem).ObjectId));
            }
            else
            {
                e.Item.CssClass = "fieldlabel";
            }
			
		}

		#endregion

		protected void cmd_AddNew_Click(object sender, System.EventArgs e)
		{
			NewList(this, System.EventArgs.Empty);
		}

		private void grd_users_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// DataSetIndex is the row's position in the bound data, which lines up with
			// _DistributionLists because the grid was bound from that same array.
			DistListDTO obj = _DistributionLists[e.Item.DataSetIndex];

			EditItem(this, new DistListCtrlEvent { DistListId = obj.ObjectId });

		}

		private void grd_users_DeleteCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			DistListDTO dto = _DistributionLists[e.Item.DataSetIndex];
			DeleteItem(this, new DistListCtrlEvent { DistListId = dto.ObjectId });
		}
	}
}
