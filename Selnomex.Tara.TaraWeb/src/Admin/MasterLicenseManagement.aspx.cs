/*
 * Lets a system or workgroup admin add or replace the master license XML of the workgroup named in
 * the query string. Every request reads workgroupid, checks admin rights, clears the messages and
 * finds the workgroup's own master license id. The first request also picks the add or edit
 * layout. Save takes the XML from an uploaded file or from the text box and pretty-prints it. It
 * then extracts the metadata, requires the license's workgroup id to match the URL and its
 * signature to verify, stores it and reloads it into the text box. Back redirects to license or
 * workgroup management, carrying ReturnPath along.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using System.Xml;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class MasterLicenseManagement : TaraPage
    {
        #region Properties
        /// <summary>
        /// GetQueryString sets ADD only when the mode query value equals "add" ignoring case. Any
        /// other value, or no value, gives EDIT.
        /// </summary>
        private enum Mode
        {
            ADD,
            EDIT,
        }

        /// <summary>
        /// Id of the workgroup's own master license file, or 0 when none was found. It is a plain
        /// field, so it is rebuilt on every request by GetObjectId.
        /// </summary>
        private int _objectId;
        /// <summary>
        /// Taken from the workgroupid query value and left at 0 when that value is absent.
        /// </summary>
        private int _workgroupId;

        /// <summary>
        /// Re-read from the business layer in several places instead of being kept between
        /// requests.
        /// </summary>
        private WorkgroupDTO WorkgroupDTO { get; set; }
        private Mode CurrentMode { get; set; }
        #endregion

        #region Page Load Event
        /// <summary>
        /// This Method is fired off during Page Load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // This must run first because the rights check, the breadcrumb and GetObjectId all
            // read _workgroupId. Its result is ignored here, and GetPageMode calls it again and
            // throws when it is false.
            GetQueryString();
            LoadBreadcrumbTrail();

            // This check runs on postbacks too, so the exception stops the request before any
            // button handler executes.
            if (!_bsMgr.Authorization.IsSysAdmin(_loginContext) && !_bsMgr.Authorization.IsWorkgroupAdmin(_loginContext, _workgroupId))
            {
                throw new TaraUserException(TaraUserExceptionCode.SubjectNotHaveRoleInWorkgroup, Resources.WorkgroupManagement.ExMsg1
                                            , Resources.WorkgroupManagement.ExMsg2 + _loginContext.SubjectId + Resources.WorkgroupManagement.ExMsg3);
            }

            // The message labels keep their text in view state, so both are reset here to stop an
            // old error or success note from reappearing on the next postback.
            DefaultDisplay();             
       
            // _objectId is lost between requests, and Save needs it to pass the existing license
            // id, so it is recomputed every time.
            GetObjectId();

            // The layout is chosen only once. On postbacks the radio selection and text box keep
            // their posted state.
            if (!IsPostBack)
            {
                GetPageMode(); 
                DisplayPage();
            }
        }

        /// <summary>
        /// This Method is fired off during Select Radio Button is select.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void rblOption_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // Switches between the file upload panel and the XML text panel to match the new
            // selection.
            OptionChanged();
        }
        #endregion

        /// <summary>
        /// This Method is fired off during Button Save is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_OnClick(object sender, EventArgs e)
        {
            int objectId;
            // One document serves both input branches.
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs referenced
            // by the XML.
            xmlDoc.XmlResolver = null;

            // Both branches run the same pipeline: parse, pretty-print, extract, match the
            // workgroup, verify the signature, save. They differ only in where the XML comes from
            // and in the message shown when the save returns no id.
            if (rblOption.SelectedValue == "upload")
            {
                // The first posted file is used. Only the exact "text/xml" content type reported
                // by the browser and a non-zero length pass.
                HttpPostedFile xmlFile = Request.Files[0];

                if (xmlFile.ContentType != "text/xml" || xmlFile.ContentLength == 0)
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("UploadXmlFile").ToString());
                    return;
                }
                try
                {
                    // A malformed file raises XmlException, which the catch below turns into the
                    // InvalidXmlFile message.
                    xmlDoc.Load(xmlFile.InputStream);

                    LicenseFileDTO licenseFileDTO = new LicenseFileDTO();
                    
                    // A parent id of 0 is what GetObjectId treats as a master license. The
                    // extraction call then returns a fresh DTO, and its WorkgroupId is the value
                    // checked next.
                    licenseFileDTO.ParentLicenseFileId = 0;

                    //enable pretty print for xml file
                    licenseFileDTO.LicenseDetailsXml = XmlUtils.PrettyPrint(xmlDoc.OuterXml);

                    // Extract Metadata
                    licenseFileDTO = _bsMgr.LicenseFiles.ExtractLicenseFileFromXml(_loginContext, licenseFileDTO.LicenseDetailsXml);

                    // Check if workgroup ID in license file is tally with the workgroup ID in URL.
                    if (licenseFileDTO.WorkgroupId == 0 || licenseFileDTO.WorkgroupId != _workgroupId)
                    {
                        // Reached when the extracted workgroup id is 0 or differs, e.g. a license
                        // for workgroup 7 posted to ?workgroupid=5.
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("LicenseWorkgroupIDNotTally").ToString());
                        return;
                    }

                    // The signature is checked on the same pretty-printed text that is saved
                    // afterwards.
                    if (!_bsMgr.LicenseFiles.IsSignatureVerified(_loginContext, licenseFileDTO.LicenseDetailsXml))
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("LicenseSignatureVerificationFailed").ToString());
                        return;
                    }

                    // Carries the current master license id, which is 0 when the workgroup has
                    // none yet.
                    licenseFileDTO.ObjectId = _objectId;
                    licenseFileDTO.WorkgroupId = _workgroupId;
                
                    // A positive return is the id of the stored license file, and anything else is
                    // treated as failure.
                    objectId = _bsMgr.LicenseFiles.SaveMasterLicenseFileXml(_loginContext, _workgroupId, licenseFileDTO.LicenseDetailsXml, licenseFileDTO.ObjectId);

                    if (objectId > 0)
                    {
                        // The new id is kept for the reload below, and the workgroup is re-read to
                        // put its name into the success message.
                        _objectId = objectId;
                        WorkgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupId);
                        ShowConfigurationSuccessMsg(true, String.Format(GetLocalResourceObject("MasterLicenseSaved").ToString(), WorkgroupDTO.WorkgroupName));
                    }
                    else
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("UploadXmlFile").ToString());
                        return;
                    }
                }
                catch (TaraUserException taraUserException)
                {
                    // Business-layer rule failures show their own user message. Exceptions other
                    // than TaraUserException and XmlException are not caught here.
                    ShowConfigurationErrorMsg(true, taraUserException.UserMessage.ToString());
                    return;
                }
                catch (XmlException xmlException)
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("InvalidXmlFile").ToString());
                    return;
                }
            }
            else
            {
                try
                {
                    // Empty or whitespace-only text also makes LoadXml throw XmlException, so it
                    // ends in the InvalidXmlFile message.
                    xmlDoc.LoadXml(xml.Text.Trim());

                    LicenseFileDTO licenseFileDTO = new LicenseFileDTO();
                    
                    licenseFileDTO.ParentLicenseFileId = 0;

                    //enable pretty print for xml file
                    licenseFileDTO.LicenseDetailsXml = XmlUtils.PrettyPrint(xmlDoc.OuterXml);

                    // Extract Metadata
                    licenseFileDTO = _bsMgr.LicenseFiles.ExtractLicenseFileFromXml(_loginContext, licenseFileDTO.LicenseDetailsXml);

                    // Check if workgroup ID in license file is tally with the workgroup ID in URL.
                    if (licenseFileDTO.WorkgroupId == 0 || licenseFileDTO.WorkgroupId != _workgroupId)
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("LicenseWorkgroupIDNotTally").ToString());
                        return;
                    }

                    if (!_bsMgr.LicenseFiles.IsSignatureVerified(_loginContext, licenseFileDTO.LicenseDetailsXml))
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("LicenseSignatureVerificationFailed").ToString());
                        return;
                    }

                    // WorkgroupId is not overwritten in this branch, but it already equals
                    // _workgroupId because of the check above.
                    licenseFileDTO.ObjectId = _objectId;
                   
                    objectId = _bsMgr.LicenseFiles.SaveMasterLicenseFileXml(_loginContext, _workgroupId, licenseFileDTO.LicenseDetailsXml, licenseFileDTO.ObjectId);

                    if (objectId > 0)
                    {
                        _objectId = objectId;
                        WorkgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupId);
                        ShowConfigurationSuccessMsg(true, String.Format(GetLocalResourceObject("MasterLicenseSaved").ToString(), WorkgroupDTO.WorkgroupName));
                    }
                    else
                    {
                        // Same failure as the upload branch, but with the message that asks for
                        // XML text.
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("ProvideXmlFile").ToString());
                        return;
                    }
                }
                catch (TaraUserException taraUserException)
                {
                    ShowConfigurationErrorMsg(true, taraUserException.UserMessage.ToString());
                    return;
                }
                catch (XmlException xmlException)
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("InvalidXmlFile").ToString());
                    return;
                }
            }

            // After a successful save, the page switches to edit and reloads the stored license.
            // DisplayMasterLicense then moves the radio to "xml" and fills the text box.
            if (objectId > 0)
            {
                CurrentMode = Mode.EDIT;
                // This re-derives _objectId from the workgroup's license. If that license is not
                // this workgroup's master, the id returned by the save is kept.
                GetObjectId();

                if (_objectId > 0)
                {
                    LicenseFileDTO licenseFileDTO = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, _objectId);
                    DisplayMasterLicense(licenseFileDTO);
                }
            }
        }

        /// <summary>
        /// This Method is fired off during Button Back is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnBack_OnClick(object sender, EventArgs e)
        {            
            string fullUrl;

            // Master license admins return to license management for the workgroup. If that
            // workgroup lookup returns null, no redirect happens. Everyone else returns to
            // workgroup management.
            if (_bsMgr.LicenseFiles.IsMasterLicenseAdminForWorkgroup(_loginContext, _workgroupId))
            {
                WorkgroupDTO workgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupId);
                if (workgroupDTO != null)
                {
                    fullUrl = "~/Admin/LicenseManagement.aspx?workgroupid=" + workgroupDTO.ObjectId;

                    if (!String.IsNullOrEmpty(ReturnPath))
                    {
                        fullUrl = fullUrl + "&ReturnPath=" + ReturnPath;
                    }

                    // ResolveUrl expands "~" to the application root. Response.Redirect ends the
                    // current response.
                    Response.Redirect(this.ResolveUrl(fullUrl));
                }
            }
            else
            {
                fullUrl = "~/Admin/WorkgroupManagement.aspx?workgroupid=" + _workgroupId;

                if (!String.IsNullOrEmpty(ReturnPath))
                {
                    fullUrl = fullUrl + "&ReturnPath=" + ReturnPath;
                }

                Response.Redirect(this.ResolveUrl(fullUrl));
            }
        }

        #region Display Controls & Labels Setup
        /// <summary>
        /// Default Label Display in this page.
        /// </summary>
        private void DefaultDisplay()
        {
            // Hides and empties both the error label and the success label.
            ShowConfigurationErrorMsg(false);
            ShowConfigurationSuccessMsg(false, string.Empty);
        }
        #endregion

        #region MasterLicenseManagement Functions

        /// <summary>
        /// This Method is the function used to determine the page mode. 
        /// </summary>
        private void GetPageMode()
        {
            // Every failed condition below clears this flag, and a single TaraException is thrown
            // at the end.
            bool queryOk = true;

            // Set file upload radio button to true if it is page load
            if (!IsPostBack)
                rblOption.SelectedValue = "upload";            

            // Returns false when workgroupid is missing or not positive. A non-numeric value
            // throws inside the call.
            if (!GetQueryString())
            {
                queryOk = false;
            }

            if (_workgroupId != 0)
            {
                // An id that names no workgroup sets the flag instead of failing later.
                WorkgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupId);

                if (WorkgroupDTO == null)
                {
                    queryOk = false;
                }
                else
                {
                    lblWorkgroupNameValue.Text = WorkgroupDTO.WorkgroupName.Trim();

                    // This repeats the rights check from PageLoadEvent, here as a query failure
                    // rather than a role exception.
                    if (!_bsMgr.Authorization.IsSysAdmin(_loginContext) && !_bsMgr.Authorization.IsWorkgroupAdmin(_loginContext, _workgroupId))
                    {
                        queryOk = false;
                    }
                    else
                    {
                        // A positive _objectId here comes from GetObjectId, which ran earlier in
                        // the same request.
                        if (_objectId > 0) // For Edit
                        {
                            LicenseFileDTO licenseFileDTO = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, _objectId);

                            // The license must belong to this workgroup. Otherwise the same
                            // no-role exception as the page check is thrown.
                            if (licenseFileDTO.WorkgroupId == _workgroupId)
                            {                            
                                DisplayMasterLicense(licenseFileDTO);
                                DisplayEditMode();
                            }
                            else
                            {
                                throw new TaraUserException(TaraUserExceptionCode.SubjectNotHaveRoleInWorkgroup, Resources.WorkgroupManagement.ExMsg1
                                              , Resources.WorkgroupManagement.ExMsg2 + _loginContext.SubjectId + Resources.WorkgroupManagement.ExMsg3);
                            }
                            
                        }
                        else // For New Master License
                        {
                            // With no master license yet, the upload layout is shown with an empty
                            // text box and the "add" heading.
                            DisplayFileUpload();
                            DisplayNewMode();                        
                        }
                    }
                }
            }
            else
            {
                queryOk = false;
            }

            // Reached for a missing or zero workgroupid, an unknown workgroup, or a user without
            // admin rights.
            if (!queryOk)
            {
                throw new TaraException(GetLocalResourceObject("MasterLicenseManagementQueryStringInvalid").ToString());
            }
            
            // Brings the panels in line with the radio value set above.
            OptionChanged();
        }

        /// <summary>
        /// This Method is fired off to display the page.
        /// </summary>
        private void DisplayPage()
        {                        
        }

        /// <summary>
        /// This Method is fired off to change the display when a option is selected.
        /// </summary>
        private void OptionChanged()
        {
            // Any value other than "upload", including no selection, shows the XML text panel.
            if (rblOption.SelectedValue == "upload")
            {
                pnlFileUpload.Visible = true;
                pnlXml.Visible = false;
            }
            else
            {
                pnlFileUpload.Visible = false;
                pnlXml.Visible = true;
            }
        }

        /// <summary>
        /// This Method is fired off to set upload mode.
        /// </summary>
        private void DisplayFileUpload()
        {
            // The upload layout clears the text box so no earlier license text is shown.
            rblOption.SelectedValue = "upload";
            OptionChanged();
            xml.Text = string.Empty;
        }

        /// <summary>
        /// This Method is displays information for the master license.
        /// </summary>
        /// <param name="licenseFileDTO"></param>
        private void DisplayMasterLicense(LicenseFileDTO licenseFileDTO)
        {
            // The stored license is shown for editing in the text panel rather than as a file.
            rblOption.SelectedValue = "xml";
            OptionChanged();
            xml.Text = licenseFileDTO.LicenseDetailsXml;
        }

        /// <summary>
        /// This Method is fired off to validate the license for save.
        /// </summary>
        /// <param name="licenseFileDTO"></param>
        /// <returns></returns>
        private bool ValidateSaveMasterLicense(LicenseFileDTO licenseFileDTO)
        {
            // Check if workgroup ID in license file is tally with the workgroup ID in URL.
            if (licenseFileDTO.WorkgroupId == 0 || licenseFileDTO.WorkgroupId != _workgroupId)
            {
                // Workgroup mismatch and signature failure return false with a message. The
                // structural conflicts below throw TaraUserException instead.
                ShowConfigurationErrorMsg(true, GetLocalResourceObject("LicenseWorkgroupIDNotTally").ToString());
                return false;
            }

            if (!_bsMgr.LicenseFiles.IsSignatureVerified(_loginContext, licenseFileDTO.LicenseDetailsXml))
            {
                ShowConfigurationErrorMsg(true, GetLocalResourceObject("LicenseSignatureVerificationFailed").ToString());
                return false;
            }

            // A workgroup that has sub-workgroups cannot take a master license.
            if (IsContainSubWorkgroup()) // Workgroup tree node with children (workgroup)
            {
                throw new TaraUserException(TaraUserExceptionCode.SubWorkgroupExistsInThisWorkgroup,
                                                  GetLocalResourceObject("SubWorkgroupExistsInThisWorkgroupMessage").ToString(),
                                                  string.Format(GetLocalResourceObject("SubWorkgroupExistsInThisWorkgroupInfo").ToString(), _workgroupId));                
            }
            // Any review listed for the workgroup blocks the save.
            if (IsContainReview()) // Workgroup tree node with children (review)
            {
                throw new TaraUserException(TaraUserExceptionCode.ReviewExistsInThisWorkgroup,
                                                  GetLocalResourceObject("ReviewExistsInThisWorkgroupMessage").ToString(),
                                                  string.Format(GetLocalResourceObject("ReviewExistsInThisWorkgroupInfo").ToString(), _workgroupId));
            }
            // Users whose home workgroup is this one also block it.
            if (IsContainUserHomeWorkgroup()) // Subject/user tree node with children (user)
            {
                throw new TaraUserException(TaraUserExceptionCode.LowestLevelWorkgroupHaveChildren,
                                                  GetLocalResourceObject("UserWithHomeWorkgroupExistsInThisWorkgroupMessage").ToString(),
                                                  string.Format(GetLocalResourceObject("UserWithHomeWorkgroupExistsInThisWorkgroupInfo").ToString(), _workgroupId));
            }

            // Relies on the workgroup and its current license both being returned, because their
            // fields are read without null checks.
            WorkgroupDTO workgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupId);
            LicenseFileDTO masterLicenseFileDTO = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, workgroupDTO.LicenseId);
            // The workgroup's current license blocks the save when it is its own sub license, e.g.
            // owned by this workgroup with parent 12.
            if (masterLicenseFileDTO.WorkgroupId == _workgroupId && masterLicenseFileDTO.ParentLicenseFileId != 0)
            {
                throw new TaraUserException(TaraUserExceptionCode.NotMasterLicense,
                                                  GetLocalResourceObject("SubLicenseExistsInThisWorkgroupMessage").ToString(),
                                                  string.Format(GetLocalResourceObject("SubLicenseExistsInThisWorkgroupInfo").ToString(), _workgroupId, masterLicenseFileDTO.ObjectId));
            }

            // True only after every check above has passed.
            return true;
        }

        /// <summary>
        /// This Method is used to check if there is any subworkgroup under the workgroup.
        /// </summary>
        /// <returns></returns>
        private bool IsContainSubWorkgroup()
        {
            // The result is passed through unchanged.
            bool isContain = _bsMgr.Workgroups.IsContainSubWorkgroup(_loginContext, _workgroupId);

            return isContain;
        }

        /// <summary>
        /// This Method is used to check if there is any review under the workgroup.
        /// </summary>
        /// <returns></returns>
        private bool IsContainReview()
        {
            ListReviewDTO listReviewDTO = new ListReviewDTO();
            listReviewDTO.WorkgroupId = _workgroupId;
            // Lists reviews filtered by this workgroup id. One or more results counts as
            // containing a review.
            bool isContain = (_bsMgr.Reviews.ListReviews(_loginContext, listReviewDTO).Length == 0) ? false : true;

            return isContain;
        }

        /// <summary>
        /// This Method is used to check whether there are any user with home workgroup id under the workgroup.
        /// </summary>
        /// <returns></returns>
        private bool IsContainUserHomeWorkgroup()
        {
            // True when at least one subject has this workgroup as its home workgroup.
            bool isContain = (_bsMgr.Workgroups.GetListOfSubjectsByHomeWorkgroupId(_loginContext, _workgroupId).Count > 0) ? true : false;

            return isContain;
        }
        #endregion

        #region Common Methods
        /// <summary>
        /// Get the Query String Params from the URL
        /// </summary>
        /// <returns>True if ok otherwise False</returns>
        private bool GetQueryString()
        {            
            // Int32.Parse throws FormatException for a non-numeric value. An absent key leaves
            // _workgroupId as it was.
            if (Request.QueryString["workgroupid"] != null)
            {
                _workgroupId = Int32.Parse(Request.QueryString["workgroupid"].ToString());
            }

            if (Request.QueryString["mode"] != null)
            {
                // For example, "mode=Add" gives ADD and "mode=view" gives EDIT. The comparison
                // uses the invariant culture, so it does not change with the server locale.
                CurrentMode = (Request.QueryString["mode"].ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture) == "add" ? Mode.ADD : Mode.EDIT);
            }
            else
            {
                CurrentMode = Mode.EDIT;
            }            
            
            //workgroupId > 0 means come from WorkgroupManagement
            ReturnPath = Request["ReturnPath"];

	        // Only a positive id counts as a valid query string.
	        return (_workgroupId > 0);           
        }        

        /// <summary>
        /// This Method is used to get object id.
        /// </summary>
        private void GetObjectId()
        {
            // Relies on GetWorkgroup returning a workgroup and on a license being returned for its
            // LicenseId, because both are read without null checks.
            WorkgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupId);
            LicenseFileDTO licenseFileDTO = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, WorkgroupDTO.LicenseId);

            // Only a license owned by this workgroup with no parent sets _objectId. For example,
            // workgroup 5's own license with parent 0 counts. A sub license, or a license owned by
            // another workgroup, leaves _objectId unchanged.
            if (licenseFileDTO.WorkgroupId == _workgroupId)
            {
                if (licenseFileDTO.ParentLicenseFileId == 0)
                {
                    _objectId = licenseFileDTO.ObjectId;
                }
            }            
        }

        /// <summary>
        /// This Method is used to determine the display mode in edit.
        /// </summary>
        private void DisplayEditMode()
        {
            // The heading switches to its edit text.
            lblAddNewEditMasterLicenseFile.Text = GetLocalResourceObject("EditMasterLicenseFile").ToString();
        }

        /// <summary>
        /// This Method is used to determine the display mode in new.
        /// </summary>
        private void DisplayNewMode()
        {
            // The heading switches to its add text.
            lblAddNewEditMasterLicenseFile.Text = GetLocalResourceObject("AddMasterLicenseFile").ToString();
        }

        /// <summary>
        /// This Method is used to display the breadcrumb trail.
        /// </summary>
        protected void LoadBreadcrumbTrail()
        {
            var workgroupId = _workgroupId;
            // With no workgroup id the breadcrumb literal keeps its markup value.
            if (workgroupId > 0)
            {
                litNavigationBreadcrumb.Text = String.Empty;
                // Each returned ancestor becomes one crumb that links to its WorkgroupManagement
                // page by object id.
                WorkgroupDTO[] workgroupDTOs = _bsMgr.Workgroups.GetWorkgroupAncestors(_loginContext, workgroupId, true);
                WebUtils.BreadcrumbInputItem[] workgroupItems = workgroupDTOs.Select(a => new WebUtils.BreadcrumbInputItem { Text = a.WorkgroupName, Url = "WorkgroupManagement.aspx?workgroupid=" + a.ObjectId }).ToArray();
                string breadcrumbTrail = WebUtils.GenerateBreadcrumbTrail(null, workgroupItems);
                litNavigationBreadcrumb.Text = breadcrumbTrail;
            }
            
        }
        #endregion

        #region Message Label

        /// <summary>
        /// This Method is fired off to show/hide error message during validation.
        /// </summary>
        /// <param name="show"></param>
        private void ShowConfigurationErrorMsg(bool show)
        {
            // This overload always shows the fixed CannotBeEmpty text, and PageLoadEvent uses it
            // only to hide the label.
            if (show)
            {
                lblError.Text = GetLocalResourceObject("CannotBeEmpty").ToString();
                lblError.Visible = true;
            }
            else
            {
                lblError.Text = String.Empty;
                lblError.Visible = false;
            }
        }

        /// <summary>
        /// This Method is fired off to show/hide error message during validation.
        /// </summary>
        /// <param name="show"></param>
        /// <param name="msg"></param>
        private void ShowConfigurationErrorMsg(bool show, string msg)
        {
            // Shows the given text. When hiding, the label is emptied as well as hidden, so stale
            // text cannot return through view state.
            if (show)
            {
                lblError.Text = msg;
                lblError.Visible = true;
            }
            else
            {
                lblError.Text = String.Empty;
                lblError.Visible = false;
            }
        }

        /// <summary>
        /// This Method is fired off to show success message.
        /// </summary>
        /// <param name="show"></param>
        /// <param name="msg"></param>
        private void ShowConfigurationSuccessMsg(bool show, string msg)
        {
            // Same pattern for the success label. DefaultDisplay hides it on each request, so a
            // success note lasts for one response only.
            if (show)
            {
                lbl_Success.Visible = true;
                lbl_Success.Text = msg;
            }
            else
            {
                lbl_Success.Visible = false;
                lbl_Success.Text = String.Empty;
            }
        }

        #endregion
    }
}
