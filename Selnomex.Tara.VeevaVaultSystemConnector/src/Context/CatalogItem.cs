/*
 * Holds an immutable catalog entry: an identifier, a display name and an active flag, all fixed by
 * the constructor and exposed through read-only properties.
 */
namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class CatalogItem
    {
        private string _Id;
        private string _Name = null;
        private bool _Active = false;

        /// <summary>
        /// Values are stored as given, with no null checks.
        /// </summary>
        public CatalogItem(string id, string name, bool active)
        {
            _Id = id;
            _Name = name;
            _Active = active;
        }

        public string Id
        {
            get
            {
                return _Id;
            }
        }

        public string name
        {
            get
            {
                return _Name;
            }
        }

        public bool active
        {
            get
            {
                return _Active;
            }
        }
    }
}
