/*
 * Maps Vault entities to persistable id strings and back, putting a two-way cache in front of the
 * connection's EntityOperations; the cache is kept per vault inside the library-wide cache. Each
 * direction first looks every input up in that shared Cache and throws out entries whose stored
 * value is blank or cannot be parsed. Only the misses go to the server, in a single batch. Each
 * result is then inserted twice, key to id and id to key, for two hours, so a later call in either
 * direction can hit. getPersistableIdCache creates the shared Cache lazily under a lock.
 */
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId;
using System;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation
{
    internal class PersistableIdManager : IPersistableIdManager
    {
        /// <summary>
        /// Used for the server batch calls and as the scope that selects this vault's cache inside
        /// Library.Cache.
        /// </summary>
        Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection m_conn;

        /// <summary>
        /// Name under which the per-vault Cache object is stored in Library.Cache.
        /// </summary>
        internal const string PersistableIdsCacheKey = "PersistableIds";

        /// <summary>
        /// Private, so callers must supply a connection through the other constructor.
        /// </summary>
        PersistableIdManager()
        {

        }

        public PersistableIdManager(Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections.Connection conn)
        {
            m_conn = conn;
        }

        /// <summary>
        /// The cache key comes from the class server id plus the master id when getLatest is true,
        /// or the iteration id when it is false. The two flags are always set opposite to each
        /// other. Entities for which the server returns a null id are left out of the returned
        /// dictionary.
        /// </summary>
        public IDictionary<IEntity, string> GetPersistableIds(IEnumerable<IEntity> entities, bool getLatest)
        {
            Cache cache = getPersistableIdCache(false);
            Dictionary<IEntity, string> reqPersistIds = new Dictionary<IEntity, string>();
            Dictionary<IEntity, string> persistIds = new Dictionary<IEntity, string>();
            foreach (IEntity entity in entities)
            {
                //construct the id and look it up in the cache.
                string key = new PersistableIdEntInfo(entity.EntityClass.ServerId, getLatest ? entity.EntityMasterId : entity.EntityIterationId, getLatest, !getLatest).ToString();
                if (cache.Contains(key))
                {
                    object value = cache.Get(key);
                    string strVal = value as string;
                    // A blank cached value counts as a miss: the entry is dropped and the entity
                    // is requested again.
                    if (false == String.IsNullOrWhiteSpace(strVal))
                    {
                        persistIds[entity] = cache.Get(key) as string;
                    }
                    else
                    {
                        cache.Remove(key);
                        cache.Remove(strVal);
                        reqPersistIds[entity] = key;
                    }
                    continue;
                }

                reqPersistIds[entity] = key;
            }

            if (reqPersistIds.Count > 0)
            {
                // One server call covers every miss; its results are keyed by entity, not by cache
                // key.
                var result = m_conn.EntityOperations.GetPersistableIds(reqPersistIds.Keys, getLatest);
                foreach (var pair in result)
                {
                    if (pair.Value != null)
                    {
                        // Looks up the cache key computed for this entity in the first loop, so
                        // both cache directions use the same string.
                        string key = reqPersistIds[pair.Key];
                        TimeSpan cachePeriod = new TimeSpan(2, 0, 0);
                        cache.Insert(key, pair.Value, null, null, cachePeriod); //IEntity keyed value - persist id.
                        cache.Insert(pair.Value, key, null, null, cachePeriod); //persist id keyed value - IEntity.
                        persistIds.Add(pair.Key, pair.Value);
                    }
                }
            }

            return persistIds;
        }

        /// <summary>
        /// Works in the reverse direction. A cached value is the key string, which is parsed back
        /// into an entity info. Every info, whether cached or fetched, is then turned into an
        /// entity in one final call.
        /// </summary>
        public IDictionary<string, IEntity> ResolvePersistableIds(IEnumerable<string> persistableIds)
        {
            Cache cache = getPersistableIdCache(false);
            HashSet<string> reqPersistableIds = new HashSet<string>();
            Dictionary<string, PersistableIdEntInfo> entInfos = new Dictionary<string, PersistableIdEntInfo>();
            Dictionary<string, IEntity> entities = new Dictionary<string, IEntity>();
            foreach (string persistableId in persistableIds)
            {
                //check the cache to see if we already have resolved this.
                if (cache.Contains(persistableId))
                {
                    PersistableIdEntInfo info = null;
                    string persistKeyStr = cache.Get(persistableId) as string;

                    if (false == String.IsNullOrWhiteSpace(persistKeyStr))
                    {
                        info = PersistableIdEntInfo.FromString(persistKeyStr);
                    }

                    // Covers a blank cached string and one that FromString could not turn into an
                    // info; the id is then resolved by the server again.
                    if (null == info)
                    {
                        cache.Remove(persistableId);
                        cache.Remove(persistKeyStr);
                        reqPersistableIds.Add(persistableId);
                    }
                    else
                    {
                        entInfos[persistableId] = info;
                    }

                    continue;
                }

                reqPersistableIds.Add(persistableId);
            }

            if (reqPersistableIds.Count > 0)
            {
                var result = m_conn.EntityOperations.ResolvePersistableIds(reqPersistableIds);
                foreach (var pair in result)
                {
                    if (pair.Value != null)
                    {
                        PersistableIdEntInfo info = pair.Value;
                        string infostr = info.ToString();
                        entInfos.Add(pair.Key, info); //add to our result for the next step.
                    }
                }
            }

            if (entInfos.Count > 0)
            {
                // Inverts the map so each converted entity can be matched to its id. If two ids
                // give infos that compare equal, only the later id is kept and returned.
                Dictionary<PersistableIdEntInfo, string> stuff = new Dictionary<PersistableIdEntInfo, string>();
                foreach (var item in entInfos)
                {
                    stuff[item.Value] = item.Key;
                }

                foreach (var pair in m_conn.EntityOperations.ConvertEntInfosToIEntities(stuff.Keys))
                {
                    string persistableId = stuff[pair.Key];
                    entities[persistableId] = pair.Value;
                    PersistableIdEntInfo entInfo = pair.Key;
                    if (false == entInfo.IsCachable) //modify to set to cachable. a cachable id only refers to a specific release. 
                    {
                        // Rebuilds the info with the entity's master id and the flags true, false.
                        // This is the same shape GetPersistableIds uses when getLatest is true, so
                        // a later latest-version lookup for this entity hits the cache.
                        entInfo = new PersistableIdEntInfo(entInfo.EntityClass, pair.Value.EntityMasterId, true, false);
                    }
                    string key = entInfo.ToString();
                    TimeSpan cachePeriod = new TimeSpan(2, 0, 0);
                    cache.Insert(persistableId, key, null, null, cachePeriod); //persist id value - IEntity keyed.
                    cache.Insert(key, persistableId, null, null, cachePeriod); //IEntity keyed value - persist id.
                }
            }

            return entities;
        }

        /// <summary>
        /// Holding the lock on Library.Cache makes the check and the insert one step, so two
        /// callers cannot each create a separate Cache. When reload is true, the stored Cache is
        /// discarded first and a fresh one is created.
        /// </summary>
        Cache getPersistableIdCache(bool reload)
        {
            lock (Library.Cache)
            {
                if (reload)
                {
                    Library.Cache.Remove(m_conn, PersistableIdsCacheKey, ECacheScope.PerVault);
                }

                Cache cache;

                if (Library.Cache.Contains(m_conn, PersistableIdsCacheKey, ECacheScope.PerVault))
                {
                    cache = Library.Cache.Get(m_conn, PersistableIdsCacheKey, ECacheScope.PerVault) as Cache;
                }
                else
                {
                    cache = new Cache();
                    Library.Cache.Insert(m_conn, PersistableIdsCacheKey, ECacheScope.PerVault, cache);
                }

                return cache;
            }
        }
    }
}
