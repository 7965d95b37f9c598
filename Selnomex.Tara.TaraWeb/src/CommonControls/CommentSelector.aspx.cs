/*
 * Builds a comment filter for a review page, shows it as checkboxes, radio buttons and lists, and
 * on OK writes the user's choices back to session state. PageLoadEvent reads the query string,
 * fetches the CommentSelection stored under a key of SESS_PREFIX, the session variable name and
 * vid (or creates a default one), loads one custom selector control per file format, and on first
 * load binds participants, documents, categories and recent activities and copies the selection
 * into the controls. GettingAllCommentSelection does the reverse, reading every control back into
 * the same selection object. In accept/close-all mode the status filter is forced to open
 * comments, and LoadCommentSelectionBaseOnAcceptCloseAllFunction either counts the matching
 * comments or changes their status through the business service, using IsConflictComment to merge
 * paragraph changes. Static helpers turn a selection into XML or into ListCommentParamsDTO query
 * parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.XmlDiff;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Utils=Selnomex.Tara.Common.Utils;

namespace Selnomex.Tara.TaraWeb.CommonControls {
    /// <summary>
    /// Per-request state sits in the fields at the end of the class; the click and change handlers
    /// read _commentSelection, _appCtrl, _customSelectors and _commentCtrl, so PageLoadEvent must
    /// have run earlier in the same request.
    /// </summary>
    public class CommentSelector : TaraPage {
        /// <summary>
        /// Runs on every request, postbacks included; the large first-load block only seeds control
        /// state, while the selection lookup, custom selector loading, session restore and
        /// accept/close-all setup run every time.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e) {

            // int.Parse throws when reviewid is missing or not numeric; the other query values are
            // kept as raw strings and may be null.
            _reviewId = int.Parse(Request["reviewid"]);
            _sessVarName = Request["sessionvar"];
            _showTrackChange= Request["showTrackChange"];
            _vid = Request["vid"];
            _returnToDefault = Request["ReturnToDefault"] == "Y";
            _defDocId = Request["defdocid"];

            // Returns null when nothing has been stored yet under "CommentSelection." + sessionvar
            // + vid.
            _commentSelection = GetSelection(Session, _sessVarName, _vid);
            // Hidden by default and shown again only in the accept/close-all block further down.
            li_AcceptCloseAll.Visible = false;
            _appCtrl = ReviewController.Get(Session, _vid);
            _showAcceptCloseAll = Utils.ParseOptionalBool(Request["showacceptcloseall"], false);
            // A new default selection is built when none is stored or when ReturnToDefault=Y is
            // passed; the new object is stored under the empty vid, not under _vid, and OK later
            // saves under _vid.
            if (_commentSelection == null || _returnToDefault) {
                if (_returnToDefault) {
                    // The selection under the empty vid is read before MakeDefaultCommentSelection
                    // overwrites that slot, and it is put back by SetSelection near the end of
                    // this method, so resetting to default here does not replace it for later
                    // requests.
                    _previousCommentSelection = GetSelection(Session, _sessVarName, "");
                    //defalut to accept all when entering Accept/Close All functionality
                    if (_showAcceptCloseAll && !Page.IsPostBack) {
                        // Set only on the first GET, so the mode the user picks on later postbacks
                        // is not reset here.
                        _appCtrl.CurrentAcceptCloseAllMode = ReviewController.ModeAcceptCloseAll.ACCEPTALL;    
                    }
                    
                }
                // Decides whether closed and merged statuses are in the built-in defaults: true
                // for every session variable except "Download" (compared without case), where
                // ResetToDefault leaves StatusClosed and StatusMerged false.
                bool defaultClosed = !string.Equals(_sessVarName, "Download", StringComparison.InvariantCultureIgnoreCase);
                // Only the "ReconcileReport" selection takes the workgroup's configured defaults;
                // for any other name null is passed and the built-in defaults apply.
                CommentSelection defaultSelection = 
                    string.Equals(_sessVarName, "ReconcileReport", StringComparison.InvariantCultureIgnoreCase) ?
                        GetDefaultCommentSelection(_bsMgr, _loginContext) : null;

                _commentSelection = MakeDefaultCommentSelection(Session, _sessVarName, "", defaultClosed, defaultSelection);
            }
            
            _showCustom = Utils.ParseOptionalBool(Request["showcustom"], false);
            _showDocuments = Utils.ParseOptionalBool(Request["showdocuments"], false);
            
            // Documents are fetched only when a later block needs them; otherwise the array stays
            // null, and both uses below are guarded by the same flags.
            DocumentDTO[] documents = null;
            if (_showCustom || _showDocuments)
                documents = _bsMgr.Documents.ListDocuments(_loginContext, _reviewId, false, false);
                        
            _customSelectors = new ArrayList();
            
            if (_showCustom) {
                // Tracks formats already handled so that several documents of one format give at
                // most one custom selector; for formats A, A, B the lookup runs twice and at most
                // two controls are added.
                HashSet<string> formatNames = new HashSet<string>();
                
                foreach (DocumentDTO doc in documents) {
                    if (!formatNames.Contains(doc.FormatName)) {
                        // An empty CommentSelector path means the format has no custom selector;
                        // the name is still added to formatNames so it is not looked up again.
                        string path = _appMgr.FileFormatList.GetFormat(doc.FormatName).CommentSelector;
                        if (!Utils.StringIsEmpty(path)) {
                            // Loaded on every request, postbacks included, because ASP.NET dynamic
                            // controls must be re-added each request for their posted values to be
                            // read; the order in _customSelectors is the order of the
                            // CustomSelection array built in GettingAllCommentSelection.
                            CustomCommentSelector ctrl = (CustomCommentSelector)LoadControl(path);
                            _customSelectors.Add(ctrl);
                            plc_CustomSelector.Controls.Add(ctrl);
                            // Receives the element previously saved for this format, matched on
                            // its formatName attribute, or null when there is none.
                            ctrl.Initialize(doc.FormatName, _commentSelection.GetCustomSelection(doc.FormatName));
                        }
                        formatNames.Add(doc.FormatName);
                    }
                }
            }
            
            // First load only: on postbacks the bound lists and control states come back from view
            // state, and handlers read them from there.
            if (!Page.IsPostBack) {
                if (_returnToDefault) {
                    // On return to default the document filter comes from defdocid: empty or the
                    // text "null" leaves DocumentIds null (all documents); otherwise one id is
                    // kept, with ParseOptionalInt giving 0 for non-numeric text, so defdocid=42
                    // gives DocumentIds [42].
                    ArrayList tempDocId = new ArrayList();
                    if(Utils.StringIsEmpty(_defDocId) || _defDocId=="null") {
                        tempDocId = null;
                    } else {
                        tempDocId.Add(Utils.ParseOptionalInt(_defDocId,0));   
                    }
                    _commentSelection.DocumentIds = tempDocId;
                }
                ParticipantDTO[] participants = _bsMgr.Participants.ListParticipants(
                    _loginContext,_reviewId,true);

                // Add anonymous participants to the list of participants.
                // These anonymous participants do not really exist in the participants list.
                ReviewDTO reviewInfo = _bsMgr.Reviews.GetReview(_loginContext, _reviewId);
                // For a review with a parent (ParentReviewId not -1), subjects that have comments
                // in this review but are not participants get extra rows so they can be filtered
                // too.
                if (reviewInfo.ParentReviewId != -1) {
                    // Get all anonymous subjectId in the parent review (or initial draft).
                    // Add a new website participant to participants array.
                    HashSet<int> currentSubjectIds = new HashSet<int>(participants.Select(x => x.SubjectId));

                    CommentStatsParamsDTO statsParamsDTO 
                        = new CommentStatsParamsDTO { GroupBySubjectId = true,
                            ListCommentParamsDTO = new ListCommentParamsDTO { ReviewId = _reviewId } };

                    // Grouping by subject gives one stats entry per commenting subject; only its
                    // SubjectId is used here.
                    CommentStatsDTO[] results = _bsMgr.Comments.GetCommentStats(_loginContext, statsParamsDTO);
                    foreach(CommentStatsDTO result in results) {
                        int anonSubjectId = result.SubjectId;
                        if (!currentSubjectIds.Contains(anonSubjectId)) {
                            var anonParticipant 
                                = new ParticipantDTO { SubjectDTO = _bsMgr.Subjects.GetSubject(_loginContext, anonSubjectId, false) };
                            
                            // The name is wrapped in italic tags, which marks these rows apart
                            // from real participants in the list.
                            anonParticipant.SubjectDTO.FullName = "<i>" + anonParticipant.SubjectDTO.FullName + "</i>";
                            anonParticipant.SubjectId = anonSubjectId;
                            currentSubjectIds.Add(anonSubjectId);
                            // Append followed by ToArray builds a new array each time; the array
                            // from ListParticipants is left as it was.
                            participants = participants.Append(anonParticipant).ToArray();
                        }
                    }
                }

                // A sub-review also gets a row for subject -1, fetched and italicised the same
                // way.
                if (reviewInfo.SubReviewParentId != 0) {
                    ParticipantDTO enterpriseParticipant = new ParticipantDTO {SubjectDTO = _bsMgr.Subjects.GetSubject(_loginContext,-1,false)};
                    enterpriseParticipant.SubjectDTO.FullName = "<i>" + enterpriseParticipant.SubjectDTO.FullName + "</i>";
                    enterpriseParticipant.SubjectId = -1;
                    participants = participants.Append(enterpriseParticipant).ToArray();
                }

                // Later loops read each row's DataKeys entry as a string and parse it as an int
                // subject id, so the bound key has to be a numeric string.
                dl_Participants.DataSource = MakeWrapperDataSource(participants, typeof(ParticipantDTOWrapper));
                dl_Participants.DataBind();

               
                if (_showDocuments) {
                    dl_Documents.DataSource = MakeWrapperDataSource(documents, typeof(DocumentDTOWrapper));
                    dl_Documents.DataBind();
                }
                else {
                    // dl_Documents stays unbound, so it has no items and
                    // GettingAllCommentSelection leaves DocumentIds null (all documents) unless
                    // accept/close-all mode overrides it.
                    tr_Document.Visible = false;
                }            

                // Finds the current user's own participant row; objectId stays 0 and the delegator
                // flag false when the user is not a participant, and if several rows match the
                // last one wins.
                int objectId = 0;
                foreach (ParticipantDTO participant in participants.Where
                    (participant => participant.SubjectId == _loginContext.SubjectId)) {
                        objectId = participant.ObjectId;
                        _isReviewManagerDelegator = participant.ManagerDelegator;
                }

                
                tr_ChkDelegate.Visible = _isReviewManagerDelegator;
                
                // The activities feed cbo_RecentActivity, whose item values are the date strings
                // compared against the saved UpdateDate further down.
                SettingsDTO[] activities = _bsMgr.SystemSettings.ListReviewActivity(
                    _loginContext,objectId);
                
                string[] categories = _bsMgr.Configs.GetCommentCategory(
                    _loginContext, _reviewId);
             
                // With no configured categories the category row is hidden and disabled; the list
                // then has no items and GettingAllCommentSelection leaves CommentCategories null.
                if (categories.Length > 0) {
                    bool mandatoryCategorization = false;

                    // The configuration lookup runs only without a controller; with one, its
                    // ShowMandatoryCategorization flag decides instead.
                    if (_appCtrl == null) {
                        Selnomex.Tara.BSInterface.DTOs.ConfigDTO configDTO = _bsMgr.Configs.GetConfiguration(_loginContext,
                            Selnomex.Tara.BSInterface.Configs.ObjectType.REVIEW, _reviewId, "MandatoryCategorization");
                        if (configDTO != null && configDTO.IsIntParam1True) {
                            mandatoryCategorization = true; 
                        }
                    }

                    // && binds tighter than ||, so this reads as (controller present and its flag
                    // set) or the configuration flag.
                    if (_appCtrl != null && _appCtrl.ShowMandatoryCategorization || mandatoryCategorization) {
                        // Puts a "<Blank>" entry first when the list has no blank category, so
                        // ["Minor","Major"] becomes ["<Blank>","Minor","Major"].
                        if (!SharedUtils.HasBlankCategory(categories)) {
                            string[] temp = new string[ categories.Length+1 ];
                            temp[0] = "<Blank>";
                            Array.Copy(categories, 0, temp, 1,categories.Length);
                            categories = temp;
                        }
                    }
                    dl_CommentCategory.DataSource = categories;
                    dl_CommentCategory.DataBind();
                } else {
                    dl_CommentCategory.Enabled = false;
                    chk_CommentCategory.Enabled = false;
                    tr_CommentCategory.Visible = false;
                }

                
                cbo_RecentActivity.DataSource = MakeWrapperDataSource(activities, 
                    typeof(ReviewActivityDTOWrapper));
                cbo_RecentActivity.DataBind();

                // In accept/close-all mode these checkboxes are overwritten by the block near the
                // end of this method, so they are not filled from the selection here.
                if (!_showAcceptCloseAll) {
                    chk_StatusAccepted.Checked = _commentSelection.StatusAccepted;
                    chk_StatusClosed.Checked = _commentSelection.StatusClosed;
                    chk_StatusMerged.Checked = _commentSelection.StatusMerged;
                    chk_StatusOpen.Checked = _commentSelection.StatusOpen;
                    // The master status box is checked only when accepted, closed and open are all
                    // checked; the merged box does not take part.
                    chk_Status.Checked = chk_StatusAccepted.Checked && chk_StatusClosed.Checked
                        && chk_StatusOpen.Checked;
                }
                chk_TypeGeneral.Checked = _commentSelection.TypeGeneral;
                chk_TypeComment.Checked = _commentSelection.TypeComment;
                chk_TypeChange.Checked = _commentSelection.TypeChange;
                chk_CommentType.Checked = chk_TypeGeneral.Checked && chk_TypeComment.Checked
                    && chk_TypeChange.Checked;

                // Inside this loop the local chk_CommentCategory shadows the field, so
                // this.chk_CommentCategory is the master checkbox; null CommentCategories means
                // all categories and checks every row and the master, while any saved list checks
                // only matching rows and clears the master.
                foreach(DataListItem dli in dl_CommentCategory.Items) {
                    var chk_CommentCategory = (CheckBox)dli.FindControl("chk_CommentCategory");
                    if (_commentSelection.CommentCategories == null) {
                        chk_CommentCategory.Checked = true;
                        this.chk_CommentCategory.Checked = true;
                    }
                    else {
                        foreach (string commentCategory in _commentSelection.CommentCategories) {
                            // Bound category text is HTML-encoded in the list, so it is decoded
                            // before being compared with the stored category.
                            if(commentCategory == HttpUtility.HtmlDecode(chk_CommentCategory.Text)) {
                                chk_CommentCategory.Checked = true;
                                this.chk_CommentCategory.Checked = false;
                                break;
                            }
                        }
                    }
                }

                // Null DocumentIds checks every document row; otherwise a row is checked when its
                // parsed data key is in the list.
                foreach(DataListItem dli in dl_Documents.Items) {
                    CheckBox chk_Document = (CheckBox)dli.FindControl("chk_Document");
                    if (_commentSelection.DocumentIds == null)
                        chk_Document.Checked = true;
                    else {
                        foreach (int documentId in _commentSelection.DocumentIds) {
                            if (documentId == int.Parse((string)dl_Documents.DataKeys[dli.ItemIndex])) {
                                chk_Document.Checked = true;
                                break;
                            }
                        }
                    }
                }

                // IncludeReplies picks between the two radio buttons; FillListCommentParams sends
                // the chosen subject ids as ReplySubjectIds when it is set and as SubjectIds when
                // it is not.
                rdo_Participated.Checked = _commentSelection.IncludeReplies;
                rdo_MadeComment.Checked = !_commentSelection.IncludeReplies;
                var delegatedParticipants
                    = _bsMgr.Delegate.ListParticipantsByDelegatorId(_loginContext, _reviewId, _loginContext.SubjectId);
                // The delegate row, first made visible for delegators, is hidden again when the
                // user has no delegated participants.
                if (delegatedParticipants == null || delegatedParticipants.Count == 0) {
                    tr_ChkDelegate.Visible = false;
                }
                foreach(DataListItem dli in dl_Participants.Items) {
                    CheckBox chk_Participant = (CheckBox)dli.FindControl("chk_Participant");
                    // For a delegator, rows of delegated participants get the "classDelegate" CSS
                    // class; the check-state logic that follows is the same in both branches.
                    if (_isReviewManagerDelegator) {
                        foreach (ParticipantDTO pDto in delegatedParticipants) {
                            if (pDto.SubjectId == int.Parse((string)dl_Participants.DataKeys[dli.ItemIndex])) {
                                chk_Participant.CssClass = "classDelegate";
                                break;
                            }
                        }
                        if (_commentSelection.SubjectIds == null)
                            chk_Participant.Checked = true;
                        else {
                            foreach (int subjectId in _commentSelection.SubjectIds) {
                                if (subjectId == int.Parse((string)dl_Participants.DataKeys[dli.ItemIndex])) {
                                    chk_Participant.Checked = true;
                                    break;
                                }
                            }
                        }
                    }
                    else {
                        if (_commentSelection.SubjectIds == null)
                            chk_Participant.Checked = true;
                        else {
                            foreach (int subjectId in _commentSelection.SubjectIds) {
                                if (subjectId == int.Parse((string)dl_Participants.DataKeys[dli.ItemIndex])) {
                                    chk_Participant.Checked = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                // DateTime.MinValue stands for no date filter and selects the "all dates" option.
                if (_commentSelection.UpdateDate == DateTime.MinValue) {
                    rdo_DateAll.Checked = true;
                }
                else {
                    // A saved date that equals one of the activity values selects "since" that
                    // activity; any other date is shown in the date picker instead.
                    string dateString = SharedUtils.FormatDateInternal(_commentSelection.UpdateDate);
                    bool matched = false;
                    foreach(ListItem li in cbo_RecentActivity.Items) {
                        if (li.Value == dateString) {
                            li.Selected = true;
                            matched = true;
                            break;
                        }
                    }
                    if (matched) {
                        rdo_DateSince.Checked = true;
                    }
                    else {
                        rdo_DateSpecified.Checked = true;
                        // Rounds minutes down to a multiple of 15 before showing the date, so
                        // 10:37 becomes 10:30 (37 % 15 = 7); seconds are left unchanged.
                        DateTime dt = _commentSelection.UpdateDate.AddMinutes(-(_commentSelection.UpdateDate.Minute % 15));
                        ctl_DateTimeSelector.SelectedDate = dt;
                    }
                }

                //Show track change if who can view track change
                if(_showTrackChange=="1") {
                    pnl_TrackChange.Visible = true;
                    chk_ShowTrackChange.Checked = _commentSelection.ShowTrackChange;
                } else {
                    pnl_TrackChange.Visible = false;
                }
            }
            
            // Puts back the selection read at the start under the empty vid; this runs on every
            // request with ReturnToDefault set, postbacks included.
            if (_returnToDefault) {
                SetSelection(Session, _previousCommentSelection, _sessVarName, "");
                }
            
                
            // Accept/close-all mode runs on every request and after the first-load block, so it
            // overrides the status values set above: only open comments are selected and all
            // status boxes are locked.
            if (_showAcceptCloseAll) {
                chk_Status.Checked = false;
                chk_Status.Enabled = false;
                li_AcceptCloseAll.Visible = true;
                //Default to accept all
                chk_StatusAccepted.Checked = false;
                chk_StatusAccepted.Enabled = false;
                _commentSelection.StatusAccepted = false;
                chk_StatusClosed.Checked = false;
                chk_StatusClosed.Enabled = false;
                _commentSelection.StatusClosed = false;
                chk_StatusMerged.Checked = false;
                chk_StatusMerged.Enabled = false;
                _commentSelection.StatusMerged = false;
                chk_StatusOpen.Checked = true;
                chk_StatusOpen.Enabled = false;
                _commentSelection.StatusOpen = true;

                // The control is loaded, given its handler and added to the placeholder on every
                // request so its events and posted values are available; its starting mode is
                // REJECT when the controller is in CLOSEALL mode and ACCEPT otherwise, including
                // when no controller is found.
                _commentCtrl =
                    (CommentSelectorAcceptCloseAll)LoadControl("Comment_AcceptCloseAll.ascx");
                _commentCtrl.SelectedIndexChanged += CommentSelectorAcceptCloseAll_SelectedIndexChange;
                _controller = ReviewController.Get(Session, _vid);
                if (_controller != null && _controller.CurrentAcceptCloseAllMode == ReviewController.ModeAcceptCloseAll.CLOSEALL) {
                    _commentCtrl.Initialize(CommentSelectorAcceptCloseAll.CommentMode.REJECT, null, true, 
                        _loginContext, _bsMgr,_controller,false);
                }
                else {
                    _commentCtrl.Initialize(CommentSelectorAcceptCloseAll.CommentMode.ACCEPT, null, true, 
                        _loginContext, _bsMgr,_controller,false);
                }
                // this checking is for popup
                // true means text boxes are appeared with medium size
                if (_controller != null) {
                    // _bPopUp is true only when the controller's CommentLocation is "popup";
                    // without a controller it keeps its default of false.
                    _bPopUp = _controller.CommentLocation == "popup";
                }
                plc_CustomSelector.Controls.Add(_commentCtrl);
                // Reads the controls into the selection and counts the matching comments into
                // lbl_Result; passing false means nothing is saved.
                GettingAllCommentSelection();
                LoadCommentSelectionBaseOnAcceptCloseAllFunction(false);

            }

        }
        protected int _reviewId;
        protected bool _bPopUp;
        /// <summary>
        /// Set only by cmd_Ok_Click, after the selection has been saved or applied.
        /// </summary>
        protected bool _closeWindow;
        /// <summary>
        /// In accept/close-all mode OK applies the status changes and resets the controller to
        /// ACCEPTALL; otherwise it stores the selection under the _vid key and records whether it
        /// equals the built-in defaults.
        /// </summary>
        protected void cmd_Ok_Click(object sender, EventArgs e) {
            GettingAllCommentSelection();
            
            if (_showAcceptCloseAll) {
                LoadCommentSelectionBaseOnAcceptCloseAllFunction(true);
                _appCtrl.CurrentAcceptCloseAllMode = ReviewController.ModeAcceptCloseAll.ACCEPTALL;
            }
            else {
                SetSelection(Session, _commentSelection, _sessVarName, _vid);
                _defaultSelection = _commentSelection.IsDefault;
            }
            _closeWindow = true;
        }
        /// <summary>
        /// Rebuilds the filter from the controls; for each list, all rows checked is stored as null
        /// (no filter), so with three participants all checked SubjectIds is null, and with two of
        /// three it holds those two ids.
        /// </summary>
        protected void GettingAllCommentSelection() {
                
            _commentSelection.StatusClosed = chk_StatusClosed.Checked;
            _commentSelection.StatusMerged = chk_StatusMerged.Checked;
            _commentSelection.StatusAccepted = chk_StatusAccepted.Checked;
            _commentSelection.StatusOpen = chk_StatusOpen.Checked;
            _commentSelection.TypeGeneral = chk_TypeGeneral.Checked;
            _commentSelection.TypeComment = chk_TypeComment.Checked;
            _commentSelection.TypeChange = chk_TypeChange.Checked;
            _commentSelection.ShowTrackChange = chk_ShowTrackChange.Checked;

            bool all = true;
            
            _commentSelection.SubjectIds = new ArrayList();
            foreach(DataListItem dli in dl_Participants.Items) {
                CheckBox chk_Participant = (CheckBox)dli.FindControl("chk_Participant");
                if (chk_Participant.Checked)
                    _commentSelection.SubjectIds.Add(
                        int.Parse((string)dl_Participants.DataKeys[dli.ItemIndex]));
                else
                    all = false;
            }
            // An empty list also ends as null, since with no rows nothing was unchecked.
            if (all) _commentSelection.SubjectIds = null;
                
            _commentSelection.IncludeReplies = rdo_Participated.Checked;
            
            all = true;
            _commentSelection.DocumentIds = new ArrayList();
            foreach(DataListItem dli in dl_Documents.Items) {
                CheckBox chk_Document = (CheckBox)dli.FindControl("chk_Document");
                if (chk_Document.Checked)
                    _commentSelection.DocumentIds.Add(
                        int.Parse((string)dl_Documents.DataKeys[dli.ItemIndex]));
                else
                    all = false;
            }
            if (all) _commentSelection.DocumentIds = null;

            all = true;
            _commentSelection.CommentCategories = new ArrayList();
            foreach(DataListItem dli in dl_CommentCategory.Items) {
                CheckBox chk_CommentCategory = (CheckBox)dli.FindControl("chk_CommentCategory");
                if (chk_CommentCategory.Checked)
                    _commentSelection.CommentCategories.Add(
                        HttpUtility.HtmlDecode(chk_CommentCategory.Text));
                else
                    all = false;
            }
            
            if (all)
                _commentSelection.CommentCategories = null;

            // "Since" takes the selected activity's date string, "specified" takes the picker, and
            // anything else clears the date filter to MinValue.
            if (rdo_DateSince.Checked)
                _commentSelection.UpdateDate = SharedUtils.ParseDateInternal(cbo_RecentActivity.SelectedValue);
            else if (rdo_DateSpecified.Checked)
                _commentSelection.UpdateDate = ctl_DateTimeSelector.SelectedDate;
            else
                _commentSelection.UpdateDate = DateTime.MinValue;

            // Built in the order the custom selectors were loaded, one element per control.
            _commentSelection.CustomSelection = new XmlElement[_customSelectors.Count];
            for (int i=0; i<_customSelectors.Count; i++) {
                CustomCommentSelector ctrl = (CustomCommentSelector)_customSelectors[i];
                _commentSelection.CustomSelection[i] = ctrl.GetCustomSelection();
            }

            //Force restricting comment only in the current open document
            if (_showAcceptCloseAll) {
                // In accept/close-all mode the document checkboxes are ignored and only the
                // controller's current document is kept; FillListCommentParams later uses this
                // first entry as DocumentId.
                _commentSelection.DocumentIds = new ArrayList { _appCtrl.DocumentId };
            }

        }
        /// <summary>
        /// The int argument is the action picked in the accept/close-all control; the reason list
        /// is reloaded for that action, then the filter is re-read and the count refreshed without
        /// saving.
        /// </summary>
        private void CommentSelectorAcceptCloseAll_SelectedIndexChange(CommentSelectorAcceptCloseAll sender, int e) {

            if (e == CommentSelectorAcceptCloseAll.SELECT_ACCEPT) {
                sender.ReloadReasonDropDown(CommentSelectorAcceptCloseAll.CommentMode.ACCEPT);
            }
            else if (e == CommentSelectorAcceptCloseAll.SELECT_CLOSE) {
                sender.ReloadReasonDropDown(CommentSelectorAcceptCloseAll.CommentMode.REJECT);
            }


            
            GettingAllCommentSelection();
            LoadCommentSelectionBaseOnAcceptCloseAllFunction(false);



        }

        //---------------------------------------------------------------
        protected override void OnInit(EventArgs e) {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }
        //---------------------------------------------------------------
        private void InitializeComponent() {
        }

        /// <summary>
        /// HTML-encodes the string form of a bound value for display.
        /// </summary>
        protected string GetEncode(Object caption)
        {
            return HttpUtility.HtmlEncode(caption.ToString());
        }
#region GUI Controls
        protected DateTimeSelector ctl_DateTimeSelector;
        
        protected System.Web.UI.HtmlControls.HtmlForm Form1;

        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.HtmlControls.HtmlTableRow tr_Document;

        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.CheckBox chk_Document;
        protected System.Web.UI.WebControls.Panel pnl_Document;
    
        protected System.Web.UI.WebControls.DataList dl_Documents;

        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.CheckBox chk_Status;
        protected System.Web.UI.WebControls.Panel pnl_Status;

        protected System.Web.UI.WebControls.CheckBox chk_StatusClosed;
        protected System.Web.UI.WebControls.CheckBox chk_StatusMerged;
        protected System.Web.UI.WebControls.CheckBox chk_StatusAccepted;
        protected System.Web.UI.WebControls.CheckBox chk_StatusOpen;

        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.CheckBox chk_CommentType;
        protected System.Web.UI.WebControls.Panel pnl_CommentType;

        protected System.Web.UI.WebControls.CheckBox chk_TypeGeneral;
        protected System.Web.UI.WebControls.CheckBox chk_TypeComment;
        protected System.Web.UI.WebControls.CheckBox chk_TypeChange;

        protected System.Web.UI.HtmlControls.HtmlTableRow tr_CommentCategory;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.CheckBox chk_CommentCategory;
        protected System.Web.UI.WebControls.Panel pnl_CommentCategory;

        protected System.Web.UI.WebControls.DataList dl_CommentCategory;

        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.CheckBox chk_Participant;
        protected System.Web.UI.HtmlControls.HtmlTableRow tr_ChkDelegate;
        protected System.Web.UI.WebControls.CheckBox chk_Delegate;
        protected System.Web.UI.WebControls.Panel pnl_Participant;

        protected System.Web.UI.WebControls.DataList dl_Participants;

        protected System.Web.UI.WebControls.RadioButton rdo_MadeComment;
        protected System.Web.UI.WebControls.RadioButton rdo_Participated;

        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.Panel pnl_Date;
        protected System.Web.UI.WebControls.RadioButton rdo_DateAll;
        protected System.Web.UI.WebControls.RadioButton rdo_DateSince;
        protected System.Web.UI.WebControls.DropDownList cbo_RecentActivity;
        protected System.Web.UI.WebControls.RadioButton rdo_DateSpecified;

        protected System.Web.UI.WebControls.Panel pnl_TrackChange;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.CheckBox chk_ShowTrackChange;

        protected System.Web.UI.WebControls.PlaceHolder plc_CustomSelector;

        protected System.Web.UI.WebControls.HyperLink cmd_Default;
        protected System.Web.UI.HtmlControls.HtmlGenericControl li_AcceptCloseAll;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Label lbl_Result;
        protected System.Web.UI.WebControls.LinkButton lnk_Refresh;

        protected System.Web.UI.WebControls.LinkButton cmd_Ok;
        protected System.Web.UI.WebControls.HyperLink cmd_Cancel;

        protected void dl_CommentCategory_SelectedIndexChanged(object sender, EventArgs e) {
        }
        protected void dl_CommentCategory_DataBinding(object sender, EventArgs e) {

        }

        protected void rdo_Participated_CheckedChanged(object sender, EventArgs e) {

        }
        
        /// <summary>
        /// Re-reads the controls and recounts the matching comments into lbl_Result without saving
        /// anything.
        /// </summary>
        protected void lnk_Refresh_Click(object sender, EventArgs e) {
            GettingAllCommentSelection();
            
            LoadCommentSelectionBaseOnAcceptCloseAllFunction(false);
        }
        #endregion
        #region Accept/Close All functionality APIs
        //Calculate the confict comment
        private int CountTotalComments(bool supportRichText, bool changeCategory,CommentDTO[] selectedComments) {
            // Counts the comments an accept/close-all run would affect; an open paragraph change
            // ("P", status "O") for which IsConflictComment returns true is left out in accept
            // mode and counted in close mode, and every other comment is counted, so 2 conflicting
            // open changes plus 3 other comments give 3 when accepting and 5 when closing.
            int coutComment = 0;

            foreach (var largerComment in selectedComments) {
                string paragraphText;
                string mergedCategoryText;
                if (largerComment.CommentType == "P" && largerComment.Status=="O"
                    && IsConflictComment(largerComment.ParagraphId, false, out paragraphText, supportRichText, changeCategory, out mergedCategoryText)) {
                        
                    //Because we do not update ReconcileText value in this case, so we can not count this comment as really reject
                    if (_commentCtrl.CurrentAction == CommentSelectorAcceptCloseAll.SELECT_ACCEPT)
                    {
                        continue;
                    }
                    coutComment++; // increase comment count

                }
                else {
                    //comments other than PC
                    coutComment++;
                }
            }
            return coutComment;
        }
        //update functionality, we need to compare documents not comments
        private bool IsConflictComment(string paragraphId, bool savePC, out string mergeValue, bool supportRichText, 
            bool changeCategory, out string mergedCategoryText) {
            // Returns true with an empty merge value when the paragraph cannot or need not be
            // merged automatically, and false with the merged paragraph text when a new merged
            // comment should be created; with savePC true it also saves status changes on the open
            // head comments it finds.
            mergedCategoryText = null;
            int failedMerge = 0;

            //ListComments PCs of all comments made by subjects
            ListCommentParamsDTO larger = new ListCommentParamsDTO();
            // Starts from the page's filter; when that filter names comment types and none of them
            // is "P", there is nothing to merge and true is returned at once.
            FillListCommentParams(larger, _commentSelection, true);
            if (larger.CommentTypes != null
                && larger.CommentTypes.All(commentType => commentType != "P")) {
                //No PCs selected use everything.
                mergeValue = "";
                return true;
            }
            // Narrows the query to head comments of paragraph changes on this paragraph in the
            // controller's current document and modification count.
            larger.CommentTypes = new[] { "P" };
            larger.ReviewId = _appCtrl.ReviewId;
            larger.DocumentId = _appCtrl.DocumentId;
            larger.ParagraphId = paragraphId;
            larger.ModificationCount = _appCtrl.ModificationCount;
            larger.IncludeSubjectDto = true;
            larger.HeadCommentsOnly = true;

            ParagraphCommentDetailsDTO largerParagraphDetails = _bsMgr.Comments.GetParagraphCommentDetails(_loginContext,
                larger, null)[0];

            // The first query keeps the user's date, subject and category filters, so these are
            // the open threads the user actually selected.
            CommentDTO[][] largerComments = largerParagraphDetails.Comments.Where(
                thread => thread[0].Status =="O").ToArray();

            //ListComments No date No subject filter, but apply comment name and category filers
            //ListComments should match the number of rows in previously gathered comments, otherwise error
            larger.UpdateDate = DateTime.MinValue;
            // The same params object is reused after the first query has already run, now without
            // date, subject and category filters, so the second query returns every open change
            // thread on the paragraph.
            larger.SubjectIds = null;
            larger.CommentCategories = null;
            ParagraphCommentDetailsDTO smallerParagraphDetails = _bsMgr.Comments.GetParagraphCommentDetails(_loginContext,
                larger, null)[0];

            CommentDTO[][] smallerComments = smallerParagraphDetails.Comments.Where(
                fullThread => fullThread[0].Status == "O").ToArray();

            // In accept mode a difference in thread count means some open changes on the paragraph
            // are outside the filter; for example 3 open threads with 2 selected returns true and
            // no merge is done.
            if (smallerComments.Length != largerComments.Length && _commentCtrl.CurrentAction == CommentSelectorAcceptCloseAll.SELECT_ACCEPT) {
                //Participant Change was merged
                //Can not automatically merge this change but do all other comment types
                mergeValue = "";
                return true;
            }
            //Do the merge
            string finalUnmarkedParaText = smallerParagraphDetails.ParagraphText;

            MergeModule mergeModule
                = new MergeModule(MergeModule.StringToXmlNode(finalUnmarkedParaText, supportRichText));

            for (int i = 0; i < smallerComments.Length; i++) {
                CommentDTO comment2 = smallerComments[i][0];
                // A failed merge result is kept in failedMerge and a later success does not clear
                // it. The category check below can also set it to the
                // comment's ObjectId.
                int mergeResult = MergeModule.MergeChanges(mergeModule, comment2.ParagraphText, comment2.ObjectId, supportRichText);
                if (mergeResult != 0) {
                    failedMerge = mergeResult;
                }

                // Unless the category is being changed, all open paragraph changes must share one
                // category: the first sets mergedCategoryText and any later different one, such as
                // "Major" after "Minor", puts its ObjectId into failedMerge.
                if (!changeCategory) {
                    //Check for conflicts in category text for P comments
                    if (comment2.CommentType == "P" && comment2.Status == "O") {
                        if (mergedCategoryText == null) {
                            mergedCategoryText = comment2.CategoryText;
                        }
                        else if (comment2.CategoryText != mergedCategoryText) {
                            failedMerge = comment2.ObjectId;
                        }
                    }
                }

            }

            // Any merge or category failure in accept mode ends here with an empty merge value.
            if (failedMerge != 0 && _commentCtrl.CurrentAction == CommentSelectorAcceptCloseAll.SELECT_ACCEPT) {
                mergeValue = "";
                return true;
            }

            //MergeChanges succeeded, but change IDs are zero.
            //This should happen only in the special case of participant name change in thread with no other unmarked changes.
            //Retrieves Unmarked Paragraph text from initial version, requesting just one comment

            if (largerComments.Length <= 1 && savePC && failedMerge == 0) {
                //No changes in the thread. 
                //No comment for the whole PC thread should use the empty string.
                for (int i = 0; i < largerComments.Length; i++) {
                    // With at most one selected thread, savePC set and no failure, that thread's
                    // open head comment is accepted directly with optional category and reconcile
                    // text, and true is returned so the caller creates no new merged comment.
                    CommentDTO comment2 = largerComments[i][0];
                    if (comment2.Status == "O") {
                        //Just update status of comment without updating the paragraph text  
                        comment2.Status = "A";
                        if (changeCategory && _commentCtrl != null && _commentCtrl.CategoryText != null) {
                            // GetCommentCategoryText turns blank or angle-bracketed category text
                            // into "<Blank>".
                            comment2.CategoryText = GetCommentCategoryText(this._commentCtrl.CategoryText);
                        }
                        if (_commentCtrl != null && _commentCtrl.CommentText != null) {
                            comment2.ReconcileText = this._commentCtrl.CommentText;
                        }
                        _bsMgr.Comments.SaveComment(_loginContext, comment2, true);
                    }

                }
                mergeValue = "";
                return true;
            }

            // A null merge result gives empty text; otherwise the service transforms the merged
            // markup.
            string transformedText = mergeModule.Result == null
                ? string.Empty
                : _bsMgr.Comments.TransformMarkUpText(_loginContext, mergeModule.Result, true);

            // & on two bools evaluates both sides and gives the same result as &&; with no failure
            // and savePC set, every open selected head comment is marked "M" with the review's
            // default reason for code M before the caller saves the merged comment.
            if (failedMerge == 0 & savePC) {

                for (int i = 0; i < largerComments.Length; i++) {
                    CommentDTO comment2 = largerComments[i][0];
                    if (comment2.Status == "O") {
                        comment2.Status = "M";
                        comment2.ReconcileText =
                            _bsMgr.ServerInfo.ReviewDefaultReason(_loginContext,
                                Configs.ReasonCode.M.ToString(), _reviewId);
                        _bsMgr.Comments.SaveComment(_loginContext, comment2, true);
                    }
                }
            }

            //Do the replacements
            if (failedMerge != 0) {
                mergeValue = "";
                return true;
            }
            // The merged text has its non-breaking spaces converted using the controller's
            // replacement entity, and for plain-text formats HTML entities are decoded; returning
            // false tells the caller to save this text as a new accepted comment.
            mergeValue = HtmlUtils.TinyMCENbspConversion(transformedText,
                _appCtrl.CurrentNBSPReplacementEntity, false);

            if (!supportRichText) {
                mergeValue = HttpUtility.HtmlDecode(mergeValue);
            }

            return false;

        }

        /// <summary>
        /// Maps any blank category, or one that decodes to text wrapped in angle brackets, to
        /// "&lt;Blank&gt;"; "&amp;lt;None&amp;gt;" decodes to "&lt;None&gt;" and gives
        /// "&lt;Blank&gt;", while "Minor" is returned as is.
        /// </summary>
        private string GetCommentCategoryText(string categoryText){
            if (SharedUtils.IsBlankCategory(categoryText)) {
                return "<Blank>";
            }
            string catText =  HttpUtility.HtmlDecode(categoryText);
            if (!String.IsNullOrEmpty(catText) && catText.Substring(0, 1) == "<" && catText.Substring(catText.Length - 1, 1) == ">") {
                return "<Blank>";}
            return catText;
        }

        /// <summary>
        /// With confirmSave false this only counts matching comments into lbl_Result; with true it
        /// saves status changes through the service, and the label then shows 0 because the count
        /// is never set on that path.
        /// </summary>
        private void LoadCommentSelectionBaseOnAcceptCloseAllFunction(bool confirmSave) {
            int coutComment = 0;
            try {
                //Get the atributes of the larger comment 
                ListCommentParamsDTO largerCommentOfSelection = new ListCommentParamsDTO();
                // Both query param sets are filled from the same selection; when CommentCategories
                // is null the first FillListCommentParams2 call fills it on _commentSelection with
                // every configured category, so the second call and later queries filter by that
                // explicit list.
                ListCommentParamsDTO smallerCommentsInContext = new ListCommentParamsDTO();
                var controller = ReviewController.Get(Session, _vid);

                largerCommentOfSelection.ReviewId = _reviewId;
                smallerCommentsInContext.ReviewId = _reviewId;
                largerCommentOfSelection.CommentTypes = new[] { "C", "P" };
                smallerCommentsInContext.CommentTypes = new[] { "C", "P" };
                FillListCommentParams2(largerCommentOfSelection, _commentSelection, true, controller,_bsMgr,_loginContext);
                FillListCommentParams2(smallerCommentsInContext, _commentSelection, true, controller, _bsMgr, _loginContext);

                //Only matching document and user comments
                if (_commentCtrl.CurrentAction == CommentSelectorAcceptCloseAll.SELECT_ACCEPT) {
                    smallerCommentsInContext.CommentTypes = new[] {"P"};
                    smallerCommentsInContext.IncludeSubjectDto = true;
                }
                largerCommentOfSelection.HeadCommentsOnly = true;
                smallerCommentsInContext.HeadCommentsOnly = true;


                // This thread listing is only checked for emptiness before saving.
                CommentDTO[][][] paragraphCommentDetails
                    = _bsMgr.Comments.ListCommentsByThreadForDocument(_loginContext, smallerCommentsInContext);
                bool supportRichText = false;
                // Rich text applies only when there is a document (DocumentId not 0), its format
                // supports rich text editing and the document's server version compares at or
                // above "3.5.0".
                if (smallerCommentsInContext.DocumentId != 0) {

                    supportRichText = (_appCtrl.FileFormatDTO.SupportsRichTextEditing
                                       && Utils.CompareVersionStrings(
                                           _bsMgr.Documents.GetDocument(_loginContext, smallerCommentsInContext.DocumentId,
                                               _reviewId).ServerVersion, "3.5.0") >= 0);
                }

                //Skip controlled comments if not in reviewer or author role
                List<CommentDTO> filteredCommentList = new List<CommentDTO>();
                // With review zones on, a comment tied to a paragraph (ParagraphId not "-1") is
                // skipped unless the user has the "author" role for that zone or owns the review.
                foreach (CommentDTO comment in _bsMgr.Comments.ListComments(_loginContext, largerCommentOfSelection)) {
                    if (controller != null && controller.IsReviewZoneEnabled
                        && comment.ParagraphId != "-1") {
                        if ((controller.GetSubjectReviewZoneRole(comment.ParagraphId) != "author" 
                            && !controller.IsReviewOwner)) {
                            continue;
                        }
                    }
                    filteredCommentList.Add(comment);                    
                }
                CommentDTO[] selectedComments = filteredCommentList.ToArray ();

                bool changeCategory = _commentCtrl.ChangeCategory;
                // Saving happens only when at least one thread or filtered comment was found.
                if (confirmSave && (paragraphCommentDetails.Length != 0 || selectedComments.Length != 0)) {
                    
                    // A blank category from the control is stored as "<Blank>"; any other text is
                    // HTML-decoded first.
                    string categoryText =
                        SharedUtils.IsBlankCategory(_commentCtrl.CategoryText)
                            ? "<Blank>" :
                            HttpUtility.HtmlDecode(_commentCtrl.CategoryText);

                    string cmt = _commentCtrl.CommentText;
                    string confirmAction;
                    // Accept maps to status "A"; close and any other action map to "R".
                    if (_commentCtrl.CurrentAction == CommentSelectorAcceptCloseAll.SELECT_ACCEPT) {
                        confirmAction = "A";
                    }
                    else if (_commentCtrl.CurrentAction == CommentSelectorAcceptCloseAll.SELECT_CLOSE) {
                        confirmAction = "R";
                    }
                    else{
                        confirmAction = "R";
                    }
                    // currentAction=1 Accept=2 Reject

                    
                        if (_commentCtrl.CurrentAction == CommentSelectorAcceptCloseAll.SELECT_CLOSE) {
                            //Update the selected comments
                            foreach (CommentDTO comment in selectedComments) {
                                try {
                                    // Close path: each open selected comment gets the new category
                                    // when requested, the reconcile text when given and status
                                    // "R"; a failing save is caught so the loop goes on with the
                                    // next comment.
                                    if (comment.Status == "O") {
                                        if (changeCategory && categoryText != null) {
                                            comment.CategoryText = categoryText;
                                        }
                                        if (cmt != null) {
                                            comment.ReconcileText = cmt;
                                        }
                                        comment.Status = confirmAction;
                                        _bsMgr.Comments.SaveComment(_loginContext, comment, true);
                                    }
                                }
                                catch (Exception e) {
                                    //This will be happened if Anonymous user have some comment and
                                    //user want to Reject/Accept All with Apply category changes unchecked
                                    // e.i No category selected for merging

                                }
                            }
                        }
                        else {

                            //Paragraph Change.
                            //Update the selected comments, create new comments.
                            //Paragraph text checked to make sure it can be merged with larger context.
                            for (int i = 0; i < selectedComments.Length; i++) {
                                // Accept path: each open paragraph change whose paragraph merges
                                // gets a new accepted paragraph-change comment holding the merged
                                // text; IsConflictComment, called with confirmSave true, has
                                // already marked the merged threads "M".
                                CommentDTO comment = selectedComments[i];
                                try {
                                    // IsConflictComment's first out value, the merged paragraph
                                    // text, lands in failingPosCommentOjectId, and its second, the
                                    // shared category text, lands in mergeValue.
                                    string failingPosCommentOjectId;
                                    string mergeValue;
                                    if (comment.CommentType == "P" && comment.Status == "O"
                                        && !IsConflictComment(comment.ParagraphId, confirmSave,
                                            out failingPosCommentOjectId, supportRichText, changeCategory, out mergeValue)) {
                                        // -----------------------------------------
                                        CommentDTO newComment = new CommentDTO {
                                            CommentType = "P",
                                            ParentCommentId = 0,
                                            DocumentId = comment.DocumentId,
                                            ReviewId = comment.ReviewId,
                                            ParagraphId = comment.ParagraphId,
                                            ParagraphText =
                                                supportRichText
                                                    ? HtmlUtils.ConvertToTinyMCEFormat(failingPosCommentOjectId)
                                                    : failingPosCommentOjectId
                                        };
                                        // An explicit category change wins; otherwise the category
                                        // shared by the merged threads is used.
                                        if (changeCategory && categoryText != null) {
                                            newComment.CategoryText = categoryText;
                                        }
                                        else if (!changeCategory && mergeValue != null) {
                                            newComment.CategoryText = mergeValue;
                                        }
                                        if (cmt != null) {
                                            newComment.ReconcileText = cmt;
                                        }
                                        newComment.OriginalText = comment.OriginalText;
                                        // The new comment's text is the review's default reason
                                        // for code MC.
                                        newComment.CommentText = _bsMgr.ServerInfo.ReviewDefaultReason(_loginContext,
                                            Configs.ReasonCode.MC.ToString(), _reviewId);
                                        newComment.Status = "A";
                                        newComment.IsNewCommentFromMerge = true;
                                        System.Threading.Thread.Sleep(1000);//Pause for one second between PCs
                                        int addedObjectId = _bsMgr.Comments.SaveComment(_loginContext, newComment, true);
                                        // The saved comment is read back and, if its status is not
                                        // "A", set to "A" and saved again.
                                        var newlyAddedComment = _bsMgr.Comments.GetComment(_loginContext, addedObjectId);
                                        if (newlyAddedComment != null && newlyAddedComment.Status != "A") {
                                            if (cmt != null) {
                                                newlyAddedComment.ReconcileText = cmt;
                                            }
                                            newlyAddedComment.Status = "A";
                                            _bsMgr.Comments.SaveComment(_loginContext, newlyAddedComment, true);
                                        }
                                    }
                                }
                                catch (Exception e) {
                                    throw;
                                }
                            }
                            //Close all comment but PC.
                            foreach (CommentDTO comment in
                                selectedComments.Where(commentloop => commentloop.Status == "O"
                                                                      && commentloop.CommentType != "P")) {

                                if (Utils.ParseOptionalInt(comment.ParagraphId, 0) == -1
                                    && comment.CommentType == "P") {
                                    comment.CommentType = "C";
                                }

                                if (changeCategory && categoryText != null) {
                                    comment.CategoryText = categoryText;
                                }
                                if (cmt != null) {
                                    comment.ReconcileText = cmt;
                                }

                                // In accept mode confirmAction is "A", so open comments that are
                                // not paragraph changes are accepted here as well; in close mode
                                // this loop is not reached.
                                comment.Status = confirmAction;
                                _bsMgr.Comments.SaveComment(_loginContext, comment, true);
                            }
                        }

                    // Refreshes the controller's comment list after the saves.
                    if (_appCtrl != null)
                        _appCtrl.RefreshCommentList();
                    } //if confirmSave true
                else if (!confirmSave) {
                    // Counting only; no service call here changes a comment.
                    coutComment = CountTotalComments(supportRichText, changeCategory, selectedComments);
                }
            }
            catch {
                throw;
            } //End try.
            finally//because we want to still return result even if it's throw an exception
            {
                // Runs even when an exception is rethrown, so the label always shows the count
                // reached, 0 on the save path.
                lbl_Result.Text = coutComment.ToString();
            }
        }
        #endregion

        /// <summary>
        /// The key is SESS_PREFIX + sessionVar + vid, so sessionVar "Download" with vid "7" is
        /// stored under "CommentSelection.Download7" and an empty vid gives
        /// "CommentSelection.Download".
        /// </summary>
        public static void SetSelection(HttpSessionState session, CommentSelection cs, string sessionVar,string vid) {
            session[SESS_PREFIX+sessionVar+vid] = cs;
        }
        public static CommentSelection GetSelection(HttpSessionState session, string sessionVar, string vid) {
            // Wraps the live session in an HttpSessionStateBase and uses the same key as the
            // overload below.
            return GetSelection(new HttpSessionStateWrapper(session), sessionVar, vid);
        }
        public static CommentSelection GetSelection(HttpSessionStateBase session, string sessionVar, string vid) {
            // The cast yields null when nothing is stored under the key.
            return (CommentSelection) session[SESS_PREFIX+sessionVar+vid];
        }

        /// <summary>
        /// Writes each flag and the date as an element with a "value" attribute; each list element
        /// has value "False" when the list is null (no filter) and "True" with one child per entry
        /// otherwise; CustomSelection is not written.
        /// </summary>
        public static XmlNode GetSelectionAsXml(HttpSessionState session, string sessionVar, string vid) {
            CommentSelection selection = GetSelection(session,sessionVar,vid);
            XmlDocument doc = new XmlDocument();

            XmlElement selectionElem = doc.CreateElement("commentSelection");

            XmlElement elem;

            elem = doc.CreateElement("IsDefault");
            elem.SetAttribute("value", selection.IsDefault.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("StatusAccepted");
            elem.SetAttribute("value", selection.StatusAccepted.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("StatusClosed");
            elem.SetAttribute("value", selection.StatusClosed.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("StatusMerged");
            elem.SetAttribute("value", selection.StatusMerged.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("StatusOpen");
            elem.SetAttribute("value", selection.StatusOpen.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("TypeGeneral");
            elem.SetAttribute("value", selection.TypeGeneral.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("TypeComment");
            elem.SetAttribute("value", selection.TypeComment.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("TypeChange");
            elem.SetAttribute("value", selection.TypeChange.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("IncludeReplies");
            elem.SetAttribute("value", selection.IncludeReplies.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("UpdateDate");
            // The date is written with DateTime.ToString in the current culture; an unset date is
            // written as DateTime.MinValue.
            elem.SetAttribute("value", selection.UpdateDate.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("ShowTrackChange");
            elem.SetAttribute("value", selection.ShowTrackChange.ToString());
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("DocumentIds");
            if (selection.DocumentIds != null) {
                elem.SetAttribute("value", "True");
                foreach (int documentId in selection.DocumentIds) {
                    XmlElement documentIdElem = doc.CreateElement("DocumentId");
                    documentIdElem.SetAttribute("value", documentId.ToString());
                    elem.AppendChild(documentIdElem);
                }                
            } else {
                elem.SetAttribute("value", "False");
            }
            selectionElem.AppendChild(elem);

            elem = doc.CreateElement("CommentCategories");
            if (selection.CommentCategories != null) {
                elem.SetAttribute("value", "True");
                foreach (string commentCategory in selection.CommentCategories) {
                    XmlElement commentCategoryElem = doc.CreateElement("CommentCategory");
                    commentCategoryElem.SetAttribute("value", commentCategory);
                    elem.AppendChild(commentCategoryElem);
                }
            }
            else {
                elem.SetAttribute("value", "False");
            }
            selectionElem.AppendChild(elem);
            
            elem = doc.CreateElement("SubjectIds");
            if (selection.SubjectIds != null) {
                elem.SetAttribute("value", "True");
                foreach (int subjectId in selection.SubjectIds) {
                    XmlElement subjectIdElem = doc.CreateElement("SubjectId");
                    subjectIdElem.SetAttribute("value", subjectId.ToString());
                    elem.AppendChild(subjectIdElem);
                }
            } else {
                elem.SetAttribute("value", "False");
            }
            selectionElem.AppendChild(elem);

            doc.AppendChild(selectionElem);
            return doc;
        }

        /// <summary>
        /// Creates a selection from the built-in or given defaults, stores it under the key for
        /// sessionVar and vid, and returns the same object.
        /// </summary>
        public static CommentSelection MakeDefaultCommentSelection(HttpSessionState session,
            string sessionVar, string vid, bool defaultClosed,
            CommentSelection defaultSelection = null) {
            var commentSelection = new CommentSelection(defaultClosed:defaultClosed, defaultSelection:defaultSelection);
            SetSelection(session,commentSelection,sessionVar,vid);
            return commentSelection;
        }
        public static void FillListCommentParams2(ListCommentParamsDTO param, CommentSelection cs,
            bool acceptCloseAllCall, ReviewController controller, BSInterface.BSInterface bsMgr, LoginContext loginContext)
        {
            // When the selection has no category filter, it is filled on the selection itself with
            // every category configured for the controller's review; an empty configured list
            // leaves it null, and FillListCommentParams then copies whatever it holds.
            if (cs.CommentCategories == null) {
                string[] commentCategoryList
                    = bsMgr.Configs.GetCommentCategory(loginContext, controller.ReviewId);

                if (commentCategoryList.Any()) {
                    cs.CommentCategories = new ArrayList();
                    foreach (string category in commentCategoryList) {
                        cs.CommentCategories.Add(category);
                    }
                }
            }
            else {
                param.CommentCategories =
                    (string[]) cs.CommentCategories.ToArray(typeof (string));
            }
            FillListCommentParams(param, cs, acceptCloseAllCall);
        }
        public static void FillListCommentParams(ListCommentParamsDTO param, CommentSelection cs, bool acceptCloseAllCall)
        {
            // All four statuses selected means no status filter (null); otherwise the codes are
            // listed, so open plus closed gives ["O","R","W"], and no status selected gives an
            // empty array.
            if (cs.StatusClosed && cs.StatusMerged && cs.StatusAccepted && cs.StatusOpen) {
                param.Status = null;
            }
            else {
                ArrayList statusList = new ArrayList();
                if (cs.StatusOpen) {
                    statusList.Add("O");
                }
                if (cs.StatusAccepted) {
                    statusList.Add("A");
                }
                if (cs.StatusClosed) {
                    statusList.Add("R");
                    statusList.Add("W");
                }
                if (cs.StatusMerged) {
                    statusList.Add("M");
                }
                param.Status = (string[]) statusList.ToArray(typeof (string));
            }
            if (cs.CommentCategories == null) {
                param.CommentCategories = null;
            }
            else {
                param.CommentCategories = (string[]) cs.CommentCategories.ToArray(typeof (string));
            }
            // Null SubjectIds leaves both subject fields of param untouched; with IncludeReplies
            // the ids go to ReplySubjectIds instead of SubjectIds.
            if (cs.SubjectIds != null) {
                int[] subjectIds = (int[]) cs.SubjectIds.ToArray(typeof (int));
                if (cs.IncludeReplies) {
                    param.SubjectIds = null;
                    param.ReplySubjectIds = subjectIds;
                }
                else {
                    param.SubjectIds = subjectIds;
                    param.ReplySubjectIds = null;
                }
            }
            param.UpdateDate = cs.UpdateDate;
            param.ShowTrackChange = cs.ShowTrackChange;

            // All three types give ["C","P"]; general only gives ["C"] with GeneralCommentsOnly,
            // comment plus change gives ["C","P"] with ExcludeGeneralComments, and none gives an
            // empty array.
            if (cs.TypeGeneral && cs.TypeComment && cs.TypeChange) {
                param.CommentTypes = new[] { "C", "P" };
            }
            else {
                ArrayList list = new ArrayList();
                if (cs.TypeComment || cs.TypeGeneral) {
                    list.Add("C");
                    param.GeneralCommentsOnly = cs.TypeGeneral && !cs.TypeComment;
                    param.ExcludeGeneralComments = cs.TypeComment && !cs.TypeGeneral;
                }
                if (cs.TypeChange) {
                    list.Add("P");
                }
                param.CommentTypes = (string[]) list.ToArray(typeof (string));
            }
            // DocumentId is set from the first listed id only for accept/close-all calls;
            // otherwise param.DocumentId is not touched.
            if (cs.DocumentIds != null & acceptCloseAllCall) {
                param.DocumentId = int.Parse(cs.DocumentIds[0].ToString());
            }
        }
        /// <summary>
        /// Reads the workgroup's "DefaultCommentSelectorOptions" string, lowercases it and splits
        /// on commas; each flag is true when its lowercased name is an entry, so
        /// "StatusOpen,TypeChange" sets only those two.
        /// </summary>
        public static CommentSelection GetDefaultCommentSelection(BSInterface.BSInterface bsMgr, LoginContext loginContext) {
            ConfigDTO configDTO=bsMgr.Configs.GetConfiguration(loginContext,Configs.ObjectType.WORKGROUP,
                loginContext.WorkgroupId,"DefaultCommentSelectorOptions");
            // Entries are not trimmed, so "StatusOpen, TypeChange" leaves TypeChange false because
            // " typechange" has a leading space.
            string[] selectors = configDTO.StringParam1.ToLower
                (System.Globalization.CultureInfo.InvariantCulture).Split(',');

            if (selectors.Length == 0) {
                return null;
            } else {
                // Only the status, type and track-change flags are set; the lists stay null,
                // IncludeReplies false and UpdateDate MinValue, and ResetToDefault copies just
                // these flags.
                CommentSelection commentSelection=new CommentSelection {
                   StatusClosed =selectors.Contains("StatusClosed".ToLower
                    (System.Globalization.CultureInfo.InvariantCulture)),
                   StatusMerged = selectors.Contains("StatusMerged".ToLower(System.Globalization.CultureInfo.InvariantCulture)),
                   StatusAccepted = selectors.Contains("StatusAccepted".ToLower(System.Globalization.CultureInfo.InvariantCulture)),
                   StatusOpen = selectors.Contains("StatusOpen".ToLower(System.Globalization.CultureInfo.InvariantCulture)),
                   TypeGeneral = selectors.Contains("TypeGeneral".ToLower(System.Globalization.CultureInfo.InvariantCulture)),
                   TypeComment = selectors.Contains("TypeComment".ToLower(System.Globalization.CultureInfo.InvariantCulture)),
                   TypeChange = selectors.Contains("TypeChange".ToLower(System.Globalization.CultureInfo.InvariantCulture)),
                   ShowTrackChange = selectors.Contains("ShowTrackChange".ToLower(System.Globalization.CultureInfo.InvariantCulture))
                };
                return commentSelection;
            }
        }

        #region fields
        /// <summary>
        /// The selection being edited on this request; control values are read into it and saved
        /// selections are read from it.
        /// </summary>
        private CommentSelection _commentSelection;
        /// <summary>
        /// The selection under the empty vid, held during a return to default so it can be put
        /// back.
        /// </summary>
        private CommentSelection _previousCommentSelection;

        /// <summary>
        /// Set only in accept/close-all mode; the accept/close-all methods read its current action,
        /// category and comment text.
        /// </summary>
        private CommentSelectorAcceptCloseAll _commentCtrl;
        /// <summary>
        /// Custom selector controls in load order, matching the order of CustomSelection.
        /// </summary>
        private ArrayList _customSelectors;

        private ReviewController _appCtrl;
        private string _vid;
        private string _sessVarName;

        private const string SESS_PREFIX = "CommentSelection.";
        protected bool _showCustom;
        protected bool _showDocuments;
        protected bool _showAcceptCloseAll;
        protected bool _defaultSelection;
        protected bool _returnToDefault;

        protected bool _isReviewManagerDelegator;
        protected string _defDocId;

        protected string _showTrackChange;
        /// <summary>
        /// Fetched with the same session and vid as _appCtrl, but only in accept/close-all mode.
        /// </summary>
        protected ReviewController _controller;
        #endregion

        /// <summary>
        /// A null list means no filter on that field, and UpdateDate MinValue means no date filter.
        /// </summary>
        public class CommentSelection:ICloneable {
            public ArrayList DocumentIds;
            public ArrayList CommentCategories;
            public ArrayList SubjectIds;
            public bool IncludeReplies;
            public bool ShowTrackChange;
            public bool StatusClosed,StatusMerged,StatusAccepted,StatusOpen;
            public bool TypeGeneral,TypeComment,TypeChange;
            /// <summary>
            /// Set only by the two-argument constructor; the parameterless one leaves it false,
            /// which changes what IsDefault expects for the closed and merged statuses.
            /// </summary>
            private bool _defaultClosed;
            public DateTime UpdateDate;
            public XmlElement[] CustomSelection;
            public CommentSelection() {}

            public CommentSelection(bool defaultClosed, CommentSelection defaultSelection) {
                _defaultClosed = defaultClosed;
                ResetToDefault(defaultSelection);
            }
            
            /// <summary>
            /// Clears all lists and the date and sets IncludeReplies false; with no
            /// defaultSelection, accepted, open, all types and track changes are true and closed
            /// and merged follow _defaultClosed, while a given defaultSelection supplies those
            /// flags instead.
            /// </summary>
            public void ResetToDefault(CommentSelection defaultSelection = null)
            {
                DocumentIds = null;
                SubjectIds = null;
                CommentCategories = null;
                IncludeReplies = false;

                StatusAccepted = defaultSelection != null ? defaultSelection.StatusAccepted : true;
                StatusClosed = defaultSelection != null ? defaultSelection.StatusClosed : _defaultClosed;
                StatusMerged = defaultSelection != null ? defaultSelection.StatusMerged : _defaultClosed;
                StatusOpen = defaultSelection != null ? defaultSelection.StatusOpen : true;
                
                TypeChange = defaultSelection != null ? defaultSelection.TypeChange : true;
                TypeComment = defaultSelection != null ? defaultSelection.TypeComment : true;
                TypeGeneral = defaultSelection != null ? defaultSelection.TypeGeneral : true;

                UpdateDate = DateTime.MinValue;
                ShowTrackChange = defaultSelection != null ? defaultSelection.ShowTrackChange : true;
                CustomSelection = null;
            }
            
            public bool IsDefault {
                get {
                    // Compared against the built-in defaults and _defaultClosed only, not against
                    // a defaultSelection; IncludeReplies and CustomSelection are not checked.
                    if (DocumentIds != null || SubjectIds != null
                        || CommentCategories != null)
                        return false;
                    if (!StatusAccepted || StatusClosed != _defaultClosed || StatusMerged != _defaultClosed
                        || !StatusOpen)
                        return false;
                    if (!TypeChange || !TypeComment || !TypeGeneral)
                        return false;
                    if (UpdateDate != DateTime.MinValue)
                        return false;
                    if (!ShowTrackChange)
                        return false;
                    return true;
                }
            }
            
            //This is used by custom comment selectors in adjusting their state
            public XmlElement GetCustomSelection(string formatName) {
                // Null when no custom selection is stored; otherwise the first element whose
                // formatName attribute equals the given name, or null.
                return CustomSelection?.FirstOrDefault(el => el.GetAttribute("formatName") == formatName);
            }
            public object Clone() {
                // MemberwiseClone copies the fields, then the three lists are cloned so the copies
                // can change independently; CustomSelection is not cloned, so both objects share
                // that array.
                CommentSelection cs = (CommentSelection) MemberwiseClone();
                if (DocumentIds != null)
                    cs.DocumentIds = (ArrayList) DocumentIds.Clone();
                if (SubjectIds != null)
                    cs.SubjectIds = (ArrayList) SubjectIds.Clone();
                if (CommentCategories != null)
                    cs.CommentCategories = (ArrayList) CommentCategories.Clone();
                return cs;
            }

            
        }
    }
}
