/*
 * Wraps a takeoff quantity type with a display label, so a list control shows the label through
 * ToString while code reads the chosen quantity type back.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    internal class QuantityTypeComboBoxItem
    {
        private TakeoffQuantityType mQuantityType;
        private string mDisplayName;

        public QuantityTypeComboBoxItem(TakeoffQuantityType quantityType,string displayName)
        {
            this.mQuantityType = quantityType;
            this.mDisplayName = displayName;
        }

        /// <summary>
        /// Read-only; the value is fixed at construction.
        /// </summary>
        public TakeoffQuantityType QuantityType
        {
            get
            {
                return this.mQuantityType;
            }
        }

        /// <summary>
        /// A control that shows items by their string form displays this label, not the quantity
        /// type.
        /// </summary>
        public override string ToString()
        {
            return this.mDisplayName;
        }
    }

}
