using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface.DTOs;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using System.Globalization;
using System.Collections;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
	/// <summary>
	/// Builds a property form from an XML control definition with an XSLT, and stores each field as
	/// a settings row for the review given as the location context.
	/// </summary>
	public class TaraWebExtensionControl:ITaraWebExtensionControlSet
	{
		protected const string GENERIC_XSLT_NAME = "GenericCustomProperties.xsl";

		protected XmlElement _controlElement;
		protected int _RefObjectID;
		protected string _mode;
		protected PlaceHolder PlaceHolderDataArea;
		protected AppManager _appMgr;
		protected TaraPage _taraPage;
		protected Selnomex.Tara.BSInterface.LoginContext _loginContext;
		
		protected void Page_Load(object sender, EventArgs e)
		{
						
		}

		private void RenderCustomForm()
		{
			XsltArgumentList XslArg = new XsltArgumentList();
			// GetAttribute returns an empty string when the attribute is absent, so the location
			// parameter is never null.
			XslArg.AddParam("ControlLocation", "", _controlElement.GetAttribute("location").ToString());

			System.Xml.Xsl.XslCompiledTransform transformer = new System.Xml.Xsl.XslCompiledTransform(false);
			transformer.Load(_appMgr.WebRootDir + "/App_Data/Config/" + GENERIC_XSLT_NAME);
			StringWriter sw = new StringWriter();
			transformer.Transform(_controlElement, XslArg, sw);
			string UIData = sw.ToString();
			// Removes the namespace declaration the transform writes, so that ParseControl sees
			// plain asp: tags with no namespace attribute.
			UIData = UIData.Replace("xmlns:asp=\"remove\"", "");

			System.Web.UI.Control ctrl = Page.ParseControl(UIData);
			PlaceHolderDataArea.Controls.Add(ctrl);
		}

		/// <summary>
		/// Only TextBox and DropDownList are filled; any other control, or null, is left alone.
		/// Fields can be edited only in "EDIT" mode, compared without regard to case.
		/// </summary>
		private void setObjValue(object ctrl, string value)
		{
			TextBox txt = ctrl as TextBox;
			if (txt != null)
			{
				txt.Text = value;
				if (_mode.ToUpper(CultureInfo.InvariantCulture) == "EDIT") txt.Enabled = true;
				else txt.Enabled = false;
			}
			DropDownList ddl = ctrl as DropDownList;
			if (ddl != null)
			{
				try
				{
					// A value that is not among the list options throws; it is swallowed, so the
					// list keeps its default selection.
					ddl.SelectedValue = value;
				}
				catch (Exception)
				{
					
				}
				if (_mode.ToUpper(CultureInfo.InvariantCulture) == "EDIT") ddl.Enabled = true;
				else ddl.Enabled = false;
			}
		}

		private void LoadValues()
		{
			// The leading // searches the whole document, not only the children of
			// _controlElement.
			XmlNodeList nodeList = _controlElement.SelectNodes("//customProperties/control");
			foreach (XmlNode node in nodeList)
			{
				XmlNode perNode = node.SelectSingleNode("persistence");
				// Every control needs a persistence child with entryName and attribute, and a name
				// attribute; if one is missing this throws NullReferenceException.
				string key = perNode.Attributes["entryName"].Value.ToString().Trim();
				string attrName = perNode.Attributes["attribute"].Value.ToString().Trim();
				string controlIndex = node.Attributes["name"].Value.ToString().Trim();

				// LOAD Data from database
				Selnomex.Tara.BSInterface.DTOs.SettingsDTO settObj = new Selnomex.Tara.BSInterface.DTOs.SettingsDTO();
				settObj.RefObjectType = "Review";
				settObj.RefObjectId = _RefObjectID;
				settObj.EntryName = key;
				// Reads at most one row per entry name. If there is none, the control keeps the
				// value from the XSLT markup and is only enabled or disabled for the mode.
				IList arr = ((Selnomex.Tara.BSInterface.SystemSettings.Methods)_taraPage.BSInterface).ListSettings(_loginContext, settObj, 0, 1);
				if (arr.Count > 0)
				{
					SettingsDTO dbObj = (SettingsDTO)arr[0];
					settObj.ObjectId = dbObj.ObjectId;
					settObj.StringParam1 = dbObj.StringParam1;
					settObj.StringParam2 = dbObj.StringParam2;
					settObj.IntParam1 = dbObj.IntParam1;
					settObj.IntParam2 = dbObj.IntParam2;
					settObj.DateParam1 = dbObj.DateParam1;
					settObj.DateParam2 = dbObj.DateParam2;
					settObj.TextParam1 = dbObj.TextParam1;

					Object ctrl = FindControl(controlIndex);
					switch (attrName)
					{
						case "StringParam1": setObjValue(ctrl, settObj.StringParam1); break;
						case "StringParam2": setObjValue(ctrl, settObj.StringParam2); break;
						case "IntParam1": setObjValue(ctrl, Convert.ToString(settObj.IntParam1)); break;
						case "IntParam2": setObjValue(ctrl, Convert.ToString(settObj.IntParam2)); break;
						case "DateParam1": setObjValue(ctrl, Convert.ToString(settObj.DateParam1)); break;
						case "DateParam2": setObjValue(ctrl, Convert.ToString(settObj.DateParam2)); break;
						case "TextParam1": setObjValue(ctrl, settObj.TextParam1); break;
					}
				}
				else
				{
					// The control keeps the value from the XSLT markup, but like a loaded one it can
					// be edited only in "EDIT" mode.
					Object ctrl = FindControl(controlIndex);
					if (ctrl is TextBox || ctrl is DropDownList)
					{
						((WebControl)ctrl).Enabled = _mode.ToUpper(CultureInfo.InvariantCulture) == "EDIT";
					}
				}
			}
		}

		public override void Initialize(AppManager appManager, ReviewController reviewController, TaraPage owner, XmlElement controlElement, string Mode,object locationContext )
		{
			// locationContext must be a boxed int holding the review id; anything else throws
			// InvalidCastException.
			_RefObjectID = (int)locationContext;
			_mode = Mode;
			_controlElement = controlElement;
			_appMgr = appManager;
			_taraPage = owner;
			_loginContext = _taraPage.LoginContext;

			// With no definition there is no form and nothing is loaded, and SaveValues saves
			// nothing.
			if (_controlElement == null) return;

			RenderCustomForm();
			LoadValues();
		}
		
		public override void SaveValues(object saveContext)
		{
			// A control that is missing or is neither TextBox nor DropDownList has no value to save,
			// and its entry is left as it is. Without a definition there is nothing to save.
			if (_controlElement == null) return;
			string data = "";
			List<string> invalidEntries = new List<string>();
			XmlNodeList nodeList = _controlElement.SelectNodes("//customProperties/control");
			foreach (XmlNode node in nodeList)
			{
				Selnomex.Tara.BSInterface.DTOs.SettingsDTO settObj = new Selnomex.Tara.BSInterface.DTOs.SettingsDTO();
				XmlNode perNode = node.SelectSingleNode("persistence");
				string key = perNode.Attributes["entryName"].Value.ToString().Trim();
				string attrName = perNode.Attributes["attribute"].Value.ToString().Trim();
				string controlIndex = node.Attributes["name"].Value.ToString().Trim();

				Object theObjWithValue = FindControl(controlIndex);
				TextBox txt = theObjWithValue as TextBox;
				if (txt != null)
				{
					data = txt.Text;
				}
				DropDownList ddl = theObjWithValue as DropDownList;
				if (ddl != null)
				{
					data = ddl.SelectedValue;
				}
				if (txt == null && ddl == null)
				{
					continue;
				}

				settObj.RefObjectType = "Review";
				settObj.RefObjectId = _RefObjectID;
				settObj.EntryName = key;

				//RETRIVE existing value and load if any
				IList arr = ((Selnomex.Tara.BSInterface.SystemSettings.Methods)_taraPage.BSInterface).ListSettings(_loginContext, settObj, 0, 1);
				// Copies every column of the existing row so that only the mapped attribute
				// changes and the other parameters survive the save.
				if (arr.Count > 0)//UPDATE
				{
					SettingsDTO dbObj = (SettingsDTO)arr[0];
					settObj.ObjectId = dbObj.ObjectId;
					settObj.IntParam1 = dbObj.IntParam1;
					settObj.IntParam2 = dbObj.IntParam2;
					settObj.StringParam1 = dbObj.StringParam1;
					settObj.StringParam2 = dbObj.StringParam2;
					settObj.DateParam1 = dbObj.DateParam1;
					settObj.DateParam2 = dbObj.DateParam2;
					settObj.TextParam1 = dbObj.TextParam1;
				}

				//SAVE data
				bool valid = true;
				switch (attrName)
				{
					case "StringParam1": settObj.StringParam1 = data; break;
					case "StringParam2": settObj.StringParam2 = data; break;
					// Blank means 0. Text that is not a whole number is not saved (see below).
					case "IntParam1": valid = int.TryParse((data.Trim() == "") ? "0" : data, out settObj.IntParam1); break;
					case "IntParam2": valid = int.TryParse((data.Trim() == "") ? "0" : data, out settObj.IntParam2); break;
					// Blank is stored as DateTime.MinValue. Parsing uses the current culture, and text
					// that is not a date is not saved (see below).
					case "DateParam1": settObj.DateParam1 = DateTime.MinValue; valid = (data.Trim() == "") || DateTime.TryParse(data, out settObj.DateParam1); break;
					case "DateParam2": settObj.DateParam2 = DateTime.MinValue; valid = (data.Trim() == "") || DateTime.TryParse(data, out settObj.DateParam2); break;
					case "TextParam1": settObj.TextParam1 = data; break;
				}
				// An entry whose text does not parse keeps its stored value; the other entries are
				// still saved, and the bad ones are reported once all are done.
				if (!valid)
				{
					invalidEntries.Add(key);
					continue;
				}

				((Selnomex.Tara.BSInterface.SystemSettings.Methods)_taraPage.BSInterface).SaveSettings(_loginContext,settObj);
			}
			if (invalidEntries.Count > 0)
			{
				throw new Selnomex.Tara.Common.TaraUserException(Selnomex.Tara.Common.TaraUserExceptionCode.INVALID_VALUE, "Invalid value for " + string.Join(", ", invalidEntries));
			}
		}


	}
}
