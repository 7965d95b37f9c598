/*
 * Summarises one downloaded review for a list: owner and subject names, title, format, the first
 * document with its modification count, end date, and several status fields.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    public class DownloadedReviewDTO
    {
        public int ReviewId;
        public string OwnerFullName;
        public string SubjectFullName;
        public string Title;
        public string DocumentFormatName;
        public int FirstDocumentId;
        public int FirstDocModificationCount;
        public DateTime EndDate;
        public string Status;
        public string ReviewStatus;
        public string ParticipantStatus;
        public int StatusSequence;
        public int Deleted;
    }
}
