/*
 * Holds the state of a duct-creation workflow. It stores the created IDuct, returns it as
 * NewFeature, and clears it on Reset after the base class has reset.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
	class CreateNewDuctWorkflowData : CreateNewWorkflowData
	{
		private IDuct createdDuct;

		public CreateNewDuctWorkflowData(TBConnection connection, IFeatureContainer featureContainer)
			: base(connection, featureContainer)
		{
		}

		public IDuct CreatedDuct
		{
			get
			{
				return createdDuct;
			}
			set
			{
				createdDuct = value;
			}
		}

		public override Modules.Common.API.IFeatureItem NewFeature
		{
			get { return CreatedDuct; }
		}

		public override void Reset()
		{
			base.Reset();
			CreatedDuct = null;
		}
	}
}
