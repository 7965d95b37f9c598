/*
 * A message for the user with a severity type, optional group and a cached flag.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels
{
    public class NotificationMessageModel
    {        

        public enum Types
        {
            Info, Success, Warning, Danger
        }

        public Types MessageType { get; set; }

        /// <summary>
        /// Computed from MessageType on each read; for example, Types.Warning gives "Warning".
        /// </summary>
        public string MessageTypeName { get { return MessageType.ToString(); } } 

        public string Message { get; set; }

        public string MessageGroup { get; set; }

        public bool IsCached { get; set; }

        /// <summary>
        /// All parameters are optional, so new NotificationMessageModel() is an Info message with
        /// null text and group.
        /// </summary>
        public NotificationMessageModel(Types messageType = Types.Info, string message = null, string messageGroup = null, bool isCached = false)
        {
            MessageType = messageType;
            Message = message;
            MessageGroup = messageGroup;
            IsCached = isCached;
        }
    }
}
