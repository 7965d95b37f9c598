/*
 * Adapts a ParticipantDTO for display and sorting. init stores the DTO and a DTOWrapperContext.
 * The read-only properties then flatten fields of the participant, its subject and its review into
 * strings or numbers. Status text and dates are not stored: they are computed on each read through
 * the context's AppManager with its LoginContext, so init must run before any property is read.
 * GetComparer hands out a MyComparer that orders a list of these wrappers by a named column and
 * falls back to the review title on ties.
 */
using System;
using System.Collections;
using System.Globalization;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{	
	
	/// <summary>
	/// A class that wraps a ParticipantDTO
	/// </summary>
	public class ParticipantDTOWrapper : Wrapper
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
			/// Both arguments are cast to ParticipantDTOWrapper, so a list holding any other type
			/// fails with an InvalidCastException. An unrecognised sort expression throws
			/// NotImplementedException with the expression in its message. Text columns compare
			/// case-insensitively with the invariant culture.
			/// </summary>
			int IComparer.Compare(object x, object y)
			{
				ParticipantDTOWrapper o1 = (ParticipantDTOWrapper) x;
				ParticipantDTOWrapper o2 = (ParticipantDTOWrapper) y;

				int val;
				if (_sortExpr == "ReviewTitle")
				{
					val = string.Compare(o1.ReviewTitle, o2.ReviewTitle, true, CultureInfo.InvariantCulture);
				}
				else if (_sortExpr == "OwnerFullName")
				{
					val = string.Compare(o1.OwnerFullName, o2.OwnerFullName, true, CultureInfo.InvariantCulture);
				}
				else if (_sortExpr == "StatusSequence")
				{
					// This sorts by the review's StatusSequence, while "ParticipantStatusSequence"
					// below uses the participant's own value. For example, 2 against 5 gives -1,
					// so 2 comes first in ascending order.
					val = (o1.Dto.ReviewDTO.StatusSequence > o2.Dto.ReviewDTO.StatusSequence) ? 1 : ((o1.Dto.ReviewDTO.StatusSequence == o2.Dto.ReviewDTO.StatusSequence) ? 0 : -1);
					if (val == 0) // if statuses equal then order by title
					{
						val = string.Compare(o1.ReviewTitle, o2.ReviewTitle, true, CultureInfo.InvariantCulture);
					}
				}
				else if (_sortExpr == "ParticipantStatusSequence")
				{
					val = (o1.StatusSequence > o2.StatusSequence) ? 1 : ((o1.StatusSequence == o2.StatusSequence) ? 0 : -1);
					if (val == 0) // if statuses equal then order by title
					{
						val = string.Compare(o1.ReviewTitle, o2.ReviewTitle, true, CultureInfo.InvariantCulture);
					}
				}
				else if (_sortExpr == "ReviewEndDate")
				{
					// The signs are inverted compared with the sequence branches. A later end date
					// yields -1, so ascending order lists the latest end date first.
					val = (o1.Dto.ReviewDTO.EndDate > o2.Dto.ReviewDTO.EndDate) ? -1 : ((o1.Dto.ReviewDTO.EndDate == o2.Dto.ReviewDTO.EndDate) ? 0 : 1);
					if (val == 0) // if dates equal then order by title
					{
						val = string.Compare(o1.ReviewTitle, o2.ReviewTitle, true, CultureInfo.InvariantCulture);
					}
				}
				else if (_sortExpr == "FullName")
				{
					val = string.Compare(o1.FullName, o2.FullName, true, CultureInfo.InvariantCulture);
				}
				else
					throw new NotImplementedException(Resources.DTOWrappers.CustomResource1 + " \"" + _sortExpr + "\"");

				// Negating once at the end reverses every branch, including the title tie-breaks.
				if (_descending)
					val = -val;

				return val;
			}
		}

		private ParticipantDTO _obj;
		private DTOWrapperContext _context;

		/// <summary>
		/// Must be called before any property is read, since every getter dereferences _obj or
		/// _context. Passing the wrong object types fails at the casts here.
		/// </summary>
		public void init(object obj, Object context)
		{
			_obj = (ParticipantDTO) obj;
			_context = (DTOWrapperContext) context;
		}

		public ParticipantDTO Dto
		{
			get { return _obj; }
		}
		public string ObjectId
		{
			get { return _obj.ObjectId.ToString(); }
		}
		public string Role			{ get { return _obj.Role; } }
		public string ReviewZoneRole { get { return _obj.ReviewZoneRole; } }
		/// <summary>
		/// Recomputed on every read: the context's status-code table turns _obj.Status into text
		/// with "P" as the first key. ReviewStatus does the same for the review's status with "R".
		/// </summary>
		public string Status { get {return _context.AppManager.StatusCodes.GetStatusCodeDesc("P", _obj.Status); } }
		public string FullName		{ get { return _obj.SubjectDTO.FullName; } }
		/// <summary>
		/// Combines the subject's name with the participant's subteam list through
		/// Utils.FormatFullNameAndSubteams.
		/// </summary>
		public string FullNameAndSubteam { get { return Utils.FormatFullNameAndSubteams(_obj.SubjectDTO.FullName, _obj.SubteamList);}}
		public string MailAddress	{ get { return _obj.SubjectDTO.MailAddress; } }
		public string SubjectId		{ get { return _obj.SubjectId.ToString(); } }
		public string ReviewId		{ get { return _obj.ReviewId.ToString(); } }
		public string ReviewTitle	{ get { return _obj.ReviewDTO.Title; } }
		public int ReviewWorkgroupId	{ get { return _obj.ReviewDTO.WorkgroupId; }}
		/// <summary>
		/// Formatted by AppManager for the context's LoginContext on each read, not cached.
		/// </summary>
		public string ReviewEndDate	{ get { return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.ReviewDTO.EndDate, true); } }
		public string ReviewStatus	{ get {return _context.AppManager.StatusCodes.GetStatusCodeDesc("R", _obj.ReviewDTO.Status);} }
		public string OwnerFullName	{ get { return _obj.ReviewDTO.OwnerSubjectDTO.FullName; } }
		public string OwnerMailAddress	{ get { return _obj.ReviewDTO.OwnerSubjectDTO.MailAddress; } }
		public string OwnerSubjectId		{ get { return _obj.ReviewDTO.OwnerSubjectDTO.ObjectId.ToString(); } }
		public string Description { get { return _obj.Description; } }
		/// <summary>
		/// Returns an empty string when Utils.StringIsEmpty reports the description empty,
		/// otherwise a fixed resource string. A column bound to it therefore shows a marker only
		/// for participants with a description.
		/// </summary>
		public string HasNotes { get { return Utils.StringIsEmpty(_obj.Description) ? "" : Resources.NewReview3.CustomResource14 ; } }
		public string Capacity { get { return _obj.Capacity; } }
		public bool Watch			{ get { return _obj.Watch; } }
		public string DocumentFormatName { get { return _obj.ReviewDTO.DocumentFormatName; } }
		public bool ManagerDelegator { get { return _obj.ManagerDelegator; } }
		public int StatusSequence { get { return _obj.StatusSequence; } }
		public int DelegatedBy { get { return _obj.DelegatedBy; } }
		
		/// <summary>
		/// Each call returns a new comparer. sortExpr is not checked until the first comparison.
		/// </summary>
		public IComparer GetComparer(string sortExpr, bool descending)
		{
			return new MyComparer(sortExpr, descending);
		}

	}

}
