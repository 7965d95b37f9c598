using System.Web.UI.WebControls;

namespace Selnomex.Tara.TaraWeb.Review
{
    public partial class FeedbackPanel
    {
        protected Label lblErrorMessage;
        protected HiddenField hdnConfirmDeleteText;
        protected Panel pnlRating;
        protected Label lblSelectYourCategoryFor;
        protected Label lblParagraphTitle;
        protected GridView grdRatingItem;
        protected Panel pnlRatingEdit;
        protected Label lblEditNote;
        protected Button btnOKRatingSelection;
        protected Button btnCloseRatingSelection;
        protected Button btnApplyRatingSelection;
        protected Panel pnlRatingDisplay;
        protected Label lblClearNote;
        protected Button btnCloseRatingSelectionDup;
        protected Button btnClearRatingSelection;
        protected Panel pnlBullet;
        protected Label lblEnterABulletPoint;
        protected HiddenField hdnWatermarkText;
        protected HiddenField hdnBulletFeedbackId;
        protected TextBox txtBulletFeedback;
        protected Button btnOKBulletFeedback;
        protected Button btnCloseBulletFeedback;
        protected Button btnApplyBulletFeedback;
        protected Button btnApplyChangeBulletFeedback;
        protected Button btnCancelBulletFeedback;
        protected Panel pnlNotSupported;
        protected Label lblNotSupported;
        protected Panel pnlRatingReference;
        protected Label lblOtherSelection;
        protected Repeater rptOtherSelection;
        protected Panel pnlBulletReference;
        protected Label lblOtherBulletPoint;
        protected Repeater rptOtherBulletPoint;
    }
}
