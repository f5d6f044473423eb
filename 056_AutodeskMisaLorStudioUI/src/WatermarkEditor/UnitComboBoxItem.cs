using Autodesk.Gis.ObjectModels.WatermarkDefinition;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Represents an item in a combobox containing the units of a watermark offset.
    /// </summary>
    public class UnitComboBoxItem
    {
        /// <summary>
        /// The unit represented by this ComboBox item.
        /// </summary>
        public Unit Unit { get; private set; }

        private readonly string mLabel;

        public UnitComboBoxItem(Unit unit, string label)
        {
            Unit = unit;
            mLabel = label;
        }

        public override string ToString()
        {
            return mLabel;
        }

        /// <summary>
        /// Items are equal when their units are, whatever the label, so a new item selects the
        /// entry already in a list.
        /// </summary>
        public override bool Equals(object obj)
        {
            UnitComboBoxItem other = obj as UnitComboBoxItem;
            return other != null && Unit == other.Unit;
        }

        public override int GetHashCode()
        {
            return Unit.GetHashCode();
        }

        /// <summary>
        /// An item for the unit, labelled with the localized name of the unit's member.
        /// </summary>
        public static UnitComboBoxItem GetUnitComboBoxItem(Unit unit)
        {
            return new UnitComboBoxItem(unit, LocalizedStrings.GetString("WatermarkPositionEditor.Unit." + unit.ToString("G")));
        }
    }
}
