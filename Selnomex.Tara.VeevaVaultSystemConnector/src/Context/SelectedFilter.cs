/*
 * Records a filter choice: the catalog it came from, the field to search and the chosen value, all
 * fixed at construction and read-only afterwards.
 */
namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class SelectedFilter
    {
        /// <summary>
        /// Typed as object, so any catalog representation may be passed.
        /// </summary>
        private object _Catalog;
        private string _SearchField;
        private string _Value;

        public SelectedFilter(object catalog, string searchfield, string value){
            _Catalog = catalog;

            _SearchField = searchfield;

            _Value = value;
        }

        public object catalog
        {
            get
            {
                return _Catalog;
            }
        }

        public string searchfield
        {
            get
            {
                return _SearchField;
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
