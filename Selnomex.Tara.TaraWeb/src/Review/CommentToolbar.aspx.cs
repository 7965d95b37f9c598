/*
 * Page that hosts the comment toolbar and turns off the new wizard branding when it loads.
 */
using System;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.Review
{
	public class CommentToolbar : TaraPage
	{
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DisableNewWizardBrand = true;
        }
   
	}
}
