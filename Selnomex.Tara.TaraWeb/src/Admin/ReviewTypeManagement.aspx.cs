/*
 * Serves an admin page that lists review types, either at the root of a workgroup or as the
 * children of one parent review type, and redirects to pages that select, add, edit, configure or
 * delete them, or go back. On each request PageLoadEvent hides the action controls and reads the
 * workgroup id, parent review type id and mode from the query string into fields. It then requires
 * a system or workgroup admin, and rejects the request if configuration disables review types for
 * the workgroup. On first load it builds the breadcrumbs and binds the grid. The click handlers
 * depend on the fields set during load and build their redirect URLs from the static URL prefixes
 * plus an id.
 */
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using System;
using System.Globalization;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Selnomex.Tara.TaraWeb.Admin
{
    public class ReviewTypeManagement : TaraPage
    {
        /// <summary>
        /// Set from the workgroupid query value, then replaced by the owning workgroup of the
        /// parent review type when one is given; stays 0 when neither is present.
        /// </summary>
        private int _workgroupId = 0;
        /// <summary>
        /// Stays 0 without a parentreviewtypeid; in CHILD mode it is the review type whose children
        /// are listed and which the settings, edit and delete actions target.
        /// </summary>
        private int _parentReviewTypeId = 0;
        /// <summary>
        /// Defaults to ROOT, the first enum member, when the type query value is missing or matches
        /// neither mode.
        /// </summary>
        private TYPE CurrentType;

        protected Code.TagBlock.TagBlock TagBlock1;
        protected Code.TagBlock.StyleTag StyleTag1;
        protected HtmlForm Form1;
        protected Label lblReviewTypeManagement;
        protected Literal litNavigationBreadcrumbWorkgroup;
        protected Literal litNavigationBreadcrumbReviewType;
        protected Label lblError;
        protected Label lblCurrentReviewTypes;
        protected DataGrid grdReviewType;
        protected Panel pnNoRecord;
        protected Label lblReviewTypeNameHeader;
        protected Label lblNoRecord;
        protected LinkButton lnkSetting;
        protected LinkButton lnkEdit;
        protected LinkButton lnkDelete;
        protected HtmlGenericControl li_AddNew;
        protected LinkButton btnAddNew;
        protected HtmlGenericControl li2;
        protected LinkButton btnBack;
        protected HiddenField hdnMsgConfirmDeleteReviewType;

        public enum TYPE
        {
            ROOT,
            CHILD
        }

        public enum Source
        {
            Back,
            Delete
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // GetPageMode must run before the permission checks because they use _workgroupId. On
            // postbacks DisplayPage is not called here, so the grid stays hidden unless a handler
            // calls it, as lnkDelete does after an error.
            DefaultDisplay();
            GetPageMode();

            //throw exception if user is neither sysadmin or wgAdmin
            if (!_bsMgr.IsSysAdmin(_loginContext) && !_bsMgr.IsWorkgroupAdmin(_loginContext, _workgroupId))
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.TaraPermissionDeniedException
                  , Resources.WorkgroupManagement.ExMsg1, Resources.WorkgroupManagement.ExMsg2 + _loginContext.SubjectId + Resources.WorkgroupManagement.ExMsg3);

            // check if review type could be disabled
            if (_bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, _workgroupId, "DisableReviewTypes"))
                throw new Common.TaraUserException(Common.TaraUserExceptionCode.DisableReviewTypes, Resources.WorkgroupManagement.ExMsg1, Resources.WorkgroupManagement.ReviewTypesIsDisabled);

            if (!IsPostBack)
            {
                LoadBreadcrumbTrail();
                DisplayPage();
            }
        }

        /// <summary>
        /// The argument is the review type ObjectId set in grdReviewType_OnItemDataBound; id "42"
        /// redirects to ChildReviewTypeManagementUrl + "42", the listing of that type's children.
        /// </summary>
        protected void lnkSelect_OnClick(object sender, CommandEventArgs e)
        {
            string id = e.CommandArgument.ToString();
            Response.Redirect(ChildReviewTypeManagementUrl + id);
        }

        protected void lnkSetting_OnClick(object sender, EventArgs e)
        {
            // Only CHILD mode has a concrete review type to configure; in ROOT mode the click does
            // nothing. The obj value is the ObjectType.REVIEWTYPE name lowercased with the
            // invariant culture.
            if (CurrentType == TYPE.CHILD)
                Response.Redirect("ConfigurationSettings.aspx?mode=list&obj=" +
                                  (ObjectType.REVIEWTYPE).ToString().ToLower(CultureInfo.InvariantCulture) + "&refobjectid=" +
                                  _parentReviewTypeId.ToString());
        }

        protected void lnkEdit_OnClick(object sender, EventArgs e)
        {
            if (CurrentType == TYPE.CHILD)
                Response.Redirect("~/AdminMVC/ManageReviewType/Edit?reviewTypeId=" + _parentReviewTypeId + "&workgroupid=" + _workgroupId);
        }

        protected void lnkDelete_OnClick(object sender, EventArgs e)
        {
            // Deletion is refused while child review types exist, and then while reviews reference
            // the type; each refusal shows a localized message and rebinds the list.
            if (this._bsMgr.ReviewTypes.HasAssociatedChildReviewType(this._loginContext, this._parentReviewTypeId))
            {
                this.ShowConfigurationErrorMsg(true, this.GetLocalResourceObject("CannotDeleteReviewTypeContainSubReviewType")?.ToString());
                this.DisplayPage();
            }
            else if (this._bsMgr.Reviews.GetReviewByReviewType(this._loginContext, this._parentReviewTypeId))
            {
                this.ShowConfigurationErrorMsg(true, this.GetLocalResourceObject("ReviewAssociatedWithReviewType")?.ToString());
                this.DisplayPage();
            }
            else
            {
                // Fetched before the delete because GetUrl needs its parent and workgroup ids to
                // choose the page to return to.
                ReviewTypeDTO reviewTypeDto = this._bsMgr.ReviewTypes.GetReviewType(this._loginContext, this._parentReviewTypeId);
                bool flag = this._bsMgr.ReviewTypes.DeleteReviewType(this._loginContext, this._parentReviewTypeId);
                if (flag)
                {
                    string url = GetUrl(this._bsMgr, this._loginContext, reviewTypeDto, this._workgroupId, Source.Delete);

                    Response.Redirect(url);
                    this.DisplayPage();
                }
                else
                    throw new TaraException(this.GetLocalResourceObject("UnableDeleteReviewType") + this._parentReviewTypeId.ToString());
            }
        }

        /// <summary>
        /// For workgroup 1 the target comes from the review type itself: its parent's child listing
        /// if it has a parent, otherwise a listing of its workgroup. Other workgroups go through
        /// GetSubWorkgroupBackUrl. Example: workgroup 1 with ParentReviewTypeId 7 gives
        /// "...type=child&amp;parentreviewtypeid=7".
        /// </summary>
        internal static string GetUrl(BSInterface.BSInterface bsMgr, LoginContext loginContext, ReviewTypeDTO reviewTypeDto, int workgroupId, Source source)
        {
            if (workgroupId == 1)
            {
                if (reviewTypeDto.ParentReviewTypeId > 0)
                    return ChildReviewTypeManagementUrl + reviewTypeDto.ParentReviewTypeId;
                
                // ReviewTypeManagementUrl has no type parameter, so after a delete the landing
                // page falls back to ROOT mode in GetPageMode.
                return source == Source.Delete
                    ? ReviewTypeManagementUrl + reviewTypeDto.WorkgroupId
                    : RootReviewTypeManagementUrl + reviewTypeDto.WorkgroupId;
            }

            return GetSubWorkgroupBackUrl(bsMgr.ReviewTypes, loginContext, reviewTypeDto, workgroupId);
        }

        protected void btnAddNew_OnClick(object sender, EventArgs e)
        {
            string url = string.Format("~/AdminMVC/ManageReviewType/Add?workgroupId={0}", _workgroupId);
            // Outside ROOT mode the new type is placed under the current parent; workgroup 3 with
            // parent 12 gives
            // "~/AdminMVC/ManageReviewType/Add?workgroupId=3&parentReviewTypeId=12".
            if (CurrentType != TYPE.ROOT)
                url += string.Format("&parentReviewTypeId={0}", _parentReviewTypeId);

            Response.Redirect(url);
        }

        protected void btnBack_OnClick(object sender, EventArgs e)
        {
            string url = string.Empty;
            if (CurrentType == TYPE.ROOT)
            {
                // From a root listing, back leads to the workgroup listing.
                url = "WorkgroupManagement.aspx?mode=list&type=root&workgroupid=" +
                      _workgroupId.ToString();
            }
            else if (CurrentType == TYPE.CHILD)
            {
                // Uses the same rule as GetUrl with Source.Back, except that a review type that
                // cannot be found raises an exception.
                ReviewTypeDTO reviewTypeDto = _bsMgr.ReviewTypes.GetReviewType(_loginContext, _parentReviewTypeId);
                if (reviewTypeDto != null)
                {
                    // Super-categories doesn't exist
                    if (!_workgroupId.Equals(1))
                    {
                        url = GetSubWorkgroupBackUrl(_bsMgr.ReviewTypes, _loginContext, reviewTypeDto, _workgroupId);
                    }
                    else
                    {
                        if (reviewTypeDto.ParentReviewTypeId > 0)
                            url = ChildReviewTypeManagementUrl + reviewTypeDto.ParentReviewTypeId;
                        else
                            url = RootReviewTypeManagementUrl + reviewTypeDto.WorkgroupId;
                    }
                }
                else
                    throw new TaraException(this.GetLocalResourceObject("UnableRetrieveReviewType").ToString() + _parentReviewTypeId.ToString());
            }

            Response.Redirect(url);
        }

        /// <summary>
        /// The three properties are URL prefixes; callers append an id.
        /// </summary>
        internal static string ReviewTypeManagementUrl
        {
            get { return "ReviewTypeManagement.aspx?workgroupid="; }
        }

        internal static string RootReviewTypeManagementUrl
        {
            get { return "ReviewTypeManagement.aspx?mode=list&type=root&workgroupid="; }
        }

        internal static string ChildReviewTypeManagementUrl
        {
            get { return "ReviewTypeManagement.aspx?mode=list&type=child&parentreviewtypeid="; }
        }

        /// <summary>
        /// A top-level type (parent 0) returns the root listing of workgroupId. Otherwise the
        /// parent is searched for among the review types of workgroup 1: if found, the root listing
        /// of workgroupId is used, else the parent's child listing. Example: parent 5 found there
        /// gives the root listing; parent 9 not found gives "...parentreviewtypeid=9".
        /// </summary>
        private static string GetSubWorkgroupBackUrl(BSInterface.ReviewTypes.Methods bsMgr, LoginContext loginContext, ReviewTypeDTO reviewTypeDto, int workgroupId)
        {
            // Fix the navigation error
            string url;
            if (reviewTypeDto.ParentReviewTypeId == 0)
            {
                url = RootReviewTypeManagementUrl + workgroupId;
            }
            else
            {
                // Queried only when the type has a parent, once per call.
                var superCategories = bsMgr.ListAllReviewTypes(loginContext, 1);
                // If the parent review type is the super category/place in top category, set navigation to root categories
                if (superCategories.Any(rt => rt.ObjectId == reviewTypeDto.ParentReviewTypeId))
                {
                    url = RootReviewTypeManagementUrl + workgroupId;
                }
                else
                {
                    url = ChildReviewTypeManagementUrl + reviewTypeDto.ParentReviewTypeId;
                }
            }
            return url;
        }

        protected void grdReviewType_OnItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Header and footer rows carry no data item; every other row type is cast to
            // ReviewTypeDTO.
            if (e.Item.ItemType != ListItemType.Header && e.Item.ItemType != ListItemType.Footer)
            {
                ReviewTypeDTO rtDTO = (ReviewTypeDTO)e.Item.DataItem;
                Label lblReviewTypeName = (Label)e.Item.FindControl("lblReviewTypeName");
                Label lblDisabled = (Label)e.Item.FindControl("lblIsEnabled");
                LinkButton lnkSelect = (LinkButton)e.Item.FindControl("lnkSelect");

                // Disabled types get the disabled label and a grey name; enabled types get an
                // empty label.
                lblDisabled.Text = rtDTO.IsReviewTypeEnabled ? "" : Resources.ReviewTypeManagement.Disabled;
                if (!rtDTO.IsReviewTypeEnabled)
                {
                    lblReviewTypeName.CssClass = "grey";
                }

                lblReviewTypeName.Text = rtDTO.ReviewTypeName;
                // The row's select link raises lnkSelect_OnClick with the review type id as its
                // argument.
                lnkSelect.Command += new CommandEventHandler(this.lnkSelect_OnClick);
                lnkSelect.CommandArgument = rtDTO.ObjectId.ToString();
                lnkSelect.Text = this.GetLocalResourceObject("Select.Text").ToString();
            }
        }

        /// <summary>
        /// With show false the label is cleared and hidden; with show true msg is shown, which may
        /// be null when the resource lookup returned nothing.
        /// </summary>
        private void ShowConfigurationErrorMsg(bool show, string msg = null)
        {
            lblError.Visible = false;
            if (show)
            {
                lblError.Text = msg;
                lblError.Visible = true;
            }
            else
            {
                lblError.Text = string.Empty;
                lblError.Visible = false;
            }
        }

        /// <summary>
        /// DisplayPage re-shows whichever of these apply to the current mode.
        /// </summary>
        private void DefaultDisplay()
        {
            lnkSetting.Visible = false;
            lnkEdit.Visible = false;
            lnkDelete.Visible = false;

            grdReviewType.Visible = false;
            pnNoRecord.Visible = false;
        }

        /// <summary>
        /// Missing or whitespace values leave the defaults; Int32.Parse throws on non-numeric ids.
        /// </summary>
        private void GetPageMode()
        {
            if (!String.IsNullOrWhiteSpace(Request.QueryString["workgroupid"]))
            {
                _workgroupId = Int32.Parse(Request.QueryString["workgroupid"].ToString());
            }

            if (!String.IsNullOrWhiteSpace(Request.QueryString["parentreviewtypeid"]))
            {
                _parentReviewTypeId = Int32.Parse(Request.QueryString["parentreviewtypeid"].ToString());

                if (_parentReviewTypeId > 0)
                {
                    // the workgroup is always the one that owns the parent review type
                    ReviewTypeDTO parRevTypeDTO = _bsMgr.ReviewTypes.GetReviewType(_loginContext, _parentReviewTypeId);
                    // The parent's owning workgroup overrides any workgroupid in the query, and
                    // this happens before the permission check uses it.
                    _workgroupId = parRevTypeDTO.WorkgroupId;
                }
            }


            if (Request.QueryString["type"] != null)
            {
                // The key is the TYPE enum's name lowercased, "type", compared with "root" and
                // "child".
                if (Request.QueryString[CurrentType.GetType().Name.ToLower(CultureInfo.InvariantCulture)] ==
                                        TYPE.ROOT.ToString().ToLower(CultureInfo.InvariantCulture))
                    CurrentType = TYPE.ROOT;
                else if (Request.QueryString[CurrentType.GetType().Name.ToLower(CultureInfo.InvariantCulture)] ==
                        TYPE.CHILD.ToString().ToLower(CultureInfo.InvariantCulture))
                    CurrentType = TYPE.CHILD;
            }
        }

        private void DisplayPage()
        {
            // Settings and edit are always shown in CHILD mode; delete only when CanDelete allows
            // it.
            if (CurrentType == TYPE.CHILD)
            {
                lnkSetting.Visible = true;
                lnkEdit.Visible = true;
                lnkDelete.Visible = CanDelete(_parentReviewTypeId);
            }

            grdReviewType.Visible = false;
            pnNoRecord.Visible = false;

            // Get list of review type based on current type and get the review type name
            ReviewTypeDTO[] reviewTypes = null;
            if (CurrentType == TYPE.ROOT)
                reviewTypes = _bsMgr.ReviewTypes.GetListOfReviewType(_loginContext, _workgroupId); // get list of root review type
            else if (CurrentType == TYPE.CHILD)
                reviewTypes = _bsMgr.ReviewTypes.GetListOfChildReviewType(_loginContext, _parentReviewTypeId); // get list of child review type

            // ROOT mode lists the workgroup's root types and CHILD mode the parent's children,
            // sorted by name with the default string comparer.
            var reviewTypesOrderedByName = reviewTypes.OrderBy(rt => rt.ReviewTypeName).ToList();

            // if found then display the list
            // if not then display the message
            if (reviewTypesOrderedByName.Count > 0)
            {
                grdReviewType.Visible = true;
                grdReviewType.DataSource = reviewTypesOrderedByName;
                grdReviewType.DataBind();
            }
            else
                pnNoRecord.Visible = true;
        }

        /// <summary>
        /// Ids in SystemReviewTypeIds cannot be deleted here; their delete link is hidden.
        /// </summary>
        private static bool CanDelete(int reviewTypeId)
        {
            return Selnomex.Tara.BSInterface.ReviewTypes.Constants.SystemReviewTypeIds.Contains(reviewTypeId) == false;
        }

        protected void LoadBreadcrumbTrail()
        {
            // Each ancestor workgroup becomes a crumb linking to WorkgroupManagement for that
            // workgroup.
            if (_workgroupId > 0)
            {
                WorkgroupDTO[] wgDTOList = _bsMgr.Workgroups.GetWorkgroupAncestors(_loginContext, _workgroupId, true);
                WebUtils.BreadcrumbInputItem[] inputItems = wgDTOList.Select(a => new WebUtils.BreadcrumbInputItem
                {
                    Text = a.WorkgroupName,
                    Url = "WorkgroupManagement.aspx?workgroupid=" + a.ObjectId
                }).ToArray();

                string htmlWorkgroup = WebUtils.GenerateBreadcrumbTrail(null, inputItems);
                this.litNavigationBreadcrumbWorkgroup.Text = htmlWorkgroup;
            }

            // display the review type breadcrumb trail if ReviewType based child level
            if (CurrentType == TYPE.CHILD)
            {
                if (_parentReviewTypeId > 0)
                {
                    // Each ancestor review type links to its own child listing.
                    ReviewTypeDTO[] rtDTOList = _bsMgr.ReviewTypes.GetReviewTypeAncestors(_loginContext, _parentReviewTypeId);
                    WebUtils.BreadcrumbInputItem[] inputItems = rtDTOList.Select(a => new WebUtils.BreadcrumbInputItem
                    {
                        Text = a.ReviewTypeName,
                        Url = "ReviewTypeManagement.aspx?mode=list&type=child&parentreviewtypeid=" + a.ObjectId
                    }).ToArray();

                    string htmlRevType = WebUtils.GenerateBreadcrumbTrail(null, inputItems);
                    // The review type trail follows the workgroup trail after a » separator.
                    this.litNavigationBreadcrumbReviewType.Text = " &raquo; " + htmlRevType;
                }
            }
        }
    }

}
