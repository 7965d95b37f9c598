/*
 * Exposes sysadmin-only HTTP endpoints to list, read, create, update and delete system alert
 * messages, stored as settings entries under a fixed System / alert / AlertMessage key. Each
 * action checks IsSysAdmin first and answers 403 otherwise, then checks its input. Reads go
 * through ListSettings or AlertManager.GetAlertMessage and are mapped to SystemAlertApiModel.
 * Writes build a SettingsDTO with the same fixed key and hand it to AlertManager, which also
 * deletes by a list of ids, and exceptions during writes become 500 responses.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.AdminModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Http;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    public class SystemAlertController : BaseApiController
    {
        /// <summary>
        /// Returns the whole filtered list as a JSON array; non-sysadmins get 403 before any
        /// lookup.
        /// </summary>
        [HttpGet]
        [ActionName("Messages")]
        public IHttpActionResult GetSystemAlertMessages()
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            var systemAlertMessages = GetAllSystemAlertMessages(BSManager, loginContext).ToArray();
            return Json(systemAlertMessages);
        }

        /// <summary>
        /// Shares the Messages action name with the list action and takes id as nullable, so a
        /// request that reaches it without an id gets 400; an unknown id gets 404.
        /// </summary>
        [HttpGet]
        [ActionName("Messages")]
        public IHttpActionResult GetSystemAlertMessage(int? id)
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

            var systemAlertMessage = GetSystemAlertMessage(BSManager, loginContext, AppManager, id.Value);
            if (systemAlertMessage == null)
            {
                return StatusCode(HttpStatusCode.NotFound);
            }

            return Json(systemAlertMessage);
        }

        /// <summary>
        /// Answers 201 with a location made of the request URI plus the ObjectId copied back by
        /// SaveSystemAlertMessage (for id 42 it ends in /42), and returns the same model with that
        /// id filled in. A null body gives 400 and save failures give 500.
        /// </summary>
        [HttpPost]
        [ActionName("Messages")]
        public IHttpActionResult AddSystemAlertMessage(SystemAlertApiModel systemAlert)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            if (systemAlert == null)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }

            try
            {
                SaveSystemAlertMessage(BSManager, loginContext, AppManager, systemAlert);
                return Created(new Uri($"{Request.RequestUri}/{systemAlert.ObjectId}"), systemAlert);
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }
        }

        /// <summary>
        /// Uses the same save path as the create action. It answers 200 with no body, 400 for a
        /// null body and 500 when saving throws.
        /// </summary>
        [HttpPut]
        [ActionName("Messages")]
        public IHttpActionResult UpdateSystemAlertMessage(SystemAlertApiModel systemAlert)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            if (systemAlert == null)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }

            try
            {
                SaveSystemAlertMessage(BSManager, loginContext, AppManager, systemAlert);
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }

            return StatusCode(HttpStatusCode.OK);
        }

        /// <summary>
        /// Takes one or more ids from the query string, such as id=3&amp;id=7, and passes all of
        /// them to AlertManager in one call; a missing or empty list gives 400.
        /// </summary>
        [HttpDelete]
        [ActionName("Messages")]
        public IHttpActionResult DeleteSystemAlertMessage([FromUri] int[] id)
        {
            var loginContext = FindLoginContext(null);
            if (!AppManager.BSInterface.IsSysAdmin(loginContext))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            if (id == null || id.Length == 0)
            {
                return StatusCode(HttpStatusCode.BadRequest);
            }

            try
            {
                AppManager.AlertManager.DeleteAlertMessage(BSManager, loginContext, id);
            }
            catch (Exception e)
            {
                return InternalServerError(e);
            }

            return StatusCode(HttpStatusCode.OK);
        }

        /// <summary>
        /// The filter fixes the reference type, reference id and entry name so only alert messages
        /// are listed. Each returned setting is then copied field by field into the API model.
        /// </summary>
        private static IEnumerable<SystemAlertApiModel> GetAllSystemAlertMessages(BSInterface.BSInterface bsMgr, LoginContext loginContext)
        {
            var filter = new SettingsDTO
            {
                RefObjectType = "System",
                RefObjectId = SystemSettings.OBJECT_REF_ALERT,
                EntryName = "AlertMessage",
            };

            var messages = bsMgr.ListSettings(loginContext, filter, 0, 1000);
            return messages.Select(x => new SystemAlertApiModel
            {
                ObjectId = x.ObjectId,
                RefObjectType = x.RefObjectType,
                RefObjectId = x.RefObjectId,
                EntryName = x.EntryName,
                DateParam1 = x.DateParam1,
                DateParam2 = x.DateParam2,
                TextParam1 = x.TextParam1,
            });
        }

        /// <summary>
        /// Looks up one entry by ObjectId within the same alert key. A null from AlertManager is
        /// passed on as null, which the action turns into 404.
        /// </summary>
        private static SystemAlertApiModel GetSystemAlertMessage(BSInterface.BSInterface bsMgr, LoginContext loginContext, TaraWeb.Code.AppManager appMgr, int id)
        {
            var filter = new SettingsDTO
            {
                ObjectId = id,
                RefObjectType = "System",
                RefObjectId = SystemSettings.OBJECT_REF_ALERT,
                EntryName = "AlertMessage"
            };

            var message = appMgr.AlertManager.GetAlertMessage(bsMgr, loginContext, filter);
            if (message == null)
            {
                return null;
            }

            return new SystemAlertApiModel
            {
                ObjectId = message.ObjectId,
                RefObjectType = message.RefObjectType,
                RefObjectId = message.RefObjectId,
                EntryName = message.EntryName,
                DateParam1 = message.DateParam1,
                DateParam2 = message.DateParam2,
                TextParam1 = message.TextParam1
            };
        }

        /// <summary>
        /// Reference type, reference id and entry name are set here rather than taken from the
        /// request model, so every save lands under the alert key whatever the client sent in those
        /// fields.
        /// </summary>
        private static void SaveSystemAlertMessage(BSInterface.BSInterface bsMgr, LoginContext loginContext, TaraWeb.Code.AppManager appMgr, SystemAlertApiModel systemAlert)
        {
            var systemAlertDto = new SettingsDTO
            {
                ObjectId = systemAlert.ObjectId,
                RefObjectType = "System",
                RefObjectId = SystemSettings.OBJECT_REF_ALERT,
                EntryName = "AlertMessage",
                DateParam1 = systemAlert.DateParam1,
                DateParam2 = systemAlert.DateParam2,
                TextParam1 = systemAlert.TextParam1
            };

            appMgr.AlertManager.SaveAlertMessage(bsMgr, loginContext, systemAlertDto);
            // Copies back the id the DTO holds after the save, so the create action can build its
            // Created location from it.
            systemAlert.ObjectId = systemAlertDto.ObjectId;
        }
    }
}
