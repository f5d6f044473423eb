/*
 * Checks unit conversion and the unit catalogue. Values convert within one unit type and back
 * again, and they land on their type's internal unit. Azimuths stay in one clockwise turn, and
 * units resolve to their symbols. Units of different types, and numbers that no enum member has,
 * throw. Every test calls static members only, so no state is shared between tests.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.Data.UnitSupport;
using Xunit;

namespace Autodesk.Map.IM.Data.UnitSupport.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// Each row converts one way and then back. For example, 1000 ft is 1000 × 0.3048 = 304.8
        /// m, which is 0.3048 km, and the return trip must give 1000 again. The offset scales are
        /// covered both ways: 212 °F is 100 °C, and 0 K is −459.67 °F.
        /// </summary>
        [Theory]
        [InlineData(1.0, MeasuringUnit.Kilometer, 1000.0, MeasuringUnit.Meter)]
        [InlineData(1000.0, MeasuringUnit.Foot, 0.3048, MeasuringUnit.Kilometer)]
        [InlineData(1.0, MeasuringUnit.Acre, 4046.8564224, MeasuringUnit.SquareMeter)]
        [InlineData(100.0, MeasuringUnit.Celsius, 373.15, MeasuringUnit.Kelvin)]
        [InlineData(212.0, MeasuringUnit.Fahrenheit, 100.0, MeasuringUnit.Celsius)]
        [InlineData(0.0, MeasuringUnit.Kelvin, -459.67, MeasuringUnit.Fahrenheit)]
        public void ValuesConvertBetweenUnitsOfOneType(double value, MeasuringUnit from, double expected, MeasuringUnit to)
        {
            double converted = Conversion.FromUnitToUnit(value, from, to);

            // The third argument is a count of decimal places, so both results are compared after
            // rounding to six digits rather than exactly.
            Assert.Equal(expected, converted, 6);
            Assert.Equal(value, Conversion.FromUnitToUnit(converted, to, from), 6);
        }

        [Fact]
        public void ValuesGoToTheInternalUnitOfTheirType()
        {
            // ToInternalUnit reports through its out argument which unit it converted to. Here
            // 1000 ft gives 304.8 in meters, the same unit the length type's definition names
            // below.
            Assert.Equal(304.8, Conversion.ToInternalUnit(1000, MeasuringUnit.Foot, out MeasuringUnit internalUnit), 9);
            Assert.Equal(MeasuringUnit.Meter, internalUnit);
            Assert.True(UnitDefinitions.IsInternalUnit(MeasuringUnit.Kelvin));
            Assert.False(UnitDefinitions.IsInternalUnit(MeasuringUnit.Foot));
            Assert.Equal(MeasuringUnit.Meter, UnitTypeDefinitions.UnitTypeDef(MeasuringUnitType.Length).InternalUnitDef.Unit);
        }

        [Fact]
        public void UnitsOfDifferentTypesOrUnknownValuesAreRejected()
        {
            Assert.Throws<ArgumentException>(() => Conversion.FromUnitToUnit(1, MeasuringUnit.Meter, MeasuringUnit.SquareMeter));
            // Casting a number that no enum member has makes the lookups throw
            // ArgumentOutOfRangeException. Mixing two known units of different types gives
            // ArgumentException instead.
            Assert.Throws<ArgumentOutOfRangeException>(() => UnitDefinitions.UnitDef((MeasuringUnit)(-12345)));
            Assert.Throws<ArgumentOutOfRangeException>(() => UnitTypeDefinitions.UnitTypeDef((MeasuringUnitType)999));
            Assert.Throws<ArgumentException>(() => Conversion.NormalizeAzimuth(10, MeasuringUnit.Meter));
        }

        [Fact]
        public void AzimuthsAreClockwiseFromTheZeroAngleAndWrapIntoOneTurn()
        {
            // The zero angle is given in mathematical radians, and π/2 points up. A math angle of
            // 0 lies a quarter turn clockwise of it, giving azimuth 90, and azimuth 90 maps back
            // to math angle 0.
            double north = Math.PI / 2;

            Assert.Equal(90.0, Conversion.ToAzimuth(0.0, MeasuringUnit.DegreeClockwise, north), 9);
            Assert.Equal(0.0, Conversion.FromAzimuth(90.0, MeasuringUnit.DegreeClockwise, north), 9);
            // The negative azimuth is wrapped into one turn: −30 + 360 = 330. Reversing the
            // orientation −π/2 turns it by half a turn, which gives π/2.
            Assert.Equal(330.0, Conversion.NormalizeAzimuth(-30, MeasuringUnit.DegreeClockwise), 9);
            Assert.Equal(Math.PI / 2, new MathOrientation(-Math.PI / 2).Reverse().Value, 9);
            // 350 and 10 lie 20 apart across the wrap, so they pass with 20 for an angular unit.
            // For meters nothing wraps, the same values are 340 apart, and they fail.
            Assert.True(Conversion.AreInTolerance(350, 10, 20, MeasuringUnit.DegreeClockwise));
            Assert.False(Conversion.AreInTolerance(350, 10, 20, MeasuringUnit.Meter));
        }

        [Fact]
        public void LengthUnitsHaveTheirAreaUnitAndTypesAreListedUnknownFirst()
        {
            // Only a length unit has an area unit, so asking SquareMeter for its area unit throws.
            Assert.Equal(MeasuringUnit.SquareFoot, UnitDefinitions.GetAreaUnitDef(MeasuringUnit.Foot).Unit);
            Assert.Throws<ArgumentOutOfRangeException>(() => UnitDefinitions.GetAreaUnitDef(MeasuringUnit.SquareMeter));
            Assert.Equal(MeasuringUnitType.Unknown, UnitTypeDefinitions.SortedUnitTypeDefs().First().UnitType);
            Assert.All(UnitDefinitions.UnitDefs(MeasuringUnitType.Area), def => Assert.Equal(MeasuringUnitType.Area, def.UnitType));
        }

        [Theory]
        [InlineData(MeasuringUnit.Meter, "m")]
        [InlineData(MeasuringUnit.SquareMeter, "m²")]
        [InlineData(MeasuringUnit.Kelvin, "K")]
        [InlineData(MeasuringUnit.DegreeClockwise, "°")]
        [InlineData(MeasuringUnit.AcreFoot, "ac·ft")]
        [InlineData(MeasuringUnit.MicroSecond, "µs")]
        public void UnitsShowTheirStandardSymbol(MeasuringUnit unit, string symbol)
        {
            Assert.Equal(symbol, UnitDefinitions.UnitDef(unit).DefaultSymbol);
        }
    }
}
