/*
 * Caches topology features and links for one reader, and loads from that reader when a lookup
 * misses. Each feature is stored by fid together with its spatial form. Valid spatial forms are
 * also indexed in one R-tree per topology class split, which FindWithBoundingBox queries after
 * asking the reader to load the expanded search box. Links are stored by their own fid, and also
 * per feature fid as an array once that feature's links are set. Links added while a feature's
 * links are not yet loaded wait in a pending list, and SetLinksForFeature merges them. A lookup
 * that misses calls the reader and then reads the cache with the indexer, so the reader must have
 * filled that entry through this object.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.LogicalTopology.OnlineMode {
  using Autodesk.Map.IM.SpaceGeometry;
  public class TopologyData {
    private IDbReader reader;
    private Tolerance findTolerance;

    /// <summary>
    /// One R-tree per split ID, created on the first insert for that split. It holds only spatial
    /// features whose IsValid was true when they were added.
    /// </summary>
    private HashMap<long, CRTree<SpatialFeature>> fcSplitIdToSpatialCache;
    /// <summary>
    /// Keyed by feature fid. The pair holds the feature and its spatial form, and either of them
    /// may be null.
    /// </summary>
    private HashMap<long, KeyValuePair<TopologyFeature, SpatialFeature>> featureCache;
    private HashMap<long, Link> linkCache;
    /// <summary>
    /// Per feature fid, every link touching that feature. An entry exists only after
    /// SetLinksForFeature ran for that fid, and GetLinksForFeature checks for it before asking the
    /// reader.
    /// </summary>
    private HashMap<long, Link[]> fidToLinksCache;
    /// <summary>
    /// Links that AddLink received for an end whose link array is not loaded yet.
    /// SetLinksForFeature consumes and clears them.
    /// </summary>
    private HashMap<long, List<Link>> pendingFidToLinksCacheChanges;

    private long nextVirtualFid = -1;

    // [readerId]
    private HashMap<long, CRTree<IBoundingBox>> readerState;

    internal TopologyData(IDbReader reader, Tolerance findTolerance) {
      this.reader = reader;
      this.findTolerance = findTolerance;

      this.fcSplitIdToSpatialCache = new HashMap<long, CRTree<SpatialFeature>>(Int64EqualityComparer.Instance);
      featureCache = new HashMap<long, KeyValuePair<TopologyFeature, SpatialFeature>>(Int64EqualityComparer.Instance);
      this.linkCache = new HashMap<long, Link>(Int64EqualityComparer.Instance);
      this.fidToLinksCache = new HashMap<long, Link[]>(Int64EqualityComparer.Instance);
      this.pendingFidToLinksCacheChanges = new HashMap<long, List<Link>>(Int64EqualityComparer.Instance);
      this.readerState = new HashMap<long, CRTree<IBoundingBox>>(Int64EqualityComparer.Instance);
    }

    public TopologyFeature AddOrUpdateFeature(long fid, Feature feature) {
      // If this fid already existed
      KeyValuePair<TopologyFeature, SpatialFeature> oldPair;
      // GetAndRemove drops the old entry first so that AddFeature can add the fid again. The old
      // spatial form is removed from the tree of the old feature's split, which may differ from
      // the new feature's split.
      if (featureCache.GetAndRemove(fid, out oldPair) && oldPair.Value != null) {
        // Then remove the spatial feature based on the old topology feature
        long fcSplitId = oldPair.Key.Definition.TopologyFcSplit.ID.Value;
        // Invalid spatial features are never indexed, so the split tree may not exist yet.
        CRTree<SpatialFeature> spatialCache;
        if (fcSplitIdToSpatialCache.TryGetValue(fcSplitId, out spatialCache)) {
          spatialCache.Remove(oldPair.Value);
        }
      }

      // A null Feature still gets a cache entry holding a null topology feature, so later lookups
      // of this fid hit the cache and return null instead of calling the reader again.
      TopologyFeature newFeature = 
        feature == null ? 
        null : 
        reader.ConvertToTopologyFeature(feature);
      AddFeature(fid, newFeature);
      return newFeature;
    }

    /// <summary>
    /// Callers clear any existing entry for fid first, as AddOrUpdateFeature does, because the
    /// entry is added rather than put. The split's tree is created when the first valid spatial
    /// feature of that split arrives.
    /// </summary>
    internal void AddFeature(long fid, TopologyFeature feature) {
      SpatialFeature spatial = SpatialFeature.Create(feature);
      // Add it to the normal cache
      featureCache.Add(fid, new KeyValuePair<TopologyFeature, SpatialFeature>(feature, spatial));

      // Add it to the spatial cache
      if (spatial != null && spatial.IsValid) {
        long fcSplitId = feature.Definition.TopologyFcSplit.ID.Value;
        CRTree<SpatialFeature> spatialCache;
        if (!fcSplitIdToSpatialCache.TryGetValue(fcSplitId, out spatialCache)) {
          spatialCache = new CRTree<SpatialFeature>();
          fcSplitIdToSpatialCache.Add(fcSplitId, spatialCache);
        }
        spatialCache.Insert(spatial);
      }
    }

    internal void RemoveFeature(long fid) {
      KeyValuePair<TopologyFeature, SpatialFeature> oldPair;

      // If this fid already existed
      if (!featureCache.GetAndRemove(fid, out oldPair)) {
        // Unlike AddOrUpdateFeature, removing a fid that is not cached is an error.
        throw new ArgumentOutOfRangeException();
      }
      if (oldPair.Value != null) {
        // Then remove the spatial feature based on the old topology feature
        long fcSplitId = oldPair.Key.Definition.TopologyFcSplit.ID.Value;
        CRTree<SpatialFeature> spatialCache;
        if (fcSplitIdToSpatialCache.TryGetValue(fcSplitId, out spatialCache)) {
          spatialCache.Remove(oldPair.Value);
        }
      }
    }

    internal bool TryGetFeature(long fid, out TopologyFeature feature) {
      KeyValuePair<TopologyFeature, SpatialFeature> kvp;
      if (featureCache.TryGetValue(fid, out kvp)) {
        feature = kvp.Key;
        return true;
      }
      feature = null;
      return false;
    }

    /// <summary>
    /// On a miss the reader is asked to load the feature into this cache, and the indexer then
    /// expects the entry to exist. GetSpatialFeature works the same way but returns the spatial
    /// form.
    /// </summary>
    internal TopologyFeature GetFeature(long fid, long fcId) {
      KeyValuePair<TopologyFeature, SpatialFeature> kvp;
      if (!featureCache.TryGetValue(fid, out kvp)) {
        reader.LoadFeature(fid, fcId, this);
        kvp = featureCache[fid];
      }
      return kvp.Key;
    }

    internal SpatialFeature GetSpatialFeature(long fid, long fcId) {
      KeyValuePair<TopologyFeature, SpatialFeature> kvp;
      if (!featureCache.TryGetValue(fid, out kvp)) {
        reader.LoadFeature(fid, fcId, this);
        kvp = featureCache[fid];
      }
      return kvp.Value;
    }

    internal ICollection<TopologyFeature> FindWithBoundingBox(TopologyFeature feature, TopologyFcSplit fcSplit) {
      List<TopologyFeature> foundFeatures = new List<TopologyFeature>();
      if (feature == null) {
        return foundFeatures;
      }

      // Get the spatial feature, if it exists.
      // Note that the TopologyFeature may have recently had its geometry changed!
      SpatialFeature spatial;
      KeyValuePair<TopologyFeature, SpatialFeature> inCache;
      // The cached spatial form is reused only when the cached entry is this same instance, since
      // TopologyFeature does not overload ==. A different or uncached instance gets a fresh
      // spatial form built from its current geometry.
      if (featureCache.TryGetValue(feature.Fid, out inCache)
        && feature == inCache.Key) {
        // Up-to-date spatial feature exists
        spatial = inCache.Value;
      } else {
        // There is no up-to-date spatial feature, so create a new one
        spatial = SpatialFeature.Create(feature);
      }
      if (spatial == null) {
        return foundFeatures;
      }

      // The search box is the feature's bounds grown by findTolerance, so features lying within
      // tolerance count as touching.
      MutableBoundingBox3D<object> box = new MutableBoundingBox3D<object>(spatial);
      box.ExpandByTolerance(this.findTolerance);

      // Make sure the feature service has loaded all possibly overlapping features
      // since it may have loaded them sloppily/indexed-ly
      reader.LoadFeaturesSpatially(box, fcSplit, this);

      CRTree<SpatialFeature> spatialCache;
      // If there is no tree, no valid spatial feature of this split has been cached, and the
      // result is empty.
      if (fcSplitIdToSpatialCache.TryGetValue(fcSplit.ID.Value, out spatialCache)) {
        List<SpatialFeature> foundSpatials = spatialCache.OverlappingOrTouching(box);
        foreach(SpatialFeature spatialFeature in foundSpatials) {
          foundFeatures.Add(spatialFeature.BoundedObject);
        }
      }

      return foundFeatures;
    }

    /// <summary>
    /// Performs the same load step as FindWithBoundingBox for a box the caller gives, but does not
    /// query the cache.
    /// </summary>
    internal void PreloadFeatures(IBoundingBox box, TopologyFcSplit fcSplit) {
      MutableBoundingBox3D<object> findBox = new MutableBoundingBox3D<object>(box, null);
      findBox.ExpandByTolerance(this.findTolerance);

      // Make sure the feature service has loaded all possibly overlapping features
      // since it may have loaded them sloppily/indexed-ly
      reader.LoadFeaturesSpatially(findBox, fcSplit, this);
    }

    /// <summary>
    /// Each link is filed under both end fids, or only once when FidFrom equals FidTo. If that
    /// end's array is loaded, the link is put into it and the possibly new array is stored back.
    /// Otherwise the link waits in pending until SetLinksForFeature builds that end's array.
    /// </summary>
    internal void AddLink(Link link) {
      linkCache.Add(link.Fid, link);

      long fid = link.FidFrom;
      Link[] fidLinks;
      if (fidToLinksCache.TryGetValue(fid, out fidLinks)) {
        CollectingArrayManipulator<Link>.Instance.Put(ref fidLinks, link, DefaultEqualityComparer<Link>.Instance);
        fidToLinksCache[fid] = fidLinks;
      } else {
        List<Link> pending;
        if (!pendingFidToLinksCacheChanges.TryGetValue(fid, out pending)) {
          pending = new List<Link>();
          pendingFidToLinksCacheChanges.Add(fid, pending);
        }
        pending.Add(link);
      }

      if (link.FidTo != link.FidFrom) {
        fid = link.FidTo;
        if (fidToLinksCache.TryGetValue(fid, out fidLinks)) {
          CollectingArrayManipulator<Link>.Instance.Put(ref fidLinks, link, DefaultEqualityComparer<Link>.Instance);
          fidToLinksCache[fid] = fidLinks;
        } else {
          List<Link> pending;
          if (!pendingFidToLinksCacheChanges.TryGetValue(fid, out pending)) {
            pending = new List<Link>();
            pendingFidToLinksCacheChanges.Add(fid, pending);
          }
          pending.Add(link);
        }
      }
    }

    internal bool TryGetLink(long fid, out Link link) {
      return linkCache.TryGetValue(fid, out link);
    }

    internal void SetLinksForFeature(long fid, ICollection<Link> links) {
      // Remove duplicates
      int count = links.Count;
      // Keyed by the fid at the other end, so the final array holds at most one link per
      // neighbouring feature. Pending links are inserted before the loaded ones.
      HashMap<long, Link> tmpLinks = new HashMap<long, Link>(links.Count, Int64EqualityComparer.Instance);

      // First add the pending links
      List<Link> pendingLinks;
      if (pendingFidToLinksCacheChanges.GetAndRemove(fid, out pendingLinks)) {
        foreach (Link pending in pendingLinks) {
          long otherFid = (pending.FidFrom == fid) ? pending.FidTo : pending.FidFrom;
          // Get rid of links that already exist in the feature's links
          if (!tmpLinks.Put(otherFid, pending) && tmpLinks[otherFid].Fid != pending.Fid) {
            pending.Remove();
          }
        }
      }

      foreach (Link link in links) {
        long otherFid = (link.FidFrom == fid) ? link.FidTo : link.FidFrom;
        // Get rid of links that already exist in the feature's links
        if (!tmpLinks.Put(otherFid, link) && linkCache.Put(link.Fid, link)) {
          link.Remove();
        }
      }

      // Every kept link is also put in linkCache. The array is added, not put, so a fid's links
      // are set once. Because pending was already taken by GetAndRemove, later AddLink calls for
      // this fid go straight to this array.
      Link[] finalLinks = new Link[tmpLinks.Count];
      int tmpLinkCount = 0;
      foreach (Link link in tmpLinks.Values) {
        // Make sure the link is in the linkCache
        linkCache.Put(link.Fid, link);
        finalLinks[tmpLinkCount++] = link;
      }
      fidToLinksCache.Add(fid, finalLinks);
    }

    /// <summary>
    /// On a miss the reader is expected to call SetLinksForFeature for fid. Deleted links stay in
    /// the cached array and are filtered out here, so each call returns a new list.
    /// </summary>
    internal ICollection<Link> GetLinksForFeature(long fid) {
      Link[] fidLinks;
      if (!fidToLinksCache.TryGetValue(fid, out fidLinks)) {
        reader.LoadLinks(fid, this);
        fidLinks = fidToLinksCache[fid];
      }
      List<Link> liveLinks = new List<Link>(fidLinks.Length);
      for (int i = 0, count = fidLinks.Length; i < count; i++) {
        Link link = fidLinks[i];
        if (!link.IsDeleted) {
          liveLinks.Add(link);
        }
      }

      return liveLinks;
    }

    /// <summary>
    /// Same as the overload above, but keeps only links whose Flow equals flow.
    /// </summary>
    internal ICollection<Link> GetLinksForFeature(long fid, Flow flow) {
      Link[] fidLinks;
      if (!fidToLinksCache.TryGetValue(fid, out fidLinks)) {
        reader.LoadLinks(fid, this);
        fidLinks = fidToLinksCache[fid];
      }
      List<Link> liveLinks = new List<Link>(fidLinks.Length);
      for (int i = 0, count = fidLinks.Length; i < count; i++) {
        Link link = fidLinks[i];
        if (link.Flow == flow && !link.IsDeleted) {
          liveLinks.Add(link);
        }
      }
      return liveLinks;
    }

    internal ICollection<Link> CachedLinks {
      get {
        return linkCache.Values;
      }
    }

    // Decrements and returns the previous value (starts at -1)
    internal long NextVirtualFid { get { return nextVirtualFid--; } }

    // If readerState[key] doesn't exist, it is created
    internal CRTree<IBoundingBox> GetReaderState(long key) {
      CRTree<IBoundingBox> value;
      if (!readerState.TryGetValue(key, out value)) {
        value = new CRTree<IBoundingBox>();
        readerState.Add(key, value);
      }
      return value;
    }

    // After integrating, the links' property FidTo should
    // reflect permanent fids
    internal void UpdateDataAfterSaving() {
      // The map is re-keyed by each link's Fid as read after UpdateAfterSaving, so a link whose
      // Fid that call changed is found under the new value.
      HashMap<long, Link> newLinkCache = new HashMap<long, Link>(linkCache.Count, Int64EqualityComparer.Instance);
      foreach (Link link in linkCache.Values) {
        link.UpdateAfterSaving();
        newLinkCache.Add(link.Fid, link);
      }
      linkCache = newLinkCache;
    }

    internal Tolerance FindTolerance {
      get {
        return findTolerance;
      }
    }
  }
}
