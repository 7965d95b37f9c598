/*
 * Provides a system-administrator Web API over trusted clients. It lists, fetches, creates,
 * updates and deletes them, issues encrypted access keys and looks up predefined keys. Each action
 * first takes the session login context through FindLoginContext(null), then returns 403 unless
 * AppManager.BSInterface reports a sysadmin. Data calls go through BSManager. Five actions share
 * the action name "ClientsInfo" and are told apart by HTTP verb and the id parameter. Static
 * helpers map TrustedClientDTO to and from TrustedClientApiModel. The list mapping leaves out the
 * access key, while the single-client mapping puts it into Hashcode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Http;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    public class TrustedClientsController : BaseApiController
    {

        [HttpGet]
        [ActionName("ClientsInfo")]
        public IHttpActionResult GetTrustedClientsInfo()
        {
            // A null id makes FindLoginContext return the injected session context directly.
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            // ToArray runs the lazy Select here, so the list is built before the JSON result is
            // created.
            var clientInfoList = BuildTrustedClientsInformation(BSManager, loginContext).ToArray();
            return Json(clientInfoList);
        }

        [HttpGet]
        [ActionName("ClientsInfo")]
        public IHttpActionResult GetTrustedClientInfo(int? id)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            // A nullable id lets a request without an id reach this check and get 400.
            if (!id.HasValue)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }
            var clientInfo = BuildTrustedClientInformation(BSManager, loginContext, id.Value);
            // The helper returns null when GetTrustedClient finds nothing, and that becomes 404.
            if (clientInfo == null)
            {
                return StatusCode(HttpStatusCode.NotFound);
            }
            return Json(clientInfo);
        }

        [HttpPost]
        [ActionName("ClientsInfo")]
        public IHttpActionResult AddTrustedClientInfo(TrustedClientApiModel clientInfo)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            if (clientInfo == null)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }
            try
            {
                // The save writes the new ObjectId back into clientInfo, so the Location header
                // and the returned body both carry it. With request URI ".../ClientsInfo" and id
                // 42, the location is ".../ClientsInfo/42".
                SaveTrustedClientInformation(BSManager, loginContext, clientInfo);
                return Created(new Uri(string.Format("{0}/{1}", Request.RequestUri, clientInfo.ObjectId)), clientInfo);
            }
            catch (TaraUserException tue)
            {
                // A TaraUserException becomes 400 with its user-facing message. Any other
                // exception becomes 500.
                return BadRequest(tue.UserMessage);
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }

        [HttpPut]
        [ActionName("ClientsInfo")]
        public IHttpActionResult UpdateTrustedClientInfo(TrustedClientApiModel clientInfo)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            if (clientInfo == null)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }
            try
            {
                // PUT uses the same save path as POST but returns 200 with no body.
                SaveTrustedClientInformation(BSManager, loginContext, clientInfo);
                return StatusCode(HttpStatusCode.OK);
            }
            catch (TaraUserException tue)
            {
                return BadRequest(tue.UserMessage);
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }


        [HttpDelete]
        [ActionName("ClientsInfo")]
        public IHttpActionResult DeleteTrustedClientInfo(int? id)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            if (!id.HasValue)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }
            try
            {
                // Any failure in the delete is reported as 500. A missing client is not told apart
                // from other failures.
                BSManager.DeleteTrustedClient(loginContext, id.Value);
            }
            catch (Exception ex)
            {
                return InternalServerError(ex);
            }
            return StatusCode(HttpStatusCode.OK);
        }

        [HttpGet]
        [ActionName("AccessKey")]
        public IHttpActionResult GetAccessKey(string id)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            // With no id given, a new GUID string becomes the key id. The response is JSON holding
            // that id and its encrypted form under "id" and "key".
            var accessKeyId = string.IsNullOrEmpty(id)
                ? Guid.NewGuid().ToString()
                : id;
            var accessKey = BSManager.EncryptPassword(loginContext, accessKeyId);
            return Json(new Dictionary<string, string> { { "id", accessKeyId }, { "key", accessKey } });

        }

        [HttpGet]
        [ActionName("PredefinedKey")]
        public IHttpActionResult GetPredefinedKey(string id)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }
            if (string.IsNullOrEmpty(id))
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }
            var predefinedInfo = BSManager.GetPredefinedAccessKey(loginContext, id);
            // An empty title in the returned predefined key info is treated as not found.
            if (string.IsNullOrEmpty(predefinedInfo.Title))
            {
                return StatusCode(HttpStatusCode.NotFound);
            }
            else
            {
                // The predefined access key is sent back as Hashcode. ObjectId, IPAddress and
                // NetMask are left unset.
                var trustedClient = new TrustedClientApiModel() {Title = predefinedInfo.Title, Hashcode = predefinedInfo.AccessKey, ServiceRef = predefinedInfo.ServiceRef};
                return Json(trustedClient);
            }
        }

        private static IEnumerable<TrustedClientApiModel> BuildTrustedClientsInformation(BSInterface.BSInterface bsMgr, LoginContext loginContext)
        {
            var allTrustedClients = bsMgr.ListTrustedClients(loginContext);
            // The list is projected lazily and leaves out AccessKey, so list responses carry no
            // Hashcode.
            return allTrustedClients
                .Select(x => new TrustedClientApiModel()
                {
                    ObjectId = x.ObjectId,
                    Title = x.Title,
                    ServiceRef = x.ServiceRef,
                    IPAddress = x.IPAddress,
                    NetMask = x.Netmask
                }
                );
        }

        private static TrustedClientApiModel BuildTrustedClientInformation(BSInterface.BSInterface bsMgr, LoginContext loginContext, int id)
        {
            var trustedClient = bsMgr.GetTrustedClient(loginContext, id);
            if (trustedClient == null)
            {
                return null;
            }
            // Unlike the list projection, the single-client view includes the access key as
            // Hashcode.
            return new TrustedClientApiModel()
                {
                    ObjectId = trustedClient.ObjectId,
                    Title = trustedClient.Title,
                    ServiceRef = trustedClient.ServiceRef,
                    IPAddress = trustedClient.IPAddress,
                    NetMask = trustedClient.Netmask,
                    Hashcode = trustedClient.AccessKey
                };
        }

        private static void SaveTrustedClientInformation(BSInterface.BSInterface bsMgr, LoginContext loginContext, TrustedClientApiModel clientInfo)
        {
            // The incoming Hashcode becomes the DTO's AccessKey, mirroring the read mapping.
            var trustedClient = new TrustedClientDTO()
            {
                ObjectId = clientInfo.ObjectId,
                Title = clientInfo.Title,
                ServiceRef = clientInfo.ServiceRef,
                IPAddress = clientInfo.IPAddress,
                Netmask = clientInfo.NetMask,
                AccessKey = clientInfo.Hashcode
            };
            // The id returned by SaveTrustedClient is copied into the caller's model, which
            // AddTrustedClientInfo relies on to build its Created location.
            clientInfo.ObjectId = bsMgr.SaveTrustedClient(loginContext, trustedClient);
        }
    }
}
