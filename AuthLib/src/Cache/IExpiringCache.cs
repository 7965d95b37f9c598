/*
 * Declares the string-keyed add, remove, get and key-check operations that ExpiringList
 * implements.
 */
using System;

namespace AuthLib.Cache
{
    internal interface IExpiringCache<T>
    {
        void Add(string key, T objectToAdd, TimeSpan validFor);

        void Remove(string key);

        T Get(string key);

        bool ContainsKey(string key);
    }
}
