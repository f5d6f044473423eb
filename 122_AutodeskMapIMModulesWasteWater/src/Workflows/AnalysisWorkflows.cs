/*
 * Registers three wastewater analysis workflows under one shared parent node: two network traces
 * over the topology of the "WW" utility, and a search for non-split points on sections. Each entry
 * method first runs the shared start-condition check from AcquisitionWorkflows and returns early
 * if it fails, then creates a builder. The two traces run their builder through
 * AdvancedWorkflowExecuter, while the non-split-point search builds its container and hands it to
 * the workflow explorer fly-in. The "WW" utility is looked up lazily and cached, and the cache is
 * dropped whenever the connection reloads its meta tables.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Builder;

namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
	public sealed class AnalysisWorkflows : WorkflowPlugIn
	{
		internal const string WorkflowNameAnalysisParentNode = "WW ANALYSIS ParentNode";
		private const string WorkflowNameFindConnected = "WW ANALYSIS FindConnected"; //workflow contains a counter; rename (+nr) if changing workflow code
		private const string WorkflowNameFindConnectedWithStopCondition = "WW ANALYSIS FindConnectedWithStopCondition";
		private const string WorkflowNameFindNonSplitPointOnSection = "WW ANALYSIS FindNonSplitPointOnSection";

		#region FindNonSplitPoints
		private const string ChosenFeatureClassDataId = "ChosenFeatureClassData";
		private const string ChosenFeatureDataId = "ChosenFeatureData";
		private const string SettingsKeyChosenFeatureClasses = "SettingsKeyChosenFeatureClasses";

		/// <summary>
		/// These static descriptors give the non-split-point builder its two data ids, the module
		/// and root-node resource names, and a namespace string plus the key under which chosen
		/// feature classes are stored.
		/// </summary>
		private static readonly FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers FindNonSplitPointsDataIdentifiers =
				new FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers(ChosenFeatureClassDataId, ChosenFeatureDataId);
		private static readonly FindNonSplitPointOnSectionContainerBuilder.ResourcesData FindNonSplitPointsResourcesData =
				new FindNonSplitPointOnSectionContainerBuilder.ResourcesData(Resources.ModuleName, Resources.RootNodeNameOfNonSplitPoints);
		private static readonly FindNonSplitPointOnSectionContainerBuilder.SettingsData FindNonSplitPointsSettingsData =
				new FindNonSplitPointOnSectionContainerBuilder.SettingsData("Autodesk.Map.IM.Modules.WasteWater", SettingsKeyChosenFeatureClasses);
		#endregion FindNonSplitPoints

		public AnalysisWorkflows()
		{
		}

		private Utility _utility;

		/// <summary>
		/// The first read attaches the MetaTablesLoaded handler, and the null check on the stored
		/// delegate keeps later reads from attaching it again. The utility from
		/// Document.Connection.Utilities["WW"] is then cached until that event clears it.
		/// </summary>
		private Utility Utility
		{
			get
			{
				if (_metaTablesLoaded == null)
				{
					_metaTablesLoaded = new System.EventHandler(Connection_MetaTablesLoaded);
					Document.Connection.MetaTablesLoaded += _metaTablesLoaded;
				}
				if (_utility == null)
				{
					_utility = Document.Connection.Utilities["WW"];
				}
				return _utility;
			}
		}

		/// <summary>
		/// A non-null value means the handler is already attached to the connection.
		/// </summary>
		private System.EventHandler _metaTablesLoaded = null; 

		private void Connection_MetaTablesLoaded(object sender, System.EventArgs e)
		{
			// Clearing the cache makes the next Utility read look up "WW" again against the
			// reloaded meta tables.
			_utility = null;
		}

		[WorkflowMethodDescription(WorkflowNameFindConnected, "WorkflowNameFindConnected", "FindConnected", 1,
				ParentWorkflowName = WorkflowNameAnalysisParentNode, IsSystem = true, Target = ExecutionTarget.All)]
		public void FindConnected()
		{
			// The method itself is passed to the shared check. A false result ends the workflow
			// before any builder is created.
			if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, FindConnected, true, true))
			{
				return;
			}

			// This uses the builder overload that takes two flags (true, false).
			// FindConnectedWithStopConditions uses the overload that takes one.
			NetworkTraceContainerBuilder builder = new NetworkTraceContainerBuilder(WorkflowSupport,
					Utility.Topology,
					true, false,
					new TracingSettingsData("Autodesk.Map.IM.Modules.WasteWater"));

			AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(builder);
			executer.ExecuteWorkflow();
		}

		[WorkflowMethodDescription(WorkflowNameFindConnectedWithStopCondition, "WorkflowNameFindConnectedWithStopCondition", "FindConnectedWithStopsConditions", 2,
				ParentWorkflowName = WorkflowNameAnalysisParentNode, IsSystem = true, Target = ExecutionTarget.All)]
		public void FindConnectedWithStopConditions()
		{
			if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, FindConnectedWithStopConditions, true, true))
			{
				return;
			}

			// Only the builder overload differs from FindConnected: a single true flag with the
			// same tracing settings namespace.
			NetworkTraceContainerBuilder builder
					= new NetworkTraceContainerBuilder(WorkflowSupport, Utility.Topology,
					true, new TracingSettingsData("Autodesk.Map.IM.Modules.WasteWater"));

			AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(builder);
			executer.ExecuteWorkflow();
		}

		[WorkflowMethodDescription(WorkflowNameFindNonSplitPointOnSection, "WorkflowNameFindNonSplitPointOnSection", "FindNonSplitPointOnSection", 3,
				ParentWorkflowName = WorkflowNameAnalysisParentNode, IsSystem = true, Target = ExecutionTarget.All)]
		public void FindNonSplitPointOnSection()
		{
			if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, FindNonSplitPointOnSection, true, true))
			{
				return;
			}

			FindNonSplitPointOnSectionContainerBuilder builder
					= new FindNonSplitPointOnSectionContainerBuilder(WorkflowSupport, Utility,
																															FindNonSplitPointsDataIdentifiers,
																															FindNonSplitPointsResourcesData, FindNonSplitPointsSettingsData);
			// Unlike the trace workflows, this container is not run through
			// AdvancedWorkflowExecuter. It is only shown in the fly-in.
			IWorkflowContainer containor = builder.BuildContainer();
      //make it a child control of WorkflowExplorer
			WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(containor);
		}
	}
}
