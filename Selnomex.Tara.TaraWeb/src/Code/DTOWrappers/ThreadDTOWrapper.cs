/*
 * Presents a comment thread for display: an array of CommentDTOs whose first element serves as the
 * head comment. Nearly every property reads only the head comment. Labels, the icon URL, the
 * status line and dates are built on each read, using the CommentDTOWrapperContext for AppManager,
 * LoginContext, date formatting and a per-review configuration check. User text written into the
 * status markup is HTML-encoded first.
 */
using System;
using System.Collections;
using System.Web;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.TaraWeb.Code.WrapperDataSource;

namespace Selnomex.Tara.TaraWeb.Code.DTOWrappers
{
	/// <summary>
	/// A class that wraps a list of comments
	/// </summary>
	public class ThreadDTOWrapper : Wrapper
	{
		// Support other classes/pages accessing this as a strongly typed DTO
		public CommentDTO[] comments;
		public CommentDTO headComment;
		private CommentDTOWrapper.CommentDTOWrapperContext _context;

		public void init(object obj, Object context)
		{
			comments = (CommentDTO[]) obj;
			// An empty array throws IndexOutOfRangeException here. Later elements stay available
			// in comments, but the properties read only the head.
			headComment = comments[0];
			_context = (CommentDTOWrapper.CommentDTOWrapperContext) context;
		}

		public int ObjectId {
			get {return headComment.ObjectId;}
		}
		public string CommentTypeDesc
		{
			get
			{
				// The comment number is shown only when the review's configuration permits
				// "CommentNumber". This is checked on every read through AppManager.BSInterface
				// cast to Methods.
				return GetCommentTypeDesc(headComment, initialCaps: true,
					showCommentNumber: 
						((Methods) _context.AppManager.BSInterface)
							.IsPermittedByConfiguration(
								_context.LoginContext, ObjectType.REVIEW,
								headComment.ReviewId, "CommentNumber"));
			}
		}

		public bool IsSensitiveInfoShown
		{
			get { return !headComment.IsSensitiveInfoErased; }
		}

		public bool IsSensitiveInfoErased
		{
			get { return headComment.IsSensitiveInfoErased; }
		}

		public int ReviewId { get; set; }

		public int AttachDocumentId => headComment.AttachDocumentId;

		public string AttachFileName => headComment.AttachFileName;

		public static string GetCommentTypeDesc(CommentDTO comment, bool initialCaps, bool showCommentNumber)
		{
			string commentType;
			if (comment.CommentType.Equals("C"))
				commentType = Resources.DTOWrappers.CustomResource18;
			else
				commentType = Resources.DTOWrappers.CustomResource19;

			// A CommentNumber of zero counts as none; for example, number 7 appends " (7)".
			if (showCommentNumber && comment.CommentNumber != 0)
				commentType += " (" + comment.CommentNumber + ")";

			if (initialCaps)
				commentType = commentType[0].ToString().ToUpper() + commentType.Substring(1);
			return commentType;
		}
		public string CommentTypeImageUrl {
			get
			{
				string type;
				// A ParagraphId of "-1" replaces the comment type with "G". Otherwise the file
				// name is the type plus the status: for example, type "C" with status "O" gives
				// "../Images/iconCObig.gif".
				if (headComment.ParagraphId.Equals("-1"))
					type = "G";
				else
					type = headComment.CommentType;
				return "../Images/icon" + type + headComment.Status + "big.gif";
			}
		}

		public string CreateDate {
			get {return _context.AppManager.FormatDateForDisplay(_context.LoginContext, headComment.CreateDate, true);}
		}

		public string ParagraphTextMarkup => CommentDTOWrapper.GetParagraphTextMarkup(headComment, _context);

		public string StatusText
		{
			get
			{
				var status = headComment.Status;
				// Erased comments return early with an accepted-date line built from UpdateDate,
				// whatever their status.
				if (IsSensitiveInfoErased)
					return $"<b>{Resources.ReviewMVCJavascript.CommentBalloon_AcceptedDate} {_context.AppManager.FormatDateForDisplay(_context.LoginContext, headComment.UpdateDate, true)}</b>";

				if (status.Equals(("O")))
				{
					// An "O" comment whose UpdateDate still equals its CreateDate gets no status
					// line at all.
					bool same = headComment.UpdateDate == headComment.CreateDate;
					return same ? "" : "<b>" + Resources.DTOWrappers.CustomResource20 + Resources.Code.RSpacer + _context.AppManager.FormatDateForDisplay(_context.LoginContext, headComment.UpdateDate, true) + "</b>";
				}

				string statusDesc;

				// Status "R" is described with the text for "C".
				if (status.Equals("R")) statusDesc = StatusCodes.GetCommentStatusDescription("C");
				else statusDesc = StatusCodes.GetCommentStatusDescription(status);
				// get full name of reconciling subject (if subject is null we are in child review mode)
				string reconcilerName = headComment.ReconcileSubjectId == 0 ? string.Empty : (headComment.ReconcileSubjectDTO.FullName ?? string.Empty);

				var sb = new System.Text.StringBuilder();
				sb.Append("<b>").Append(statusDesc + Resources.DTOWrappers.CustomResource21 + HttpUtility.HtmlEncode(reconcilerName)).Append(": ").Append(_context.AppManager.FormatDateForDisplay(_context.LoginContext, headComment.UpdateDate, true)).Append("</b>");

				string reconcileText = headComment?.ReconcileText;

				// attach reconcile text if applicable
				if (headComment != null
					&& headComment.ReconcileText != null 
					&& !headComment.ReconcileText.Equals(statusDesc))
				{
					// Encoding happens before the CRLF replacement, so the inserted <br /> tags
					// survive while the reconcile text itself stays literal. The text is skipped
					// when it equals the status description, which avoids repeating it.
					reconcileText = HttpUtility.HtmlEncode(reconcileText);
					if (reconcileText.Trim() != "" && reconcileText.Contains("\r\n"))
						reconcileText = reconcileText.Replace("\r\n", "<br />");
					sb.Append("<br>").Append(reconcileText);
				}

				return sb.ToString();
			}
		}
		public string SubjectFullName => headComment.SubjectDTO.FullName;

		public string CategoryText => headComment.CategoryText;
		public string ReviewerCategoryText => headComment.ReviewerCategoryText;
		public int SubjectId => headComment.SubjectId;
		public string ParagraphText => headComment.ParagraphText;
		public int PublishToMaster => headComment.PublishToMaster;
		public IComparer GetComparer(string sortExpr, bool descending)
		{
			throw new NotImplementedException();
		}
	}
}
