using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.PlugInFramework;
using Autodesk.Map.IM.Schematics.Core.Properties;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting;

namespace Autodesk.Map.IM.Schematics.Core.Commands
{
    /// <summary>
    /// Associates a LayoutWorkflowStep with a SchemaPlan so that the SchemaPlan is laid out by 
    /// the LayoutWorkflowStep after the user calls Execute().
    /// </summary>
    public class LayoutCommand : SchematicCommand
    {
        private FeatureList features;

        internal LayoutCommand(SchemaPlan plan, FeatureList features, FeatureList notTreatedFeatures)
            : base(plan)
        {
            this.Features = features;
            this.NotTreatedFeatures = notTreatedFeatures;
        }

        /// <summary>
        /// Accessor for the feature list to batch process. This is usually supplied by a 
        /// connection, using Connection.CreateFeatureList() and populating it with features.
        /// </summary>
        public FeatureList Features
        {
            get
            {
                return features;
            }

            private set
            {
                this.features = value;
            }
        }

        /// <summary>
        /// Start the layouting process.
        /// </summary>
        public override void Execute()
        {
            InitProgressBar();
            try
            {
                Facade facade = Facade.Instance;
                System.Collections.Generic.List<SchematicsPlugIn> plugIns = facade.plugInManager.GetAllRegistered(
                    this.Plan.Connection.DocumentName);
                // The layouter depends on the plan's schema type. If it is null, only the plug-in
                // hooks run and the graph keeps its positions.
                IGraphLayouter layouter = facade.layoutManager.GetLayouter(this.Plan.SchemaType);

                // check if a topology exists and if it needs an update
                if (!facade.IsTopologyValid(this.Plan.Topology))
                {
                    throw new TopologyInvalidException(
                        string.Format(Resources.TopologyInvalid, this.Plan.Topology.Name));
                }

                // Lock the layoutmanager ensures that only one layouting progress get executed per time; 
                // if layouting is called from another thread the first thread must complete its layouting 
                // before the new layouting can begin
                lock (facade.layoutManager)
                {
                    if (plugIns != null)
                    {
                        foreach (SchematicsPlugIn plugIn in plugIns)
                        {
                            plugIn.PreLayouting(this);
                        }
                    }

                    if (layouter != null)
                    {
                        layouter.Layout(this);
                    }

                    if (plugIns != null)
                    {
                        foreach (SchematicsPlugIn plugIn in plugIns)
                        {
                            plugIn.PostLayouting(this);
                        }
                    }
                }
            }
            catch (Autodesk.Map.IM.Schematics.Core.DataStructures.DataStructureException ex)
            {
                this.BackgroundThreadException = ex;
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
        }

        private void InitProgressBar()
        {
            Facade facade = Facade.Instance;
            System.Collections.Generic.List<SchematicsPlugIn> plugIns = facade.plugInManager.GetAllRegistered(
                    this.Plan.Connection.DocumentName);
            IGraphLayouter layouter = facade.layoutManager.GetLayouter(this.Plan.SchemaType);

            int totalSteps = 0;
            if (plugIns != null)
            {
                foreach (SchematicsPlugIn plugIn in plugIns)
                {
                    totalSteps += plugIn.CalculateNeededSubsteps(this,
                        Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.PreLayouting);
                    totalSteps += plugIn.CalculateNeededSubsteps(this,
                        Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.PostLayouting);
                }
            }

            // Must match the null check in Execute, so a missing layouter adds no steps the layout
            // could never complete.
            if (layouter != null)
            {
                totalSteps += layouter.CalculateNeededSubsteps(
                    this, Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.Layouting);
            }

            this.StatusDisplay.Maximum = totalSteps;
            this.StatusDisplay.Status = Resources.StatusFormTextLayoutingSchema;
        }
    }
}
