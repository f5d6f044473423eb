using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.LogicalTopology.Initialization;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.PlaneGeometry;
using System.Collections.Generic;

// Topology updater plugin for schematic
namespace Autodesk.Map.IM.Schematics.UI
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Keeps schematics in step with the network topology. Only removals act on schematics; adds
    /// and modifications are ignored, and live connections are not supported.
    /// </summary>
    public class TopologyUpdaterPlugin : TopologyUpdater
    {
        #region Methods

        /// <summary>
        /// Overrides the AddFeature method
        /// </summary>
        /// <param name="feature">Topology feature</param>
        /// <param name="trans">Topology transaction</param>
        /// <param name="topologyUpdated">topologyUpdated</param>
        public override void AddFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            // nothing to do
        }

        /// <summary>
        /// Overrides the create live connections method
        /// </summary>
        /// <param name="db">In memory DB</param>
        /// <param name="tolerance">Tolerance</param>
        /// <param name="fidGetter">FidGetter</param>
        /// <param name="connectionsCreated">Connections created</param>
        public override void CreateLiveConnections(InMemoryDb db, Tolerance tolerance, FidGetter fidGetter, ref bool connectionsCreated)
        {
            // Callers must not rely on this updater to create live connections; any such request
            // fails.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Overrides the Get Needed Attributes
        /// </summary>
        /// <param name="topology">Topology</param>
        /// <param name="fc">FeatureClass</param>
        /// <returns>List of attributes</returns>
        public override IList<Data.Attribute> GetNeededAttributes(LogicalTopology topology, FeatureClass fc)
        {
            // no needed attributes
            return new List<Data.Attribute>(0);
        }

        /// <summary>
        /// Overrides the Get Supported FeatureClasses
        /// </summary>
        /// <param name="topology">Topology</param>
        /// <returns>List of FeatureClasses</returns>
        public override IList<FeatureClass> GetSupportedFeatureClasses(LogicalTopology topology)
        {
            // A null topology yields an empty list rather than failing, so callers can always
            // enumerate the result.
            if (topology == null)
            {
                return new List<FeatureClass>();
            }
            return topology.BaseClasses;
        }

        /// <summary>
        ///Overrides the Handle Intialization of method
        /// </summary>
        /// <param name="topology">Topology</param>
        /// <returns>bool value</returns>
        public override bool HandleInitializationOf(LogicalTopology topology)
        {
            // Initialization of a topology is left to other updaters; returning false declines it.
            return false;
        }

        /// <summary>
        /// Overrides the HandleOnlineModeOf
        /// </summary>
        /// <param name="topology">Topology</param>
        /// <returns>true or false</returns>
        public override bool HandleOnlineModeOf(LogicalTopology topology)
        {
            // Returning true takes part in online mode for every topology, so RemoveFeature runs
            // as features are deleted.
            return true;
        }

        /// <summary>
        /// Overrides the ModifyFeature
        /// </summary>
        /// <param name="oldFeature">Old feature</param>
        /// <param name="feature">Topology feature</param>
        /// <param name="trans">Topology transaction</param>
        /// <param name="topologyUpdated">topologyUpdated</param>
        public override void ModifyFeature(TopologyFeature oldFeature, TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            // nothing to do
        }

        /// <summary>
        /// Overrides the RemoveFeature
        /// </summary>
        /// <param name="feature">Topology feature</param>
        /// <param name="trans">Topology transaction</param>
        /// <param name="topologyUpdated">topologyUpdated</param>
        public override void RemoveFeature(TopologyFeature feature, TopologyTransaction trans, ref bool topologyUpdated)
        {
            // Every schema plan is loaded and checked, because one network feature may be
            // schematized in several plans that share the topology.
            SchemaPlanList<SchemaPlan> spList = new SchemaPlanList<SchemaPlan>(Connection);
            LogicalTopology topology = trans.Topology;

            foreach (BaseBO bbo in spList)
            {
                // The list is typed to SchemaPlan, so the cast is expected to succeed for each
                // entry.
                SchemaPlan schemaPlan = bbo as SchemaPlan;
                // Only plans built on the transaction's topology can hold copies of this feature;
                // others are skipped.
                if (schemaPlan.Topology.Equals(topology))
                {
                    //Determine to which SchemaFeatureClass object the feature belongs.
                    SchemaFeatureClass schemaFeatureClass = null;
                    //check if it belongs to point features
                    if (schemaPlan.SchemaPointFeatures.ContainsKey(feature.Fid))
                    {
                        // A point is checked before a line, so a fid present in both collections
                        // is handled as a point.
                        schemaFeatureClass = schemaPlan.SchemaPointFeatures;
                        // The element finder is disposed after the connected features are read.
                        using (IElementFinder elementFinder = new ElementFinder(topology))
                        {
                            //unschematize the line features connected to the point feature
                            foreach (Feature listFeature in elementFinder.ConnectedFeatures(feature.Fid, Connection.FeatureClasses[feature.Definition.FcId]))
                            {
                                // Lines attached to a removed point would be left without an end
                                // in the schematic, so their schematic copies are deleted too;
                                // connected lines not in the plan are ignored.
                                if (schemaPlan.SchemaLineFeatures.ContainsKey(listFeature.FID))
                                {
                                    schemaPlan.SchemaLineFeatures[listFeature.FID].Delete();
                                }
                            }
                        }
                    }
                    else if (schemaPlan.SchemaLineFeatures.ContainsKey(feature.Fid))
                    {
                        // A removed line deletes only its own copy; its end points stay in the
                        // schematic.
                        schemaFeatureClass = schemaPlan.SchemaLineFeatures;
                    }

                    // is not null if one of the conditions applies
                    schemaFeatureClass?[feature.Fid].Delete();
                }
            }
        }
        #endregion
    }
}
