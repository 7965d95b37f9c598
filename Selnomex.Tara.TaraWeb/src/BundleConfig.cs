/*
 * Registers the site's CSS and JavaScript bundles with System.Web.Optimization, each under a
 * "~/Dynamic/..." virtual path that views use to pull in a group of files as one resource. Every
 * style bundle is created through MakeStyleBundle so they all get the same added transform, while
 * script bundles are plain ScriptBundle instances. RegisterBundles takes two switches from its
 * caller: one decides whether a telemetry script is prepended to four page bundles, and the other
 * sets the global optimization flag that decides whether bundles are served combined and minified.
 * All registration happens in one pass of RegisterBundles, with the optimization flag set last.
 */
using System.Web.Optimization;

namespace Selnomex.Tara.TaraWeb
{
    /// <summary>
    /// Holds only static members, so it is used without creating an instance.
    /// </summary>
    public class BundleConfig
    {
        /// <summary>
        /// Adds every bundle to the given collection in a fixed order; enableTelemetry picks
        /// between two file lists for the same virtual paths, and enableOptimizations is written to
        /// the process-wide BundleTable flag at the end.
        /// </summary>
        public static void RegisterBundles(BundleCollection bundles, bool enableOptimizations, bool enableTelemetry)
        {
            // Main stylesheet bundle: library sheets come first and site or page sheets after,
            // because at equal specificity the rules from a later file win, so reordering these
            // includes can change how pages look.
            bundles.Add(MakeStyleBundle("~/Dynamic/ContentCSS")
                .Include("~/ReviewMVC/Content/css/font-awesome.css")
                .Include("~/ReviewMVC/Content/css/bootstrap.css")
                .Include("~/ReviewMVC/Content/css/pr.bootstrap.css")
                .Include("~/ReviewMVC/Content/css/bootstrap-checkbox.css")
                .Include("~/ReviewMVC/Content/css/bootstrap-datepicker3.css")
                .Include("~/ReviewMVC/Content/css/bootstrap-select.min.css")
                .Include("~/ReviewMVC/Content/css/jstree.css")
                .Include("~/ReviewMVC/Content/css/jquery.qtip.min.css")
                .Include("~/ReviewMVC/Content/css/site.css")
                .Include("~/ReviewMVC/Content/css/settings-dialog.css")
                .Include("~/ReviewMVC/Content/css/HeaderFooter/HeaderFooter.css")
                .Include("~/ReviewMVC/Content/css/Filtering/customFilter.css")
                .Include("~/ReviewMVC/Content/css/Find/find.css")
                .Include("~/ReviewMVC/Content/css/jquery.mentionsInput.css")
                .Include("~/ReviewMVC/Content/css/dropdown.css")
                .Include("~/ReviewMVC/Content/dependency/jalroro/pr.style.css"));

            // Single-file bundles give one page its own stylesheet under a stable virtual path, so
            // the file can move without touching the views that render the bundle.
            bundles.Add(MakeStyleBundle("~/Dynamic/ParagraphDetailsCSS")
                .Include("~/ReviewMVC/Content/css/ParagraphDetails/ParagraphDetails.css"));

            bundles.Add(MakeStyleBundle("~/Dynamic/MergeChangesCSS")
                .Include("~/ReviewMVC/Content/css/MergeChanges/MergeChanges.css"));

            bundles.Add(MakeStyleBundle("~/Dynamic/AdminCommonCSS")
                .Include("~/ReviewMVC/Content/css/Admin/Common.css"));

            // Draws on three separate roots (~/ReviewMVC, ~/Styles and ~/Support) and repeats
            // Admin/Common.css, so a page that renders only this bundle still gets those common
            // admin styles.
            bundles.Add(MakeStyleBundle("~/Dynamic/TabulatorCSS")
                .Include("~/ReviewMVC/Content/css/tabulator.css")
                .Include("~/ReviewMVC/Content/css/daterangepicker.css")
                .Include("~/ReviewMVC/Content/css/Admin/Common.css")
                .Include("~/Styles/tara.groove.css")
                .Include("~/Support/css/groove-selleTra.jquery.min.css")
                .Include("~/Support/css/groove-icons.min.css")
                .Include("~/ReviewMVC/Content/css/pr.tabulator.css")
                .Include("~/ReviewMVC/Content/css/pr.daterangepicker.css"));

            // Bundles are independent of each other, so bootstrap.css is listed again here and in
            // ReviewMetricsCss; a page that renders two of these bundles downloads it twice.
            bundles.Add(MakeStyleBundle("~/Dynamic/BootstrapModalCSS")
                .Include("~/ReviewMVC/Content/css/bootstrap.css")
                .Include("~/ReviewMVC/Content/css/pr.bootstrap-modal.css"));

            bundles.Add(MakeStyleBundle("~/Dynamic/ReviewMetricsCss")
                .Include("~/ReviewMVC/Content/css/bootstrap.css")
                .Include("~/ReviewMVC/Content/css/pr.bootstrap.css")
                .Include("~/ReviewMVC/Content/css/site.css"));

            // Stylesheet for the PDF review interface, paired with the IcsPdfScripts bundle
            // registered further down.
            bundles.Add(MakeStyleBundle("~/Dynamic/IcsPdfCSS")
                .Include("~/ReviewMVC/Content/frontend/pr-pdfreviewinterface.css"));

            bundles.Add(MakeStyleBundle("~/Dynamic/JsModalDialogCSS")
                .Include("~/Styles/ModalDialog.css"));

            // A "*.js" include matches only files directly in that folder, not in subfolders,
            // which is why tinymce4, bootstrap-datepicker, xmlmerge and mentions each need their
            // own Include line; a new subfolder stays out of the bundle until it is added here.
            bundles.Add(new ScriptBundle("~/Dynamic/LibrariesPRScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/*.js")
                .Include("~/ReviewMVC/Scripts/Libraries/tinymce4/jquery.tinymce.min.js")
                .Include("~/ReviewMVC/Scripts/Libraries/jstree.js")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.qtip.min.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-datepicker/*.js")
                .Include("~/ReviewMVC/Scripts/Libraries/underscore.min.js")
                .Include("~/ReviewMVC/Scripts/PRScripts/*.js")
                .Include("~/ReviewMVC/Scripts/PRScripts/Utils/*.js")
                .Include("~/ReviewMVC/Scripts/Libraries/xmlmerge/*.js")
                .Include("~/ReviewMVC/Scripts/Libraries/mentions/*.js"));

            // Both branches register the same virtual path, so views render
            // "~/Dynamic/ReviewIndex" either way; the only difference is that FullStory.js is
            // placed before the page script when telemetry is on.
            if (enableTelemetry)
            {
                bundles.Add(new ScriptBundle("~/Dynamic/ReviewIndex")
                    .Include("~/Javascript/FullStory.js")
                    .Include("~/ReviewMVC/Scripts/Views/Reviews/Index.js"));
            }
            else
            {
                bundles.Add(new ScriptBundle("~/Dynamic/ReviewIndex")
                    .Include("~/ReviewMVC/Scripts/Views/Reviews/Index.js"));
            }

            // Every subfolder of Views/Shared is listed separately because the wildcard does not
            // recurse, so a new shared feature folder has to be added here by hand; dropzone.js is
            // taken from ~/ReferenceLibrary rather than the Libraries folder.
            bundles.Add(new ScriptBundle("~/Dynamic/SharedScripts")
                .Include("~/ReviewMVC/Scripts/Views/Shared/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/HeaderFooter/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Filtering/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Find/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Find/FindProcess/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Find/FindReplace/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Find/FindOption/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Participants/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/ParticipantStyle/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/UserSettings/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/SummariseInfo/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Truncation/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/WordTrackedChange/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/AcceptCloseAll/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Attachment/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/BrowserStyle/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Bidirectional/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/CompressAll/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Mentions/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Rating/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/PublishSubReview/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/ViewMode/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Pages/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Zone/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Utils/*.js")
                .Include("~/ReferenceLibrary/DropZoneJS/dropzone.js"));

            // Same telemetry switch as ReviewIndex: the path stays the same and only FullStory.js
            // is prepended.
            if (enableTelemetry)
            {
                bundles.Add(new ScriptBundle("~/Dynamic/ParagraphDetails")
                    .Include("~/Javascript/FullStory.js")
                    .Include("~/ReviewMVC/Scripts/Views/Reviews/ParagraphDetails.js"));
            }
            else
            {
                bundles.Add(new ScriptBundle("~/Dynamic/ParagraphDetails")
                    .Include("~/ReviewMVC/Scripts/Views/Reviews/ParagraphDetails.js"));
            }

            // Narrower set of shared scripts for the paragraph details page, adding its own
            // ParagraphDetails folder and leaving out folders such as HeaderFooter and Find that
            // SharedScripts loads.
            bundles.Add(new ScriptBundle("~/Dynamic/ParagraphDetailsSharedScripts")
                .Include("~/ReviewMVC/Scripts/Views/Shared/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Filtering/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/BrowserStyle/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Bidirectional/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/ParticipantStyle/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/ParagraphDetails/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Attachment/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Utils/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Pages/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Rating/*.js"));

            // Same telemetry switch again, for the merge changes page script.
            if (enableTelemetry)
            {
                bundles.Add(new ScriptBundle("~/Dynamic/MergeChanges")
                    .Include("~/Javascript/FullStory.js")
                    .Include("~/ReviewMVC/Scripts/Views/Reviews/MergeChanges.js"));
            }
            else
            {
                bundles.Add(new ScriptBundle("~/Dynamic/MergeChanges")
                    .Include("~/ReviewMVC/Scripts/Views/Reviews/MergeChanges.js"));
            }

            // Shared scripts for the merge changes page, which adds the MergeChanges and
            // Truncation folders to a small common core.
            bundles.Add(new ScriptBundle("~/Dynamic/MergeChangesSharedScripts")
                .Include("~/ReviewMVC/Scripts/Views/Shared/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/BrowserStyle/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Bidirectional/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/ParticipantStyle/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/MergeChanges/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Truncation/*.js")
                .Include("~/ReviewMVC/Scripts/Views/Shared/Utils/*.js"));

            // Last of the four telemetry-dependent bundles; the PDF review script lives under
            // Content/frontend rather than Scripts.
            if (enableTelemetry)
            {
                bundles.Add(new ScriptBundle("~/Dynamic/IcsPdfScripts")
                    .Include("~/Javascript/FullStory.js")
                    .Include("~/ReviewMVC/Content/frontend/pr-pdfreviewinterface.js"));
            }
            else
            {
                bundles.Add(new ScriptBundle("~/Dynamic/IcsPdfScripts")
                    .Include("~/ReviewMVC/Content/frontend/pr-pdfreviewinterface.js"));
            }

            // ModalDialog.js and common.js come before the page script so that they have already
            // run when ImportPDFAnnotation.js executes.
            bundles.Add(new ScriptBundle("~/Dynamic/ImportPDFAnnotationScripts")
                .Include("~/Javascript/ModalDialog.js")
                .Include("~/Javascript/common.js")
                .Include("~/Javascript/ImportPDFAnnotation/ImportPDFAnnotation.js"));

            // The timer's own scripts are listed before the countdown plugin files;
            // "jquery.countdown-*" has no extension filter, so it takes every file in ~/Javascript
            // whose name starts with that prefix.
            bundles.Add(new ScriptBundle("~/Dynamic/CountdownTimer")
                .Include("~/ReviewMVC/Scripts/Views/Shared/CountdownTimer/*.js")
                .Include("~/Javascript/jquery.plugin.js")
                .Include("~/Javascript/jquery.countdown.js")
                .Include("~/Javascript/jquery.countdown-*")
                .Include("~/Javascript/jquery.countdown_en.js"));

            // Admin page for review types, built only from that folder's scripts with no libraries
            // of its own.
            bundles.Add(new ScriptBundle("~/Dynamic/ManageReviewType")
                .Include("~/ReviewMVC/Scripts/Views/Admin/ManageReviewType/*.js"));

            // Each admin bundle from here on carries its own copies of jquery, polyfill, fetch,
            // tabulator and common.js rather than relying on LibrariesPRScripts, so the order
            // inside each list is its load order: libraries first, then the page folder.
            bundles.Add(new ScriptBundle("~/Dynamic/SystemAlertScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-util.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-modal.js")
                .Include("~/Javascript/polyfill.min.js")
                .Include("~/Javascript/fetch.js")
                .Include("~/Javascript/tabulator.min.js")
                .Include("~/ReviewMVC/Scripts/Libraries/moment.js")
                .Include("~/Javascript/daterangepicker.js")
                .Include("~/Javascript/common.js")
                .Include("~/ReviewMVC/Scripts/Views/Admin/SystemAlert/*.js"));

            // Same library stack as SystemAlertScripts but without the bootstrap modal and date
            // range picker files, so no bootstrap modal or date picker is available on this page.
            bundles.Add(new ScriptBundle("~/Dynamic/SystemInfoScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.js")
                .Include("~/Javascript/polyfill.min.js")
                .Include("~/Javascript/fetch.js")
                .Include("~/Javascript/tabulator.min.js")
                .Include("~/Javascript/common.js")
                .Include("~/ReviewMVC/Scripts/Views/Admin/SystemInfo/*.js"));

            bundles.Add(new ScriptBundle("~/Dynamic/TrustedClientsScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-util.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-modal.js")
                .Include("~/Javascript/polyfill.min.js")
                .Include("~/Javascript/fetch.js")
                .Include("~/Javascript/tabulator.min.js")
                .Include("~/Javascript/common.js")
                .Include("~/ReviewMVC/Scripts/Views/Admin/TrustedClients/*.js"));

            // Needs only jQuery and the bootstrap modal helpers, and names one page script instead
            // of a folder wildcard.
            bundles.Add(new ScriptBundle("~/Dynamic/PasswordEncryptionScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-util.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-modal.js")
                .Include("~/ReviewMVC/Scripts/Views/Admin/SysUtils/PasswordEncryption.js"));

            bundles.Add(new ScriptBundle("~/Dynamic/LogFileManagementScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.js")
                .Include("~/Javascript/polyfill.min.js")
                .Include("~/Javascript/fetch.js")
                .Include("~/Javascript/tabulator.min.js")
                .Include("~/ReviewMVC/Scripts/Libraries/moment.js")
                .Include("~/Javascript/daterangepicker.js")
                .Include("~/Javascript/common.js")
                .Include("~/ReviewMVC/Scripts/Views/Admin/LogFileManagement/*.js"));

            bundles.Add(new ScriptBundle("~/Dynamic/LoggedOnUsersScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-util.js")
                .Include("~/ReviewMVC/Scripts/Libraries/bootstrap-modal.js")
                .Include("~/Javascript/polyfill.min.js")
                .Include("~/Javascript/fetch.js")
                .Include("~/Javascript/tabulator.min.js")
                .Include("~/Javascript/common.js")
                .Include("~/ReviewMVC/Scripts/Views/Admin/LoggedOnUsers/*.js"));

            bundles.Add(new ScriptBundle("~/Dynamic/ReviewMetricsScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.js")
                .Include("~/Javascript/polyfill.min.js")
                .Include("~/Javascript/fetch.js")
                .Include("~/Javascript/tabulator.min.js")
                .Include("~/Javascript/common.js")
                .Include("~/ReviewMVC/Scripts/Views/Admin/ReviewMetrics/*.js"));

            // Wildcard over the whole SysUtils folder, which includes PasswordEncryption.js,
            // already bundled on its own under PasswordEncryptionScripts.
            bundles.Add(new ScriptBundle("~/Dynamic/SysUtilsScripts")
                .Include("~/ReviewMVC/Scripts/Libraries/jquery.js")
                .Include("~/Javascript/polyfill.min.js")
                .Include("~/Javascript/fetch.js")
                .Include("~/Javascript/tabulator.min.js")
                .Include("~/Javascript/common.js")
                .Include("~/ReviewMVC/Scripts/Views/Admin/SysUtils/*.js"));

            // BundleTable.EnableOptimizations is a static, application-wide switch: when false,
            // pages reference each file on its own instead of one combined and minified response,
            // and this applies to every registered bundle, not just those added above.
            BundleTable.EnableOptimizations = enableOptimizations;
        }

        /// <summary>
        /// Creates a StyleBundle and appends BundleTransformer's StyleTransformer to its transform
        /// list, returning it as the base Bundle type so the caller can chain Include calls; every
        /// style bundle above is built here, and no script bundle is.
        /// </summary>
        private static Bundle MakeStyleBundle(string name)
        {
            var bundle = new StyleBundle(name);
            bundle.Transforms.Add(new BundleTransformer.Core.Transformers.StyleTransformer());
            return bundle;
        }
    }
}
