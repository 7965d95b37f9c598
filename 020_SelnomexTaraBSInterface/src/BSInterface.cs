using System;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface.Events;

namespace Selnomex.Tara.BSInterface
{
    /// <summary>
    /// The full business service contract, built by combining the per-area Methods interfaces.
    /// Adding a base interface makes every implementer provide it.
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
                                             CommentsHistory.Methods,//SCR#60829 v7.0 - Efficient CommentsHistory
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

        // Highlight colour used for conflicting changes, with HighlightColor_Normal as the colour
        // for all other highlights.
        string HighlightColor_Conflict
        {
            get;
        }

        string HighlightColor_Normal
        {
            get;
        }
    }
}
