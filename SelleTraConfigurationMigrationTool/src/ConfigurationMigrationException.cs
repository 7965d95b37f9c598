using System;

namespace SelleTraConfigurationMigrationTool
{
    ///<Summary>
    /// All exceptions taht we want to catch in the configuration migration tool must be of this type
    ///</Summary>
    [Serializable]
    public class ConfigurationMigrationException : Exception
    {

        #region Constructors

        public ConfigurationMigrationException() {}

        public ConfigurationMigrationException(string message)
            : base(message) {}

        /// <summary>
        /// Keeps the caught error as InnerException so its type and stack trace survive.
        /// </summary>
        public ConfigurationMigrationException(string message, Exception innerException)
            : base(message, innerException) {}

        /// <summary>
        /// Needed to rebuild the exception during deserialization; without this constructor,
        /// deserializing the Serializable type fails.
        /// </summary>
        protected ConfigurationMigrationException(
            System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        #endregion

    }
}
