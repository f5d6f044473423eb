/*
 * Checks that one shown quantity name, read from the core assembly's resources, maps to a
 * different quantity for each item type, and to NONE where that type has no such quantity.
 */
using System.Resources;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Core.Utilities;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    public class QuantityNameMapperTests
    {
        [Theory]
        [InlineData(TakeoffEntityType.Linear, "STR_QUANTITY_AREA", eQuantity.Lin_Area)]
        [InlineData(TakeoffEntityType.Area, "STR_QUANTITY_AREA", eQuantity.Area_Area)]
        [InlineData(TakeoffEntityType.Count, "STR_QUANTITY_PERIMETER", eQuantity.Count_Perimeter)]
        [InlineData(TakeoffEntityType.Linear, "STR_QUANTITY_PERIMETER", eQuantity.NONE)]
        public void GetValueMapsTheShownQuantityNamePerItemType(TakeoffEntityType itemType, string resourceName, eQuantity expected)
        {
            // The name is read through the resource manager, so the check follows the string for
            // the current UI culture rather than the resource key.
            ResourceManager resources = new ResourceManager("Autodesk.Takeoff.Core.Properties.Resources", typeof(UIStringToQuantityTypeMapper).Assembly);
            Assert.Equal(expected, UIStringToQuantityTypeMapper.GetValue(itemType, resources.GetString(resourceName)));
        }
    }
}
