/*
 * Registers three analysis workflows for the water network under one shared parent node and starts
 * them on demand. Each workflow method first passes the document, the lazily fetched water utility
 * and itself to the start-condition check in AcquisitionWorkflows, and stops if that check fails.
 * The two connectivity traces give a NetworkTraceContainerBuilder over the utility's topology to
 * an AdvancedWorkflowExecuter. The non-split-point search builds its container directly and shows
 * it in the workflow explorer fly-in. All three share the cached utility, which is dropped
 * whenever the connection reloads its meta tables.
 */
#nullable disable
using System;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Water.Properties;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms.Builder;


namespace Autodesk.Map.IM.Modules.Water
{
    /// <summary>
    /// Workflows in modul Water Analysis
    /// </summary>
    public sealed class AnalysisWorkflows : WorkflowPlugIn
    {
        #region constants
        /// <summary>
        /// Internal so that other classes of the module can use the same parent name; the three
        /// workflows below attach to it through ParentWorkflowName.
        /// </summary>
        internal const string WorkflowNameAnalysisParentNode = "WA ANALYSIS ParentNode";

        private const string WorkflowNameFindConnected = "WA ANALYSIS FindConnected";
        private const string WorkflowNameFindConnectedWithStopConditions = "WA ANALYSIS FindConnectedWithStopConditions";
        private const string WorkflowNameFindNonSplitPointOnSection = "WA ANALYSIS FindNonSplitPointOnSection";

        /// <summary>
        /// These two ids and the settings key are used only to build the static descriptor objects
        /// below, which the non-split-point builder receives.
        /// </summary>
        private const string ChosenFeatureClassDataId = "ChosenFeatureClassData";
        private const string ChosenFeatureDataId = "ChosenFeatureData";

        /// <summary>
        /// SettingsKey für gewählte Objektklassen. Enthält mehrere durch ';' getrennte Objektklassennamen.
        /// </summary>
        private const string SettingsKeyChosenFeatureClasses = "SettingsKeyChosenFeatureClasses";
	    #endregion constants

	    #region attributes
	    /// <summary>
	    /// Built once for the type from constants and resource strings, and shared by every run of
	    /// FindNonSplitPointOnSection.
	    /// </summary>
	    private static readonly FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers FindNonSplitPointsDataIdentifiers =
		    new FindNonSplitPointOnSectionContainerBuilder.DataIdentifiers(ChosenFeatureClassDataId, ChosenFeatureDataId);

	    private static readonly FindNonSplitPointOnSectionContainerBuilder.ResourcesData FindNonSplitPointsResourcesData =
		    new FindNonSplitPointOnSectionContainerBuilder.ResourcesData(Resources.ModuleName,
			    Resources.RootNodeNameOfNonSplitPoints);

	    /// <summary>
	    /// Pairs the module's settings theme, the same one the tracing workflows use, with the key
	    /// for the chosen feature classes.
	    /// </summary>
	    private static readonly FindNonSplitPointOnSectionContainerBuilder.SettingsData FindNonSplitPointsSettingsData =
		    new FindNonSplitPointOnSectionContainerBuilder.SettingsData(Constants.SettingsThema,
			    SettingsKeyChosenFeatureClasses);
		#endregion attributes

		#region constructor
		/// <summary>
		/// Standard constructor 
		/// </summary>
		public AnalysisWorkflows()
		{ }

        #endregion constructor


	    #region Analysis

        /// <summary>
        /// Cached utility for Constants.UtilityName; null means it has not been fetched yet or was
        /// cleared by a meta-table reload.
        /// </summary>
        private Data.Utility _utility;
	    /// <summary>
	    /// Holds the subscribed handler; once it is non-null, the MetaTablesLoaded subscription has
	    /// been made, so it is made only once per instance.
	    /// </summary>
	    private EventHandler _metaTablesLoaded;

	    private Data.Utility Utility
	    {
		    get
		    {
                // Timeproblem: Utility ist wcs Utility = Document.Connection.Utilities["WA"]; ist viel Arbeit und wenn die komplexen Metatabellen einer Branche jetzt mal 10ms brauchen, dann minimieren sich die Startbelastungen wenn man hier nichts macht.
			    if (_metaTablesLoaded == null)
			    {
				    _metaTablesLoaded = Connection_MetaTablesLoaded;
				    Document.Connection.MetaTablesLoaded += _metaTablesLoaded;
			    }

			    // On first access, or after a reload has cleared the cache, the utility is looked
			    // up again; otherwise the cached one is returned.
			    return _utility ??= Document.Connection.Utilities[Constants.UtilityName];
		    }
	    }

	    private void Connection_MetaTablesLoaded(object sender, EventArgs e)
	    {
		    // The handler only clears the cache instead of fetching again, so the lookup is
		    // deferred until Utility is next read and a reload costs nothing if no workflow runs.
		    _utility = null;
	    }

        [WorkflowMethodDescription(WorkflowNameFindConnected,
            "WorkflowNameFindConnected",
            "PlanningAnalysisElementsFindElements", 1,
            ParentWorkflowName = WorkflowNameAnalysisParentNode,
            IsSystem = true,
            Target = ExecutionTarget.All)]
        public void FindConnected()
        {
            // A false result ends the workflow before any builder is created.
            if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, FindConnected, true, true))
            {
                return;
            }

            // Same builder type as in FindConnectedWithStopConditions, but the extra false
            // argument selects a different constructor overload; tracing settings are read under
            // the module's settings theme.
            var builder = new NetworkTraceContainerBuilder(WorkflowSupport, Utility.Topology, true, false,
                new TracingSettingsData(Constants.SettingsThema));
            var workflowExecuter = new AdvancedWorkflowExecuter(builder);
            workflowExecuter.ExecuteWorkflow();
        }

        [WorkflowMethodDescription(WorkflowNameFindConnectedWithStopConditions,
            "WorkflowNameFindConnectedWithStopConditions",
            "PlanningAnalysisStopFinding", 2,
            ParentWorkflowName = WorkflowNameAnalysisParentNode,
            IsSystem = true,
            Target = ExecutionTarget.All)]
        public void FindConnectedWithStopConditions()
        {
            if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, FindConnectedWithStopConditions, true, true))
            {
                return;
            }

            var builder = new NetworkTraceContainerBuilder(WorkflowSupport, Utility.Topology, true,
                new TracingSettingsData(Constants.SettingsThema));
            var workflowExecuter = new AdvancedWorkflowExecuter(builder);
            workflowExecuter.ExecuteWorkflow();
        }

        [WorkflowMethodDescription(WorkflowNameFindNonSplitPointOnSection,
            "WorkflowNameFindNonSplitPointOnSection",
            "PlanningAnalysisFindAllNonSplittedsNodes", 3,
            ParentWorkflowName = WorkflowNameAnalysisParentNode,
            IsSystem = true,
            Target = ExecutionTarget.All)]
        public void FindNonSplitPointOnSection()
        {
            if (!AcquisitionWorkflows.CheckWorkflowStartConditions(Document, Utility, FindNonSplitPointOnSection, true, true))
            {
                return;
            }

            FindNonSplitPointOnSectionContainerBuilder builder =
                new FindNonSplitPointOnSectionContainerBuilder(WorkflowSupport,
                    Utility,
                    FindNonSplitPointsDataIdentifiers,
                    FindNonSplitPointsResourcesData,
                    FindNonSplitPointsSettingsData);
            // Unlike the trace workflows, this container is not run through an executer; it is
            // displayed in the workflow explorer fly-in.
            var container = builder.BuildContainer();

            WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
        }


	    #endregion Analysis
    }
}
