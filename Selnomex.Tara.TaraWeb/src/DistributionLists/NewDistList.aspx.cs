using System;
using log4net;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Utils = Selnomex.Tara.Common.Utils;

using DistListMethods = Selnomex.Tara.BSInterface.DistLists.Methods;

namespace Selnomex.Tara.TaraWeb.DistributionLists
{
    /// <summary>
    /// Creates a distribution list or renames one, as DistListAdmin asks: listtype is "personal"
    /// (owned by the user) or "shared" (owned by the workgroup alone), mode=edit with distlistid
    /// edits an existing list, and workgroup names the workgroup. Saving returns to DistListAdmin
    /// on the same workgroup.
    /// </summary>
    public partial class NewDistList : TaraPage
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        protected int _workgroupId;
        protected bool _isPersonal;
        protected int _distListId;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _workgroupId = int.Parse(Request["workgroup"]);
            _isPersonal = Utils.ParseOptionalString(Request["listtype"], "") == "personal";
            _distListId = Utils.ParseOptionalString(Request["mode"], "") == "edit" ? int.Parse(Request["distlistid"]) : 0;
            lnk_Cancel.NavigateUrl = "DistListAdmin.aspx?workgroupid=" + _workgroupId;

            if (!IsPostBack && _distListId != 0)
            {
                txt_Title.Text = ((DistListMethods)_bsMgr).GetDistList(_loginContext, _distListId).Title;
            }
        }

        protected void cmd_Save_Click(object sender, EventArgs e)
        {
            DistListDTO dto = _distListId != 0
                ? ((DistListMethods)_bsMgr).GetDistList(_loginContext, _distListId)
                : new DistListDTO { OwnerWorkgroupId = _workgroupId, OwnerSubjectId = _isPersonal ? _loginContext.SubjectId : 0 };
            dto.Title = txt_Title.Text.Trim();
            int id = ((DistListMethods)_bsMgr).SaveDistList(_loginContext, dto);
            Log.Debug("Distribution list " + id + " saved in workgroup " + _workgroupId);
            Response.Redirect(lnk_Cancel.NavigateUrl);
        }
    }
}
