/*
 * Declares a contract that receives configuration as a string and exposes a config file name.
 */
namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    public interface IInjectedConfig
    {
        void Init(string configurationData);

        string ConfigFileName { get; }
    }
}
