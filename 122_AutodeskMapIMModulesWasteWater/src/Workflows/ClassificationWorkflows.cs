/*
 * Starts the classification workflow by building a Classify workflow on the plug-in's
 * WorkflowSupport and running it through AdvancedWorkflowExecuter. It can be started from the
 * registered workflow method or from an internal call, and both share one start path. A small data
 * class holds the feature items that succeeded and those that failed.
 */
using System.Collections.Generic;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
	/// <summary>
	/// Both lists start empty. Their setters store the given list reference, so a caller's list is
	/// shared, not copied.
	/// </summary>
	internal class ClassificationWorkflowData
	{
		private List<IFeatureItem> succeededFeatureItems = new List<IFeatureItem>();

		private List<IFeatureItem> failedFeatureItems = new List<IFeatureItem>();

		internal ClassificationWorkflowData()
		{
		}

		public List<IFeatureItem> SucceededFeatureItems { get { return succeededFeatureItems; } set { succeededFeatureItems = value; } }

		public List<IFeatureItem> FailedFeatureItems { get { return failedFeatureItems; } set { failedFeatureItems = value; } }
	}

	public class ClassificationWorkflows : WasteWaterWorkflowPlugIn
	{
		internal const string WorkflowNameClassificationParentNode = "WW CLASSIFICATION ParentNode";
		private const string WorkflowNameClassify = "WW CLASSIFICATION ClassifyImport"; //workflow contains a counter; rename (+nr) if changing workflow code

		[WorkflowMethodDescription(
				WorkflowNameClassify, "WorkflowNameClassifyImport", "DCR199_OrderTable",
				1,
				ParentWorkflowName = WorkflowNameClassificationParentNode,
				IsSystem = true, Target = ExecutionTarget.All)]
		public void Classify()
		{
			Classify workflow = new Classify(WorkflowSupport);
			Classify_Start(workflow);
		}

		/// <summary>
		/// Same steps as Classify but without the workflow registration attribute, so code within
		/// this assembly can start classification directly.
		/// </summary>
		internal void Classify_ExternalCall()
		{
			Classify workflow = new Classify(WorkflowSupport);
			Classify_Start(workflow);
		}

		/// <summary>
		/// A new executer is created for each run, and each caller supplies its own Classify
		/// instance.
		/// </summary>
		private static void Classify_Start([NotNull] Classify workflow)
		{
			AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(workflow);
			executer.ExecuteWorkflow();
		}
	}
}
