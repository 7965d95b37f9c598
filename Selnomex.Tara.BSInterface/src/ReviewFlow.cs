/*
 * Declares a generic, read-only clone result, the names of the review flows, a Methods interface
 * that looks flows up by name or by predicate, and a settable triple of text, value and selected
 * flag.
 */
using System;
using System.Collections.Generic;

namespace Selnomex.Tara.BSInterface
{
    public class CloneResult<TResult, TUnclonedItems>
    {
        public bool Success { get; }
        public TResult Result { get; }
        public TUnclonedItems UnclonedItems { get; }
        public string Message { get; }

        /// <summary>
        /// Only success is required and the rest fall back to their defaults. For
        /// CloneResult&lt;int, IReadOnlyList&lt;string&gt;&gt;, a bare failure gives Result 0,
        /// UnclonedItems null and Message null.
        /// </summary>
        public CloneResult(bool success, TResult result = default, TUnclonedItems unclonedItems = default, string message = null)
        {
            Success = success;
            Result = result;
            UnclonedItems = unclonedItems;
            Message = message;
        }
    }

    public class ReviewFlows
    {
        public class Constants
        {
            public const string Standard = nameof(Standard);
            /// <summary>
            /// Unlike the other two, this value is not its own name: it reads Multi-phase, with a
            /// hyphen.
            /// </summary>
            public const string Multiphase = "Multi-phase";
            public const string OpenSpace = nameof(OpenSpace);
            public static string[] AllReviewFlows { get; } = { Standard, Multiphase, OpenSpace };
        }

        public interface Methods
        {
            IReviewFlow GetReviewFlow(string reviewFlowName);
            IEnumerable<IReviewFlow> GetReviewFlowsByFeature(Func<IReviewFlow, bool> predicate);
        }
    }

    public class ReviewFlowSelectionSource
    {
        public string Text { get; set; }
        public string Value { get; set; }
        public bool IsSelected { get; set; }
    }
}
