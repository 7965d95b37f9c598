/*
 * Pairs a display label with the value it stands for, as one option of a selectable filter; both
 * are fixed by the constructor.
 */
namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class SelectableFilterItem
    {
        private string _Label = null;
        private string _Value = null;

        public SelectableFilterItem(string label, string value)
        {
            _Label = label;
            _Value = value;
        }

        public string label
        {
            get
            {
                return _Label;
            }
        }

        public string value
        {
            get
            {
                return _Value;
            }
        }
    }
}
