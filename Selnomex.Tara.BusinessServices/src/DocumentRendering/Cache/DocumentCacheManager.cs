/*
 * Keeps one process-wide cache of parsed document data: document structures, paragraph-content
 * structures and document maps. The cache is built once through Init and reached through Instance,
 * which stays null until Init has run. Each lookup or update turns the review id, document id,
 * modification count and requested type into a text key. It then passes that key to the base
 * class's AddOrGetExisting or UpdateExisting. Because the modification count is part of the key, a
 * changed document is looked up under a new key instead of reusing an older entry.
 */
using System;
using Selnomex.Tara.BusinessServices.Cache;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.Base;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.Cache
{
    public sealed class DocumentCacheManager : BaseCacheManager
    {
        /// <summary>
        /// Names of configuration settings for the memory limit and sliding expiration; nothing in
        /// this class reads them, since Init receives the values as arguments.
        /// </summary>
        public const string PhysicalMemoryLimitPercentageConfigName = "Tara.Cache.Document.PhysicalMemoryLimitPercentage";
        public const string SlidingExpirationConfigName = "Tara.Cache.Document.SlidingExpiration";

        private static DocumentCacheManager _instance;

        public static DocumentCacheManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once setup is done, and the
        /// inner test stops a thread that waited on the lock from building a second instance. Calls
        /// after the first do nothing, so their arguments are ignored. Missing arguments default to
        /// 30 percent and one hour.
        /// </summary>
        public static void Init(byte? physicalMemoryLimitPercentage = null, TimeSpan? slidingExpiration = null)
        {
            if (_instance == null)
            {
                lock (typeof(DocumentCacheManager))
                {
                    if (_instance == null)
                    {
                        var instance = new DocumentCacheManager();

                        instance.PhysicalMemoryLimitPercentage = physicalMemoryLimitPercentage ?? 30;
                        instance.SlidingExpiration = slidingExpiration ?? TimeSpan.FromHours(1);

                        instance.InitializeMemoryCache("DocumentCacheManager");

                        // Assigned only after the settings are set and InitializeMemoryCache has
                        // run, so Instance never exposes a half-built cache.
                        _instance = instance;
                    }
                }
            }
        }

        private DocumentCacheManager() : base()
        {
        }

        public override byte PhysicalMemoryLimitPercentage
        {
            get;
            protected set;
        }

        public override TimeSpan SlidingExpiration
        {
            get;
            protected set;
        }

        public T GetDocumentStructure<T>(int reviewId, int documentId, int modificationCount, Func<T> valueFactory)
            where T : BaseDocumentStructure
        {
            string key = this.GenerateUniqueKey<T>(reviewId, documentId, modificationCount);
            return this.AddOrGetExisting(key, valueFactory);
        }

        public T GetParagraphContentsStructure<T>(int reviewId, int documentId, int modificationCount, Func<T> valueFactory)
            where T : BaseParagraphContentsStructure
        {
            string key = this.GenerateUniqueKey<T>(reviewId, documentId, modificationCount);
            return this.AddOrGetExisting(key, valueFactory);
        }

        public T GetDocumentMap<T>(int reviewId, int documentId, int modificationCount, Func<T> valueFactory)
            where T : DocumentMap
        {
            string key = this.GenerateUniqueKey<T>(reviewId, documentId, modificationCount);
            return this.AddOrGetExisting(key, valueFactory);
        }

        public T UpdateDocumentStructure<T>(int reviewId, int documentId, int modificationCount, Func<T, T> update)
            where T : BaseDocumentStructure
        {
            string key = this.GenerateUniqueKey<T>(reviewId, documentId, modificationCount);
            return this.UpdateExisting(key, update);
        }

        public T UpdateParagraphContentsStructure<T>(int reviewId, int documentId, int modificationCount, Func<T, T> update)
            where T : BaseParagraphContentsStructure
        {
            string key = this.GenerateUniqueKey<T>(reviewId, documentId, modificationCount);
            return this.UpdateExisting(key, update);
        }

        public T UpdateDocumentMap<T>(int reviewId, int documentId, int modificationCount, Func<T, T> update)
            where T : DocumentMap
        {
            string key = this.GenerateUniqueKey<T>(reviewId, documentId, modificationCount);
            return this.UpdateExisting(key, update);
        }

        /// <summary>
        /// Example: reviewId 5, documentId 12, modificationCount 3 and a T named DocumentMap give
        /// "Review:5:Doc:12__Mod:3__Type:DocumentMap". Only the short type name is used, so the
        /// type's namespace does not change the key.
        /// </summary>
        private string GenerateUniqueKey<T>(int reviewId, int documentId, int modificationCount)
        {
            return $"Review:{reviewId}:Doc:{documentId}__Mod:{modificationCount}__Type:{typeof(T).Name}";
        }
    }
}
