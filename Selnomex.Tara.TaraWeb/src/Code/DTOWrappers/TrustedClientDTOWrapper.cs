/*
 * Exposes a trusted client record's id, title, service reference, IP address and netmask as
 * strings for display. init stores the DTO and a context that nothing here reads, and each getter
 * needs init to have run.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
	/// <summary>
	/// A class that wraps a TrustedClientDTO
	/// </summary>
	public class TrustedClientDTOWrapper : Wrapper
	{
		private TrustedClientDTO _obj;
		private DTOWrapperContext Context { get; set; }

		public void init(object obj, Object context)
		{
			// Passing anything other than a TrustedClientDTO throws InvalidCastException here.
			_obj = (TrustedClientDTO) obj;
			Context = (DTOWrapperContext) context;
		}

		/// <summary>
		/// Read-only display values; sorting is not supported and throws.
		/// </summary>
		public string ObjectId { get { return _obj.ObjectId.ToString(); } }
		public string Title			{ get { return _obj.Title; } }
		public string ServiceRef	{ get { return _obj.ServiceRef; } }
		public string IPAddress { get { return _obj.IPAddress; } }
		public string Netmask { get { return _obj.Netmask; } }

		public IComparer GetComparer(string sortExpr, bool descending)
		{
			throw new NotImplementedException();
		}
	}
}
