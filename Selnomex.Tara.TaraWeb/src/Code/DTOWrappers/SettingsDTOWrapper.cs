/*
 * Exposes a SettingsDTO's generic columns for data binding. After init stores the DTO and a
 * DTOWrapperContext, the id and integer fields are returned as strings. The two date parameters
 * are formatted on each read by AppManager for the context's LoginContext, and the string and text
 * columns pass through unchanged.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
	/// <summary>
	/// A class that wraps a SettingsDTO
	/// </summary>
	public class SettingsDTOWrapper : Wrapper
	{
		private SettingsDTO _obj;
		private DTOWrapperContext _context;

		public void init(object obj, Object context)
		{
			_obj = (SettingsDTO) obj;
			_context = (DTOWrapperContext) context;
		}

		public SettingsDTO Dto
		{
			get { return _obj; }
		}

		public string ObjectId { get { return _obj.ObjectId.ToString(); } }
		public string RefObjectId			{ get { return _obj.RefObjectId.ToString(); } }
		public string RefObjectType { get { return _obj.RefObjectType; } }
		public string EntryName				{ get { return _obj.EntryName; } }
		public string StringParam1			{ get { return _obj.StringParam1; } }
		public string StringParam2			{ get { return _obj.StringParam2; } }
		public string IntParam1				{ get { return _obj.IntParam1.ToString(); } }
		public string IntParam2				{ get { return _obj.IntParam2.ToString(); } }
		/// <summary>
		/// Unlike ReviewDTOWrapper.UpdateDate, there is no DateTime.MinValue check here, so an
		/// unset date goes to the formatter as it is.
		/// </summary>
		public string DateParam1			{ get { return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.DateParam1, true); } }
		public string DateParam2			{ get { return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.DateParam2, true); } }
		public string TextParam1			{ get { return _obj.TextParam1; } }

		public IComparer GetComparer(string sortExpr, bool descending)
		{
			throw new NotImplementedException();
		}
	}

}
