using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	[StructureUpdateDocument(StructureUpdateDocumentType.MainDocument)]
	public class Version10015 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version
		{
			get { return new VersionNumber(1, 0, 15); }
		}

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary
		{
			get { return Resources.Version10015Description; }
		}

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition
		{
			get { return true; }
		}

		/// <summary>
		/// This method is called to update existing db-level objects as part of the process of updating the documents structure
		/// </summary>
		public override void UpdateStructure()
		{
			//
			// First lest say goodbye to the pure old style workflow dlls
			//
			HashSet<long> wsToRemove = new HashSet<long>();
			// The loop runs backwards because matching workflows are removed from the same
			// collection while it is being walked.
			for (int i = TBConnection.Workflows.Count - 1; i >= 0; i--)
			{
				Workflow workflow = TBConnection.Workflows[i];
				// The match ignores case, so any script that refers to the module assembly is
				// dropped.
				if (workflow.ScriptCode.ToLowerInvariant().Contains("autodesk.map.im.modules.wastewater.dll"))
				{
					// Store not already stored parents, add duplicates is no problem
					foreach (Workflow childWorkflow in workflow.ChildWorkflows)
					{
						// Children are detached from a workflow before it is removed, so none of
						// them keeps a reference to a removed parent.
						childWorkflow.ParentWorkflow = null;
						childWorkflow.Update();
					}
					// The parent IDs go into a set, so a parent shared by several removed
					// workflows is collected only once.
					wsToRemove.Put(workflow.ParentWorkflowID);
					//
					// We do not need the ws any longer - remove it without commit
					//
					TBConnection.Workflows.Remove(workflow, false);
				}
			}
			// The parents are removed after the first loop has finished, so the indexes used there
			// stay valid.
			foreach (long parentWorkflowID in wsToRemove)
			{
				Workflow workflow = TBConnection.Workflows[parentWorkflowID];
				if (workflow == null)
					continue;
				foreach (Workflow childWorkflow in workflow.ChildWorkflows)
				{
					childWorkflow.ParentWorkflow = null;
					childWorkflow.Update();
				}
				TBConnection.Workflows.Remove(workflow, false);
			}
			//
			//  Now create the new workflows
			//
			CreateOrReplaceWorkflows.CreateOrUpdate(this);
		}
	}
}
