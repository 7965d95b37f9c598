/*
 * A user control for picking a personal or shared distribution list of the current workgroup,
 * showing its entries in a checkbox grid and handing the checked entries out as participants. On
 * first load SetDistListType fills cbo_Lists for the checked radio button and calls setDistList,
 * which loads the selected list's entries into grd_ListEntries and stores the array in ViewState.
 * Postbacks restore _distEntries from ViewState in Load, before any click or change handler runs,
 * so SelectedParticipants can map checked grid rows back to entries by row index. cmd_Add raises
 * AddCommand so the host reads the selection, then clears the list choice.
 */
namespace Selnomex.Tara.TaraWeb.CommonControls
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Selnomex.Tara.BSInterface.DTOs;
	using Selnomex.Tara.BSInterface;
	using Selnomex.Tara.TaraWeb.Code;

	public class DistListCtrl : TaraControlLoggedin
	{
		#region *** Fields ***

		/// <summary>
		/// Copied from Owner in DistListCtrl_Load; they are null until Load has run.
		/// </summary>
		protected BSInterface _bsMgr;
		protected LoginContext _loginContext;

        /// <summary>
        /// Row i of grd_ListEntries shows entry i, so this array must stay in the same order as the
        /// grid rows.
        /// </summary>
        protected DistEntryDTO[] _distEntries;
            
		protected AppManager _appMgr;

        /// <summary>
        /// Null means no warning; otherwise the text shown in the grid footer.
        /// </summary>
        private string _distListWarning;

		protected System.Web.UI.WebControls.Literal lit_Title;
	
		#endregion

		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.RadioButton rdo_Personal;
		protected System.Web.UI.WebControls.RadioButton rdo_Shared;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.DropDownList cbo_Lists;
		protected System.Web.UI.WebControls.DataGrid grd_ListEntries;
		protected System.Web.UI.HtmlControls.HtmlInputButton cmd_SelectAll;
		protected System.Web.UI.HtmlControls.HtmlInputButton cmd_DeselectAll;
		protected System.Web.UI.WebControls.Button cmd_Add;
		
		public delegate void AddCommandEventHandler(DistListCtrl sender, EventArgs e);
		/// <summary>
		/// Raised before cmd_Add_Click clears the selection, so handlers must read
		/// SelectedParticipants inside the event.
		/// </summary>
		public event AddCommandEventHandler AddCommand;

		protected virtual void OnAddCommand(EventArgs e)
		{
			// With no subscribers the click only resets the list selection.
			if(AddCommand != null)
			{
				AddCommand(this, e);
			}
		}

		#region *** Methods ***
		/// <summary>
		/// If neither radio button is checked, distLists stays null, the combo keeps its items and
		/// setDistList still reloads the grid.
		/// </summary>
		private void SetDistListType()
		{
            DistListDTO[] distLists = null;
            bool selectAll = false;

			if(rdo_Personal.Checked)
			{
                // Personal lists are filtered by both workgroup and the logged-in subject.
                distLists = ((DistLists.Methods)_bsMgr).ListDistLists(_loginContext, _loginContext.WorkgroupId, _loginContext.SubjectId);
			}
			if(rdo_Shared.Checked)
			{
                distLists = ((DistLists.Methods)_bsMgr).ListDistLists(_loginContext, _loginContext.WorkgroupId);
                // When the workgroup has no shared lists, the only item after the blank one will
                // be the added Everyone entry, which selectAll picks.
                selectAll = distLists.Length == 0;

                // Appends a built entry with ObjectId -1 and the DISTLIST_NAME_EVERYONE title
                // after the stored shared lists.
                System.Collections.ArrayList dlist = new System.Collections.ArrayList(distLists);
                DistListDTO newDTO = new DistListDTO();
                newDTO.ObjectId = -1;
                newDTO.OwnerWorkgroupId = _loginContext.WorkgroupId;
                newDTO.Title = DistLists.DISTLIST_NAME_EVERYONE;
                dlist.Add(newDTO);
                distLists = (DistListDTO[])dlist.ToArray(typeof(DistListDTO));
            }
            if (distLists != null)
			{
                cbo_Lists.DataSource = Owner.MakeWrapperDataSource(distLists, typeof(Code.DTOWrappers.DistListDTOWrapper));
				cbo_Lists.DataBind();

                // Blank item at index 0 stands for no selection; setDistList treats its empty
                // value as no list chosen.
                this.cbo_Lists.Items.Insert(0, "");
			}
            // Index 1 is the first item after the blank one; with no shared lists that is the
            // Everyone entry.
            if (selectAll) cbo_Lists.SelectedIndex = 1;
            setDistList();
        }

        /// <summary>
        /// Combo values must parse as int, since int.Parse throws otherwise.
        /// </summary>
        private void setDistList()
        {
            _distListWarning = null;
            if (cbo_Lists.SelectedItem != null && cbo_Lists.SelectedValue.Length > 0)
            {
                int distListId = int.Parse(cbo_Lists.SelectedValue);
                _distEntries = ((DistLists.Methods)_bsMgr).ListDistEntries(_loginContext, distListId, _loginContext.WorkgroupId, false);
                if (_distEntries.Length == 0)
                {
                    _distListWarning = "Distribution list is empty";
                }
            }
            else
            {
                _distListWarning = "No distribution list selected";
            }
            // Both warning cases bind an empty array, so the grid is cleared and ViewState holds
            // an empty array rather than null.
            if (_distListWarning != null)
            {
                _distEntries = new DistEntryDTO[0];
            }

            grd_ListEntries.DataSource = Owner.MakeWrapperDataSource(_distEntries, typeof(Code.DTOWrappers.DistEntryDTOWrapper));
            grd_ListEntries.DataBind();
            // Kept in ViewState so the row-to-entry mapping survives postbacks; ViewState requires
            // the stored type to be serializable.
            ViewState["_distEntries"] = _distEntries;
        }

		#endregion
		
        #region *** Event handlers ***
		
		protected void DistListCtrl_Load(object sender, System.EventArgs e)
		{
			_bsMgr = Owner.BSInterface;
			_loginContext = Owner.LoginContext;
			_appMgr = Owner.AppManager;

            if (IsPostBack)
            {
                // Restoring instead of re-querying keeps the array aligned with the grid rows
                // rebuilt from ViewState.
                _distEntries = (DistEntryDTO[])ViewState["_distEntries"];
            }
            else
            {
                SetDistListType();
            }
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.DistListCtrl_Load);
			this.Init += new System.EventHandler(this.DistListCtrl_Init);
		}
		#endregion

		#region *** Properties ***
		
		public string Title
		{
			get
			{
				return lit_Title.Text;
			}
			set
			{
				lit_Title.Text = value;
			}
		}
		#endregion

        #endregion

        protected void grd_ListEntries_PreRender(object sender, System.EventArgs e)
        {
            // The warning from the last setDistList call, or null when the list has entries.
            WebUtils.ProcessFooter(grd_ListEntries, _distListWarning);
        }

		protected void rdo_Personal_CheckedChanged(object sender, System.EventArgs e)
		{
			SetDistListType();
		}

		protected void rdo_Shared_CheckedChanged(object sender, System.EventArgs e)
		{
			SetDistListType();
		}

		protected void DistListCtrl_Init(object sender, EventArgs e)
		{
		}

		protected void cbo_Lists_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			setDistList();
		}

		/// <summary>
		/// One ParticipantDTO per checked row, with only SubjectId and Role copied; checking rows 0
		/// and 2 yields entries 0 and 2 of _distEntries.
		/// </summary>
		public ParticipantDTO[] SelectedParticipants
		{
			get
			{
				System.Collections.ArrayList output = new System.Collections.ArrayList();
				foreach(DataGridItem dgi in this.grd_ListEntries.Items)
				{
					CheckBox cb = (CheckBox)dgi.FindControl("chk_Selected");
					if(cb.Checked)
					{
						ParticipantDTO dto = new ParticipantDTO();
                        dto.SubjectId = _distEntries[dgi.ItemIndex].SubjectId;
                        dto.Role = _distEntries[dgi.ItemIndex].Role;
						output.Add(dto);
					}
				}
				return (ParticipantDTO[])output.ToArray(typeof(ParticipantDTO));
			}
		}

		/// <summary>
		/// Resetting to the blank item makes setDistList empty the grid with the "No distribution
		/// list selected" warning.
		/// </summary>
		protected void cmd_Add_Click(object sender, System.EventArgs e)
		{
			OnAddCommand(e);
            this.cbo_Lists.SelectedIndex = 0;
			setDistList();
		}
	}
}
