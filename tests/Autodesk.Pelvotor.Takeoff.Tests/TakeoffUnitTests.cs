/*
 * Checks how LcTkUnit maps a TakeoffUnits value to its unit group and unit system. Square feet
 * fall in Area and gallons in Volume, while cubic metres are not in Length. Millimetres are metric
 * and pounds are imperial.
 */
using Xunit;

namespace Autodesk.Pelvotor.Api.Takeoff.Tests
{
    using TakeoffUnit = Autodesk.Pelvotor.Api.Interop.LcTkUnit;

    public class TakeoffUnitTests
    {
        [Fact]
        public void UnitsFallIntoTheirGroupAndSystem()
        {
            Assert.Equal(TakeoffUnitGroup.Area, TakeoffUnit.GetUnitsGroup(TakeoffUnits.SquareFeet));
            Assert.True(TakeoffUnit.IsBelongToUnitsGroup(TakeoffUnitGroup.Volume, TakeoffUnits.Gallon));
            Assert.False(TakeoffUnit.IsBelongToUnitsGroup(TakeoffUnitGroup.Length, TakeoffUnits.CubicMeter));
            Assert.Equal(TakeoffUnitSystem.Metric, TakeoffUnit.GetUnitSystem(TakeoffUnits.Millimeter));
            Assert.Equal(TakeoffUnitSystem.Imperial, TakeoffUnit.GetUnitSystem(TakeoffUnits.Pound));
        }
    }
}
