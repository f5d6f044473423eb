using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls.Tracing;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Pairs this data with its desktop and web controls; the attribute checks that each type
    /// derives from the matching user control base.
    /// </summary>
#if WEB_CONTROLS
    [WorkflowUserControl(typeof (TracingContainerControlDesktop), typeof (TracingContainerControlWeb))]
#else
    // the web half waits for 171's tracing web halves, which build on Tracing.WebControls, Autodesk.MisaLor.UI and Data.QueryFilters (no part holds them)
    [WorkflowUserControl(typeof(TracingContainerControlDesktop), null)]
#endif
    public class TracingContainerData : WorkflowData
    {
        #region Members

        private IList<Feature> tracingResultFeatures;
        private AbstractTracingController abstractTracingController;
        private bool stopConditionEditorVisible = true;

        #endregion
        #region Constructor
        /// <summary>
        /// Creates a new instance of TracingContainerData.
        /// </summary>
        /// <param name="workflowSupport">WorkflowSupport object</param>
        /// <param name="key">Unique key</param>
        /// <param name="topology">Topology to be traversed</param>
        /// <param name="tracingSettingsData">Object used to leave the setting to be visible in the UI</param>
        public TracingContainerData(WorkflowSupport workflowSupport, string key, Topology topology, TracingSettingsData tracingSettingsData) : base(workflowSupport, key, null, null)
        {
            // The base gets null settings thema and key, so this step has no settings location of
            // its own; topology and settings are required.
            if (topology == null)
            {
                throw new ArgumentNullException("topology");
            }
            if (tracingSettingsData == null)
            {
                throw new ArgumentNullException("tracingSettingsData");
            }
            Topology = topology;
            TracingSettingsData = tracingSettingsData;
        }
        #endregion
        #region Public Properties
        internal Topology Topology { get; set; }

        public TracingSettingsData TracingSettingsData { get; set; }
        
        /// <summary>
        /// The setter moves the PropertyChanged subscription from the old controller to the new
        /// one, so only the current controller raises DataChanged. Setting null just detaches.
        /// </summary>
        public AbstractTracingController AbstractTracingController
        {
            get
            {
                return abstractTracingController;
            }
            set
            {
                if (abstractTracingController != null)
                {
                    abstractTracingController.PropertyChanged -= AbstractTracingController_PropertyChanged;
                }
                abstractTracingController = value;
                if (abstractTracingController != null)
                {
                    abstractTracingController.PropertyChanged += AbstractTracingController_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Assigning always raises DataChanged, even for null or the same list; changing the list's
        /// contents in place does not.
        /// </summary>
        public IList<Feature> TracingResultFeatures
        {
            get
            {
                return tracingResultFeatures;
            }
            set
            {
                tracingResultFeatures = value;
                OnDataChanged();
            }
        }

       

        /// <summary>
        /// Defaults to true. The controls copy this value into the feature selection data when they
        /// build the controller; the setter itself only raises DataChanged.
        /// </summary>
        public bool StopConditionEditorVisible
        {
            get
            {
                return stopConditionEditorVisible;
            }

            set
            {
                stopConditionEditorVisible = value;
                OnDataChanged();
            }
            
        }

        private void AbstractTracingController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnDataChanged();
        }
        #endregion

        #region Implemented Abstract Members
        /// <summary>
        /// The step is complete when the controller's tracing condition is fulfilled. Without a
        /// controller this throws rather than returning false.
        /// </summary>
        public override bool DataComplete
        {
            get
            {
                if (AbstractTracingController == null)
                {
                    throw new InvalidOperationException("AbstractTracingController");
                }
                return AbstractTracingController.IsTracingConditionFulfilled;
            }
        }

        /// <summary>
        /// Does nothing until a controller has been assigned.
        /// </summary>
        public override void SaveSettings()
        {
            if (AbstractTracingController != null)
                AbstractTracingController.SaveSettings();
        }

        public override void RetrieveSettings()
        {

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Requires the controller that the user control assigns in its constructor, and returns
        /// the controller's Initialize result.
        /// </summary>
        internal bool InitializeUI()
        {
            if (AbstractTracingController == null)
            {
                throw new InvalidOperationException("The AbstractTracingController cannot be null when calling the InitializeUI method.");
            }

            return AbstractTracingController.Initialize();
        }
        #endregion
    }
}
