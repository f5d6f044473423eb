using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Workflows.Forms.Builder
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    /// <summary>
    /// Class that builds the container for the selecting features workflow.
    /// </summary>
    public class SelectFeatureContainerBuilder
    {
	    /// <summary>
	    /// Keys under which each data object is stored in the container.
	    /// SelectFeaturesData_FeaturesAdded looks up the review data by
	    /// DataKeyReviewModifySelectionData.
	    /// </summary>
	    public const string DataKeyTraceStartStopFeatureData = "WF_TraceStartStopFeatureData";
	    public const string DataKeyTraceOptionsData = "WF_TraceOptionsData";
	    public const string DataKeySelectFeaturesData = "WF_SelectFeaturesData";
	    public const string DataKeyReviewModifySelectionData = "WF_ReviewModifySelectionData";

	    private const string SettingsKeyTraceOptions = "WF_TraceOptions";

        private readonly WorkflowSupport workflowSupport;
        private readonly ICollection<LogicalTopology> topologies;
        private readonly string settingsThema;
        private ITraceStartStopFeatureValidator startStopFeatureValidator;
        private bool stopFeaturesAllowed = true;
        private bool autoCopyFeaturesToReviewTree = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectFeatureContainerBuilder"/> class.
		/// </summary>
		/// <param name="workflowSupport">The workflow support.</param>
		/// <param name="settingsThema">The settings thema to store all relevant information in. Leave it 
		/// <c>null</c> or empty, if you don't want to save any settings</param>
		/// <param name="topology">The topology.</param>
        public SelectFeatureContainerBuilder(WorkflowSupport workflowSupport, string settingsThema, LogicalTopology topology)
            : this(workflowSupport, settingsThema, new[] { topology })
        { }

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectFeatureContainerBuilder"/> class.
		/// </summary>
		/// <param name="workflowSupport">The workflow support.</param>
		/// <param name="settingsThema">The settings thema to store all relevant information in. Leave it 
		/// <c>null</c> or empty, if you don't want to save any settings</param>
		/// <param name="topologies">The topologies featurelocator has to locate features on. The first topology in the collection will get called when locating a feature.</param>
        public SelectFeatureContainerBuilder(WorkflowSupport workflowSupport, string settingsThema, ICollection<LogicalTopology> topologies)
        {
            if (workflowSupport == null)
                throw new ArgumentNullException("workflowSupport");
            if (topologies == null)
                throw new ArgumentNullException("topologies");

            this.workflowSupport = workflowSupport;
            // May be null. With null, no settings key is passed at trace options creation. Only
            // null is tested, so an empty string still passes the key.
            this.settingsThema = settingsThema;
            // Stored by reference, not copied; changes to the caller's collection are visible
            // here. An empty collection is not rejected.
            this.topologies = topologies;
        }

        /// <summary>
        /// Gets the topologies.
        /// </summary>
        public ICollection<LogicalTopology> Topologies
        {
            get { return this.topologies; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether stop features are allowed
        /// </summary>
        public bool StopFeaturesAllowed
        {
            get { return this.stopFeaturesAllowed; }
            set { this.stopFeaturesAllowed = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether selected features are copied automatically to the review tree
        /// </summary>
        public bool AutoCopyFeaturesToReviewTree
        {
            get { return autoCopyFeaturesToReviewTree; }
            set { autoCopyFeaturesToReviewTree = value; }
        }

        /// <summary>
        /// Gets or sets the traceStartStopFeatureValidator
        /// </summary>
        public ITraceStartStopFeatureValidator StartStopFeatureValidator
        {
            get { return startStopFeatureValidator; }
            set { startStopFeatureValidator = value; }
        }

        /// <summary>
        /// The Workflow support
        /// </summary>
        private WorkflowSupport WorkflowSupport
        {
            get { return this.workflowSupport; }
        }

        /// <summary>
        /// Generates and returns the workflow container
        /// </summary>
        public IWorkflowContainer BuildContainer()
        {
            // Every call builds a fresh container with new data objects, so containers do not
            // share selection state.
            var containerData = new GeneralWorkflowContainerData(this.WorkflowSupport, ContainerButtons.OkCancel);
            var workflowContainer = WorkflowContainerFactory.Create(containerData);

            // Data
            var traceStartStopFeatureData = new TraceStartStopFeatureData(this.WorkflowSupport, DataKeyTraceStartStopFeatureData,
                Topologies, this.StopFeaturesAllowed, this.StartStopFeatureValidator);

            var traceOptionsData = new TraceOptionsData(this.WorkflowSupport, DataKeyTraceOptionsData, this.settingsThema, 
                this.settingsThema != null ? SettingsKeyTraceOptions : null);

            var selectFeaturesData = new SelectFeaturesData(this.WorkflowSupport, DataKeySelectFeaturesData, traceStartStopFeatureData, traceOptionsData);

            // Add control for AutoCopyFeaturesToReviewTree
            if (this.AutoCopyFeaturesToReviewTree) selectFeaturesData.FeaturesAdded += this.SelectFeaturesData_FeaturesAdded;

            // UserControls
            workflowContainer.AddUserControl(WorkflowUserControlFactory.Create(selectFeaturesData));

            // The review data must be in the same container as the select data, because the
            // handler finds it through the select data's DataList.
            var reviewModifySelectionData = new ReviewModifySelectionData(this.WorkflowSupport, DataKeyReviewModifySelectionData);
            workflowContainer.AddUserControl(WorkflowUserControlFactory.Create(reviewModifySelectionData));

            return workflowContainer;
        }

        /// <summary>
        /// Features added to the selectFeaturesData control - we need to add them to the tree too
        /// </summary>
        private void SelectFeaturesData_FeaturesAdded(object sender, SelectFeaturesData.FeaturesAddedEventArgs e)
        {
            var selectionData = (SelectFeaturesData)sender;
            // The cast throws if the key is missing or maps to another data type.
            var reviewModifySelectionData = (ReviewModifySelectionData)selectionData.DataList[DataKeyReviewModifySelectionData];

            reviewModifySelectionData.AddFeatures(e.FeaturesAdded);
        }
    }
}
