/*
 * Bulk-creates users and workgroup memberships from a CSV file, then reports the outcome in a
 * message box and a log file. The browse button only fills the path box, and the upload handler
 * does all the work. It creates the business-services manager on first use and copies the file to
 * a temp path to check the header row. It then parses the records with FileHelpers into UserData
 * and processes each record under the sysadmin login context, finding or creating a subject and
 * trying to add it to each listed workgroup. Every outcome becomes a text line in a good or bad
 * list, WriteToLog writes both lists after the loop, and a finally block deletes the temp copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SelnoMex.Tara.AdminClient
{
    using FileHelpers;
    using global::Selnomex.Tara.BSFactory;
    using global::Selnomex.Tara.BSInterface;
    using global::Selnomex.Tara.BSInterface.DTOs;
    using global::Selnomex.Tara.BusinessServices;
    using global::Selnomex.Tara.Common;
    using global::Selnomex.Tara.Shared;
    using global::Selnomex.Tara.SystemConnectorCommon;

    /// <summary>
    /// Dialog form whose InitializeComponent builds the controls and wires the two button handlers.
    /// </summary>
    public class ImportUsers : Form
    {
        /// <summary>
        /// Null until the first upload; every later upload from the same form instance reuses it.
        /// </summary>
        private BSManager _bsMgr;
        /// <summary>
        /// Runtime directory passed to BSFactory; set only on the first upload, from the process's
        /// current directory.
        /// </summary>
        private string _appDir;

        /// <summary>
        /// One CSV record. FileHelpers maps columns to these fields by declaration order, so the
        /// order must match ValidColumnsNames. IgnoreFirst(1) skips the header row, which the
        /// upload handler has already checked. Any field may be wrapped in double quotes, but a
        /// quoted value cannot span lines. The import treats blank cells as unset through
        /// IsNullOrEmpty checks.
        /// </summary>
        [DelimitedRecord(",")]
        [IgnoreFirst(1)]
        public class UserData
        {
            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string emailAddress;

            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string fullName;

            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string userName;

            /// <summary>
            /// One or more numeric workgroup ids separated by colons, e.g. "12:15".
            /// </summary>
            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string workgroupId;

            /// <summary>
            /// One role title, applied to every workgroup listed in workgroupId.
            /// </summary>
            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string workgroupRole;

            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string password;

            /// <summary>
            /// Blank means "SelleTra:NativeUser".
            /// </summary>
            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string extSource;

            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string userType;

            /// <summary>
            /// Optional; when blank, the first id in workgroupId becomes a new user's home
            /// workgroup.
            /// </summary>
            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string homeWorkgroupId;

            /// <summary>
            /// Ignored for native users; for other sources, a non-blank value skips the external
            /// user search when creating a user.
            /// </summary>
            [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
            public string extRef;
        }

        /// <summary>
        /// Expected header cells, compared by position and ignoring case; the order mirrors the
        /// UserData fields, and FatalBadRowsError lists them for the user.
        /// </summary>
        protected static string[] ValidColumnsNames = { "Email address","Full name","User name","Workgroup Id","Workgroup Role","Password","ExtSource","UserType","Home Workgroup Id","ExtRef" };

        /// <summary>
        /// Relative name, so the log lands in the process's current directory and is replaced on
        /// each upload.
        /// </summary>
        protected const string LOGFILENAME = "Import users.log";

        public ImportUsers()
        {
            InitializeComponent();
            // Configures log4net from the application's configuration file when the form is
            // created.
            log4net.Config.XmlConfigurator.Configure();
        }

      
        /// <summary>
        /// Only fills the path box; nothing is read until Upload is clicked, so a path can also be
        /// typed by hand.
        /// </summary>
        private void btn_Browse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Empty filter description with a pattern that lists only .csv files.
            dlg.Filter = "|*.csv";

            DialogResult result = dlg.ShowDialog();

            if (result == DialogResult.OK)
            {
                this.tb_filePath.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Runs the whole import synchronously on the UI thread. The steps run in order: check the
        /// file, create the manager if needed, validate the header from a temp copy, parse the
        /// records, then handle each record and collect messages into goodrows and badrows. A
        /// failure inside one record is caught and logged, so later records still run. Failures
        /// before the loop, such as a missing file or a bad header, show a message box and return
        /// without writing the log.
        /// </summary>
        private void btn_Upload_Click(object sender, EventArgs e)
        {
            string inputfile = this.tb_filePath.Text;

            FileInfo finfo = new FileInfo(inputfile);

            if (!finfo.Exists)
            {
                MessageBox.Show("File does not exist!");
                return;
            }

            // An empty file is refused here, before any manager is created.
            if (finfo.Name.Length == 0 || finfo.Length == 0)
            {
                MessageBox.Show("File name or size length is zero!");
                return;
            }

            // Runs once per form; later uploads skip this block.
            if (this._bsMgr == null)
            {
                String dir = Environment.CurrentDirectory;
                // A current directory ending in "Debug" gets the runtime folder four levels up;
                // any other directory uses its parent.
                if (dir.EndsWith("Debug"))
                {
                    _appDir = Path.Combine(dir, "..\\..\\..\\..\\Main\\Runtime"); //for running in debug mode, running from admin client gui  
                }
                else
                {
                    _appDir = Path.Combine(dir, ".."); //for running from admin client console
                }

                this._bsMgr = (BSManager)BSFactory.GetBSManager(this._appDir);
            }

            string tempfilename = _bsMgr.GetTempFilename("userimport", "csv");
            // Any dash in the returned temp name becomes an underscore.
            tempfilename = tempfilename.Replace('-', '_');
            FileStream fout = null;
            FileStream fin = null;
            StreamReader reader = null;

            try
            {
                //copy to temp location
                fin = new FileStream(inputfile, FileMode.Open, FileAccess.Read);
                fout = new FileStream(tempfilename, FileMode.Create);
                Utils.CopyStream(fin, fout);

                // The copy must be closed before the reader opens the same path.
                fout.Close();
                fout = null;
                reader = new StreamReader(tempfilename);
                // Only the first line of the copy is read; the records themselves are parsed from
                // the original file further down.
                string headerrow = reader.ReadLine(); //check header row has correct number of columns
                ArrayList badrows = new ArrayList();
                ArrayList goodrows = new ArrayList(); // successfully imported records

                // ReadLine returns null only when the copy has no lines at all.
                if (headerrow == null)
                {
                    MessageBox.Show("No header row!");
                    return;
                }
                else
                {
                    // Split is on bare commas, so the header must hold exactly ten comma-separated
                    // names, e.g. "Email address,Full name,...,ExtRef".
                    string[] usercolumns = headerrow.Split(',');

                    if (usercolumns.GetLength(0) != ValidColumnsNames.GetLength(0))
                    {
                        // Returning here skips the log file, while finally still closes the
                        // streams and deletes the temp copy.
                        FatalBadRowsError();
                        return;
                    }
                    else //check that all column names are the same
                    {
                        // Each header cell adds one when it matches, case-insensitively, the valid
                        // name at the same position. Column order is checked, because fields are
                        // read by position.
                        int columncount = 0;
                        for (int i = 0; i < usercolumns.GetLength(0); i++)
                        {
                            foreach (string matchstr in ValidColumnsNames)
                            {
                                if (matchstr == ValidColumnsNames[i] && (string.Compare(matchstr, usercolumns[i], true, System.Globalization.CultureInfo.InvariantCulture) == 0))
                                {
                                    columncount++;
                                }
                            }
                        }
                        // Ten matches are needed, one per position; a misspelt or reordered cell
                        // leaves the count short.
                        if (columncount != ValidColumnsNames.GetLength(0))
                        {
                            FatalBadRowsError();
                            return;
                        }
                    }
                }
                // The reader and source stream are closed before FileHelpers opens the original
                // file.
                reader.Close();
                reader = null;
                fin.Close();
                fin = null;
                // Parses the original file as UTF-8, not the temp copy; the header is skipped by
                // the UserData attributes.
                FileHelperEngine engine = new FileHelperEngine(typeof(UserData), Encoding.UTF8);
                // Malformed records are kept in ErrorManager.Errors and left out of uds instead of
                // stopping the read; they are added to badrows after the loop.
                engine.ErrorManager.ErrorMode = ErrorMode.SaveAndContinue;
                UserData[] uds = engine.ReadFile(inputfile) as UserData[];
                // Row 1 is the header, so the first record is row 2. The counter moves once per
                // parsed record, so records rejected by the engine are not counted.
                int linenum = 2;
                // Every lookup and save in the loop runs through this sysadmin context. The
                // workgroup list is fetched once, and a listed id must appear in it before a
                // membership is made.
                LoginContext slc = this._bsMgr.AuthenticationManager.GetSysadminLoginContext();
                WorkgroupDTO[] workgroups = this._bsMgr.ListWorkgroupsForSubject(slc, slc.SubjectId, "WORKGROUPADMIN", false, true);
                foreach (UserData ud in uds)
                {
                    // Fresh DTOs per record; subject and ses may be replaced below by an existing
                    // or looked-up user.
                    SubjectDTO subject = new SubjectDTO();
                    SubjectExtSourceDTO ses = new SubjectExtSourceDTO();

                    // Reused for every workgroup of this record; its workgroup id and role are
                    // overwritten on each pass.
                    WorkgroupMemberDTO wgMember = new WorkgroupMemberDTO();
                    bool subjectExists = false;
                    // Set when an existing user's login source is saved, so the "already exists"
                    // message can add that the ExtSource was updated.
                    bool subjectExternalAuthsUpdate = false;

                    try
                    {

                        subject.FullName = ud.fullName;
                        subject.MailAddress = ud.emailAddress;
                        subject.LicenseAgreed = false;

                        string extSource = ud.extSource;
                        if (string.IsNullOrEmpty(extSource))
                        {
                            extSource = "SelleTra:NativeUser";
                        }

                        ses.ExtSource = extSource;

                        string subjectRef = ud.userName;
                        ses.SubjectRef = subjectRef;

                        var password = ud.password;

                        string userType = ud.userType;

                        string strHomeWorkgroupId = ud.homeWorkgroupId;

                        // Native users never keep an ExtRef; e.g. a row with a blank ExtSource and
                        // ExtRef "abc" is treated as native, and "abc" is dropped.
                        string extRef = ses.ExtSource == "SelleTra:NativeUser" ? null : ud.extRef;

                        string strWorkgroupId = ud.workgroupId;
                        // e.g. "12:15" gives {"12","15"}, while a blank cell gives an empty array
                        // that is refused just below. The strings are converted to numbers only
                        // when used, so with "12:x" the id 12 is handled before "x" throws a
                        // FormatException, which the generic catch logs.
                        string[] wgArr = string.IsNullOrEmpty(strWorkgroupId) ? Array.Empty<string>() : strWorkgroupId.Split(':');

                        if (wgArr.Length < 1)
                        {
                            throw new TaraUserException(TaraUserExceptionCode.InvalidWorkgroup, "Invalid workgroup Id at line " + linenum, null);
                        }

                        // A blank email passes this check; only a non-blank email must be valid.
                        if (!string.IsNullOrEmpty(subject.MailAddress) && !EmailUtils.ValidateEmail(subject.MailAddress))
                        {
                            throw new TaraUserException(TaraUserExceptionCode.InvalidEmailAddress, "Invalid mail address at line " + linenum, null);
                        }

                        // At least one of email and username is needed to find or create the user.
                        if (string.IsNullOrEmpty(subject.MailAddress) && string.IsNullOrEmpty(subjectRef))
                        {
                            throw new TaraUserException(TaraUserExceptionCode.InvalidEmailAddress, "Invalid mail address and username at line " + linenum, null);
                        }

                        // Email is tried first; the username, within the row's ExtSource, is tried
                        // only if email found nobody.
                        SubjectDTO existingUser = null;
                        if (!string.IsNullOrEmpty(subject.MailAddress))
                        {
                            existingUser = this._bsMgr.GetSubjectByEmail(slc, subject.MailAddress);
                        }

                        if (!string.IsNullOrEmpty(subjectRef) && existingUser == null)
                        {
                            existingUser = this._bsMgr.GetSubjectBySubjectRef(slc, subjectRef, extSource, false);
                        }

                        // The stored subject replaces the row data; its name and email are not
                        // taken from the file except in the single-source case below.
                        if (existingUser != null)
                        {
                            subjectExists = true;
                            subject = existingUser;
                        }

                        int subjectId;

                        if (subjectExists)
                        {
                            subjectId = existingUser.ObjectId;

                            /*
                             * ACI-5608
                             * when a user in multi ExtSources with the same <name, email>
                             * try to update external authentication of one of the ExtSources
                             * this will append a new ExtSource instead of updating the existing ExtSource with the <name, email>
                            */
                            if (!string.IsNullOrEmpty(extRef) && !string.IsNullOrEmpty(ud.extSource))
                            {
                                // Reaching here means extRef is non-blank, which also means the
                                // file named a non-native ExtSource. The subject is reloaded so
                                // that its LoginSources can be searched.
                                existingUser = this._bsMgr.GetSubject(slc, subjectId, true);

                                var subjectExtSourceDtos = existingUser.LoginSources;
                                var sourceUpdated = false;

                                if (subjectExtSourceDtos != null)
                                {
                                    foreach (var subjectExtSourceDto in subjectExtSourceDtos)
                                    {
                                        // Matches the exact, case-sensitive ExtSource string; only
                                        // the first match is updated, and the loop then stops.
                                        if (subjectExtSourceDto.ExtSource.Equals(ud.extSource))
                                        {
                                            subjectExtSourceDto.ExtRef = extRef;
                                            subjectExtSourceDto.SubjectRef = subjectRef;
                                            subjectExtSourceDto.Active = true;
                                            this._bsMgr.SaveSubjectExtSource(slc, subjectId, subjectExtSourceDto, password, false);

                                            sourceUpdated = true;
                                            subjectExternalAuthsUpdate = true;
                                            break;
                                        }
                                    }

                                    if (sourceUpdated && subjectExtSourceDtos.Length == 1)
                                    {
                                        // ACI-6170
                                        // when updating single ExtSource of an existing user, update subject.FullName as extSource could have name changed

                                        existingUser.FullName = ud.fullName;
                                        _bsMgr.SaveSubject(slc, existingUser);
                                    }
                                }

                                // No login source had this ExtSource, so a new active one is added
                                // to the same subject.
                                if (!sourceUpdated)
                                {
                                    var sesNew = new SubjectExtSourceDTO();
                                    sesNew.ExtSource = ud.extSource;
                                    sesNew.ExtRef = extRef;
                                    sesNew.SubjectRef = subjectRef;
                                    sesNew.Active = true;
                                    this._bsMgr.SaveSubjectExtSource(slc, subjectId, sesNew, password, false);

                                    subjectExternalAuthsUpdate = true;
                                }
                            }
                        }
                        else
                        {

                            // New user: a native user is created active with no external lookup.
                            if (extSource == "SelleTra:NativeUser")
                            {
                                subject.Active = true;
                                ses.Active = true;
                            }
                            else if (!string.IsNullOrEmpty(extRef))
                            {
                                // no need to resolve extRef
                                var systemConnector = this._bsMgr.GetSystemConnectorDTO(extSource);
                                // The ExtSource must name a known system connector; otherwise the
                                // row fails.
                                if (systemConnector is null)
                                {
                                    throw new TaraUserException(TaraUserExceptionCode.InternalError, "Invalid extSource at line " + linenum, null);
                                }

                                subject.Active = true;
                                ses.Active = true;
                            }
                            else
                            {
                                // extSource is not native user; ExtRef is null, resolve extRef using email address when it is set.

                                AbstractExternalSessionData origExternalSession = slc.ExternalSession;

                                // While searching, the sysadmin's external session is swapped for
                                // one logged into this ExtSource. The finally block puts the
                                // original session back, even when the search throws.
                                var systemConnector = this._bsMgr.GetSystemConnectorDTO(extSource);
                                if (systemConnector.UsesExternalSessions)
                                {
                                    slc.ExternalSession = this._bsMgr.LoginSysadminIntoExternalSystem(slc, extSource);
                                }

                                SubjectDTO userLookup = null;
                                try
                                {
                                // A username already linked to this ExtSource is tried first; the
                                // external search runs only when that returns nothing.
                                if (!string.IsNullOrEmpty(subjectRef))
                                {
                                    userLookup = this._bsMgr.GetSubjectBySubjectRef(slc, subjectRef, extSource, true);
                                }

                                if (userLookup is null)
                                {
                                    ExternalUserDTO[] searchMatches;

                                    // The search text is the email when present, else the
                                    // username, passed in all three search positions.
                                    if (!string.IsNullOrEmpty(subject.MailAddress))
                                    {
                                        searchMatches = this._bsMgr.FindExternalUsers(slc, extSource, subject.MailAddress, subject.MailAddress, subject.MailAddress, true);
                                    }
                                    else if (!string.IsNullOrEmpty(subjectRef))
                                    {
                                        searchMatches = this._bsMgr.FindExternalUsers(slc, extSource, subjectRef, subjectRef, subjectRef, true);
                                    }
                                    else
                                    {
                                        throw new TaraUserException(TaraUserExceptionCode.InternalError, $"Unable to resolve mail address or username at line {linenum} for ExtSource {extSource}", null);
                                    }

                                    if (searchMatches is null || searchMatches.Length == 0)
                                    {
                                        throw new TaraUserException(TaraUserExceptionCode.InternalError, $"Unable to resolve mail address or username at line {linenum} for ExtSource {extSource}", null);
                                    }

                                    // Matches are checked in result order, each first by email
                                    // (ignoring case) and then by the username on its first login
                                    // source; the first match passing either test wins. If none
                                    // passes, userLookup stays null.
                                    foreach (var authenticateMatch in searchMatches)
                                    {
                                        if (!string.IsNullOrEmpty(subject.MailAddress)
                                            && string.Compare(authenticateMatch.MailAddress, subject.MailAddress, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                        {
                                            userLookup = SyncSupport.ConvertExternalUserToSubjectDto(authenticateMatch);
                                            // The looked-up login source replaces ses, so its
                                            // SubjectRef comes from the external system; ExtSource
                                            // is set again below.
                                            ses = userLookup.LoginSources[0];
                                            break;
                                        }

                                        var matchSubject = SyncSupport.ConvertExternalUserToSubjectDto(authenticateMatch);
                                        if (matchSubject.LoginSources != null && matchSubject.LoginSources.Length > 0
                                            && (!string.IsNullOrEmpty(subjectRef) && string.Compare(subjectRef, matchSubject.LoginSources[0].SubjectRef, true, System.Globalization.CultureInfo.InvariantCulture) == 0))
                                        {
                                            ses = matchSubject.LoginSources[0];
                                            userLookup = matchSubject;
                                            break;
                                        }
                                    }
                                }

                                }
                                finally
                                {
                                    if (systemConnector.UsesExternalSessions)
                                    {
                                        this._bsMgr.LogoutSysadminFromExternalSystem(slc, extSource, slc.ExternalSession);
                                    }

                                    slc.ExternalSession = origExternalSession;
                                }

                                // The row's name and email give way to the external user's data.
                                subject = userLookup;
                            }

                            // Forces the row's ExtSource onto whichever ses is in use, including
                            // one taken from the lookup.
                            ses.ExtSource = extSource;

                            // New users need all three values, so a username-only native row
                            // passes the earlier check but fails here.
                            if (string.IsNullOrEmpty(subject.FullName) ||
                                string.IsNullOrEmpty(ses.SubjectRef) ||
                                string.IsNullOrEmpty(subject.MailAddress))
                            {
                                throw new TaraUserException(TaraUserExceptionCode.InternalError, "Email address, full name or username not set at line " + linenum, null);
                            }

                            // ObjectId 0 means the subject has not been saved yet; a looked-up
                            // subject that already has an id is reused as is.
                            if (subject.ObjectId == 0)
                            {
                                if (string.IsNullOrEmpty(userType))
                                {
                                    userType = "";
                                }

                                UserTypeDTO[] userTypes = this._bsMgr.ListUserTypes(slc);
                                // Titles are compared ignoring case, e.g. "manager" matches a type
                                // titled "Manager"; a blank cell is compared as "".
                                UserTypeDTO userTypeInUse = userTypes.FirstOrDefault(t => string.Compare(t.Title, userType, true, System.Globalization.CultureInfo.InvariantCulture) == 0) ?? userTypes[0]; // defualt user type is first type in record
                                subject.UserType = userTypeInUse.Title;

                                int hwgId;

                                // e.g. workgroups "12:15" with a blank home id give home workgroup
                                // 12.
                                if (string.IsNullOrEmpty(strHomeWorkgroupId))
                                {
                                    var strwgArr = wgArr.First();
                                    hwgId = Convert.ToInt32(strwgArr); // only process the first WG
                                }
                                else
                                {
                                    hwgId = Convert.ToInt32(strHomeWorkgroupId);
                                }

                                // Zero is refused here; a taskgroup is refused just after.
                                if (hwgId == 0)
                                {
                                    throw new TaraUserException(TaraUserExceptionCode.InvalidHomeWorkgroup, "Invalid home workgroup Id at line " + linenum, null);
                                }

                                subject.HomeWorkgroupId = hwgId;
                                bool isTaskgroup = _bsMgr.GetWorkgroup(slc, subject.HomeWorkgroupId).IsTaskgroup;
                                if (isTaskgroup)
                                {
                                    throw new TaraUserException(TaraUserExceptionCode.InvalidHomeWorkgroup, $"Invalid home workgroup Id at line {linenum}", string.Empty);
                                }

                                // The subject is saved first because its new id is needed for the
                                // login source.
                                subjectId = this._bsMgr.SaveSubject(slc, subject);
                                ses.SubjectId = subjectId;

                                if (!string.IsNullOrEmpty(extRef))
                                {
                                    ses.ExtRef = extRef;
                                }

                                this._bsMgr.SaveSubjectExtSource(slc, subjectId, ses, password, false);
                            }
                            else
                            {
                                subjectId = subject.ObjectId;
                            }
                        }

                        wgMember.SubjectId = subjectId;

                        // An id missing from the fetched list adds a bad row but does not stop the
                        // remaining ids. Memberships saved for earlier ids stay saved if a later
                        // id throws.
                        foreach (string strwg in wgArr)
                        {
                            int workgroupId = 0;
                            int newWorkgroupId = Convert.ToInt32(strwg);

                            foreach (WorkgroupDTO wg in workgroups)
                            {
                                if (wg.ObjectId == newWorkgroupId)
                                {
                                    workgroupId = wg.ObjectId;
                                    wgMember.WorkgroupId = workgroupId;

                                    string workgroupRole = ud.workgroupRole;
                                    // The same role cell is checked on every matched workgroup, so
                                    // an unknown role fails at the first listed id found in the
                                    // list.
                                    if (this._bsMgr.PermissionSets.GetWorkgroupRole(workgroupRole) == null)
                                    {
                                        throw new TaraUserException(TaraUserExceptionCode.InvalidRole, "Invalid workgroup role at line " + linenum, null);
                                    }

                                    // "Delegator" is a case-sensitive substring test. Such roles
                                    // are refused when the home workgroup is SelleTra-licensed
                                    // but lacks the delegation feature.
                                    if (workgroupRole.Contains("Delegator"))
                                    {
                                        bool isSelleTraed = _bsMgr.IsSelleTraLicensedForWorkgroup(slc, subject.HomeWorkgroupId);
                                        bool isLicensed = _bsMgr.IsManagerialDelegationFeatureLicensedForWorkgroup(slc, subject.HomeWorkgroupId);
                                        if (isSelleTraed && !isLicensed)
                                        {
                                            throw new TaraUserException(TaraUserExceptionCode.ManagerialDelegationNotLicenced,
                                                "Managerial Delegation feature is not enabled for home workgroup Id" + $" ({subject.HomeWorkgroupId})" + $" at line {linenum}",
                                                string.Empty);
                                        }
                                    }

                                    // account for Monitor permission
                                    if (wg.IsAllMonitor && !workgroupRole.Contains("Monitor"))
                                    {
                                        // The role's flags plus MONITOR form the target set. The
                                        // loop keeps the title of any role whose flags equal that
                                        // set (same count, none missing), and the last such role
                                        // wins; if none is found, the row's role is kept. E.g. a
                                        // role with flags {A, B} is swapped for one with {A, B,
                                        // MONITOR}.
                                        PermissionSet permSet = _bsMgr.PermissionSets.GetWorkgroupRole(workgroupRole);
                                        var permFlags = new HashSet<string>(permSet.Flags);
                                        permFlags.Add("MONITOR");

                                        if (permFlags != null)
                                        {
                                            List<PermissionSet> permSets = _bsMgr.PermissionSets.ListWorkgroupRoles(slc);
                                            wgMember.WorkgroupRole = workgroupRole;

                                            foreach (var ps in permSets)
                                            {
                                                if (ps.Flags.Count == permFlags.Count)
                                                {
                                                    var exceptList = permFlags.Except(ps.Flags).ToList();
                                                    if (exceptList.Count == 0)
                                                    {
                                                        wgMember.WorkgroupRole = ps.Title;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        wgMember.WorkgroupRole = workgroupRole;
                                    }

                                    // A blank compose role is sent as an empty string.
                                    if (string.IsNullOrEmpty(wgMember.ComposeRole))
                                    {
                                        wgMember.ComposeRole = "";
                                    }

                                    // An existing membership is left unchanged and reported as a
                                    // good row, so goodrows counts memberships handled, not users
                                    // added.
                                    WorkgroupMemberDTO wgMemberExists = this._bsMgr.GetWorkgroupMember(slc, subjectId, workgroupId);

                                    if (wgMemberExists == null)
                                    {
                                        // A locked workgroup, identified by its ExtSource and
                                        // ExtRef, takes no new members and adds a bad row instead.
                                        if (!this._bsMgr.IsLockedWorkgroup(wg.ExtSource, wg.ExtRef))
                                        {
                                            this._bsMgr.SaveWorkgroupMember(slc, wgMember);

                                            StringBuilder success = new StringBuilder();
                                            success.Append("User ").Append(subject.FullName).Append("(").Append(subject.MailAddress).Append(")")
                                                .Append(" has been added with a username of ")
                                                .Append(subjectRef)
                                                .Append(" to the workgroup ")
                                                .Append(wg.WorkgroupName + string.Format(" (Id:{0})", newWorkgroupId))
                                                .Append(".");

                                            goodrows.Add(success.ToString());
                                        }
                                        else
                                        {
                                            StringBuilder badrow = new StringBuilder();
                                            badrow.Append("The workgroup ").Append(wg.WorkgroupName + string.Format(" (Id:{0})", newWorkgroupId))
                                            .Append(" at line ").Append(linenum).Append(" is locked and cannot have members added to it.");
                                            badrows.Add(badrow.ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Logs to .log file for existing user and external auth properties update
                                        StringBuilder existingUserStr = new StringBuilder();
                                        existingUserStr.Append("User ").Append(subject.FullName)
                                        .Append("(")
                                        .Append(subject.MailAddress).Append(")")
                                        .Append(" already exists in the workgroup ")
                                        .Append(wg.WorkgroupName + string.Format(" (Id:{0})", newWorkgroupId));

                                        if (subjectExternalAuthsUpdate)
                                        {
                                            existingUserStr.Append(". ExtSource ")
                                                .Append($"{extSource}")
                                                .Append(" updated");
                                        }

                                        goodrows.Add(existingUserStr.ToString());
                                    }
                                    break; // found workgroup
                                }
                            }

                            // Still 0 when the id was not in the fetched list.
                            if (workgroupId == 0)
                            {
                                StringBuilder badrow = new StringBuilder();
                                badrow.Append("Invalid workgroup Id").Append(string.Format(" ({0})", newWorkgroupId)).Append(" at line ").Append(linenum);
                                badrows.Add(badrow.ToString());
                            }
                        }
                    }
                    catch (TaraUserException tue)
                    {
                        StringBuilder badrow = new StringBuilder();
                        badrow.Append(tue.Message).Append("Line ").Append(linenum).Append(" has failed with the error ").Append(tue.ExceptionCode);
                        badrows.Add(badrow.ToString());
                    }
                    catch (Exception ex)
                    {
                        StringBuilder badrow = new StringBuilder();
                        // Any other failure, such as a non-numeric workgroup id, is logged by its
                        // message, and the loop goes on.
                        badrow.Append("Line ").Append(linenum).Append(" has failed with the message ").Append(ex.Message);
                        badrows.Add(badrow.ToString());
                    }
                    // Advanced after both success and failure, so each parsed record gets its own
                    // number.
                    linenum++;
                }

                // add any records that have format issues
                foreach (ErrorInfo err in engine.ErrorManager.Errors)
                {
                    // Only the engine's error message is kept for malformed records.
                    badrows.Add(err.ExceptionInfo.Message);
                }

                WriteToLog(goodrows, badrows); // write to log file

                // The counts are of messages, not users: one user added to two workgroups gives
                // two good items. The row total adds parsed and rejected records, e.g. 5 parsed
                // plus 1 malformed gives 6.
                MessageBox.Show(
                    goodrows.Count + " items(s) added, " +
                    badrows.Count + " item(s) bad. " +
                    ((uds.Length + engine.ErrorManager.ErrorCount)) + " row(s) in file " + Path.GetFileName(finfo.Name) +
                    "\n" + "Please refer to \"" + LOGFILENAME + "\" for details.");
            }
            finally
            {
                // Runs on every exit, including the early returns, so open streams are closed and
                // the temp copy is deleted.
                Utils.CloseStreamSilent(fout);
                if (reader != null)
                {
                    reader.Close();
                }
                if (fin != null)
                {
                    fin.Close();
                }
                Utils.DeleteFileSilent(tempfilename);
            }
        }

        /// <summary>
        /// Shown for both a wrong column count and a wrong column name; the listed names end with a
        /// trailing comma.
        /// </summary>
        private void FatalBadRowsError()
        {
            StringBuilder error = new StringBuilder();
            error.Append("Incorrect number of columns found in header row.\n")
                .Append("The valid columns are ");
            foreach (string columnname in ValidColumnsNames)
            {
                error.Append(columnname).Append(",");
            }
            MessageBox.Show(error.ToString());
        }


        /// <summary>
        /// Overwrites the log on every upload; the "Users added" count includes rows for members
        /// that already existed.
        /// </summary>
        private void WriteToLog(ArrayList goodRows, ArrayList badRows)
        {
            using (var writer = new StreamWriter(LOGFILENAME))
            {
                writer.WriteLine("Users added (" + goodRows.Count + ")");
                writer.WriteLine("----------------");
                foreach (string row in goodRows)
                {
                    writer.WriteLine(row);
                }

                writer.WriteLine("Invalid rows (" + badRows.Count + ")");
                writer.WriteLine("-----------------");
                foreach (string row in badRows)
                {
                    writer.WriteLine(row);
                }
            }
        }

        #region " Declarations "
        /// <summary>
        /// Controls built by InitializeComponent; the handlers use only tb_filePath.
        /// </summary>
        private Button btn_Browse;
        private Button btn_Upload;
        private Label lbl_file;
        private TextBox tb_filePath;
        private Label lbl_notesText;
        private Label lbl_notes;
        private Label label1;
        private Label lbl_selectCSV;
        private Label label2;
        private IContainer components = null;
        #endregion

        #region " methods "
        /// <summary>
        /// Disposes the components container when present, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and positions the controls with layout suspended, wires btn_Browse and btn_Upload
        /// to their click handlers, and loads the notes label text from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportUsers));
            this.btn_Browse = new System.Windows.Forms.Button();
            this.btn_Upload = new System.Windows.Forms.Button();
            this.lbl_file = new System.Windows.Forms.Label();
            this.tb_filePath = new System.Windows.Forms.TextBox();
            this.lbl_notesText = new System.Windows.Forms.Label();
            this.lbl_notes = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_selectCSV = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_Browse
            // 
            this.btn_Browse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Browse.Location = new System.Drawing.Point(343, 38);
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.Size = new System.Drawing.Size(75, 23);
            this.btn_Browse.TabIndex = 0;
            this.btn_Browse.Text = "Browse...";
            this.btn_Browse.UseVisualStyleBackColor = true;
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // btn_Upload
            // 
            this.btn_Upload.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Upload.Location = new System.Drawing.Point(448, 38);
            this.btn_Upload.Name = "btn_Upload";
            this.btn_Upload.Size = new System.Drawing.Size(75, 23);
            this.btn_Upload.TabIndex = 1;
            this.btn_Upload.Text = "Upload";
            this.btn_Upload.UseVisualStyleBackColor = true;
            this.btn_Upload.Click += new System.EventHandler(this.btn_Upload_Click);
            // 
            // lbl_file
            // 
            this.lbl_file.AutoSize = true;
            this.lbl_file.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_file.Location = new System.Drawing.Point(17, 43);
            this.lbl_file.Name = "lbl_file";
            this.lbl_file.Size = new System.Drawing.Size(31, 15);
            this.lbl_file.TabIndex = 2;
            this.lbl_file.Text = "File";
            // 
            // tb_filePath
            // 
            this.tb_filePath.Location = new System.Drawing.Point(51, 40);
            this.tb_filePath.Name = "tb_filePath";
            this.tb_filePath.Size = new System.Drawing.Size(290, 20);
            this.tb_filePath.TabIndex = 3;
            // 
            // lbl_notesText
            // 
            this.lbl_notesText.Location = new System.Drawing.Point(18, 91);
            this.lbl_notesText.Name = "lbl_notesText";
            this.lbl_notesText.Size = new System.Drawing.Size(753, 220);
            this.lbl_notesText.TabIndex = 4;
            this.lbl_notesText.Text = resources.GetString("lbl_notesText.Text");
            this.lbl_notesText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_notes
            // 
            this.lbl_notes.AutoSize = true;
            this.lbl_notes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_notes.Location = new System.Drawing.Point(17, 68);
            this.lbl_notes.Name = "lbl_notes";
            this.lbl_notes.Size = new System.Drawing.Size(44, 15);
            this.lbl_notes.TabIndex = 5;
            this.lbl_notes.Text = "Notes";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 123);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(570, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "• All fields are mandatory except Password, ExtSource, UserType, Home Workgroup Id" +
    " and ExtRef.";
            // 
            // lbl_selectCSV
            // 
            this.lbl_selectCSV.AutoSize = true;
            this.lbl_selectCSV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_selectCSV.Location = new System.Drawing.Point(17, 20);
            this.lbl_selectCSV.Name = "lbl_selectCSV";
            this.lbl_selectCSV.Size = new System.Drawing.Size(236, 15);
            this.lbl_selectCSV.TabIndex = 7;
            this.lbl_selectCSV.Text = "Select a CSV file of users to upload:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(205, 97);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "must";
            // 
            // ImportUsers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(785, 313);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbl_selectCSV);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbl_notes);
            this.Controls.Add(this.lbl_notesText);
            this.Controls.Add(this.tb_filePath);
            this.Controls.Add(this.lbl_file);
            this.Controls.Add(this.btn_Upload);
            this.Controls.Add(this.btn_Browse);
            this.Name = "ImportUsers";
            this.Text = "Import Users";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
