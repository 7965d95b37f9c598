/*
 * TaraControl variant whose Owner hides the base one, casting the page to TaraPage.
 */
using System.Web;
using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.TaraWeb.Code
{
	public class TaraControlLoggedin : TaraControl
	{
		public TaraPage Owner => (TaraPage) Page;
	}
}
