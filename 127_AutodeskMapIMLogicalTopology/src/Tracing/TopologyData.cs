using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using System;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;

using IEdge = Autodesk.Map.IM.Tracing.Data.IEdge;
using ITopologyItem = Autodesk.Map.IM.Tracing.Data.ITopologyItem;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.LogicalTopology.Tracing {

  /// <summary>
  /// All loaded <see cref="BaseFeature"/>s and <see cref="TracingLink"/>s are stored in single instance of this class.
  /// </summary>
  public class TopologyData : IDataHints, IDisposable {
    /// <summary>
    /// Keys are feature ids. Add throws on a duplicate id, so callers check IsBaseFeatureCached
    /// first.
    /// </summary>
    private readonly HashMap<long, BaseFeature> baseFeatureCache;
    private readonly HashMap<long, TracingLink> tracingLinkCache;
    /// <summary>
    /// Ordered with a reversed comparer, so the highest priority comes out first.
    /// </summary>
    private readonly PriorityQueue<float, long> fidsToPrecache;
    /// <summary>
    /// Holds the last 16 priorities passed to PrecacheEdgesList, with lastPrioritiesSum kept equal
    /// to their sum for a running average.
    /// </summary>
    private readonly RingBuffer<float>                  lastPriorities;
    private double                                      lastPrioritiesSum;
    /// <summary>
    /// Created on first access through TemporaryStopIdStates, so the getters treat null as no stops
    /// set.
    /// </summary>
    private HashMap<long, TemporaryStopType>            temporaryStopIdStates;

    private IDbReader reader;

    public TopologyData(IDbReader reader) {
      this.reader = reader;
      baseFeatureCache = new HashMap<long, BaseFeature>(EqualityComparers.Int64EqualityComparer.Instance);
      tracingLinkCache = new HashMap<long, TracingLink>(EqualityComparers.Int64EqualityComparer.Instance);
      fidsToPrecache = new PriorityQueue<float, long>(Comparers.SingleReverseComparer.Instance);

      lastPriorities = new RingBuffer<float>(16);
      lastPrioritiesSum = 0;
    }

    /// <summary>
    /// Checks whether given <paramref name="fid"/> is in cache.
    /// </summary>
    public bool IsBaseFeatureCached(long fid) {
      return baseFeatureCache.ContainsKey(fid);
    }

    /// <summary>
    /// Saves the baseFeature in cache.
    /// </summary>
    /// <param name="fid">The <see cref="BaseFeature"/>'s fid to save in cache.</param>
    /// <param name="bf">The <see cref="BaseFeature"/> to save in cache.</param>
    public void Add(long fid, BaseFeature bf) {
      baseFeatureCache.Add(fid, bf);
    }

    /// <summary>
    /// Gets the base feature with this fid.
    /// </summary>
    /// <param name="fid">fid</param>
    /// <returns>Reads and caches the base feature if it's not cached already.</returns>
    public IBaseFeature GetBaseFeature(long fid) {
      BaseFeature bf;
      if (!baseFeatureCache.TryGetValue(fid, out bf)) {
        ReadBaseFeature(fid);
        // ReadBaseFeature must have added fid through Add; if the reader skipped it, this indexer
        // lookup fails.
        bf = baseFeatureCache[fid];
      }
      return bf;
    }

    /// <summary>
    /// Reads the base feature from database and its tracing links.
    /// </summary>
    /// <param name="fid">Base feature's fid</param>
    private void ReadBaseFeature(long fid) {
      // The requested fid goes in first, so it is always read even when the queue is empty.
      HashSet<long> list = new HashSet<long>();
      list.Add(fid);
      int size = reader.BestReadingSize;
      // Fills one batch up to the reader's preferred size with the best queued ids. Ids already
      // cached are dropped from the queue without taking a slot.
      while (!fidsToPrecache.IsEmpty && list.Count < size) {
        long nextFid = fidsToPrecache.NextValue;
        fidsToPrecache.RemoveBest();
        if (!baseFeatureCache.ContainsKey(nextFid)) {
          list.Put(nextFid);
        }
      }
      reader.ReadAndAddBaseFeaturesWithTracingLinks(list, this);
    }

    /// <summary>
    /// Saves the tracing link into cache.
    /// </summary>
    public void Add(TracingLink link) {
      if (link == null) {
        throw new ArgumentNullException("link");
      }
      tracingLinkCache.Add(link.Id, link);
    }


    /// <summary>
    /// Gets the tracing link with this id from cache. Returns a bool determining whether the link was found
    /// in cache or not.
    /// </summary>
    /// <param name="fid">fid</param>
    /// <param name="link">Tracing link if found. Null otherwise.</param>
    /// <returns>True if tracing link was found in cache. False otherwise.</returns>
    public bool TryGetCachedTracingLink(long fid, out TracingLink link) {
      return tracingLinkCache.TryGetValue(fid, out link);
    }

    /// <summary>
    /// gets Database reader
    /// </summary>
    public IDbReader Reader {
      get {
        return reader;
      }
    }

    /// <summary>
    /// Gets the temporary feature stop states for base features and tracing links.
    /// </summary>
    public HashMap<long, TemporaryStopType> TemporaryStopIdStates {
      get {
        return temporaryStopIdStates ?? (temporaryStopIdStates = new HashMap<long, TemporaryStopType>(EqualityComparers.Int64EqualityComparer.Instance));
      }
    }

    /// <summary>
    /// Gets the temporary stop state for a <see cref="BaseFeature"/>. If the <paramref name="feature"/>
    /// is not in the dictionary of the stop states, null is returned.
    /// </summary>
    /// <param name="feature"><see cref="BaseFeature"/> whose temporary stop state is to be returned.</param>
    internal TemporaryStopType? GetTemporaryFeatureStopState(BaseFeature feature) {
      TemporaryStopType stopType;
      // The map is never created here, so a lookup with no stops set allocates nothing.
      if (temporaryStopIdStates != null && temporaryStopIdStates.TryGetValue(feature.Id, out stopType)) {
        return stopType;
      }
      else {
        return null;
      }
    }

    /// <summary>
    /// Gets the temporary stop state for a <see cref="TracingLink"/>. If the <paramref name="link"/>
    /// is not in the dictionary of the stop states, null is returned.
    /// </summary>
    /// <param name="link"><see cref="TracingLink"/> whose temporary stop state is to be returned.</param>
    internal TemporaryStopType? GetTemporaryLinkStopState(TracingLink link) {
      TemporaryStopType stopType;
      // Math.Abs lets a link's stop state be found under its positive id when the link carries a
      // negative id.
      if (temporaryStopIdStates != null && temporaryStopIdStates.TryGetValue(Math.Abs(link.Id), out stopType)) {
        return stopType;
      }
      else {
        return null;
      }
    }

    /// <summary>
    /// Prepares given id and its edges to be read from the database.
    /// </summary>
    public void PrecacheEdgesList(float priority, long id) {
      BaseFeature fidFrom;
      if (baseFeatureCache.TryGetValue(id, out fidFrom)) {
        foreach (ITracingLink link in fidFrom.Edges) {
          // The neighbour is the end that is not id; a link from id to id queues id itself, which
          // is skipped if already cached.
          long fid = (link.FidFrom == id) ? link.FidTo : link.FidFrom;
          if (!baseFeatureCache.ContainsKey(fid)) {
            fidsToPrecache.Add(priority, fid);
          }
        }
      }
      else {
        fidsToPrecache.Add(priority, id);
      }


      // Drops the oldest value from the sum before overwriting it, so the sum covers only the 16
      // in the buffer.
      if (lastPriorities.IsFull) {
        float oldpriority;
        lastPriorities.Fetch(out oldpriority);
        lastPrioritiesSum -= oldpriority;
      }
      lastPriorities.Put(priority);
      lastPrioritiesSum += priority;
    }

    /// <summary>
    /// Precaches some node
    /// </summary>
    public void PrecacheNode(long id) {
      // Queues at the average of recent priorities. Before any PrecacheEdgesList call, Count is 0
      // and the float division gives NaN.
      fidsToPrecache.Add((float)(lastPrioritiesSum / lastPriorities.Count), id);
    }

    public void Dispose() {
      Dispose(true);
    }

    /// <summary>
    /// Nulls the field before disposing, so a second Dispose call does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if (disposing) {
        if (reader != null) {
          IDbReader r = reader;
          reader = null;
          r.Dispose();
        }
      }
    }
  }
}
