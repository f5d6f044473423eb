/*
 * Removes every graph edge that is not linked to exactly two vertices and gathers the geometry and
 * attribute features of those edges so the caller gets them back from Condition.
 * CalculateNeededSubsteps reports one substep per edge, which matches the one progress increment
 * per edge made while scanning.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.Commands;
using Autodesk.Map.IM.Schematics.Core.DataStructures;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Conditioning
{
    /// <summary>
    /// The GraphConditioner cleans the graph from problems. 
    /// More precisely it removes dangling edges.
    /// </summary>
    internal class GraphConditioner : ISchematicWorkflowStep
    {
        internal FeatureList Condition(ConditionCommand command)
        {
            var removedFeatures = new FeatureList();
            RemoveDanglingEdges(command, removedFeatures);

            return removedFeatures;
        }

        /// <summary>
        /// Removes all dangling edges of the graph.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="removedFeatures">Removed geom features.</param>
        private void RemoveDanglingEdges(ConditionCommand command, FeatureList removedFeatures)
        {
            // Edges are gathered first and removed in a second loop, so the Edges collection is
            // not changed while it is being enumerated.
            var edgesToRemove = new List<Edge<SchemaFeature>>();

            foreach (Edge<SchemaFeature> edge in command.Graph.Edges)
            {
                // An edge with zero, one or more than two related vertices counts as dangling.
                if (edge.Count != 2)
                {
                    edgesToRemove.Add(edge);
                }
                // Progress advances for every edge scanned, not only removed ones, so the total
                // equals Edges.Count.
                command.IncrementProgress();
            }


            foreach (Edge<SchemaFeature> edge in edgesToRemove)
            {
                command.Graph.Remove(edge.Payload.LookupKey);

                if (edge.Payload.GeomFeature != null)
                {
                    removedFeatures.Add(edge.Payload.GeomFeature);
                }

                // For plain features the graph builder gives the same FID to geometry and
                // attribute, so this check keeps one feature from being listed twice.
                if (edge.Payload.AttrFeature != null
                   && !removedFeatures.Contains(edge.Payload.attrFeatureFID))
                {
                    removedFeatures.Add(edge.Payload.AttrFeature);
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
            if (step == SchematicWorkflowStepTypes.Conditioning)
            {
                // With no graph or no edges there is nothing to scan, so no substeps are reported.
                if (command.Graph == null || command.Graph.Edges == null)
                {
                    return 0;
                }
                return command.Graph.Edges.Count;
            }
            return 0;
        }

        #endregion
    }
}
