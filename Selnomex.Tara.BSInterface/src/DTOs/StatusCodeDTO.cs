/*
 * Serializable status code row: language, status type, status, its basic status and a description.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class StatusCodeDTO
    {
        public int ObjectId;
        public string LanguageCode;
        public string StatusType;
        public string Status;
        public string BasicStatus;
        public string Description; 
    }
}
