/*
 * Marks reviews as multiphase, turns off zone, flight mode, sub-review and clone actions, and
 * picks which child phases of a review can go offline. GetOfflineReview walks the child reviews
 * lazily. It yields a phase only if its status is "P" or "O", it holds a Word-family document, and
 * the parent's workgroup has a flight-mode license. That license answer is cached per workgroup id
 * in a dictionary the caller may share.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.BusinessServices.ReviewFlow
{
    public class MultiphaseReviewFlow : StandardReviewFlow
    {
        public MultiphaseReviewFlow() { }
        public MultiphaseReviewFlow(BSManager bsManager, FileFormats.IFileFormatManager fileFormatManager) : base(bsManager, fileFormatManager) { }
        public MultiphaseReviewFlow(BSManager bsManager) : base(bsManager) { }

        public override string ReviewFlowName => "Multi-phase";
        public override bool IsMultiphase => true;
        public override bool AllowDoZone => false;
        public override bool AllowFlightMode => false;
        public override bool AllowSubReview => false;
        public override bool AllowDoCloneReview => false;
        public override bool AllowDoCloneTemplate => false;

        /// <summary>
        /// Runs only when enumerated and yields child phases, never reviewDto itself; passing one
        /// cache across calls avoids repeated workgroup lookups.
        /// </summary>
        public override IEnumerable<ReviewDTO> GetOfflineReview(LoginContext loginContext, ReviewDTO reviewDto, IDictionary<int, bool> workgroupHasFlightModeLicenseCache = null)
        {
            // Without a supplied cache, results live only for this enumeration.
            workgroupHasFlightModeLicenseCache = workgroupHasFlightModeLicenseCache ?? new Dictionary<int, bool>();
            foreach (var phase in BsManager.ListChildReviews(loginContext, reviewDto.ObjectId, false))
            {
                if (phase.Status != "P" && phase.Status != "O") 
                    continue;
                var lstDocumentDto = BsManager.ListDocuments(loginContext, phase.ObjectId, true, false);
                var anyWordDocument = lstDocumentDto.Any(d => d.FormatName == "MSWord" ||
                                                              d.FormatName == "MSWordRtf" ||
                                                              d.FormatName == "MSWordDocx" ||
                                                              d.FormatName == "MSWordDocm" ||
                                                              d.FormatName == "MSWordDot" ||
                                                              d.FormatName == "MSWordDotm" ||
                                                              d.FormatName == "MSWordDotx" ||
                                                              d.FormatName == "MSWordRtf");
                // A phase with only non-Word formats is skipped before any license work.
                if (!anyWordDocument)
                    continue;
                // The key is always the parent's workgroup, so this lookup runs at most once per
                // uncached call, at the first qualifying phase.
                if (!workgroupHasFlightModeLicenseCache.ContainsKey(reviewDto.WorkgroupId))
                {
                    var workgroup = BsManager.GetWorkgroup(loginContext, reviewDto.WorkgroupId);
                    // The own license file counts as licensed without asking BsManager.
                    workgroupHasFlightModeLicenseCache.Add(reviewDto.WorkgroupId, workgroup.LicenseId == loginContext.LicenseFileDTO.ObjectId || BsManager.IsFlightModeFeatureLicensed(loginContext, workgroup.LicenseId));
                }
                // If unlicensed, every later phase is still listed, then skipped here.
                if (!workgroupHasFlightModeLicenseCache[reviewDto.WorkgroupId])
                    continue;
                yield return phase;
            }
        }
    }
}
