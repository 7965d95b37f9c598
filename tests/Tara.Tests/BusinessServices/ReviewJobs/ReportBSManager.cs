using System;
using System.Linq;
using System.Xml;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.Managers.Participants;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.Rendering;
using Tara.Tests.BusinessServices.EmailQueue;

namespace Tara.Tests.BusinessServices.ReviewJobs
{
    /// <summary>
    /// An EmailQueueBSManager with the reconcile report generator built by its own constructor on this
    /// manager and a render manager of its own. The facade calls the generator makes go straight to
    /// their managers, as the tests' other managers do (no login context is validated here, so the
    /// licence check is neither run nor passed).
    /// </summary>
    internal class ReportBSManager : EmailQueueBSManager
    {
        private readonly ReviewTypeManager _reviewTypeManager;
        private readonly EditManager _editManager;
        private readonly AuthorizationManager _authorizationManager;
        private readonly CommentManager _commentManager;
        private readonly XmlDocument _colorMap = new XmlDocument();

        public ReportBSManager() : base(0)
        {
            _authorizationManager = new AuthorizationManager(this);
            // After the review manager, as BSManager makes them: the comment manager keeps the review manager it is given.
            _commentManager = new CommentManager(this);
            _reviewTypeManager = new ReviewTypeManager(this);
            _editManager = new EditManager(this);
            // As BSManager joins them: the participant manager on its data access, given to the review manager.
            ParticipantManager = new ParticipantManager(new ParticipantDataAccess(BusinessObjectManager, DataStore, RdbManager))
            {
                RdbManager = RdbManager,
                ReviewManager = ReviewManager
            };
            ReviewManager.ParticipantMgr = ParticipantManager;
            _colorMap.Load(ConfigDir + "/Resources/colorCode.xml");
            ReconReportGenerator = new ReconReportGenerator(this, new RenderManager(this));
        }

        public ReconReportGenerator ReconReportGenerator { get; }

        /// <summary>The participant colours, from the file BSManager.GetColorMap reads under its application folder.</summary>
        public override XmlDocument ColorMap => _colorMap;
        public override CommentManager CommentManager => _commentManager;
        public override AuthorizationManager AuthorizationManager => _authorizationManager;
        public override string GetReviewTypeName(LoginContext loginContext, int objectId) => _reviewTypeManager.GetReviewTypeName(objectId);
        public override bool IsMSWordBaseFileFormat(string fileFormatName) => FileFormatManager.IsMSWordBaseFileFormat(fileFormatName);
        public override bool IsMSExcelBaseFileFormat(string fileFormatName) => FileFormatManager.IsMSExcelBaseFileFormat(fileFormatName);
        /// <summary>The review's setting read without the caller's rights, as ArchiveManager reads AllowArchiving.</summary>
        public override bool IsPermittedByConfiguration(LoginContext loginContext, Configs.ObjectType refObjectType, int refObjectId, string entryName) =>
            ConfigManager.IsPermittedByConfiguration(null, null, refObjectType, refObjectId, entryName);
        public override XmlDocument FillParticipantsColor(int reviewId) => ReviewManager.FillParticipantColor(reviewId);
        /// <summary>The review's stored edit history (the login-context overload reads the review through the validating facade).</summary>
        public override EditHistoryDTO[] ListEditHistory(LoginContext loginContext, int reviewId, int documentId) =>
            _editManager.ListEditHistory((RdbTransaction)null, reviewId, documentId).ToArray();
        public override string FormatDateForDisplay(LoginContext loginContext, DateTime date, bool showTime) => FormatDateForDisplay(date, showTime);
    }
}
