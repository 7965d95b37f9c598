/*
 * Pairs a validity flag with a message; invalid annotations are skipped.
 */
namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download.Annotations
{
    public class ValidationResult
    {
        public bool IsValid { get; set; }
        public string Message { get; set; }
    }
}
