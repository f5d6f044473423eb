/*
 * Tests a length conversion that takes the host's units object: the fake converter multiplies by
 * 2.54, so 2 in gives 5.08 cm within 12 decimal places, and NaN comes back as NaN rather than as
 * an exception.
 */
using System;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// Length values converted between the units whose factors are exact in decimal.
    /// </summary>
    public class ParameterUnitsTests
    {
        [Fact]
        public void NaNLengthConvertsBetweenInchAndCentimetreWithoutOverflow()
        {
            var units = HostObject.Create<UnitsOfMeasure>((name, args) =>
                name == "ConvertUnits" ? (object)((double)args[0] * 2.54) : throw new NotSupportedException(name));

            Assert.Equal(5.08, CadParamWithUnits.BetterUomConvertUnits(units, 2.0, "in", "cm"), 12);
            Assert.True(double.IsNaN(CadParamWithUnits.BetterUomConvertUnits(units, double.NaN, "in", "cm")));
        }
    }
}
