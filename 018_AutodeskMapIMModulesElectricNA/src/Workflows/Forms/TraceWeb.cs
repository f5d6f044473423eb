/*
 * A web panel for choosing a trace phase, a direction and whether stop features are included, kept
 * in sync with a shared TraceData object. It works like the desktop panel, except that the
 * controls are filled at the end of the constructor. Direction entries are KeyValueItem objects:
 * they are selected by the direction's string key, and the enum value is read back from the item's
 * Tag. Changes on the data side re-apply the enabled states, rebuild the phase list and reselect
 * the direction.
 */
using System;
using Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.ComboBoxData;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms
{
    public partial class TraceWeb : WorkflowUserControlWeb
    {
        #region data mebers
        /// <summary>
        /// The same instance goes to the base class and receives every user choice made on this
        /// panel.
        /// </summary>
        private readonly TraceData data;
        #endregion data mebers

        #region constructor
        public TraceWeb(TraceData data) : base(data)
        {
            InitializeComponent();
            this.data = data;
            // Settings are loaded before the DataChanged handler is attached, so that handler does
            // not see the load; setDefaultValues applies the loaded values itself.
            this.data.RetrieveSettings();
            this.data.DataChanged += this.data_DataChanged;
            setDefaultValues();
        }
        #endregion constructor

        #region private methods
        void data_DataChanged(WorkflowData data, EventArgs e)
        {
            // Enabled states are set before the lists are refilled.
            UpdateUIState();

            // Fill in values into the controls
            this.FillPhaseComboBox();
            // Select the trace direction from the combobox
            cbxDirection.Items.SelectedKey = this.data.TraceDirection.ToString();
        }

        /// <summary>
        /// Tries to style the UI based on whether the controls should be enabled or disabled
        /// </summary>
        private void UpdateUIState()
        {
            if (data.ComboBoxPhaseToTraceEnabled)
            {
                cbxPhase.Enabled = true;
            }
            else
            {
                cbxPhase.Enabled = false;
            }

            if (data.ComboBoxFlowDirectionEnabled)
            {
                cbxDirection.Enabled = true;
            }
            else
            {
                cbxDirection.Enabled = false;
            }

            if (data.CheckboxIncludeStopFeatureEnabled)
            {
                cboxIncludeStopFeatures.Enabled = true;
            }
            else
            {
                cboxIncludeStopFeatures.Enabled = false;
            }
        }

        private void cbxDirection_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            // SelectedTag holds the TraceDirection stored as Tag in setDefaultValues, so the cast
            // yields the enum without parsing the key.
            data.TraceDirection = (TraceDirection)cbxDirection.Items.SelectedTag;
        }

        private void cbxPhase_SelectionChanged(object sender, ComboBoxEventArgs e)
        {
            data.SelectedPhase = (DataItem)cbxPhase.Items.SelectedItem;
        }

        private void cboxIncludeStopFeatures_Click(object sender, EventArgs e)
        {
            // The checkbox state is read in the Click handler and copied into the data.
            data.IncludeStopFeatures = cboxIncludeStopFeatures.Checked;
        }

        private void setDefaultValues()
        {
            // The direction is read once, before any items are added, and is then used to select
            // the matching key.
            var traceDirection = data.TraceDirection;

            //fill up the trace task direction list
            foreach (var d in data.TraceDirections)
            {
                // The key is the enum's ToString text, matching how data_DataChanged and this
                // method select by key; the Value becomes the shown text and the Tag keeps the
                // enum itself.
                var kvi = new KeyValueItem(d.Key.ToString(), d.Value) {Tag = d.Key};
                cbxDirection.Items.Add(kvi);
            }

            cbxDirection.Items.SelectedKey = traceDirection.ToString();
            // The enabled state is applied here too, because the constructor attaches DataChanged
            // only after the settings are loaded.
            UpdateUIState();


            var filterItems = new System.Collections.Generic.List<DataItem>();

            // The first entry pairs the prompt text with a null phase.
            filterItems.Add(new DataItem(Resources.SelectCompatiblePhaseComboboxText, null));
            foreach (Phase phase in PhaseOperations.DefaultPhaseValues)
            {
                // Each default phase is labelled with its domain description, looked up through
                // the document connection.
                var description = PhaseOperations.GetDomainValueString(phase, Document.Connection);
                filterItems.Add(new DataItem(description, phase));
            }
            // The combo box itself is filled from data.AvailablePhaseItems.
            this.FillPhaseComboBox();
            cboxIncludeStopFeatures.Checked = data.IncludeStopFeatures;
        }

        private void FillPhaseComboBox()
        {
            cbxPhase.Items.Clear();
            foreach (DataItem item in this.data.AvailablePhaseItems)
            {
                cbxPhase.Items.Add(item);
            }

            // The handler is detached while the selection is restored, so putting back the data's
            // own phase is not pushed into data.SelectedPhase; it is reattached afterwards.
            cbxPhase.SelectionChanged -= cbxPhase_SelectionChanged;
            if (this.data.SelectedPhase != null)
            {
                cbxPhase.Items.SelectedItem = data.SelectedPhase;
            }
            else
            {
                // With no stored phase the first item is chosen, which needs AvailablePhaseItems
                // to be non-empty.
                cbxPhase.Items.SelectedItem = cbxPhase.Items[0];
            }
            cbxPhase.SelectionChanged += cbxPhase_SelectionChanged;
        }
        #endregion private methods
    }
}
