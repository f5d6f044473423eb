/*
 * Adapts ICacheService onto one private Cache instance and passes each call and its arguments
 * straight through. Library registers a single instance of this class with the Runtime service
 * manager, so all lookups share that one cache.
 */
using Autodesk.DataManagement.Client.Framework.Internal;
using System;

namespace Autodesk.DataManagement.Client.Framework.Services.Implementation
{
    internal class CacheService : ICacheService
    {
        private readonly Cache m_cache = new Cache();

        public bool Contains(string key)
        {
            return m_cache.Contains(key);
        }

        public object Get(string key)
        {
            return m_cache.Get(key);
        }

        public void Remove(string key)
        {
            m_cache.Remove(key);
        }

        public void Insert(string key, object current, string[] dependencyKeys, DateTime? absoluteExpiration, TimeSpan? slidingExpiration)
        {
            m_cache.Insert(key, current, dependencyKeys, absoluteExpiration, slidingExpiration);
        }
    }
}
