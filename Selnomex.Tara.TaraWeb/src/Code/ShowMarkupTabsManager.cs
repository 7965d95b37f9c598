/*
 * Builds the action tabs shown for one paragraph and decides which tab is selected. PopulateTabs
 * reads the offline and edit-in-progress state once and asks the virtual Is...Allowed predicates
 * which tabs apply. It then calls AddTab for each allowed tab in a fixed order: comment, bookmark,
 * edit, review zone, notify. AddTab fills two parallel lists, one of tab items and one of their
 * TabMode values, and selects the tab whose mode equals the requested default. GetPageUrl
 * separately maps a TabMode to a page name, and subclasses can override the predicates or AddTab
 * to change the tab set.
 */
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.CommonControls;

namespace Selnomex.Tara.TaraWeb.Code
{
    public class ShowMarkupTabsManager
    {
        /// <summary>
        /// The integer value of each member is written into the txt_Tabbed form field by the tab's
        /// click script: Comment is 0, Bookmark 1, Edit 2 and Notify 3 by default enum numbering.
        /// The edit tab and the review-zone tab both write Edit.
        /// </summary>
        protected enum TabValue
        {
            Comment,
            Bookmark,
            Edit,
            Notify
        }

        /// <summary>
        /// These are the tab ids given to TabStripCtrl.TabItem; the review-zone tab reuses
        /// TabEditOption, so it carries the same id as the edit tab.
        /// </summary>
        public const string TabCommentOption = "COMMENTS";
        public const string TabBookmarkOption = "BOOKMARKS";
        public const string TabEditOption = "EDITS";
        public const string TabNotifyParagraphOption = "NOTIFYPARAGRAPH";

        /// <summary>
        /// Page names returned by GetPageUrl.
        /// </summary>
        public const string ShowBookmark = "ShowBookmark";
        public const string ShowEdit = "ShowEdit";
        public const string ShowNotifyParagraph = "ShowNotifyParagraph";
        public const string ShowReviewZone = "ShowReviewZone";
        public const string ShowMarkup = "ShowMarkup";
        public void PopulateTabs(TabStripCtrl tabActions, IReviewController reviewController, BSInterface.BSInterface bsManager, string paragraphId, ReviewController.TabMode? defaultTabMode = null)
        {
            bool isOfflineMode = bsManager.IsInOfflineMode();
            bool isEditingInProgress = reviewController.IsEditInProgress(paragraphId);

            bool commentTabAllowed = IsCommentAllowed(reviewController, isEditingInProgress, isOfflineMode);
            bool bookmarkTabAllowed = IsBookmarkAllowed(reviewController, isEditingInProgress, isOfflineMode, paragraphId);
            // Edit and review-zone tabs exclude each other: edit requires defaultTabMode not to be
            // REVIEWZONES and review zone requires it to be REVIEWZONES, so at most one of the two
            // is added.
            bool editTabAllowed = IsEditAllowed(reviewController, defaultTabMode, isOfflineMode, paragraphId);
            bool reviewZoneTabAllowed = IsReviewZoneAllowed(reviewController, defaultTabMode, isOfflineMode, paragraphId);
            bool notifyTabAllowed = IsNotifyParagraphAllowed(reviewController, isEditingInProgress);

            var tabItems = new List<TabStripCtrl.TabItem>();
            var tabModes = new List<ReviewController.TabMode>();

            if (commentTabAllowed)
            {
                AddTab(tabActions, reviewController, tabItems, tabModes, TabValue.Comment, TabCommentOption, Resources.ShowMarkup.addComments, ReviewController.TabMode.COMMENTS, defaultTabMode);
            }

            if (bookmarkTabAllowed)
            {
                AddTab(tabActions, reviewController, tabItems, tabModes, TabValue.Bookmark, TabBookmarkOption, Resources.ShowMarkup.bookmarks, ReviewController.TabMode.BOOKMARKS, defaultTabMode);
            }

            if (editTabAllowed)
            {
                AddTab(tabActions, reviewController, tabItems, tabModes, TabValue.Edit, TabEditOption, Resources.ShowEdit.editParagraph, ReviewController.TabMode.EDITS, defaultTabMode);
            }

            if (reviewZoneTabAllowed)
            {
                AddTab(tabActions, reviewController, tabItems, tabModes, TabValue.Edit, TabEditOption, Resources.ShowEdit.editParagraph, ReviewController.TabMode.REVIEWZONES, defaultTabMode);
            }
            if (notifyTabAllowed)
            {
                AddTab(tabActions, reviewController, tabItems, tabModes, TabValue.Notify, TabNotifyParagraphOption, Resources.ShowMarkup.notifyParticipants, ReviewController.TabMode.NOTIFY, defaultTabMode);
            }

            // When no predicate allows a tab, for example when offline with notification off, the
            // comment tab is added anyway, so the strip is never empty and the FirstOrDefault
            // calls below always find an item.
            if (tabItems.Count == 0)
            {
                AddTab(tabActions, reviewController, tabItems, tabModes, TabValue.Comment, TabCommentOption, Resources.ShowMarkup.addComments, ReviewController.TabMode.COMMENTS, defaultTabMode);
            }

            // AddTab has already set SelectedItem to the tab matching defaultTabMode; that item is
            // read before Initialize and assigned again after it.
            TabStripCtrl.TabItem selectItem = tabActions.SelectedItem;
            tabActions.Initialize(tabItems.ToArray());

            // If the requested mode produced no tab, the first tab is selected and its mode
            // becomes current; e.g. defaultTabMode EDITS with editing disabled and comments
            // allowed ends on COMMENTS.
            if (defaultTabMode != null && tabModes.Contains((ReviewController.TabMode)defaultTabMode))
            {
                tabActions.SelectedItem = selectItem;
            }
            else
            {
                tabActions.SelectedItem = tabItems.FirstOrDefault();
                reviewController.CurrentTabMode = tabModes.FirstOrDefault();
            }
        }

