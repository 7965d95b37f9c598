using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Represents an interface to indicate to TARA whether the embed review setting
    /// can be overridden.
    /// </summary>
    public interface IEmbedReview
    {
        /// <summary>
        /// The result controls whether users may change the EmbedReview setting for this ext
        /// source.
        /// </summary>
        bool EmbedReviewCanBeOverridden(LoginContext loginContext, string extSource);
    }
}
