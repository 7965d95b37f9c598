/*
 * Exception for an error reported inside a response, keeping the error type and message apart from
 * the exception's own message.
 */
using System;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class VeevaResponseException : Exception
    {
        public string VeevaErrorType { get; }
        public string VeevaErrorMessage { get; }

        public VeevaResponseException(string message, string veevaErrorType, string veevaErrorMessage) : base(message)
        {
            VeevaErrorType = veevaErrorType;
            VeevaErrorMessage = veevaErrorMessage;
        }
    }
}
