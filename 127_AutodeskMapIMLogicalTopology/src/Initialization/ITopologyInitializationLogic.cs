using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.PlaneGeometry;

namespace Autodesk.Map.IM.LogicalTopology.Initialization
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Contract for logic that builds a topology's connection links and keeps them current.
    /// CreateLiveConnections works in bulk: it reads all topology features from the in-memory
    /// database, connects them within the tolerance, takes new FIDs from fidGetter and writes the
    /// links back to the same database. AddFeature, ModifyFeature and RemoveFeature maintain links
    /// one edit at a time inside a topology transaction. ModifyFeature gets the feature both before
    /// and after the change. The ref flags are the caller's own variables, read and set in place.
    /// </summary>
    public interface ITopologyInitializationLogic
    {
        /// <summary>
        /// Returns a list of Feature Classes supported by the initialization logic.
        /// </summary>
        /// <returns>The list of Feature Classes supported by the initialization logic.</returns>
        IList<FeatureClass> GetSupportedFeatureClasses(LogicalTopology topology);

        /// <summary>
        /// Returns a list of neededattributes by this initialization logic class.
        /// </summary>
        /// <returns>List of needed attributes.</returns>
        IList<Attribute> GetNeededAttributes(LogicalTopology topology, FeatureClass fc);

        /// <summary>
        /// Creates the connection links for the given topology, using the given tolerance. The given InMemoryDb will contain all features of the topology, and the links should written to that InMemoryDb.
        /// </summary>
        /// <param name="db">The InMemoryDb containing the features.</param>
        /// <param name="tolerance">The tolerance to use for connecting.</param>
        /// <param name="fidGetter">The FID factory to use.</param>
        /// <param name="connectionsCreated">Indicates if some connections where created.</param>
        void CreateLiveConnections(InMemoryDb db, Tolerance tolerance, FidGetter fidGetter, ref bool connectionsCreated);

        /// <summary>
        /// Performs the maintenance logic for adding a new feature.
        /// </summary>
        /// <param name="feature">The new feature.</param>
        /// <param name="trans">The Topology Transaction.</param>
        /// <param name="topologyUpdated">Indicates if the topology was updated.</param>
        void AddFeature(TopologyFeature feature, TopologyTransaction trans,
            ref bool topologyUpdated);

        /// <summary>
        /// Performs the maintenance logic for modifying a new feature.
        /// </summary>
        /// <param name="oldFeature">The  feature before modification.</param>
        /// <param name="feature">The modified feature.</param>
        /// <param name="trans">The Topology Transaction.</param>
        /// <param name="topologyUpdated">Indicates if the topology was updated.</param>
        void ModifyFeature(TopologyFeature oldFeature, TopologyFeature feature, TopologyTransaction trans,
            ref bool topologyUpdated);

        /// <summary>
        /// Performs the maintenance logic for removing a new feature.
        /// </summary>
        /// <param name="feature">The feature to remove.</param>
        /// <param name="trans">The Topology Transaction.</param>
        /// <param name="topologyUpdated">Indicates if the topology was updated.</param>
        void RemoveFeature(TopologyFeature feature, TopologyTransaction trans,
            ref bool topologyUpdated);
    }
}
