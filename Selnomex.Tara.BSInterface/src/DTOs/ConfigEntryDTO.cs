/*
 * Serializable name and value pair for one configuration entry.
 */
using System;
namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class ConfigEntryDTO
    {
        public string EntryName;
        public string EntryValue;
    }
}
