namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Defines the Interface that a system connector configurator
    /// must expose to Tara.Web
    /// </summary>
    public interface IConfigFile
    {
        /// <summary>
        /// returns the name of the configuration file, mainly
        /// used for logging.
        /// </summary>
        string ConfigFileName { get;}
    }
}
