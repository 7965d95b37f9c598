/*
 * Serializable queue entry with due, start and end dates, a status, a repeat interval and a type.
 * It names the review, document, subject and participant it concerns, and carries generic int,
 * string and text parameter slots plus output text. The class gives those slots no fixed meaning.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class QueueEntryDTO
    {
        public int ObjectId;
        public DateTime DueDate;
        public DateTime StartDate;
        public DateTime EndDate;
        public string Status;
        public string ServiceId;
        public int RepeatInterval;
        public string QueueEntryType;
        public int ReviewId;
        public int DocumentId;
        public int SubjectId;
        public int ParticipantId;
        public int IntParam1;
        public int IntParam2;
        public string StringParam1;
        public string StringParam2;
        public string StringParam3;
        public string StringParam4;
        public string TextParam1;
        public string OutputText;

    }
}
