using System.Net;
using System.Reflection;
using System.Web.Mvc;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.Filters
{
    /// <summary>
    /// Lets an action run only for a user who may enter the review named by its [ReviewSecurityId]
    /// value; anyone else gets 403. A request without the id passes, so the action answers it.
    /// </summary>
    public class ReviewSecurityFilterAttribute : ActionFilterAttribute
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var value = SecurityFilterValues.FindMarkedValue(filterContext.ActionDescriptor.GetParameters(),
                filterContext.ActionParameters, typeof(ReviewSecurityIdAttribute));
            if (value == null || (value is string && string.IsNullOrEmpty((string)value)))
            {
                base.OnActionExecuting(filterContext);
                return;
            }

            var controller = filterContext.Controller as BaseController;
            int? reviewId = SecurityFilterValues.ToId(value);
            if (controller == null || controller.LoginContext == null || !reviewId.HasValue
                || !CanEnterReview(controller.BSManager, controller.LoginContext, reviewId.Value))
            {
                Log.Warn("Review access refused for review " + value);
                filterContext.Result = new HttpStatusCodeResult(HttpStatusCode.Forbidden);
                return;
            }

            base.OnActionExecuting(filterContext);
        }

        /// <summary>
        /// A participant enters with their own participant rights, anyone else with the viewer
        /// rights the review grants to participant id 0.
        /// </summary>
        public static bool CanEnterReview(BSInterface.BSInterface bsManager, LoginContext loginContext, int reviewId)
        {
            var participant = bsManager.Participants.GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);
            return bsManager.Authorization.CanEnterReview(loginContext, reviewId, participant?.ObjectId ?? 0);
        }
    }
}
