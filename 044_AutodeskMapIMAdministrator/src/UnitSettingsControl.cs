/*
 * A user control with two drop-down lists, a unit type above and a unit of that type below. It
 * also keeps the chosen type and unit in fields. Choosing a type refills the unit list with only
 * the units whose code divided by 1000 equals the type's value. The caller sets IsSystemAttribute,
 * AttributeUnitType and AttributeUnit first, then calls InitializeUnitSelection, because the
 * property setters alone never touch the lists.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// The unit part of the column forms: a quantity (unit type) and a unit of that quantity.
    /// A system attribute keeps its unit: both lists stay disabled.
    /// </summary>
    public class UnitSettingsControl : UserControl
    {
        private readonly ComboBox cbxUnitType;
        private readonly ComboBox cbxUnit;
        private MeasuringUnitType attributeUnitType;
        private MeasuringUnit attributeUnit;
        private bool enableUnitComboBox = true;
        private bool enableUnitTypeComboBox = true;

        public UnitSettingsControl()
        {
            cbxUnitType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top, Name = "cbxUnitType" };
            cbxUnit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top, Name = "cbxUnit" };
            // With DockStyle.Top the control added last sits at the top, so cbxUnitType appears
            // above cbxUnit.
            Controls.Add(cbxUnit);
            Controls.Add(cbxUnitType);
            Height = 2 * cbxUnit.Height + 4;
            cbxUnitType.SelectedIndexChanged += (s, e) =>
            {
                // Clearing the list can raise this event with no selected item, and the type
                // pattern skips that case.
                if (cbxUnitType.SelectedItem is MeasuringUnitType type)
                {
                    attributeUnitType = type;
                    FillUnits();
                }
            };
            cbxUnit.SelectedIndexChanged += (s, e) =>
            {
                if (cbxUnit.SelectedItem is MeasuringUnit unit) attributeUnit = unit;
            };
        }

        /// <summary>The connection of the document whose attribute is edited.</summary>
        public TBConnection TBConnection { get; set; }

        /// <summary>A system attribute's unit cannot be changed.</summary>
        public bool IsSystemAttribute { get; set; }

        public MeasuringUnitType AttributeUnitType
        {
            get { return attributeUnitType; }
            set { attributeUnitType = value; }
        }

        /// <summary>
        /// Like AttributeUnitType, this only stores the value; the lists show it after
        /// InitializeUnitSelection.
        /// </summary>
        public MeasuringUnit AttributeUnit
        {
            get { return attributeUnit; }
            set { attributeUnit = value; }
        }

        public bool EnableUnitComboBox
        {
            get { return enableUnitComboBox; }
            set { enableUnitComboBox = value; UpdateEnabled(); }
        }

        public bool EnableUnitTypeComboBox
        {
            get { return enableUnitTypeComboBox; }
            set { enableUnitTypeComboBox = value; UpdateEnabled(); }
        }

        /// <summary>Fills both lists and selects the attribute's unit type and unit.</summary>
        public void InitializeUnitSelection()
        {
            cbxUnitType.Items.Clear();
            foreach (MeasuringUnitType type in Enum.GetValues(typeof(MeasuringUnitType)))
            {
                cbxUnitType.Items.Add(type);
            }
            // Selecting the type raises the type handler, whose FillUnits may replace
            // attributeUnit with the first listed unit. The saved unit is restored so that the
            // FillUnits call below selects it again when it belongs to the type.
            MeasuringUnit unit = attributeUnit;
            cbxUnitType.SelectedItem = attributeUnitType;
            attributeUnit = unit;
            FillUnits();
            UpdateEnabled();
        }

        public void Enable()
        {
            Enabled = true;
            UpdateEnabled();
        }

        public void Disable()
        {
            // The control is reset to Unknown while disabled; selecting Unknown in the type list
            // also refills the unit list for it.
            attributeUnitType = MeasuringUnitType.Unknown;
            attributeUnit = MeasuringUnit.Unknown;
            if (cbxUnitType.Items.Count > 0) cbxUnitType.SelectedItem = MeasuringUnitType.Unknown;
            Enabled = false;
        }

        // The units of a quantity have codes of the quantity's value times 1000 plus an index.
        private void FillUnits()
        {
            // Kept before clearing because the selection events below overwrite attributeUnit.
            MeasuringUnit keep = attributeUnit;
            cbxUnit.Items.Clear();
            // Integer division groups the codes: for a type of value 2, the codes 2000 to 2999
            // pass.
            foreach (MeasuringUnit unit in Enum.GetValues(typeof(MeasuringUnit)).Cast<MeasuringUnit>()
                         .Where(u => (int)u / 1000 == (int)attributeUnitType))
            {
                cbxUnit.Items.Add(unit);
            }
            if (cbxUnit.Items.Contains(keep))
            {
                cbxUnit.SelectedItem = keep;
            }
            else
            {
                // If the type has no units, the unit falls back to Unknown and nothing is
                // selected.
                attributeUnit = cbxUnit.Items.Count > 0 ? (MeasuringUnit)cbxUnit.Items[0] : MeasuringUnit.Unknown;
                if (cbxUnit.Items.Count > 0) cbxUnit.SelectedIndex = 0;
            }
        }

        private void UpdateEnabled()
        {
            // A system attribute disables both lists whatever the flags say.
            cbxUnitType.Enabled = enableUnitTypeComboBox && !IsSystemAttribute;
            cbxUnit.Enabled = enableUnitComboBox && !IsSystemAttribute;
        }
    }
}
