/*
 * Static helpers for sequences and dictionaries: a two-way difference between lists, splitting
 * into fixed-size chunks, a ForEach that ignores a null source, and a merge that overwrites
 * dictionary entries. The methods share no state and do not call each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.Shared
{
    public static class IEnumerableUtils
    {
        public class IEnumerableDifference<T>
        {
            public T[] NewItems { get; private set; }
            public T[] DeletedItems { get; private set; }

            public IEnumerableDifference(T[] newItems, T[] deletedItems)
            {
                this.NewItems = newItems;
                this.DeletedItems = deletedItems;
            }
        }

        public static IEnumerableDifference<T> GetDifferences<T>(IEnumerable<T> originalList,
            IEnumerable<T> newList)
        {
            newList = newList ?? new List<T>();
            originalList = originalList ?? new List<T>();
            // Each item becomes its own key, so a duplicate item in either list makes ToDictionary
            // throw, as does a null item. For example, original [1,2,3] and new [2,3,4] give added
            // [4] and deleted [1].
            var originalReferences = originalList.ToDictionary(i => i);
            var newReferences = newList.ToDictionary(i => i);

            var addedItems = newList.Where(i => !originalReferences.ContainsKey(i)).ToArray();
            var deletedItems = originalList.Where(i => !newReferences.ContainsKey(i)).ToArray();

            return new IEnumerableDifference<T>(addedItems, deletedItems);
        }

        public static IEnumerable<IEnumerable<T>> Partition<T>(this IEnumerable<T> items, int partitionSize)
        {
            // Each item's index divided by partitionSize picks its chunk, so 7 items with size 3
            // give chunks of 3, 3 and 1. The query is lazy and runs only when enumerated.
            return items.Select((item, i) => new { item, i })
                .GroupBy(x => x.i / partitionSize)
                .Select(g => g.Select(x => x.item));
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            if (source == null)
                return;

            foreach (var item in source)
            {
                action(item);
            }
        }

        public static void MergeFrom<TKey, TValue>(this IDictionary<TKey, TValue> targetDictionary, IDictionary<TKey, TValue> sourceDictionary)
        {
            if (targetDictionary == null || sourceDictionary == null)
                return;

            foreach (var kvp in sourceDictionary)
            {
                // The indexer adds missing keys and overwrites existing ones, so the source value
                // wins on any shared key.
                targetDictionary[kvp.Key] = kvp.Value;
            }
        }
    }
}
