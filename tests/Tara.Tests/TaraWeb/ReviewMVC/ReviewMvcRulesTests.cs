/*
 * Tests review MVC rules without a web host. It covers strategy selection by document format, and
 * three security filters run on ActionExecutingContexts built by hand through reflection over a
 * small controller. No login is set up, so a filter that finds an id to check answers 403, while
 * an empty review id passes with no result set.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using Selnomex.Tara.TaraWeb.ReviewMVC.Controllers;
using Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.Filters;
using Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;
using Xunit;

namespace Tara.Tests.TaraWeb.ReviewMVC
{
    public class ReviewMvcRulesTests
    {
        /// <summary>
        /// Marks the review id on a property, for actions that receive a bound model.
        /// </summary>
        private class SecuredModel
        {
            [ReviewSecurityId]
            public int ReviewId { get; set; }
        }

        /// <summary>
        /// The actions only give the parameter shapes the filters inspect, and their bodies are
        /// never run.
        /// </summary>
        private class SecuredController : BaseController
        {
            public ActionResult Enter([ReviewSecurityId] string reviewId) { return null; }
            public ActionResult Refresh(SecuredModel model) { return null; }
            public ActionResult Add(int workgroupId) { return null; }
        }

        /// <summary>
        /// Builds just what OnActionExecuting reads: the controller, a descriptor found by
        /// reflection, and the bound parameter values.
        /// </summary>
        private static ActionExecutingContext Context(string action, IDictionary<string, object> values)
        {
            var controller = new SecuredController();
            var descriptor = new ReflectedActionDescriptor(typeof(SecuredController).GetMethod(action), action,
                new ReflectedControllerDescriptor(typeof(SecuredController)));
            return new ActionExecutingContext { Controller = controller, ActionDescriptor = descriptor, ActionParameters = values };
        }

        /// <summary>
        /// There is a single document with ObjectId 7, so any other DocumentId points at no
        /// document.
        /// </summary>
        private static ReviewParams Params(string formatName, bool newUi, int? documentId = null)
        {
            var render = new DocumentHtmlRenderingParamsDTO { DocumentId = documentId };
            var docs = new[] { new DocumentDTO { ObjectId = 7, FormatName = formatName } };
            return new ReviewParams(render, new ConfigModel(), docs) { SwitchToNewUI = newUi };
        }

        [Fact]
        public void StrategyFollowsTheDocumentFormat()
        {
            var manager = new ReviewStrategiesManager();
            // A .docx selects the Word strategy, and a PDF with the new UI switched on selects the
            // modern PDF strategy.
            Assert.IsType<WordReviewStrategy>(manager.SelectStrategy(Params(FileFormatDTO.Names.MSWordDocx, false)));
            Assert.IsType<ModernPdfReviewStrategy>(manager.SelectStrategy(Params(FileFormatDTO.Names.PDF, true)));
            // A PDF without the new UI and without a PccGuid, or any other format, is refused.
            Assert.Throws<NotSupportedException>(() => manager.SelectStrategy(Params(FileFormatDTO.Names.PDF, false)));
            Assert.Throws<NotSupportedException>(() => manager.SelectStrategy(Params("PlainText", true)));
            // A DocumentId that is not among the documents fails, as does an empty list.
            Assert.Throws<InvalidOperationException>(() => manager.SelectStrategy(Params(FileFormatDTO.Names.MSWord, true, 99)));
            Assert.Throws<ArgumentException>(() => manager.SelectStrategy(new ReviewParams(null, null, new DocumentDTO[0])));
        }

        [Fact]
        public void ReviewSecurityFilterRefusesWithoutLoginAndLetsAMissingIdThrough()
        {
            var filter = new ReviewSecurityFilterAttribute();

            var marked = Context("Enter", new Dictionary<string, object> { { "reviewId", "12" } });
            // A marked string id with nobody logged in ends in 403.
            filter.OnActionExecuting(marked);
            Assert.Equal((int)HttpStatusCode.Forbidden, ((HttpStatusCodeResult)marked.Result).StatusCode);

            // The id may sit on a bound model's marked property.
            var inModel = Context("Refresh", new Dictionary<string, object> { { "model", new SecuredModel { ReviewId = 12 } } });
            filter.OnActionExecuting(inModel);
            // The request is refused in the same way when the id comes from the model's marked
            // property.
            Assert.IsType<HttpStatusCodeResult>(inModel.Result);

            // An empty id is not checked, so no result is set and the action would go ahead.
            var missing = Context("Enter", new Dictionary<string, object> { { "reviewId", "" } });
            filter.OnActionExecuting(missing);
            Assert.Null(missing.Result);
        }

        [Fact]
        public void AdminFiltersRefuseWithoutLoginOrWorkgroup()
        {
            var workgroupFilter = new WorkgroupAdminSecurityFilterAttribute();
            // When no workgroup id is among the parameters, the workgroup filter refuses.
            var noWorkgroup = Context("Add", new Dictionary<string, object>());
            workgroupFilter.OnActionExecuting(noWorkgroup);
            Assert.Equal((int)HttpStatusCode.Forbidden, ((HttpStatusCodeResult)noWorkgroup.Result).StatusCode);

            var reviewTypeFilter = new ManageReviewTypeSecurityFilterAttribute();
            // The review-type filter finds WORKGROUPID but still refuses, because no one is logged
            // in.
            var noLogin = Context("Add", new Dictionary<string, object> { { "WORKGROUPID", 3 } });
            reviewTypeFilter.OnActionExecuting(noLogin);
            Assert.Equal((int)HttpStatusCode.Forbidden, ((HttpStatusCodeResult)noLogin.Result).StatusCode);
        }
    }
}
