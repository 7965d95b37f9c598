using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using log4net.Core;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.LibObjects;
using Selnomex.Tara.BSInterface.Authorization;
using Selnomex.Tara.BSInterface.Exceptions;
using Selnomex.Tara.BSInterface.Resources;
using Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.BSInterface.Discussions;
using Selnomex.Tara.BSInterface.Subjects;
using Selnomex.Tara.BSInterface.Groups;
using Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.BSInterface.Keywords;
using Selnomex.Tara.BSInterface.Earmarks;
using Selnomex.Tara.BSInterface.Planners;
using Selnomex.Tara.BSInterface.Blogs;
using Selnomex.Tara.BSInterface.Messaging;
using Selnomex.Tara.BSInterface.Approvals;
using Selnomex.Tara.BSInterface.Assignments;
using Selnomex.Tara.BSInterface.Clouds;
using Selnomex.Tara.BSInterface.Templates;
using Selnomex.Tara.BSInterface.Forms;
using Selnomex.Tara.BSInterface.Workflows;
using Selnomex.Tara.BSInterface.Wikis;
using Selnomex.Tara.DataUtils;
using Selnomex.Tara.Client;
using Selnomex.Tara.Server;
using Selnomex.Tara.Shared.Communications;
using Selnomex.Tara.manage_party;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.Tags;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.Twitter;
using Kirchen.Bee.Twitterizer.DataUtils;
using Selnomex.Tara.Meta;
using Selnomex.Tara.BSInterface.Logs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.SelleTra.OfflineWeb.BusinessObjects;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb;
using Selnomex.Tara.WebServices;
using Selnomex.Tara.PDFUtils;
using IFilter = Selnomex.Tara.BSInterface.DTOs.IFilter;
using Unit = Selnomex.Tara.DataUtils.Unit;
using Selnomex.Tara.BSInterface.LibObjects.Helpers;
using Selnomex.Tara.BSInterface.Ratings;
namespace Selnomex.SelleTra.OfflineWeb
{
    public partial class ReviewerOfflineReport : TaraPage
    {
        /// <summary>
        /// Set only when the ReviewId query parameter is present; otherwise it stays null and the
        /// hidden fields keep their markup values.
        /// </summary>
        protected string _instanceId;
        private OfflineTabletReview _OTR;

        /// <summary>
        /// Lets the response expire one second after it is sent instead of sending no-cache
        /// headers.
        /// </summary>
        protected override void SetNoCacheHeaderIfAppropriate()
        {
            Response.Cache.SetExpires(DateTime.UtcNow.AddSeconds(1));
        }

        /// <summary>
        /// Puts the instance, subject, review and reviewer name into hidden fields for the client
        /// script that builds the offline report.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
           
                if (Request.QueryString["ReviewId"] != null)
                {
                    _OTR = new OfflineTabletReview(_bsMgr);
                    _instanceId = _OTR.GetInstanceId();
                    hdnInstanceId.Value = _instanceId;
                    hdnSubjectId.Value = _loginContext.SubjectId.ToString();
                    // The ReviewId value is copied as given and is not parsed or checked here.
                    hdnReviewId.Value = Request.QueryString["ReviewId"].ToString();
                    hdnSubjectName.Value = _loginContext.SubjectDTO.FullName.ToString();
                }
        }
    }
}
