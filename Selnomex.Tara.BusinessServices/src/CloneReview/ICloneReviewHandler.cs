/*
 * Declares the clone entry point, which returns a CloneResult pairing an int value with a
 * read-only list of strings.
 */
using System.Collections.Generic;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.CloneReview
{
    public interface ICloneReviewHandler
    {
        CloneResult<int, IReadOnlyList<string>> Clone(LoginContext loginContext, CloneReviewParamsDTO cloneReviewParamsDto);
    }
}
