using System;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.CustomAttribute
{
    /// <summary>
    /// Marks the action parameter that holds the review type id ManageReviewTypeSecurityFilter
    /// checks; a null value stands for a new review type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
    public class ReviewTypeIdAttribute : Attribute
    {
    }
}
