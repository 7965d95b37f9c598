#region

using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.TaraWeb.Code;

#endregion

namespace Selnomex.Tara.TaraWeb.CommonControls
{
	/// <summary>
	///		Summary description for CustomCommentSelector.
	/// </summary>
	public class CustomCommentSelector : TaraControlLoggedin
	{
		/// <summary>
		/// The format name specified to the Initialize method 
		/// </summary>
		protected string _formatName;

		/// <summary>
		/// Subclasses must call this base first so _formatName is set before GetCustomSelection
		/// runs.
		/// </summary>
		virtual public void Initialize(string formatName, XmlElement customSelection)
		{
			// save the field so that the specialized controls can access it
			_formatName = formatName;
		}

		/// <summary>
		/// Gets the custom selection.
		/// </summary>
		/// <returns></returns>
		virtual public XmlElement GetCustomSelection()
		{
			// create a temporary xml document
			XmlDocument doc = new XmlDocument();

			// we can use create empty element (not attached because it will create an error if we try
			// to insert it into the calling code.
			XmlElement commentSelection = doc.CreateElement("commentSelection");
			// A null _formatName, when Initialize was never called, gives an empty attribute.
			commentSelection.SetAttribute("formatName", _formatName);
			
			return commentSelection;
		}
	}
}
