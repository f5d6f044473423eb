using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.Commands;
using Autodesk.Map.IM.Schematics.Core.DataStructures;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using ElementFinder = Autodesk.Map.IM.LogicalTopology.Analysis.ElementFinder;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Initializing
{
    /// <summary>
    /// The GraphBuilder converts a collection of features into a graph.
    /// </summary>
    internal class GraphBuilder : ISchematicWorkflowStep
    {
        /// <summary>
        /// Builds a graph from the specified features.
        /// </summary>
        /// <param name="command">The command.</param>
        internal void BuildGraph(InitializeCommand command)
        {
            command.Graph = new Graph<SchemaFeature>();

            //get features within the same feature class and put them in a common FeatureList
            var sortedSelection = new Dictionary<FeatureClass, List<Feature>>();
            // Features are grouped by class so that each class is resolved and its IDs reserved
            // only once.
            foreach (Feature feature in command.Features)
            {
                List<Feature> features;
                if (!sortedSelection.TryGetValue(feature.FeatureClass, out features))
                {
                    features = new List<Feature>();
                    sortedSelection.Add(feature.FeatureClass, features);
                }
                features.Add(feature);
            }

            // One finder is shared by all classes and disposed after the graph is complete.
            using (IElementFinder elementFinder = new ElementFinder(command.Plan.Topology))
            {
                foreach (KeyValuePair<FeatureClass, List<Feature>> keyValuePair in sortedSelection)
                {
                    CreateSchemaFeatures(command, elementFinder, keyValuePair.Key, keyValuePair.Value);
                }
            }
        }

        /// <summary>
        /// Creates the schema features.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="elementFinder">The element finder.</param>
        /// <param name="fc">The fc.</param>
        /// <param name="features">The features.</param>
        private void CreateSchemaFeatures(InitializeCommand command, IElementFinder elementFinder, FeatureClass fc, List<Feature> features)
        {
            //create schema features
            var schemaFeatures = new List<SchemaFeature>(features.Count);

            var geomFC = fc;
            SchemaFeatureClass foundSchemaFC = null;
            bool handled = false;
            #region Utility

            //utility data needs special handling
            if (fc.IsAttributeTable)
            {
                List<UtilityFeature> utilityFeatures = null;
                var utilityFC = UtilityFeatureClassFactory.GetInstance(fc);

                //check it is really utility data
                if (utilityFC != null)
                {
                    // Marks the class as handled so that the normal path below does not create the
                    // same features again.
                    handled = true;

                    geomFC = utilityFC.GeomFeatureClass;

                    if (!IsPartOfTopology(command, geomFC))
                    {//geomFC is not part of the selected topology
                        // Classes outside the plan topology are skipped, and their features are
                        // not added to NotTreatedFeatures.
                        return;
                    }

                    foundSchemaFC = GetSchemaFeatureClass(geomFC, command.Plan);
                    foundSchemaFC.ReserveFids(features.Count);

                    utilityFeatures = utilityFC.GetUtilityFeaturesFromAttrFeatures(features);

                    foreach (UtilityFeature utilityFeature in utilityFeatures)
                    {
                        // -1 stands for a utility feature that has no geometry feature.
                        long geomFid = -1;

                        if (utilityFeature.GeomFeature != null)
                        {
                            geomFid = utilityFeature.GeomFeature.FID;
                        }

                        SchemaFeature sf = CreateSchemaFeature(command, geomFid,
                                                                utilityFeature.UtilityFeatureClass.GeomFeatureClass.ID,
                                                                utilityFeature.UtilityFeatureClass.GeomFeatureClass,
                                                                utilityFeature.AttrFeature.FID,
                                                                utilityFeature.AttrFeature.FeatureClass.ID);
                        if (sf != null)
                        {
                            schemaFeatures.Add(sf);
                        }
                        else
                        {
                            // Rejected features are collected in NotTreatedFeatures so that the
                            // caller can report them.
                            command.NotTreatedFeatures.Add(utilityFeature.AttrFeature);
                        }
                        command.IncrementProgress();
                    }
                }
            }
            #endregion
            #region without Utility

            else //no utility data
            {
                if (!IsPartOfTopology(command, geomFC))
                {//fc is not part of the selected topology
                    return;
                }

                // Only the first feature is checked for a link; later features with a null link
                // are rejected one at a time below.
                if (fc.Attributes["FID_ATTR"] != null &&
                    features[0].Attributes["FID_ATTR"].IsDBNull == false)
                {//fc seems to have temporal geometry features with a linking to attribute data in table
                    handled = true;

                    foundSchemaFC = GetSchemaFeatureClass(geomFC, command.Plan);
                    foundSchemaFC.ReserveFids(features.Count);

                    foreach (Feature feature in features)
                    {
                        Attribute attrFidAttr = feature.Attributes["FID_ATTR"];
                        Attribute attrFClassIdAttr = feature.Attributes["F_CLASS_ID_ATTR"];

                        if (attrFidAttr.IsDBNull || attrFClassIdAttr.IsDBNull)
                        {//if FID is null, then the feature is new or have some problem
                            command.NotTreatedFeatures.Add(feature);
                            continue;
                        }
                        else
                        {
                            var attrFID = attrFidAttr.ValueLong;
                            var attrFCID = attrFClassIdAttr.ValueLong;

                            SchemaFeature sf = CreateSchemaFeature(command, feature.FID, fc.ID, fc, attrFID, attrFCID);
                            if (sf != null)
                            {
                                schemaFeatures.Add(sf);
                            }
                            else
                            {
                                command.NotTreatedFeatures.Add(feature);
                            }

                        }

                        command.IncrementProgress();
                    }
                }
            }
            #endregion

            // Ensures that FIDs are reserved when neither of the special paths ran.
            if (foundSchemaFC == null)
            {
                foundSchemaFC = GetSchemaFeatureClass(fc, command.Plan);
                foundSchemaFC.ReserveFids(features.Count);
            }


            if (!handled)
            {
                //create new schemafeature // normal case
                //utility FCs will not be created this way
                if (!fc.IsAttributeTable)
                {
                    foreach (Feature feature in features)
                    {
                        SchemaFeature sf = CreateSchemaFeature(command, feature.FID, feature.FeatureClass.ID, feature.FeatureClass, feature.FID, feature.FeatureClass.ID);
                        if (sf != null)
                        {
                            schemaFeatures.Add(sf);
                        }
                        else
                        {
                            command.NotTreatedFeatures.Add(feature);
                        }

                        command.IncrementProgress();
                    }
                }
            }

            //add schemafeatures to graph
            if (schemaFeatures.Count > 0)
            {
                AddToGraph(elementFinder, command, schemaFeatures, geomFC);
            }
        }

        /// <summary>
        /// Creates a schema feature.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="geomFID">The geom FID.</param>
        /// <param name="geomFCFID">The geom FCFID.</param>
        /// <param name="geomFC">The geom FC.</param>
        /// <param name="attrFID">The attr FID.</param>
        /// <param name="attrFCFID">The attr FCFID.</param>
        private SchemaFeature CreateSchemaFeature(InitializeCommand command, long geomFID, long geomFCFID, FeatureClass geomFC, long attrFID, long attrFCFID)
        {
            // A class that is neither point nor line returns null, and the caller treats the
            // feature as not handled.
            if (geomFC == null)
                return null;

            SchemaFeatureClass foundSchemaFC = GetSchemaFeatureClass(geomFC, command.Plan);

            if (foundSchemaFC == null)
                return null;

            //abort if schema feature class already contains schemaFeature for this geom FID or attribute FID
            if (foundSchemaFC.ContainsKey(geomFID) || foundSchemaFC.ContainsKey(attrFID))
                return null;

            //create new schemafeature
            return foundSchemaFC.CreateSchemaFeature(geomFID, geomFCFID, attrFID, attrFCFID);
        }

        private SchemaFeatureClass GetSchemaFeatureClass(FeatureClass fc, SchemaPlan schema)
        {
            // Point classes become vertices and line classes become edges; other types are not
            // supported.
            if (TopologyValidator.IsPoint(fc))
            {
                return schema.SchemaPointFeatures;
            }
            else if (TopologyValidator.IsLine(fc))
            {
                return schema.SchemaLineFeatures;
            }

            return null;
        }

        private bool IsPartOfTopology(InitializeCommand command, FeatureClass geomFC)
        {
            // Only classes that define the plan topology can be connected by the element finder.
            return command.Plan.Topology.DefiningFeatureClasses.Contains(geomFC);
        }


        private void AddToGraph(IElementFinder elementFinder, InitializeCommand command, List<SchemaFeature> schemaFeatures, FeatureClass geomFC)
        {
            foreach (SchemaFeature schemaFeature in schemaFeatures)
            {
                //add element if it's not already part of the graph
                if (!command.Graph.Contains(schemaFeature.LookupKey))
                {
                    GraphElement<SchemaFeature> element = null;

                    if(TopologyValidator.IsPoint(geomFC))
                    {
                        var vertex = new Vertex<SchemaFeature>(schemaFeature);
                        element = vertex;
                        //build relations
                        BuildUpRelations(elementFinder, command, vertex);
                    }
                    else
                    {
                        var edge = new Edge<SchemaFeature>(schemaFeature);
                        element = edge;
                        //build relations
                        BuildUpRelations(elementFinder, command, edge);
                    }

                    //add element to graph, it has to be done after building up the relations
                    //because we want only one loop
                    command.Graph.Add(schemaFeature.LookupKey, element);
                    command.IncrementProgress();
                }
            }
        }

        /// <summary>
        /// Builds up the relations for new nodes.
        /// Means, to set the edge relations of the node.
        /// </summary>
        /// <param name="elementFinder">The element finder.</param>
        /// <param name="command">The command.</param>
        /// <param name="vertex">The vertex.</param>
        private void BuildUpRelations(IElementFinder elementFinder, InitializeCommand command, Vertex<SchemaFeature> vertex)
        {
            SchemaFeature schemaFeature = vertex.Payload;

            // A zero geometry FID means there is no geometry to look up connections for.
            if (schemaFeature.geomFeatureFID != 0)
            {
                //get edge FIDs if found
                foreach (KeyValuePair<long, long> fid in elementFinder.ConnectedFidsAndFcs(schemaFeature.geomFeatureFID, schemaFeature.FClassGeom))
                {
                    // Only edges already in the graph are linked; edges added later link to this
                    // vertex from their own side.
                    if (command.Graph.Contains(fid.Key))
                    {
                        //add vertex as relation
                        Edge<SchemaFeature> edge = command.Graph.Edges[fid.Key];
                        edge.Add(vertex);
                    }
                }
            }
        }

        /// <summary>
        /// Builds up the relations for new edges.
        /// Means, to set the nodes relations of the edge.
        /// </summary>
        /// <param name="elementFinder">The element finder.</param>
        /// <param name="command">The command.</param>
        /// <param name="edge">The edge.</param>
        private void BuildUpRelations(IElementFinder elementFinder, InitializeCommand command, Edge<SchemaFeature> edge)
        {
            SchemaFeature schemaFeature = edge.Payload;
            var allSchemaPointFeatures = command.Plan.SchemaPointFeatures; //all point feature of this schemaPlan

            // Connections are not looked up when the geometry class ID is zero.
            if (schemaFeature.fClassIdGeom != 0)
            {
                //get node FIDs if found
                foreach (KeyValuePair<long, long> keyValuePair in elementFinder.ConnectedFidsAndFcs(schemaFeature.geomFeatureFID, schemaFeature.FClassGeom))
                {
                    Vertex<SchemaFeature> vertex = null;
                    if (command.Graph.Contains(keyValuePair.Key))
                    {
                        vertex = command.Graph.Vertexes[keyValuePair.Key];
                    }
                    else
                    {
                        //graph doesn't contain element but we want to add it if it is part of this schemaPlan
                        if (allSchemaPointFeatures.ContainsKey(keyValuePair.Key))
                        {
                            vertex = new Vertex<SchemaFeature>(allSchemaPointFeatures[keyValuePair.Key]);
                            command.Graph.Add(vertex.Payload.LookupKey, vertex);
                        }
                    }

                    if (vertex != null)
                    {
                        //add vertex as relation
                        edge.Add(vertex);
                    }
                }
            }
        }

        #region ISchematicWorkflowStep Members

        /// <summary>
        /// Calculates the needed substeps to be processed.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="step">The step.</param>
        public int CalculateNeededSubsteps(SchematicCommand command, SchematicWorkflowStepTypes step)
        {
            var _command = command as InitializeCommand;
            if (_command == null)
            {
                return 0;
            }
            if (step == SchematicWorkflowStepTypes.Initializing)
            {
                if (_command.Features == null)
                {
                    return 0;
                }
                // Twice the feature count: one pass creates the schema features and one adds them
                // to the graph.
                return _command.Features.Count * 2; //*2 because we go through all the features twice
            }
            return 0;
        }

        #endregion
    }
}
