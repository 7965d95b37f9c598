/*
 * Fetches a review's opinion choices through the business-service interface and turns them into
 * display text. One path reads the review's comment sub-category delimiter setting, has
 * CommentCategoryParser render the opinions as multi-level HTML, and returns the delimiter
 * alongside. The other resolves a saved opinion, falling back to the review's first opinion when
 * none is saved. HTML-encoding is applied by default.
 */
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.CommentCategory;

namespace Selnomex.Tara.TaraWeb.Code.Opinion
{
    public class OpinionDropdownHelper
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private BSInterface.BSInterface BsManager { get; }

        public OpinionDropdownHelper(BSInterface.BSInterface bsManager)
        {
            BsManager = bsManager;
        }

        public void GetOpinion(LoginContext loginContext, int reviewId,
            out string multiLevelOpinions, out string commentSubCategoryDelimiter)
        {
            // The delimiter comes from the review-level "CommentSubCategoryDelimiter" setting. The
            // same StringParam1 value both drives the parser and is handed back to the caller, so
            // both use one delimiter.
            ConfigDTO config = BsManager.GetConfiguration(loginContext, BSInterface.Configs.ObjectType.REVIEW, reviewId, "CommentSubCategoryDelimiter");
            string[] opinions = BsManager.GetOpinion(loginContext, reviewId);

            var parser = new CommentCategoryParser(config.StringParam1);
            multiLevelOpinions = parser.ParseAsHtml(opinions);
            commentSubCategoryDelimiter = config.StringParam1;
        }

        public string GetSavedOpinion(LoginContext loginContext, int reviewId, string savedOpinion, bool htmlencode = true)
        {
            // a single space stands for "no opinion"
            switch (savedOpinion)
            {
                // With no saved value, the review's first available opinion acts as the default.
                // An empty or null opinion list gives an empty string and a debug log entry.
                case null:
                    {
                        var opinions = BsManager.GetOpinion(loginContext, reviewId);
                        var item = opinions?.FirstOrDefault();
                        if (item != null)
                            return htmlencode ? System.Web.HttpUtility.HtmlEncode(item) : item;
                        Log.Debug("nothing in GetOpinion");
                        return "";
                    }
                case " ":
                    return "";
                default:
                    // Any other saved value is returned as is. It is HTML-encoded unless
                    // htmlencode is false, so callers writing into markup can keep the default.
                    return htmlencode ? System.Web.HttpUtility.HtmlEncode(savedOpinion) : savedOpinion;
            }
        }
    }
}
