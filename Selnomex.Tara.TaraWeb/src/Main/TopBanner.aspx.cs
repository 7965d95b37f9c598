/*
 * Builds the top banner frame: on each load it reads query-string options, picks the URLs for the
 * menu and main frames, and stores them in protected fields (_menuLocation, _mainLocation,
 * _mainNavigateLocation, _printablePopupLocation). PageLoadEvent does the per-request work:
 * product tabs, alert marquee, user settings, a custom banner control on postback, and a dispatch
 * on the "action" parameter. TopBanner_PreRender runs only on first requests and builds the
 * workgroup drop-down, whose DataBound handler disables task groups when they are not enabled for
 * review. The member workgroup ids are kept in ViewState so that later postbacks can disable the
 * same items again. Changing the selection switches the session's workgroup and redirects back to
 * this page. Exceptions in the load and pre-render work go through HandleError, which either
 * points the main frame at an error URL or rethrows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Participants;
using Selnomex.Tara.TaraWeb.Code;
using log4net;
using log4net.Appender;
using System.Reflection;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.BSInterface.Authentication;
using static Selnomex.Tara.BSInterface.Workgroups;
using System.Linq;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.Main
{
	public partial class TopBanner : TaraPage
	{
        /// <summary>
        /// The enabled workgroup ids.
        /// </summary>
        protected string[] EnabledWorkgroupIDs
        {
            // Stored in ViewState so the ids survive postbacks; it stays null until
            // ReloadDefaultWorkgroupDropDownList has run, and PageLoadEvent passes it unchanged to
            // EnableOrDisableItemsByValues at its end.
            get { return ViewState["EnabledWorkgroupIDs"] as string[]; }
            set { ViewState["EnabledWorkgroupIDs"] = value; }
        }

        /// <summary>
        /// These are the defaults; the action dispatch in PageLoadEvent overwrites them, and sets
        /// them to null for actions that leave the current frame content in place (for example
        /// "none", "endreview", "managereview", or the menu for "loaddocument").
        /// </summary>
        protected string _menuLocation = DEFAULT_MENU_LOCATION;
		protected string _mainLocation = DEFAULT_MAIN_LOCATION;
		/// <summary>
		/// Only the "loaddocument" action changes this from its default, to an absolute URL built
		/// from the RootUrl server configuration.
		/// </summary>
		protected string _mainNavigateLocation = DEFAULT_MAIN_LOCATION;
		private static readonly ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		public const string DEFAULT_MENU_LOCATION = "LeftMenu.aspx";
		public const string DEFAULT_MAIN_LOCATION = "StartPage.aspx";
		/// <summary>
		/// Used both as the ID of the loaded extension control and as the control-set key passed to
		/// getITaraWebExtensionControlSet.
		/// </summary>
		protected const string CONTROL_SET_REVIEW_TOP_BANNER = "reviewTopBanner";
		protected System.Web.UI.WebControls.HyperLink SupportButton;
		/// <summary>
		/// Per-page-instance lock around the two writes that replace the alert poll list and its
		/// timestamp, so both are assigned inside one locked block.
		/// </summary>
		private object PollLock = new object();

		protected string _navigateParaId;
		protected string _navigateDocId;
		protected string _navigateReviewId;
		protected string _printablePopupLocation;
		protected string _workgroupChanged;
		/// <summary>
		/// True only on the postback where the custom review banner control is loaded into its
		/// placeholder.
		/// </summary>
		protected bool _isReloadASCX;  
		protected string _commentLocation;
		protected string _inlineEditing;
		protected bool _autoShowCommentWindows;
		protected string _formLoadMessage;
		protected bool _isNewWizard;
		protected bool _rebrand = false;
		
		/// <summary>
		/// Work runs in a fixed order: product tabs, comment-popup script, branding, custom banner
		/// (postback only), then a try block covering alerts, user settings and the action
		/// dispatch. A return inside the try exits the whole method, so those paths skip the admin
		/// redirect check and the final EnableOrDisableItemsByValues call.
		/// </summary>
		protected override void PageLoadEvent(object sender, EventArgs e)
		{
			DisplayProductTab();
			// Only the exact string "true" turns the popup on; a missing parameter or any other
			// value gives false.
			_autoShowCommentWindows = Request["commentpopup"] == null ? false :
				Request["commentpopup"] == "true" ? true : false;

			_navigateDocId = Request["documentid"] == null ? "" : Request["documentid"];
			_navigateReviewId = Request["reviewid"] == null ? "" : Request["reviewid"];
			_isNewWizard = IsNewWizard();
			if (_autoShowCommentWindows)
			{
				// figure out what document id is
				if (_navigateDocId.Trim() == "" && _navigateReviewId.Trim() != "")
				{
					// With only a review id given, the first listed review document supplies the
					// document id. This runs before the try block, so a non-numeric reviewid
					// throws from int.Parse without reaching HandleError.
					ReviewDocumentDTO[] docs = _bsMgr.ListReviewDocuments(_loginContext, int.Parse(_navigateReviewId), false, false);
					if (docs.Length > 0)
						_navigateDocId = docs[0].DocumentId.ToString();
				}

				// The script is stored per review id, so reviewid=42 writes key "ShowComment_42".
				// Both ids go through QuoteForJavascript, with a null id turned into an empty
				// string first.
				Session["ShowComment_" + _navigateReviewId] = "getTopmostFrame(\"menu\").frames[\"reviewmenu\"].ShowCommentsWindow(" + Utils.QuoteForJavascript(_navigateDocId ?? "") + "," + Utils.QuoteForJavascript(_navigateParaId ?? "") + ");";
			}
			else
			{
				// Clears the same per-review key; with no reviewid the key is just "ShowComment_".
				Session["ShowComment_" + _navigateReviewId] = null;
			}

			// When a branding logo is configured, its markup replaces the logo literal and
			// _rebrand records that.
			if (_appMgr.getBrandingLogo != null)
			{
				_rebrand = true;
				lit_rebrandLogo.Text = _appMgr.getBrandingLogo.rebrandLogo;
			}
			
			if (IsPostBack)
			{
				// The hidden field works as a toggle: an empty or "False" value loads the control
				// and sets "True", and the next postback sees "True", hides the placeholder and
				// clears _isReloadASCX. Nothing in this file sets it back to "False".
				if (txtCustomBannerLoaded.Value == "False" || txtCustomBannerLoaded.Value == "")
				{
					_isReloadASCX = true;
					txtCustomBannerLoaded.Value = "True";
					plc_custom_reviewTopBanner.Visible = true;

					TaraWebExtensionEntryDTO webExtension = _appMgr.getITaraWebExtensionControlSet(_loginContext, _loginContext.WorkgroupId, CONTROL_SET_REVIEW_TOP_BANNER);
					if (webExtension != null)
					{
						// The control is loaded only when a document id was posted. The review id
						// field must then be numeric, because Convert.ToInt32 throws
						// FormatException on non-numeric text such as an empty string.
						if (txtDocumentId.Value != "")
						{
							DocumentDTO documentDTO = _bsMgr.GetDocument(_loginContext, Convert.ToInt32(txtDocumentId.Value), Convert.ToInt32(txtReviewId.Value));
							// The path from the extension entry must name a control that
							// implements ITaraWebExtensionControlSet, or the cast throws. It is
							// added to the placeholder before Initialize, so it is already in the
							// control tree when it initializes.
							ITaraWebExtensionControlSet controlSet = (ITaraWebExtensionControlSet)this.Page.LoadControl(webExtension.path);
							controlSet.ID = CONTROL_SET_REVIEW_TOP_BANNER;
							plc_custom_reviewTopBanner.Controls.Add((Control)controlSet);
							controlSet.Initialize(_appMgr, null, this, null, "", documentDTO);
							controlSet.Visible = true;
						}
					}
				}
				else
				{
					_isReloadASCX = false;
					plc_custom_reviewTopBanner.Visible = false;
				}
			}

			try
			{
				// Get a copy of the alert message lists for the poller 
				lock(PollLock)
				{
					// The poll list is replaced on every load of this page, and the alerts shown
					// below are read from it.
					_appMgr.AlertMessagePollList = _appMgr.AlertManager.GetAlertList(_bsMgr, _loginContext);
					_appMgr.LastAlertMessagePollList = DateTime.Now;
				}
				// format and show each alert message
				string messageDivString = "";
				IList session = new ArrayList();
				// Each alert text is followed by seven non-breaking spaces, so alerts "A" and "B"
				// give "A" + 7 spaces + "B" + 7 spaces. "MsgHistoryArray" is written only inside
				// the loop, so an empty alert list leaves the previous session value in place.
				foreach(SettingsDTO alert in _appMgr.AlertMessagePollList)
				{
					messageDivString = messageDivString + alert.TextParam1.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
					session.Add(alert);
					Page.Session["MsgHistoryArray"] = session;
				}

				// "ChangedWorkGroup" is set by cbo_Workgroups_SelectedIndexChanged; while it is
				// set, both the marquee and the login popup are suppressed. Nothing in this file
				// clears it.
				if (Page.Session["ChangedWorkGroup"] == null)
				{
					marqueeAlert.InnerHtml = messageDivString;
				}

				//turns popup notification off/on
				//based on user logged in and session variables
				if (messageDivString.Trim() != "" && Page.Session["ChangedWorkGroup"] == null)
				{
					// The text is URL-encoded and then quoted for JavaScript before it is passed
					// to JustLogin. The fixed key "clientScript" means only one such block is
					// registered per page.
					ClientScript.RegisterClientScriptBlock(GetType(),
						"clientScript", "<script>JustLogin(" + Utils.QuoteForJavascript(Server.UrlEncode(messageDivString)) + ");</script>");
				}

				// Comment position is read from the subject's configuration and falls back to
				// "right" when none exists; _inlineEditing below has no fallback and stays null.
				ConfigDTO configCommentLocation = _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "CommentLocation");
				if (configCommentLocation != null)
					_commentLocation = configCommentLocation.StringParam1;
				else
					_commentLocation = "right";

				ConfigDTO configInlineEditing = _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "InlineEditing");
				if (configInlineEditing != null)
				{
					_inlineEditing = configInlineEditing.StringParam1;
                }

				// Hidden on every load; TopBanner_PreRender shows it again on first requests in
				// offline mode.
				offlinebanner.Visible = false;

				// Determine whether users has the authorization to display the user setting button
				bool isPermitted = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "UserPreferences");
				// The settings button follows the subject-level "UserPreferences" configuration
				// permission.
				if (isPermitted)
				{
                    AdminUserSettings.Visible = true;
				}
				else
				{
					AdminUserSettings.Visible = false;
				}

                lit_Username.Text = _bsMgr.DisplayIcons("member", _loginContext.SubjectDTO.FullName, _loginContext.SubjectExtSourceDTO.ExtSource, _loginContext.SubjectExtSourceDTO.ExtRef, _loginContext.SubjectExtSourceDTO.ExtRef);

                string action = Request["action"];

                // Starts from the default menu; each action branch below may replace it or set it
                // to null.
                _menuLocation = DEFAULT_MENU_LOCATION;
				if (!Utils.StringIsEmpty(action))
				{
					// These four actions all need a review, so they share the review lookup and
					// the workgroup switch before branching.
					if (action.Equals("doreview") ||
						action.Equals("loaddocument") ||
						action.Equals("loaddocumentandquit") ||
						action.Equals("reviewerreconcilereport"))
					{
						// A missing reviewid becomes 0 through the default argument; the optional
						// string parameters default to empty.
						int reviewId = Utils.ParseOptionalInt(Request["reviewid"], 0);
						string paraId = Utils.ParseOptionalString(Request["paragraphid"], "");
						string docId = Utils.ParseOptionalString(Request["documentid"], "");
                        string commentId = Utils.ParseOptionalString(Request["commentid"], "");
                        string showComments = Utils.ParseOptionalString(Request["showcomments"], "");

						// Ensure that the user is logged into the correct workgroup.  It will fail otherwise.
						ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, reviewId);
						// An unknown review points the main frame at the error URL and returns
						// from the method at once.
						if (reviewDTO == null)
						{
							_mainLocation = _appMgr.Logging.GetErrorRedirectUrl(Code.Logging.ErrorType.REVIEW_DOES_NOT_EXIST);
							return;
						}

						// The session moves to the review's workgroup first, because the comment
						// above notes the review fails otherwise. The workgroup name is recorded
						// for a change warning, except for "loaddocumentandquit".
						if (reviewDTO.WorkgroupId != _loginContext.WorkgroupId)
						{
							_bsMgr.ChangeWorkgroup(_loginContext, reviewDTO.WorkgroupId);
							if (action != "loaddocumentandquit")
							{
								_workgroupChanged = _loginContext.WorkgroupDTO.WorkgroupName;
							}
						}
						
                            // "doreview" opens the review manager; in offline mode the menu frame
                            // gets a blank page instead of the default menu.
                            if (action.Equals("doreview"))
						{
							_mainLocation = "ManageReview.aspx?reviewid=" + reviewId;
							if (_bsMgr.IsInOfflineMode())
							{
								_menuLocation = "../public/blank.html";
							}
						}
						else if (action.Equals("loaddocument"))
						{


							// A participant id of 0 is used when the user is not a participant. A
							// second lookup with the last argument true decides isProjectLeader
							// further down.
							ParticipantDTO currentParticipantDTO = _bsMgr.GetParticipant(_loginContext, reviewId, _loginContext.SubjectId, false);
							int participantId = currentParticipantDTO == null ? 0 : currentParticipantDTO.ObjectId;

							if (paraId == null)
								paraId = "";

							ConfigDTO configDTO = _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "AllowPdfReview");

							bool isCorrectChromeOlc = false;
							bool useOlc = false;
							// useOlc starts true only when CompareVersionStrings rates the
							// configured compatibility value at or above "4.1.0" and the subject's
							// "AllowPdfReview" setting has StringParam1 equal to "olcplugin". The
							// document checks below can only clear it.
							string oleOcx = _appMgr.GetWebConfig("Tara.PDF.PluginCompatibility");
							if (Utils.CompareVersionStrings(oleOcx, "4.1.0") >= 0)
								isCorrectChromeOlc = true;
							ConfigDTO pdfReview = GetDefaultPdfReview();
							if (isCorrectChromeOlc)
							{
								if (pdfReview != null && pdfReview.StringParam1 != null)
								{
									if (pdfReview.StringParam1 == "olcplugin")
									{
										useOlc = true;
									}
								}
							}

							ParticipantDTO asProjectLeaderParticipantDTO = _bsMgr.GetParticipant(_loginContext, reviewId, _loginContext.SubjectId, true);
							bool isProjectLeader = asProjectLeaderParticipantDTO != null ? true : false;

							//check if this docId is not null if so then let it go
							//if it is null go get one from the Documents object next to new participant
							if ((docId == null || (docId != null && docId.Trim()=="")))
							{
							    // Without a document id the review's documents are listed. With
							    // zero or one document, the first entry with a positive DocumentId
							    // is used and a non-PDF format clears useOlc; with two or more, no
							    // document is picked and useOlc is cleared.
							    ReviewDocumentDTO[] lstDocDTo = 
							        _bsMgr.ListReviewDocuments(_loginContext, reviewId, false, false); 

							    if ((lstDocDTo.Length <= 1))
							    {
                                   foreach(ReviewDocumentDTO revDocDTO in lstDocDTo){
                                      if(revDocDTO != null && revDocDTO.DocumentId > 0){
                                        docId = revDocDTO.DocumentId.ToString();
                                        if (revDocDTO.DocumentDTO.FormatName != "PDF")
                                        {
                                            useOlc = false;
                                        }
                                        break;
                                      }
                                   }
                                }
                                else
                                {
                                    useOlc = false;
                                }
							}
                            else if ((docId != null && docId.Trim() != ""))
							{
							    // With an explicit id, a non-PDF document clears useOlc; a null
							    // result from GetDocument leaves useOlc as it was.
							    DocumentDTO documentDTO = _bsMgr.GetDocument(_loginContext, Utils.ParseOptionalInt(docId, 0), reviewId);
							    if (documentDTO != null && documentDTO.FormatName != "PDF")
							    {
							        useOlc = false;
							    }
							}

                            // This absolute URL always carries olcplugin=true, whatever useOlc
                            // decided, and carries no paragraph id.
                            _mainNavigateLocation = _appMgr.ServerConfig.GetConfig("RootUrl") + "/Review/LoadDocument.aspx?reviewid=" + reviewId +
                                                "&documentid=" + docId +
                                                "&participantid=" + participantId +
                                                "&olcplugin=true"; 

							// Four cases follow: with or without a paragraph id, times with or
							// without the plugin. With the plugin, project leaders get
							// LoadAttachment.aspx and other users get LoadDocument.aspx with
							// olcplugin=false.
							if (paraId.Trim() != "")
							{
								_navigateParaId = paraId;

								if (useOlc)
								{
									if (isProjectLeader)
									{
                                        _mainLocation = _appMgr.ServerConfig.GetConfig("RootUrl") + "/Review/LoadAttachment.aspx?vid=" +
								            "&documentid=" + docId +
								            "&reviewid=" + reviewId;
									}
									else
									{
										_mainLocation = "../Review/LoadDocument.aspx?reviewid=" + reviewId + 
											"&documentid=" + docId + 
											"&paragraphid=" + paraId + 
											"&participantid=" + participantId +
											"&olcplugin=false";
									}
									
								}
								else
								{
									// Both parts are added only when commentId is non-empty;
									// commentid=7 and showcomments=1 give
									// "&commentid=7&showcomments=1".
									string commentPart = string.Empty;
									if ( !string.IsNullOrEmpty( commentId ) )
									{
										commentPart = commentPart + "&commentid=" + commentId;
									}
									if ( !string.IsNullOrEmpty( commentId ) )
									{
										commentPart = commentPart + "&showcomments=" + showComments;
									}
									_mainLocation = "../Review/LoadDocument.aspx?reviewid=" + reviewId + "&documentid=" + docId + 
										"&paragraphid=" + paraId + "&participantid=" + participantId +	commentPart;
								}
							}
							else
							{
								_navigateParaId = "";

								if (useOlc)
								{
									if (isProjectLeader)
									{
                                        _mainLocation = _appMgr.ServerConfig.GetConfig("RootUrl") + "/Review/LoadAttachment.aspx?vid=" +
								            "&documentid=" + docId +
								            "&reviewid=" + reviewId;
									}
									else
									{
										_mainLocation = "../Review/LoadDocument.aspx?reviewid=" + reviewId +
											"&documentid=" + docId +
											"&participantid=" + participantId +
											"&olcplugin=false";
									}
								}
								else
									_mainLocation = "../Review/LoadDocument.aspx?reviewid=" + reviewId + "&documentid=" + docId + "&participantid=" + participantId;
							}
							// with client switch to classic, we need to pass mode and vid along with switch
							string switchToClassic = Request["switchToClassic"] ?? "";
							// switchToClassic is appended to both URLs, vid only together with it,
							// and mode on its own; these three values are URL-encoded while the
							// ids above are appended as given.
							string currentPageVid = Request["vid"] ?? "";
							if (!String.IsNullOrEmpty(switchToClassic))
							{
                                _mainLocation = _mainLocation + "&switchToClassic=" + Server.UrlEncode(switchToClassic);
                                _mainNavigateLocation = _mainNavigateLocation + "&switchToClassic=" + Server.UrlEncode(switchToClassic);
								if (!String.IsNullOrWhiteSpace(currentPageVid))
								{
                                    _mainLocation = _mainLocation + "&vid=" + Server.UrlEncode(currentPageVid);
                                    _mainNavigateLocation = _mainNavigateLocation + "&vid=" + Server.UrlEncode(currentPageVid);
								}
							}
							string modeClassic = Request["mode"];
							if (!String.IsNullOrWhiteSpace(modeClassic))
							{
                                _mainLocation = _mainLocation + "&mode=" + Server.UrlEncode(modeClassic);
                                _mainNavigateLocation = _mainNavigateLocation + "&mode=" + Server.UrlEncode(modeClassic);
							}
							
							// A null menu location leaves the menu frame as it is while the
							// document loads.
							_menuLocation = null;
							
							// Only the exact value "true" makes comments read-only; the flag is
							// kept per review as "CommentReadOnly_<reviewId>".
							if (Request["readonly"] == "true")
							{
								Session["CommentReadOnly_" + reviewId] = "true";
							}
							else
							{
								Session["CommentReadOnly_" + reviewId] = "false";
							}
						}
						else if (action.Equals("loaddocumentandquit"))
						{
							// Same participant lookup as "loaddocument", but without the plugin
							// and document-format logic; exitmode defaults to "quit".
							ParticipantDTO currentParticipantDTO = _bsMgr.GetParticipant(_loginContext, reviewId, _loginContext.SubjectId, false);
							int participantId = currentParticipantDTO == null ? 0 : currentParticipantDTO.ObjectId;

							string exitMode = Utils.ParseOptionalString(Request["exitmode"], "quit");
							string mode = Utils.ParseOptionalString(Request["mode"], "");
							string switchToClassic = Utils.ParseOptionalString(Request["switchToClassic"], "");

							if (paraId == null)
								paraId = "";

							if (Request["readonly"] == "true")
							{
								Session["CommentReadOnly_" + reviewId] = "true";
							}
							else
							{
								Session["CommentReadOnly_" + reviewId] = "false";
							}

							// A paragraph id wins over reference mode. The reference-mode URL
							// carries mode and the paragraph id but no exitmode, and the plain
							// case carries exitmode but no paragraph id.
							if (paraId.Trim() != "")
							{
								_navigateParaId = paraId;
								_mainLocation = "../Review/LoadDocument.aspx?reviewid=" + reviewId + "&documentid=" + docId + 
									"&paragraphid=" + paraId + "&participantid=" + participantId + 
									"&exitmode=" + exitMode; 
							}
							else if (mode.Equals("reference"))
							{
								_navigateParaId = paraId;

                                _mainLocation = "../Review/LoadDocument.aspx?mode=" + Server.UrlEncode(mode) + "&reviewid=" + reviewId + "&documentid=" + docId +
									"&paragraphid=" + paraId + "&participantid=" + participantId;
							}
							else
							{
								_navigateParaId = "";
								_mainLocation = "../Review/LoadDocument.aspx?reviewid=" + reviewId + "&documentid=" + docId + 
									"&participantid=" + participantId + 
									"&exitmode=" + exitMode;
							}
							
							if (!string.IsNullOrEmpty(switchToClassic))
							{
								_mainLocation = _mainLocation + "&switchToClassic=" + Server.UrlEncode(switchToClassic);
							}

							// In this mode the website link gets no target, the logout button is
							// hidden and the menu frame is left unchanged.
							lnk_website.Target = "";
							Logout.Visible = false;
							_menuLocation = null;
						}
						else if (action.Equals("reviewerreconcilereport"))
						{
							// Online, the review manager fills the main frame and the report goes
							// to _printablePopupLocation; offline, the report itself takes the
							// main frame.
							if (!_bsMgr.IsInOfflineMode())
							{
								_mainLocation = "ManageReview.aspx?reviewid=" + reviewId;
								_printablePopupLocation = "../Reports/ReviewerReconcileReport.aspx?reviewid=" + reviewId;
							}
							else
							{
								_mainLocation = "../Reports/ReviewerReconcileReport.aspx?reviewid=" + reviewId;
							}
						}
					}
					else if (action.Equals("newreview"))
					{
						string querystring = string.Empty;

						// When a template is allowed for an existing review and ReviewId is
						// present, the page goes straight to NewReview with those two parameters
						// and returns, skipping the external-source check below.
						if (Request["templateAllowedForExistingReview"] == "true" && Request["ReviewId"] != null)
						{
							querystring = "?reviewid=" + Request["ReviewId"].ToString() + "&templateAllowedForExistingReview=true";
							_mainLocation = "NewReview.aspx" + querystring;
							return;
						}

						string strExtSource = Request["extsource"];

						// The request's extsource must equal the user's external source; otherwise
						// the method returns with the main frame still at StartPage.aspx.
						if (_loginContext.SubjectExtSourceDTO.ExtSource != strExtSource)
						{
							return;
						}

						// retrieve all the extrefX arguments if exist
						System.Collections.Specialized.NameValueCollection nvc = Request.QueryString;
						System.Collections.ArrayList listExtref = new System.Collections.ArrayList();
						// Every query key starting with "extref" is collected in key order, so
						// ?extref1=a&extref2=b gives ["a", "b"]; with none found the method
						// returns without changing the main frame.
						foreach(string key in nvc.Keys)
						{
							if (key.StartsWith("extref"))
							{
								listExtref.Add(nvc[key]);
							}
						}

						if (listExtref.Count == 0)
						{
							return;
						}

						// The collected references go to the session, and querystring is still
						// empty here, so the main frame opens plain NewReview.aspx.
						Session["_newreviewextref"] = listExtref;
						_mainLocation = "NewReview.aspx" + querystring;
					}
					else if (action.Equals("none"))
					{
						// "none" keeps the main frame unless resetostart is true, and keeps the
						// menu unless reloadmenu is true. A reloaded menu also appends the alert
						// history saved in the session to the marquee, with five spaces between
						// entries.
						_mainLocation = null;
						if (Utils.ParseOptionalBool(Request["resetostart"], false))
						{
							_mainLocation = DEFAULT_MAIN_LOCATION;
						}
						if (Utils.ParseOptionalBool(Request["workgroupchangewarning"], false))
						{
							_workgroupChanged = _loginContext.WorkgroupDTO.WorkgroupName;
						}
						if (!Utils.ParseOptionalBool(Request["reloadmenu"], false))
						{
							_menuLocation = null;
                            
						}

                        if (Utils.ParseOptionalBool(Request["reloadmenu"], false))
                        {
                            
                            IList lsMessage = (IList)Page.Session["MsgHistoryArray"];
                            if (lsMessage != null)
                            {
                                foreach (SettingsDTO alert in lsMessage)
                                {
                                    marqueeAlert.InnerHtml = marqueeAlert.InnerHtml + alert.TextParam1.ToString() + "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
                                }
                            }
                         }
					}
					// Keep the admin pages inside the frames instead of replacing the top-level window.
					else if ((action.Equals("adminmenu")) || (action.Equals("adminmenureloadworkgroup")))
					{
						// Admin actions load workgroup management and the admin menu, swap the
						// selected tab style from review to admin, and make the user-settings link
						// open the self-edit page in a new window.
						_mainLocation = "../admin/WorkgroupManagement.aspx";
						_menuLocation = "LeftMenu.aspx?action=adminmenu";
						reviewTab.Attributes.Remove("class");
						reviewTab.Attributes["class"] = "tab";
						adminTab.Attributes.Remove("class");
						adminTab.Attributes["class"] = "selectedTab";
                        lnk_UserSetting.Attributes.Remove("onclick");
                        lnk_UserSetting.Attributes.Add("onclick", "window.open('../admin/EditUser.aspx?mode=self&caller=OpenWindow',null,'resizable=yes,width=910,height=600,left=80,top=40,scrollbars=yes');");
					}
					// else stay on same
					else if (action != null && (StringUtils.EqualsForInvariantCulture(action, "endreview", true, true, false) ||
					                     StringUtils.EqualsForInvariantCulture(action, "managereview", true, true, false)))
					{
						// These two actions, matched through EqualsForInvariantCulture, leave both
						// frames unchanged and return, skipping the admin access check.
						_mainLocation = null;
						_menuLocation = null;
						return;
					}
				}

				// Top-level window needs to go back to compose, not review!
				// Block any users who is not sysadmin or workgroup admin but has ability to access Review
				if (!_bsMgr.IsInOfflineMode())
				{
					// Online only: "adminmenu" from a user who is neither sysadmin nor workgroup
					// admin registers a startup script that sends the top window to the compose
					// default page, or to the Main default page when the review license check
					// passes. "adminmenureloadworkgroup" rebuilds the drop-down and never
					// redirects.
					bool redirect = false;
					string strRedirectCommand = "<script type='text/javascript'>top.location.href = '../ComposeWeb/Default.aspx';</script>";
					if (!Utils.StringIsEmpty(action) && action.Equals("adminmenu"))
					{
						if (!_bsMgr.IsSysAdmin(_loginContext) && !_bsMgr.IsWorkgroupAdmin(_loginContext))
						{
							redirect = true;
							if (_bsMgr.IsSelleTraLicensedForCurrentUser(_loginContext))
							{
								strRedirectCommand = "<script type='text/javascript'>top.location.href = '../Main/Default.aspx';</script>";
							}
						}
						else
						{
							redirect = false;
						}
					}
					if (!Utils.StringIsEmpty(action) && action.Equals("adminmenureloadworkgroup"))
					{
						ReloadDefaultWorkgroupDropDownList();
                        redirect = false;
                    }
						
					if (redirect == true)
						ClientScript.RegisterStartupScript(GetType(), "redirect", strRedirectCommand);
				}
			}
			catch(Exception ex)
			{
				// HandleError either sets an error URL for the main frame or rethrows, so a
				// rethrown exception skips the line below.
				HandleError(ex);
			}
			// Runs after a completed or handled load. On postbacks it disables again the items of
			// non-member workgroups, using the ids kept in ViewState.
			WebUtils.EnableOrDisableItemsByValues(cbo_Workgroups, EnabledWorkgroupIDs);
		}

		protected override void OnInit(EventArgs e)
		{
			// Wires the PreRender and SelectedIndexChanged handlers before the base initialization
			// runs.
			InitializeComponent();
			base.OnInit(e);
		}
	
		private void InitializeComponent()
		{
			this.PreRender += new System.EventHandler(this.TopBanner_PreRender);
            this.cbo_Workgroups.SelectedIndexChanged += new System.EventHandler(this.cbo_Workgroups_SelectedIndexChanged);
		}

		/// <summary>
		/// A positive selected id switches the session's workgroup and sets the session flag that
		/// suppresses alerts on the next load. int.Parse throws on a non-numeric value, and only
		/// TaraUserException is caught, with its message kept in _formLoadMessage.
		/// </summary>
		private void cbo_Workgroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				if (int.Parse(cbo_Workgroups.SelectedValue) > 0)
				{
					_bsMgr.ChangeWorkgroup(_loginContext, int.Parse(cbo_Workgroups.SelectedValue));
                    this.Page.Session["ChangedWorkGroup"] = true;
                }
			}
			catch (TaraUserException ex)
			{
				_formLoadMessage = Utils.QuoteForJavascript(ex.UserMessage);
			}

			// Redirects to the page path without its query string after either outcome, so the
			// next load runs with no action parameter.
			Response.Redirect(Request.Url.AbsolutePath);
		}

		private ConfigDTO GetDefaultPdfReview()
		{
			// Reads the same subject-level "AllowPdfReview" configuration that the "loaddocument"
			// branch also fetches directly.
			return _bsMgr.GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "AllowPdfReview");
		}

        protected void Logout_Click(object sender, EventArgs e) 
        {
            // Ends the login session and then redirects; the redirect comes second so that it runs
            // after the session is logged out.
            UserLoginSession.Logout(SessionBase, true, true);
            UserLoginSession.RedirectAfterLogout(ContextBase);
        }


		/// <summary>
		/// Construct Workgroups drop down list
		///		If user belongs to one workgroup only, display workgroup label instead of drop down box.
		///		Task groups are listed after the workgroups.
		/// </summary>
		private void ReloadDefaultWorkgroupDropDownList()
		{
			// With fewer than two workgroups a plain label shows the current workgroup name, the
			// drop-down is hidden and EnabledWorkgroupIDs is left unchanged.
			WorkgroupDTO[] workgroupDTOs = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, null, true);

            if (workgroupDTOs.Length < 2)
            {
                lit_Workgroup.Text = _loginContext.WorkgroupDTO.WorkgroupName;
                lit_Workgroup.Visible = true;
                cbo_Workgroups.Visible = false;
            }
            else
            {
				// When task groups are enabled, the list is rebuilt with workgroups first and task
				// groups after, each keeping its original order; [W1, T1, W2] becomes [W1, W2,
				// T1]. Insert at the running index works as an append.
				if (_appMgr.TaskGroupsForReviewEnabled(_loginContext))
				{
					// We have to re-order the drop down box to have task group listed at the end of the workgroups!
					WorkgroupDTO[] sortedWorkgroupDTO;
					{
						System.Collections.ArrayList mySortedWorkgroupList = new System.Collections.ArrayList();

						int index = 0;
						foreach (WorkgroupDTO myWorkgroupDTO in workgroupDTOs)
						{
							if (!myWorkgroupDTO.IsTaskgroup)
							{
								mySortedWorkgroupList.Insert(index, myWorkgroupDTO);
								index++;
							}
						}
						foreach (WorkgroupDTO myWorkgroupDTO in workgroupDTOs)
						{
							if (myWorkgroupDTO.IsTaskgroup)
							{
								mySortedWorkgroupList.Insert(index, myWorkgroupDTO);
								index++;
							}
						}

						sortedWorkgroupDTO = (WorkgroupDTO[]) mySortedWorkgroupList.ToArray(typeof (WorkgroupDTO));
					}

					// Construct tree data source to display drop down list
					WrapperDataSource wordkgroupWrapperDataSource = MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof (WorkgroupDTOWrapper));
					wordkgroupWrapperDataSource.Sort("WorkgroupName", false);

					WrapperDataSource userWorkgroupWrapperDataSource = MakeWrapperDataSource(sortedWorkgroupDTO, typeof (WorkgroupDTOWrapper));
					WorkgroupDTOWrapper[] _dataSourceArray = WebUtils.GenerateTreeDataSource(userWorkgroupWrapperDataSource.Cast<WorkgroupDTOWrapper>(),
					                                                                         wordkgroupWrapperDataSource.Cast<WorkgroupDTOWrapper>(),
					                                                                         WorkgroupDTOWrapper.GetIDFunc,
					                                                                         WorkgroupDTOWrapper.GetTextFunc,
					                                                                         WorkgroupDTOWrapper.GetParentIDFunc,
					                                                                         WorkgroupDTOWrapper.GetSortOrder,
					                                                                         WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
					                                                                         false,
					                                                                         true,
					                                                                         WorkgroupDTOWrapper.SortComparer);
					cbo_Workgroups.DataSource = _dataSourceArray;

					// Only the user's own workgroups are saved as enabled, so other entries in the
					// tree can be disabled after binding.
					EnabledWorkgroupIDs = sortedWorkgroupDTO.Select(w => w.ObjectId.ToString()).ToArray();
				}
				else
				{
					WrapperDataSource wordkgroupWrapperDataSource = MakeWrapperDataSource(_bsMgr.ListAllWorkgroups(_loginContext), typeof (WorkgroupDTOWrapper));
					WrapperDataSource userWorkgroupWrapperDataSource = MakeWrapperDataSource(workgroupDTOs, typeof (WorkgroupDTOWrapper));
					WorkgroupDTOWrapper[] _dataSourceArray = WebUtils.GenerateTreeDataSource(userWorkgroupWrapperDataSource.Cast<WorkgroupDTOWrapper>(),
						wordkgroupWrapperDataSource.Cast<WorkgroupDTOWrapper>(),
						WorkgroupDTOWrapper.GetIDFunc,
						WorkgroupDTOWrapper.GetTextFunc,
						WorkgroupDTOWrapper.GetParentIDFunc,
						WorkgroupDTOWrapper.GetSortOrder,
						WorkgroupDTOWrapper.SetTreeDisplayTextFunc_DropDownList,
						false,
						true,
						WorkgroupDTOWrapper.SortComparer);
					cbo_Workgroups.DataSource = _dataSourceArray;

					EnabledWorkgroupIDs = workgroupDTOs.Select(w => w.ObjectId.ToString()).ToArray();
				}

				// The binding order matters: data-bind first, then disable non-member items, then
				// select the active workgroup, because DataBind rebuilds the items.
				cbo_Workgroups.DataTextField = "WorkgroupTreeDisplayText";
                cbo_Workgroups.DataValueField = "ObjectId";
                cbo_Workgroups.DataBind();

				// disable the workgroups that we are not a member of!
				WebUtils.EnableOrDisableItemsByValues(cbo_Workgroups, EnabledWorkgroupIDs);

                // show only the active workgroup
                cbo_Workgroups.SelectedValue = _loginContext.WorkgroupId.ToString();
				lit_Workgroup.Visible = false;
                cbo_Workgroups.Visible = true;
            }

			// The header text depends on whether the current workgroup is a task group.
			string headerName = _loginContext.WorkgroupDTO.IsTaskgroup ? Resources.SwitchTaskgroupWorkgroup.CustomResource5 : Resources.SwitchTaskgroupWorkgroup.CustomResource6;
			lbl_TaskWorkGroup.Text = headerName;
		}

		/// <summary>
		/// Runs only on first requests; postbacks return at once and keep the drop-down from
		/// ViewState, with PageLoadEvent disabling the items again.
		/// </summary>
		protected void TopBanner_PreRender(object sender, System.EventArgs e)
		{
			try
			{
				if (IsPostBack)
					return;

				ReloadDefaultWorkgroupDropDownList();

                _appMgr.ShowHelpLink(HelpButton, false, "review", _loginContext);
                // The admin help link replaces the review help link for "adminmenu", and the
                // hidden field stores whichever URL ended up on the button.
                if (Request["action"] == "adminmenu") { _appMgr.ShowHelpLink(HelpButton, false, "admin"); }
                txtHelpLink.Value = HelpButton.NavigateUrl;

				if (!_appMgr.IsSubscriptionMode)
				{
					lnk_website.HRef = "";
					lnk_website.Title = "";
				}

				// Offline mode hides the logged-in line, the top menu and the website link, and
				// shows the offline banner that PageLoadEvent hid.
				if (_bsMgr.IsInOfflineMode())
				{
					loggedinas.Visible = false;
					topmenu.Visible = false; 
					lnk_website.HRef = "";
                    offlinebanner.Visible = true;
				}

				Logout.Attributes["onclick"] = "return confirmLogout();";

				// Display admin tab (workgroup admin or sysadmin)
				if (!_bsMgr.IsInOfflineMode() && 
					(_bsMgr.HasRequiredPermission(_loginContext, "Workgroup", _loginContext.WorkgroupRole, "WORKGROUPADMIN") ||
					 _bsMgr.IsSysAdmin(_loginContext)))
				{
					// The admin tab needs online mode and either the WORKGROUPADMIN permission on
					// the current workgroup role or sysadmin rights.
					adminTab.Visible = true;
					adminTabSeparator.Visible = true;
				}
				else
				{
					adminTab.Visible = false;
					adminTabSeparator.Visible = false;
				}
			}
			catch (Exception exp)
			{
				HandleError(exp);
			}
		}

		private void HandleError(Exception ex)
		{
			// A non-null error info redirects the main frame to its error URL; a null result wraps
			// the exception in a new one and throws it, so the error escapes the page handler.
			Code.Logging.ErrorInfo errorInfo = _appMgr.Logging.HandleException(ex, Context);
			if (errorInfo != null)
			{
				_mainLocation = _appMgr.Logging.GetErrorRedirectUrl(errorInfo);
			}
			else
			{
				throw new Exception(Resources.TopBanner.ExMsg1, ex);
			}
		}

		protected void cbo_Workgroups_DataBound(object sender, EventArgs e)
		{
			// When task groups are not enabled for review, each item with a positive id is looked
			// up through GetWorkgroup, one call per item, and task groups are disabled. int.Parse
			// throws on a non-numeric item value.
			if (cbo_Workgroups.Items.Count > 0)
			{
				// if not in Task group for review mode, then disable all task groups in list box!
				if (!_appMgr.TaskGroupsForReviewEnabled(_loginContext))
				{
					int index = 0;
					foreach (ListItem myListItem in cbo_Workgroups.Items)
					{
						int id = int.Parse(myListItem.Value);
						if (id > 0)
						{
							WorkgroupDTO myWorkgroupDTO = _bsMgr.GetWorkgroup(_loginContext, id);
							if (myWorkgroupDTO != null && myWorkgroupDTO.IsTaskgroup)
							{
								// Disable
								cbo_Workgroups.Items[index].Enabled = false;
							}

							index++;
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Offline, the review tab is shown and the author tab hidden. Online, each tab follows the
		/// user's license check for that product.
		/// </summary>
		private void DisplayProductTab()
		{
			// Offline mode only display compose tab 
			if (_bsMgr.IsInOfflineMode()) 
			{
				reviewTab.Visible = true;
				authorTab.Visible  = false;
				return;
			}
			// check licenses to see if we display product tabs
			reviewTab.Visible = _bsMgr.IsSelleTraLicensedForCurrentUser(_loginContext);
			authorTab.Visible = _bsMgr.IsPleaseComposeLicensedForCurrentUser(_loginContext);

		}
		
	}
}
