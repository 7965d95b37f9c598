/*
 * Carries an error code, a message for the user and optional extra detail, exposing each through
 * read-only properties. The exception's own message is built from all three by FormMessage before
 * the fields are set. For serialization, GetObjectData writes the three fields after the base
 * data, and the protected constructor reads them back under the same names.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace Selnomex.Tara.Common
{
    [Serializable]
    public class TaraUserException : TaraException
    {
        private TaraUserExceptionCode _exceptionCode;
        private string _userMessage;
        private string _additionalInfo;

        protected TaraUserException(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // These keys must match the names written in GetObjectData, or deserialization fails.
            _exceptionCode = (TaraUserExceptionCode)info.GetInt32("_exceptionCode");
            _userMessage = info.GetString("_userMessage");
            _additionalInfo = info.GetString("_additionalInfo");
        }

        /// <summary>
        /// Passes a null additionalInfo, so the message ends with a colon: userMessage "File
        /// locked" gives "&lt;code&gt;:File locked:".
        /// </summary>
        public TaraUserException(TaraUserExceptionCode errorCode, string userMessage)
            : this(errorCode, userMessage, null)
        {
        }

        public TaraUserException(TaraUserExceptionCode errorCode, string userMessage, string additionalInfo)
            : base(FormMessage(errorCode, userMessage, additionalInfo))
        {
            _exceptionCode = errorCode;
            _userMessage = userMessage;
            _additionalInfo = additionalInfo;
        }

        /// <summary>
        /// Works like the three-argument constructor but also passes innerException to the base, so
        /// the underlying cause is kept.
        /// </summary>
        public TaraUserException(TaraUserExceptionCode errorCode, string userMessage, string additionalInfo, Exception innerException)
            : base(FormMessage(errorCode, userMessage, additionalInfo), innerException)
        {
            _exceptionCode = errorCode;
            _userMessage = userMessage;
            _additionalInfo = additionalInfo;
        }

        private static string FormMessage(TaraUserExceptionCode errorCode, string userMessage, string additionalInfo)
        {
            StringBuilder message = new StringBuilder();
            // The result has the form "Code:userMessage:additionalInfo". Null parts are appended
            // as empty strings.
            message.Append(errorCode.ToString()).Append(":").Append(userMessage).Append(":").Append(additionalInfo);
            return message.ToString();
        }

        /// <summary>
        /// These properties have no setters, so the values change only through construction or
        /// deserialization.
        /// </summary>
        public TaraUserExceptionCode ExceptionCode
        {
            get { return _exceptionCode; }
        }

        public string UserMessage
        {
            get { return _userMessage; }
        }

        public string AdditionalInfo
        {
            get { return _additionalInfo; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first, so the base serialization constructor can restore
            // the inherited state.
            base.GetObjectData(info, context);
            // The enum is stored by value, so it can be read back with GetInt32 in the
            // serialization constructor.
            info.AddValue("_exceptionCode", _exceptionCode);
            info.AddValue("_userMessage", _userMessage);
            info.AddValue("_additionalInfo", _additionalInfo);
        }

    }
}
