using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Selnomex.Tara.TaraWeb.Admin
{
	public partial class UserWorkgroups
	{
		protected HtmlForm form1;
		protected Label Label1;
		protected Label lbl_ErrorMessage;
		protected Label Label2;
		protected DataGrid grd_workgroups;
		protected LinkButton cmd_Save;
		protected HyperLink lnk_Close;
	}
}
