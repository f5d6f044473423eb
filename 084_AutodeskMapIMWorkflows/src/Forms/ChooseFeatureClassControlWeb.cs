/*
 * Web-forms counterpart of the desktop feature class chooser. It lists the data's feature classes
 * sorted by name, optionally with a select-all check box, and mirrors the list selection into the
 * data's SelectedFeatureClasses. All setup, including filling the list, happens in the constructor
 * rather than in a load handler. User actions go through the selection and click handlers to
 * UpdateDataObject, and data changes come back through DataChanged to FillListBoxItems. Two flags
 * keep each path from triggering the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class ChooseFeatureClassControlWeb : WorkflowUserControlWeb, IChooseFeatureClassControl
    {
        /// <summary>
        /// Set while this control writes SelectedFeatureClasses, so the DataChanged notification
        /// that follows does not rebuild the list.
        /// </summary>
        private bool _suppressDataUpdatedEvent;
        /// <summary>
        /// Guard set during programmatic selection and check box changes, so the events those
        /// changes raise are ignored.
        /// </summary>
        private bool _onListBoxUpdating;
        private ChooseFeatureClassData _data;
        private System.ComponentModel.IContainer components;
        private Autodesk.Map.IM.Forms.Label _lblInstruction;
        private Autodesk.Map.IM.Forms.ListBox _lbFeatureClasses;
        private Autodesk.Map.IM.Forms.CheckBox _cbSelectAll;

        public ChooseFeatureClassControlWeb(ChooseFeatureClassData data)
            : base(data)
        {
            InitializeComponent();
            _data = data;
            // Settings are loaded before subscribing, so the notification raised by
            // RetrieveSettings is not handled here; the list is filled further down instead.
            _data.RetrieveSettings();
            _data.DataChanged += new WorkflowData.DataChangedDelegate(DataChanged);
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);

            // The subscriptions above still happen in the designer; only the display setup is
            // skipped.
            if (this.DesignMode == true)
            {
                return;
            }

            if (_data.Instruction != null)
            {
                _lblInstruction.Text = _data.Instruction;
            }

            _cbSelectAll.Visible = _data.MultiSelect;
            // Single-select mode forwards a double-click as this control's DoubleClick event.
            if (_data.MultiSelect == true)
            {
                _lbFeatureClasses.MultiSelection = true;
            }
            else
            {
                _lbFeatureClasses.DoubleClick += new EventHandler(_lbFeatureClasses_DoubleClick);
            }
            FillListBoxItems();

            Enabled = _data.ControlEnabled;
        }

        private void _lbFeatureClasses_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick();
        }

        /// <summary>
        /// Selects or clears every item to match the check box, then publishes the selection once.
        /// The flag makes the per-item SelectionChanged events return early.
        /// </summary>
        private void _cbSelectAll_Click(object sender, EventArgs e)
        {
            if (_onListBoxUpdating == true)
            {
                return;
            }

            _onListBoxUpdating = true;
            try
            {
                for (int i = 0, n = _lbFeatureClasses.Items.Count; i < n; ++i)
                {
                    _lbFeatureClasses.SetSelected(i, _cbSelectAll.Checked);
                }
            }
            finally
            {
                _onListBoxUpdating = false;
            }
            UpdateDataObject();
        }

        /// <summary>
        /// Only user-driven changes get past the guard: the check box is updated first, then the
        /// data.
        /// </summary>
        private void _lbFeatureClasses_SelectionChanged(object sender, ListEventArgs e)
        {
            if (_onListBoxUpdating == true)
            {
                return;
            }

            SetCheckboxState();
            UpdateDataObject();
        }

        public event EventHandler DoubleClick;
        /// <summary>
        /// Raises DoubleClick only when handlers are attached.
        /// </summary>
        private void OnDoubleClick()
        {
            if (DoubleClick != null)
            {
                DoubleClick(this, EventArgs.Empty);
            }
        }

        private void DataChanged(WorkflowData data, EventArgs e)
        {
            // Skips the refill when this control caused the change or is hidden.
            if (_suppressDataUpdatedEvent == false && Visible == true)
            {
                FillListBoxItems();
            }
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }

        /// <summary>
        /// Rebuilds the list and restores the selection in the same way as the desktop version, but
        /// sorts a copy of FeatureClasses itself with CompareFeatureClassByName before adding the
        /// items.
        /// </summary>
        private void FillListBoxItems()
        {
            if (_onListBoxUpdating == true)
            {
                return;
            }

            _onListBoxUpdating = true;
            try
            {
                _lbFeatureClasses.Items.Clear();

                List<FeatureClass> tempList = new List<FeatureClass>();
                foreach (FeatureClass fc in _data.FeatureClasses)
                {
                    tempList.Add(fc);
                }

                tempList.Sort(CompareFeatureClassByName);

                foreach (FeatureClass fc in tempList)
                {
                    _lbFeatureClasses.Items.Add(fc);
                }

                if (_data.SelectedFeatureClasses != null)
                {
                    if (_lbFeatureClasses.MultiSelection == false)
                    {
                        if (_data.SelectedFeatureClasses.Count > 0)
                        {
                            _lbFeatureClasses.Items.SelectedItem = _data.SelectedFeatureClasses[0];
                        }
                        else
                        {
                            // Index -1 clears the single selection when no class is stored.
                            _lbFeatureClasses.Items.SelectedIndex = -1;
                        }
                    }
                    else
                    {
                        // In multi-select mode, each item's selection follows whether the stored
                        // list contains it.
                        for (int i = 0, n = _lbFeatureClasses.Items.Count; i < n; ++i)
                        {
                            FeatureClass fc = (_lbFeatureClasses.Items[i] as FeatureClass);
                            _lbFeatureClasses.SetSelected(i, _data.SelectedFeatureClasses.Contains(fc));
                        }
                    }
                }
                else
                {
                    if (_data.MultiSelect == true && _data.InitialSelectAll == true)
                    {
                        for (int i = 0, n = _lbFeatureClasses.Items.Count; i < n; ++i)
                        {
                            _lbFeatureClasses.SetSelected(i, true);
                        }
                    }
                }
            }
            finally
            {
                _onListBoxUpdating = false;
            }
            // Called after the flag is cleared, since SetCheckboxState does nothing while it is
            // set.
            SetCheckboxState();
        }

        private void UpdateDataObject()
        {
            // A fresh list is assigned so that the data's setter runs and raises DataChanged.
            // _suppressDataUpdatedEvent then keeps that notification from refilling this list.
            List<FeatureClass> list = new List<FeatureClass>();
            foreach (FeatureClass fc in _lbFeatureClasses.Items.SelectedItems)
            {
                list.Add(fc);
            }

            _suppressDataUpdatedEvent = true;
            try
            {
                _data.SelectedFeatureClasses = list;
            }
            finally
            {
                _suppressDataUpdatedEvent = false;
            }
        }

        /// <summary>
        /// Sets the check box only in the two clear cases: all items selected (4 of 4) checks it
        /// and none selected (0 of 4) clears it. A partial selection such as 2 of 4 leaves it
        /// unchanged. ManagedByServer is set in both cases, and an empty list counts as all
        /// selected.
        /// </summary>
        private void SetCheckboxState()
        {
            if (_onListBoxUpdating == true)
            {
                return;
            }

            _onListBoxUpdating = true;
            try
            {
                int n = _lbFeatureClasses.Items.SelectedItems.Count;
                if (_lbFeatureClasses.Items.Count == n)
                {
                    _cbSelectAll.Checked = true;
                    _cbSelectAll.ManagedByServer = true;
                }
                else if (0 == n)
                {
                    _cbSelectAll.Checked = false ;
                    _cbSelectAll.ManagedByServer = true;
                }
            }
            finally
            {
                _onListBoxUpdating = false;
            }

        }

        /// <summary>
        /// Compares Name without regard to case under the current thread's culture, so "alpha"
        /// sorts before "Beta"; an ordinal, case-sensitive compare would put "Beta" first.
        /// </summary>
        private int CompareFeatureClassByName(FeatureClass first, FeatureClass second)
        {
            return string.Compare(first.Name, second.Name, true, Thread.CurrentThread.CurrentCulture);
        }

        #region Component Designer generated code
        /// <summary>
        /// Designer components are released only on explicit disposal, before the base control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseFeatureClassControlWeb));
            this._lblInstruction = new Autodesk.Map.IM.Forms.Label();
            this._lbFeatureClasses = new Autodesk.Map.IM.Forms.ListBox();
            this._cbSelectAll = new Autodesk.Map.IM.Forms.CheckBox();

            resources.ApplyResources(_lblInstruction, "_lblInstruction");
            _lblInstruction.TabIndex = 2;

            _lbFeatureClasses.AllowSelectionChangedEvent = true;
            resources.ApplyResources(_lbFeatureClasses, "_lbFeatureClasses");
            _lbFeatureClasses.SelectionChanged += new Autodesk.Map.IM.Forms.Events.ListEventHandler(_lbFeatureClasses_SelectionChanged);

            _cbSelectAll.AllowClickEvent = true;
            resources.ApplyResources(_cbSelectAll, "_cbSelectAll");
            _cbSelectAll.TabIndex = 1;
            this._cbSelectAll.Click += new System.EventHandler(this._cbSelectAll_Click);

            ContainerName = "_cbSelectAll";
            Controls.Add(_lblInstruction);
            Controls.Add(_lbFeatureClasses);
            Controls.Add(_cbSelectAll);
            resources.ApplyResources(this, "$this");
        }
        #endregion

        #region IChooseFeatureClassControl Members

        /// <summary>
        /// Exposes the inherited Application through the interface.
        /// </summary>
        Autodesk.Map.IM.Forms.Application IWorkflowUserControl.Application
        {
            get
            {
                return this.Application;
            }
        }

        /// <summary>
        /// Forwards the interface's Tag to the control's own Tag.
        /// </summary>
        object IWorkflowUserControl.Tag
        {
            get
            {
                return this.Tag;
            }
            set
            {
                this.Tag = value;
            }
        }

        #endregion

    }
}
