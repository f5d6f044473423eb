/*
 * Keeps an in-memory copy of topology features and the links between them, each indexed by fid in
 * a B-tree set, with features also indexed spatially in one CRTree per feature class id. Features
 * enter and leave through AddFeature, UpdateFeature and DeleteFeature. A link holds references to
 * its two PackedFeature endpoints and is also registered on each of them, so GetLinksForFeature
 * and ExistsLink read a feature's own link list rather than scanning all links. InMemoryDbReader
 * answers IDbReader requests from this store by unpacking features into a TopologyData, and it
 * records the boxes already loaded per class so an area is not read twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.SpaceGeometry;
using HistoricalFeature = Autodesk.Map.IM.LogicalTopology.History.HistoricalFeature;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class InMemoryDb
    {
        /// <summary>
        /// Lets the feature set be searched with a bare fid as well as with a PackedFeature. Each
        /// argument is either a PackedFeature, whose Fid is used, or a boxed long, so
        /// TryGetItem(fid) finds the stored feature with that fid; any other argument fails at the
        /// cast.
        /// </summary>
        private class PackedFeatureAndLongEqualityComparer : IEqualityComparer<Object>, IComparer<Object>
        {
            #region IComparer<object> Members

            int IComparer<Object>.Compare(Object x, Object y)
            {
                return CompareByFid(x, y);
            }

            #endregion

            private static int CompareByFid(Object x, Object y)
            {
                PackedFeature fx = x as PackedFeature;
                long fidX = fx != null ? fx.Fid : (long)x;
                PackedFeature fy = y as PackedFeature;
                long fidY = fy != null ? fy.Fid : (long)y;
                return fidX.CompareTo(fidY);
            }

            #region IEqualityComparer<object> Members

            bool IEqualityComparer<Object>.Equals(Object x, Object y)
            {
                return CompareByFid(x, y) == 0;

            }

            /// <summary>
            /// The hash must agree with Equals, so a PackedFeature and its fid as a boxed long both
            /// hash to the fid's hash code.
            /// </summary>
            int IEqualityComparer<Object>.GetHashCode(Object obj)
            {
                PackedFeature fx = obj as PackedFeature;
                long fid = fx != null ? fx.Fid : (long)obj;
                return fid.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// Same scheme for links: a Link and its fid as a boxed long compare and hash alike, so
        /// links can be looked up, tested and removed by fid alone.
        /// </summary>
        private class LinkAndLongEqualityComparer : IEqualityComparer<Object>, IComparer<Object>
        {
            #region IComparer<object> Members

            int IComparer<Object>.Compare(Object x, Object y)
            {
                return CompareByFid(x, y);
            }

            #endregion

            private static int CompareByFid(Object x, Object y)
            {
                Link fx = x as Link;
                long fidX = fx != null ? fx.Fid : (long) x;
                Link fy = y as Link;
                long fidY = fy != null ? fy.Fid : (long) y;
                return fidX.CompareTo(fidY);                
            }

            #region IEqualityComparer<object> Members

            bool IEqualityComparer<Object>.Equals(Object x, Object y)
            {
                return CompareByFid(x, y) == 0;

            }

            int IEqualityComparer<Object>.GetHashCode(Object obj)
            {
                Link fx = obj as Link;
                long fid = fx != null ? fx.Fid : (long) obj;
                return fid.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// Holds PackedFeature items ordered by fid; lookups may pass a long fid instead of a
        /// feature.
        /// </summary>
        private readonly BTreeSet<object> packedFeatures;
        /// <summary>
        /// Maps a feature class id to the spatial tree of that class; only features whose IsValid
        /// is true are inserted, and a tree is created the first time a class needs one.
        /// </summary>
        private readonly BTree<long, CRTree<PackedFeature>> fcIdToSpatialCache;
        /// <summary>
        /// Holds Link items ordered by fid; lookups may pass a long fid instead of a link.
        /// </summary>
        private readonly BTreeSet<object> links;
        private readonly FeatureDefinitionCache cache;

        internal InMemoryDb(FeatureDefinitionCache cache)
        {
            packedFeatures = new BTreeSet<Object>(new PackedFeatureAndLongEqualityComparer());
            fcIdToSpatialCache = new BTree<long, CRTree<PackedFeature>>(Autodesk.Map.IM.Collections.Generic.Comparers.Int64Comparer.Instance);
            links = new BTreeSet<object>(new LinkAndLongEqualityComparer());
            this.cache = cache;
        }

        public Autodesk.Map.IM.LogicalTopology.OnlineMode.FeatureDefinitionCache Cache
        {
            get { return cache; }
        }

        #region Link management

        /// <summary>
        /// The connection rule between the two split classes is checked before the duplicate check,
        /// so a disallowed pair throws LinkNotAllowedException even when the fid already exists. An
        /// existing fid returns false and changes nothing; otherwise the link goes into the set and
        /// onto both endpoints' link lists.
        /// </summary>
        [Autodesk.Map.IM.Exception.BlameCallerForException(typeof (LinkNotAllowedException))]
        public bool AddLink(long fid, PackedFeature from, PackedFeature to, LogicalTopology.Flow flow)
        {
            if(from == null)
                throw new ArgumentNullException("from");
            if (to == null)
                throw new ArgumentNullException("to");
            
            if (!cache.Topology.IsConnectionAllowed(from.Definition.TopologyFcSplit, to.Definition.TopologyFcSplit))
                throw new LinkNotAllowedException(from.Definition.TopologyFcSplit, to.Definition.TopologyFcSplit);
            if (links.Contains(fid))
                return false;
            Link link = new Link(fid, from, to, flow);
            links.Add(link);
            from.AddLink(link);
            // A link from a feature to itself is attached only once, so its list holds no
            // duplicate; DeleteLink detaches it with the same test.
            if(from != to)
                to.AddLink(link);
            return true;
        }

        /// <summary>
        /// Changes only the flow of the stored link, leaving its endpoints and fid as they are;
        /// returns false when no link has that fid.
        /// </summary>
        public bool UpdateLink(long fid, LogicalTopology.Flow flow)
        {
            object item;
            if (!links.TryGetItem(fid, out item))
                return false;
            Link link = (Link) item;
            link.Flow = flow;

            return true;
        }

        /// <summary>
        /// Undoes AddLink: removes the link from the set, then from the From feature and, unless it
        /// is a self link, from the To feature. Returns false for an unknown fid.
        /// </summary>
        public Boolean DeleteLink(long fid)
        {
            object item;
            if (!links.TryGetItem(fid, out item))
                return false;
            Link link = (Link)item;
            links.Remove(link);
            link.From.RemoveLink(link);
            if(link.From != link.To)
                link.To.RemoveLink(link);
            return true;
        }

        /// <summary>
        /// Gets all links where feature with given feature id is involved
        /// </summary>
        /// <param name="fid">feature id</param>
        /// <returns></returns>
        public ICollection<Link> GetLinksForFeature(long fid)
        {
            object item;
            // An unknown feature fid yields an empty array, never null, so callers can iterate
            // without checking.
            if (!packedFeatures.TryGetItem(fid, out item))
                return new Link[0];
            PackedFeature packedFeature = (PackedFeature) item;
            return packedFeature.Links;
        }

        public bool TryGetLink(long fid, out Link link)
        {
            object item;
            if (!links.TryGetItem(fid, out item))
            {
                link = null;
                return false;
            }
            link = (Link) item;
            return true;
        }

        /// <summary>
        /// Wraps the link set in a ReadOnlyCollection; its items are Link objects typed as object
        /// because the set's comparer also takes fid keys.
        /// </summary>
        public ICollection<Object> Links
        {
            get
            {
                return new ReadOnlyCollection<Object, BTreeSet<object>>(links);
            }
        }

        /// <summary>
        /// Determines if two given feature ids are connected by a link.
        /// </summary>
        /// <param name="fidOne">a feature id</param>
        /// <param name="fidTwo">another feature id</param>
        /// <returns></returns>
        public bool ExistsLink(long fidOne, long fidTwo)
        {
            object item;
            // Only fidOne's own links are scanned, and direction does not matter. When fidOne is
            // the From end, the link matches if To is fidTwo; otherwise fidOne is the To end and
            // it matches if From is fidTwo. Example: with a link 5 to 7, ExistsLink(7, 5) sees
            // From.Fid 5, which is not 7 but equals fidTwo, so it returns true. An unknown fidOne
            // gives false.
            if (packedFeatures.TryGetItem(fidOne, out item))
            {
                PackedFeature packedFeature = (PackedFeature) item;
                foreach (Link link in packedFeature.Links)
                {
                    if (link.From.Fid == fidOne)
                    {
                        if (link.To.Fid != fidTwo) continue;
                        return true;
                    }
                    if (link.From.Fid == fidTwo)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gives every stored link a fresh fid, taking one NextFid per link in the set's iteration
        /// order.
        /// </summary>
        internal void ReplaceLinkFids(Autodesk.Map.IM.Data.DAL.FidGetter fidGetter)
        {
            foreach (Link link in links)
                link.Fid = fidGetter.NextFid;
        }

        #endregion

        #region Feature managemnet

        /// <summary>
        /// If Put returns false, the method returns false before touching the spatial index;
        /// JobAnalyzer answers that result by calling UpdateFeature. Invalid features go only into
        /// the fid set and so are never found by GetFeatures.
        /// </summary>
        internal bool AddFeature(PackedFeature feature)
        {
            if (!packedFeatures.Put(feature))
                return false;
            if (feature.IsValid)
            {
                CRTree<PackedFeature> tree;
                if (!fcIdToSpatialCache.TryGetValue(feature.Definition.FcId, out tree))
                {
                    tree = new CRTree<PackedFeature>();
                    fcIdToSpatialCache.Add(feature.Definition.FcId, tree);
                }
                tree.Insert(feature);
            }
            return true;
        }

        /// <summary>
        /// Replaces the stored feature that has the same fid. The new object must have the same
        /// TopologyFcSplit as the old one, or ArgumentException is thrown. Returns false when the
        /// fid is unknown.
        /// </summary>
        internal bool UpdateFeature(PackedFeature feature)
        {
            object oldFeature;
            if (!packedFeatures.TryGetItem(feature.Fid, out oldFeature))
                return false;
            PackedFeature oldPackedFeature = (PackedFeature)oldFeature;
            if (oldPackedFeature.Definition.TopologyFcSplit != feature.Definition.TopologyFcSplit)
                throw new ArgumentException("wrong feature type");
            
            CRTree<PackedFeature> oldTree;
            // A valid existing feature must already have a tree for its class, because this reuses
            // that tree. Until a valid feature of the class has been added there is no tree, so one
            // is created here.
            if (!fcIdToSpatialCache.TryGetValue(oldPackedFeature.Definition.FcId, out oldTree))
            {
                if (oldPackedFeature.IsValid)
                    throw new InvalidInMemoryDbStateException();
                oldTree = new CRTree<PackedFeature>();
                fcIdToSpatialCache.Add(oldPackedFeature.Definition.FcId, oldTree);
            }

            // Only valid features were ever inserted into the tree, so only a valid old feature is
            // removed from it.
            if (oldPackedFeature.IsValid)
                oldTree.Remove(oldPackedFeature);

            // The set is keyed by fid, so the old entry has to leave before the new object with
            // the same fid can be added. Handing over the old Links list keeps the feature's links
            // reachable through GetLinksForFeature.
            this.packedFeatures.Remove(oldPackedFeature);
            feature.Links = oldPackedFeature.Links;
            this.packedFeatures.Add(feature);

            if (feature.IsValid)
                oldTree.Insert(feature);
            return true;
        }

        /// <summary>
        /// Returns false for an unknown fid. A valid feature must sit in its class tree, so a
        /// missing tree means the two indexes disagree and raises InvalidInMemoryDbStateException.
        /// The feature's links are left as they are.
        /// </summary>
        internal bool DeleteFeature(long fid)
        {
            object item;
            if (!packedFeatures.TryGetItem(fid, out item))
                return false;
            PackedFeature feature = (PackedFeature)item;
            if (feature.IsValid)
            {
                CRTree<PackedFeature> tree;
                if (!fcIdToSpatialCache.TryGetValue(feature.Definition.FcId, out tree))
                    throw new InvalidInMemoryDbStateException();
                tree.Remove(feature);
            }
            this.packedFeatures.Remove(feature);
            return true;
        }

        /// <summary>
        /// Returns the features of one class whose boxes overlap or touch the given box. A class
        /// with no tree (none of its features was ever valid) gives an empty list.
        /// </summary>
        public List<PackedFeature> GetFeatures(long fcId, IBoundingBox box)
        {
            CRTree<PackedFeature> tree;
            return fcIdToSpatialCache.TryGetValue(fcId, out tree) ? tree.OverlappingOrTouching(box) : new List<PackedFeature>();
        }

        /// <summary>
        /// Concatenates the per-class results over every class that has a spatial tree.
        /// </summary>
        public List<PackedFeature> GetFeatures(IBoundingBox box)
        {
            List<PackedFeature> res = new List<PackedFeature>();
            foreach (long fcId  in fcIdToSpatialCache.Keys)
            {
                res.AddRange(GetFeatures(fcId, box));
            }
            return res;
        }

        public bool TryGetFeature(long fid, out PackedFeature feature)
        {
            object item;
            if (!packedFeatures.TryGetItem(fid, out item))
            {
                feature = null ;
                return false;
            }
            feature = (PackedFeature) item;
            return true;
        }

        public ICollection<object> Features { get { return new ReadOnlyCollection<object, BTreeSet<object>>(packedFeatures); } }
        #endregion

        #region Helpers
        /// <summary>
        /// A null feature gives null. The feature class must have a topology definition, or
        /// ArgumentOutOfRangeException is thrown. Without a split attribute the split is taken from
        /// the key null; otherwise it is taken from the attribute's value as a string, and an
        /// unknown value returns null. Attribute values are then copied in the order of the
        /// definition's AttributeNames, so with names A then B, slot 0 gets A and slot 1 gets B.
        /// </summary>
        internal TopologyFeature ConvertToTopologyFeature(Feature feature)
        {
            if (feature == null)
                return null;
            LogicalTopology ldType = cache.Topology;
            TopologyDef topodef = ldType.TopologyDefs[feature.FeatureClass];
            if (topodef == null)
                throw new ArgumentOutOfRangeException("feature");

            TopologyFcSplit split;
            if (string.IsNullOrEmpty(topodef.SplitAttributeName)) split = topodef.TopologyFcSplitList[null];
            else
            {
                String value = TopologyFcSplit.GetValueAsString(feature.Attributes[topodef.SplitAttributeName]);
                split = topodef.TopologyFcSplitList[value];
            }
            if (split == null)
                return null;
            
            TopologyFeatureDefinition definition = cache[split];
            object[] attributeValues = new object[definition.AttributeCount];
            int index = 0;
            using (IEnumerator<string> names = definition.AttributeNames)
            {
                while (names.MoveNext())
                {
                    Autodesk.Map.IM.Data.Attribute attribute = feature.Attributes[names.Current];
                    attributeValues[index++] = TopologyFeature.GetValueFor(attribute);
                }
            }
            return new TopologyFeature(definition, attributeValues);
        }

        #endregion
    }

    /// <summary>
    /// Serves IDbReader calls from an InMemoryDb; the connection is used only to find the feature
    /// class behind a split.
    /// </summary>
    class InMemoryDbReader : IDbReader
    {
        private InMemoryDb memoryDb;
        private TBConnection connection;

        internal InMemoryDbReader(InMemoryDb memoryDb, TBConnection connection)
        {
            this.memoryDb = memoryDb;
            this.connection = connection;
        }

        #region IDbReader Members

        /// <summary>
        /// Builds the full link list of a feature for the TopologyData, reusing any OnlineMode.Link
        /// already held there under the same fid and creating the rest from the stored links. An
        /// unknown feature gives an empty list.
        /// </summary>
        public void LoadLinks(long fid, TopologyData data)
        {
            ICollection<Link> links = memoryDb.GetLinksForFeature(fid);
            List<OnlineMode.Link> res = new List<OnlineMode.Link>();
            foreach (Link link in links)
            {
                OnlineMode.Link inMemoryLink;
                if (!data.TryGetLink(link.Fid, out inMemoryLink))
                    inMemoryLink = new OnlineMode.Link(data, link.Fid, link.From.Fid, link.To.Fid,
                                                          link.From.Definition.FcId, link.To.Definition.FcId, link.Flow);
                res.Add(inMemoryLink);
            }
            data.SetLinksForFeature(fid, res);
        }

        public void LoadFeaturesSpatially(IBoundingBox boundingBox, TopologyFcSplit fcSplit, TopologyData data)
        {
            TopologyDef topoDef = null;
            // The loop keeps the last definition whose ID matches the split's TopoDefID; no match
            // throws ArgumentOutOfRangeException.
            foreach (TopologyDef def in memoryDb.Cache.Topology.TopologyDefs)
            {
                if (def.ID == fcSplit.TopoDefID)
                    topoDef = def;   
            }
            if (topoDef == null)
                throw new ArgumentOutOfRangeException("fcSplit");
            FeatureClass fc = connection.FeatureClasses[topoDef.FeatureClassID];

            // Attribute tables are not part of the spatial indexes, so there is nothing to load
            // for them.
            if (fc.IsAttributeTable)
                return;

            // The reader state keeps, per class id, the boxes already loaded. When Including finds
            // any of them for the requested box, the method returns without reading; otherwise the
            // box is recorded once its features are added.
            CRTree<IBoundingBox> stateTree = data.GetReaderState(fc.ID);
            if (stateTree.Including(boundingBox).Count > 0)
                return;

            IList<PackedFeature> features = memoryDb.GetFeatures(fc.ID, boundingBox);
            foreach (PackedFeature feature in features)
            {
                TopologyFeature inMemoryFeature;
                // Features already present in the data are kept, so copies loaded or changed there
                // are not overwritten by the stored version.
                if (!data.TryGetFeature(feature.Fid, out inMemoryFeature))
                {
                    TopologyFeature newFeature = feature.Unpacked();

                    data.AddFeature(feature.Fid, newFeature);
                }
            }
            stateTree.Insert(boundingBox);
        }

        /// <summary>
        /// Looks the feature up by fid only and adds its unpacked form to the data; a fid missing
        /// from the memory db throws InvalidInMemoryDbStateException.
        /// </summary>
        public void LoadFeature(long fid, long fcId, TopologyData data)
        {
            PackedFeature feature;
            if (memoryDb.TryGetFeature(fid, out feature))
            {
                TopologyFeature tf = feature.Unpacked();
                data.AddFeature(fid, tf);
                return;
            }
            throw new InvalidInMemoryDbStateException();
        }

        public TopologyFeature ConvertToTopologyFeature(Feature feature)
        {
            return memoryDb.ConvertToTopologyFeature(feature);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// There is nothing to release; Dispose(bool) is an empty hook for subclasses.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
