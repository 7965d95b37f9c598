/*
 * Maps a review participant's watch setting between stored integers and display labels from
 * Resources.Code, and builds the HTML for the watch dropdown. Code 2 is any paragraph, 1 is
 * commented paragraph and 0 is no emails. GetSavedWatch turns a stored code into a label, and
 * GetSelectedWatch turns a label back into a code.
 */
using System;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.CommentCategory;

namespace Selnomex.Tara.TaraWeb.Code.Watch
{
    public class WatchDropdownHelper
    {
        private BSInterface.BSInterface BsManager { get; }
        private static readonly ILog Log =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public WatchDropdownHelper(BSInterface.BSInterface bsManager)
        {
            BsManager = bsManager;
        }

        public void GetWatches(LoginContext loginContext, int reviewId,out string multiLevelWatches,out string commentSubCategoryDelimiter)
        {
            // The review's CommentSubCategoryDelimiter config supplies the delimiter both for
            // parsing the three labels and for the out parameter returned to the caller.
            ConfigDTO commentSubCategoryDelimiterConfig = BsManager.GetConfiguration(loginContext,
                ObjectType.REVIEW, reviewId,
                "CommentSubCategoryDelimiter");

            string[] watches = {Resources.Code.AnyParagraph, Resources.Code.CommentedParagraph, Resources.Code.DontSendEmails};
            var ccParser = new CommentCategoryParser(commentSubCategoryDelimiterConfig.StringParam1);

            multiLevelWatches = ccParser.ParseAsHtml(watches);
            commentSubCategoryDelimiter= commentSubCategoryDelimiterConfig.StringParam1;
        }

        internal SettingsDTO  GetWatchSettings(LoginContext loginContext, ParticipantDTO participantDto)
        {
            SettingsDTO settings = BsManager.GetSettings(loginContext, "Participant", participantDto.ObjectId, "Watch", true);

            // An ObjectId of 0 is taken to mean the participant has no saved watch settings, so
            // IntParam1 is filled from the review's DefaultWatch config; the value is not saved
            // back here.
            if (settings.ObjectId == 0)
            {
                settings.IntParam1= BsManager.GetConfiguration(loginContext, ObjectType.REVIEW, participantDto.ReviewId, "DefaultWatch").IntParam1;
            }

            return settings;
        }

        public string GetSavedWatch(LoginContext loginContext, ParticipantDTO participantDto)
        {
            SettingsDTO watchSettings = GetWatchSettings(loginContext, participantDto);

            switch (watchSettings.IntParam1)
            {
                case 2:
                    return Resources.Code.AnyParagraph;
                case 1:
                    return Resources.Code.CommentedParagraph;
                // Any stored value other than 2 or 1 shows as the no-emails label.
                default:
                    return Resources.Code.DontSendEmails;
            }
        }
        public int GetSelectedWatch(string selectedWatch)
        {
            Log.Debug("selectedWatch : " + selectedWatch);
            // Null or blank input becomes a single space, which matches neither label, so it
            // yields 0.
            string actualWatch = string.IsNullOrWhiteSpace(selectedWatch) ? " " : selectedWatch;

            if (IsAnyParagraph(actualWatch)) return 2;
            return IsCommentedParagraph(actualWatch) ? 1 : 0;
        }

        private bool IsAnyParagraph(string selectedWatch)
        {
            return selectedWatch.Equals(Resources.Code.AnyParagraph);
        }

        private bool IsCommentedParagraph(string selectedWatch)
        {
            return selectedWatch.Equals(Resources.Code.CommentedParagraph);
        }
    }
}
