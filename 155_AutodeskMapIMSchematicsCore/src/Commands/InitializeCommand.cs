using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.PlugInFramework;
using Autodesk.Map.IM.Schematics.Core.Properties;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Initializing;

namespace Autodesk.Map.IM.Schematics.Core.Commands
{
    /// <summary>
    /// Associates an InitializeWorkflowStep with a SchemaPlan so that the SchemaPlan is converted 
    /// into a graph format by the InitializeWorkflowStep after the user calls Execute().
    /// </summary>
    public class InitializeCommand : SchematicCommand
    {
        private FeatureList features;

        internal InitializeCommand(SchemaPlan plan, FeatureList features, FeatureList notTreatedFeatures)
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
        /// Start the initialization process which converts the features within the plan into 
        /// the graph format (DataStructures.Graph).
        /// </summary>
        public override void Execute()
        {
            InitProgressBar();
            try
            {
                Facade facade = Facade.Instance;
                GraphBuilder gb = facade.graphBuilder;
                System.Collections.Generic.List<SchematicsPlugIn> plugIns = facade.plugInManager.GetAllRegistered(
                    this.Plan.Connection.DocumentName);

                // check if a topology exists and if it needs an update
                if (!facade.IsTopologyValid(this.Plan.Topology))
                {
                    throw new TopologyInvalidException(
                        string.Format(Resources.TopologyInvalid, this.Plan.Topology.Name));
                }

                // Lock the function and members that are used here, that they can only be used by one thread at a time
                lock (gb)
                {
                    if (plugIns != null)
                    {
                        foreach (SchematicsPlugIn plugIn in plugIns)
                        {
                            plugIn.PreInitializing(this);
                        }
                    }

                    // BuildGraph receives this command and is expected to fill its Graph property,
                    // which SchematizeCommand passes on to conditioning.
                    gb.BuildGraph(this);

                    if (plugIns != null)
                    {
                        foreach (SchematicsPlugIn plugIn in plugIns)
                        {
                            plugIn.PostInitializing(this);
                        }
                    }
                }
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

            int totalSteps = 0;
            if (plugIns != null)
            {
                foreach (SchematicsPlugIn plugIn in plugIns)
                {
                    totalSteps += plugIn.CalculateNeededSubsteps(this,
                        Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.PreInitializing);
                    totalSteps += plugIn.CalculateNeededSubsteps(this,
                        Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.PostInitializing);
                }
            }

            totalSteps += facade.graphBuilder.CalculateNeededSubsteps(
                this, Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.Initializing);

            this.StatusDisplay.Maximum = totalSteps;
            this.StatusDisplay.Status = Resources.StatusFormTextInitializingSchema;
        }
    }
}
