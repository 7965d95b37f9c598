/*
 * Identifies a Word content control by its title, tag and id, and records whether it was modified.
 */
using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    [Serializable]
    public class WordControlDTO
    {
        public string Title;
        public string Tag;
        public string WordControlId;
        public bool IsModified;
    }
}
