using System.Text;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Represents an item in a combobox containing horizontal alignment options.
    /// </summary>
    public class HorizontalAlignmentComboBoxItem
    {
        /// <summary>
        /// The horizontal alignment represented by this ComboBox item.
        /// </summary>
        public WatermarkHorizontalAlignment HorizontalAlignment { get; private set; }

        /// <summary>
        /// Used only for display; it plays no part in equality or hashing.
        /// </summary>
        private readonly string mLabel;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="horizontalAlignment">
        /// The horizontal alignment represented by this ComboBox item.
        /// </param>
        /// <param name="label">
        /// The UI string representation of this ComboBox item.
        /// </param>
        public HorizontalAlignmentComboBoxItem(WatermarkHorizontalAlignment horizontalAlignment, string label)
        {
            HorizontalAlignment = horizontalAlignment;
            mLabel = label;
        }

        /// <summary>
        /// Gets a user-friendly string representation of this ComboBox item.
        /// </summary>
        public override string ToString()
        {
            // A ComboBox shows the item's ToString, so this label is what the user sees.
            return mLabel;
        }

        /// <summary>
        /// Compares this HorizontalAlignmentComboBoxItem with the given object.
        /// </summary>
        /// <param name="obj">
        /// The object to compare.
        /// </param>
        public override bool Equals(object obj)
        {
            // Only the alignment is compared and the label is ignored. An item built separately,
            // even with a different label, therefore equals the entry already in a list.
            HorizontalAlignmentComboBoxItem other = obj as HorizontalAlignmentComboBoxItem;
            return other != null && HorizontalAlignment == other.HorizontalAlignment;
        }

        /// <summary>
        /// Gets the hash code for this HorizontalAlignmentComboBoxItem.
        /// </summary>
        /// <returns>The hash code of the enum value representing the horizontal alignment.</returns>
        public override int GetHashCode()
        {
            // Hashes the same field Equals compares, so equal items always hash alike.
            return HorizontalAlignment.GetHashCode();
        }

        /// <summary>
        /// Helper method that returns a HorizontalAlignmentComboBoxItem object with the appropriate label.
        /// </summary>
        /// <param name="alignment">The enum value of the alignment type.</param>
        /// <returns>A HorizontalAlignmentComboBoxItem object.</returns>
        public static HorizontalAlignmentComboBoxItem GetHorizontalAlignmentComboBoxItem(WatermarkHorizontalAlignment alignment)
        {
            // The "G" format gives the enum member name, so the key is this prefix followed by
            // that name. A value that is not a defined member formats as its number instead.
            return new HorizontalAlignmentComboBoxItem(alignment, LocalizedStrings.GetString("WatermarkPositionEditor.HorizontalAlignment." + alignment.ToString("G")));
        }
    }
}
