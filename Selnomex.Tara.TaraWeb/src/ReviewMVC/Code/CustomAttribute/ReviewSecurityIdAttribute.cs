using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute
{
    /// <summary>
    /// Marks the action parameter, or the property of a bound model, that holds the review id
    /// ReviewSecurityFilter checks the user against.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property, AllowMultiple = false)]
    public class ReviewSecurityIdAttribute : Attribute
    {
    }
}
