namespace Selnomex.Tara.TaraWeb.CommonControls
{
    public partial class ParticipantSummaryCtrl
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_TitleBlock;

        protected global::System.Web.UI.WebControls.Literal lit_Header;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_helpTextBlock;

        protected global::System.Web.UI.WebControls.Literal lit_HelpText;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_RU;

        protected global::System.Web.UI.WebControls.LinkButton lnk_RU;

        protected global::System.Web.UI.WebControls.Image img_RU;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Participants;

        protected global::System.Web.UI.WebControls.DataGrid grd_Participants;
    }
}
