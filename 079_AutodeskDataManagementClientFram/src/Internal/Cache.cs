/*
 * Keeps objects in memory by string key, each with an optional absolute or sliding expiration and
 * an optional list of parent keys it depends on. Insert links a new item to its live parents, and
 * removing a parent also removes every item recorded as its dependent, recursively. A timer sweeps
 * out expired items every three minutes, while lookups already treat expired items as absent. A
 * ReaderWriterLock guards the concurrent dictionary: reads take the reader lock, Insert takes the
 * writer lock, and removal briefly upgrades a held reader lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  public class Cache
  {
    /// <summary>
    /// Passed as the lock timeout so that acquiring or upgrading waits indefinitely instead of
    /// timing out.
    /// </summary>
    private const int INFINITE = -1;
    /// <summary>
    /// 3 × 60 × 1000 = 180000 milliseconds.
    /// </summary>
    private const int ExpiritionCheckDuration = 3 * 60 * 1000; // every three minutes

    #region Cacher
    private Timer m_timer;

    #endregion

    #region Constructors

    public Cache()
    {
      // Due time and period are the same, so the first sweep runs three minutes after construction
      // and then repeats at that interval.
      m_timer = new Timer(OnCheckForCacheExpirations, null, ExpiritionCheckDuration, ExpiritionCheckDuration);
    }

    #endregion

    #region Interface Methods
    /// <summary>
    /// Reports false for an expired item that the timer has not yet swept, and does not refresh its
    /// sliding expiration.
    /// </summary>
    public bool Contains(string key)
    {
      m_locked.AcquireReaderLock(INFINITE);
      try
      {
        bool returnValue = m_cacheDictionary.ContainsKey(key);
        if (returnValue)
        {
          // Make sure that the item is not expired
          returnValue = !m_cacheDictionary[key].HasExpired;
        }

        return returnValue;
      }
      finally
      {
        m_locked.ReleaseReaderLock();
      }
    }
    /// <summary>
    /// Returns null for a missing or expired key; a hit goes through CachedObject, which resets the
    /// sliding-expiration clock.
    /// </summary>
    public object Get(string key)
    {
      m_locked.AcquireReaderLock(INFINITE);
      try
      {
        CacheItem item = GetCacheItemInternal(key);
        return ((item != null) ? (item.CachedObject) : (null));
      }
      finally
      {
        m_locked.ReleaseReaderLock();
      }
    }
    /// <summary>
    /// Holds the reader lock so that RemoveInternal can upgrade it to a writer lock.
    /// </summary>
    public void Remove(string key)
    {
      m_locked.AcquireReaderLock(INFINITE);
      try
      {
        RemoveInternal(key);
      }
      finally
      {
        m_locked.ReleaseReaderLock();
      }
    }
    /// <summary>
    /// MaxValue acts as the "never" value; HasExpired compares against it to skip that kind of
    /// expiration.
    /// </summary>
    public static readonly DateTime NoAbsoluteExpiration = DateTime.MaxValue;
    public static readonly TimeSpan NoSlidingExpiration = TimeSpan.MaxValue;
    /// <summary>
    /// A null current value is ignored. A null expiration argument falls back to the matching "no
    /// expiration" value.
    /// </summary>
    public void Insert(string key, object current, string[] dependencyKeys, DateTime? absoluteExpiration, TimeSpan? slidingExpiration)
    {
      if (current == null)
      {
        return;
      }

      DateTime expireTime = absoluteExpiration != null ? absoluteExpiration.Value : NoAbsoluteExpiration;
      TimeSpan slidingTime = slidingExpiration != null ? slidingExpiration.Value : NoSlidingExpiration;

      // For example, passing both a one-hour sliding window and a fixed expiry time throws here,
      // before any lock is taken.
      if ((slidingTime != NoSlidingExpiration) && (expireTime != NoAbsoluteExpiration))
      {
        throw new ArgumentException("The absoluteExpiration and slidingExpiration parameters are both set for the item you are trying to add to the Cache.");
      }

      m_locked.AcquireWriterLock(INFINITE);
      try
      {
        bool dependanciesExist = true;
        List<CacheItem> cacheItemDependencies = new List<CacheItem>();
        if (dependencyKeys != null)
        {
          for (int iDependency = 0; iDependency < dependencyKeys.Length; ++iDependency)
          {
            CacheItem dependencyItem = this.GetCacheItemInternal(dependencyKeys[iDependency]);
            if (dependencyItem == null)
            {
              // A single missing or expired parent cancels the whole insert without any error, so
              // the item is not stored at all.
              dependanciesExist = false;
              cacheItemDependencies.Clear();
              break;
            }
            else
            {
              cacheItemDependencies.Add(dependencyItem);
            }
          }//end for
        }

        if (dependanciesExist)
        {
          CacheItem dummy;
          CacheItem cacheItem = new CacheItem(current, expireTime, slidingTime);
          // An existing entry under the same key is replaced by a fresh item, and its previous
          // dependents are carried over to it.
          if (m_cacheDictionary.ContainsKey(key))
          {
            // Try to update first.
            if (m_cacheDictionary.TryRemove(key, out dummy))
            {
              // Dependents move to the replacement item, so removing this key later still cascades
              // to them.
              foreach (string dependentKey in dummy.Dependents)
              {
                cacheItem.AddDependent(dependentKey);
              }
            }
          }
          
          // Add it
          m_cacheDictionary.TryAdd(key, cacheItem);

          // Each live parent records this key, so removing that parent also removes this item.
          foreach (CacheItem parentCacheItem in cacheItemDependencies)
          {
            parentCacheItem.AddDependent(key);
          }
        }
      }
      finally
      {
        m_locked.ReleaseWriterLock();
      }
    }
    #endregion

    #region Private Methods

    #region Cache Lookup Helpers
    /// <summary>
    /// Expired entries are returned as null but left in place; only Remove or the timer sweep
    /// deletes them.
    /// </summary>
    private CacheItem GetCacheItemInternal(string key)
    {
      CacheItem returnValue = null;
      if (m_cacheDictionary.ContainsKey(key))
      {
        returnValue = m_cacheDictionary[key];
        if (returnValue.HasExpired)
        {
          returnValue = null;
        }
      }
      return returnValue;
    }
    private void RemoveInternal(string key)
    {
      if (m_cacheDictionary.ContainsKey(key))
      {
        CacheItem item;
        // The caller must already hold the reader lock, as Remove does, because the upgrade is
        // taken from it.
        LockCookie cookie = m_locked.UpgradeToWriterLock(INFINITE);
        try
        {
          if (m_cacheDictionary.TryGetValue(key, out item))
          {
            CacheItem dummy;
            if (!m_cacheDictionary.TryRemove(key, out dummy))
            {
              item = null;
            }
          }
        }
        finally
        {
          // Restoring the reader lock lets Remove's finally release it in the usual way.
          m_locked.DowngradeFromWriterLock(ref cookie);
        }
        if (item != null)
        {
          foreach (string dependentKey in item.Dependents)
          {
            // Recursive Remove clears the whole chain of dependents; a key that is already gone is
            // skipped by the ContainsKey check.
            Remove(dependentKey);
          }
        }
      }
    }

    #endregion

    #region Cache Itself and Expirations
    private readonly ConcurrentDictionary<string, CacheItem> m_cacheDictionary = new ConcurrentDictionary<string, CacheItem>();
    
    [Serializable]
    private class CacheItem 
    {
      /// <summary>
      /// Keys of items inserted with this item as a parent. AddDependent keeps each key only once.
      /// </summary>
      private readonly List<string> m_cacheKeyDependents = new List<string>();

      public CacheItem(object cachedObjectParam, DateTime absoluteExpirationParam, TimeSpan slidingExpirationParam)
      {
        m_cachedObject = cachedObjectParam;
        m_absoluteExpiration = absoluteExpirationParam;
        m_slidingExpiration = slidingExpirationParam;
        m_lastAccessTime = DateTime.Now;
      }

      /// <summary>
      /// Sliding expiration takes precedence. For example, with a five-minute window, an item last
      /// read at time t expires once more than five minutes have passed since t.
      /// </summary>
      public bool HasExpired
      {
        get
        {
          DateTime now = DateTime.Now;
          if (m_slidingExpiration != Cache.NoSlidingExpiration)
          {
            TimeSpan timeLeft = now - m_lastAccessTime;

            return timeLeft > m_slidingExpiration;
          }
          else if (m_absoluteExpiration != Cache.NoAbsoluteExpiration)
          {
            return now > m_absoluteExpiration;
          }
          else
          {
            return false;
          }
        }
      }
      public object CachedObject
      {
        get
        {
          // Only reads through this getter reset the sliding window; HasExpired and Contains do
          // not.
          m_lastAccessTime = DateTime.Now;
          return m_cachedObject;
        }
      }

      public void AddDependent(string key)
      {
        if (m_cacheKeyDependents.Contains(key) == false)
        {
          m_cacheKeyDependents.Add(key);
        }
      }
      public List<string> Dependents
      {
        get { return m_cacheKeyDependents; }
      }
      
      private object m_cachedObject;
      private DateTime m_absoluteExpiration;
      private TimeSpan m_slidingExpiration;
      private DateTime m_lastAccessTime;
    }

    #endregion

    #region Expiration Firing
    /// <summary>
    /// Collects expired keys first and then removes each one through Remove, so each removal takes
    /// the lock and cascades to dependents.
    /// </summary>
    private void OnCheckForCacheExpirations(object state)
    {
      List<string> keysToDelete = new List<string>();
      foreach (KeyValuePair<string, CacheItem> pair in m_cacheDictionary)
      {
        if (pair.Value.HasExpired)
        {
          keysToDelete.Add(pair.Key);
        }
      }

      foreach (string key in keysToDelete)
      {
        Remove(key);
      }
    }
    #endregion
    #endregion

    #region Locking 
    private ReaderWriterLock m_locked = new ReaderWriterLock();
    #endregion
  }
}
