/*
 * Connects the templates update plugin to logical topology online mode so that groups of features
 * protected together are not paired with each other. ProtectFeatures records, for each feature ID
 * in a group, the whole group and an optional 3D bounding box, and UnProtectFeatures takes them
 * back out. When a feature is added or modified, UpdateTransaction reads that record. For a
 * protected feature it marks its pairs as ignored and preloads the features inside the box; for
 * any other feature it clears its ignored pairs. Both maps are read and written only under a lock
 * on ignoredGroups.
 */
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Templates.DataModel;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Templates
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class TopologyUpdater : Autodesk.Map.IM.LogicalTopology.FeatureRules.TopologyUpdater
    {
        #region IGNORING_FEATURES_IN_MODIFIES

        /// <summary>
        /// Maps each feature ID to the IDs protected with it, the ID itself included; protecting
        /// {5, 7} stores 5→{5,7} and 7→{5,7}.
        /// </summary>
        private MultiHashMap<long, long, long[]> ignoredGroups = 
            new MultiHashMap<long, long, long[]>(10, 
                                                 EqualityComparers.Int64EqualityComparer.Instance, 
                                                 ContainerManipulators.ArrayManipulator<Int64>.Instance, 
                                                 EqualityComparers.Int64EqualityComparer.Instance);
        /// <summary>
        /// Preload box per protected feature ID; the stored value is null when ProtectFeatures
        /// received no bounds.
        /// </summary>
        private HashMap<long, MutableBoundingBox3D<object>> bounds = 
            new HashMap<long, MutableBoundingBox3D<object>>(10, EqualityComparers.Int64EqualityComparer.Instance);

        internal void ProtectFeatures(ICollection<long> fids, BoundingCube bounds)
        {
            // The cube is copied once into a mutable box, and that one box instance is stored for
            // every ID in the group.
            MutableBoundingBox3D<object> boundingBox = null;
            if (!ReferenceEquals(null, bounds))
            {
                boundingBox = new MutableBoundingBox3D<object>(bounds.MinX, bounds.MinY, bounds.MinZ,
                                                                bounds.MaxX, bounds.MaxY, bounds.MaxZ, null);
            }
            lock (ignoredGroups)
            {
                foreach (long fid in fids)
                {
                    // Each ID receives the whole collection, itself included, so UpdateTransaction
                    // later calls SetPairIgnored(fid, fid) as well.
                    ignoredGroups.PutValues(fid, fids);
                    this.bounds.Put(fid, boundingBox);
                }
            }
        }

        internal void UnProtectFeatures(ICollection<long> fids)
        {
            lock (ignoredGroups)
            {
                foreach (long fid in fids)
                {
                    // Only this group's members are removed, so an ID that also belongs to another
                    // group keeps those entries.
                    ignoredGroups.RemoveValues(fid, fids);
                    // Dropping the emptied key makes TryGetValue fail later, so UpdateTransaction
                    // clears the feature's pairs instead of looping over nothing.
                    if (ignoredGroups.ValueCountOf(fid) == 0)
                    {
                        ignoredGroups.Remove(fid);
                    }
                    bounds.Remove(fid);
                }
            }
        }

        #endregion

        #region TopologyUpdater Implementation

        public override bool HandleInitializationOf(LogicalTopology topology)
        {
            // Returning false leaves topology initialization to other updaters.
            return false;
        }

        public override bool HandleOnlineModeOf(LogicalTopology topology)
        {
            // Online mode is taken only when the connection's data model codes include the
            // plugin's code.
            return (topology.Connection.DataModelCodes.ContainsKey(TemplateUpdatePlugin.DMCode));
        }

        public override IList<FeatureClass> GetSupportedFeatureClasses(LogicalTopology topology)
        {
            List<FeatureClass> result = new List<FeatureClass>();

            // The base classes are copied into a new list, so callers can change the result
            // without touching the topology's collection.
            foreach(FeatureClass fc in topology.BaseClasses)
            {
                result.Add(fc);
            }

            return result;
        }

        public override IList<IM.Data.Attribute> GetNeededAttributes(LogicalTopology topology, FeatureClass fc)
        {
            return null;
        }

        public override void CreateLiveConnections
            (InMemoryDb db, Tolerance tolerance, FidGetter fidGetter, ref bool connectionsCreated)
        {
            // Any call to this override throws NotSupportedException.
            throw new NotSupportedException();
        }

        public override void AddFeature
            (TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            UpdateTransaction(trans, feature);
        }

        public override void ModifyFeature
            (TopologyFeature oldFeature, TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            UpdateTransaction(trans, feature);
        }

        /// <summary>
        /// Nothing is done on removal, so the ignore record for this ID stays until
        /// UnProtectFeatures.
        /// </summary>
        public override void RemoveFeature
            (TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
        }

        /// <summary>
        /// Adds and modifies share this path, so a modified feature picks up or loses protection
        /// according to the current groups.
        /// </summary>
        private void UpdateTransaction(TopologyTransaction trans, TopologyFeature feature)
        {
            long fid = feature.Fid;            
            lock (ignoredGroups)
            {
                ICollection<long> ignores;
                if (ignoredGroups.TryGetValue(fid, out ignores))
                {
                    foreach (long ignore in ignores)
                    {
                        trans.SetPairIgnored(fid, ignore);
                    }
                    MutableBoundingBox3D<object> bb;
                    // Preloading happens only for protected features; the box found here may be
                    // null.
                    if (this.bounds.TryGetValue(fid, out bb))
                    {
                        trans.PreloadFeatures(bb);
                    }
                }
                else
                {
                    // An unprotected feature has any pairs left over from an earlier protection
                    // cleared.
                    trans.ClearIgnoredPairs(fid);
                }
            }
        }
        #endregion
    }

}
