/*
 * Imports users from an uploaded comma-separated file into workgroups that the current login
 * administers. The upload handler saves the posted file to a temp file and checks its header
 * against ValidColumnsNames. FileHelpers then parses the data rows into UserData records. Each
 * record is matched to an existing subject by email, then by user name, or a new subject is
 * created, either as a native user or from an external system looked up under a sysadmin external
 * session. The subject is then added to each listed workgroup. Row failures and parser errors
 * become HTML strings in badRows, successes go to newUsers, and both are bound to repeaters under
 * a summary label.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FileHelpers;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.SystemConnectorCommon;

namespace Selnomex.Tara.TaraWeb.Admin
{
	/// <summary>
	/// The protected control fields are filled by ASP.NET from the page markup by matching control
	/// IDs, so renaming one requires the same change in the markup.
	/// </summary>
	public class ImportUsers : TaraPage
	{
		protected System.Web.UI.WebControls.LinkButton cmd_back;
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected Label Label1;
		protected Label Label2;
		protected Label Label3;
		protected HtmlInputFile fil_File;

		protected Button cmd_Upload;
		protected Label Label4;
		protected Label Label5;
		protected Label Label6;
		protected Label Label7;
		protected Label Label8;
		protected Label Label9;
		protected Label Label10;
		protected Label Label14;
		protected Label Label15;
		protected Label Label17;
		protected Label Label11;
		protected Label lbl_BadRows;
		protected Label Label16;
		protected Label Label12;
		protected Repeater repeater_newUsers;
		protected Label Label13;
		protected Repeater repeater_badUsers;

		/// <summary>
		/// The header must contain exactly these ten names in this order, compared
		/// case-insensitively. Data is read by position in UserData field order.
		/// </summary>
		protected string[] ValidColumnsNames = { "Email address", "Full name", "User name", "Workgroup Id", "Workgroup Role", "Password", "ExtSource", "UserType", "Home Workgroup Id", "ExtRef" };

        /// <summary>
        /// Runs the configuration check on every load, including the upload postback, so the import
        /// cannot run while it is disabled.
        /// </summary>
        protected override void PageLoadEvent(Object sender, EventArgs e)
        {
            this.PageValidation();
        }

        #region Event Handlers
        protected void cmd_Back_Click(object sender, EventArgs e)
        {
            Response.Redirect("UserAdmin.aspx");
        }

        /// <summary>
        /// Handles one upload end to end: it saves and checks the file, processes every row, then
        /// binds the results. The finally block cleans up on every path, including the early
        /// returns for a bad header.
        /// </summary>
        protected void cmd_Upload_Click(object sender, EventArgs e)
        {

            // Takes the first posted file; fil_File is the only file input declared on this page.
            HttpPostedFile file = Request.Files[0];

            // When no file is chosen or the file is empty, the handler returns silently and leaves
            // the labels unchanged.
            if (file.FileName.Length == 0 || file.ContentLength == 0)
            {
                return;
            }

            string rawFilePath = _appMgr.GetTempFilename("userimport", "csv");
            rawFilePath = rawFilePath.Replace('-', '_');

            FileStream outputFs = null;
            StreamReader sr = null;

            try
            {
                // The upload is written to disk because it is read twice: once by the StreamReader
                // for the header and once by FileHelpers, whose ReadFile takes a path. Setting
                // outputFs to null after Close keeps the finally block from closing it a second
                // time.
                outputFs = new FileStream(rawFilePath, FileMode.Create);
                Utils.CopyStream(file.InputStream, outputFs);
                outputFs.Close();
                outputFs = null;

                sr = new StreamReader(rawFilePath);
                var firstLine = sr.ReadLine();

                ArrayList badRows = new ArrayList();
                ArrayList newUsers = new ArrayList();

                if (firstLine == null)
                {
                    lbl_BadRows.Text = Resources.ImportUsers.CustomResource1;
                    lbl_BadRows.Visible = true;
                    return;
                }
                // The header is split on plain commas with no quote handling. A header cell
                // written as "Email address", with its quotes, keeps the quote characters and
                // fails the name comparison below.
                string[] firstLi = firstLine.Split(',');
                // The header must have exactly ten cells; a header with 9 or 11 cells is rejected
                // before any name is compared.
                if (firstLi.GetLength(0) != ValidColumnsNames.GetLength(0))
                {
                    FatalBadRowsError();
                    return;
                }
                int Count = 0;

                // Counts header cells that match the valid name at the same position.
                for (int i = 0; i < firstLi.GetLength(0); i++)
                {
                    if ((string.Compare(ValidColumnsNames[i], firstLi[i], true, System.Globalization.CultureInfo.InvariantCulture) == 0))
                    {
                        Count++;
                    }
                }
                // Every position must match. A header with all ten names but two of them swapped
                // gives Count 8 and is rejected.
                if (Count != ValidColumnsNames.GetLength(0))
                {
                    FatalBadRowsError();
                    return;
                }
               
                // The reader is closed before FileHelpers opens the same path. It is set to null
                // so that the finally block does not close it again.
                sr.Close();
                sr = null;

                FileHelperEngine engine = new FileHelperEngine(typeof(UserData), System.Text.Encoding.UTF8);

                // With SaveAndContinue, a row that cannot be parsed, for example one with the
                // wrong number of fields, is recorded in ErrorManager.Errors instead of throwing.
                // users then holds only the rows that parsed, and the recorded errors are appended
                // to badRows after the loop.
                engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;

                UserData[] users = engine.ReadFile(rawFilePath) as UserData[];
                int currentRow = 2;

                // Fetched once for the whole file. This list decides both which home workgroups
                // are allowed and which workgroups a row may join. A workgroup ID that is not in
                // it is reported as not existing.
                WorkgroupDTO[] workgroupsAdministrated = _bsMgr.ListWorkgroupsForSubject(_loginContext, _loginContext.SubjectId, "WORKGROUPADMIN", false);

                // Each record runs in its own try block, so a failing row is reported and the loop
                // goes on. Anything that row already saved, such as a new subject or login source,
                // stays saved.
                foreach (UserData u in users)
                {
                    // s, es and wgm are recreated for every row, so values from the previous row
                    // never carry over.
                    SubjectDTO s = new SubjectDTO();
                    SubjectExtSourceDTO es = new SubjectExtSourceDTO();
                    WorkgroupMemberDTO wgm = new WorkgroupMemberDTO();
                    bool existingSubject = false;
                    bool existingLoginSource = false;

                    try
                    {
                        s.FullName = u.fullName;
                        s.MailAddress = u.emailAddress;
                        s.LicenseAgreed = false;

                        string extSource = u.extSource;

                        // An empty ExtSource column makes the row a native user.
                        if (String.IsNullOrEmpty(extSource))
                        {
                            extSource = "SelleTra:NativeUser";
                        }

                        es.ExtSource = extSource;

                        string subjectRef = u.userName;
                        es.SubjectRef = subjectRef;
                        string password = u.password;
                        string userType = u.userType;
                        string homeWorkgroupId = u.homeWorkgroupId;

                        // extRef is kept only for non-native sources. For native rows it is null,
                        // so they never update a login source and never get an ExtRef.
                        string extRef = es.ExtSource != "SelleTra:NativeUser" ? u.extRef : null;

                        string wgIds = u.workgroupId;
                        // Workgroup IDs are separated by colons: "12:40" gives ["12", "40"]. An
                        // empty cell gives no workgroups and raises MissingParameter.
                        string[] workgroups = String.IsNullOrEmpty(wgIds) ? new string[0] : wgIds.Split(':');
                        if (workgroups.Length < 1)
                        {
                            throw new TaraUserException(TaraUserExceptionCode.MissingParameter, Resources.ImportUsers.ExMsg8 + currentRow);
                        }

                        // Email is optional, but when it is given it must be valid.
                        if (!String.IsNullOrEmpty(s.MailAddress) && !EmailUtils.ValidateEmail(s.MailAddress))
                        {
                            throw new TaraUserException(TaraUserExceptionCode.InvalidEmailAddress, Resources.ImportUsers.ExMsg1 + currentRow);
                        }

                        // At least one of email or user name is needed to find or identify the
                        // subject.
                        if (String.IsNullOrEmpty(s.MailAddress) && String.IsNullOrEmpty(subjectRef))
                        {
                            throw new TaraUserException(TaraUserExceptionCode.InvalidEmailAddress, Resources.ImportUsers.ExMsg2 + currentRow);
                        }

                        // Lookup order is by email first, then by user name within the resolved
                        // ext source. A match on either makes the row update that subject instead
                        // of creating one.
                        SubjectDTO sByEmail = null;
                        if (!String.IsNullOrEmpty(s.MailAddress))
                        {
                            sByEmail = _bsMgr.GetSubjectByEmail(_loginContext, s.MailAddress);
                        }
                        if (!String.IsNullOrEmpty(subjectRef) && sByEmail == null)
                        {
                            sByEmail = _bsMgr.GetSubjectBySubjectRef(_loginContext, subjectRef, extSource, false);
                        }
                        if (sByEmail != null)
                        {
                            existingSubject = true;
                            s = sByEmail;
                        }

                        int subjectId;

                        // For an existing subject, the current login must be allowed to edit it
                        // before anything is changed.
                        if (existingSubject)
                        {
                            if (!WebUtils.CanRoleEditSubject(_loginContext, _bsMgr, sByEmail))
                            {
                                throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ImportUsers.ExMsg11 + currentRow, String.Empty);
                            }

                            subjectId = sByEmail.ObjectId;

                            // This runs only when the row itself names an ExtSource and has an
                            // ExtRef. The subject is reloaded (the last argument is true) so that
                            // LoginSources is filled. A source with the same name is updated,
                            // reactivated and saved with the row's password. If none matches, a
                            // new source is added below.
                            if (!String.IsNullOrEmpty(extRef) && !String.IsNullOrEmpty(u.extSource))
                            {
                                //find if the login source already exists
                                sByEmail = _bsMgr.GetSubject(_loginContext, subjectId, true);
                                SubjectExtSourceDTO[] sources = sByEmail.LoginSources; bool loginFound = false;
                                if (sources != null)
                                {
                                    foreach (SubjectExtSourceDTO t in sources)
                                    {
                                        if (t.ExtSource.Equals(u.extSource))
                                        {
                                            t.ExtRef = extRef;
                                            t.SubjectRef = subjectRef;
                                            t.Active = true;
                                            _bsMgr.SaveSubjectExtSource(_loginContext, subjectId, t, password, false);
                                            loginFound = true;

                                            existingLoginSource = true;

                                            break;
                                        }
                                    }

                                    // The full name is overwritten with the CSV value only when
                                    // the matched source is the subject's only login source.
                                    if (loginFound && sources.Length == 1)
                                    {
                                        //then sync with external data.
                                        //Rename the subject to the fullname of external user
                                        sByEmail.FullName = u.fullName;
                                        _bsMgr.SaveSubject(_loginContext, sByEmail);
                                    }
                                }

                                if (!loginFound)
                                {
                                    SubjectExtSourceDTO ses = new SubjectExtSourceDTO();
                                    ses.ExtSource = u.extSource;
                                    ses.ExtRef = extRef;
                                    ses.SubjectRef = subjectRef;
                                    ses.Active = true;

                                    _bsMgr.SaveSubjectExtSource(_loginContext, subjectId, ses, password, false);
                                    existingLoginSource = true;
                                }
                            }
                        }
                        else
                        {
                            // Creating a subject requires the add-user permission, which is
                            // checked separately from the edit permission that existing subjects
                            // need.
                            if (!WebUtils.IsAllowAddUser(_loginContext, _bsMgr))
                            {
                                throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, Resources.ImportUsers.ExMsg10 + currentRow, String.Empty);
                            }

                            // Native users and their login source are activated at once.
                            if (extSource == "SelleTra:NativeUser")
                            {
                                s.Active = true;
                                es.Active = true;
                            }
                            else
                            {
                                // For an external row that has an ExtRef, the code only checks
                                // that a connector exists for the source. The subject is built
                                // from the CSV values and is not looked up in the external system.
                                if (!String.IsNullOrEmpty(extRef))
                                {
                                    SystemConnectorDTO sc = _bsMgr.GetSystemConnectorDTO(extSource);

                                    if (sc == null)
                                    {
                                        throw new TaraUserException(TaraUserExceptionCode.InvalidParameter, Resources.ImportUsers.ExMsg13 + currentRow);
                                    }

                                    s.Active = true;
                                    es.Active = true;
                                }
                                else
                                {
                                    // For an external row with no ExtRef, the subject is fetched
                                    // from the external system. The login context's current
                                    // external session is saved here, replaced by a sysadmin
                                    // session when the connector uses external sessions, and
                                    // restored in the finally block below.
                                    AbstractExternalSessionData externalSession = null;

                                    //external reference not provided
                                    //backup the old externalsession
                                    externalSession = _loginContext.ExternalSession;

                                    SystemConnectorDTO sc = _bsMgr.GetSystemConnectorDTO(extSource);

                                    if (sc.UsesExternalSessions)
                                    {
                                        _loginContext.ExternalSession = _bsMgr.LoginSysadminIntoExternalSystem(_loginContext, extSource);
                                    }

                                    SubjectDTO externalUser = null;
                                    try
                                    {

                                    // First tries the user name as an external subject reference.
                                    if (!String.IsNullOrEmpty(subjectRef))
                                    {
                                        //try find the user by subjectRef
                                        externalUser = _bsMgr.GetSubjectBySubjectRef(_loginContext, subjectRef, extSource, true);
                                    }
                                    // Falls back to an external search using the email if one is
                                    // given, otherwise the user name. The same value is passed for
                                    // all three search terms.
                                    if (externalUser == null)
                                    {
                                        //try finding the external user by email address
                                        ExternalUserDTO[] externalUsers;

                                        if (!String.IsNullOrEmpty(s.MailAddress))
                                        {
                                            externalUsers = _bsMgr.FindExternalUsers(_loginContext, extSource, s.MailAddress, s.MailAddress, s.MailAddress, true);
                                        }
                                        else if (!String.IsNullOrEmpty(subjectRef))
                                        {
                                            externalUsers = _bsMgr.FindExternalUsers(_loginContext, extSource, subjectRef, subjectRef, subjectRef, true);
                                        }
                                        else
                                        {
                                            throw new TaraUserException(TaraUserExceptionCode.InvalidParameter, Resources.ImportUsers.ExMsg4 + currentRow + Resources.ImportUsers.ExMsg5 + extSource);

                                        }

                                        if (externalUsers == null || externalUsers.Length == 0)
                                        {
                                            throw new TaraUserException(TaraUserExceptionCode.InvalidParameter, Resources.ImportUsers.ExMsg4 + currentRow + Resources.ImportUsers.ExMsg5 + extSource);
                                        }

                                        // Each candidate is checked for a case-insensitive email
                                        // match first, then a user-name match, and the first
                                        // candidate that matches either is taken. es becomes that
                                        // user's first login source, so SubjectRef and the other
                                        // source fields come from the external record.
                                        foreach (ExternalUserDTO extU in externalUsers)
                                        {
                                            //correct one
                                            if (!String.IsNullOrEmpty(s.MailAddress) && String.Compare(extU.MailAddress, s.MailAddress, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                            {
                                                externalUser = SyncSupport.ConvertExternalUserToSubjectDto(extU);
                                                es = externalUser.LoginSources[0];
                                                break;
                                            }
                                            else if (!String.IsNullOrEmpty(subjectRef) && String.Compare(subjectRef, extU.SubjectRef, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                            {
                                                externalUser = SyncSupport.ConvertExternalUserToSubjectDto(extU);
                                                es = externalUser.LoginSources[0];
                                                break;
                                            }
                                        }
                                    }

                                    }
                                    finally
                                    {
                                    // The sysadmin logout and the session restore run even if a
                                    // lookup above throws.
                                    if (sc.UsesExternalSessions)
                                    {
                                        _bsMgr.LogoutSysadminFromExternalSystem(_loginContext, extSource, _loginContext.ExternalSession);
                                    }

                                    _loginContext.ExternalSession = externalSession;
                                    }

                                    // The subject is replaced by the external record, so its full
                                    // name and email come from the external system, not from the
                                    // CSV.
                                    s = externalUser;
                                }
                            }

                            // es may come from the external record, so its ExtSource is set
                            // explicitly to the row's resolved source.
                            es.ExtSource = extSource;

                            // A new subject needs a full name, a user name and an email. A native
                            // row that has only a user name passes the earlier check but is
                            // rejected here.
                            if (String.IsNullOrEmpty(s.FullName) || String.IsNullOrEmpty(es.SubjectRef) || String.IsNullOrEmpty(s.MailAddress))
                            {
                                throw new TaraUserException(TaraUserExceptionCode.InvalidParameter, Resources.ImportUsers.ExMsg6 + currentRow);
                            }

                            // A zero ObjectId means the subject has not been stored yet. A nonzero
                            // one, which is possible from the external lookup by subject
                            // reference, is treated as stored, and only memberships are added.
                            if (s.ObjectId == 0)
                            {
                                //user type
                                if (String.IsNullOrEmpty(userType))
                                {
                                    userType = "";
                                }

                                UserTypeDTO[] userTypes = _bsMgr.ListUserTypes(_loginContext);
                                // The user type is matched by title, ignoring case, so "staff"
                                // matches "Staff". An empty or unknown value such as "xyz" falls
                                // back to the first type in the list.
                                UserTypeDTO userTypeMatch = userTypes.FirstOrDefault(t => String.Compare(t.Title, userType, true, System.Globalization.CultureInfo.InvariantCulture) == 0) ??
                                                                     userTypes[0];
                                s.UserType = userTypeMatch.Title;


                                //homepage workgroup
                                int homepageWorkgroupId;
                                // The home workgroup is the explicit column or, if that is empty,
                                // the first listed workgroup: "12:40" with an empty home column
                                // gives 12. A non-numeric value throws FormatException, which the
                                // general catch reports. A value of 0 is rejected below.
                                if (!String.IsNullOrEmpty(homeWorkgroupId))
                                {
                                    homepageWorkgroupId = Convert.ToInt32(homeWorkgroupId);
                                }
                                else
                                {
                                    string defaultWorkgroup = workgroups.First();
                                    homepageWorkgroupId = Convert.ToInt32(defaultWorkgroup);
                                }

                                if (homepageWorkgroupId == 0)
                                {
                                    throw new TaraUserException(TaraUserExceptionCode.InvalidWorkgroup, Resources.ImportUsers.ExMsg9 + currentRow);
                                }
                                s.HomeWorkgroupId = homepageWorkgroupId;

                                // The home workgroup must be one the current login administers,
                                // and it must not be a taskgroup.
                                bool wgBelongs = workgroupsAdministrated.Where(w => w.ObjectId == s.HomeWorkgroupId).Select(w => w).Count() > 0;
                                bool isTaskgroup = _bsMgr.GetWorkgroup(_loginContext, s.HomeWorkgroupId).IsTaskgroup;

                                if (!wgBelongs || isTaskgroup)
                                {
                                    throw new TaraUserException(TaraUserExceptionCode.InvalidWorkgroup, Resources.ImportUsers.ExMsg9 + currentRow, String.Empty);
                                }

                                // SaveSubject returns the new ID. The login source is saved after
                                // it, under that ID and with the row's password.
                                subjectId = _bsMgr.SaveSubject(_loginContext, s);
                                es.SubjectId = subjectId;

                                if (!String.IsNullOrEmpty(extRef))
                                {
                                    es.ExtRef = extRef;
                                }

                                _bsMgr.SaveSubjectExtSource(_loginContext, subjectId, es, password,false);
                            }
                            else
                            {
                                subjectId = s.ObjectId;
                            }
                        }

                        // One membership object is reused for all of this row's workgroups;
                        // WorkgroupId and WorkgroupRole are overwritten for each one.
                        wgm.SubjectId = subjectId;

                        // Each listed ID is matched against the administered workgroups. If one ID
                        // is unknown, a bad-row message is added and the remaining IDs are still
                        // processed. An exception in one workgroup, such as an invalid role, skips
                        // the rest of the row.
                        foreach (string workgroup in workgroups)
                        {
                            int workgroupExist = 0;
                            int wgId = Convert.ToInt32(workgroup);

                            foreach (WorkgroupDTO wg in workgroupsAdministrated)
                            {
                                if (wg.ObjectId == wgId)
                                {
                                    workgroupExist = wg.ObjectId;
                                    wgm.WorkgroupId = workgroupExist;

                                    string w = u.workgroupRole;
                                    // The single role from the CSV applies to every workgroup in
                                    // the row and must be a defined workgroup role.
                                    if (_appMgr.PermissionSets.GetWorkgroupRole(w) == null)
                                    {
                                        throw new TaraUserException(TaraUserExceptionCode.InvalidWorkgroupRole, Resources.ImportUsers.ExMsg3 + currentRow);
                                    }

                                    // Roles whose name contains "Delegator" are refused when the
                                    // home workgroup, not the target workgroup, has the review
                                    // license but lacks the managerial delegation license.
                                    if (w.Contains("Delegator"))
                                    {
                                        bool reviewEnabled = _bsMgr.IsSelleTraLicensedForWorkgroup(_loginContext, s.HomeWorkgroupId);
                                        bool managerialEnabled = _bsMgr.IsManagerialDelegationFeatureLicensedForWorkgroup(_loginContext, s.HomeWorkgroupId);
                                        if (reviewEnabled && !managerialEnabled)
                                        {
                                            throw new TaraUserException(TaraUserExceptionCode.LicenseLimitExceeded, Resources.ImportUsers.ExMsg12 + string.Format(" ({0})", s.HomeWorkgroupId) + Resources.ImportUsers.CustomResource6 + currentRow, String.Empty);
                                        }
                                    }

                                    // Monitor-all workgroups need the role plus MONITOR, so the
                                    // code looks for a defined role with exactly that flag set. If
                                    // none matches, the role from the CSV is kept.
                                    if (wg.IsAllMonitor && !w.Contains("Monitor"))
                                    {
                                        PermissionSet wgRole = _appMgr.PermissionSets.GetWorkgroupRole(w);
                                        HashSet<string> hash = new HashSet<string>(wgRole.Flags);
                                        hash.Add("MONITOR");
                                        if (hash != null)
                                        {
                                            // Looks for a defined role whose flags equal the CSV
                                            // role's flags plus MONITOR. Equal counts together
                                            // with an empty Except result mean the sets are equal.
                                            // If the role has flags {READ, WRITE}, a role with
                                            // exactly {READ, WRITE, MONITOR} replaces it. When
                                            // several roles match, the last one in the list wins.
                                            List<PermissionSet> allselfPermissions = _appMgr.PermissionSets.ListWorkgroupRoles(_loginContext);
                                            wgm.WorkgroupRole = w;

                                            foreach (PermissionSet ps in allselfPermissions)
                                            {
                                                if (ps.Flags.Count == hash.Count)
                                                {
                                                    if (hash.Except(ps.Flags).ToList().Count == 0)
                                                    {
                                                        wgm.WorkgroupRole = ps.Title;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        wgm.WorkgroupRole = w;
                                    }

                                    // ComposeRole is set to an empty string when it has no value.
                                    if (String.IsNullOrEmpty(wgm.ComposeRole))
                                    {
                                        wgm.ComposeRole = "";
                                    }

                                    // If the subject is already a member, nothing is saved. The
                                    // row is still reported as a success under a different
                                    // message, and the CSV role is not applied to the existing
                                    // membership.
                                    WorkgroupMemberDTO wgMember = _bsMgr.GetWorkgroupMember(_loginContext, subjectId, workgroupExist);

                                    if (wgMember == null)
                                    {

                                        // Workgroups locked by their external source and reference
                                        // refuse new members. The row is reported as bad instead.
                                        if (!_bsMgr.IsLockedWorkgroup(wg.ExtSource, wg.ExtRef))
                                        {
                                            _bsMgr.SaveWorkgroupMember(_loginContext, wgm);

                                            //build new users message shown when finish import
                                            StringBuilder sb = new StringBuilder();
                                            // The repeaters render these strings as markup, so
                                            // every value taken from data is HTML-encoded.
                                            // Resource texts are appended as they are.
                                            sb.Append(Resources.ImportUsers.CustomResource2).Append(HttpUtility.HtmlEncode(s.FullName)).Append("(").Append(HttpUtility.HtmlEncode(s.MailAddress)).Append(")").Append(Resources.ImportUsers.CustomResource3).Append(HttpUtility.HtmlEncode(subjectRef)).Append(Resources.ImportUsers.CustomResource4).Append(HttpUtility.HtmlEncode(wg.WorkgroupName) + String.Format(" (Id:{0})", wgId));
                                            newUsers.Add(sb.ToString());
                                        }
                                        else
                                        {
                                            StringBuilder sb = new StringBuilder();
                                            sb.Append(Resources.ImportUsers.CustomResource5).Append(HttpUtility.HtmlEncode(wg.WorkgroupName) + String.Format(" (Id:{0})", wgId)).Append(Resources.ImportUsers.CustomResource6).Append(currentRow).Append(Resources.ImportUsers.CustomResource7);
                                            badRows.Add(sb.ToString());
                                        }
                                    }
                                    else
                                    {
                                        //build new users message shown when finish import
                                        StringBuilder sb = new StringBuilder();
                                        sb.Append(Resources.ImportUsers.CustomResource2).Append(HttpUtility.HtmlEncode(s.FullName)).Append("(").Append(HttpUtility.HtmlEncode(s.MailAddress)).Append(")").Append(Resources.ImportUsers.CustomResource8).Append(HttpUtility.HtmlEncode(wg.WorkgroupName) + String.Format(" (Id:{0})", wgId));
                                        if (existingLoginSource)
                                        {
                                            sb.Append(String.Format(Resources.ImportUsers.CustomResource17, HttpUtility.HtmlEncode(extSource)));
                                        }
                                        newUsers.Add(sb.ToString());
                                    }


                                    // Stops at the first administered workgroup with this ID.
                                    break;
                                }
                            }


                            //wg does not exist
                            if (workgroupExist == 0)
                            {
                                StringBuilder sb = new StringBuilder();

                                sb.Append(Resources.ImportUsers.ExMsg7).Append(String.Format(" ({0})", wgId)).Append(Resources.ImportUsers.CustomResource6).Append(currentRow);
                                badRows.Add(sb.ToString());
                            }
                        
                        }
                    }
                    catch (TaraUserException taraE)
                    {
                        StringBuilder sb = new StringBuilder();
                        // The full exception message is placed in the span's title tooltip; the
                        // visible text shows only the row number and the exception code.
                        sb.Append("<span title=\"").Append(HttpUtility.HtmlEncode(taraE.Message)).Append("\">").Append(Resources.ImportUsers.CustomResource9).Append(currentRow).Append(Resources.ImportUsers.CustomResource10).Append(taraE.ExceptionCode).Append("</span>");
                        badRows.Add(sb.ToString());
                    }
                    catch (Exception ex)
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(Resources.ImportUsers.CustomResource9).Append(currentRow).Append(Resources.ImportUsers.CustomResource11).Append(HttpUtility.HtmlEncode(ex.Message));
                        badRows.Add(sb.ToString());
                    }

                    currentRow++;

                }

                // Parser errors are appended after all row messages and carry no row number of
                // their own apart from what their message contains.
                foreach (ErrorInfo info in engine.ErrorManager.Errors)
                {
                    badRows.Add(HttpUtility.HtmlEncode(info.ExceptionInfo.Message));
                }

                repeater_badUsers.DataSource = badRows;
                repeater_newUsers.DataSource = newUsers;

                // The total is parsed records plus parser errors: 8 parsed and 2 rejected gives
                // 10. The bad count is a count of messages, not rows, so one row with two unknown
                // workgroups adds 2.
                lbl_BadRows.Text = newUsers.Count + Resources.ImportUsers.CustomResource12 + badRows.Count + Resources.ImportUsers.CustomResource13 + (users.Length + engine.ErrorManager.ErrorCount) + Resources.ImportUsers.CustomResource14 + HttpUtility.HtmlEncode(Path.GetFileName(file.FileName));
                lbl_BadRows.CssClass = "errorlabel";
                lbl_BadRows.Visible = true;

                // Page-level DataBind binds both repeaters set just above.
                DataBind();
            }
            finally
            {
                // On the normal path both streams are already closed and set to null, so only the
                // streams left open by an exception are closed here. The temp file is deleted on
                // every path, including the early returns.
                Utils.CloseStreamSilent(outputFs);

                if (sr != null)
                {
                    sr.Close();
                }

                Utils.DeleteFileSilent(rawFilePath);
            }

        }
        #endregion Event Handlers

        /// <summary>
        /// Import is allowed only when "EnableUserImport" is permitted on the root workgroup.
        /// Otherwise the page throws instead of showing a message.
        /// </summary>
        private void PageValidation()
        {
            if (!_bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnableUserImport"))
            {
                throw new TaraException("import user not enabled");
            }
        }

        /// <summary>
        /// Shows the expected header built from ValidColumnsNames, with a comma after every name,
        /// including the last.
        /// </summary>
        private void FatalBadRowsError()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(Resources.ImportUsers.CustomResource15 + "<br>").Append(Resources.ImportUsers.CustomResource16);

            foreach (string vn in ValidColumnsNames)
            {
                sb.Append(vn).Append(",");
            }

            lbl_BadRows.Text = sb.ToString();
            lbl_BadRows.Visible = true;

        }
        #region Main Code

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
		}
		#endregion

        /// <summary>
        /// FileHelpers maps fields by declaration order, so this order must match
        /// ValidColumnsNames. IgnoreFirst(1) skips the header that was already checked. Each field
        /// may be quoted or unquoted.
        /// </summary>
        [DelimitedRecord(",")]
        [IgnoreFirst(1)]
        public class UserData
        {
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string emailAddress;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string fullName;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string userName;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string workgroupId;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string workgroupRole;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string password;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string extSource;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string userType;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string homeWorkgroupId;
            [FieldQuoted('"', QuoteMode.OptionalForBoth)]
            public string extRef;
        }

        #endregion Main Code

    }
}
