/*
 * Edits one participant's own entry in a review: status radio buttons, a summary text, an optional
 * review time, and capacity, opinion and watch choices carried in hidden fields. The host calls
 * Initialize with a participant id to fill the controls and to store the id and the owner flag in
 * ViewState. On later postbacks Page_Load restores the id, copies the hidden-field choices into
 * the Selected fields and rebuilds the dropdown data. SaveChanges writes the controls and the
 * Selected fields into a freshly fetched participant and saves it. It saves the watch setting when
 * e-mail is allowed, then calls Initialize again so the form shows the stored values.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.SystemSettings;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.Capacity;
using Selnomex.Tara.TaraWeb.Code.Opinion;
using Selnomex.Tara.TaraWeb.Code.Watch;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public partial class ParticipantStatusCtrl : Selnomex.Tara.TaraWeb.Code.TaraControlLoggedin
    {
        /// <summary>
        /// Raised by the status radio handler, with the radio button as sender, after the hidden
        /// fields are refilled and only the clicked button keeps its state.
        /// </summary>
        public event EventHandler ParticipantStatusChanged;

        /// <summary>
        /// Zero means no participant, and Initialize and SaveChanges then return at once. On
        /// postback the value comes back from ViewState, which holds it only once Initialize has
        /// run with a nonzero id.
        /// </summary>
        public int ParticipantId { get; set; }

        /// <summary>
        /// True when the participant's subject is the review owner. Initialize sets it and
        /// Page_Load restores it from ViewState on postback.
        /// </summary>
        private bool _isOwner;
        private CapacityDropdownHelper _capacityDropdownHelper;
        /// <summary>
        /// Returns the helper created by Initialize. Until Initialize has set the field, as on a
        /// plain postback, each access builds a new helper from Owner.BSInterface.
        /// </summary>
        protected CapacityDropdownHelper CapacityDropdownHelper => _capacityDropdownHelper 
            ?? new CapacityDropdownHelper(Owner.BSInterface);

        /// <summary>
        /// Filled on postback from hdnParticipantCapacity and read by SaveChanges. It keeps the
        /// user's choice after InitCapacity overwrites the hidden field with the stored value.
        /// </summary>
        protected string SelectedCapacity;
        protected string MultiLevelCapacities = string.Empty;

        private OpinionDropdownHelper _opinionDropdownHelper;
        /// <summary>
        /// Returns the helper created by Initialize, otherwise a new helper on each access.
        /// </summary>
        protected OpinionDropdownHelper OpinionDropdownHelper => _opinionDropdownHelper 
            ?? new OpinionDropdownHelper(Owner.BSInterface);

        protected string SelectedOpinion;
        protected string MultiLevelOpinions = string.Empty;

        private WatchDropdownHelper _watchDropdownHelper;
        /// <summary>
        /// Returns the helper created by Initialize, otherwise a new helper on each access.
        /// </summary>
        protected WatchDropdownHelper WatchDropdownHelper => _watchDropdownHelper ?? new WatchDropdownHelper(Owner.BSInterface);

        protected string SelectedWatch;
        protected string MultiLevelWatches = string.Empty;
        /// <summary>
        /// InitCapacity, InitOpinion and InitWatch each write this as an out argument, so after all
        /// three have run it holds the value from InitWatch, the last one called.
        /// </summary>
        protected string CommentSubCategoryDelimiter = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The watch row shows only if the logged-in subject may receive e-mails. The CP_WATCH
            // permission check at the end of Page_Load can still hide it.
            div_Watch.Visible = Owner.BSInterface.CanSendEmailsForUser(Owner.LoginContext, Owner.LoginContext.SubjectId);

            val_SummaryValidator.ErrorMessage = Resources.ParticipantStatusCtrl.CustomResource1 + 
                Owner.AppManager.maxTextLength + Resources.ParticipantStatusCtrl.CustomResource2;

            // Allows one to maxTextLength characters, and the \n alternative lets line breaks
            // count. For example, with maxTextLength 4000 the pattern is ^(.|\n){1,4000}$, so an
            // empty summary fails.
            val_SummaryValidator.ValidationExpression = @"^(.|\n){1,"
                + Owner.AppManager.maxTextLength + @"}$";

            if (IsPostBack)
            {
                // Initialize is not rerun on postback, so the id is read back here. If it was
                // never stored, ParticipantId keeps its default of 0.
                var pId = this.ViewState["participantId"];
                if (pId != null)
                {
                    ParticipantId = (int)pId;
                }

                // The hidden fields must be read before the Init calls below, because those calls
                // replace the hidden-field values with the stored ones.
                SelectedCapacity = hdnParticipantCapacity.Value;
                SelectedOpinion = hdnParticipantOpinion.Value;
                SelectedWatch = hdnParticipantWatch.Value;
                // Each Init call fetches the participant again and returns early if the lookup
                // gives null.
                InitCapacity(ParticipantId);
                InitOpinion(ParticipantId);
                InitWatch(ParticipantId);

                var isOwner = this.ViewState["isOwner"];
                if (isOwner != null)
                {
                    _isOwner = (bool)isOwner;
                }
            }

            var page = (TaraPage)Page;

            // User-type permissions can hide the summary row and the watch row whatever the checks
            // above decided.
            if (!page.LoginContext.UserTypeRuntimePermission.CP_SUMMARY_COMMENT)
                tr_Summary.Visible = false;

            if (!page.LoginContext.UserTypeRuntimePermission.CP_WATCH)
                div_Watch.Visible = false;
        }

        /// <summary>
        /// Page_Load has already replaced the hidden fields with stored values. Writing the
        /// Selected values back keeps the user's pending choices through this postback.
        /// </summary>
        protected void group1_CheckChanged(object sender, EventArgs e)
        {
            hdnParticipantCapacity.Value = SelectedCapacity;
            hdnParticipantOpinion.Value = SelectedOpinion;
            hdnParticipantWatch.Value = SelectedWatch;
            if (sender is RadioButton control)
            {
                // All five status buttons are cleared and the sender gets back its own state, so
                // at most the clicked button stays checked.
                var isChecked = control.Checked;
                rdo_ReviewOwner.Checked = false;
                rdo_Finished.Checked = false;
                rdo_Later.Checked = false;
                rdo_NotStarted.Checked = false;
                rdo_Offline.Checked = false;
                control.Checked = isChecked;
            }

            ParticipantStatusChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Computed from the radio buttons each time it is read, not from the stored participant.
        /// </summary>
        public string ParticpantStatus => CalculateParticipantStatus();

        private SettingsDTO GetWatchSettings(ParticipantDTO participantDto)
        {
            // A result with ObjectId 0 counts as no saved watch setting. In that case IntParam1 is
            // taken from the review's DefaultWatch configuration.
            var watchSettings = Owner.BSInterface.GetSettings(Owner.LoginContext, @"Participant", 
                participantDto.ObjectId, @"Watch", true);

            if (watchSettings.ObjectId == 0)
            {
                watchSettings.IntParam1 = Owner.BSInterface.GetConfiguration(Owner.LoginContext, ObjectType.REVIEW, 
                    participantDto.ReviewId, @"DefaultWatch").IntParam1;
            }

            return watchSettings;
        }

        /// <summary>
        /// Called by the host and again at the end of SaveChanges. It also creates the three
        /// dropdown helpers, so the lazy properties return these instances from then on.
        /// </summary>
        public void Initialize(int participantId)
        {
            ParticipantId = participantId;
            if (ParticipantId == 0)
            {
                return;
            }

            // Stored so that Page_Load can restore the id on postbacks, where Initialize is not
            // called.
            ViewState["participantId"] = ParticipantId;

            var participantDto = Owner.BSInterface.GetParticipant(Owner.LoginContext, ParticipantId, true);
            txt_Summary.Text = participantDto.Summary;

            var reviewUsage = Owner.BSInterface.IsPermittedByConfiguration(Owner.LoginContext, ObjectType.REVIEW, participantDto.ReviewId, @"ReviewTime");
            if (reviewUsage)
            {
                reviewtime.Visible = true;
                // A review time of 0 shows as an empty box, and SaveChanges turns an empty box
                // back into 0.
                txt_ReviewTime.Text = participantDto.ReviewTime == 0 ? string.Empty : participantDto.ReviewTime.ToString();
            }
            else
            {
                reviewtime.Visible = false;
            }

            // When the review's status string contains T, the review time box is disabled.
            if (participantDto.ReviewDTO.Status.Contains("T"))
                txt_ReviewTime.Enabled = false;
            else
                txt_ReviewTime.Enabled = true;

            // Only the button whose code matches is checked. An unknown code leaves all five
            // unchecked, and CalculateParticipantStatus then yields N.
            rdo_ReviewOwner.Checked = participantDto.Status.Equals("O");
            rdo_Finished.Checked = participantDto.Status.Equals("C");
            rdo_Later.Checked = participantDto.Status.Equals("P");
            rdo_NotStarted.Checked = participantDto.Status.Equals("N");
            rdo_Offline.Checked = participantDto.Status.Equals("F");

            // Not started can be selected only while it is the current status, so once it is left
            // it cannot be chosen here again. Offline is never selectable and only shows as
            // checked.
            rdo_NotStarted.Enabled = rdo_NotStarted.Checked;
            rdo_Offline.Enabled = false;

            // The owner button is shown and enabled only for the review owner.
            _isOwner = participantDto.SubjectId == participantDto.ReviewDTO.OwnerId;
            if (_isOwner)
            {
                rdo_ReviewOwner.Enabled = true;
                rdo_ReviewOwner.Visible = true;
            }
            else
            {
                rdo_ReviewOwner.Enabled = false;
                rdo_ReviewOwner.Visible = false;
            }

            ViewState["isOwner"] = _isOwner;

            // Each helper is created before its Init call, so the property used inside that call
            // returns this instance.
            _capacityDropdownHelper = new CapacityDropdownHelper(Owner.BSInterface);
            InitCapacity(ParticipantId);

            _opinionDropdownHelper = new OpinionDropdownHelper(Owner.BSInterface);
            InitOpinion(ParticipantId);

            _watchDropdownHelper = new WatchDropdownHelper(Owner.BSInterface);
            InitWatch(ParticipantId);
        }

        private void InitCapacity(int participantId)
        {
            // The participant is fetched here rather than passed in, because these methods also
            // run from Page_Load on postback without Initialize.
            var participantDTO = Owner.BSInterface.GetParticipant(Owner.LoginContext, participantId, true);
            if (participantDTO == null) return;

            CapacityDropdownHelper.GetCapacity(Owner.LoginContext, participantDTO.ReviewId, out MultiLevelCapacities,
                out CommentSubCategoryDelimiter);
            // Overwrites the hidden field with the stored capacity, which is why Page_Load reads
            // the field first.
            hdnParticipantCapacity.Value = CapacityDropdownHelper.GetSavedCapacity(Owner.LoginContext, participantDTO.ReviewId,
                    participantDTO.Capacity, true);
        }

        private void InitOpinion(int participantId)
        {
            var participantDTO = Owner.BSInterface.GetParticipant(Owner.LoginContext, participantId, true);
            if (participantDTO == null) return;

            OpinionDropdownHelper.GetOpinion(Owner.LoginContext, participantDTO.ReviewId, out MultiLevelOpinions,
                out CommentSubCategoryDelimiter);
            hdnParticipantOpinion.Value = OpinionDropdownHelper.GetSavedOpinion(Owner.LoginContext, participantDTO.ReviewId,
                    participantDTO.Opinion, true);
        }

        private void InitWatch(int participantId)
        {
            var participantDTO = Owner.BSInterface.GetParticipant(Owner.LoginContext, participantId, true);
            if (participantDTO == null) return;

            WatchDropdownHelper.GetWatches(Owner.LoginContext, participantDTO.ReviewId, out MultiLevelWatches,
                out CommentSubCategoryDelimiter);
            // Replaces the hidden watch value with the participant's saved watch.
            hdnParticipantWatch.Value = WatchDropdownHelper.GetSavedWatch(Owner.LoginContext, participantDTO);
        }

        /// <summary>
        /// With skipCapacityAndOpinionUpdate set, the capacity and opinion keep the values fetched
        /// from storage while everything else is saved.
        /// </summary>
        public void SaveChanges(bool skipCapacityAndOpinionUpdate = false)
        {
            if (ParticipantId == 0)
            {
                return;
            }

            // Fetched with false, where Initialize passes true. The edits go onto this copy, which
            // is saved as a whole.
            var participantDto = Owner.BSInterface.GetParticipant(Owner.LoginContext, ParticipantId, false);
            participantDto.Summary = txt_Summary.Text;

            var reviewUsage = Owner.BSInterface.IsPermittedByConfiguration(Owner.LoginContext, ObjectType.REVIEW, participantDto.ReviewId, @"ReviewTime");
            if (reviewUsage)
            {
                int reviewTime = 0;
                // A blank or whitespace-only box saves 0. Any other text goes through int.Parse,
                // which accepts surrounding spaces, so " 15 " saves 15.
                if (txt_ReviewTime.Text.Trim() != string.Empty)
                    reviewTime = int.Parse(txt_ReviewTime.Text);
                participantDto.ReviewTime = reviewTime;
            }
            else
            {
                participantDto.ReviewTime = 0;
            }

            // The status comes from the radio buttons, using the mapping in
            // CalculateParticipantStatus.
            participantDto.Status = CalculateParticipantStatus();

            // explicitly set the capacity to an empty string or space if nothing is selected.
            if (Owner.BSInterface.IsCapacityEnabledForParticipant(Owner.LoginContext, participantDto.ReviewId, participantDto) 
                && !skipCapacityAndOpinionUpdate)
            {
                // Null, empty and whitespace selections all become a single space. The chosen
                // value is HTML-decoded before saving, so "R&amp;D" is saved as "R&D".
                var valueToSave = string.IsNullOrWhiteSpace(SelectedCapacity) ? " " : SelectedCapacity;
                participantDto.Capacity = Server.HtmlDecode(valueToSave);
            }

            if (Owner.BSInterface.IsOpinionEnabled(Owner.LoginContext, participantDto.ReviewId) && !skipCapacityAndOpinionUpdate)
            {
                // The opinion gets the same treatment: blank becomes a space, and other values are
                // HTML-decoded.
                var valueToSave = string.IsNullOrWhiteSpace(SelectedOpinion) ? " " : SelectedOpinion;
                participantDto.Opinion = Server.HtmlDecode(valueToSave);
            }

            Owner.BSInterface.SaveParticipant(Owner.LoginContext, participantDto);

            // The watch setting is saved only under the same e-mail check that decides whether
            // Page_Load shows the watch row.
            if (Owner.BSInterface.CanSendEmailsForUser(Owner.LoginContext, Owner.LoginContext.SubjectId))
            {
                var watchSettings = GetWatchSettings(participantDto);
                // The user's watch choice, converted by the helper, overrides any DefaultWatch
                // placed in IntParam1, and IntParam2 is set to 1.
                watchSettings.IntParam1 = WatchDropdownHelper.GetSelectedWatch(SelectedWatch);
                watchSettings.IntParam2 = 1;
                Owner.BSInterface.SaveSettings(Owner.LoginContext, watchSettings);
            }

            // Reloads the controls and hidden fields from the saved data and resets ViewState.
            Initialize(ParticipantId);
        }

        /// <summary>
        /// The buttons are checked in a fixed order, so the first checked one in owner, finished,
        /// later, not started, offline order decides. With none checked the result is N.
        /// </summary>
        private string CalculateParticipantStatus()
        {
            if (rdo_ReviewOwner.Checked) // owner
            {
                return @"O";
            }
            if (rdo_Finished.Checked) // finished
            {
                return @"C";
            }
            if (rdo_Later.Checked) // later
            {
                return @"P";
            }
            if (rdo_NotStarted.Checked) // not started
            {
                return @"N";
            }
            return rdo_Offline.Checked ? @"F" : @"N"; // Offline participant
        }

        #region Web Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void OnInit(EventArgs e)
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

        #endregion
    }
}
