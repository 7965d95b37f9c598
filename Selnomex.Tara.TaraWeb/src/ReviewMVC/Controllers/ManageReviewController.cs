using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using log4net;
using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.ManageReview;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.Filters;
using Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute;
using IFileLogger = Selnomex.Tara.BSInterface.IFileLogger;
using ObjectType = Selnomex.Tara.BSInterface.Configs.ObjectType;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers
{
	/// <summary>
	/// The managereview/{reviewId} routes: the review's control panel, and the import of PDF
	/// annotations as comments on one of the review's PDF documents.
	/// </summary>
	public class ManageReviewController : BaseController
	{
		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private const string ImportAnnotationView = "ImportAnnotation";

		[Dependency]
		public IPdfCommentsImporter PdfCommentsImporter { get; set; }

		/// <summary>
		/// Makes the file log of an import: log folder, file name and destination folder.
		/// </summary>
		[Dependency]
		public Func<string, string, string, IFileLogger> FileLoggerFactory { get; set; }

		/// <summary>
		/// The control panel is still the classic page.
		/// </summary>
		[SessionExpireFilter(Order = 0)]
		[ReviewSecurityFilter(Order = 1)]
		public ActionResult Index([ReviewSecurityId] int reviewId)
		{
			return Redirect(ToRelativeUrl("~/Main/ManageReview.aspx?reviewid=" + reviewId));
		}

		[HttpGet]
		[SessionExpireFilter(Order = 0)]
		[ReviewSecurityFilter(Order = 1)]
		[OutputCache(NoStore = true, Duration = 0)]
		public ActionResult ImportAnnotation([ReviewSecurityId] int reviewId)
		{
			if (!BSManager.Reviews.AllowToImportAnnotation(LoginContext, reviewId))
			{
				return RefuseImport(reviewId);
			}

			var model = new AnnotationImportHelper(BSManager, LoginContext, reviewId).CreateImportAnnotationModel();
			return View(ImportAnnotationView, model);
		}

		/// <summary>
		/// Imports the annotations of the posted PDF into the chosen document and shows the page
		/// again with the counts and the report of the run. A missing file, or a blank category
		/// where categorization is mandatory, is answered with that status and nothing imported.
		/// </summary>
		[HttpPost]
		[ValidateAntiForgeryToken]
		[SessionExpireFilter(Order = 0)]
		[ReviewSecurityFilter(Order = 1)]
		[OutputCache(NoStore = true, Duration = 0)]
		public ActionResult UploadAnnotation([ReviewSecurityId] int reviewId, int documentId, string commentCategory, HttpPostedFileBase annotationFile)
		{
			if (!BSManager.Reviews.AllowToImportAnnotation(LoginContext, reviewId))
			{
				return RefuseImport(reviewId);
			}

			Status status;
			IEnumerable<PdfCommentImportDetailedResult> detailedResults = null;
			bool isMandatoryCategorization = BSManager.Configs.GetConfiguration(LoginContext, ObjectType.REVIEW, reviewId, "MandatoryCategorization").IsIntParam1True;
			if (annotationFile == null || annotationFile.ContentLength == 0)
			{
				status = Status.InvalidFile;
			}
			else if (isMandatoryCategorization && string.IsNullOrEmpty(commentCategory))
			{
				status = Status.MandatoryCategorization;
			}
			else
			{
				var context = new PdfCommentImportContext
				{
					LoginContext = LoginContext,
					ReviewId = reviewId,
					DocumentId = documentId,
					CommentCategory = commentCategory,
					InputStream = annotationFile.InputStream,
					Log = Log,
					FileLoggerFactory = FileLoggerFactory
				};
				try
				{
					PdfCommentsImportResults results = PdfCommentsImporter.ImportComments(context);
					status = results.ImportStatus;
					detailedResults = results.DetailedResults;
				}
				catch (IOException e)
				{
					// The PDF reader reports a file it cannot read as PDF (no header, broken
					// structure) with an IOException.
					Log.Warn("PDF annotations not imported into document " + documentId + " of review " + reviewId, e);
					status = Status.InvalidFile;
				}
				catch (Exception e)
				{
					HandleException(e);
					status = Status.Error;
				}
			}

			var model = new AnnotationImportHelper(BSManager, LoginContext, reviewId, detailedResults, documentId).CreateImportAnnotationModel();
			model.Status = status;
			return View(ImportAnnotationView, model);
		}

		private ActionResult RefuseImport(int reviewId)
		{
			Log.Warn("PDF annotation import refused for review " + reviewId);
			return new HttpStatusCodeResult(HttpStatusCode.Forbidden);
		}
	}
}
