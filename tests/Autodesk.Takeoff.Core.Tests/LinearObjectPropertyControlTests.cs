/*
 * Builds a linear item with a base height of 3 feet and a thickness of 0.5 feet, then checks what
 * its property control reports for them.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The linear object's general page shows the item's base height and thickness, and gives the thickness back in inches as the line width.
    public class LinearObjectPropertyControlTests
    {
        [Fact]
        public void LinearItemsHeightAndThicknessAreShownAndThicknessIsTheLineWidthInInches()
        {
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Pipe");
            item.SetBaseDimensionValue(TakeoffValueType.Height, ValueFactory.CreateLinearValue(3, UnitOfMeasurement.Feet));
            // Trace for the line width: 0.5 feet × 12 = 6 inches.
            item.SetBaseDimensionValue(TakeoffValueType.Thickness, ValueFactory.CreateLinearValue(0.5, UnitOfMeasurement.Feet));

            using (LinearTakeoffObjectPropertyControl control = new LinearTakeoffObjectPropertyControl(Fake<ITakeoffInstance>.Of(), item))
            {
                // Both sides are printed with the current culture, so the check holds under any
                // decimal separator.
                Assert.Equal(3.ToString(System.Globalization.CultureInfo.CurrentCulture), control.HeightValue);
                Assert.Equal(0.5.ToString(System.Globalization.CultureInfo.CurrentCulture), control.ThicknessValue);
                // The last argument compares to 9 decimal places.
                Assert.Equal(6, control.LineWidth, 9);
            }
        }
    }
}
