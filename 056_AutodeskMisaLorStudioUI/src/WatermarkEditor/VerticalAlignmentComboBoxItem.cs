/*
 * Wraps a watermark vertical alignment value with a display label so it can be used as a combo box
 * item. ToString shows the label, but equality and hashing use only the alignment, so two items
 * with the same alignment and different labels are equal. The static factory builds the label from
 * a localized string lookup.
 */
using System.Text;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    public class VerticalAlignmentComboBoxItem
    {
        private readonly string mLabel;

        public WatermarkVerticalAlignment VerticalAlignment
        {
            get;
            private set;
        }

        public VerticalAlignmentComboBoxItem(WatermarkVerticalAlignment verticalAlignment, string label)
        {
            this.VerticalAlignment = verticalAlignment;
            this.mLabel = label;
        }

        public override string ToString()
        {
            return mLabel;
        }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            var an = obj as VerticalAlignmentComboBoxItem;
            return an != null && this.VerticalAlignment == an.VerticalAlignment;
        }

        public override int GetHashCode()
        {
            return this.VerticalAlignment.GetHashCode();
        }

        public static VerticalAlignmentComboBoxItem GetVerticalAlignmentComboBoxItem(
            WatermarkVerticalAlignment alignment)
        {
            // The lookup key is the fixed prefix plus the enum member's name from format "G", so
            // renaming an enum member changes which localized string is found.
            return new VerticalAlignmentComboBoxItem(alignment, LocalizedStrings.GetString("WatermarkPositionEditor.VerticalAlignment." + alignment.ToString("G")));
        }
    }
}
