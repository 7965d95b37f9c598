/*
 * Application exception type; the protected constructor lets serialization rebuild it, and
 * LogOfficeEnvironmentConfig throws and rethrows it when the .NET check fails.
 */
using System;
using System.Runtime.Serialization;

namespace Selnomex.Tara.Common
{
    [Serializable]
    public class TaraException : Exception
    {
        protected TaraException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        { }

        public TaraException(String message, Exception innerException)
            : base(message, innerException)
        { }

        public TaraException(String message)
            : base(message)
        { }
    }
}
