/*
 * Hosts a stop-condition editor in a desktop workflow step and keeps it in step with the
 * workflow's AssembleStopConditionData in both directions. When the workflow data changes,
 * InitializeUI copies the title, display-title, padding and feature-class settings onto the
 * editor's StopConditionData, and the workflow's stop conditions are added to it. When the editor
 * reports a changed StopConditions property, that list is written back to the workflow data. The
 * constructor wires both directions only after InitializeComponent has created the inner control.
 */
namespace Autodesk.Map.IM.Workflows.Forms
{
    using Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition;
    using System.ComponentModel;

    public class AssembleStopConditionControlDesktop : WorkflowUserControlDesktop
    {
        // Workflow parameter instances
        private readonly AssembleStopConditionData assembleStopConditionData;
        private readonly StopConditionData         stopConditionData;

        #region Content
        private IContainer                         components;
        private StopConditionDesktop               stopConditionDesktop;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AssembleStopConditionControlDesktop(AssembleStopConditionData assembleStopConditionData)
            : base(assembleStopConditionData)
        {
            InitializeComponent();

            this.assembleStopConditionData = assembleStopConditionData;
            this.assembleStopConditionData.RetrieveSettings();
            this.assembleStopConditionData.DataChanged += AssembleStopConditionData_DataChanged;

            // InitializeComponent must have run first, since it creates stopConditionDesktop; the
            // 'as' cast yields null instead of throwing when Data is not a StopConditionData.
            this.stopConditionData = this.stopConditionDesktop.Data as StopConditionData;

            // On null the editor stays unwired: there is no PropertyChanged handler and no
            // InitializeUI. The DataChanged handler attached above remains and checks for null
            // itself.
            if (this.stopConditionData == null)
            {
                return;
            }

            this.stopConditionData.PropertyChanged += new PropertyChangedEventHandler(StopConditionData_PropertyChanged);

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
        /// Pushes display settings one way, from the workflow data to the editor; the stop
        /// conditions themselves are not copied here.
        /// </summary>
        private void InitializeUI()
        {
            this.StopConditionData.Title = this.AssembleStopConditionData.Title;
            this.StopConditionData.DisplayTitle = this.AssembleStopConditionData.DisplayTitle;
            this.StopConditionData.Padding = this.AssembleStopConditionData.Padding;
            this.StopConditionData.FeatureClassesToShow = this.AssembleStopConditionData.FeatureClassesToShow;
        }
        #endregion

        #region Event Handling
        private void AssembleStopConditionData_DataChanged(WorkflowData data, System.EventArgs e)
        {
            if (this.stopConditionData == null)
            {
                return;
            }

            this.InitializeUI();

            // Each DataChanged event hands the workflow's current list to AddStopConditions again,
            // after InitializeUI has refreshed the editor's settings.
            this.StopConditionData.AddStopConditions(this.AssembleStopConditionData.StopConditions);
        }

        private void StopConditionData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the StopConditions property is mirrored back; changes to Title or to any other
            // editor property are ignored.
            if (e.PropertyName == "StopConditions")
            {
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
            // The components container is released only on an explicit dispose (disposing true),
            // not from a finalizer.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AssembleStopConditionControlDesktop));
            this.stopConditionDesktop = new Autodesk.Map.IM.Forms.UserControls.Tracing.StopCondition.StopConditionDesktop();
            this.SuspendLayout();
            // 
            // stopConditionDesktop
            // 
            this.stopConditionDesktop.Data = null;
            resources.ApplyResources(this.stopConditionDesktop, "stopConditionDesktop");
            this.stopConditionDesktop.ID = null;
            this.stopConditionDesktop.Name = "stopConditionDesktop";
            this.stopConditionDesktop.Tag = "";
            this.Controls.Add(this.stopConditionDesktop);
            // 
            // AssembleStopConditionControlDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "AssembleStopConditionControlDesktop";
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
