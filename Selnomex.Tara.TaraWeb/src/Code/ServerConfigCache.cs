/*
 * Loads every server configuration entry once, when the object is constructed, through the
 * business-service interface. The entries are indexed by name so that later GetConfig calls are
 * plain table lookups.
 */
using System.Collections;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ServerInfo;

namespace Selnomex.Tara.TaraWeb.Code
{
    public class ServerConfigCache
    {
        private ConfigEntryDTO[] _configEntries;
        private Hashtable _configEntriesTable;

        public ServerConfigCache(AppManager appMgr)
        {
            _configEntries = ((Selnomex.Tara.BSInterface.ServerInfo.Methods)appMgr.BSInterface).GetServerConfig();
            _configEntriesTable = new Hashtable(_configEntries.Length);
            foreach (ConfigEntryDTO entry in _configEntries)
            {
                // If two entries share a name, the later one overwrites the earlier one in the
                // table.
                _configEntriesTable[entry.EntryName] = entry;
            }
        }

        /// <summary>
        /// Gets the specified server configuration entry
        /// </summary>
        public string GetConfig(string entryName)
        {
            // An unknown name makes the Hashtable return null, so reading EntryValue throws a
            // NullReferenceException.
            return ((ConfigEntryDTO)_configEntriesTable[entryName]).EntryValue;
        }
    }
}
