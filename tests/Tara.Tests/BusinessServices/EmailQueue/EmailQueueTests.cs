/*
 * Each test gets its own SmtpSink on a free loopback port and an EmailQueueBSManager that is given
 * that port. xUnit builds a new instance per test, and Dispose stops the sink. The password-reset
 * tests store a recipient with native login records and have NativeUserManager queue the mail.
 * They then run ProcessQueue once and read back the queue entry, checking both the captured mail
 * and the entry's status. The other tests send a test mail directly, and check that ProcessQueue
 * ends and removes a prepare entry whose document is gone.
 */
using System;
using System.Text.RegularExpressions;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Xunit;

namespace Tara.Tests.BusinessServices.EmailQueue
{
    /// <summary>
    /// The email queue: an admin mail queued by QueueManager, taken by the queue processor and sent by
    /// EmailManager through SMTP with its template from runtime/Config/EmailTemplates.
    /// </summary>
    public class EmailQueueTests : IDisposable
    {
        /// <summary>
        /// The sink starts listening in its field initializer, which runs before the constructor
        /// body, so its Port already holds the real port when the manager is built.
        /// </summary>
        private readonly SmtpSink _sink = new SmtpSink();
        private readonly EmailQueueBSManager _bsMgr;

        public EmailQueueTests()
        {
            // Each manager sends to the port of its own test's sink, so mails from different tests
            // never mix in one sink.
            _bsMgr = new EmailQueueBSManager(_sink.Port);
        }

        /// <summary>
        /// Stopping the listener makes the sink's accept loop throw and end.
        /// </summary>
        public void Dispose() => _sink.Dispose();

        /// <summary>
        /// Writes a Subject, a SubjectExtSource and a NativeUser record for one address and returns
        /// the subject's id. The queued entry carries that id in IntParam1, which is how the entry
        /// is found again.
        /// </summary>
        private int SaveRecipient(string mailAddress)
        {
            DataRecord subject = _bsMgr.DataStore.CreateRecord("Subject");
            subject.SetProperty("WorkgroupId", 1);
            subject.SetProperty("HomeWorkgroupId", 1);
            subject.SetProperty("FullName", "Mail Recipient");
            subject.SetProperty("MailAddress", mailAddress);
            subject.SetProperty("MailAddressL", mailAddress);
            subject.SetProperty("UserType", "Standard");
            subject.SetProperty("Active", true);
            // The subject must be stored first, because the ext source record takes
            // subject.ObjectId.
            _bsMgr.DataStore.UpdateInDb(null, subject);
            // Signed in natively, so the user can be sent a reset link.
            DataRecord extSource = _bsMgr.DataStore.CreateRecord("SubjectExtSource");
            extSource.SetProperty("SubjectId", subject.ObjectId);
            extSource.SetProperty("SubjectRef", mailAddress);
            extSource.SetProperty("SubjectRefL", mailAddress);
            extSource.SetProperty("ExtRef", mailAddress);
            // Tying the ext source to NativeUserManager.NATIVE_EXT_SOURCE marks the subject as a
            // native login for that address.
            extSource.SetProperty("ExtSource", NativeUserManager.NATIVE_EXT_SOURCE);
            extSource.SetProperty("Active", true);
            _bsMgr.DataStore.UpdateInDb(null, extSource);
            DataRecord nativeUser = _bsMgr.DataStore.CreateRecord("NativeUser");
            nativeUser.SetProperty("Username", mailAddress);
            nativeUser.SetProperty("Password", "stored-hash-" + mailAddress);
            nativeUser.SetProperty("PasswordChangeDate", DateTime.Now);
            _bsMgr.DataStore.UpdateInDb(null, nativeUser);
            return subject.ObjectId;
        }

        /// <summary>The forgotten-password job: NativeUserManager queues the mail, the queue sends it.</summary>
        private EmailQueueEntry QueueAndProcessPasswordReset(string mailAddress)
        {
            // The recipient must exist before SendPasswordEmail looks the address up.
            int recipientId = SaveRecipient(mailAddress);
            new NativeUserManager(_bsMgr).SendPasswordEmail(mailAddress);
            // Runs the queue synchronously under a new GUID-based name, so the send has already
            // been attempted when the entry is read back.
            _bsMgr.QueueManager.ProcessQueue("jobs2-" + Guid.NewGuid().ToString("N"));
            // Filtering on the recipient id picks this test's entry even when the store holds
            // reset entries for other recipients.
            return (EmailQueueEntry)_bsMgr.BusinessObjectManager.GetBusinessObject(null, typeof(EmailQueueEntry),
                "QueueEntryType = 'SendEmail' AND StringParam1 = 'PasswordReset' AND IntParam1 = " + recipientId);
        }

