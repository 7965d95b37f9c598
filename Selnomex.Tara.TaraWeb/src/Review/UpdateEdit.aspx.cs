/*
 * Applies a single change, named by the action request value, to the edit zone currently held by
 * the session's ReviewController for vid. Nothing happens unless both the controller and its
 * CurrentEditObject exist. "reset" cancels the edit and clears it from the controller. The other
 * recognised actions switch the tab mode, set the status, or change the zone's title, description
 * or contributor. Any action other than reset ends by writing the edit object back into the
 * controller.
 */
#region Using

using System;
using System.Globalization;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

#endregion Using

namespace Selnomex.Tara.TaraWeb.Review
{
	/// <summary>
	/// Updates Edit UI switch on the server side
	/// </summary>
	public partial class UpdateEdit : TaraPage
	{
        protected enum EditStatus
        {
            ADD, EDIT, START, END
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
		{
            DisableNewWizardBrand = true;

            _vid = Request["vid"];
            _action = Request["action"];
            _value = Request["value"];
            
            _controller = ReviewController.Get(Session, _vid);
            bool doReset = false;
            if (_controller != null)
            {
                if (_controller.CurrentEditObject != null)
                {
                    _currentEditObject = _controller.CurrentEditObject;
                    EditDTO oEditZoneDto = _currentEditObject.EditZone;
                    // The action is compared after invariant lower-casing, so "Title" and "TITLE"
                    // both reach the title case. Unrecognised actions change nothing.
                    switch (_action.ToLower(CultureInfo.InvariantCulture))
                    {
                        case "reset":
                            doReset = true;
                            break;
                        case "tab":
                            _controller.CurrentTabMode = ReviewController.TabMode.EDITS;
                            break;
                        case "mark":
                            // The value is upper-cased invariantly (for example "done" becomes
                            // "DONE"), and the edit is made writable.
                            _currentEditObject.Status = _value.ToUpper(CultureInfo.InvariantCulture);
                            _currentEditObject.ReadOnly = false;
                            break;
                        case "title":
                            oEditZoneDto.Title = _value;
                            break;
                        case "description":
                            oEditZoneDto.Description = _value;
                            break;
                        case "contributor":
                            // int.Parse throws when value is not a whole number.
                            oEditZoneDto.SubjectId = int.Parse(_value);
                            break;
                    }
				// On reset the edit is marked read-only, not editing and "CANCEL" before the
				// controller drops it. The flags are set first because they are reached through
				// the controller's reference, which is then cleared.
				if (doReset)
                {
                    _controller.CurrentEditObject.ReadOnly = true;
                    _controller.CurrentEditObject.Editing = false;
                    _controller.CurrentEditObject.Status = "CANCEL";
                    _controller.CurrentEditObject = null;
                }
                else
                {
                    _currentEditObject.EditZone = oEditZoneDto;
                    _controller.CurrentEditObject = _currentEditObject;
                }
            }
            }
        }
		
		protected ReviewController _controller;
		protected EditZoneDetails _currentEditObject;
        protected string _vid;
        protected string _action;
        protected string _value;
	}
}
