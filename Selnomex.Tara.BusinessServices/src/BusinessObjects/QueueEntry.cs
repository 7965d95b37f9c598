/*
 * Represents one entry in a work queue: due, start and end dates, a repeat interval, a status, a
 * service id, an entry type, related ids, generic string, text and integer parameter slots, and
 * output text. Every property maps directly to a named field in the base store. AsEmailQueueEntry
 * re-reads the same underlying record as an EmailQueueEntry.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;
using System.Data.OracleClient;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class QueueEntry : BusinessObject
    {
        public QueueEntry()
            : base()
        {
            // Sets _dtoType to QueueEntryDTO and names the record "QueueEntry".
            _dtoType = typeof(QueueEntryDTO);
            _recordType = "QueueEntry";
        }

        #region Properties

        /// <summary>
        /// The due, start and end dates are stored independently; no ordering among them is
        /// enforced here.
        /// </summary>
        public DateTime DueDate
        {
            get
            {
                return getDateTimeProperty("DueDate");
            }
            set
            {
                setProperty("DueDate", value);
            }
        }

        public DateTime StartDate
        {
            get
            {
                return getDateTimeProperty("StartDate");
            }
            set
            {
                setProperty("StartDate", value);
            }
        }

        public DateTime EndDate
        {
            get
            {
                return getDateTimeProperty("EndDate");
            }
            set
            {
                setProperty("EndDate", value);
            }
        }

        /// <summary>
        /// Stored as an integer; its unit is not defined in this class.
        /// </summary>
        public Int32 RepeatInterval
        {
            get
            {
                return getIntProperty("RepeatInterval");
            }
            set
            {
                setProperty("RepeatInterval", value);
            }
        }

        /// <summary>
        /// Status, ServiceId and QueueEntryType are free strings, and this class does not validate
        /// them.
        /// </summary>
        public String Status
        {
            get
            {
                return getProperty("Status");
            }
            set
            {
                setProperty("Status", value);
            }
        }

        public String ServiceId
        {
            get
            {
                return getProperty("ServiceId");
            }
            set
            {
                setProperty("ServiceId", value);
            }
        }

        public String QueueEntryType
        {
            get
            {
                return getProperty("QueueEntryType");
            }
            set
            {
                setProperty("QueueEntryType", value);
            }
        }

        /// <summary>
        /// The generic parameter slots are stored as is; this class gives them no meaning.
        /// </summary>
        public String StringParam1
        {
            get
            {
                return getProperty("StringParam1");
            }
            set
            {
                setProperty("StringParam1", value);
            }
        }

        public String StringParam2
        {
            get
            {
                return getProperty("StringParam2");
            }
            set
            {
                setProperty("StringParam2", value);
            }
        }

        public String StringParam3
        {
            get
            {
                return getProperty("StringParam3");
            }
            set
            {
                setProperty("StringParam3", value);
            }
        }

        public String StringParam4
        {
            get
            {
                return getProperty("StringParam4");
            }
            set
            {
                setProperty("StringParam4", value);
            }
        }

        public String TextParam1
        {
            get
            {
                return getProperty("TextParam1");
            }
            set
            {
                setProperty("TextParam1", value);
            }
        }

        /// <summary>
        /// These ids are read through getIntProperty, as plain integer fields.
        /// </summary>
        public Int32 ReviewId
        {
            get
            {
                return getIntProperty("ReviewId");
            }
            set
            {
                setProperty("ReviewId", value);
            }
        }

        public Int32 DocumentId
        {
            get
            {
                return getIntProperty("DocumentId");
            }
            set
            {
                setProperty("DocumentId", value);
            }
        }

        public Int32 SubjectId
        {
            get
            {
                return getIntProperty("SubjectId");
            }
            set
            {
                setProperty("SubjectId", value);
            }
        }

        public Int32 ParticipantId
        {
            get
            {
                return getIntProperty("ParticipantId");
            }
            set
            {
                setProperty("ParticipantId", value);
            }
        }

        /// <summary>
        /// The integer parameter slots are plain stored values with no meaning assigned here.
        /// </summary>
        public Int32 IntParam1
        {
            get
            {
                return getIntProperty("IntParam1");
            }
            set
            {
                setProperty("IntParam1", value);
            }
        }

        public Int32 IntParam2
        {
            get
            {
                return getIntProperty("IntParam2");
            }
            set
            {
                setProperty("IntParam2", value);
            }
        }

        /// <summary>
        /// A plain stored text field.
        /// </summary>
        public String OutputText
        {
            get
            {
                return getProperty("OutputText");
            }
            set
            {
                setProperty("OutputText", value);
            }
        }

        public EmailQueueEntry AsEmailQueueEntry
        {
            get
            {
                // Each read creates a new EmailQueueEntry, initialized from the same manager and
                // data record, so it exposes this entry's stored fields. Two reads give two
                // separate objects.
                EmailQueueEntry emailQueueEntry = new EmailQueueEntry();
                emailQueueEntry.init(_businessObjectMgr, _rec);
                return emailQueueEntry;
            }
        }

        #endregion Properties
    }
}
