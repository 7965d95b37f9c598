/*
 * Picks the review-flow object for a flow name and passes review status-change and deletion events
 * to the matching flow. GetReviewFlow builds a new flow on each call and hands it the BSManager's
 * file-format, queue and OpenSpace managers. Both event handlers and GetReviewFlowsByFeature go
 * through GetReviewFlow, so a subclass that overrides it changes all three. The event handlers
 * keep processing after a failure and rethrow all collected failures together at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ReviewFlows;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.Rdb;

namespace Selnomex.Tara.BusinessServices.ReviewFlow
{
    public class ReviewFlowManager : Methods
    {
        /// <summary>Gets feature "HasMultiphaseFeature".</summary>
        /// <value>The has multiphase feature.</value>
        public static readonly Func<IReviewFlow, bool> HasMultiphaseFeature = delegate (IReviewFlow rf) { return rf.IsMultiphase; };

        /// <summary>
        /// Predicate for GetReviewFlowsByFeature that selects flows whose AllowFlightMode is true.
        /// </summary>
        public static readonly Func<IReviewFlow, bool> HasAllowFlightModeFeature = delegate (IReviewFlow rf) { return rf.AllowFlightMode; };

        /// <summary>Gets feature "AllowSubReviewFeature".</summary>
        /// <value>The AllowSubReviewFeature.</value>
        public static readonly Func<IReviewFlow, bool> AllowSubReviewFeature = delegate (IReviewFlow rf) { return rf.AllowSubReview; };

        private readonly BSManager _bsManager;

        private static readonly ILog Log = LogManager.GetLogger(typeof(ReviewFlowManager));


        /// <summary>
        /// With this constructor _bsManager stays null, so flows built by GetReviewFlow receive
        /// null for the manager and for each sub-manager.
        /// </summary>
        public ReviewFlowManager()
        {
        }

        public ReviewFlowManager(BSManager bsManager)
        {
            _bsManager = bsManager;
        }

        public virtual IReviewFlow GetReviewFlow(string reviewFlowName)
        {
            // Matching is exact, and any other name, including null, yields a StandardReviewFlow.
            switch (reviewFlowName)
            {
                case "OpenSpace":
                    return new OpenSpaceReviewFlow(_bsManager, _bsManager?.FileFormatManager, _bsManager?.QueueManager, _bsManager?.OpenSpaceManager);
                case "Multi-phase":
                    return new MultiphaseReviewFlow(_bsManager, _bsManager?.FileFormatManager);
                default:
                    return new StandardReviewFlow(_bsManager, _bsManager?.FileFormatManager);
            }
        }

        public void OnReviewStatusChanged(LoginContext loginContext, IEnumerable<ReviewEventArgs> reviewUpdatedEventArgs)
        {
            var invokedExceptions = new List<Exception>();

            foreach (var eventArgs in reviewUpdatedEventArgs)
            {
                // An event's own login context takes precedence over the caller's.
                var localLoginContext = eventArgs.LoginContext ?? loginContext;

                Log.DebugFormat("OnReviewStatusChanged [ReviewId={0}, OldStatus={1}, NewStatus={2}, LoginContext={3}]", eventArgs.ReviewId, eventArgs.OldStatus, eventArgs.NewStatus, localLoginContext?.SubjectId);

                try
                {
                    // This skip happens inside the try, so the event is logged but not counted as
                    // a failure.
                    if (localLoginContext == null)
                    {
                        // cannot proceed since we don't have any login context
                        continue;
                    }

                    // The review is reloaded so that the flow is chosen from its ReviewFlow value;
                    // the flow then gets its DTO together with the status before the change.
                    var review = _bsManager.ReviewManager.GetReview((RdbTransaction)null, eventArgs.ReviewId);

                    // A review that can no longer be found is skipped without error.
                    if (review == null)
                    {
                        continue;
                    }

                    GetReviewFlow(review.ReviewFlow).HandleReviewStatusChanged(localLoginContext, (ReviewDTO)review.GetDto(), eventArgs.OldStatus);
                }
                catch (Exception ex)
                {
                    invokedExceptions.Add(ex);
                }
            }

            if (invokedExceptions.Count > 0)
            {
                // The exception is thrown only after the whole sequence has been processed, so one
                // failing event does not stop the later ones.
                throw new AggregateException(invokedExceptions);
            }
        }

        public void OnReviewDeleted(IEnumerable<ReviewDeletedEventArgs> reviewDeletedEventArgs)
        {
            var invokedExceptions = new List<Exception>();

            foreach (var eventArgs in reviewDeletedEventArgs)
            {
                try
                {
                    // Deletion events carry the flow name themselves, so no review lookup is
                    // needed; the event's own login context is passed through with no fallback.
                    GetReviewFlow(eventArgs.ReviewFlow).OnReviewDeleted(eventArgs.LoginContext, eventArgs.ReviewTypeId, eventArgs.ReviewId);
                }
                catch (Exception ex)
                {
                    invokedExceptions.Add(ex);
                }
            }

            if (invokedExceptions.Count > 0)
            {
                throw new AggregateException(invokedExceptions);
            }
        }

        public virtual IEnumerable<IReviewFlow> GetReviewFlowsByFeature(Func<IReviewFlow, bool> predicate)
        {
            // Every name in Constants.AllReviewFlows is instantiated through GetReviewFlow and
            // then filtered. This is lazy, so the flows are built only when the result is
            // enumerated, and built again on each enumeration.
            return Constants.AllReviewFlows.Select(GetReviewFlow).Where(predicate);
        }
    }
}
