/*
 * Wraps two generic ids in one value whose equality and hash come from both parts through the
 * default comparers, so keys built separately from the same pair find each other in a hash table.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSExcel.TaraReport
{
    /// <summary>
    /// A document id and paragraph id taken together, for grouping and dictionary lookups. Two
    /// keys are equal when both parts are equal.
    /// </summary>
    public sealed class DocumentParagraphKey<TDocumentId, TParagraphId> : IEquatable<DocumentParagraphKey<TDocumentId, TParagraphId>>
    {
        public DocumentParagraphKey(TDocumentId documentId, TParagraphId paragraphId)
        {
            DocumentId = documentId;
            ParagraphId = paragraphId;
        }

        /// <summary>
        /// Only the constructor sets these. A key whose parts changed after it went into a
        /// dictionary could no longer be found.
        /// </summary>
        public TDocumentId DocumentId { get; private set; }
        public TParagraphId ParagraphId { get; private set; }

        public bool Equals(DocumentParagraphKey<TDocumentId, TParagraphId> other)
        {
            // A null other is never equal. Two null ids compare equal through the default
            // comparer.
            return other != null
                   && EqualityComparer<TDocumentId>.Default.Equals(DocumentId, other.DocumentId)
                   && EqualityComparer<TParagraphId>.Default.Equals(ParagraphId, other.ParagraphId);
        }

        public override bool Equals(object obj)
        {
            // An object of any other type becomes null through as, so it compares unequal.
            return Equals(obj as DocumentParagraphKey<TDocumentId, TParagraphId>);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The document hash is multiplied by 397 before the XOR, so swapped int ids
                // differ: (1, 2) gives 397 ^ 2 = 399, while (2, 1) gives 794 ^ 1 = 795. Unchecked
                // lets the product wrap instead of throwing.
                return (EqualityComparer<TDocumentId>.Default.GetHashCode(DocumentId) * 397)
                       ^ EqualityComparer<TParagraphId>.Default.GetHashCode(ParagraphId);
            }
        }
    }
}