        /// <summary>
        /// COMMENTS and any mode not listed fall through to ShowMarkup.
        /// </summary>
        public string GetPageUrl(ReviewController.TabMode tabMode)
        {
            switch (tabMode)
            {
                case ReviewController.TabMode.BOOKMARKS:
                    return ShowBookmark;
                case ReviewController.TabMode.EDITS:
                    return ShowEdit;
                case ReviewController.TabMode.NOTIFY:
                    return ShowNotifyParagraph;
                case ReviewController.TabMode.REVIEWZONES:
                    return ShowReviewZone;
                default:
                    return ShowMarkup;
            }
        }

        protected virtual void AddTab(TabStripCtrl tabActions, IReviewController reviewController, ICollection<TabStripCtrl.TabItem> tabItems, ICollection<ReviewController.TabMode> tabModes, TabValue tabValue, string tabId, string tabHeader, ReviewController.TabMode tabMode, ReviewController.TabMode? defaultTabMode)
        {
            // Without a default mode the script also calls SwitchTab(); e.g. the bookmark tab gets
            // "javascript:document.forms['Form1'].elements['txt_Tabbed'].value='1';SwitchTab();",
            // while with a default mode it only sets the field.
            string additionalScript = defaultTabMode == null ? "SwitchTab();" : string.Empty;
            string clickHandler = $"javascript:document.forms['Form1'].elements['txt_Tabbed'].value='{(int)tabValue}';{additionalScript}";
            var tabItem = new TabStripCtrl.TabItem(tabId, tabHeader, null, true, true, clickHandler);
            tabItems.Add(tabItem);
            tabModes.Add(tabMode);

            // A null defaultTabMode never equals a tab mode, so in that case AddTab selects
            // nothing and PopulateTabs falls back to the first tab.
            if (tabMode == defaultTabMode)
            {
                tabActions.SelectedItem = tabItem;
                reviewController.CurrentTabMode = tabMode;
            }
        }

        /// <summary>
        /// The base rule ignores the controller; overrides receive it to add their own conditions.
        /// </summary>
        public virtual bool IsCommentAllowed(IReviewController reviewController, bool isEditingInProgress, bool isOfflineMode)
        {
            return !isEditingInProgress && !isOfflineMode;
        }

        public virtual bool IsBookmarkAllowed(IReviewController reviewController, bool isEditingInProgress, bool isOfflineMode, string paragraphId)
        {
            // Bookmark, edit and review-zone tabs all exclude the paragraph id "-1"; comment and
            // notify tabs do not.
            return reviewController.BookmarkEnabled && !isEditingInProgress && !isOfflineMode && paragraphId != "-1";
        }

        public virtual bool IsEditAllowed(IReviewController reviewController, ReviewController.TabMode? defaultTabMode, bool isOfflineMode, string paragraphId)
        {
            return reviewController.EditingEnabled && defaultTabMode != ReviewController.TabMode.REVIEWZONES && !isOfflineMode
                   && paragraphId != "-1";
        }

        public virtual bool IsReviewZoneAllowed(IReviewController reviewController, ReviewController.TabMode? defaultTabMode, bool isOfflineMode, string paragraphId)
        {
            return reviewController.IsReviewZoneEnabled && defaultTabMode == ReviewController.TabMode.REVIEWZONES && !isOfflineMode
                   && paragraphId != "-1";
        }

        /// <summary>
        /// Unlike the other tabs, notify does not depend on offline mode, only on the two
        /// controller flags and on no edit being in progress.
        /// </summary>
        public virtual bool IsNotifyParagraphAllowed(IReviewController reviewController, bool isEditingInProgress)
        {
            return reviewController.AllowStandardReviewFeatures && reviewController.ParagraphLevelNotification
                   && !isEditingInProgress;
        }
    }
}
