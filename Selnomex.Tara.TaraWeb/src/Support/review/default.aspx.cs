/*
 * Support review page that on load parses the app setting Tara.Web.SuppressRegulatoryPolicies into
 * a protected flag, with false as the fallback.
 */
using System;
using System.Configuration;
using Selnomex.Tara.TaraWeb.Code ;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Support.review
{
	/// <summary>
	/// Summary description for _default.
	/// </summary>
	public class _default : TaraPage
	{
		protected bool SuppressRegulatoryPolicies;

		protected override void PageLoadEvent(object sender, EventArgs e)
		{

			SuppressRegulatoryPolicies = Utils.ParseOptionalBool(ConfigurationManager.AppSettings["Tara.Web.SuppressRegulatoryPolicies"], false);

		}
	}
}
