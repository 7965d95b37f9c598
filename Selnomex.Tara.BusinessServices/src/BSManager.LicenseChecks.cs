/*
 * Implements the license and trusted-client parts of the business-service facade. Most public
 * methods first call ValidateLoginContext and then delegate to the license file, workgroup, user,
 * review or trusted-client managers. License lookups follow a chain from subject to home
 * workgroup, then to the workgroup's LicenseId, then to a LicenseFileDTO; license id 1 is treated
 * as the root license. DeleteLicenseFile moves workgroups and sublicenses to a parent license
 * inside one RDB transaction. ValidateSaveMasterLicense and the ValidateIs… helpers report failure
 * by throwing TaraUserException rather than by returning false.
 */
#region "Using directives"
using Aspose.Page;
using DocumentFormat.OpenXml.Office2013.Excel;
using HtmlAgilityPack;
using Jalroro.Zalverio.Common.Pdf;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.SharePoint.Client;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Licensing;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Text;
using System.Transactions;
using System.Windows.Forms;
using System.Xml.Serialization;
#endregion
namespace Selnomex.Tara.BusinessServices
{
    public partial class BSManager : BSInterface.BSInterface,
        BSInterface.Authentication.Methods,
        BSInterface.Subjects.Methods,
        BSInterface.Workgroups.Methods,
        BSInterface.Authorization.Methods,
        BSInterface.Reviews.Methods,
        BSInterface.Documents.Methods,
        BSInterface.Participants.Methods,
        BSInterface.DistLists.Methods,
        BSInterface.Feedback.Methods,
        BSInterface.Comments.Methods,
        BSInterface.Folders.Methods,
        BSInterface.TrustedClients.Methods,
        BSInterface.EmailQueues.Methods,
        BSInterface.SystemSettings.Methods,
        BSInterface.UserTypes.Methods,
        BSInterface.Subscription.Methods,
        BSInterface.SystemConnector.Methods,
        BSInterface.Reports.Methods,
        BSInterface.CommentsHistory.Methods,
        BSInterface.CommentsLike.Methods,
        BSInterface.Edits.Methods,
        BSInterface.EditVersions.Methods,
        BSInterface.Bookmarks.Methods,
        BSInterface.Cultures.Methods,
        BSInterface.BSResources.Methods,
        BSInterface.Events.Events,
        BSInterface.Archive.Methods,
        BSInterface.Configs.Methods,
        BSInterface.ReviewTypes.Methods,
        BSInterface.LicenseFiles.Methods,
        BSInterface.ServerInfo.Methods,
        BSInterface.StatusCodes.Methods,
        BSInterface.ReviewFlows.Methods,
        BSInterface.ControlSets.Methods,
        BSInterface.Delegate.Methods,
        BSInterface.OpenSpaces.Methods,
        BSInterface.LogFileManagement.Methods,
        BSInterface.ReviewMetrics.Methods,
        BSInterface.Paragraphs.Methods,
        BSInterface.IBusinessServiceRuntime
    {

        #region License File

        // Checks that an uploaded master license may be saved for workgroupId. It returns true or
        // throws a TaraUserException, so callers never see false. The checks run in a fixed order:
        // host name, workgroup id, signature, then the three emptiness checks for a new master
        // license, then the existing-sublicense check. The first failing check decides which
        // exception code the caller gets.
        private bool ValidateSaveMasterLicense(LoginContext loginContext, string licenseDetailsXml, int workgroupId, bool isNewMasterLicense)
        {
            // This DTO only carries the pretty-printed XML into the extraction call; the next
            // assignment replaces it, so the ParentLicenseFileId of 0 set here does not survive.
            LicenseFileDTO licenseFile = new LicenseFileDTO();
            licenseFile.ParentLicenseFileId = 0;
            licenseFile.LicenseDetailsXml = XmlUtils.PrettyPrint(licenseDetailsXml);

            // Every later check reads the extracted DTO: its host names, its WorkgroupId and its
            // LicenseDetailsXml.
            licenseFile = ExtractLicenseFileFromXml(loginContext, licenseFile.LicenseDetailsXml);

            // The three existence queries run before any check, even when isNewMasterLicense is
            // false and their results go unused.
            bool subWorkgroupExists = IsContainSubWorkgroup(loginContext, workgroupId);

            ListReviewDTO listReview = new ListReviewDTO();
            listReview.WorkgroupId = workgroupId;
            bool reviewExists = ListReviews(loginContext, listReview).Any();

            bool subjectExists = GetListOfSubjectsByHomeWorkgroupId(loginContext, workgroupId).Any();

            // The joined host names appear in the message text, e.g. "hostA,hostB", so the user
            // can see which machines the license names.
            if (!_licenseFileMgr.MatchCurrentHost(licenseFile))
                throw new TaraUserException(TaraUserExceptionCode.LicenseHostNameNotMatched, App_GlobalResources.LicenseResource.LicenseHostNameNotMatched,
                    string.Format(App_GlobalResources.LicenseResource.LicenseHostNameNotMatchedInfo, string.Join(",", licenseFile.HostNames)));


            // A license with no workgroup (0) is rejected even when workgroupId is also 0. A
            // license for workgroup 7 uploaded to workgroup 9 throws, with 9 in the info text.
            if (licenseFile.WorkgroupId == 0 || licenseFile.WorkgroupId != workgroupId)
            {
                throw new TaraUserException(TaraUserExceptionCode.LicenseWorkgroupIDNotTally, App_GlobalResources.LicenseResource.LicenseWorkgroupIDNotTally,
                    string.Format(App_GlobalResources.LicenseResource.LicenseWorkgroupIDNotTallyInfo, workgroupId));
            }

            // Signature verification goes through the public wrapper, which validates the login
            // context again before asking the license manager.
            if (!IsSignatureVerified(loginContext, licenseFile.LicenseDetailsXml))
            {
                throw new TaraUserException(TaraUserExceptionCode.LicenseSignatureVerificationFailed, App_GlobalResources.LicenseResource.LicenseSignatureVerificationFailed, string.Empty);
            }

            // A new master license is only accepted on a workgroup that has no sub-workgroups, no
            // reviews and no subjects whose home is this workgroup. Each condition has its own
            // exception code.
            if (isNewMasterLicense && subWorkgroupExists)
            {
                throw new TaraUserException(TaraUserExceptionCode.LicenseSubWorkgroupExists, App_GlobalResources.LicenseResource.SubWorkgroupExistsInThisWorkgroupMessage,
                    string.Format(App_GlobalResources.LicenseResource.SubWorkgroupExistsInThisWorkgroupInfo, workgroupId));
            }

            if (isNewMasterLicense && reviewExists)
            {
                throw new TaraUserException(TaraUserExceptionCode.LicenseReviewExists, App_GlobalResources.LicenseResource.ReviewExistsInThisWorkgroupMessage,
                    string.Format(App_GlobalResources.LicenseResource.ReviewExistsInThisWorkgroupInfo, workgroupId));
            }

            if (isNewMasterLicense && subjectExists)
            {
                throw new TaraUserException(TaraUserExceptionCode.LicenseSubjectExists, App_GlobalResources.LicenseResource.UserWithHomeWorkgroupExistsInThisWorkgroupMessage,
                    string.Format(App_GlobalResources.LicenseResource.UserWithHomeWorkgroupExistsInThisWorkgroupInfo, workgroupId));
            }

            // This check applies to new and replacement master licenses alike. It reads the
            // license the workgroup currently points at.
            WorkgroupDTO workgroup = GetWorkgroup(loginContext, workgroupId);
            LicenseFileDTO licenseFileData = GetLicenseFile(loginContext, workgroup.LicenseId);
            // Throws when the workgroup's current license is a sublicense (non-zero parent) owned
            // by this same workgroup; the existing license id goes into the message. A license
            // owned by another workgroup, or a master license (parent 0), passes.
            if (licenseFileData.WorkgroupId == workgroupId && licenseFileData.ParentLicenseFileId != 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.LicenseSubLicenseExists, App_GlobalResources.LicenseResource.SubLicenseExistsInThisWorkgroupMessage,
                        string.Format(App_GlobalResources.LicenseResource.SubLicenseExistsInThisWorkgroupInfo, workgroupId, licenseFileData.ObjectId));
            }

            return true;
        }

