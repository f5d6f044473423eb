/*
 * Web counterpart of the desktop chooser: lists the data object's feature classes in a
 * TBGridViewWeb, one FeatureClassDynamicPropertyItem per class, and writes the selected classes
 * back. Setup runs in the constructor: data events are wired, then the grid is initialized, filled
 * and only afterwards subscribed to selection changes. Grid selection events carry pairs of row
 * item and new state, which are applied to the items before the selection is read. The same two
 * flags as on the desktop guard against feedback, and the select-all checkbox, reacting to Click,
 * shows only a full or empty selection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    /// <summary>
    /// Web user control for <see cref="ChooseDeviceFeatureClassData"/>.
    /// </summary>
    public class ChooseDeviceFeatureClassControlWeb : WorkflowUserControlWeb
    {

        /// <summary>
        /// True only while UpdateDataObject assigns SelectedFeatureClasses, so DataChanged does not
        /// refill the grid in reply.
        /// </summary>
        private bool _suppressDataUpdatedEvent;
        /// <summary>
        /// Guard for selection and checkbox changes made by code; handlers skip while it is set.
        /// </summary>
        private bool _onListBoxUpdating;
        private ChooseDeviceFeatureClassData _data;
        private IContainer components;
        private Autodesk.Map.IM.Forms.Label _lblInstruction;
        private CheckBox _cbSelectAll;
        private TBGridViewWeb _grdFeatureClasses;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseDeviceFeatureClassControlWeb"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public ChooseDeviceFeatureClassControlWeb(ChooseDeviceFeatureClassData data)
            : base(data)
        {
            InitializeComponent();


            this._data = data;
            // Settings are retrieved before the handlers are attached, so events raised during
            // retrieval do not reach this control.
            this._data.RetrieveSettings();
            this._data.DataChanged += this.DataChanged;
            this._data.EnabledChanged += this.Data_EnabledChanged;

            if (DesignMode) { return; }


            if (_data.Instruction != null)
            {
                this._lblInstruction.Text = _data.Instruction;
            }
            // The select-all checkbox is hidden in single-select mode.
            _cbSelectAll.Visible = _data.MultiSelect;
            InitGridView();
            FillGridView();
            AutoSizeColumns();
            Enabled = _data.ControlEnabled;

            // Subscribed after the initial fill, so restoring the stored selection is not written
            // back.
            _grdFeatureClasses.Matrix_SelectChanged += _grdFeatureClasses_SelectChanged;
        }

        private void _cbSelectAll_Click(object sender, System.EventArgs e)
        {
            if (!_onListBoxUpdating)
            {
                _onListBoxUpdating = true;
                try
                {
                    if (_cbSelectAll.Checked)
                    {
                        // Guard on so the bulk change is not handled row by row; the data object
                        // is updated once below.
                        _grdFeatureClasses.SelectAll();
                    }
                    else
                    {
                        _grdFeatureClasses.ClearSelection();
                    }
                }
                finally
                {
                    _onListBoxUpdating = false;
                }
                UpdateDataObject();
            }
        }

        private void _grdFeatureClasses_SelectChanged(object sender, TBGridViewWeb.RowsSelectEventArgs e)
        {
            if (!_onListBoxUpdating)
            {
                TBGridViewWeb.RowsSelectEventArgs selectEvent = e;
                // A null event argument is ignored.
                if (selectEvent == null)
                {
                    return;
                }
                try
                {
                    _onListBoxUpdating = true;
                    // Each reported state is copied onto its row item so the items' Selected flags
                    // match the event before SelectedItems is read.
                    foreach (KeyValuePair<DynamicPropertyItem, bool> item in selectEvent.SelectChangeList)
                    {
                        item.Key.Selected = item.Value;
                    }
                }
                finally
                {
                    _onListBoxUpdating = false;
                }
                // Here the checkbox is refreshed before the data object is updated.
                SetCheckboxState();
                UpdateDataObject();
            }
        }

        private void DataChanged(WorkflowData data, System.EventArgs e)
        {
            // Refills only for changes from elsewhere while the control is visible.
            if (!(_suppressDataUpdatedEvent || !Visible))
                FillGridView();
        }

        private void Data_EnabledChanged(WorkflowData data, System.EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        private void AutoSizeColumns()
        {
        }

        private void InitGridView()
        {
            // The single property-item prototype defines the grid's columns; the two columns
            // looked up by name are then ordered caption first, device class second.
            this._grdFeatureClasses.SupportedDynamicPropertyItems = new FeatureClassDynamicPropertyItem[] { new FeatureClassDynamicPropertyItem() };
            this._grdFeatureClasses.Columns["FeatureClassCaption"].DisplayIndex = 0;
            this._grdFeatureClasses.Columns["DeviceClassName"].DisplayIndex = 1;
        }

        private void FillGridView()
        {
            if (!_onListBoxUpdating)
            {
                _onListBoxUpdating = true;
                try
                {
                    // Rows are rebuilt from scratch; each item wraps its FeatureClass, which
                    // UpdateDataObject reads back.
                    _grdFeatureClasses.Items.Clear();
                    foreach (FeatureClass @class in _data.FeatureClasses)
                    {
                        FeatureClassDynamicPropertyItem item = new FeatureClassDynamicPropertyItem(@class);
                        this._grdFeatureClasses.Items.Add(item);
                        // A null selection leaves every row unselected.
                        if (_data.SelectedFeatureClasses != null)
                        {
                            item.Selected = _data.SelectedFeatureClasses.Contains(@class);
                        }
                    }
                }
                finally
                {
                    _onListBoxUpdating = false;
                }
                // Called after the guard is cleared, since SetCheckboxState returns early while it
                // is set.
                SetCheckboxState();
            }
        }

        private void UpdateDataObject()
        {
            List<FeatureClass> selectedClasses = new List<FeatureClass>();
            // Each selected item is cast to FeatureClassDynamicPropertyItem, matching the only
            // item type FillGridView adds.
            foreach (FeatureClassDynamicPropertyItem selectedItem in this._grdFeatureClasses.SelectedItems)
            {
                selectedClasses.Add(selectedItem.FeatureClass);
            }

            // The assignment always passes a new list, empty when nothing is selected.
            _suppressDataUpdatedEvent = true;
            try
            {
                this._data.SelectedFeatureClasses = selectedClasses;
            }
            finally
            {
                _suppressDataUpdatedEvent = false;
            }
        }

        private void SetCheckboxState()
        {
            if (!_onListBoxUpdating)
            {
                _onListBoxUpdating = true;
                try
                {
                    int selectedRowCount = _grdFeatureClasses.SelectedItems.Count;
                    // Only two outcomes: all rows selected (including 0 of 0) checks the box, none
                    // selected clears it; a partial selection such as 2 of 4 leaves the checkbox
                    // as it was.
                    if (_grdFeatureClasses.Items.Count == selectedRowCount)
                    {
                        this._cbSelectAll.Checked = true;
                        this._cbSelectAll.ManagedByServer = true;
                    }
                    else if (selectedRowCount == 0)
                    {
                        this._cbSelectAll.Checked = false;
                        this._cbSelectAll.ManagedByServer = true;
                    }
                }
                finally
                {
                    _onListBoxUpdating = false;
                }
            }
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">true to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseDeviceFeatureClassControlWeb));
            this._lblInstruction = new Autodesk.Map.IM.Forms.Label();
            this._cbSelectAll = new CheckBox();
            this._grdFeatureClasses = new TBGridViewWeb();
            // 
            // _lblInstruction
            // 
            resources.ApplyResources(this._lblInstruction, "_lblInstruction");
            this._lblInstruction.TabIndex = 2;
            // 
            // _cbSelectAll
            // 
            this._cbSelectAll.AllowClickEvent = true;
            resources.ApplyResources(this._cbSelectAll, "_cbSelectAll");
            this._cbSelectAll.TabIndex = 1;
            this._cbSelectAll.Click += this._cbSelectAll_Click;
            // 
            // _grdFeatureClasses
            // 
            this._grdFeatureClasses.Name = "_grdFeatureClasses";
            this._grdFeatureClasses.AutoScroll = true;
            resources.ApplyResources(this._grdFeatureClasses, "_grdFeatureClasses");
            // 
            // ChooseDeviceFeatureClassControlWeb
            // 
            this.ContainerName = "_grdFeatureClasses";
            this.Controls.Add(this._lblInstruction);
            this.Controls.Add(this._cbSelectAll);
            this.Controls.Add(this._grdFeatureClasses);
            resources.ApplyResources(this, "$this");
        }
    }
}
