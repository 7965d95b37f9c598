/*
 * Computes user-facing warnings for failed review emails, a failed admin email, and failed
 * document preparation for reviews and templates. Results are cached per user in one StatusWarning
 * object kept in session state. Each HttpContext getter runs its backend check only while its
 * Checked flag is false, then sets the flag so later calls return the cached value. Clear methods
 * blank a cached warning but keep the flag, so it stays hidden until a Reset method clears the
 * flag and the next getter rechecks. The overloads taking LoginContext and BSInterface skip the
 * session and query on every call.
 */
using System.Text;
using System.Web;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Code
{
	public class StatusWarnings
	{

		/// <summary>
		/// Holds a cached result and a "checked" flag for each warning kind; a flag set to true
		/// means the result is current for the session.
		/// </summary>
		public class StatusWarning
		{
			public string ReviewWarning;
			public bool ReviewChecked;

			public bool AdminWarning;
			public bool AdminChecked;

			public string DocWarning;
			public bool DocChecked;

			public string TemplateDocumentPreparationWarning { get; set; }
			public bool TemplateDocumentPreparationChecked { get; set; }
		}

		const string STATUS_WARNING_SESSION_VAR = "StatusWarnings";

		/// <summary>
		/// The object is created once and stored back, so every later call in the session changes
		/// the same instance.
		/// </summary>
		static StatusWarning GetWarningFromSession(HttpContext context)
		{
			StatusWarning ret = (StatusWarning)context.Session[STATUS_WARNING_SESSION_VAR];
			if (null == ret)
			{
				ret = new StatusWarning();
				context.Session[STATUS_WARNING_SESSION_VAR] = ret;
			}
			return ret;
		}

		/// <summary>
		/// Lists reviews owned by the current subject with type "Review" and status "P" or "O", and
		/// makes one CheckReviewEmailStatus call per review. It returns the titles whose status is
		/// "F" joined by ", ", or null if there are none.
		/// </summary>
		static string CheckForReviewEmailWarnings(LoginContext loginContext, BSInterface.BSInterface bsMgr)
		{
			//Get reviews owned by admin.
			ListReviewDTO listReview = new ListReviewDTO();
			listReview.OwnerId = loginContext.SubjectId;
			listReview.ReviewType = "Review";
			listReview.Status = new string[2] { "P", "O" };
			ReviewDTO[] reviews = bsMgr.ListReviews(loginContext, listReview);

			//Check if there are any failed alerts.
			StringBuilder sbFailedReviews = new StringBuilder();
			foreach (ReviewDTO review in reviews)
			{
				string emailStatus = bsMgr.CheckReviewEmailStatus(loginContext, review.ObjectId);
				if (emailStatus.Equals("F"))
				{
					sbFailedReviews.Append(review.Title).Append(", ");
				}
			}

			if (sbFailedReviews.Length == 0)
			{
				return null;
			}
			else
			{
				// Drops the trailing separator: "A, B, " becomes "A, B".
				sbFailedReviews.Length = sbFailedReviews.Length - 2;
				return sbFailedReviews.ToString();
			}
		}

		static string CheckForDocPreparationWarnings(
			LoginContext loginContext, BSInterface.BSInterface bsMgr)
		{
			return CheckForDocumentPreparationWarnings(loginContext, bsMgr, "Review");
		}

		static string CheckForTemplateDocumentPreparationWarnings(LoginContext loginContext, BSInterface.BSInterface bsMgr)
		{
			return CheckForDocumentPreparationWarnings(loginContext, bsMgr, "Template");
		}

		/// <summary>
		/// Unlike the email check, this applies no status filter and makes one ListDocuments call
		/// per review. The break lists a review title once however many of its documents failed
		/// conversion; the result is null when none failed.
		/// </summary>
		static string CheckForDocumentPreparationWarnings(LoginContext loginContext, BSInterface.BSInterface bsMgr, string reviewType)
		{
			//Get reviews owned by admin.
			ListReviewDTO listReview = new ListReviewDTO();
			listReview.OwnerId = loginContext.SubjectId;
			listReview.ReviewType = reviewType;
			ReviewDTO[] reviews = bsMgr.ListReviews(loginContext, listReview);

			//Check if there are any failed documents.
			StringBuilder sbFailedReviews = new StringBuilder();
			foreach (ReviewDTO review in reviews)
			{
				DocumentDTO[] docs = bsMgr.ListDocuments(
					loginContext, review.ObjectId, true, true);

				foreach (DocumentDTO doc in docs)
				{
					if (doc.ConvertStatus.Equals("F"))
					{
						sbFailedReviews.Append(review.Title).Append(", ");
						break;
					}
				}
			}

			if (sbFailedReviews.Length == 0)
			{
				return null;
			}
			else
			{
				sbFailedReviews.Length = sbFailedReviews.Length - 2;
				return sbFailedReviews.ToString();
			}
		}

		/// <summary>
		/// For non-admins this returns false without querying the email status.
		/// </summary>
		static bool CheckForAdminEmailWarnings(LoginContext loginContext, BSInterface.BSInterface bsMgr)
		{
			//Is user an admin?
			if (!bsMgr.IsSysAdmin(loginContext))
			{
				return false;
			}

			string emailStatus = bsMgr.CheckAdminEmailStatus(loginContext);
			return emailStatus.Equals("F") ? true : false;
		}

		public static string GetReviewEmailWarning(HttpContext context)
		{
			StatusWarning statusWarning = GetWarningFromSession(context);
			LoginContext loginContext = SessionUtils.GetLoginContext(context.Session);
			BSInterface.BSInterface bsMgr = AppManager.GetInstance(context.Application).BSInterface;

			if (!statusWarning.ReviewChecked)
			{
				statusWarning.ReviewWarning = CheckForReviewEmailWarnings(loginContext, bsMgr);
				statusWarning.ReviewChecked = true;
			}

			return statusWarning.ReviewWarning;
		}

		/// <summary>
		/// ReviewChecked stays true, so GetReviewEmailWarning keeps returning null until
		/// ResetReviewEmailWarning is called.
		/// </summary>
		public static void ClearReviewEmailWarning(HttpContext context)
		{
			StatusWarning statusWarning = GetWarningFromSession(context);
			statusWarning.ReviewWarning = null;
		}

		public static void ResetReviewEmailWarning(HttpContext context)
		{
			StatusWarning statusWarning = GetWarningFromSession(context);
			statusWarning.ReviewChecked = false;
		}

		public static bool GetAdminEmailWarning(HttpContext context)
		{
			LoginContext loginContext = SessionUtils.GetLoginContext(context.Session);
			BSInterface.BSInterface bsMgr = AppManager.GetInstance(context.Application).BSInterface;
			StatusWarning statusWarning = GetWarningFromSession(context);

			if (!statusWarning.AdminChecked)
			{
				statusWarning.AdminWarning = CheckForAdminEmailWarnings(loginContext, bsMgr);
				statusWarning.AdminChecked = true;
			}

			return statusWarning.AdminWarning;
		}

		/// <summary>
		/// AdminChecked is left set, so the warning stays false until ResetAdminEmailWarning forces
		/// a recheck.
		/// </summary>
		public static void ClearAdminEmailWarning(HttpContext context)
		{
			StatusWarning statusWarning = GetWarningFromSession(context);
			statusWarning.AdminWarning = false;
		}

		public static void ResetAdminEmailWarning(HttpContext context)
		{
			StatusWarning statusWarning = GetWarningFromSession(context);
			statusWarning.AdminChecked = false;
		}

		public static string GetDocPreparationWarning(HttpContext context)
		{
			LoginContext loginContext = SessionUtils.GetLoginContext(context.Session);
			BSInterface.BSInterface bsMgr = AppManager.GetInstance(context.Application).BSInterface;
			StatusWarning statusWarning = GetWarningFromSession(context);

			if (!statusWarning.DocChecked)
			{
				statusWarning.DocWarning = CheckForDocPreparationWarnings(loginContext, bsMgr);
				statusWarning.DocChecked = true;
			}

			return statusWarning.DocWarning;
		}

		public static string GetTemplateDocPreparationWarning(HttpContext context)
		{
			LoginContext loginContext = SessionUtils.GetLoginContext(context.Session);
			BSInterface.BSInterface bsMgr = AppManager.GetInstance(context.Application).BSInterface;
			StatusWarning statusWarning = GetWarningFromSession(context);

			if (!statusWarning.TemplateDocumentPreparationChecked)
			{
				statusWarning.TemplateDocumentPreparationWarning = CheckForTemplateDocumentPreparationWarnings(loginContext, bsMgr);
				statusWarning.TemplateDocumentPreparationChecked = true;
			}

			return statusWarning.TemplateDocumentPreparationWarning;
		}

		/// <summary>
		/// Clears the review and template preparation warnings together; ResetDocPreparationWarning
		/// likewise clears both flags.
		/// </summary>
		public static void ClearDocPreparationWarning(HttpContext context)
		{
			StatusWarning statusWarning = GetWarningFromSession(context);
			statusWarning.DocWarning = null;
			statusWarning.TemplateDocumentPreparationWarning = null;
		}

		public static void ResetDocPreparationWarning(HttpContext context)
		{
			StatusWarning statusWarning = GetWarningFromSession(context);
			statusWarning.DocChecked = false;
			statusWarning.TemplateDocumentPreparationChecked = false;
		}

		//////// SyncClient - Helper functions to Poll Admin, Review and Doc warnings.
		public static string GetDocPreparationWarning(LoginContext loginContext, BSInterface.BSInterface bsMgr)
		{
			// Queries the backend directly each time and neither reads nor updates the session
			// cache.
			return CheckForDocPreparationWarnings(loginContext, bsMgr);
		}
		public static bool GetAdminEmailWarning(LoginContext loginContext, BSInterface.BSInterface bsMgr)
		{
			return CheckForAdminEmailWarnings(loginContext, bsMgr);
		}
		public static string GetReviewEmailWarning(LoginContext loginContext, BSInterface.BSInterface bsMgr)
		{
			return CheckForReviewEmailWarnings(loginContext, bsMgr);
		}




	}
}
