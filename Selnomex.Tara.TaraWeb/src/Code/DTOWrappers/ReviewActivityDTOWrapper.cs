/*
 * Presents a review activity entry that is held in a SettingsDTO. DateValue gives the raw date
 * through SharedUtils.FormatDateInternal. Text picks one of two resource messages by IntParam1 and
 * appends the same date, formatted for the current login. init must run first.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{

	/// <summary>
	/// A class that wraps a ReviewActivityDTO
	/// </summary>
	public class ReviewActivityDTOWrapper : Wrapper
	{
		private SettingsDTO _obj;
		private DTOWrapperContext _context;

		public void init(object obj, Object context)
		{
			_obj = (SettingsDTO) obj;
			_context = (DTOWrapperContext) context;
		}

		public string DateValue		{ get { return SharedUtils.FormatDateInternal(_obj.DateParam1); } }
		public string Text { 
			get {
				string s;
				// Only the value 1 selects the first message; any other value, zero included,
				// selects the second.
				if (_obj.IntParam1 == 1)
					s = Resources.DTOWrappers.CustomResource14;
				else
					s = Resources.DTOWrappers.CustomResource15;

				s += Resources.Code.RSpacer + _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.DateParam1, true);
				return s;
			}
		}

		public IComparer GetComparer(string sortExpr, bool descending)
		{
			throw new NotImplementedException();
		}
	}
}
