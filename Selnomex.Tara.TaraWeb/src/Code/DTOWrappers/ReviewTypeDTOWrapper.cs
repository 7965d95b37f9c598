/*
 * Adapts a ReviewTypeDTO for binding in lists and trees. Static delegates expose a wrapper's ID,
 * text, parent ID and sort rank, and they let a caller set its ReviewTypeTreeDisplayText, which
 * MyComparer can then sort by. GetComparer and SortComparer both return a MyComparer for
 * case-insensitive ordering by name or by tree text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Globalization;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
    public class ReviewTypeDTOWrapper : WrapperDataSource.Wrapper
    {

        private ReviewTypeDTO _obj;

        private DTOWrapperContext Context { get; set; }
        public void init(object obj, object context)
        {
            _obj = (ReviewTypeDTO)obj;
            Context = (DTOWrapperContext)context;
        }
        public ReviewTypeDTO Dto
        {
            get
            {
                return _obj;
            }
        }

        public string ObjectId
        {
            get
            {
                return _obj.ObjectId.ToString();
            }
        }

        public string ReviewTypeName
        {
            get
            {
                return _obj.ReviewTypeName;
            }
        }

        public string ReviewTypeDescription
        {
            get
            {
                return _obj.ReviewTypeDescription;
            }
        }

        public static System.Func<ReviewTypeDTOWrapper, String> GetIDFunc = (ReviewTypeDTOWrapper w) => w.ObjectId;
        public static System.Func<ReviewTypeDTOWrapper, String> GetTextFunc = (ReviewTypeDTOWrapper w) => w.ReviewTypeName;

        /// <summary>
        /// A parent ID of 0 means no parent and becomes an empty string; any other value is
        /// returned as its text, so 12 gives "12".
        /// </summary>
        public static System.Func<ReviewTypeDTOWrapper, String> GetParentIDFunc = (ReviewTypeDTOWrapper w) => { if (w.ParentReviewTypeId == 0) return String.Empty; else return w.ParentReviewTypeId.ToString(); };

        /// <summary>
        /// ObjectId is parsed back from its string form; the review type with ID 0 ranks -1 and all
        /// others 0, so an ascending sort on this rank puts it first.
        /// </summary>
        public static System.Func<ReviewTypeDTOWrapper, int> GetSortOrder = (ReviewTypeDTOWrapper w) => System.Convert.ToInt32(w.ObjectId) == 0 ? -1 : 0;

        public int ParentReviewTypeId
        {
            get
            {
                return _obj.ParentReviewTypeId;
            }
        }

        public int WorkgroupId
        {
            get
            {
                return _obj.WorkgroupId;
            }
        }

        /// <summary>
        /// Each call returns a new ascending comparer on ReviewTypeName.
        /// </summary>
        public static IComparer SortComparer
        {
            get
            {
                return new MyComparer("ReviewTypeName", false);
            }
        }

        /// <summary>
        /// Stays null until it is set through one of the SetTreeDisplayTextFunc delegates or by a
        /// subclass, since the setter is protected.
        /// </summary>
        public string ReviewTypeTreeDisplayText { get; protected set; }

        public static Action<ReviewTypeDTOWrapper, string> SetTreeDisplayTextFunc = (w, v) => w.ReviewTypeTreeDisplayText = v;
        /// <summary>
        /// Behaves exactly like SetTreeDisplayTextFunc: both write the given text into
        /// ReviewTypeTreeDisplayText.
        /// </summary>
        public static Action<ReviewTypeDTOWrapper, string> SetTreeDisplayTextFunc_DropDownList = (w, v) => w.ReviewTypeTreeDisplayText = v;

        /// <summary>
        /// Reads through Dto, which is null until init runs.
        /// </summary>
        public bool IsEnabled { get => Dto.IsReviewTypeEnabled; }

        public class MyComparer : IComparer
        {
            string _sortExpr;
            bool _descending;
            public MyComparer(string sortExpr, bool descending)
            {
                _sortExpr = sortExpr;
                _descending = descending;
            }
            int IComparer.Compare(object x, object y)
            {
                ReviewTypeDTOWrapper xp = (ReviewTypeDTOWrapper)x;
                ReviewTypeDTOWrapper yp = (ReviewTypeDTOWrapper)y;

                int ret;
                if (_sortExpr == "ReviewTypeName")
                {
                    // Names are compared case-insensitively with the invariant culture, so "Audit"
                    // and "audit" are equal.
                    ret = String.Compare(xp.Dto.ReviewTypeName, yp.Dto.ReviewTypeName, true, CultureInfo.InvariantCulture);
                }
                else if (_sortExpr == "ReviewTypeTreeDisplayText")
                {
                    // The tree text must be set before sorting on it; null texts sort before any
                    // non-null text.
                    ret = string.Compare(xp.ReviewTypeTreeDisplayText, yp.ReviewTypeTreeDisplayText, true, CultureInfo.InvariantCulture);
                }
                else
                {
                    // Any other sort expression throws, with the quoted expression appended to the
                    // resource message.
                    throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + _sortExpr + "\"");
                }

                if (_descending)
                {
                    ret = -ret;
                }

                return ret;
            }
        }

        public IComparer GetComparer(string sortExpr, bool descending)
        {
            return new MyComparer(sortExpr, descending);
        }
    }
}
