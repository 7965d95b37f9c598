/*
 * Builds a report of the kind named by the request's "type" value and either leaves the result in
 * outputHtml or streams it as a CSV download. Each report kind fills a ReportParamsDTO from
 * request values, except UsageReport, which takes a prepared DTO from session state. The filled
 * DTO goes to the reports business service. The CSV flag always ends up in Param3 and in the local
 * saveAsCSV. When that flag is "1", the response is replaced by the report text as an attachment
 * and ended, so no page markup follows it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Reports
{
    public partial class GenerateReport : TaraPage
    {
        /// <summary>
        /// Report output from the business service; it stays null when the type is missing or
        /// unknown, or when UsageReport finds no session parameters.
        /// </summary>
        public string outputHtml;
        /// <summary>
        /// Parameter set for the current request; UsageReport replaces the freshly created instance
        /// with the one held in session.
        /// </summary>
        private ReportParamsDTO reportParam;

        /// <summary>
        /// Runs on page load; with no "type" value nothing is generated, and outputHtml stays null.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            string reportType = Request["type"];

            reportParam = new ReportParamsDTO();

            //based on the type, call the corresponding function in Reports BS
            if (reportType != null)
            {
                // Defaults to "0" so that unknown types, and a UsageReport with no session
                // parameters, never trigger the download branch.
                string saveAsCSV="0";

                switch (reportType)
                {
                    case "UsageReport":
                        // The DTO is taken whole from Session["ReportParam"], so its Param3
                        // decides the CSV mode rather than a request value.
                        reportParam = (ReportParamsDTO)Session["ReportParam"];
                        // No stored parameters means no report: outputHtml stays null and
                        // saveAsCSV keeps "0".
                        if (reportParam == null)
                            break;
                        outputHtml = _bsMgr.Reports.GenerateReport(_loginContext, reportType, reportParam);
                        saveAsCSV = reportParam.Param3.Value;
                        break;
                    case "LicenseReport":
                        string filter = Request["filter"];
                        string mode = Request["mode"];
                        // The "format" value is used both as the CSV switch below and as Param3
                        // for the service.
                        saveAsCSV = Request["format"];
                        reportParam.Param1.Value = filter;
                        reportParam.Param2.Value = mode;
                        reportParam.Param3.Value = saveAsCSV;
                        outputHtml = _bsMgr.Reports.GenerateReport(_loginContext, reportType, reportParam);
                        // mode comes straight from the request, so it is HTML-encoded before being
                        // inserted into the generated HTML.
                        outputHtml = outputHtml.Replace("license report", HttpUtility.HtmlEncode(mode) + Resources.GenerateReport.CustomResource1);
                        outputHtml = outputHtml.Replace("license report", Resources.GenerateReport.CustomResource2);
                        break;
                    case "ComposeReport":
                        string subjectId = Request["SubjectId"];
                        saveAsCSV = Request["SaveAsCSV"];
                        // Param2 is left unnamed and unset for this kind; only the subject id and
                        // CSV flag are passed.
                        reportParam.Param1.Name = "SubjectId";
                        reportParam.Param1.Value = subjectId;
                        reportParam.Param3.Name = "SaveAsCSV";
                        reportParam.Param3.Value = saveAsCSV;
                        outputHtml = _bsMgr.Reports.GenerateReport(_loginContext, reportType, reportParam);
                        break;
                    case "ContentAdministratorReport":
                        string workgroupId = Request["WorkgroupId"];
                        string fragmentDocumentId = Request["FragmentDocumentId"];
                        saveAsCSV = Request["SaveAsCSV"];
                        reportParam.Param1.Name = "WorkgroupId";
                        reportParam.Param1.Value = workgroupId;
                        reportParam.Param2.Name = "FragmentDocumentId";
                        reportParam.Param2.Value = fragmentDocumentId;
                        reportParam.Param3.Name = "SaveAsCSV";
                        reportParam.Param3.Value = saveAsCSV;
                        outputHtml = _bsMgr.Reports.GenerateReport(_loginContext, reportType, reportParam);
                        break;
                    case "FullComposeReport":
                        string workgroupId1 = Request["WorkgroupId"];
                        saveAsCSV = Request["SaveAsCSV"];
                        reportParam.Param1.Name = "WorkgroupId";
                        reportParam.Param1.Value = workgroupId1;
                        reportParam.Param3.Name = "SaveAsCSV";
                        reportParam.Param3.Value = saveAsCSV;
                        outputHtml = _bsMgr.Reports.GenerateReport(_loginContext, reportType, reportParam);
                        break;
                    case "ContentLinkingReport":
                        string workgroupId2 = Request["WorkgroupId"];
                        saveAsCSV = Request["SaveAsCSV"];
                        reportParam.Param1.Name = "WorkgroupId";
                        reportParam.Param1.Value = workgroupId2;
                        reportParam.Param3.Name = "SaveAsCSV";
                        reportParam.Param3.Value = saveAsCSV;
                        outputHtml = _bsMgr.Reports.GenerateReport(_loginContext, reportType, reportParam);
                        break;
                    default:
                        break;
                }

                // Only the exact string "1" switches to download; null or any other value leaves
                // the HTML for normal rendering.
                if (saveAsCSV == "1")
                {
                    _sendNoCacheHeaders = false; //Dont set the response header before export documnet, it causes a warning to pop up when exporting. Header is set in getfile.
                    Response.Clear(); // all of these settings were to fix an issue with IE
                    Response.ContentType = "application/vnd.ms-excel";
					string fileName = "csvDownload.csv";
					// The helper builds the filename part of the Content-Disposition header from
					// the request and the fixed name "csvDownload.csv".
					var contentDisposition = WebUtils.MakeContentDispositionFilename(Request, fileName);
					Response.ContentEncoding = System.Text.Encoding.UTF8;
                    Response.AddHeader("Content-Disposition", "attachment; " + contentDisposition);
                    Response.Write(outputHtml);
                    Response.BufferOutput = true;
                    // Ending the response stops further page processing, so only the written
                    // report reaches the client.
                    Response.End();
                    }
            }
        }



    }
}
