/*
 * Adapts a ReviewDTO for display in lists. After init stores the DTO and a DTOWrapperContext, the
 * properties expose its fields as strings, with dates and status text produced on each read by the
 * context's AppManager for its LoginContext. GetComparer returns a MyComparer that sorts these
 * wrappers by a column name. Every non-text column breaks ties on the title, and a descending flag
 * flips the final result.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
	/// <summary>
	/// A class that wraps a ReviewDTO
	/// </summary>
	public class ReviewDTOWrapper : Wrapper
	{
		/// <remarks>
		/// Implement IComparer so that we can sort a list of these
		/// </remarks>
		public class MyComparer : IComparer
		{
			private string _sortExpr;
			private bool _descending;
			public MyComparer(string sortExpr, bool descending)
			{
				_sortExpr = sortExpr;
				_descending = descending;
			}
			/// <summary>
			/// Both arguments are cast to ReviewDTOWrapper and compared on the raw DTO values, not
			/// on the formatted strings the properties return, so dates sort chronologically
			/// whatever the display format. Unknown expressions throw NotImplementedException.
			/// </summary>
			int IComparer.Compare(object x, object y)
			{
				ReviewDTOWrapper o1 = (ReviewDTOWrapper) x;
				ReviewDTOWrapper o2 = (ReviewDTOWrapper) y;

				int val;
				if (_sortExpr == "Title")
				{
					val = string.Compare(o1.Dto.Title, o2.Dto.Title, true, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (_sortExpr == "OwnerFullName")
				{
					val = string.Compare(o1.Dto.OwnerSubjectDTO.FullName, o2.Dto.OwnerSubjectDTO.FullName, true, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (_sortExpr == "StatusSequence")
				{
					val = (o1.Dto.StatusSequence > o2.Dto.StatusSequence) ? 1 : ((o1.Dto.StatusSequence == o2.Dto.StatusSequence) ? 0 : -1);
					if (val == 0) // if statuses equal then order by title
					{
						val = string.Compare(o1.Dto.Title, o2.Dto.Title, true, System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				else if (_sortExpr == "EndDate")
				{
					// A later end date returns -1, so ascending order shows the newest first.
					// CreateDate and UpdateDate follow the same rule.
					val = (o1.Dto.EndDate > o2.Dto.EndDate) ? -1 : ((o1.Dto.EndDate == o2.Dto.EndDate) ? 0 : 1);
					if (val == 0) // if dates equal then order by title
					{
						val = string.Compare(o1.Dto.Title, o2.Dto.Title, true, System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				else if (_sortExpr == "IsShared")
				{
					// bool.CompareTo puts false before true, so ascending order lists non-shared
					// reviews first.
					val = o1.Dto.IsPublic.CompareTo(o2.Dto.IsPublic);

					if (val == 0) // if sharing equal then order by title
					{
						val = string.Compare(o1.Dto.Title, o2.Dto.Title, true, System.Globalization.CultureInfo.InvariantCulture);
					}
				} 
				else if (_sortExpr == "CreateDate")
				{
					val = (o1.Dto.CreateDate > o2.Dto.CreateDate) ? -1 : ((o1.Dto.CreateDate == o2.Dto.CreateDate) ? 0 : 1);
					if (val == 0) // if dates equal then order by title
					{
						val = string.Compare(o1.Dto.Title, o2.Dto.Title, true, System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				else if (_sortExpr == "UpdateDate")
				{
					val = (o1.Dto.UpdateDate > o2.Dto.UpdateDate) ? -1 : ((o1.Dto.UpdateDate == o2.Dto.UpdateDate) ? 0 : 1);
					if (val == 0) // if dates equal then order by title
					{
						val = string.Compare(o1.Dto.Title, o2.Dto.Title, true, System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				else
					throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + _sortExpr + "\"");

				// Applied after tie-breaking, so descending order also reverses the title order
				// within equal keys.
				if (_descending)
					val = -val;

				return val;
			}
		}

		private ReviewDTO _obj;
		private DTOWrapperContext _context;

		/// <summary>
		/// Must run before any property is read; the getters use _obj and _context without checks.
		/// </summary>
		public void init(object obj, Object context)
		{
			_obj = (ReviewDTO) obj;
			_context = (DTOWrapperContext) context;
		}

		public ReviewDTO Dto
		{
			get { return _obj; }
		}
		public string ObjectId	{ get { return _obj.ObjectId.ToString(); } }
		public string EndDate	{ get { return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.EndDate, true); } }
		public string Title		{ get { return _obj.Title; } }
		public string Description	{ get => _obj.Description; }

		/// <summary>
		/// The Yes and No text comes from the DTOWrappers resources rather than from the bool
		/// itself.
		/// </summary>
		public string IsShared	{ get => _obj.IsPublic ? Resources.DTOWrappers.Yes : Resources.DTOWrappers.No; }
		public string OwnerFullName	{ get { return _obj.OwnerSubjectDTO.FullName; } }
		public string OwnerId		{ get { return _obj.OwnerSubjectDTO.ObjectId.ToString(); } }
		
		/// <summary>
		/// Duration is read as seconds and shown as days, formatted with the current culture. For
		/// example, 172800 gives "2" and 129600 gives "1.5".
		/// </summary>
		public string DurationDays	{ get { return TimeSpan.FromSeconds(_obj.Duration).TotalDays.ToString(); } }

		public string ReviewStatus		{ get {return _context.AppManager.StatusCodes.GetStatusCodeDesc("R", _obj.Status);} }
		public string WorkgroupId	{ get { return _obj.WorkgroupId.ToString(); } }
		public int StatusSequence	{ get { return _obj.StatusSequence; } }

		public string CreateDate {
			get => _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.CreateDate, true);
		}
		public string UpdateDate {
			// DateTime.MinValue marks an unset update date, which is shown as an empty string
			// instead of being formatted. CreateDate has no such check.
			get => _obj.UpdateDate == DateTime.MinValue
				? string.Empty
				: _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.UpdateDate, true);
		}

		public IComparer GetComparer(string sortExpr, bool descending)
		{
			return new MyComparer(sortExpr, descending);
		}
	}
}
