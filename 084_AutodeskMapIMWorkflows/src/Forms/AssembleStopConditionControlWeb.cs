/*
 * Web counterpart of the stop-condition step: it wraps a StopConditionWeb editor and ties its
 * StopConditionData to the workflow's AssembleStopConditionData. Settings flow from the workflow
 * data to the editor through InitializeUI, which copies the title, display title and feature
 * classes but not padding. Edited stop conditions flow back through the PropertyChanged handler.
 * DataChanged here only reapplies those settings and adds no stop conditions to the editor, so
 * conditions travel only from the editor to the workflow data.
 */
namespace Autodesk.Map.IM.Workflows.Forms
{
    using Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class AssembleStopConditionControlWeb : WorkflowUserControlWeb
    {
        // Workflow parameter instances
        private readonly AssembleStopConditionData assembleStopConditionData;
        private readonly StopConditionData         stopConditionData;

        #region Content
        private IContainer                         components;
        private StopConditionWeb                   stopConditionWeb;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AssembleStopConditionControlWeb(AssembleStopConditionData assembleStopConditionData)
            : base(assembleStopConditionData)
        {
            InitializeComponent();

            this.assembleStopConditionData = assembleStopConditionData;
            this.assembleStopConditionData.RetrieveSettings();
            this.assembleStopConditionData.DataChanged += Data_DataChanged;

            // Requires InitializeComponent to have created stopConditionWeb; a Data value of any
            // other type gives null, and wiring stops at the check below.
            this.stopConditionData = this.stopConditionWeb.Data as StopConditionData;

            if (this.stopConditionData == null)
            {
                return;
            }

            this.stopConditionData.PropertyChanged += new PropertyChangedEventHandler(StopConditionData_PropertyChanged);

            // In design mode the constructor stops after attaching the PropertyChanged handler,
            // leaving the editor's title and feature classes unset.
            if (DesignMode)
            {
                return;
            }

            this.InitializeUI();
        }
        #endregion

        #region Properties
        private StopConditionData StopConditionData
        {
            get
            {
                return this.stopConditionData;
            }
        }

        private AssembleStopConditionData AssembleStopConditionData
        {
            get
            {
                return this.assembleStopConditionData;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Same one-way copy as the desktop control minus Padding, so the editor keeps whatever
        /// padding it already has.
        /// </summary>
        private void InitializeUI()
        {
            this.StopConditionData.Title = this.AssembleStopConditionData.Title;
            this.StopConditionData.DisplayTitle = this.AssembleStopConditionData.DisplayTitle;
            this.StopConditionData.FeatureClassesToShow = this.AssembleStopConditionData.FeatureClassesToShow;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// As in the desktop variant, InitializeUI is skipped when the cast failed and
        /// stopConditionData is null.
        /// </summary>
        private void Data_DataChanged(WorkflowData data, System.EventArgs e)
        {
            if (this.StopConditionData == null)
            {
                return;
            }

            this.InitializeUI();
        }

        private void StopConditionData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StopConditions")
            {
                // Replaces the workflow's list with the editor's current StopConditions whenever
                // that property is reported as changed; all other property names are ignored.
                this.AssembleStopConditionData.StopConditions = this.StopConditionData.StopConditions;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true; the base Dispose call runs in
            // both cases.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AssembleStopConditionControlWeb));
            this.stopConditionWeb = new StopConditionWeb();
            //
            // stopConditionWeb
            //
            this.stopConditionWeb.AutoScroll = false;
            this.stopConditionWeb.ContainerName = "mxConditions";
            this.stopConditionWeb.Data = null;
            this.stopConditionWeb.Enabled = false;
            this.stopConditionWeb.ID = null;
            resources.ApplyResources(this.stopConditionWeb, "stopConditionWeb");
            this.stopConditionWeb.TabStop = false;
            this.ContainerName = "stopConditionWeb";
            this.Controls.Add(this.stopConditionWeb);
            resources.ApplyResources(this, "$this");
        }
        #endregion
        #endregion
    }
}
