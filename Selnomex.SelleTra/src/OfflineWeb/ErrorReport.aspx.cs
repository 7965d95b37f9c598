/*
 * On load, creates an OfflineTabletReview over the business manager and reads its instance id. It
 * writes that id and the signed-in subject's id and full name into hidden inputs on the page.
 * Responses may be cached for only one second.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.SelleTra.OfflineWeb
{
    public partial class ErrorReport : Tara.TaraWeb.Code.TaraPage
    {
        /// <summary>
        /// Filled on each load from OfflineTabletReview.GetInstanceId and mirrored into
        /// hdnInstanceId.
        /// </summary>
        protected string _instanceId;
        private Selnomex.SelleTra.OfflineWeb.BusinessObjects.OfflineTabletReview _OTR;

        protected override void SetNoCacheHeaderIfAppropriate()
        {
            Response.Cache.SetExpires(DateTime.UtcNow.AddSeconds(1));
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _OTR = new Selnomex.SelleTra.OfflineWeb.BusinessObjects.OfflineTabletReview(_bsMgr);
            _instanceId = _OTR.GetInstanceId();

            // The three hidden values are set on every load, so they always reflect the current
            // login context.
            hdnInstanceId.Value = _instanceId;
            hdnSubjectId.Value = _loginContext.SubjectId.ToString();
            hdnSubjectName.Value = _loginContext.SubjectDTO.FullName.ToString();
        }
    }
}
