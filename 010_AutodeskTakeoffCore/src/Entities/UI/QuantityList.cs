using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Entities.UI
{
    /// <summary>
    /// The quantities an item can be measured in, as the item cost page offers them for its first and
    /// second quantity: each entry carries the quantity's name (EntityProperties) and shows its text.
    /// </summary>
    internal static class QuantityList
    {
        public static QuantityComboBoxItem[] GetQuantityListItems()
        {
            return new[]
            {
                new QuantityComboBoxItem(EntityProperties.COUNTQUANTITY, Resources.STR_QUANTITY_COUNT),
                new QuantityComboBoxItem(EntityProperties.PERIMETERQUANTITY, Resources.STR_QUANTITY_PERIMETER),
                new QuantityComboBoxItem(EntityProperties.AREAQUANTITY, Resources.STR_QUANTITY_AREA),
                new QuantityComboBoxItem(EntityProperties.VOLUMEQUANTITY, Resources.STR_QUANTITY_VOLUME),
                new QuantityComboBoxItem(EntityProperties.LENGTHQUANTITY, Resources.STR_QUANTITY_LENGTH),
            };
        }
    }
}
