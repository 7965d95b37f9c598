/*
 * Defines the single business-service contract. One interface inherits every service area's
 * Methods interface and the event interface, so any object implementing it answers calls from all
 * of those areas. A caller can also reach one area through a typed property such as Reviews. A
 * static extension class adds method-call forms that hand each call on to those properties, plus
 * one form that returns the service itself as the review-metrics area. Nothing here holds state:
 * every result comes from the implementation behind these members, whichever path the caller takes
 * to reach them.
 */
using System;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;

namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// Any implementing class must supply every member of all the inherited areas. A member with
    /// the same signature in two areas needs only one implementation unless it is implemented
    /// explicitly. Areas that have no property below, such as Folders, Paragraphs or Archive, are
    /// reached only through this inheritance.
    /// </summary>
    public interface  BSInterface : Authentication.Methods, 
                                             ServerInfo.Methods, 
                                             StatusCodes.Methods,
                                             Subjects.Methods, 
                                             Workgroups.Methods, 
                                             Authorization.Methods, 
                                             Reviews.Methods, 
                                             Documents.Methods, 
                                             Participants.Methods, 
                                             Delegate.Methods,
                                             DistLists.Methods,
                                             Feedback.Methods,
                                             Comments.Methods,
                                             Folders.Methods,
                                             TrustedClients.Methods,
                                             EmailQueues.Methods,
                                             SystemSettings.Methods,
                                             UserTypes.Methods,
                                             Subscription.Methods,
                                             SystemConnector.Methods,
                                             Reports.Methods,
                                             CommentsHistory.Methods,//v7.0 - Efficient CommentsHistory
                                             CommentsLike.Methods,
                                             Edits.Methods,
                                             EditVersions.Methods,
                                             Bookmarks.Methods,
                                             Cultures.Methods,
                                             BSResources.Methods,
                                             Events.Events,
                                             Archive.Methods,
                                             Configs.Methods,
                                             ReviewTypes.Methods,
                                             ControlSets.Methods,
                                             LicenseFiles.Methods,
                                             ReviewFlows.Methods,
                                             OpenSpaces.Methods,
                                             LogFileManagement.Methods,
											 ReviewMetrics.Methods,
              Paragraphs.Methods
    {
        /// <summary>
        /// A BusinessService method for testing the realtime service behavior.
        /// Currently used for load testing.
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="testId">A unique ID identifying the specific test.</param>
        /// <param name="param">Any parameters the test requires.</param>
        /// <returns>Test results.  The data type is specific to each test.</returns>
        object SelfTest(LoginContext loginContext, System.Guid testId, object param);

        // Read-only, with no setter on the interface. The interface fixes no format for the
        // returned string.
        string HighlightColor_Conflict
        {
            get;
        }

        // The normal-case counterpart of HighlightColor_Conflict, and also read-only.
        string HighlightColor_Normal
        {
            get;
        }

        // Each service area seen on its own, as callers write bsMgr.Reviews.GetReview(...).
        // The business service is every area at once, so each of these is the service itself.
        Authentication.Methods Authentication { get; }
        // Each property is typed as its area interface, so code handed only the returned value
        // sees that area's members and no others unless it casts.
        Authorization.Methods Authorization { get; }
        Bookmarks.Methods Bookmarks { get; }
        Comments.Methods Comments { get; }
        CommentsLike.Methods CommentsLike { get; }
        Configs.Methods Configs { get; }
        Cultures.Methods Cultures { get; }
        Delegate.Methods Delegate { get; }
        Documents.Methods Documents { get; }
        EditVersions.Methods EditVersions { get; }
        Edits.Methods Edits { get; }
        Feedback.Methods Feedback { get; }
        LicenseFiles.Methods LicenseFiles { get; }
        Participants.Methods Participants { get; }
        Reports.Methods Reports { get; }
        ReviewFlows.Methods ReviewFlows { get; }
        ReviewTypes.Methods ReviewTypes { get; }
        Reviews.Methods Reviews { get; }
        ServerInfo.Methods ServerInfo { get; }
        Subjects.Methods Subjects { get; }
        SystemConnector.Methods SystemConnector { get; }
        SystemSettings.Methods SystemSettings { get; }
        TrustedClients.Methods TrustedClients { get; }
        UserTypes.Methods UserTypes { get; }
        Workgroups.Methods Workgroups { get; }
    }

    /// <summary>
    /// The call forms of the service areas, as callers write bsMgr.Reviews().GetReview(...) or
    /// bsMgr.ReviewMethods().GetReview(...). A property and a method can't share a name on the
    /// interface, so these hand on to its area properties.
    /// </summary>
    public static class BSInterfaceAreas
    {
        /// <summary>
        /// Each form reads the matching property once per call and keeps nothing, so the caller
        /// gets whatever the implementation's property returns at that moment.
        /// </summary>
        public static Authorization.Methods Authorization(this BSInterface bs) => bs.Authorization;
        public static Bookmarks.Methods Bookmarks(this BSInterface bs) => bs.Bookmarks;
        public static Comments.Methods Comments(this BSInterface bs) => bs.Comments;
        public static Configs.Methods Configs(this BSInterface bs) => bs.Configs;
        public static Documents.Methods Documents(this BSInterface bs) => bs.Documents;
        public static Edits.Methods Edits(this BSInterface bs) => bs.Edits;
        public static Feedback.Methods Feedback(this BSInterface bs) => bs.Feedback;
        public static LicenseFiles.Methods LicenseFiles(this BSInterface bs) => bs.LicenseFiles;
        public static Participants.Methods Participants(this BSInterface bs) => bs.Participants;
        public static ReviewFlows.Methods ReviewFlows(this BSInterface bs) => bs.ReviewFlows;
        public static Reviews.Methods Reviews(this BSInterface bs) => bs.Reviews;
        public static ServerInfo.Methods ServerInfo(this BSInterface bs) => bs.ServerInfo;
        public static Subjects.Methods Subjects(this BSInterface bs) => bs.Subjects;
        public static SystemSettings.Methods SystemSettings(this BSInterface bs) => bs.SystemSettings;
        /// <summary>
        /// The Methods-suffixed forms read the same properties as the plain-named forms above. For
        /// example, AuthorizationMethods(bs) and Authorization(bs) both return bs.Authorization.
        /// </summary>
        public static Authorization.Methods AuthorizationMethods(this BSInterface bs) => bs.Authorization;
        public static Configs.Methods ConfigMethods(this BSInterface bs) => bs.Configs;
        public static Documents.Methods DocumentMethods(this BSInterface bs) => bs.Documents;
        public static Edits.Methods EditMethods(this BSInterface bs) => bs.Edits;
        public static LicenseFiles.Methods LicenseFilesMethods(this BSInterface bs) => bs.LicenseFiles;
        public static Participants.Methods ParticipantMethods(this BSInterface bs) => bs.Participants;
        public static ReviewFlows.Methods ReviewFlowMethods(this BSInterface bs) => bs.ReviewFlows;
        public static Reviews.Methods ReviewMethods(this BSInterface bs) => bs.Reviews;
        public static ServerInfo.Methods ServerInfoMethods(this BSInterface bs) => bs.ServerInfo;
        public static SystemSettings.Methods SystemSettingsMethods(this BSInterface bs) => bs.SystemSettings;
        /// <summary>
        /// The interface has no ReviewMetrics property, so this returns the service itself, which
        /// converts implicitly because BSInterface inherits ReviewMetrics.Methods. A null bs comes
        /// back as null here, while the other forms throw when they read a property on it.
        /// </summary>
        public static ReviewMetrics.Methods ReviewMetricsMethods(this BSInterface bs) => bs;
    }
}
