/*
 * A desktop panel where the user picks a phase, a trace direction and whether stop features are
 * included, with every choice kept in one shared TraceData object. The constructor loads saved
 * settings and subscribes to DataChanged, and the controls are filled when the panel loads. User
 * edits write straight back into TraceData. Each DataChanged event then re-syncs the enabled
 * states, the phase list and the selected direction. Both combo boxes are owner-drawn by one
 * shared handler, so they follow the current theme's colors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Workflows.Forms;
using static Autodesk.Map.IM.Workflows.Forms.ComboBoxData;

namespace Autodesk.Map.IM.Modules.ElectricNA.Workflows.Forms
{
    public partial class TraceDesktop : WorkflowUserControlDesktop
    {
        #region data members

        /// <summary>
        /// The same instance goes to the base class and receives every user choice made on this
        /// panel.
        /// </summary>
        private readonly TraceData data;

        #endregion data members

        #region constructor

        public TraceDesktop(TraceData data) : base(data)
        {
            this.InitializeComponent();
            this.data = data;
            // Settings are loaded before the handler is attached, so any DataChanged raised while
            // loading does not reach data_DataChanged; the controls are filled later, on Load.
            this.data.RetrieveSettings();
            this.data.DataChanged += this.data_DataChanged;
        }

        #endregion constructor

        #region private methods

        private void TraceDesktop_Load(object sender, EventArgs e)
        {
            this.setDefaultValues();
        }

        /// <summary>
        /// Fires whenever there's a change in the properties of the data object
        /// </summary>
        void data_DataChanged(WorkflowData data, EventArgs e)
        {
            // Each control's Enabled flag mirrors the matching flag on the data object.
            if (this.data.ComboBoxPhaseToTraceEnabled)
            {
                cbxPhasesToTrace.Enabled = true;
            }
            else
            {
                cbxPhasesToTrace.Enabled = false;
            }

            if (this.data.ComboBoxFlowDirectionEnabled)
            {
                cbxDirections.Enabled = true;
            }
            else
            {
                cbxDirections.Enabled = false;
            }

            if (this.data.CheckboxIncludeStopFeatureEnabled)
            {
                checkIncludeStopFeatures.Enabled = true;
            }
            else
            {
                checkIncludeStopFeatures.Enabled = false;
            }
            // The phase list is rebuilt from AvailablePhaseItems on every change, and the
            // direction box is re-pointed at the data's current direction.
            this.FillPhaseComboBox();
            cbxDirections.SelectedValue = this.data.TraceDirection;
        }

        private void cbxDirections_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is the Key of the selected TraceDirections entry, because
            // setDefaultValues sets ValueMember to "Key".
            this.data.TraceDirection = (TraceDirection)cbxDirections.SelectedValue;
        }

        private void cbxPhasesToTrace_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Phase items are DataItem objects, so the selected item itself becomes the data's
            // phase.
            this.data.SelectedPhase = (DataItem)cbxPhasesToTrace.SelectedItem;
        }

        /// <summary>
        /// Normal Combobox DrawItem supports only selected items color with the PlatinumDevStudio theme
        /// This is a custom DrawItem method to be used for drawing the items in the combobox such that the other items don't turn gray when an item is selected
        /// </summary>
        private void cbx_DrawItem(object sender, DrawItemEventArgs e)
        {
            var cbx = sender as ComboBox;
            if (cbx == null)
            {
                return;
            }

            // Index is negative when there is no item to paint, for example in an empty list, so
            // nothing is drawn.
            if (e.Index < 0)
            {
                return;
            }

            e.DrawBackground();
            // Background and text colors come from the theme and depend on whether the box is
            // enabled.
            var backbrush = cbx.Enabled
                ? AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor
                : AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
            var forebrush = cbx.Enabled
                ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor
                : AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;

            using (var backgroundBrush = new SolidBrush(backbrush))
            {
                // Only the highlighted row of an open drop-down gets the hover color; the closed
                // box keeps the normal background.
                if (cbx.DroppedDown && (e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    backgroundBrush.Color = AcMapThemeUtilMgd.AcMapCurrentTheme
                                                             .ComboBoxHoverBackgroundTopColor;
                }
                e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
            }

            using (var foreBrush = new SolidBrush(forebrush))
            {
                // Direction items are drawn by their string Value when they are KeyValuePair<Enum,
                // string>, and phase items are drawn through DataItem.ToString; any other item
                // gets only its background and focus rectangle.
                var enumPair = cbx.Items[e.Index] as KeyValuePair<Enum, string>?;
                if (enumPair != null)
                {
                    e.Graphics.DrawString(enumPair.Value.Value, e.Font, foreBrush, e.Bounds.X, e.Bounds.Y);
                }
                else
                {
                    var dataItem = cbx.Items[e.Index] as DataItem;
                    if (dataItem != null)
                    {
                        e.Graphics.DrawString(dataItem.ToString(), e.Font, foreBrush, e.Bounds.X, e.Bounds.Y);
                    }
                }
            }
            e.DrawFocusRectangle();
        }

        private void checkIncludeStopFeatures_CheckedChanged(object sender, EventArgs e)
        {
            this.data.IncludeStopFeatures = checkIncludeStopFeatures.Checked;
        }

        private void setDefaultValues()
        {
            // The current direction is read before binding, because binding the list can change
            // the selection and, through cbxDirections_SelectedIndexChanged, overwrite
            // data.TraceDirection.
            var traceDirection = this.data.TraceDirection;
            cbxDirections.ValueMember = "Key";
            cbxDirections.DisplayMember = "Value";
            cbxDirections.DataSource = this.data.TraceDirections;
            cbxDirections.SelectedValue = traceDirection;

            var filterItems = new List<DataItem>();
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
            // Setting Checked can raise CheckedChanged, which writes the same value back into the
            // data.
            checkIncludeStopFeatures.Checked = this.data.IncludeStopFeatures;
        }

        private void FillPhaseComboBox()
        {
            cbxPhasesToTrace.Items.Clear();
            foreach (DataItem item in this.data.AvailablePhaseItems)
            {
                cbxPhasesToTrace.Items.Add(item);
            }

            // The selection handler is detached while the selection is restored, so putting back
            // the data's own phase is not pushed into data.SelectedPhase as a user choice; it is
            // reattached afterwards.
            cbxPhasesToTrace.SelectedIndexChanged -= cbxPhasesToTrace_SelectedIndexChanged;
            if (this.data.SelectedPhase != null)
            {
                cbxPhasesToTrace.SelectedItem = data.SelectedPhase;
                
            }
            else
            {
                // With no stored phase the first item is chosen, which needs AvailablePhaseItems
                // to be non-empty, because Items[0] throws on an empty list.
                cbxPhasesToTrace.SelectedItem = cbxPhasesToTrace.Items[0];
            }
            cbxPhasesToTrace.SelectedIndexChanged += cbxPhasesToTrace_SelectedIndexChanged;
        }

        #endregion private methods
    }
}
