/*
 * Drives the annotation import actions of ManageReviewController against a RealProxy that stands
 * in for the business-services interface. The Reviews, Configs and Documents getters return the
 * same proxy, so chained calls all end in one Invoke, and any call it does not list throws
 * NotSupportedException. The test checks the 403 refusal without import permission for both
 * actions, and the MandatoryCategorization status when no category is given.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Web;
using System.Web.Mvc;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.ReviewMVC.Controllers;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ImportAnnotationModels;
using Xunit;
using ImportStatus = Selnomex.Tara.BusinessServices.FileFormats.PDF.Import.Status;

namespace Tara.Tests.TaraWeb.ReviewMVC
{
    public class ManageReviewRulesTests
    {
        /// <summary>The business services as far as the import page calls them; any other call fails.</summary>
        private class ImportServices : RealProxy
        {
            private readonly bool _allowImport;

            public ImportServices(bool allowImport) : base(typeof(Selnomex.Tara.BSInterface.BSInterface))
            {
                _allowImport = allowImport;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Property getters arrive as get_ method names, and returning the proxy sends a
                // call such as Reviews.X() back into this method.
                object ret = call.MethodName == "get_Reviews" || call.MethodName == "get_Configs" || call.MethodName == "get_Documents" ? GetTransparentProxy()
                    : call.MethodName == "AllowToImportAnnotation" ? _allowImport
                    // Every review setting is on: MandatoryCategorization among them.
                    : call.MethodName == "GetConfiguration" ? new ConfigDTO { IntParam1 = 1, StringParam1 = "/" }
                    : call.MethodName == "GetCommentCategory" ? new[] { "Typo" }
                    : call.MethodName == "ListModernPdfDocuments" ? new DocumentDTO[0]
                    : (object)null;
                // A null result marks a call the fake does not handle.
                if (ret == null)
                {
                    throw new NotSupportedException(call.MethodName);
                }
                // A ReturnMessage without out arguments carries the value back through the
                // transparent proxy to the caller.
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        private class ServicesAppManager : AppManager
        {
            public ServicesAppManager(Selnomex.Tara.BSInterface.BSInterface bsInterface) : base(bsInterface, "http://tara.example/site") { }
        }

        private class PostedPdf : HttpPostedFileBase
        {
            /// <summary>
            /// Four zero bytes are enough to make a non-empty upload, because the import is
            /// expected to stop before reading the content.
            /// </summary>
            public override int ContentLength => 4;
            public override Stream InputStream => new MemoryStream(new byte[4]);
        }

        /// <summary>The importer is left unset, so an upload that reached it would fail.</summary>
        private static ManageReviewController Controller(bool allowImport)
        {
            var services = (Selnomex.Tara.BSInterface.BSInterface)new ImportServices(allowImport).GetTransparentProxy();
            return new ManageReviewController { AppManager = new ServicesAppManager(services) };
        }

        [Fact]
        public void ImportIsRefusedWithoutPermissionAndNeedsACategoryWhereMandatory()
        {
            var refused = Controller(false);
            // Without permission both actions answer 403, even when the upload names a category.
            Assert.Equal(403, ((HttpStatusCodeResult)refused.ImportAnnotation(5)).StatusCode);
            Assert.Equal(403, ((HttpStatusCodeResult)refused.UploadAnnotation(5, 9, "Typo", new PostedPdf())).StatusCode);

            // With categorization mandatory, an empty category returns the view with a status
            // instead of throwing.
            var view = (ViewResult)Controller(true).UploadAnnotation(5, 9, "", new PostedPdf());
            Assert.Equal(ImportStatus.MandatoryCategorization, ((ImportAnnotationModel)view.Model).Status);
        }
    }
}
