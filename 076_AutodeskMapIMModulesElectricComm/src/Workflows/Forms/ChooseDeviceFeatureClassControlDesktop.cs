/*
 * Shows the feature classes of a ChooseDeviceFeatureClassData object as rows in a details list
 * view (caption plus device type), lets the user select one or several, and writes each new
 * selection back to the data object. The constructor wires the data events, and the Load handler
 * builds the columns, fills the rows and only then listens for selection changes. Two flags stop
 * feedback loops: _onListBoxUpdating marks list or checkbox changes made by code so the handlers
 * ignore them, and _suppressDataUpdatedEvent keeps DataChanged from refilling the list while this
 * control assigns the selection itself. The select-all checkbox appears only in multi-select mode
 * and shows whether all, none or some rows are selected.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    /// <summary>
    /// Desktop user control for <see cref="ChooseDeviceFeatureClassData"/>.
    /// </summary>
    public class ChooseDeviceFeatureClassControlDesktop : WorkflowUserControlDesktop
    {
        /// <summary>
        /// Column keys passed to Columns.Add in InitGridView; the captions shown come from
        /// localized resources.
        /// </summary>
        private const string COLUMN_KEY_FEATURE_CLASS = "FeatureClass";
        private const string COLUMN_KEY_DEVICE_CLASS = "DeviceClass";
        private IContainer components;
        private AcmapThemedCheckBox _cbSelectAll;
        private System.Windows.Forms.Label _lblInstruction;
        /// <summary>
        /// True only while UpdateDataObject assigns SelectedFeatureClasses, so a DataChanged raised
        /// by that assignment does not rebuild the list the user is working in.
        /// </summary>
        private bool _suppressDataUpdatedEvent;
        /// <summary>
        /// Guard set while code changes row selection or the checkbox; handlers that see it set do
        /// nothing, so such changes are not written back to the data object or echoed into the
        /// checkbox.
        /// </summary>
        private bool _onListBoxUpdating;
        private AcMapThemedListView _grdFeatureClasses;
        private ChooseDeviceFeatureClassData _data;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChooseDeviceFeatureClassControlDesktop"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public ChooseDeviceFeatureClassControlDesktop(ChooseDeviceFeatureClassData data) : base(data)
        {
            InitializeComponent();


            this._data = data;
            // Settings are retrieved before the handlers are attached, so change events raised
            // during retrieval do not reach this control.
            this._data.RetrieveSettings();
            this._data.DataChanged += this.DataChanged;
            this._data.EnabledChanged += this.Data_EnabledChanged;
            this.RefreshForTheme();
        }

        void ChooseFeatureClassControl_Load(object sender, System.EventArgs e)
        {
            // No data-driven setup in the designer.
            if (DesignMode) { return; }


            // With a null Instruction the label keeps the text applied from resources.
            if (_data.Instruction != null)
            {
                this._lblInstruction.Text = _data.Instruction;
            }
            _cbSelectAll.Visible = _data.MultiSelect;
            _grdFeatureClasses.MultiSelect = _data.MultiSelect;
            // Order matters: columns must exist before FillGridView adds sub-items, and
            // AutoSizeColumns sizes to the cell content, so it runs after the fill.
            InitGridView();
            FillGridView();
            AutoSizeColumns();
            Enabled = _data.ControlEnabled;

            // Attached only after the initial fill, so the selection restored from the data object
            // is not written straight back.
            _grdFeatureClasses.SelectedIndexChanged += _grdFeatureClasses_SelectionChanged;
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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseDeviceFeatureClassControlDesktop));
            this._lblInstruction = new System.Windows.Forms.Label();
            this._cbSelectAll = new AcmapThemedCheckBox();
            this._grdFeatureClasses = new AcMapThemedListView();
            this.SuspendLayout();
            // 
            // _lblInstruction
            // 
            resources.ApplyResources(this._lblInstruction, "_lblInstruction");
            this._lblInstruction.Name = "_lblInstruction";
            // 
            // _cbSelectAll
            // 
            resources.ApplyResources(this._cbSelectAll, "_cbSelectAll");
            this._cbSelectAll.Name = "_cbSelectAll";
            this._cbSelectAll.CheckedChanged += this._cbSelectAll_CheckedChanged;
            // 
            // _grdFeatureClasses
            // 
            resources.ApplyResources(this._grdFeatureClasses, "_grdFeatureClasses");
            this._grdFeatureClasses.BorderStyle = BorderStyle.None;
            this._grdFeatureClasses.Name = "_grdFeatureClasses";
            this._grdFeatureClasses.UseCompatibleStateImageBehavior = false;
            // 
            // ChooseDeviceFeatureClassControlDesktop
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._grdFeatureClasses);
            this.Controls.Add(this._cbSelectAll);
            this.Controls.Add(this._lblInstruction);
            this.Name = "ChooseDeviceFeatureClassControlDesktop";
            this.Load += this.ChooseFeatureClassControl_Load;
            this.ResumeLayout(false);
        }

        private void _cbSelectAll_CheckedChanged(object sender, System.EventArgs e)
        {
            // Indeterminate only mirrors a partial selection and is not a user command, so it
            // changes no rows.
            if ((!_onListBoxUpdating) && (_cbSelectAll.CheckState != CheckState.Indeterminate))
            {
                // Guard on so each item.Selected change does not call UpdateDataObject; the data
                // object is updated once, after the loop.
                _onListBoxUpdating = true;
                try
                {
                    if (_cbSelectAll.Checked)
                    {
                        foreach (ListViewItem item in _grdFeatureClasses.Items)
                        {
                            item.Selected = true;
                        }
                    }
                    else
                    {
                        _grdFeatureClasses.SelectedItems.Clear();
                    }
                }
                finally
                {
                    _onListBoxUpdating = false;
                }
                // Runs after the guard is cleared, once per checkbox change.
                UpdateDataObject();
            }
        }

        private void _grdFeatureClasses_SelectionChanged(object sender, System.EventArgs e)
        {
            // User changes write the selection first, then refresh the checkbox to match it.
            if (!_onListBoxUpdating)
            {
                UpdateDataObject();
                SetCheckboxState();
            }
        }

        private void DataChanged(WorkflowData data, System.EventArgs e)
        {
            // Refills only when the change came from elsewhere and the control is visible; while
            // hidden the rows are left as they are until a later change arrives while visible.
            if (!(_suppressDataUpdatedEvent || !Visible))
                FillGridView();
        }

        private void Data_EnabledChanged(WorkflowData data, System.EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        private void AutoSizeColumns()
        {
            this._grdFeatureClasses.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        private void InitGridView()
        {

            this._grdFeatureClasses.View = View.Details;
            this._grdFeatureClasses.FullRowSelect = true;
            this._grdFeatureClasses.GridLines = true;
            this._grdFeatureClasses.Columns.Add(COLUMN_KEY_FEATURE_CLASS, Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.GridViewColumnFeatureClassCaption);
            this._grdFeatureClasses.Columns.Add(COLUMN_KEY_DEVICE_CLASS, Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.GridViewColumnDeviceClassName);
            this._grdFeatureClasses.Focus();
        }

        private void FillGridView()
        {
            // Skipped while another guarded update is in progress.
            if (!_onListBoxUpdating)
            {
                _onListBoxUpdating = true;
                try
                {
                    // Rows are rebuilt from scratch; each Tag holds its FeatureClass so
                    // UpdateDataObject can map selected rows back.
                    _grdFeatureClasses.Items.Clear();
                    foreach (FeatureClass @class in _data.FeatureClasses)
                    {
                        ListViewItem lvItem = new ListViewItem(@class.Caption);
                        lvItem.Tag = @class;
                        lvItem.SubItems.Add(@class.GetDeviceType().ToString());
                        _grdFeatureClasses.Items.Add(lvItem);
                        // A null selection leaves every row unselected.
                        if (_data.SelectedFeatureClasses != null)
                        {
                            lvItem.Selected = _data.SelectedFeatureClasses.Contains(@class);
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
            foreach (ListViewItem selectedItem in this._grdFeatureClasses.SelectedItems)
            {
                // Rows whose Tag is not a FeatureClass are skipped.
                FeatureClass @class = selectedItem.Tag as FeatureClass;
                if (@class != null)
                {
                    selectedClasses.Add(@class);
                }
            }

            _suppressDataUpdatedEvent = true;
            try
            {
                // Always a new list, empty when no row is selected.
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
                // Guard on so setting CheckState does not run the select-all handler and change
                // the rows.
                _onListBoxUpdating = true;
                try
                {
                    int selectedRowCount = _grdFeatureClasses.SelectedItems.Count;
                    // Equal counts give Checked, which includes an empty list (0 rows, 0
                    // selected); for example 5 rows with 2 selected give Indeterminate.
                    if (_grdFeatureClasses.Items.Count == selectedRowCount)
                    {
                        this._cbSelectAll.CheckState = CheckState.Checked;
                    }
                    else if (selectedRowCount == 0)
                    {
                        this._cbSelectAll.CheckState = CheckState.Unchecked;
                    }
                    else
                    {
                        this._cbSelectAll.CheckState = CheckState.Indeterminate;
                    }
                }
                finally
                {
                    _onListBoxUpdating = false;
                }
            }
        }
    }
}
