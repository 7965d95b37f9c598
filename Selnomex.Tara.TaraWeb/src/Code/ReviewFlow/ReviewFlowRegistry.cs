/*
 * Builds one instance of each review flow UI when constructed and hands back the same shared
 * instance on every lookup. The OpenSpace flow needs only the business-service interface, while
 * the multi-phase and standard flows also take the app manager.
 */
using System.Web;
using System.Web.UI;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.TaraWeb.Code.ReviewFlow
{
    public class ReviewFlowRegistry
    {
        private readonly AppManager _appManager;
        private readonly BSInterface.BSInterface _bsManager;

        private readonly IReviewFlowUi _openSpaceReviewFlowUi;
        private readonly IReviewFlowUi _multiphaseReviewFlowUi;
        private readonly IReviewFlowUi _standardReviewFlowUi;

        public ReviewFlowRegistry(AppManager appManager, BSInterface.BSInterface bsManager)
        {
            _appManager = appManager;
            _bsManager = bsManager;

            _openSpaceReviewFlowUi = new OpenSpaceReviewFlowUi(_bsManager);
            _multiphaseReviewFlowUi = new MultiphaseReviewFlowUi(_bsManager, _appManager);
            _standardReviewFlowUi = new StandardReviewFlowUi(_bsManager, _appManager);
        }
        
        public IReviewFlowUi GetReviewFlow(string reviewFlowName)
        {
            // Matching is exact and case-sensitive. Any other name, including null or "openspace",
            // falls back to the standard flow.
            switch (reviewFlowName)
            {
                case "OpenSpace": return _openSpaceReviewFlowUi;
                case "Multi-phase": return _multiphaseReviewFlowUi;
                default: return _standardReviewFlowUi;
            }
        }
    }
}
