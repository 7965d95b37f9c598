/*
 * Builds the text of an HTML5 offline cache manifest that lists what the browser must store for
 * offline review work. The page reads the login context from the session and writes its cache-time
 * value as a version comment, so the text changes whenever that value does. For each review entry
 * in the context it looks up the document and, for Word-family formats, adds that review's entry
 * page, report pages and document images. Fixed lists of images, scripts and styles follow, then
 * every file found under the offline Javascript and Style folders. A FALLBACK section comes last,
 * and the finished text is stored in the manifest field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using log4net;

namespace Selnomex.OfflineWeb.OfflineWeb
{
	public class DynamicCacheManifest : TaraPage
	{
		/// <summary>
		/// Holds the finished manifest text, set once from manifestsb at the end of PageLoadEvent.
		/// </summary>
		protected string manifest;
		
		protected enum ImageExtension
		{
			BIN,
			BMP,
			GIF,
			JPG,
			JPEG,
			PNG
		}

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	    /// <summary>
	    /// Each page instance gets a new builder, so entries from one request are not carried into
	    /// another.
	    /// </summary>
	    protected StringBuilder manifestsb = new StringBuilder();

	    /// <summary>
	    /// Replaces the base no-cache behaviour with a one-second expiry.
	    /// </summary>
	    protected override void SetNoCacheHeaderIfAppropriate()
	    {
	     // Overridden so that the offline cache manifest expires almost immediately in the browser

	     Response.Cache.SetExpires(DateTime.UtcNow.AddSeconds(1));
	    }

		protected override void PageLoadEvent(object sender, EventArgs e)
		{

            // The rest of the method assumes the session holds a login context; if it is null,
            // reading OfflineWebCacheTime throws.
            _loginContext = SessionUtils.GetLoginContext(System.Web.HttpContext.Current.Session);

 
			// Browsers accept an application cache manifest only when it is served with this MIME
			// type.
			Response.ContentType = "text/cache-manifest";
		
			string rootPath = Server.MapPath("~/");
			string relativeOfflineWebPath = Server.MapPath("~/OfflineWeb/");
				
			string javascriptPath = Server.MapPath("~/OfflineWeb/Javascript");
			// The search is recursive, so files in nested subfolders are included. A missing
			// folder makes Directory.GetFiles throw.
			string[] javascriptFiles = Directory.GetFiles(javascriptPath, "*", SearchOption.AllDirectories);

			string stylePath = Server.MapPath("~/OfflineWeb/Style");
			string[] styleFiles = Directory.GetFiles(stylePath, "*", SearchOption.AllDirectories);

			string imagesPath = Server.MapPath("~/Images");
			string[] imageFiles = Directory.GetFiles(imagesPath, "*", SearchOption.AllDirectories);

			string referenceLibraryPath = Server.MapPath("~/ReferenceLibrary");
			string[] referenceLibraryFiles = Directory.GetFiles(referenceLibraryPath, "*", SearchOption.AllDirectories);

			// Lines starting with # are comments in a manifest. Changing this value changes the
			// manifest bytes, which makes the browser fetch the cached files again.
			manifestsb.AppendLine("# version " + _loginContext.OfflineWebCacheTime);
			log.Debug("OfflineCacheManifest Version " + _loginContext.OfflineWebCacheTime);

		    // The cast throws if OfflineWebReviewIds is not actually a
		    // List<string> at run time.
		    var reviewIds = (List<String>)_loginContext.OfflineWebReviewIds;

		    // With no review entries, this whole block is skipped, including the fixed image and
		    // editor lists below; only the shared list from further down is written.
		    if (reviewIds != null && reviewIds.Count > 0)
            {
                foreach (string reviewDocument in reviewIds)
                {
                    // Each entry must have at least three comma-separated parts, in the order
                    // review id, document id, modification count; fewer parts make the indexing
                    // below throw.
                    string[] split = reviewDocument.Split(',');

                    string reviewId = split[0];
                    string documentId = split[1];
                    string modificationCount = split[2];

                    if (log.IsDebugEnabled) {
						log.Debug("  reviewid=" + reviewId + " documentid=" + documentId + " modificationCount=" + modificationCount);
                    }
		
					int documentIdInt, reviewIdInt;
					// Entries whose review or document id is not an integer are skipped without
					// adding anything beyond the debug line.
					if (int.TryParse(documentId, out documentIdInt) && int.TryParse(reviewId, out reviewIdInt)) {
					
						DocumentDTO document = _bsMgr.GetDocument(_loginContext, documentIdInt, reviewIdInt);

						if (document != null) {
							// Only Word formats add entries; any other FormatName adds nothing for
							// that review. For example, "12,345,3" with format MSWordDocx adds
							// EnterOfflineReview.aspx?reviewId=12&documentId=345&modificationCount=3,
							// the two report pages for review 12, and one ../Review/ line per
							// image.
							switch (document.FormatName) {
								case "MSWord":
								case "MSWordRtf":
								case "MSWordDocm":
								case "MSWordDocx":
								case "MSWordDot":
								case "MSWordDotm":
								case "MSWordDotx":
									manifestsb.AppendLine("EnterOfflineReview.aspx?reviewId=" + reviewId + "&documentId=" + documentId + "&modificationCount=" + modificationCount);
									manifestsb.AppendLine("../Reports/ReviewerReconcileReport.aspx?reviewid=" + reviewId + "&mode=OfflineReview");
									manifestsb.AppendLine("ReviewerOfflineReport.aspx?reviewid=" + reviewId);

									// The modification count is read here with int.Parse rather
									// than TryParse, so a non-numeric third part throws instead of
									// being skipped.
									var images = _bsMgr.ListOfflineDocumentImages(_loginContext, int.Parse(documentId), int.Parse(modificationCount));
									foreach (string s in images) {
										manifestsb.AppendLine("../Review/" + s);
									}
							
									break;
							}
						}	
					
					}

                }
				
               		
					// Runs once after the loop, still only when at least one review entry exists.
					manifestsb.AppendLine("ErrorReport.aspx");
					// Some images are listed under both ../Images and ../images; URL paths are
					// case-sensitive, so each spelling is its own entry.
					manifestsb.AppendLine(
@"
../Images/bookmark.gif
../Images/bookmarkc.gif
../Images/break_page.gif
../Images/break_column.gif
../images/break_page.gif
../images/break_column.gif
../images/fieldcode.gif
../images/fieldcodec.gif
../images/hardhyphen.gif
../Images/hardhyphen.gif
../Images/iconBGBig.gif
../Images/iconBGSmall.gif
../Images/iconBOwnBig.gif
../Images/iconBOwnSmall.gif
../Images/iconBPrivateBig.gif
../Images/iconBPrivateBig_delete.gif
../Images/iconBPrivateSmall.gif
../Images/iconBPublicBig.gif
../Images/iconBPublicBig_delete.gif
../Images/iconBPublicSmall.gif
../Images/iconCAbig.gif
../Images/iconCAsmall.gif
../Images/iconCObig.gif
../Images/iconCOsmall.gif
../Images/iconCRbig.gif
../Images/iconCRsmall.gif
../Images/iconCWbig.gif
../Images/iconCWsmall.gif
../Images/iconEBig.gif
../Images/iconEGreyBig.gif
../Images/iconEGreySmall.gif
../Images/iconESmall.gif
../Images/iconGAbig.gif
../Images/iconGAsmall.gif
../Images/iconGObig.gif
../Images/iconGOsmall.gif
../Images/iconGRbig.gif
../Images/iconGRsmall.gif
../Images/iconGWbig.gif
../Images/iconGWsmall.gif
../Images/iconPAbig.gif
../Images/iconPAsmall.gif
../Images/iconPObig.gif
../Images/iconPObigConflicted.gif
../Images/iconPOsmall.gif
../Images/iconPRbig.gif
../Images/iconPRsmall.gif
../Images/iconPWbig.gif
../Images/iconPWsmall.gif
../Images/iconTAbig.gif
../Images/iconTAsmall.gif
../Images/iconTObig.gif
../Images/iconTOsmall.gif
../Images/iconTRbig.gif
../Images/iconTRsmall.gif
../Images/iconTWbig.gif
../Images/iconTWsmall.gif
../Images/ico_bookmark_own.png
../Images/ico_bookmark_private.png
../Images/ico_bookmark_public.png
../images/like_depressed.png
../images/dislike_depressed.png
../Images/nbsp.gif
../Images/openImage.gif
../images/picturebox.gif
../Images/ReviewToolbar/exit.png
../Images/ReviewToolbar/general_comment.png
../Images/ReviewToolbar/rec_report.png
../Images/ReviewToolbar/offline_report.png
../Images/ReviewToolbar/refresh.png
../images/toc.gif
../Images/toolbar_hardhyphen.gif");

					// Editor scripts, skins and images, also written only when review entries
					// exist.
					manifestsb.AppendLine(
@"../ReferenceLibrary/InitTinyMceEditor.js
../ReferenceLibrary/TinyMCE/jquery.tinymce.js
../ReferenceLibrary/TinyMCE/license.txt
../ReferenceLibrary/TinyMCE/tiny_mce.js
../ReferenceLibrary/TinyMCE/tiny_mce_gzip.js
../ReferenceLibrary/TinyMCE/tiny_mce_popup.js
../ReferenceLibrary/TinyMCE/tiny_mce_src.js
../ReferenceLibrary/TinyMCE/utils/editable_selects.js
../ReferenceLibrary/TinyMCE/utils/form_utils.js
../ReferenceLibrary/TinyMCE/utils/mctabs.js
../ReferenceLibrary/TinyMCE/utils/validate.js
../ReferenceLibrary/TinyMCE/themes/advanced/charmap.htm
../ReferenceLibrary/TinyMCE/themes/advanced/js/charmap.js
../ReferenceLibrary/TinyMCE/themes/advanced/editor_template.js
../ReferenceLibrary/TinyMCE/themes/advanced/editor_template_src.js
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/content.css
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/dialog.css
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/ui.css
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/img/buttons.png
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/img/items.gif
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/img/menu_arrow.gif
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/img/menu_check.gif
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/img/progress.gif
../ReferenceLibrary/TinyMCE/themes/advanced/skins/default/img/tabs.gif
../ReferenceLibrary/TinyMCE/themes/advanced/img/icons.gif");
					}

// From here on, entries are written whether or not there are any reviews.
manifestsb.AppendLine(
@"../ReferenceLibrary/Theme/Common.css
../ReferenceLibrary/Theme/Common.zh-Hans.css
../ReferenceLibrary/TinyMCE/styles/tinymce.css
../ReviewMVC/Content/css/jquery-ui.css
../ReviewMVC/Scripts/Libraries/jquery.js
../ReviewMVC/Scripts/Libraries/jquery-migrate.js
../ReviewMVC/Scripts/Libraries/jquery-ui.js
../ReferenceLibrary/Theme/Common.js
../ReferenceLibrary/jQueryUI/jquery-ui.tooltip.css
../ReferenceLibrary/jQueryUI/images/ui-bg_flat_0_aaaaaa_40x100.png
../ReferenceLibrary/jQueryUI/images/ui-bg_flat_75_ffffff_40x100.png
../ReferenceLibrary/jQueryUI/images/ui-bg_glass_65_ffffff_1x400.png
../ReferenceLibrary/jQueryUI/images/ui-bg_glass_75_dadada_1x400.png
../ReferenceLibrary/jQueryUI/images/ui-bg_glass_75_e6e6e6_1x400.png
../ReferenceLibrary/jQueryUI/images/ui-bg_highlight-soft_75_cccccc_1x100.png
../ReferenceLibrary/jQueryUI/images/ui-icons_222222_256x240.png
../ReferenceLibrary/jQueryUI/images/ui-icons_888888_256x240.png
../ReferenceLibrary/jQueryLayout/jquery.layout.js");
			
manifestsb.AppendLine(
@"../Styles/tara.css");

manifestsb.AppendLine(
@"../Styles/report.css");

manifestsb.AppendLine(
@"../Styles/review.css");
					
manifestsb.AppendLine(
@"../Styles/ajax-tooltip.css");
					
manifestsb.AppendLine(
@"../Styles/jquery.qtip.min.css ");

manifestsb.AppendLine(
@"../Styles/jquery.qtip.custom.css");
			
// The entry keeps its full query string, because the manifest names the exact URL the browser must
// cache.
manifestsb.AppendLine(
@"../ReferenceLibrary/TinyMCE/tiny_mce_gzip.ashx?js=true&core=true&suffix=&themes=advanced&plugins=searchreplace%2Cprint%2Cpaste%2Cnonbreaking%2Cnoneditable&languages=en");
			
manifestsb.AppendLine(
@"../images/selletra-logo-white.png");

manifestsb.AppendLine(
@"../Images/selletra-logo-with-bounding-box-white.png");

manifestsb.AppendLine(
@"../Images/selnomex-icon-with-bounding-box-blue.png");

manifestsb.AppendLine(
@"../images/rolldown.png");

manifestsb.AppendLine(
@"../images/rollup.png");

manifestsb.AppendLine(
@"../ReferenceLibrary/jsDiff/jsDiff.js");

manifestsb.AppendLine(
@"../Images/fileformat/Default.gif
../Images/fileformat/Mixed.gif
../Images/fileformat/MSWord.gif
../Images/fileformat/MSWordDocm.gif
../Images/fileformat/MSWordDocx.gif
../Images/fileformat/MSWordDot.gif
../Images/fileformat/MSWordDotm.gif
../Images/fileformat/MSWordDotx.gif
../Images/fileformat/MSWordRtf.gif
../Images/fileformat/None.gif
../Images/fileformat/PlainText.gif");

					// Makes each path relative by removing the physical OfflineWeb folder prefix
					// and turning backslashes into slashes. For example, a file at
					// <root>\OfflineWeb\Javascript\lib\a.js becomes Javascript/lib/a.js, which
					// resolves against the manifest's URL.
					foreach (string f in javascriptFiles)
					{
						string relativePathFile = f.Replace(relativeOfflineWebPath, string.Empty).Replace("\\", "/");
						manifestsb.AppendLine(relativePathFile);
					}
					
					foreach (string f in styleFiles)
					{
						string relativePathFile = f.Replace(relativeOfflineWebPath, string.Empty).Replace("\\", "/");
						manifestsb.AppendLine(relativePathFile);
					}
								
					// Entries before any section header form the explicit cache list, so this
					// header has to come after all of them. Every line after it is read as a
					// fallback rule.
					manifestsb.AppendLine("FALLBACK:");
					// Pairs the pattern * with FlightMode.aspx, the page served when a matching
					// URL cannot be fetched.
					manifestsb.AppendLine("* FlightMode.aspx");
            
					// The builder's text is copied into the manifest field only after all sections
					// are written.
					manifest = manifestsb.ToString();

            }

	}
}
