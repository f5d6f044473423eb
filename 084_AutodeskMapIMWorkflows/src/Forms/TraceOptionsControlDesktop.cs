using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Workflows.Forms
{
   /// <summary>
   /// UI for configure a trace in desktop.
   /// </summary>
    public partial class TraceOptionsControlDesktop : WorkflowUserControlDesktop
    {
        /// <summary>
        /// Shared with the workflow; every UI handler writes into this object and rebuilds the
        /// panel from it.
        /// </summary>
        private readonly TraceOptionsData data;
        /// <summary>
        /// Set while the panel is refilled from data, so that control events raised by the refill
        /// are not written back into data and do not loop through DataChanged.
        /// </summary>
        private bool dataChanging;

        public TraceOptionsControlDesktop(TraceOptionsData data) : base(data)
        {
            InitializeComponent();
            this.data = data;
        }

        /// <summary>
        /// Initialize the form, retrieve settings and UI initial with data
        /// </summary>
        private void TraceDesktop_Load(object sender, EventArgs e)
        {
            // Subscribing to Closed lets the DataChanged handler be removed when the container
            // closes.
            WorkflowContainer.Closed += WorkflowContainer_Closed;
            // Settings are read before the UI is filled so the restored template, direction and
            // checkbox show on first display.
            data.RetrieveSettings();
            InitializeUI();
            // Subscribed after InitializeUI, so the initial fill does not trigger a second refresh
            // through Data_DataChanged.
            data.DataChanged += new WorkflowData.DataChangedDelegate(Data_DataChanged);
        }

        /// <summary>
        ///When the workflow container is closed, unregister event.
        /// </summary>
        void WorkflowContainer_Closed(object sender, EventArgs e)
        {
            data.DataChanged -= new WorkflowData.DataChangedDelegate(Data_DataChanged);
        }

        /// <summary>
        /// When the data Changered,refresh the UI to satisfy with data.
        /// </summary>
        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            // Setting SelectedTraceTemplate below raises DataChanged again; this guard stops that
            // re-entry.
            if (dataChanging)
            {
                return;
            }

            dataChanging = true;
            try
            {
                FillTracingTemplateComboBox();

                // When no template was restored, the first listed template becomes the selection;
                // if the list is empty there is nothing to select and data keeps no template.
                if (this.data.SelectedTraceTemplate == null && cbxTracingTemplate.SelectedItem != null)
                {
                    this.data.SelectedTraceTemplate = cbxTracingTemplate.SelectedItem as
                        Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate;
                }

                cbxDirections.SelectedValue = this.data.TraceDirection;
                checkIncludeStopFeatures.Checked = this.data.IncludeStopFeatures;
                // Enabled state depends on the template and topology, so it is refreshed after
                // each data change.
                SetEnabledState();
            }
            finally
            {
                dataChanging = false;
            }
        }

        private void cbxDirections_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dataChanging)
            {
                return;
            }

            // SelectedValue holds the enum key because ValueMember is "Key" on the TraceDirections
            // pairs.
            data.TraceDirection = (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate.TraceDirection)cbxDirections.SelectedValue;
        }

        private void cbxTracingTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dataChanging)
            {
                return;
            }

            // SelectedItem is non-null here only when the list has items; a null would make the
            // setter throw.
            data.SelectedTraceTemplate = (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate)cbxTracingTemplate.SelectedItem;

            //fill in the trace direction according to the trace template
            if (data.SelectedTraceTemplate != null)
            {
                // Choosing a template overrides any direction picked earlier with that template's
                // own direction.
                data.TraceDirection = data.SelectedTraceTemplate.Direction;
            }
        }

        private void checkIncludeStopFeatures_CheckedChanged(object sender, EventArgs e)
        {
            if (dataChanging)
            {
                return;
            }
            data.IncludeStopFeatures = checkIncludeStopFeatures.Checked;
        }

        /// <summary>
        /// Initial the UI lists with data 
        /// </summary>
        private void InitializeUI()
        {
            //Eanble or disable trace direction comobx and include source checkbox which is relatd to trace template type.
            SetEnabledState();

            //Fill the tracing template comboxbox according to the data
            FillTracingTemplateComboBox();
            if (data.SelectedTraceTemplate == null && cbxTracingTemplate.SelectedItem != null)
            {
                data.SelectedTraceTemplate = (Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate)cbxTracingTemplate.SelectedItem;
                data.TraceDirection = data.SelectedTraceTemplate.Direction;
                SetEnabledState();
            }

            //Fill the trace direction comobox with enum type
            cbxDirections.ValueMember = "Key";
            // The list shows localized names and stores enum values, so SelectedValue can be set
            // straight from data.TraceDirection.
            cbxDirections.DisplayMember = "Value";
            cbxDirections.DataSource = data.TraceDirections;
            cbxDirections.SelectedValue = data.TraceDirection;

            //Set the checkbox include source according to the data
            checkIncludeStopFeatures.Checked = data.IncludeStopFeatures;

            //Register the event handlers, after set the value, otherwise will
            //call the handler
            cbxTracingTemplate.SelectedIndexChanged += cbxTracingTemplate_SelectedIndexChanged;
            // Registered only after the initial values are set, so filling the controls does not
            // write back into data.
            cbxDirections.SelectedIndexChanged += cbxDirections_SelectedIndexChanged;
            checkIncludeStopFeatures.CheckedChanged += checkIncludeStopFeatures_CheckedChanged;
        }

        /// <summary>
        /// Set the Enable state of trace comobox and combox with data object
        /// </summary>
        private void SetEnabledState()
        {
            this.cbxDirections.Enabled = this.data.ComboBoxFlowDirectionEnabled;
            this.checkIncludeStopFeatures.Enabled = this.data.CheckboxIncludeStopFeatureEnabled;
        }

        /// <summary>
        /// Fill the tracing templates comboxbox
        /// </summary>
        private void FillTracingTemplateComboBox()
        {
            // The list is rebuilt from scratch on every data change; with no topology it stays
            // empty.
            cbxTracingTemplate.Items.Clear();

            if (data.Topology == null)
            {
                return;
            }

            foreach (var template in data.Topology.NetworkSearchTemplates)
            {
                //template must be activie
                if (!template.Active)
                {
                    continue;
                }

                Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate t = template as
                Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate;

                // Allow Downstream, Upstream, and Bi-Directional tracing: reachability traces, whose
                // direction is Forward, Backward or Both.
                if (t.Type == Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate.TraceType.Reachability)
                {
                    cbxTracingTemplate.Items.Add(t);
                }
            }

            // Setting SelectedItem to a template not in the list leaves the selection unchanged.
            if (cbxTracingTemplate.Items.Count > 0)
            {
                if (data.SelectedTraceTemplate != null)
                {
                    cbxTracingTemplate.SelectedItem = data.SelectedTraceTemplate;
                }
                else
                {
                    // Without a stored choice the first active template is preselected.
                    cbxTracingTemplate.SelectedIndex = 0;
                }
            }
        }
    }
}