        // Removes a sublicense and hands its workgroups and child sublicenses to the license above
        // it. The license with id 1 and any master license are left untouched, and the call
        // returns without error.
        public void DeleteLicenseFile(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            // Caller must be master-license admin for the workgroup that owns the license being
            // deleted; this check runs outside the transaction.
            ValidateIsMasterLicenseAdmin(loginContext, licenseFileId);

            // All reads and writes below share this transaction, so the workgroup, sublicense and
            // delete steps are committed together or not at all.
            RdbTransaction trans = _rdbManager.GetTransaction(loginContext);
            try
            {
                LicenseFileDTO licenceFile = _licenseFileMgr.GetLicenseFileDto(trans, licenseFileId);
                if (licenceFile.ObjectId != 1 && licenceFile.IsMaster == false)
                {
                    // A non-zero parent is used directly; 0 means the license sits directly under
                    // a master, so the parent is found through the workgroup tree instead.
                    int parentLicenseId = licenceFile.ParentLicenseFileId;
                    //So it is a top level sublicense
                    if (parentLicenseId == 0)
                    {
                        int workgroupId = licenceFile.WorkgroupId;
                        // The license's own workgroup is loaded only to reach its
                        // ParentWorkgroupId.
                        Workgroup workgroup = this._workgroupMgr.GetWorkgroup(trans, workgroupId);
                        // The parent workgroup's LicenseId becomes the license that inherits
                        // everything below.
                        Workgroup parentWorkgroup = this._workgroupMgr.GetWorkgroup(trans, workgroup.ParentWorkgroupId);
                        //We need to find top-level licensing model to update any sublicenses for children workgroups
                        parentLicenseId = parentWorkgroup.LicenseId;
                    }

                    // When no parent license is found (still 0), nothing is saved or deleted, and
                    // the finally block closes the transaction without a commit.
                    if (parentLicenseId != 0)
                    {
                        //Upgrade all the sublicenses to the parent license
                        IList<Workgroup> childWorkgroups = _workgroupMgr.ListWorkgroupsForLicense(trans, licenceFile.ObjectId);
                        // Every workgroup currently pointing at the deleted license is re-pointed
                        // and saved through its DTO. Example: workgroups 12 and 13 on license 40
                        // whose parent is 5 both get LicenseId 5.
                        foreach (Workgroup childWorkgroup in childWorkgroups)
                        {
                            childWorkgroup.LicenseId = parentLicenseId;
                            this._workgroupMgr.SaveWorkgroup(trans, (WorkgroupDTO)childWorkgroup.GetDto());
                        }


                        // Direct child sublicenses of the deleted license are moved up one level
                        // so none is left with a dangling parent id.
                        List<LicenseFileDTO> sublicensesDtos = _licenseFileMgr.GetAllSublicenseFileDtos(trans, licenseFileId);
                        foreach (LicenseFileDTO sublicense in sublicensesDtos)
                        {
                            sublicense.ParentLicenseFileId = parentLicenseId;
                            _licenseFileMgr.SaveSublicenseFile(trans, sublicense);
                        }

                        // Deletion comes after the reassignments, so no workgroup or sublicense
                        // still references the license when it goes.
                        this._licenseFileMgr.DeleteLicenseFile(trans, licenseFileId);
                        // Commit happens only on this path; an exception anywhere above skips it,
                        // and the finally block then closes the transaction uncommitted.
                        _rdbManager.CommitTransaction(trans);

                    }
                }
            }
            finally
            {
                // Runs whether or not the commit happened, so the transaction is always released.
                _rdbManager.CloseTransaction(trans);
            }
        }

