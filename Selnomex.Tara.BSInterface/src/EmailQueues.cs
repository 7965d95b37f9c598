/*
 * Declares the email queue contract. It holds string keys for two email categories and for the
 * email types, plus a nested Methods interface. The interface lists, fetches, saves and deletes
 * queue entries, reports a status string per review or for admin, and sends general, paragraph,
 * review and test emails. Every member that reads or changes the queue takes a LoginContext first,
 * while SendGeneralEmail and SendTestEmail take none. Reviews and admin are split both in the
 * category constants and in the paired List and Check methods.
 */
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    public class EmailQueues
    {
        /// <summary>
        /// The categories and all the types are const, so their values are copied into calling
        /// assemblies at compile time; changing one means rebuilding every caller.
        /// </summary>
        public const string EMAIL_CATEGORY_REVIEW = "Review";
        public const string EMAIL_CATEGORY_ADMIN = "Admin";

        public const string EMAIL_TYPE_NEW_USER = "NewUser";
        public const string EMAIL_TYPE_PASSWORD_RESET = "PasswordReset";
        public const string EMAIL_TYPE_PASSWORD_EXPIRY = "PasswordExpiry";
        public const string EMAIL_TYPE_ADMIN_ERROR = "AdminError";
        public const string EMAIL_TYPE_SYSTEM_ERROR = "SystemError";
        public const string EMAIL_TYPE_INVITATION = "Invitation";
        public const string EMAIL_TYPE_REMINDER = "Reminder";
        public const string EMAIL_TYPE_FINISHED = "Finished";
        public const string EMAIL_TYPE_REVIEW_ERROR = "ReviewError";
        public const string EMAIL_TYPE_REVIEW_OVERDUE = "ReviewOverdue";
        /// <summary>
        /// The stored text puts its words in a different order from the constant name, so a search
        /// for the text itself must use the value shown.
        /// </summary>
        public const string EMAIL_TYPE_REVIEW_MASTER_DELETE = "MasterReviewDelete";
        public const string EMAIL_TYPE_RECONCILE = "Reconcile";
        public const string EMAIL_TYPE_WATCH = "Watch";
        public const string EMAIL_TYPE_DIGEST = "Digest";
        public const string EMAIL_TYPE_PARAGRAPH_NOTIFY = "ParagraphNotify";
        public const string EMAIL_TYPE_REVIEW_NOTIFY = "ReviewNotify";
        public const string EMAIL_TYPE_SUPPORT = "Support";
        public const string EMAIL_TYPE_INVITATION_REVIEWER = "InvitationReviewer";
        public const string EMAIL_TYPE_INVITATION_CONTRIBUTOR = "InvitationContributor";
        public const string EMAIL_TYPE_EDIT_ALLOCATE = "EditAllocate";
        public const string EMAIL_TYPE_EDIT_PUBLISH = "EditPublish";
        public const string EMAIL_TYPE_EDIT_REVISE = "EditRevise";
        public const string EMAIL_TYPE_REVIEW_AUTO_DELETE = "ReviewAutoDelete";
        public const string EMAIL_TYPE_REVIEW_AUTO_DELETE_REMINDER = "ReviewAutoDeleteReminder";
        public const string EMAIL_TYPE_REVIEW_AUTO_COMPLETE = "ReviewAutoComplete";
        public const string EMAIL_TYPE_MENTION = "Mention";

        public interface Methods
        {
            EmailQueueEntryDTO[] ListReviewEmailQueue(LoginContext loginContext, int reviewId);
            EmailQueueEntryDTO[] ListAdminEmailQueue(LoginContext loginContext);
            EmailQueueEntryDTO GetEmailQueueEntry(LoginContext loginContext, int queueEntryId);
            string CheckReviewEmailStatus(LoginContext loginContext, int reviewId);
            string CheckAdminEmailStatus(LoginContext loginContext);
            void DeleteEmailQueueEntry(LoginContext loginContext, int queueEntryId);
            int SaveEmailQueueEntry(LoginContext loginContext, EmailQueueEntryDTO emailQueueEntryDto);
            /// <summary>
            /// All seven arguments are strings and there is no LoginContext, so swapping the
            /// sender, recipient and text blocks still compiles; keep the order.
            /// </summary>
            void SendGeneralEmail(string emailType, string senderEmail, string senderName, string emailTo, string textblock1, string textblock2, string textblock3);
            /// <summary>
            /// paragraphId is a string while reviewId and documentId are ints, and subjectIds takes
            /// several subjects in one call.
            /// </summary>
            void SendParagraphEmail(LoginContext loginContext, int reviewId, int documentId, string paragraphId,
                int[] subjectIds, string subjectLine, string textblock);
            void SendReviewEmail(LoginContext loginContext, int reviewId, int[] subjectIds, string subjectLine, string textblock);
            void SendTestEmail();
        }
    }
}
