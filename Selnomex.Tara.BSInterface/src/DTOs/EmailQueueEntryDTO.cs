/*
 * Serializable email queue entry with due, start and end dates, status, service id, the review,
 * document and subject ids involved, email type and category, a text parameter, output text, and
 * sender and recipient subject records.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class EmailQueueEntryDTO
    {
        public int ObjectId;
        public DateTime DueDate;
        public DateTime StartDate;
        public DateTime EndDate;
        public string Status;
        public string ServiceId;
        public int ReviewId;
        public int DocumentId;
        public int SenderId;
        public int ParticipantId;
        public int RecipientId;
        public int ReminderDays;
        public string EmailType;
        public string EmailCategory;
        public string TextParam1;
        public string OutputText;
        public SubjectDTO Sender;
        public SubjectDTO Recipient;
    }
}
