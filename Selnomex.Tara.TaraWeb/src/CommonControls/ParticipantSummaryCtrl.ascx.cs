/*
 * Builds a review's participant table from participant records and per-subject comment counts, for
 * normal, tooltip and printable display. BindData turns each participant into a ParticipantInfo
 * row and keys it by subject id in a Hashtable. Comment statistics are then added to the matching
 * row, or to a new italic "n/a" row for a subject with no row yet. BindData then sets the capacity
 * and opinion flags, hides columns that do not apply and binds the grid. During binding,
 * grd_Participants_ItemDataBound reads the flags again to HTML-encode capacity and opinion cells.
 * PreRender then adjusts columns and blocks for tooltip and printable mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using static Selnomex.Tara.Common.Utils;

namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public partial class ParticipantSummaryCtrl : Selnomex.Tara.TaraWeb.Code.TaraControlLoggedin
    {
        /// <summary>
        /// If true, shows the subteam names that participants are a member of.
        /// </summary>
        public bool ShowSubteamNames { get; set; } = false;

        /// <summary>
        /// When false, the comment count column is hidden for non-template reviews. Template
        /// reviews hide that column anyway.
        /// </summary>
        public bool ShowCommentColumn { get; set; } = true;

        /// <summary>
        /// Set in BindData before DataBind, because grd_Participants_ItemDataBound reads both flags
        /// while rows are bound.
        /// </summary>
        private bool _isCapacityEnabled;
        private bool _isOpinionEnabled;

        /// <summary>
        /// One grid row. The bound columns pick these properties by DataField name, and
        /// HideIrrelevantColumns uses the same names.
        /// </summary>
        public class ParticipantInfo
        {
            public string FullName { get; set; }
            public string Summary { get; set; }
            public string Role { get; set; }
            public string Capacity { get; set; }
            public string Opinion { get; set; }
            public int ReviewId { get; set; }
            public string Status { get; set; }
            public int NumComments { get; set; }
            public int ReviewTime { get; set; }
            public string DelegatedBy { get; set; }
            public string LastActivity { get; set; }
        }

        public bool TooltipMode { get; set; }
        /// <summary>
        /// Sum of ReviewTime over the participants passed to BindData. Rows added from comment
        /// statistics contribute nothing.
        /// </summary>
        public int TotalReviewTime { get; private set; }
        public bool PrintableMode { get; set; }

        public string Header
        {
            set => lit_Header.Text = value;
        }

        #region Page_Load event

        protected void Page_Load(object sender, EventArgs e)
        {
            InitRollup(div_Participants, img_RU, div_RU);
        }

        public static bool ShouldShowCapacityColumn(BSInterface.BSInterface bsManager,
            BSInterface.LoginContext loginContext, int reviewId, bool isTooltipMode)
        {
            // Tooltip mode suppresses the capacity column even when the review has capacity
            // enabled.
            return !isTooltipMode && bsManager.IsCapacityEnabled(loginContext, reviewId);
        }

        public void BindData(ParticipantDTO[] participants, CommentStatsDTO[] stats, ReviewDTO review)
        {
            var foundDelegates = false;
            var participantList = new List<ParticipantInfo>();
            var participantTable = new Hashtable();

            // Reset before the loop, so binding again does not add to an earlier total.
            TotalReviewTime = 0;

            foreach (var participant in participants)
            {
                TotalReviewTime += participant.ReviewTime;
                // The status code is turned into its display text under the P code category.
                var status = Owner.AppManager.StatusCodes.GetStatusCodeDesc(@"P", participant.Status);
                var role = GetRole(participant);
                AddParticipantInfo(review, participant, participantList, participantTable, status, role);
                // A nonzero DelegatedBy on any participant keeps the help text and the DelegatedBy
                // column.
                foundDelegates = foundDelegates || participant.DelegatedBy != 0;
            }

            // Runs after every participant has a row, so counts land on existing rows. A subject
            // found only in stats gets a new row at the end of the list.
            foreach (var dto in stats)
            {
                GetNumberOfComments(review, participantTable, dto, participantList);
            }

            if (!foundDelegates)
            {
                div_helpTextBlock.Visible = false;
            }

            _isCapacityEnabled = ShouldShowCapacityColumn(Owner.BSInterface, Owner.LoginContext, review.ObjectId, TooltipMode);
            _isOpinionEnabled = Owner.BSInterface.IsOpinionEnabled(Owner.LoginContext, review.ObjectId);

            // Must follow the flag assignments above, since it reads them.
            HideIrrelevantColumns(review, foundDelegates);

            grd_Participants.DataSource = participantList;
            grd_Participants.DataBind();
        }

        private void HideIrrelevantColumns(ReviewDTO review, bool hasDelegates)
        {
            // DataField values must be unique among bound columns or ToDictionary throws.
            // TryHideColumn ignores names that have no column.
            var columns = grd_Participants.Columns.OfType<BoundColumn>().ToDictionary(x => x.DataField, x => x);

            if (!_isCapacityEnabled)
            {
                TryHideColumn(columns, "Capacity");
            }

            if (!_isOpinionEnabled)
            {
                TryHideColumn(columns, "Opinion");
            }

            if (!hasDelegates)
            {
                TryHideColumn(columns, "DelegatedBy");
            }

            // A template review hides status, summary, review time, comments and opinion whatever
            // the other settings are.
            if (review.IsTemplate)
            {
                TryHideColumn(columns, "Status");
                TryHideColumn(columns, "Summary");
                TryHideColumn(columns, "ReviewTime");
                TryHideColumn(columns, "NumComments");
                TryHideColumn(columns, "Opinion");
            }
            else
            {
                if (!ShowCommentColumn)
                {
                    TryHideColumn(columns, "NumComments");
                }
                
                if (!Owner.BSInterface.IsPermittedByConfiguration(Owner.LoginContext, ObjectType.REVIEW, review.ObjectId, @"ReviewTime"))
                {
                    TryHideColumn(columns, "ReviewTime");
                }
            }
        }

        private static void TryHideColumn(IDictionary<string, BoundColumn> columns, string dataField)
        {
            if (columns.TryGetValue(dataField, out var column))
            {
                column.Visible = false;
            }
        }

        private static void TryShowColumn(IDictionary<string, BoundColumn> columns, string dataField)
        {
            if (columns.TryGetValue(dataField, out var column))
            {
                column.Visible = true;
            }
        }


        private void GetNumberOfComments(ReviewDTO review, Hashtable participantTable, CommentStatsDTO dto, List<ParticipantInfo> participantList)
        {
            // The Hashtable indexer returns null for a missing key, and that null is how a
            // commenter with no row is detected.
            var info = (ParticipantInfo)participantTable[dto.SubjectId];
            if (info == null)
            {
                var subject = Owner.BSInterface.GetSubject(Owner.LoginContext, dto.SubjectId, false);
                // The new row has an italic name (isParticipant false), status n/a, an empty
                // summary and role, and no time or delegation. Its capacity and opinion are null,
                // and the shorter overload leaves LastActivity empty.
                info = AddParticipantInfo(Owner.BSInterface, Owner.LoginContext, participantList,
                    participantTable, subject.ObjectId, subject.FullName, @"n/a", @"", 0, false, "", true, 0, PrintableMode, 
                    review.ObjectId, null, null);
            }
            // Several stats entries for one subject add up, so counts of 3 and 2 give 5.
            info.NumComments += dto.Count;
        }


        private void AddParticipantInfo(ReviewDTO review, ParticipantDTO dto, List<ParticipantInfo> participantList, 
            Hashtable participantTable, string status, string role)
        {
            var fullName = dto.SubjectDTO.FullName;
            if (ShowSubteamNames)
            {
                fullName = Utils.FormatFullNameAndSubteams(fullName, dto.SubteamList);
            }

            // A participant with status N gets no LastActivity. Every other participant shows its
            // formatted update date.
            if (dto.Status != @"N")
            {
                AddParticipantInfo(Owner.BSInterface, Owner.LoginContext, participantList, participantTable, dto.SubjectDTO.ObjectId, 
                        fullName, status, dto.Summary, dto.ReviewTime, true, role, true, dto.DelegatedBy, PrintableMode,
                        review.ObjectId, dto.Capacity, dto.Opinion, Owner.AppManager.FormatDateForDisplay(Owner.LoginContext, dto.UpdateDate, true));
            }
            else
            {
                AddParticipantInfo(Owner.BSInterface, Owner.LoginContext, participantList, participantTable, dto.SubjectDTO.ObjectId, 
                        fullName, status, dto.Summary, dto.ReviewTime, true, role, true, dto.DelegatedBy, PrintableMode,
                        review.ObjectId, dto.Capacity, dto.Opinion);
            }
        }

        private string GetRole(ParticipantDTO dto)
        {
            // Only manager delegators get a marker after the role.
            var rolename = dto.Role;
            if (!dto.ManagerDelegator)
            {
                return rolename;
            }

            if (PrintableMode)
            {
                // Printable mode adds the marker as plain text in parentheses, with no link.
                return $@"{rolename} ({GetLocalResourceObject("hpl_ManagerDelegatorDenotation.Text")})";
            }

            var tooltip = GetLocalResourceObject("hpl_ManagerDelegatorDenotation.Title");
            // The Title resource is quoted with QuoteForJavascript for the PCDATA content type. If
            // that resource is missing, the bare role is returned and the marker is dropped.
            return tooltip != null
                ? $@"{rolename} (<a href=""#"" title={QuoteForJavascript(tooltip.ToString(), Utils.EncodeContentType.PCDATA)}>" +
                  $@"{GetLocalResourceObject("hpl_ManagerDelegatorDenotation.Text")}</a>)"
                : rolename;
        }

        /// <summary>
        /// Convenience overload that leaves LastActivity empty.
        /// </summary>
        public static ParticipantInfo AddParticipantInfo(BSInterface.BSInterface bsMgr, BSInterface.LoginContext loginContext,
            List<ParticipantInfo> participantList, Hashtable participantTable, int subjectId, string fullName, 
            string status, string summary, int reviewtime, bool isParticipant, string role, bool addIcons, 
            int delegatedBy, bool printableMode, int reviewId, string capacity, string opinion)
        {
            return AddParticipantInfo(bsMgr, loginContext, participantList, participantTable, subjectId, fullName,
                status, summary, reviewtime, isParticipant, role, addIcons, delegatedBy, printableMode,
                reviewId, capacity, opinion, string.Empty);
        }

        public static ParticipantInfo AddParticipantInfo(BSInterface.BSInterface bsMgr, BSInterface.LoginContext loginContext,
            List<ParticipantInfo> participantList, Hashtable participantTable, int subjectId, string fullName, 
            string status, string summary, int reviewtime, bool isParticipant, string role, bool addIcons, 
            int delegatedBy, bool printableMode, int reviewId, string capacity, string opinion, string lastActivity)
        {
            //Create structure to hold info for grid
            ParticipantInfo info = new ParticipantInfo
            {
                FullName = isParticipant ? fullName : "<i>" + fullName + "</i>",
                Status = status,
                Summary = summary,
                NumComments = 0,
                ReviewTime = reviewtime,
                Role = role,
                Capacity = capacity,
                Opinion = opinion,
                ReviewId = reviewId,
                LastActivity = lastActivity
            };
            // A delegated row keeps the delegator text in DelegatedBy. Outside printable mode, a δ
            // link with that text as its title is also added to the name.
            if (delegatedBy != 0)
            {
                info.DelegatedBy = bsMgr.GetDelegatedByText(loginContext, delegatedBy);
                //Modify the fullname to include a delegate marker
                if (!printableMode)
                    info.FullName += GetDelegatedByToolTip(info.DelegatedBy);
            }

            //add sub review participant representation (sigma) to full name if there are sub-review participants
            int subReviewParticipantCount =
                bsMgr.GetParticipantsSubReviewCountByReviewId(loginContext, subjectId, reviewId, false);
            // One Σ is appended per sub-review participant, so a count of 2 adds " Σ Σ".
            if (subReviewParticipantCount != 0)
            {
                var sb = new StringBuilder();
                for (int j = 0; j < subReviewParticipantCount; j++)
                {
                    sb.Append(System.Web.HttpUtility.HtmlDecode(" &#931;"));
                }
                info.FullName += sb;
            }
            participantList.Add(info);
            // Assigning through the indexer replaces any earlier row for the same subject in the
            // table, while the list keeps both rows.
            participantTable[subjectId] = info;
            return info;
        }

        /// <summary>
        /// Create tooltip html text for delegated by
        /// </summary>
        /// <param name="delegatedBy"></param>
        /// <returns></returns>
        protected static string GetDelegatedByToolTip(string delegatedBy)
        {
            var sb = new StringBuilder();
                // The delegate text is quoted as the title value, and the link shows δ.
                sb.Append(@" <a href=""#"" title=");
                sb.Append(QuoteForJavascript(delegatedBy, Utils.EncodeContentType.PCDATA));
                sb.Append(">&#948;</a>");
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Runs after BindData, so these settings override visibility chosen there. In
        /// non-printable mode DelegatedBy is hidden even when delegates were found, and printable
        /// mode shows LastActivity.
        /// </summary>
        protected void ParticipantSummaryCtrl_PreRender(object sender, EventArgs e)
        {
            var columns = grd_Participants.Columns.OfType<BoundColumn>().ToDictionary(x => x.DataField, x => x);

            if (TooltipMode)
            {
                TryHideColumn(columns, "Role");
                TryHideColumn(columns, "ReviewTime");
                div_TitleBlock.Visible = false;
                div_RU.Visible = false;
            }

            if (PrintableMode)
            {
                div_helpTextBlock.Visible = false;
                TryShowColumn(columns, "LastActivity");
            }
            else
            {
                TryHideColumn(columns, "DelegatedBy");
                TryHideColumn(columns, "LastActivity");
            }

            WebUtils.ProcessFooter(grd_Participants, null);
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
            this.PreRender += new EventHandler(ParticipantSummaryCtrl_PreRender);
            this.grd_Participants.ItemDataBound += new DataGridItemEventHandler(this.grd_Participants_ItemDataBound);
        }

        private void grd_Participants_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header cell 6 gets the Comments tooltip only when the row has more than six cells.
            if (e.Item.ItemType == ListItemType.Header)
            {
                if (e.Item.Cells.Count > 6)
                {
                    e.Item.Cells[6].ToolTip = GetLocalResourceObject("Comments")?.ToString();
                }
            }
            else if (e.Item.ItemType != ListItemType.Footer)
            {
                // Relies on the flags set in BindData, so no encoding is done for a disabled
                // capacity column.
                if (_isCapacityEnabled)
                {
                    // Cells 3 and 4 are assumed to be Capacity and Opinion; a cell that only holds
                    // an entity such as &nbsp; decodes to blank and is left alone, and any other
                    // value is encoded again for display.
                    var capacityHtml = Server.HtmlDecode(e.Item.Cells[3].Text);
                    if (!string.IsNullOrWhiteSpace(capacityHtml))
                    {
                        e.Item.Cells[3].Text = Server.HtmlEncode(e.Item.Cells[3].Text);
                    }
                }

                if (_isOpinionEnabled)
                {
                    // Cell 4 gets the same treatment when opinion is enabled: blank cells stay as
                    // they are, and other values are encoded.
                    var commentTypeHtml = Server.HtmlDecode(e.Item.Cells[4].Text);
                    if (!string.IsNullOrWhiteSpace(commentTypeHtml))
                    {
                        e.Item.Cells[4].Text = Server.HtmlEncode(e.Item.Cells[4].Text);
                    }
                }

            }
        }

        #endregion

    }
}
