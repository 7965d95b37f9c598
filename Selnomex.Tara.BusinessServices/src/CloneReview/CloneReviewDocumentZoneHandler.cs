/*
 * Copies every zone of one document in the source review onto the matching document of the cloned
 * review, all inside one database transaction. Each zone is listed through the zone manager and
 * saved again under the new review and document ids. When participants are included, the zone's
 * edit roles are then written against the id that the save returned. The transaction is committed
 * only after every zone and role has been written.
 */
using System.Reflection;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Rendering;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.Common;
using log4net;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    /// <summary>
    /// Copies the zones of one source document onto its copy in the new review. The copy keeps the
    /// paragraph range, title, description and default role; zone versions and check-outs are not
    /// copied, so the zones start fresh. Zone roles go along only when participants are cloned.
    /// </summary>
    public class CloneReviewDocumentZoneHandler : ICloneReviewDocumentZoneHandler
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IZoneManager _zoneManager;
        private readonly RdbManager _rdbManager;

        /// <summary>
        /// Only the zone manager and the RDB manager are stored; the other services appear in the
        /// signature but are not kept.
        /// </summary>
        public CloneReviewDocumentZoneHandler(IZoneManager zoneManager,
            IReviewManager reviewManager,
            IRenderManager renderManager,
            IFileFormatManager fileFormatManager,
            RdbManager rdbManager,
            IBusinessServiceRuntime runtime,
            IIoHelper ioHelper,
            IFileUtils fileUtils)
        {
            _zoneManager = zoneManager;
            _rdbManager = rdbManager;
        }

        public void Clone(LoginContext loginContext, int newReviewId, int oldDocumentId, int newDocumentId, CloneReviewParamsDTO cloneReviewParamsDto)
        {
            using (var trans = _rdbManager.GetDisposableRdbTransaction(loginContext, null))
            {
                // Zones are listed from the source review named in the clone parameters and from
                // the old document id; newReviewId appears only on the saved copies.
                var zones = _zoneManager.ListZones(trans, new ListEditDTO { ReviewId = cloneReviewParamsDto.ReviewId, DocumentId = oldDocumentId });

                foreach (var zone in zones)
                {
                    Log.DebugFormat("Clone Review - Zone [ReviewId: {0}][NewReviewId: {1}][EditId: {2}][NewDocumentId: {3}]",
                        cloneReviewParamsDto.ReviewId, newReviewId, zone.ObjectId, newDocumentId);

                    // ObjectId 0 is passed for the copy, and the id that SaveZone returns is what
                    // links the copied roles below to the new zone.
                    var newZoneId = _zoneManager.SaveZone(trans, new EditDTO
                    {
                        ObjectId = 0,
                        ReviewId = newReviewId,
                        DocumentId = newDocumentId,
                        StartParagraphId = zone.StartParagraphId,
                        EndParagraphId = zone.EndParagraphId,
                        DefaultRoleForZone = zone.DefaultRoleForZone,
                        Title = zone.Title,
                        Description = zone.Description,
                        IsEditInWordEnabled = zone.IsEditInWordEnabled,
                        // The one cloning the review owns its zones.
                        SubjectId = loginContext.SubjectId
                    });

                    // Without participants the zone itself is still copied; only its roles are
                    // skipped.
                    if (!cloneReviewParamsDto.IncludeParticipant)
                    {
                        continue;
                    }

                    // Roles are read by the old zone's ObjectId and saved under newZoneId, keeping
                    // the subject, the role and the contributor flag.
                    foreach (var editRole in _zoneManager.ListEditRoles(trans, new ListEditRoleDTO { EditId = zone.ObjectId }))
                    {
                        _zoneManager.SaveEditRole(trans, new EditRoleDTO
                        {
                            EditId = newZoneId,
                            SubjectId = editRole.SubjectId,
                            ReviewZoneRole = editRole.ReviewZoneRole,
                            IsContributor = editRole.IsContributor
                        });
                    }
                }

                // Committing once, after the loop, keeps all copied zones and roles in the same
                // transaction.
                _rdbManager.CommitTransaction(trans);
            }
        }
    }
}
