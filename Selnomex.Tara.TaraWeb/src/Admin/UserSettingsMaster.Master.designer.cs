namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class UserSettingsMaster
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphHead;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.PlaceHolder ph_HeaderTabs;

        protected global::System.Web.UI.WebControls.HiddenField hid_IsRequiredSave;

        protected global::System.Web.UI.WebControls.HiddenField hid_IsDirty;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divHeaderTabProfile;

        protected global::System.Web.UI.WebControls.LinkButton lnk_EditUser;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divHeaderTabAuthor;

        protected global::System.Web.UI.WebControls.LinkButton lnk_Author;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divHeaderTabReview;

        protected global::System.Web.UI.WebControls.LinkButton lnk_Review;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder cphContent;
    }
}
