using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Schematics.Core.PlugInFramework;
using Autodesk.Map.IM.Schematics.Core.Properties;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;

namespace Autodesk.Map.IM.Schematics.Core.Commands
{
    /// <summary>
    /// Associates a SaveWorkflowStep with a SchemaPlan so that the SchemaPlan is stored by the 
    /// SaveWorkflowStep after the user calls Execute().
    /// </summary>
    public class SaveCommand : SchematicCommand
    {
        internal SaveCommand(SchemaPlan plan)
            : base(plan)
        {
        }

        /// <summary>
        /// Executes the storing of the schematic result by iterating over all schematic nodes and save 
        /// them one by one.
        /// <see cref="Plan"/>
        /// </summary>
        /// <remarks>
        /// Note that this implementation behaves fail safe, that means that there is no rollback 
        /// for executed operations if an operation that should update or insert new features fails.
        /// A failing database operation is handed back to the caller instead of being rolled back.
        /// </remarks>
        public override void Execute()
        {
            this.InitProgressBar();
            // The stored error is cleared so a failure from an earlier run is not rethrown after
            // this one.
            this.BackgroundThreadException = null;

            try
            {
                Facade facade = Facade.Instance;
                System.Collections.Generic.List<SchematicsPlugIn> plugIns = facade.plugInManager.GetAllRegistered(
                    this.Plan.Connection.DocumentName);

                SchemaFeatureClass pointFeatures = this.Plan.SchemaPointFeatures;
                SchemaFeatureClass lineFeatures;

                // Update(store) vertexes:
                foreach (DataStructures.Vertex<SchemaFeature> vertex in this.Graph.Vertexes)
                {
                    if (!pointFeatures.ContainsKey(vertex.Payload.LookupKey))
                    {
                        pointFeatures.Add(vertex.Payload);
                    }

                    this.IncrementProgress();
                }

                // try to save point features
                pointFeatures.SaveAll();
                this.IncrementProgress(this.Graph.Vertexes.Count);

                // Update edges:
                lineFeatures = this.Plan.SchemaLineFeatures;

                foreach (DataStructures.Edge<SchemaFeature> edge in this.Graph.Edges)
                {
                    if (!lineFeatures.ContainsKey(edge.Payload.LookupKey))
                    {
                        lineFeatures.Add(edge.Payload);
                    }

                    this.IncrementProgress();
                }

                // try save line features
                lineFeatures.SaveAll();
                this.IncrementProgress(this.Graph.Edges.Count);
            }
            catch (IndustryModelException ex)
            {
                if (IndustryModelException.IsDatabaseOperationException(ex))
                {
                    this.BackgroundThreadException = ex;
                }
                else
                {
                    throw;
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
        }

        private void InitProgressBar()
        {
            // Two steps per element, one for staging and one for saving. This assumes Graph.Count
            // counts both vertexes and edges.
            this.StatusDisplay.Maximum = this.Graph.Count * 2;
            this.StatusDisplay.Status = Resources.StatusFormTextSavingSchema;
        }
    }
}
