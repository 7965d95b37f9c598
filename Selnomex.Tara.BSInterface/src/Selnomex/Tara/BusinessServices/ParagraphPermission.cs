/*
 * Holds three independent settable flags, each defaulting to false until set.
 */
namespace Selnomex.Tara.BusinessServices
{
    public class ParagraphPermission
    {
        public bool AllowEdit { get; set; }

        public bool ReadOnly { get; set; }

        public bool HasDuplicateDataSource { get; set; }
    }
}
