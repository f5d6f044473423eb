using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Modules.WasteWater.Workflows;
using Autodesk.Map.IM.Update;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	public class Version20003 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(2, 0, 3);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Resources.Version20003Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		/// <summary>
		/// Replace the house connection removal workflow, keeping its priority
		/// </summary>
		public override void UpdateStructure()
		{
			string workflowName = "WW ACQUISITION HouseConnectorRemove";

			// Nothing is done when the workflow is missing, so a document without it does not get
			// the new workflow.
			if (TBConnection.Workflows.Contains(workflowName))
			{
				Workflow oldWorkflow = TBConnection.Workflows[workflowName];
				// The priority is read before the old workflow is removed, because it is lost once
				// the workflow is gone.
				long prio = oldWorkflow.Priority;
				TBConnection.Workflows.Remove(oldWorkflow);
				AcquisitionWorkflows acquisitionWorkflows = new AcquisitionWorkflows();
				// The new workflow is added under the definition from AcquisitionWorkflows and
				// then takes the old priority.
				Workflow newWorkflow = AddOrUpdateWorkflow(acquisitionWorkflows.HouseConnectionRemove, Resources.ResourceManager);
				newWorkflow.Priority = prio;
				newWorkflow.Update();
			}
		}
	}
}
