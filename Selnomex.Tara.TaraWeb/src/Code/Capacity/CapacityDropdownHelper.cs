/*
 * Supplies capacity values for a review from BSInterface. GetCapacity renders the full capacity
 * list as HTML using the review's CommentSubCategoryDelimiter setting. GetSavedCapacity picks the
 * text to show for a saved capacity and falls back to the review's first capacity.
 */
using System.Linq;
using System.Reflection;
using System.Web;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.CommentCategory;

namespace Selnomex.Tara.TaraWeb.Code.Capacity
{
    public sealed class CapacityDropdownHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private BSInterface.BSInterface BsManager { get; }

        public CapacityDropdownHelper(BSInterface.BSInterface bsManager)
        {
            this.BsManager = bsManager;
        }

        /// <summary>
        /// Both out values come from the same configuration entry: its StringParam1 is returned as
        /// the delimiter and also configures the parser that turns the capacity array into HTML.
        /// </summary>
        public void GetCapacity(LoginContext loginContext, int reviewId, out string multiLevelCapacities, out string commentSubCategoryDelimiter)
        {
            // Get CommentSubCategoryDelimiter
            var csd = BsManager.GetConfiguration(loginContext, ObjectType.REVIEW, reviewId, "CommentSubCategoryDelimiter");
            string[] multiple_capacity = BsManager.GetCapacity(loginContext, reviewId);     
            var docTag = new CommentCategoryParser(csd.StringParam1);
            multiLevelCapacities = docTag.ParseAsHtml(multiple_capacity);
            commentSubCategoryDelimiter = csd.StringParam1;
        }

        public string GetSavedCapacity(LoginContext loginContext, int reviewId, string savedCapacity, bool htmlencode = true)
        {
            // null means nothing was saved: the review's first capacity is used, or "" when the
            // list is null or empty. A single space also yields "", and any other value is
            // returned, HTML-encoded by default; e.g. "A&B" gives "A&amp;B" unless htmlencode is
            // false.
            switch (savedCapacity)
            {
                case null:
                    var capacities = BsManager.GetCapacity(loginContext, reviewId);
                    var capacity = capacities?.FirstOrDefault();
                    if (capacity != null)
                    {
                        return htmlencode ? HttpUtility.HtmlEncode(capacity) : capacity;
                    }
                    Log.Debug("nothing in GetCapacity");
                    return "";
                case " ":
                    return "";
                default:
                    return htmlencode ? HttpUtility.HtmlEncode(savedCapacity) : savedCapacity;
            }
        }
    }


}
