/*
 * Tests the SpatialReference coordinate API: systems found by dictionary code or by WKT, arbitrary
 * XY systems chosen by length unit, and transformations between systems. Lookups that find nothing
 * return null. A null argument, or a unit that is not a length, throws instead. Every test creates
 * and disposes its own CoordinateSystems.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;
using Xunit;

namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi.Tests
{
    public class CoordinateSystemsTests
    {
        [Fact]
        public void ACodeOfTheDictionaryGivesItsDefinition()
        {
            using (var systems = new CoordinateSystems())
            {
                ICoordinateSystem ll = systems.CreateFromCode("LL84");

                Assert.Equal(4326, ll.EpsgID);
                Assert.Equal(MeasuringUnit.DegreeCounterClockwise, ll.Unit);
                Assert.False(ll.IsCartesian);
                Assert.False(ll.IsLegacy);
                // a/(a−b) is the inverse flattening of the ellipsoid; for WGS 84 it is
                // 298.257223563, checked here to six decimals.
                Assert.Equal(298.257223563, ll.Ellipsoid.SemiMajorAxis / (ll.Ellipsoid.SemiMajorAxis - ll.Ellipsoid.SemiMinorAxis), 6);
                Assert.Equal(MeasuringUnit.Meter, systems.CreateFromCode("UTM84-32N").Unit);
                // An unknown code gives null, not an exception.
                Assert.Null(systems.CreateFromCode("NO-SUCH-CS"));
            }
        }

        [Fact]
        public void WktIsNamedByTheDictionaryEntryItDefines()
        {
            using (var systems = new CoordinateSystems())
            {
                string wkt = systems.CreateFromCode("UTM84-32N").WKT;

                // Reading back a dictionary system's own WKT finds the entry again by its
                // definition and takes that entry's name.
                Assert.Equal("UTM84-32N", systems.CreateFromWKT(wkt).Name);
                // Every "9]" becomes "15]", so a value in the definition changes and the text no
                // longer matches any entry.
                Assert.Equal("Unnamed", systems.CreateFromWKT(wkt.Replace("9]", "15]")).Name);
                // Malformed WKT gives null, while a null string throws below.
                Assert.Null(systems.CreateFromWKT("PROJCS[nonsense"));
                Assert.Throws<ArgumentNullException>(() => systems.CreateFromWKT(null));
            }
        }

        [Fact]
        public void ArbitrarySystemsFollowTheLengthUnit()
        {
            using (var systems = new CoordinateSystems())
            {
                Assert.Equal("XY-MM", systems.CreateArbitraryXY(MeasuringUnit.Millimeter).Name);
                // MeasuringUnit.Unknown gives null, while Celsius, which is not a length, throws.
                Assert.Null(systems.CreateArbitraryXY(MeasuringUnit.Unknown));
                Assert.Throws<ArgumentOutOfRangeException>(() => systems.CreateArbitraryXY(MeasuringUnit.Celsius));
                // The collection itself is enumerable and lists the arbitrary systems as well.
                Assert.Contains(systems, cs => cs.Name == "XY-IFT");
            }
        }

        [Theory]
        [InlineData("LL84", "UTM84-32N", 9, 45, 500000, 4982950.40)]
        [InlineData("XY-M", "XY-CM", 2, 3, 200, 300)]
        public void CoordinatesAreConvertedBetweenSystems(string from, string to, double e, double n, double expectedE, double expectedN)
        {
            using (var systems = new CoordinateSystems())
            {
                Coordinate result = new Transformations().Create(systems.CreateFromCode(from), systems.CreateFromCode(to)).Transform(new Coordinate(e, n));

                Assert.Equal(expectedE, result.Easting, 2);
                Assert.Equal(expectedN, result.Northing, 2);
            }
        }

        [Fact]
        public void SystemsWithoutATransformationBetweenThemGiveNone()
        {
            using (var systems = new CoordinateSystems())
            {
                // A geographic system and an arbitrary XY system have no transformation between
                // them, so Create returns null rather than throwing. A null system still throws.
                Assert.Null(new Transformations().Create(systems.CreateFromCode("LL84"), systems.CreateFromCode("XY-M")));
                Assert.Throws<ArgumentNullException>(() => new Transformations().Create(null, systems.CreateFromCode("XY-M")));
            }
        }
    }
}
