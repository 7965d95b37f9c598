using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Selnomex.Tara.BusinessServices.DocumentRendering.Cache;
using System.Runtime.Caching;
using System.Threading;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BusinessServices.Cache
{
    /// <summary>
    /// Each manager wraps one MemoryCache. Entries are stored inside a CacheReaderWriterWrapper so
    /// that the value factory runs once per entry and later updates are serialized.
    /// </summary>
    public abstract class BaseCacheManager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public abstract byte PhysicalMemoryLimitPercentage { get; protected set; }
        public abstract TimeSpan SlidingExpiration { get; protected set; }

        private MemoryCache Cache { get; set; }



        /// <summary>
        /// The lock is on typeof(BaseCacheManager), which all subclasses share. Once Cache is set,
        /// later calls do nothing and their name is ignored.
        /// </summary>
        protected void InitializeMemoryCache(string name)
        {
            if (Cache == null)
            {
                lock (typeof(BaseCacheManager))
                {
                    if (Cache == null)
                    {
                        var configuration = new NameValueCollection();
                        // The subclass must have PhysicalMemoryLimitPercentage set before this
                        // runs, because its value is read only once, here.
                        configuration.Add("physicalMemoryLimitPercentage", PhysicalMemoryLimitPercentage.ToString());
                        Cache = new MemoryCache(name, configuration);
                    }
                }
            }

        }

        public string Name => Cache.Name;
        public long CacheMemoryLimit => Cache.CacheMemoryLimit;

        private void ClearCache()
        {
            // Enumerating a MemoryCache walks a snapshot of its entries, so removing inside the
            // loop does not break the enumeration.
            foreach (var kvp in Cache)
            {
                Cache.Remove(kvp.Key);
            }
        }

        /// <summary>
        /// Every entry gets its own policy. With sliding expiration, each read restarts the entry's
        /// expiry timer.
        /// </summary>
        private CacheItemPolicy CreateCachePolicy()
        {
            var cacheItemPolicy = new CacheItemPolicy();
            cacheItemPolicy.SlidingExpiration = SlidingExpiration;
            cacheItemPolicy.UpdateCallback = LogUpdatedCache;
            return cacheItemPolicy;
        }

        protected T AddOrGetExisting<T>(string key, Func<T> valueFactory)
        {
            var existingValue = Cache.Get(key) as CacheReaderWriterWrapper<T>;

            if (existingValue != null)
            {
                return existingValue.Value;
            }
            else
            {
                // The wrapper is stored before the factory runs. Callers that find it wait on its
                // lock instead of running the factory again.
                var wrapper = new CacheReaderWriterWrapper<T>(valueFactory);

                var cacheItemPolicy = CreateCachePolicy();

                Cache.Set(key, wrapper, cacheItemPolicy);

                LogNewCache(key);

                // The factory runs on this first read. If it throws, the key is removed so that
                // the next call retries, and the exception is rethrown.
                try
                {
                    return wrapper.Value;
                }
                catch
                {
                    Cache.Remove(key);
                    Log.Error("Exception when initializing cache item with key: " + key + " in " + Name);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns default(T) and adds nothing when the key is missing or holds a wrapper of
        /// another type.
        /// </summary>
        protected T UpdateExisting<T>(string key, Func<T, T> update)
        {
            
            var item = Cache.Get(key);
            if (item is CacheReaderWriterWrapper<T> existingValue)
            {
                lock (existingValue)
                {
                    // Value is read before Update takes the write lock, one after the other,
                    // because the lock does not allow recursion. The lock on the wrapper keeps
                    // concurrent updates of the same entry from interleaving.
                    return existingValue.Update(update(existingValue.Value));
                }
            }
            return default(T);
        }

        private void LogNewCache(string key)
        {
            var memoryUsage = GetMemoryUsage();
            Log.Debug(memoryUsage);
            var message = "Item with key:\"" + key + "\" is added to " + Name + ".";
            Log.Debug(message);
            Debug.WriteLine(memoryUsage);
            Debug.WriteLine(message);
        }

        private void LogUpdatedCache(CacheEntryUpdateArguments arguments)
        {
            var memoryUsage = GetMemoryUsage();
            Log.Debug(memoryUsage);
            var message = string.Format("Item with key:\"{0}\" is updated/removed from {1}, reason: {2}", arguments.Key, Name, arguments.RemovedReason);
            Log.Debug(message);
            Debug.WriteLine(memoryUsage);
            Debug.WriteLine(message);
        }

        /// <summary>
        /// Return the number of bytes was used by the MemoryCache
        /// </summary>
        public long? GetMemoryUsageInBytes()
        {
            // The size is read through non-public MemoryCache fields by reflection. Any missing
            // field or failed read gives null instead of an exception. _sizedRefMultiple is tried
            // first, then _sizedRef.
            var statPropertyInfo = typeof(MemoryCache).GetField("_stats", BindingFlags.NonPublic | BindingFlags.Instance);
            if (statPropertyInfo != null)
            {
                var statValue = statPropertyInfo.GetValue(Cache);
                if (statValue != null)
                {
                    var monitorFieldInfo = statValue.GetType().GetField("_cacheMemoryMonitor", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (monitorFieldInfo != null)
                    {
                        var monitorValue = monitorFieldInfo.GetValue(statValue);
                        if (monitorValue != null)
                        {
                            var sizedRefMultipleFieldInfo = monitorValue.GetType().GetField("_sizedRefMultiple", BindingFlags.NonPublic | BindingFlags.Instance);
                            if (sizedRefMultipleFieldInfo != null)
                            {
                                var sizedRefMultipleFieldValue = sizedRefMultipleFieldInfo.GetValue(monitorValue);
                                if (sizedRefMultipleFieldValue != null)
                                {
                                    var approximateSizePropertyInfo = sizedRefMultipleFieldValue.GetType().GetProperty("ApproximateSize", BindingFlags.NonPublic | BindingFlags.Instance);
                                    if (approximateSizePropertyInfo != null)
                                    {
                                        try
                                        {
                                            return (long)(approximateSizePropertyInfo.GetValue(sizedRefMultipleFieldValue, null));
                                        }
                                        catch
                                        {
                                            return null;
                                        }
                                    }
                                }
                            }

                            // Reached when _sizedRefMultiple is absent, null or lacks
                            // ApproximateSize. A read of it that throws has already returned null.
                            var sizedRefFieldInfo = monitorValue.GetType().GetField("_sizedRef", BindingFlags.NonPublic | BindingFlags.Instance);
                            if (sizedRefFieldInfo != null)
                            {
                                var sizedRefFieldValue = sizedRefFieldInfo.GetValue(monitorValue);
                                if (sizedRefFieldValue != null)
                                {
                                    var approximateSizePropertyInfo = sizedRefFieldValue.GetType().GetProperty("ApproximateSize", BindingFlags.NonPublic | BindingFlags.Instance);
                                    if (approximateSizePropertyInfo != null)
                                    {
                                        try
                                        {
                                            return (long)(approximateSizePropertyInfo.GetValue(sizedRefFieldValue, null));
                                        }
                                        catch
                                        {
                                            return null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        public string GetMemoryUsage()
        {
            var memoryUsage = GetMemoryUsageInBytes();
            if (memoryUsage.HasValue)
            {
                var memoryUsageInMegaBytes = ConvertToMegaBytes(memoryUsage);
                return $"Cache: {Name}, Estimated Memory Usage: {memoryUsageInMegaBytes}.";
            }
            else
            {
                return $"Cache: {Name}, Estimated Memory Usage is currently unavailable.";
            }
        }

        public IEnumerable<string> GetAllCachedEntries()
        {
            var number = 0;
            foreach (var key in Cache.Select(p => p.Key).OrderBy(k => k))
            {
                // Keys with this prefix are left out of both the list and its numbering, so the
                // numbers run 1, 2, 3 over the remaining keys in sorted order.
                if (!key.StartsWith("OnUpdateSentinel", StringComparison.InvariantCulture))
                {
                    number++;
                    yield return $"{number}.{key}";
                }
            }
        }
        /// <summary>
        /// This is lazy: each manager's figures are computed only when the enumeration reaches it.
        /// </summary>
        public static IEnumerable<CacheInfoDTO> GetAllCacheInformation()
        {
            foreach (var cacheManager in GetAllCacheManagers())
            {
                var memoryUsage = ConvertToMegaBytes(cacheManager.GetMemoryUsageInBytes());
                var cacheMemoryLimit = ConvertToMegaBytes(cacheManager.CacheMemoryLimit);
                var cacheInfo = new CacheInfoDTO
                {
                    CacheName = cacheManager.Name,
                    PhysicalMemoryLimitPercentage = $"{cacheManager.PhysicalMemoryLimitPercentage}% of {cacheMemoryLimit}",
                    SlidingExpiration = $"{cacheManager.SlidingExpiration.TotalMinutes} minutes",
                    EstimatedMemoryUsage = memoryUsage,
                    CachedItems = string.Join(Environment.NewLine, cacheManager.GetAllCachedEntries())
                };
                yield return cacheInfo;
            }
        }

        public static void ClearAllCache()
        {
            foreach (var cacheItem in GetAllCacheManagers())
            {
                cacheItem.ClearCache();
            }

        }

        /// <summary>
        /// Only managers yielded here appear in cache information and are cleared by ClearAllCache.
        /// </summary>
        private static IEnumerable<BaseCacheManager> GetAllCacheManagers()
        {
            yield return DocumentCacheManager.Instance;
        }

        /// <summary>
        /// For example, 5242880 bytes gives "5.000 MB", and null gives "N/A".
        /// </summary>
        protected static string ConvertToMegaBytes(long? bytes)
        {
            if (bytes.HasValue)
            {
                // Decimal division keeps the fraction, which integer division would drop.
                var inMB = (decimal)bytes.Value / 1024 / 1024;
                return $"{inMB:0.000} MB";
            }
            else
            {
                return "N/A";
            }
        }
    }

    /// <summary>
    /// Holds one cached value and creates it lazily with the factory.
    /// </summary>
    public class CacheReaderWriterWrapper<T>
    {
        private T _cacheObject;
        private readonly Func<T> _valueFactory;
        private readonly ReaderWriterLockSlim _readerWriterLock;

        public bool Initialized { get; private set; }

        public CacheReaderWriterWrapper(Func<T> valueFactory)
        {
            _valueFactory = valueFactory;
            _readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        }

        public T Value
        {
            get
            {
                try
                {
                    // Only one thread can hold the upgradeable read lock at a time, so reads of
                    // the same wrapper run one at a time and the factory runs at most once per
                    // success.
                    _readerWriterLock.EnterUpgradeableReadLock();

                    if (Initialized) return _cacheObject;

                    // Upgrading from an upgradeable read lock to a write lock is allowed under
                    // NoRecursion.
                    _readerWriterLock.EnterWriteLock();
                    try
                    {
                        if (!Initialized)
                        {
                            _cacheObject = _valueFactory();
                            // Initialized is set only after the factory returns, so a throwing
                            // factory leaves it false and the next read retries.
                            Initialized = true;
                        }
                    }
                    finally
                    {
                        // The Held checks keep a finally block from exiting a lock whose Enter
                        // call failed.
                        if (_readerWriterLock.IsWriteLockHeld) _readerWriterLock.ExitWriteLock();
                    }

                    return _cacheObject;
                }
                finally
                {
                    if (_readerWriterLock.IsUpgradeableReadLockHeld)
                    {
                        _readerWriterLock.ExitUpgradeableReadLock();
                    }
                }
            }

        }
        public T Update(T updatedObject)
        {
            try
            {
                // Initialized is not set here. UpdateExisting reads Value first, so the wrapper is
                // already initialized by then.
                _readerWriterLock.EnterWriteLock();
                _cacheObject = updatedObject;
                return _cacheObject;
            }
            finally
            {
                if (_readerWriterLock.IsWriteLockHeld)
                {
                    _readerWriterLock.ExitWriteLock();
                }
            }
        }
    }
}
