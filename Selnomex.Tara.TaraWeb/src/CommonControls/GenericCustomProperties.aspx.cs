/*
 * Hosts one configurable user control for editing settings: the page accepts the requested control
 * path only if the control set group XML for the given location lists it, loads that control into
 * PlaceHolder1 and, when a reference object and group are supplied, initializes it with that XML.
 * The OK button then has the same control save its values.
 */
using System;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Common;
using System.Xml;
using System.Linq;
using System.Xml.Linq;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
	public class GenericCustomProperties : TaraPage
	{
		protected int _refObjectID;
		protected string _controlsetLocationName;
		protected string _usercontrolName;
		protected string _mode;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.Panel pnl_Msg;
		protected System.Web.UI.WebControls.Literal lit_Msg;
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
		protected System.Web.UI.WebControls.LinkButton cmd_OK;
		protected System.Web.UI.WebControls.HyperLink Hyperlink2;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			_usercontrolName = Request["path"].ToString();
			// The configuration check below adds the same "../" prefix to each configured path
			// before comparing, so both sides are built the same way.
			_usercontrolName = "../" + _usercontrolName;

			_controlsetLocationName = Request["controlsetLocationName"].ToString();

			_mode = Request["mode"].ToString();
            
			if(_usercontrolName == "" || _controlsetLocationName == "")
			{
				throw new TaraException("Insufficient parameters");
			}

			// Only a control configured for a control set of this group and location is loaded.
			string configuredXml = ((Selnomex.Tara.BSInterface.ControlSets.Methods)_bsMgr).GetControlSetGroupXML(_loginContext, Convert.ToString(Request["controlsetGroupName"]), _controlsetLocationName);
			// An empty group XML rejects every control; otherwise some controlSet element's path
			// attribute must equal the requested path exactly.
			if (Utils.StringIsEmpty(configuredXml) || !XElement.Parse(configuredXml).Elements("controlSet").Any(controlSet => "../" + (string)controlSet.Attribute("path") == _usercontrolName))
			{
				throw new TaraException("Control not configured: " + _usercontrolName);
			}

			var ctrl = (ITaraWebExtensionControlSet)Page.LoadControl( _usercontrolName );
			// cmd_OK_Click finds the control by this ID, so the two strings must stay the same.
			ctrl.ID = "TaraWebExtensionControl1";
			PlaceHolder1.Controls.Add((System.Web.UI.Control)ctrl) ;

			// Without both values the control is still added to the page but never initialized.
			if (Request["refObjectID"] != null && Request["controlsetGroupName"] != null)
			{
				_refObjectID = Convert.ToInt32(Request["refObjectID"]);
				var xdoc = new XmlDocument();
				xdoc.LoadXml(((Selnomex.Tara.BSInterface.ControlSets.Methods)_bsMgr).GetControlSetGroupXML(_loginContext, Request["controlsetGroupName"].ToString(), _controlsetLocationName));

				ctrl.Initialize (_appMgr, null, this, xdoc.DocumentElement, _mode, _refObjectID);
			}

		    this.pnl_Msg.Visible = false;
		}
		
		protected void cmd_OK_Click(object sender, EventArgs e)
		{			
			// Depends on PageLoadEvent having added the control under this ID during the same
			// request.
			var ctrl = (ITaraWebExtensionControlSet)Page.FindControl("TaraWebExtensionControl1");
			ctrl.SaveValues(null);

			lit_Msg.Text = "Setting saved successfully";
			pnl_Msg.Visible = true;
		}
	}
}
