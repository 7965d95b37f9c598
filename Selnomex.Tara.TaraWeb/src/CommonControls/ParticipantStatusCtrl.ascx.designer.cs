namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public partial class ParticipantStatusCtrl
    {
        protected global::System.Web.UI.WebControls.HiddenField hdnParticipantCapacity;

        protected global::System.Web.UI.WebControls.HiddenField hdnParticipantOpinion;

        protected global::System.Web.UI.WebControls.HiddenField hdnParticipantWatch;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Label Label2;

        protected global::System.Web.UI.WebControls.RadioButton rdo_ReviewOwner;

        protected global::System.Web.UI.WebControls.RadioButton rdo_NotStarted;

        protected global::System.Web.UI.WebControls.RadioButton rdo_Later;

        protected global::System.Web.UI.WebControls.RadioButton rdo_Finished;

        protected global::System.Web.UI.WebControls.RadioButton rdo_Offline;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_ParticipantCapacity;

        protected global::System.Web.UI.WebControls.Label lblCapacity;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_ParticipantOpinion;

        protected global::System.Web.UI.WebControls.Label lblOpinion;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_Summary;

        protected global::System.Web.UI.WebControls.Label Label3;

        protected global::System.Web.UI.WebControls.TextBox txt_Summary;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow reviewtime;

        protected global::System.Web.UI.WebControls.Label Label4;

        protected global::System.Web.UI.WebControls.TextBox txt_ReviewTime;

        protected global::System.Web.UI.WebControls.CompareValidator val_ReviewIDValidator;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator val_ReviewIDValidatorMandatoryFieldMessage;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow div_Watch;

        protected global::System.Web.UI.WebControls.Label Label5;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator val_SummaryValidator;
    }
}
