/*
 * Drains the T_QueueEntry table for one service id: ProcessQueue repeatedly returns that service's
 * unfinished rows to the queue, claims the earliest due row through FindTopQueueEntry, bumps a
 * crash counter kept in OutputText and dispatches on QueueEntryType to a handler. The handlers
 * prepare or regenerate documents, send templated emails, run the periodic housekeeping pass,
 * update external inboxes and sync external workgroups. The periodic pass covers overdue marking,
 * reminders, purges, auto-complete and auto-delete, licence expiry, temp cleanup and
 * password-expiry reminders. Each handler ends by deleting the row, marking it C or F, or
 * re-queueing it with ReQueuePeriodicEntry. The Status values Q and P plus ServiceId on each row
 * are the shared state that lets several services work the same table without running the same
 * entry or conflicting entries at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.BusinessServices.Zones;
using Selnomex.Tara.TaraServiceIntf;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;
using Selnomex.Tara.BusinessServices.Mention;
using System.Web;
using Selnomex.Tara.BusinessServices.ExternalSync;
using Selnomex.Tara.BusinessServices.FileFormats;
using BSResource = Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource;

namespace Selnomex.Tara.BusinessServices
{
	public class QueueProcessor
	{
		/// <summary>
		/// Shared with the nested DocumentPreparer, which also logs through it from its worker
		/// thread.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Crash limit for one entry: ProcessQueue gives up once the counter in OutputText passes
		/// 2, that is on the third start. ExceedDeleteReviewAttempts reuses it, so a review purge
		/// stops being attempted after 3 recorded failures (2 + 1).
		/// </summary>
		private const int MAX_PROCESS_FAIL_RETRIES = 2;

		protected QueueManager _queueMgr;
		/// <summary>
		/// Clock read only by the auto-delete path (due date check and reminder window); every
		/// other time comparison in this class reads DateTime.Now directly, so a clock injected
		/// here affects only those checks.
		/// </summary>
		private readonly Func<DateTime> _getCurrentTime;
		protected BSManager _bsMgr;
		private BusinessObjectManager _businessObjectMgr;
		private RdbManager _rdbMgr;
		/// <summary>
		/// Lifetime of the tokens built by MakePasswordResetToken, read once in the constructor.
		/// </summary>
		private TimeSpan _passwordLinkExpiry;

		public IZoneDataAccess ZoneDataAccess { get; set; }

		/// <summary>
		/// Sets only _bsMgr and ZoneDataAccess; _queueMgr, _rdbMgr, _businessObjectMgr,
		/// _getCurrentTime and _passwordLinkExpiry stay null or default, so queue processing and
		/// most helpers here need one of the QueueManager constructors.
		/// </summary>
		public QueueProcessor(BSManager bsMgr)
		{
			_bsMgr = bsMgr;

			ZoneDataAccess = _bsMgr.ZoneDataAccess;
		}

		/// <summary>
		/// Uses the system clock for the auto-delete checks.
		/// </summary>
		public QueueProcessor(QueueManager queueMgr) : this(queueMgr, () => DateTime.Now)
		{
		}

		public QueueProcessor(QueueManager queueMgr, Func<DateTime> getCurrentTime)
		{
			_queueMgr = queueMgr;
			_getCurrentTime = getCurrentTime;
			_bsMgr = queueMgr.BSManager;
			ZoneDataAccess = _bsMgr.ZoneDataAccess;
			_rdbMgr = _bsMgr.RdbManager;
			_businessObjectMgr = _bsMgr.BusinessObjectManager;
			// The setting is read as whole minutes; int.Parse throws when it is absent or not an
			// integer, so construction fails instead of running with an unknown token lifetime. A
			// value of 1440 gives a TimeSpan of 24 hours.
			int passwordLinkExpiryInMins = int.Parse(_bsMgr.GetConfig("Tara.Email.PasswordLinkExpiry"));
			_passwordLinkExpiry = new TimeSpan(0, passwordLinkExpiryInMins, 0);
		}

		#region process queue methods

		/// <summary>
		/// Remove entries from the queue for execution.
		/// Currently this method manages the transaction because
		/// it might be run as a stand-alone program
		/// </summary>
		public void ProcessQueue(string serviceId)
		{
			// Each pass handles exactly one entry and the loop ends on shutdown or an empty queue.
			// Exceptions from a handler are caught below so one bad entry does not stop the loop,
			// but exceptions from ResetIncompleteEntries or FindTopQueueEntry are outside that try
			// and end the whole call.
			for (;;)
			{
				if (_bsMgr.ShuttingDown)
				{
					log.Debug("ProcessQueue: shutting down");
					break;
				}

				// Puts any row still in P under this service id back to Q before claiming, so
				// leftovers from a crash are retried and FindTopQueueEntry's read-back sees only
				// the rows it has just claimed.
				ResetIncompleteEntries(serviceId);
				QueueEntry queueEntry = FindTopQueueEntry(serviceId);
				if (queueEntry == null)
				{
					log.Debug("ProcessQueue: nothing in queue");
					break;
				}

				log.Debug("ProcessQueue: entry type=" + queueEntry.QueueEntryType);

				// While an entry runs, OutputText doubles as a counter of how many times
				// processing has started. A non-numeric OutputText, such as an error message,
				// leaves failCount at 0 because TryParse sets its output to 0 on failure.
				int failCount = 0;
				// if the entry is already in progress, this is a reprocessing of an
				// entry that caused TaraService to crash last time through
				if (!String.IsNullOrEmpty(queueEntry.OutputText))
				{
					if (Int32.TryParse(queueEntry.OutputText, out failCount))
					{
						_bsMgr.LogEvent("Queue entry " + queueEntry.ObjectId +
						                " was in progress last time the service was shut down; restarting it",
							EventLogEntryType.Information);
					}
				}

				// Worked count: the first start writes 1; a restart after a crash reads 1 and
				// writes 2; the next reads 2 and writes 3, which exceeds MAX_PROCESS_FAIL_RETRIES,
				// so the entry is stopped with a message saying it crashed 2 times.
				failCount++;

				queueEntry.StartDate = DateTime.Now;
				queueEntry.EndDate = DateTime.MinValue;


				// Saved before the handler runs so that, if the process dies inside the handler,
				// the next start sees the raised count.
				queueEntry.OutputText = failCount.ToString();
				queueEntry.UpdateInDb();

				try
				{
					if (failCount > MAX_PROCESS_FAIL_RETRIES)
					{
						string errorMsg = "Queue Entry " + queueEntry.ObjectId +
						                   " not processed as it has already crashed the TaraService process " +
						                   (failCount - 1) + " times";

						_bsMgr.LogEvent(errorMsg, EventLogEntryType.Error);

						// A repeating entry is rescheduled rather than failed so its schedule
						// survives. A PrepareDocument entry goes through the failure branch of
						// HandleDocPrepCompletion so its document and reviews get failed statuses
						// too. Anything else is marked F with the message.
						if (queueEntry.RepeatInterval != 0)
							ReQueuePeriodicEntry(queueEntry);
						else if (queueEntry.QueueEntryType == "PrepareDocument")
							HandleDocPrepCompletion(queueEntry, 0, null, new TaraException(errorMsg));
						else
						{
							queueEntry.EndDate = DateTime.Now;
							queueEntry.OutputText = errorMsg;
							queueEntry.Status = "F";
							queueEntry.UpdateInDb();
						}
					}
					else
						ProcessQueueEntry(queueEntry);
				}
				catch (Exception ex)
				{
					_bsMgr.LogEvent("Unexpected error processing queue entry :" + ex.ToString(),
						EventLogEntryType.Error);

					// A one-shot entry that throws is marked F with the innermost exception
					// message. A repeating entry is only rescheduled, and the error text does not
					// survive because ReQueuePeriodicEntry clears OutputText.
					if (queueEntry.RepeatInterval == 0)
					{
						queueEntry.EndDate = DateTime.Now;
						queueEntry.OutputText = Utils.GetInnermostMessage(ex);
						queueEntry.Status = "F";
						queueEntry.UpdateInDb();
					}
					else
						ReQueuePeriodicEntry(queueEntry);
				}
			}
		}

		/// <summary>
		/// Matches the exact, case-sensitive type name. RegenerateDocument goes to a new
		/// EditZoneGenerator for each entry; every other listed type has a handler in this class.
		/// </summary>
		private void ProcessQueueEntry(QueueEntry queueEntry)
		{
			string entryType = queueEntry.QueueEntryType;
			if (entryType.Equals("PrepareDocument"))
				ProcessPrepareDocument(queueEntry);
			else if (entryType.Equals("RegenerateDocument"))
				new EditZoneGenerator(_bsMgr).ProcessRegenerateDocument(queueEntry);
			else if (entryType.Equals("SendEmail"))
				ProcessSendEmail(queueEntry);
			else if (entryType.Equals("Periodic"))
				ProcessPeriodic(queueEntry);
			else if (entryType.Equals("ExternalSync"))
				ProcessExternalSync(queueEntry);
			else if (entryType.Equals("Digest"))
				ProcessDigest(queueEntry);
			else if (entryType.Equals("ReviewDue"))
				ProcessReviewDue(queueEntry);
			else if (entryType.Equals("ExternalInboxUpdate"))
				ProcessExternalInboxUpdate(queueEntry);
			else if (entryType.Equals("SyncOpenSpaceDetails"))
				ProcessSyncOpenSpaceDetails(queueEntry);
			else if (entryType.Equals("OpenSpaceCompareDocument"))
				ProcessOpenSpaceCompareDocument(queueEntry);
			else if (entryType.Equals("ExternalSyncSingleWorkgroup"))
				ProcessExternalSyncSingleWorkgroup(queueEntry);
		}

		/// <summary>
		/// Find the top queue entry and mark it in use.
		/// This part of the processing needs to be done outside a transaction
		/// to avoid race conditions rather than efficiency
		/// </summary>
		private QueueEntry FindTopQueueEntry(string serviceId)
		{
			// Ids never to claim. It starts with a placeholder 0 so MakeInClause is never given an
			// empty list. It grows with every entry that was claimed but found to conflict, so the
			// next round moves on to a later due date instead of claiming the same rows again.
			var badEntries = new List<int> { 0 }; // a dummy so it's never an empty list
			// Each round claims every Q row sharing the earliest due date, keeps the first
			// non-conflicting one by ObjectId and hands the rest back. Example: rows 5, 7 and 9
			// share a due date; 5 conflicts with an entry running under another service, so 7 is
			// selected and 5 and 9 return to Q. If all three conflicted, all three would join
			// badEntries and the next round would look at the next earliest due date.
			for (;;)
			{
				int rows = 0;

				// The MIN query and the UPDATE are separate statements, so another service can
				// claim the rows in between; the UPDATE then touches no rows and the pair is tried
				// again, up to 10 times.
				for (int retries = 0; retries < 10; retries++)
				{
					// Entries of these types are never claimed here, whatever their due date.
					var inEligibleQueueEntryTypes = new[]
					{
						"PurgeRecycledReview",
						"PurgeRecycledDocument",
					};

					var whereClause = new StringBuilder();
					whereClause.Append(" WHERE DueDate <= ").Append(_rdbMgr.AddQuotes(DateTime.Now, true))
						.Append(" AND Status = ").Append(_rdbMgr.AddQuotes("Q"))
						.Append(" AND ObjectId NOT IN ").Append(_rdbMgr.MakeInClause(badEntries))
						.Append(" AND ")
						.Append(" ( ")
						.Append(" QueueEntryType != ").Append(_rdbMgr.AddQuotes(inEligibleQueueEntryTypes[0]))
						.Append(" AND QueueEntryType != ").Append(_rdbMgr.AddQuotes(inEligibleQueueEntryTypes[1]))
						.Append(" ) ");

					var selectStatement = new StringBuilder();
					selectStatement.Append("SELECT MIN(DueDate) FROM T_QueueEntry ").Append(whereClause.ToString());
					DateTime minimumDueDate = _rdbMgr.SelectSingleDateTimeColumn(null, selectStatement.ToString())[0];
					// A MinValue result is taken to mean no eligible row exists, and the caller
					// stops.
					if (minimumDueDate == DateTime.MinValue)
					{
						log.Debug("FindTopQueueEntry: no suitable entries found");
						return null;
					}

					selectStatement.Length = 0;
					// The UPDATE repeats the whole eligibility filter plus the exact due date, so
					// only rows still in Q switch to P and get this service id; rows another
					// service took meanwhile are left alone.
					selectStatement.Append("UPDATE T_QueueEntry SET Status = ").Append(_rdbMgr.AddQuotes("P"))
						.Append(", ServiceId = " + _rdbMgr.AddQuotes(serviceId))
						.Append(whereClause.ToString()).Append(" AND DueDate=").Append(_rdbMgr.AddQuotes(minimumDueDate, true));
					rows = _rdbMgr.UpdateRows(null, selectStatement.ToString());
					if (rows > 0)
						break;

					log.Debug("race condition - try again");
				}

				// All 10 attempts lost the race. The exception is thrown outside ProcessQueue's
				// try block and ends the ProcessQueue call.
				if (rows == 0)
					throw new TaraException(BSResource.BSResource182);

				// Reads back everything this service now holds in P, in ObjectId order. Because
				// ResetIncompleteEntries ran first, this should be exactly the rows just claimed.
				var whereClause2 = new StringBuilder();
				whereClause2.Append("Status = ").Append(_rdbMgr.AddQuotes("P"))
					.Append(" AND ServiceId = " + _rdbMgr.AddQuotes(serviceId));

				var qes = _bsMgr.BusinessObjectManager.GetObjectList<QueueEntry>(null, "QueueEntry", null, null, whereClause2.ToString(), new[]
				{
					new OrderByElement("ObjectId", OrderByElement.Direction.ASCENDING),
				});

				// A mismatch means rows in P for this service that this round did not claim, so
				// processing stops instead of guessing which row to run.
				if (qes.Count != rows)
					throw new TaraException(BSResource.BSResource183 + qes.Count + BSResource.BSResource184 + rows);

				QueueEntry selectedEntry = null;
				foreach (QueueEntry qe in qes)
				{
					log.Debug("Inspecting Queue Entry " + qe.ObjectId);
					// Once one entry is selected, every later one is released too, so the service
					// holds at most one P row when this method returns.
					if (selectedEntry != null || ConflictsWithAnother(qe, serviceId))
					{
						log.Debug("Ignoring Queue Entry " + qe.ObjectId);
						qe.Status = "Q";
						qe.ServiceId = null;
						qe.UpdateInDb(null);
					}
					else
					{
						log.Debug("Selected Queue Entry " + qe.ObjectId);
						selectedEntry = qe;
					}
				}

				if (selectedEntry != null)
					return selectedEntry;

				// set up for a next round of selection, ignoring the top n entries
				foreach (QueueEntry qe in qes)
				{
					badEntries.Add(qe.ObjectId);
				}
			}
		}

		/// <summary>
		/// Looks for entries in P under a different service that match the type-specific conflict
		/// filter; qe itself is excluded because it is held under this service id. Types without a
		/// filter never conflict. Every conflicting entry found is logged.
		/// </summary>
		private bool ConflictsWithAnother(QueueEntry qe, string serviceId)
		{
			string whereClause = GetConflictWhereClause(qe);
			if (whereClause == null)
				return false;

			string statusStr = _rdbMgr.AddQuotes("P");
			string serviceIdStr = _rdbMgr.AddQuotes(serviceId);
			string fullWhereClause = "Status = " + statusStr + " AND ServiceId != " +
				serviceIdStr + " AND " + whereClause;

			IList<QueueEntry> potentialConflicters =
				_bsMgr.BusinessObjectManager.GetObjectList<QueueEntry>(null, "QueueEntry", null, null,
					fullWhereClause, null);
			foreach (QueueEntry conflicter in potentialConflicters)
			{
				log.Info(string.Format("Queue entry {0} conflicts with Queue Entry {1}", qe.ObjectId, conflicter.ObjectId));
			}

			return potentialConflicters.Count > 0;
		}

		/// <summary>
		/// Builds a SQL fragment that selects the running entries that would clash with qe; null
		/// means qe may run alongside anything.
		/// </summary>
		private string GetConflictWhereClause(QueueEntry qe)
		{
			switch (qe.QueueEntryType)
			{
				case "PrepareDocument":
					return PrepareDocumentConflictWhereClause(qe);
				case "RegenerateDocument":
					return DocumentBeingComparedOrAotherEditZoneBeingRegenerated(qe.DocumentId);
				case "ExternalInboxUpdate":
					return ExternalInboxUpdateForTheSameReview(qe.ReviewId);
				case "SyncOpenSpaceDetails":
					return AnyPrepareOrSyncForTheSameReview(qe.ReviewId);
				default:
					return null;
			}
		}

		/// <summary>
		/// A comparison document, one with a Diff link setting, clashes with a prepare or
		/// regenerate of either linked document. Otherwise only documents in OpenSpace reviews have
		/// a rule: any prepare or sync on the same review. A missing document or review means no
		/// conflict.
		/// </summary>
		private string PrepareDocumentConflictWhereClause(QueueEntry qe)
		{
			Settings diffDocSetting = _bsMgr.SettingsManager.GetDocumentLinkSettings(null, qe.DocumentId, "Diff");
			if (diffDocSetting != null)
			{
				return EitherOfTheLinkedDocumentsIsBeingPreparedOrRegenerated(diffDocSetting.IntParam1,
					diffDocSetting.IntParam2);
			}

			Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, qe.DocumentId);
			if (document == null) return null;

			Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, document.ReviewId);
			if (review == null) return null;
			if (review.ReviewFlow == "OpenSpace")
			{
				return AnyPrepareOrSyncForTheSameReview(qe.ReviewId);
			}

			return null;
		}

		/// <summary>
		/// A regenerate clashes with a prepare of any document named in IntParam2 of this
		/// document's link settings, and with another regenerate of the same document.
		/// </summary>
		private string DocumentBeingComparedOrAotherEditZoneBeingRegenerated(int documentId)
		{
			List<int> sameReviewDocumentIds =
				_businessObjectMgr.BSManager.SettingsManager.ListDocumentLinkSettings(null, documentId, null, 0, -1)
					.Cast<Settings>().Select(o => o.IntParam2).ToList();
			string prepareDocumentText = _rdbMgr.AddQuotes("PrepareDocument");
			string regenerateDocumentText = _rdbMgr.AddQuotes("RegenerateDocument");
			string inClause = _rdbMgr.MakeInClause(sameReviewDocumentIds);
			return string.Format(@"
                ( (QueueEntryType={0} AND DocumentId IN {1} ) 
                OR ( QueueEntryType={2} AND DocumentId={3} ) )",
				prepareDocumentText, inClause, regenerateDocumentText, documentId);
		}

		/// <summary>
		/// Allows only one external inbox update per review at a time.
		/// </summary>
		private string ExternalInboxUpdateForTheSameReview(int reviewId)
		{
			string externalInboxUpdateText = _rdbMgr.AddQuotes("ExternalInboxUpdate");
			return string.Format(@"( (QueueEntryType={0} AND ReviewId IN ( {1}) ) )", externalInboxUpdateText, reviewId);
		}

		/// <summary>
		/// Used both for SyncOpenSpaceDetails entries and for PrepareDocument entries in OpenSpace
		/// reviews, so a sync and a prepare on the same review never run together.
		/// </summary>
		private string AnyPrepareOrSyncForTheSameReview(int reviewId)
		{
			string prepText = _rdbMgr.AddQuotes("PrepareDocument");
			string syncText = _rdbMgr.AddQuotes("SyncOpenSpaceDetails");
			return string.Format("(QueueEntryType={0} OR QueueEntryType={1}) AND ReviewId={2}", prepText, syncText,
				reviewId);
		}

		private string EitherOfTheLinkedDocumentsIsBeingPreparedOrRegenerated(int documentId1, int documentId2)
		{
			string regenerateDocumentText = _rdbMgr.AddQuotes("RegenerateDocument");
			string prepareDocumentText = _rdbMgr.AddQuotes("PrepareDocument");
			return string.Format(
				@"
                (QueueEntryType={0} OR QueueEntryType={1}) 
                AND (DocumentId={2} OR DocumentId={3})",
				prepareDocumentText, regenerateDocumentText, documentId1, documentId2);
		}

		/// <summary>
		/// Touches only rows stamped with this serviceId and leaves their ServiceId in place;
		/// claims held by other services are untouched.
		/// </summary>
		public void ResetIncompleteEntries(string serviceId)
		{
			var statement = new StringBuilder();

			statement.Append("UPDATE T_QueueEntry SET Status=").Append(_rdbMgr.AddQuotes("Q"))
				.Append(" WHERE Status=").Append(_rdbMgr.AddQuotes("P"))
				.Append(" AND ServiceId=").Append(_rdbMgr.AddQuotes(serviceId));

			_rdbMgr.UpdateRows(null, statement.ToString());
		}

		/// <summary>
		/// A ReviewId of 0 or less skips the sync and just deletes the row. A sync failure leaves
		/// the row as F with the innermost message instead of throwing, so ProcessQueue's generic
		/// catch never sees it.
		/// </summary>
		private void ProcessSyncOpenSpaceDetails(QueueEntry queueEntry)
		{
			if (queueEntry.ReviewId > 0)
			{
				try
				{
					log.Info(string.Format("ProcessSyncOpenSpaceDetails: Sync with OpenSpace [ReviewId={0}]", queueEntry.ReviewId));
					_bsMgr.OpenSpaceManager.Sync(queueEntry.ReviewId);
				}
				catch (Exception ex)
				{
					_bsMgr.LogEvent(string.Format("ProcessSyncOpenSpaceDetails: Error when syncing to OpenSpace [ReviewId={0}]: {1}", queueEntry.ReviewId, ex), EventLogEntryType.Warning);

					queueEntry.Status = "F";
					queueEntry.OutputText = Utils.GetInnermostMessage(ex);
					queueEntry.EndDate = DateTime.Now;
					queueEntry.UpdateInDb(null);
					return;
				}
			}

			queueEntry.DeleteFromDb(null, null);
		}

		/// <summary>
		/// The per-document log in tempDir is saved only when generation fails, and the temp
		/// directory is deleted only on success, where the row is also removed. A DocumentId of 0
		/// or less just deletes the row.
		/// </summary>
		private void ProcessOpenSpaceCompareDocument(QueueEntry queueEntry)
		{
			if (queueEntry.DocumentId > 0)
			{
				Document documentVersion = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, queueEntry.DocumentId);
				Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, documentVersion.ReviewId);
				string tempDir = _bsMgr.GetTempFilename("generate_comparison", "dir");
				var fileLogger = new FileLogger(tempDir, documentVersion.ObjectId.ToString(), _bsMgr.AppDir + "/data/log");

				try
				{
					var msg = $"ProcessOpenSpaceCompareDocument: process the queue [DocumentId={queueEntry.DocumentId}]";
					log.Info(msg);
					fileLogger.Log(msg);
					Directory.CreateDirectory(tempDir);
					var reviewFlow = _bsMgr.GetReviewFlow(review?.ReviewFlow);
					reviewFlow.GenerateCompareDocument(documentVersion.ObjectId, tempDir, fileLogger);
					Utils.DeleteDirectorySilent(tempDir);
				}
				catch (Exception ex)
				{
					var msg = $"ProcessOpenSpaceCompareDocument: Error when process the queue [DocumentId={queueEntry.DocumentId}]: {ex}";
					_bsMgr.LogEvent(msg, EventLogEntryType.Warning);

					fileLogger.Log(msg);
					fileLogger.SaveLog();

					queueEntry.Status = "F";
					queueEntry.OutputText = Utils.GetInnermostMessage(ex);
					queueEntry.EndDate = DateTime.Now;
					queueEntry.UpdateInDb(null);
					return;
				}
			}
			queueEntry.DeleteFromDb(null, null);
		}

		/// <summary>
		/// The timeout in seconds comes from the DocPreparationTimeout configuration of the
		/// document's own workgroup, or of the review's workgroup when the document has none
		/// (WorkgroupId 0 or less). Preparation runs on a worker thread inside
		/// DocumentPreparer.Run, and its exception, if any, is passed to HandleDocPrepCompletion
		/// rather than thrown.
		/// </summary>
		private void ProcessPrepareDocument(QueueEntry queueEntry)
		{
			try
			{
				int documentId = queueEntry.DocumentId;
				int timeout;
				Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);
				Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, document.ReviewId);
				if (document.WorkgroupId > 0)
				{
					timeout = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP,
						document.WorkgroupId, "DocPreparationTimeout").IntParam1;
				}
				else
				{
					timeout = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP,
						review.WorkgroupId, "DocPreparationTimeout").IntParam1;
				}

				// This temp directory holds the preparation log; HandleDocPrepCompletion deletes
				// it only after a successful preparation.
				string tempDir = _bsMgr.GetTempFilename("doc" + document.ObjectId, "dir");
				Directory.CreateDirectory(tempDir);
				var fileLogger = new FileLogger(tempDir, documentId + "_Log", _bsMgr.AppDir + "/data/log");
				fileLogger.Log("---------------------------------------------------------------------------");
				fileLogger.Log("Document ID:" + documentId);
				fileLogger.Log("Review ID:" + document.ReviewId);
				fileLogger.Log("Review Flow:" + review?.ReviewFlow);
				fileLogger.Log("Review Type:" + review?.ReviewType + " ReviewTypeID:" + review?.ReviewTypeId);
				fileLogger.Log("Document Name:" + document.FileName);
				fileLogger.Log("Document ServerVersion:" + document.ServerVersion);
				fileLogger.Log("Document Type:" + document.DocumentType);
				fileLogger.Log("Time Queue:" + queueEntry.StartDate);
				fileLogger.Log("Time Start Processing:" + DateTime.Now);
				var preparer = new DocumentPreparer(fileLogger, _bsMgr, documentId, timeout);
				preparer.Run();

				HandleDocPrepCompletion(queueEntry, timeout, tempDir, preparer.Failure);
			}
			catch (Exception ex)
			{
				// Exceptions here, such as a missing document or failing completion bookkeeping,
				// are only logged. The row stays in P, so ResetIncompleteEntries returns it to Q
				// on the next pass, and the crash counter in OutputText stops it after the retry
				// limit.
				log.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Updates all the corresponding state now that a document has been prepared.
		/// For each review that is not multiphase, the review status is
		/// changed appropriately.
		/// </summary>
		private void HandleDocPrepCompletion(QueueEntry queueEntry, int timeout,
			string tempDir, Exception failure)
		{
			// Also called from ProcessQueue with timeout 0, a null tempDir and a made-up exception
			// when an entry has passed its crash limit. If the document still exists, all changes
			// happen in one transaction after locking the documents of its review, so document,
			// reviews and row are committed together or not at all.
			int documentId = queueEntry.DocumentId;
			Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, documentId);

			// When the document is gone, its stored files are cleared and the queue entry is
			// removed.
			if (document == null)
			{
				_bsMgr.FileStore.DeleteAllFiles(documentId);
				queueEntry.DeleteFromDb(null, null);
			}
			else
			{
				RdbTransaction trans = null;
				try
				{
					trans = _rdbMgr.GetTransaction();

					// lock all the reviews to prevent others updating
					_bsMgr.ReviewManager.LockDocuments(trans, document.ReviewId);

					// can't use the document that came in or its BusinessObjectCollection might
					// be inconsistent with the database.  So get it again.
					document = _bsMgr.ReviewManager.GetDocument(trans, documentId);
					IList<ReviewDocument> thisReviewDocuments =
						_bsMgr.ReviewManager.ListReviewDocumentsForDocument(trans, documentId);

					LoginContext sysadminLoginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
					if (failure == null)
					{
						#region successfully prepared documents

						// A document still on the Default format gets a format guessed from its
						// file extension and content type before it is marked converted.
						if (document.FormatName == "Default")
						{
							FileFormatDTO formatData = _bsMgr.FileFormatManager.GuessFormat(
								System.IO.Path.GetExtension(document.FileName),
								document.ContentType == null ? null : document.ContentType);
							document.FormatName = formatData.FormatName;
						}

						document.ConvertStatus = "C";
						document.UpdateInDb(trans);

						// Multiphase review flows are left alone. For the others, a review in S
						// moves to P and any other status is passed on unchanged; a review already
						// in T is not updated at all.
						foreach (ReviewDocument thisReviewDocument in thisReviewDocuments)
						{
							var reviewFlow = _bsMgr.GetReviewFlow(thisReviewDocument.Review.ReviewFlow);
							bool isMultiphase = reviewFlow.IsMultiphase;
							if (!isMultiphase)
							{
								// update the review status
								bool permitPublication =
									_bsMgr.ConfigManager.IsPermittedByConfiguration(trans, sysadminLoginContext,
										ObjectType.REVIEW,
										thisReviewDocument.ReviewId, "ReviewFailedDocument");

								thisReviewDocument.Review.UpdateInDb(trans);
								string reviewStatus = thisReviewDocument.Review.Status;
								//the review status must be "S" (which is prepare)
								if (reviewStatus == "S")
								{
									//change the status to "P" which means active ,in progress 
									reviewStatus = "P";
								}
								if (thisReviewDocument.Review.Status != "T")
									_bsMgr.ReviewManager.UpdateReview(trans, thisReviewDocument.Review,
										reviewStatus, permitPublication, sysadminLoginContext);
							}
						}

						queueEntry.DeleteFromDb(trans, null);

						//we dont need this file anymore
						Utils.DeleteDirectorySilent(tempDir);

						#endregion
					}
					else
					{
						#region failed document

						// On failure the document is marked F and reset to the Default format, and
						// the row is kept as F rather than deleted, so the reason stays visible.
						_bsMgr.LogEvent("Failed to prepare document :" + failure.ToString(),
							EventLogEntryType.Warning);

						//update the document
						document.ConvertStatus = "F";
						document.FormatName = "Default";
						document.UpdateInDb(trans);

						queueEntry.Status = "F";
						queueEntry.EndDate = DateTime.Now;
						// A ThreadAbortException comes from DocumentPreparer.Run aborting a worker
						// that ran past the timeout, hence the timeout wording; a timeout of 300
						// gives 'Document failed to prepare in 300 seconds'.
						if (failure is ThreadAbortException)
						{
							queueEntry.OutputText = "Document failed to prepare in " + timeout +
							                        " seconds";
						}
						else
						{
							queueEntry.OutputText = Utils.GetInnermostMessage(failure);
						}

						foreach (ReviewDocument thisReviewDocument in thisReviewDocuments)
						{
							var reviewFlow = _bsMgr.GetReviewFlow(thisReviewDocument.Review.ReviewFlow);
							bool isMultiphase = reviewFlow.IsMultiphase;
							if (!isMultiphase)
							{
								bool permitPublication =
									_bsMgr.ConfigManager.IsPermittedByConfiguration(trans, sysadminLoginContext,
										ObjectType.REVIEW,
										thisReviewDocument.ReviewId, "ReviewFailedDocument");

								// S or H becomes P when ReviewFailedDocument permits publishing a
								// review whose document failed, and N otherwise; other statuses
								// pass through, and T reviews are skipped.
								string reviewStatus = thisReviewDocument.Review.Status;
								//the review status will go to "Normal" if we failed to prepare 
								//the review status must be S (prepare) or H
								if (reviewStatus == "S" || reviewStatus == "H")
								{
									reviewStatus = permitPublication ? "P" : "N";
								}

								if (thisReviewDocument.Review.Status != "T")
									_bsMgr.ReviewManager.UpdateReview(trans, thisReviewDocument.Review,
										reviewStatus, permitPublication, sysadminLoginContext);
							}
						}

						queueEntry.UpdateInDb(trans);

						#endregion
					}

					_rdbMgr.CommitTransaction(trans);
				}
				finally
				{
					_rdbMgr.CloseTransaction(trans);
				}
			}
		}

		/// <summary>
		/// Collects template values into a hashtable keyed by placeholder name and hands it to
		/// EmailManager.SendEmail with a tenant context taken from the owner's, participant's or
		/// recipient's external sources. Branches are chosen by EmailType first (ReviewOverdue,
		/// MasterReviewDelete, PasswordExpiry, Mention), then by the Review category, and anything
		/// else is treated as an admin email. An early return sends nothing, and TidyUpAferEmail
		/// still records it as a success. Emails for template reviews are never sent.
		/// </summary>
		public void TryToSendEmail(EmailQueueEntry queueEntry)
		{
			var hashtable = new Hashtable();
			var fileRefs = new Hashtable();
			string tenantContext = string.Empty;

			Subject owner = null;
			Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, queueEntry.ReviewId);
			if (review != null)
			{
				var reviewDto = (ReviewDTO)review.GetDto();
				if (reviewDto.IsTemplate)
				{
					return;
				}

				owner = _bsMgr.UserManager.GetSubject((RdbTransaction)null, review.OwnerId, false);
				tenantContext = _bsMgr.UserManager.GetSubjectExtSourceBestMatchUsingDocuments(null,
					owner.ObjectId, null);
			}

			// The overdue email goes to the review owner and is dropped when a system connector
			// reports emails disabled for that owner; with no review the owner is null and the
			// check is skipped.
			if (queueEntry.EmailType == "ReviewOverdue")
			{
				hashtable["Owner"] = owner;
				hashtable["Review"] = review;
				hashtable["Recipient"] = owner;

				if (owner != null)
				{
					LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
					if (_bsMgr.SystemConnectorDisableEmailsSupported(loginContext, tenantContext, queueEntry.ReviewId,
						owner.ObjectId, queueEntry.EmailCategory, queueEntry.EmailType))
					{
						//email disabled for this user
						return;
					}
				}
			}
			else if (queueEntry.EmailType == "MasterReviewDelete")
			{
				Review subReview = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, queueEntry.ReviewId);
				Subject subReviewOwner = _bsMgr.UserManager.GetSubject((RdbTransaction)null, review.OwnerId, false);
				hashtable["SubReviewOwner"] = subReviewOwner;
				hashtable["SubReview"] = subReview;
				hashtable["MasterReviewTitle"] = queueEntry.StringParam3;
				hashtable["MasterReviewId"] = queueEntry.IntParam2.ToString();
				hashtable["Recipient"] = subReviewOwner;
			}
			else if (queueEntry.EmailType == "PasswordExpiry")
			{
				var subject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.SubjectId, false);
				hashtable["Sender"] = subject;

				var recipient = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.RecipientId, false);
				hashtable["Recipient"] = recipient;

				// ResetPassword is the string 'true' only when the recipient's SendPasswordEmails
				// configuration has IntParam1 set.
				var reset = "false";

				var configDto = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.SUBJECT, recipient.ObjectId,
					"SendPasswordEmails");

				if (configDto.IsIntParam1True)
				{
					reset = "true";
				}

				hashtable["ResetPassword"] = reset;

			}
			else if (queueEntry.EmailType == "Mention")
			{
				hashtable["Review"] = review;

				var sender = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.SubjectId, false);
				hashtable["Sender"] = sender;

				var recipient = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.RecipientId, false);
				hashtable["Recipient"] = recipient;

				var document =
					_bsMgr.GetDocument(_bsMgr.AuthenticationManager.GetSysadminLoginContext(), queueEntry.DocumentId, queueEntry.ReviewId);
				// The document's format chooses which file format adapter builds the link to the
				// comment.
				hashtable["Mention"] = GetMentionEmailXmlElement(queueEntry, document.FormatName);
			}

			else if (queueEntry.EmailCategory == "Review")
			{
				// The tenant context is worked out again from the participant's subject and the
				// review's documents, replacing the owner-based value.
				var participant = _bsMgr.ReviewManager.GetParticipant(null, queueEntry.ParticipantId);
				var participantSubject = _bsMgr.UserManager.GetSubject((RdbTransaction)null, participant.SubjectId, true);
				Subject sender = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.SubjectId, false);
				Subject recipient = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.RecipientId, false);
				IList<Document> documents = _bsMgr.ReviewManager.ListDocuments((RdbTransaction)null, review.ObjectId, true, true);
				tenantContext = _bsMgr.UserManager.GetSubjectExtSourceBestMatchUsingDocuments(null,
					participant.SubjectId, documents);
				hashtable["Review"] = review;
				hashtable["Participant"] = participant;
				hashtable["Participant.Subject"] = participantSubject;
				var statusCodeCache = new StatusCodeCache(_bsMgr.ListStatusCodes());
				hashtable["Participant.SubjectStatus"] = statusCodeCache.GetStatusCodeDesc("P", participant.Status);
				hashtable["Owner"] = owner;
				hashtable["Sender"] = sender;
				hashtable["Recipient"] = recipient;
				LoginContext sysadminLoginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
				// Checked before the type-specific lookups below, so a recipient with emails
				// disabled causes no further queries.
				if (_bsMgr.SystemConnectorDisableEmailsSupported(sysadminLoginContext, tenantContext, queueEntry.ReviewId,
					queueEntry.RecipientId, queueEntry.EmailCategory, queueEntry.EmailType))
				{
					//email disabled for this user
					return;
				}

				if (queueEntry.EmailType == "Invitation")
				{
					hashtable["Participants"] = GetAllPartipantsInXml(review, participant);
					hashtable["Capacity"] = GetSavedCapacity(_bsMgr, participant);
				}
				else if (queueEntry.EmailType == "Reminder")
				{
					hashtable["Capacity"] = GetSavedCapacity(_bsMgr, participant);
				}

				// DelegationType is set only when this participant was delegated by the sender and
				// the sender is a participant of the review. It is Simple when sender and
				// participant are both manager delegators or the sender's role is Delegated, and
				// Managerial otherwise.
				Participant senderParticipant =
					_bsMgr.ParticipantManager.GetParticipant(null, queueEntry.ReviewId, queueEntry.SenderId);
				if (sender != null && participant.DelegatedBy == sender.ObjectId && senderParticipant != null)
				{
					if ((senderParticipant.ManagerDelegator &&
					     senderParticipant.ManagerDelegator == participant.ManagerDelegator) ||
					     senderParticipant.Role == "Delegated")
					{
						hashtable["DelegationType"] = DelegationManager.DelegationType.Simple.ToString();
					}
					else
					{
						hashtable["DelegationType"] = DelegationManager.DelegationType.Managerial.ToString();
					}
				}

				// For Watch emails, IntParam2 holds the subject id of the commenter.
				if (queueEntry.EmailType.Equals("Watch"))
				{
					var watchSettings = _bsMgr.SettingsManager.GetSettings(null, null, "Participant", participant.ObjectId,
						"Watch", false);
					hashtable["WatchSettings"] = watchSettings;
					var commenter = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.IntParam2, false);
					hashtable["Commenter.Subject"] = commenter;
				}

				//send the email if the subject account is active
				if (!_bsMgr.UserManager.IsSubjectActive(null, participantSubject.ObjectId))
				{
					//we dont send email to non-active user
					return;
				}

				// For edit emails IntParam2 is the edit zone id, and the contributor is the first
				// checked-out edit role on that zone.
				if (queueEntry.EmailType == "EditAllocate" || queueEntry.EmailType == "EditPublish" ||
				    queueEntry.EmailType == "EditRevise")
				{
					XElement editZoneConfigXml = _bsMgr.ZoneManager.GetZoneAsXml(null, queueEntry.IntParam2, "EditZone");
					hashtable["EditZone"] = editZoneConfigXml;
					//there is no "Contributor" for EditAllocate
					if (queueEntry.EmailType == "EditPublish" || queueEntry.EmailType == "EditRevise")
					{
						//set the contributor
						if (editZoneConfigXml != null)
						{
							ExtendedEditRoleDTO contributor =
								_bsMgr.ZoneManager.ListExtendedEditRoles(null, new ListExtendedEditRoleDTO
								{
									EditId = queueEntry.IntParam2,
									CheckOut = true,
								}).FirstOrDefault();
							if (contributor != null)
							{
								//FullName and Email
								Subject editContributor = _bsMgr.UserManager.GetSubject((RdbTransaction)null, contributor.SubjectId,
									false);
								if (editContributor != null)
								{
									hashtable["EditZone.Contributor"] = editContributor;
								}
							}
							else
							{
								//the subject might already be deleted, so provide an empty name
								//to prevent an exception
								if (owner != null)
								{
									Subject dummyEditZoneOwner = owner;
									dummyEditZoneOwner.FullName = "";
									hashtable["EditZone.Contributor"] = dummyEditZoneOwner;
								}
							}
						}
					}
				}
			}
			else
			{
				// Admin emails: IntParam2 names a further Subject exposed as User, and the
				// recipient's first external source for the tenant is exposed as
				// RecipientExtSource. Inactive recipients get nothing.
				Subject sender = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.SubjectId, false);
				Subject recipient = _bsMgr.UserManager.GetSubject((RdbTransaction)null, queueEntry.RecipientId, true);

				var user = (Subject)_businessObjectMgr.GetBusinessObject(null, typeof(Subject), queueEntry.IntParam2);

				tenantContext = _bsMgr.UserManager.GetSubjectExtSourceBestMatchUsingDocuments(null, recipient.ObjectId,
					null);

				//send the email if the subject account is active
				if (!_bsMgr.UserManager.IsSubjectActive(null, recipient.ObjectId))
				{
					return;
				}

				hashtable["RecipientExtSource"] = recipient.GetFirstSubjectExtSource(tenantContext);

				hashtable["Recipient"] = recipient;
				hashtable["Sender"] = sender;
				hashtable["User"] = user;

				// Reset links exist only for natively authenticated recipients; others get NoToken
				// 'true'. PasswordResetHour divides the configured minutes by 60, so 1440 gives
				// '24', and 1440 is also the default handed to ParseOptionalInt.
				if (queueEntry.EmailType.Equals("PasswordReset") || queueEntry.EmailType.Equals("NewUser"))
				{
					if (recipient.NativeExtSource != null)
					{
						hashtable["PasswordResetToken"] = MakePasswordResetToken(recipient);
						hashtable["PasswordResetHour"] = (Utils.ParseOptionalInt(_bsMgr.ConfigManager.GetConfig("Tara.Email.PasswordLinkExpiry")
							, 1440) / 60).ToString();
						hashtable["NoToken"] = "false";
					}
					else
					{
						hashtable["NoToken"] = "true";
					}
				}
				else if (queueEntry.EmailType.Equals("Digest"))
				{
					// A Digest email is dropped when there is no digest for the recipient.
					var digest = _bsMgr.QueueManager.GetDailyDigest(queueEntry.RecipientId);
					if (digest == null)
					{
						return;
					}

					hashtable["Digest"] = digest;
				}
			}

			hashtable["EmailQueueEntry"] = queueEntry;
			_bsMgr.EmailManager.SendEmail(tenantContext, queueEntry.EmailType,
				hashtable, null, fileRefs);
		}

		/// <summary>
		/// Flattens the participant list into a single text attribute. Each line holds the full
		/// name, a mark if the participant was delegated, ' - ' and the role, plus ' (+P)' for a
		/// manager delegator, for example '&lt;name&gt; - &lt;role&gt; (+P) '.
		/// </summary>
		internal XmlElement GetAllPartipantsInXml(Review review, Participant participant)
		{
			var builder = new StringBuilder();
			List<Participant> participants = _bsMgr.ReviewManager.ListParticipants(review, participant, true);
			foreach (Participant item in participants)
			{
				builder.Append(item.Subject.FullName);
				if (item.DelegatedBy != 0)
				{
					// needs HttpUtility to decode this character because it is masked as &amp;
					builder.Append(HttpUtility.HtmlDecode(" &#948;"));
				}
				builder.Append(" - ").Append(item.Role);
				if (item.ManagerDelegator)
				{
					builder.Append(" (+P)");
				}
				builder.AppendLine(" ");
			}

			// Create XML element that will contain the participant names
			var xmlDocument = new XmlDocument();
			XmlElement participantsXmlElement = xmlDocument.CreateElement("Participants");
			XmlAttribute listNameAttribute = xmlDocument.CreateAttribute("NameList");
			listNameAttribute.Value = builder.ToString();
			participantsXmlElement.Attributes.Append(listNameAttribute);
			xmlDocument.AppendChild(participantsXmlElement);

			return xmlDocument.DocumentElement;
		}

		/// <summary>
		/// Returns an empty string for a null participant or when capacity is disabled for the
		/// review; otherwise it returns the trimmed capacity, or an empty string when the capacity
		/// is null.
		/// </summary>
		internal string GetSavedCapacity(BSManager bsMgr, Participant participant)
		{
			if (participant == null)
			{
				return "";
			}

			LoginContext sysadminLoginContext = bsMgr.AuthenticationManager.GetSysadminLoginContext();
			bool isCapacityEnabled = _bsMgr.IsCapacityEnabled(sysadminLoginContext, participant.ReviewId);
			string retVal = isCapacityEnabled ? participant.Capacity?.Trim() ?? "" : "";
			log.Debug("isCapacityEnabled : " + isCapacityEnabled + " participant.Capacity: " + participant.Capacity);
			return retVal;
		}

		/// <summary>
		/// Builds a Mention element whose CommentText comes from MentionNotifier and whose
		/// CommentUrl comes from the format adapter; IntParam2 feeds both, and StringParam4 is
		/// passed to the URL builder.
		/// </summary>
		private XmlElement GetMentionEmailXmlElement(QueueEntry queueEntry, string documentFormatName)
		{
			var xmlDocument = new XmlDocument();
			XmlElement mentionXmlElement = xmlDocument.CreateElement("Mention");

			XmlAttribute commentTextAttribute = xmlDocument.CreateAttribute("CommentText");
			var mentionedNotifier = new MentionNotifier(_bsMgr.UserManager, _bsMgr.CommentManager,
				_bsMgr.QueueManager);
			commentTextAttribute.Value = mentionedNotifier.GetMentionText(queueEntry.IntParam2);
			mentionXmlElement.Attributes.Append(commentTextAttribute);

			XmlAttribute commentUrlAttribute = xmlDocument.CreateAttribute("CommentUrl");
			BSFileFormatAdapter fileFormatAdapter = _bsMgr.FileFormatManager.GetFileFormatAdapter(documentFormatName);
			commentUrlAttribute.Value = fileFormatAdapter.GetNavigateToCommentUrl(queueEntry.ReviewId, queueEntry.DocumentId, 
				queueEntry.StringParam4, queueEntry.IntParam2);
			mentionXmlElement.Attributes.Append(commentUrlAttribute);

			xmlDocument.AppendChild(mentionXmlElement);
			return xmlDocument.DocumentElement;
		}

		/// <summary>
		/// Only natively authenticated users can get a token; anyone else raises TaraUserException.
		/// The token comes from the SelleTra connector through IRememberMe and stays valid for
		/// _passwordLinkExpiry.
		/// </summary>
		private string MakePasswordResetToken(Subject subject)
		{
			SubjectExtSource nativeExtSource = subject.NativeExtSource;
			if (nativeExtSource == null)
			{
				throw new TaraUserException(TaraUserExceptionCode.PASSWORD_ONLY_SUPPORTED_FOR_NATIVE_EXT_SOURCE,
					"Unable to send password reset email for user " + subject.ObjectId +
					      " as they are not authenticated by SelleTra", subject.ToString());
			}

			var selleTraConnector = (IRememberMe)_bsMgr.GetSystemConnector("SelleTra");
			return selleTraConnector.GetLoginToken((SubjectDTO)subject.GetDto(), (SubjectExtSourceDTO)nativeExtSource.GetDto(), _passwordLinkExpiry);
		}

		/// <summary>
		/// Runs in one transaction, so the row's final status and any error notification are
		/// committed together. Success marks C and clears OutputText, which removes the crash
		/// counter that ProcessQueue wrote. Failure marks F and, when there is a sender, queues a
		/// ReviewError or AdminError email back to that sender.
		/// </summary>
		private void TidyUpAferEmail(EmailQueueEntry queueEntry, Exception failure)
		{
			RdbTransaction trans = null;
			try
			{
				trans = _rdbMgr.GetTransaction();

				if (failure == null)
				{
					queueEntry.Status = "C";
					queueEntry.OutputText = null;
				}
				else
				{
					_bsMgr.LogEvent("Failed to send email :" + failure.ToString(),
						EventLogEntryType.Warning);
					queueEntry.Status = "F";
					queueEntry.OutputText = Utils.GetInnermostMessage(failure);

					// Queue an email to the sender explaining which email has failed
					if (queueEntry.SenderId != 0)
					{
						if (queueEntry.EmailCategory.Equals("Review"))
							_queueMgr.QueueSendReviewEmail(trans, queueEntry.ReviewId, 0, null, 0,
								queueEntry.ParticipantId, queueEntry.SenderId, "ReviewError", queueEntry.ReminderDays, null, null);
						else
							_queueMgr.QueueSendAdminEmail(trans, 0, queueEntry.SenderId, "AdminError", queueEntry.RecipientId, null, null);
					}
				}

				queueEntry.EndDate = DateTime.Now;
				queueEntry.UpdateInDb(trans);

				_rdbMgr.CommitTransaction(trans);
			}
			finally
			{
				_rdbMgr.CloseTransaction(trans);
			}
		}

		/// <summary>
		/// Exceptions from building or sending the email are caught so TidyUpAferEmail always
		/// records the outcome; only exceptions from TidyUpAferEmail itself reach ProcessQueue.
		/// </summary>
		private void ProcessSendEmail(QueueEntry queueEntry)
		{
			EmailQueueEntry emailQueueEntry = queueEntry.AsEmailQueueEntry;

			Exception failure = null;
			try
			{
				TryToSendEmail(emailQueueEntry);
			}
			catch (Exception ex)
			{
				failure = ex;
			}

			TidyUpAferEmail(emailQueueEntry, failure);
		}

		/// <summary>
		/// Things that get done (e.g. using startup system configuration options):
		/// 
		/// 1) Delete entries from the email queue that are older than a certain number of days
		/// 2) Process reminder records
		/// 3) Purge reviews that have been in Recycle Bin for a certain number of days
		/// 4) Purge documents that have been in Recycle Bin for a certain number of days
		/// </summary>
		private void ProcessPeriodic(QueueEntry queueEntry)
		{
			// The steps run in order inside one try, so an exception that escapes a step skips
			// every step after it. Most later steps catch their own errors, but CheckForOverdue,
			// DeleteOldEmailQueue and the query in SendReminders do not.
			try
			{
				CheckForOverdue();

				//1
				DeleteOldEmailQueue();
				//2
				SendReminders(queueEntry.RepeatInterval);

				//3
				ProcessPurgeRecycledReview();

				//4
				ProcessPurgeRecycledDocument();

				ProcessPurgeRecycledComposeDocument();

				AutoCompleteReview();

				AutoDeleteReview();

				ProcessPurgeExpiredLicense();

				//delete any directory created 30 days ago or more
				DeleteTempDirectory();

				// check if any user password is about to expire 
				ProcessPasswordExpiryReminder();
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing periodic queue entry :" + ex.ToString(),
					EventLogEntryType.Error);
			}
			finally
			{
				// a Queue Entry of type Periodic with a StringParam1 = 'runonce' is run once only and not re-queued
				if (queueEntry.StringParam1 == "runonce") 
					queueEntry.DeleteFromDb(null, null);
				else
					ReQueuePeriodicEntry(queueEntry);
			}
		}

		/// <summary>
		/// Runs in one transaction over every user-type and home-workgroup pair. Each user whose
		/// password is near expiry and has no marker yet gets one PasswordExpiry email, and a
		/// PasswordExpiryReminderSent setting is written in the same transaction so later runs skip
		/// that user. An exception is logged and the transaction is closed without a commit.
		/// </summary>
		private void ProcessPasswordExpiryReminder()
		{
			RdbTransaction trans = null;

			try
			{
				log.Debug("ProcessPasswordExpiryReminder : START");

				trans = _rdbMgr.GetTransaction();

				UserManager.DistinctUserTypeHomeWorkgroup[] distinctUserTypeHomeWorkgroups = _bsMgr.UserManager.GetDistinctUserTypesAndHomeWorkgroups(trans);			

				foreach(var distinctUserTypeHomeWorkgroup in distinctUserTypeHomeWorkgroups)
				{
					log.Debug(" ProcessPasswordExpiryReminder for HomeWordgroupId : " + distinctUserTypeHomeWorkgroup.HomeWorkgroupId);

					var users = _bsMgr.UserManager.GetUsersWithPasswordExpiration(trans, distinctUserTypeHomeWorkgroup, false, true);

					foreach (UserManager.PasswordExpirationResult user in users)
					{
						log.Debug("  ProcessPasswordExpiryReminder for subjectId : " + user.SubjectId);

						// Check if an email was sent earlier
						if (!HasPasswordExpirySettingEntry(trans,user.SubjectId))
						{
							log.Debug("  ProcessPasswordExpiryReminder QueueSendAdminEmail for subjectId : " + user.SubjectId);
							_bsMgr.QueueManager.QueueSendAdminEmail(trans, user.SubjectId, user.SubjectId, "PasswordExpiry", 0, null,
								_bsMgr.FormatDateForDisplay(user.PasswordExpiryReminderDate, true));

							var entry = (Settings)_bsMgr.BusinessObjectManager.CreateBusinessObject(typeof(Settings));
							entry.RefObjectType = "Subject";
							entry.RefObjectId = user.SubjectId;
							entry.EntryName = "PasswordExpiryReminderSent";
							entry.UpdateInDb(trans);
						}
					}
				}

				_rdbMgr.CommitTransaction(trans);
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing ProcessPasswordExpiryReminder : " + ex.ToString(), EventLogEntryType.Error);
			}
			finally
			{
				_rdbMgr.CloseTransaction(trans);
				log.Debug("ProcessPasswordExpiryReminder : END");
			}
			
		}

		/// <summary>
		/// True when a PasswordExpiryReminderSent setting exists for the subject. It is read inside
		/// the caller's transaction, so markers written earlier in the same run count.
		/// </summary>
		private bool HasPasswordExpirySettingEntry(RdbTransaction trans, int recipientId)
		{
			var settingStatement = new StringBuilder();
			settingStatement.Append("RefObjectType = ").Append(_rdbMgr.AddQuotes("Subject"))
				.Append(" AND RefObjectId = ").Append(recipientId.ToString())
				.Append(" AND EntryName = ").Append(_rdbMgr.AddQuotes("PasswordExpiryReminderSent"));

			var dataRecords = _bsMgr.DataStore.GetRecordList(trans, "Settings", null, null, settingStatement.ToString(), null);
			var settings = _businessObjectMgr.RecordListToObjectList<Settings>(dataRecords);
			return settings.Count > 0;
		}

		/// <summary>
		/// Completes (status T) non-multiphase reviews in O or C that are listed with
		/// ParentReviewId -1, once AutoCompleteDays have passed since the review's last activity
		/// and since its newest comment, unless mandatory metrics are empty. A missing
		/// configuration or -1 turns it off.
		/// </summary>
		private void AutoCompleteReview()
		{
			ConfigDTO autoCompleteDays =  _bsMgr.ConfigManager.GetConfiguration(null,null,ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID,
					"AutoCompleteDays");
			int autoCompleteDay = (autoCompleteDays != null) ? autoCompleteDays.IntParam1 : -1;
			if (autoCompleteDay == -1)
				return;

			var listReviewDto = new ListReviewDTO
			                    {
				                    ParentReviewId = -1,
				                    ReviewType = "Review",
				                    Status = new[]
				                             {
					                             "O", "C"
				                             }
			                    };

			LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
			ReviewDTO[] reviews = _bsMgr.ListReviews(loginContext, listReviewDto);
			foreach (ReviewDTO reviewDto in reviews)
			{
				var reviewFlow = (IReviewFlow)_businessObjectMgr.BSManager.GetReviewFlow(reviewDto.ReviewFlow);
				if (reviewFlow.IsMultiphase)
					continue;
				if (!IsReviewDueForAutoComplete(reviewDto, autoCompleteDay))
					continue;

				if (_bsMgr.ReviewMetricsManager.HasEmptyMandatoryReviewMetrics(reviewDto.ObjectId))
				{
					log.Debug("Auto complete of review: " + reviewDto.ObjectId + " stopped due to incomplete required review metrics");
					continue;
				}

				//a.) Get the latest comment update in the comment table related to the review id
				var comment = "Select max(UpdateDate) from T_Comment where ReviewId=" + reviewDto.ObjectId;
				RdbSelect sel = _rdbMgr.GetSelect(comment);
				try
				{
					while (sel.Reader.Read())
					{
						//b. If there are no comments related to the review id, the review is auto completed
						DateTime lastUpdate = _rdbMgr.FetchDateTimeValue(sel.Reader, 0);
						// The review is skipped only when it has a comment and the newest one is
						// younger than autoCompleteDay days; with no comment (MinValue) or an
						// older one it is completed. Example with 14 days: newest comment 10 days
						// old, skipped; 20 days old, completed.
						if ((lastUpdate != DateTime.MinValue) &&
						    ((lastUpdate == DateTime.MinValue) ||
						     (DateTime.Now < lastUpdate.AddDays(autoCompleteDay))))
						{
							continue;
						}
						//If day has pass comment update threshold, autocomplete the review
						reviewDto.Status = "T";
						// Each completion queues a ReviewAutoComplete email to the owner and, when
						// any connector keeps an external inbox, an inbox update for the review.
						_bsMgr.SaveReview(loginContext, reviewDto);

						// queue an email explaining what happened
						ParticipantDTO ownerParticipant =
							_bsMgr.GetParticipant(loginContext, reviewDto.ObjectId, reviewDto.OwnerId, false);
						_bsMgr.QueueManager.QueueSendReviewEmail(null, reviewDto.ObjectId, 0, null,
							loginContext.SubjectId, ownerParticipant.ObjectId, reviewDto.OwnerId,
							"ReviewAutoComplete", 0, null, null);

						//auto complete was done, we need to replicate this change
						//to any external copies of the inbox
						log.Debug("Replicate auto complete in any external copies of the inbox, review: "
							+ reviewDto.ObjectId
							+ " subject extSource: " + loginContext.SubjectExtSourceDTO.ExtSource);

						if (!_bsMgr.IsExternalInboxEnabledForAnySyscon())
						{
							continue;
						}
						_bsMgr.QueueManager.QueueExternalInboxUpdate(null, reviewDto.ObjectId);
						log.Debug("Auto complete of review: " + reviewDto.ObjectId + " queued");
					}
				}
				catch (Exception ex)
				{
					_bsMgr.LogEvent("Unexpected error processing auto complete review :" + ex,
						EventLogEntryType.Error);
				}
				finally
				{
					_rdbMgr.CloseSelect(sel);
				}
			}

		}

		/// <summary>
		/// The base date is UpdateDate when the review was updated on or after EndDate, and EndDate
		/// otherwise or when it was never updated. Counting days from EndDate with autoCompleteDays
		/// 14: updated on day 4, due from day 18; updated on day -3, due from day 14.
		/// </summary>
		private static bool IsReviewDueForAutoComplete(ReviewDTO review, int autoCompleteDays)
		{
			if (review.UpdateDate == DateTime.MinValue)
			{
				//review was not updated, 
				//use the review end date as an alternative
				if (DateTime.Now >= review.EndDate.AddDays(autoCompleteDays))
					return true;
			}
			else if (review.UpdateDate >= review.EndDate)
			{
				if (DateTime.Now >= review.UpdateDate.AddDays(autoCompleteDays))
					return true;
			}
			else
			{
				if (DateTime.Now >= review.EndDate.AddDays(autoCompleteDays))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Walks all completed (T) reviews. A review whose purge has failed too often is skipped. A
		/// failure on one review is stored in its UnsuccessfulReviewPurging setting, counts toward
		/// that limit and does not stop the rest. Turned off when AutoDeleteDays is missing or -1.
		/// </summary>
		public void AutoDeleteReview()
		{
			int autoDeleteReviewsProcessed = 0;
			int autoDeleteReviewsFailed = 0;
			int autoDeleteAttemptExceeded = 0;
			try
			{
				log.Info("AutoDeleteReview::Start");
				ConfigDTO autoDeleteDaysConfig = _bsMgr.ConfigManager.GetConfiguration(null, null
					, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AutoDeleteDays");

				int autoDeleteDays = (autoDeleteDaysConfig == null) ? -1 : autoDeleteDaysConfig.IntParam1;
				if (autoDeleteDays == -1)
				{
					log.Info("AutoDeleteReview::End - Auto-delete days disabled");
					return;
				}

				LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
				ReviewDTO[] reviews = GetCompletedReviews(loginContext);
				autoDeleteReviewsProcessed = reviews.Length;

				foreach (ReviewDTO reviewDto in reviews)
				{
					if(ExceedDeleteReviewAttempts(loginContext, reviewDto.ObjectId))
					{
						autoDeleteAttemptExceeded++;
						continue;
					}
					try
					{
						AutoDeleteReview(loginContext, reviewDto, autoDeleteDays);
					}
					catch (Exception ex)
					{
						SetUnsuccessfulReviewPurgingSetting(loginContext, reviewDto.ObjectId, ex);
						autoDeleteReviewsFailed++;
						_bsMgr.LogEvent(
							$"Unexpected error processing auto delete review {reviewDto.ObjectId}: {ex}", EventLogEntryType.Error);
					}
				}
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing auto delete review: " + ex,
					EventLogEntryType.Error);
			}
			finally
			{
				log.Info("AutoDeleteReview::End, total auto-delete reviews: " + autoDeleteReviewsProcessed + ", total reviews exceeded delete attempt: " + autoDeleteAttemptExceeded + ", total unsuccessful review purging: " + autoDeleteReviewsFailed);
			}
		}

		private ReviewDTO[] GetCompletedReviews(LoginContext loginContext)
		{
			var listReviewDto = new ListReviewDTO
			{
				ParentReviewId = -1,
				ReviewType = "Review",
				Status = new[] { "T" }
			};
			return _bsMgr.ListReviews(loginContext, listReviewDto);
		}

		/// <summary>
		/// The order matters. The checks come first: the per-review AutoDelete flag, a linked
		/// incomplete review, and checkouts the system connector cannot cancel. The reminder is
		/// considered on every run before the due date. Only once the review is due are the final
		/// email queued, pending emails flushed, the review deleted and external inboxes notified.
		/// </summary>
		private void AutoDeleteReview(LoginContext loginContext, ReviewDTO reviewDto
			, int autoDeleteDays)
		{
			ConfigDTO reviewAutoDeleteConfig = _bsMgr.GetConfiguration(loginContext
				, ObjectType.REVIEW, reviewDto.ObjectId, "AutoDelete");
			if (!reviewAutoDeleteConfig.IsIntParam1True)
			{
				log.Debug($"AutoDeleteReview: Review {reviewDto.ObjectId} has auto delete disabled");
				return;
			}

			if (HasNewerIncompleteLinkedReview(loginContext, reviewDto.ObjectId))
			{
				log.Debug($"AutoDeleteReview: Review {reviewDto.ObjectId} has a linked review");
				return;
			}

			if (!WillSysconAllowReviewToBeAutoDeleted(loginContext, reviewDto.ObjectId))
			{
				log.Debug($"AutoDeleteReview: Review {reviewDto.ObjectId} is locked by syscon and can't be unlocked");
				return;
			}

			DateTime dueDate = GetAutoDeleteReviewDueDate(reviewDto, autoDeleteDays);

			// Lazy, so the owner's participant record is looked up at most once, and only when the
			// reminder or the final email needs it.
			var participantId =
				new Lazy<int>(
					() =>
						_bsMgr.GetParticipant(loginContext, reviewDto.ObjectId, reviewDto.OwnerId, false).ObjectId);
			QueueAutoDeleteReviewReminderEmail(loginContext, reviewDto.ObjectId, reviewDto.OwnerId
				, dueDate, () => participantId.Value);

			// Compared with the injected clock, the same one the reminder window uses.
			if (_getCurrentTime() < dueDate)
			{
				log.Debug($"AutoDeleteReview: Review {reviewDto.ObjectId} is not due for auto delete until {dueDate}");
				return;
			}

			QueueAutoDeleteReviewEmail(loginContext, reviewDto, participantId.Value);
			// Queued emails for the review, including the notice queued just above, are sent now
			// while the review still exists.
			SendPendingEmailsBeforeAutoDeleteReview(loginContext, reviewDto.ObjectId);
			log.Debug($"AutoDeleteReview: Deleting review {reviewDto.ObjectId}");
			_bsMgr.DeleteReview(loginContext, reviewDto.ObjectId);
			QueueAutoDeleteReviewForExternalInbox(loginContext, reviewDto.ObjectId);
		}

		/// <summary>
		/// Allowed when every document is either not checked out in its external system or can be
		/// cancelled by the sysadmin; a review with no documents is allowed.
		/// </summary>
		private bool WillSysconAllowReviewToBeAutoDeleted(LoginContext loginContext
			, int reviewId)
		{
			var documents = _bsMgr.ReviewManager.ListDocuments((RdbTransaction)null, reviewId, true, true)
				.Cast<Document>();
			return documents.All(o => WillSysconAllowDocumentToBeAutoDeleted(loginContext, o));
		}

		private bool WillSysconAllowDocumentToBeAutoDeleted(LoginContext loginContext, Document document)
		{
			if (!_bsMgr.IsDocumentCheckedOut(loginContext, document.ExtSource, document.ExtRef))
			{
				return true;
			}

			return _bsMgr.CanSysadminCancelDocument(loginContext, document.ExtSource, document.ExtRef);
		}

		/// <summary>
		/// Only rows that have not finished (EndDate still MinValue) are sent, through the same
		/// ProcessSendEmail path the queue uses, so each ends as C or F.
		/// </summary>
		private void SendPendingEmailsBeforeAutoDeleteReview(LoginContext loginContext, int reviewId)
		{
			EmailQueueEntryDTO[] emailsQueued = _bsMgr.ListReviewEmailQueue(loginContext, reviewId);
			foreach (var id in emailsQueued.Select(x => x.ObjectId))
			{
				var queueEntry = (QueueEntry)_businessObjectMgr.GetBusinessObject(null, typeof(QueueEntry), id);
				if (queueEntry != null && queueEntry.EndDate == DateTime.MinValue)
				{
					ProcessSendEmail(queueEntry);
				}
			}
		}

		/// <summary>
		/// A reminder is queued once the due date falls within AutoDeleteReminder days and no
		/// reminder row exists yet. Example: reminder 7 and due on day 30, so every run from day 23
		/// qualifies and the first one queues it. A negative or missing setting turns reminders
		/// off.
		/// </summary>
		private void QueueAutoDeleteReviewReminderEmail(LoginContext loginContext, int reviewId
			, int reviewOwnerId
			, DateTime dueDate, Func<int> getParticipantId)
		{
			ConfigDTO autoDeleteReminderDaysConfig = _bsMgr.ConfigManager.
			    GetConfiguration(null, null,
			        ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "AutoDeleteReminder");

			int autoDeleteReminderDays = (autoDeleteReminderDaysConfig == null) 
			    ? -1 : autoDeleteReminderDaysConfig.IntParam1;
			if (autoDeleteReminderDays >= 0
				&& _getCurrentTime().AddDays(autoDeleteReminderDays) >= dueDate
				&& !IsAutoDeleteReviewReminderEmailQueued(loginContext, reviewId))
			{
				//there's no unsent auto-delete reminder emails queued, 
				//queue the auto delete reminder email
				_bsMgr.QueueManager.QueueSendReviewEmail(null, reviewId, 0, null
					, loginContext.SubjectId, getParticipantId(), reviewOwnerId
					, "ReviewAutoDelete", autoDeleteReminderDays, null
					, "ReviewAutoDeleteReminder");
			}
		}

		private void QueueAutoDeleteReviewEmail(LoginContext loginContext, ReviewDTO reviewDto, int participantId)
		{
			_bsMgr.QueueManager.QueueSendReviewEmail(null, reviewDto.ObjectId, 0, null
				, loginContext.SubjectId, participantId, reviewDto.OwnerId
				, "ReviewAutoDelete", 0, null
				, "ReviewAutoDelete");
		}

		/// <summary>
		/// Reminders are told apart from the final notice by TextParam1, since both use EmailType
		/// ReviewAutoDelete; a reminder row counts whether it was sent or not.
		/// </summary>
		private bool IsAutoDeleteReviewReminderEmailQueued(LoginContext loginContext, int reviewId)
		{
			EmailQueueEntryDTO[] emailsQueued = _bsMgr.ListReviewEmailQueue(loginContext, reviewId);
			return emailsQueued.Any(e => e.EmailType == "ReviewAutoDelete"
				&& e.TextParam1 == "ReviewAutoDeleteReminder");
		}

		/// <summary>
		/// Same rule as IsReviewDueForAutoComplete but based on CompleteDate: the later of
		/// UpdateDate and CompleteDate plus autoDeleteDays, or CompleteDate plus autoDeleteDays
		/// when the review was never updated.
		/// </summary>
		private static DateTime GetAutoDeleteReviewDueDate(ReviewDTO reviewDto, int autoDeleteDays)
		{
			if (reviewDto.UpdateDate == DateTime.MinValue)
			{
				//review was not updated, 
				//use the review complete date as an alternative
				return reviewDto.CompleteDate.AddDays(autoDeleteDays);
			}

			if (reviewDto.UpdateDate >= reviewDto.CompleteDate)
				return reviewDto.UpdateDate.AddDays(autoDeleteDays);

			return reviewDto.CompleteDate.AddDays(autoDeleteDays);
		}

		/// <summary>
		/// True when any link setting of the review's documents, other than those marked New,
		/// points through IntParam1 at a document whose review has no CompleteDate yet.
		/// </summary>
		private bool HasNewerIncompleteLinkedReview(LoginContext loginContext
			, int reviewId)
		{
			ReviewDocumentDTO[] reviewDocumentDtos = _bsMgr.ListReviewDocuments(loginContext, reviewId, false, true);

			foreach (ReviewDocumentDTO item in reviewDocumentDtos)
			{
				IList<Settings> docSettings = _bsMgr.SettingsManager.ListDocumentLinkSettings(null, item.DocumentId, null, 0, -1);
				foreach(Settings settings in docSettings)
				{
					bool isNewReview = settings.StringParam1 == "New";
					if (!isNewReview)
					{
						DocumentDTO oldDoc = _bsMgr.GetDocument(loginContext, settings.IntParam1);
						ReviewDTO oldReview = _bsMgr.GetReview(loginContext, oldDoc.ReviewId);
						if (oldReview.CompleteDate == DateTime.MinValue)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private void QueueAutoDeleteReviewForExternalInbox(LoginContext loginContext, int reviewId)
		{
			log.Debug("Replicate auto deletion in any external copies of the inbox, review: "
			          + reviewId
			          + " subject extSource: " + loginContext.SubjectExtSourceDTO.ExtSource);
			if (_bsMgr.IsExternalInboxEnabledForAnySyscon())
			{
				_bsMgr.QueueManager.QueueExternalInboxUpdate(null, reviewId);
				log.Debug("Auto delete of review: " + reviewId + " queued");
			}
		}

		/// <summary>
		/// If the due date is past today, set the review status to overdue.
		/// </summary>
		private void CheckForOverdue()
		{
			// Marks P reviews whose EndDate has passed as O (overdue) in a single UPDATE.
			log.Debug("CheckForOverdue");

			var statement1 = new StringBuilder();

			statement1.Append("SELECT objectid FROM T_Review")
				.Append(" WHERE Status=").Append(_rdbMgr.AddQuotes("P"))
				.Append(" AND EndDate<").Append(_rdbMgr.AddQuotes(DateTime.Now, true));

			// Ids are read before the UPDATE because afterwards they no longer match Status P;
			// they are needed only to queue external inbox updates.
			var reviewId = _rdbMgr.SelectSingleIntColumn(null, statement1.ToString());

			var statement = new StringBuilder();
			statement.Append("UPDATE T_Review SET Status=").Append(_rdbMgr.AddQuotes("O"))
				.Append(" WHERE Status=").Append(_rdbMgr.AddQuotes("P"))
				.Append(" AND EndDate<").Append(_rdbMgr.AddQuotes(DateTime.Now, true));
			_rdbMgr.UpdateRows(null, statement.ToString());

			//a status change was done, we need to replicate this change
			//to any external copies of the inbox
			if (_bsMgr.IsExternalInboxEnabledForAnySyscon())
			{
				log.Debug("Replicate the overdue status changes in any external copies of the inbox.");
				foreach (var id in reviewId)
				{
					_bsMgr.QueueManager.QueueExternalInboxUpdate(null, id);
					log.Debug("Status to overdue for review: " + id + " queued");
				}
			}

		}

		/// <summary>
		/// Delete entries from the queue that were executed more than a
		/// certain number of days ago.
		/// </summary>
		private void DeleteOldEmailQueue()
		{
			// Example: QueuePurgeTime 30 removes SendEmail rows whose due, start and end dates are
			// all more than 30 days old, with a null start or end counting as old. Other row types
			// are never purged here.
			var statement = new StringBuilder();

			var configDTO = _bsMgr.ConfigManager.GetConfiguration(null, null, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID,
				"QueuePurgeTime");
			string purgeTime = _rdbMgr.AddQuotes(DateTime.Now.AddDays(-configDTO.IntParam1), true);
			statement.Append("DELETE FROM T_QueueEntry WHERE QueueEntryType=").Append(_rdbMgr.AddQuotes("SendEmail"))
				.Append(" AND DueDate<").Append(purgeTime)
				.Append(" AND (StartDate is NULL or StartDate<").Append(purgeTime).Append(")")
				.Append(" AND (EndDate is NULL or EndDate<").Append(purgeTime).Append(")");
			_rdbMgr.UpdateRows(null, statement.ToString());
		}

		/// <summary>
		/// Send any reminders that need to go
		/// </summary>
		private void SendReminders(int repeatIntervalSeconds)
		{
			var statement = new StringBuilder();

			// Selects review EmailOptions Reminder settings not yet sent (IntParam2 0) whose
			// reminder time, EndDate minus IntParam1 hours, has passed. A 0-hour reminder is taken
			// one repeat interval early, so it goes out in the last run before the end date.
			// Example: IntParam1 24 and an end at hour 100 give a reminder in the first run after
			// hour 76.
			statement.Append("s.RefObjectType = ").Append(_rdbMgr.AddQuotes("Review"))
				.Append(" AND s.RefObjectId = r.ObjectId")
				.Append(" AND s.EntryName = ").Append(_rdbMgr.AddQuotes("EmailOptions"))
				.Append(" AND s.IntParam2 = 0")
				.Append(" AND s.StringParam1 = ").Append(_rdbMgr.AddQuotes("Reminder"))
				.Append(" AND ((s.IntParam1 = 0")
				.Append(" AND ").Append(_rdbMgr.DoSubstractHours("r.EndDate", "s.IntParam1"))
				.Append(" < ").Append(_rdbMgr.AddQuotes(DateTime.Now.AddSeconds(repeatIntervalSeconds), true))
				.Append(")")
				.Append(" OR ")
				.Append("(").Append(_rdbMgr.DoSubstractHours("r.EndDate", "s.IntParam1"))
				.Append(" < ").Append(_rdbMgr.AddQuotes(DateTime.Now, true))
				.Append("))");

			IList<DataRecord> dataRecords = _bsMgr.DataStore.GetRecordList(null, "Settings",
				"s", "T_Review r", statement.ToString(), null);
			IList<Settings> settings =
				_businessObjectMgr.RecordListToObjectList<Settings>(dataRecords);
			foreach (Settings setting in settings)
			{
				RdbTransaction trans = null;
				try
				{
					trans = _rdbMgr.GetTransaction();
					ProcessEmailOptions(trans, setting);
					// Marking IntParam2 in the same transaction as the queued emails makes each
					// setting fire once; if queueing throws, nothing is committed and the setting
					// is tried again in the next run.
					setting.IntParam2 = 1;
					setting.UpdateInDb(trans);
					_rdbMgr.CommitTransaction(trans);
				}
				catch (Exception ex)
				{
					_bsMgr.LogEvent("Unexpected error processing send reminders :" + ex.ToString(),
						EventLogEntryType.Error);
				}
				finally
				{
					_rdbMgr.CloseTransaction(trans);
				}
			}
		}

		/// <summary>
		/// Deletes the workgroup of every expired licence, each in its own transaction, except
		/// workgroup 1.
		/// </summary>
		private void PurgeExpiredLicenses()
		{
			try
			{
				IList<LicenseFileDTO> expiredLicenseFiles = _bsMgr.LicenseFileManager.GetExpiredLicenseFileDtos(null, true);

				LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
				foreach (LicenseFileDTO licenseFile in expiredLicenseFiles)
				{
					RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);
					try
					{
						int workgroupId = licenseFile.WorkgroupId;
						if (workgroupId != 1)
						{
							Workgroup workgroup = _bsMgr.WorkgroupManager.GetWorkgroup(trans, workgroupId);
							if (workgroup != null)
							{
								workgroup.DeleteFromDb(trans, loginContext);
							}
						}

						_rdbMgr.CommitTransaction(trans);
					}
					finally
					{
						_rdbMgr.CloseTransaction(trans);
					}
				}
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing purge expired licenses :" + ex.ToString(),
					EventLogEntryType.Error);
			}
		}

		/// <summary>
		/// Queues a Reminder email to each participant not yet in status C, only for reviews in P
		/// or O that are not deleted; the setting's IntParam1 is passed on as the reminder value.
		/// </summary>
		private void ProcessEmailOptions(RdbTransaction trans, Settings setting)
		{
			Review review = _bsMgr.ReviewManager.GetReview(trans, setting.RefObjectId);
			if (!(review.Status.Equals("P") ||
			      (review.Status.Equals("O"))) || review.Deleted == 1)
				return;

			IList<Participant> participants = _bsMgr.ReviewManager.ListParticipants(trans, setting.RefObjectId, 0, false);
			string emailCategory = "Reminder";

			foreach (Participant participant in participants)
			{
				// Only send a reminder if they haven't done the task
				if (!participant.Status.Equals("C"))
					_queueMgr.QueueSendReviewEmail(trans, setting.RefObjectId, 0, null, review.OwnerId, participant.ObjectId,
						participant.SubjectId, emailCategory, setting.IntParam1, null, null);
			}
		}

		/// <summary>
		/// Decide how long to wait between retries.
		/// </summary>
		/// <param name="previousIntervalValue"></param>
		/// <returns></returns>
		private int GetNextRepeatIntervalIncreament(int previousIntervalValue)
		{
			//in secs, 0 sec, 1 sec, 30sec, 60sec, 5mins, 10mins
			int[] repeatInterval = {0, 1, 30, 60, 300, 600};
			// Back-off ladder in seconds: 0, 1, 30, 60, 300, 600, and after 600 the value stays at
			// 600. A value not on the ladder, such as 45, is returned unchanged.
			int previousIndex = Array.IndexOf(repeatInterval, previousIntervalValue);

			if (previousIndex + 1 == repeatInterval.Length || previousIndex == -1) //last repeat
			{
				return previousIntervalValue;
			}

			return (int)repeatInterval.GetValue(previousIndex + 1);
		}

		/// <summary>
		/// Pushes the review's state to every non-native connector and each of its login sources.
		/// When a connector uses sessions, the sysadmin is logged into and out of the external
		/// system. The previous session is restored in finally, so the shared sysadmin context is
		/// left as it was found.
		/// </summary>
		private void ProcessExternalInboxUpdate(QueueEntry queueEntry)
		{
			try
			{
				LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
				SystemConnectorDTO[] sysconns = _bsMgr.ListSystemConnectors();

				foreach (SystemConnectorDTO sysconn in sysconns)
				{
					if (sysconn.IsNativeConnector) continue;

					log.Info ("Starting external Inbox update for system connector "
					          + sysconn.ConnectorName + ", review id " + queueEntry.ReviewId);
					foreach (NameValueDTO loginSource in sysconn.LoginSources)
					{
						AbstractExternalSessionData oldExternalSession = loginContext.ExternalSession;

						string modifiedExtSource = ExtSourceObj.MakeString(sysconn.ConnectorName,
							loginSource.Value);

						try
						{
							if (sysconn.UsesExternalSessions && _bsMgr.IsSysAdmin(loginContext))
							{
								loginContext.ExternalSession = _bsMgr.LoginSysadminIntoExternalSystem(
									loginContext, modifiedExtSource);
							}

							_bsMgr.HandleExternalInboxChange(loginContext, modifiedExtSource, queueEntry.ReviewId);
						}
						finally
						{
							if (sysconn.UsesExternalSessions && _bsMgr.IsSysAdmin(loginContext))
							{
								try
								{
									_bsMgr.LogoutSysadminFromExternalSystem(loginContext, modifiedExtSource,
										loginContext.ExternalSession);
								}
								catch (Exception exLogout)
								{
									log.Debug("Unable to log sysadmin out" + exLogout);
								}
							}
							loginContext.ExternalSession = oldExternalSession;
						}

						log.Info ("Completed external Inbox update for system connector "
						          + sysconn.ConnectorName + ", review id " + queueEntry.ReviewId);
					}
				}

				//we delete the QueueEntry if error did not happen, and we should not 
				//requeue, time we don't want it to repeat over and over for same process 
			    queueEntry.DeleteFromDb(null, loginContext);
			}
			catch (Exception exExternalInboxUpdate)
			{
				// increase the interval by one level up
				queueEntry.RepeatInterval = GetNextRepeatIntervalIncreament(queueEntry.RepeatInterval);
				queueEntry.IntParam1++; //number of attempts
				// On failure the row is kept and retried with a longer interval, with IntParam1
				// counting attempts. UpdateInDb must come before ReQueuePeriodicEntry because that
				// method reloads the row; the message is written afterwards because re-queueing
				// clears OutputText. Example: a first failure with interval 0 is retried after 1
				// second with IntParam1 at 1.
				queueEntry.UpdateInDb();
				ReQueuePeriodicEntry(queueEntry);

				string errorMessage = "Queue Entry " + queueEntry.ObjectId + " not processed after "
				+ queueEntry.IntParam1 + " attempt(s), due to... \r\n" +
				          Utils.GetInnermostMessage(exExternalInboxUpdate);

				_bsMgr.LogEvent(errorMessage, EventLogEntryType.Error);
				queueEntry.OutputText = errorMessage;
				queueEntry.UpdateInDb();
			}
		}

		/// <summary>
		/// Queues one Digest admin email per subject whose Digest configuration is 1 and who may
		/// receive emails, all in one transaction; whether there is any content is checked only
		/// when each email is sent.
		/// </summary>
		private void ProcessDigest(QueueEntry queueEntry)
		{
			RdbTransaction trans = _rdbMgr.GetTransaction();
			try
			{
				IList<Subject> subjects =
					_businessObjectMgr.GetObjectList<Subject>(null, "Subject", null, null, null, null);
				foreach (Subject subject in subjects)
				{
					ConfigDTO config = _bsMgr.ConfigManager.GetConfiguration(trans, null,
						ObjectType.SUBJECT, subject.ObjectId, "Digest");
					if (config != null && config.IntParam1 == 1)
					{
						if (_bsMgr.ConfigManager.CanSendEmailsForUser(trans, null, subject.ObjectId))
						{
							_queueMgr.QueueSendAdminEmail(trans, subject.ObjectId, subject.ObjectId, "Digest", 0, null, null);
						}
					}
				}
				_rdbMgr.CommitTransaction(trans);
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing digest queue entry :" + ex.ToString(),
					EventLogEntryType.Error);
			}
			finally
			{
				_rdbMgr.CloseTransaction(trans); 
				if (queueEntry.StringParam1 == "runonce") 
					queueEntry.DeleteFromDb(null, null);
				else
					ReQueuePeriodicEntry(queueEntry);
			}
		}

		/// <summary>
		/// Each recycle-bin row whose DueDate plus IntParam1 days has passed deletes its review in
		/// a transaction of its own. Failures are recorded per review, and a review over the limit
		/// is skipped on later runs. The workgroups of purged reviews are collected, and a second
		/// transaction then deletes any taskgroup left with no reviews.
		/// </summary>
		private void ProcessPurgeRecycledReview()
		{
			int purgeRecycledReviewCount;
			int eligibleReviewsForPurge = 0;
			int unsuccessfulReviewPurgingCount = 0;
			LoginContext sysAdminCtx = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
			var workgroupsToDelete = new List<int>();
			try
			{
				log.Info("PurgeRecycledReview::Start");
				IList<QueueEntry> queues = _businessObjectMgr.ListPurgeRecycledReviewQueue(null);
				purgeRecycledReviewCount = queues.Count;
				IList<QueueEntryDTO> queueEntryDtos = BusinessObjectManager.BusinessObjectsToDtos<QueueEntryDTO>(queues);

				foreach (QueueEntryDTO queueEntry in queueEntryDtos)
				{
					if (DateTime.Now >= queueEntry.DueDate.AddDays(queueEntry.IntParam1))
					{
						if(ExceedDeleteReviewAttempts(sysAdminCtx, queueEntry.ReviewId))
						{
							continue;
						}

						RdbTransaction trans = _rdbMgr.GetTransaction(sysAdminCtx);
						try
						{
							log.Debug("Purging the expired review");
							++eligibleReviewsForPurge;
							Review review = _bsMgr.ReviewManager.GetReview(trans, queueEntry.ReviewId);
							review.DeleteFromDb(trans, sysAdminCtx);
							workgroupsToDelete.Add(review.WorkgroupId);

							//a purge was made, we need to replicate this change
							//to any external copies of the inbox
							log.Debug("Replicate auto purge of recycled reviews in any external copies of the inbox, review: "
							          + queueEntry.ReviewId
							          + " subject extSource: " + sysAdminCtx.SubjectExtSourceDTO.ExtSource);
							if (_bsMgr.IsExternalInboxEnabledForAnySyscon())
							{
								_bsMgr.QueueManager.QueueExternalInboxUpdate(trans, queueEntry.ReviewId);
								log.Debug("Auto purge of review: " + queueEntry.ReviewId + " queued");
							}

							_rdbMgr.CommitTransaction(trans);
						}
						catch (Exception ex)
						{
							// Closed and set to null before recording the failure, so
							// SetUnsuccessfulReviewPurgingSetting runs outside the failed
							// transaction.
							_rdbMgr.CloseTransaction(trans);
							trans = null;
							SetUnsuccessfulReviewPurgingSetting(sysAdminCtx, queueEntry.ReviewId, ex);
							++unsuccessfulReviewPurgingCount;
							_bsMgr.LogEvent(
								"Unexpected error processing purge recycle review (Review ID: " + queueEntry.ReviewId + ") :" + ex,
								EventLogEntryType.Error);
						}
						finally
						{
							log.Info("PurgeRecycledReview::End, total recycled reviews: " + purgeRecycledReviewCount + ", total reviews eligible for purge: " + eligibleReviewsForPurge + ", total unsuccessful review purging: " + unsuccessfulReviewPurgingCount);
							_rdbMgr.CloseTransaction(trans);
						}
					}
				}
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing purge recycle review :" + ex.ToString(),
				EventLogEntryType.Error);
			}

			log.Debug("Purging the taskgroup if no more review in it");

			//delete unwanted taskgroup
			RdbTransaction trans1 = _rdbMgr.GetTransaction(sysAdminCtx);
			try
			{
				foreach (int wId in workgroupsToDelete)
				{
					Workgroup workgroup = _bsMgr.WorkgroupManager.GetWorkgroup(trans1, wId);
					if (workgroup != null && workgroup.IsTaskgroup)
					{
						//the actual workgroup still exists,
						//we need to see if there's any review in this workgroup
						ListReviewDTO listReviewDto = new ListReviewDTO();
						listReviewDto.WorkgroupId = workgroup.ObjectId;
						ReviewDTO[] result = _bsMgr.ReviewManager.ListReviews(sysAdminCtx, listReviewDto);

						// A taskgroup is removed only when ListReviews returns no review at all
						// for it.
						if (!result.Any())
						{
							//no review found in the workgroup, 
							//we remove this task group
							workgroup.DeleteFromDb(trans1, sysAdminCtx);
						}
					}
				}
				_rdbMgr.CommitTransaction(trans1);
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent(
					"Unexpected error processing purge recycle review (deleting workgroup) :" + ex.ToString(),
					EventLogEntryType.Error);
			}
			finally
			{
				_rdbMgr.CloseTransaction(trans1);
			}
		}

		/// <summary>
		/// IntParam1 counts failed purges; at 3 (MAX_PROCESS_FAIL_RETRIES + 1) or more the review
		/// is no longer attempted. A missing setting means no failures.
		/// </summary>
		private bool ExceedDeleteReviewAttempts(LoginContext loginContext, int reviewId)
		{
			SettingsDTO dto = _bsMgr.GetSettings(loginContext, "Review", reviewId, "UnsuccessfulReviewPurging", false);
			if(dto != null && dto.IntParam1 >= QueueProcessor.MAX_PROCESS_FAIL_RETRIES + 1)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Each call adds one to the count and appends to TextParam1, so after two failures it
		/// reads '1) &lt;type&gt;: &lt;message&gt; 2) &lt;type&gt;: &lt;message&gt; '.
		/// </summary>
		private void SetUnsuccessfulReviewPurgingSetting(LoginContext loginContext, int reviewId, Exception ex)
		{
			log.Debug("QueueProcessor::SetUnsuccessfulReviewPurgingSetting (Review ID: " + reviewId + ")");
			var dto = _bsMgr.GetSettings(loginContext, "Review", reviewId, "UnsuccessfulReviewPurging", true);
			dto.IntParam1 += 1;
			dto.DateParam1 = DateTime.Now;
			dto.TextParam1 += dto.IntParam1 + ") " + ex.GetType() + ": " + ex.Message + " ";
			_bsMgr.SaveSettings(loginContext, dto);
		}

		/// <summary>
		/// Deletes documents whose recycle-bin row is older than DueDate plus IntParam1 days; the
		/// first exception stops the remaining deletions and is logged.
		/// </summary>
		private void ProcessPurgeRecycledDocument()
		{
			LoginContext sysAdminCtx = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
			RdbTransaction trans = _rdbMgr.GetTransaction(sysAdminCtx);

			try
			{
				IList<QueueEntry> queues = _businessObjectMgr.ListPurgeRecycleDocumentQueue(trans);
				IList<QueueEntryDTO> queueEntryDtos = BusinessObjectManager.BusinessObjectsToDtos<QueueEntryDTO>(queues);

				foreach (QueueEntryDTO queueEntry in queueEntryDtos)
				{
					if (DateTime.Now >= queueEntry.DueDate.AddDays(queueEntry.IntParam1))
					{
						Document document = _bsMgr.ReviewManager.GetDocument(trans, queueEntry.DocumentId);
						document.DeleteFromDb(null, sysAdminCtx);
					}
				}

			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing purge recycle document :" + ex.ToString(),
					EventLogEntryType.Error);
			}
			finally
			{
				_rdbMgr.CloseTransaction(trans);
			}
		}

		/// <summary>
		/// Only direct subdirectories of TempDir are checked, by creation time; files directly
		/// inside TempDir are left alone.
		/// </summary>
		private void DeleteTempDirectory()
		{
			try
			{
				string tempDir = _bsMgr.TempDir;
				DateTime thirtyDaysAgo = DateTime.Now.AddDays(-30);

				if (!string.IsNullOrEmpty(tempDir) && Directory.Exists(tempDir))
				{
					string[] dirs = Directory.GetDirectories(tempDir);
					foreach (var d in dirs)
					{
						DirectoryInfo di = new DirectoryInfo(d);
						if (di.CreationTime < thirtyDaysAgo)
						{
							Utils.DeleteDirectorySilent(d);
						}
					}
				}
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error deleteing temp directories :" + ex,
					EventLogEntryType.Error);
			}
		}

		/// <summary>
		/// Same rule as ProcessPurgeRecycledDocument, applied to the compose-document recycle list.
		/// </summary>
		private void ProcessPurgeRecycledComposeDocument()
		{
			LoginContext sysAdminCtx = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
			RdbTransaction trans = _rdbMgr.GetTransaction(sysAdminCtx);

			try
			{
				IList<QueueEntry> queues = _businessObjectMgr.ListPurgeRecycleAuthorQueue(trans);
				IList<QueueEntryDTO> queueEntryDtos = BusinessObjectManager.BusinessObjectsToDtos<QueueEntryDTO>(queues);

				foreach (QueueEntryDTO queueEntry in queueEntryDtos)
				{
					if (DateTime.Now >= queueEntry.DueDate.AddDays(queueEntry.IntParam1))
					{
						Document document = _bsMgr.ReviewManager.GetDocument(trans, queueEntry.DocumentId);
						document.DeleteFromDb(null, sysAdminCtx);
					}
				}

			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing purge recycled compose document :" + ex.ToString(),
					EventLogEntryType.Error);
			}
			finally
			{
				_rdbMgr.CloseTransaction(trans);
			}
		}

		/// <summary>
		/// A licence with ExpiryPurgePeriod 0 or more is purged once that many days have passed
		/// after its EndDate. Its workgroup and all descendants are gathered, their reviews are
		/// deleted (deleted ones included), and then the workgroups themselves go in one
		/// transaction. Example: with period 30 the purge happens on the first run more than 30
		/// days after expiry.
		/// </summary>
		private void ProcessPurgeExpiredLicense()
		{
			try
			{
				LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
				List<LicenseFileDTO> licenseFileDtos = _bsMgr.GetAllLicenseFiles(loginContext);
				var workgroupIds = new List<int>();
				foreach (LicenseFileDTO licenseFileDto in licenseFileDtos)
				{
					int expiryPurgePeriod = licenseFileDto.ExpiryPurgePeriod;
					if (expiryPurgePeriod >= 0)
					{
						DateTime expiryDate = SharedUtils.ParseDateInternal(licenseFileDto.EndDate);
						if (expiryDate != DateTime.MinValue
						    && DateTime.Compare(DateTime.Now, expiryDate.AddDays(expiryPurgePeriod)) > 0)
						{

							log.Info("Workgroup ID : " + licenseFileDto.WorkgroupId + ", expiry date : " + licenseFileDto.EndDate);
							log.Info("Getting workgroup ID that need to be purge");
							WorkgroupDTO[] foundWorkgroups =
								_bsMgr.GetWorkgroupDescendents(loginContext, licenseFileDto.WorkgroupId);
							foreach (WorkgroupDTO foundWorkgroup in foundWorkgroups)
							{
								workgroupIds.AddRange(foundWorkgroups.Select(w => w.ObjectId));
							}

							workgroupIds.Add(licenseFileDto.WorkgroupId);
						}
					}
				}

				// Distinct removes repeats from overlapping licence trees and from the descendant
				// list being added once per descendant.
				workgroupIds = workgroupIds.Distinct().ToList();

				if (workgroupIds.Any())
				{
					string workgroupIdsString = string.Join(", ", workgroupIds);
					log.Info("Workgroup ID to be purge : " + workgroupIdsString);
					log.Info("Deleting review in affected workgroup");
					foreach (int workgroupId in workgroupIds)
					{
						var listReviewDto = new ListReviewDTO();
						listReviewDto.WorkgroupId = workgroupId;
						listReviewDto.ParentReviewId = -1;
						listReviewDto.IncludeDeletedReviews = true;

						IList<Review> reviews = _businessObjectMgr.BSManager.ReviewManager.ListReviews(null, 0, listReviewDto);
						workgroupIdsString = string.Join(", ", reviews);
						log.Info("Review ID to be purge for Workgroup ID (" + workgroupId + ") : " + workgroupIdsString);

						foreach (var review in reviews)
						{
							review.DeleteFromDb(null, loginContext);
						}
					}

					log.Info("Deleting workgroups and all its license as well as setting");
					RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);
					try
					{
						foreach (var workgroupId in workgroupIds)
						{
							Workgroup workgroup = _bsMgr.WorkgroupManager.GetWorkgroup(trans, workgroupId);
							log.Info("Deleting workgroup ID (workgroup exists) : " + workgroupId);
							workgroup.DeleteFromDb(trans, loginContext);
						}
						_rdbMgr.CommitTransaction(trans);
					}
					catch (Exception ex)
					{
						_bsMgr.LogEvent("Unexpected error processing purge expired license (deleting workgroup) :" + ex.ToString(),
							EventLogEntryType.Error);
					}
					finally
					{
						_rdbMgr.CloseTransaction(trans);
					}

				}
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("Unexpected error processing purge expired license :" + ex.ToString(),
					EventLogEntryType.Error);
			}
		}

		/// <summary>
		/// First, in one transaction, it may auto-complete the review and always deletes the row.
		/// Then, outside that transaction, it decides whether an overdue email is owed.
		/// </summary>
		private void ProcessReviewDue(QueueEntry queueEntry)
		{
			LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
			RdbTransaction trans = _rdbMgr.GetTransaction(loginContext);
			Review review = _bsMgr.ReviewManager.GetReview(trans, queueEntry.ReviewId);
			try
			{
				// Auto-completion applies to reviews whose ParentReviewId is not -1 and that are
				// in P or O. It needs every Edit-in-Word zone to have status F, which also holds
				// when there are none, no empty mandatory metric, and the EndDate auto-progress
				// rule; subreviews are completed with the review.
				if (review.ParentReviewId != -1 && (review.Status == "P" || review.Status == "O"))
				{
					bool permitPublication = _bsMgr.IsPermittedByConfiguration(loginContext
						, ObjectType.REVIEW, review.ObjectId, "ReviewFailedDocument");

					var listEditZoneDTO = new ListEditDTO() {ReviewId = review.ObjectId, IsEditInWordEnabled = true};
					EditDTO[] editZones = _bsMgr.ListEdits(loginContext, listEditZoneDTO);
					bool editZoneNotPrepared = editZones.All(editZone => editZone.EditInWordStatus == "F");
					if (editZoneNotPrepared)
					{
						if (!_bsMgr.HasEmptyMandatoryReviewMetrics(loginContext, review.ObjectId))
						{
							if (_bsMgr.ReviewManager.IsReviewAutoProgress(review.ObjectId, "EndDate"))
							{
								_bsMgr.ReviewManager.UpdateReview(trans, review, "T", permitPublication,
									loginContext);
								review.CompleteAllSubReviews(trans);
							}
						}
						else
						{
							log.Debug("ProcessReviewDue: ReviewId " + review.ObjectId + " not auto completed due to incomplete required review metrics");
						}
					}
					else
					{
						log.Debug("ProcessReviewDue: ReviewId " + review.ObjectId + " not auto completed due to incomplete zone(s)");
					}
				}

				queueEntry.DeleteFromDb(trans, null);
				_rdbMgr.CommitTransaction(trans);
			}
			finally
			{
				_rdbMgr.CloseTransaction(trans);
			}

			// check to see if an email needs to go out
			var settingsDTO = new SettingsDTO
			                  {
				                  RefObjectType = "Review",
				                  RefObjectId = review.ObjectId,
				                  EntryName = "EmailOptions",
				                  StringParam1 = "ReviewOverdue"
			                  };

			IList<Settings> settingsList = _bsMgr.SettingsManager.ListSettings(null, null,
				settingsDTO, 0, 1, null);

			// The list count must be exactly 1 for an overdue email to be considered at all.
			bool overDueEmailRequired = settingsList.Count == 1;
			if (!overDueEmailRequired)
				return;

			// Only one review should send the overdue email. A review with ParentReviewId -1 sends
			// it only when it has no child reviews. Otherwise the review sends it when
			// AutoProgressDueDate is not permitted, or else only when it is the last child listed
			// for its parent.
			bool responsibleForAutoComplete = false;
			if (review.ParentReviewId != -1)
			{
				bool permitAutoProgress = _bsMgr.IsPermittedByConfiguration(loginContext
					, ObjectType.REVIEW, review.ObjectId, "AutoProgressDueDate");
				if (!permitAutoProgress)
				{
					responsibleForAutoComplete = true;
				}
				else
				{
					IList<Review> reviews =
						_bsMgr.ReviewManager.ListChildReviews(null, review.ParentReviewId);
					if (reviews.Count > 0)
					{
						var reviewsArray = new Review[reviews.Count];
						reviews.CopyTo(reviewsArray, 0);
						Review thisReview = reviewsArray.Last();
						if (thisReview.ObjectId == review.ObjectId)
						{
							responsibleForAutoComplete = true;
						}
					}
				}
			}
			else
			{
				//we need to see if there's any sub reviews linked to this review,
				//if there's none, we send the email
				IList<Review> reviews =
						_bsMgr.ReviewManager.ListChildReviews(null, review.ObjectId);

				if (reviews.Count == 0)
				{
					responsibleForAutoComplete = true;
				}
			}

			bool completeEmailSent = false;
			bool overdueEmailSent = false;

			EmailQueueEntryDTO[] emailQueueEntryDTOs = _bsMgr.ListReviewEmailQueue(loginContext,
				review.ObjectId);

			foreach(EmailQueueEntryDTO emailQueueEntryDto in emailQueueEntryDTOs)
			{
				if (emailQueueEntryDto.EmailType == "Finished" &&
					emailQueueEntryDto.Status == "C")
				{
					completeEmailSent = true;
				}

				if (emailQueueEntryDto.EmailType == "ReviewOverdue" &&
					emailQueueEntryDto.Status == "C")
				{
					overdueEmailSent = true;
				}
			}

			// No email is sent when the end date is still ahead, a Finished or ReviewOverdue email
			// has already completed, the review is no longer P or O, another review is
			// responsible, or the review is deleted.
			if (!(review.EndDate <= DateTime.Now) || (completeEmailSent | overdueEmailSent)
				|| (review.Status != "P" 
				&& review.Status != "O")
				|| (responsibleForAutoComplete == false) || review.Deleted == 1)
				return;

			ParticipantDTO owner = _bsMgr.GetParticipant(loginContext, review.ObjectId,
				review.OwnerId, false);

			_bsMgr.QueueManager.QueueSendReviewEmail(null, review.ObjectId, 0, null, review.OwnerId,
				owner.ObjectId, owner.SubjectId, "ReviewOverdue", 0, null, null);
		}

		/// <summary>
		/// Reloads first, so in-memory changes that were not saved are dropped. DueDate then steps
		/// forward by RepeatInterval seconds until it is no longer in the past: due at t=0,
		/// interval 3600 and now at t=9000 gives 3600, 7200 and then 10800. OutputText, and with it
		/// the crash counter, is cleared and the row returns to Q.
		/// </summary>
		private void ReQueuePeriodicEntry(QueueEntry queueEntry)
		{
			queueEntry.ReloadFromDb();
			//keep adding the interval until the entry is scheduled for the future
			while (queueEntry.DueDate < DateTime.Now)
			{
				queueEntry.DueDate = queueEntry.DueDate.AddSeconds(queueEntry.RepeatInterval);
			}
			queueEntry.OutputText = null;
			queueEntry.EndDate = DateTime.Now;
			queueEntry.Status = "Q";
			queueEntry.UpdateInDb();
		}

		/// <summary>
		/// Syncs external workgroups for every connector that uses external groups, collecting
		/// errors instead of stopping, then sends all errors in one message to the sysadmin's mail
		/// address. The row is re-queued, or deleted when it is runonce, even if this throws.
		/// </summary>
		private void ProcessExternalSync(QueueEntry queueEntry)
		{
			try
			{
				var loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
				var exceptions = new List<Exception>();
				try
				{
					var sysconDtos = _bsMgr.ListSystemConnectors().Where(o => o.UsesExternalGroups);
					foreach (SystemConnectorDTO sysconDto in sysconDtos)
					{
						SyncAllWorkgroupsForSyscon(sysconDto, loginContext, exceptions);
					}
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
				finally
				{
					LogSyncFailures(loginContext.SubjectDTO.MailAddress, exceptions);
				}
			}
			finally
			{
				if (queueEntry.StringParam1 == "runonce") // a Queue Entry with a StringParam1 = 'runonce' is run once only and not re-queued
					queueEntry.DeleteFromDb(null, null);
				else
					ReQueuePeriodicEntry(queueEntry);
			}
		}

		/// <summary>
		/// A failure for one login source, including opening the sysadmin's external session, is
		/// recorded and the next source is tried.
		/// </summary>
		private void SyncAllWorkgroupsForSyscon(SystemConnectorDTO sysconDto, LoginContext loginContext, List<Exception> exceptions)
		{
			log.Info("Starting sync for system connector " + sysconDto.ConnectorName);

			foreach (NameValueDTO loginSource in sysconDto.LoginSources)
			{
				string extSource = ExtSourceObj.MakeString(sysconDto.ConnectorName, loginSource.Value);

				try
				{
					using (new ExternalSessionForSysAdmin(loginContext, _bsMgr, extSource))
					{
						log.Info("Synchronizing workgroups for " + extSource);
						SyncAllWorkgroupsForExtSource(loginContext, extSource, exceptions);
					}
				}
				catch (Exception ex)
				{
					exceptions.Add(ex);
				}
				log.Info("Completed sync for system connector " + sysconDto.ConnectorName);
			}
		}

		/// <summary>
		/// Only workgroups bound to this extSource and having an ExtRef are synced; per-workgroup
		/// failures returned by SyncWorkgroups are added to exceptions alongside any exception that
		/// is thrown.
		/// </summary>
		public void SyncAllWorkgroupsForExtSource(LoginContext loginContext, string extSource, List<Exception> exceptions)
		{
			IList<Workgroup> workgroups = _businessObjectMgr.GetObjectList<Workgroup>(
				null,
				"Workgroup", null, null,
				"ExtSource=" + _bsMgr.RdbManager.AddQuotes(extSource) + " AND (ExtRef IS NOT NULL)",
				null);

			List<int> workgroupIds = workgroups.Cast<Workgroup>().Select(o => o.ObjectId).ToList();

			try
			{
				ICollection<SyncFailure> failures = _bsMgr.ExternalSyncManager.SyncWorkgroups(loginContext, workgroupIds, 
					extSource, true);
				exceptions.AddRange(failures.Select(o => o.Error));
			}
			catch (Exception ex)
			{
				exceptions.Add(ex);
			}
		}

		/// <summary>
		/// Nothing is sent for an empty list. Errors are joined with a separator line, so two
		/// errors give a body that starts '2 error(s) occurred during workgroup synchronisation.' A
		/// failure while sending is only logged.
		/// </summary>
		private void LogSyncFailures(string recipientEmail, IReadOnlyCollection<Exception> exceptions)
		{
			if (exceptions.Count == 0) return;

			try
			{
				string collectedErrors = string.Join("\r\n\r\n-------------------------------------------\r\n\r\n", exceptions);
				string errorBody = exceptions.Count + " error(s) occurred during workgroup synchronisation.\r\n\r\n" 
					+ collectedErrors;

				SendSystemErrorEmail(recipientEmail, "Workgroup Synchronization failure", errorBody);
			}
			catch (Exception ex)
			{
				log.Error("Unexpected erorr logging sync failures", ex);
			}
		}

		/// <summary>
		/// IntParam1 is the workgroup id and SubjectId the user who asked for the sync.
		/// </summary>
		private void ProcessExternalSyncSingleWorkgroup(QueueEntry queueEntry)
		{
			try
			{
				SyncSingleWorkgroup(queueEntry.IntParam1, queueEntry.SubjectId);
			}
			finally
			{
				if (queueEntry.StringParam1 == "runonce") // a Queue Entry with a StringParam1 = 'runonce' is run once only and not re-queued
					queueEntry.DeleteFromDb(null, null);
				else
					ReQueuePeriodicEntry(queueEntry);
			}
		}

		/// <summary>
		/// A success email goes to the requester only when no errors were gathered; otherwise
		/// LogSyncFailures mails the errors to the same address. The creator lookup sits before the
		/// try, so a failure there propagates to ProcessExternalSyncSingleWorkgroup.
		/// </summary>
		private void SyncSingleWorkgroup(int workgroupId, int creatorId)
		{
			var creator = _bsMgr.UserManager.GetSubject((RdbTransaction)null, creatorId, true);
			var exceptions = new List<Exception>();
			try
			{
				Workgroup workgroup = _bsMgr.WorkgroupManager.GetWorkgroup((RdbTransaction)null, workgroupId);
				string extSource = workgroup.ExtSource;

				log.Info($"Starting single workgroup sync for {workgroupId} created by user {creatorId}");

				LoginContext loginContext = _bsMgr.AuthenticationManager.GetSysadminLoginContext();
				using (new ExternalSessionForSysAdmin(loginContext, _bsMgr, extSource))
				{

					ICollection<SyncFailure> failures = _bsMgr.ExternalSyncManager.SyncWorkgroups(loginContext,
						new[] {workgroupId}, extSource, false);
					exceptions.AddRange(failures.Select(o => o.Error));
				}

				if (exceptions.Count == 0)
				{
					string msgBody = string.Format("completed sync for workgroup {0} (id {1})", workgroup.WorkgroupName, workgroupId)
					                 + " in ExtSource " + extSource + "  requested by " + creator.FullName
					                 + "(" + creator.MailAddress + ")";

					_bsMgr.EmailManager.SendGeneralEmail(extSource, "SystemError", null, null, creator.MailAddress,
						"Workgroup synchronization completed successfully", msgBody, "");
				}

				log.Info($"Completed single workgroup sync for {workgroupId} created by user {creatorId}");
			}
			catch (Exception ex)
			{
				exceptions.Add(ex);
			}
			finally
			{
				LogSyncFailures(creator.MailAddress, exceptions);
			}
		}

		/// <summary>
		/// The body always goes to the event log first, so it is kept even when the email cannot be
		/// sent; a failed send is logged, not thrown.
		/// </summary>
		private void SendSystemErrorEmail(string recipientEmail, string subjectLine, string body)
		{
			_bsMgr.LogEvent(body, EventLogEntryType.Error);
			try
			{
				_bsMgr.EmailManager.SendGeneralEmail("SelleTra", "SystemError", null, null, recipientEmail, subjectLine,
					body, null);
			}
			catch (Exception ex)
			{
				_bsMgr.LogEvent("failed to send system error email " + ex.ToString(), EventLogEntryType.Error);
			}
		}

		#endregion

		/// <summary>
		/// Runs one document's preparation on its own thread with a hard time limit. Run blocks the
		/// caller until the worker ends or has been aborted, and Failure is read afterwards and is
		/// null on success.
		/// </summary>
		public class DocumentPreparer
		{
			private int _documentId;
			private Exception _failure;
			private int _timeout;
			private Thread _worker;
			private BSManager _bsMgr;
			private FileLogger _fileLogger;

			public DocumentPreparer(FileLogger flog, BSManager bsMgr, int documentId, int timeout)
			{
				_fileLogger = flog;
				_bsMgr = bsMgr;
				_documentId = documentId;
				_timeout = timeout;
			}

			public void Run()
			{
				log.Debug("preparing document id=" + _documentId);
				_fileLogger.Log("preparing document id=" + _documentId);

				// The worker catches its own exceptions, so a failure never escapes the thread; it
				// is stored in _failure for the caller.
				_worker = new Thread(PrepareDocument);
				_worker.Start();

				// wait a while for the task to finish
				log.Debug("DocumentPreparer::run: waiting for preparation to complete (" + _timeout + " seconds)");
				// The timeout is in seconds and Join takes milliseconds, so 300 waits 300000 ms. A
				// timeout of 0 gives no wait before aborting unless the worker has already ended.
				_fileLogger.Log("DocumentPreparer::run: waiting for preparation to complete (" + _timeout + " seconds)");
				// if it finishes normally
				if (_worker.Join(1000 * _timeout))
				{
					log.Debug("DocumentPreparer::run: document preparation finished");
				}
				else // if it didn't finish in time, abort it
				{
					log.Debug(
						"DocumentPreparer::run: document preparation did not complete. trying to abort. 1 - lock thread handle");
					lock (_worker)
					{
						log.Debug("DocumentPreparer::run: 2 - invoke thread abort");
						// Abort raises ThreadAbortException in the worker, and PrepareDocument's
						// catch stores it as the failure, which HandleDocPrepCompletion recognises
						// by type to report a timeout. The Join that follows makes sure the caller
						// does not continue while the worker is still running.
						_worker.Abort();
					}

					log.Debug("DocumentPreparer::run: 3 - wait for aborted thread to terminate");
					_worker.Join();
					log.Debug("DocumentPreparer::run: 4 - abort complete.");
				}
			}

			/// <summary>
			/// A Default format is replaced by a guess from the extension and content type, as
			/// HandleDocPrepCompletion does when it records the final format. The review's flow
			/// chooses the preparer for that format, and a document with no review (ReviewId 0 or
			/// less) uses the flow returned for null.
			/// </summary>
			private IReviewDocumentPreparer GetDocumentPreparer(Document document)
			{
				string formatName = document.FormatName;

				if (formatName == "Default")
				{
					FileFormatDTO formatData =
						_bsMgr.FileFormatManager.GuessFormat(
							Path.GetExtension(document.FileName), document.ContentType);
					formatName = formatData.FormatName;
				}

				if (document.ReviewId <= 0)
				//assume the first start point (NB: doc may not be associated with a review if being compared)
					return _bsMgr.GetReviewFlow(null).GetReviewDocumentPreparer(formatName);

				Review review = _bsMgr.ReviewManager.GetReview((RdbTransaction)null, document.ReviewId);
				IReviewFlow reviewFlow = _bsMgr.GetReviewFlow(review?.ReviewFlow);
				return reviewFlow.GetReviewDocumentPreparer(formatName);
			}

			/// <summary>
			/// Runs on the worker thread, so the configured culture is set here before any work
			/// starts.
			/// </summary>
			private void PrepareDocument()
			{
				CultureSwitch.SetThreadCulture(null, _bsMgr.GetCultureConfig());
				try
				{
					Document document = _bsMgr.ReviewManager.GetDocument((RdbTransaction)null, _documentId);
					IReviewDocumentPreparer adapter = GetDocumentPreparer(document);
					log.Debug("PrepareDocument: invoking review document preparer " + adapter);
					adapter.PrepareDocument(_bsMgr.AuthenticationManager.GetSysadminLoginContext(), _fileLogger, document.ReviewId, _documentId);
					log.Debug("PrepareDocument: preparer completed");
				}
				catch (Exception ex)
				{
					log.Debug("adapter threw exception", ex);
					_failure = ex;
				}
			}

			public Exception Failure
			{
				get { return _failure; }
			}
		}
	}
}
