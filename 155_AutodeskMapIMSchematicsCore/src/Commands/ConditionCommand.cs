using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Schematics.Core.BusinessObjects;
using Autodesk.Map.IM.Schematics.Core.PlugInFramework;
using Autodesk.Map.IM.Schematics.Core.Properties;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Conditioning;
using Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Initializing;

namespace Autodesk.Map.IM.Schematics.Core.Commands
{
    /// <summary>
    /// Associates a ConditionWorkflowStep with a SchemaPlan so that the SchemaPlan is conditioned
    /// by the ConditionWorkflowStep after the user calls Execute().
    /// </summary>
    public class ConditionCommand : SchematicCommand
    {
        private FeatureList features;

        internal ConditionCommand(SchemaPlan plan, FeatureList selectedFeatures, FeatureList notTreatedFeatures)
            : base(plan)
        {
            this.Features = selectedFeatures;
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
        /// Start the conditioning process.
        /// </summary>
        public override void Execute()
        {
            // The progress maximum is set before the lock is taken, so it is set even while
            // another run holds the conditioner.
            InitProgressBar();
            try
            {
                Facade facade = Facade.Instance;
                System.Collections.Generic.List<SchematicsPlugIn> plugIns = facade.plugInManager.GetAllRegistered(
                    this.Plan.Connection.DocumentName);

                // check if a topology exists and if it needs an update
                if (!facade.IsTopologyValid(this.Plan.Topology))
                {
                    throw new TopologyInvalidException(
                        string.Format(Resources.TopologyInvalid, this.Plan.Topology.Name));
                }

                // Lock the condition method to ensure that only a conditioning per time is executed
                // when condition is called from another workflow step within the process workflow then 
                // this step must complete before the other step can begin
                lock (facade.graphConditioner)
                {
                    if (plugIns != null)
                    {
                        foreach (SchematicsPlugIn plugIn in plugIns)
                        {
                            plugIn.PreConditioning(this);
                        }
                    }

                    // set the not treated features
                    FeatureList failed = facade.graphConditioner.Condition(this);

                    foreach (Feature row in this.Features)
                    {
                        if (failed.Contains(row.FID))
                        {
                            this.NotTreatedFeatures.Add(row);
                        }
                    }

                    if (plugIns != null)
                    {
                        foreach (SchematicsPlugIn plugIn in plugIns)
                        {
                            plugIn.PostConditioning(this);
                        }
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
        }

        /// <summary>
        /// Set the start values for the progress bar
        /// </summary>
        private void InitProgressBar()
        {
            Facade facade = Facade.Instance;
            System.Collections.Generic.List<SchematicsPlugIn> plugIns = facade.plugInManager.GetAllRegistered(
                    this.Plan.Connection.DocumentName);

            int totalSubsteps = 0;
            if (plugIns != null)
            {
                foreach (SchematicsPlugIn plugIn in plugIns)
                {
                    totalSubsteps += plugIn.CalculateNeededSubsteps(this,
                        Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.PreConditioning);
                    totalSubsteps += plugIn.CalculateNeededSubsteps(this,
                        Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.PostConditioning);
                }
            }

            totalSubsteps += facade.graphConditioner.CalculateNeededSubsteps(
                this, Autodesk.Map.IM.Schematics.Core.WorkflowSteps.SchematicWorkflowStepTypes.Conditioning);

            this.StatusDisplay.Maximum = totalSubsteps;
            this.StatusDisplay.Status = Resources.StatusFormTextConditioningSchema;
        }
    }
}
