/*
 * Wraps a subject record for display, exposing its id, full name and mail address, and supplies a
 * comparer that orders wrappers by full name. init must run before any getter, and the context it
 * stores is not read by any member here. GetComparer builds a new MyComparer holding the sort
 * expression and direction, and Compare applies both to each pair.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{

	/// <summary>
	/// A class that wraps a SubjectDTO
	/// </summary>
	public class SubjectDTOWrapper : Wrapper
	{
		/// <summary>
		/// Supports only "FullName"; any other sort expression throws.
		/// </summary>
		public class MyComparer : IComparer
		{
			private string _sortExpr;
			private bool _descending;
			public MyComparer(string sortExpr, bool descending)
			{
				_sortExpr = sortExpr;
				_descending = descending;
			}
			int IComparer.Compare(object x, object y)
			{
				// Both arguments must be SubjectDTOWrapper instances, since any other type throws
				// InvalidCastException.
				SubjectDTOWrapper o1 = (SubjectDTOWrapper) x;
				SubjectDTOWrapper o2 = (SubjectDTOWrapper) y;

				int val;
				if (_sortExpr == "FullName")
				{
					// Case-insensitive invariant comparison, so ordering does not vary with the
					// user's culture.
					val = string.Compare(o1.FullName, o2.FullName, true, System.Globalization.CultureInfo.InvariantCulture);
				}
				else
					throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + _sortExpr + "\"");

				// Negating flips the order: "Adams" against "baker" gives a negative value
				// ascending and a positive one descending.
				if (_descending)
					val = -val;

				return val;
			}
		}

		private SubjectDTO _obj;
		private DTOWrapperContext Context { get; set; }

		public void init(object obj, Object context)
		{
			_obj = (SubjectDTO) obj;
			Context = (DTOWrapperContext) context;
		}

		public SubjectDTO Dto
		{
			get { return _obj; }
		}
		
		public string ObjectId
		{
			get { return _obj.ObjectId.ToString(); }
		}
		public string FullName
		{
			get { return _obj.FullName; }
		}
		public string MailAddress { get { return _obj.MailAddress; } }

		public IComparer GetComparer(string sortExpr, bool descending)
		{
			return new MyComparer(sortExpr, descending);
		}
	}
}
