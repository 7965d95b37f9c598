/*
 * Base user control that adds an optional collapsible section and typed access to its page. A
 * derived control sets HasRollup, calls InitRollup with the content control, toggle image and list
 * container, and wires lnk_RU_Click to its toggle link. The rolled state is kept in ViewState
 * under "_rollDown" and applied in Page_PreRender through WebUtils.RollControl.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Code
{
	///<summary>
	/// Base class for common TaraControl functionality.
	///</summary>
	public class TaraControl : UserControl
	{
		protected bool _rollupEnabled = false;
		protected bool _rolledDown = false;

		protected Control _controlToRoll;
		protected Image _imageRoll;

		//optional
		private HtmlControl _liContainer;

		/// <summary>
		/// The cast throws InvalidCastException when the hosting page is not a TaraPublicPage.
		/// </summary>
		public TaraPublicPage Owner => (TaraPublicPage) Page;

		public bool HasRollup
		{
			get { return _rollupEnabled; }
			set { _rollupEnabled = value; }
		}

		protected void InitRollup(Control controlToRoll, Image rollImage, HtmlControl liContainer)
		{
			_imageRoll = rollImage;
			_controlToRoll = controlToRoll;
			_liContainer = liContainer;

			// HasRollup must be set before this call. liContainer is used in both branches, so it
			// cannot be null.
			if (_rollupEnabled)
			{
				_liContainer.Visible = true;

				// With no stored value, as on first load, the section starts rolled down.
				object b = ViewState["_rollDown"];
				_rolledDown = (null == b || (bool) b);
			}
			else
			{
				_liContainer.Visible = false;
			}

		}

		protected virtual void Page_PreRender(object sender, EventArgs e)
		{
			if (HasRollup)
			{
				WebUtils.RollControl(_imageRoll, _controlToRoll, _rolledDown);
			}
		}

		protected void lnk_RU_Click(object sender, EventArgs e)
		{
			RolledDown = !RolledDown;
		}

		public bool RolledDown
		{
			get { return _rolledDown; }
			set
			{
				_rolledDown = value;
				// Storing the value in ViewState lets the toggled state survive postbacks, where
				// InitRollup reads it back.
				ViewState["_rollDown"] = value;
			}
		}


	}
}
