/*
 * Renders an error page for the error id and error type taken from the request. The id is shown in
 * a heading and built into a support link. When the id is set, the matching text log under the
 * application's data/log folder is read into errorDetail, and its full text is offered to a
 * logged-in user if the application allows error details. The error type makes exactly one
 * "pnl_"-named panel visible and decides whether the logged title and the contact panel appear.
 * The page loads without the base page's business services, and failures inside it are logged
 * instead of being raised.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.TaraWeb.Code.Logging;
using System.IO;
using System.Text;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.Public
{
    /// <summary>
    /// This WEB page recieves control after the APPLICATION ERROR eVENT in the GLOBAL.ASAX.cs
    /// This page will Display the Error Page based on the Error Type.
    /// Once an UnHandled Exception or Custom ProgrammingException is thrown from any of he WEB PAGEs the
    /// GLOBAL.ASAX.CS is notified of eventually which redirects the Request to ErrorPage.aspx with the 
    /// Errorid,errorType as QueryStrings.
    /// </summary>
    public class ErrorPage : TaraPublicPage
    {
        /// <summary>
        /// Logger for failures that occur inside this page.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Name ends up holding the message block taken from the log, wrapped in pre tags. Value
        /// holds the whole log text with CRLF line endings.
        /// </summary>
        protected NameValueDTO errorDetail = new NameValueDTO();
        public ErrorPage()

        {
        }

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Panel pnl_TitleLogged;
        protected System.Web.UI.WebControls.Label Label26;
        protected System.Web.UI.WebControls.Label lblOpsLogged;
        protected System.Web.UI.WebControls.Label lblMsgLogged;
        protected System.Web.UI.WebControls.Panel pnl_TitleNotLogged;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label lblOpsNotLogged;
        protected System.Web.UI.WebControls.Label lblMsgNotLogged;
        protected System.Web.UI.WebControls.Label lblMsgDetailNotLogged;

        protected System.Web.UI.WebControls.Panel pnl_PARTICIPANT_PRIVILEGE;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.Panel pnl_T_SCHEMAINFO_NOT_EXIST;
        protected System.Web.UI.WebControls.Label Label28;
        protected System.Web.UI.WebControls.Label Label29;
        protected System.Web.UI.WebControls.Panel pnl_VERSION_NOT_TALLY;
        protected System.Web.UI.WebControls.Label lbl_SchemaInfo;
        protected System.Web.UI.WebControls.Label Label31;
        protected System.Web.UI.WebControls.Panel pnl_NULL_REFERENCE;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.Panel pnl_HTTP_VALIDATION;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.Label Label8;


        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Panel pnl_PAGE_NOT_FOUND;
        protected System.Web.UI.WebControls.Label Label10;
        protected System.Web.UI.WebControls.Label Label11;
        protected System.Web.UI.WebControls.Panel pnl_COMPARISON_DOCUMENT;
        protected System.Web.UI.WebControls.Label lblComparisonDocument;
        protected System.Web.UI.WebControls.Panel pnl_OTHER;
        protected System.Web.UI.WebControls.Label Label30;
        protected System.Web.UI.WebControls.Panel pnl_REVIEW_DOES_NOT_EXIST;
        protected System.Web.UI.WebControls.Label Label12;
        protected System.Web.UI.WebControls.Label Label13;
        protected System.Web.UI.WebControls.Panel pnl_NO_REVIEW_CONTROLLER;
        protected System.Web.UI.WebControls.Label Label14;
        protected System.Web.UI.WebControls.Label Label15;
        protected System.Web.UI.WebControls.Label Label16;
        protected System.Web.UI.WebControls.Label Label17;
        protected System.Web.UI.WebControls.Panel pnl_SERVER_INIT_FAIL;
        protected System.Web.UI.WebControls.Label Label18;
        protected System.Web.UI.WebControls.Label Label19;
        protected System.Web.UI.WebControls.Label Label20;
        protected System.Web.UI.WebControls.Panel pnl_OLD_DOCUMENT_NOT_SUPPORTED;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Panel pnl_ErrorInErrorPage;
        protected System.Web.UI.WebControls.Label Label21;
        protected System.Web.UI.WebControls.Label Label22;
        protected System.Web.UI.WebControls.Label Label25;
        protected System.Web.UI.WebControls.Button btnBack;
        protected System.Web.UI.WebControls.Panel pnl_ContactSupport;
        protected System.Web.UI.HtmlControls.HtmlGenericControl h3ErrorId;
        protected System.Web.UI.WebControls.Label Label24;
        protected System.Web.UI.WebControls.Literal lit_ErrorId;
        protected System.Web.UI.WebControls.Panel pnl_ShowCompleteLog;
        protected System.Web.UI.WebControls.Label Label27;
        protected System.Web.UI.WebControls.LinkButton HyperLink2;
        protected System.Web.UI.WebControls.Label lblCompleteLog;
        protected System.Web.UI.WebControls.Label Label23;
        protected System.Web.UI.WebControls.HyperLink HyperLink1;

        // METHODs for the ErrorPage.aspx.cs
        protected override void PageLoadEvent(object sender, System.EventArgs e)
        {
            string errorId = Request["errorid"];
            try
            {
                errorDetail.Name = "";
                errorDetail.Value = "";

                // The id is script- and URL-encoded for the support link and HTML-encoded for the heading.
                HyperLink1.NavigateUrl = "javascript:openSupportWindow('errorcode=" + Uri.EscapeDataString(HttpUtility.JavaScriptStringEncode(errorId)) + "');";

                lit_ErrorId.Text = HttpUtility.HtmlEncode(errorId);
                h3ErrorId.Visible = true;
                // For a non-blank id, the complete log is looked up. A missing or blank id hides
                // the heading and the log panel.
                if (errorId != null && errorId.ToString().Trim() != "")
                {
                    // read the complete log .txt file of this error
                    LoginContext loginContext = SessionUtils.GetLoginContext(this.Session);

                    string  appDir = _appMgr.AppDir;
                    // This is null when the id would resolve outside the log folder, and then no
                    // file is opened.
                    string completeLogFile = GetCompleteLogFile(appDir, errorId);
                    if (completeLogFile != null && System.IO.File.Exists(completeLogFile))
                    {
                       
                        string str;
                        StringBuilder strBuilder = new StringBuilder();
                        string tempStr="";
                        bool appendToStr = false;
                        try
                        {
                            // it will Open the .txt file
                            StreamReader textReader = new StreamReader(completeLogFile);
                            // Every line is added to Value, while Name collects the message block.
                            // A line starting with "Message:" opens the block, the following
                            // non-blank lines are gathered, and the first blank line closes it.
                            // For the lines "Message:     Disk full", "at A" and "", Name becomes
                            // "<pre>Disk full\r\nat A\r\n</pre>". If the file ends before a blank
                            // line, Name keeps only the bare message.
                            while ((str = textReader.ReadLine()) != null)
                            {
                                this.errorDetail.Value += str + "\r\n";

                                // This test runs before the "Message:" test, so the message line
                                // itself is never added to tempStr.
                                if (appendToStr && str.Trim() != "")
                                {
                                    tempStr += str + "\r\n";
                                }
                                else if (appendToStr && str.Trim() == "")
                                {
                                    appendToStr = false;
                                    this.errorDetail.Name = "<pre>" + this.errorDetail.Name + "\r\n" + tempStr + "</pre>";
                                }

                                if (str.StartsWith("Message:"))
                                {
                                    this.errorDetail.Name = str.Replace("Message:     ", "");
                                    appendToStr = true;
                                }
                            }
                            textReader.Close();
                        }
                        catch (Exception ex)
                        {
                            // A read failure replaces both parts with the exception's message and
                            // source, so the page still renders.
                            this.errorDetail.Name = ex.Message;
                            this.errorDetail.Value = ex.Source;
                        }
                    }
                    // The complete log is offered only to a logged-in user, and only when the
                    // application's display-details setting is on.
                    if (loginContext != null && _appMgr.ErrorDisplayDetails)
                    {

                        HyperLink2.Enabled = true;
                        pnl_ShowCompleteLog.Visible = true;

                        // The log text appears only on a postback, such as a click on HyperLink2.
                        // The first request shows just the link.
                        if (this.Page.IsPostBack)//if <b>true</b>, indicates that the page is being re-created in response to a postback from the client; otherwise, <b>false</b>.
                        {
                            lblCompleteLog.Visible = true;
                        }
                        else
                        {
                            lblCompleteLog.Visible = false;
                        }
                        // when the hyperlink is clicked again
                        lblCompleteLog.Text = "<pre>" + HttpUtility.HtmlEncode(errorDetail.Value) + "</pre>";

                    }


                    else
                    {
                        HyperLink2.Enabled = false;
                        lblCompleteLog.Text = "";
                        lblCompleteLog.Visible = false;
                        pnl_ShowCompleteLog.Visible = false;

                    }
                }
                else
                {
                    h3ErrorId.Visible = false;
                    pnl_ShowCompleteLog.Visible = false;
                }

                ErrorType errorType;
                try
                {
                    // A missing or unknown errorType makes Enum.Parse throw, and the page then
                    // falls back to OTHER. Matching ignores case, so "page_not_found" still
                    // parses.
                    errorType = (ErrorType)Enum.Parse(typeof(ErrorType),
                        Request["errorType"], true);
                }
                catch (Exception)
                {
                    log.Error("Error page called without errorType set",Server.GetLastError());
                    errorType = ErrorType.OTHER;
                }

                // Whether this type is logged chooses between the logged and not-logged title and
                // message, and shows or hides the contact-support panel.
                bool logged = _appMgr.Logging.IsLogged(errorType);

                pnl_ContactSupport.Visible = logged;
                pnl_TitleLogged.Visible = logged;
                pnl_TitleNotLogged.Visible = !logged;
                lblMsgLogged.Visible = logged;
                lblMsgNotLogged.Visible = !logged;

                // the panel named "pnl_" + error type is shown for the current error type only
                foreach (ErrorType panelErrorType in Enum.GetValues(typeof(ErrorType)))
                {
                    try
                    {
                        // For PAGE_NOT_FOUND, for example, pnl_PAGE_NOT_FOUND becomes visible and
                        // every other panel that is found is hidden. A type with no panel makes
                        // FindControl return null; the resulting exception is logged and the loop
                        // continues with the next type.
                        this.FindControl("pnl_" + panelErrorType.ToString()).Visible = panelErrorType == errorType;
                    }
                    catch (Exception panelEx)
                    {
                        log.Error("Unexpected exception in error page - original error id="
                            + errorId, panelEx);
                    }
                }

                // This line is reached only when the whole block ran without an exception.
                // Otherwise the panel keeps the visibility set in the markup.
                pnl_ErrorInErrorPage.Visible = false;
            }
            catch (Exception exp)
            {

                // Any other failure is logged with the original error id and swallowed here, so
                // PageLoadEvent itself does not raise it.
                log.Error("Unexpected exception in error page - original error id="
						  + errorId, exp);
            }
        }

        /// <summary>
        /// Builds "&lt;appDir&gt;/data/log/&lt;errorId&gt;.txt" and returns it only if the path
        /// still lies under the log folder once GetFullPath has resolved ".." segments. An id such
        /// as "..\web" resolves outside the folder and gives null. So does any id that makes
        /// GetFullPath throw.
        /// </summary>
        private static string GetCompleteLogFile(string appDir, string errorId)
        {
            try
            {
                string logDir = Path.GetFullPath(appDir + "/data/log/");
                string logFile = Path.GetFullPath(logDir + errorId + ".txt");
                // The comparison ignores case, so differences in letter case between the two
                // resolved paths do not reject a file.
                if (logFile.StartsWith(logDir, StringComparison.OrdinalIgnoreCase))
                {
                    return logFile;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Logs failures raised within this page, with the error id from the request. It then
        /// clears them, so they are not passed on to application-level error handling.
        /// </summary>
        private void Page_Error(object sender, System.EventArgs e)
        {
            log.Error("Unexpected exception in error page - original error id="
                      + Request["errorid"], Server.GetLastError());
            Server.ClearError();
        }

        /// <summary>
        /// A failed start of the business services (a missing licence, an unreachable database) is
        /// shown on this page, so it loads without them: the base page would fetch them first and
        /// raise that failure again before the page's own load.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            _appMgr = AppManager.GetInstance(Application);
            // PageLoadEvent reads AppDir, the logging object and the settings from _appMgr, so
            // _appMgr is assigned before the call.
            PageLoadEvent(this, e);
        }

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }

    }
}
