/*
 * Supplies the subteam editor's data. SetData turns the subteams and the assignable participants
 * into JSON strings held in protected fields, and BindParticipantList sets up the capacity columns
 * and binds the participant grid. The capacity flag from that call is stored before binding,
 * because the row handler reads it to decide whether to HTML-encode the capacity cell.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Main;

namespace Selnomex.Tara.TaraWeb
{
    public class SubteamCtrl : UserControl
    {
        protected string SubteamsJson = string.Empty;
        protected string ParticipantsJson = string.Empty;
        private bool _isCapacityEnabled;

        protected Literal lit_Subteam;
        protected Literal lit_SubteamNote;
        protected Label lbl_SubteamName;
        protected Label lbl_SubteamMembers;
        protected HyperLink lnk_AddAdditionalSubteam;
        protected Literal lit_ParticipantsAllSubteams;
        protected DataGrid grd_Participants;
        protected HiddenField hdnSubteamUnique;
        protected HiddenField hdnExceedLengthAllowed;
        protected HiddenField hdnNamesCannotEmpty;
        protected HiddenField hdnNamesCannotContainDelimiter;

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Hooked up in OnInit so the handler is in place before any DataBind.
        /// </summary>
        private void InitializeComponent()
        {
            grd_Participants.ItemDataBound += new DataGridItemEventHandler(grd_Participants_ItemDataBound);
        }

        /// <summary>
        /// Cell 2 is decoded only to test whether it has content. A cell holding just "&amp;nbsp;"
        /// decodes to a non-breaking space, which counts as white space, so it is left alone. A
        /// non-blank cell has its original text encoded, so "a&lt;b" becomes "a&amp;lt;b".
        /// </summary>
        private void grd_Participants_ItemDataBound(Object sender,DataGridItemEventArgs e)
        {
            if ((e.Item.ItemType != ListItemType.Header) &&(e.Item.ItemType != ListItemType.Footer))
            {
                if (_isCapacityEnabled)
                {
                    // Capacity data exists only in memory. Small chance that it goes to database
                    // but we don't care. Every time grd_Participants is bind, we re-save capacity
                    // data to grd_Participants. Therefore no need to check if capacity data has(or 
                    // not have) html encoded as that could potentially break capacity code.
                    string capacityText = Server.HtmlDecode(e.Item.Cells[2].Text);

                    if (!string.IsNullOrWhiteSpace(capacityText))
                    {
                        e.Item.Cells[2].Text = Server.HtmlEncode(e.Item.Cells[2].Text);
                    }
                }  
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void SetData(SubteamDTO[] subteams, ParticipantDTO[] participantsCanBeAssignedToSubteam)
        {
            SubteamsJson = JsonConvert.SerializeObject(subteams);
            ParticipantsJson = JsonConvert.SerializeObject(participantsCanBeAssignedToSubteam);
        }

        public void BindParticipantList(WrapperDataSource participantWrapperDataSource, bool isCapacityEnabled)
        {
            EditReview.ConfigureCapacityForParticipantTable(grd_Participants, isCapacityEnabled);

            // Set before DataBind so grd_Participants_ItemDataBound sees the current value.
            _isCapacityEnabled = isCapacityEnabled;

            grd_Participants.DataSource = participantWrapperDataSource;
            grd_Participants.DataBind();

            WebUtils.ProcessFooter(grd_Participants, null);
        }
    }
}
