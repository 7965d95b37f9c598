using System;

namespace Selnomex.Tara.BSInterface.DTOs
{
    /// <summary>
    /// Common base of DTOs returned by business service calls that carry results rather than one
    /// stored record.
    /// </summary>
    [Serializable]
    public abstract class BusinessObjectDTO
    {
    }
}
