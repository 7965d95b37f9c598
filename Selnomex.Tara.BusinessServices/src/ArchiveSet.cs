/*
 * Plain settings holder for one archive set. Nothing here checks that Fields, FilterClass or
 * FilterClassInstance agree with the chosen ArchiveType.
 */
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices
{
    public class ArchiveSet
    {
        public string Name { get; set; }

        public string ArchiveDirectory { get; set; }

        public IList<string> Matches { get; set; }

        public IList<string> Fields { get; set; }

        public string FilterClass { get; set; }

        public ArchiveSetType ArchiveType { get; set; }

        public object FilterClassInstance { get; set; }

        public enum ArchiveSetType
        {
            FieldType,
            FilterClass
        }
    }
}
