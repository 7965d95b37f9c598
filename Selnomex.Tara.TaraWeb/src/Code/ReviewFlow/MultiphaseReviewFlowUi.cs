/*
 * Standard review flow UI whose sole change is reporting itself as multiphase.
 */
using System.Web;


namespace Selnomex.Tara.TaraWeb.Code.ReviewFlow
{
    public class MultiphaseReviewFlowUi : StandardReviewFlowUi
    {
        public MultiphaseReviewFlowUi(BSInterface.BSInterface bsManager, AppManager appManager) : base(bsManager, appManager)
        {
        }

        /// <summary>
        /// Fixed at true for every instance, whatever managers were passed in.
        /// </summary>
        public override bool IsMultiphase => true;
    }
}
