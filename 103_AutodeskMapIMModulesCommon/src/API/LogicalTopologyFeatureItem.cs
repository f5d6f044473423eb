/*
 * A base class that joins a feature item to a logical topology and to an optional geometry
 * feature. Every topology query goes through FeatureInTopology, which falls back to the item's own
 * feature when no geometry feature was given. Each query opens an ElementFinder on the topology in
 * a using block, so the finder is disposed before results are returned. Connected features come
 * back as features keyed by FID, as flow and feature pairs, or as feature items built through a
 * fetcher the caller passes in. Geometry members read and write the geometry feature and throw
 * FeatureItemHasNoGeometryFeatureException where they cannot work without one.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using Topology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
using ElementFinder = Autodesk.Map.IM.LogicalTopology.Analysis.ElementFinder;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Base for feature items that take part in a logical topology. The attribute feature is the
    /// item's <see cref="FeatureItem.Feature"/>; the geometry feature is the one the topology
    /// connects (both may be the same feature).
    /// </summary>
    public abstract class LogicalTopologyFeatureItem : FeatureItem, IGeometryLogicalTopologyFeatureItem
    {
        #region Members

        /// <summary>
        /// Null when the item has no separate geometry feature; the topology then sees the
        /// attribute feature, and the geometry members return null or throw.
        /// </summary>
        [CanBeNull]
        private readonly Feature geomFeature;

        /// <summary>
        /// May be null; every query hands it straight to a new ElementFinder.
        /// </summary>
        [CanBeNull]
        private readonly Topology topology;

        #endregion

        #region Cnstr/Dstr

        /// <summary>
        /// Leaves both fields null and calls the base constructor with no feature; it is reachable
        /// only from inside this assembly.
        /// </summary>
        internal LogicalTopologyFeatureItem()
        {
        }

        protected LogicalTopologyFeatureItem([NotNull] Feature attrFeature, [CanBeNull] Feature geomFeature, [CanBeNull] Topology topology)
            : base(attrFeature)
        {
            this.geomFeature = geomFeature;
            this.topology = topology;
        }

        #endregion

        #region ILogicalTopologyFeatureItem Members

        public Topology Topology
        {
            get { return topology; }
        }

        /// <summary>
        /// The feature the topology connects: the geometry feature, or the feature itself when there is none.
        /// </summary>
        public virtual Feature FeatureInTopology
        {
            get { return geomFeature ?? Feature; }
        }

        /// <summary>
        /// The flows of all connections of <see cref="FeatureInTopology"/>, combined.
        /// </summary>
        public virtual Topology.Flow HasConnections()
        {
            // The result is the bitwise OR of the flows of all connections; a feature with no
            // connections gives Flow.None.
            Topology.Flow flow = Topology.Flow.None;
            using (ElementFinder finder = new ElementFinder(Topology))
            {
                foreach (var connection in finder.Connections(FeatureInTopology.FID))
                {
                    flow |= connection.Flow;
                }
            }
            return flow;
        }

        public FeatureItemCollection<ILogicalTopologyFeatureItem> GetConnectedFeatureItems([NotNull] IFeatureItemFetcher featureItemFetcher)
        {
            if (featureItemFetcher == null)
            {
                throw new ArgumentNullException("featureItemFetcher");
            }

            List<Feature> features;
            using (ElementFinder finder = new ElementFinder(Topology))
            {
                // The connected features are copied into a list while the finder is open, so the
                // items can be fetched after it is disposed.
                features = finder.ConnectedFeatures(FeatureInTopology);
            }

            // Sized to the number of connected features and tied to this item's Connection.
            var result = new FeatureItemCollection<ILogicalTopologyFeatureItem>(Connection, features.Count);
            foreach (Feature feature in features)
            {
                IFeatureItem item = featureItemFetcher.GetFeatureItem(feature, true);
                var topologyItem = item as ILogicalTopologyFeatureItem;
                // One connected feature whose item is not a topology item ends the whole call with
                // InvalidOperationException, and no partial collection is returned.
                if (topologyItem == null)
                {
                    throw new InvalidOperationException(string.Format("{0} does not implement ILogicalTopologyFeatureItem", item.GetType().FullName));
                }
                result.Add(topologyItem);
            }
            return result;
        }

        /// <summary>
        /// The features connected to <see cref="FeatureInTopology"/>, by FID, limited to the given
        /// feature classes; an empty set limits nothing.
        /// </summary>
        [NotNull]
        protected HashMap<long, Feature> GetLinkedFeatures([NotNull] Collections.Generic.HashSet<long> featureClassIds)
        {
            if (featureClassIds == null)
            {
                throw new ArgumentNullException("featureClassIds");
            }

            var result = new HashMap<long, Feature>();
            using (ElementFinder finder = new ElementFinder(Topology))
            {
                foreach (Feature feature in finder.ConnectedFeatures(FeatureInTopology))
                {
                    // An empty set of class IDs keeps every connected feature.
                    if (featureClassIds.Count == 0 || featureClassIds.Contains(feature.FeatureClass.ID))
                    {
                        // Entries are keyed by FID, so a feature found twice keeps only one entry.
                        result.Put(feature.FID, feature);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The features connected to <see cref="FeatureInTopology"/> by a link of the given flow,
        /// by FID, limited to the given feature classes; an empty set limits nothing.
        /// </summary>
        [NotNull]
        protected HashMap<long, Feature> GetLinkedFeatures([NotNull] Collections.Generic.HashSet<long> featureClassIds, Topology.Flow flowFilter)
        {
            var result = new HashMap<long, Feature>();
            // The class filter comes from GetConnections, which also takes null as no filter,
            // since this overload does not check for null itself.
            foreach (KeyValuePair<Topology.Flow, Feature> connection in GetConnections(featureClassIds))
            {
                // Uses plain equality, not a bit test, so only connections whose flow is exactly
                // flowFilter are kept.
                if (connection.Key == flowFilter)
                {
                    result.Put(connection.Value.FID, connection.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// The connections of <see cref="FeatureInTopology"/> with their flows, limited to the given
        /// feature classes; an empty set or none limits nothing.
        /// </summary>
        [NotNull]
        public List<KeyValuePair<Topology.Flow, Feature>> GetConnections([CanBeNull] Collections.Generic.HashSet<long> featureClassIds = null)
        {
            var result = new List<KeyValuePair<Topology.Flow, Feature>>();
            using (ElementFinder finder = new ElementFinder(Topology))
            {
                foreach (KeyValuePair<Topology.Flow, Feature> connection in finder.Connections(FeatureInTopology))
                {
                    // Null or empty means no class filter; otherwise the connected feature's class
                    // ID must be in the set.
                    if (featureClassIds == null || featureClassIds.Count == 0 || featureClassIds.Contains(connection.Value.FeatureClass.ID))
                    {
                        result.Add(connection);
                    }
                }
            }
            return result;
        }

        #endregion

        #region IGeometryFeatureItem Members

        [CanBeNull]
        public Feature GeomFeature
        {
            get { return geomFeature; }
        }

        public long? FIDGeom
        {
            // Gives null when there is no geometry feature, where the explicit
            // IGeometryFeatureItem.FIDGeom below throws instead.
            get { return geomFeature == null ? (long?)null : geomFeature.FID; }
        }

        long IGeometryFeatureItem.FIDGeom
        {
            get
            {
                if (geomFeature == null)
                {
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                }
                return geomFeature.FID;
            }
        }

        /// <summary>
        /// Tolerance and Dimensions read through this property, so they throw too when there is no
        /// geometry feature.
        /// </summary>
        public FeatureClass GeomFeatureClass
        {
            get
            {
                if (geomFeature == null)
                {
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                }
                return geomFeature.FeatureClass;
            }
        }

        public bool HasGeometry
        {
            // False both when there is no geometry feature and when that feature's geometry is
            // null; it never throws.
            get { return Geometry != null; }
        }

        public double Tolerance
        {
            get { return GeomFeatureClass.Tolerance; }
        }

        public int Dimensions
        {
            get { return GeomFeatureClass.Dimensions; }
        }

        [CanBeNull]
        public Geometry Geometry
        {
            // Reading without a geometry feature gives null, but writing throws, so a geometry
            // cannot be set on an item that has none.
            get { return geomFeature == null ? null : geomFeature.Geometry; }
            set
            {
                if (geomFeature == null)
                {
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                }
                geomFeature.Geometry = value;
            }
        }

        /// <summary>
        /// Does nothing here; geometry is read each time through the geometry feature, and
        /// subclasses may override this to load it ahead of use.
        /// </summary>
        public virtual void LoadGeometry()
        {
        }

        #endregion
    }
}
