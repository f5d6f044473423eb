/*
 * Holds the state of a conductor-creation workflow. It adds a slot for the created IConductor to
 * the shared workflow state and exposes that conductor as the generic NewFeature.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;



namespace Autodesk.Map.IM.Modules.Electric.Common
{
	class CreateNewConductorWorkflowData : CreateNewWorkflowData
	{
		private Autodesk.Map.IM.Modules.Electric.Common.API.IConductor createdConductor;

       public CreateNewConductorWorkflowData(TBConnection connection, IFeatureContainer featureContainer)
			: base(connection, featureContainer)
		{
		}

       public Autodesk.Map.IM.Modules.Electric.Common.API.IConductor CreatedConductor
		{
			get
			{
				return createdConductor;
			}
			set
			{
				createdConductor = value;
			}
		}

       public override Modules.Common.API.IFeatureItem NewFeature
       {
            get { return CreatedConductor; }
       }

       public override void Reset()
       {
           base.Reset();
           // The base class resets its collections first, then the conductor is cleared, so
           // NewFeature is null until a new conductor is assigned.
           CreatedConductor = null;
       }
	}
}
