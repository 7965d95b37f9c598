/*
 * Saves the user's comment window width from a request carrying commentwindowsize as a
 * comma-separated pair, together with commentlocation. The left location takes the first number
 * and any other location takes the second. Nothing is saved in offline mode or when the chosen
 * entry is empty.
 */
using System;
using System.Web.UI.HtmlControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb
{
    public class SaveSettings : TaraPage
    {
        public const string COMMENT_LOCATION_LEFT = "left";
        public const int COMMENT_WINDOW_SIZE_MIN = 200;

        protected HtmlHead Head1;
        protected HtmlForm form1;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            DisableNewWizardBrand = true;
            string[] arrStrCommentWindowSize = Request["commentwindowsize"].Split(',');
            string strCommentLocation = Request["commentlocation"];

            // A single value with no comma is ignored.
            if (arrStrCommentWindowSize.Length > 1)
            {
                string commentWindowSize = strCommentLocation.Equals(COMMENT_LOCATION_LEFT)
                    ? arrStrCommentWindowSize[0]
                    : arrStrCommentWindowSize[1];

                if (!string.IsNullOrEmpty(commentWindowSize) && !_bsMgr.IsInOfflineMode())
                {
                    SaveCommentWindowSize(int.Parse(commentWindowSize));
                }
            }
        }

        protected void SaveCommentWindowSize(int pixels)
        {
            ConfigDTO config = _bsMgr.GetConfiguration(_loginContext, Configs.ObjectType.SUBJECT, _loginContext.SubjectId, "CommentWindowSize");

            // The stored value is compared with the raw width and written only when it differs,
            // raised to the 200 minimum. For example, a request of 150 is stored as 200.
            if (!config.IntParam1.Equals(pixels))
            {
                // This is done to avoid DB conflicts with the comment window resizer
                // so that the minimum is always enforced
                config.IntParam1 = pixels < COMMENT_WINDOW_SIZE_MIN ? COMMENT_WINDOW_SIZE_MIN : pixels;

                _bsMgr.SetSingleConfiguration(_loginContext, config);
            }
        }
    }
}
