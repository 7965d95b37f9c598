using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;

namespace Selnomex.Tara.TaraWeb.Code.Events
{
    /// <summary>
    /// Raised when a user enters a review; a listener may set RedirectUrl to send the browser
    /// elsewhere.
    /// </summary>
    public class EnterReviewEventArgs : TaraEventArgs
    {
        public EnterReviewEventArgs(string eventName) : base(eventName)
        {
        }

        public ReviewController ReviewController { get; set; }
        public string RedirectUrl { get; set; }
    }

    /// <summary>Raised when the review window is closed, with the status it was left in.</summary>
    public class LeaveReviewEventArgs : TaraEventArgs
    {
        public const string EVENT_NAME = "TaraWeb.OnLeaveReview";

        public LeaveReviewEventArgs() : base(EVENT_NAME)
        {
        }

        public ReviewController ReviewController { get; set; }
        public string ExitStatus { get; set; }
    }

    /// <summary>
    /// Raised before the reconcile reports of a review are made; a listener may change the list
    /// of documents reported on.
    /// </summary>
    public class GenerateReconReportEventArgs : TaraEventArgs
    {
        public const string EVENT_NAME = "TaraWeb.OnGenerateReconReport";

        public GenerateReconReportEventArgs() : base(EVENT_NAME)
        {
        }

        public string ReviewTypeName { get; set; }
        public string CustomTag { get; set; }
        public DocumentDTO[] Documents { get; set; }
    }
}
