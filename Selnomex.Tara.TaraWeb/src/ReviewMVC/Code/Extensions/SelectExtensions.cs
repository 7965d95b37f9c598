using System.Collections.Generic;
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Extensions
{
    public static class SelectExtensions
    {
        /// <summary>
        /// A drop-down option that carries extra attributes for its option element, e.g. the
        /// review flow of a review type.
        /// </summary>
        public class CustomSelectListItem : SelectListItem
        {
            public IDictionary<string, string> AdditionalAttributes { get; set; }
        }
    }
}
