/*
 * Presents one review document record as display strings and flags for a grid, reading most values
 * from its nested DocumentDTO. init must run first: it stores the DTO and the context whose
 * AppManager and LoginContext the date formatting uses. Several flags come in pairs, one as marker
 * text and one as the raw bool. Sorting is not offered, because GetComparer throws.
 */
using System;
using System.Collections;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
	/// <summary>
	/// A class that wraps a ReviewDocumentDTO
	/// </summary>
	public class ReviewDocumentDTOWrapper : Wrapper
	{
		private ReviewDocumentDTO _obj;
		private DTOWrapperContext _context;

		public void init(object obj, Object context)
		{
			// Both casts throw InvalidCastException for the wrong type, and every getter
			// dereferences _obj, so none of them works before init.
			_obj = (ReviewDocumentDTO) obj;
			_context = (DTOWrapperContext) context;
		}

		/// <summary>
		/// ReviewDocumentId is the wrapped record's own ObjectId, while DocumentId is the separate
		/// DocumentId value it carries.
		/// </summary>
		public string ReviewDocumentId	{ get { return _obj.ObjectId.ToString(); } }
		public string DocumentId		{ get { return _obj.DocumentId.ToString(); } }

		public ReviewDocumentDTO Dto
		{
			get { return _obj; }
		}

		public DocumentDTO DocumentDTO		{ get { return _obj.DocumentDTO; } }

		public string Title					{ get { return _obj.DocumentDTO.Title; } }
		public string FileName				{ get { return _obj.DocumentDTO.FileName; } }
		/// <summary>
		/// Gives the shared marker text when the flag is set and an empty string otherwise;
		/// ReferenceOnlyFlag below gives the raw bool for code that needs to test it.
		/// </summary>
		public string ReferenceOnly			{ get { return (_obj.ReferenceOnly) ? Resources.NewReview3.CustomResource14 : ""; } }
		public bool ReferenceOnlyFlag		{ get { return _obj.ReferenceOnly; } }
		public string IsClone				{ get { return (_obj.IsClone) ? Resources.NewReview3.CustomResource14 : ""; } }
		public bool IsCloneFlag				{ get { return _obj.IsClone; } }
		
		public string TocLevel				
		{
			get 
			{
				int tocLevel = _obj.DocumentDTO.TocLevel;
				// -1 and 0 map to fixed labels; any other level, such as 3, shows as its number,
				// "3".
				switch(tocLevel)
				{
					case -1:
						return Resources.DTOWrappers.CustomResource17;
					case 0:
						return Resources.DTOWrappers.CustomResource16;
					default:
						return tocLevel.ToString();
				}
			}
		}
		public int DocSequence				{ get { return _obj.DocumentDTO.DocSequence; } }
		/// <summary>
		/// Unlike most date getters in these wrappers, this one passes false as the last
		/// FormatDateForDisplay argument.
		/// </summary>
		public string CreateDate			{ get { return _context.AppManager.FormatDateForDisplay(_context.LoginContext, _obj.DocumentDTO.CreateDate, false); } }

		/// <summary>
		/// Returns the raw conversion status code unchanged; PreparationStatusText below turns it
		/// into display text.
		/// </summary>
		public string PreparationStatus		{ get {return _obj.DocumentDTO.ConvertStatus;} }
		public string PreparationStatusText		
		{ 
			get 
			{
				string displayText;
				// Only "C", "Q" and "F" get text; any other status returns null, so the grid cell
				// shows empty.
				switch (_obj.DocumentDTO.ConvertStatus)
				{
					case "C":
						return Resources.DTOWrappers.CustomResource2;
					case "Q":
						return Resources.DTOWrappers.CustomResource3;
					case "F":
					{
						// For status "F", the DTO's timeout flag picks between the timeout message
						// and the general failure message.
						displayText = _obj.DocumentDTO.PreparationFailedDueToTimeout
							? Resources.DTOWrappers.ReviewDocumentDTOWrapper_PreparationTimeoutText
							: Resources.DTOWrappers.CustomResource4;

						// The text is wrapped in raw HTML markup, so the page must render this
						// value unencoded.
						return "<span class=\"errorlabelgrid\">" + displayText + "</span>";
					}
					default:
						return null;
				}
			}
		}

		public string ExtRef				{ get { return _obj.DocumentDTO.ExtRef; } }
		public string ExtSource				{ get { return _obj.DocumentDTO.ExtSource; } }
				
		/// <summary>
		/// Every call throws NotImplementedException, so a list of these wrappers cannot be sorted
		/// through this method.
		/// </summary>
		public IComparer GetComparer(string sortExpr, bool descending)
		{
			throw new NotImplementedException();
		}
	}
}