        // Public wrapper that validates the login context before the license manager checks the
        // XML signature.
        public bool IsSignatureVerified(LoginContext loginContext, string licenseDetailsXml)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.IsSignatureVerified(licenseDetailsXml);
        }

        public bool HasLicenseExpired(LoginContext loginContext, LicenseFileDTO licenseFile)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.HasLicenseExpired(licenseFile);
        }

        public bool CanCreateSubLicense(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.CanCreateSubLicense(loginContext, workgroupId);
        }

        public bool CanCreateMasterLicense(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.CanCreateMasterLicense(loginContext, workgroupId);
        }

        // Resolves the license to its owning workgroup (read with a null transaction) and applies
        // the master-admin rule to that workgroup.
        private void ValidateIsMasterLicenseAdmin(LoginContext loginContext, int licenseFileId)
        {
            LicenseFileDTO licenseFile = LicenseFileManager.GetLicenseFileDto(null, licenseFileId);
            ValidateIsMasterLicenseAdminForWorkgroup(loginContext, licenseFile.WorkgroupId);
        }

        // Same as the master-admin check, but through the looser workgroup rule below.
        private void ValidateIsLicenseAdmin(LoginContext loginContext, int licenseFileId)
        {
            LicenseFileDTO licenseFile = LicenseFileManager.GetLicenseFileDto(null, licenseFileId);
            ValidateIsLicenseAdminForWorkgroup(loginContext, licenseFile.WorkgroupId);
        }

        private void ValidateIsMasterLicenseAdminForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            if (!IsMasterLicenseAdminForWorkgroup(loginContext, workgroupId))
                throw new TaraUserException(TaraUserExceptionCode.BSSubjectIsNotSysAdmin, BSResource.BSResource52 + loginContext.SubjectId + LicenseResource.IsNotSysadmin, null);
        }
        
        private void ValidateIsLicenseAdminForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            // Passes if the caller is either workgroup admin or master-license admin for the
            // workgroup; it throws only when both tests fail.
            if (!IsWorkgroupAdmin(loginContext, workgroupId) && !IsMasterLicenseAdminForWorkgroup(loginContext, workgroupId))
                throw new TaraUserException(TaraUserExceptionCode.BSSubjectIsNotSysAdmin, BSResource.BSResource52 + loginContext.SubjectId + LicenseResource.IsNotSysadmin, null);
        }
      
        private void ValidateIsSysAdmin(LoginContext loginContext)
        {
            if (!IsSysAdmin(loginContext))
                throw new TaraUserException(TaraUserExceptionCode.BSSubjectIsNotSysAdmin, BSResource.BSResource94, BSResource.BSResource108 + loginContext.SubjectId);
        }

        // Does not call ValidateLoginContext. A missing workgroup or license yields false rather
        // than an exception.
        public bool CanViewLicenseReport(LoginContext loginContext, int workgroupId)
        {
            // Check if the workgroup exists and has a license file
            WorkgroupDTO workgroup = GetWorkgroup(loginContext, workgroupId);
            if (workgroup == null) return false;
           
            LicenseFileDTO licenseFile = GetLicenseFile(loginContext, workgroup.LicenseId);
            if (licenseFile == null)
            { 
                 return false;
            }

            // Current user is not a sysadmin and the license is not owned by this workgroup
            if (!IsSysAdmin(loginContext) && licenseFile.WorkgroupId != workgroupId) 
            { 
                return false; 
            }

            // its license and its workgroup
            return true;
        }

        // No login validation; a non-sysadmin gets an empty string instead of an error.
        public string GetLicenseManagerStatus(LoginContext loginContext)
        {
            // Only for sysadmin
            if (!IsSysAdmin(loginContext))
            {
                return "";
            }

            return LicenseFileManager.GetStatus().ToString();
        }

        // Keeps only the subjects whose home workgroup falls under the licensing scope of
        // licenseId. That scope is its master license or its top-level sublicense. Input order is
        // preserved, and an empty input list gives an empty result.
        public List<SubjectDTO> FilterByMasterOrTopLevelSublicense(LoginContext loginContext, int licenseId, List<SubjectDTO> unfilteredSubjects)
        {
            ValidateLoginContext(loginContext, true);

            List<SubjectDTO> filteredSubjects = new List<SubjectDTO>();
            // Climbs from licenseId to the license that defines the scope, using no transaction.
            LicenseFileDTO licenseFileDto = LicenseFileManager.GetMasterLicenseFileDtoOrTopLevelSublicenseFileDtoForSublicense(null, licenseId);

            List<WorkgroupDTO> workgroups;
            // License 1 is the root license, so its scope is every workgroup attached to it; any
            // other license covers its owning workgroup's descendant tree.
            if (licenseFileDto.ObjectId == 1)
            { 
                // Workgroups under root (all workgroups)
                workgroups = ListWorkgroupsForLicense(loginContext, licenseFileDto.ObjectId);
            }
            else
            { 
                // Workgroups under this workgroup tree (this workgroup and all descendents)
                workgroups = new List<WorkgroupDTO>(this.WorkgroupManager.GetWorkgroupDescendents(loginContext, licenseFileDto.WorkgroupId));
            }

            List<int> workgroupIds = workgroups.Select(w => w.ObjectId).ToList();
            // The owning workgroup is added explicitly. A duplicate id here does no harm, because
            // the list is only used with Contains.
            workgroupIds.Add(licenseFileDto.WorkgroupId); // Add this workgroup
            // Linear Contains per subject: e.g. a scope of workgroups {5,6,7} keeps subjects homed
            // in 6 and drops one homed in 8.
            foreach (SubjectDTO subject in unfilteredSubjects)
            {
                if (workgroupIds.Contains(subject.HomeWorkgroupId))
                {
                    filteredSubjects.Add(subject);
                }
            }
            return filteredSubjects;
        }

        public bool IsTabletFeatureLicensedForCurrentUser(LoginContext loginContext)
        {
            // Passes false to ValidateLoginContext where the other license checks pass true. The
            // result reads the license carried on the login context rather than loading one.
            ValidateLoginContext(loginContext, false);
            return _licenseFileMgr.IsFeatureEnabled(loginContext.LicenseFileDTO, "Tablet");
        }

        public bool IsTabletFeatureLicensedForRoot()
        {
            // Uses the root license with no login context and no transaction.
            LicenseFileDTO licenseFile = _licenseFileMgr.GetRootLicenseFileDto(null);
            return _licenseFileMgr.IsFeatureEnabled(licenseFile, "Tablet");
        }

        /* check whether flight mode is enabled */

        public bool IsFlightModeFeatureLicensedForCurrentUser(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            // this function is deprecated should use IsFlightModeFeatureLicensed instead
            return _licenseFileMgr.IsFeatureEnabled(loginContext.LicenseFileDTO, "Tablet");
        }
        public bool IsFlightModeFeatureLicensed(LoginContext loginContext, int licenseId)
        {
            ValidateLoginContext(loginContext, true);
            // Loads the license by id through the manager, with a null transaction, instead of
            // using the context's license.
            return _licenseFileMgr.IsFeatureEnabled(null, licenseId, "Tablet");
        }

        // Returns an empty string, not null, when no license with that id is found.
        public string GetLicenseEvaluationMessage(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, true);
            LicenseFileDTO licenseFile = _licenseFileMgr.GetLicenseFileDto(null, licenseFileId);
            string msg = "";
            if (licenseFile != null)
            {
                msg = licenseFile.EvaluationMessage;
            }
            return msg;
        }

        // Builds the banner text shown for evaluation licenses or licenses in their grace period.
        // It returns an empty string in offline mode, when the context has no license, or when
        // neither condition holds. It calls neither ValidateLoginContext nor any permission check.
        public string GetLicenseDisplayText(LoginContext loginContext)
        {
            string msg = String.Empty;
            StringBuilder displayText = new StringBuilder();
            LicenseFileDTO licenseFile = loginContext.LicenseFileDTO;
            if (!IsInOfflineMode() && licenseFile != null)
            {
                // The grace-period result is fetched before the evaluation test, so both flags are
                // known; the non-short-circuit | that follows therefore changes nothing.
                bool isTurbo = IsLicenseFileInGracePeriod(loginContext, licenseFile.ObjectId);
                if (licenseFile.IsEvaluation | isTurbo)
                {
                    if (licenseFile.IsEvaluation)
                    {
                        // Evaluation licenses without their own message get the generic evaluation
                        // text; with one, the text is followed by ". ". Example: "Trial" becomes
                        // "Trial. " then the licensee sentence.
                        if (String.IsNullOrEmpty(licenseFile.EvaluationMessage))
                        {
                            displayText.Append(BSResource.SelleTraEvaluation);
                        }
                        else
                        {
                            displayText.Append(licenseFile.EvaluationMessage).Append(". ");
                        }
                    }
                    displayText.Append(BSResource.Licensee).Append(licenseFile.CustomerName).Append(".");

                    // A parse result of DateTime.MinValue is taken as "no end date", and the
                    // expiry sentence is omitted.
                    DateTime dt = SharedUtils.ParseDateInternal(licenseFile.EndDate);
                    if (dt != DateTime.MinValue)
                    {
                        displayText.Append(BSResource.ExpiresOn).Append(FormatDateForDisplay(loginContext, dt, true)).Append(".");
                    }
                    // The output carries <br> markup here, so the text is meant to be rendered as
                    // HTML.
                    if (isTurbo)
                    {
                        displayText.Append("<br>");
                        displayText.Append(BSResource.WarningLicenseLimitsExceeded + "<br>");
                        displayText.Append(BSResource.WarningInformSystemAdmin);
                    }

                    msg = displayText.ToString();
                }
            }
            return msg;

        }

        // Actually no need for log in, but what the heck
        public string GetLicenseEvaluationMessageForRoot()
        {
            // Id 1 is read directly as the root license; an unknown result gives an empty string.
            LicenseFileDTO licenseFileDto = _licenseFileMgr.GetLicenseFileDto(null, 1);
            string msg = "";
            if (licenseFileDto != null)
            {
                msg = licenseFileDto.EvaluationMessage;
            }
            return msg;
        }

        public LicenseFileDTO GetLicenseFileForSubject(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true);
            // The private overload does the lookup with no transaction.
            return GetLicenseFileForSubject((RdbTransaction)null, subjectId);
        }

        // Follows subject, then home workgroup, then LicenseId, then license, all inside the
        // caller's transaction. A missing subject or workgroup is not checked here, so its
        // property access would fail.
        private LicenseFileDTO GetLicenseFileForSubject(RdbTransaction transaction, int subjectId)
        {
            Subject subject = _userMgr.GetSubject(transaction, subjectId, false);
            Workgroup worgkgroup = _workgroupMgr.GetWorkgroup(transaction, subject.HomeWorkgroupId);
            return _licenseFileMgr.GetLicenseFileDto(transaction, worgkgroup.LicenseId);
        }

        /*
         * For Please Compose Feature
         * */

        public bool IsPleaseComposeLicensedForRoot()
        {
            // Root check with no login context, matching the other ...ForRoot methods.
            LicenseFileDTO licenseFile = _licenseFileMgr.GetRootLicenseFileDto(null);
            return _licenseFileMgr.HasPleaseComposeLicense(licenseFile);
        }

        public bool IsPleaseComposeLicensedForCurrentUser(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            // Uses the license already on the login context, so no database lookup is made here.
            return _licenseFileMgr.HasPleaseComposeLicense(loginContext.LicenseFileDTO);
        }

        public bool IsPleaseComposeLicensedForUser(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true);
            // Resolves the other subject's license through their home workgroup.
            LicenseFileDTO licenseFile = GetLicenseFileForSubject(loginContext, subjectId);
            return _licenseFileMgr.HasPleaseComposeLicense(licenseFile);
        }

        public bool IsPleaseComposeLicensedForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            // The workgroup's own LicenseId decides the result, read without a transaction.
            Workgroup workgroup = _workgroupMgr.GetWorkgroup((RdbTransaction)null, workgroupId);
            LicenseFileDTO licenseFile = _licenseFileMgr.GetLicenseFileDto(null, workgroup.LicenseId);
            return _licenseFileMgr.HasPleaseComposeLicense(licenseFile);
        }


        /*
         * For SelleTra Feature
         * */

        public bool IsSelleTraLicensedForRoot()
        {
            // Same four-way pattern as PleaseCompose: root, current user, other user, workgroup.
            LicenseFileDTO licenseFile = _licenseFileMgr.GetRootLicenseFileDto(null);
            return _licenseFileMgr.HasSelleTraLicense(licenseFile);
        }

        public bool IsSelleTraLicensedForCurrentUser(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            return _licenseFileMgr.HasSelleTraLicense(loginContext.LicenseFileDTO);
        }

        public bool IsSelleTraLicensedForUser(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true);
            // Goes through the public GetLicenseFileForSubject, so the login context is validated
            // a second time.
            LicenseFileDTO licenseFile = GetLicenseFileForSubject(loginContext, subjectId);
            return _licenseFileMgr.HasSelleTraLicense(licenseFile);
        }

        public bool IsSelleTraLicensedForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            Workgroup workgroup = _workgroupMgr.GetWorkgroup((RdbTransaction)null, workgroupId);
            // Loads the license the workgroup points at, whether it owns it or inherits it.
            LicenseFileDTO licenseFile = _licenseFileMgr.GetLicenseFileDto(null, workgroup.LicenseId);
            return _licenseFileMgr.HasSelleTraLicense(licenseFile);
        }

        /*
         * For Simple Delegation
         * */
        public bool IsSimpleDelegationFeatureLicensedForCurrentUser(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            // Uses the feature-flag lookup with the license cached on the login context.
            return _licenseFileMgr.IsFeatureEnabled(loginContext.LicenseFileDTO, "SimpleDelegation");
        }

        /* 
         * For Managerial Delegation 
         *  - Managerial Delegation is when the subject has Simple Delegation and also is a Collaborating Reviewer
         * */

        public bool IsManagerialDelegationFeatureLicensedForCurrentUser(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            // Shares the private two-condition rule with the per-user and per-workgroup variants
            // below.
            return IsManagerialDelegationFeatureLicensed(loginContext.LicenseFileDTO);
        }

        // Managerial delegation needs both the feature flag and a SelleTra contributor
        // licence. Either one alone gives false.
        private bool IsManagerialDelegationFeatureLicensed(LicenseFileDTO licenseFileDto)
        {
            bool feature_enabled = _licenseFileMgr.IsFeatureEnabled(licenseFileDto, "ManagerialDelegation");
            bool has_acontributor = _licenseFileMgr.HasSelleTraContributorLicense(licenseFileDto);
            return feature_enabled && has_acontributor; 
        }

        public bool IsManagerialDelegationFeatureLicensedForUser(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true);
            // The target subject's license is used, not the caller's.
            LicenseFileDTO licenseFile = GetLicenseFileForSubject(loginContext, subjectId);
            return IsManagerialDelegationFeatureLicensed(licenseFile);
        }

        public bool IsManagerialDelegationFeatureLicensedForWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);
            Workgroup workgroup = _workgroupMgr.GetWorkgroup((RdbTransaction)null, workgroupId);
            LicenseFileDTO licenseFile = _licenseFileMgr.GetLicenseFileDto(null, workgroup.LicenseId);
            return IsManagerialDelegationFeatureLicensed(licenseFile);
        }

        /* for archive */
        public bool IsArchiveFeatureLicensedForReview(LoginContext loginContext, int reviewId)
        {
            bool is_enabled = false;
            ValidateLoginContext(loginContext, true);
            
            if (reviewId > 0)
            {
                Review review = _reviewMgr.GetReview((RdbTransaction)null, reviewId);
                if (review != null && review.OwnerId > 0)
                {          
                    // Loaded through the public GetSubject with the caller's context, so that
                    // method's own checks apply to this lookup.
                    SubjectDTO subject = GetSubject(loginContext, review.OwnerId);
                    if (subject != null && subject.HomeWorkgroupId > 0)
                    {
                        Workgroup workGroup = _workgroupMgr.GetWorkgroup((RdbTransaction)null, subject.HomeWorkgroupId);
                        if (workGroup != null && workGroup.LicenseId >0)
                        {
                            LicenseFileDTO licenseFileDto = _licenseFileMgr.GetLicenseFileDto(null, workGroup.LicenseId);
                            is_enabled = IsArchiveFeatureLicensed(licenseFileDto);
                        }
                    }
                }
            }
          
            return is_enabled;
        }

        private bool IsArchiveFeatureLicensed( LicenseFileDTO licenseFileDto)
        {
            return _licenseFileMgr.IsFeatureEnabled(licenseFileDto, "Archive");
        }

        // Reads ServerMode from the root license every call; no login context is needed.
        public string ServerMode()
        {
            LicenseFileDTO licenseFileDto = _licenseFileMgr.GetRootLicenseFileDto(null);
            return licenseFileDto.ServerMode;
        }

        public bool IsSubscriptionMode()
        {
            // Case-insensitive, so "Subscription" and "SUBSCRIPTION" both count; a null mode gives
            // false.
            return String.Equals(ServerMode(), "subscription", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsSysAdminLoginOnly()
        {
            // Reads the sysadmin-only flag from the root license on every call.
            LicenseFileDTO licenseFileDto = _licenseFileMgr.GetRootLicenseFileDto(null);
            return licenseFileDto.IsSysAdminOnly;
        }

        public bool IsPleaseApproveLicensed()
        {
            return false;
        }

        public bool IsPleaseApproveLicensedForUser(LoginContext loginContext)
        {
            return false;
        }

        #endregion

        #region Trusted Client

        public TrustedClientDTO GetTrustedClient(LoginContext loginContext, int trustedClientId)
        {
            ValidateLoginContext(loginContext, true);
            return _trustedClientMgr.GetTrustedClient(loginContext, trustedClientId);
        }

        // This overload does not call ValidateLoginContext; it works from the access key, IP
        // address and service reference alone.
        public void ValidateTrustedClient(string accessKey, string ipAddress, string serviceRef)
        {
            _trustedClientMgr.ValidateTrustedClient(accessKey, ipAddress, serviceRef);
        }

        // Checks the login context first, then validates the client for the service reference.
        public void ValidateTrustedClient(LoginContext loginContext, string serviceRef)
        {
            ValidateLoginContext(loginContext, true);
            _trustedClientMgr.ValidateTrustedClient(loginContext, serviceRef);
        }

        public void EnableTrustedClient(string accessKey, LoginContext loginContext, string ipAddress, string serviceRef)
        {
            // No ValidateLoginContext call here; the access key, context, IP and service reference
            // go straight to the manager.
            _trustedClientMgr.EnableTrustedClient(accessKey, loginContext, ipAddress, serviceRef);
        }

        public TrustedClientDTO[] ListTrustedClients(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);
            return _trustedClientMgr.ListTrustedClients(loginContext);
        }

        public int SaveTrustedClient(LoginContext loginContext, TrustedClientDTO dto)
        {
            ValidateLoginContext(loginContext, true);
            // Returns the int the manager gives back for the saved client.
            return _trustedClientMgr.SaveTrustedClient(loginContext, dto);
        }

        public void DeleteTrustedClient(LoginContext loginContext, int trustedClientId)
        {
            ValidateLoginContext(loginContext, true);
            _trustedClientMgr.DeleteTrustedClient(loginContext, trustedClientId);
        }

        // Looks up a predefined access key by code after validating the login context.
        public TrustedClientDTO GetPredefinedAccessKey(LoginContext loginContext, string code)
        {
            ValidateLoginContext(loginContext, true);
            return _trustedClientMgr.GetPredefinedAccessKey(loginContext, code);
        }

        #endregion

        #region OfflineMethods

        [Obsolete("This method no longer use for PR 6.4 and above, it needed to create the interface and web method for OLC to connect to older PR server version")]
        public byte[] MakeOfflineDataPacket(LoginContext loginContext, int reviewId)
        {
            return null;
        }

        #endregion
    }
}
