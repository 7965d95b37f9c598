/*
 * Helper members of the reviews API controller. ValidateSuperContributorZonePermission checks an
 * existing review zone before it is saved. The stored edit must still match the title, description
 * and end paragraph the client last saw, and the caller must be its single contributor. Each check
 * that fails throws a DataIsOutdated user exception; if all pass, the roles are taken from stored
 * data. The HandleTaraUserException overloads turn user exception codes into flags on save result
 * models. HandleException passes other exceptions to the application's logging handler and always
 * returns an ErrorInfo.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Web;
using System.Web.Http;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb;
using static Selnomex.Tara.TaraWeb.Code.Logging;
using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
using Selnomex.Tara.TaraWeb.ReviewMVC.Controllers;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.API
{
    public partial class ReviewsApiController : BaseApiController
    {
        private readonly IIoHelper _ioHelper = new IoHelper();

        private void ValidateSuperContributorZonePermission(LoginContext loginContext, EditDTO zone)
        {
            // An ObjectId of zero or less marks a new zone, which skips every check; only existing
            // edits are compared against the server copy.
            if (zone.ObjectId > 0)
            {
                var existedZone = BSManager.Edits.GetEdit(loginContext, zone.ObjectId);
                if (existedZone == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
                }
                // An empty original description becomes null, so that a client's empty string
                // compares equal when the stored Description is null.
                zone.OriginalDescription = String.IsNullOrEmpty(zone.OriginalDescription) ? null : zone.OriginalDescription;
                // A difference in any of these three values means the zone changed after the
                // client loaded it.
                if (existedZone.Title != zone.OriginalTitle || existedZone.Description != zone.OriginalDescription || existedZone.EndParagraphId != zone.OriginalEndParagraphId)
                {
                    throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
                }

                var listParticipants = BSManager.Edits.ListParticipantEditRole(loginContext, new ListEditRoleDTO { EditId = zone.ObjectId });
                var contributor = listParticipants.Where(x => x.IsContributor).ToList();
                // The caller must be the one and only contributor; zero contributors or several
                // contributors are also reported as outdated data.
                if (contributor.Count != 1 || contributor[0].SubjectId != loginContext.SubjectId)
                {
                    throw new TaraUserException(TaraUserExceptionCode.DataIsOutdated, Resources.ReviewMVC.DataIsOutdatedError, null);
                }
                // Each role sent by the client is replaced by the stored role of the same subject;
                // subjects that are not yet participants keep the role from the request.
                foreach (var editRoleDto in zone.EditRoleDTOs)
                {
                    var role = listParticipants.FirstOrDefault(x => x.SubjectId == editRoleDto.SubjectId);
                    editRoleDto.ReviewZoneRole = role == null ? editRoleDto.ReviewZoneRole : role.ReviewZoneRole;
                }
                // The default role is taken from the stored edit, so the value in the request is
                // discarded.
                zone.DefaultRoleForZone = existedZone.DefaultRoleForZone;
            }
        }

        /// <summary>
        /// The logger is named after the class that declares this field.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private void HandleTaraUserException(AcceptCommentResultModel model, TaraUserException ex)
        {
            // The generic overload sets IsDataOutdated first; a comment conflict is then flagged
            // separately.
            HandleTaraUserException<CommentModel[]>(model, ex);
            if (ex.ExceptionCode == TaraUserExceptionCode.CommentIsInconsistentWithDAL)
            {
                model.HasConflicts = true;
            }
        }
        /// <summary>
        /// Only DataIsOutdated is translated; any other code leaves the model unchanged.
        /// </summary>
        private void HandleTaraUserException<T>(GeneralSaveResultModel<T> model, TaraUserException ex)
        {
            if (ex.ExceptionCode == TaraUserExceptionCode.DataIsOutdated)
            {
                model.IsDataOutdated = true;
            }
        }

        private ErrorInfo HandleException(Exception ex)
        {
            var errInfo = AppManager.Logging.HandleException(ex, HttpContext.Current);
            // The logging handler may return null; the fallback keeps callers from getting null
            // and gives them an empty ErrorId.
            if (errInfo == null)
            {
                errInfo = new ErrorInfo();
                errInfo.ErrorId = "";
            }
            return errInfo;
        }
    }
}
