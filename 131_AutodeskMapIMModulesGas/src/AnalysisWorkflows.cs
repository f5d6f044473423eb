/*
 * Registers three network-analysis workflows for the GA utility under a shared parent node and
 * starts them on request. Each workflow first asks
 * AcquisitionWorkflows.CheckWorkflowStartConditions whether it may run, passing a delegate to
 * itself, and returns without building anything when refused. The two trace workflows build a
 * NetworkTraceContainerBuilder over the utility's topology and run it through an
 * AdvancedWorkflowExecuter. The non-split-point workflow builds its container and places it in the
 * WorkflowExplorer fly-in. All three reach the GA utility through a cached Utility property, and
 * that cache is dropped whenever the connection reloads its meta tables.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Gas.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Builder;

namespace Autodesk.Map.IM.Modules.Gas
{
	/// <summary>
	/// Defines a workflow plug-in for GasTools
	/// </summary>
	public sealed class AnalysisWorkflows : WorkflowPlugIn
	{
        #region constants

        #region workflow names

        /// <summary>
        /// Internal while the other workflow names are private, so code elsewhere in this assembly
        /// can name the parent node that all three workflows below set as ParentWorkflowName.
        /// </summary>
        internal const string WorkflowNameAnalysisParentNode = "GA ANALYSIS ParentNode";
        private const string WorkflowNameFindConnected = "GA ANALYSIS FindConnected";
        private const string WorkflowNameFindConnectedWithStopConditions = "GA ANALYSIS FindConnectedWithStopConditions";
        private const string WorkflowNameFindNonSplitPointOnSection = "GA ANALYSIS FindNonSplitPointOnSection";

        #endregion       
        
        #region data identifiers

        /// <summary>
        /// These ids reach the non-split-point builder only through
        /// FindNonSplitPointsDataIdentifiers below, which passes the class id first and the feature
        /// id second.
        /// </summary>
        private const string ChosenFeatureClassDataId = "ChosenFeatureClassData";
        private const string ChosenFeatureDataId = "ChosenFeatureData";

        #endregion

        #region settings keys

        /// <summary>
        /// Paired with Constants.SettingsThema in FindNonSplitPointsSettingsData, the same theme
        /// the trace workflows pass to TracingSettingsData.
        /// </summary>
        private const string SettingsKeyChosenFeatureClasses = "SettingsKeyChosenFeatureClasses";

        #endregion

        #region settings data

        /// <summary>
        /// These three objects are built once for the type and reused by every
        /// FindNonSplitPointOnSection call, so each run gives the builder the same identifiers,
        /// resource strings and settings location.
        /// </summary>
        private static readonly FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers FindNonSplitPointsDataIdentifiers = new FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers(ChosenFeatureClassDataId, ChosenFeatureDataId);

        private static readonly FindNonSplitPointOnSectionContainerBuilder.ResourcesData FindNonSplitPointsResourcesData = new FindNonSplitPointOnSectionContainerBuilder.ResourcesData(Resources.ModuleName, Resources.RootNodeNameOfNonSplitPoints);

        private static readonly FindNonSplitPointOnSectionContainerBuilder.SettingsData FindNonSplitPointsSettingsData = new FindNonSplitPointOnSectionContainerBuilder.SettingsData(Constants.SettingsThema, SettingsKeyChosenFeatureClasses);

        #endregion
        #endregion

        #region private members

        /// <summary>
        /// Cached GA utility; null means it has not been looked up yet or was cleared by
        /// Connection_MetaTablesLoaded.
        /// </summary>
        private Data.Utility _utility = null;

        /// <summary>
        /// Kept so the handler is attached to Document.Connection.MetaTablesLoaded only once; a
        /// non-null value means the subscription exists.
        /// </summary>
        private EventHandler _metaTablesLoaded = null;

        /// <summary>
        /// Lazily resolves the GA utility by Constants.UtilityName from
        /// Document.Connection.Utilities. After a meta-table reload clears _utility, the next read
        /// performs a fresh lookup instead of returning the old object.
        /// </summary>
        private Data.Utility Utility
        {
            get
            {
                // The test is on the handler field, not on the cache, so clearing _utility after a
                // reload never adds a second subscription.
                if (_metaTablesLoaded == null)
                {
                    _metaTablesLoaded = new EventHandler(Connection_MetaTablesLoaded);
                    Document.Connection.MetaTablesLoaded += _metaTablesLoaded;
                }

                if (_utility == null)
                {
                    _utility = Document.Connection.Utilities[Constants.UtilityName];
                }

                return _utility;
            }
        }

        /// <summary>
        /// Only drops the cache; the new lookup waits until Utility is next read.
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, System.EventArgs e)
        {
            // set a flag to invalidate the utility on next access
            _utility = null;
        }

        #endregion

        #region Find connected

        [WorkflowMethodDescription(WorkflowNameFindConnected, "WorkflowNameFindConnected", "IDI_GA_TRACE_CONNECTED_ALISGA", 1, ParentWorkflowName = WorkflowNameAnalysisParentNode, IsSystem = true, Target = Data.Workflow.ExecutionTarget.All)]
		public void FindConnected()
		{
            // All three workflows pass true for both trailing flags; a false result ends the
            // method before any builder is created.
            if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, new GenericDelegate(FindConnected), true, true))
                return;

            // Differs from FindConnectedWithStopConditions only in the constructor overload: here
            // true and false follow the topology, there a single true does.
            NetworkTraceContainerBuilder builder = new NetworkTraceContainerBuilder(WorkflowSupport, Utility.Topology, true, false, new Autodesk.Map.IM.Forms.UserControls.Tracing.TracingSettingsData(Constants.SettingsThema));

		    AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(builder);
            executer.ExecuteWorkflow();
		}

	    [WorkflowMethodDescription(WorkflowNameFindConnectedWithStopConditions, "WorkflowNameFindConnectedWithStopConditions", "IDI_GA_TRACE_UP_DOWN_ALISGA", 2, ParentWorkflowName = WorkflowNameAnalysisParentNode, IsSystem = true, Target = Data.Workflow.ExecutionTarget.All)]
        public void FindConnectedWithStopConditions()
        {
            if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, new GenericDelegate(FindConnectedWithStopConditions), true, true))
                return;

            NetworkTraceContainerBuilder builder = new NetworkTraceContainerBuilder(WorkflowSupport, Utility.Topology, true, new Autodesk.Map.IM.Forms.UserControls.Tracing.TracingSettingsData(Constants.SettingsThema));

		    AdvancedWorkflowExecuter executer = new AdvancedWorkflowExecuter(builder);
            executer.ExecuteWorkflow();
		}

        [WorkflowMethodDescription(WorkflowNameFindNonSplitPointOnSection, "WorkflowNameFindNonSplitPointOnSection", "IDI_GA_GET_SECTION_TRACE_INTERSECTION_DTM2D", 3, ParentWorkflowName = WorkflowNameAnalysisParentNode, IsSystem = true, Target = Data.Workflow.ExecutionTarget.All)]
		public void FindNonSplitPointOnSection()
		{
            if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, new GenericDelegate(FindNonSplitPointOnSection), true, true))
                return;

            FindNonSplitPointOnSectionContainerBuilder builder = new FindNonSplitPointOnSectionContainerBuilder(WorkflowSupport, Utility, FindNonSplitPointsDataIdentifiers, FindNonSplitPointsResourcesData, FindNonSplitPointsSettingsData);
            
            // BuildContainer is called here because ShowWorkflowContainer takes a finished
            // container, whereas the trace workflows hand the builder itself to the executer.
            IWorkflowContainer container = builder.BuildContainer();

            // display the pullout in the WorkflowExplorer instead of executing it immediately
            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
        }

	    #endregion
    }
}
