/*
 * Renders a row of tabs through a Repeater and tracks the selected and previously selected tab
 * across postbacks. Initialize must run on every request before the repeater's events fire: it
 * sets Items and the data source, and on postback it restores the selection from ViewState.
 * Clicking a tab updates the selection unless ValidationFail is set, then raises TabSelected. In
 * PreRender the repeater is bound if needed, the selected link is styled and the selected Id is
 * written back to ViewState for the next Initialize. Tabs with the Ids NOTIFYPARAGRAPH and
 * BOOKMARKS are removed when the user lacks the matching permission.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls; 
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using System.Web.UI;
using Color = System.Drawing.Color;
using Selnomex.Tara.BSInterface; 

namespace Selnomex.Tara.TaraWeb.CommonControls
{
	public class TabStripCtrl: TaraControl
	{
		public delegate void TabSelectedEventHandler(object sender, TabItem e);
		public event TabSelectedEventHandler TabSelected;

		public TabItem[] Items { get; private set; }

		public delegate void ClickEventHandler(string sender,LinkButton e);
		public event ClickEventHandler Click;

		public class TabItem
		{
			private string _text;
			private string _id;
			private string _icon;
			private bool _enabled;
			private bool _visible;
			private string _javascript;

			public TabItem(string id, string text, string icon, bool enabled,bool visible, string javascript)
			{
				_id = id;
				_text = text;
				_icon = icon;
				_enabled = enabled;
				_visible = visible;
				_javascript = javascript;
			}

			public string Javascript
			{
				get{return _javascript;}
				set{_javascript=value;}
			}
			public string Text
			{
				get{return _text;}
				set{_text=value;}
			}
			public string Id
			{
				get{return _id;}
				set{_id = value;}
			}
			public string Icon
			{
				get{return _icon;}
				set{_icon=value;}
			}
			public bool Enabled
			{
				get{return _enabled;}
				set{_enabled=value;}
			}
			public bool Visible
			{
				get{return _visible;}
				set{_visible=value;}
			}
		}

		/// <summary>
		/// Called once for each data-bound row, passing the previous tab's Id and that row's link,
		/// so subscribers can act on every link.
		/// </summary>
		protected virtual void OnClick(LinkButton e)
		{
			if (Click != null)
			{
				Click(PreviousSelectedItem.Id.ToString(), e);
			}
		}

		
		protected void Page_Load(object sender, EventArgs e)
		{ 
			

		}

		public TabItem SelectedItem { get; set;}
		public bool ValidationFail {
			get{ return _validationFail; }
			set{ _validationFail = value; }
		}
		

		public TabItem PreviousSelectedItem { get; set; }

		protected  Image FrontImage;
		protected  Image Img_TabImage;
		
		protected  Repeater Repeater1;
		protected bool _dataBound = false;
		protected bool _validationFail = false;
		protected  Repeater Rep_TabItems;

		

		public void DoDataBind()
		{
			Rep_TabItems.DataBind();
			_dataBound = true;
		}

		public LinkButton GetTabButton(int i)
		{
			return (LinkButton) Rep_TabItems.Items[i].FindControl("Lnk_SelectTab");
		}

		

		/// <summary>
		/// On the first request the first remaining tab is selected, so at least one tab must
		/// survive filtering. On postback both selections come from the saved Id and are null when
		/// that tab is no longer in the list.
		/// </summary>
		public virtual void Initialize(params TabItem[] items)
		{
			TaraPage page = (TaraPage)this.Page;
			if (!page.LoginContext.UserTypeRuntimePermission.CMP_NOTIFY)
			{
				items=GetFilteredUserAccessibleTypeTab(items,"NOTIFYPARAGRAPH");
			}
			if (!page.LoginContext.UserTypeRuntimePermission.GL_USE_BOOKMARK)
			{
				items=GetFilteredUserAccessibleTypeTab(items,"BOOKMARKS");
			}

			Items = items;
			Rep_TabItems.DataSource = Items;
			if (IsPostBack)
			{
				string selectedTabId = this.ViewState["SelectedTab"] as string;
				this.SelectedItem = FindItem(selectedTabId);
				this.PreviousSelectedItem = FindItem(selectedTabId);
			}
			else
			{
				SelectedItem = items[0];
				PreviousSelectedItem = items[0];
			}
		}

		/// <summary>
		/// Drops every tab whose Id equals filterToRemove by exact, case-sensitive comparison and
		/// keeps the others in order.
		/// </summary>
		private TabItem[] GetFilteredUserAccessibleTypeTab(TabItem[] items, string filterToRemove)
		{	
			List<TabItem> empTabList=new List<TabItem>();

			foreach(TabItem tabItem in items)
			{
				if(tabItem.Id!=filterToRemove)
				{
					empTabList.Add(tabItem);
				}
			}
			return empTabList.ToArray();
		}

		protected TabItem FindItem(string itemId)
		{
			foreach (TabItem item in Items)
			{
				if (item.Id.Equals(itemId))
				{
					return item;
				}
			}
			return null;
		}

		#region OnTabSelected
		protected virtual void OnTabSelected(TabItem e)
		{
			if (TabSelected != null)
			{
				TabSelected(this, e);
			}
		}
		#endregion OnTabSelected

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion OnInit

		#region InitializeComponent
		private void InitializeComponent()
		{
			Rep_TabItems.ItemDataBound += new RepeaterItemEventHandler(Rep_TabItems_ItemDataBound);
			Rep_TabItems.ItemCommand  += new RepeaterCommandEventHandler(Rep_TabItems_ItemCommand);						
			this.PreRender += new EventHandler(TabStrip_PreRender);

		}
		#endregion InitializeComponent

		#region Rep_TabItems_ItemCommand
		/// <summary>
		/// When ValidationFail is set, the selection stays as it was, but TabSelected is still
		/// raised with the unchanged tab.
		/// </summary>
		private void Rep_TabItems_ItemCommand(object source, RepeaterCommandEventArgs e)
		{
			string itemId = (string) e.CommandArgument;
			if (!_validationFail)
			{
				PreviousSelectedItem = SelectedItem;
				SelectedItem = FindItem(itemId);
			}
			OnTabSelected(SelectedItem);
		}
		#endregion Rep_TabItems_ItemCommand

		#region TabStrip_PreRender
		/// <summary>
		/// Pairs Items[i] with repeater row i, so the repeater must have been bound to this same
		/// array. Selection is found by reference, which holds because SelectedItem always comes
		/// from Items through FindItem.
		/// </summary>
		protected virtual void TabStrip_PreRender(object sender, EventArgs e)
		{
			if (!_dataBound)
			{
				this.DoDataBind();
			}
			for(int i=0;i<Items.Length;i++)
			{
				TabItem item = Items[i];
				RepeaterItem repItem = this.Rep_TabItems.Items[i];
				LinkButton link = (LinkButton) repItem.FindControl("Lnk_SelectTab");
				if (item == this.SelectedItem)
				{
					link.CssClass = "tabselected";
				}
				// Copies the link's visibility, set during binding, onto its row and back onto the
				// tab object.
				repItem.Visible = link.Visible;
				item.Visible = link.Visible;
			}
			
			// Stores null when nothing is selected, so the next postback's FindItem finds no tab.
			this.ViewState["SelectedTab"]=SelectedItem?.Id;
		}
		#endregion TabStrip_PreRender

		#region Rep_TabItems_ItemDataBound
		private void Rep_TabItems_ItemDataBound(object sender, RepeaterItemEventArgs e)
		{
			bool enabled = ((TabItem) e.Item.DataItem).Enabled;
			bool visible = ((TabItem) e.Item.DataItem).Visible;
			// Javascript must not be null, because Trim is called on it; an empty or blank script
			// leaves the link's onclick attribute unset.
			if (((TabItem) e.Item.DataItem).Javascript.Trim() != "")
			{
				((LinkButton) e.Item.FindControl("Lnk_SelectTab")).Attributes["onclick"] = ((TabItem) e.Item.DataItem).Javascript;
			}

			((LinkButton) e.Item.FindControl("Lnk_SelectTab")).Enabled = enabled;
			e.Item.FindControl("Lnk_SelectTab").Visible = visible;

			OnClick((LinkButton)e.Item.FindControl("Lnk_SelectTab"));
		}
		#endregion Rep_TabItems_ItemDataBound
	}
}
