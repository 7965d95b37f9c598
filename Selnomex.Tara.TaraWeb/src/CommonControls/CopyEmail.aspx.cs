/*
 * Builds a page listing the names and mail addresses of the people in one distribution list,
 * review or workgroup, picked by which query parameter parses as an integer. PageLoadEvent tries
 * distributionListId, then reviewId, then workgroupId; the first that parses decides the source,
 * fills the matching heading literal with its title and collects each member's SubjectDTO into one
 * list. That list is bound to rptEmailList, whose ItemDataBound handler writes each row as a
 * quoted name followed by an address in angle brackets. With no usable parameter or no members,
 * ltrNoEntry is shown instead.
 */
namespace Selnomex.Tara.TaraWeb.CommonControls
{
    using Newtonsoft.Json;
    using Selnomex.Tara.BSInterface;
    using Selnomex.Tara.BSInterface.DTOs;
    using Selnomex.Tara.TaraWeb.Code;
    using System;
    using System.Collections.Generic;
    using System.Web.UI.WebControls;

    public class CopyEmail : TaraPage
    {
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.TagBlock TagBlock1;
        protected global::Selnomex.Tara.TaraWeb.Code.TagBlock.StyleTag StyleTag1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ltrReview;
        protected global::System.Web.UI.WebControls.Literal ltrDistributionList;
        protected global::System.Web.UI.WebControls.Literal ltrWorkgroup;
        protected global::System.Web.UI.WebControls.Literal ltrTaskgroup;
        protected global::System.Web.UI.WebControls.Literal ltrNoEntry;
        protected global::System.Web.UI.WebControls.Repeater rptEmailList;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            int distListId;
            int reviewId;
            int workgroupId;

            // Stays empty when no parameter matches, so the count check below shows ltrNoEntry.
            var subjects = new List<SubjectDTO>();

            // Order matters: if a request carries several ids, only the first one that parses, in
            // this order, is used.
            if (Int32.TryParse(this.Request["distributionListId"], out distListId))
            {
                var distList = ((DistLists.Methods)this._bsMgr).GetDistList(this._loginContext, distListId);
                this.ltrDistributionList.Visible = true;
                // The literal's existing text is the format template, so a {0} in its markup
                // receives the list title.
                this.ltrDistributionList.Text = string.Format(this.ltrDistributionList.Text, distList.Title);

                foreach (var de in ((DistLists.Methods)this._bsMgr).ListDistEntries(this._loginContext, distListId, 0, false))
                {
                    subjects.Add(de.SubjectDTO);
                }
            }
            else if (Int32.TryParse(this.Request["reviewId"], out reviewId))
            {
                var review = ((Reviews.Methods)this._bsMgr).GetReview(this._loginContext, reviewId);
                this.ltrReview.Visible = true;
                this.ltrReview.Text = string.Format(this.ltrReview.Text, review.Title);

                foreach (var p in ((Participants.Methods)this._bsMgr).ListParticipants(this._loginContext, reviewId, true))
                {
                    subjects.Add(p.SubjectDTO);
                }
            }
            else if (Int32.TryParse(this.Request["workgroupId"], out workgroupId))
            {
                var workgroup = ((Workgroups.Methods)this._bsMgr).GetWorkgroup(this._loginContext, workgroupId);

                // Taskgroups and ordinary workgroups get separate heading literals, formatted the
                // same way.
                if (workgroup.IsTaskgroup)
                {
                    this.ltrTaskgroup.Visible = true;
                    this.ltrTaskgroup.Text = string.Format(this.ltrTaskgroup.Text, workgroup.WorkgroupName);
                }
                else
                {
                    this.ltrWorkgroup.Visible = true;
                    this.ltrWorkgroup.Text = string.Format(this.ltrWorkgroup.Text, workgroup.WorkgroupName);
                }

                foreach (var wm in ((Workgroups.Methods)this._bsMgr).ListWorkgroupMembers(this._loginContext, workgroupId, false))
                {
                    subjects.Add(wm.SubjectDTO);
                }
            }
            else
            {
                // No recognised id: hide the review, distribution list and workgroup headings and
                // show the no-entry message.
                this.ltrReview.Visible = false;
                this.ltrDistributionList.Visible = false;
                this.ltrWorkgroup.Visible = false;
                this.ltrNoEntry.Visible = true;
            }

            // The repeater is bound only when there is a member; a source that resolves to zero
            // members also shows ltrNoEntry.
            if (subjects.Count > 0)
            {
                this.rptEmailList.DataSource = subjects;
                this.rptEmailList.DataBind();
            }
            else
            {
                this.ltrNoEntry.Visible = true;
            }
        }

        /// <summary>
        /// Header and footer items carry no data item, so only Item and AlternatingItem rows are
        /// formatted.
        /// </summary>
        protected void rptEmailList_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                // For a name N and address A the row reads "N" <A>: the brackets are written as
                // &lt; and &gt; so the browser shows them as text, and both values are
                // HTML-encoded so their content is not read as markup.
                var subject = (SubjectDTO)e.Item.DataItem;

                ((Literal)e.Item.FindControl("ltrEmailEntry")).Text = string.Format("\"{0}\" &lt;{1}&gt;", global::System.Web.HttpUtility.HtmlEncode(subject.FullName), global::System.Web.HttpUtility.HtmlEncode(subject.MailAddress));
            }
        }
    }
}
