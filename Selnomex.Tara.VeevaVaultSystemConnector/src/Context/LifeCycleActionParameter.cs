/*
 * Holds one lifecycle action parameter: its name, a value and whether it is required, all fixed by
 * the constructor and read through get-only properties.
 */
namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class LifeCycleActionParameter
    {
        private string _ParameterName;
        private string _ParameterValue;
        /// <summary>
        /// Defaults to false, but the constructor always overwrites it.
        /// </summary>
        private bool _Required = false;

        public LifeCycleActionParameter(string name, string value, bool required)
        {
            _ParameterName = name;
            _ParameterValue = value;
            _Required = required;
        }

        public string name
        {
            get
            {
                return _ParameterName;
            }
        }

        public string value
        {
            get
            {
                return _ParameterValue;
            }
        }

        public bool required
        {
            get
            {
                return _Required;
            }
        }
    }
}
