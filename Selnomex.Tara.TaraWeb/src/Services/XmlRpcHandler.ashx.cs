/*
 * Serves an XML request-and-reply endpoint. ProcessRequest reads the whole posted body, and
 * DecodeXMLPacket pulls the access key, the login context id and the method node out of it.
 * ExecuteMethod then dispatches on the method's execute attribute to one handler, which returns a
 * serialized XML string. Every reply has a responsecode root carrying a numeric code and a
 * comment, usually with a data child holding row elements. Login and ValidateLogin work from the
 * access key and hand back a context id; every other handler resolves that id through
 * FindLoginContextAndSetCulture before calling the backend interface. A static counter under a
 * shared lock caps how many trusted logins run at the same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml;
using System.Reflection;
using System.Collections.Specialized;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using static Selnomex.Tara.BSInterface.ReviewFlows;
using static Selnomex.Tara.BSInterface.Participants;
using Selnomex.Tara.TaraWeb.CommonControls;

namespace Selnomex.Tara.TaraWeb.Services
{
    /// <summary>
    /// Această clasa implementeaza interfata <see cref="IHttpHandler" />,
    /// printr-o cerere XML către un serviciu SelnoMex se primeşte un răspuns XML 
    /// deci nu se foloseşte pagina dar serviciul
    /// </summary>

    [WebService(Namespace="http://tempuri.org/")]
    [WebServiceBinding(ConformsTo=WsiProfiles.BasicProfile1_1)]
    public class TaraXMLRPC : TaraAbstractWS, IHttpHandler  
    {
        /// <summary>
        /// Values of the reviewListMode parameter; ListReviews switches on 0 to 3, ListWorkgroups
        /// picks its permission from 1, and ListStatusCodes chooses its code list by 0.
        /// </summary>
        private const int MYREVIEWS = 0;
        private const int REVIEWSIOWN = 1;
        private const int SEARCHREVIEWS = 2;
        private const int RECYCLEBIN = 3;
        /// <summary>
        /// Sentinel workgroup id meaning every workgroup. ListReviews and the Display methods
        /// compare against it, and ListWorkgroups emits it as the id of the leading "All
        /// workgroups" row, so a client can send that row's id straight back.
        /// </summary>
        private const int ALLWORKGROUPS = -1;  
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private enum UserWarning
        {
            REVIEWEMAIL = 0,
            DOCPREP = 1,
            ADMINWARNING = 2
        };

        /// <summary>
        /// One lock guards both the static login counter and the write of the per-instance limit
        /// read from configuration.
        /// </summary>
        private static Object _lockObj = new Object();

        /// <summary>
        /// Shared by every handler instance, because the field is static. It counts the
        /// TrustedLogin calls now in flight, raised by AllocateThread and lowered by
        /// DeAllocateThread.
        /// </summary>
        private static int _threadCount = 0;

        /// <summary>
        /// Limit on concurrent logins, reloaded from web.config on every request; 0, which is also
        /// the fallback when the setting is absent, means no limit.
        /// </summary>
        int _MaxThreadCount = 0;

        /// <summary>
        /// Resets the application manager and the login limit before decoding, so any handler that
        /// reads _appMgr sees the current one. IsReusable returns true, so one instance can serve
        /// several requests and these instance fields are overwritten each time. The full body is
        /// read as one string and the reply XML is written as the whole response.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            _appMgr = Code.AppManager.GetInstance(context.Application);
            lock (_lockObj)
            {
                _MaxThreadCount = Utils.ParseOptionalInt(_appMgr.GetWebConfig  ("Tara.XMLRPC.MaxThreadCount"), 0);
            }
            context.Response.Clear();

            using (System.IO.StreamReader reader = new System.IO.StreamReader(context.Request.InputStream))
                context.Response.Write(DecodeXMLPacket(context, reader.ReadToEnd()));
        }

        public bool IsReusable { get { return true; } }

        /// <summary>
        /// Expects a root element whose children may include accesskey and logincontext, each with
        /// a key attribute, and a method element with an execute attribute and parameter children.
        /// When a child name repeats, the last one wins. Malformed XML makes LoadXml throw, and
        /// that exception leaves this method. A request needs a method plus at least one of the two
        /// keys, otherwise it gets code -1 or -2 without any handler running.
        /// </summary>
        protected string DecodeXMLPacket(HttpContext context, string xmlRequest)
        {
            string accessKey = null;
            string loginContextId = null;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlRequest);
            XmlNode methodName = null;
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                System.Diagnostics.Trace.WriteLine("Node '" + node.Name + "'='" + node.InnerText + "'");
                if (node.Name == "accesskey")
                    accessKey = node.Attributes["key"].Value;
                if (node.Name == "logincontext")
                    loginContextId = node.Attributes["key"].Value;
                if (node.Name == "method")
                    methodName = node;
            }

            if (methodName == null)
                return CreateResponse(-1, "No method name supplied").OuterXml;
            if ((accessKey == null) && (loginContextId == null))
                return CreateResponse(-2, "No access key or login context provided").OuterXml;

            string response = ExecuteMethod(context, accessKey, loginContextId, methodName);
            log.Debug("call to " + methodName + " resulted in " + response);
            return response;
        }

        /// <summary>
        /// Resolves the login context and sets the thread culture before the calling handler builds
        /// its reply. The subject's own culture is used unless it is empty or the literal "Auto";
        /// either of those falls back to the configured default. For example, "Auto" →
        /// DefaultCultureName, while a stored "de-DE" is used as is. Every handler except Login and
        /// ValidateLogin starts with this call.
        /// </summary>
        private LoginContext FindLoginContextAndSetCulture(HttpContext context, string loginContextId)
        {
            LoginContext loginContext = FindLoginContext(loginContextId);
            string cultureName = null;
            CultureConfigDTO cultureConfig = GetBsInterface().GetCultureConfig();

            //Change culture to the subject's selected one, if available.
            string subjectCulture = loginContext.SubjectDTO.CultureName;
            log.Debug("Setting subject culture to " + subjectCulture);
            if (!String.IsNullOrEmpty(subjectCulture) && subjectCulture != "Auto")
            {
                cultureName = subjectCulture;
            }

            //Otherwise fall back to the default culture.
            if (cultureName == null)
            {
                cultureName = cultureConfig.DefaultCultureName;
            }

            CultureSwitch.SetThreadCulture(cultureName, cultureConfig);

            return loginContext;
        }

        /// <summary>
        /// Matches the execute attribute against each handler name, ignoring case under the
        /// invariant culture, so "listreviews" and "ListReviews" both reach ListReviews. A name
        /// with no match gets code -3 naming the method. The parameters are collected once and
        /// passed unchanged to whichever handler runs.
        /// </summary>
        private String ExecuteMethod(HttpContext context, string accessKey, string contextid, XmlNode methodNode)
        {
            string methodName = methodNode.Attributes["execute"].Value;
            StringDictionary methodParams = ExtractParameters(methodNode.ChildNodes);

            log.Debug("Invoking method " + methodName + " with parameters " + methodParams);
            log.Debug("Session is " + (context.Session == null));

            if (String.Compare(methodName, "Login", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.Login(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "ValidateLogin", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.ValidateLogin(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "GetDefaultDocAction", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.GetDefaultDocAction(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "SetWorkgroupWhereUserIsAuthor", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.SetWorkgroupWhereUserIsAuthor(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "GetCurrentWorkgroup", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.GetCurrentWorkgroup(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "HasPermission", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.HasPermission(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "GetDefaultWorkgroup", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.GetDefaultWorkgroup(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "IsAuthorInDefaultWorkgroup", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.IsAuthorInDefaultWorkgroup(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "ListWorkgroups", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.ListWorkgroups(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "ListStatusCodes", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.ListStatusCodes(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "ListReviews", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.ListReviews(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "GetInboxSettings", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.GetInboxSettings(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "SaveInboxSettings", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.SaveInboxSettings(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "GetWarnings", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.GetWarnings(context, accessKey, contextid, methodParams);
            }
            else if (String.Compare(methodName, "ListParticipants", true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                return this.ListParticipants(context, accessKey, contextid, methodParams);
            }

            return CreateResponse(-3, "Method not implemented " + methodName).OuterXml;
        }

        /// <summary>
        /// Needs the connectorcontext and username parameters. The access key is checked before any
        /// login slot is taken. Code -8 means the concurrency limit was reached; code -1 with an
        /// empty contextid means TrustedLogin returned null. On success the client is registered as
        /// trusted, and the reply's contextid row carries the value from PrepareLoginContext.
        /// </summary>
        private String Login(HttpContext context, string accessKey, string contextid, StringDictionary parameters)
        {
            ValidateAccessKey(context, accessKey);

            if (!AllocateThread())
            {
                log.Warn("Thread pool exhausted - connection aborted ");
                return CreateResponse(-8, "Unable to refresh session (too many threads in use)").OuterXml;
            }

            // Only the TrustedLogin call is counted. The finally block releases the slot on every
            // path out of the try, including the early return for an unknown user and any
            // exception.
            LoginContext lc;
            try
            {
                lc = GetBsInterface().TrustedLogin(parameters["connectorcontext"], parameters["username"], null, null, null, null);
                if (lc == null)
                {
                    log.Warn("Unable to login user " + parameters["username"] + " with extsource " + parameters["connectorcontext"]);
                    return MakeSimpleReturnDocument(-1, "Login failed (user " + parameters["username"] + " unknown to SelleTra)", "contextid", "");
                }
            }
            finally
            {
                DeAllocateThread();
            }

            GetBsInterface().EnableTrustedClient(accessKey, lc, context.Request.UserHostAddress, GetServiceRef());
            log.Debug("Logging in user " + parameters["username"] + " resulted in a logincontextid of " + lc.ContextId);
            // The XML RPC service must be able to support multiple logincontext's so does not cache Session stuff.
            return MakeSimpleReturnDocument(0, "Login OK", "contextid", PrepareLoginContext(lc, accessKey));
        }

        /// <summary>
        /// Looks up parameters["contextid"], not the logincontext key from the packet. If the
        /// backend reports that the stored context is gone, it falls through to a full Login with
        /// the same parameters, so callers must also send connectorcontext and username. Other
        /// backend exceptions give -6, anything else gives -7, and a live context is echoed back
        /// unchanged.
        /// </summary>
        private String ValidateLogin(HttpContext context, string accessKey, string contextid, StringDictionary parameters)
        {
            ValidateAccessKey(context, accessKey);
            try { LoginContext lc = FindLoginContext(parameters["contextid"]); }
            catch (TaraUserException te)
            {
                if (te.ExceptionCode == TaraUserExceptionCode.NotFoundClientStoredLoginContext)
                {
                    log.Debug("XMLRPC: Login session has expired for contextid " + contextid);
                    return this.Login(context, accessKey, contextid, parameters);
                }
                else
                {
                    return CreateResponse(-6, "Unable to refresh session (SelleTra exception)").OuterXml;
                }
            }
            catch (Exception e)
            {
                log.Warn("Unable to refresh session (Uncaught exception)", e);
                return CreateResponse(-7, "Unable to refresh session (Uncaught exception)").OuterXml;
            }
            return MakeSimpleReturnDocument(0, "Login OK", "contextid", parameters["contextid"]);
        }

        /// <summary>
        /// Asks the backend for the doc type mapping of the "default" entry for the given filename
        /// under the user's external source, and returns the result in a docaction row.
        /// </summary>
        public String GetDefaultDocAction(HttpContext context, string accessKey, string loginContextId, StringDictionary parameters)
        {
            LoginContext lc = FindLoginContextAndSetCulture(context, loginContextId);

            string docAction = GetBsInterface().GetDocTypeMapping(lc, lc.SubjectExtSourceDTO.ExtSource, "default", parameters["filename"]);
            return MakeSimpleReturnDocument(0, "Got default doc action", "docaction", docAction);
        }

        /// <summary>
        /// Looks only at workgroups where the user holds CREATEREVIEW. The checks run in this
        /// order: no such workgroup → code 1 with isauthor False; the current workgroup is among
        /// them → True; otherwise the setWorkgroup parameter decides. When it is true, the user is
        /// moved to the first listed workgroup and that choice is saved as their default. When it
        /// is false, the reply is still True with a different comment. Boolean.Parse throws if
        /// setWorkgroup is absent.
        /// </summary>
        public String SetWorkgroupWhereUserIsAuthor(HttpContext context, string accessKey, string loginContextId, StringDictionary parameters)
        {
            LoginContext loginContext = FindLoginContextAndSetCulture(context, loginContextId);

            int subjectId = loginContext.SubjectId;
            WorkgroupDTO[] authorWorkgroups = GetBsInterface().ListWorkgroupsForSubject(loginContext, subjectId, "CREATEREVIEW", true);

            if (authorWorkgroups == null || authorWorkgroups.Length == 0)
            {
                log.Warn("User " + subjectId + " is not an author in any workgroups!");
                int returnCode = 1;
                string returnComment = "Is not author in any workgroup";
                string returnName = "isauthor";
                bool  returnValue = false;
                return MakeSimpleReturnDocument(returnCode, returnComment, returnName, returnValue.ToString());
            }

            // The loop body returns on the first match, so this acts as an existence test on the
            // current workgroup.
            foreach (WorkgroupDTO wg in authorWorkgroups.Where(t => loginContext.WorkgroupId == t.ObjectId))
            {
                log.Debug("Users " + subjectId + " has author rights in their default workgroup " + wg.ObjectId);
                int returnCode = 0;
                string returnComment = "User is author in default workgroup";
                string returnName = "isauthor";
                bool returnValue = true;
                return MakeSimpleReturnDocument(returnCode, returnComment, returnName, returnValue.ToString());
            }

            bool doChange = Boolean.Parse(parameters["setWorkgroup"]);
            if (doChange)
            {
                log.Debug("Setting user " + subjectId + " to be in workgroup " + authorWorkgroups[0].ObjectId);
                // The session is moved first, then the same workgroup is written to the stored
                // subject, so both the current and the default workgroup end up pointing at
                // authorWorkgroups[0].
                GetBsInterface().ChangeWorkgroup(loginContext, authorWorkgroups[0].ObjectId);
                SubjectDTO dto = loginContext.SubjectDTO;
                dto.WorkgroupId = authorWorkgroups[0].ObjectId;
                GetBsInterface().SaveSubject(loginContext, dto);
                int returnCode = 0;
                string returnComment = "User now set to author";
                string returnName = "isauthor";
                bool returnValue = true;
                return MakeSimpleReturnDocument(returnCode, returnComment, returnName, returnValue.ToString());
            }

            {
                int returnCode = 0;
                string returnComment = "User was checked but not set ";
                string returnName = "isauthor";
                bool returnValue = true;
                return MakeSimpleReturnDocument(returnCode, returnComment, returnName, returnValue.ToString());
            }
        }

        /// <summary>
        /// Reports the workgroup held in the login context, which ListReviews and
        /// SetWorkgroupWhereUserIsAuthor can change; GetDefaultWorkgroup reads the stored subject
        /// instead.
        /// </summary>
        public String GetCurrentWorkgroup(HttpContext context, string accessKey, string loginContextId, StringDictionary parameters)
        {
            LoginContext loginContext = FindLoginContextAndSetCulture(context, loginContextId);

            return MakeSimpleReturnDocument(0, "Got workgroup id", "workgroupid", loginContext.WorkgroupId.ToString());
        }

        /// <summary>
        /// Needs allWorkgroups and requiredPermission. When allWorkgroups is true, holding the
        /// permission in any workgroup is enough; otherwise the current workgroup must be in the
        /// list. For example, rights only in workgroup 7 while the current workgroup is 3 → True
        /// with allWorkgroups=true, False with false. The code is always 0; the answer sits in the
        /// haspermission row.
        /// </summary>
        public String HasPermission(HttpContext context, string accessKey, string loginContextId, StringDictionary parameters)
        {
            LoginContext loginContext = FindLoginContextAndSetCulture(context, loginContextId);

            int subjectId = loginContext.SubjectId;
            bool checkAllWorkgroups = Boolean.Parse(parameters["allWorkgroups"]);
            var requiredPermission = parameters["requiredPermission"];
            WorkgroupDTO[] wgs = GetBsInterface().ListWorkgroupsForSubject(loginContext, subjectId, requiredPermission, false);

            log.Debug("Login context is for user: " + loginContext.SubjectId + " user name is " + loginContext.SubjectExtSourceDTO.SubjectRef);
            log.Debug("User " + subjectId + " is author in " + (wgs == null ? 0 : wgs.Length) + " workgroups");

            bool hasPermission;
            if (wgs == null || wgs.Length == 0)
            {
                hasPermission =  false;
            }
            else
            { 
                log.Debug("Found workgroups where user has perm start dump");
                foreach (var wg in wgs)
                {
                    log.Debug("WG name=" + wg.WorkgroupName + ", taskgroup=" + wg.IsTaskgroup + ", ID=" + wg.ObjectId);
                }
                log.Debug("Found workgroups where user has perm end dump");

                if (checkAllWorkgroups)
                {
                    hasPermission = true;
                }
                else
                {
                    hasPermission = wgs.Where(t => t.ObjectId == loginContext.WorkgroupId).Count() > 0;
                }
            }
            return MakeSimpleReturnDocument(0, "Has Permission", "haspermission", hasPermission.ToString());
        }

        /// <summary>
        /// Fetches the subject fresh from the backend rather than reading loginContext.SubjectDTO,
        /// so the reply reflects the saved default workgroup.
        /// </summary>
        public String GetDefaultWorkgroup(HttpContext context, string accessKey, string loginContextId, StringDictionary parameters)
        {
            LoginContext loginContext = FindLoginContextAndSetCulture(context, loginContextId);
            log.Debug("Getting default workgroup");

            SubjectDTO subject = GetBsInterface().GetSubject(loginContext, loginContext.SubjectId, false);
            log.Debug("Got default workgroup of " + subject.WorkgroupId);
            return MakeSimpleReturnDocument(0, "Got default workgroup id", "workgroupid", subject.WorkgroupId.ToString());
        }

        /// <summary>
        /// Returns False at once if the user has CREATEREVIEW in no workgroup. Otherwise it checks
        /// the role the user holds in the default workgroup stored on SubjectDTO, which may differ
        /// from the current workgroup in the login context.
        /// </summary>
        public String IsAuthorInDefaultWorkgroup(HttpContext context, string accessKey, string loginContextId, StringDictionary parameters)
        {
            LoginContext loginContext = FindLoginContextAndSetCulture(context, loginContextId);

            WorkgroupDTO[] doingWGs = GetBsInterface().ListWorkgroupsForSubject(loginContext, loginContext.SubjectId, "CREATEREVIEW", false);
            bool isAuthorInDefaultWorkgroup;
            if (doingWGs == null || doingWGs.Length == 0)
            {
                isAuthorInDefaultWorkgroup=  false;
            }
            else
            {
                string subjectRoleInWorkgroup = GetBsInterface().GetWorkgroupRoleForSubject(loginContext, loginContext.SubjectId, loginContext.SubjectDTO.WorkgroupId);
                isAuthorInDefaultWorkgroup = GetBsInterface().HasRequiredPermission(loginContext, "Workgroup", subjectRoleInWorkgroup, "CREATEREVIEW");
            }

            return MakeSimpleReturnDocument(0, "Got workgroup id", "authorindefaultworkgroup", isAuthorInDefaultWorkgroup.ToString());
        }

        /// <summary>
        /// reviewListMode is parsed before the try, so a missing or non-numeric value throws out of
        /// the method instead of producing the -5 reply. A mode outside 0–3 runs no branch and
        /// returns code 0 with an empty data element. Any failure inside the try, including a bad
        /// workgroup value, returns -5.
        /// </summary>
        public String ListReviews(HttpContext context, string accessKey, string loginContextId, StringDictionary parameters)
        {
            LoginContext loginContext = FindLoginContextAndSetCulture(context, loginContextId);
            int reviewMode = int.Parse(parameters["reviewListMode"]);

            log.Debug("listing reviews for " + loginContext.SubjectDTO.MailAddress + " with reviewmode=" + reviewMode);
            XmlDocument response = CreateResponse(0, "OK");
            XmlElement retdata = response.CreateElement("data");

            try
            {
                int workgroup = int.Parse(parameters["workgroup"]);
                // A concrete workgroup that differs from the current one is switched to and saved
                // as the subject's default before listing, so the Display methods see it as
                // current. -1 leaves both untouched.
                if ((workgroup != loginContext.WorkgroupId) && (workgroup != ALLWORKGROUPS))
                {
                    GetBsInterface().ChangeWorkgroup(loginContext, workgroup);
                    SubjectDTO sdto = loginContext.SubjectDTO;
                    sdto.WorkgroupId = workgroup;
                    GetBsInterface().SaveSubject(loginContext, sdto);
                }

                log.Debug("review list mode= " + reviewMode);
                switch (reviewMode)
                {
                    case MYREVIEWS: DisplayReviewInbox(loginContext, parameters, retdata, workgroup); break;
                    case REVIEWSIOWN: DisplayManageReviews(loginContext, parameters, retdata, workgroup); break;
                    case SEARCHREVIEWS: SearchReviews(loginContext, parameters, retdata, workgroup); break;
                    case RECYCLEBIN: DisplayRecycleBin(loginContext, parameters, retdata, workgroup); break;
                }
            }
            catch (Exception e)
            {
                log.Error("Error whilst talking to PR server", e);
                return CreateResponse(-5, "Unable to get review list").OuterXml;
            }
            response.ChildNodes[0].AppendChild(retdata);

            return response.OuterXml;
        }

        /// <summary>
        /// Needs chk_RecyclebinAllWorkgroups; StringDictionary keys ignore case, so the
        /// chk_RecycleBinAllWorkgroups name sent by GetInboxSettings matches. Reviews with no
        /// participant record for this user are dropped. Both display filters are turned off so
        /// owned and multiphase reviews are shown.
        /// </summary>
        private void DisplayRecycleBin(LoginContext loginContext, StringDictionary parameters, XmlElement retdata, int currentWorkgroup)
        {
            Code.DTOToXml conv = new Code.DTOToXml(_appMgr, loginContext);
            bool allWorkgroups = bool.Parse(parameters["chk_RecyclebinAllWorkgroups"]);
            ReviewDTO[] reviews = Main.Inbox.ListOwnerReviews(loginContext, GetBsInterface(), false, false, false, false, allWorkgroups, true, true);
            ParticipantDTO[] participants = reviews.Select(review => GetBsInterface().GetParticipant(loginContext, review.ObjectId, loginContext.SubjectId, true)).Where(parti => parti != null).ToArray();
            // Copies the owner details from the matching review onto each participant's review,
            // because ProcessParticpants reads OwnerSubjectDTO.FullName. First throws if no review
            // has that id.
            for (int i = 0; i < participants.Length; i++)
            {
                participants[i].ReviewDTO.OwnerSubjectDTO = reviews.First(r => r.ObjectId == participants[i].ReviewDTO.ObjectId).OwnerSubjectDTO;
            }
            this.ProcessParticpants(loginContext, participants, conv, retdata, true, true, this.ListMonitorWorkgroups(loginContext));
        }

        /// <summary>
        /// Needs the four chk_ flags below; bool.Parse throws on a missing or non-boolean value.
        /// The filter is scoped to the login context's workgroup unless -1 was requested. Both
        /// multiphase reviews and reviews the user owns are left out, so only other people's simple
        /// reviews appear.
        /// </summary>
        private void DisplayReviewInbox(LoginContext loginContext, StringDictionary parameters, XmlElement retdata, int currentWorkgroup)
        {
            Code.DTOToXml conv = new Code.DTOToXml(_appMgr, loginContext);
            bool partReviewNotStarted = bool.Parse(parameters["chk_ParticipantNotStarted"]);
            bool partReviewInProgress = bool.Parse(parameters["chk_ParticipantInProgress"]);
            bool partReviewCompleted = bool.Parse(parameters["chk_ParticipantCompleted"]);
            bool closedReviews = bool.Parse(parameters["chk_ClosedReviews"]);

            log.Debug("loading review inbox for user " + loginContext.SubjectDTO.ObjectId);

            // status codes for participants of review with ...
            List<string> reviewStates = new List<string>();
            // ... and reviews with these states
            List<string> partiReviewStates = new List<string>();

            ListParticipantParamsDTO dto = new ListParticipantParamsDTO()
            {
                SubjectId = loginContext.SubjectId
            };

            // current workgroup or all workgroup ?
            if (currentWorkgroup != ALLWORKGROUPS)
            {
                // Uses the login context's workgroup rather than currentWorkgroup; ListReviews has
                // already asked the backend to switch to the requested one.
                dto.WorkgroupId = loginContext.WorkgroupId;
            }
            // opened and pending don't change
            partiReviewStates.Add("P");
            // ReviewStatus always holds P and O and gains C and T when closed reviews are wanted.
            // Status collects the participant-side codes from the three other flags. Example: only
            // in-progress checked and closed unchecked → ReviewStatus [P, O], Status [P, F].
            partiReviewStates.Add("O");
            if (closedReviews)
            {
                partiReviewStates.Add("C");
                partiReviewStates.Add("T");
            }
            dto.ReviewStatus = partiReviewStates.ToArray();

            if (partReviewInProgress)
            {
                reviewStates.Add("P");
                reviewStates.Add("F");
            }
            if (partReviewNotStarted)
            {
                reviewStates.Add("N");
            }
            if (partReviewCompleted)
            {
                reviewStates.Add("C");
            }

            dto.Status = reviewStates.ToArray();
            dto.IncludeReviewDto = true;
            dto.IncludeOwnerDto = true;
            dto.IncludeDocumentFormatName = true;
            dto.ReviewType = "Review";
            dto.SortBy = 3;

            // Each participant is returned with its review, owner and document format filled in,
            // which the filter and ProcessParticpants rely on.
            var participants = GetBsInterface().ListParticipantsBySubject(loginContext, dto);

            // query contains filter for any review flow, we need to remove the multiphase ones
            var simpleParticipants = participants.Where(participant => !GetBsInterface().GetReviewFlow(participant.ReviewDTO.ReviewFlow).IsMultiphase)
                .Where(participant => participant.ReviewDTO.OwnerId != loginContext.SubjectId).ToList();
            // Passing false for both flags makes ProcessParticpants apply the same multiphase and
            // owner filters again, so rows cannot slip through either way.
            ProcessParticpants(loginContext, simpleParticipants, conv, retdata, false, false, this.ListMonitorWorkgroups(loginContext));

            // Logs the backend row count beside the rows actually emitted, so a gap shows how many
            // the filters removed.
            log.Debug("loaded review inbox for user " + loginContext.SubjectDTO.ObjectId + " with " + participants.Length +
                " items. " + retdata.ChildNodes.Count + " items actually loaded");
        }

        /// <summary>
        /// Fetches the MONITOR workgroups once. The Select is lazy but runs over the already
        /// fetched array, so repeated Contains calls in ProcessParticpants make no further backend
        /// calls.
        /// </summary>
        private IEnumerable<int> ListMonitorWorkgroups(LoginContext loginContext)
        {
            WorkgroupDTO[] monitorWorkgroups = GetBsInterface().ListWorkgroupsForSubject(loginContext, loginContext.SubjectId, "MONITOR", false);
            return monitorWorkgroups.Select(t => t.ObjectId);
        }

        /// <summary>
        /// Emits one "row" element per participant that passes the two flags, serialized from a
        /// ReviewItem. cannotenter is True when the review status is one cannotEnter rejects, the
        /// review is deleted, or it is multiphase. It is also True when the user is neither a
        /// participant nor a monitor of the review's workgroup. Example: status P, not deleted,
        /// simple flow, user is a participant → False.
        /// </summary>
        private void ProcessParticpants(LoginContext loginContext, IEnumerable<ParticipantDTO> participants, Code.DTOToXml conv, XmlElement retdata, bool showOwnedReviews, bool showCompoundReviews, IEnumerable<int> monitorWorkgroups)
        {
            foreach (ParticipantDTO par in participants)
            {
                var reviewFlow = GetBsInterface().GetReviewFlow(par.ReviewDTO.ReviewFlow);

                // only display multiphase reviews if showCompoundReviews is set,
                // only display own reviews if showOwnedReviews is set
                if ((!reviewFlow.IsMultiphase || showCompoundReviews) && (showOwnedReviews || par.ReviewDTO.OwnerId != loginContext.SubjectId))
                {
                    ReviewDTO dto = par.ReviewDTO;
                    ReviewItem i = new ReviewItem()
                    {
                        type = PRTYPE,
                        reviewtitle = dto.Title,
                        duedate = GetBsInterface().FormatDateForDisplay(loginContext, dto.EndDate, true),
                        reviewowner = dto.OwnerSubjectDTO.FullName,
                        reviewstatus = _appMgr.StatusCodes.GetStatusCodeDesc("R", dto.Status),
                        mystatus = _appMgr.StatusCodes.GetStatusCodeDesc("P", par.Status),
                        reviewid = dto.ObjectId.ToString(),
                        participantid = par.ObjectId.ToString(),
                        cannotenter = (!((cannotEnter(dto.Status) == false) && (dto.Deleted != 1) && (!reviewFlow.IsMultiphase)) || (IsNotReviewParticipant(dto.ObjectId, loginContext) && IsNotWorkgroupMonitor(dto.WorkgroupId, monitorWorkgroups))).ToString()
                    };
                    XmlElement xml = conv.Serialize(i, retdata.OwnerDocument, "row");
                    retdata.AppendChild(xml);
                }
            }
        }

        /// <summary>
        /// Type tag written on every review row so the client can tell review rows apart.
        /// </summary>
        private const string PRTYPE = "pr";

        private bool IsNotWorkgroupMonitor(int reviewWGID, IEnumerable<int> monitorWorkgroups)
        {
            return !monitorWorkgroups.Contains(reviewWGID);
        }

        /// <summary>
        /// One backend call per invocation; a null participant record means the user has no part in
        /// that review.
        /// </summary>
        private bool IsNotReviewParticipant(int reviewid, LoginContext loginContext)
        {
            ParticipantDTO userPart = GetBsInterface().GetParticipant(loginContext, reviewid, loginContext.SubjectId, false);
            return (userPart == null);
        }

        /// <summary>
        /// Needs four chk_Review flags and lists reviews the user owns. Only top-level reviews are
        /// shown, and child reviews are skipped. A minimum EndDate is shown as an empty due date.
        /// Multiphase reviews always get cannotenter "true"; the rest follow cannotEnter on the
        /// review status. The row's participant data is the user's own participant record, which
        /// the code reads without a null check.
        /// </summary>
        public void DisplayManageReviews(LoginContext loginContext, StringDictionary parameters, XmlElement retdata, int currentWorkgroup)
        {
            Code.DTOToXml conv = new Code.DTOToXml(_appMgr, loginContext);
            bool reviewNotStarted = bool.Parse(parameters["chk_ReviewNotStarted"]);
            bool reviewInProgress = bool.Parse(parameters["chk_ReviewInProgress"]);
            bool closedReviews = bool.Parse(parameters["chk_ReviewClosed"]);
            bool reviewCompleted = bool.Parse(parameters["chk_ReviewCompleted"]);

            ReviewDTO[] reviews;
            reviews = Main.Inbox.ListOwnerReviews(loginContext, GetBsInterface(), reviewNotStarted, reviewInProgress, closedReviews, reviewCompleted, currentWorkgroup == ALLWORKGROUPS, false, false);

            foreach (var review in reviews)
            {
                IReviewFlow reviewFlow = GetBsInterface().GetReviewFlow(review.ReviewFlow);
                if (review.ParentReviewId == Reviews.NO_REVIEW) // there is no parent review
                {
                    ParticipantDTO parti = GetBsInterface().GetParticipant(loginContext, review.ObjectId, loginContext.SubjectId, false);
                    retdata.AppendChild(conv.Serialize(new ReviewItem()
                    {
                        type = PRTYPE,
                        reviewtitle = review.Title,
                        duedate = review.EndDate == DateTime.MinValue ? "" : GetBsInterface().FormatDateForDisplay(loginContext, review.EndDate, true),
                        reviewowner = review.OwnerSubjectDTO.FullName,
                        reviewstatus = _appMgr.StatusCodes.GetStatusCodeDesc("R", review.Status),
                        mystatus = _appMgr.StatusCodes.GetStatusCodeDesc("P", parti.Status),
                        reviewid = review.ObjectId.ToString(),
                        participantid = parti.ObjectId.ToString(),
                        cannotenter = reviewFlow.IsMultiphase ? "true" : cannotEnter(review.Status).ToString()
                    }, retdata.OwnerDocument, "row"));
                }
            }
        }

        /// <summary>
        /// The search text goes through ProcessFilter first. A numeric value is treated as a review
        /// id and a lookup runs on it; any other value is a participant-based search. Either way
        /// rows pass through ProcessParticpants with owned and multiphase reviews allowed.
        /// </summary>
        public void SearchReviews(LoginContext loginContext, StringDictionary parameters, XmlElement retdata, int currentWorkgroup)
        {
            Code.DTOToXml conv = new Code.DTOToXml(_appMgr, loginContext);
            bool allWorkgroups = bool.Parse(parameters["chk_SearchAllWorkgroups"]);
            ParticipantDTO[] participants;
            String filterValue = Main.Inbox.ProcessFilter(parameters["searchFilter"]);

            bool showDeleted = bool.Parse(parameters["chk_SearchDeleted"]);

            if (Utils.IsNumeric(filterValue))
            {
                // A null search result becomes an empty array, so the branches below can test
                // Length safely.
                ReviewDTO[] reviews = Main.Inbox.SearchForReviewId(loginContext, GetBsInterface(), filterValue, allWorkgroups, showDeleted, true, null) ?? new ReviewDTO[0];

                participants = reviews.Select(review => GetBsInterface().GetParticipant(loginContext, review.ObjectId, loginContext.SubjectId, true)).Where(parti => parti != null).ToArray();
                // The review list decides the case. No hits → no rows. Hits but no participant
                // record for this user → the owner's participant record for the first review
                // stands in, so the review still shows. Otherwise the first participant gets owner
                // details copied on; later participants keep whatever owner data GetParticipant
                // returned.
                if (reviews.Length == 0)
                {
                    participants = new ParticipantDTO[0];
                }
                else if (participants.Length == 0)
                {
                    participants = new ParticipantDTO[1];
                    participants[0] = GetBsInterface().GetParticipant(loginContext, reviews[0].ObjectId, reviews[0].OwnerId, true);
                    participants[0].ReviewDTO.OwnerSubjectDTO = reviews[0].OwnerSubjectDTO;
                }
                else
                {
                    participants[0].ReviewDTO.OwnerSubjectDTO = reviews[0].OwnerSubjectDTO;
                }
            }
            else
            {
                participants = Main.Inbox.SearchParticipantReviews(loginContext, GetBsInterface(), filterValue, allWorkgroups, true, null, showDeleted);

            }
            this.ProcessParticpants(loginContext, participants, conv, retdata, true, true, this.ListMonitorWorkgroups(loginContext));
        }

        /// <summary>
        /// Returns a single row with the eleven checkbox values in the order SaveInboxSettings
        /// writes them, plus feature switches. With no stored settings the defaults are true, true,
        /// false, false, false, true, true, false, false, false, false. A stored string with fewer
        /// than eleven fields makes the indexing throw, which the catch turns into -4.
        /// </summary>
        public String GetInboxSettings(HttpContext context, string accessKey, string contextid, StringDictionary parameters)
        {
            try
			{
				LoginContext loginContext = FindLoginContextAndSetCulture(context, contextid);
				XmlDocument response = CreateResponse(0, "OK");
				XmlElement retdata = response.CreateElement("data");

				SettingsDTO dto = GetBsInterface().GetSettings(loginContext, "Subject", loginContext.SubjectId, "InboxSelection", false);
				string[] arrData = null;
				if (dto != null)
				{
					// The stored value is one semicolon-separated string, for example
					// "true;true;false;false;false;true;true;false;false;false;false", and field n
					// feeds attribute n below.
					arrData = Utils.SplitString(dto.StringParam1, ';');
				}

				XmlElement row = response.CreateElement("row");
                AddAttribute(row, "chk_ParticipantNotStarted", dto == null ? "true" : arrData[0]);
                AddAttribute(row, "chk_ParticipantInProgress", dto == null ? "true" : arrData[1]);
                AddAttribute(row, "chk_ParticipantCompleted", dto == null ? "false" : arrData[2]);
                AddAttribute(row, "chk_ClosedReviews", dto == null ? "false" : arrData[3]);
				AddAttribute(row, "chk_ParticipantAllWorkgroups", dto == null ? "false" : arrData[4]);

                AddAttribute(row, "chk_ReviewNotStarted", dto == null ? "true" : arrData[5]);
                AddAttribute(row, "chk_ReviewInProgress", dto == null ? "true" : arrData[6]);
                AddAttribute(row, "chk_ReviewClosed", dto == null ? "false" : arrData[7]);
                AddAttribute(row, "chk_ReviewCompleted", dto == null ? "false" : arrData[8]);
                AddAttribute(row, "chk_OwnerAllWorkgroups", dto == null ? "false" : arrData[9]);

                AddAttribute(row, "chk_RecycleBinAllWorkgroups", dto == null ? "false" : arrData[10]);


                // Only if the purge-days is set (non-zero) to anything, do we display the recycle bin 
				int purgedays = GetBsInterface().GetConfiguration(loginContext, ConfigDTO.OBJ_SERVER , 1, "RecyclePurgeDays").IntParam1;
                // Reads the server-wide RecyclePurgeDays setting: 0 → False, any other value, such
                // as 30 → True.
                AddAttribute(row, "RecycleBinEnabled", (purgedays != 0).ToString());    

                // Connector-related switch for showing the embedded-editing window
                bool embedReview = GetBsInterface().EmbedReviewPane(loginContext, loginContext.SubjectExtSourceDTO.ExtSource);
                AddAttribute(row, "EmbedReview", embedReview.ToString());

				AddAttribute(row, "TaskGroupsForReviewEnabled", _appMgr.TaskGroupsForReviewEnabled(loginContext).ToString());
                AddAttribute(row, "FlightModeEnabled", GetBsInterface().IsFlightModeFeatureLicensedForCurrentUser(loginContext).ToString());

				retdata.AppendChild(row);
				response.ChildNodes[0].AppendChild(retdata);

				return response.OuterXml;
			}
			catch (Exception e)
			{
				log.Error("Unable to get inbox settings", e);
				return CreateResponse(-4, "Unable to get inbox settings").OuterXml;
			}

        }

        /// <summary>
        /// Builds one row with the review email, document preparation and admin warnings from
        /// Code.StatusWarnings. Any failure returns the same -4 code and message the inbox settings
        /// calls use.
        /// </summary>
        private string GetWarnings(HttpContext httpContext, string accessKey, string contextid, StringDictionary parameters)
        {
            try
            {
                LoginContext loginContext = FindLoginContextAndSetCulture(httpContext, contextid);
                XmlDocument response = CreateResponse(0, "OK");
                XmlElement retdata = response.CreateElement("data");

                XmlElement row = response.CreateElement("row");
                AddAttribute(row, "ReviewEmailWarnings", Code.StatusWarnings.GetReviewEmailWarning(loginContext, GetBsInterface()));
                AddAttribute(row, "DocPrepWarnings", Code.StatusWarnings.GetDocPreparationWarning(loginContext, GetBsInterface()));
                AddAttribute(row, "AdminWarnings", Code.StatusWarnings.GetAdminEmailWarning(loginContext, GetBsInterface()).ToString());

                retdata.AppendChild(row);
                response.ChildNodes[0].AppendChild(retdata);

                return response.OuterXml;
            }
            catch (Exception e)
            {
                log.Error("Unable to get inbox settings", e);
                return CreateResponse(-4, "Unable to get inbox settings").OuterXml;
            }
        }

        /// <summary>
        /// Sets or adds a named attribute on an element that already belongs to a document; the
        /// node's OwnerDocument is used so the attribute can be appended.
        /// </summary>
        private static void AddAttribute(XmlNode node, string attrName, string value)
        {
            XmlAttribute attrib = node.OwnerDocument.CreateAttribute(attrName);
            attrib.Value = value;
            node.Attributes.Append(attrib);
        }

        /// <summary>
        /// Joins the eleven checkbox parameters with semicolons in the order GetInboxSettings
        /// splits them. A missing parameter joins as an empty string, for example "true;;false;…".
        /// It writes only when the settings object has no id yet (ObjectId 0) or the joined string
        /// differs from the stored one, so repeating identical settings causes no backend save.
        /// </summary>
        public String SaveInboxSettings(HttpContext context, string accessKey, string contextid, StringDictionary parameters)
        {
            try
            {
				LoginContext loginContext = FindLoginContextAndSetCulture(context, contextid);
				SettingsDTO sdto = GetBsInterface().GetSettings(loginContext, "Subject", loginContext.SubjectId, "InboxSelection", true);

                string data = parameters["chk_ParticipantNotStarted"] + ";"
                    + parameters["chk_ParticipantInProgress"] + ";"
                    + parameters["chk_ParticipantCompleted"] + ";"
                    + parameters["chk_ClosedReviews"] + ";"
                    + parameters["chk_ParticipantAllWorkgroups"] + ";"

                    + parameters["chk_ReviewNotStarted"] + ";"
                    + parameters["chk_ReviewInProgress"] + ";"
                    + parameters["chk_ReviewClosed"] + ";"
                    + parameters["chk_ReviewCompleted"] + ";"
                    + parameters["chk_OwnerAllWorkgroups"] + ";"
                    + parameters["chk_RecycleBinAllWorkgroups"];

                if (sdto.ObjectId == 0 || sdto.StringParam1 != data)
                {
                    sdto.StringParam1 = data;
                    GetBsInterface().SaveSettings(loginContext, sdto);
                }

                return MakeSimpleReturnDocument(0, "Inbox settings saved", "saveinboxsettings", true.ToString());
            }
            catch (Exception e)
            {
                log.Error("Unable to get inbox settings", e);
                return CreateResponse(-4, "Unable to get inbox settings").OuterXml;
            }
        }

        /// <summary>
        /// The ListWorkGroups method is used to list workgroups for the logged in user
        /// </summary>
        public String ListWorkgroups(HttpContext context, string accessKey, string contextid, StringDictionary parameters)
        {
            // Parsed outside the try, so a bad reviewListMode escapes as an exception instead of
            // the -4 reply.
            int listMode = Int32.Parse(parameters["reviewListMode"]);
            try
            {
                LoginContext loginContext = FindLoginContextAndSetCulture(context, contextid);

                log.Debug("loading workgroup list for user " + loginContext.SubjectDTO.ObjectId);

                string doingPermission = null;
                // Only the REVIEWSIOWN mode narrows the list to workgroups where the user can
                // create reviews; every other mode passes a null permission.
                if (listMode == REVIEWSIOWN)
                {
                    doingPermission = "CREATEREVIEW";
                }

                WorkgroupDTO[] workgroupList = GetBsInterface().ListWorkgroupsForSubject(loginContext, loginContext.SubjectId, doingPermission, true);

                // An empty list returns code 0 with no data element at all, unlike the success
                // path.
                if (workgroupList.Length == 0)
                {
                    return CreateResponse(0, "No workgroups found").OuterXml;
                }

                log.Debug("loaded " + workgroupList.Length + " workgroups for user " + loginContext.SubjectDTO.ObjectId);
                XmlDocument response = CreateResponse(0, "OK");
                XmlElement retdata = response.CreateElement("data");
                Code.DTOToXml conv = new Code.DTOToXml(_appMgr, loginContext);

                // Output special "All Workgroups" entry at top of list
                WorkgroupDTO dto = new WorkgroupDTO()
                {
                    ObjectId = ALLWORKGROUPS,
                    WorkgroupName = "All workgroups"
                };
                XmlElement xml = conv.Serialize(dto, response, "row");
                retdata.AppendChild(xml);


                PopulateWorkgroupList(loginContext, Resources.TopBanner.Workgroups,
                    workgroupList.Where(w => !w.IsTaskgroup),
                    response, retdata);
                PopulateWorkgroupList(loginContext, Resources.TopBanner.Taskgroups,
                    workgroupList.Where(w => w.IsTaskgroup),
                    response, retdata);

                response.ChildNodes[0].AppendChild(retdata);

                log.Debug("loaded workgroup list for user " + loginContext.SubjectDTO.ObjectId);

                return response.OuterXml;
            }
            catch (Exception e)
            {
                log.Error("Unable to get workgroup list", e);
                return CreateResponse(-4, "Unable to get workgroup list").OuterXml;
            }
        }

        /// <summary>
        /// Skips an empty section entirely, so no header appears without items. Otherwise it writes
        /// a header row with id -2 and the given localized title, followed by one row per workgroup
        /// in input order.
        /// </summary>
        private void PopulateWorkgroupList(LoginContext loginContext, string listTitle, IEnumerable<WorkgroupDTO> workgroups,
            XmlDocument response, XmlElement retdata)
        {
            if (workgroups.Count() == 0) return;

            Code.DTOToXml conv = new Code.DTOToXml(_appMgr, loginContext);
            WorkgroupDTO dto = new WorkgroupDTO()
            {
                ObjectId = -2,
                WorkgroupName = listTitle
            };
            XmlElement xml = conv.Serialize(dto, response, "row");
            retdata.AppendChild(xml);
            
            foreach (WorkgroupDTO item in workgroups)
            {
                conv = new Code.DTOToXml(_appMgr, loginContext);
                xml = conv.Serialize(item, response, "row");
                retdata.AppendChild(xml);
            }
        }

        /// <summary>
        /// Mode 0 (MYREVIEWS) lists participant status codes, preceded by the pseudo rows ALL and
        /// REVIEWCLOSED. Any other mode lists review status codes, preceded by ALLM and NOTCLOSED.
        /// The pseudo rows always come first.
        /// </summary>
        public String ListStatusCodes(HttpContext context, string accessKey, string contextid, StringDictionary parameters)
        {
            int reviewMode = Int32.Parse(parameters["reviewListMode"]);
            LoginContext loginContext = FindLoginContextAndSetCulture(context, contextid);


            XmlDocument response = CreateResponse(0, "OK");
            XmlNode retdata = response.CreateElement("data");
            ArrayList codes;

            StatusCodeDTO dto = new StatusCodeDTO();
            if (reviewMode == MYREVIEWS)
            {
                codes = _appMgr.StatusCodes.ListStatusCodes("P");
                // Add pseudo statuses for ALL reviews AND Closed reviews/terminated reviews
                dto.Status = "ALL";
                dto.Description = "All";

                Code.DTOToXml converter = new Code.DTOToXml(_appMgr, loginContext);
                XmlElement row = converter.Serialize(dto, response, "row");
                retdata.AppendChild(row);
                dto = new StatusCodeDTO();
                dto.Status = "REVIEWCLOSED";
                dto.Description = "Review Closed";
                converter = new Code.DTOToXml(_appMgr, loginContext);
                row = converter.Serialize(dto, response, "row");
                retdata.AppendChild(row);
            }
            else
            {
                codes = _appMgr.StatusCodes.ListStatusCodes("R");
                dto.Status = "ALLM";
                dto.Description = "All";
                Code.DTOToXml converter = new Code.DTOToXml(_appMgr, loginContext);
                XmlElement row = converter.Serialize(dto, response, "row");
                retdata.AppendChild(row);
                dto = new StatusCodeDTO();
                dto.Status = "NOTCLOSED";
                dto.Description = "All Except Closed";
                converter = new Code.DTOToXml(_appMgr, loginContext);
                row = converter.Serialize(dto, response, "row");
                retdata.AppendChild(row);
            }
            foreach (Object code in codes)
            {
                dto = (StatusCodeDTO)code;
                // Code S is dropped from review status lists but kept in the participant list used
                // by mode 0.
                if ((!(dto.Status == "S")) || (reviewMode == MYREVIEWS))
                {
                    Code.DTOToXml converter = new Code.DTOToXml(_appMgr, loginContext);
                    XmlElement row = converter.Serialize(dto, response, "row");
                    retdata.AppendChild(row);
                }
            }
            response.ChildNodes[0].AppendChild(retdata);
            return response.OuterXml;
        }

        /// <summary>
        /// Needs reviewid. Builds one summary per participant, with names extended by subteams when
        /// Utils.ShowSubteamNames says so. It then adds each subject's count of head comments.
        /// Commenters who are not participants get an extra entry with status "n/a" and no review
        /// time. Rows are emitted in the order entries were added to participantList.
        /// </summary>
        public String ListParticipants(HttpContext context, string accessKey, string contextid, StringDictionary parameters)
        {
            LoginContext loginContext = FindLoginContextAndSetCulture(context, contextid);
            int reviewID = int.Parse(parameters["reviewid"]);

            ReviewDTO reviewDTO = GetBsInterface().GetReview(loginContext, reviewID);

            ParticipantDTO[] participants = GetBsInterface().ListParticipants(loginContext, reviewID, true);

            CommentStatsParamsDTO csparams = new CommentStatsParamsDTO()
            {
                ListCommentParamsDTO = new ListCommentParamsDTO()
                {
                    ReviewId = reviewID,
                    HeadCommentsOnly = true
                },
                GroupBySubjectId = true
            };

            CommentStatsDTO[] commentStats = GetBsInterface().GetCommentStats(loginContext, csparams);

            XmlDocument response = CreateResponse(0, "OK");
            XmlNode retdata = response.CreateElement("data");

            Code.DTOToXml converter = new Code.DTOToXml(_appMgr, loginContext);
            ParticipantDTO selfPart = participants.FirstOrDefault(p => p.SubjectId == loginContext.SubjectId);
            bool isSubteamDisplayMode = Utils.ShowSubteamNames(GetBsInterface(), loginContext, reviewDTO, selfPart);
            List<ParticipantSummaryCtrl.ParticipantInfo> participantList = new List<ParticipantSummaryCtrl.ParticipantInfo>();
            Hashtable partTable = new Hashtable();
            int totalReviewTime = 0;
            foreach (var participant in participants)
            {
                string participantName = participant.SubjectDTO.FullName;
                if (isSubteamDisplayMode)
                {
                    participantName = Utils.FormatFullNameAndSubteams(participantName, participant.SubteamList);
                }
                totalReviewTime += participant.ReviewTime;
                string participantStatus = _appMgr.StatusCodes.GetStatusCodeDesc("P", participant.Status);

                ParticipantSummaryCtrl.AddParticipantInfo(GetBsInterface(), loginContext, participantList, partTable, participant.SubjectDTO.ObjectId, participantName,
                        participantStatus, participant.Summary, participant.ReviewTime, true, participant.Role, false, // currentSubjectRoleIsReviewOwner
                        0, false, reviewID, participant.Capacity, participant.Opinion );
            }
            foreach (CommentStatsDTO commentStat in commentStats)
            {
                // The table is read by subject id right after AddParticipantInfo, so entries are
                // expected to be keyed that way. The null check after adding keeps a commenter
                // that still cannot be found from causing an exception.
                var part = (ParticipantSummaryCtrl.ParticipantInfo)partTable[commentStat.SubjectId];
                if (part == null)
                {
                    SubjectDTO subject = GetBsInterface().GetSubject(loginContext, commentStat.SubjectId, false);
                    ParticipantSummaryCtrl.AddParticipantInfo(GetBsInterface(), loginContext, participantList, partTable, subject.ObjectId, subject.FullName,
                        "n/a", "", 0, false, "", false, 
                        0, false, reviewID, null, null);
                    part = (ParticipantSummaryCtrl.ParticipantInfo)partTable[commentStat.SubjectId];
                }
                if (part != null)
                    part.NumComments += commentStat.Count;
            }
            foreach (ParticipantSummaryCtrl.ParticipantInfo item in participantList)
            {
                XmlElement xml = converter.Serialize(item, response, "row");
                retdata.AppendChild(xml);
            }

            response.ChildNodes[0].AppendChild(retdata);
            return response.OuterXml;
        }

        #region XML service utility methods

        /// <summary>
        /// Collects every child named "parameter" into a case-insensitive dictionary. A repeated
        /// param name keeps the last value. A parameter missing either attribute throws. A lookup
        /// of an absent name later returns null, which is why the handlers' Parse calls throw for
        /// missing values.
        /// </summary>
        private static StringDictionary ExtractParameters(XmlNodeList nodes)
        {
            StringDictionary values = new StringDictionary();
            foreach (XmlNode node in nodes)
            {
                if (node.Name == "parameter")
                {
                    values[node.Attributes["param"].Value] = node.Attributes["value"].Value;
                }
            }
            return values;
        }

        /// <summary>
        /// Produces a document whose only root is &lt;responsecode code=… comment=…/&gt; with no
        /// XML declaration, which is why callers reach the root through ChildNodes[0] when they
        /// append data.
        /// </summary>
        private static XmlDocument CreateResponse(int responseCode, string responseText)
        {
            log.Debug("Creating response document with code " + responseCode + " and responseText '" + responseText + "'");
            XmlDocument returnDoc = new XmlDocument();
            XmlElement returnCode = returnDoc.CreateElement("responsecode");
            returnCode.SetAttribute("code", responseCode.ToString());
            returnCode.SetAttribute("comment", responseText);
            returnDoc.AppendChild(returnCode);
            return returnDoc;
        }

        #endregion

        #region internal functions

        /// <summary>
        /// Strips the application path and its trailing slash from the request path. Example:
        /// ApplicationPath "/tara" and FilePath "/tara/Services/XmlRpcHandler.ashx" →
        /// "Services/XmlRpcHandler.ashx". A root application "/" becomes "", so only the leading
        /// slash is removed.
        /// </summary>
        protected string GetServiceRef(HttpContext context)
        {
            string path = context.Request.ApplicationPath;
            if (path == "/")
                path = "";
            return (context.Request.FilePath.Substring(path.Length + 1));
        }

        /// <summary>
        /// Validate if this host can act as a trusted application to us
        /// </summary>
        protected void ValidateAccessKey(HttpContext context, string accessKey)
        {
            GetBsInterface().ValidateTrustedClient(accessKey, context.Request.UserHostAddress, GetServiceRef(context));
        }

        #endregion


        /// <summary>
        /// Relies on _appMgr having been set by ProcessRequest; the context is found by id, not
        /// through Session.
        /// </summary>
        public void EnableTrustedClient(HttpContext context, string accessKey, string loginContextId)
        {
            // Since these services are generally RESTful stuffs, we do not use Session - these services are based on the loginContextId
            LoginContext loginContext = this._appMgr.FindLoginContext(context, loginContextId, true);
            GetBsInterface().EnableTrustedClient(accessKey, loginContext, context.Request.UserHostAddress, GetServiceRef(context));
        }

        /// <summary>
        /// True for review status H, S or N; such reviews are marked cannotenter in the rows built
        /// by ProcessParticpants and DisplayManageReviews.
        /// </summary>
        public static bool cannotEnter(string rstatus)
        {
            return ((rstatus == "H") || (rstatus == "S") || (rstatus == "N"));
        }

        /// <summary>
        /// Appends a child element with a single attribute, for example name "row", attribute
        /// "contextid", value "abc" → &lt;row contextid="abc" /&gt;.
        /// </summary>
        private static void AddReturnValue(XmlNode node, string name, string attrName, string value)
        {
            XmlElement elm = node.OwnerDocument.CreateElement(name);
            XmlAttribute attrib = node.OwnerDocument.CreateAttribute(attrName);
            attrib.Value = value;
            elm.Attributes.Append(attrib);
            node.AppendChild(elm);
        }


        /// <summary>
        /// Wraps one named value in the standard reply shape. Example: (0, "Login OK", "contextid",
        /// "abc") → &lt;responsecode code="0" comment="Login OK"&gt;&lt;data&gt;&lt;row
        /// contextid="abc" /&gt;&lt;/data&gt;&lt;/responsecode&gt;.
        /// </summary>
        private static string MakeSimpleReturnDocument(int returnCode, string returnComment, string returnName, string returnValue)
        {
            XmlDocument returnDoc = CreateResponse(returnCode, returnComment);
            XmlNode result = returnDoc.CreateElement("data");
            AddReturnValue(result, "row", returnName, returnValue);
            returnDoc.ChildNodes[0].AppendChild(result);
            log.Debug("MakeSimpleReturnDocument: " + returnDoc.OuterXml);
            return returnDoc.OuterXml;
        }

        /// <summary>
        /// Refuses a slot only when a limit is set and the counter equals it. Example: limit 5 with
        /// 5 logins running → false, 4 running → true and the counter becomes 5. With limit 0 it
        /// always succeeds. Callers that get true must call DeAllocateThread.
        /// </summary>
        private bool AllocateThread()
        {
            lock (_lockObj)
            {
                if ((_MaxThreadCount > 0) &&
                    (_threadCount == _MaxThreadCount))
                {
                    return false;
                }

                _threadCount++;
                log.Debug("AllocateThread: thread count now " + _threadCount + " of " + _MaxThreadCount);
                return true;
            }
        }

        /// <summary>
        /// Runs in Login's finally block, so each successful AllocateThread is matched by one
        /// decrement even when TrustedLogin throws.
        /// </summary>
        private void DeAllocateThread()
        {
            lock (_lockObj)
            {
                _threadCount--;
                log.Debug("DeAllocateThread: thread count now " + _threadCount + " of " + _MaxThreadCount);
            }
        }
    }
}
