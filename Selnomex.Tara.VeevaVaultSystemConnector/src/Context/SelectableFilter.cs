/*
 * Describes a filter a user can pick from. A label, a field name and an object name are fixed at
 * construction. It also holds a replaceable list of options and the label and value of a default
 * option.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class SelectableFilter
    {
        private string _Label = null;
        private string _Name = null;
        private string _VObject = null;
        /// <summary>
        /// Starts as an empty list, so options can be added without creating it first; the setter
        /// swaps in a different list object.
        /// </summary>
        private List<SelectableFilterItem> _ItemList = new List<SelectableFilterItem>();
        /// <summary>
        /// These defaults apply until a caller overrides them, and the label is padded with spaces
        /// as written.
        /// </summary>
        private string _DefaultItemLabel = " All ";
        private string _DefaultItemValue = "";

        public SelectableFilter(string label, string name, string vobject)
        {
            _Label = label;
            _Name = name;
            _VObject = vobject;
        }

        public string label
        {
            get
            {
                return _Label;
            }
        }

        public string name
        {
            get
            {
                return _Name;
            }
        }

        public string vobject
        {
            get
            {
                return _VObject;
            }
        }

        public List<SelectableFilterItem> itemlist
        {
            get
            {
                return _ItemList;
            }
            set
            {
                _ItemList = value;
            }
        }

        public string defaultitemlabel
        {
            get
            {
                return _DefaultItemLabel;
            }
            set
            {
                _DefaultItemLabel = value;
            }
        }

        public string defaultitemvalue
        {
            get
            {
                return _DefaultItemValue;
            }
            set
            {
                _DefaultItemValue = value;
            }
        }
    }
}
