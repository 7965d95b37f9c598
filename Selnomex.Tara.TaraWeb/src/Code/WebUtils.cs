/*
 * Static helpers for the web pages. They cover minute rounding of dates, collapsing DataGrid
 * footers into one message cell, permission checks routed through the business-services interface,
 * rich-text and request-string checks, browser detection for download headers, system-connector
 * drop-downs, workgroup-role change warnings, XHTML and diff checks, breadcrumbs and tree-shaped
 * drop-down data. The methods keep no mutable static state; they take the business-services
 * manager and login context as arguments. The connector path runs RenderSysconList, then
 * GetSysconList, then SortSysconList, then PopulateSysconDropDown. GenerateTreeDataSource builds
 * TreeDropDownItem nodes under a dummy root with AddTreeItem, walks them depth-first, and sets
 * each item's display text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Cultures;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.ReviewFlows;
using static Selnomex.Tara.BSInterface.SystemConnector;
using static Selnomex.Tara.BSInterface.SystemSettings;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.TaraWeb.Code;
using System.Configuration;
using Selnomex.Tara.Shared.XmlDiff;
using static Selnomex.Tara.BSInterface.Workgroups;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels.Tcp;

namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// Has only static members and nested types; the private constructor below stops instances from
    /// being created.
    /// </summary>
    public class WebUtils
    {


        public const string SESS_NEWREVIEW_EXTREF = "_newreviewextref";

        public const string REVIEW_EXITMODE_QUIT = "quit";
        public const string STATUS_ALL = "ALL";
        public const string STATUS_ALL_MANAGED = "ALLM";
        public const string STATUS_REVIEW_CLOSED = "REVIEWCLOSED";
        public const string STATUS_NOT_CLOSED = "NOTCLOSED";

        private WebUtils()
        {
        }

        /// <summary>
        /// .net's finest rounding routines may take a look like this.
        /// rounding time to any iterval in minutes.
        /// </summary>
        public static DateTime RoundDateToMinuteInterval(DateTime time, int minuteInterval, RoundingDirection direction)
        {
            // An interval of zero would divide by zero in the decimal division below, so the time
            // is returned untouched.
            if (minuteInterval == 0) return time;

            var mini = (decimal)minuteInterval;
            var mint = (decimal)time.Minute;

            // A time whose minute is 0 is returned unchanged whatever the interval, so its seconds
            // and milliseconds are kept; every other time loses them below.
            if (mint == .00m) return time;

            // Holds the number of minutes to add back to the start of the hour. It stays 0 for a
            // direction value outside the three cases, which yields the start of the hour.
            var offset = 0;
            switch (direction)
            {
                case RoundingDirection.Round:
                    // decimal.Round without a MidpointRounding argument rounds halves to even.
                    // With interval 30, minute 45 gives 1.5, which rounds to 2, so the offset is
                    // 60. With interval 15, minute 22 gives 1.47, which rounds to 1, so the offset
                    // is 15.
                    offset = (int)(decimal.Round((mint / mini), 0) * mini);
                    break;
                case RoundingDirection.RoundDown:
                    // Truncate floors the quotient for positive minutes: 14:37 with interval 15
                    // gives 2.47, then 2, then an offset of 30, so the result is 14:30.
                    offset = (int)(decimal.Truncate(mint / mini) * mini);
                    break;
                case RoundingDirection.RoundUp:
                    // Ceiling can reach 60 minutes: 14:50 with interval 15 gives 3.33, then 4,
                    // then an offset of 60. Added to the start of the hour, that gives 15:00, so
                    // the result may carry into the next hour or day.
                    offset = (int)(decimal.Ceiling(mint / mini) * mini);
                    break;
            }

            // These three steps strip the minutes, seconds and milliseconds to reach the start of
            // the hour. The offset is added afterwards, so any value of 60 or more carries
            // forward.
            time = time.AddMinutes(time.Minute * (-1)); // reset min
            time = time.AddSeconds(time.Second * (-1)); // reset sec
            time = time.AddMilliseconds(time.Millisecond * (-1)); // reset ms

            return time.AddMinutes(offset); // round min
        }

        /// <summary>
        /// Counts whole minutes since DateTime.MinValue, adds a full interval (up), nothing (down)
        /// or half an interval (any other value, so nearest), then floors to a multiple of the
        /// interval. Seconds are always dropped. "up" moves a time that is already on a boundary a
        /// full step: 10:15 with 15 goes to 10:30.
        /// </summary>
        public static DateTime RoundDateTime(DateTime dt, int minutes, eRoundingDirection direction)
        {
            TimeSpan start;
            switch (direction)
            {
                case eRoundingDirection.up:
                    start = dt.Subtract(DateTime.MinValue).Add(new TimeSpan(0, minutes, 0));
                    break;
                case eRoundingDirection.down:
                    start = dt.Subtract(DateTime.MinValue);
                    break;
                default:
                    start = dt.Subtract(DateTime.MinValue).Add(new TimeSpan(0, minutes / 2, 0));
                    break;
            }
            DateTime result = DateTime.MinValue;
            // The integer cast floors the quotient. For nearest with 15, 10:07 plus 7 (15/2 in
            // integer maths) is 10:14, which floors to 10:00, while 10:08 becomes 10:15. The step
            // is rebuilt from MinValue.
            return result.Add(new TimeSpan(0, (int)(start.TotalMinutes / minutes) * minutes, 0));
        }

        /// <summary>
        /// Shows a footer only when the grid has no items, and turns that footer into one centred
        /// cell with the error CSS class that spans every column. The warning text goes into that
        /// cell.
        /// </summary>
        public static void ProcessFooter(DataGrid grd, string warning)
        {
            // A grid that was never bound has no child controls, so Controls[0] below would not
            // exist. Binding an empty array makes the grid build its table, including the footer
            // row.
            if (grd.Controls.Count == 0)
            {
                grd.DataSource = new object[0];
                grd.DataBind();
            }
            var showFooter = (grd.Items.Count == 0);
            grd.ShowFooter = showFooter;
            if (showFooter)
            {
                // need to find footer row wrap all columns
                var tb = (Table)grd.Controls[0];
                foreach (DataGridItem gridItem in tb.Rows)
                {
                    if (gridItem.ItemType == ListItemType.Footer)
                    {
                        var cellCount = gridItem.Cells.Count;
                        // Cells are removed from the end down to index 1, so the indices still to
                        // be visited stay valid. Cell 0 then spans the original cell count.
                        for (var i = cellCount - 1; i > 0; i--)
                        {
                            gridItem.Cells.RemoveAt(i);
                        }
                        gridItem.Cells[0].ColumnSpan = cellCount;
                        gridItem.Cells[0].HorizontalAlign = HorizontalAlign.Center;
                        gridItem.Cells[0].CssClass = "errorlabelgrid";
                        // A null warning keeps whatever text the footer cell already holds; only
                        // the layout and style change.
                        if (warning != null)
                        {
                            gridItem.Cells[0].Text = warning;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the user is allowed to add a new user 
        /// Admin rights or permission set
        /// 1)  if sysadmin, return true
        /// 2)  check configurations.
        /// </summary>
        public static bool IsAllowAddUser(LoginContext _loginContext, BSInterface.BSInterface _bsMgr)
        {
            if (_bsMgr.IsSysAdmin(_loginContext))
            {
                return true;
            }
            // The permission is looked up against the root workgroup id under the "AddNewUser"
            // key, not against the user's current workgroup.
            return _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AddNewUser");
        }

        /// <summary>
        /// Same pattern as IsAllowAddUser: system admins pass at once; anyone else needs the
        /// root-workgroup "EditAllUsers" configuration.
        /// </summary>
        public static bool IsAllowEditAllUsers(LoginContext _loginContext, BSInterface.BSInterface _bsMgr)
        {
            if (_bsMgr.IsSysAdmin(_loginContext))
            {
                return true;
            }
            return _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EditAllUsers");
        }

        /// <summary>
        /// Grants editing in three ways: to a system admin, to an owner of the subject's home
        /// workgroup, or to a workgroup admin for whom the root-level "EditAllUsers" configuration
        /// is permitted. The !result guards skip the remaining back-end calls once one test
        /// succeeds.
        /// </summary>
        public static bool CanRoleEditSubject(LoginContext loginContext, BSInterface.BSInterface _bsMgr, SubjectDTO subjectDto)
        {
            var result = false;

            if (_bsMgr.IsSysAdmin(loginContext))
            {
                result = true;
            }
            if (!result && _bsMgr.IsUserOwner(loginContext, subjectDto.HomeWorkgroupId))
            {
                result = true;
            }
            // Both conditions must hold here: the configuration alone is not enough unless
            // IsWorkgroupAdmin also returns true for the login context.
            if (!result && _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EditAllUsers") && _bsMgr.IsWorkgroupAdmin(loginContext))
            {
                result = true;
            }
            return result;
        }

        public static bool CheckForReviewZoneEnable(LoginContext loginContext, BSInterface.BSInterface bsMgr, int reviewId)
        {
            // The first participant whose ReviewZoneRole has any non-whitespace text ends the scan
            // with true. A null list, null entries and null or blank roles all lead to false.
            var participants = bsMgr.ListParticipants(loginContext, reviewId, true);
            if (participants != null)
            {
                foreach (var part in participants)
                {
                    if (part != null && part.ReviewZoneRole != null)
                    {
                        if (part.ReviewZoneRole.Trim() != "")
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike ProcessFooter, this always shows the footer and assumes the grid is already
        /// bound, because Controls[0] must exist. It collapses footer rows and rows of type Item;
        /// AlternatingItem rows keep their cells.
        /// </summary>
        public static void ProcessPermissionFooter(DataGrid grd, string warning)
        {
            grd.ShowFooter = true;
            if (warning != null)
            {
                // need to find footer row wrap all columns
                var tb = (Table)grd.Controls[0];
                foreach (DataGridItem gridItem in tb.Rows)
                {
                    // Each matching row is reduced to one spanning cell holding the warning, so
                    // every listed data row shows the same message.
                    if (gridItem.ItemType == ListItemType.Footer || gridItem.ItemType == ListItemType.Item)
                    {
                        var cellCount = gridItem.Cells.Count;
                        for (var i = cellCount - 1; i > 0; i--)
                        {
                            gridItem.Cells.RemoveAt(i);
                        }
                        gridItem.Cells[0].ColumnSpan = cellCount;
                        gridItem.Cells[0].HorizontalAlign = HorizontalAlign.Center;
                        gridItem.Cells[0].CssClass = "errorlabelgrid";
                        gridItem.Cells[0].Text = warning;
                    }
                }
            }
        }

        public static bool ValidateSpecialCharacter(string richText, bool supportRichText)
        {
            // When supportRichText is false, no tags are checked and the result is false. When it
            // is true, richText must not be null, because ToLower is called on it.
            var result = false;

            if (supportRichText)
            {
                // The checks are plain substring tests on lower-cased text. Any input or select
                // text counts, even inside attribute values. Such text only fails when
                // ValidateNonEditableTypes finds an element that lacks the non-editable marker.
                if ((richText.ToLower(CultureInfo.InvariantCulture).Contains("<input") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</input>") ||
                    richText.ToLower(CultureInfo.InvariantCulture).Contains("<select")) || richText.ToLower(CultureInfo.InvariantCulture).Contains("</select>"))
                {
                    // If every matched input or select carries the marker, the method does not
                    // return here and goes on to the tag list below.
                    if (!ValidateNonEditableTypes(richText))
                    {
                        return true;
                    }
                }

                // Each pair is an opening-tag prefix or a closing tag. Because these are prefixes,
                // a longer tag name starting with the same letters also matches; for example "<tr"
                // also matches "<track". For <label the second test is "<label/>", not a closing
                // tag.
                if ((richText.ToLower(CultureInfo.InvariantCulture).Contains("<head") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</head>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<h1") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</h1>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<h2") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</h2>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<h3") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</h3>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<title") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</title>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<body") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</body>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<form") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</form>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<textarea") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</textarea>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<label") || richText.ToLower(CultureInfo.InvariantCulture).Contains("<label/>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<object") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</object>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<param") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</param>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<embed") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</embed>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<fieldset") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</fieldset>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<legend") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</legend>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<optgroup") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</optgroup>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<button") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</button>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<applet") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</applet>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<table") || richText.ToLower(CultureInfo.InvariantCulture).Contains("<tbody") ||
                     richText.ToLower(CultureInfo.InvariantCulture).Contains("<tr") || richText.ToLower(CultureInfo.InvariantCulture).Contains("<td") ||
                     richText.ToLower(CultureInfo.InvariantCulture).Contains("</table>") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</tbody>") ||
                     richText.ToLower(CultureInfo.InvariantCulture).Contains("</tr>") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</td>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<ol") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</ol>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<ul") || richText.ToLower(CultureInfo.InvariantCulture).Contains("</ul>")) ||
                    (richText.ToLower(CultureInfo.InvariantCulture).Contains("<li")) || richText.ToLower(CultureInfo.InvariantCulture).Contains("</li>"))
                {
                    // Any one hit from the list marks the text as containing a disallowed tag. The
                    // caller treats true as a validation failure.
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when there are no matches, or when every matched element carries
        /// data-tara="taranoneditable". For example, &lt;input type="text"/&gt; has no marker, so
        /// the method returns false and ValidateSpecialCharacter returns true.
        /// </summary>
        private static bool ValidateNonEditableTypes(string richText)
        {
            var result = true;
            // The alternatives match self-closing inputs, inputs with a closing tag, and selects
            // with a closing tag. Without RegexOptions.Singleline, "." does not cross line breaks,
            // so the paired forms only match elements written on one line.
            Regex regEx = new Regex(@"(<input[^>]*\/>)|(<input[^<].*?<\/input>)|(<select[^<].*?<\/select>)");
            MatchCollection matchCollection = regEx.Matches(richText.ToLower(CultureInfo.InvariantCulture));
            foreach (Match match in matchCollection)
            {
                // The attribute test runs on the lower-cased match, so the marker is found
                // whatever the case of the original markup.
                if (!match.Value.Contains("data-tara=\"taranoneditable\""))
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// this is a validation required to evade exceptions in .NET´s request validation
        /// It removes all null-chars from a string.
        /// </summary>
        public static string RemoveNullCharacters(string s)
        {
            if (s == null)
            {
                return null;
            }
            // The IndexOf test avoids building a new string when no NUL is present; otherwise
            // every '\0' is removed.
            if (s.IndexOf('\0') > -1)
            {
                return s.Replace("\0", string.Empty);
            }
            return s;
        }

        public static void ValidateString(string s, string valueName)
        {
            // The cleaned value is only used for the check below; the caller's string is not
            // changed, and valueName is not used in the check.
            s = RemoveNullCharacters(s);

            int _;
            // This throws the same exception type that ASP.NET request validation raises, so
            // callers can handle both in one way.
            if (CrossSiteScriptingValidation.IsDangerousString(s, out _))
                throw new HttpRequestValidationException();
        }

        public static bool TryValidateString(string s, out int matchIndex)
        {
            // Returns the IsDangerousString result directly: true means the text was flagged, and
            // matchIndex comes from that call.
            return CrossSiteScriptingValidation.IsDangerousString(RemoveNullCharacters(s), out matchIndex);
        }

        public static bool TryValidateRegex(string inputText)
        {
            try
            {
                // Compiling the pattern is the whole test. Any exception, such as a syntax error
                // or a null pattern, is reported as false.
                new Regex(inputText);
            }
            catch
            {
                return false;
            }

            return true;
        }

        #region file upload validations
        public static bool FileUploaded(HttpPostedFile file)
        {
            // An empty file input or a zero-byte upload gives false, because ContentLength is 0. A
            // null file throws.
            return file.FileName.Length >= 0 && file.ContentLength > 0;
        }
        #endregion
        #region UI


        #region top review toolbar
        public static void SetWatchStatus(BSInterface.BSInterface bsMgr, LoginContext loginContext, int participantId, int intParam2)
        {
            // If no "Watch" settings record exists for the participant, nothing is created or
            // saved.
            SettingsDTO settings = bsMgr.GetSettings(loginContext, "Participant", participantId, "Watch", false);
            if (settings != null)
            {
                // The save happens only when the value really changes, so repeated calls with the
                // same value cause no write.
                if (settings.IntParam2 != intParam2)
                {
                    settings.IntParam2 = intParam2;
                    bsMgr.SaveSettings(loginContext, settings);
                }
            }
        }

        #endregion

        public static void StartReview(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            ReviewDTO reviewDto = bsMgr.GetReview(loginContext, reviewId);
            IReviewFlow flow = bsMgr.GetReviewFlow(reviewDto.ReviewFlow);
            // For a multiphase flow the status goes onto the first child review that ListReviews
            // returns, not onto the parent. At least one child must exist, or indexing [0] throws.
            if (flow.IsMultiphase)
            {
                reviewDto = ListChildReviews(bsMgr, loginContext, reviewId)[0];
            }
            reviewDto.Status = "S";
            bsMgr.SaveReview(loginContext, reviewDto);
        }

        public static ReviewDTO[] ListChildReviews(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            ListReviewDTO listReviewParams = new ListReviewDTO();
            listReviewParams.ParentReviewId = reviewId;
            return bsMgr.ListReviews(loginContext, listReviewParams);
        }

        /// <summary>
        /// Like the overload above, but it can include deleted children and asks for document
        /// format names in the returned DTOs.
        /// </summary>
        public static ReviewDTO[] ListChildReviews(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId, bool includeDeleted)
        {
            ListReviewDTO listReviewParams = new ListReviewDTO();
            listReviewParams.ParentReviewId = reviewId;
            listReviewParams.IncludeDeletedReviews = includeDeleted;
            listReviewParams.IncludeDocumentFormatName = true;
            return bsMgr.ListReviews(loginContext, listReviewParams);
        }

        #region javascript expand and collapse panels

        /// <summary>
        /// The current server-side Visible value decides the direction, so each call flips the
        /// panel and its icon once.
        /// </summary>
        public static void InvertRollup(Image img, Control objToHide)
        {
            if (objToHide.Visible)
            {
                //RollUP
                RollControl(img, objToHide, false);
            }
            else
            {
                //RollDown
                RollControl(img, objToHide, true);
            }
        }

        /// <summary>
        /// Setting Visible to false means the control is not rendered at all. down=true shows it
        /// with rollup.png; down=false hides it with rolldown.png.
        /// </summary>
        public static void RollControl(Image img, Control objToHide, bool down)
        {
            if (down)
            {
                img.ImageUrl = "../Images/rollup.png";
            }
            else
            {
                img.ImageUrl = "../Images/rolldown.png";
            }
            objToHide.Visible = down;
        }
        #endregion javascript expand and collapse panels

        #region offlineclient
        public static void ReturnToOfflineClient(AppManager appManager, HttpContext Context)
        {
            // The session is logged out before the redirect. Redirect with endResponse true ends
            // the request, so no code after it runs.
            var sessionWrapper = new HttpSessionStateWrapper(Context.Session);
            UserLoginSession.Get(sessionWrapper).Logout(sessionWrapper, true, true);
            var callbackURL = appManager.ServerConfig.GetConfig("Tara.OfflineClient.CallbackURL");
            // The configured callback URL is appended to the exit page's query string without
            // URL-encoding.
            Context.Response.Redirect("../Public/ExitToOfflineClient.aspx?callbackurl=" + callbackURL, true);
        }

        /// <summary>
        /// Uses .NET Remoting over TCP. It registers a client channel, gets a proxy for
        /// OfflineClientAction at callbackURL, and calls BrowserFinished on it.
        /// </summary>
        public static void SignalOfflineFramework(string callbackURL, bool closeBrowser)
        {
            TcpClientChannel channel = new TcpClientChannel();
            ChannelServices.RegisterChannel(channel, false);
            try
            {
                OfflineClientAction oc = (OfflineClientAction)Activator.GetObject(typeof(OfflineClientAction), callbackURL);
                oc.BrowserFinished(closeBrowser);
            }
            finally
            {
                // Unregistering in finally frees the default-named tcp channel even when the call
                // fails. Registering a second channel with the same name while one is still
                // registered would throw RemotingException.
                ChannelServices.UnregisterChannel(channel);
            }
        }

        #endregion

        #endregion UI

        public static string GetToolbarImage(string imageName, bool isTabletModeAllowed)
        {
            if (isTabletModeAllowed)
                return "../Images/ReviewToolbar/" + imageName;
            return "../Images/ReviewToolbar/" + imageName;
        }

        /// <summary>
        /// Every failure path gives "36", including a missing key (a null value makes Trim throw,
        /// which the catch handles), a blank value, and non-tablet mode.
        /// </summary>
        public static string GetReviewToolbarHeight(bool isTabletModeAllowed)
        {
            try
            {
                if (isTabletModeAllowed)
                {
                    var configHeight = GetWebConfig("Tara.Web.Tablet.ReviewToolbarHeight");
                    if (configHeight.Trim() != "")
                        return configHeight;
                    return "36";
                }
                return "36";
            }
            catch (Exception)
            {
                return "36";
            }
        }
        private static string GetWebConfig(string name)
        {
            // AppSettings returns null for a key that does not exist; callers must cope with that.
            return ConfigurationManager.AppSettings[name];
        }

        /// <summary>
        /// AndroidTablet has no case in MakeContentDispositionFilename, so it reaches that switch's
        /// default throw.
        /// </summary>
        public enum BrowserType { IE, Firefox, Safari, Chrome, Other, iPad, iPhone, AndroidTablet, AndroidMobile };
        /// <summary>
        /// returns the browser type out of HttpRequest.Browser field.
        /// http://msdn.microsoft.com/en-us/library/ee470707(v=ws.10).aspx
        /// </summary>
        public static BrowserType GuessBrowserType(HttpRequest Request)
        {
            // The order of tests matters. Capability names decide IE and Firefox first. iPad and
            // iPhone come before Safari because their user agents contain "Safari", and Chrome
            // comes before Safari for the same reason. Android 3 or 4 counts as a tablet even on
            // phones.
            if (Request.Browser.Browser == "IE" || Request.Browser.Browser == "InternetExplorer")
            {
                return BrowserType.IE;
            }
            else if (Request.Browser.Browser == "Firefox")
            {
                return BrowserType.Firefox;
            }


            else if (Request.UserAgent == null)
            {
                return BrowserType.Other;
            }
            else if (Request.UserAgent.ToLower(CultureInfo.InvariantCulture).Contains("ipad"))
            {
                return BrowserType.iPad;
            }
            else if (Request.UserAgent.ToLower(CultureInfo.InvariantCulture).Contains("iphone"))
            {
                return BrowserType.iPhone;
            }
            else if (Request.UserAgent.ToLower(CultureInfo.InvariantCulture).Contains("android 3") || Request.UserAgent.ToLower(CultureInfo.InvariantCulture).Contains("android 4"))
            {
                return BrowserType.AndroidTablet;
            }
            else if (Request.UserAgent.ToLower(CultureInfo.InvariantCulture).Contains("android") && Request.UserAgent.ToLower(CultureInfo.InvariantCulture).Contains("mobile"))
            {
                return BrowserType.AndroidMobile;
            }
            else if (Request.UserAgent.Contains("Chrome"))
            {
                return BrowserType.Chrome;
            }
            else if (Request.UserAgent.Contains("Safari"))
            {
                return BrowserType.Safari;
            }
            else
                return BrowserType.Other;
        }

        /// <summary>
        /// creates a content disposition header string for a given file name. The format and quoting method is determined by the browser type.
        /// </summary>
        public static string MakeContentDispositionFilename(HttpRequest Request, string fileName)
        {
            // Firefox gets the "filename*" parameter name; every other browser gets plain
            // "filename".
            string result = "filename";
            string quotedFilename;
            var browserType = GuessBrowserType(Request);
            if (browserType == BrowserType.Firefox)
            {
                result += "*";
            }

            // Characters that Windows forbids in file names become underscores before any
            // encoding, so "Q1: Plan.docx" becomes "Q1_ Plan.docx".
            string[] unallowedChars = new string[] { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };
            foreach (var unallowedChar in unallowedChars)
            {
                fileName = fileName.Replace(unallowedChar, "_");
            }

            switch (browserType)
            {
                case BrowserType.IE:
                    // UrlEncode turns spaces into "+", which is then swapped for %20. "Q1_
                    // Plan.docx" becomes "Q1_%20Plan.docx", so the result is
                    // "filename=Q1_%20Plan.docx". Apostrophes are also written as %27.
                    quotedFilename = HttpUtility.UrlEncode(fileName).Replace("+", "%20").Replace("'", "%27");
                    break;
                case BrowserType.Firefox:
                case BrowserType.Chrome:
                    quotedFilename = HttpUtility.UrlEncode(fileName).Replace("+", "%20").Replace("'", "%27");
                    break;
                case BrowserType.Safari:
                case BrowserType.Other:
                    // Safari and unknown browsers get the raw name with semicolons removed, so a
                    // semicolon cannot end the header parameter early.
                    quotedFilename = fileName.Replace(";", "");
                    break;
                case BrowserType.iPad:
                case BrowserType.iPhone:
                case BrowserType.AndroidMobile:
                    // iPad, iPhone and AndroidMobile throw here, and AndroidTablet throws in the
                    // default branch, so callers serving those devices must not reach this method.
                    throw new NotImplementedException("No implementation for iPad and Android.");
                default:
                    throw new NotImplementedException();
            }

            result += "=" + quotedFilename;

            return result;
        }

        /// <summary>
        /// Populdates the given drop down list with the given System connector list. and select the default login
        /// The native connector is set to the top of the list, and the source name will be set by the give nativeTitle.
        /// </summary>
        /// <param name="sysconlist">The list of system connectors to be displayed in the drop down. This parameter is based on the requirement of the UI. It will contains the available sys-cons for 'Adding a user' 'Modifying a user' and 'Available system connectors for content sources'.</param>
        /// <param name="cbo_LoginSource">A drop down list control.</param>
        /// <param name="NativeTitle">Please specify what should be printed as the Native reviewer's source name.</param>
        public static void PopulateSysconDropDown(BSInterface.BSInterface bsMgr, SystemConnectorDTO[] sysconlist, DropDownList cbo_LoginSource, string NativeTitle, LoginContext loginContext)
        {

            // Builds a two-column table. ExtSource, the value, is the connector name joined with a
            // login source value by ExtSourceObj.MakeString; DisplayExtSource is the text. Rows
            // follow sysconlist order and then each connector's LoginSources order.
            ICollection newList;
            DataTable dt = new DataTable();
            DataRow dr;
            dt.Columns.Add(new DataColumn("ExtSource", typeof(string)));
            dt.Columns.Add(new DataColumn("DisplayExtSource", typeof(string)));

            bool isAdmin = bsMgr.IsSysAdmin(loginContext);
            // The connector and login source the current subject signed in with. Non-admins use
            // them below to narrow the rows for their own connector.
            SystemConnectorDTO subscon = bsMgr.GetSystemConnectorDTO(loginContext.SubjectExtSourceDTO.ExtSource);
            var SubConnectorLoginSource = ExtSourceObj.GetLoginSource(loginContext.SubjectExtSourceDTO.ExtSource);
            for (int i = 0; i < sysconlist.Length; i++)
            {
                for (int x = 0; x < sysconlist[i].LoginSources.Length; x++)
                {
                    var extSource = ExtSourceObj.MakeString(sysconlist[i].ConnectorName, sysconlist[i].LoginSources[x].Value);

                    dr = dt.NewRow();
                    dr[0] = extSource;
                    // Rows belonging to the native connector display NativeTitle instead of the
                    // login source name. This calls the back end once per row.
                    dr[1] = (bsMgr.GetSystemConnectorDTO(extSource).IsNativeConnector ? NativeTitle : sysconlist[i].LoginSources[x].Name);
                    if (isAdmin)
                    {
                        dt.Rows.Add(dr);
                    }
                    else
                    {
                        // For a non-admin's own connector, only the login source they used is
                        // listed; every login source of the other connectors is listed.
                        if (subscon.ConnectorName == sysconlist[i].ConnectorName)
                        {
                            if (SubConnectorLoginSource == sysconlist[i].LoginSources[x].Value)
                            {
                                dt.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }

            // Bound through a DataView so the list uses the named columns for text and value.
            newList = new DataView(dt);
            cbo_LoginSource.DataSource = newList;
            cbo_LoginSource.DataTextField = "DisplayExtSource";
            cbo_LoginSource.DataValueField = "ExtSource";
            cbo_LoginSource.DataBind();
        }

        /// <summary>
        /// I know this one is bad, but this moves a lot of code into one method to get rid of the duplicated code already there.
        /// </summary>
        /// <returns>the number of system connector render in the give drop down list</returns>
        public static int RenderSysconList(BSInterface.BSInterface bsMgr, LoginContext loginContext, DropDownList cbo_LoginSource, string permission, SysconMode sysconMode,
                                           bool showNativeOnly, string currentWebUrl)
        {
            // In CONTENT mode the label for native rows becomes "Local file system". That label is
            // passed as NativeTitle, so native rows show it in the drop-down.
            CultureDTO cultureDto = bsMgr.GetCulture();
            string DefaultLogInTo = cultureDto.DefaultLogInTo;
            if (sysconMode == SysconMode.CONTENT)
            {
                DefaultLogInTo = "Local file system";
            }

            SystemConnectorDTO[] sysconlist;
            bool showLocalFileSystem = true;
            string policy = string.Empty;

            // "UnlockedWorkgroups" always hides the native connector. "LocalFileUpload" hides it
            // only when the workgroup's configured policy is "syscon". Any other permission leaves
            // it shown.
            if (permission != null)
            {
                if (permission == "UnlockedWorkgroups")
                {
                    showLocalFileSystem = false;
                }
                else if (permission == "LocalFileUpload")
                {
                    // The configuration must exist for the current workgroup, because StringParam1
                    // is read without a null check. The policy is also passed on, so
                    // SortSysconList can drop external-content connectors when it is "local".
                    policy = bsMgr.GetConfiguration(loginContext, ObjectType.WORKGROUP, loginContext.WorkgroupDTO.ObjectId, permission).StringParam1;
                    if (policy == "syscon")
                    {
                        showLocalFileSystem = false;
                    }
                }
            }

            sysconlist = GetSysconList(bsMgr, loginContext, sysconMode, showNativeOnly);
            sysconlist = WebUtils.SortSysconList(sysconlist, sysconMode, showLocalFileSystem, policy, currentWebUrl);
            WebUtils.PopulateSysconDropDown(bsMgr, sysconlist, cbo_LoginSource, DefaultLogInTo, loginContext);
            // The count is taken after filtering, so it equals the number of connectors bound, not
            // the number of drop-down rows.
            return sysconlist.Length;
        }



        /// <summary>
        /// Get a list of system connectors basing on the criteria of login context and other parameters
        /// the parameters for this function is specified for the required config list of '+Add a user,' '+ Create a new review,' 'Modify existing review'
        /// </summary>
        public static SystemConnectorDTO[] GetSysconList(BSInterface.BSInterface bsMgr, LoginContext loginContext, SysconMode sysconMode, bool showNativeOnly)
        {
            // Three cases. With showNativeOnly, only the native connector is returned. A system
            // admin outside CONTENT mode gets every connector. Anyone else gets the connector they
            // authenticated with plus the native one, or just the native one when they
            // authenticated natively.
            SystemConnectorDTO[] sysconlist;
            if (showNativeOnly)
            {
                sysconlist = new SystemConnectorDTO[] { bsMgr.GetSystemConnectorDTO("SelleTra") };
            }
            else if (bsMgr.IsSysAdmin(loginContext) && (sysconMode != SysconMode.CONTENT))
            {
                sysconlist = bsMgr.ListSystemConnectors();
            }
            else
            {
                if (loginContext.AuthenticatingSystemConnector == "SelleTra")
                {
                    sysconlist = new SystemConnectorDTO[] { bsMgr.GetSystemConnectorDTO("SelleTra") };
                }
                else
                {
                    sysconlist = new SystemConnectorDTO[] { bsMgr.GetSystemConnectorDTO(loginContext.AuthenticatingSystemConnector), bsMgr.GetSystemConnectorDTO("SelleTra") };
                }
            }
            return sysconlist;
        }


        /// <summary>
        /// filter given available system connector.
        /// and sort the list based on : native connector and others.
        /// </summary>
        public static SystemConnectorDTO[] SortSysconList(SystemConnectorDTO[] _sysconlist, SysconMode sysconMode, bool prObjectsAllowed, string localFileUploadConfig, string currentWebUrl)
        {
            // Builds a new array and leaves the input unchanged. Non-native connectors are
            // filtered by mode and keep their order; the native connector is appended last, and
            // only when prObjectsAllowed is true. For example, [native, A with external content, B
            // without] in CONTENT mode gives [A, native].
            SystemConnectorDTO nativeCon = null;
            var _new = new ArrayList();
            foreach (SystemConnectorDTO con in _sysconlist)
            {
                if (!con.IsNativeConnector)
                {
                    switch (sysconMode)
                    {
                        case SysconMode.CONTENT:

                            // A "local" upload policy drops every external-content connector in
                            // CONTENT mode, leaving at most the native one.
                            if (con.HasExternalContent && localFileUploadConfig != "local")
                            {
                                // The connector with this name, compared case-insensitively, is
                                // offered only when the caller passes a current web URL.
                                if (string.Compare(con.ConnectorName, "Sharepoint2013", true, CultureInfo.InvariantCulture) == 0) // we need only the current web
                                {
                                    if (currentWebUrl != null)
                                    {
                                        _new.Add(con);
                                    }
                                }
                                else
                                {
                                    _new.Add(con);
                                }
                            }
                            break;
                        case SysconMode.GROUP:
                            if (con.UsesExternalGroups)
                            {
                                _new.Add(con);
                            }
                            break;
                        case SysconMode.USER:
                            _new.Add(con);
                            break;
                    }
                }
                else
                {
                    if (prObjectsAllowed)
                    { //This is for native connector: external system connector goes first
                        // If the input holds several native connectors, each one overwrites the
                        // last, so only the last is kept.
                        nativeCon = con;
                    }
                }
            }

            if (nativeCon != null) //This is for native connector if it exists, add native connector, to the last
            {
                _new.Add(nativeCon);
            }

            return (SystemConnectorDTO[])_new.ToArray(typeof(SystemConnectorDTO));
        }

        public static string MakePageTitle(BSInterface.BSInterface bsMgr)
        {
            StringBuilder title = new StringBuilder();
            title.Append("SelnoMex");
            return title.ToString();
        }

        public static bool PostedStringsEqual(string s1, string s2)
        {
            return s1.Replace('\u00A0', ' ').TrimStart() == s2.Replace('\u00A0', ' ').TrimStart();
        }

        /// <summary>
        /// Accepts a starting URL and a dictionary of query string key-value pairs.
        /// Returns url + "?" + queryString + "&key=value" for each item in the dictionary; the
        /// first pair takes "?" instead when the URL has no query yet.
        /// </summary>
        public static string AppendQueryString(string url, string queryString, Dictionary<string, string> queryStringDict)
        {
            // A null or empty URL returns an empty string, and both query parts are dropped.
            if (string.IsNullOrEmpty(url))
                return string.Empty;

            var sb = new StringBuilder(url);
            bool hasQuery = url.Contains("?");

            if (!string.IsNullOrEmpty(queryString))
            {
                sb.Append(string.Format("?{0}", queryString));
                hasQuery = true;
            }

            if (queryStringDict != null)
            {
                // Each pair is added with "&", or "?" while the URL has no query yet. Neither keys
                // nor values are URL-encoded, so the caller supplies them ready to use.
                foreach (var keyValuePair in queryStringDict)
                {
                    sb.AppendFormat("{0}{1}={2}", hasQuery ? "&" : "?", keyValuePair.Key, keyValuePair.Value);
                    hasQuery = true;
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// Filled by GetChangeWorkgroupRoleWarnings. Role is the current review role that would
        /// lose a permission flag. IsOwner is true when the lost flag is CREATEREVIEW, OpenReviews
        /// tells whether the role came from reviews not in status "T", and IsTaskgroup describes
        /// the workgroup.
        /// </summary>
        public class WorkgroupRoleWarning
        {
            public string Role { get; set; }
            public bool IsOwner { get; set; }
            public bool OpenReviews { get; set; }
            public bool IsTaskgroup { get; set; }
        }

        /// <summary>
        /// Equals and GetHashCode are not overridden, so dictionary keys of this type compare by
        /// reference. Every new instance is a separate entry, and a lookup must use the same
        /// instance.
        /// </summary>
        public class WorkgroupRoleWarningKey
        {
            public int SubjectId { get; set; }
            public int WorkgroupId { get; set; }
            public string NewWorkgroupRole { get; set; }
        }



        /// <summary>
        /// Permission flags checked in this order; the first flag that would be lost decides the
        /// warning reported for a candidate role.
        /// </summary>
        private static string[] Flags = new[] { "CREATEREVIEW", "CONTRIBUTE", "DEFINEEDITZONE", "AUTHOR", "COMMENT", "DOREVIEW" };

        /// <summary>
        /// For each subject and workgroup, finds the subject's review roles and checks every
        /// workgroup role, plus the blank role, as a candidate. A warning is recorded when the
        /// candidate lacks a flag that a current review role has. A workgroup id of 0 stands for
        /// all workgroups in the participant query.
        /// </summary>
        public static Dictionary<WorkgroupRoleWarningKey, WorkgroupRoleWarning> GetChangeWorkgroupRoleWarnings(AppManager appMgr, LoginContext loginContext, IEnumerable<int> subjectIds, IEnumerable<int> workgroupIds)
        {
            var allRoles = new List<Shared.PermissionSet>(appMgr.PermissionSets.ListWorkgroupRoles(loginContext));
            allRoles.Add(appMgr.PermissionSets.BlankRole);

            if (workgroupIds == null)
            {
                workgroupIds = new int[] { 0 }; // all workgroups
            }

            var result = new Dictionary<WorkgroupRoleWarningKey, WorkgroupRoleWarning>();

            // Test each subject            
            foreach (var subjectId in subjectIds)
            {
                // The loop ends with break, not continue, so a 0 anywhere also stops every later
                // subject id from being checked.
                if (subjectId == 0)
                {
                    break; // No subjects to check
                }

                foreach (var workgroupId in workgroupIds)
                {
                    // List the subject's reviewre participations
                    var params_ = new ListParticipantParamsDTO()
                    {
                        ReviewType = "Review",
                        SubjectId = subjectId,
                        WorkgroupId = workgroupId,
                        IncludeReviewDto = true
                    };
                    var currentParticipations = appMgr.BSInterface.ListParticipantsBySubject(loginContext, params_);

                    // Divide into roles from open and closed reviews
                    var currentRoleSets = new Dictionary<bool, HashSet<string>>();
                    // Roles fall into at most two sets: true for reviews not in status "T" and
                    // false for those in it. A role repeated across reviews is kept once.
                    foreach (var participation in currentParticipations)
                    {
                        bool isReviewOpen = participation.ReviewDTO.Status != "T"; // "T" = closed

                        if (!currentRoleSets.ContainsKey(isReviewOpen))
                        {
                            currentRoleSets[isReviewOpen] = new HashSet<string>();
                        }

                        currentRoleSets[isReviewOpen].Add(participation.Role);
                    }

                    foreach (var roleModel in allRoles)
                    {
                        var roleAssigned = false;
                        // Open reviews are checked first, so when both sets would warn, the
                        // warning comes from an open review.
                        foreach (var isReviewOpen in new[] { true, false })
                        {
                            if (currentRoleSets.ContainsKey(isReviewOpen))
                            {
                                // Check loss of all flags
                                foreach (var flag in Flags)
                                {
                                    if (!roleModel.ContainsFlag(flag))
                                    {
                                        // Is it a warning?
                                        foreach (var role in currentRoleSets[isReviewOpen])
                                        {
                                            // Only the IsTaskgroup lookup uses this resolved id; 0
                                            // is replaced by the login context's workgroup, while
                                            // the key keeps 0.
                                            var currentWorkgroupId = workgroupId == 0 ? loginContext.WorkgroupId : workgroupId;
                                            if (appMgr.PermissionSets.GetReviewRole(role).ContainsFlag(flag))
                                            {
                                                // Example: the candidate lacks CREATEREVIEW and an
                                                // open role R has it, so the warning is Role=R,
                                                // IsOwner=true, OpenReviews=true. The breaks then
                                                // end all checks for this candidate, giving at most
                                                // one warning per candidate.
                                                result[new WorkgroupRoleWarningKey
                                                    {
                                                        SubjectId = subjectId,
                                                        WorkgroupId = workgroupId,
                                                        NewWorkgroupRole = roleModel.Title
                                                    }] =
                                                    new WorkgroupRoleWarning
                                                    {
                                                        Role = role,
                                                        IsOwner = flag == "CREATEREVIEW",
                                                        OpenReviews = isReviewOpen,
                                                        IsTaskgroup = appMgr.BSInterface.GetWorkgroup(loginContext, currentWorkgroupId).IsTaskgroup
                                                    };
                                                roleAssigned = true;
                                                break;
                                            }
                                        }
                                        // No? Great, there isn't a role Warning to output!                                        
                                    }
                                    if (roleAssigned)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (roleAssigned)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        public static string WorkgroupRoleWarningsToString(Dictionary<WorkgroupRoleWarningKey, WorkgroupRoleWarning> warnings)
        {            
            // JavaScriptSerializer only serializes dictionaries with string keys, so each key
            // object is flattened into a string below.
            var serializer = new JavaScriptSerializer();

            // Needed because keys can't be serialized as...keys
            var tunneledDict = new Dictionary<string, WorkgroupRoleWarning>();
            foreach (var kv in warnings)
            {
                // Key format is "workgroupId.subjectId.roleTitle": workgroup 12, subject 7 and
                // role title "Editor" give "12.7.Editor". If two keys flatten to the same string,
                // the later value wins.
                tunneledDict[kv.Key.WorkgroupId.ToString() + "." + kv.Key.SubjectId.ToString() + "." + kv.Key.NewWorkgroupRole] = kv.Value;
            }

            return serializer.Serialize(tunneledDict);
        }

        /// <summary>
        /// returns wildcard added string.
        /// </summary>
        public static string AddWildcard(string s)
        {
            // Null stays null and a blank string is returned trimmed. Any existing '*' leaves the
            // text unchanged; otherwise one '*' is appended, so " smith " becomes "smith*" while
            // "sm*th" stays as it is.
            if (s == null)
            {
                return null;
            }
            s = s.Trim();
            if (Utils.StringIsEmpty(s))
            { //empty string
                return s;
            }
            if (s.IndexOf('*') != -1)
            { //already have a star, assume the user knows what she wants
                return s;
            }
            return s + "*";
        }


        public static string GetPageRelativePath(HttpRequest Request, string appRelativePath)
        {
            // A root application path of "/" becomes empty, so joining it with appRelativePath
            // does not produce "//". appRelativePath must start with "/".
            string appPath = Request.ApplicationPath;
            if (appPath == "/")
            {
                appPath = "";
            }
            // The fixed host "x" only lets Uri work out a relative path. With ApplicationPath
            // "/app", Request.Path "/app/Admin/Users.aspx" and target "/Public/Login.aspx", the
            // result is "../Public/Login.aspx".
            Uri targetPageUri = new Uri("http://x" + appPath + appRelativePath);
            Uri currentPageUri = new Uri("http://x" + Request.Path);
            return currentPageUri.MakeRelativeUri(targetPageUri).ToString();
        }

        #region xml validation

        /// <summary>
        /// Checks whether a given XHTML string is a valid XHTML.
        /// Begins with a <html> tag.
        /// </summary>
        /// <param name="XMLString"> string to be checked</param>
        /// <returns>
        ///   - True - if given string is valid
        ///   - False - if given string contains invalid characters.
        /// </returns>
        public static bool IsValidXMLDocument(string XMLString)
        {
            try
            {
                // Characters that XML cannot hold are filtered first, so only structure decides
                // the outcome.
                XMLString = XmlUtils.FilterInvalidChars(XMLString);
                if (XMLString.Contains("<img"))
                {
                    // Only img tags that end exactly with border="0"> or border="1"> are turned
                    // into self-closing tags; any other unclosed img still fails to parse.
                    XMLString = XMLString.Replace(" border=\"0\">", " border=\"0\" />");
                    XMLString = XMLString.Replace(" border=\"1\">", " border=\"1\" />");
                }
                // Wrapping the text in html gives it one root, so a fragment such as
                // "<p>a</p><p>b</p>" can load as a document.
                XMLString = "<html>" + XMLString + "</html>";
                XmlDocument objDoc = new XmlDocument();
                objDoc.LoadXml(XMLString);
                //* validation passed if no exception occurred.
                return true;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
            catch (Exception)
            {
                // Every failure, whether XmlException or any other exception, is reported as
                // false.
                return false;
            }
        }

        public static bool ValidateFootNotesOrEndNotesParagraph(string oldString, string newString)
        {
            // Both strings are put into the same normalized form before comparison; only the new
            // string has comments removed.
            oldString = HtmlUtils.ConvertToTinyMCEFormat(oldString);
            newString = HtmlUtils.RemoveComment(newString);
            newString = HtmlUtils.ConvertToTinyMCEFormat(newString);


            // Returns true only when footnote or endnote markup appears inside content the diff
            // marks as inserted. Such markup present in both versions, without being inserted,
            // gives false.
            if (isContainFootNotesOrEndNotesParagraph(newString))
            {
                var output = MergeModule.MergeChanges(oldString, newString, 0, true);
                var xmldoc = new XmlDocument();
                xmldoc.ImportNode(output.FirstChild, true);
                var namespaceMgr = new XmlNamespaceManager(xmldoc.NameTable);
                // Registers the xdf prefix for the diff namespace, so the XPath below can select
                // inserted fragments.
                namespaceMgr.AddNamespace("xdf", "http://xml_diff.example.com");
                XmlNodeList nodes =
                    output.SelectNodes("//xdf:change/xdf:ins", namespaceMgr);
                foreach (XmlNode node in nodes)
                {
                    var innerString = node.InnerXml;
                    if (isContainFootNotesOrEndNotesParagraph(innerString))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Each test looks for substrings anywhere in the value, not within one tag. Anchors named
        /// _edn or _ftn need a ViewDocument.aspx link somewhere; reference anchors need a matching
        /// #_edn or #_ftn link; links to #_ednref or #_ftnref count alone.
        /// </summary>
        public static bool isContainFootNotesOrEndNotesParagraph(string value)
        {
            //Document endnotes, footnotes
            if ((value.Contains("<a name=\"_edn") && value.Contains("href=\"ViewDocument.aspx")) ||
                (value.Contains("<a name=\"_ftn") && value.Contains("href=\"ViewDocument.aspx")) ||
                (value.Contains("<a name=\"_ednref") && value.Contains("href=\"#_edn")) ||
                (value.Contains("<a name=\"_ftnref") && value.Contains("href=\"#_ftn")) ||
                value.Contains("href=\"#_ednref") || value.Contains("href=\"#_ftnref"))
            {
                return true;
            }
            return false;
        }

        public static bool ValidateDuplicateImages(string oldString, string newString)
        {
            bool isContainmedia = false;
            // Group 1 captures the whole alt attribute, so images are compared by that attribute
            // text.
            var regex = new Regex("<img[^>]*(alt=\"ViewDocImage.aspx?([^\"]*)\")[^>]*>");
            // A null string is treated as empty, so a null old string makes every new image count
            // as added.
            var oldMatches = regex.Matches(oldString == null ? string.Empty : HtmlUtils.ConvertToTinyMCEFormat(oldString));
            var newMatches = regex.Matches(newString == null ? string.Empty : HtmlUtils.ConvertToTinyMCEFormat(newString));
            var oldImages = oldMatches.Cast<Match>().Select(m => m.Groups[1].Value);
            var newImages = newMatches.Cast<Match>().Select(m => m.Groups[1].Value);
            // These are alt attributes present in the new text but not the old. The query is
            // evaluated lazily, at the Count() call below.
            var newImagesDelta = newImages.Except(oldImages);
            var oldMediaCount = oldMatches.Count;
            var newMediaCount = newMatches.Count;
            // This is the number of distinct full tag strings in the new text; a lower figure than
            // the match count means an identical tag appears twice.
            var newMediaInternalDelta = newMatches.Cast<Match>().Select(m => m.Value).Distinct().Count();

            // Returns true for more image tags than before, a repeated identical tag, or a new alt
            // value. Old [A, B] and new [A, C] give true, through C; old [A, B] and new [A] give
            // false.
            if (newMediaCount > oldMediaCount || newMediaCount > newMediaInternalDelta)
                isContainmedia = true;

            if (!isContainmedia &&
                newImagesDelta.Count() == 0)
                return false;
            return true;

        }
        #endregion xml validation

        public class BreadcrumbInputItem
        {
            public string Text { get; set; }

            /// <summary>
            /// If empty, trail rendered as just text
            /// </summary>
            public string Url { get; set; }
        }

        /// <summary>
        /// Joins the items with "&amp;nbsp;&amp;raquo;&amp;nbsp;". Text and URL are inserted
        /// without HTML encoding, and the class attribute only goes on links. ("nav", Home with
        /// "/", Users with "") gives &lt;a class="nav"
        /// href="/"&gt;Home&lt;/a&gt;&amp;nbsp;&amp;raquo;&amp;nbsp;Users.
        /// </summary>
        public static string GenerateBreadcrumbTrail(string optionalHtmlClass, params BreadcrumbInputItem[] items)
        {
            var htmlClass = string.Empty;
            if (!optionalHtmlClass.IsNullOrWhiteSpace())
                htmlClass = string.Format("class=\"{0}\"", optionalHtmlClass);

            var sb = new StringBuilder();
            foreach (var item in items)
            {
                // The separator depends on the builder already having text, so an item with empty
                // text and no URL adds nothing, and the next item gets no separator before it.
                if (sb.Length > 0)
                    sb.Append("&nbsp;&raquo;&nbsp;");

                if (item.Url.IsNullOrWhiteSpace())
                    sb.AppendFormat("{0}", item.Text);
                else
                    sb.AppendFormat("<a {0} href=\"{1}\">{2}</a>", htmlClass, item.Url, item.Text);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Allows the Enabling or Disabling of drop down entries by value (id attribute in the underlying ASPX)
        /// </summary>
        public static void EnableOrDisableItemsByValues(DropDownList dropDownList, params string[] enableValues)
        {
            // A null array leaves every item as it is. Calling with no values passes an empty
            // array, not null, which disables every item.
            if (enableValues == null)
                return;

            foreach (ListItem li in dropDownList.Items)
            {
                // The value match is exact and case-sensitive, using Enumerable.Contains on the
                // array.
                if (enableValues.Contains(li.Value))
                {
                    li.Attributes.Remove("disabled");
                }
                else
                {
                    li.Attributes.Add("disabled", "disabled");
                }
            }
        }

        /// <summary>
        /// Generates a tree drop down but strips structures out of the argument arrays so they can be DataBound
        /// as per usual array scenarios. 
        /// </summary>
        /// <typeparam name="T">DateItem type to be displayed in the UI</typeparam>
        /// <param name="itemsToDisplay">items to display on the tree view and thus returned as a result</param>
        /// <param name="completeItemsList">the complete list of items which make up the tree</param>
        /// <param name="getID">>function to get the tree child's and parent's unique ID</param>
        /// <param name="getText">function to get the tree item's text</param>
        /// <param name="getParentID">function to get the tree item's parent's unique ID</param>
        /// <param name="getSortOrder">function to get the tree item's optional sort order to override this level's sort comparer</param>
        /// <param name="setTreeDisplayText">function to set the tree display text. This text must include the full-path - this is outputted to the UI</param>
        /// <param name="displayFullPath">True/false flag indicating if the full path of each tree item must be displayed in the output results</param>
        /// <param name="showHidden">True/false flag indicating if hidden ancestors should be displayed</param>
        /// <param name="sortComparer">sort comparer to sort each tree level - the default method is no sorting or if child objects override sort order then they are used to sort the levels</param>
        public static T[] GenerateTreeDataSource<T>(IEnumerable<T> itemsToDisplay, IEnumerable<T> completeItemsList, Func<T, string> getID,
            Func<T, string> getText, Func<T, string> getParentID, Func<T, int> getSortOrder, Action<T, string> setTreeDisplayText,
            bool displayFullPath, bool showHidden, IComparer sortComparer = null)
        {
            // The two dictionaries hold separate node objects for the same entities. ToDictionary
            // throws ArgumentException if two items share an id.
            var displayItemsReferences = itemsToDisplay.ToDictionary(i => getID(i), i => new TreeDropDownItem<T>(i, getSortOrder(i), sortComparer));
            var completeListReferences = completeItemsList.ToDictionary(i => getID(i), i => new TreeDropDownItem<T>(i, getSortOrder(i), sortComparer));

            // Create the dummy item head which allows us to create the tree easily
            var dummy = new TreeDropDownItem<T>(default(T), int.MinValue, sortComparer);
            foreach (var item in displayItemsReferences)
            {
                dummy.AddChild(item.Value);
            }

            // Each item to display must be tested for display. The case user cannot see parents should be catered for
            // by this loop - operates on a copy for modification since the Add method modifies the underlying collection
            foreach (var item in displayItemsReferences.Values.ToArray())
            {
                // Items whose parent id is not found in either list stay under the dummy as
                // top-level nodes.
                AddTreeItem(dummy, item, displayItemsReferences, completeListReferences, getID, getParentID);
            }

            // Generates the display text
            foreach (var item in dummy.Skip(1))
            {
                // The dummy enumerates itself first and then its subtree in pre-order, so Skip(1)
                // visits every real node once, parents before children.
                UpdateTreeItemDisplayText(dummy, item, getText, setTreeDisplayText, displayFullPath);
            }

            // return each item to display (all except dummy which is always at 0th element)
            var results = dummy.Skip(1);
            // Hidden nodes are ancestors pulled in only from the complete list. When showHidden is
            // false they shape the path text but are left out of the result.
            if (!showHidden)
                results = results.Where(i => !i.IsHidden);
            return results.Select(i => i.Entity).ToArray();
        }

        /// <summary>
        /// Moves item under its parent node. A parent found only in the complete list is marked
        /// hidden, registered as a display item and placed by recursion before the item is
        /// attached. Each missing ancestor is therefore created once, because later lookups find it
        /// in the first branch.
        /// </summary>
        private static void AddTreeItem<T>(TreeDropDownItem<T> dummy, TreeDropDownItem<T> item, Dictionary<string, TreeDropDownItem<T>> displayItemsReferences, Dictionary<string, TreeDropDownItem<T>> completeListReferences, Func<T, string> getID, Func<T, string> getParentID)
        {
            // Just return if no parent is present, this works well for trees with no parents anywhere (i.e. flat lists)
            var parentID = getParentID(item.Entity);
            if (!parentID.IsNullOrWhiteSpace())
            {
                if (displayItemsReferences.ContainsKey(parentID))
                {
                    // AddChild also detaches the item from the dummy or any earlier parent, so
                    // each node has one parent.
                    displayItemsReferences[parentID].AddChild(item);
                }
                else if (completeListReferences.ContainsKey(parentID))
                {
                    var missingParent = completeListReferences[parentID];
                    missingParent.IsHidden = true;
                    var missingParentID = getID(missingParent.Entity);
                    displayItemsReferences.Add(missingParentID, missingParent);
                    dummy.AddChild(missingParent);

                    AddTreeItem(dummy, missingParent, displayItemsReferences, completeListReferences, getID, getParentID);
                    displayItemsReferences[parentID].AddChild(item);
                }
            }
        }

        /// <summary>
        /// Walks up to the dummy and prepends "» " per level, plus the parent's text when
        /// displayFullPath is true. With C under B under A, the full-path text is "A » B » C",
        /// otherwise "» » C".
        /// </summary>
        private static void UpdateTreeItemDisplayText<T>(TreeDropDownItem<T> dummy, TreeDropDownItem<T> item, Func<T, string> getText, Action<T, string> setTreeDisplayText, bool displayFullPath)
        {
            var sb = new StringBuilder();
            var parent = item.Parent;
            // The parent != item test stops the walk if a node has itself as its parent.
            while (parent != null && parent != dummy && parent != item)
            {
                sb.Insert(0, "» ");
                if (displayFullPath)
                {
                    var text = getText(parent.Entity);
                    sb.Insert(0, string.Format("{0} ", text));
                }

                parent = parent.Parent;
            }

            var header = getText(item.Entity);
            sb.Append(header);

            setTreeDisplayText.Invoke(item.Entity, sb.ToString());
        }

        /// <summary>
        /// A tree node with at most one parent. Enumerating a node yields the node and then each
        /// child's subtree, so the dummy root produces the whole tree in display order.
        /// </summary>
        internal class TreeDropDownItem<T> : IEnumerable<TreeDropDownItem<T>>
        {
            public T Entity { get; set; }
            public int SortOrder { get; set; }
            public IComparer SortComparer { get; set; }
            public bool IsHidden { get; set; }

            private List<TreeDropDownItem<T>> _childrens = new List<TreeDropDownItem<T>>();

            internal TreeDropDownItem(T entity, int sortOrder, IComparer sortComparer)
            {
                Entity = entity;
                SortOrder = sortOrder;
                SortComparer = sortComparer;
            }

            internal TreeDropDownItem<T> Parent { get; private set; }

            internal ReadOnlyCollection<TreeDropDownItem<T>> Childrens
            {
                get { return _childrens.AsReadOnly(); }
            }

            /// <summary>
            /// Detaching from the previous parent first keeps the child lists consistent when a
            /// node is moved.
            /// </summary>
            internal void AddChild(TreeDropDownItem<T> item)
            {
                if (item.Parent != null)
                    item.Parent._childrens.Remove(item);
                item.Parent = this;
                _childrens.Add(item);
            }

            public IEnumerator<TreeDropDownItem<T>> GetEnumerator()
            {
                yield return this;

                // Sorting a copy leaves the stored child order unchanged; children added later are
                // not seen by an enumeration already running.
                var children = Childrens.ToArray();
                // Without a comparer, SortOrder is ignored and children come out in the order they
                // were added.
                if (SortComparer != null)
                {
                    // Children sort by ascending SortOrder, and ties go to the comparer on the
                    // entities. Orders 2, 1, 1 place the two 1s first, ordered by the comparer,
                    // then the 2.
                    Array.Sort(children, (x, y) =>
                    {
                        if (x.SortOrder == y.SortOrder)
                            return SortComparer.Compare(x.Entity, y.Entity);
                        return x.SortOrder.CompareTo(y.SortOrder);
                    });
                }

                foreach (var child in children)
                {
                    foreach (var descendant in child)
                    {
                        yield return descendant;
                    }
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        public delegate void ProcessExternalDocsDelegate(BSInterface.DTOs.DocumentDTO[] docs);

        /// <summary>
        /// Used by RoundDateToMinuteInterval.
        /// </summary>
        public enum RoundingDirection { RoundUp, RoundDown, Round };

        public enum SysconMode { USER, GROUP, CONTENT };

        /// <summary>
        /// Used by RoundDateTime, where nearest falls to the default branch that adds half an
        /// interval.
        /// </summary>
        public enum eRoundingDirection { up, down, nearest };

        /// <summary>
        /// Provides a wrapper for checking the meanings of external review documents where an action is required if
        /// so. Pattern is used in Create a new review, Manage (tabs) and Review Notes where an action only needs to
        /// be invoked if there are review documents with meanings.
        /// </summary>
        /// <param name="bsMgr">Business services layer for accessing the reviews, documents and system connectors</param>
        /// <param name="loginContext">login context required for all accesses to the business services layer</param>
        /// <param name="reviewId">internal review ID of the review we're checking documents for</param>
        /// <param name="processDoc">a delegate with docs is the action to be invoked if there is at least one document with meanings</param>
        public static void CheckExternalDocsForMeanings(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId, bool isAuthor, ProcessExternalDocsDelegate processDoc)
        {
            // A document is kept when ListMeanings returns any non-null result, an empty array
            // included. ListMeanings is called once per document, and the delegate runs once with
            // all kept documents, or not at all when none remain.
            var docs = bsMgr.ListDocuments(loginContext, reviewId, false, false).Where(d =>
                bsMgr.ListMeanings(loginContext, d.ExtSource, isAuthor) != null).ToArray();
            if (docs.Length == 0)
                return;

            processDoc(docs);
        }

        /// <summary>
        /// Because external documents is an ambiguous term (we also use it for identifying content sources which are external)
        /// we must check that review has got an ExtSource property other than null, empty or SelleTra (native ExtSource).
        /// </summary>
        /// <param name="bsMgr">business services manager for accessing the document data</param>
        /// <param name="loginContext">required for all invocations of the business services manager</param>
        /// <param name="reviewId">the internal review ID we're looking for external documents for</param>
        public static bool HasReviewGotExternalDocuments(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            var docs = bsMgr.ListDocuments(loginContext, reviewId, false, false);

            // Any stops at the first document whose ExtSource has non-whitespace text.
            return docs.Any(t => !string.IsNullOrWhiteSpace(t.ExtSource));
        }
    }
}
