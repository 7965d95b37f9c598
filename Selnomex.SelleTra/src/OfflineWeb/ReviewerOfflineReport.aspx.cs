/*
 * Prepares the reviewer offline report page by filling hidden fields with the instance id, the
 * current subject id and name, and the review id from the query string. Nothing is filled when
 * ReviewId is absent, so the fields keep their markup values.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using log4net.Core;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.SelleTra.OfflineWeb.BusinessObjects;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb;
namespace Selnomex.SelleTra.OfflineWeb
{
    public partial class ReviewerOfflineReport : TaraPage
    {
        protected string _instanceId;
        private OfflineTabletReview _OTR;

        protected override void SetNoCacheHeaderIfAppropriate()
        {
            Response.Cache.SetExpires(DateTime.UtcNow.AddSeconds(1));
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
           
                if (Request.QueryString["ReviewId"] != null)
                {
                    // Relies on the inherited _bsMgr and _loginContext being set before this runs;
                    // this page does not assign them.
                    _OTR = new OfflineTabletReview(_bsMgr);
                    _instanceId = _OTR.GetInstanceId();
                    hdnInstanceId.Value = _instanceId;
                    hdnSubjectId.Value = _loginContext.SubjectId.ToString();
                    // The review id is copied as raw text without parsing.
                    hdnReviewId.Value = Request.QueryString["ReviewId"].ToString();
                    hdnSubjectName.Value = _loginContext.SubjectDTO.FullName.ToString();
                }
        }
    }
}
