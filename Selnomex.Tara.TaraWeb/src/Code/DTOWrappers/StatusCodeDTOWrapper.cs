/*
 * Wraps a StatusCodeDTO so a status code and its description can be bound by property name. init
 * casts the context to DTOWrapperContext, and that cast fails with InvalidCastException for any
 * other type.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
	/// <summary>
	/// A class that wraps a StatusCodeDTO
	/// </summary>
	public class StatusCodeDTOWrapper : Wrapper
	{
		private StatusCodeDTO _obj;
		private DTOWrapperContext Context { get; set; }

		public void init(object obj, Object context)
		{
			_obj = (StatusCodeDTO) obj;
			Context = (DTOWrapperContext) context;
		}

		public string Status		{ get { return _obj.Status; } }
		public string Description	{ get { return _obj.Description; } }

		public IComparer GetComparer(string sortExpr, bool descending)
		{
			throw new NotImplementedException();
		}
	}
}
