/*
 * Builds a fixed 420 by 280 pixel layout of three stacked group boxes (quantities, cost, time) and
 * funnels every edit into one DataChanged event. The boxes are exposed as read-only properties, so
 * the filling code sets their lists and reads their values directly; the control keeps no values
 * of its own. The seven quantity and "per" comboboxes are pick-only lists reported through
 * SelectedIndexChanged, while the decimal boxes and unit comboboxes take typed text reported
 * through TextChanged. The clear methods reset boxes by plain assignment, which passes through
 * those same events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    /// <summary>
    /// The cost page of a takeoff item: its first and second quantity with their units, the unit costs
    /// (material, labour, subcontractor, equipment) each "per" a quantity, and the unit time with its
    /// "per" and unit. TakeoffItemCostPropertyHelper fills the lists and reads the values; this control
    /// only lays the boxes out, tells of every edit (DataChanged, sent by the box edited) and of a
    /// change of the second quantity, and empties its boxes.
    /// </summary>
    internal class TakeoffItemCostPropertyControl : UserControl
    {
        /// <summary>
        /// Unlike the cost and time groups, this group is not exposed; only its four comboboxes
        /// are.
        /// </summary>
        private readonly GroupBox mGroupBoxQuantity = new GroupBox();

        public ComboBox ComboboxQuantityOne { get; } = new ComboBox();
        public ComboBox ComboboxQuantityOneUOM { get; } = new ComboBox();
        public ComboBox ComboboxQuantityTwo { get; } = new ComboBox();
        public ComboBox ComboboxQuantityTwoUOM { get; } = new ComboBox();

        public GroupBox GroupBoxCostComputation { get; } = new GroupBox();
        public DecimalTextBox TextBoxMaterialCost { get; } = new DecimalTextBox();
        public DecimalTextBox TextBoxLaborCost { get; } = new DecimalTextBox();
        public DecimalTextBox TextBoxSubcontractorCost { get; } = new DecimalTextBox();
        public DecimalTextBox TextBoxEquipmentCost { get; } = new DecimalTextBox();
        public ComboBox ComboBoxMaterialCostQuantityType { get; } = new ComboBox();
        public ComboBox ComboBoxLaborCostQuantityType { get; } = new ComboBox();
        public ComboBox ComboBoxSubcontractorCostQuantityType { get; } = new ComboBox();
        public ComboBox ComboBoxEquipmentCostQuantityType { get; } = new ComboBox();

        public GroupBox GroupBoxTime { get; } = new GroupBox();
        public DecimalTextBox TextBoxTime { get; } = new DecimalTextBox();
        public ComboBox ComboBoxTimeQuantityType { get; } = new ComboBox();
        public ComboBox ComboBoxTimeUOM { get; } = new ComboBox();

        /// <summary>
        /// A value or a "per" choice was edited; the sender is the box edited.
        /// </summary>
        public event EventHandler<EventArgs> DataChanged;

        /// <summary>
        /// The second quantity changed; the sender is its combobox.
        /// </summary>
        public event EventHandler ComboboxQuantityTwoTextChanged;

        public TakeoffItemCostPropertyControl()
        {
            mGroupBoxQuantity.Text = "Quantities";
            GroupBoxCostComputation.Text = "Cost";
            GroupBoxTime.Text = "Time";
            AddRow(mGroupBoxQuantity, 0, "Quantity 1", ComboboxQuantityOne, ComboboxQuantityOneUOM);
            AddRow(mGroupBoxQuantity, 1, "Quantity 2", ComboboxQuantityTwo, ComboboxQuantityTwoUOM);
            AddRow(GroupBoxCostComputation, 0, "Material", TextBoxMaterialCost, ComboBoxMaterialCostQuantityType);
            AddRow(GroupBoxCostComputation, 1, "Labor", TextBoxLaborCost, ComboBoxLaborCostQuantityType);
            AddRow(GroupBoxCostComputation, 2, "Subcontractor", TextBoxSubcontractorCost, ComboBoxSubcontractorCostQuantityType);
            AddRow(GroupBoxCostComputation, 3, "Equipment", TextBoxEquipmentCost, ComboBoxEquipmentCostQuantityType);
            AddRow(GroupBoxTime, 0, "Time", TextBoxTime, ComboBoxTimeQuantityType);
            // The time group's extra unit box sits on the same first row, right of the "per"
            // choice, which AddRow ends at x 325.
            ComboBoxTimeUOM.SetBounds(330, 20, 80, 21);
            GroupBoxTime.Controls.Add(ComboBoxTimeUOM);

            // Groups are stacked with 5 pixel gaps: quantities 0 to 80, cost 85 to 220 (room for
            // four rows, the last ending at y 122 inside the group), time 225 to 280, which
            // matches the control's height.
            mGroupBoxQuantity.SetBounds(0, 0, 420, 80);
            GroupBoxCostComputation.SetBounds(0, 85, 420, 135);
            GroupBoxTime.SetBounds(0, 225, 420, 55);
            Controls.AddRange(new Control[] { mGroupBoxQuantity, GroupBoxCostComputation, GroupBoxTime });
            Size = new Size(420, 280);

            // Forwarded with the combobox as sender; since quantity two is also hooked below for
            // SelectedIndexChanged, one pick of it raises both this event and DataChanged.
            ComboboxQuantityTwo.TextChanged += (sender, e) => ComboboxQuantityTwoTextChanged?.Invoke(sender, e);
            // Text boxes and the editable unit comboboxes report on every keystroke or text
            // assignment, so DataChanged can fire many times while one value is typed.
            foreach (Control box in new Control[] { ComboboxQuantityOneUOM, ComboboxQuantityTwoUOM, TextBoxMaterialCost, TextBoxLaborCost,
                TextBoxSubcontractorCost, TextBoxEquipmentCost, TextBoxTime, ComboBoxTimeUOM })
            {
                box.TextChanged += OnBoxChanged;
            }
            foreach (ComboBox box in new[] { ComboboxQuantityOne, ComboboxQuantityTwo, ComboBoxMaterialCostQuantityType, ComboBoxLaborCostQuantityType,
                ComboBoxSubcontractorCostQuantityType, ComboBoxEquipmentCostQuantityType, ComboBoxTimeQuantityType })
            {
                // Pick-only lists: a value outside the list cannot be typed, and their text
                // follows the selected entry, so only SelectedIndexChanged is watched for them.
                box.DropDownStyle = ComboBoxStyle.DropDownList;
                box.SelectedIndexChanged += OnBoxChanged;
            }
        }

        /// <summary>
        /// Rows are 27 pixels apart: row 0 has its boxes at y 20 and its label at y 23, row 3 has
        /// them at y 101 and 104. The caption, value box and choice start at x 8, 100 and 215.
        /// </summary>
        private static void AddRow(GroupBox group, int row, string caption, Control value, ComboBox choice)
        {
            Label label = new Label { Text = caption, AutoSize = true };
            label.SetBounds(8, 23 + row * 27, 90, 21);
            value.SetBounds(100, 20 + row * 27, 110, 21);
            choice.SetBounds(215, 20 + row * 27, 110, 21);
            group.Controls.AddRange(new Control[] { label, value, choice });
        }

        /// <summary>
        /// Passes the original sender on, so listeners can tell which box changed.
        /// </summary>
        private void OnBoxChanged(object sender, EventArgs e)
        {
            DataChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Empties every box and choice.
        /// </summary>
        public void clear()
        {
            // Index -1 leaves no entry selected; the unit boxes are emptied by text because they
            // accept typed text. Each assignment that changes a box raises that box's event, so
            // clearing a filled page raises DataChanged as well.
            foreach (ComboBox box in new[] { ComboboxQuantityOne, ComboboxQuantityTwo })
            {
                box.SelectedIndex = -1;
            }
            ComboboxQuantityOneUOM.Text = string.Empty;
            ComboboxQuantityTwoUOM.Text = string.Empty;
            ClearCostComputationGroupBox();
            ClearTimeGroupBox();
        }

        /// <summary>
        /// Clears only the four unit costs and their "per" choices; quantities and time stay as
        /// they are.
        /// </summary>
        public void ClearCostComputationGroupBox()
        {
            foreach (TextBox box in new[] { TextBoxMaterialCost, TextBoxLaborCost, TextBoxSubcontractorCost, TextBoxEquipmentCost })
            {
                box.Text = string.Empty;
            }
            foreach (ComboBox box in new[] { ComboBoxMaterialCostQuantityType, ComboBoxLaborCostQuantityType, ComboBoxSubcontractorCostQuantityType, ComboBoxEquipmentCostQuantityType })
            {
                box.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Empties only the unit time, its "per" choice and its unit.
        /// </summary>
        public void ClearTimeGroupBox()
        {
            TextBoxTime.Text = string.Empty;
            ComboBoxTimeQuantityType.SelectedIndex = -1;
            ComboBoxTimeUOM.Text = string.Empty;
        }
    }
}
