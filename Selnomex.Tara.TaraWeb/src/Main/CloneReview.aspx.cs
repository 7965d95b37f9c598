/*
 * Lets the owner of a review copy it under a new title, optionally including its participants and
 * comments. Every request checks ownership first and throws an access-denied TaraUserException for
 * anyone else. The first load suggests a title built from the current title plus a timestamp. The
 * clone button validates the title, asks the business manager for an OriginalCopy clone, then
 * reports the new review and suggests a fresh title.
 */
using System;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.CommonControls;

namespace Selnomex.Tara.TaraWeb.Main
{
public class CloneReview : Selnomex.Tara.TaraWeb.Code.TaraPage
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    private int _reviewId;
    protected System.Web.UI.WebControls.TextBox txtReviewTitle;
    protected System.Web.UI.WebControls.CheckBox chkIncludeParticipant;
    protected System.Web.UI.WebControls.CheckBox chkIncludeComments;
    protected System.Web.UI.WebControls.Button btnCloneReview;
    protected System.Web.UI.WebControls.Label lblMessage;

    protected override void PageLoadEvent(object sender, System.EventArgs e)
    {
        _reviewId = int.Parse(Request["reviewid"]);
        if (!_bsMgr.IsReviewOwner(_loginContext, _reviewId, _loginContext.SubjectId))
        {
            throw new TaraUserException(TaraUserExceptionCode.AccessIsDenied, "", "");
        }

        if(!IsPostBack)
        {
            PopulateControls();
        }

    }

    /// <summary>
    /// With a nonzero id, reports the created review's HTML-encoded title and id before refilling
    /// the title box; the default of 0 only refills the box. The suggested title appends the
    /// current time as a two-digit year, month, day, 12-hour hour, minutes and seconds.
    /// </summary>
    private void PopulateControls(int newReviewId = 0)
    {
        if (newReviewId != 0)
        {
            var newReview = _bsMgr.GetReview(_loginContext, newReviewId);
            string message = string.Format("Review \"{0}\" (id:{1}) created.", Server.HtmlEncode(newReview.Title.Trim()), newReview.ObjectId);
            ShowSuccessMessage(message);
        }

        var reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
        txtReviewTitle.Text = string.Format("{0} {1:yyMMddhhmmss}", reviewDTO.Title.Trim(), DateTime.Now);
    }

    protected void btnCloneReview_OnClick(object sender, EventArgs e)
    {
        HideMessage();
        
        string newReviewTitle = txtReviewTitle.Text;
        var isTitleValid = ValidateTitle(newReviewTitle);
        if (!isTitleValid)
        {
            return;
        }

        var cloneReviewParamsDTO = new Selnomex.Tara.BSInterface.DTOs.CloneReviewParamsDTO()
        {
            ReviewId = _reviewId,
            ReviewTitle = newReviewTitle,
            IncludeParticipant = chkIncludeParticipant.Checked,
            IncludeComment= chkIncludeComments.Checked,
            CloneReviewType = Selnomex.Tara.BSInterface.DTOs.CloneReviewType.OriginalCopy
        };

        var result = _bsMgr.CloneReview(_loginContext, cloneReviewParamsDTO);
        // result.Result is used as the new review's id for the success message.
        PopulateControls(result.Result);
    }

    /// <summary>
    /// Checks the trimmed title, which must be non-blank, no longer than 128 characters, and
    /// unique, with 0 passed as the review id to the uniqueness check. Each failure shows its own
    /// error and returns false.
    /// </summary>
    private bool ValidateTitle(string title)
    {
        title = title.Trim();
        if (string.IsNullOrWhiteSpace(title))
        {
            ShowErrorMessage("You must enter a title for the review");
            return false;
        }

        if (title.Length > 128)
        {
            ShowErrorMessage("Review title length must be within 128 characters");
            return false;
        }
        
        var isUnique = _bsMgr.IsReviewTitleUnique(_loginContext, 0, title);
        if (!isUnique)
        {
            ShowErrorMessage("Title must be unique");
            return false;
        }

        return true;
    }

    private void ShowSuccessMessage(string message)
    {
        this.lblMessage.CssClass = "successlabel";
        this.lblMessage.Text = message;
        this.lblMessage.Visible = true;
    }

    private void ShowErrorMessage(string message)
    {
        this.lblMessage.CssClass = "errorlabel";
        this.lblMessage.Text = message;
        this.lblMessage.Visible = true;
    }

    private void HideMessage()
    {
        this.lblMessage.Text = string.Empty;
        this.lblMessage.Visible = false;
    }
}
}
