/*
 * Lets an administrator create or edit one workgroup's sublicense: seat counts per level, an end
 * date, evaluation status, an expiry purge period and feature flags, all taken out of the parent
 * workgroup's license. On every request PageLoadEvent calls LoadLicenseData, which reads the
 * workgroup, its own and its parent's license files and their consumption counts into fields. It
 * then calls LoadLicenseSummary, which fills the form and computes per-level availability limits.
 * The save handler checks the form against those limits, builds a license DTO from the controls
 * and the parent's parameters, saves it and reloads both views. Stored end dates are one day past
 * the last valid day, so loading subtracts a day and saving adds it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Ionic.Zip;

using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Workgroups;
using static Selnomex.Tara.BSInterface.LicenseFiles;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class SublicenseEdit : Code.TaraPage
    {
        /// <summary>
        /// Workgroup being licensed, taken from the workgroupid query value; a value of 0 is mapped
        /// to 1, the root workgroup.
        /// </summary>
        private int _workgroupId;
        private WorkgroupDTO _workgroupDTO = null;

        /// <summary>
        /// License file that this workgroup's LicenseId points to. It is the workgroup's own
        /// sublicense only when its WorkgroupId equals _workgroupId; otherwise the page is adding a
        /// new one.
        /// </summary>
        private LicenseFileDTO myLicenseFile = null;
        /// <summary>
        /// License file of the parent workgroup (or the root license for workgroup 1); sublicense
        /// limits, features, parameters and evaluation status are taken from it.
        /// </summary>
        private LicenseFileDTO parentLicenseFile = null;

        /// <summary>
        /// Consumption counts of the parent license, read per level to work out how many seats are
        /// still available.
        /// </summary>
        private List<LicenseCountDTO> lstParentLicenseCountDTO = null;
        /// <summary>
        /// Counts of this workgroup's own license, used only to prefill the count text boxes on the
        /// first load of an edit.
        /// </summary>
        private List<LicenseCountDTO> lstMyLicenseCountDTO;

        /// <summary>
        /// Amounts shown in the Available column for each level. They can be negative, and are then
        /// shown in parentheses.
        /// </summary>
        private int _standardAvailable;
        private int _enhancedAvailable;
        private int _powerAvailable;
        private int _docInitiatorsAvailable;

        /// <summary>
        /// Upper bounds that lnk_Save_Click checks entered counts against. Page fields don't
        /// survive between requests, so LoadLicenseSummary must fill them in the same request; a
        /// level with no count row in the own license stays 0.
        /// </summary>
        private int _standardAvailableValidation;
        private int _enhancedAvailableValidation;
        private int _powerAvailableValidation;
        private int _docInitiatorsAvailableValidation;

        /// <summary>
        /// Last valid day of the own license (stored end date minus one day), or DateTime.MinValue
        /// when the license has no end date.
        /// </summary>
        private DateTime _licenseEndDate;

        /// <summary>
        /// License type copied from the own license's Standard count row; GenerateSubLicenseFile
        /// reuses it for Standard, Enhanced and Power.
        /// </summary>
        private string _licenseType;
        /// <summary>
        /// True when the workgroup already owns its license file; LoadLicenseData sets it on every
        /// load.
        /// </summary>
        private bool _isEdit = false;

        /// <summary>
        /// Order matters: the breadcrumb and message reset come first, then LoadLicenseData fills
        /// the license fields that LoadLicenseSummary reads to populate the form and the validation
        /// limits.
        /// </summary>
        protected override void PageLoadEvent(Object sender, EventArgs e)
        {
            // int.Parse throws when the workgroupid parameter is missing or is not a number, so
            // the page cannot load without it.
            _workgroupId = int.Parse(Request["workgroupid"]);
            if (_workgroupId == 0)
            {
                _workgroupId = 1; // Means License Management is being called for the Root Workgroup
            }
            ReturnPath = Request["ReturnPath"];

             LoadBreadcrumbTrail();
            DefaultDisplay();

             // Added to make it work with new DateTimeSelector
            ctl_DateTimeSelector.IsDateOnly = true;
            // The handler is attached on every request because event wiring done in code is not
            // kept across postbacks.
            ctl_DateTimeSelector.SelectionChanged += new CommonControls.DateTimeSelector.EventHandler(ctl_DateTimeSelector_SelectionChanged);

            //Load License Details
            LoadLicenseData();

            //Load License Summary
            LoadLicenseSummary();
        }

        /// <summary>
        /// Runs the checks in a fixed order and returns at the first failure, showing its localized
        /// message and saving nothing. Only when all checks pass does it build, save and reload the
        /// license.
        /// </summary>
        protected void lnk_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // The workgroup and its license are read fresh from the service here, so the
                // master-license check sees the stored state at the time of the click.
                WorkgroupDTO workgroup = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupId);
                LicenseFileDTO existingLicenseFile = (LicenseFileDTO)_bsMgr.LicenseFiles.GetLicenseFile(_loginContext, workgroup.LicenseId);

                // A license owned by this workgroup that has no parent is a master license, and
                // this page refuses to replace it with a sublicense.
                if (existingLicenseFile != null && existingLicenseFile.WorkgroupId == _workgroupId && existingLicenseFile.ParentLicenseFileId == 0)
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("MasterLicenseExistsInThisWorkgroupMessage").ToString());
                    return;
                }

                // The Custom evaluation option needs its own text, because GenerateSubLicenseFile
                // stores that text as the evaluation message.
                if (cbo_Evaluation.SelectedValue == "Custom" && string.IsNullOrEmpty(txt_CustomEvaluationMessage.Text))
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("CustomEvaluationMessageCannotBeEmptyErrorMsg").ToString());
                    return;
                }

                // Restrict the user from creating or editing a Sublicense with End Date older than the parent license end date.
                if (ctl_DateTimeSelector.Visible)
                {
                    // The parent's last valid day is its stored end date minus one day. A stored
                    // end of day D+1 therefore allows sublicense dates up to day D.
                    DateTime parEndDate = SharedUtils.ParseDateInternal(parentLicenseFile.EndDate);
                    if (parEndDate != DateTime.MinValue) { parEndDate = parEndDate.AddDays(-1); }

                    // When the parent end date parses to MinValue, the parent never expires, and
                    // the sublicense must then hold a real end date instead of MinValue.
                    if (parEndDate != DateTime.MinValue)
                    {
                        // A negative result means the chosen date falls after the parent's last
                        // valid day.
                        int x = DateTime.Compare(parEndDate, ctl_DateTimeSelector.SelectedDate);
                        if (x < 0)
                        {
                            ShowConfigurationErrorMsg(true, GetLocalResourceObject("SubLicenseEndDateOlderErrorMsg").ToString());
                            return;
                        }
                    }
                    else
                    {
                        // Parent license has no expiry date. so its compulsory to give an end date for sublicense
                        if (ctl_DateTimeSelector.SelectedDate == DateTime.MinValue)
                        {
                            ShowConfigurationErrorMsg(true, GetLocalResourceObject("SubLicenseNeedAnEndDateMsg").ToString());
                            return;
                        }
                    }

                    // Compare returns a positive value only when today is later than the chosen
                    // date, so choosing today is accepted.
                    int x1 = DateTime.Compare(DateTime.Now.Date, ctl_DateTimeSelector.SelectedDate);
                    if (x1 > 0)
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("SubLicenseEndDateErrorMsg").ToString());
                        return;
                    }
                }

                // When a purge period is wanted, a blank box passes this check, and
                // GenerateSubLicenseFile's TryParse then stores 0. Otherwise the text must be a
                // whole number from 0 to 365, inclusive.
                if (!chk_NoExpiryPurgePeriod.Checked)
                {
                    try
                    {
                        if (txt_ExpiryPurgePeriod.Text.Trim() != string.Empty)
                        {
                            int purgePeriod;
                            bool isSuccess = int.TryParse(txt_ExpiryPurgePeriod.Text.Trim(), out purgePeriod);
                            if (!isSuccess || purgePeriod < 0 || purgePeriod > 365)
                            {
                                ShowConfigurationErrorMsg(true, GetLocalResourceObject("PurgePeriodInputInvalidMsg").ToString());
                                return;
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("PurgePeriodInputErrorMsg").ToString());
                        return;
                    }
                }


                //Standard
                try
                {
                    // Int32.Parse raises FormatException for non-numeric text. Negative values
                    // throw the same exception so they get the same message. Text outside the int
                    // range raises OverflowException, which neither catch here handles.
                    int standardCount = Int32.Parse(txt_Standard.Text);
                    if (standardCount < 0)
                        throw new FormatException();

                    // Standard seats may draw on the Enhanced and Power allowances too. With
                    // limits of 10, 5 and 2, up to 17 Standard seats pass this check.
                    if (standardCount > _standardAvailableValidation + _enhancedAvailableValidation + _powerAvailableValidation)
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("StandardLicenseAllocatedMoreErrorMsg").ToString());
                        return;
                    }
                }
                catch (FormatException)
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("StandardLicenseInputErrorMsg").ToString());
                    return;
                }

                //Enhanced
                try
                {
                    int enhancedCount = Int32.Parse(txt_Enhanced.Text);
                    if (enhancedCount < 0)
                        throw new FormatException();

                    // Enhanced seats may draw on the Power allowance. With limits of 5 and 2, up
                    // to 7 pass; each level is tested on its own against these sums.
                    if (enhancedCount > _enhancedAvailableValidation + _powerAvailableValidation)
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("EnhancedLicenseAllocatedMoreErrorMsg").ToString());
                        return;
                    }
                }
                catch (FormatException)
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("StandardLicenseInputErrorMsg").ToString());
                    return;
                }

                //Power
                try
                {
                    int powerCount = Int32.Parse(txt_Power.Text);
                    if (powerCount < 0)
                        throw new FormatException();

                    // Power seats can come only from the Power allowance.
                    if (powerCount > _powerAvailableValidation)
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("PowerLicenseAllocatedMoreErrorMsg").ToString());
                        return;
                    }
                }
                catch (FormatException)
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("PowerLicenseInputErrorMsg").ToString());
                    return;
                }

                //Doc Initiators
                try
                {
                    int docInitiatorsCount = Int32.Parse(txt_DocInitiators.Text);
                    if (docInitiatorsCount < 0)
                        throw new FormatException();

                    // Doc initiators are limited by the Compose level's allowance.
                    if (docInitiatorsCount > _docInitiatorsAvailableValidation)
                    {
                        ShowConfigurationErrorMsg(true, GetLocalResourceObject("DocInitiatorsLicesneAllocateMoreErrorMsg").ToString());
                        return;
                    }
                }
                catch (FormatException)
                {
                    ShowConfigurationErrorMsg(true, GetLocalResourceObject("DocInitiatorsLicenseInputErrorMsg").ToString());
                    return;
                }


                //create sub license
                LicenseFileDTO subLicenseFile = GenerateSubLicenseFile();

                // The save goes through the service under the current login. A TaraUserException
                // thrown by this call or by the reads above ends up as the error label text.
                int fileGenID = _bsMgr.LicenseFiles.SaveSublicenseFile(_loginContext, subLicenseFile);

                _isEdit = true;
                // Reloading re-reads the saved license, so the title and the Available figures
                // reflect the new allocation. The form fields are not refilled, because those
                // blocks run only when the request is not a postback.
                LoadLicenseData();
                LoadLicenseSummary();

                ShowConfigurationSuccessMsg(true, GetLocalResourceObject("SubLicenseCreatedSuccessfully").ToString());

                //Enable the Save Button now only if it was disbled earlier (Unlike the Root License case)
                lnk_Save.Visible = true;


            }
            catch (TaraUserException tue)
            {
                ShowConfigurationErrorMsg(true, tue.UserMessage.ToString());
                return;
            }
        }

        /// <summary>
        /// Returns to LicenseManagement for the same workgroup and passes ReturnPath on when one
        /// was given.
        /// </summary>
        protected void lnk_SublicenseEditBack_Click(object sender, EventArgs e)
        {
            string locationStr = "LicenseManagement.aspx?workgroupid=" + _workgroupId;

            if (!string.IsNullOrEmpty(ReturnPath))
            {
                locationStr += "&ReturnPath=" + ReturnPath;
            }
            // Response.Redirect ends processing of this request here.
            Response.Redirect(locationStr);
        }

        /// <summary>
        /// Clears old messages and mirrors the picked date into the read-only end-date label in
        /// yyyy-MM-dd form.
        /// </summary>
        protected void ctl_DateTimeSelector_SelectionChanged(object sender, EventArgs e)
        {
            DefaultDisplay();
            lit_EndDate.Text = ctl_DateTimeSelector.SelectedDate.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Checking "no expiry purge period" blanks the box, which leads GenerateSubLicenseFile to
        /// store -1. Unchecking restores the default of 5.
        /// </summary>
        protected void chk_NoExpiryPurgePeriod_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_NoExpiryPurgePeriod.Checked == true)
            {
                txt_ExpiryPurgePeriod.Text = "";
            }
            else
            {
                txt_ExpiryPurgePeriod.Text = "5";   // The default value for correction period
            }
        }

        #region Evaluation changed event
        /// <summary>
        /// The custom message box is shown only when the Custom option is picked.
        /// </summary>
        public void cbo_Evaluation_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_CustomEvaluationMessage.Visible = (cbo_Evaluation.SelectedValue == "Custom");
        }
        #endregion

        /// <summary>
        /// Toggling "no end date" shows or hides the date controls; the save handler checks the
        /// date only while the selector is visible.
        /// </summary>
        public void chkNoEndDate_OnCheckedChanged(object sender, EventArgs e)
        {
            ShowEndDateCalendar();
        }

        /// <summary>
        /// Hides and empties both message labels so that a message from an earlier action does not
        /// stay on screen.
        /// </summary>
        private void DefaultDisplay()
        {
            ShowConfigurationSuccessMsg(false, string.Empty);
            ShowConfigurationErrorMsg(false, string.Empty);
        }

        /// <summary>
        /// Loads the workgroup and picks the parent and own license files, then decides between
        /// edit and add mode from who owns the license the workgroup points to.
        /// </summary>
        private void LoadLicenseData()
        {
             _workgroupDTO = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupId);
         

             // The root workgroup takes the root license file as its parent. myLicenseFile is not
             // assigned in this branch.
             if (_workgroupId == 1)
             {
                 parentLicenseFile = _bsMgr.LicenseFiles.GetRootLicenseFile(_loginContext);
                 lstParentLicenseCountDTO = _bsMgr.LicenseFiles.GetLicenseFileConsumptionCounts(_loginContext, parentLicenseFile.ObjectId);
             }
             else
             {
                 // For any other workgroup, the parent license is the one that the parent
                 // workgroup's LicenseId points to.
                 WorkgroupDTO parentWorkgroupDtl = _bsMgr.Workgroups.GetWorkgroup(_loginContext, _workgroupDTO.ParentWorkgroupId);

                 // The workgroup's LicenseId can point to a license owned by another workgroup.
                 // That is why ownership is checked below and not assumed.
                 myLicenseFile = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, _workgroupDTO.LicenseId);
                 parentLicenseFile = _bsMgr.LicenseFiles.GetLicenseFile(_loginContext, parentWorkgroupDtl.LicenseId);

                 lstParentLicenseCountDTO = _bsMgr.LicenseFiles.GetLicenseFileConsumptionCounts(_loginContext, parentWorkgroupDtl.LicenseId);
                 lstMyLicenseCountDTO = _bsMgr.LicenseFiles.GetLicenseFileConsumptionCounts(_loginContext, _workgroupDTO.LicenseId);

             }

             // Edit mode applies when the referenced license belongs to this workgroup; otherwise
             // the title reads as adding a new sublicense.
             if (myLicenseFile.WorkgroupId == _workgroupId)
             {
                 // License exists for this Workgroup
                 _isEdit = true;
                 lbl_title.Text = string.Format(GetLocalResourceObject("EditingSubLicenseFor").ToString(), _workgroupDTO.WorkgroupName);

             }
             else
             {
                 _isEdit = false;
                 lbl_title.Text = string.Format(GetLocalResourceObject("AddingSubLicenseFor").ToString(), _workgroupDTO.WorkgroupName);
             }
        }

        /// <summary>
        /// Sets feature panel visibility from the parent's features and the end-date options from
        /// the relevant license. It computes Available figures and save limits per level, and on
        /// first load fills the form from the stored sublicense.
        /// </summary>
        private void LoadLicenseSummary()
        {
            // By Default all Features are invisible
            pnFeature_Tablet.Visible = false;
            pnFeature_Delegation.Visible = false;
            pnFeature_ManagerialDelegation.Visible = false;
            pnFeature_Archive.Visible = false;

            // By Default all Features Checkboxes are visible,
            chk_Feature_Tablet.Visible = true;
            chk_Managerial_Delegation.Visible = true;
            chk_Simple_Delegation.Visible = true;
            chk_Archive.Visible = true;
            
            // By Default End date Calendar and checkbox is invisible
            chkNoEndDate.Visible = false;

            // This chooses which license decides whether the "no end date" option is offered: the
            // parent's when the workgroup owns its license, otherwise the license it currently
            // points to.
            bool isSubLicenseExists = myLicenseFile.WorkgroupId == _workgroupId ? true: false;

            if (isSubLicenseExists)
            {
                // The option appears only when that license itself never expires. A sublicense of
                // an expiring license must therefore keep an end date.
                if (SharedUtils.ParseDateInternal(parentLicenseFile.EndDate) == DateTime.MinValue)
                {
                    // License has no End date. So enable user to specify End date.
                    chkNoEndDate.Visible = true;
                }
            }
            else
            {
                if (SharedUtils.ParseDateInternal(myLicenseFile.EndDate) == DateTime.MinValue)
                {
                    // License has no End date. So enable user to specify End date.
                    chkNoEndDate.Visible = true;
                }
            }

            // Under Differents conditions, It is decided if the Feature checkbox are visisble or not
            // If License has visible as true (it means that the checkbox for specific feature are enabled for the user)
            if (parentLicenseFile != null)
            {
                // A feature panel is shown only when the parent license carries that feature and
                // its FeatureParams converts to true. Convert.ToBoolean accepts "True" or "False"
                // in any case and throws on other text.
                LicenseFeatureDTO licenseFunction = parentLicenseFile.LicenseFeatures.Where(f => f.FeatureName == "Tablet").FirstOrDefault();
                if (licenseFunction != null)
                    pnFeature_Tablet.Visible = Convert.ToBoolean(licenseFunction.FeatureParams);

                licenseFunction = parentLicenseFile.LicenseFeatures.Where(f => f.FeatureName == "ManagerialDelegation").FirstOrDefault();
                if (licenseFunction != null)
                    pnFeature_ManagerialDelegation.Visible = Convert.ToBoolean(licenseFunction.FeatureParams);

                licenseFunction = parentLicenseFile.LicenseFeatures.Where(f => f.FeatureName == "SimpleDelegation").FirstOrDefault();
                if (licenseFunction != null)
                    pnFeature_Delegation.Visible = Convert.ToBoolean(licenseFunction.FeatureParams);

                licenseFunction = parentLicenseFile.LicenseFeatures.Where(f => f.FeatureName == "Archive").FirstOrDefault();
                if (licenseFunction != null)
                    pnFeature_Archive.Visible = Convert.ToBoolean(licenseFunction.FeatureParams);
            }

            if (chk_Feature_Tablet.Visible == false && chk_Managerial_Delegation.Visible == false && chk_Simple_Delegation.Visible == false && chk_Archive.Visible == false)
            {
                pnFeatures.Visible = false;
            }
            else
            {
                pnFeatures.Visible = true;
            }


            // Case 2 means editing an existing sublicense with parent counts loaded. The
            // explanation label is hidden in that case.
            bool bol_Case2 = false;
            if(_isEdit && lstParentLicenseCountDTO != null)
            {
                // Its SubLicense with License row
                bol_Case2 = true;
            }
            lbl_AvailableExplanation.Visible = !bol_Case2;

            // Now Show the License Summary
            if (myLicenseFile != null)
            {
                lit_Workgroup.Text = _workgroupDTO.WorkgroupName;

                // The stored end date is exclusive: a stored day D+1 is shown and selected as day
                // D. MinValue stays MinValue and means "never expires".
                _licenseEndDate = SharedUtils.ParseDateInternal(myLicenseFile.EndDate);
                if (_licenseEndDate != DateTime.MinValue) { _licenseEndDate = _licenseEndDate.AddDays(-1); }

                // These controls are filled only on first load; on postbacks they keep the values
                // the user entered, carried in view state.
                if (!IsPostBack)
                {
                    // License Data is not loaded from view state. It will be loaded once. If user intereact with grid
                    // Data is loaded from view state (to avoid round trip to server. Every call of LoadLicense will hit DB)                    
                    if (bol_Case2)
                    {
                        // Its SubLicense with License row. So in this case load my customername and 
                        txt_CustomerName.Text = myLicenseFile.CustomerName;
                    }
                    else
                    {
                        // Its SubLicense without License row. So in this case load parent customername and 
                        txt_CustomerName.Text = parentLicenseFile.CustomerName;
                    }

                    // A MinValue end date checks "no end date", which ShowEndDateCalendar at the
                    // end of this method turns into hidden date controls.
                    ctl_DateTimeSelector.SelectedDate = _licenseEndDate;
                    if (_licenseEndDate == DateTime.MinValue)
                    {
                        // My License has no End Date. So it means it never expires. So make the
                        // checkbox to No Expiries checked
                        chkNoEndDate.Checked=true;
                    }else
                    {
                        // License has End date. So make the checkbox to Expiries, but
                        // show the date selector
                        chkNoEndDate.Checked=false;
                    }
                      

                }


                // Evaluation
                if (parentLicenseFile.IsEvaluation)
                {
                    // Under an evaluation parent the sublicense is forced to Custom with the
                    // parent's message, locked and with the dropdown hidden. Saving then always
                    // records it as an evaluation with that message.
                    cbo_Evaluation.SelectedValue = "Custom";

                    cbo_Evaluation.Visible = false;

                    txt_CustomEvaluationMessage.Text = parentLicenseFile.EvaluationMessage;
                    txt_CustomEvaluationMessage.Enabled = false;
                    txt_CustomEvaluationMessage.Visible = true;
                }


                int totalLicenseCount = 0;
                // Only levels present in the own license file's counts are handled. A level
                // missing from it keeps an Available figure and a limit of 0, so any positive
                // entry for it fails on save.
                foreach (LicenseCountDTO licenseCount in myLicenseFile.LicenseCounts)
                {
                    switch (licenseCount.Level)
                    {
                        case "Standard":
                            _licenseType = licenseCount.LicenseType;
                            lit_LicenseType.Text = licenseCount.LicenseType;

                            // Available
                            LicenseCountDTO parentStandardLicenseCount = lstParentLicenseCountDTO.Where(l => l.Level == "Standard").FirstOrDefault();
                            // In edit mode the seats this sublicense already holds are added back.
                            // Owning 4 Standard seats while the parent balance is 6 gives 10 shown
                            // and a limit of 10.
                            if (bol_Case2)
                            {
                                _standardAvailable = (licenseCount.LicenseCount + parentStandardLicenseCount.BalanceCount);
                                _standardAvailableValidation = (licenseCount.LicenseCount + parentStandardLicenseCount.BalanceCount);
                            }
                            else
                            {
                                // In add mode the parent's BalanceCount is shown, but the limit is
                                // LicenseCount minus SublicenseCount. A parent with 20 seats and 8
                                // sublicensed allows up to 12, whatever balance is shown.
                                _standardAvailable = parentStandardLicenseCount.BalanceCount;
                                _standardAvailableValidation = (parentStandardLicenseCount.LicenseCount - parentStandardLicenseCount.SublicenseCount);
                            }

                            // A negative figure is shown as its magnitude in parentheses, so -3
                            // becomes "(3)".
                            if (_standardAvailable < 0)
                            {
                                lit_Standard_Available.Text = string.Format("({0})", Math.Abs(_standardAvailable));
                            }
                            else
                            {
                                lit_Standard_Available.Text = _standardAvailable.ToString();
                            }

                            // The total adds up Standard, Enhanced and Power only; Compose seats
                            // are shown separately and left out.
                            totalLicenseCount = totalLicenseCount + _standardAvailable;
                            break;

                        case "Enhanced":
                            // Available
                            LicenseCountDTO parentEnhancedLicenseCount = lstParentLicenseCountDTO.Where(l => l.Level == "Enhanced").FirstOrDefault();
                            if (bol_Case2)
                            {
                                _enhancedAvailable = (licenseCount.LicenseCount + parentEnhancedLicenseCount.BalanceCount);
                                _enhancedAvailableValidation = (licenseCount.LicenseCount + parentEnhancedLicenseCount.BalanceCount);
                            }
                            else
                            {
                                _enhancedAvailable = parentEnhancedLicenseCount.BalanceCount;
                                _enhancedAvailableValidation = (parentEnhancedLicenseCount.LicenseCount - parentEnhancedLicenseCount.SublicenseCount);
                            }

                            if (_enhancedAvailable < 0)
                            {
                                lit_Enhanced_Available.Text = string.Format("({0})", Math.Abs(_enhancedAvailable));
                            }
                            else
                            {
                                lit_Enhanced_Available.Text = _enhancedAvailable.ToString();
                            }
                            totalLicenseCount = totalLicenseCount + _enhancedAvailable;
                            break;

                        case "Power":
                            // Available
                            LicenseCountDTO parentPowerLicenseCount = lstParentLicenseCountDTO.Where(l => l.Level == "Power").FirstOrDefault();
                            if (bol_Case2)
                            {
                                _powerAvailable = (licenseCount.LicenseCount + parentPowerLicenseCount.BalanceCount);
                                _powerAvailableValidation = (licenseCount.LicenseCount + parentPowerLicenseCount.BalanceCount);
                            }
                            else
                            {
                                _powerAvailable = parentPowerLicenseCount.BalanceCount;
                                _powerAvailableValidation = (parentPowerLicenseCount.LicenseCount - parentPowerLicenseCount.SublicenseCount);
                            }
                            if (_powerAvailable < 0)
                            {
                                lit_Power_Available.Text = string.Format("({0})", Math.Abs(_powerAvailable));
                            }
                            else
                            {
                                lit_Power_Available.Text = _powerAvailable.ToString();
                            }
                            totalLicenseCount = totalLicenseCount + _powerAvailable;
                            break;

                        case "Compose":
                            // Available
                            LicenseCountDTO parentComposeLicenseCount = lstParentLicenseCountDTO.Where(l => l.Level == "Compose").FirstOrDefault();
                            if (bol_Case2)
                            {
                                _docInitiatorsAvailable = (licenseCount.LicenseCount + parentComposeLicenseCount.BalanceCount);
                                _docInitiatorsAvailableValidation = (licenseCount.LicenseCount + parentComposeLicenseCount.BalanceCount);
                            }
                            else
                            {
                                _docInitiatorsAvailable = parentComposeLicenseCount.BalanceCount;
                                _docInitiatorsAvailableValidation = (parentComposeLicenseCount.LicenseCount - parentComposeLicenseCount.SublicenseCount);
                            }

                            // With no Compose seats available, the doc-initiator panel and its
                            // rule label are hidden.
                            if (_docInitiatorsAvailable == 0)
                            {
                                pn_Compose.Visible = false;
                                lbl_LimitsRule2.Visible = false;
                            }

                            if (_docInitiatorsAvailable < 0)
                            {
                                lit_DocInitiators.Text = string.Format("({0})", Math.Abs(_docInitiatorsAvailable));
                            }
                            else
                            {
                                lit_DocInitiators.Text = _docInitiatorsAvailable.ToString();
                            }
                            break;
                        default:
                            break;
                    }
                }

                // The total label is set here; counts added to totalLicenseCount further down do
                // not change it.
                lit_TotalAvailable.Text = totalLicenseCount.ToString();

                // In edit mode, on first load only, the form is prefilled from the stored
                // sublicense: end date, evaluation choice, purge period, seat counts and features.
                if (_isEdit == true && myLicenseFile != null)
                {
                    if (!(IsPostBack))
                    {
                        DateTime _endDate = SharedUtils.ParseDateInternal(myLicenseFile.EndDate);
                        if (_endDate != DateTime.MinValue) { _endDate = _endDate.AddDays(-1); }

                        ctl_DateTimeSelector.SelectedDate = _endDate;

                        // Adding End Date Label. So repeat the logic to set the checkbox

                        // License has no End Date. So show 'No' Expiries
                        chkNoEndDate.Checked = _licenseEndDate == DateTime.MinValue;

                        // Persist the selected date & set the '(No) Expiries' status
                        
                        // The 'lit_EndDate' label will only be displayed if a valid date is present
                        // Calendar control will have the date already selected
                        if (!chkNoEndDate.Checked)
                        {
                            lit_EndDate.Text = ctl_DateTimeSelector.SelectedDate.ToString("yyyy-MM-dd");
                            lit_EndDate.Visible = true;
                        }
                        else
                        {
                            lit_EndDate.Text = string.Empty;
                            lit_EndDate.Visible = false;
                        }


                        // Parent Full License, My License Evaluation License
                        if (!parentLicenseFile.IsEvaluation && myLicenseFile.IsEvaluation)
                        {
                            // A stored evaluation message that matches a dropdown item's text
                            // selects that item. Any other message is shown as Custom text.
                            ListItem item = cbo_Evaluation.Items.FindByText(myLicenseFile.EvaluationMessage);
                            if (item != null)
                            {
                                cbo_Evaluation.SelectedValue = item.Value;
                            }
                            else
                            {
                                cbo_Evaluation.SelectedValue = "Custom";
                                txt_CustomEvaluationMessage.Text = myLicenseFile.EvaluationMessage;
                                txt_CustomEvaluationMessage.Visible = true;
                            }
                        }

                        // A purge period of -1 is stored when no period is wanted, so any value of
                        // 0 or more fills the box and unchecks "no expiry purge period".
                        if (myLicenseFile.ExpiryPurgePeriod > -1)
                        {
                            txt_ExpiryPurgePeriod.Text = myLicenseFile.ExpiryPurgePeriod.ToString();
                            chk_NoExpiryPurgePeriod.Checked = false;
                        }
                        else
                        {
                            txt_ExpiryPurgePeriod.Text = "";
                            chk_NoExpiryPurgePeriod.Checked = true;
                        }

                        // The count text boxes are prefilled from the own license's consumption
                        // counts, keyed by level name.
                        foreach (LicenseCountDTO licenseCount in lstMyLicenseCountDTO)
                        {
                            switch (licenseCount.Level)
                            {
                                case "Standard":
                                    txt_Standard.Text = licenseCount.LicenseCount.ToString();
                                    totalLicenseCount = totalLicenseCount + licenseCount.LicenseCount;
                                    break;

                                case "Enhanced":
                                    txt_Enhanced.Text = licenseCount.LicenseCount.ToString();
                                    totalLicenseCount = totalLicenseCount + licenseCount.LicenseCount;
                                    break;

                                case "Power":
                                    txt_Power.Text = licenseCount.LicenseCount.ToString();
                                    totalLicenseCount = totalLicenseCount + licenseCount.LicenseCount;
                                    break;

                                case "Compose":
                                    txt_DocInitiators.Text = licenseCount.LicenseCount.ToString();
                                    totalLicenseCount = totalLicenseCount + licenseCount.LicenseCount;
                                    break;
                                default:
                                    break;

                            }
                        }

                        /*
                         * Load License Features
                         */
                        foreach (LicenseFeatureDTO licenseFeature in myLicenseFile.LicenseFeatures)
                        {
                            // A feature checkbox is set from the stored flag only while that
                            // checkbox is visible.
                            switch (licenseFeature.FeatureName)
                            {
                                case "Tablet":
                                    if (chk_Feature_Tablet.Visible) { chk_Feature_Tablet.Checked = Convert.ToBoolean(licenseFeature.FeatureParams); }
                                    break;

                                case "ManagerialDelegation":
                                    if (chk_Managerial_Delegation.Visible) { chk_Managerial_Delegation.Checked = Convert.ToBoolean(licenseFeature.FeatureParams); }
                                    break;

                                case "SimpleDelegation":
                                    if (chk_Simple_Delegation.Visible) { chk_Simple_Delegation.Checked = Convert.ToBoolean(licenseFeature.FeatureParams); }
                                    break;

                                case "Archive":
                                    if (chk_Archive.Visible) { chk_Archive.Checked = Convert.ToBoolean(licenseFeature.FeatureParams); }
                                    break;
                                default:
                                    break;

                            }
                        }
                    }//if (!IsPostBack)
                }//if (_isEdit == true && myLicenseFile != null)

                // Runs on every load so that the date controls follow the "no end date" checkbox
                // after each postback.
                ShowEndDateCalendar();
            }
        }

        /// <summary>
        /// All four end-date controls are shown exactly when "no end date" is unchecked. The save
        /// handler validates the date only in that state.
        /// </summary>
        public void ShowEndDateCalendar()
        {
            ctl_DateTimeSelector.Visible = !chkNoEndDate.Checked;
            lit_EndDate.Visible = !chkNoEndDate.Checked;
            lbl_Date.Visible = !chkNoEndDate.Checked;
            lbl_EndDateExpiryMessage.Visible = !chkNoEndDate.Checked;
        }

        /// <summary>
        /// Builds the license DTO to save from the form and the parent license. Before calling it,
        /// lnk_Save_Click has already checked that every count box parses as a non-negative int.
        /// </summary>
        private LicenseFileDTO GenerateSubLicenseFile()
        {
            string sMode = string.Empty;
            string sHostName = string.Empty;
            string sUserName = string.Empty;

            bool isEvaluation = false;
            string evalMessage = string.Empty;

            // -1 means no purge period. When the box is in use but blank, TryParse fails and sets
            // the value to 0.
            int nExpiryPurgePeriod = -1;

            if (!chk_NoExpiryPurgePeriod.Checked)
            {
                int.TryParse(txt_ExpiryPurgePeriod.Text.Trim(), out nExpiryPurgePeriod);
            }


            // Every choice except "Full" marks an evaluation license. The message is the selected
            // item's text, or the typed text for Custom.
            if (cbo_Evaluation.SelectedValue != "Full")
            {
                isEvaluation = true;
                evalMessage = cbo_Evaluation.SelectedItem.Text;

                if (cbo_Evaluation.SelectedValue == "Custom")
                {
                    evalMessage = txt_CustomEvaluationMessage.Text;
                }
            }

            // Parent License File
            foreach (LicenseParameterDTO licenseParam in parentLicenseFile.LicenseParameters)
            {
                // ServerMode, HostName and CreateUserName are copied from the parent's parameters.
                // If a name appears more than once, the last value wins; a missing one stays
                // empty.
                switch (licenseParam.ParameterName)
                {
                    case "ServerMode":
                        sMode = licenseParam.ParameterValue;
                        break;

                    case "HostName":
                        sHostName = licenseParam.ParameterValue;
                        break;

                    case "CreateUserName":
                        sUserName = licenseParam.ParameterValue;
                        break;
                    default:
                        break;
                }
            }

            string sLicenseCustomer = txt_CustomerName.Text;

            // An empty customer name falls back to the parent's name, and the text box is updated
            // to show the value being saved.
            if (string.IsNullOrEmpty(sLicenseCustomer))
            {
                sLicenseCustomer = parentLicenseFile.CustomerName;
                txt_CustomerName.Text = sLicenseCustomer;
            }

            //Parent License's Parameters
            LicenseParameterDTO[] licenseParameters = new LicenseParameterDTO[]{
                   new LicenseParameterDTO() { ParameterName = "ServerMode", ParameterValue = sMode},
                   new LicenseParameterDTO() { ParameterName = "HostName", ParameterValue = sHostName},
                   new LicenseParameterDTO() { ParameterName = "CustomerName", ParameterValue = sLicenseCustomer},
                   new LicenseParameterDTO() { ParameterName = "CreateUserName", ParameterValue = sUserName},

                   //This condition has been modified to handle the date change
                   new LicenseParameterDTO() { ParameterName = "EndDate", ParameterValue = !chkNoEndDate.Checked ? SharedUtils.FormatDateInternal(ctl_DateTimeSelector.SelectedDate.AddDays(1)) : SharedUtils.FormatDateInternal(DateTime.MinValue) },

                   new LicenseParameterDTO() { ParameterName = "CreateDate", ParameterValue = SharedUtils.FormatDateInternal(DateTime.Now)},
                   new LicenseParameterDTO() { ParameterName = "WorkgroupId", ParameterValue = _workgroupId.ToString()},                 
                   new LicenseParameterDTO() { ParameterName = "ExpiryPurgePeriod", ParameterValue = nExpiryPurgePeriod.ToString()},
                   new LicenseParameterDTO() { ParameterName = "Evaluation", ParameterValue = isEvaluation.ToString()},
                   new LicenseParameterDTO() { ParameterName = "EvaluationMessage", ParameterValue = evalMessage}
            };

            // License Counts
            LicenseCountDTO[] licenseCounts = new LicenseCountDTO[]{
                new LicenseCountDTO(){ Level = "Standard", LicenseCount = Int32.Parse(txt_Standard.Text), LicenseType = _licenseType},
                new LicenseCountDTO(){ Level = "Enhanced", LicenseCount = Int32.Parse(txt_Enhanced.Text), LicenseType = _licenseType},
                new LicenseCountDTO(){ Level = "Power", LicenseCount = Int32.Parse(txt_Power.Text), LicenseType = _licenseType},
                new LicenseCountDTO(){ Level = "Compose", LicenseCount = Int32.Parse(txt_DocInitiators.Text), LicenseType = "Named"}
            };

            // License Features
            LicenseFeatureDTO[] licenseFeatures = new LicenseFeatureDTO[]{
                new LicenseFeatureDTO(){ FeatureName = "Tablet", FeatureParams = chk_Feature_Tablet.Checked.ToString()},
                new LicenseFeatureDTO(){ FeatureName = "ManagerialDelegation", FeatureParams = chk_Managerial_Delegation.Checked.ToString()},
                new LicenseFeatureDTO(){ FeatureName = "SimpleDelegation", FeatureParams = chk_Simple_Delegation.Checked.ToString()},
                new LicenseFeatureDTO(){ FeatureName = "Archive", FeatureParams = chk_Archive.Checked.ToString()}
            };

            // The parameters above store the end date as the selected day plus one, matching the
            // day subtracted on load, or a formatted MinValue when "no end date" is checked.
            // Compose counts are always typed Named; the other levels reuse _licenseType.
            LicenseFileDTO subLicenseFile = new LicenseFileDTO()
            {
                LicenseParameters = licenseParameters,
                LicenseCounts = licenseCounts,
                LicenseFeatures = licenseFeatures,
             
                // It is set to parent's License
                ParentLicenseFileId = parentLicenseFile.ObjectId,
                Version = "7.2",
                UpdateDate = DateTime.Now
            };

            if (myLicenseFile != null)
            {
                // The existing ObjectId is reused only when the current license belongs to this
                // workgroup, so the save updates that license. Otherwise a new sublicense is
                // created.
                if (myLicenseFile.ObjectId > 0 && myLicenseFile.WorkgroupId == _workgroupId)
                {
                    subLicenseFile.ObjectId = myLicenseFile.ObjectId;
                }
            }

            // The parent link is set again here, from the same parentLicenseFile.ObjectId used in
            // the initializer.
            if (parentLicenseFile != null)
            {
                subLicenseFile.ParentLicenseFileId = parentLicenseFile.ObjectId;
            }

            return subLicenseFile;
        }

        /// <summary>
        /// Shows the error label with msg, or empties and hides it when show is false.
        /// </summary>
        private void ShowConfigurationErrorMsg(bool show, string msg)
        {
            if (show == true)
            {
                lblError.Text = msg;
                lblError.Visible = true;
            }
            else
            {
                lblError.Text = string.Empty;
                lblError.Visible = false;
            }

        }

        /// <summary>
        /// Same as the error helper, but for the success label.
        /// </summary>
        private void ShowConfigurationSuccessMsg(bool show, string msg)
        {
            if (show == true)
            {
                lbl_Success.Visible = true;
                lbl_Success.Text = msg;
            }
            else
            {
                lbl_Success.Visible = false;
                lbl_Success.Text = string.Empty;
            }
        }

        #region Breadcrumbs
        /// <summary>
        /// Builds the breadcrumb from the workgroup's ancestors, each linking to
        /// WorkgroupManagement for that workgroup.
        /// </summary>
        protected void LoadBreadcrumbTrail()
        {
            int workgroupId = this._workgroupId;

            if (workgroupId > 0)
            {
                // Inorder to load the breadcrumb trail we have to
                // Get the path of directories involved
                litNavigationBreadcrumb.Text = string.Empty;

                WorkgroupDTO[] ascanstors = _bsMgr.Workgroups.GetWorkgroupAncestors(_loginContext, workgroupId, true);


                // Each ancestor becomes one breadcrumb item, using its name as the text and its
                // ObjectId in the link.
                Code.WebUtils.BreadcrumbInputItem[] items = ascanstors.Select(a => new Code.WebUtils.BreadcrumbInputItem() { Text = a.WorkgroupName, Url = "WorkgroupManagement.aspx?workgroupid=" + a.ObjectId }).ToArray();

                string html = Code.WebUtils.GenerateBreadcrumbTrail(null, items);

                litNavigationBreadcrumb.Text = html;
            }
        }
        #endregion
    }
}