        [Fact]
        public void QueuedPasswordResetMailIsSentThroughSmtpFromItsTemplateAndTheEntryCompletes()
        {
            // The first 8 hex digits of a GUID make the address unique for each run.
            EmailQueueEntry entry = QueueAndProcessPasswordReset("reset" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@localhost");

            SmtpSink.Mail mail = _sink.Next();
            // The failure message carries the entry's status and output text, so a run where no
            // mail arrived shows the reason.
            Assert.True(mail != null, entry.Status + ": " + entry.OutputText);
            Assert.Contains("From: tara@localhost", mail.Data);
            // "C" is the status a successfully sent entry ends in.
            Assert.Equal("C", entry.Status);
            Assert.Contains("reset", mail.To);
            Assert.Contains("Subject: Your password", mail.Data);
            Assert.Contains("Dear Mail Recipient", mail.Body);
            // The link carries a token the SelleTra connector takes back.
            Match link = Regex.Match(mail.Body, @"http://127\.0\.0\.1:8080/Public/ResetPassword\.aspx\?token=(\S+)");
            Assert.True(link.Success, mail.Body);
            // The captured token must pass the check of the SelleTra connector, through its
            // IRememberMe interface.
            Assert.True(((IRememberMe)_bsMgr.GetSystemConnector("SelleTra")).VerifyPasswordResetToken(link.Groups[1].Value));
            Assert.Contains("within 1 hours", mail.Body);
        }

        [Fact]
        public void MailThatCannotBeSentMarksItsEntryFailedWithTheReason()
        {
            // With the listener stopped, the connection to the port fails, so the send fails.
            // Dispose at the end of the test stops the listener again.
            _sink.Dispose(); // nothing listens on the port any more

            EmailQueueEntry entry = QueueAndProcessPasswordReset("nobody" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@localhost");

            // A failed send leaves status "F", with the reason in OutputText.
            Assert.Equal("F", entry.Status);
            Assert.False(string.IsNullOrEmpty(entry.OutputText));
        }

        [Fact]
        public void TestMailGoesToTheRootWorkgroupsSystemAddress()
        {
            // The test mail is sent directly, not through the queue, so it reaches the sink
            // without a ProcessQueue run.
            _bsMgr.EmailManager.SendTestEmail();

            SmtpSink.Mail mail = _sink.Next();
            Assert.Contains("tara@localhost", mail.From);
            Assert.Contains("tara@localhost", mail.To);
            Assert.Contains("Subject: Test Email Sent:", mail.Data);
        }

        [Fact]
        public void PrepareEntryOfADeletedDocumentIsRemovedInsteadOfBeingTakenAgainForever()
        {
            DataRecord document = _bsMgr.DataStore.CreateRecord("Document");
            document.SetProperty("FileName", "gone.txt");
            // The document is saved and then deleted, so its ObjectId points at no row.
            _bsMgr.DataStore.UpdateInDb(null, document);
            _bsMgr.DataStore.DeleteFromDb(null, document);
            DataRecord entry = _bsMgr.DataStore.CreateRecord("QueueEntry");
            entry.SetProperty("QueueEntryType", QueueManager.ENTRY_TYPE_PREPARE_DOCUMENT);
            entry.SetProperty("DocumentId", document.ObjectId);
            entry.SetProperty("Status", "Q");
            // A DueDate one minute in the past makes the entry due at once.
            entry.SetProperty("DueDate", DateTime.Now.AddMinutes(-1));
            _bsMgr.DataStore.UpdateInDb(null, entry);

            // Running the queue on a task lets the test time out instead of hanging if the run
            // never ends.
            var run = System.Threading.Tasks.Task.Run(() => _bsMgr.QueueManager.ProcessQueue("jobs2-" + Guid.NewGuid().ToString("N")));
            bool ended = run.Wait(TimeSpan.FromSeconds(60));
            // ShuttingDown is set whether or not the run ended, and the second Wait gives a
            // looping run time to stop before the assertions.
            _bsMgr.ShuttingDown = true; // ends a run that keeps taking the entry again
            run.Wait(TimeSpan.FromSeconds(60));

            Assert.True(ended, "ProcessQueue kept taking the prepare entry of the deleted document");
            // The entry's row is gone.
            Assert.Null(_bsMgr.DataStore.GetRecord(null, "QueueEntry", entry.ObjectId));
        }
    }
}
