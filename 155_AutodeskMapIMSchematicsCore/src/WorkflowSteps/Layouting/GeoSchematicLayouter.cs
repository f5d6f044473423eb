using System;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.Commands;
using Autodesk.Map.IM.Schematics.Core.DataStructures;
using Autodesk.Map.IM.Schematics.Core.Properties;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Conditioning;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting
{
    /// <summary>
    /// simple implementation of the GraphLayouter (only the vertices will be schematicized)
    /// </summary>
    public class GeoSchematicLayouter : BaseGraphLayouter
    {
        /// <summary>
        /// <see cref="IGraphLayouter.Layout(LayoutCommand)"/>
        /// </summary>
        /// <param name="command"></param>
        /// <exception cref="SchematicsException"></exception>
        public override void Layout(LayoutCommand command)
        {
            // This settings list is built but nothing in this method reads it.
            SchemaSettingList<SchemaSetting> settingList = new SchemaSettingList<SchemaSetting>(command.Plan);

            // The first phase for the incremental layout: set the geometry from
            // the Schemas FC to schematics geometry (Geoschematic)
            foreach (Vertex<SchemaFeature> vertex in command.Graph.Vertexes)
            {
                // process only new vertices, since geometry on others is still loaded
                if (vertex.Payload.New)
                {
                    // Only new features get the real-world geometry, so layouts already stored are
                    // kept as they are.
                    this.CopyRealWorldGeometry(vertex.Payload);
                    // Progress counts only processed features, so it can stay below the number of
                    // substeps reported for the graph.
                    command.IncrementProgress();
                }
            }

            foreach (Edge<SchemaFeature> edge in command.Graph.Edges)
            {
                if (edge.Payload.New)
                {
                    this.CopyRealWorldGeometry(edge.Payload);
                    command.IncrementProgress();
                }
            }
        }

        /// <summary>
        /// Apply geometry (and orientation) of a features geometry feature to the location feature.
        /// </summary>
        /// <param name="feature"></param>
        private void CopyRealWorldGeometry(SchemaFeature feature)
        {
            // If we don't have a schematics geometry, we assume the location geometry
            // is imported from the network geoometry - thus in Real World coordinates
            // Schematics geometry will be the location geometry.
            if (feature.GeomFeature != null && feature.Geometry == null)
            {
                // An existing schematic geometry is never overwritten; only features without one
                // take the network geometry.
                feature.Geometry = feature.GeomFeature.Geometry;

                // Only point feature classes carry an orientation that is copied, and only when a
                // location feature exists to receive it.
                if (feature.GeomFeature.FeatureClass.Type == global::Autodesk.Map.IM.Data.FeatureClassType.Point &&
                    feature.LocationFeature != null)
                {
                    feature.LocationFeature.Attributes[SchemaFeature.ORIENTATION].Value =
                        feature.GeomFeature.Attributes[SchemaFeature.ORIENTATION].Value;
                }
            }
        }

        /// <summary>
        /// Calculates the number of substeps needed for the given workflow step.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public override int CalculateNeededSubsteps(SchematicCommand command, SchematicWorkflowStepTypes step)
        {
            if (step == SchematicWorkflowStepTypes.Layouting)
            {
                // One substep per graph element, matching the one increment for each new vertex or
                // edge in Layout.
                return command.Graph.Count;
            }

            // This layouter takes part only in the layouting step.
            return 0;
        }
    }
}
