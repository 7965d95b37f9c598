/*
 * Adapts a WorkgroupDTO for lists and tree displays. init stores the DTO, the properties expose
 * its fields, and MyComparer sorts by name or by tree display text. The static delegates let
 * generic tree-building code read a workgroup's id, text, parent id and sort rank, and write its
 * WorkgroupTreeDisplayText. That text, like TotalSubWorkgroups and IsEnabled, is set from outside
 * rather than taken from the DTO.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
	/// <summary>
	/// A class that wraps a WorkgroupDTO
	/// </summary>
	public class WorkgroupDTOWrapper : Wrapper
	{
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
				WorkgroupDTOWrapper o1 = (WorkgroupDTOWrapper) x;
				WorkgroupDTOWrapper o2 = (WorkgroupDTOWrapper) y;

				int val;
				if (_sortExpr == "WorkgroupName")
				{
					val = string.Compare(o1.Dto.WorkgroupName, o2.Dto.WorkgroupName, true, System.Globalization.CultureInfo.InvariantCulture);
				}
				else if (_sortExpr == "WorkgroupTreeDisplayText")
				{
					// Compares the display text assigned by one of the setter delegates. Until a
					// setter has run, the text is null, which string.Compare orders before any
					// string.
					val = string.Compare(o1.WorkgroupTreeDisplayText, o2.WorkgroupTreeDisplayText, true, System.Globalization.CultureInfo.InvariantCulture);
				}
				else
					throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + _sortExpr + "\"");

				if (_descending)
					val = -val;

				return val;
			}
		}

		private WorkgroupDTO _obj;
		private DTOWrapperContext Context { get; set; }

		public void init(object obj, Object context)
		{
			_obj = (WorkgroupDTO) obj;
			Context = (DTOWrapperContext) context;
		}
		public WorkgroupDTO Dto
		{
			get { return _obj; }
		}
		public string ObjectId { get { return _obj.ObjectId.ToString(); } }
		public string WorkgroupName => _obj.WorkgroupName;

		public string DescriptionNote => _obj.DescriptionNote;
		public string ExtRef => _obj.ExtRef;
		public bool IsTaskgroup	{ get { return _obj.IsTaskgroup; } }
		public bool IsPublic { get { return _obj.IsPublic; } }
		public bool IsAllMonitor { get { return _obj.IsAllMonitor; } }
		public int ParentWorkgroupId => _obj.ParentWorkgroupId;
		public int TotalSubWorkgroups { get; set; }

		/// <summary>
		/// Returns a new ascending comparer on WorkgroupName on each read.
		/// </summary>
		public static IComparer SortComparer => new MyComparer("WorkgroupName", false);

		public string WorkgroupTreeDisplayText { get; protected set; }
		public bool IsEnabled { get; protected set; }
		public static Func<WorkgroupDTOWrapper, string> GetIDFunc = w => w.ObjectId;
		public static Func<WorkgroupDTOWrapper, string> GetTextFunc = w => w.WorkgroupName;
		public static Func<WorkgroupDTOWrapper, string> GetParentIDFunc = w => w.ParentWorkgroupId.ToString();
		//This is a hack sorting function which encodes sort-order AND rank-order together
		public static Func<WorkgroupDTOWrapper, int> GetSortOrder = w => Convert.ToInt32(w.ObjectId) == 1 ? -1 : w.IsTaskgroup ? 1 : 0;
		public static Action<WorkgroupDTOWrapper, string> SetTreeDisplayTextFunc_Standard = (w, v) => w.WorkgroupTreeDisplayText = v;
		/// <summary>
		/// Removes only the first "» " in the value, leaving any later ones; for example, "» »
		/// Sales" becomes "» Sales".
		/// </summary>
		public static Action<WorkgroupDTOWrapper, string> SetTreeDisplayTextFunc_DropDownList = (w, v) => w.WorkgroupTreeDisplayText = new System.Text.RegularExpressions.Regex("» ").Replace(v, String.Empty, 1);

		public IComparer GetComparer(string sortExpr, bool descending)
		{
			return new MyComparer(sortExpr, descending);
		}
	}
}
