using System.Collections.Generic;

namespace Selnomex.Tara.OfficeService
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items one by one, so a bound list (BindingList) reports each addition.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
