/*
 * Shows the feature classes of a ChooseFeatureClassData in an owner-drawn, sorted Windows Forms
 * list, with an optional select-all check box, and keeps the list selection and the data's
 * SelectedFeatureClasses in step in both directions. The constructor reads stored settings and
 * subscribes to the data's events. The Load handler chooses single or multiple selection and fills
 * the list. User changes flow from the list handlers through UpdateDataObject into the data, and
 * data changes flow back through DataChanged to FillListBoxItems. Two flags shared by all handlers
 * stop these paths and the check box from retriggering each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Workflows.Forms
{
    public class ChooseFeatureClassControlDesktop : WorkflowUserControlDesktop, IChooseFeatureClassControl
    {
        private System.ComponentModel.Container components;
        private System.Windows.Forms.CheckBox _cbSelectAll;
        private System.Windows.Forms.ListBox _lbFeatureClasses;
        private System.Windows.Forms.Label _lblInstruction;
        /// <summary>
        /// Set while this control assigns SelectedFeatureClasses, so the DataChanged notification
        /// raised by that assignment does not refill the list and reset the user's selection.
        /// </summary>
        private bool _suppressDataUpdatedEvent;
        /// <summary>
        /// Reentrancy guard: set while code changes the selection or the check state, so the
        /// SelectedIndexChanged and CheckedChanged events this causes return early. Without it, a
        /// half-built selection would be pushed into the data, or every item would be selected.
        /// </summary>
        private bool _onListBoxUpdating;
        private ChooseFeatureClassData _data;


        public ChooseFeatureClassControlDesktop(ChooseFeatureClassData data)
            : base(data)
        {
            InitializeComponent();
            _data = data;
            // Settings are read before DataChanged is subscribed, so the notification raised
            // inside RetrieveSettings is not handled here; the list is first filled in the Load
            // handler.
            _data.RetrieveSettings();
            _data.DataChanged += new WorkflowData.DataChangedDelegate(DataChanged);
            _data.EnabledChanged += new WorkflowData.EnabledChangedDelegate(Data_EnabledChanged);
        }

        private void ChooseFeatureClassControl_Load(object sender, EventArgs e)
        {
            // In the designer there is no real data to show, so all setup is skipped.
            if (DesignMode == true)
            {
                return;
            }
            if (_data.Instruction != null)
            {
                _lblInstruction.Text = _data.Instruction;
            }
            _cbSelectAll.Visible = _data.MultiSelect;
            // MultiExtended allows Shift and Ctrl selection. In single mode the list keeps the
            // default One mode, which FillListBoxItems tests for, and a double-click is forwarded
            // as this control's DoubleClick.
            if (_data.MultiSelect == true)
            {
                _lbFeatureClasses.SelectionMode = SelectionMode.MultiExtended;
            }
            else
            {
                _lbFeatureClasses.DoubleClick += new EventHandler(_lbFeatureClasses_DoubleClick);
            }
            FillListBoxItems();

            // The enabled state is taken from the data at load time; later changes arrive through
            // Data_EnabledChanged.
            Enabled = _data.ControlEnabled;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseFeatureClassControlDesktop));
            _lblInstruction = new System.Windows.Forms.Label();
            _cbSelectAll = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcmapThemedCheckBox();
            _lbFeatureClasses = new System.Windows.Forms.ListBox();
            SuspendLayout();
            // 
            // _lblInstruction
            // 
            resources.ApplyResources(_lblInstruction, "_lblInstruction");
            _lblInstruction.Name = "_lblInstruction";
            // 
            // _cbSelectAll
            // 
            resources.ApplyResources(_cbSelectAll, "_cbSelectAll");
            _cbSelectAll.Name = "_cbSelectAll";
            _cbSelectAll.CheckedChanged += new System.EventHandler(_cbSelectAll_CheckedChanged);
            // 
            // _lbFeatureClasses
            // 
            resources.ApplyResources(_lbFeatureClasses, "_lbFeatureClasses");
            _lbFeatureClasses.BackColor = AcMapCurrentTheme.ListViewBackgroundColor;
            _lbFeatureClasses.BorderStyle = System.Windows.Forms.BorderStyle.None;
            _lbFeatureClasses.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            _lbFeatureClasses.Name = "_lbFeatureClasses";
            _lbFeatureClasses.Sorted = true;
            _lbFeatureClasses.DrawItem += new System.Windows.Forms.DrawItemEventHandler(_lbFeatureClasses_DrawItem);
            _lbFeatureClasses.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(_lbFeatureClasses_MeasureItem);
            _lbFeatureClasses.SelectedIndexChanged += new System.EventHandler(_lbFeatureClasses_SelectedIndexChanged);
            // 
            // ChooseFeatureClassControl
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(_lbFeatureClasses);
            Controls.Add(_cbSelectAll);
            Controls.Add(_lblInstruction);
            Name = "ChooseFeatureClassControl";
            Load += new System.EventHandler(ChooseFeatureClassControl_Load);
            ResumeLayout(false);

        }

        #endregion

        private void _lbFeatureClasses_DoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick();
        }

        private void _cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Indeterminate is set only by SetCheckboxState to show a partial selection. Because
            // Checked stays true for Indeterminate, handling that change would select every item.
            if (_onListBoxUpdating == true || _cbSelectAll.CheckState == CheckState.Indeterminate)
            {
                return;
            }

            _onListBoxUpdating = true;
            try
            {
                // BeginUpdate and EndUpdate keep the list from repainting once per item while all
                // entries are selected or cleared.
                _lbFeatureClasses.BeginUpdate();
                for (int i = 0, n = _lbFeatureClasses.Items.Count; i < n; ++i)
                {
                    _lbFeatureClasses.SetSelected(i, _cbSelectAll.Checked);
                }
                _lbFeatureClasses.EndUpdate();
            }
            finally
            {
                _onListBoxUpdating = false;
            }
            // Runs after the flag is cleared, because the SelectedIndexChanged events raised by
            // the loop were ignored and the data has not yet seen the new selection.
            UpdateDataObject();
        }

        private void _lbFeatureClasses_DrawItem(object sender, DrawItemEventArgs e)
        {
            ListBox lb = (sender as ListBox);
            if (lb == null)
            {
                return;
            }
            // DrawItem can arrive with index -1, for example on an empty list, when there is no
            // item to paint.
            if (e.Index < 0)
            {
                return;
            }

            e.DrawBackground();
            Color backColor = lb.Enabled ? AcMapCurrentTheme.ListViewBackgroundColor : AcMapCurrentTheme.ListViewDisabledBackgroundColor;
            Color foreColor = lb.Enabled ? AcMapCurrentTheme.ControlTextColor : AcMapCurrentTheme.ControlDisabledTextColor;

            using (SolidBrush brush = new SolidBrush(backColor))
            {
                // The fill replaces the default background so the list follows the current theme.
                // Selected rows get the theme's active selection colour whether or not the list is
                // enabled.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    brush.Color = AcMapCurrentTheme.ListViewSelectActiveBackgroundColor;
                }

                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            using (SolidBrush brush = new SolidBrush(foreColor))
            {
                FeatureClass fc = (lb.Items[e.Index] as FeatureClass);
                if (fc != null)
                {
                    // Text is drawn at the item's top-left corner in the event font; entries that
                    // are not FeatureClass objects are left blank.
                    e.Graphics.DrawString(fc.ToString(), e.Font, brush, (float)(e.Bounds.X), (float)(e.Bounds.Y));
                }
            }

            e.DrawFocusRectangle();
        }

        private void _lbFeatureClasses_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            ListBox lb = (sender as ListBox);
            if (lb == null)
            {
                return;
            }
            if (e.Index < 0)
            {
                return;
            }

            // Every item gets one line of the list's font height, even though OwnerDrawVariable
            // would allow a different height per item.
            e.ItemHeight = lb.Font.Height;
        }

        private void _lbFeatureClasses_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_onListBoxUpdating == true)
            {
                return;
            }

            // Only user changes reach this point: the check box is updated first, then the
            // selection is copied into the data.
            SetCheckboxState();
            UpdateDataObject();
        }

        private void OnDoubleClick()
        {
            OnDoubleClick(EventArgs.Empty);
        }

        private void DataChanged(WorkflowData data, EventArgs e)
        {
            // Refilling is skipped when this control itself caused the change, and while the
            // control is hidden.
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
        /// Rebuilds the list from FeatureClasses and restores the selection from
        /// SelectedFeatureClasses. When that is null and both multi-select and initial select-all
        /// are on, every item is selected instead. The list box sorts the items itself, so
        /// positions do not follow the order of FeatureClasses.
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
                foreach (FeatureClass fc in _data.FeatureClasses)
                {
                    _lbFeatureClasses.Items.Add(fc);
                }

                if (_data.SelectedFeatureClasses != null)
                {
                    if (_lbFeatureClasses.SelectionMode == SelectionMode.One)
                    {
                        if (_data.SelectedFeatureClasses.Count > 0)
                        {
                            // In single mode only the first stored class is selected.
                            _lbFeatureClasses.SelectedItem = _data.SelectedFeatureClasses[0];
                        }
                        else
                        {
                            _lbFeatureClasses.ClearSelected();
                        }
                    }
                    else
                    {
                        for (int i = 0, n = _lbFeatureClasses.Items.Count; i < n; ++i)
                        {
                            FeatureClass fc = (_lbFeatureClasses.Items[i] as FeatureClass);
                            // Each item is selected exactly when the stored list contains it, so
                            // stored classes that are not among FeatureClasses have no effect.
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
            // Called after the flag is cleared, since SetCheckboxState returns at once while the
            // flag is set.
            SetCheckboxState();
        }

        private void UpdateDataObject()
        {
            // A new list is built and assigned instead of changing the stored one, so the property
            // setter runs and raises DataChanged.
            List<FeatureClass> list = new List<FeatureClass>();
            foreach (FeatureClass fc in _lbFeatureClasses.SelectedItems)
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
        /// Maps the selection count onto the check box. With 5 items, 5 selected gives Checked, 0
        /// gives Unchecked and 2 gives Indeterminate. An empty list matches the first test and
        /// shows Checked. The flag keeps the CheckedChanged event this raises from selecting or
        /// clearing items.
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
                int n = _lbFeatureClasses.SelectedItems.Count;
                if (_lbFeatureClasses.Items.Count == n)
                {
                    _cbSelectAll.CheckState = CheckState.Checked;
                }
                else if (0 == n)
                {
                    _cbSelectAll.CheckState = CheckState.Unchecked;
                }
                else
                {
                    _cbSelectAll.CheckState = CheckState.Indeterminate;
                }
            }
            finally
            {
                _onListBoxUpdating = false;
            }
        }

        #region IChooseFeatureClassControl Members

        /// <summary>
        /// Exposes the inherited control DoubleClick event, which OnDoubleClick raises in
        /// single-select mode, through the interface.
        /// </summary>
        event EventHandler IChooseFeatureClassControl.DoubleClick
        {
            add { this.DoubleClick += value; }
            remove { this.DoubleClick -= value; }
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
