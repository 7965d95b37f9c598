/*
 * Keeps string-keyed objects in a thread-safe dictionary, each wrapped with an absolute UTC expiry
 * worked out when it is added. Reads, enumeration and ContainsKey treat entries whose expiry has
 * passed as absent, and Get and ContainsKey also delete such entries when they meet them. A timer
 * started in the constructor sweeps the dictionary at once and then every minute, so that expired
 * entries nobody reads are still removed. Disposing stops that timer.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace AuthLib.Cache
{
    public class ExpiringList<T> : IEnumerable<T>, IDisposable, IExpiringCache<T>
    {
        public ExpiringList()
        {
            _expiredItemCleanupTimer = new Timer(ExpiredItemCleanup);

            // A zero due time runs the first sweep straight away, and the one-minute period
            // repeats it until the timer is disposed.
            _expiredItemCleanupTimer.Change(new TimeSpan(0, 0, 0), new TimeSpan(0, 1, 0));
        }

        public T this[string key] => Get(key);

        public void Dispose()
        {
            Dispose(true);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Live objects are copied into a list at call time, so enumeration is a snapshot and
            // later adds or removals do not affect it.
            var l = _objectCache.Values.Where(val => val.Expires > DateTime.UtcNow).Select(val => val.Object).ToList();
            return l.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            var l = _objectCache.Values.Where(val => val.Expires > DateTime.UtcNow).Select(val => val.Object).ToList();
            return l.GetEnumerator();
        }

        public void Add(string key, T objectToAdd, TimeSpan validFor)
        {
            Log("Adding " + key + " which expires " + (DateTime.UtcNow + validFor).ToLongTimeString());

            // TryAdd fails for any key already present, including an expired entry the sweep has
            // not yet removed, so re-adding a key before it is purged throws.
            if (!_objectCache.TryAdd(key, new ObjectWrapper {Expires = DateTime.UtcNow + validFor, Object = objectToAdd}))
            {
                throw new ApplicationException($"Unable to add {objectToAdd} with key {key}");
            }
        }

        public void Remove(string key)
        {
            Log("Removal of " + key + " - " + (_objectCache.TryGetValue(key, out var lEntry) ? lEntry.Expires.ToLongTimeString() : "Key doesn't exist"));

            _objectCache.TryRemove(key, out _);
        }

        public T Get(string key)
        {
            // The entry is read once, so the timer removing it meanwhile cannot make the lookup
            // throw.
            if (_objectCache.TryGetValue(key, out var lEntry) && lEntry.Expires > DateTime.UtcNow)
            {
                Log("Get of " + key + " - " + lEntry.Expires.ToLongTimeString());

                return lEntry.Object;
            }

            // Reached for a missing key as well as an expired one, and both return default, for
            // example null for reference types.
            Remove(key);
            return default;
        }

        private void ExpiredItemCleanup(object state)
        {
            // Expired keys are gathered first and then removed one by one, and a key that Remove
            // or Get deletes in between is only logged as not removable.
            var lExpiredKeys = _objectCache.Where(kv => kv.Value.Expires < DateTime.UtcNow).Select(kv => kv.Key).ToList();

            foreach (var lKey in lExpiredKeys)
            {
                Log("Auto purge of " + lKey + " - " + (_objectCache.TryGetValue(lKey, out var lEntry) ? lEntry.Expires.ToLongTimeString() : "Key doesn't exist"));

                if (!_objectCache.TryRemove(lKey, out _))
                {
                    Log("Unable to remove " + lKey + " entry from cache");
                }
            }
        }

        private static void Log(string msg)
        {
            Trace.WriteLine(DateTime.UtcNow.ToLongTimeString() + "\tExpiringList : " + msg);
        }

        private void Dispose(bool cleanUpManaged)
        {
            if (cleanUpManaged) _expiredItemCleanupTimer?.Dispose();
        }

        public bool ContainsKey(string key)
        {
            // An expired entry is deleted first, so the check below reports false for it.
            if (_objectCache.TryGetValue(key, out var lEntry) && lEntry.Expires < DateTime.UtcNow) Remove(key);

            return _objectCache?.ContainsKey(key) ?? false;
        }

        private class ObjectWrapper
        {
            internal DateTime Expires { get; set; }

            internal T Object { get; set; }
        }

        private readonly ConcurrentDictionary<string, ObjectWrapper> _objectCache = new ConcurrentDictionary<string, ObjectWrapper>();
        private readonly Timer _expiredItemCleanupTimer;
    }
}
