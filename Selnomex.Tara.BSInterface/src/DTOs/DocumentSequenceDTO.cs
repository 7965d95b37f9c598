/*
 * Pairs a document id with its position in a sequence.
 */
namespace Selnomex.Tara.BSInterface.DTOs
{
    public class DocumentSequenceDTO
    {
        public int DocumentId { get; set; }
        public int DocSequence { get; set; }
    }
}
