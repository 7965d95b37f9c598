/*
 * EmailQueueEntry presents a generic queue record as an email job by giving email meanings to its
 * generic columns: type and category go in the two string parameters, the sender in SubjectId, and
 * the recipient and reminder days in the two int parameters. It is stored under the shared record
 * type "QueueEntry", so only this column mapping marks it as email. GetDto copies the mapped
 * values into the typed fields of EmailQueueEntryDTO. It also nests sender and recipient DTOs when
 * those objects are attached.
 */
using System;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.BusinessObjects
{
    public class EmailQueueEntry : QueueEntry
    {
        private Subject _sender;
        private Subject _recipient;

        public EmailQueueEntry()
        {
            _dtoType = typeof(EmailQueueEntryDTO);
            _recordType = "QueueEntry";
        }

        public String EmailType
        {
            get { return getProperty("StringParam1"); }
            set { setProperty("StringParam1", value); }
        }

        public String EmailCategory
        {
            get { return getProperty("StringParam2"); }
            set { setProperty("StringParam2", value); }
        }

        public int SenderId
        {
            get { return getIntProperty("SubjectId"); }
            set { setProperty("SubjectId", value); }
        }

        public int RecipientId
        {
            get { return getIntProperty("IntParam1"); }
            set { setProperty("IntParam1", value); }
        }

        public int ReminderDays
        {
            get { return getIntProperty("IntParam2"); }
            set { setProperty("IntParam2", value); }
        }

        /// <summary>
        /// Held apart from SenderId: setting one never changes the other, and GetDto sends both as
        /// they stand.
        /// </summary>
        public Subject Sender
        {
            get { return _sender;}
            set { _sender = value;}
        }

        public Subject Recipient
        {
            get { return _recipient;}
            set { _recipient = value;}
        }

        public override object GetDto()
        {
            EmailQueueEntryDTO dto = (EmailQueueEntryDTO) base.GetDto();

            if (_sender != null)
            {
                dto.Sender = (SubjectDTO) _sender.GetDto();
            }

            if (_recipient != null)
            {
                dto.Recipient = (SubjectDTO) _recipient.GetDto();
            }

            dto.EmailCategory = EmailCategory;
            dto.EmailType = EmailType;
            dto.RecipientId = RecipientId;
            dto.ReminderDays = ReminderDays;
            dto.TextParam1 = TextParam1;
            dto.SenderId = SenderId;

            return dto;
        }
   
    }
}
