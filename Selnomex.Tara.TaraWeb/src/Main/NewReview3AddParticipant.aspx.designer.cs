namespace Selnomex.Tara.TaraWeb.Main
{
    public partial class NewReview3AddParticipant
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DataGrid grd_Participants;

        protected global::System.Web.UI.WebControls.DropDownList cbo_Users;

        protected global::System.Web.UI.WebControls.DropDownList cbo_Role;

        protected global::System.Web.UI.WebControls.Button cmd_Add;

        protected global::System.Web.UI.WebControls.HyperLink lnk_Previous;

        protected global::System.Web.UI.WebControls.HyperLink lnk_Next;
    }
}
